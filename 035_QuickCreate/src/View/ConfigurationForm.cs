/*
 * Shows and saves the quick-create configuration form, opened from the add-on's BOY_23_QCCONF menu
 * entry. DesignForm loads the layout from saved XML, or builds it once and saves it. The layout
 * has three checkboxes bound to columns of @BOY_23_QCCFG and a button that opens the business
 * partner customization form. OpenForm then queries that table into the form's data source. After
 * the OK button is pressed in update mode, EventItem reads the checkbox values back, builds a
 * Configuration and hands it to ConfigurationController.UpdateConfiguration.
 */
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using QuickCreate.Control;
using QuickCreate.LRF;
using QuickCreate.Model;
using SBO.Logging;

namespace QuickCreate.View
{
    public class ConfigurationForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_23_QCC";
        
        public ConfigurationForm(AddonData addonData) : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            
            if (pVal.FormTypeEx == FormType)
            {
                // Runs after OK is pressed in update mode, so only edited settings are written
                // back.
                if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.AfterAction))
                {
                    // Each flag is true only when its data-source value is exactly "Y"; any other
                    // value, including empty, becomes false.
                    var configuration = new Configuration(
                        new ConfigurationBp(
                            eventForm.CheckBoxes[Checkboxes.UseQuickcreateBp].GetDataSourceValueAsString() == "Y",
                            eventForm.CheckBoxes[Checkboxes.UseQuickCreateBpUseBothBillToAndShipToAddress].GetDataSourceValueAsString() == "Y"),
                            new ConfigurationItem(eventForm.CheckBoxes[Checkboxes.UseQuickCreateItem].GetDataSourceValueAsString() == "Y")
                        );

                    ConfigurationController.UpdateConfiguration(configuration);
                }

                if (pVal.IsItemPressed(Buttons.BpCustomize))
                {
                    // Passes this form's UniqueID to the customization form.
                    BusinessPartnerCustomizationForm.OpenForm(eventForm.UniqueID);
                }
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            switch (pVal.MenuUID)
            {
                case "BOY_23_QCCONF":
                    // Reacts before the action and only when the form is not already open, so
                    // repeating the menu does not create a second instance.
                    if (pVal.BeforeAction && !B1Form.IsFormOpen(FormType, true))
                    {
                        OpenForm();
                    }
                    break;
            }
        }

        internal static void OpenForm()
        {
            // Freezing covers the title change and the query; UnFreeze sits in finally so a failed
            // query does not leave the form frozen.
            var theForm = DesignForm();

            try
            {
                theForm.Freeze();
                theForm.AddEnviromentInformationToTitle();
                // Loads the stored configuration row into the data source that the checkboxes are
                // bound to.
                theForm.DBDatasources["@BOY_23_QCCFG"].Query();
            }
            finally
            {
                theForm.UnFreeze();
            }
        }

        private static B1Form DesignForm()
        {
            // Building and saving happen only when no saved XML exists; after SaveToXML, later
            // openings take the saved layout.
            var theForm = B1Form.GetFromXml(FormType);

            if (theForm == null)
            {
                theForm = new B1Form(Translation.QuickCreateConfiguration, FormType, BoFormBorderStyle.fbs_Modal, 330, 150, true);

                theForm.DBDatasources.Add("@BOY_23_QCCFG");

                var cbxUseQuickCreateItem = theForm.CheckBoxes.Add(
                    Checkboxes.UseQuickCreateItem,
                    Translation.UseQuickCreateItem,
                    "@BOY_23_QCCFG",
                    "U_BOY_UCCITM",
                    200);

                var cbxUseQuickCreateBp = theForm.CheckBoxes.Add(
                    Checkboxes.UseQuickcreateBp, 
                    Translation.UseQuickCreateBusinessPartner, 
                    "@BOY_23_QCCFG", 
                    "U_BOY_UCCBP", 
                    220);

                var cbxCreateBothBillToShipTo = theForm.CheckBoxes.Add(
                    Checkboxes.UseQuickCreateBpUseBothBillToAndShipToAddress, 
                    Translation.CreateAddressAsBothBillToAndShipTo, 
                    "@BOY_23_QCCFG",
                    "U_BOY_BP_UBTANDST", 
                    250);

                var btnBpCustomize = theForm.Buttons.Add(
                    Buttons.BpCustomize,
                    "...",
                    20,
                    14);


                // The both-address checkbox goes under the business partner checkbox, the item
                // checkbox goes 25 below it, and the customize button sits to its right and is
                // linked to it.
                cbxUseQuickCreateBp.Move(5, 5);
                cbxCreateBothBillToShipTo.PlaceBelow(cbxUseQuickCreateBp);
                cbxCreateBothBillToShipTo.Move(15, 5);
                cbxUseQuickCreateItem.PlaceBelow(cbxUseQuickCreateBp, 25);                
                btnBpCustomize.PlaceRightTo(cbxUseQuickCreateBp);
                cbxUseQuickCreateBp.LinkTo(btnBpCustomize);
                
                theForm.AddSupportForHebrewLanguage();

                theForm.SaveToXML();
            }

            return theForm;
        }

        /// <summary>
        /// Item UIDs of the form's checkboxes; EventItem reads their bound values by these UIDs.
        /// </summary>
        private struct Checkboxes
        {
            public const string UseQuickCreateItem = "BOY_01";
            public const string UseQuickcreateBp = "BOY_02";
            public const string UseQuickCreateBpUseBothBillToAndShipToAddress = "BOY_03";

        }

        /// <summary>
        /// Item UID of the button that opens the business partner customization form.
        /// </summary>
        private struct Buttons
        {
            public const string BpCustomize = "BOY_04";
        }
    }
}
