/*
 * Tests export and import of the default-data configuration through XML files in
 * AddonFixture.Folder. Press queues an answer for the next file dialog and then clicks a button in
 * BOY_DEFAULT_CONFIG, so the answer is in place before the click opens the dialog. BOY_98 exports
 * and BOY_97 imports. Write puts a file in the same folder and returns only its name, which is
 * what Press passes to the dialog.
 */
using System.IO;
using Xunit;

namespace Tests.DefaultData
{
    [Collection("Addon")]
    public class ImportExportTests : IClassFixture<DefaultDataCompany>
    {
        private readonly AddonFixture _addon;

        public ImportExportTests(AddonFixture addon, DefaultDataCompany company)
        {
            _addon = addon;
        }

        private string Press(string button, string fileName)
        {
            // Must come before the click, because the click opens the dialog that takes this
            // answer.
            DefaultDataClient.AnswerFileDialog(fileName);
            return _addon.Run("click BOY_DEFAULT_CONFIG " + button);
        }

        private static string Write(string fileName, string xml)
        {
            File.WriteAllText(Path.Combine(AddonFixture.Folder, fileName), xml);
            return fileName;
        }

        [Fact]
        public void ExportedConfigurationIsImportedIntoTheFormAndSaved()
        {
            // Type L and package sales quantity 4 are values that can be recognised in the
            // exported XML.
            _addon.Configure("select BOY_55 L", "select BOY_58 EUR", "click BOY_36_1", "set BOY_31 4", "select BOY_102 -1");
            _addon.Run("menu BOY_DEFAULT_CONFIG");
            Assert.Contains("Export complete", Press("BOY_98", "defaults.xml"));
            var xml = File.ReadAllText(Path.Combine(AddonFixture.Folder, "defaults.xml"));
            Assert.Contains("<BpType>L</BpType>", xml);
            Assert.Contains("<ItemPackageSalesQuantity>4</ItemPackageSalesQuantity>", xml);

            // Only BpType changes, so after the import BOY_55 is the one field that differs from
            // what Configure saved.
            Write("changed.xml", xml.Replace("<BpType>L</BpType>", "<BpType>S</BpType>"));
            Assert.Contains("Import complete", Press("BOY_97", "changed.xml"));
            Assert.Contains("BOY_55 combobox = \"S\"", _addon.Run("show BOY_DEFAULT_CONFIG"));
            // Item 1 saves the imported values before the table is read.
            _addon.Run("click BOY_DEFAULT_CONFIG 1");
            _addon.Run("close BOY_DEFAULT_CONFIG");

            // There is no WHERE clause, so the join expects exactly one row: S from the import,
            // with EUR and 4 kept from Configure.
            Assert.Equal("S|EUR|4", string.Join("|", AddonFixture.Rows("SELECT U_BOY_FPT, U_BOY_FPV, U_BOY_PSQ FROM [@BOY_DEFAULT_CONFIG]")));
        }

        [Fact]
        public void ImportNamesTheValuesTheCompanyLacksAndStillFillsTheForm()
        {
            _addon.Run("menu BOY_DEFAULT_CONFIG");
            // Currency XYZ and supplier group 999 do not exist in the company. ItemGroup -1 is
            // sent along with them.
            var output = Press("BOY_97", Write("unknown.xml", "<BOY_B1_DEFAULTDATA><BpCurrency>XYZ</BpCurrency><BpGroupSupplier>999</BpGroupSupplier><ItemGroup>-1</ItemGroup></BOY_B1_DEFAULTDATA>"));
            var form = _addon.Run("show BOY_DEFAULT_CONFIG");
            _addon.Run("close BOY_DEFAULT_CONFIG");

            // Each unknown value gets its own message, yet the import still completes and the form
            // still shows XYZ.
            Assert.Contains("Currency value does not exist", output);
            Assert.Contains("Supplier Group value does not exist", output);
            Assert.Contains("Import complete", output);
            Assert.Contains("BOY_58 combobox = \"XYZ\"", form);
        }

        [Theory]
        [InlineData("<OTHER/>", "XML File does not appear to be a valid Default Data Configuration")]
        [InlineData("<BOY_B1_DEFAULTDATA><BpDiscount>many</BpDiscount></BOY_B1_DEFAULTDATA>", "Error parsing XML File")]
        public void FileThatIsNoConfigurationIsRefused(string xml, string message)
        {
            _addon.Run("menu BOY_DEFAULT_CONFIG");
            var output = Press("BOY_97", Write("wrong.xml", xml));
            _addon.Run("close BOY_DEFAULT_CONFIG");

            // Both cases share the general import error. The message then tells a wrong root
            // element (OTHER) apart from a right root with a non-numeric BpDiscount.
            Assert.Contains("Error during import", output);
            Assert.Contains(message, output);
        }
    }
}
