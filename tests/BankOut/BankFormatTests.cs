/*
 * Checks the exact line layout that FileController.UdskrivTilFil writes for each bank format.
 * Write builds a saved bank-out document directly in the tables, with one configuration and header
 * plus a vendor payment, invoice link and document line for each payment. It then calls the writer
 * and returns the lines of the file it produced. The expected strings show how the seeded data is
 * formatted: reg. 1234 and account 5678 become 12340000005678, and 4321 with 98765 become
 * 43210000098765. The due date 2024-05-06 appears as 060524, 06052024, 20240506 or 06.05.2024, and
 * 1234.5 as 1234,50, 123450 or 000000000123450, depending on the bank.
 */
using System;
using System.IO;
using BankOut.Control;
using Xunit;

namespace Tests.BankOut
{
    /// <summary>The line layout each bank's file gets, written from saved payments as FileController reads them back.</summary>
    [Collection("Addon")]
    public class BankFormatTests
    {
        public BankFormatTests(AddonFixture addon)
        {
            Bank.Seed();
        }

        /// <summary>Saved bank-out document <paramref name="doc"/> of configuration <paramref name="bank"/> paying (as doc+1, doc+2, ...) vendors given as code:format:sum:currency:sumFC.</summary>
        private string[] Write(int doc, string bank, bool oneTransferPerVendor, params string[] payments)
        {
            // Payments take the entries doc+1, doc+2 and so on, used as DocEntry and DocNum of
            // both the invoice and the payment and as the line id, so each test picks its own doc
            // range to keep these keys apart.
            int entry = doc;
            string name = bank + doc + ".txt";
            AddonFixture.Sql("INSERT INTO [@BOY_BANKOUT_CONFIG] (Code, Name, U_BOY_PATH, U_BOY_NAVN, U_BOY_TYPE) VALUES ('C" + doc + "', 'C', '" + AddonFixture.Folder + "/', '" + name + "', '" + bank + "')");
            AddonFixture.Sql("INSERT INTO [@BOY_BANK_UD] (DocEntry, DocNum, U_BOY_CONF) VALUES (" + doc + ", " + doc + ", 'C" + doc + "')");
            foreach (var payment in payments)
            {
                var p = payment.Split(':');
                entry++;
                // Vendor codes get the document number appended, so K in document 510 becomes
                // K510, and a code repeated in one call reuses the vendor made for its first
                // payment.
                string vendor = p[0] + doc;
                if (AddonFixture.Value("SELECT COUNT(*) FROM OCRD WHERE CardCode = '" + vendor + "'") == "0")
                    Bank.Vendor(vendor, p[1]);
                AddonFixture.Sql("INSERT INTO OPCH (DocEntry, DocNum, CardCode) VALUES (" + entry + ", " + entry + ", '" + vendor + "')");
                // The payment's CardName is 'Vendor ' plus the bare code, the name the files show
                // next to the entry as in 'udg. 511', and its transfer reference is REF plus the
                // entry.
                AddonFixture.Sql("INSERT INTO OVPM (DocEntry, DocNum, CardCode, CardName, DocDueDate, DocCurr, TrsfrRef, TrsfrSum, TrsfrSumFC, U_BOY_BAFO) VALUES (" + entry + ", " + entry +
                                 ", '" + vendor + "', 'Vendor " + p[0] + "', '2024-05-06', '" + p[3] + "', 'REF" + entry + "', " + p[2] + ", " + p[4] + ", '" + p[1] + "')");
                AddonFixture.Sql("INSERT INTO VPM2 (DocNum, InvoiceId, DocEntry, InvType) VALUES (" + entry + ", '0', " + entry + ", '18')");
                AddonFixture.Sql("INSERT INTO [@BOY_BANK_UD_LINES] (DocEntry, LineId, U_BOY_REFB) VALUES (" + doc + ", " + entry + ", " + entry + ")");
            }
            FileController.UdskrivTilFil(doc, oneTransferPerVendor, AddonFixture.Folder);
            // JBD writes its data to files named after the configured name plus a suffix for each
            // kind, so for JBD the _KTO.dat file is read instead of the plain name.
            return File.ReadAllLines(Path.Combine(AddonFixture.Folder, name + (bank == "JBD" ? "_KTO.dat" : "")));
        }

        [Fact]
        public void PortalBankWritesAccountTransferAndPaymentSlipRecords()
        {
            var lines = Write(500, "KAS", false, "K:KAS_KTO:1234.5:DKK:0", "I:KAS_INB:80:DKK:0");
            Assert.Equal("312340000005678060524000000001234,50NVendor K, udg. 501  43210000098765    REF501    ", lines[0]);
            Assert.Equal("K0201234000000567806052024000000000080,00NVendor I, udg. 502  1234567871000000000REF502", lines[1]);
        }

        [Fact]
        public void DanskeBankMergesForeignTransfersPerVendorAndDate()
        {
            // With oneTransferPerVendor set, the two EUR payments of U510 on the same date become
            // one line of 100 + 50 = 150,00, and its text joins both references.
            var lines = Write(510, "DBO", true, "K:DBO_KTO:1234.5:DKK:0", "U:DBO_OVU:750:EUR:100", "U:DBO_OVU:375:EUR:50");
            Assert.Equal(2, lines.Length);
            Assert.StartsWith("\"CMBO\",\"12340000005678\",\"43210000098765\",\"1234,50\",\"06052024\",\"DKK\",\"\",\"M\",", lines[0]);
            Assert.EndsWith(",\"Vendor K, udg. 511\",\"\",\"REF511\"", lines[0]);
            Assert.StartsWith("\"CMUO\",\"12340000005678\",\"DE89370400440532013000\",\"EUR\",\"150,00\",\"\",\"06052024\",\"1\",\"Vendor U\",", lines[1]);
            Assert.Contains(",\"1\",\"From: Firma\",\"" + "Ref: REF512 Ref: REF513".PadRight(35) + "\",", lines[1]);
        }

        [Fact]
        public void DanskeBankPadsThePaymentSlipReferenceTo15Characters()
        {
            var lines = Write(560, "DBO", false, "I:DBO_INB:80:DKK:0");
            // REF561 has six characters, so nine zeros are put in front to reach 15.
            Assert.EndsWith(",\"71\",\"000000000REF561\"", lines[0]);
        }

        [Fact]
        public void NordeaWritesFixedWidthRecords()
        {
            var lines = Write(520, "UNI", false, "K:UNI_KTO:1234.5:DKK:0", "I:UNI_INB:80:DKK:0");
            // Amounts are in hundredths, zero-padded to 15 digits: 1234.5 gives 000000000123450,
            // and 80 on the next line gives 000000000008000.
            Assert.Equal("UBT0450000" + "12340000005678".PadRight(35) + "000000000123450DKKN20240506Vendor K, udg. 521  " + "43210000098765".PadRight(35) + "N100" +
                         "Firma".PadRight(20) + new string(' ', 35) + "REF521".PadRight(35) + "00001" + "Vendor K".PadRight(35) + "01" + "Betaling af: REF521".PadRight(35) + "00", lines[0]);
            Assert.Equal("UBT0460000" + "12340000005678".PadRight(35) + "000000000008000DKKN20240506Vendor I, udg. 522  001234567871" + "0000000000000REF522" +
                         "00001" + "Vendor I".PadRight(35) + "0000", lines[1]);
        }

        [Fact]
        public void JyskeBankPadsThePaymentSlipReferenceTo15Characters()
        {
            // The payment-slip payment goes to a separate _INB.dat file, placed after the vendor's
            // bank number 12345678 from its bank account row.
            Write(570, "JBD", false, "K:JBD_KTO:10:DKK:0", "I:JBD_INB:80:DKK:0");
            Assert.Contains("71" + "12345678" + "000000000REF572", File.ReadAllText(Path.Combine(AddonFixture.Folder, "JBD570.txt_INB.dat")));
        }

        [Fact]
        public void JyskeBankWritesItsDataFileBesideItsDefinition()
        {
            var lines = Write(530, "JBD", false, "K:JBD_KTO:1234.5:DKK:0");
            // Reg. and account are joined without padding as 432198765 in a field 14 wide, and the
            // amount in hundredths is right-aligned in a field 15 wide.
            Assert.Equal("Vendor K".PadRight(35) + "432198765".PadRight(14) + "123450".PadLeft(15) + "12345678" + "REF531".PadRight(35) + "06.05.2024", lines[0]);
            // The definition file written beside the data names the layout JBD_KTO.
            Assert.Contains("Name=JBD_KTO", File.ReadAllText(Directory.GetFiles(AddonFixture.Folder, "JBD*_KTO.def")[0]));
        }

        [Fact]
        public void HandelsbankenWritesQuotedRecords()
        {
            Assert.Equal("\"ERH356\",\"12340000005678\",\"Vendor K, udg. 541  \",\"43210000098765\",\"Vendor K\",\"00\",\"00\",\"\",\"1234,50\",\"060524\",\"REF541\"," +
                         "\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"N\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"Firma\"", Write(540, "HAN", false, "K:HAN_KTO:1234.5:DKK:0")[0]);
        }

        [Fact]
        public void SydbankWritesHeaderRecordsAndTrailer()
        {
            // There are four lines: a header dated with the day of the run, the payments of
            // 1234.50 and 10.00, and a trailer that counts 2 and totals 1244.50 as 0000000124450+.
            var lines = Write(550, "SYD", false, "K:SYD_KTO:1234.5:DKK:0", "L:SYD_KTO:10:DKK:0");
            Assert.StartsWith("\"IB000000000000\",\"" + DateTime.Now.ToString("yyyyMMdd") + "\",", lines[0]);
            Assert.StartsWith("\"IB030202000005\",\"0001\",\"20240506\",\"0000000123450+\",\"DKK\",\"2\",\"012340000005678\",\"2\",\"4321\",\"0000098765\",\"0\",\"" + "REF551".PadRight(35) + "\",", lines[1]);
            Assert.StartsWith("\"IB999999999999\",\"" + DateTime.Now.ToString("yyyyMMdd") + "\",\"000002\",\"0000000124450+\",", lines[3]);
        }

        [Fact]
        public void SydbankMergedForeignTransferKeepsItsSecondRecord()
        {
            // The merged 150.00 EUR transfer takes two records, 0001 with the amount and 0002 with
            // the seeded SWIFT code and bank name, so the trailer counts 1 transfer across four
            // lines.
            var lines = Write(580, "SYD", true, "U:SYD_OVU:750:EUR:100", "U:SYD_OVU:375:EUR:50");
            Assert.Equal(4, lines.Length);
            Assert.StartsWith("\"IB030204000003\",\"0001\",\"20240506\",\"0000000015000+\",", lines[1]);
            Assert.StartsWith("\"IB030204000003\",\"0002\",\"0\",\"0\",\"BANKDEFF   \",\"" + "Bank AG".PadRight(35) + "\",", lines[2]);
            Assert.StartsWith("\"IB999999999999\",\"" + DateTime.Now.ToString("yyyyMMdd") + "\",\"000001\",", lines[3]);
        }
    }
}
