/*
 * Extends the business partner form (type "134") with two extra combo boxes on pane 6. One holds
 * the bank format and the other the cost choice for foreign payments; they are bound to
 * OCRD.U_BOY_BAFO and OCRD.U_BOY_OMK. The combos are added when the form loads outside edit mode,
 * filled from the bank format and cost controllers, and placed under existing items. When item "1"
 * is pressed, vendor bank data is read from the form and checked by ValidatorController.
 */
using BankOut.Control;
using BankOut.Model;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace BankOut.View
{
    public class BusinessPartnerForm : SBO.QuariFen.ModuleFormAdapter
    {
        /// <summary>
        /// Events from other form types get only the base handling, because of the FormTypeEx check
        /// below.
        /// </summary>
        private const string FormType = "134";

        public BusinessPartnerForm(SBO.QuariFen.AddonData addonData) : base(addonData)
        { }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs first for every event, before this form's own handling.
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // The extra items are added only during load and never in edit mode.
                if (pVal.IsFormLoading() && eventForm.Mode != SAPbouiCOM.BoFormMode.fm_EDIT_MODE)
                    DesignForm(eventForm);

                // Validation runs before item "1" saves (a "no" to its question cancels the save), and
                // only in add or update mode, so a press in find or OK mode checks nothing.
                if (pVal.IsItemPressed("1", EventState.Before))
                    if (eventForm.Mode == SAPbouiCOM.BoFormMode.fm_ADD_MODE || eventForm.Mode == SAPbouiCOM.BoFormMode.fm_UPDATE_MODE)
                        ValidateData(pVal, eventForm);
            }
        }

        /// <summary>
        /// Validerer bankdata for leverandoerer.
        /// </summary>
        /// <param name="pVal">specifikke egenskaber i en form</param>
        /// <param name="eventForm">UI form med alle datakilder og items</param>
        private static void ValidateData(B1ItemEvent pVal, B1Form eventForm)
        {
            // Kun leverandoerer valideres
            if (eventForm.ComboBoxes["40"].SelectedValue == "S")
            {
                // Some values are taken from the selected combo value and some from the combo's
                // bound datasource. The payment method code and default bank key come straight
                // from the OCRD datasource. All of them go to BpBankDataValidation in this order,
                // which must match its constructor.
                string paymentType = eventForm.ComboBoxes["79"].SelectedValue;
                string validValues = eventForm.ComboBoxes["121"].GetDataSourceValueAsString();
                string bankformatValue = eventForm.ComboBoxes["89"].GetDataSourceValueAsString();
                string account = eventForm.Items["119"].ItemValue;
                string format = eventForm.ComboBoxes[ComboBox.Format].SelectedValue;
                string costChoice = eventForm.ComboBoxes[ComboBox.Omkostninger].SelectedValue;
                string dataPaymentType = eventForm.DBDatasources["OCRD"].GetValueAsString("PymCode");
                string bank = eventForm.DBDatasources["OCRD"].GetValueAsString("DflBankKey");

                var validator = new BpBankDataValidation(paymentType, validValues, bankformatValue, account, format, costChoice, dataPaymentType, bank);

                ValidatorController.ValiderBankData(pVal, eventForm, validator);
            }
        }

        private static void DesignForm(B1Form eventForm)
        {
            // Freeze is paired with the UnFreeze at the end of the method.
            eventForm.Freeze();

            var statbank = eventForm.StaticTexts.AddToPane(6, StaticText.Format, "Bank Format", 103);
            var statomk = eventForm.StaticTexts.AddToPane(6, StaticText.Omkostninger, "Omk. ved udenlandsk", 103);
            var combFormat = eventForm.ComboBoxes.AddToPane(6, ComboBox.Format, true, "OCRD", "U_BOY_BAFO", 129);
            combFormat.ExpandType = SAPbouiCOM.BoExpandType.et_DescriptionOnly;
            var combOmk = eventForm.ComboBoxes.AddToPane(6, ComboBox.Omkostninger, false, "OCRD", "U_BOY_OMK", 129);
            combOmk.ExpandType = SAPbouiCOM.BoExpandType.et_DescriptionOnly;
            // Each combo is cleared before its valid values are set, so it holds only the list
            // returned by its controller.
            combFormat.Clear();
            combFormat.SetValidValues(BankFormatController.GetAllBankSubFormatsAsValidValues());
            combOmk.Clear();
            combOmk.SetValidValues(CostController.GetCostsAsValidValues());
            combFormat.Width = eventForm.Items["210000435"].Width; // Copy width of combobox above
            // The cost combo takes the same width as the format combo, which was copied from item
            // "210000435".
            combOmk.Width = combFormat.Width;
            // The format label goes under item "210000436" and the format combo under item
            // "210000435". The cost label and combo are stacked under those, and each label is
            // linked to its combo.
            statbank.PlaceBelow("210000436");
            combFormat.PlaceBelow("210000435");
            statomk.PlaceBelow(statbank);
            combOmk.PlaceBelow(combFormat);
            statbank.LinkTo(combFormat);
            statomk.LinkTo(combOmk);
            // Focus is moved to item "5" once the new items are in place.
            eventForm.EditTexts["5"].Focus();

            eventForm.UnFreeze();
        }

        /// <summary>
        /// Item IDs of the added combos and labels; the combos are bound to U_BOY_BAFO and
        /// U_BOY_OMK in DesignForm.
        /// </summary>
        private struct ComboBox
        {
            public const string Format = "BOY_03";
            public const string Omkostninger = "BOY_04";
        }

        private struct StaticText
        {
            public const string Format = "BOY_01";
            public const string Omkostninger = "BOY_02";
        }
    }
}
