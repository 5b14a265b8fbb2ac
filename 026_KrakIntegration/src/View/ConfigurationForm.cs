/*
 * Maintains the add-on's single Krak configuration record through a form bound to the
 * @BOY_KRAK_CONFIG table. Menu BOY_24_01 opens it after the menu action, building the form only
 * when no saved XML form is found, then queries the record whose Code is Setup. Edit boxes and
 * checkboxes are bound to that table's U_ fields. Pressing item 1 reads the current record back as
 * a Configuration object and hands it to ConfigurationController.UpdateConfiguration.
 */
using KrakIntegration.Model;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.UI.Events;
using SBO.DI;

namespace KrakIntegration.View
{
    public class ConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// Item UIDs of the labels, checkboxes and edit boxes, grouped by kind so layout and event
        /// code refer to them by name.
        /// </summary>
        private struct StaticText
        {
            public const string Username = "BOY_24_02";
            public const string Password = "BOY_24_04";
            public const string ProductId = "BOY_24_07";
        }

        private struct Checkbox
        {
            public const string AutoCodeFromPhone = "BOY_24_01";
            public const string CompanySearch = "BOY_24_09";
            public const string TeleSearch = "BOY_24_10";
            public const string AddKrakNumberOnBpAdd = "BOY_24_11";
        }

        private struct EditText
        {
            public const string Username = "BOY_24_05";
            public const string Password = "BOY_24_06";
            public const string ProductId = "BOY_24_08";
        }

        public ConfigurationForm(AddonData addonData) : base(addonData)
        {

        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Only presses of item 1 on this form type save, and the Configuration is built from
            // the current record of the form's datasource.
            if (pVal.FormTypeEx == FormType && pVal.IsItemPressed("1"))
            {
                var config = B1DBDatasource.ObjectGenerator<Configuration>.GetCurrentRecord(eventForm);
                Control.ConfigurationController.UpdateConfiguration(config);
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case "BOY_24_01":
                    // Acts only on the after-action event, so the form opens once per menu click
                    // rather than on both phases.
                    if (pVal.BeforeAction == false)
                        OpenFormKrakConfig();
                    break;

            }
        }

        public const string FormType = "BOY_24_02";

        private static void OpenFormKrakConfig()
        {
            var frm = DesignForm();

            // Freezing suppresses redraw while the title and data change; the finally unfreezes
            // the form even when the query throws.
            try
            {
                frm.Freeze();

                frm.AddEnviromentInformationToTitle();
                // Loads only the row whose Code is Setup, so the form shows that one configuration
                // record.
                frm.DBDatasources["@BOY_KRAK_CONFIG"].Query(new B1Conditions("Code", "Setup"));
            }
            finally
            {
                frm.UnFreeze();
            }
        }

        private static B1Form DesignForm()
        {
            var frmPane = B1Form.GetFromXml(FormType);
            // The form is built here only when GetFromXml yields null; SaveToXML at the end stores
            // it so later opens skip this block.
            if (frmPane == null)
            {
                frmPane = new B1Form("Krak konfiguration", FormType, SAPbouiCOM.BoFormBorderStyle.fbs_FixedNoTitle, 330, 190, true);
                frmPane.DBDatasources.Add("@BOY_KRAK_CONFIG");

                B1StaticText krakUsernameText = frmPane.StaticTexts.Add(StaticText.Username, "Krak brugernavn");
                B1StaticText krakPasswordText = frmPane.StaticTexts.Add(StaticText.Password, "Krak password");
                B1StaticText krakProductIdText = frmPane.StaticTexts.Add(StaticText.ProductId, "Krak produkt-id");

                // Each edit box binds to a configuration table field created in
                // Module.SetupFields, e.g. U_BOY_USER for the username; the appended string.Empty
                // leaves the table name unchanged.
                B1EditText krakUsername = frmPane.EditTexts.Add(EditText.Username, "Krak brugernavn", "@BOY_KRAK_CONFIG" + string.Empty, "U_BOY_USER", 200);
                B1EditText krakPassword = frmPane.EditTexts.Add(EditText.Password, "Krak password", "@BOY_KRAK_CONFIG" + string.Empty, "U_BOY_PASS", 200);
                B1EditText krakProductId = frmPane.EditTexts.Add(EditText.ProductId, "Krak produkt-id", "@BOY_KRAK_CONFIG" + string.Empty, "U_BOY_24_2", 200);

                B1CheckBox krakTelephonCode = frmPane.CheckBoxes.Add(Checkbox.AutoCodeFromPhone, "Telefonnummer benyttes som kode", "@BOY_KRAK_CONFIG" + string.Empty, "U_BOY_24_1", 200);
                B1CheckBox krakCompaniesMatch = frmPane.CheckBoxes.Add(Checkbox.CompanySearch, "Produkt-licens indeholder søgning på firmaer", "@BOY_KRAK_CONFIG" + string.Empty, "U_BOY_24_3", 240);
                B1CheckBox krakTelephons = frmPane.CheckBoxes.Add(Checkbox.TeleSearch, "Produkt-licens indeholder søgning på privatpersoner", "@BOY_KRAK_CONFIG" + string.Empty, "U_BOY_24_4", 260);
                B1CheckBox krakNumberOnBpAdd = frmPane.CheckBoxes.Add(Checkbox.AddKrakNumberOnBpAdd, "Tilføj automatisk krak-nummer, når forretningspartner tilføjes", "@BOY_KRAK_CONFIG" + string.Empty, "U_BOY_24_5", 300);

                // Labels stack from (5,5), each edit box sits to the right of its label, and the
                // checkboxes follow 10 units below the product-id label in a single column.
                krakUsernameText.Move(5, 5);
                krakPasswordText.PlaceBelow(krakUsernameText);
                krakProductIdText.PlaceBelow(krakPasswordText);
                krakUsername.PlaceRightTo(krakUsernameText);
                krakPassword.PlaceRightTo(krakPasswordText);
                krakProductId.PlaceRightTo(krakProductIdText);
                krakTelephonCode.PlaceBelow(krakProductIdText, 10);
                krakCompaniesMatch.PlaceBelow(krakTelephonCode);
                krakTelephons.PlaceBelow(krakCompaniesMatch);
                krakNumberOnBpAdd.PlaceBelow(krakTelephons);

                krakUsernameText.LinkTo(krakUsername);
                krakPasswordText.LinkTo(krakPassword);
                krakProductIdText.LinkTo(krakProductId);

                frmPane.SaveToXML();
            }

            return frmPane;
        }
    }
}
