/*
 * Opens an attach dialog from a right-click entry for the record shown on the source form, but
 * only after the folder configuration passes its checks. The dialog is laid out once and then
 * filled on each opening with the record key, categories, templates, the copy default and one row
 * per configured keyword; the form grows 15 pixels per row. On OK, Attach gathers the key, keyword
 * values, category folder and the copy-or-move choice into SaveFileParams for
 * FileHandler.SaveFile. The root type is kept in a hidden data source and chooses the business
 * partner or item branch throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1DocumentManager.Control;
using B1DocumentManager.LRF;
using B1DocumentManager.Model;
using SAPbouiCOM;
using SBO.DataAccess;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1DocumentManager.View
{
    /// <summary>
    /// Attaches a file to the business partner or item of the form it is opened from (right-click
    /// entry BOY_95_05): the file, or a copy of it or of a template, is stored in the record's
    /// folder below the root folder, in the chosen category folder, with the keyword values in its
    /// name.
    /// </summary>
    public class AttachForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type checked in EventItem and used as the key of the saved XML layout.
        /// </summary>
        public const string FormType = "BOY_ATTACH";

        public AttachForm(AddonData addonData) : base(addonData)
        {
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            // Only the before phase opens the form. The source form is reduced to its root type,
            // key and object data.
            if (pVal.MenuUID == "BOY_95_05" && pVal.BeforeAction)
            {
                OpenForm(FormDataController.GetRootTypeAndKeyFromString(eventForm));
            }
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Keyword rows get their events before the form-type check, and the controller is told
            // which form type owns them.
            DynamicKeywordItemController.HandleEvents(FormType, pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // Item "1" is the OK button; the before phase lets the press be cancelled.
                if (pVal.IsItemPressed("1", EventState.Before))
                {
                    // The form closes only when the file was stored; otherwise it stays open with
                    // the error in the status bar.
                    pVal.BubbleEvent = false;
                    if (Attach(eventForm))
                    {
                        // The form is closed here by code, since the press itself was cancelled.
                        eventForm.Close();
                    }
                }
                else if (pVal.IsItemPressed(Button.ChooseFile))
                {
                    // An empty path leaves the file field unchanged.
                    var filePath = SBO.UI.Dialogs.OpenFileDialog.ChooseFile();
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        eventForm.EditTexts[EditText.File].SetDatasourceValue(filePath);
                    }
                }
                else if (pVal.IsComboSelect(ComboBox.Template))
                {
                    // A template is never moved: its file is copied into the record's folder.
                    var templateCode = eventForm.ComboBoxes[ComboBox.Template].GetDataSourceValueAsString();
                    // The template's file path replaces whatever file was chosen before.
                    eventForm.EditTexts[EditText.File].SetDatasourceValue(TemplateAdministrationFormController.GetTemplateFromCode(templateCode));
                    eventForm.CheckBoxes[CheckBox.CreateAsCopy].SetDatasourceValue(true);
                }
                else if (pVal.IsChooseFromList(EditText.Key, ChooseFromList.BusinessPartner))
                {
                    // The CardCode of the first selected row becomes the key; any further rows are
                    // ignored.
                    eventForm.EditTexts[EditText.Key].SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("CardCode", 0));
                }
                else if (pVal.IsChooseFromList(EditText.Key, ChooseFromList.Item))
                {
                    // For items the ItemCode column is read instead.
                    eventForm.EditTexts[EditText.Key].SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("ItemCode", 0));
                }
            }
        }

        /// <summary>
        /// Stores the file as the form describes it and reports where; any failure (no key, a
        /// missing file, a name the file system refuses) is shown in the status bar instead.
        /// </summary>
        private static bool Attach(B1Form eventForm)
        {
            // The root type was stored as an integer when the form opened, and it picks the
            // business partner or item root folder.
            var rootType = (RootType)eventForm.UserDatasources[Userdatasource.RootType].ValueAsInteger;
            var key = eventForm.EditTexts[EditText.Key].GetDataSourceValueAsString();
            var folderConfiguration = FolderConfigurationController.GetConfiguration();
            var rootFolder = rootType == RootType.BusinessPartner ? folderConfiguration.BpRootFolder : folderConfiguration.ItemsRootFolder;

            var keywords = new Dictionary<string, string>();
            var keywordConfigurations = KeywordController.GetKeywords(rootType);
            // Values are read by index, in the order the rows were created. Empty values are left
            // out, and a repeated keyword name keeps the last value.
            for (var i = 0; i < keywordConfigurations.Count; i++)
            {
                var keywordValue = DynamicKeywordItemController.GetDynamicKeywordValue(eventForm, rootType, i);
                if (!string.IsNullOrEmpty(keywordValue.Value))
                {
                    keywords[keywordValue.Key] = keywordValue.Value;
                }
            }

            // The category folder carries its own leading separator; the root choice has none.
            var category = CategoryController.GetCategoryByCode(eventForm.ComboBoxes[ComboBox.Category].GetDataSourceValueAsString());
            // For example, FolderName Contracts gives \Contracts, and no category gives an empty
            // string.
            var categoryFolder = category == null ? string.Empty : "\\" + category.FolderName;
            // A ticked box copies the source file; an unticked one moves it.
            var operation = eventForm.CheckBoxes[CheckBox.CreateAsCopy].GetDataSourceValueAsBoolean() ? FileOperationType.Copy : FileOperationType.Move;

            try
            {
                // GetName runs inside the try, so a failed name lookup is reported the same way as
                // a failed save.
                var saveFileParams = new SaveFileParams(eventForm.EditTexts[EditText.File].GetDataSourceValueAsString(), rootFolder, categoryFolder, key, GetName(rootType, key), keywords, operation);
                var savedFile = FileHandler.SaveFile(saveFileParams);
                Notification.StatusbarSuccess(Translation.DocumentAttachedAs + " " + savedFile);
                return true;
            }
            catch (Exception exception)
            {
                Notification.StatusbarError(exception.Message);
                return false;
            }
        }

        /// <summary>
        /// The name of the business partner or item, which names its folder beside the key.
        /// </summary>
        private static string GetName(RootType rootType, string key)
        {
            // The query depends on the root type. The key is passed as a parameter and is not
            // joined into the SQL text.
            var command = new DataLayerCommand(rootType == RootType.BusinessPartner
                                                   ? "SELECT CardName FROM OCRD WHERE CardCode = @Key"
                                                   : "SELECT ItemName FROM OITM WHERE ItemCode = @Key");
            command.AddParameter("@Key", key);
            return DataLayer.GetValueAsString(command);
        }

        /// <summary>
        /// Opens the form for the record the source form shows. The folder configuration must be
        /// valid and the record's root folder active; otherwise only the reason is shown.
        /// </summary>
        public static void OpenForm(FormData formData)
        {
            // The configuration is validated before anything is drawn, so an invalid setup never
            // opens the form.
            var configuration = FolderConfigurationController.GetConfiguration();
            var validationResult = FolderConfigurationController.IsConfigurationValid(configuration);
            if (!validationResult.Success)
            {
                Notification.StatusbarError(validationResult.ErrorMessage);
                return;
            }
            // Each root type has its own active flag.
            if (!(formData.RootType == RootType.BusinessPartner ? configuration.BpActive : configuration.ItemsActive))
            {
                Notification.StatusbarError(Translation.RootFolderIsNotActive);
                return;
            }

            var defaults = DefaultConfigurationController.GetDefaultConfig();
            var form = DesignForm();
            try
            {
                form.Freeze();
                // Environment information is added to the title.
                form.AddEnviromentInformationToTitle();

                // Stored for Attach, which reads it back to choose the folder, the keywords and
                // the name query.
                form.UserDatasources[Userdatasource.RootType].ValueAsInteger = (int)formData.RootType;
                var isBusinessPartner = formData.RootType == RootType.BusinessPartner;
                // The label, the choose-from-list and its key column switch with the root type, so
                // one layout serves both.
                form.StaticTexts[StaticText.Key].Caption = isBusinessPartner ? SboTranslation.BusinessPartner : SboTranslation.Item;
                var keyEditText = form.EditTexts[EditText.Key];
                keyEditText.SetChooseFromList(isBusinessPartner ? ChooseFromList.BusinessPartner : ChooseFromList.Item, isBusinessPartner ? "CardCode" : "ItemCode");
                keyEditText.SetDatasourceValue(formData.Key);

                var categoryComboBox = form.ComboBoxes[ComboBox.Category];
                categoryComboBox.ExpandType = BoExpandType.et_ValueDescription;
                // Only root-level categories are listed, and the default category for this root
                // type is preselected.
                categoryComboBox.SetValidValues(CategoryController.GetAllCategorysAsValidValues(formData.RootType, CategoryValidValueType.Root));
                categoryComboBox.SetDatasourceValue(isBusinessPartner ? defaults.CategoryBusinessPartner : defaults.CategoyItem);

                // An empty entry first: no template, the file is chosen instead.
                var templates = TemplateAdministrationFormController.GetTemplates(formData.RootType);
                var templateValues = new Dictionary<string, string> { { string.Empty, string.Empty } };
                foreach (var template in templates)
                {
                    // Template codes must be unique and non-empty, because Add throws on a key
                    // already present, including the empty key of the blank entry.
                    templateValues.Add(template.Code, template.TemplateName);
                }
                var templateComboBox = form.ComboBoxes[ComboBox.Template];
                templateComboBox.SetValidValues(templateValues);

                form.CheckBoxes[CheckBox.CreateAsCopy].SetDatasourceValue(defaults.AttachCreateAsCopy);

                // Keyword rows start 25 pixels below the checkbox top and step down 15 each. With
                // 3 keywords they sit at +25, +40 and +55, and the form and both buttons move down
                // 45.
                var top = form.CheckBoxes[CheckBox.CreateAsCopy].Top + 25;
                var keywordConfigurations = KeywordController.GetKeywords(formData.RootType);
                for (var i = 0; i < keywordConfigurations.Count; i++)
                {
                    var dynamicKeywordItem = DynamicKeywordItemController.Create(form, i, keywordConfigurations[i]);
                    dynamicKeywordItem.StaticText.Top = top;
                    dynamicKeywordItem.StaticText.Left = 5;
                    dynamicKeywordItem.StaticText.Width = 120;
                    // A document keyword has a type combo between its label and its value. Other
                    // keywords put the value, 150 wide, directly after the label.
                    if (dynamicKeywordItem.DocumentTypeCombobox != null)
                    {
                        dynamicKeywordItem.DocumentTypeCombobox.PlaceRightTo(dynamicKeywordItem.StaticText);
                        dynamicKeywordItem.DataItem.PlaceRightTo(dynamicKeywordItem.DocumentTypeCombobox, 1);
                    }
                    else
                    {
                        dynamicKeywordItem.DataItem.PlaceRightTo(dynamicKeywordItem.StaticText);
                        dynamicKeywordItem.DataItem.Width = 150;
                    }
                    dynamicKeywordItem.StaticText.LinkTo(dynamicKeywordItem.DataItem);
                    // The value is set once the row is placed.
                    SetKeywordValue(form, dynamicKeywordItem, keywordConfigurations[i], formData);
                    top += 15;
                }

                form.Height += keywordConfigurations.Count * 15;
                form.Buttons["1"].Top += keywordConfigurations.Count * 15;
                form.Buttons["2"].Top += keywordConfigurations.Count * 15;
            }
            finally
            {
                form.UnFreeze();
                // The form is updated after it is unfrozen, so the grown size and moved buttons
                // are drawn.
                form.Update();
            }
        }

        /// <summary>
        /// A keyword starts with its default value. Where the source form shows a saved record the
        /// keyword refers to (a document, sales opportunity, journal entry, production order,
        /// service call or payment), it takes that record's number instead.
        /// </summary>
        private static void SetKeywordValue(B1Form form, DynamicKeywordItem dynamicKeywordItem, KeywordConfiguration keywordConfiguration, FormData formData)
        {
            // The keyword starts with its configured default.
            var value = keywordConfiguration.DefaultValue;
            // Without an object key, the default stays.
            if (!string.IsNullOrEmpty(formData.ObjectKey))
            {
                string objectType;
                // The keyword's object type is read here, but only the non-document branch
                // compares it.
                KeywordController.GetTypeFromKeyword(formData.RootType, keywordConfiguration.Keyword, out objectType);
                if (keywordConfiguration.Type == KeywordType.Document)
                {
                    // A document keyword takes the record only when its type combo offers the
                    // source object type. For example, if the source type is among the combo's
                    // values, the combo is set to it and the object key becomes the value.
                    if (dynamicKeywordItem.DocumentTypeCombobox.ValidValues.Cast<ValidValue>().Any(validValue => validValue.Value == formData.ObjectType))
                    {
                        dynamicKeywordItem.DocumentTypeCombobox.SetDatasourceValue(formData.ObjectType);
                        value = formData.ObjectKey;
                    }
                }
                else if (objectType == formData.ObjectType)
                {
                    value = formData.ObjectKey;
                }
            }

            // When both the default and the record are empty, nothing is written.
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            // The value goes through whichever kind of item the keyword row was created with.
            if (dynamicKeywordItem.DataItem.Type == BoFormItemTypes.it_COMBO_BOX)
            {
                dynamicKeywordItem.GetDataItemAsComboBox(form).SetDatasourceValue(value);
            }
            else
            {
                dynamicKeywordItem.GetDataItemAsEditText(form).SetDatasourceValue(value);
            }
        }

        private static B1Form DesignForm()
        {
            // A saved layout is reused; the values are filled in afterwards by OpenForm.
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(Translation.AttachDocument, FormType, BoFormBorderStyle.fbs_Fixed, 420, 170, true);

                // The root type is stored as a long number, the key in 50 characters, the file
                // path in 254, template and category codes in 8, and the checkbox in one
                // character.
                form.UserDatasources.Add(Userdatasource.RootType, BoDataType.dt_LONG_NUMBER, 11);
                form.UserDatasources.Add(Userdatasource.Key, BoDataType.dt_SHORT_TEXT, 50);
                form.UserDatasources.Add(Userdatasource.File, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.Template, BoDataType.dt_SHORT_TEXT, 8);
                form.UserDatasources.Add(Userdatasource.Category, BoDataType.dt_SHORT_TEXT, 8);
                form.UserDatasources.Add(Userdatasource.CreateAsCopy, BoDataType.dt_SHORT_TEXT, 1);

                // One choose-from-list is defined for each root type; OpenForm attaches the
                // matching one to the key field.
                form.ChooseFromLists.Add(ChooseFromList.BusinessPartner, "2");
                form.ChooseFromLists.Add(ChooseFromList.Item, "4");

                var keyLabel = form.StaticTexts.Add(StaticText.Key, SboTranslation.BusinessPartner, 120);
                var key = form.EditTexts.Add(EditText.Key, SboTranslation.BusinessPartner, Userdatasource.Key, 150);
                var fileLabel = form.StaticTexts.Add(StaticText.File, SboTranslation.File, 120);
                var file = form.EditTexts.Add(EditText.File, SboTranslation.File, Userdatasource.File, 240);
                var chooseFile = form.Buttons.Add(Button.ChooseFile, "...", 25);
                var templateLabel = form.StaticTexts.Add(StaticText.Template, SboTranslation.Template, 120);
                var template = form.ComboBoxes.Add(ComboBox.Template, true, Userdatasource.Template, 150);
                var categoryLabel = form.StaticTexts.Add(StaticText.Category, SboTranslation.Category, 120);
                var category = form.ComboBoxes.Add(ComboBox.Category, true, Userdatasource.Category, 150);
                var createAsCopy = form.CheckBoxes.Add(CheckBox.CreateAsCopy, Translation.CreateAsCopy, Userdatasource.CreateAsCopy, 150);

                keyLabel.Move(5, 5);
                // Labels and their fields are laid out in pairs from the key label at 5,5; the
                // file button and the copy checkbox are then placed beside and below.
                form.PlaceItems(2, false, keyLabel, key, fileLabel, file, templateLabel, template, categoryLabel, category);
                chooseFile.PlaceRightTo(file);
                createAsCopy.PlaceBelow(category);
                keyLabel.LinkTo(key);
                fileLabel.LinkTo(file);

                form.AddSupportForHebrewLanguage();

                // Saving the layout lets the next GetFromXml call return it, so the IDs below must
                // not change without the saved XML changing too.
                form.SaveToXML();
            }

            return form;
        }

        private struct Button
        {
            public const string ChooseFile = "BOY_9";
        }

        private struct CheckBox
        {
            public const string CreateAsCopy = "BOY_16";
        }

        private struct ChooseFromList
        {
            public const string BusinessPartner = "BOY_4";
            public const string Item = "BOY_5";
        }

        private struct ComboBox
        {
            public const string Template = "BOY_11";
            public const string Category = "BOY_14";
        }

        private struct EditText
        {
            public const string Key = "BOY_2";
            public const string File = "BOY_7";
        }

        private struct StaticText
        {
            public const string Key = "BOY_1";
            public const string File = "BOY_6";
            public const string Template = "BOY_10";
            public const string Category = "BOY_13";
        }

        private struct Userdatasource
        {
            public const string Key = "BOY_3";
            public const string File = "BOY_8";
            public const string Template = "BOY_12";
            public const string Category = "BOY_15";
            public const string CreateAsCopy = "BOY_17";
            public const string RootType = "BOY_18";
        }
    }
}
