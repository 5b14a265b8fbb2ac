/*
 * Drives a SAP Business One form that merges a letter template for the business partners ticked in
 * a grid and can record each merge as an activity. DesignForm builds the form once and caches it
 * as XML. OpenForm then loads the template rows and the stored activity defaults from two user
 * tables and fills the combo boxes. EventItem routes clicks and combo changes to static handlers,
 * which all read and write the same form's data sources, grid data table and controls. The grid is
 * filled from a stored business partner selection or through PopulateGrid. Merge collects the
 * ticked card codes, passes them to MergeController and, when asked, saves one activity per
 * partner.
 */
using LetterMerge.Control;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.Dialogs;
using SBO.UI.FormItems;
using SBO.DI;
using SBO.Enviroment;
using SBO.Logging;
using LetterMerge.IXVONIX;
using LetterMerge.Model;
using SAPbouiCOM;
using System;
using System.Collections.Generic;
using System.Linq;
using BoDurations = SAPbobsCOM.BoDurations;

namespace LetterMerge.View
{
    /// <summary>
    /// Apart from the constructor and the two event overrides, every method is static. Each handler
    /// receives the form it works on instead of keeping state in fields.
    /// </summary>
    public class MassLetterMergeForm : ModuleFormAdapter
    {
        /// <summary>
        /// The same form type ID is used to look up the cached XML design and to filter events in
        /// EventItem.
        /// </summary>
        public const string FormType = "BOY_20_MLM";

        public MassLetterMergeForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Handles this form type only. Branches are exclusive, so one event triggers at most one
        /// action. The SaveAsActivity handler runs before the item-pressed action, but the box has
        /// already flipped during the click, so Checked is the new state and the controls follow it.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base adapter handles the event first, and the form-specific routing below runs
            // after it.
            base.EventItem(pVal, eventForm);
            // Events raised by other form types pass through without any action here.
            if (pVal.FormTypeEx == MassLetterMergeForm.FormType)
            {
                // Merge starts only when the OK press reports ActionSuccess. A click on the Merge
                // column header (Row -1, before action) toggles every row. A business partner
                // selection is loaded only when ItemChanged is set.
                if (pVal.IsValidate(EditText.ReminderPeriod))
                {
                    // A negative period sets BubbleEvent to false, which stops the validate event
                    // and keeps focus in the field.
                    ValidateReminderPeriod(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Button.BrowseFile)) SelectFile(eventForm);
                else if (pVal.BeforeAction
                    && pVal.EventType == BoEventTypes.et_ITEM_PRESSED
                    && pVal.ItemUID == Grid.Result
                    && pVal.ColUID == DataTable.Result.Coulmns.Merge
                    && pVal.Row == -1) SelectAllNoneBusinessPartners(eventForm);
                else if (pVal.IsItemPressed(Button.Merge, EventState.ActionSuccess)) Merge(eventForm);
                else if (pVal.IsItemPressed(Button.AdvancedTemplate)) BusinessPartnerSelectionForm.OpenForm(eventForm);
                else if (pVal.IsComboSelect(ComboBox.BusinessPartnerSelection) && pVal.ItemChanged) SelectBusinessPartnerSelection(eventForm);
                else if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED && pVal.ItemUID == Checkbox.SaveAsActivity && pVal.BeforeAction) DisableActivityControls(eventForm, eventForm.CheckBoxes[Checkbox.SaveAsActivity].Checked);
                else if (pVal.IsComboSelect(ComboBox.Type)) SelectActivityType(eventForm);
                else if (pVal.IsItemPressed(Button.BrowseTemplate)) ConfigurationForm.OpenForm();
                else if (pVal.IsComboSelect(ComboBox.Activity)) DisableReminder(eventForm);
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            switch (pVal.MenuUID)
            {
                // This menu entry opens the form. Only the before-action pass acts; the
                // after-action pass falls through to break.
                case "BOY_20_02":

                    if (pVal.BeforeAction)
                    {
                        OpenForm();
                    }

                    break;
            }
        }

        /// <summary>
        /// Returns the form from the saved XML design when GetFromXml finds one. Otherwise it
        /// builds every data source, item, layout, tab order and link in code and stores that
        /// design with SaveToXML, so later calls take the first path.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.MassLetterMerge, FormType, BoFormBorderStyle.fbs_Fixed, 500, 620, false);

                #region Define userdatasources and datasources
                // @BOY_20_BFCFGD backs the activity controls bound to its fields below, such as
                // Activity, the reminder fields and most checkboxes. @BOY_20_BFCFG supplies the
                // template rows read in OpenForm and GetFileFromTemplate.
                form.DBDatasources.Add("@BOY_20_BFCFGD");
                form.DBDatasources.Add("@BOY_20_BFCFG");

                // These unbound values hold numbers for AssignedTo, Subject and Type and one
                // character for each source option. File takes a path of up to 254 characters.
                form.UserDatasources.Add(UserDataSource.AssignedTo, BoDataType.dt_SHORT_NUMBER);
                form.UserDatasources.Add(UserDataSource.BpSelection, BoDataType.dt_SHORT_TEXT, 8);
                form.UserDatasources.Add(UserDataSource.Subject, BoDataType.dt_SHORT_NUMBER);
                form.UserDatasources.Add(UserDataSource.Template, BoDataType.dt_SHORT_TEXT, 8);
                form.UserDatasources.Add(UserDataSource.Type, BoDataType.dt_SHORT_NUMBER);
                form.UserDatasources.Add(UserDataSource.TemplateOption, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserDataSource.FileOption, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserDataSource.File, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(UserDataSource.Remarks, BoDataType.dt_SHORT_TEXT, 60);
                form.UserDatasources.Add(UserDataSource.Content, BoDataType.dt_LONG_TEXT);
                #endregion

                #region Items
                // Merge is added as the form's OK button, and EventItem starts the merge only when
                // its press reports ActionSuccess.
                B1Button brnMerge = form.Buttons.AddOk(Button.Merge, Translation.Merge);
                B1Button brnFileBrowse = form.Buttons.Add(Button.BrowseFile, "...", 30, 14);
                B1Button brnTemplateBrowse = form.Buttons.Add(Button.BrowseTemplate, "...", 30, 14);
                B1Button brnAvancedTemplate = form.Buttons.Add(Button.AdvancedTemplate, SboTranslation.Advanced);
                form.Buttons.AddCancel();

                B1StaticText staBPSelection = form.StaticTexts.Add(StaticText.BPselection, Translation.BpSelection);
                B1StaticText staActivity = form.StaticTexts.Add(StaticText.Activity, SboTranslation.Activity, 45);
                B1StaticText staAssignedTo = form.StaticTexts.Add(StaticText.AssignedTo, Translation.AssignedTo, 55);
                B1StaticText staRemarks = form.StaticTexts.Add(StaticText.Remarks, SboTranslation.Remarks, 62);
                B1StaticText staContent = form.StaticTexts.Add(StaticText.Content, Translation.Content, 45);
                B1StaticText staType = form.StaticTexts.Add(StaticText.Type, SboTranslation.Type, 45);
                B1StaticText staSubject = form.StaticTexts.Add(StaticText.Subject, Translation.Subject, 45);

                // Template, BP selection, AssignedTo, Type and Subject bind to user data sources.
                // Activity and ReminderType bind to fields of @BOY_20_BFCFGD, so their initial
                // values come from the loaded defaults.
                B1ComboBox cmbTemplate = form.ComboBoxes.Add(ComboBox.Template, true, UserDataSource.Template, 249);
                B1ComboBox cmbBpSelection = form.ComboBoxes.Add(ComboBox.BusinessPartnerSelection, true, UserDataSource.BpSelection, 290);
                B1ComboBox cmbActivity = form.ComboBoxes.Add(ComboBox.Activity, true, "@BOY_20_BFCFGD", "U_BOY_A", 80);
                B1ComboBox cmbAssignedTo = form.ComboBoxes.Add(ComboBox.AssignedTo, true, UserDataSource.AssignedTo, 80);
                B1ComboBox cmbType = form.ComboBoxes.Add(ComboBox.Type, true, UserDataSource.Type, 80);
                B1ComboBox cmbSubjcet = form.ComboBoxes.Add(ComboBox.Subject, true, UserDataSource.Subject, 80);
                B1ComboBox cmbReminderType = form.ComboBoxes.Add(ComboBox.ReminderType, true, "@BOY_20_BFCFGD", "U_BOY_REMT", 70);
                B1EditText edtFile = form.EditTexts.Add(EditText.File, string.Empty, UserDataSource.File, 249);
                B1EditText edtRemarks = form.EditTexts.Add(EditText.Remarks, string.Empty, UserDataSource.Remarks, 215);
                B1EditText edtContent = form.EditTexts.AddTextArea(EditText.Content, string.Empty, UserDataSource.Content, 215, 60,true);
                B1EditText edtReminder = form.EditTexts.Add(EditText.ReminderPeriod, Translation.Reminder, "@BOY_20_BFCFGD", "U_BOY_REMP", 130);
                // A reminder period of zero is shown as a blank field.
                edtReminder.SuppressZeros = true;
                // The File option is grouped with the Template option so the two act as one
                // choice. OpenForm sets it to "1" and SelectFile sets it to "2", and Merge casts
                // that number to LetterMergeSource.
                B1OptionBtn optTemplate = form.OptionBtns.Add(OptionButtons.Template, SboTranslation.Template, UserDataSource.TemplateOption, string.Empty);
                B1OptionBtn optFile = form.OptionBtns.Add(OptionButtons.File, SboTranslation.File, UserDataSource.FileOption, OptionButtons.Template);

                // Both attachment options bind to U_BOY_AMFT with mirrored on and off values, so
                // selecting either one writes the matching AttachmentType number. SaveMerged on
                // writes MergedDocument, and SaveTemplate on writes Template.
                B1OptionBtn optSaveMerged = form.OptionBtns.Add(OptionButtons.SaveMerged, Translation.MergedDoc, "@BOY_20_BFCFGD", "U_BOY_AMFT", string.Empty);
                optSaveMerged.ValOn = Convert.ToInt32(AttachmentType.MergedDocument).ToString();
                optSaveMerged.ValOff = Convert.ToInt32(AttachmentType.Template).ToString();
                B1OptionBtn optSaveTemplate = form.OptionBtns.Add(OptionButtons.SaveTemplate, Translation.TemplateFile, "@BOY_20_BFCFGD", "U_BOY_AMFT", OptionButtons.SaveMerged);
                optSaveTemplate.ValOff = Convert.ToInt32(AttachmentType.MergedDocument).ToString();
                optSaveTemplate.ValOn = Convert.ToInt32(AttachmentType.Template).ToString();

                #region Table
                // The grid's rows live in this data table. Merge is a one-character Y/N flag, and
                // CardCode holds up to 15 characters, CardName 100 and CardType 20.
                B1DataTable dtFromSql = form.DataTables.Add(DataTable.Result.Uid);
                dtFromSql.Columns.Add(DataTable.Result.Coulmns.Merge, BoFieldsType.ft_AlphaNumeric, 1);
                dtFromSql.Columns.Add(DataTable.Result.Coulmns.CardCode, BoFieldsType.ft_AlphaNumeric, 15);
                dtFromSql.Columns.Add(DataTable.Result.Coulmns.CardName, BoFieldsType.ft_AlphaNumeric, 100);
                dtFromSql.Columns.Add(DataTable.Result.Coulmns.CardType, BoFieldsType.ft_AlphaNumeric, 20);

                // The 470 by 300 grid shows the data table created just above.
                B1Grid grdData = form.Grids.Add(Grid.Result, dtFromSql, 470, 300);
                #endregion

                // These checkboxes bind to @BOY_20_BFCFGD, so each starts in its stored state. The
                // stored SaveAsActivity value also decides in OpenForm whether the activity
                // controls start enabled.
                B1CheckBox chkSaveAsActivity = form.CheckBoxes.Add(Checkbox.SaveAsActivity, Translation.SaveAsActivity, "@BOY_20_BFCFGD", "U_BOY_SAA", 120);
                B1CheckBox chkAttachMergedFile = form.CheckBoxes.Add(Checkbox.AttachMergeFile, Translation.AttachMergeFile, "@BOY_20_BFCFGD", "U_BOY_AMF", 120);
               
                B1CheckBox chkPersonal = form.CheckBoxes.Add(Checkbox.Personal, Translation.Personal, "@BOY_20_BFCFGD", "U_BOY_PER", 60);
                B1CheckBox chkClosed = form.CheckBoxes.Add(Checkbox.Closed, Translation.Closed, "@BOY_20_BFCFGD", "U_BOY_CLO", 60);
                B1CheckBox chkInactive = form.CheckBoxes.Add(Checkbox.Inactive, Translation.Inactive, "@BOY_20_BFCFGD", "U_BOY_IN", 60);
                B1CheckBox chkRemiders = form.CheckBoxes.Add(Checkbox.Reminder, Translation.Reminder, "@BOY_20_BFCFGD", "U_BOY_REM", 60);
                #endregion

                #region Layout
                staBPSelection.Move(10, 5);
                cmbBpSelection.PlaceRightTo(staBPSelection);
                brnAvancedTemplate.PlaceRightTo(cmbBpSelection, 7);
                brnAvancedTemplate.Height -= 5;
                grdData.Move(5, 25);

                // Most items are placed relative to an earlier one. The 315 offset puts the source
                // options under the grid, which starts at top 25 and is 300 high.
                optTemplate.PlaceBelow(staBPSelection, 315);
                cmbTemplate.PlaceRightTo(optTemplate, 100);
                brnTemplateBrowse.PlaceRightTo(cmbTemplate, 2);
                optFile.PlaceBelow(optTemplate, 10);
                edtFile.PlaceRightTo(optFile, 100);
                brnFileBrowse.PlaceRightTo(edtFile, 2);
                chkSaveAsActivity.PlaceBelow(optFile);
                chkSaveAsActivity.PlaceBelow(edtFile,5);
                chkAttachMergedFile.PlaceBelow(chkSaveAsActivity,5);
                optSaveMerged.PlaceRightTo(chkAttachMergedFile,5);
                optSaveTemplate.PlaceRightTo(optSaveMerged,5);
                staActivity.PlaceBelow(chkAttachMergedFile, 5);
                cmbActivity.PlaceRightTo(staActivity, 20);
                staType.PlaceRightTo(cmbActivity, 10);
                cmbType.PlaceRightTo(staType, 0);
                staAssignedTo.PlaceBelow(staActivity, 5);
                cmbAssignedTo.PlaceBelow(cmbActivity, 5);
                staSubject.PlaceBelow(staType, 5);
                cmbSubjcet.PlaceBelow(cmbType, 5);
                staRemarks.PlaceBelow(staAssignedTo, 5);
                edtRemarks.PlaceBelow(cmbAssignedTo, 5);
                staContent.PlaceBelow(staRemarks, 5);
                edtContent.PlaceBelow(edtRemarks, 5);
                chkPersonal.PlaceBelow(edtContent, 5);
                chkClosed.PlaceRightTo(chkPersonal);
                chkInactive.PlaceRightTo(chkClosed);
                // The 70 offset clears the 60-high content text area placed beside the Content
                // label.
                chkRemiders.PlaceBelow(staContent, 70);
                edtReminder.PlaceRightTo(chkRemiders, 15);
                cmbReminderType.PlaceRightTo(edtReminder, 5);
                #endregion

                #region Tab Order
                // The tab order covers only the input fields; checkboxes, option buttons and
                // buttons are not in it.
                form.SetTabOrder(
                    cmbBpSelection,
                    cmbTemplate,
                    edtFile,
                    cmbActivity,
                    cmbType,
                    cmbAssignedTo,
                    cmbSubjcet,
                    edtRemarks,
                    edtContent,
                    edtReminder,
                    cmbReminderType
                    );
                #endregion

                #region Labels
                // Most activity controls are linked to the Activity label, which is itself linked
                // to the AttachMergeFile checkbox. The source options link to their own input
                // fields.
                staActivity.LinkTo(chkAttachMergedFile);
                optTemplate.LinkTo(cmbTemplate);
                optFile.LinkTo(edtFile);
                brnFileBrowse.LinkTo(edtFile);

                cmbActivity.LinkTo(staActivity);
                staType.LinkTo(staActivity);
                cmbType.LinkTo(staType);
                cmbAssignedTo.LinkTo(staActivity);
                staSubject.LinkTo(staActivity);
                cmbSubjcet.LinkTo(staSubject);

                edtRemarks.LinkTo(staActivity);
                edtContent.LinkTo(staActivity);
                chkClosed.LinkTo(staActivity);
                chkInactive.LinkTo(staActivity);
                chkPersonal.LinkTo(staActivity);

                brnTemplateBrowse.LinkTo(cmbTemplate);
                optSaveMerged.LinkTo(chkAttachMergedFile);
                optSaveTemplate.LinkTo(optSaveMerged);
                edtReminder.LinkTo(chkRemiders);
                cmbReminderType.LinkTo(edtReminder);
                #endregion

                // FormatGrid runs again in OpenForm on every open, so it has to tolerate being
                // called twice on the same form.
                FormatGrid(form);
                form.AddSupportForHebrewLanguage();
                // The saved design is what GetFromXml returns on the next call of DesignForm.
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Builds or loads the form, fills its combos and data sources from the configuration
        /// tables, and sets the starting selections before showing it.
        /// </summary>
        private static void OpenForm()
        {
            ActivityDefault activityController = ActivityDefaultController.GetConfiguration();

            B1Form form = DesignForm();
            try
            {
                // Freezing batches the updates below. The finally block unfreezes and updates the
                // form even if loading throws, but Focus below is reached only when loading
                // succeeds.
                form.Freeze();
                B1DBDatasource configurationDataSource = form.DBDatasources["@BOY_20_BFCFG"];
                // Query without conditions loads every row of each table. Size below is the number
                // of template rows.
                configurationDataSource.Query();
                B1DBDatasource templateDataSource = form.DBDatasources["@BOY_20_BFCFGD"];
                templateDataSource.Query();
                FormatGrid(form);

                // A blank first entry lets the user pick no selection, which
                // SelectBusinessPartnerSelection treats as clearing the grid.
                var cmbTemplateBpselection = BusinessPartnerSelectionController.Instance.GetBusinessPartnerSelectionsAsValidValues();
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref cmbTemplateBpselection);
                form.ComboBoxes[ComboBox.BusinessPartnerSelection].SetValidValues(cmbTemplateBpselection);

                string defaultTemplate = string.Empty;
                Dictionary<string, string> templateValidValues = new Dictionary<string, string>();
                // Builds code-to-description pairs for the Template combo. When several rows are
                // flagged U_BOY_DEFA = "Y", the last one wins, and a repeated Code makes
                // Dictionary.Add throw.
                for (int i = 0; i < configurationDataSource.Size; i++)
                {
                    string code = configurationDataSource.GetValueAsString("Code", i);
                    string value = configurationDataSource.GetValueAsString("U_BOY_DESC", i);
                    templateValidValues.Add(code, value);

                    if (configurationDataSource.GetValueAsString("U_BOY_DEFA", i) == "Y")
                    {
                        defaultTemplate = code;
                    }
                }

                form.ComboBoxes[ComboBox.ReminderType].SetValidValues(SharedView.GetDurationTypeValidValues());
                form.ComboBoxes[ComboBox.Activity].SetValidValues(SharedView.GetActivityValidValues());
                form.ComboBoxes[ComboBox.Template].SetValidValues(templateValidValues);
                form.ComboBoxes[ComboBox.Type].SetValidValues(ValidValuesHelper.Common.ActivityTypes);
                form.ComboBoxes[ComboBox.AssignedTo].SetValidValues(ValidValuesHelper.Common.ActivityAssignedTo);

                // The form starts with the Template source ("1") and the default template
                // selected, assigned to the current user's internal key.
                form.UserDatasources[UserDataSource.TemplateOption].ValueAsString = "1";
                form.UserDatasources[UserDataSource.Template].ValueAsString = defaultTemplate;
                form.UserDatasources[UserDataSource.AssignedTo].ValueAsInteger = (UserInformation.CurrentUser.InternalKey);
                // Type starts at -1, and SelectActivityType then builds the subject list for that
                // value.
                form.UserDatasources[UserDataSource.Type].ValueAsInteger = -1;

                SelectActivityType(form);
                // The activity controls start enabled only when the loaded @BOY_20_BFCFGD value of
                // U_BOY_SAA is "Y". DisableReminder then shows or hides the reminder fields based
                // on the bound Activity value.
                DisableActivityControls(form, templateDataSource.GetValueAsString("U_BOY_SAA") == "Y");
                DisableReminder(form);
            }
            finally
            {
                form.UnFreeze();
                form.Update();
            }
            // Focus goes to the file path only after the form has been unfrozen and updated.
            form.EditTexts[EditText.File].Focus();
        }

        /// <summary>
        /// Rebuilds the subject list for the chosen activity type. It clears the combo, loads the
        /// subjects linked to that type, adds a blank "-1" entry in front and selects it. Changing
        /// the type therefore always drops an earlier subject choice.
        /// </summary>
        private static void SelectActivityType(B1Form eventForm)
        {
            string selectType = eventForm.ComboBoxes[ComboBox.Type].SelectedValue;
            B1ComboBox cmbSubject = eventForm.ComboBoxes[ComboBox.Subject];
            cmbSubject.Clear();
            var cmbSubjectValues = ValidValuesHelper.Common.GetActivitySubjectLinkedToTypeAsValidValues(selectType);
            ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", string.Empty), ref cmbSubjectValues);
            cmbSubject.SetValidValues(cmbSubjectValues);
            cmbSubject.SelectByIndex(0);
        }

        private static void SelectFile(B1Form eventForm)
        {
            // The dialog is filtered to Word files. Choosing one also switches the source option
            // to File ("2"); cancelling leaves both values unchanged.
            string chosenFile = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.Word);
            if (!string.IsNullOrEmpty(chosenFile))
            {
                eventForm.UserDatasources[UserDataSource.File].ValueAsString = chosenFile;
                eventForm.UserDatasources[UserDataSource.TemplateOption].ValueAsString = "2";
            }
        }

        /// <summary>
        /// Runs on validation of the reminder period field and rejects negative numbers.
        /// </summary>
        private static void ValidateReminderPeriod(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                // If reading the value throws, only a status bar error is shown and BubbleEvent
                // keeps its current value.
                double amount = eventForm.EditTexts[EditText.ReminderPeriod].ValueAsDouble;
                if (amount < 0)
                {
                    eventForm.EditTexts[EditText.ReminderPeriod].Focus();
                    pVal.BubbleEvent = false;
                }
            }
            catch
            {
                Notification.StatusbarError(Translation.IncorrectFormat);
            }
        }

        /// <summary>
        /// Despite its name, this changes visibility rather than the enabled state. The reminder
        /// checkbox, period and type are hidden when the Activity field's data source value is "T"
        /// and shown for any other value, including empty.
        /// </summary>
        private static void DisableReminder(B1Form eventForm)
        {
            bool enabled = eventForm.ComboBoxes[ComboBox.Activity].GetDataSourceValueAsString() != "T";
            SharedView.MassSetVisibility(eventForm, enabled, Checkbox.Reminder, EditText.ReminderPeriod, ComboBox.ReminderType);
        }

        /// <summary>
        /// Enables or disables every activity-related control together, including the attachment
        /// options and reminder fields.
        /// </summary>
        private static void DisableActivityControls(B1Form eventForm, bool enabled)
        {
            // Focus moves to the file field first, so that none of the controls about to be
            // disabled keeps it. When enabling, focus goes to Remarks only after the controls are
            // enabled.
            if (!enabled)
            {
                eventForm.EditTexts[EditText.File].Focus();
            }

            SharedView.MassSetEnabled(eventForm, enabled, ComboBox.Activity, ComboBox.Type, ComboBox.AssignedTo, ComboBox.Subject,
                EditText.Remarks, EditText.Content, Checkbox.AttachMergeFile, Checkbox.Inactive, Checkbox.Personal, Checkbox.Closed, Checkbox.Reminder, EditText.ReminderPeriod, ComboBox.ReminderType, OptionButtons.SaveMerged, OptionButtons.SaveTemplate);

            if (enabled)
            {
                eventForm.EditTexts[EditText.Remarks].Focus();
            }
        }

        /// <summary>
        /// Toggles the Merge flag of all grid rows when the column header is clicked.
        /// </summary>
        private static void SelectAllNoneBusinessPartners(B1Form eventForm)
        {
            B1DataTable businessPartners = eventForm.DataTables[DataTable.Result.Uid];
            bool unselect = false;
            // The scan stops at the first ticked row. Any tick means every row is unticked;
            // otherwise every row is ticked. For example, Y,N,N becomes N,N,N and N,N becomes Y,Y,
            // while an empty table is left unchanged.
            for (int i = 0; !unselect && i < businessPartners.Rows.Count; i++)
            {
                if (businessPartners.GetValueAsString(DataTable.Result.Coulmns.Merge, i) == "Y")
                {
                    unselect = true;
                }
            }

            // The form is frozen so all row changes appear in one redraw.
            eventForm.Freeze();
            for (int i = 0; i < businessPartners.Rows.Count; i++)
            {
                businessPartners.SetValue(DataTable.Result.Coulmns.Merge, i, unselect ? "N" : "Y");
            }

            eventForm.UnFreeze();
        }

        /// <summary>
        /// Sets the grid's column widths, captions and editability. It also fills the card type
        /// choices the first time it is called.
        /// </summary>
        private static void FormatGrid(B1Form eventForm)
        {
            B1Grid grdData = eventForm.Grids[Grid.Result];
            // The Merge column is shown as a 25-wide checkbox column with no caption.
            grdData.CheckBoxColumns[DataTable.Result.Coulmns.Merge].SetInfo(25, string.Empty);
            B1GridColumnEditText col_CardCoe = grdData.EditTextColumns[DataTable.Result.Coulmns.CardCode];
            col_CardCoe.SetInfo(false, 100, SboTranslation.BpCode);
            col_CardCoe.LinkedObjectType = "2";
            B1GridColumnEditText col_CardName = grdData.EditTextColumns[DataTable.Result.Coulmns.CardName];
            col_CardName.SetInfo(false, 255, SboTranslation.BpName);
            B1GridColumnComboBox col_CardType = grdData.ComboBoxColumns[DataTable.Result.Coulmns.CardType];
            col_CardType.SetInfo(false, 60, SboTranslation.BpType);
            // The card type column shows the descriptions while the data holds C, L or S.
            col_CardType.DisplayType = BoComboDisplayType.cdt_Description;

            // On a freshly designed form this runs twice, once from DesignForm and once from
            // OpenForm. The count check keeps the second call from adding the three values again.
            if (col_CardType.ValidValues.Count == 0)
            {
                var validValues = new Dictionary<string, string>()
                {
                    { "C", SboTranslation.Customer } ,
                    { "L", SboTranslation.Lead },
                    { "S", SboTranslation.Supplier }
                };

                col_CardType.SetValidValues(validValues);
            }
            grdData.AutoResizeColumns();
        }

        /// <summary>
        /// Writes the given partners into the grid, each one ticked for merge. When promptToAppend
        /// is set and the grid already has rows, the user's answer decides between appending and
        /// overwriting. In every other case the grid is cleared first.
        /// </summary>
        public static void PopulateGrid(B1Form eventForm, IList<BusinessPartner> businessPartnerCollection, bool promptToAppend)
        {
            bool append = false;

            if (promptToAppend && eventForm.DataTables[DataTable.Result.Uid].Rows.Count > 0)
            {
                // When the prompt returns true, the existing rows are kept, and partners whose
                // card code is already in the grid are dropped from the list.
                append = Notification.Prompt(Translation.AddTheSelectedBusinessPartnersToTheSelection, SboTranslation.Add, SboTranslation.Overwrite, true);
            }

            B1DataTable businessPartners = eventForm.DataTables[DataTable.Result.Uid];

            // count is the row index the next partner is written to: the current row count when
            // appending, or 0 after clearing. For example, with 3 existing rows and 2 new
            // partners, rows 3 and 4 are filled.
            int count;
            if (append)
            {
                count = businessPartners.Rows.Count;
                businessPartnerCollection = RemoveExistingBusinesspartners(businessPartnerCollection, businessPartners);
            }
            else
            {
                count = 0;
                businessPartners.Rows.Clear();
            }

            // i counts the partners from 1 for the progress message, which appears at the 25th,
            // 50th and later partners. The total in that message is the count after duplicates are
            // removed.
            int i = 1;
            eventForm.Freeze();
            foreach (BusinessPartner item in businessPartnerCollection)
            {
                // One row is added per partner before its cells are written at index count.
                businessPartners.Rows.Add(1);
                if (i % 25 == 0)
                {
                    Notification.StatusbarWarning(Translation.FillingGridWithBusinessPartners + " " + i + " " + Translation.Of + " " + businessPartnerCollection.Count);
                }
                i++;
                businessPartners.SetValue(DataTable.Result.Coulmns.CardCode, count, item.CardCode);
                businessPartners.SetValue(DataTable.Result.Coulmns.CardName, count, item.CardName);
                businessPartners.SetValue(DataTable.Result.Coulmns.CardType, count, item.CardType);
                businessPartners.SetValue(DataTable.Result.Coulmns.Merge, count, "Y");
                count++;
            }
            eventForm.UnFreeze();
            Notification.Statusbar(Translation.DoneFillingGrid, BoStatusBarMessageType.smt_Success);
        }

        /// <summary>
        /// Removes from the given list, and returns that same list, one partner for each card code
        /// already in the data table.
        /// </summary>
        private static IList<BusinessPartner> RemoveExistingBusinesspartners(IList<BusinessPartner> businessPartnerCollection, B1DataTable dt)
        {
            for (int k = 0; k < dt.Rows.Count; k++)
            {
                var cardCode = dt.GetValueAsString(DataTable.Result.Coulmns.CardCode, k);
                // The local function captures this row's card code, so every grid row is compared
                // with its own code.
                bool predicate(BusinessPartner businessPartner) { return businessPartner.CardCode == cardCode; }
                foreach (var item in businessPartnerCollection.Where(predicate))
                {
                    // Only the first matching partner is removed. The break ends the enumeration
                    // at once, so it never continues over the list after it has been changed.
                    businessPartnerCollection.Remove(item);
                    break;
                }
            }

            return businessPartnerCollection;
        }

        /// <summary>
        /// Reloads the BP selection combo with a blank entry in front and leaves the grid
        /// untouched.
        /// </summary>
        public static void RefreshBusinessPartnerSelection(B1Form eventForm)
        {
            B1ComboBox cmbBpSelection = eventForm.ComboBoxes[ComboBox.BusinessPartnerSelection];
            cmbBpSelection.Clear();
            var cmbBpSelecionValues = BusinessPartnerSelectionController.Instance.GetBusinessPartnerSelectionsAsValidValues();
            ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref cmbBpSelecionValues);
            cmbBpSelection.SetValidValues(cmbBpSelecionValues);
        }

        /// <summary>
        /// Replaces the grid with the partners returned by the chosen selection's stored SQL,
        /// without asking whether to append. A blank choice clears the grid, and a code the
        /// controller does not find leaves the grid as it was.
        /// </summary>
        private static void SelectBusinessPartnerSelection(B1Form eventForm)
        {
            BusinessPartnerSelectionController controller = BusinessPartnerSelectionController.Instance;
            string code = eventForm.ComboBoxes[ComboBox.BusinessPartnerSelection].SelectedValue;
            B1DataTable businessPartners = eventForm.DataTables[DataTable.Result.Uid];

            if (code != string.Empty)
            {
                BusinessPartnerSelection bpSelection = controller.BusinessPartnerSelections.GetByCode(code);
                if (bpSelection != null)
                {
                    IList<BusinessPartner> businessPartnerCollection = BusinessPartnerSelectionController.GetBusinessPartnersFromSql(bpSelection.TemplateSql);
                    MassLetterMergeForm.PopulateGrid(eventForm, businessPartnerCollection, false);
                }
            }
            else
            {
                businessPartners.Rows.Clear();
            }
        }

        /// <summary>
        /// Runs after the OK press succeeds. It merges for the ticked partners and, if
        /// SaveAsActivity is checked, then saves the activities.
        /// </summary>
        private static void Merge(B1Form eventForm)
        {
            Notification.StatusbarWarning(Translation.MergingPleaseWait);

            // Only rows whose Merge flag is exactly "Y" contribute their card code.
            List<string> businessPartners = new List<string>();
            B1DataTable dt = eventForm.DataTables[DataTable.Result.Uid];
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                if (dt.GetValueAsString(DataTable.Result.Coulmns.Merge, j) == "Y")
                {
                    businessPartners.Add(dt.GetValueAsString(DataTable.Result.Coulmns.CardCode, j));
                }
            }

            if (businessPartners.Count > 0)
            {
                // The attachment type follows the SaveMerged option; any other state counts as
                // Template.
                AttachmentType attachmentType = eventForm.OptionBtns[OptionButtons.SaveMerged].Selected ? AttachmentType.MergedDocument : AttachmentType.Template;
                // The stored option text "1" or "2" is read as an integer and cast straight to
                // LetterMergeSource.
                LetterMergeSource letterMergeSource = (LetterMergeSource)eventForm.UserDatasources[UserDataSource.TemplateOption].ValueAsInteger;
                string filePath = eventForm.UserDatasources[UserDataSource.File].ValueAsString;
                string templateCode = eventForm.UserDatasources[UserDataSource.Template].ValueAsString;
                bool saveAsActivity = eventForm.CheckBoxes[Checkbox.SaveAsActivity].Checked;
                bool attachMergeDocument = eventForm.CheckBoxes[Checkbox.AttachMergeFile].Checked;
                try
                {
                    Notification.StatusbarSuccess(Translation.MergingPleaseWait);
                    string sourcePath;
                    string targetPath;
                    // The template's path is looked up even when the file source is chosen.
                    // GetFilePaths receives both candidates and returns the source and target
                    // paths that the merge and the activities share.
                    MergeController.GetFilePaths(attachmentType, letterMergeSource, filePath, GetFileFromTemplate(eventForm, templateCode), out sourcePath, out targetPath);
               
                    MergeController.MassBusinessPartnerLetterMerge(businessPartners, attachmentType, sourcePath, targetPath);
                    // Activities are saved only after the merge call returns without throwing.
                    if (saveAsActivity)
                    {
                        SaveActivities(eventForm, businessPartners, attachMergeDocument, attachmentType, sourcePath, targetPath);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from path lookup, merging or saving activities ends up here.
                    // The full exception is logged, and its message is shown in the status bar.
                    Log.WriteDefaultLogEntry("Error in Mass Letter Merge: " + ex, LogEntryType.Error);
                    Notification.StatusbarError(ex.Message);
                }
            }
            else
            {
                Notification.StatusbarWarning(Translation.NoBusinessPartnersSelectedForMerge);
            }
        }

        /// <summary>
        /// Searches the loaded template rows for the code and returns the first match's U_BOY_PATH.
        /// An unknown or blank code returns an empty string.
        /// </summary>
        private static string GetFileFromTemplate(B1Form eventForm, string templateCode)
        {
            B1DBDatasource configurationDataSource = eventForm.DBDatasources["@BOY_20_BFCFG"];
            for (int i = 0; i < configurationDataSource.Size; i++)
            {
                if (configurationDataSource.GetValueAsString("Code", i) == templateCode)
                {
                    return configurationDataSource.GetValueAsString("U_BOY_PATH", i);
                }
            }

            return string.Empty;
        }

        private static void SaveActivities(B1Form eventForm, IList<string> bpCodes, bool attachMergeFile, AttachmentType attachmentType, string sourceFilePath, string targetFilePath)
        {
            // One activity is built from the form's current activity controls. AssignedTo and Type
            // pass through Convert.ToInt32, which throws on a blank value, and Merge's catch then
            // reports it. The reminder type's data source integer is cast to BoDurations.
            LetterMergeActivity activity = new LetterMergeActivity(
                   string.Empty,
                   Convert.ToInt32(eventForm.ComboBoxes[ComboBox.AssignedTo].SelectedValue),
                   eventForm.EditTexts[EditText.Remarks].ValueAsString,
                   eventForm.EditTexts[EditText.Content].ValueAsString,
                   eventForm.ComboBoxes[ComboBox.Activity].SelectedValue,
                   Convert.ToInt32(eventForm.ComboBoxes[ComboBox.Type].SelectedValue),
                   eventForm.ComboBoxes[ComboBox.Subject].SelectedValue,
                   eventForm.CheckBoxes[Checkbox.Closed].Checked,
                   eventForm.CheckBoxes[Checkbox.Inactive].Checked,
                   eventForm.CheckBoxes[Checkbox.Personal].Checked,
                   0,
                   eventForm.CheckBoxes[Checkbox.Reminder].Checked,
                   eventForm.EditTexts[EditText.ReminderPeriod].ValueAsDouble,
                   (BoDurations)eventForm.ComboBoxes[ComboBox.ReminderType].GetDataSourceValueAsInteger()
                   );

            int numSuccesfull = 0;
            int numError = 0;

            // The attachment is added once, to the shared activity object, before the loop. If
            // that fails, a message box shows the last error and the activities are still added.
            if (attachMergeFile)
            {
                if (!ActivityController.AddActivityAttachment(activity, attachmentType, sourceFilePath, targetFilePath))
                {
                    Notification.MessageBox(Translation.ErrorAttachingFile + " " + GetLastError.ErrorNumberAndDescription);
                }
            }

            // The same activity object is reused for every partner, with only BpCode changing.
            // Each failure is counted and shown in its own message box, and the loop moves on to
            // the next partner.
            for (int j = 0; j < bpCodes.Count; j++)
            {
                Notification.StatusbarWarning(Translation.AddingActivity + " " + (j + 1) + "/" + bpCodes.Count);
                activity.BpCode = bpCodes[j];
                if (ActivityController.AddActivity(activity))
                {
                    numSuccesfull++;
                }
                else
                {
                    numError++;
                    Notification.MessageBox(Translation.ErrorWhileAddingActivity + " " + GetLastError.ErrorNumberAndDescription);
                }
            }
            // A final message box reports how many activities failed and how many were saved.
            Notification.MessageBox(Translation.ActivitiesNotSaved + " " + numError + Environment.NewLine + Translation.ActivitiesSaved + ": " + numSuccesfull);
        }

        /// <summary>
        /// Nested structs named Button, ComboBox, EditText, Grid, DataTable and StaticText take
        /// precedence over the SAPbouiCOM types of the same names inside this class. These names
        /// therefore always mean these constant holders here. This one holds the button item IDs.
        /// </summary>
        private struct Button
        {
            public const string Merge = "BOY_10";
            public const string BrowseFile = "BOY_11";
            public const string AdvancedTemplate = "BOY_12";
            public const string BrowseTemplate = "BOY_32";
        }

        /// <summary>
        /// Combo box item IDs. Each bound combo has a matching user data source ID below.
        /// </summary>
        private struct ComboBox
        {
            public const string Activity = "BOY_20";
            public const string BusinessPartnerSelection = "BOY_19";
            public const string Template = "BOY_18";
            public const string Type = "BOY_21";
            public const string Subject = "BOY_23";
            public const string AssignedTo = "BOY_22";
            public const string ReminderType = "BOY_31";
        }

        private struct Checkbox
        {
            public const string SaveAsActivity = "BOY_13";
            public const string AttachMergeFile = "BOY_17";
            public const string Personal = "BOY_14";
            public const string Closed = "BOY_15";
            public const string Inactive = "BOY_16";
            public const string Reminder = "BOY_29";
        }

        /// <summary>
        /// Result names the grid's data table and its column IDs. The same column IDs are used as
        /// grid column keys in FormatGrid and in the SelectAll header check in EventItem.
        /// </summary>
        private struct DataTable
        {
            public struct Result
            {
                public const string Uid = "BOY_26";

                public struct Coulmns
                {
                    public const string Merge = "Merge";
                    public const string CardCode = "CardCode";
                    public const string CardName = "CardName";
                    public const string CardType = "CardType";
                }
            }
        }

        private struct EditText
        {
            public const string File = "BOY_24";
            public const string Remarks = "BOY_28";
            public const string Content = "BOY_27";
            public const string ReminderPeriod = "BOY_30";
        }

        /// <summary>
        /// The grid's item ID, which differs from the ID of the data table it displays.
        /// </summary>
        private struct Grid
        {
            public const string Result = "BOY_25";
        }

        /// <summary>
        /// Template and File form one option group, and SaveMerged and SaveTemplate form another
        /// bound to U_BOY_AMFT.
        /// </summary>
        private struct OptionButtons
        {
            public const string Template = "BOY_08";
            public const string File = "BOY_09";
            public const string SaveMerged = "BOY_34";
            public const string SaveTemplate = "BOY_33";
        }

        /// <summary>
        /// Label item IDs. Several activity controls are linked to the Activity label.
        /// </summary>
        private struct StaticText
        {

            public const string BPselection = "BOY_01";
            public const string Activity = "BOY_02";
            public const string Type = "BOY_03";
            public const string AssignedTo = "BOY_04";
            public const string Subject = "BOY_05";
            public const string Remarks = "BOY_06";
            public const string Content = "BOY_07";
        }

        /// <summary>
        /// Each ID here is the ID of its bound item with a "U" suffix, such as BOY_18 and BOY_18U
        /// for the template combo.
        /// </summary>
        private struct UserDataSource
        {
            public const string Template = "BOY_18U";
            public const string TemplateOption = "BOY_08U";
            public const string FileOption = "BOY_09U";
            public const string File = "BOY_24U";
            public const string BpSelection = "BOY_19U";
            public const string Subject = "BOY_23U";
            public const string AssignedTo = "BOY_22U";
            public const string Type = "BOY_21U";
            public const string Remarks = "BOY_28U";
            public const string Content = "BOY_27U";
        }
    }
}
