/*
 * Checks the template form: a valid template is saved with its header and lines, and wrong or
 * missing values are refused with a status error. Each test closes any template form first and
 * closes the forms it leaves open, so a failing step does not carry over. The invoice day is used
 * to find the new template.
 */
using Xunit;

namespace Tests.RecurringInvoices
{
    [Collection("Addon")]
    public class InvoiceTemplateTests
    {
        private readonly AddonFixture _addon;

        public InvoiceTemplateTests(AddonFixture addon)
        {
            _addon = addon;
            Company.Fill();
        }

        [Fact]
        public void TemplateIsAddedFromTheForm()
        {
            _addon.CloseAll("BOY_ABON_MAIN");
            _addon.Run("menu BOY_ABON_SETUP");
            _addon.Run("set BOY_ABON_MAIN BOY_36 C100");
            _addon.Run("set BOY_ABON_MAIN BOY_38 5");
            _addon.Run("click BOY_ABON_MAIN BOY_14");
            _addon.Run("click BOY_ABON_MAIN BOY_12");
            _addon.Run("set BOY_ABON_MAIN BOY_46 1 BOY_46b SUP");
            // Row 1's item is SUP and its quantity is 3. The saved rows show the price 100, so the
            // line total is 3 × 100 = 300, which is also the header total.
            _addon.Run("set BOY_ABON_MAIN BOY_46 1 BOY_46d 3");
            Assert.Contains("Operation completed successfully", _addon.Run("click BOY_ABON_MAIN 1"));
            _addon.CloseAll("BOY_ABON_MAIN");
            _addon.CloseAll("150");

            var docEntry = AddonFixture.Value("SELECT DocEntry FROM [@BOY_ABON] WHERE U_BOY_DAG = 5");
            // The clicks on BOY_14 and BOY_12 are the ones that leave U_BOY_JAN and U_BOY_DEC set
            // to Y.
            Assert.Equal(new[] { "C100|Alfa A/S|Y|Y|3|1|300" }, AddonFixture.Rows("SELECT U_BOY_FP, U_BOY_FPN, U_BOY_JAN, U_BOY_DEC, U_BOY_SAL, U_BOY_PAYT, U_BOY_TOT FROM [@BOY_ABON] WHERE DocEntry = " + docEntry));
            Assert.Equal(new[] { "SUP|Support agreement|3|100|0|S1|DKK|01|300" }, AddonFixture.Rows("SELECT U_BOY_ART, U_BOY_DESC, U_BOY_AMO, U_BOY_PRI, U_BOY_DIS, U_BOY_VATG, U_BOY_CUR, U_BOY_WH, U_BOY_TOT FROM [@BOY_ABON_LINES] WHERE DocEntry = " + docEntry));
        }

        [Theory]
        [InlineData("BOY_38", "32", "The entered invoice day is invalid valid")]
        [InlineData("BOY_46 1 BOY_46e", "-5", "The entered price is invalid must be larger then or equal to zero")]
        public void InvalidValuesAreRefused(string item, string value, string message)
        {
            _addon.CloseAll("BOY_ABON_MAIN");
            _addon.Run("menu BOY_ABON_SETUP");
            _addon.Run("set BOY_ABON_MAIN BOY_36 C100");
            _addon.Run("click BOY_ABON_MAIN BOY_12");
            // The output of the set itself carries the refusal, so it is kept before the forms are
            // closed.
            var output = _addon.Run("set BOY_ABON_MAIN " + item + " " + value);
            _addon.CloseAll("BOY_ABON_MAIN");
            _addon.CloseAll("150");

            Assert.Contains("[status Error] " + message, output);
        }

        [Fact]
        public void TemplateWithoutCustomerAndLinesIsNotAdded()
        {
            _addon.CloseAll("BOY_ABON_MAIN");
            _addon.Run("menu BOY_ABON_SETUP");
            var output = _addon.Run("click BOY_ABON_MAIN 1");
            _addon.CloseAll("BOY_ABON_MAIN");

            // Both missing parts are listed in one message, separated by " | ".
            Assert.Contains("[status Error] Following data is missing: Customer | ", output);
            Assert.Contains("Invoice lines", output);
            Assert.DoesNotContain("Operation completed successfully", output);
        }
    }
}
