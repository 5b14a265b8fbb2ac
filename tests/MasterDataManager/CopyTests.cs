/*
 * Drives the form-settings copy form BOY_81_FSM and the authorization copy form BOY_81_AM through
 * typed client commands, then reads CPRF and USR3 to see what reached the ticked users. Most tests
 * go through Execute, which opens the form, runs the given lines, confirms, clicks BOY_27 and
 * closes the form. Sources and targets are either users or files, with files kept in a folder made
 * once per test instance. Wrong option combinations are reported together in one bracketed
 * message.
 */
using System;
using System.IO;
using Xunit;

namespace Tests.MasterDataManager
{
    /// <summary>Copying form settings (BOY_81_FSM) and authorizations (BOY_81_AM) between users and files.</summary>
    [Collection("Addon")]
    public class CopyTests : IClassFixture<MasterDataManagerData>
    {
        private readonly AddonFixture _addon;
        /// <summary>
        /// A fresh GUID-named folder keeps one test's XML files out of another test's folder scan.
        /// </summary>
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(AddonFixture.Folder, Guid.NewGuid().ToString("N"))).FullName;

        public CopyTests(AddonFixture addon)
        {
            _addon = addon;
        }

        /// <summary>Opens the form, runs the lines, executes (confirmed) and closes it; returns what Execute printed.</summary>
        private string Execute(string form, params string[] lines)
        {
            _addon.Run("menu " + form);
            foreach (var line in lines)
            {
                // "@" is shorthand for the form type plus a space, so "click @BOY_8" becomes
                // "click BOY_81_FSM BOY_8".
                _addon.Run(line.Replace("@", form + " "));
            }

            // Given before the BOY_27 click so that the confirmation that click raises is answered
            // with option 1.
            _addon.Run("answer 1");
            string output = _addon.Run("click " + form + " BOY_27");
            _addon.Run("close " + form);
            return output;
        }

        [Fact]
        public void FormSettingsOfAUserAreCopiedToTheTickedUsers()
        {
            Assert.Contains("Copy complete", Execute("BOY_81_FSM", "click @BOY_8", "select @BOY_7 anna", "click @BOY_15 2 BOY_17a"));

            // Both of anna's CPRF rows (UserSign 2) reach UserSign 3; string ordering puts "-139"
            // before "139".
            Assert.Equal(new[] { "-139|1|0|N", "139|38|1|Y" }, AddonFixture.Rows("SELECT FormID, ItemID, ColID, VisInForm FROM CPRF WHERE UserSign = 3 ORDER BY FormID"));
        }

        [Fact]
        public void FormSettingsFilesOfAFolderAreCopiedToTheTickedUsers()
        {
            // The file names User 1 and width 40, and the assertion finds width 40 under UserSign
            // 2.
            File.WriteAllText(Path.Combine(_folder, "150.xml"), "<ColumnsPreferences><ColumnsPreference><FormID>150</FormID><User>1</User><ItemNumber>3</ItemNumber>" +
                "<Column>2</Column><VisibleInForm>Y</VisibleInForm><EditableInForm>Y</EditableInForm><Width>40</Width></ColumnsPreference></ColumnsPreferences>");
            // An XML file that is not a column-preferences file; only form 150 is expected in
            // CPRF.
            File.WriteAllText(Path.Combine(_folder, "other.xml"), "<Other />");
            Execute("BOY_81_FSM", "set @BOY_5 " + _folder, "click @BOY_15 1 BOY_17a");

            Assert.Equal(new[] { "150|3|2|40" }, AddonFixture.Rows("SELECT FormID, ItemID, ColID, Width FROM CPRF WHERE UserSign = 2 AND FormID = '150'"));
        }

        [Fact]
        public void AuthorizationsOfAUserAreCopiedToTheTickedUsers()
        {
            Assert.Contains("Copy complete", Execute("BOY_81_AM", "click @BOY_8", "select @BOY_7 anna", "click @BOY_29", "click @BOY_15 1 BOY_17a"));

            // Anna's two USR3 rows (5 F, 7 R) from the seed data reach UserLink 3 unchanged.
            Assert.Equal(new[] { "5|F", "7|R" }, AddonFixture.Rows("SELECT PermId, Permission FROM USR3 WHERE UserLink = 3 AND PermId IN ('5', '7') ORDER BY PermId"));
        }

        [Fact]
        public void ReadOnlyUserAuthorizationsAreCopiedAsReadOnly()
        {
            Execute("BOY_81_AM", "click @BOY_8", "select @BOY_7 anna", "click @BOY_15 1 BOY_17a");

            // Same expected rows as the previous test, but with no BOY_29 click; the R permission
            // stays R.
            Assert.Equal(new[] { "5|F", "7|R" }, AddonFixture.Rows("SELECT PermId, Permission FROM USR3 WHERE UserLink = 3 AND PermId IN ('5', '7') ORDER BY PermId"));
        }

        [Fact]
        public void AnAuthorizationThatCannotBeSetIsNotReportedAsCopied()
        {
            string file = Path.Combine(_folder, "one.xml");
            File.WriteAllText(file, "<Root><SystemPermission Id=\"5\">0</SystemPermission></Root>");
            // User cy (INTERNAL_K 4) exists only while the form is filled, so the tick in row 2
            // names a user that is gone by Execute.
            AddonFixture.Sql("INSERT INTO OUSR (INTERNAL_K, USERID, USER_CODE, U_NAME, SUPERUSER, GROUPS) VALUES (4, 4, 'cy', 'Cy', 'N', 0)");
            _addon.Run("menu BOY_81_AM");
            _addon.Run("set BOY_81_AM BOY_5 " + file);
            _addon.Run("click BOY_81_AM BOY_15 2 BOY_17a");
            // Another administrator removes the ticked user before Execute.
            AddonFixture.Sql("DELETE FROM OUSR WHERE INTERNAL_K = 4");
            _addon.Run("answer 1");
            string output = _addon.Run("click BOY_81_AM BOY_27");
            _addon.Run("close BOY_81_AM");

            // The attempt is still logged for cy, but the missing user must keep the final success
            // line out.
            Assert.Contains("Setting permissions for user 'cy'", output);
            Assert.DoesNotContain("Copy complete", output);
        }

        [Fact]
        public void AuthorizationsGoThroughAFileToOtherUsers()
        {
            string file = Path.Combine(_folder, "auth.xml");
            Execute("BOY_81_AM", "click @BOY_8", "select @BOY_7 anna", "click @BOY_29", "click @BOY_11", "set @BOY_6 " + file);
            // In the exported file, anna's F on permission 5 is written as 0.
            Assert.Contains("<SystemPermission Id=\"5\">0</SystemPermission>", File.ReadAllText(file));

            // Clearing UserLink 3 first means the rows asserted below can only come from the file,
            // whatever earlier tests copied there.
            AddonFixture.Sql("DELETE FROM USR3 WHERE UserLink = 3");
            Execute("BOY_81_AM", "set @BOY_5 " + file, "click @BOY_15 1 BOY_17a");
            Assert.Equal(new[] { "5|F", "7|R" }, AddonFixture.Rows("SELECT PermId, Permission FROM USR3 WHERE UserLink = 3 ORDER BY PermId"));
        }

        [Fact]
        public void WrongOptionsAreAllReportedAndNothingIsCopied()
        {
            string output = Execute("BOY_81_AM", "click @BOY_11", "set @BOY_6 auth.txt");
            // All three wrong choices on the authorization form appear at once, each in brackets,
            // in a fixed order.
            Assert.Contains("[Files as both source and target is not an option] [No source file selected] [Target file does not have the correct XML extension]", output);

            output = Execute("BOY_81_AM", "click @BOY_8", "select @BOY_7 anna", "click @BOY_28", "click @BOY_29");
            Assert.Contains("[No include options selected] [No target users selected]", output);

            output = Execute("BOY_81_FSM", "click @BOY_11", "click @BOY_14 -1 BOY_16a");
            // On the form-settings form, unticking with row -1 in BOY_14 leaves no form types,
            // which is reported with the folder errors.
            Assert.Contains("[Files as both source and target is not an option] [No source folder selected] [No target folder selected] [No formtypes selected]", output);
        }
    }
}
