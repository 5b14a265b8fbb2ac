/*
 * Fills an open business partner form with default values taken from the stored configuration.
 * Apply reads the business partner settings, freezes the form and, when fromCtrlA is set, first
 * forces the partner type combo to the configured type. The type value then picks between the
 * customer and supplier variants of the group, price list and tax settings. Every write goes
 * through FormItemSetter, which skips a write when the value equals the sentinel passed with it.
 * Focus is reset to the general folder and code field before unfreezing, and any exception
 * unfreezes the form and is rethrown.
 */
using System;
using System.Globalization;
using DefaultData.Model;
using SBO.UI;
using SBO.UI.FormItems;

namespace DefaultData.Control
{
    public static class BusinessPartnerController
    {
        public static void Apply(B1Form eventForm, bool fromCtrlA)
        {
            try
            {
                var config = ConfigController.GetConfiguration().BusinessPartner;
                var itemSetter = new FormItemSetter(eventForm);
                var bpTypeCombo = eventForm.ComboBoxes["40"];
                // Read before any write, so when fromCtrlA is false the type already on the form
                // decides the customer or supplier branches.
                var groupType = bpTypeCombo.SelectedValue;

                eventForm.Freeze();

                if (fromCtrlA)
                {
                    itemSetter.SetComboBoxValue(bpTypeCombo, config.Type);
                    // The configured type replaces the one read earlier, so later branches follow
                    // the value just written to the combo.
                    groupType = config.Type;
                }

                // "C" and "L" take the customer group, and every other value, including "S", takes
                // the supplier group.
                if (groupType == "C" || groupType == "L")
                {
                    // The 0 sentinel leaves the group combo untouched when no group is configured.
                    itemSetter.SetComboBoxValue("16", config.GroupCustomer, 0);
                }
                else
                {
                    itemSetter.SetComboBoxValue("16", config.GroupSupplier, 0);
                }

                itemSetter.SetComboBoxValue("11", config.Currency, string.Empty);
                itemSetter.SetComboBoxValue("102", config.ShipmentType, 0);
                var projectItem = eventForm.Items["222"];

                // The project field may be either an edit text or a combo box, and any other item
                // type gets no project value.
                switch (projectItem.Type)
                {
                    case SAPbouiCOM.BoFormItemTypes.it_EDIT:
                        itemSetter.SetEditTextValue(new B1EditText(projectItem.InnerItem, eventForm), config.Project, string.Empty);
                        break;
                    case SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX:
                        itemSetter.SetComboBoxValue(new B1ComboBox(projectItem.InnerItem, eventForm), config.Project, string.Empty);
                        break;
                }

                if (groupType == "C" || groupType == "L")
                {
                    itemSetter.SetEditTextValue("345", config.TerritoryDescription, string.Empty);
                }

                //Set language code
                if (config.LanguageCode != -1 && config.LanguageCode != 0)
                {
                    var languageCombo = eventForm.Items["430"];

                    if (languageCombo.Visible)
                    {
                        itemSetter.SetComboBoxValue(new B1ComboBox(languageCombo.InnerItem, eventForm), config.LanguageCode.ToString(CultureInfo.InvariantCulture), string.Empty);
                    }
                }

                //set interest on arrears
                itemSetter.SetEditTextValue("97", config.InterestOnArrears, 0);

                // This test is against "S" only, so any type other than "S" gets the customer
                // price list, not just "C" or "L".
                itemSetter.SetComboBoxValue("81", groupType != "S" ? config.PricelistCustomer : config.PricelistSupplier, 0);

                itemSetter.SetEditTextValue("83", config.Discount, 0);
                itemSetter.SetEditTextValue("85", config.CreditLimit, 0);
                itemSetter.SetEditTextValue("87", config.CommitmentLevel, 0);

                itemSetter.SetComboBoxValue("283", config.Holidays, string.Empty);
                itemSetter.SetComboBoxValue("215", config.BankCountry, string.Empty);
                itemSetter.SetComboBoxValue("209", config.BankName, string.Empty);
                itemSetter.SetComboBoxValue("124", config.BankAccount, string.Empty);

                // Tax failures are shown in the status bar and swallowed, so the focus and
                // unfreeze steps below still run.
                try
                {
                    if (groupType == "C" || groupType == "L")
                    {
                        itemSetter.SetComboBoxValue("76", config.TaxTypeCustomer, string.Empty);
                        itemSetter.SetEditTextValue("183", config.TaxGroupCustomer, string.Empty);
                    }
                    else
                    {
                        itemSetter.SetComboBoxValue("76", config.TaxTypeSupplier, string.Empty);
                        itemSetter.SetEditTextValue("183", config.TaxGroupSupplier, string.Empty);
                    }
                }
                catch (Exception e)
                {
                    Notification.StatusbarError("Error setting tax-data: " + e.Message);
                }

                //Sets the focus to general
                eventForm.Folders["3"].Focus();
                //Sets the focus to the BP code
                eventForm.EditTexts["5"].Focus();

                eventForm.UnFreeze();
            }
            catch( Exception )
            {
                eventForm.UnFreeze();
                // A plain rethrow keeps the original stack trace after the form has been unfrozen.
                throw;
            }
        }
    }
}
