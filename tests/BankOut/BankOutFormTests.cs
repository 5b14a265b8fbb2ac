/*
 * Drives the bank-out forms through client commands. It validates and saves a bank configuration,
 * builds a payment proposal that is paid, written to a bank file and printed, and exercises the
 * checks the add-on adds to the vendor form and the A/P invoice form. Data goes in with SQL, and
 * results are read back with SQL or from the written file. The constructor seeds once per process
 * and closes every open form of the used types before each test.
 */
using System;
using System.IO;
using Xunit;

namespace Tests.BankOut
{
    [Collection("Addon")]
    public class BankOutFormTests
    {
        private readonly AddonFixture _addon;

        public BankOutFormTests(AddonFixture addon)
        {
            Bank.Seed();
            _addon = addon;
            _addon.Close("BOY_BANKOUT_CONFIG", "BOY_BANK_UD", "BOY_BANKOUT_FEJL");
        }

        [Fact]
        public void BankConfigurationIsValidatedAndSaved()
        {
            _addon.Do("menu BOY_BANKOUT_CONFIG", "menu 1282");
            // An empty configuration is refused with one message that names each missing field.
            Assert.Contains("Følgende felter var ikke udfyldt: Navn, Mappe, Fil navn, Konto, Filtype", _addon.Do("click BOY_BANKOUT_CONFIG 1"));
            _addon.Do("set BOY_BANKOUT_CONFIG BOY_10 CFGKAS", "set BOY_BANKOUT_CONFIG BOY_11 C:\\Bank", "set BOY_BANKOUT_CONFIG BOY_13 kas.txt",
                "set BOY_BANKOUT_CONFIG BOY_14 5820", "select BOY_BANKOUT_CONFIG BOY_08 KAS", "click BOY_BANKOUT_CONFIG 1");
            Assert.Equal("C:\\Bank\\|kas.txt|5820|KAS|I|1", AddonFixture.Value(
                "SELECT U_BOY_PATH || '|' || U_BOY_NAVN || '|' || U_BOY_ACCT || '|' || U_BOY_TYPE || '|' || U_BOY_DAT || '|' || U_BOY_DDATOPT FROM [@BOY_BANKOUT_CONFIG] WHERE Code = 'CFGKAS'"));
        }

        [Fact]
        public void ProposalIsPaidWrittenToTheBankFileAndPrinted()
        {
            Bank.Vendor("V1", "KAS_KTO");
            AddonFixture.Sql("INSERT INTO OPCH (DocEntry, DocNum, CardCode, CardName, DocDueDate, DocCur, DocTotal, PaidToDate, PaymentRef, PayBlock, DocStatus, PeyMethod) " +
                             "VALUES (301, 31, 'V1', 'Vendor V1', '2024-06-10', 'DKK', 1000, 0, 'R31', 'N', 'O', 'P71'), (302, 32, 'V1', 'Vendor V1', '2024-08-01', 'DKK', 50, 0, 'R32', 'N', 'O', 'P71')");
            AddonFixture.Sql("UPDATE [@BOY_BANKOUT_CONFIG] SET U_BOY_DEF = 'N'");
            AddonFixture.Sql("INSERT INTO [@BOY_BANKOUT_CONFIG] (Code, Name, U_BOY_PATH, U_BOY_NAVN, U_BOY_TYPE, U_BOY_ACCT, U_BOY_DAT, U_BOY_DDATOPT, U_BOY_DEF) " +
                             "VALUES ('KAS', 'KAS', '" + AddonFixture.Folder + "/', 'out.txt', 'KAS', '5820', 'I', 1, 'Y')");

            // The proposal covers due dates from 2024-06-01 to 2024-06-30, so invoice 31 (due
            // 2024-06-10) is listed and 32 (due 2024-08-01) is not.
            var form = _addon.Do("menu BOY_BANK_UD", "set BOY_BANK_UD BOY_13 20240601", "set BOY_BANK_UD BOY_14 20240630", "click BOY_BANK_UD BOY_17", "show BOY_BANK_UD");
            var today = DateTime.Today.ToString("yyyyMMdd");
            // The three date columns show today, not the invoice's due date.
            Assert.Contains("1 | 1 | Y | 31 | V1 | Vendor V1 | 0 | " + today + " | " + today + " | " + today + " | KAS_KTO | R31 | DKK | 1000 | 1000 |", form);
            Assert.DoesNotContain("| 32 |", form);

            _addon.Do("answer 1", "click BOY_BANK_UD 1");
            Assert.Equal("V1:1000.0:301", AddonFixture.Value("SELECT OVPM.CardCode || ':' || TrsfrSum || ':' || VPM2.DocEntry FROM OVPM JOIN VPM2 ON VPM2.DocNum = OVPM.DocEntry WHERE OVPM.CardCode = 'V1'"));
            var line = File.ReadAllLines(Path.Combine(AddonFixture.Folder, "out.txt"))[0];
            // The file line carries the company's reg. and account, then today's date as ddMMyy,
            // then 1000 as 000000001000,00.
            Assert.StartsWith("312340000005678" + DateTime.Today.ToString("ddMMyy") + "000000001000,00N", line);
            Assert.EndsWith("43210000098765    R31       ", line);

            File.Delete(Path.GetTempPath() + "\\BankOut.pdf");
            // The saved document is found again by its number, the highest DocNum, before it is
            // printed to BankOut.pdf in the temp folder.
            _addon.Do("menu 1281", "set BOY_BANK_UD BOY_09 " + AddonFixture.Value("SELECT MAX(DocNum) FROM [@BOY_BANK_UD]"), "click BOY_BANK_UD 1", "menu 520");
            Assert.StartsWith("%PDF", File.ReadAllText(Path.GetTempPath() + "\\BankOut.pdf"));
        }

        [Fact]
        public void VendorFormGetsBankFieldsAndWarnsOfMissingBankData()
        {
            _addon.Close("134");
            _addon.Do("open 134", "select 134 40 S", "set 134 5 VB", "set 134 7 Vendor", "select 134 BOY_03 KAS_KTO");
            var message = _addon.Do("answer 2", "click 134 1");
            Assert.Contains("Leverandør mangler følgende data:", message);
            Assert.Contains("RegNr", message);
            // The "no" keeps the vendor from being saved.
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM OCRD WHERE CardCode = 'VB'"));
        }

        [Fact]
        public void ApInvoiceWithAWrongPaymentReferenceIsQuestioned()
        {
            Bank.Vendor("VI", "KAS_INB");
            _addon.Close("141");
            // As in the vendor test above, answer 2 declines each question, so the invoice stays
            // unsaved and the same form is filled again; 12345 fails the 15-character rule.
            Assert.Contains("Betalingsreference skal være 15 tegn ved kortartskode 71", _addon.Do("open 141", "set 141 4 VI", "set 141 128 12345", "answer 2", "click 141 1"));
            // This reference has the right length, so only the Modulus 10 check questions it; the
            // last try, 000000000000018, passes with no message at all.
            Assert.Contains("Betalingsreferencen er ikke korrekt ved Modulus 10 kontrol", _addon.Do("set 141 4 VI", "set 141 128 000000000000017", "answer 2", "click 141 1"));
            Assert.DoesNotContain("[message]", _addon.Do("set 141 4 VI", "set 141 128 000000000000018", "click 141 1"));
        }
    }
}
