/*
 * Shows and saves the add-on's default settings form. The BOY_95_09 menu entry opens it after the
 * menu action. The form is loaded from saved XML, or built and saved once, then both category
 * combo boxes are filled from the database and the data source bound to @BOY_95_DEFAULTS is
 * queried. Pressing item 1 in update mode saves the form's current record through
 * DefaultConfigurationController before the event is handled, which also reloads that controller's
 * cache.
 */
using B1DocumentManager.Control;
using B1DocumentManager.LRF;
using B1DocumentManager.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1DocumentManager.View
{
    public class DefaultConfigForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_95_DEFAULT";

        public DefaultConfigForm(AddonData addonData) : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Runs only for this form type, on the before-event of item 1 in update mode; other
            // modes and the after-event do nothing here.
            if (pVal.FormTypeEx == FormType &&
                pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Before))
            {
                Update(eventForm);
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            switch (pVal.MenuUID)
            {
                case "BOY_95_09":
                    // Acts only after the menu action, so the before-event passes through
                    // untouched.
                    if (!pVal.BeforeAction)
                    {
                        OpenForm();
                    }
                    break;
            }
        }

        private static void Update(B1Form eventForm)
        {
            // Reads the values currently on the form, not the stored row, and writing them
            // refreshes the cached default configuration.
            var configuration = B1DBDatasource.ObjectGenerator<DefaultConfig>.GetCurrentRecord(eventForm);
            DefaultConfigurationController.UpdateDefaultConfig(configuration);
        }

        private static void OpenForm()
        {
            // The return value is unused. The call fills the controller's cache, and its database
            // read passes a fallback that adds the SETUP record, before the data source query
            // below.
            DefaultConfigurationController.GetDefaultConfig();
            var form = DesignForm();
            try
            {
                // Freeze comes first and UnFreeze sits in finally, so the form is not left frozen
                // if any step throws.
                form.Freeze();
                form.AddEnviromentInformationToTitle();

                var defaultBusinessPartnerCategoryComboBox = form.ComboBoxes[DefaultConfigForm.ComboBox.CategoryBusinessPartner];
                defaultBusinessPartnerCategoryComboBox.ExpandType = BoExpandType.et_ValueDescription;
                var defaultItemCategoryComboBox = form.ComboBoxes[DefaultConfigForm.ComboBox.CategoryItem];
                defaultItemCategoryComboBox.ExpandType = BoExpandType.et_ValueDescription;

                //Hente kategorier fra databasen og fylle ut comboboxene
                defaultBusinessPartnerCategoryComboBox.SetValidValues(CategoryController.GetAllCategorysAsValidValues(RootType.BusinessPartner, CategoryValidValueType.Root));
                // The category lists are set on every open rather than in DesignForm, so a form
                // restored from XML still shows current categories.
                defaultItemCategoryComboBox.SetValidValues(CategoryController.GetAllCategorysAsValidValues(RootType.Items, CategoryValidValueType.Root));
                // Runs last, after the combo lists are set, and fills the bound check boxes and
                // combo boxes from the table.
                form.DBDatasources["@BOY_95_DEFAULTS"].Query();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        private static B1Form DesignForm()
        {
            // Reuses a layout saved earlier under this form type; only when none exists is the
            // form built here and saved.
            var form = B1Form.GetFromXml(DefaultConfigForm.FormType);
            if (form == null)
            {
                form = new B1Form(Translation.DefaultsConfiguration, DefaultConfigForm.FormType, BoFormBorderStyle.fbs_FixedNoTitle, 500, 200, true);
                // Added before the items below, which bind to its columns.
                form.DBDatasources.Add("@BOY_95_DEFAULTS");

                var attachAsCopy = form.CheckBoxes.Add(DefaultConfigForm.CheckBox.DefaultAttachCreateAsCopy, Translation.Attach + ": " + Translation.CreateAsCopy, "@BOY_95_DEFAULTS", "U_BOY_CAC", 300);
                var defaultSearchInFiles = form.CheckBoxes.Add(DefaultConfigForm.CheckBox.DefaultSearchInFiles, Translation.SearchInFiles, "@BOY_95_DEFAULTS", "U_BOY_SIF", 300);
                var defaultSearchInDocuments = form.CheckBoxes.Add(DefaultConfigForm.CheckBox.DefaultSearchInDocuments, Translation.SearchInSap, "@BOY_95_DEFAULTS", "U_BOY_SID", 300);
                var includeClosedAndFrozenData = form.CheckBoxes.Add(DefaultConfigForm.CheckBox.IncludeClosedAndFrozenData, Translation.IncludeClosedData, "@BOY_95_DEFAULTS", "U_BOY_ICAFD", 300);
                var currentUserDataOnly = form.CheckBoxes.Add(DefaultConfigForm.CheckBox.CurrentUseDataOnly, Translation.OnlyCurrentUsersData, "@BOY_95_DEFAULTS", "U_BOY_CUDO", 300);

                var defaultBusinessPartnerCategoryStaticText = form.StaticTexts.Add(DefaultConfigForm.StaticText.BusinessPartner, Translation.SelectDefaultCategoryForBusinessPartner, 200);
                var defaultItemCategoryStaticText = form.StaticTexts.Add(DefaultConfigForm.StaticText.Items, Translation.SelectDefaultCategoryForItems, 200);

                var defaultBusinessPartnerCategoryComboBox = form.ComboBoxes.Add(DefaultConfigForm.ComboBox.CategoryBusinessPartner, true, "@BOY_95_DEFAULTS", "U_BOY_DCBP", 150);
                var defaultItemCategoryComboBox = form.ComboBoxes.Add(DefaultConfigForm.ComboBox.CategoryItem, true, "@BOY_95_DEFAULTS", "U_BOY_DCI", 150);

                // The first item is fixed at the top-left corner and PlaceItems stacks the rest
                // below it; each combo box is then placed to the right of its label.
                attachAsCopy.Move(5, 5);
                form.PlaceItems(1, false, attachAsCopy, defaultSearchInFiles, defaultSearchInDocuments, includeClosedAndFrozenData, currentUserDataOnly, defaultBusinessPartnerCategoryStaticText, defaultItemCategoryStaticText);
                defaultItemCategoryComboBox.PlaceRightTo(defaultItemCategoryStaticText);

                defaultBusinessPartnerCategoryComboBox.PlaceRightTo(defaultBusinessPartnerCategoryStaticText);
                form.AddSupportForHebrewLanguage();

                // Saves the built layout so later opens take the GetFromXml path.
                form.SaveToXML();
            }
            return form;
        }

        /// <summary>
        /// Item IDs used both when building the form and when looking up its combo boxes in
        /// OpenForm.
        /// </summary>
        private struct CheckBox
        {
            public const string DefaultSearchInFiles = "BOY_1";
            public const string DefaultSearchInDocuments = "BOY_2";
            public const string DefaultAttachCreateAsCopy = "BOY_3";
            public const string IncludeClosedAndFrozenData = "BOY_8";
            public const string CurrentUseDataOnly = "BOY_9";
        }
        private struct ComboBox
        {
            public const string CategoryBusinessPartner = "BOY_4";
            public const string CategoryItem = "BOY_5";
        }
        private struct StaticText
        {
            public const string BusinessPartner = "BOY_6";
            public const string Items = "BOY_7";
        }
    }
}
