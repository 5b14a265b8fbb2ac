/*
 * Calls the import classes directly instead of going through forms. FileHandler reads one
 * configuration's file into bank lines, and FileHandler.ValidateData matches a customer, a
 * document and an amount against the documents in the database. Config writes the file and its
 * configuration row. Its document position 4 and length 3, counted from 1, cut 801 out of FIK801.
 * The optional customer start and minimum length 2 cut the customer from the same text.
 */
using System;
using System.IO;
using System.Linq;
using BankIn.Control;
using BankIn.Model;
using Xunit;

namespace Tests.BankIn
{
    /// <summary>The rules the import rests on: each file format's layout and the matching of a line to its document.</summary>
    [Collection("Addon")]
    public class RuleTests
    {
        public RuleTests(AddonFixture addon)
        {
            // Bank.Seed runs before every test.
            Bank.Seed();
        }

        private string Config(string code, string type, string content, int cardCodeStart = -1)
        {
            var file = Path.Combine(AddonFixture.Folder, code + ".txt");
            File.WriteAllText(file, content);
            // With the default cardCodeStart of -1 the customer is not cut from the text, and the
            // expected C1 comes from invoice 801.
            AddonFixture.Sql("INSERT INTO [@BOY_BANK_CONFIG] (Code, Name, U_BOY_FILE, U_BOY_CCS, U_BOY_CCML, U_BOY_INS, U_BOY_INML, U_BOY_ACCT, U_BOY_TYPE, U_BOY_DEF) " +
                             "VALUES ('" + code + "', '" + code + "', '" + file + "', " + cardCodeStart + ", 2, 4, 3, '5820', '" + type + "', 'N')");
            return code;
        }

        [Fact]
        public void EachFileFormatIsReadAtItsPositions()
        {
            AddonFixture.Sql("INSERT INTO OINV (DocEntry, DocNum, CardCode, DocTotal, PaidSum, DocStatus) VALUES (801, 801, 'C1', 1234.5, 0, 'O')");
            // The CSV gives whole units and the fraction in separate columns, 1.234 and 50, which
            // must read as 1234.5.
            var csv = new FileHandler(Config("CSV", "DB_CSV", "Dato,x,x,Tekst,x,Beløb,Øre\n\"05-03-2024\",\"x\",\"x\",\"FIK801\",\"x\",\"1.234\",\"50\"\n")).GetBankLines().Single();
            // The XML carries the amount as one value, with a dot before the thousands and a comma
            // before the decimals.
            var xml = new FileHandler(Config("XML", "DB_XML", "<Rows><Row><InternDateBooked>05-03-2024</InternDateBooked><InternIdentification>FIK801</InternIdentification>" +
                                                               "<InternTransAmount>1.234,50</InternTransAmount></Row></Rows>")).GetBankLines().Single();
            // PGSE puts the date in a 30 record and the document and amount in a 40 record. The
            // padding places the amount 00000001234 at column 28, followed by its fraction 50.
            var pg = new FileHandler(Config("PG", "PGSE", "30" + new string(' ', 16) + "240305\n" + "40 801".PadRight(27) + "00000001234" + "50\n")).GetBankLines().Single();
            foreach (var line in new[] { csv, xml, pg })
            {
                Assert.Equal(new DateTime(2024, 3, 5), line.BankDate);
                Assert.Equal(801, line.DocNum);
                Assert.Equal(1234.5, line.BankAmount);
                Assert.Equal("C1", line.CardCode);
                Assert.True(line.Valid, line.Comments);
            }
            // A type that no reader handles makes GetBankLines throw a plain Exception with this
            // message.
            var unknown = Assert.Throws<Exception>(() => new FileHandler(Config("ODD", "MT940", "x")).GetBankLines());
            Assert.Equal("Unknown format", unknown.Message);
        }

        [Fact]
        public void CustomerCodeNotFoundInAShortTextLeavesTheLineWithoutCustomer()
        {
            AddonFixture.Sql("INSERT INTO OINV (DocEntry, DocNum, CardCode, DocTotal, PaidSum, DocStatus) VALUES (821, 821, 'C1', 100, 0, 'O')");
            // cardCodeStart 7 reads from position 7 of the text: C9 from FIK821C9, which leaves
            // the line invalid with no customer, and C1 from FIK821C1.
            var lines = new FileHandler(Config("CSVC", "DB_CSV", "Dato,x,x,Tekst,x,Beløb,Øre\n\"05-03-2024\",\"x\",\"x\",\"FIK821C9\",\"x\",\"100\",\"00\"\n" +
                                                                  "\"06-03-2024\",\"x\",\"x\",\"FIK821C1\",\"x\",\"100\",\"00\"\n", 7)).GetBankLines();
            Assert.Equal(new[] { "821||False", "821|C1|True" }, lines.Select(l => l.DocNum + "|" + l.CardCode + "|" + l.Valid));
        }

        [Fact]
        public void LineMatchesOnlyAnOpenUnpaidDocumentOfItsCustomerForTheFullAmount()
        {
            // Invoice 811 is closed and 812 already has 40 paid, so each fails a different rule.
            AddonFixture.Sql("INSERT INTO OINV (DocEntry, DocNum, CardCode, DocTotal, PaidSum, DocStatus) VALUES (811, 811, 'C1', 100, 0, 'C'), (812, 812, 'C1', 100, 40, 'O')");
            AddonFixture.Sql("INSERT INTO ODPI (DocEntry, DocNum, CardCode, DocTotal, PaidSum, DocStatus) VALUES (1813, 813, 'C1', 75, 0, 'O')");
            // One call lists every rule that failed after the document number, separated by
            // commas.
            Assert.Equal("Dokument '811': Kunde og dokument passer ikke sammen, Dokument og beløb passer ikke sammen, Dokument er ikke åben",
                FileHandler.ValidateData(new ValidationData("C2", 811, 90)).Comments);
            Assert.Equal("Dokument '812': Dokument er allerede betalt eller delbetalt", FileHandler.ValidateData(new ValidationData("C1", 812, 100)).Comments);
            // With an empty customer code the result carries only the customer message.
            Assert.Equal("Dokument '899': Kunde ikke fundet", FileHandler.ValidateData(new ValidationData("", 899, 10)).Comments);
            // Number 813 exists only among the down payments, so the match reports DownPayment and
            // takes that document's total of 75.
            var downPayment = FileHandler.ValidateData(new ValidationData("C1", 813, 75));
            Assert.True(downPayment.Valid);
            Assert.Equal(BankLineType.DownPayment, downPayment.BankLineType);
            Assert.Equal(75, downPayment.DocAmount);
        }
    }
}
