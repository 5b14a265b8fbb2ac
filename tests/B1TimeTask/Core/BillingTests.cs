/*
 * Tests billing wizard BOY_38_BILL_WIZ, which searches the time registrations made through
 * TimeTaskData for one customer and turns the approved ones into invoices. xUnit runs the
 * constructor before every test, and it closes open forms, so each test starts from a clean
 * screen.
 */
using Xunit;

namespace Tests.B1TimeTask
{
    [Collection("Addon")]
    public class BillingTests : IClassFixture<TimeTaskData>
    {
        private readonly AddonFixture _addon;

        public BillingTests(AddonFixture addon)
        {
            _addon = addon;
            TimeTaskData.CloseForms(addon);
        }

        /// <summary>
        /// Returns the output of the search click joined with the form dump, so both a "No data was
        /// found" message and the grid rows can be asserted.
        /// </summary>
        private string Search(string cardCode)
        {
            _addon.Run("menu BOY_38_BILL_WIZ");
            _addon.Run("click BOY_38_BILL_WIZ BOY_15");
            _addon.Run("set BOY_38_BILL_WIZ BOY_3 " + cardCode);
            return _addon.Run("click BOY_38_BILL_WIZ BOY_29") + _addon.Run("show BOY_38_BILL_WIZ");
        }

        [Fact]
        public void BillingWizardInvoicesApprovedRegistrations()
        {
            var task = TimeTaskData.Task(_addon, "Billed", "C2");
            TimeTaskData.Registration(task, 4, "Y");

            // 4 hours at price 100 show as 400 for customer C2.
            Assert.Contains("| C2 | Beta | 400", Search("C2"));
            _addon.Run("answer 1");
            Assert.Contains("Creating of invoices completed", _addon.Run("click BOY_38_BILL_WIZ BOY_28"));
            var invoice = AddonFixture.Value("SELECT MAX(DocEntry) FROM OINV WHERE CardCode = 'C2'");
            // The invoice line carries item TIME, the 4 hours, price 100, line total 400 and the
            // task id.
            Assert.Equal(new[] { "TIME|4|100|400|" + task }, AddonFixture.Rows("SELECT ItemCode, Quantity, Price, LineTotal, U_BOY_38_TASK_ID FROM INV1 WHERE DocEntry = " + invoice));
            Assert.Equal("Y|" + invoice + "|13", AddonFixture.Value("SELECT U_BOY_INV || '|' || U_BOY_DE || '|' || U_BOY_DOTY FROM [@BOY_38_TIMEREG_EX] WHERE U_BOY_TASKFK = '" + task + "'"));
        }

        [Fact]
        public void UnapprovedRegistrationsAreNotOffered()
        {
            var task = TimeTaskData.Task(_addon, "Unapproved", "C3");
            TimeTaskData.Registration(task, 4, "N", 2);

            Assert.Contains("No data was found", Search("C3"));
            Assert.Contains("There are no invoices to be created", _addon.Run("click BOY_38_BILL_WIZ BOY_28"));
        }
    }
}
