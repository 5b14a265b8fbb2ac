/*
 * Checks how dunning wizards are handled. Wizard inserts a wizard header with a given status and
 * one letter for customer C1. A wizard with status R that is executed through all its panes must
 * end with status E, delivery status 5 and a saved PDF letter. Printing a letter of a wizard with
 * status S must report that only executed wizards can be handled.
 */
using System.IO;
using System.Threading;
using Xunit;

namespace Tests.B1Print
{
    [Collection("Addon")]
    public class DunningTests : IClassFixture<B1PrintData>
    {
        private readonly AddonFixture _addon;

        public DunningTests(AddonFixture addon)
        {
            _addon = addon;
        }

        /// <summary>A saved wizard (status <paramref name="status"/>) with one letter for customer C1.</summary>
        private static void Wizard(int id, string status)
        {
            // The id goes into the SQL text directly, so each test uses its own id to keep its
            // wizard apart.
            AddonFixture.Sql("INSERT INTO ODWZ (WizardId, WizardName, CreateDate, ToDueDate, Status) VALUES (" + id + ", 'Run " + id + "', '2024-04-01', '2024-04-01', '" + status + "')");
            AddonFixture.Sql("INSERT INTO DWZ2 (WizardId, CardCode, LetterNum, LetterLvl, ChckLine) VALUES (" + id + ", 'C1', 1, 1, 'N')");
        }

        [Fact]
        public void ExecuteAndSaveDeliversTheLettersOnceTheClientHasExecutedTheWizard()
        {
            Wizard(1, "R");
            _addon.Run("open 60014 1");
            // Item 80 is clicked seven times to step through the wizard's panes before the choice
            // on the last pane.
            for (int pane = 1; pane <= 7; pane++) _addon.Run("click 60014 80");
            _addon.Run("select 60014 BOY_1 5");
            _addon.Run("click 60014 12");
            // Delivery runs after the client has executed the wizard, so the test polls up to 100
            // times, 100 ms apart, for about 10 seconds.
            for (int i = 0; i < 100 && AddonFixture.Value("SELECT U_BOY_85_DSTATUS FROM ODWZ WHERE WizardId = 1") != "5"; i++) Thread.Sleep(100);
            Assert.Equal("E|5", AddonFixture.Value("SELECT Status || '|' || U_BOY_85_DSTATUS FROM ODWZ WHERE WizardId = 1"));
            Assert.True(File.Exists(Path.Combine(B1PrintData.AttachFolder, "Dunning reminder - C1.pdf")));
        }

        [Fact]
        public void PrintingALetterOfAWizardThatOnlySavedItsParametersIsLeftToTheClient()
        {
            Wizard(2, "S");
            _addon.Run("open 60014 2");
            _addon.Run("click 60014 67 1");
            Assert.Contains("cannot handle dunning wizards that are not executed yet", _addon.Run("menu 520"));
        }
    }
}
