/*
 * Uses a right-click grid to set, per form type and item, the modes in which an item is read-only.
 * Each test then reopens the form and checks that items are enabled or disabled. Configure opens
 * the grid on the active form, and Edit finds an item's row and changes its cells. Item 1 saves
 * the rows into @BOY_A2_READONLY. A form that is already open is not locked again when it is
 * saved, so most tests close and reopen it before they check.
 */
using System.Linq;
using SAPbouiCOM;
using Xunit;
using static Tests.ReadOnly.ReadOnlyClient;

namespace Tests.ReadOnly
{
    [Collection("Addon")]
    public class ReadOnlyTests
    {
        private readonly AddonFixture _addon;

        public ReadOnlyTests(AddonFixture addon)
        {
            _addon = addon;
        }

        /// <summary>
        /// In the configuration grid, clicks an item's mode cells ("BOY_A2_01c") and types or picks its
        /// other cells ("BOY_A2_01f=anna"; the user setting column is a combo box).
        /// </summary>
        private void Edit(string itemUid, params string[] cells)
        {
            var grid = (Grid)Client.Application.Forms.ActiveForm.Items.Item("BOY_A2_03").Specific;
            // The row is matched on the item uid in column BOY_A2_01a, and First throws if the
            // form has no such item.
            int row = Enumerable.Range(0, grid.Rows.Count).First(r => (string)grid.DataTable.GetValue("BOY_A2_01a", r) == itemUid);
            foreach (var cell in cells)
            {
                // As an example, "BOY_A2_01f=anna" is sent as "set BOY_A2_CONF BOY_A2_03 {row}
                // BOY_A2_01f anna". A cell without '=' is clicked, which toggles it. Every '=' is
                // replaced, so a value cannot contain one.
                var command = !cell.Contains('=') ? "click" : cell.StartsWith("BOY_A2_01g") ? "select" : "set";
                _addon.Run($"{command} BOY_A2_CONF BOY_A2_03 {row} {cell.Replace('=', ' ')}");
            }
        }

        [Fact]
        public void RightClickConfiguresWhichItemsAreReadOnlyInWhichMode()
        {
            _addon.Run("open 150");
            AddonFixture.RightClickAndChoose("", "BOY_A2_MENUREADONLY");
            Assert.Contains("7 | Unknown description. See parent form. (Edit)", _addon.Run("show BOY_A2_CONF"));
            Edit("7", "BOY_A2_01c", "BOY_A2_01e");
            Edit("5", "BOY_A2_01d");
            Assert.Contains("Close the parent window (Item Master Data)", _addon.Run("click BOY_A2_CONF 1"));
            _addon.Run("close BOY_A2_CONF");

            // The rows show that BOY_A2_01c is stored in U_BOY_ADD, BOY_A2_01d in U_BOY_OK and
            // BOY_A2_01e in U_BOY_FIND. Item 7 has the add and find modes ticked, and item 5 has
            // only the OK mode ticked.
            Assert.Equal(new[] { "5|N|Y|N", "7|Y|N|Y" }, AddonFixture.Rows("SELECT U_BOY_ITEMUID, U_BOY_ADD, U_BOY_OK, U_BOY_FIND FROM [@BOY_A2_READONLY] WHERE U_BOY_FORMTYPE = '150' ORDER BY 1"));

            // Unticking every mode of an item removes its row.
            AddonFixture.RightClickAndChoose("", "BOY_A2_MENUREADONLY");
            // The click unticks the only mode left on item 5.
            Edit("5", "BOY_A2_01d");
            _addon.Run("click BOY_A2_CONF 1");
            _addon.Run("close BOY_A2_CONF");
            _addon.Run("close 150");
            Assert.Equal(new[] { "7" }, AddonFixture.Rows("SELECT U_BOY_ITEMUID FROM [@BOY_A2_READONLY] WHERE U_BOY_FORMTYPE = '150'"));
        }
    
        /// <summary>Configures items of the active form through the right-click grid: "item cell cell ...".</summary>
        private void Configure(params string[] items)
        {
            AddonFixture.RightClickAndChoose("", "BOY_A2_MENUREADONLY");
            foreach (var item in items)
            {
                // The string is split on single spaces, so a cell value cannot contain a space.
                var parts = item.Split(' ');
                Edit(parts[0], parts.Skip(1).ToArray());
            }
            _addon.Run("click BOY_A2_CONF 1");
            _addon.Run("close BOY_A2_CONF");
        }

        [Fact]
        public void ItemsAreDisabledWhenTheFormOpensInTheirMode()
        {
            AddonFixture.Sql("INSERT INTO OCRD (CardCode, CardName, CardType) VALUES ('C9', 'Nine', 'C')");
            _addon.Run("open 134");
            // Item 7 is locked in the add mode and item 43 in the OK mode.
            Configure("7 BOY_A2_01c", "43 BOY_A2_01d");
            _addon.Run("close 134");

            _addon.Run("open 134");
            // A form opened empty is in the add mode, so only item 7 is locked there and item 43
            // stays editable.
            Assert.False(ActiveItem("7").Enabled);
            Assert.Equal(Grey, ActiveItem("7").BackColor);
            Assert.True(ActiveItem("43").Enabled);
            _addon.Run("close 134");

            // Opening the form on a record puts it in the OK mode, so item 43 is now locked.
            _addon.Run("open 134 C9");
            Assert.False(ActiveItem("43").Enabled);
            Assert.Equal(Grey, ActiveItem("43").BackColor);
            _addon.Run("close 134");
        }

        /// <summary>The client enables its own items again when a record is shown; 036 locks only those of the new mode.</summary>
        [Fact]
        public void AnItemLockedForAddOnlyIsEditableWhenARecordIsShown()
        {
            AddonFixture.Sql("INSERT INTO OCRD (CardCode, CardName, CardType) VALUES ('C8', 'Eight', 'C')");
            _addon.Run("open 134");
            Configure("60 BOY_A2_01c");
            _addon.Run("close 134");

            _addon.Run("open 134");
            // After the record is found and shown, item 60 takes a value and the second click
            // saves it. The E_Mail column below proves the lock no longer applied.
            Assert.False(ActiveItem("60").Enabled);
            _addon.Run("menu 1281");
            _addon.Run("set 134 5 C8");
            _addon.Run("click 134 1");
            _addon.Run("set 134 60 eight@example.com");
            _addon.Run("click 134 1");
            _addon.Run("close 134");

            Assert.Equal("eight@example.com", AddonFixture.Value("SELECT E_Mail FROM OCRD WHERE CardCode = 'C8'"));
        }

        [Fact]
        public void ItemsAreReadOnlyOnlyForTheUsersConfigured()
        {
            _addon.Run("open 60100");
            // Both items are locked in the add mode for anna. Only item 37 also has its user
            // setting chosen as 1, and with it the lock applies to the user running the test too,
            // while item 38 stays enabled.
            Configure("38 BOY_A2_01c BOY_A2_01f=anna", "37 BOY_A2_01c BOY_A2_01f=anna BOY_A2_01g=1");
            _addon.Run("close 60100");

            _addon.Run("open 60100");
            Assert.True(ActiveItem("38").Enabled);
            Assert.False(ActiveItem("37").Enabled);
            _addon.Run("close 60100");
        }

        [Fact]
        public void AnItemReachedInALockedModeIsDisabledOnFocus()
        {
            _addon.Run("open 392");
            Configure("10 BOY_A2_01c");
            // The form was already open when it was configured, so the item is still enabled.
            Assert.True(ActiveItem("10").Enabled);

            _addon.Run("set 392 10 Memo");
            // Setting a value gives the item focus, and focus is where it is now disabled.
            Assert.False(ActiveItem("10").Enabled);
            _addon.Run("close 392");
        }
    }
}
