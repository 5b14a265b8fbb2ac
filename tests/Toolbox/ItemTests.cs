/*
 * Checks item master behaviour on form type 150 and choose-from-list conditions on form type 133.
 * Each test enables options through Configure, drives the form with Do commands, and reads results
 * either from the database through AddonFixture.Value or from form items through the Value and
 * Conditions helpers. Tool.Seed runs before every test, so each test starts from the same data.
 */
using SAPbouiCOM;
using Xunit;

namespace Tests.Toolbox
{
    [Collection("Addon")]
    public class ItemTests
    {
        private readonly AddonFixture _addon;

        public ItemTests(AddonFixture addon)
        {
            Tool.Seed();
            _addon = addon;
        }

        /// <summary>
        /// Reads the Value of an item's Specific through dynamic, so edit texts and other item
        /// kinds with a Value property share one helper. An item without that property fails at run
        /// time.
        /// </summary>
        private static string Value(string formType, string item)
        {
            return ((dynamic)Tool.Form(formType).Items.Item(item).Specific).Value;
        }

        [Fact]
        public void NewItemGetsTheNextCodeBesideTheIgnoredOnes()
        {
            _addon.Configure("2:BOY_15");
            // The config form's ignore list gets 99999 in row 1, column BOY_1c of BOY_1. Clicking
            // 1 on BOY_ACCF saves it into @BOY_TOOLBOX_ACIC, as the query below confirms.
            _addon.Do("menu BOY_TOOLBOX_CONFIG", "click BOY_TOOLBOX_CONFIG BOY_13_2", "click BOY_TOOLBOX_CONFIG BOY_81", "click BOY_ACCF BOY_2", "set BOY_ACCF BOY_1 1 BOY_1c 99999", "click BOY_ACCF 1");
            _addon.Close("BOY_ACCF", "BOY_TOOLBOX_CONFIG");
            Assert.Equal("99999", AddonFixture.Value("SELECT U_BOY_IGNORE FROM [@BOY_TOOLBOX_ACIC]"));

            _addon.Open("150");
            // The add-on proposes 1003 as the next code; the ignored 99999 does not count when
            // finding it.
            Assert.Equal("1003", Value("150", "5"));
            // A code another user took meanwhile is replaced before the item is added.
            AddonFixture.Sql("INSERT INTO OITM (ItemCode, ItemName) VALUES ('1003', 'Taken')");
            _addon.Do("set 150 7 Desk", "click 150 1");
            // The item lands under 1004, one past the code taken by the inserted row.
            Assert.Equal("Desk", AddonFixture.Value("SELECT ItemName FROM OITM WHERE ItemCode = '1004'"));
            _addon.Close("150");
        }

        [Fact]
        public void GoToNewShowsTheAddedItem()
        {
            _addon.Configure("2:BOY_6");
            _addon.Open("150");
            _addon.Do("set 150 5 2001", "set 150 7 Shelf", "click 150 1");
            // OK mode with 2001 still in item 5 shows that the form moved to the item just added
            // instead of staying in add mode.
            Assert.Equal(BoFormMode.fm_OK_MODE, Tool.Form("150").Mode);
            Assert.Equal("2001", Value("150", "5"));
            _addon.Close("150");
        }

        [Fact]
        public void GoToNewWithTheCtrlTriggerShowsTheAddedItemOnlyWithCtrl()
        {
            _addon.Configure("2:BOY_6", "2:BOY_7");
            _addon.Open("150");
            _addon.Do("set 150 5 2002", "set 150 7 Stool", "click 150 1");
            // Without ctrl the form stays in add mode, because BOY_7 makes the jump depend on the
            // ctrl modifier.
            Assert.Equal(BoFormMode.fm_ADD_MODE, Tool.Form("150").Mode);
            _addon.Do("set 150 5 2003", "set 150 7 Bench", "click 150 1 ctrl");
            Assert.Equal(BoFormMode.fm_OK_MODE, Tool.Form("150").Mode);
            Assert.Equal("2003", Value("150", "5"));
            // BOY_7 is reset with the ! form so later tests in the shared fixture do not inherit
            // the ctrl trigger.
            _addon.Configure("2:!BOY_7");
            _addon.Close("150");
        }

        [Fact]
        public void SalesUnitsAreCopiedToPurchase()
        {
            _addon.Configure("2:BOY_22");
            _addon.Open("150");
            _addon.Do("set 150 66 2.5", "set 150 54 Box", "select 150 75 4", "click 150 BOY_UP_1");
            // The values typed in items 66 and 54 and combo 75 must appear in items 37 and 10 and
            // combo 51 after BOY_UP_1. Joining them with | lets one assertion report all three.
            Assert.Equal("2.5|Box|4", Value("150", "37") + "|" + Value("150", "10") + "|" + ((ComboBox)Tool.Form("150").Items.Item("51").Specific).Selected.Value);
            _addon.Close("150");
        }

        [Fact]
        public void ChooseFromListsHideFlaggedRecordsAndOtherSalesEmployeesPartners()
        {
            // Sales employee 4 gets BOY_50_BRKO set to manager, the record that BOY_67 later
            // limits list 2 to.
            AddonFixture.Sql("INSERT INTO OSLP (SlpCode, SlpName, U_BOY_50_BRKO) VALUES (4, 'Sales', 'manager')");
            _addon.Configure("1:BOY_55", "2:BOY_56");
            _addon.Open("133");
            // Lists 2 and 4 both filter on U_BOY_TB_0=N, while list 171 gets no condition at all.
            Assert.Equal("U_BOY_TB_0=N", Conditions("2"));
            Assert.Equal("U_BOY_TB_0=N", Conditions("4"));
            Assert.Equal("", Conditions("171"));

            _addon.Configure("1:BOY_67");
            _addon.Open("133");
            // With BOY_67 on, list 2 also gets SlpCode=4, placed before the flag condition.
            Assert.Equal("SlpCode=4 U_BOY_TB_0=N", Conditions("2"));
            _addon.Close("133");
        }

        /// <summary>
        /// Formats a list's conditions as Alias=CondVal pairs separated by single spaces, and
        /// returns an empty string when there are none. Operators and logical joins are not
        /// included.
        /// </summary>
        private static string Conditions(string list)
        {
            var conditions = Tool.Form("133").ChooseFromLists.Item(list).GetConditions();
            var text = "";
            for (int i = 0; i < conditions.Count; i++) text += (i > 0 ? " " : "") + conditions.Item(i).Alias + "=" + conditions.Item(i).CondVal;
            return text;
        }
    }
}
