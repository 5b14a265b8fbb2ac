/*
 * Shows a dialog that merges a Word letter for the one business partner open on a parent form, and
 * can also record the letter as an activity. OpenForm checks that the partner exists, gets the
 * dialog from DesignForm, loads the "@BOY_20_BFCFGD" defaults and fills the combo boxes, and then
 * sets which activity and reminder controls are enabled or visible. EventItem sends each item
 * event to one helper. Merge reads the form, gets source and target paths from MergeController,
 * runs the merge and, if asked, calls SaveActivity. The helpers share no fields: every value
 * passes through the form's user data sources and the "@BOY_20_BFCFGD" data source, whose U_BOY_*
 * fields back the checkboxes, the Activity and ReminderType combos, the reminder period and the
 * attachment option buttons.
 */
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.DI;
using static SBO.DI.B1BusinessObjects;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using LetterMerge.Control;
using LetterMerge.IXVONIX;
using LetterMerge.Model;

namespace LetterMerge.View
{
    /// <summary>
    /// EventItem is the only instance member. Every helper is static and takes the form as a
    /// parameter, so the instance holds no state between events.
    /// </summary>
    public class SingleLetterMergeForm : ModuleFormAdapter
    {
        /// <summary>
        /// The same string is the key DesignForm uses to load or save the form's XML, and the
        /// filter EventItem uses to ignore events from other forms.
        /// </summary>
        public const string FormType = "BOY_20_LM";

        public SingleLetterMergeForm(AddonData addonData) : base(addonData) {}

        /// <summary>
        /// These nested structs hold only item UID constants. Inside this class, the names Button,
        /// ComboBox, EditText, StaticText and UserDataSource mean these structs, not the SAPbouiCOM
        /// interfaces of the same name.
        /// </summary>
        private struct Button
        {
            public const string BrowseFile = "BOY_11";
            public const string BrowseTemplate = "BOY_40";
            public const string Merge = "BOY_05";
        }

        private struct Checkbox
        {
            public const string AttachMergeFile = "BOY_30";
            public const string Closed = "BOY_22";
            public const string Inactive = "BOY_23";
            public const string Personal = "BOY_21";
            public const string Reminder = "BOY_31";
            public const string SaveAsActivity = "BOY_20";
        }

        private struct ComboBox
        {
            public const string Activity = "BOY_24";
            public const string AssignedTo = "BOY_26";
            public const string ContactPerson = "BOY_35";
            public const string ReminderType = "BOY_32";
            public const string Subject = "BOY_27";
            public const string Template = "BOY_02";
            public const string Type = "BOY_25";
        }

        private struct EditText
        {
            public const string BpCode = "BOY_01";
            public const string BpName = "BOY_13";
            public const string Content = "BOY_29";
            public const string File = "BOY_12";
            public const string Remarks = "BOY_28";
            public const string ReminderPeriod = "BOY_33";
        }

        private struct StaticText
        {
            public const string Activity = "BOY_14";
            public const string AssignedTo = "BOY_16";
            public const string BpCode = "BOY_04";
            public const string Content = "BOY_19";
            public const string ContactPerson = "BOY_34";
            public const string Remarks = "BOY_18";
            public const string Subject = "BOY_17";
            public const string Type = "BOY_15";
        }

        /// <summary>
        /// Each constant is a form-level user data source created in DesignForm, and most are the
        /// bound control's UID with a trailing U. OpenForm writes these values, and Merge reads
        /// them back instead of reading the controls.
        /// </summary>
        private struct UserDataSource
        {
            public const string AssignedTo = "BOY_26U";
            public const string BpCode = "BOY_01U";
            public const string BpName = "BOY_13U";
            public const string Content = "BOY_29U";
            public const string ContactPerson = "BOY_36";
            public const string File = "BOY_12U";
            public const string FileOption = "BOY_07U";
            public const string Remarks = "BOY_28U";
            public const string Template = "BOY_02U";
            public const string TemplateOption = "BOY_06U";
            public const string Subject = "BOY_27U";
            public const string Type = "BOY_25U";
        }

        /// <summary>
        /// DesignForm puts Template and File in one option group, and SaveMerged and SaveTemplate
        /// in a second group bound to U_BOY_AMFT.
        /// </summary>
        private struct OptionButtons
        {
            public const string File = "BOY_07";
            public const string SaveMerged = "BOY_38";
            public const string SaveTemplate = "BOY_37";
            public const string Template = "BOY_06";
        }

        /// <summary>
        /// Reads the partner code, name and contact person from items "5", "7" and "117" of the
        /// parent form. The partner is checked before the dialog is created, so a bad code leaves
        /// no dialog open.
        /// </summary>
        public static void OpenForm(B1Form parentForm)
        {
            // Just make sure the defaults are there when entering the form!
            ActivityDefaultController.GetConfiguration();

            // Retrieve the currently selected business partner
            string businessPartnerCode = parentForm.EditTexts["5"].Value;

            // Make sure that the business partner object
            // currently selected on the main form exists
            if (!BusinessPartners.Exist(businessPartnerCode))
            {
                // Returning here means DesignForm is never called for a partner code that is
                // missing or stale.
                Notification.StatusbarError(Translation.LetterMergeCouldNotFindTheBusinessPartnerCodePleaseUpdateTheRecord);
                return;
            }

            string bpName = parentForm.EditTexts["7"].Value;
            // The contact person arrives as display text, so it is matched later by description
            // and not by key.
            string currentContactPerson = parentForm.EditTexts["117"].ValueAsString;

            // The dialog is either loaded from saved XML or built and saved on its first use, so
            // everything below must work on both.
            B1Form form = DesignForm();

            try
            {
                // The freeze is inside the try so that the finally always unfreezes the form, even
                // if filling it throws.
                form.Freeze();

                // Get everything needed for filling the form
                var datasource = form.DBDatasources["@BOY_20_BFCFGD"];
                // Loading the configuration data source puts the saved defaults into every control
                // bound to "@BOY_20_BFCFGD", and it supplies the U_BOY_SAA flag read further down.
                datasource.Query();
                // Configurations are loaded once here and used both for the template combo and for
                // choosing the default template.
                IEnumerable<ConfigurationFile> allConfigurations = ConfigurationFileController.GetConfigurations();

                // Fill the combo boxes with dynamic values set by the users
                form.ComboBoxes[ComboBox.ReminderType].SetValidValues(SharedView.GetDurationTypeValidValues());
                form.ComboBoxes[ComboBox.Activity].SetValidValues(SharedView.GetActivityValidValues());
                form.ComboBoxes[ComboBox.ContactPerson].SetValidValues(ValidValuesHelper.Common.GetContactPersonsAsValidValues(businessPartnerCode));
                // ToDictionary throws if two configurations share a Code. The exception passes
                // through the finally and no default template gets set.
                form.ComboBoxes[ComboBox.Template].SetValidValues(allConfigurations.ToDictionary(x => x.Code, y => y.Description));

                // Set the validValues on the ComboBoxes with
                // the data from SAP B1, which don't changes
                form.ComboBoxes[ComboBox.Type].SetValidValues(ValidValuesHelper.Common.ActivityTypes);
                form.ComboBoxes[ComboBox.AssignedTo].SetValidValues(ValidValuesHelper.Common.ActivityAssignedTo);

                // Select the Contact Person
                if (!string.IsNullOrEmpty(currentContactPerson))
                {
                    // The description comes from the parent form, so a name with no matching
                    // contact leaves the combo with nothing selected.
                    form.ComboBoxes[ComboBox.ContactPerson].SelectByDescription(currentContactPerson);
                }

                form.UserDatasources[UserDataSource.BpCode].ValueAsString = businessPartnerCode;
                form.UserDatasources[UserDataSource.BpName].ValueAsString = bpName;
                // A value of 1 selects the template option of the Template/File group. SelectFile
                // writes 2 to switch to the file option, and Merge casts this same value to
                // LetterMergeSource.
                form.UserDatasources[UserDataSource.TemplateOption].ValueAsString = "1";
                
                // Only the first configuration flagged Default is used. If none is flagged, the
                // template combo stays empty.
                ConfigurationFile defaultConfiguration = allConfigurations.FirstOrDefault(x => x.Default);
                if (defaultConfiguration != null)
                {
                    form.UserDatasources[UserDataSource.Template].ValueAsString = defaultConfiguration.Code;
                }
                
                // Activities are assigned to the logged-in user by default, and the user can
                // change this in the combo.
                form.UserDatasources[UserDataSource.AssignedTo].ValueAsInteger = UserInformation.CurrentUser.InternalKey;
                // The Type value is set before SelectActivityType, which builds the subject list
                // from the type selected at that moment.
                form.UserDatasources[UserDataSource.Type].ValueAsInteger = -1;

                SelectActivityType(form);

                // Activity controls start enabled only when the stored configuration has U_BOY_SAA
                // equal to "Y". This matches the bound SaveAsActivity checkbox.
                DisableActivityControls(form, datasource.GetValueAsString("U_BOY_SAA") == "Y");
                // Must run after the data source query, because it reads the Activity combo's
                // bound value from "@BOY_20_BFCFGD".
                DisableReminder(form);
            }
            finally
            {
                form.UnFreeze();
                // Update follows UnFreeze so that the values set while frozen are drawn on screen.
                form.Update();
            }

            // Focus is set after unfreezing, on the file path box the user is most likely to fill
            // first.
            form.EditTexts[EditText.File].Focus();
        }

        #region Events

        /// <summary>
        /// Handles all the events for the form
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="eventForm"></param>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base adapter handles the event first. This form's handling applies only when the
            // event's form type is FormType.
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // Tests run in order and the first match returns, so one event reaches at most one
                // helper.
                if (pVal.IsValidate(EditText.ReminderPeriod))
                {
                    // The validator can set BubbleEvent to false, which keeps the user in the
                    // reminder period box when the value is negative.
                    ValidateReminderPeriod(pVal, eventForm);
                    return;
                }

                if (pVal.IsItemPressed(Button.Merge))
                {
                    // Merge handles its own exceptions, so a failed merge leaves the dialog open
                    // with the entered values intact.
                    Merge(eventForm);
                    return;
                }

                if (pVal.IsItemPressed(Button.BrowseFile))
                {
                    SelectFile(eventForm);
                    return;
                }

                if (pVal.IsComboSelect(ComboBox.Type))
                {
                    // Changing the type rebuilds the subject list and resets the subject to its
                    // blank entry.
                    SelectActivityType(eventForm);
                    return;
                }

                // The box flips between the click's before and after events, so by the time item
                // pressed arrives, even before its action, Checked already holds the new state. The
                // activity controls follow the state the user is moving to.
                if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED && pVal.ItemUID == Checkbox.SaveAsActivity && pVal.BeforeAction)
                {
                    DisableActivityControls(eventForm, eventForm.CheckBoxes[Checkbox.SaveAsActivity].Checked);
                    return;
                }

                if (pVal.IsItemPressed(Button.BrowseTemplate))
                {
                    // Opens the template configuration form. This dialog's template combo is not
                    // refilled when that form closes.
                    ConfigurationForm.OpenForm();
                    return;
                }

                if (pVal.IsComboSelect(ComboBox.Activity))
                {
                    // Picking an activity can show or hide the reminder controls. There is no
                    // return because this is the last test.
                    DisableReminder(eventForm);
                }
            }
        }

        #endregion

        #region SetupForm

        /// <summary>
        /// The design match XML
        /// </summary>
        /// <returns></returns>
        private static B1Form DesignForm()
        {
            // When saved XML exists it is used as it is, and none of the build code below runs.
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                // The form is fixed-size, 400 by 345, with no title bar. After it is built it is
                // saved to XML, so later opens take the branch above.
                form = new B1Form(Translation.LetterMerge + " ", FormType, BoFormBorderStyle.fbs_FixedNoTitle, 400, 345, false);
                // The checkboxes, the Activity and ReminderType combos, the reminder period and
                // the attachment options below bind to this table by name, so it must be added
                // before them.
                form.DBDatasources.Add("@BOY_20_BFCFGD");
                // The file path allows 254 characters. A longer path chosen in SelectFile would
                // not fit in this data source.
                form.UserDatasources.Add(UserDataSource.File, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(UserDataSource.Content, BoDataType.dt_LONG_TEXT);
                form.UserDatasources.Add(UserDataSource.BpCode, BoDataType.dt_SHORT_TEXT, 15);
                form.UserDatasources.Add(UserDataSource.BpName, BoDataType.dt_SHORT_TEXT, 100);
                form.UserDatasources.Add(UserDataSource.Remarks, BoDataType.dt_SHORT_TEXT, 60);
                form.UserDatasources.Add(UserDataSource.AssignedTo, BoDataType.dt_LONG_NUMBER);
                // Subject is stored as a long number while SaveActivity passes the combo's
                // SelectedValue string. The "-1" blank entry from SelectActivityType fits this
                // numeric type.
                form.UserDatasources.Add(UserDataSource.Subject, BoDataType.dt_LONG_NUMBER);
                form.UserDatasources.Add(UserDataSource.Template, BoDataType.dt_SHORT_TEXT, 8);
                form.UserDatasources.Add(UserDataSource.Type, BoDataType.dt_LONG_NUMBER);
                form.UserDatasources.Add(UserDataSource.TemplateOption, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserDataSource.FileOption, BoDataType.dt_SHORT_TEXT, 1);
                // The contact person key is numeric, which is why Merge reads it with
                // ValueAsInteger.
                form.UserDatasources.Add(UserDataSource.ContactPerson, BoDataType.dt_LONG_NUMBER, 11);

                // Configure the form
                form.Buttons.AddOk(Button.Merge, Translation.Merge);
                B1Button buttonBrowse = form.Buttons.Add(Button.BrowseFile, "...", 30, 14);
                B1Button buttonBrowseTemplate = form.Buttons.Add(Button.BrowseTemplate, "...", 30, 14);
                form.Buttons.AddCancel();

                // Add non databound controls
                B1StaticText staticBpCode = form.StaticTexts.Add(StaticText.BpCode, SboTranslation.BpCode);
                B1StaticText staticActivity = form.StaticTexts.Add(StaticText.Activity, SboTranslation.Activity, 45);
                B1StaticText staticType = form.StaticTexts.Add(StaticText.Type, SboTranslation.Type, 45);
                B1StaticText staticAssignedTo = form.StaticTexts.Add(StaticText.AssignedTo, Translation.AssignedTo, 55);
                B1StaticText staticSubject = form.StaticTexts.Add(StaticText.Subject, Translation.Subject, 45);
                B1StaticText staticRemarks = form.StaticTexts.Add(StaticText.Remarks, SboTranslation.Remarks, 62);
                B1StaticText staticContent = form.StaticTexts.Add(StaticText.Content, Translation.Content, 45);
                B1StaticText staticContactPerson = form.StaticTexts.Add(StaticText.ContactPerson, SboTranslation.ContactPerson);

                // Add databound controls
                B1CheckBox checkSaveAsActivity = form.CheckBoxes.Add(Checkbox.SaveAsActivity, Translation.SaveAsActivity, "@BOY_20_BFCFGD", "U_BOY_SAA", 110);
                B1CheckBox checkPersonal = form.CheckBoxes.Add(Checkbox.Personal, Translation.Personal, "@BOY_20_BFCFGD", "U_BOY_PER", 60);
                B1CheckBox checkClosed = form.CheckBoxes.Add(Checkbox.Closed, Translation.Closed, "@BOY_20_BFCFGD", "U_BOY_CLO", 60);
                B1CheckBox checkInactive = form.CheckBoxes.Add(Checkbox.Inactive, Translation.Inactive, "@BOY_20_BFCFGD", "U_BOY_IN", 60);
                B1CheckBox checkMerged = form.CheckBoxes.Add(Checkbox.AttachMergeFile, Translation.AttachMergeFile, "@BOY_20_BFCFGD", "U_BOY_AMF", 110);
                B1CheckBox checkReminder = form.CheckBoxes.Add(Checkbox.Reminder, Translation.Reminder, "@BOY_20_BFCFGD", "U_BOY_REM", 70);
                // The template combo holds a configuration Code, limited to 8 characters by its
                // data source.
                B1ComboBox comboTemplate = form.ComboBoxes.Add(ComboBox.Template, true, UserDataSource.Template, 248);
                B1ComboBox comboActivity = form.ComboBoxes.Add(ComboBox.Activity, true, "@BOY_20_BFCFGD", "U_BOY_A", 80);
                B1ComboBox comboType = form.ComboBoxes.Add(ComboBox.Type, true, UserDataSource.Type, 80);
                B1ComboBox comboAssignedTo = form.ComboBoxes.Add(ComboBox.AssignedTo, true, UserDataSource.AssignedTo, 80);
                B1ComboBox comboSubject = form.ComboBoxes.Add(ComboBox.Subject, true, UserDataSource.Subject, 80);
                B1ComboBox comboReminderType = form.ComboBoxes.Add(ComboBox.ReminderType, true, "@BOY_20_BFCFGD", "U_BOY_REMT", 70);
                B1ComboBox comboContactPerson = form.ComboBoxes.Add(ComboBox.ContactPerson, true, UserDataSource.ContactPerson, 280);
                B1EditText editBpCode = form.EditTexts.Add(EditText.BpCode, SboTranslation.BpCode, UserDataSource.BpCode, 100);
                // The partner code and name are display-only, since OpenForm fills them from the
                // parent form.
                editBpCode.Enabled = false;
                B1EditText editFilePath = form.EditTexts.Add(EditText.File, string.Empty, UserDataSource.File, 248);
                B1EditText editBpName = form.EditTexts.Add(EditText.BpName, SboTranslation.BpName, UserDataSource.BpName, 175);
                editBpName.Enabled = false;
                B1EditText editRemarks = form.EditTexts.Add(EditText.Remarks, SboTranslation.Remarks, UserDataSource.Remarks, 215);
                B1EditText editContent = form.EditTexts.AddTextArea(EditText.Content, Translation.Content, UserDataSource.Content, 215, 60, true);
                B1EditText editReminderPeriod = form.EditTexts.Add(EditText.ReminderPeriod, Translation.Reminder, "@BOY_20_BFCFGD", "U_BOY_REMP", 120);

                // Don't show 0 in reminder period
                editReminderPeriod.SuppressZeros = true;

                // Add controls that has long text
                B1OptionBtn optionTemplate = form.OptionBtns.Add(OptionButtons.Template, SboTranslation.Template, UserDataSource.TemplateOption, string.Empty);
                B1OptionBtn optionFile = form.OptionBtns.Add(OptionButtons.File, SboTranslation.File, UserDataSource.FileOption, OptionButtons.Template);
                B1OptionBtn optionActivityMergedAttachment = form.OptionBtns.Add(OptionButtons.SaveMerged, Translation.MergedDoc, "@BOY_20_BFCFGD", "U_BOY_AMFT", string.Empty);
                // Both attachment options bind to U_BOY_AMFT, and each writes its own
                // AttachmentType number when turned on. Selecting SaveMerged stores
                // MergedDocument, and selecting SaveTemplate stores Template.
                optionActivityMergedAttachment.ValOn = System.Convert.ToInt32(AttachmentType.MergedDocument).ToString();
                optionActivityMergedAttachment.ValOff = System.Convert.ToInt32(AttachmentType.Template).ToString();
                B1OptionBtn optionActivityTemplateAttachment = form.OptionBtns.Add(OptionButtons.SaveTemplate, Translation.TemplateFile, "@BOY_20_BFCFGD", "U_BOY_AMFT", OptionButtons.SaveMerged);
                optionActivityTemplateAttachment.ValOn = System.Convert.ToInt32(AttachmentType.Template).ToString();
                optionActivityTemplateAttachment.ValOff = System.Convert.ToInt32(AttachmentType.MergedDocument).ToString();

                // Set the position
                staticBpCode.Top = 5;
                staticBpCode.Left = 5;
                
                editBpCode.PlaceRightTo(staticBpCode);
                staticBpCode.LinkTo(EditText.BpCode);
                editBpName.PlaceRightTo(editBpCode, 5);

                staticContactPerson.PlaceBelow(staticBpCode);
                comboContactPerson.PlaceRightTo(staticContactPerson);

                optionTemplate.PlaceBelow(staticContactPerson, 5);
                optionTemplate.Move(0, 5);
                comboTemplate.PlaceRightTo(optionTemplate);
                optionTemplate.LinkTo(comboTemplate);
                // Placed by UID rather than by object, two pixels to the right of the template
                // combo.
                buttonBrowseTemplate.PlaceRightTo(ComboBox.Template, 2);

                optionFile.PlaceBelow(optionTemplate);
                optionFile.Move(0, 5);
                editFilePath.PlaceRightTo(optionFile);
                optionFile.LinkTo(editFilePath);
                buttonBrowse.PlaceRightTo(EditText.File, 2);

                // The activity section starts below the file path row. The left-column labels and
                // the right-column inputs below are each stacked on their own column.
                checkSaveAsActivity.PlaceBelow(editFilePath, 5);

                checkMerged.PlaceBelow(checkSaveAsActivity, 5);
                optionActivityMergedAttachment.PlaceRightTo(checkMerged, 5);
                optionActivityTemplateAttachment.PlaceRightTo(optionActivityMergedAttachment, 5);

                staticActivity.PlaceBelow(checkMerged, 5);
                comboActivity.PlaceRightTo(staticActivity, 20);
                staticType.PlaceRightTo(comboActivity, 10);
                comboType.PlaceRightTo(staticType, 0);
                staticType.LinkTo(comboType);

                staticAssignedTo.PlaceBelow(staticActivity, 5);
                comboAssignedTo.PlaceBelow(comboActivity, 5);
                staticSubject.PlaceBelow(staticType, 5);
                comboSubject.PlaceBelow(comboType, 5);
                staticSubject.LinkTo(comboSubject);

                staticRemarks.PlaceBelow(staticAssignedTo, 5);
                editRemarks.PlaceBelow(comboAssignedTo, 5);

                staticContent.PlaceBelow(staticRemarks, 5);
                editContent.PlaceBelow(editRemarks, 5);

                checkPersonal.PlaceBelow(editContent, 5);
                checkClosed.PlaceRightTo(checkPersonal);
                checkInactive.PlaceRightTo(checkClosed);

                // The 70 offset leaves room for the multi-line content area placed next to the
                // Content label.
                checkReminder.PlaceBelow(staticContent, 70);
                editReminderPeriod.PlaceRightTo(checkReminder, 15);
                comboReminderType.PlaceRightTo(editReminderPeriod, 5);

                // Set tab order
                form.SetTabOrder(editBpCode, editBpName, comboTemplate, editFilePath, comboActivity, comboType, comboAssignedTo, comboSubject, editRemarks, editContent, editReminderPeriod, comboReminderType);
                form.AddSupportForHebrewLanguage();
                // Saving here is what makes the next GetFromXml call return the form, including
                // the Hebrew support added just above.
                form.SaveToXML();
            }

            return form;
        }

        private static void DisableReminder(B1Form eventForm)
        {
            // If the combobox doesn't have the value 'Task' then they shouldn't be enabled
            bool enabled = eventForm.ComboBoxes[ComboBox.Activity].GetDataSourceValueAsString() != "T";

            // The reminder checkbox, period and type are visible only when the Activity combo's
            // bound value differs from "T". They are hidden, not disabled.
            SharedView.MassSetVisibility(eventForm, enabled, Checkbox.Reminder, EditText.ReminderPeriod, ComboBox.ReminderType);
        }

        /// <summary>
        /// SetCheckBoxes
        /// </summary>
        /// <param name="eventForm"></param>
        /// <param name="enabled"></param>
        private static void DisableActivityControls(B1Form eventForm, bool enabled)
        {
            //Move focus away from form fields as these might be enabled/disabled
            if (!enabled)
            {
                // The focus moves to the file path box, which this method never disables, before
                // anything is disabled.
                eventForm.EditTexts[EditText.File].Focus();
            }

            // SaveAsActivity itself is not in this list, so the user can always switch activity
            // saving back on. The reminder controls are enabled here even while DisableReminder
            // keeps them hidden.
            SharedView.MassSetEnabled(eventForm, enabled, ComboBox.Activity, ComboBox.Type, ComboBox.AssignedTo, ComboBox.Subject, EditText.Remarks, EditText.Content,
                Checkbox.AttachMergeFile, Checkbox.Closed, Checkbox.Inactive, Checkbox.Personal, Checkbox.Reminder, EditText.ReminderPeriod, ComboBox.ReminderType,
                OptionButtons.SaveMerged, OptionButtons.SaveTemplate);

            if (enabled)
            {
                // When the controls are enabled, the focus goes to Remarks as the first activity
                // field to fill in.
                eventForm.EditTexts[EditText.Remarks].Focus();
            }
        }

        #endregion

        #region Events help methods

        /// <summary>
        /// SelectActivityType
        /// </summary>
        /// <param name="eventForm"></param>
        private static void SelectActivityType(B1Form eventForm)
        {
            // In OpenForm this reads the preset Type of -1, and after a combo select it reads the
            // user's choice.
            string activityType = eventForm.ComboBoxes[ComboBox.Type].SelectedValue;
            var comboBoxSubject = eventForm.ComboBoxes[ComboBox.Subject];

            // The old subjects are cleared so that subjects of a previous type do not remain in
            // the list.
            comboBoxSubject.Clear();

            var validValues = ValidValuesHelper.Common.GetActivitySubjectLinkedToTypeAsValidValues(activityType);
            // A "-1" entry with empty text is put in front. After SelectByIndex(0) below, the
            // subject is blank each time the type changes.
            ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", string.Empty), ref validValues);

            comboBoxSubject.SetValidValues(validValues);
            comboBoxSubject.SelectByIndex(0);
        }

        private static void SelectFile(B1Form eventForm)
        {
            // The dialog filters for Word files. An empty result, for example when the user
            // cancels, changes nothing.
            string filePath = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.Word);

            if (!string.IsNullOrEmpty(filePath))
            {
                eventForm.UserDatasources[UserDataSource.File].ValueAsString = filePath;
                // Choosing a file also switches the source option to File (value 2), so Merge uses
                // this path instead of the template.
                eventForm.UserDatasources[UserDataSource.TemplateOption].ValueAsString = "2";
            }
        }

        private static void ValidateReminderPeriod(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                // ValueAsDouble can throw on text that is not a number. The catch only shows a
                // status bar error and does not block the event.
                double period = eventForm.EditTexts[EditText.ReminderPeriod].ValueAsDouble;

                // Only negative periods are rejected. For example -3 is blocked, while 0 passes
                // and is shown blank because zeros are suppressed.
                if (period < 0)
                {
                    eventForm.EditTexts[EditText.ReminderPeriod].Focus();
                    // Setting BubbleEvent to false cancels the validation, so the user cannot
                    // leave the field until the value is changed.
                    pVal.BubbleEvent = false;
                }
            }
            catch
            {
                Notification.StatusbarError(Translation.IncorrectFormat);
            }
        }

        private static void Merge(B1Form eventForm)
        {
            // Get all the information needed from the form
            string businessPartner = eventForm.UserDatasources[UserDataSource.BpCode].ValueAsString;
            int contactPersonToUse = eventForm.UserDatasources[UserDataSource.ContactPerson].ValueAsInteger;
            // The attachment type comes from whether the SaveMerged option is selected: 2 when it
            // is, otherwise 1.
            var attachmentType = (AttachmentType)(eventForm.OptionBtns[OptionButtons.SaveMerged].Selected ? 2 : 1);
            // TemplateOption is 1 for the template and 2 for a chosen file, cast directly to
            // LetterMergeSource.
            var mergeSource = (LetterMergeSource)eventForm.UserDatasources[UserDataSource.TemplateOption].ValueAsInteger;
            string filePath = eventForm.UserDatasources[UserDataSource.File].ValueAsString;
            string templateCode = eventForm.UserDatasources[UserDataSource.Template].ValueAsString;
            bool saveAsActivity = eventForm.CheckBoxes[Checkbox.SaveAsActivity].Checked;
            bool attachMergedFile = eventForm.CheckBoxes[Checkbox.AttachMergeFile].Checked;

            try
            {
                Notification.StatusbarSuccess(Translation.MergingPleaseWait);

                string sourceFilePath, targetFilePath;
                // GetFileFromTemplate runs even when the file option is chosen. MergeController
                // picks between filePath and the template path using mergeSource.
                MergeController.GetFilePaths(attachmentType, mergeSource, filePath, GetFileFromTemplate(templateCode), out sourceFilePath, out targetFilePath);
                MergeController.SingleBusinessPartnerLetterMerge(businessPartner, contactPersonToUse, attachmentType, sourceFilePath, targetFilePath);

                // The activity is saved only after the merge returns without an exception.
                if (saveAsActivity)
                {
                    SaveActivity(eventForm, businessPartner, contactPersonToUse, attachMergedFile, attachmentType, sourceFilePath, targetFilePath);
                }
            }
            catch (System.Exception ex)
            {
                // The full exception is written to the log as a warning. The user sees only its
                // message on the status bar, and nothing is rethrown.
                Log.WriteDefaultLogEntry("Error in Single Letter Merge: " + ex, LogEntryType.Warning);
                Notification.StatusbarError(ex.Message);
            }
        }

        private static string GetFileFromTemplate(string templateCode)
        {
            // Configurations are loaded again on every merge rather than reusing the list OpenForm
            // used.
            ConfigurationFile configurationFile = ConfigurationFileController.GetConfigurations().FirstOrDefault(x => x.Code == templateCode);
            if (configurationFile != null)
            {
                return configurationFile.Path;
            }

            // When no configuration's Code matches, the template path is an empty string and is
            // passed on as it is.
            return string.Empty;
        }

        private static void SaveActivity(B1Form eventForm, string bpCode, int contactPersonToUse, bool attachMergedFile, AttachmentType attachmentType,
                                         string sourceFilePath, string targetFilePath)
        {
            // Convert.ToInt32 throws if the AssignedTo or Type value is not numeric. That
            // exception reaches Merge's catch after the merge has finished, and no activity is
            // added.
            var activity = new LetterMergeActivity(bpCode, System.Convert.ToInt32(eventForm.ComboBoxes[ComboBox.AssignedTo].SelectedValue),
                                                   eventForm.EditTexts[EditText.Remarks].ValueAsString, eventForm.EditTexts[EditText.Content].ValueAsString,
                                                   eventForm.ComboBoxes[ComboBox.Activity].SelectedValue, System.Convert.ToInt32(eventForm.ComboBoxes[ComboBox.Type].SelectedValue),
                                                   eventForm.ComboBoxes[ComboBox.Subject].SelectedValue, eventForm.CheckBoxes[Checkbox.Closed].Checked,
                                                   eventForm.CheckBoxes[Checkbox.Inactive].Checked, eventForm.CheckBoxes[Checkbox.Personal].Checked, contactPersonToUse,
                                                   eventForm.CheckBoxes["BOY_31"].Checked, eventForm.EditTexts[EditText.ReminderPeriod].ValueAsDouble,
                                                   (SAPbobsCOM.BoDurations)eventForm.ComboBoxes[ComboBox.ReminderType].GetDataSourceValueAsInteger());

            // An attachment is attempted only when the user asked for one. If it fails, a message
            // box is shown, but the activity is still added without the file.
            if (attachMergedFile && !ActivityController.AddActivityAttachment(activity, attachmentType, sourceFilePath, targetFilePath))
            {
                Notification.MessageBox(Translation.ErrorAttachingFile + " " + GetLastError.ErrorNumberAndDescription);
            }

            // Success or failure is reported in a message box. The error text comes from the last
            // DI API error.
            if (ActivityController.AddActivity(activity))
            {
                Notification.MessageBox(Translation.ActivitySaved);
            }
            else
            {
                Notification.MessageBox(Translation.ErrorWhileAddingActivity + " " + GetLastError.ErrorNumberAndDescription);
            }
        }

        #endregion
    }
}
