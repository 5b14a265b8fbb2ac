/*
 * Provides the folder settings window: a root path and an active flag for business partners and
 * for items, all bound to the @BOY_95_CONFIG table. Menu BOY_95_01 opens it. The layout is loaded
 * from saved XML when present, otherwise built in code and saved, and then the data source is
 * queried for the row whose Code is "Setup". When item 1 is pressed in update mode, the entered
 * values go to FolderConfigurationController, and a failed validation shows its message and
 * cancels the press. The browse buttons fill the path fields from a folder dialog, and two more
 * buttons open the keyword and category forms.
 */
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using B1DocumentManager.Model;
using B1DocumentManager.Control;

namespace B1DocumentManager.View
{
    public class FolderConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// The same string serves as the XML layout name, the form type given to the constructor
        /// and the filter in EventItem.
        /// </summary>
        public const string FormType = "BOY_95_CONFIG";
        /// <summary>
        /// The nested structs only hold item UIDs, so DesignForm and EventItem refer to the same
        /// items by the same names.
        /// </summary>
        private struct Buttons
        {
            public const string ChooseBpFolder = "BOY_7";
            public const string ChooseItemFolder = "BOY_8";
            public const string OpenKeywordForm = "BOY_9";
            public const string OpenSubFoldersForm = "BOY_10";
        }

        private struct CheckBox
        {
            public const string BpActive = "BOY_5";
            public const string ItemsActive = "BOY_6";
        }

        private struct EditTexts
        {
            public const string BpFolder = "BOY_3";
            public const string ItemsFolder = "BOY_4";
        }

        private struct StaticTexts
        {
            public const string BpFolder = "BOY_1";
            public const string ItemsFolder = "BOY_2";
        }

        public FolderConfigurationForm(AddonData addonData) : base(addonData)
        {
        }

        private static B1Form DesignForm()
        {
            // Returns null when no saved layout exists, and only then is the form designed in code
            // below.
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(LRF.Translation.AdministerFolders, FormType,
                                  SAPbouiCOM.BoFormBorderStyle.fbs_FixedNoTitle, 630, 150, true);
                // Added before the edit texts and checkboxes because each of them binds to a
                // column of this table.
                form.DBDatasources.Add("@BOY_95_CONFIG");

                B1StaticText staticTextBpRootPath = form.StaticTexts.Add(StaticTexts.BpFolder,
                                                                         LRF.Translation.
                                                                             BusinessPartnerRootFolder, 150);

                form.StaticTexts.Add(StaticTexts.ItemsFolder, LRF.Translation.ItemsRootFolder, 150);

                form.EditTexts.Add(EditTexts.BpFolder, "Bp root folder", "@BOY_95_CONFIG", "U_BOY_BP_ROOT", 370);
                form.EditTexts.Add(EditTexts.ItemsFolder, "Items root folder", "@BOY_95_CONFIG", "U_BOY_ITM_ROOT", 370);

                form.Buttons.Add(Buttons.ChooseBpFolder, "...", 25, 14);
                form.Buttons.Add(Buttons.ChooseItemFolder, "...", 25, 14);

                B1Button keywordButton = form.Buttons.AddBottomRight(Buttons.OpenKeywordForm,
                                                                     LRF.Translation.AdministerKeywords, 120);

                B1Button subFoldersButton = form.Buttons.Add(Buttons.OpenSubFoldersForm,
                                                             LRF.Translation.AdministerCategories, 120);
                // The categories button sits directly left of the keywords button, which
                // AddBottomRight placed.
                subFoldersButton.PlaceLeftTo(keywordButton);

                form.CheckBoxes.Add(CheckBox.BpActive, SboTranslation.Active,
                                    "@BOY_95_CONFIG",
                                    "U_BOY_BP_ACT");

                form.CheckBoxes.Add(CheckBox.ItemsActive, SboTranslation.Active,
                                    "@BOY_95_CONFIG",
                                    "U_BOY_ITM_ACT");

                staticTextBpRootPath.Move(5, 10);

                // The eight UIDs are listed as label, path field, browse button and checkbox,
                // first for business partners and then for items.
                form.PlaceItems(4, true, 5, 5,
                                StaticTexts.BpFolder,
                                EditTexts.BpFolder, Buttons.ChooseBpFolder, CheckBox.BpActive,
                                StaticTexts.ItemsFolder, EditTexts.ItemsFolder, Buttons.ChooseItemFolder,
                                CheckBox.ItemsActive);

                form.AddSupportForHebrewLanguage();

                // Saved so that later calls find the layout through GetFromXml and skip the design
                // above.
                form.SaveToXML();
            }

            return form;
        }

        private static void OpenForm()
        {
            FolderConfigurationController.GetConfiguration();

            B1Form form = DesignForm();

            // Loads only the row with Code "Setup", so the bound fields show that single
            // configuration record.
            form.DBDatasources["@BOY_95_CONFIG"].Query(
                new B1Conditions("Code", "Setup"));

            form.AddEnviromentInformationToTitle();

            form.Update();
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs for every event before the form type filter below.
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // Handled in the Before phase and only in update mode, so a failed validation can
                // still stop the press. In other modes item 1 is not checked here.
                if (pVal.IsItemPressed("1", EventState.Before) && pVal.IsFormModeUpdate)
                {
                    // Values are taken from the screen, so the user's unsaved edits are what gets
                    // validated.
                    string bpPath = eventForm.EditTexts[EditTexts.BpFolder].ValueAsString;
                    string itemPath = eventForm.EditTexts[EditTexts.ItemsFolder].ValueAsString;
                    bool bpActive = eventForm.CheckBoxes[CheckBox.BpActive].Checked;
                    bool itemActive = eventForm.CheckBoxes[CheckBox.ItemsActive].Checked;

                    var folderConfig = new FolderConfig(bpPath, itemPath, bpActive, itemActive);

                    ConfigurationValidationResult configurationValidationResult =
                        FolderConfigurationController.UpdateConfiguration(folderConfig);
                    if (!configurationValidationResult.Success)
                    {
                        Notification.MessageBox(configurationValidationResult.ErrorMessage);
                        // Cancels the press, so the form keeps the user's entries after the
                        // message.
                        pVal.BubbleEvent = false;
                        return;
                    }
                }
                else if (pVal.IsItemPressed(Buttons.ChooseBpFolder))
                {
                    string folderLocation = SBO.UI.Dialogs.FolderBrowserDialog.ChooseFolder();
                    // An empty or null result from the dialog leaves the current path unchanged.
                    if (!string.IsNullOrEmpty(folderLocation))
                    {
                        eventForm.EditTexts[EditTexts.BpFolder].ValueAsString = folderLocation;
                    }
                }
                else if (pVal.IsItemPressed(Buttons.ChooseItemFolder))
                {
                    string folderLocation = SBO.UI.Dialogs.FolderBrowserDialog.ChooseFolder();
                    if (!string.IsNullOrEmpty(folderLocation))
                    {
                        eventForm.EditTexts[EditTexts.ItemsFolder].ValueAsString = folderLocation;
                    }
                }

                else if (pVal.IsItemPressed(Buttons.OpenKeywordForm))
                {
                    KeywordForm.OpenForm();
                }
                else if (pVal.IsItemPressed(Buttons.OpenSubFoldersForm))
                {
                    CategoryConfigurationForm.OpenForm();
                }


            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case "BOY_95_01":
                    // The form opens only in the before-action phase, so each menu click opens it
                    // once.
                    if (pVal.BeforeAction)
                    {
                        OpenForm();
                    }
                    break;
            }
        }
    }
}
