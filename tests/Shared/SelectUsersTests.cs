/*
 * Opens the user picker for a field on a form built in code and checks that it pre-ticks the users
 * already in that field and writes the ticked users back on confirm. Names in the field are split
 * on semicolons and matched without regard to case, since ANNA ticks the row anna. A name with no
 * matching user, nobody here, is dropped, so ticking bo and confirming leaves anna;bo.
 */
using System.Linq;
using SAPbouiCOM;
using SBO.UI;
using Shared;
using Xunit;

namespace Tests.Shared
{
    [Collection("Addon")]
    public class SelectUsersTests
    {
        private readonly AddonFixture _addon;

        public SelectUsersTests(AddonFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void CheckedUsersAreWrittenIntoTheCallersField()
        {
            var parent = new B1Form("Caller", "BOY_SU_TEST", BoFormBorderStyle.fbs_Fixed, 300, 200);
            parent.UserDatasources.Add("UD_USERS", BoDataType.dt_LONG_TEXT, 254);
            parent.EditTexts.Add("ET_USERS", "Users", "UD_USERS", 200);
            parent.EditTexts["ET_USERS"].ValueAsString = "ANNA;nobody";

            SelectUsers.OpenForm(parent, BoFormItemTypes.it_EDIT, "ET_USERS");
            var dialog = B1Form.GetFormsOfType("BOY_SBO_SELECTUSERS").Single();
            var users = dialog.DataTables["BOY_3"];
            // Maps each user name to its row index, so rows can be addressed by name whatever
            // order the data table lists them in.
            var rows = Enumerable.Range(0, users.Rows.Count).ToDictionary(i => users.GetValueAsString("USERNAME", i), i => i);
            Assert.Equal("Y", users.GetValueAsString("CHECKED", rows["anna"]));
            Assert.Equal("N", users.GetValueAsString("CHECKED", rows["bo"]));

            _addon.Run("set " + dialog.UniqueID + " BOY_2 " + rows["bo"] + " CHECKED Y");
            _addon.Run("click " + dialog.UniqueID + " BOY_1");

            Assert.False(B1Form.IsFormOpen(dialog.UniqueID));
            Assert.Equal("anna;bo", parent.EditTexts["ET_USERS"].ValueAsString);
            parent.Close();
        }
    }
}
