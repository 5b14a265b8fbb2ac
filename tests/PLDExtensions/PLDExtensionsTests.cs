/*
 * Checks the print layout designer extensions through the shared add-on client: a context menu
 * entry that minimizes designer windows, and export and import buttons on form 60213. Forms are
 * opened by type id and then inspected through B1Form and the UI application's menus. File round
 * trips go through AnswerDialog, using paths under AddonFixture.Folder.
 */
using System.IO;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace Tests.PLDExtensions
{
    [Collection("Addon")]
    public class PLDExtensionsTests : IClassFixture<PrintLayoutDesigner>
    {
        private readonly AddonFixture _addon;

        public PLDExtensionsTests(AddonFixture addon, PrintLayoutDesigner designer)
        {
            _addon = addon;
        }

        [Fact]
        public void MinimizeFromTheContextMenuMinimizesEveryLayoutDesignerWindow()
        {
            // Form type 134 is opened along with the three designer types so that the test can
            // show it is left alone.
            foreach (var type in new[] { "60500", "60550", "60551", "134" }) _addon.Run("open " + type);

            // The entry is chosen from a right click on form 60550, yet the assertion expects all
            // three designer types minimized.
            AddonFixture.RightClickAndChoose("", "BOY_PLD_MINIMIZE", "60550");

            Assert.All(new[] { "60500", "60550", "60551" }, type => Assert.Equal(BoFormStateEnum.fs_Minimized, B1Form.GetFirstFormOfType(type).State));
            Assert.NotEqual(BoFormStateEnum.fs_Minimized, B1Form.GetFirstFormOfType("134").State);
            // The temporary context menu entry is gone once it has been used.
            Assert.False(Connection.SboApplication.Menus.Exists("BOY_PLD_MINIMIZE"));
        }

        [Fact]
        public void ExportWritesTheSelectedLayoutToAFile()
        {
            var file = Path.Combine(AddonFixture.Folder, "invoice.xml");
            _addon.Run("open 60213");
            _addon.Run("click 60213 2 1");

            // The target file is handed to the dialog that the export click opens.
            var output = AddonFixture.AnswerDialog("click 60213 BOY_PLD_2", file);

            Assert.Contains("[status Success] Export Complete", output);
            Assert.Contains("<LayoutCode>INV20001</LayoutCode>", File.ReadAllText(file));
            _addon.Run("close 60213");
        }

        [Fact]
        public void ImportAddsTheLayoutUnderANewNameWithItsTextsUnescaped()
        {
            var file = Path.Combine(AddonFixture.Folder, "delivery.xml");
            // In the file, "&amp;lt;" parses to "&lt;"; the import unescapes it again, so the
            // stored text is expected to read "Net <sum>".
            File.WriteAllText(file, "<ReportLayout><LayoutCode>X1</LayoutCode><Name>Theirs</Name><TypeCode>TNN3</TypeCode><Author>someone</Author>" +
                                    "<ReportLayoutItems><ReportLayoutItem><String>Net &amp;lt;sum&amp;gt;</String></ReportLayoutItem></ReportLayoutItems></ReportLayout>");
            _addon.Run("open 60213");

            var output = AddonFixture.AnswerDialog("click 60213 BOY_PLD_1", file);

            Assert.Contains("[status Success] Import Complete", output);
            var layout = AddonFixture.Rows("SELECT T0.DocName, T0.Author, T1.String FROM RDOC T0 JOIN RITM T1 ON T1.DocCode = T0.DocCode WHERE T0.TypeCode = 'TNN3'");
            // The file's name and author are replaced: a fixed name with a timestamp, and
            // "manager" as the author.
            Assert.Matches(@"^Imported Report \(Please Rename\) \d{4}-\d\d-\d\d-\d\d:\d\d:\d\d\|manager\|Net <sum>$", Assert.Single(layout));
            // After the import, combobox 5 of the form shows the type code of the new layout.
            Assert.Contains("5 combobox = \"TNN3\"", _addon.Run("show 60213"));
            _addon.Run("close 60213");
        }
    }
}
