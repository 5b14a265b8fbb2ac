using Xunit;

namespace Tests.B1TimeTask
{
    [Collection("Addon")]
    public class SalesOrderTests : IClassFixture<TimeTaskData>
    {
        private readonly AddonFixture _addon;

        public SalesOrderTests(AddonFixture addon)
        {
            _addon = addon;
            TimeTaskData.CloseForms(addon);
        }

        [Fact]
        public void LinkToTaskMultiCreatesTasksForIncludedOrderLines()
        {
            _addon.Run("open 139 1");
            Assert.Contains("BOY_38_ORDER_LINE_ADDM", _addon.Run("rightclick 139"));
            _addon.Run("menu BOY_38_ORDER_LINE_ADDM");
            _addon.Run("set BOY_38_LTTM BOY_G1 0 BOY_DT1c Y");

            Assert.Contains("missing a billing type", _addon.Run("click BOY_38_LTTM BOY_BT1"));
            _addon.Run("set BOY_38_LTTM BOY_G1 0 BOY_DT1h 1");
            _addon.Run("answer 1");
            Assert.Contains("Tasks were created successfully", _addon.Run("click BOY_38_LTTM BOY_BT1"));
            var task = AddonFixture.Value("SELECT DocEntry FROM [@BOY_38_TASK] WHERE U_BOY_CONNOBJ = '17' AND U_BOY_CONNOBJID = '1'");
            Assert.Equal("Hours|1|10.0", AddonFixture.Value("SELECT U_BOY_NAME || '|' || U_BOY_BILLT || '|' || U_BOY_HOURS FROM [@BOY_38_TASK] WHERE DocEntry = " + task));
            Assert.Equal(task, AddonFixture.Value("SELECT U_BOY_38_TASK_ID FROM RDR1 WHERE DocEntry = 1 AND LineNum = 0"));
        }
    }
}
