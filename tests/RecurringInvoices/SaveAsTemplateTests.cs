/*
 * Checks the right-click "Save as recurring invoice" path from A/R invoice form 133. Each test
 * first gets an invoice onto that form, either by writing OINV/INV1 rows and opening them or by
 * typing one and clicking item 1. It then opens BOY_ABON_MAIN through menu BOY_ABON_SAVE, sets the
 * day field BOY_38 and saves. Results are read back from [@BOY_ABON] and [@BOY_ABON_LINES],
 * finding the template by its day (U_BOY_DAG), so each test that saves uses its own day (15, 16 or
 * 18) and cannot pick up another test's template.
 */
using Xunit;

namespace Tests.RecurringInvoices
{
    [Collection("Addon")]
    public class SaveAsTemplateTests
    {
        private readonly AddonFixture _addon;

        public SaveAsTemplateTests(AddonFixture addon)
        {
            _addon = addon;
            // Fill returns at once after its first call in the process, so only the first
            // constructed test writes the company data and the others reuse it.
            Company.Fill();
        }

        /// <summary>Opens A/R invoice 500 (of items or of services) on form 133; its first line has a project code of the client's full 20 characters.</summary>
        private void OpenInvoice(string docType)
        {
            // Both the header and its lines are deleted so that OpenInvoice can write DocEntry 500
            // again each time, since two tests call it with different document types.
            AddonFixture.Sql("DELETE FROM OINV WHERE DocEntry = 500");
            AddonFixture.Sql("DELETE FROM INV1 WHERE DocEntry = 500");
            // Series 7 is the 'Abonnement' series, and contact 11 is Anna of C100, both from
            // Company.Fill; DiscPrcnt 5, TrnspCode 2 and Indicator 'IN' return in
            // InvoiceIsSavedAsTemplate as U_BOY_DIS, U_BOY_STY and U_BOY_INDI.
            AddonFixture.Sql("INSERT INTO OINV (DocEntry, DocNum, DocType, CardCode, CardName, NumAtCard, Comments, CntctCode, SlpCode, Project, GroupNum, Series, DiscPrcnt, TrnspCode, Indicator, DocCur) " +
                             "VALUES (500, 500, '" + docType + "', 'C100', 'Alfa A/S', 'REF-9', 'Support [Month]', 11, 3, '', 1, 7, 5, 2, 'IN', 'DKK')");
            // The line totals are 2 × 90 = 180 (100 less 10 %) and 1 × 40 = 40, so 220 before the
            // header's 5 % discount and 209 after it, which is the template total expected later.
            // The project code is exactly 20 characters long.
            AddonFixture.Sql("INSERT INTO INV1 (DocEntry, LineNum, LineType, ItemCode, Dscription, Quantity, PriceBefDi, Price, DiscPrcnt, VatGroup, Currency, WhsCode, OcrCode, Project, SlpCode, LineTotal) VALUES " +
                             "(500, 0, 'R', 'SUP', 'Support agreement', 2, 100, 90, 10, 'S1', 'DKK', '01', '', 'NORTH-CONSULTING-DK1', 3, 180), " +
                             "(500, 1, 'R', 'HOST', 'Hosting', 1, 40, 40, 0, 'S1', 'DKK', '01', '', '', 3, 40)");
            _addon.Run("open 133 500");
        }

        /// <summary>Shows the last invoice on 133 and saves it as a template for day <paramref name="day"/>; what the save printed.</summary>
        private string SaveLastInvoiceAsTemplate(int day)
        {
            _addon.Run("menu 1291");
            // The right-click has to come first, because BOY_ABON_SAVE is offered in the context
            // menu that it opens.
            _addon.Run("rightclick 133");
            _addon.Run("menu BOY_ABON_SAVE");
            _addon.Run("set BOY_ABON_MAIN BOY_38 " + day);
            // The output is kept before closing, because the success message comes from this
            // click.
            var output = _addon.Run("click BOY_ABON_MAIN 1");
            // CloseAll repeats "close" until the client answers with an error, so no form of
            // either type is left open for the next test.
            _addon.CloseAll("BOY_ABON_MAIN");
            _addon.CloseAll("133");
            return output;
        }

        [Fact]
        public void InvoiceTypedWithoutPricesIsSavedAsTemplateWithThePartnersPrices()
        {
            // No prices are typed, so the invoice takes the prices of C100's price list 1: SUP at
            // 100 × 2 plus HOST at 40 × 1 gives 240.
            _addon.Run("open 133");
            foreach (var line in new[] { "set 133 4 C100", "set 133 38 1 1 SUP", "set 133 38 1 11 2", "set 133 38 2 1 HOST" })
            {
                _addon.Run(line);
            }
            Assert.Contains("Operation completed successfully", _addon.Run("click 133 1"));
            var output = SaveLastInvoiceAsTemplate(16);

            Assert.Contains("Operation completed successfully", output);
            // Contact 11 is filled in from C100's contact person Anna.
            Assert.Equal(new[] { "Alfa A/S|DKK|11|O|240" }, AddonFixture.Rows("SELECT CardName, DocCur, CntctCode, DocStatus, DocTotal FROM OINV WHERE DocEntry = (SELECT MAX(DocEntry) FROM OINV)"));
            var docEntry = AddonFixture.Value("SELECT DocEntry FROM [@BOY_ABON] WHERE U_BOY_DAG = 16");
            Assert.Equal(new[] { "C100|Alfa A/S|11|240" }, AddonFixture.Rows("SELECT U_BOY_FP, U_BOY_FPN, U_BOY_CONT, U_BOY_TOT FROM [@BOY_ABON] WHERE DocEntry = " + docEntry));
            // Both lines keep their list price and an undiscounted total, because no discount was
            // typed.
            Assert.Equal(new[] { "SUP|Support agreement|2|100|DKK|200", "HOST|Hosting|1|40|DKK|40" },
                AddonFixture.Rows("SELECT U_BOY_ART, U_BOY_DESC, U_BOY_AMO, U_BOY_PRI, U_BOY_CUR, U_BOY_TOT FROM [@BOY_ABON_LINES] WHERE DocEntry = " + docEntry + " ORDER BY LineId"));
        }

        [Fact]
        public void InvoiceOfAPartnerWithoutContactPersonsIsSavedAsTemplateWithItsLines()
        {
            // C300 has an empty contact person and no OCPR row, so the save runs without any
            // contact to copy.
            AddonFixture.Sql("INSERT INTO OCRD (CardCode, CardName, CardType, Currency, ECVatGroup, SlpCode, GroupNum, ListNum, Discount, CntctPrsn) VALUES ('C300', 'Gamma I/S', 'C', 'DKK', 'S1', 3, 1, 1, 0, '')");
            _addon.Run("open 133");
            _addon.Run("set 133 4 C300");
            _addon.Run("set 133 38 1 1 HOST");
            _addon.Run("click 133 1");
            var output = SaveLastInvoiceAsTemplate(18);

            Assert.Contains("Operation completed successfully", output);
            // The join yields one row per template line; a single HOST line gives the single
            // expected row.
            Assert.Equal(new[] { "C300|HOST|Hosting" }, AddonFixture.Rows("SELECT U_BOY_FP, U_BOY_ART, U_BOY_DESC FROM [@BOY_ABON] JOIN [@BOY_ABON_LINES] USING (DocEntry) WHERE U_BOY_DAG = 18"));
        }

        [Fact]
        public void InvoiceIsSavedAsTemplate()
        {
            OpenInvoice("I");
            // The right-click output lists the add-on's menu entry together with its caption.
            Assert.Contains("BOY_ABON_SAVE \"Save as recurring invoice\"", _addon.Run("rightclick 133"));
            _addon.Run("menu BOY_ABON_SAVE");
            _addon.Run("set BOY_ABON_MAIN BOY_38 15");
            var output = _addon.Run("click BOY_ABON_MAIN 1");
            _addon.CloseAll("BOY_ABON_MAIN");
            _addon.CloseAll("133");

            Assert.Contains("Operation completed successfully", output);
            var docEntry = AddonFixture.Value("SELECT DocEntry FROM [@BOY_ABON] WHERE U_BOY_DAG = 15");
            // The reference REF-9 lands in U_BOY_CUSR, and the comment is copied with its [Month]
            // placeholder unchanged.
            Assert.Equal(new[] { "C100|Alfa A/S|Support [Month]|REF-9|11|3|1|7|2|IN|5|209" },
                AddonFixture.Rows("SELECT U_BOY_FP, U_BOY_FPN, U_BOY_KOM, U_BOY_CUSR, U_BOY_CONT, U_BOY_SAL, U_BOY_PAYT, U_BOY_SER, U_BOY_STY, U_BOY_INDI, U_BOY_DIS, U_BOY_TOT FROM [@BOY_ABON] WHERE DocEntry = " + docEntry));
            // HOST has no project, so its row ends in an empty last column.
            Assert.Equal(new[] { "SUP|Support agreement|2|100|10|S1|DKK|01|3|180|NORTH-CONSULTING-DK1", "HOST|Hosting|1|40|0|S1|DKK|01|3|40|" },
                AddonFixture.Rows("SELECT U_BOY_ART, U_BOY_DESC, U_BOY_AMO, U_BOY_PRI, U_BOY_DIS, U_BOY_VATG, U_BOY_CUR, U_BOY_WH, U_BOY_SAL, U_BOY_TOT, U_BOY_PRO FROM [@BOY_ABON_LINES] WHERE DocEntry = " + docEntry + " ORDER BY LineId"));
            // The line's project field holds a project code as long as the client's.
            Assert.Equal("20", AddonFixture.Value("SELECT EditSize FROM CUFD WHERE TableID = '@BOY_ABON_LINES' AND AliasID = 'BOY_PRO'"));
        }

        [Fact]
        public void ServiceInvoiceIsNotSavedAsTemplate()
        {
            // DocType 'S' gives a service invoice.
            OpenInvoice("S");
            _addon.Run("rightclick 133");
            // The refusal message is printed by the menu call itself, before any form is opened.
            var output = _addon.Run("menu BOY_ABON_SAVE");
            _addon.CloseAll("133");

            Assert.Contains("[message] Service based invoices are not supported by recurring invoices", output);
            Assert.DoesNotContain("BOY_ABON_MAIN opened", output);
        }
    }
}
