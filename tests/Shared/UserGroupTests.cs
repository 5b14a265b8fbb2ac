/*
 * Covers user groups from end to end: creating one on its form, the checks that refuse a bad
 * group, moving groups through exported XML files, and how UserController expands groups when
 * deciding whether a user filter applies to a user. Each test reads @BOY_B1UP_USERGROUP and its
 * lines table @BOY_B1UP_USERGROUPL directly to see what was stored.
 */
using System.Collections.Generic;
using System.IO;
using Shared.Control;
using Shared.Model;
using Xunit;

namespace Tests.Shared
{
    [Collection("Addon")]
    public class UserGroupTests
    {
        private readonly AddonFixture _addon;

        public UserGroupTests(AddonFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void UserGroupFormSavesGroupWithItsUsers()
        {
            _addon.Run("menu BOY_B1UP_SHARED");
            _addon.Run("menu 1282");
            _addon.Run("set BOY_B1UP_USERGROUP BOY_4 BUYERS");
            _addon.Run("set BOY_B1UP_USERGROUP BOY_5 Buyers");
            _addon.Run("click BOY_B1UP_USERGROUP BOY_9");
            _addon.Run("select BOY_B1UP_USERGROUP BOY_6 1 BOY_8 manager");
            _addon.Run("click BOY_B1UP_USERGROUP 1");
            _addon.Run("close BOY_B1UP_USERGROUP");

            Assert.Equal("Buyers", AddonFixture.Value("SELECT Name FROM [@BOY_B1UP_USERGROUP] WHERE Code = 'BUYERS'"));
            Assert.Equal("manager", AddonFixture.Value("SELECT U_BOY_USER FROM [@BOY_B1UP_USERGROUPL] WHERE Code = 'BUYERS'"));
            // Both the user name and the group code are matched without regard to case, so Manager
            // is found through the group written buyers.
            Assert.True(UserController.IsRelevantForUser("Manager", "buyers", UserSetting.Include));
        }

        [Fact]
        public void GroupIsRefusedWithoutNameOrUsersOrWithAUserCode()
        {
            _addon.Run("menu BOY_B1UP_SHARED");
            _addon.Run("menu 1282");
            // Saving a blank form must report the missing code and name and the missing users in
            // the same output, so both checks run rather than stopping at the first.
            var empty = _addon.Run("click BOY_B1UP_USERGROUP 1");
            // A group code equal to an existing user code, manager, is refused with a message of
            // its own.
            _addon.Run("set BOY_B1UP_USERGROUP BOY_4 manager");
            _addon.Run("set BOY_B1UP_USERGROUP BOY_5 Managers");
            var userCode = _addon.Run("click BOY_B1UP_USERGROUP 1");
            _addon.Run("close BOY_B1UP_USERGROUP");

            Assert.Contains("A code and a name is required", empty);
            Assert.Contains("No user codes selected", empty);
            Assert.Contains("User group code is the same as an user code", userCode);
            // Neither the blank code nor manager may have reached the table, so the count over
            // both must be 0.
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_B1UP_USERGROUP] WHERE Code IN ('', 'manager')"));
        }

        [Fact]
        public void ExportedGroupFileImportsAndExistingCodeAsksToContinue()
        {
            var folder = Path.Combine(AddonFixture.Folder, "groups");
            var group = new UserGroup("TEAM", "Team", new List<UserGroupLine> { new UserGroupLine("TEAM", "anna"), new UserGroupLine("TEAM", "bo") });
            ImportExportController.ExportAll(folder, new[] { group });
            // ExportAll names each file "Usergroup - code - name.xml" inside the given folder,
            // which is the path rebuilt here.
            var file = Path.Combine(folder, "Usergroup - TEAM - Team.xml");
            Assert.True(ImportExportController.IsUsergroupConfiguration(file));

            ImportExportController.ImportAll(new Dictionary<string, bool> { { file, false } });
            // The first import of TEAM writes one line for each of its two users.
            Assert.Equal("2", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_B1UP_USERGROUPL] WHERE Code = 'TEAM'"));

            // Importing a code that already exists raises a question, so its answer is queued
            // before the second import. The header count staying at 1 shows that no duplicate
            // group was added.
            _addon.Run("answer 2");
            ImportExportController.ImportAll(new Dictionary<string, bool> { { file, false } });
            Assert.Equal("1", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_B1UP_USERGROUP] WHERE Code = 'TEAM'"));

            // A well-formed XML file with another root element is not taken for a group file, so
            // the check reads the content and not just the extension.
            File.WriteAllText(Path.Combine(folder, "other.xml"), "<OTHER/>");
            Assert.False(ImportExportController.IsUsergroupConfiguration(Path.Combine(folder, "other.xml")));
        }

        [Fact]
        public void UserFilterExpandsGroupsForIncludeAndExclude()
        {
            var folder = Path.Combine(AddonFixture.Folder, "filter");
            var group = new UserGroup("SALES", "Sales", new List<UserGroupLine> { new UserGroupLine("SALES", "anna") });
            ImportExportController.ExportAll(folder, new[] { group });
            ImportExportController.ImportAll(new Dictionary<string, bool> { { Path.Combine(folder, "Usergroup - SALES - Sales.xml"), false } });

            // Worked cases: anna is in SALES, so "sales;carl" includes her. IncludeUsers takes
            // carl by his own name. dan is in no group, so Include of Sales rejects him and
            // Exclude of sales accepts him. ExcludeUsers rejects anna through her group. An empty
            // list still includes dan.
            Assert.True(UserController.IsRelevantForUser("Anna", "sales;carl", UserSetting.Include));
            Assert.True(UserController.IsRelevantForUser("carl", "sales;CARL", UserSetting.IncludeUsers));
            Assert.False(UserController.IsRelevantForUser("dan", "Sales", UserSetting.Include));
            Assert.True(UserController.IsRelevantForUser("dan", "sales", UserSetting.Exclude));
            Assert.False(UserController.IsRelevantForUser("anna", "SALES", UserSetting.ExcludeUsers));
            Assert.True(UserController.IsRelevantForUser("dan", "", UserSetting.Include));
        }
    }
}
