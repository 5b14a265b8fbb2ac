/*
 * Tests the links between order lines and tasks on form 139: creating tasks for many lines at once
 * through BOY_38_LTTM, adding a task for one line, choosing an existing task of the order,
 * removing a link, and opening the task of a closed line. Orders are inserted by SQL through
 * Order, except in the first test, which enters one on the form. A link is kept on the line in
 * U_BOY_38_TASK_ID and on the task as U_BOY_CONNOBJ '17' with the order's DocEntry.
 */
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
            _addon.Run("open 139");
            // Matrix 38 rows are counted from 1 here, while RDR1 stores them as LineNum 0 and 1;
            // column 11 takes the quantities 10 and 2.
            foreach (var line in new[] { "set 139 4 C2", "set 139 38 1 1 TIME", "set 139 38 1 11 10", "set 139 38 2 1 TIME", "set 139 38 2 3 Setup", "set 139 38 2 11 2" })
            {
                _addon.Run(line);
            }
            _addon.Run("click 139 1");
            _addon.Run("menu 1291");
            // The new order is taken as the one with the highest DocEntry.
            var order = AddonFixture.Value("SELECT MAX(DocEntry) FROM ORDR");
            Assert.Contains("BOY_38_ORDER_LINE_ADDM", _addon.Run("rightclick 139"));
            _addon.Run("menu BOY_38_ORDER_LINE_ADDM");
            // Ticks only grid row 0, the first order line.
            _addon.Run("set BOY_38_LTTM BOY_G1 0 BOY_DT1c Y");

            // Without a billing type in BOY_DT1h the run is refused; setting it to 1 lets the next
            // click create the task.
            Assert.Contains("missing a billing type", _addon.Run("click BOY_38_LTTM BOY_BT1"));
            _addon.Run("set BOY_38_LTTM BOY_G1 0 BOY_DT1h 1");
            _addon.Run("answer 1");
            Assert.Contains("Tasks were created successfully", _addon.Run("click BOY_38_LTTM BOY_BT1"));
            var task = AddonFixture.Value("SELECT DocEntry FROM [@BOY_38_TASK] WHERE U_BOY_CONNOBJ = '17' AND U_BOY_CONNOBJID = '" + order + "'");
            // The task's hours come from the line quantity, 10, stored as 10.0.
            Assert.Equal("Hours|1|10.0", AddonFixture.Value("SELECT U_BOY_NAME || '|' || U_BOY_BILLT || '|' || U_BOY_HOURS FROM [@BOY_38_TASK] WHERE DocEntry = " + task));
            Assert.Equal(task, AddonFixture.Value("SELECT U_BOY_38_TASK_ID FROM RDR1 WHERE DocEntry = " + order + " AND LineNum = 0"));
        }

        [Fact]
        public void LinkToTaskMultiKeepsFractionalBudgetHours()
        {
            var order = Order("O", "NULL");
            _addon.Run("open 139 " + order);
            _addon.Run("rightclick 139");
            _addon.Run("menu BOY_38_ORDER_LINE_ADDM");
            _addon.Run("set BOY_38_LTTM BOY_G1 0 BOY_DT1c Y");
            _addon.Run("set BOY_38_LTTM BOY_G1 0 BOY_DT1h 1");
            // BOY_DT1g sets the hours to 2.5, which must reach the task without rounding.
            _addon.Run("set BOY_38_LTTM BOY_G1 0 BOY_DT1g 2.5");
            _addon.Run("answer 1");
            _addon.Run("click BOY_38_LTTM BOY_BT1");

            Assert.Equal("2.5", AddonFixture.Value("SELECT U_BOY_HOURS FROM [@BOY_38_TASK] WHERE DocEntry = (SELECT U_BOY_38_TASK_ID FROM RDR1 WHERE DocEntry = " + order + ")"));
        }

        [Fact]
        public void LinkToTaskOnALineOfAnOrderWithoutTasksAddsANewTaskForTheLine()
        {
            var order = Order("O", "NULL");
            _addon.Run("open 139 " + order);
            // The trailing space keeps this from matching BOY_38_ORDER_LINE_ADDM.
            Assert.Contains("BOY_38_ORDER_LINE_ADD ", _addon.Run("rightclick 139 38 1 1"));
            _addon.Run("menu BOY_38_ORDER_LINE_ADD");
            _addon.Run("set BOY_38_TASK BOY_30 TIME");
            _addon.Run("select BOY_38_TASK BOY_46 1");

            Assert.Contains("[status Success]", _addon.Run("click BOY_38_TASK 1"));
            // Name and hours come from the line, Setup and 2 shown as 2.0, and the task must point
            // back to the order.
            Assert.Equal("Setup|2.0|17|" + order, AddonFixture.Value("SELECT U_BOY_NAME || '|' || U_BOY_HOURS || '|' || U_BOY_CONNOBJ || '|' || U_BOY_CONNOBJID FROM [@BOY_38_TASK] WHERE DocEntry = (SELECT U_BOY_38_TASK_ID FROM RDR1 WHERE DocEntry = " + order + ")"));
        }

        [Fact]
        public void LinkToTaskOnAnUnlinkedLineChoosesAnExistingTaskOfTheOrder()
        {
            var task = TimeTaskData.Task(_addon, "Install");
            var order = Order("O", task.ToString(), "NULL");
            AddonFixture.Sql("UPDATE [@BOY_38_TASK] SET U_BOY_CONNOBJ = '17', U_BOY_CONNOBJID = '" + order + "' WHERE DocEntry = " + task);
            _addon.Run("menu BOY_38_TT_REFRESH");
            _addon.Run("open 139 " + order);
            // Row 2 is LineNum 1, which has no task, so no remove entry may be offered.
            Assert.DoesNotContain("BOY_38_ORDER_LINE_REM", _addon.Run("rightclick 139 38 2 1"));
            _addon.Run("menu BOY_38_ORDER_LINE_ADD");
            _addon.Run("click BOY_TASK_CHOOSE BOY_2 0");
            _addon.Run("click BOY_TASK_CHOOSE 1");

            // Both lines must now name the same task.
            Assert.Equal(task + "|" + task, AddonFixture.Value("SELECT GROUP_CONCAT(U_BOY_38_TASK_ID, '|') FROM RDR1 WHERE DocEntry = " + order));
        }

        [Fact]
        public void LinkToTaskRightAfterTheMultiLinkChoosesTheTaskItCreated()
        {
            var order = Order("O", "NULL", "NULL");
            _addon.Run("open 139 " + order);
            _addon.Run("rightclick 139");
            _addon.Run("menu BOY_38_ORDER_LINE_ADDM");
            _addon.Run("set BOY_38_LTTM BOY_G1 0 BOY_DT1c Y");
            _addon.Run("set BOY_38_LTTM BOY_G1 0 BOY_DT1h 1");
            _addon.Run("answer 1");
            _addon.Run("click BOY_38_LTTM BOY_BT1");
            // The chooser for row 2 must offer the task that the multi-link just created for row
            // 1.
            _addon.Run("rightclick 139 38 2 1");
            _addon.Run("menu BOY_38_ORDER_LINE_ADD");
            _addon.Run("click BOY_TASK_CHOOSE BOY_2 0");
            _addon.Run("click BOY_TASK_CHOOSE 1");

            var lines = AddonFixture.Rows("SELECT U_BOY_38_TASK_ID FROM RDR1 WHERE DocEntry = " + order);
            // The first line must have a task, and the second line must have the same one.
            Assert.NotEqual("", lines[0]);
            Assert.Equal(new[] { lines[0], lines[0] }, lines);
        }

        [Fact]
        public void RemoveLinkToTaskClearsTheTaskOfTheLine()
        {
            var order = Order("O", TimeTaskData.Task(_addon, "Cabling").ToString());
            _addon.Run("open 139 " + order);
            _addon.Run("rightclick 139 38 1 1");
            _addon.Run("menu BOY_38_ORDER_LINE_REM");

            // Removing the link must leave the order's only line with a NULL task id.
            Assert.Equal("1", AddonFixture.Value("SELECT COUNT(*) FROM RDR1 WHERE U_BOY_38_TASK_ID IS NULL AND DocEntry = " + order));
        }

        [Fact]
        public void AClosedLineOffersOnlyGoToTaskWhichOpensTheTask()
        {
            var order = Order("C", TimeTaskData.Task(_addon, "Support").ToString());
            _addon.Run("open 139 " + order);
            var menu = _addon.Run("rightclick 139 38 1 1");
            // A closed line gets neither add nor remove; go-to-task opens the task form showing
            // Support.
            Assert.DoesNotContain("BOY_38_ORDER_LINE_ADD ", menu);
            Assert.DoesNotContain("BOY_38_ORDER_LINE_REM", menu);
            _addon.Run("menu BOY_38_GOTOTASK");

            Assert.Contains("BOY_23 edit = \"Support\"", _addon.Run("show BOY_38_TASK"));
        }

        /// <summary>Adds an open order of customer C2 with a "Setup" line (2 hours, line status as given) per task id ("NULL": no task); returns its DocEntry.</summary>
        private static int Order(string lineStatus, params string[] taskIds)
        {
            // The new key is one above the highest DocEntry and is used for DocNum too.
            var order = int.Parse(AddonFixture.Value("SELECT MAX(DocEntry) + 1 FROM ORDR"));
            AddonFixture.Sql(string.Format("INSERT INTO ORDR (DocEntry, DocNum, CardCode, CardName, DocDate, DocStatus, DocCur) VALUES ({0}, {0}, 'C2', 'Beta', '2026-01-05', 'O', 'DKK')", order));
            for (var line = 0; line < taskIds.Length; line++)
            {
                // Each task id goes into the SQL text as written, so "NULL" leaves the line
                // unlinked and a number links it; Order("O", "NULL", "NULL") gives LineNum 0 and
                // 1, each 2 × 100 = 200.
                AddonFixture.Sql(string.Format("INSERT INTO RDR1 (DocEntry, LineNum, ItemCode, Dscription, Quantity, Price, LineTotal, LineStatus, ShipDate, U_BOY_38_TASK_ID) VALUES ({0}, {1}, 'TIME', 'Setup', 2, 100, 200, '{2}', '2026-02-01', {3})", order, line, lineStatus, taskIds[line]));
            }
            return order;
        }
    }
}
