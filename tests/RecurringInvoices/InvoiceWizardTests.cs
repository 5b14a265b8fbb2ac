/*
 * Runs the invoicing wizard on templates made by Company.Template, whose first argument becomes
 * the template's DocEntry and the U_BOY_BE of its history rows. It then checks the invoices
 * through the history table. OpenWizard sets the year, month, day and printing choice. Invoice
 * queues the prompt answers and presses OK, and Invoices reads each template's invoice lines. Each
 * test uses its own template numbers and days so that the templates of other tests are not due,
 * while Company.Fill in the constructor runs before every test.
 */
using System;
using Xunit;

namespace Tests.RecurringInvoices
{
    [Collection("Addon")]
    public class InvoiceWizardTests
    {
        private readonly AddonFixture _addon;

        public InvoiceWizardTests(AddonFixture addon)
        {
            _addon = addon;
            Company.Fill();
        }

        /// <summary>Opens the wizard on a template day, with or without document printing afterwards.</summary>
        private void OpenWizard(string year, string month, string day, bool print = false)
        {
            _addon.CloseAll("BOY_ABON_FAK");
            _addon.Run("menu BOY_ABON_FAK");
            // The box is clicked only when its ticked state differs from print, so the wizard
            // always ends up in the state asked for.
            if (_addon.Run("show BOY_ABON_FAK").Contains("BOY_10 checkbox \"Open document printing after invoicing\" [x]") != print)
            {
                _addon.Run("click BOY_ABON_FAK BOY_10");
            }
            _addon.Run("select BOY_ABON_FAK BOY_9 " + year);
            _addon.Run("select BOY_ABON_FAK BOY_6 " + month);
            _addon.Run("set BOY_ABON_FAK BOY_7 " + day);
        }

        /// <summary>Presses OK, answering the prompts with the buttons given, and returns what the client showed.</summary>
        private string Invoice(params int[] answers)
        {
            foreach (var answer in answers)
            {
                // The answers are queued before the click and used in order, one per prompt. In
                // these tests 1 accepts a question and 2 declines one.
                _addon.Run("answer " + answer);
            }
            return _addon.Run("click BOY_ABON_FAK BOY_5");
        }

        /// <summary>The invoices made from templates, as the history links them.</summary>
        private static string[] Invoices(string templates)
        {
            // The list is pasted into IN as given, for example "20, 21". There is one row per
            // invoice line, and the columns are '|'-joined.
            return AddonFixture.Rows("SELECT T0.U_BOY_BE, T1.CardCode, T1.DocDate, T1.Comments, T1.NumAtCard, T1.Series, T1.DiscPrcnt, T1.SlpCode, T1.GroupNum, T1.CntctCode, T2.ItemCode, T2.Dscription, T2.Quantity, T2.PriceBefDi, T2.DiscPrcnt, T2.VatGroup, T2.WhsCode " +
                                     "FROM [@BOY_ABON_HIST] T0 JOIN OINV T1 ON T1.DocEntry = T0.U_BOY_TE JOIN INV1 T2 ON T2.DocEntry = T1.DocEntry WHERE T0.U_BOY_BE IN (" + templates + ") ORDER BY T0.U_BOY_BE");
        }

        [Fact]
        public void DueTemplatesBecomeInvoices()
        {
            Company.Template(20, "C100", 20, "MAR");
            Company.Template(21, "C200", 20, "MAR JUN");
            OpenWizard("2024", "03", "20");
            // BOY_29 fills the preview grid BOY_28 with the templates that are due.
            Assert.Contains("BOY_28 grid rows=2", _addon.Run("click BOY_ABON_FAK BOY_29") + _addon.Run("show BOY_ABON_FAK"));

            var output = Invoice(1);

            Assert.Contains("This will make 2 A/R invoices. Proceed?", output);
            Assert.Contains("[message] Invoicing wizard complete", output);
            // Both templates fall on the 20th and include March, so each gives one invoice dated
            // 03/20/2024. The comment is the month and year text, and the line is SUP, quantity 2,
            // price 90 and discount 10.
            Assert.Equal(new[]
            {
                "20|C100|03/20/2024 00:00:00|Support March 2024|Ref March|7|5|3|1|11|SUP|Old text|2|90|10|S1|01",
                "21|C200|03/20/2024 00:00:00|Support March 2024|Ref March|7|5|3|1|11|SUP|Old text|2|90|10|S1|01",
            }, Invoices("20, 21"));

            // an invoice of the wizard is an item invoice of regular lines: it is saved as a template again
            _addon.Run("open 133 " + AddonFixture.Value("SELECT U_BOY_TE FROM [@BOY_ABON_HIST] WHERE U_BOY_BE = 20"));
            _addon.Run("rightclick 133");
            _addon.Run("menu BOY_ABON_SAVE");
            // Saved from the invoice as a new template on day 17, which keeps the line's quantity
            // of 2 and price of 90.
            _addon.Run("set BOY_ABON_MAIN BOY_38 17");
            _addon.Run("click BOY_ABON_MAIN 1");
            _addon.CloseAll("BOY_ABON_MAIN");
            _addon.CloseAll("133");
            Assert.Equal(new[] { "C100|SUP|Old text|2|90" }, AddonFixture.Rows("SELECT T0.U_BOY_FP, T1.U_BOY_ART, T1.U_BOY_DESC, T1.U_BOY_AMO, T1.U_BOY_PRI FROM [@BOY_ABON] T0 JOIN [@BOY_ABON_LINES] T1 ON T1.DocEntry = T0.DocEntry WHERE T0.U_BOY_DAG = 17"));
        }

        [Fact]
        public void NewInvoicesAreListedForPrinting()
        {
            Company.Template(200, "C100", 27, "SEP");
            Company.Template(201, "C200", 27, "SEP");
            OpenWizard("2024", "09", "27", print: true);
            Assert.Contains("Invoicing wizard complete opening document printing", Invoice(1));

            var results = _addon.Run("click 184 1") + _addon.Run("show 191");

            Assert.Contains("3 matrix rows=2", results);
            foreach (var invoice in AddonFixture.Rows("SELECT T1.DocNum, T1.CardCode, T1.DocEntry FROM [@BOY_ABON_HIST] T0 JOIN OINV T1 ON T1.DocEntry = T0.U_BOY_TE WHERE T0.U_BOY_BE IN (200, 201)"))
            {
                // An example is a row "5|C100|12", which must end a line of the results as " | 5 |
                // C100 | 12".
                Assert.Contains(results.Split('\n'), line => line.TrimEnd().EndsWith(" | " + invoice.Replace("|", " | ")));
            }
        }

        [Fact]
        public void InvoicedTemplatesAreLeftOutOfTheNextRunOfTheDay()
        {
            Company.Template(50, "C100", 21, "APR");
            OpenWizard("2024", "04", "21");
            Invoice(1);

            // The second run on the same day finds nothing due.
            Assert.Contains("No active invoice templates was found on the choosen invoice day", Invoice(1));
            _addon.Run("click BOY_ABON_FAK BOY_17");
            // After the click on BOY_17, the preview lists template 50 again, yet the single
            // invoice line below shows that no second invoice was made.
            Assert.Contains("| 50 | C100 |", _addon.Run("click BOY_ABON_FAK BOY_29") + _addon.Run("show BOY_ABON_FAK"));
            Assert.Single(Invoices("50"));
        }

        [Fact]
        public void OnlyActiveTemplatesOfTheMonthWithinTheirPeriodAreDue()
        {
            Company.Template(60, "C100", 22, "MAJ");
            Company.Template(61, "C100", 22, "JUN");
            Company.Template(62, "C100", 22, "MAJ");
            Company.Template(63, "C100", 22, "MAJ");
            Company.Template(64, "C200", 22, "MAJ");
            // Of the May templates, 62 is made inactive and 63's period ends in January. 64's
            // period, from 1 May to 31 December, covers 22 May, and 61 is only due in June. That
            // leaves 60 and 64.
            AddonFixture.Sql("UPDATE [@BOY_ABON] SET U_BOY_AKT = 'N' WHERE DocEntry = 62");
            AddonFixture.Sql("UPDATE [@BOY_ABON] SET U_BOY_TO = '20240131' WHERE DocEntry = 63");
            AddonFixture.Sql("UPDATE [@BOY_ABON] SET U_BOY_FROM = '20240501', U_BOY_TO = '20241231' WHERE DocEntry = 64");
            OpenWizard("2024", "05", "22");

            var preview = _addon.Run("click BOY_ABON_FAK BOY_29") + _addon.Run("show BOY_ABON_FAK");

            Assert.Contains("BOY_28 grid rows=2", preview);
            Assert.Contains("| 60 | C100 |", preview);
            Assert.Contains("| 64 | C200 |", preview);
        }

        [Fact]
        public void OnlyTickedPreviewRowsAreInvoiced()
        {
            Company.Template(65, "C100", 25, "NOV");
            Company.Template(66, "C200", 25, "NOV");
            OpenWizard("2024", "11", "25");
            _addon.Run("click BOY_ABON_FAK BOY_29");
            // This unticks preview row 0, which is template 65, so only 66 is invoiced.
            _addon.Run("click BOY_ABON_FAK BOY_28 0 BOY_1");

            Assert.Contains("This will make 1 A/R invoices. Proceed?", Invoice(1));
            Assert.Equal(new[] { "66" }, Array.ConvertAll(Invoices("65, 66"), row => row.Split('|')[0]));
        }

        [Theory]
        [InlineData("2024", "04", "31")]
        [InlineData("2023", "02", "31")]
        public void DayNotInTheMonthIsRefused(string year, string month, string day)
        {
            OpenWizard(year, month, day);
            Assert.Contains("[status Error] Chosen invoice day is invalid", _addon.Run("click BOY_ABON_FAK BOY_29"));
            // With no answers queued, OK is refused with the same check as the preview.
            Assert.Contains("[status Error] Chosen invoice day is invalid", Invoice());
        }

        [Fact]
        public void DayThirtyOfFebruaryIsInvoicedOnItsLastDay()
        {
            Company.Template(70, "C100", 30, "FEB");
            // Day 30 is accepted for February, while day 31 is refused, and 2023 has no 29
            // February, so the invoice is dated 28 February.
            OpenWizard("2023", "02", "30");
            Invoice(1);
            Assert.Contains("|02/28/2023 00:00:00|Support February 2023|", Invoices("70")[0]);
        }

        [Fact]
        public void FuturePostingNeedsTheCompanysPermissionAndTheUsersConsent()
        {
            var nextYear = (DateTime.Today.Year + 1).ToString();
            Company.Template(80, "C100", 1, "JAN");
            OpenWizard(nextYear, "01", "1");
            Assert.Contains("[status Error] Future posting not activated", Invoice());

            // The flag is reset straight after the run and before the asserts, so the other tests
            // keep future posting off even if this one fails.
            AddonFixture.Sql("UPDATE OADM SET AllowFuPos = 'Y'");
            // Answer 2 declines the question, so no invoice is made.
            var output = Invoice(2);
            AddonFixture.Sql("UPDATE OADM SET AllowFuPos = 'N'");

            Assert.Contains("The chosen invoice day is later than current date. Are you sure you want to post in the future?", output);
            Assert.Empty(Invoices("80"));
        }

        [Fact]
        public void MissingExchangeRateStopsTheRun()
        {
            Company.Template(90, "C200", 23, "AUG", currency: "EUR");
            OpenWizard("2024", "08", "23");
            var output = Invoice(1);

            Assert.Contains("[status Error] Exchange rate for EUR is not set for chosen invoice day. Please enter it and try again", output);
            Assert.Empty(Invoices("90"));
        }

        [Fact]
        public void DraftsAreSavedWhenChosen()
        {
            Company.Template(95, "C100", 24, "OKT");
            OpenWizard("2024", "10", "24");
            // BOY_24 makes the run save drafts. The history row then links the draft through
            // U_BOY_DRTT and leaves U_BOY_TE at 0.
            _addon.Run("click BOY_ABON_FAK BOY_24");

            Assert.Contains("[message] Invoicing wizard complete saved as draft", Invoice(1));
            Assert.Equal(new[] { "Y|0|C100|13|Support October 2024" }, AddonFixture.Rows("SELECT T0.U_BOY_DRF, T0.U_BOY_TE, T1.CardCode, T1.ObjType, T1.Comments FROM [@BOY_ABON_HIST] T0 JOIN ODRF T1 ON T1.DocEntry = T0.U_BOY_DRTT WHERE T0.U_BOY_BE = 95"));
        }

        [Fact]
        public void LinesMarkedForUpdateAreRefreshedBeforeInvoicingWhenChosen()
        {
            Company.Template(96, "C100", 26, "DEC", update: "Y");
            OpenWizard("2024", "12", "26");
            // The second answer accepts the update prompt. The line then comes back as "Support
            // agreement" at price 100, instead of "Old text" at 90 as in the other runs.
            Invoice(1, 1);
            Assert.Contains("|SUP|Support agreement|2|100|10|S1|01", Invoices("96")[0]);
        }
    }
}
