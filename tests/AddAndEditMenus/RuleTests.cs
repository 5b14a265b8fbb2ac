/*
 * Feeds the menu configuration form BOY_60_AEM input that it must question or refuse. The cases
 * are uids starting with a digit or with an odd parent, a missing title, an illegal rename and a
 * removal without a selection. They also include an unknown universal function, bad import files
 * and an empty export. One test also opens the form from the right-click menu. Each test asserts
 * on the message, status line or table rows that the add-on leaves.
 */
using System.IO;
using SAPbouiCOM;
using Xunit;

namespace Tests.AddAndEditMenus
{
    /// <summary>The checks and error paths the jobs rest on.</summary>
    [Collection("Addon")]
    public class RuleTests
    {
        private readonly AddonFixture _addon;

        public RuleTests(AddonFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void EnteredMenuUidsAreChecked()
        {
            _addon.Run("menu BOY_60_AAEM");
            var row = _addon.AddLine("BOY_60_03", "BOY_60_01");
            // The answer is given before the set that raises the message box, so the box finds its
            // choice when it appears; NOPE below raises only a status warning and needs none.
            _addon.Run("answer 1");
            Assert.Contains("[message] Starting a menu uid with a number", _addon.Run($"set BOY_60_AEM BOY_60_01 {row} Col_1 1st"));
            _addon.Run("answer 1");
            Assert.Contains("[message] Parent warning: 1281 continue anyway", _addon.Run($"set BOY_60_AEM BOY_60_01 {row} Col_3 1281"));
            Assert.Contains("[status Warning] Entered menu uid was not currently found", _addon.Run($"set BOY_60_AEM BOY_60_01 {row} Col_3 NOPE"));
            _addon.Run("close BOY_60_AEM");
        }

        [Fact]
        public void SavingRefusesMissingFieldsAndIllegalRenames()
        {
            _addon.Run("menu BOY_60_AAEM");
            var row = _addon.AddLine("BOY_60_03", "BOY_60_01");
            _addon.Run($"set BOY_60_AEM BOY_60_01 {row} Col_3 43520");
            // Saving checks the title first; once the title is set, the next save fails on the
            // rename of menu 512 instead.
            Assert.Contains("[status Error] Missing mandatory field: Title", _addon.Run("click BOY_60_AEM 1"));
            _addon.Run($"set BOY_60_AEM BOY_60_01 {row} Col_2 Checked");
            _addon.Run("click BOY_60_AEM BOY_60_0");
            row = _addon.AddLine("BOY_60_08", "BOY_60_06");
            _addon.Run($"set BOY_60_AEM BOY_60_06 {row} Col_1 512");
            Assert.Contains("[status Error] The following menu UID is illegal: 512", _addon.Run("click BOY_60_AEM 1"));
            _addon.Run("close BOY_60_AEM");
        }

        [Fact]
        public void RemovingARenameNeedsASelectionAndRestoresTheTitle()
        {
            AddonFixture.Sql("INSERT INTO [@BOY_60_EEM] (Code, Name, U_BOY_60_MU2, U_BOY_60_OT, U_BOY_60_NT) VALUES ('200', '200', '43545', 'Reports', 'Analyses')");
            MenusData.Restart();
            Assert.Equal("Analyses", Client.Application.Menus.Item("43545").String);
            _addon.Run("menu BOY_60_AAEM");
            _addon.Run("click BOY_60_AEM BOY_60_0");
            Assert.Contains("[status Error] No row was selected", _addon.Run("click BOY_60_AEM BOY_60_09"));
            // The row of 43545 in BOY_60_06 is clicked to select it before the removal.
            _addon.Run("click BOY_60_AEM BOY_60_06 " + MenusData.Row("BOY_60_06", "Col_1", "43545"));
            // The removal asks for confirmation, which is answered here in advance.
            _addon.Run("answer 1");
            _addon.Run("click BOY_60_AEM BOY_60_09");
            _addon.Run("click BOY_60_AEM 1");
            _addon.Run("close BOY_60_AEM");

            // Saving restores the menu's old title and deletes the rename row 200.
            Assert.Equal("Reports", Client.Application.Menus.Item("43545").String);
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_60_EEM] WHERE Code = '200'"));
        }

        [Fact]
        public void AFailingFunctionIsShownInAMessageBox()
        {
            MenusData.AddMenu("AEM_N", "Broken", "43520", function: "NOPE");
            MenusData.Restart();
            _addon.Run("open 134");
            var output = _addon.Run("menu AEM_N");
            _addon.Run("close 134");

            // An unknown code makes the menu fail when run, and the failure shows in a message box
            // rather than the status line.
            Assert.Contains("[message] Universal function with code: NOPE", output);
        }

        [Fact]
        public void SuperusersOpenTheConfigurationFromTheMainMenu()
        {
            _addon.Run("open 169");
            // The configuration form also opens from the right-click entry BOY_60_AAEMRC, not only
            // from its menu.
            Assert.Contains("BOY_60_AEM opened", AddonFixture.RightClickAndChoose("", "BOY_60_AAEMRC"));
            _addon.Run("close BOY_60_AEM");
            _addon.Run("close 169");
        }

        [Fact]
        public void ImportWarnsAboutBadFilesAndUnknownFunctions()
        {
            var file = Path.Combine(AddonFixture.Folder, "bad.xml");
            _addon.Run("menu BOY_60_AAEM");
            File.WriteAllText(file, "<OTHER/>");
            // A file whose root is not the module's element is refused with a message.
            Assert.Contains("[message] Could not import configuration", AddonFixture.AnswerDialog("click BOY_60_AEM BOY_60_10", "bad.xml"));
            File.WriteAllText(file, "<BOY_ADD_AND_EDIT_MENUS><AddMenus><AddMenusEntry><Function>NOPE</Function><MenuUid>AEM_U</MenuUid><ParentMenuUid>43520</ParentMenuUid><Title>Unknown</Title></AddMenusEntry></AddMenus></BOY_ADD_AND_EDIT_MENUS>");
            // An unknown function only warns: the entry is still imported with its function left
            // empty, as the row check below shows.
            Assert.Contains("[message] Universal function: NOPE Does not exits", AddonFixture.AnswerDialog("click BOY_60_AEM BOY_60_10", "bad.xml"));
            _addon.Run("click BOY_60_AEM 1");
            _addon.Run("close BOY_60_AEM");

            Assert.Equal("Unknown|", AddonFixture.Rows("SELECT U_BOY_60_T, U_BOY_60_F FROM [@BOY_60_ANM] WHERE U_BOY_60_MU = 'AEM_U'")[0]);
        }

        [Fact]
        public void AnEmptyConfigurationIsNotExported()
        {
            // Both tables are emptied first so that there is nothing to export.
            AddonFixture.Sql("DELETE FROM [@BOY_60_ANM]");
            AddonFixture.Sql("DELETE FROM [@BOY_60_EEM]");
            _addon.Run("menu BOY_60_AAEM");
            Assert.Contains("[status Error] There is no configuration to export", _addon.Run("click BOY_60_AEM BOY_60_11"));
            _addon.Run("close BOY_60_AEM");
        }
    }
}
