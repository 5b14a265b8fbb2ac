/*
 * Tests the bank configuration form. A save with empty fields must list every missing one, and a
 * filled form must save. The test window must read the file with the saved settings, and making
 * one configuration default must clear the flag on all others. A configuration that an import
 * refers to cannot be deleted. xUnit creates a new instance per test, so Bank.Seed runs and both
 * configuration windows are closed before each test.
 */
using System.IO;
using Xunit;

namespace Tests.BankIn
{
    [Collection("Addon")]
    public class ConfigurationTests
    {
        private readonly AddonFixture _addon;

        public ConfigurationTests(AddonFixture addon)
        {
            Bank.Seed();
            _addon = addon;
            _addon.Close("BOY_BANK_CONFIG", "BOY_BANK_CONFIG_TEST");
        }

        [Fact]
        public void ConfigurationIsSavedTestedAndMadeDefault()
        {
            var file = Path.Combine(AddonFixture.Folder, "cfg.txt");
            // One EDI4 line for invoice 501 with an empty customer, followed by a second line in
            // another layout.
            File.WriteAllLines(file, new[] { Bank.Edi4Line(501, "", "20240115", "0000000001250", "00"), "FI020 not a payment" });
            AddonFixture.Sql("INSERT INTO OINV (DocEntry, DocNum, CardCode, DocTotal, PaidSum, DocStatus) VALUES (501, 501, 'C1', 1250, 0, 'O')");
            _addon.Do("menu BOY_BANK_CONFIG", "menu 1282");
            // The save right after opening finds every required field empty and lists them all in
            // one message.
            Assert.Contains("Følgende felter var ikke udfyldt: Navn, Fil, Forretningspartner: Position, Forretningspartner: Min. længde, Faktura: Position, Faktura: længde, Konto, Filtype",
                _addon.Do("click BOY_BANK_CONFIG 1"));
            // Both BOY_18 and BOY_19 get -1, yet the test window still shows C1, the customer on
            // invoice 501.
            _addon.Do("set BOY_BANK_CONFIG BOY_15 CFG1", "set BOY_BANK_CONFIG BOY_16 \"" + file + "\"", "set BOY_BANK_CONFIG BOY_18 -1", "set BOY_BANK_CONFIG BOY_19 -1",
                "set BOY_BANK_CONFIG BOY_20 10", "set BOY_BANK_CONFIG BOY_21 5", "set BOY_BANK_CONFIG BOY_22 5820", "select BOY_BANK_CONFIG BOY_13 EDI4", "click BOY_BANK_CONFIG 1");
            Assert.Equal(file + "|5820|EDI4|N", AddonFixture.Value("SELECT U_BOY_FILE || '|' || U_BOY_ACCT || '|' || U_BOY_TYPE || '|' || U_BOY_DEF FROM [@BOY_BANK_CONFIG] WHERE Code = 'CFG1'"));

            // Finds CFG1 again, then BOY_11 opens the test window that reads cfg.txt with these
            // settings.
            _addon.Do("menu 1281", "set BOY_BANK_CONFIG BOY_15 CFG1", "click BOY_BANK_CONFIG 1", "click BOY_BANK_CONFIG BOY_11");
            Assert.Contains("0 | 20240115 | C1 | 1 | 501 | 1250 |  | Y", _addon.Do("show BOY_BANK_CONFIG_TEST"));

            // Every other configuration is made default, so the check below proves that setting
            // CFG1 as default through BOY_12 clears them all.
            AddonFixture.Sql("UPDATE [@BOY_BANK_CONFIG] SET U_BOY_DEF = 'Y' WHERE Code <> 'CFG1'");
            _addon.Do("close BOY_BANK_CONFIG_TEST", "answer 1", "click BOY_BANK_CONFIG BOY_12", "click BOY_BANK_CONFIG 1");
            Assert.Equal("CFG1", AddonFixture.Value("SELECT group_concat(Code) FROM [@BOY_BANK_CONFIG] WHERE U_BOY_DEF = 'Y'"));
        }

        [Fact]
        public void ConfigurationUsedByAnImportCannotBeDeleted()
        {
            AddonFixture.Sql("INSERT INTO [@BOY_BANK_CONFIG] (Code, Name, U_BOY_TYPE) VALUES ('USED', 'USED', 'EDI4')");
            // An import header that names USED is all the delete check needs. The answer given
            // before menu 1283 leads to the refusal message.
            AddonFixture.Sql("INSERT INTO [@BOY_BANK_IND] (DocEntry, DocNum, U_BOY_CONF) VALUES (990, 990, 'USED')");
            _addon.Do("menu BOY_BANK_CONFIG", "set BOY_BANK_CONFIG BOY_15 USED", "click BOY_BANK_CONFIG 1");
            Assert.Contains("Denne konfiguration kan ikke slettes da den har været brugt", _addon.Do("answer 1", "menu 1283"));
            Assert.Equal("1", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_BANK_CONFIG] WHERE Code = 'USED'"));
        }
    }
}
