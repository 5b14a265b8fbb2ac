/*
 * Drives the add-on's setup forms with the text commands that AddonFixture.Run sends, then checks
 * the rows they leave behind with AddonFixture.Value and AddonFixture.Rows. Every class in the
 * Addon collection shares one running add-on, so the constructor closes any forms an earlier test
 * left open before each test starts. xUnit creates TimeTaskData once for this class. The checks on
 * the Standard work week and the four delivered statuses read rows that exist before any form is
 * touched.
 */
using Xunit;

namespace Tests.B1TimeTask
{
    [Collection("Addon")]
    public class SetupTests : IClassFixture<TimeTaskData>
    {
        /// <summary>
        /// The shared add-on instance from the Addon collection. xUnit passes the same object to
        /// every class in that collection.
        /// </summary>
        private readonly AddonFixture _addon;

        public SetupTests(AddonFixture addon)
        {
            _addon = addon;
            // Closing forms first keeps a form left open by an earlier test from receiving this
            // test's commands.
            TimeTaskData.CloseForms(addon);
        }

        [Fact]
        public void StartSeedsTheStandardWorkWeekAndTheTaskStatuses()
        {
            // Rows come back as pipe-joined values in the SELECT's column order: name, Monday to
            // Sunday, then the holiday value.
            Assert.Equal(new[] { "Standard|8|7.5|7.5|7.5|6.5|0|0|0" },
                         AddonFixture.Rows("SELECT U_BOY_NAME, U_BOY_ST_MON, U_BOY_ST_TUE, U_BOY_ST_WED, U_BOY_ST_THU, U_BOY_ST_FRI, U_BOY_ST_SAT, U_BOY_ST_SUN, U_BOY_ST_HOL FROM [@BOY_38_WWT] WHERE DocEntry = 1"));
            // ORDER BY Code fixes the row order that the array comparison depends on. The three
            // Y/N columns are U_BOY_CAN_REG, U_BOY_CAN_BILL and U_BOY_TIE, in that order.
            Assert.Equal(new[] { "C|Closed|N|N|N", "O|Open ready for billing|Y|Y|Y", "ONRFB|Open not ready for billing|Y|N|Y", "P|Planned|N|N|Y" },
                         AddonFixture.Rows("SELECT Code, Name, U_BOY_CAN_REG, U_BOY_CAN_BILL, U_BOY_TIE FROM [@BOY_38_TASK_STAT] WHERE Code IN ('C', 'O', 'ONRFB', 'P') ORDER BY Code"));
        }

        [Fact]
        public void ConfigurationFormSavesTheDefaultBillingFormat()
        {
            _addon.Run("menu BOY_38_CONFIG");
            // Picks entry 2 in combo BOY_24. After the click on item 1 saves the form, that entry
            // must read back as U_BOY_BF under code SETUP.
            _addon.Run("select BOY_38_CONFIG BOY_24 2");
            _addon.Run("click BOY_38_CONFIG 1");

            Assert.Equal("2", AddonFixture.Value("SELECT U_BOY_BF FROM [@BOY_38_CONFIG] WHERE Code = 'SETUP'"));
        }

        [Fact]
        public void TaskTypeFormAddsATaskType()
        {
            _addon.Run("menu BOY_38_TT_CONF");
            _addon.Run("click BOY_38_TT_CONF BOY_3");
            // After the click on BOY_3, fills row 0, column BOY_1b of matrix BOY_2. The count of 1
            // checked below shows exactly one such type was saved.
            _addon.Run("set BOY_38_TT_CONF BOY_2 0 BOY_1b Consulting");
            _addon.Run("click BOY_38_TT_CONF 1");

            Assert.Equal("1", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_38_TASK_TYPE] WHERE Name = 'Consulting'"));
        }

        [Fact]
        public void TaskStatusFormAddsStatusesAndKeepsTheDeliveredOnes()
        {
            _addon.Run("menu BOY_38_TSM");
            _addon.Run("click BOY_38_TASKSTATUS BOY_m1 1");
            // Selecting row 1 and pressing BOY_b2 must be refused for a delivered status. The
            // Planned check at the end confirms that the row survived.
            Assert.Contains("You are not allowed to remove this task status", _addon.Run("click BOY_38_TASKSTATUS BOY_b2"));
            _addon.Run("click BOY_38_TASKSTATUS BOY_b1");
            // Rows are addressed from 1 here, so with N saved statuses the row that BOY_b1 appends
            // is N+1. With only the four seeded statuses that is row 5.
            _addon.Run("set BOY_38_TASKSTATUS BOY_m1 " + AddonFixture.Value("SELECT COUNT(*) + 1 FROM [@BOY_38_TASK_STAT]") + " BOY_m1b Review");
            _addon.Run("click BOY_38_TASKSTATUS 1");

            Assert.Equal("1", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_38_TASK_STAT] WHERE Name = 'Review'"));
            Assert.Equal("1", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_38_TASK_STAT] WHERE Name = 'Planned'"));
        }

        [Fact]
        public void WorkWeekTemplateFormAddsATemplate()
        {
            _addon.Run("menu BOY_38_WWT");
            _addon.Run("set BOY_WORKWEEK BOY_13 Part");
            _addon.Run("set BOY_WORKWEEK BOY_15 4");

            // The status-bar text comes back in Run's output, so the add is checked for success
            // there before the row itself is read.
            Assert.Contains("[status Success]", _addon.Run("click BOY_WORKWEEK 1"));
            Assert.Equal("4", AddonFixture.Value("SELECT U_BOY_ST_MON FROM [@BOY_38_WWT] WHERE U_BOY_NAME = 'Part'"));
        }

        [Fact]
        public void RefreshMenuReloadsTheCachedTaskStatuses()
        {
            // The insert goes straight to the table past the add-on, so the task form still shows
            // its cached list without W=Waiting until the refresh menu runs.
            AddonFixture.Sql("INSERT INTO [@BOY_38_TASK_STAT] (Code, Name, U_BOY_CAN_REG, U_BOY_CAN_BILL, U_BOY_TIE) VALUES ('W', 'Waiting', 'N', 'N', 'Y')");
            _addon.Run("menu BOY_38_TASK");
            Assert.DoesNotContain("W=Waiting", _addon.Run("show BOY_38_TASK"));
            // Closing the form before the refresh makes the next menu call open a new form, which
            // must show the reloaded list.
            _addon.Run("close BOY_38_TASK");

            Assert.Contains("Refresh complete", _addon.Run("menu BOY_38_TT_REFRESH"));
            _addon.Run("menu BOY_38_TASK");
            Assert.Contains("W=Waiting", _addon.Run("show BOY_38_TASK"));
        }

        [Fact]
        public void EmployeeMasterDataGetsTheTimeTaskTab()
        {
            // Opens form 60100 on record 2, the same key as the empID = 2 check below.
            _addon.Run("open 60100 2");
            Assert.Contains("BOY_38_1 folder \"B1 Time Task\"", _addon.Run("show 60100"));
            _addon.Run("set 60100 BOY_38_5 AB12345");
            _addon.Run("click 60100 1");

            // This test never sets U_BOY_38_WWT, yet after the save it must read 1 beside the
            // typed value.
            Assert.Equal("AB12345|1", AddonFixture.Value("SELECT U_BOY_38_VIN || '|' || U_BOY_38_WWT FROM OHEM WHERE empID = 2"));
        }

        [Fact]
        public void HelpMenuReportsTheMissingHelpPage()
        {
            _addon.Run("menu BOY_38_TASK");

            // Menu 275 is sent while the task form is open, and the add-on answers with a
            // not-found message.
            Assert.Contains("Help not found", _addon.Run("menu 275"));
        }
    }
}
