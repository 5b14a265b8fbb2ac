/*
 * Tests the bank-in import form end to end. Each test seeds invoices or down payments with SQL,
 * writes a file of EDI4 lines and makes it the default configuration. It then drives the form
 * through client commands and reads the resulting payments and import records back with SQL. Rows
 * whose document and amount match are marked automatically, any unmarked row blocks the add, and
 * the marks are checked again at add time. Bank.Seed runs once per process, so every test shares
 * its bank account and two customers.
 */
using System.IO;
using SAPbobsCOM;
using SBO.DI.Metadata;
using Xunit;

namespace Tests.BankIn
{
    [Collection("Addon")]
    public class BankInFormTests
    {
        private readonly AddonFixture _addon;

        /// <summary>
        /// Runs before each test: each form type is closed repeatedly until the client reports an
        /// error, which leaves none open, so the menu command opens a fresh import form.
        /// </summary>
        public BankInFormTests(AddonFixture addon)
        {
            Bank.Seed();
            _addon = addon;
            _addon.Close("BOY_BANK_IN", "133");
        }

        /// <summary>Makes <paramref name="code"/> the default configuration, reading a file of EDI4 lines.</summary>
        private void DefaultConfig(string code, params string[] lines)
        {
            var file = Path.Combine(AddonFixture.Folder, code + ".txt");
            File.WriteAllLines(file, lines);
            // Clearing every default flag first leaves the inserted configuration as the only
            // default, whatever earlier tests stored.
            AddonFixture.Sql("UPDATE [@BOY_BANK_CONFIG] SET U_BOY_DEF = 'N'");
            // The numbers 10, 5 and 15, 2 match Edi4Line's layout: a five-digit document number
            // from position 10 and a two-character customer code from position 15. Account 5820 is
            // the one Bank.Seed creates, and the form shows it back in BOY_13.
            AddonFixture.Sql("INSERT INTO [@BOY_BANK_CONFIG] (Code, Name, U_BOY_FILE, U_BOY_CCS, U_BOY_CCML, U_BOY_INS, U_BOY_INML, U_BOY_ACCT, U_BOY_TYPE, U_BOY_DEF) " +
                             "VALUES ('" + code + "', '" + code + "', '" + file + "', 15, 2, 10, 5, '5820', 'EDI4', 'Y')");
        }

        [Fact]
        public void BankFileIsImportedAndItsPaymentsBooked()
        {
            AddonFixture.Sql("INSERT INTO OINV (DocEntry, DocNum, CardCode, DocTotal, PaidSum, DocStatus) VALUES (601, 601, 'C1', 500, 0, 'O'), (602, 602, 'C2', 200, 0, 'O')");
            AddonFixture.Sql("INSERT INTO ODPI (DocEntry, DocNum, CardCode, DocTotal, PaidSum, DocStatus) VALUES (1603, 603, 'C2', 300.5, 0, 'O')");
            // The file pays 500.00 for 601, only 100.00 of 602's 200 and 300.50 for down payment
            // 603, so the header total is 500 + 100 + 300.5 = 900.5 and row 2 stays unmarked.
            DefaultConfig("IMP", Bank.Edi4Line(601, "C1", "20240201", "0000000000500", "00"),
                Bank.Edi4Line(602, "C2", "20240202", "0000000000100", "00"), Bank.Edi4Line(603, "C2", "20240203", "0000000000300", "50"));

            var form = _addon.Do("menu BOY_BANK_IND", "click BOY_BANK_IN BOY_8", "show BOY_BANK_IN");
            Assert.Contains("BOY_13 edit = \"5820\"", form);
            Assert.Contains("BOY_18 edit = \"900.5\"", form);
            Assert.Contains("2 | 2 | 20240202 | C2 | Customer Two | 1 | 602 | 0 | 100 | N |  |  | Dokument '602': Dokument og beløb passer ikke sammen", form);
            // Adding with row 2 unmarked is refused with that row named, and the next check shows
            // that neither a payment nor an import header was written.
            Assert.Contains("[status Error] Fejl:  Manglende markering [2]", _addon.Do("answer 1", "click BOY_BANK_IN 1"));
            Assert.Equal("0|0", AddonFixture.Value("SELECT (SELECT COUNT(*) FROM ORCT WHERE CardCode IN ('C1', 'C2')) || '|' || (SELECT COUNT(*) FROM [@BOY_BANK_IND] WHERE U_BOY_CONF = 'IMP')"));

            // Marking row 2 as manual lets the add go through; the manual row gets no payment,
            // while each automatic row is booked as a payment of its own.
            _addon.Do("click BOY_BANK_IN BOY_17 2 BOY_17e", "answer 1", "click BOY_BANK_IN 1");
            // Down payment 603 is stored as DocEntry 1603, so its payment line links the entry and
            // not the number the file gave.
            Assert.Equal("C1:500.0:601:13;C2:300.5:1603:203", AddonFixture.Value(
                "SELECT group_concat(CardCode || ':' || TrsfrSum || ':' || RCT2.DocEntry || ':' || InvType, ';') FROM ORCT JOIN RCT2 ON RCT2.DocNum = ORCT.DocEntry WHERE ORCT.CardCode IN ('C1', 'C2')"));
            // The header keeps the configuration and the total. Each line keeps its document, its
            // auto and manual flags and, through U_BOY_REFB, the customer of the payment booked
            // for it, which is empty for the manual row 602.
            Assert.Equal("IMP:900.5|601:Y::C1;602:N:Y:;603:Y::C2", AddonFixture.Value(
                "SELECT U_BOY_CONF || ':' || U_BOY_TOT || '|' || (SELECT group_concat(U_BOY_INV || ':' || U_BOY_AUTO || ':' || IFNULL(U_BOY_MANU, '') || ':' || " +
                "IFNULL((SELECT CardCode FROM ORCT WHERE DocEntry = L.U_BOY_REFB), ''), ';') " +
                "FROM [@BOY_BANK_IND_LINES] L WHERE L.DocEntry = H.DocEntry) FROM [@BOY_BANK_IND] H WHERE U_BOY_CONF = 'IMP'"));
        }

        [Fact]
        public void RowNoLongerValidAtAddIsReportedAsUnmarked()
        {
            AddonFixture.Sql("INSERT INTO OINV (DocEntry, DocNum, CardCode, DocTotal, PaidSum, DocStatus) VALUES (611, 611, 'C1', 70, 0, 'O')");
            DefaultConfig("REV", Bank.Edi4Line(611, "C1", "20240205", "0000000000070", "00"));
            Assert.Contains("1 | 1 | 20240205 | C1 | Customer One | 1 | 611 | 70 | 70 | Y |", _addon.Do("menu BOY_BANK_IND", "click BOY_BANK_IN BOY_8", "show BOY_BANK_IN"));

            // The invoice is paid elsewhere before the import is added.
            AddonFixture.Sql("UPDATE OINV SET PaidSum = 70, DocStatus = 'C' WHERE DocEntry = 611");
            // The form had shown row 1 as marked, but the add checks the document again, finds it
            // closed and refuses, so no REV header is saved.
            Assert.Contains("[status Error] Fejl:  Manglende markering [1]", _addon.Do("answer 1", "click BOY_BANK_IN 1"));
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_BANK_IND] WHERE U_BOY_CONF = 'REV'"));
        }

        [Fact]
        public void AccountStatementLineSettlesItsDocumentsInOnePayment()
        {
            // The settlement table 001_AccountBalance sets up (and fills when it prints a pay-in slip).
            var changed = false;
            UserDefinedTables.Add("BOY_ACCOUNT_BANK", "Account Balance Invoice table", BoUTBTableType.bott_NoObject, ref changed);
            foreach (var field in new[] { "BOY_FIK", "BOY_CUS", "BOY_DEB", "BOY_CRE" })
                UserDefinedFields.AddAlphaRegular("BOY_ACCOUNT_BANK", field, field, 41, ref changed);
            UserDefinedFields.AddNumeric("BOY_ACCOUNT_BANK", "BOY_BINR", "Document number", 10, ref changed);
            UserDefinedFields.AddNumeric("BOY_ACCOUNT_BANK", "BOY_BITY", "Document type", 10, ref changed);
            AddonFixture.Sql("INSERT INTO OCRD (CardCode, CardName, CardType) VALUES ('C3', 'Customer Three', 'C')");
            AddonFixture.Sql("INSERT INTO OINV (DocEntry, DocNum, CardCode, DocTotal, PaidSum, DocStatus) VALUES (921, 621, 'C3', 300, 0, 'O')");
            AddonFixture.Sql("INSERT INTO OJDT (TransId, Number) VALUES (9077, 77)");
            // Both settlement rows belong to C3: invoice number 621 (DocEntry 921) for 300 and
            // journal number 77 (TransId 9077) for 50. Together they make the 350 of the file
            // line, whose document number is 0.
            AddonFixture.Sql("INSERT INTO [@BOY_ACCOUNT_BANK] (Code, Name, U_BOY_BINR, U_BOY_BITY, U_BOY_CUS, U_BOY_DEB, U_BOY_CRE) VALUES ('1', '1', 621, 13, 'C3', '300', '0'), ('2', '2', 77, 30, 'C3', '50', '0')");
            DefaultConfig("KTO", Bank.Edi4Line(0, "C3", "20240210", "0000000000350", "00"));

            var form = _addon.Do("menu BOY_BANK_IND", "click BOY_BANK_IN BOY_8", "show BOY_BANK_IN");
            // A line with document 0 lists the documents of C3's settlement rows, 621 and 77, in
            // its text.
            Assert.Contains("1 | 1 | 20240210 | C3 | Customer Three | 1 | 0 | 350 | 350 |  |  | Y | Udligning af flere bilag: 621, 77", form);
            _addon.Do("answer 1", "click BOY_BANK_IN 1");

            // One payment of 350 carries both documents, each linked by its entry (921 and 9077)
            // rather than the number stored in the settlement table, and C3's settlement rows are
            // then removed.
            Assert.Equal("350.0|921:13;9077:30", AddonFixture.Value("SELECT TrsfrSum || '|' || (SELECT group_concat(DocEntry || ':' || InvType, ';') FROM RCT2 WHERE DocNum = ORCT.DocEntry) FROM ORCT WHERE CardCode = 'C3'"));
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_ACCOUNT_BANK] WHERE U_BOY_CUS = 'C3'"));
        }

        [Fact]
        public void ManualHandlingKeepsAutomaticRowsAndRelinksADocument()
        {
            AddonFixture.Sql("INSERT INTO OINV (DocEntry, DocNum, CardCode, DocTotal, PaidSum, DocStatus) VALUES (701, 701, 'C1', 80, 0, 'O')");
            AddonFixture.Sql("INSERT INTO ODPI (DocEntry, DocNum, CardCode, DocTotal, PaidSum, DocStatus) VALUES (1703, 703, 'C2', 45, 0, 'O')");
            DefaultConfig("MAN", Bank.Edi4Line(701, "C1", "20240301", "0000000000080", "00"), Bank.Edi4Line(702, "C2", "20240302", "0000000000045", "00"));
            _addon.Do("menu BOY_BANK_IND", "click BOY_BANK_IN BOY_8");

            // Row 1 matched invoice 701 and is marked automatically, so marking it as manual as
            // well is refused.
            Assert.Contains("En automatisk markeret linie kan ikke også markeres som manuel", _addon.Do("click BOY_BANK_IN BOY_17 1 BOY_17e"));
            // Row 2 names 702, which has no invoice; entering 703 relinks it to C2's down payment
            // and fills in its amount of 45, still without an automatic mark.
            _addon.Do("set BOY_BANK_IN BOY_17 2 BOY_17g 703");
            var form = _addon.Do("show BOY_BANK_IN");
            Assert.Contains("1 | 1 | 20240301 | C1 | Customer One | 1 | 701 | 80 | 80 | Y |  |", form);
            Assert.Contains("2 | 2 | 20240302 | C2 | Customer Two | 2 | 703 | 45 | 45 | N |", form);
            // A number that has no matching document is rejected.
            Assert.Contains("Document blev ikke fundet", _addon.Do("set BOY_BANK_IN BOY_17 2 BOY_17g 799"));
        }

        [Fact]
        public void ImportIsPrintedAsPdf()
        {
            var pdf = Path.GetTempPath() + "\\Bank.pdf";
            // An earlier PDF is deleted first, so the check can pass only on a file that this
            // print wrote.
            File.Delete(pdf);
            DefaultConfig("PRT", Bank.Edi4Line(751, "C1", "20240401", "0000000000010", "00"));
            _addon.Do("menu BOY_BANK_IND", "click BOY_BANK_IN BOY_8", "menu 520");
            Assert.StartsWith("%PDF", File.ReadAllText(pdf));
        }
    }
}
