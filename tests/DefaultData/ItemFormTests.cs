/*
 * Checks how the stored item defaults reach window 150. The tests cover the fields a new window
 * shows, the OITM row an add writes, what labor type does to the flags and stock limits, and an
 * item-group prompt that must be answered only once. Configure settings stay in place for later
 * tests, so two of these tests set back what they changed.
 */
using Xunit;

namespace Tests.DefaultData
{
    [Collection("Addon")]
    public class ItemFormTests : IClassFixture<DefaultDataCompany>
    {
        private readonly AddonFixture _addon;

        public ItemFormTests(AddonFixture addon, DefaultDataCompany company)
        {
            _addon = addon;
        }

        [Fact]
        public void NewItemGetsTheDefaults()
        {
            // Every item test here clicks BOY_36_1 before the item fields.
            _addon.Configure("click BOY_36_1", "select BOY_12 I", "set BOY_21 N", "set BOY_24 N", "set BOY_26 Box", "set BOY_28 12", "set BOY_31 6",
                             "set BOY_34 5", "select BOY_17 P1", "select BOY_18 S1", "select BOY_102 -1");
            _addon.Run("open 150");
            // The window is read before the add, while the defaults are still shown in it.
            var form = _addon.Run("show 150");
            _addon.Run("set 150 5 I900");
            _addon.Run("set 150 7 Nine");
            _addon.Run("click 150 1");
            _addon.CloseAll("150");

            // BOY_26 Box ends up as BuyUnitMsr and BOY_34 5 as MinLevel of the single row for
            // I900.
            Assert.Equal(new[] { "I|N|Y|Box|5" }, AddonFixture.Rows("SELECT ItemType, SellItem, PrchseItem, BuyUnitMsr, MinLevel FROM OITM WHERE ItemCode = 'I900'"));
            // Fields 153 and 157 show the BOY_28 and BOY_31 values, 12 and 6. Fields 149 and 69
            // show the tax groups P1 and S1.
            Assert.Contains("153 edit = \"12\"", form);
            Assert.Contains("157 edit = \"6\"", form);
            Assert.Contains("149 combobox = \"P1\"", form);
            Assert.Contains("69 combobox = \"S1\"", form);
        }

        [Fact]
        public void LaborKeepsTheFlagsAndManagedStockKeepsItsLimits()
        {
            _addon.Configure("click BOY_36_1", "select BOY_12 L", "set BOY_21 Y", "set BOY_24 Y", "set BOY_34 5", "select BOY_102 -1");
            _addon.Run("open 150");
            var form = _addon.Run("show 150");
            _addon.CloseAll("150");
            _addon.Configure("click BOY_36_1", "select BOY_12 I", "set BOY_24 N");

            Assert.Contains("214 combobox = \"L\"", form);
            // Even with both flags Y and minimum level 5 configured, checkbox 13 is empty and item
            // 90 is 0 for type L.
            Assert.Contains("13 checkbox \"\" [ ]", form);
            Assert.Contains("90 edit = \"0\"", form);
        }

        [Fact]
        public void ItemGroupPromptIsConfirmedOnceWhenConfigured()
        {
            // Prompts an earlier test left waiting are answered first, until a prompt stays open.
            do
            {
                // The loop has no limit and ends only when the forms list shows a System Message.
                _addon.Run("open 0");
            }
            while (!_addon.Run("forms").Contains("System Message"));

            // That prompt is closed, so the steps below start with none open.
            _addon.CloseAll("0");
            // Item group 110 together with BOY_101 Y turns the prompt on.
            _addon.Configure("click BOY_36_1", "select BOY_102 110", "set BOY_101 Y");
            _addon.Run("open 150");
            _addon.Run("open 0");
            // After the first open 0 no prompt remains, but after the second one it does. So only
            // the first prompt was answered.
            var afterFirst = _addon.Run("forms");
            _addon.Run("open 0");
            var afterSecond = _addon.Run("forms");
            _addon.CloseAll("0");
            _addon.CloseAll("150");
            // Set back to -1, the item group the other item tests select.
            _addon.Configure("click BOY_36_1", "select BOY_102 -1");

            Assert.DoesNotContain("System Message", afterFirst);
            Assert.Contains("System Message", afterSecond);
        }
    }
}
