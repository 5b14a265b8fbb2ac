/*
 * Drives the task form with text commands, both to add a task linked to a connected object and to
 * show that a save without the required fields is refused. Each test starts from closed forms so
 * the BOY_38_TASK commands reach a freshly opened form, and results are read back from the task
 * table.
 */
using Xunit;

namespace Tests.B1TimeTask
{
    [Collection("Addon")]
    public class TaskTests : IClassFixture<TimeTaskData>
    {
        private readonly AddonFixture _addon;

        public TaskTests(AddonFixture addon)
        {
            _addon = addon;
            TimeTaskData.CloseForms(addon);
        }

        [Fact]
        public void TaskFormAddsATaskOnABusinessPartner()
        {
            _addon.Run("menu BOY_38_TASK");
            _addon.Run("set BOY_38_TASK BOY_23 Website");
            _addon.Run("select BOY_38_TASK BOY_48 2");
            _addon.Run("set BOY_38_TASK BOY_24 C2");
            _addon.Run("set BOY_38_TASK BOY_30 TIME");
            _addon.Run("select BOY_38_TASK BOY_46 1");
            _addon.Run("select BOY_38_TASK BOY_47 1");

            Assert.Contains("[status Success]", _addon.Run("click BOY_38_TASK 1"));
            // Values follow the SELECT order: 2 is the BOY_48 choice, C2 and TIME are the typed
            // values, 1|1 are the two combo choices, and O is the status a new task gets.
            Assert.Equal("2|C2|TIME|1|1|O", AddonFixture.Value("SELECT U_BOY_CONNOBJ || '|' || U_BOY_CONNOBJID || '|' || U_BOY_ITM || '|' || U_BOY_BILLT || '|' || U_BOY_INV_FORM || '|' || U_BOY_STAT FROM [@BOY_38_TASK] WHERE U_BOY_NAME = 'Website'"));
        }

        [Fact]
        public void TaskWithoutNameConnectionAndBillingTypeIsRefused()
        {
            _addon.Run("menu BOY_38_TASK");

            // The message lists every empty required field in brackets. The form must still be
            // open afterwards, showing the save was refused rather than the form closed.
            Assert.Contains("[Name] [Connection type] [Connection] [Billing type]", _addon.Run("click BOY_38_TASK 1"));
            Assert.Contains("BOY_38_TASK", _addon.Run("forms"));
        }
    }
}
