/*
 * Walks the task wizard pane by pane, using BOY_42 to move forward and BOY_44 to finish, and fills
 * fields on the panes in between. One test creates a task for each of two connected objects, each
 * with one allocated employee. The other presses forward four times without choosing objects and
 * expects to land back on the object pane with a message. Results are read from the task table
 * joined with its employee allocation.
 */
using Xunit;

namespace Tests.B1TimeTask
{
    [Collection("Addon")]
    public class TaskWizardTests : IClassFixture<TimeTaskData>
    {
        private readonly AddonFixture _addon;

        public TaskWizardTests(AddonFixture addon)
        {
            _addon = addon;
            TimeTaskData.CloseForms(addon);
        }

        [Fact]
        public void TaskWizardCreatesATaskPerConnectedObject()
        {
            _addon.Run("menu BOY_38_TASK_WIZ");
            _addon.Run("click BOY_38_TASK_WIZ BOY_42");
            // Each entry is an item id followed by its value, sent as one set command. The 5 given
            // to BOY_24 shows up as U_BOY_HOURS below.
            foreach (var field in new[] { "BOY_22 Audit", "BOY_25 20261201", "BOY_24 5", "BOY_29 TIME" })
            {
                _addon.Run("set BOY_38_TASK_WIZ " + field);
            }
            _addon.Run("select BOY_38_TASK_WIZ BOY_38 1");
            _addon.Run("select BOY_38_TASK_WIZ BOY_39 1");
            _addon.Run("click BOY_38_TASK_WIZ BOY_42");
            // Rows 0 and 1 of BOY_33 receive the two connected objects, and each becomes its own
            // task.
            _addon.Run("set BOY_38_TASK_WIZ BOY_33 0 BOY_45a C1");
            _addon.Run("set BOY_38_TASK_WIZ BOY_33 1 BOY_45a C2");
            _addon.Run("click BOY_38_TASK_WIZ BOY_42");
            _addon.Run("set BOY_38_TASK_WIZ BOY_34 0 BOY_46a 2");
            _addon.Run("click BOY_38_TASK_WIZ BOY_42");
            // The last forward click leads to a confirmation, and answer 1 accepts it so the
            // finish click can create the tasks.
            _addon.Run("answer 1");

            Assert.Contains("Tasks were created successfully", _addon.Run("click BOY_38_TASK_WIZ BOY_44"));
            // Joining the allocation on DocEntry and ordering by the first column gives one row
            // per task, C1 before C2. Each row carries employee 2 from the BOY_34 pane.
            Assert.Equal(new[] { "C1|1|5|2", "C2|1|5|2" }, AddonFixture.Rows("SELECT T0.U_BOY_CONNOBJID, T0.U_BOY_BILLT, T0.U_BOY_HOURS, T1.U_BOY_EMPID FROM [@BOY_38_TASK] T0 JOIN [@BOY_38_ALLOC_EMP] T1 ON T1.DocEntry = T0.DocEntry WHERE T0.U_BOY_NAME = 'Audit' ORDER BY 1"));
        }

        [Fact]
        public void TaskWizardWithoutConnectedObjectsGoesBackToThem()
        {
            _addon.Run("menu BOY_38_TASK_WIZ");
            var shown = "";
            // Four forward clicks pass the object pane with nothing chosen. Only the output of the
            // last click is kept and checked.
            for (var pane = 0; pane < 4; pane++)
            {
                shown = _addon.Run("click BOY_38_TASK_WIZ BOY_42");
            }

            Assert.Contains("[message] No connected objects selected", shown);
            Assert.Contains("Choose connected objects", _addon.Run("forms"));
        }
    }
}
