/*
 * Adds a template for customer C100 with one SUP line and checks that it stores the code of the
 * customer's contact person. Invoice day 6 is used so that the row can be found apart from other
 * tests' templates.
 */
using Xunit;

namespace Tests.RecurringInvoices
{
    [Collection("Addon")]
    public class ContactPersonTests
    {
        private readonly AddonFixture _addon;

        public ContactPersonTests(AddonFixture addon)
        {
            _addon = addon;
            Company.Fill();
        }

        [Fact]
        public void TemplateKeepsTheCodeOfTheCustomersContactPerson()
        {
            _addon.CloseAll("BOY_ABON_MAIN");
            _addon.Run("menu BOY_ABON_SETUP");
            _addon.Run("set BOY_ABON_MAIN BOY_36 C100");
            _addon.Run("set BOY_ABON_MAIN BOY_38 6");
            _addon.Run("click BOY_ABON_MAIN BOY_12");
            _addon.Run("set BOY_ABON_MAIN BOY_46 1 BOY_46b SUP");
            _addon.Run("click BOY_ABON_MAIN 1");
            _addon.CloseAll("BOY_ABON_MAIN");
            _addon.CloseAll("150");

            // The same code, 11, appears as CntctCode on the wizard's invoices for C100.
            Assert.Equal("11", AddonFixture.Value("SELECT U_BOY_CONT FROM [@BOY_ABON] WHERE U_BOY_DAG = 6"));
        }
    }
}
