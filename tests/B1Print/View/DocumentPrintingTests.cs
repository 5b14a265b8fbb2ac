/*
 * Checks that printing from a document list uses the add-on's configuration. The test adds two
 * invoices for C1, lists the last two by number, selects all of them and starts the batch. It then
 * waits until both invoices are marked printed and two new print files exist.
 */
using System.IO;
using System.Threading;
using Xunit;

namespace Tests.B1Print
{
    [Collection("Addon")]
    public class DocumentPrintingTests : IClassFixture<B1PrintData>
    {
        private readonly AddonFixture _addon;

        public DocumentPrintingTests(AddonFixture addon)
        {
            _addon = addon;
        }

        private static int Prints()
        {
            // A print folder that doesn't exist yet counts as 0 files.
            return Directory.Exists(B1PrintData.PrintFolder) ? Directory.GetFiles(B1PrintData.PrintFolder, "*", SearchOption.AllDirectories).Length : 0;
        }

        [Fact]
        public void SelectAllPrintsEveryListedDocumentByTheConfiguration()
        {
            // RA-D001 becomes the list-print action of every configuration line, and the refresh
            // makes it take effect.
            AddonFixture.Sql("UPDATE [@BOY_85_REP_CONFIGL] SET U_BOY_DOCPRINT = 'RA-D001'");
            _addon.Run("menu BOY_85_REFRESH");
            foreach (var line in new[] { "open 133", "set 133 4 C1", "click 133 1", "set 133 4 C1", "click 133 1", "close 133" })
            {
                _addon.Run(line);
            }
            var last = AddonFixture.Value("SELECT MAX(DocNum) FROM OINV");
            // The list is limited to DocNum last-1 through last, the two invoices just added. For
            // example, last 1003 gives 1002 to 1003.
            foreach (var line in new[] { "menu 2058", "select 184 3 13", "set 184 11 " + (int.Parse(last) - 1), "set 184 13 " + last, "click 184 1" })
            {
                _addon.Run(line);
            }
            int prints = Prints();

            _addon.Run("click 191 BOY_85_1");
            _addon.Run("click 191 1");

            // the batch runs on a thread of its own
            var printed = "SELECT GROUP_CONCAT(IFNULL(Printed, 'N'), '|') FROM OINV WHERE DocNum >= " + (int.Parse(last) - 1);
            // The batch runs on its own thread, so the test polls for up to 10 seconds. IFNULL
            // counts a missing flag as 'N', so only "Y|Y" means both invoices are printed.
            for (int i = 0; i < 100 && (Prints() < prints + 2 || AddonFixture.Value(printed) != "Y|Y"); i++) Thread.Sleep(100);
            Assert.Equal("Y|Y", AddonFixture.Value(printed));
            Assert.Equal(prints + 2, Prints());
            _addon.Run("close 191");
            _addon.Run("close 184");
        }
    }
}
