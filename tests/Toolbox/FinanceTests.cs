/*
 * Drives the add-on through AddonFixture to check finance form behaviour. Each test sets options
 * with Configure, opens a form by type, acts through Do, Tool.Key or menu commands, asserts on
 * data sources, items or a printed PDF, then closes the forms it opened. xUnit builds a new
 * instance per test, so Tool.Seed runs in the constructor before every test. The Addon collection
 * keeps these classes from running in parallel against the one shared client.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using iTextSharp.text.pdf;
using Xunit;

namespace Tests.Toolbox
{
    [Collection("Addon")]
    public class FinanceTests
    {
        private readonly AddonFixture _addon;

        public FinanceTests(AddonFixture addon)
        {
            Tool.Seed();
            _addon = addon;
        }

        [Fact]
        public void JournalEntryGetsTheDefaultSeriesAndEnterGoesToTheLastLine()
        {
            // A series row for object code 30 is inserted first, so the configured default series
            // 7 exists when the form opens.
            AddonFixture.Sql("INSERT INTO NNM1 (ObjectCode, Series, SeriesName) VALUES ('30', 7, 'JE2024')");
            _addon.Configure("4:BOY_35", "select FORM BOY_36 7", "4:BOY_33");
            var form = _addon.Open("392");
            Assert.Equal("7", form.DataSources.DBDataSources.Item("OJDT").GetValue("Series", 0));
            // Tool.Key must return false for Enter (key 13) on item 10, and the text Tool.Menus
            // returns for that action must contain 5902.
            Assert.Contains("5902", Tool.Menus(() => Assert.False(Tool.Key("392", "10", 13))));

            // Resetting the series to 1 and then running menu 1282 checks that the default series
            // is applied again, not only on the first open.
            form.DataSources.DBDataSources.Item("OJDT").SetValue("Series", 0, "1");
            _addon.Do("menu 1282");
            Assert.Equal("7", form.DataSources.DBDataSources.Item("OJDT").GetValue("Series", 0));
            _addon.Close("392");
        }

        [Fact]
        public void ChartOfAccountsIsPrintedAsPdf()
        {
            // The printout is expected at ChartOfAccount.pdf in the temp folder. Deleting it first
            // keeps a file left by an earlier run from satisfying the assertion.
            var pdf = string.Format(@"{0}\ChartOfAccount.pdf", Path.GetTempPath());
            File.Delete(pdf);
            _addon.Configure("4:BOY_47");
            _addon.Open("806");
            _addon.Do("menu 519");
            _addon.Close("806");

            var reader = new PdfReader(pdf);
            // Each page's raw content stream is decoded as Windows-1252, and every string shown
            // with a Tj operator in parentheses is trimmed and joined with spaces. The assertion
            // therefore sees the words in drawing order across all pages.
            var text = string.Join(" ", Enumerable.Range(1, reader.NumberOfPages).SelectMany(p => Regex.Matches(Encoding.GetEncoding(1252).GetString(reader.GetPageContent(p)), @"\((.*)\)Tj").Cast<Match>().Select(m => m.Groups[1].Value.Trim())));
            reader.Close();
            // Lines come in tree order; a cell's text may wrap.
            Assert.Contains("Assets 5820 - Bank [Cash account short] [Type n short] DKK I25 6800 - Debtors [Control account short] [Type n short] Multi Liabilities", text);
        }

        /// <summary>With the automatic transfer sum on, as it is by default.</summary>
        [Fact]
        public void IncomingPaymentMeansOpenOnTheConfiguredTabWithTheAccount()
        {
            // The options pick tab 4 and account 5820 for form type 146, and the assertions read
            // them back from folder item 4 and edit item 26.
            _addon.Configure("5:BOY_5", "5:BOY_58", "select FORM BOY_17 4", "set FORM BOY_18 5820");
            var form = _addon.Open("146");
            Assert.True(((SAPbouiCOM.Folder)form.Items.Item("4").Specific).Selected);
            Assert.Equal("5820", ((SAPbouiCOM.EditText)form.Items.Item("26").Specific).Value);
            _addon.Close("146");
        }

        /// <summary>A payment on account typed in the incoming payment: its payment means take the amount paid as the transfer sum.</summary>
        [Fact]
        public void PaymentMeansOfAPaymentTakeItsTotalAsTheTransferSum()
        {
            _addon.Configure("5:BOY_5", "5:BOY_58", "select FORM BOY_17 4");
            var payment = _addon.Open("170").UniqueID;
            // Item 5 gets 10001, item 37 is clicked, 1250.5 goes into item 13, and menu 5892 opens
            // form 146. Item 34 on that form must then hold the same amount.
            _addon.Do($"set {payment} 5 10001", $"click {payment} 37", $"set {payment} 13 1250.5", "menu 5892");
            Assert.Equal("1250.5", ((SAPbouiCOM.EditText)Tool.Form("146").Items.Item("34").Specific).Value);
            _addon.Close("146", "170");
        }
    }
}
