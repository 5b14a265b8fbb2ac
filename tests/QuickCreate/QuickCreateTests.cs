/*
 * Drives the quick-create add-on through the client by pressing End in a customer or line field of
 * an open document. Each test then fills the form that opens, adds the record and checks both the
 * database rows and the value written back into the document. The constructor resets the
 * configuration before every test, so a test that changes it leaves no trace for the next one.
 * CreateBusinessPartner and Cell are shared helpers, and Open and PressEnd come from
 * QuickCreateCompany. Every test closes the forms it opened so that the next one starts from the
 * base form list.
 */
using System.Linq;
using global::QuickCreate.Control;
using global::QuickCreate.Model;
using SAPbouiCOM;
using Xunit;
using static Tests.QuickCreate.QuickCreateCompany;

namespace Tests.QuickCreate
{
    [Collection("Addon")]
    public class QuickCreateTests : IClassFixture<QuickCreateCompany>
    {
        private readonly AddonFixture _addon;

        public QuickCreateTests(AddonFixture addon, QuickCreateCompany company)
        {
            _addon = addon;
            // xUnit builds a new instance for every test, so each test starts with quick create on
            // for partners and items and with only the one address.
            Configure(true, false, true);
        }

        /// <summary>
        /// The second argument goes to ConfigurationBp. The configuration form test shows that it
        /// sets CreateBothBillToAndShipToAddress.
        /// </summary>
        private static void Configure(bool businessPartner, bool bothAddresses, bool item)
        {
            ConfigurationController.UpdateConfiguration(new Configuration(new ConfigurationBp(businessPartner, bothAddresses), new ConfigurationItem(item)));
        }

        /// <summary>
        /// The row index is passed as given. The tests use row 1 for the first document line.
        /// </summary>
        private static string Cell(string formUid, string item, int row, string column) =>
            ((Matrix)Client.Application.Forms.Item(formUid).Items.Item(item).Specific).Columns.Item(column).Cells.Item(row).Specific.Value;

        /// <summary>
        /// The partner name is always the code followed by "-name". Each extra field is an "item
        /// value" pair for the open form BOY_23_01, and a value with spaces must be quoted, as in
        /// "BOY_23_16 \"Main St 1\"".
        /// </summary>
        private void CreateBusinessPartner(string code, params string[] fields)
        {
            _addon.Run("set BOY_23_01 BOY_23_14 " + code);
            _addon.Run("set BOY_23_01 BOY_23_15 " + code + "-name");
            foreach (var field in fields)
            {
                _addon.Run("set BOY_23_01 " + field);
            }

            // The add either reports success here or the test fails. A failed add is tested
            // separately in AFailedAddKeepsTheFormOpenWithTheError.
            Assert.Contains("Operation completed successfully", _addon.Run("click BOY_23_01 BOY_23_31"));
        }

        [Fact]
        public void EndInTheCustomerOfADocumentCreatesTheCustomerAndFillsItIn()
        {
            var invoice = Open(_addon, "133");
            PressEnd(invoice, "4");
            // On the invoice only customers are offered, and the type is preset to 0.
            Assert.Contains("BOY_23_10 combobox = \"0\" (0=Customer)", _addon.Run("show BOY_23_01"));
            CreateBusinessPartner("C100", "BOY_23_16 \"Main St 1\"", "BOY_23_18 Aarhus", "BOY_23_74 Ann");

            Assert.Equal(new[] { "C100-name|C|100" }, AddonFixture.Rows("SELECT CardName, CardType, GroupCode FROM OCRD WHERE CardCode = 'C100'"));
            // With the second address off, one bill-to row is made, and it is named after the
            // partner name rather than the code.
            Assert.Equal(new[] { "C100-name|B|Main St 1|Aarhus" }, AddonFixture.Rows("SELECT Address, AdresType, Street, City FROM CRD1 WHERE CardCode = 'C100'"));
            Assert.Equal("Ann", AddonFixture.Value("SELECT Name FROM OCPR WHERE CardCode = 'C100'"));
            Assert.Contains("4 edit = \"C100\"", _addon.Run("show " + invoice));
            _addon.Run("close " + invoice);
        }

        [Fact]
        public void EndOnAnEmptyDocumentLineCreatesTheItemWithItsPrices()
        {
            var invoice = Open(_addon, "133");
            // The End goes to row 1, column 1 of matrix 38, which is the empty first line.
            PressEnd(invoice, "38", 1, "1");
            _addon.Run("set BOY_23_02 BOY_23_13 I100");
            _addon.Run("set BOY_23_02 BOY_23_15 Hammer");
            // The price field applies to the price list chosen in BOY_23_28. The first price,
            // 12.5, is stored for list 1, and after choosing list 2 the price 20 is stored for
            // list 2, as the ITM1 rows show.
            _addon.Run("set BOY_23_02 BOY_23_24 12.5");
            _addon.Run("select BOY_23_02 BOY_23_28 2");
            _addon.Run("set BOY_23_02 BOY_23_24 20");
            Assert.Contains("Operation completed successfully", _addon.Run("click BOY_23_02 BOY_23_17"));

            Assert.Equal(new[] { "Hammer|110|Y|Y|Y" }, AddonFixture.Rows("SELECT ItemName, ItmsGrpCod, InvntItem, SellItem, PrchseItem FROM OITM WHERE ItemCode = 'I100'"));
            Assert.Equal(new[] { "1|DKK|12.5", "2|DKK|20" }, AddonFixture.Rows("SELECT PriceList, Currency, Price FROM ITM1 WHERE ItemCode = 'I100' ORDER BY PriceList"));
            Assert.Equal("I100", Cell(invoice, "38", 1, "1"));
            _addon.Run("close " + invoice);
        }

        [Fact]
        public void TheOutgoingPaymentOffersCustomersOrSuppliersByItsOption()
        {
            var payment = Open(_addon, "426");
            PressEnd(payment, "5");
            var customer = _addon.Run("show BOY_23_01");
            _addon.Run("close BOY_23_01");
            // Clicking item 57 changes the payment's option, so the second End offers suppliers
            // and presets group 101.
            _addon.Run($"click {payment} 57");
            PressEnd(payment, "5");
            var supplier = _addon.Run("show BOY_23_01");
            CreateBusinessPartner("S100");

            Assert.Contains("BOY_23_10 combobox = \"0\" (0=Customer)", customer);
            Assert.Contains("BOY_23_10 combobox = \"1\" (1=Supplier)", supplier);
            Assert.Contains("BOY_23_11 combobox = \"101\"", supplier);
            Assert.Equal("S", AddonFixture.Value("SELECT CardType FROM OCRD WHERE CardCode = 'S100'"));
            Assert.Contains("5 edit = \"S100\"", _addon.Run("show " + payment));
            _addon.Run("close " + payment);
        }

        [Fact]
        public void TheConfigurationFormSwitchesQuickCreateAndTheSecondAddress()
        {
            _addon.Run("menu BOY_23_QCCONF");
            _addon.Run("click BOY_23_QCC BOY_03");
            // BOY_03 toggles the second address, which the constructor had left off, and item 1
            // saves it.
            _addon.Run("click BOY_23_QCC 1");
            _addon.Run("close BOY_23_QCC");
            Assert.True(ConfigurationController.GetConfiguration().QuickCreateBp.CreateBothBillToAndShipToAddress);

            // On the partner form every type may be created; the new partner is then looked up there.
            var partner = Open(_addon, "134");
            PressEnd(partner, "5");
            Assert.Contains("(0=Customer, 2=Lead, 1=Supplier)", _addon.Run("show BOY_23_01"));
            CreateBusinessPartner("C200", "BOY_23_16 Harbour", "BOY_23_17 8000");
            // Both the bill-to and the ship-to row take the same zip code from the single set of
            // fields.
            Assert.Equal(new[] { "B|8000", "S|8000" }, AddonFixture.Rows("SELECT AdresType, ZipCode FROM CRD1 WHERE CardCode = 'C200' ORDER BY AdresType"));
            Assert.Contains("5 edit = \"C200\"", _addon.Run("show " + partner));
            _addon.Run("close " + partner);
        }

        [Fact]
        public void CustomizedFieldsShowOnTheQuickCreateFormAndAreSaved()
        {
            var invoice = Open(_addon, "133");
            PressEnd(invoice, "4");
            _addon.Run("close BOY_23_01");
            // Opening the form once stores exactly one hash row.
            Assert.Single(AddonFixture.Rows("SELECT U_BOY_XMLHASH FROM [@BOY_23_QCXH]"));

            _addon.Run("menu BOY_23_QCCONF");
            _addon.Run("click BOY_23_QCC BOY_04");
            var grid = (Grid)Client.Application.Forms.Item("BOY_23_BPCF").Items.Item("BOY_4").Specific;
            foreach (var name in new[] { "Email", "Region" })
            {
                // The row is found by the field name in column BOY_7, and column BOY_6 is then set
                // to Y to put it on the form.
                var row = Enumerable.Range(0, grid.Rows.Count).First(r => (string)grid.DataTable.GetValue("BOY_7", r) == name);
                _addon.Run($"set BOY_23_BPCF BOY_4 {row} BOY_6 Y");
            }

            _addon.Run("click BOY_23_BPCF 1");
            _addon.Run("close BOY_23_BPCF");
            _addon.Run("close BOY_23_QCC");
            // Positions from 9 hold the added fields in the order chosen. Email is placed as a
            // standard item, BOY_23_68, while Region is a user field, BOY_REGION, with no item
            // uid.
            Assert.Equal(new[] { "BOY_23_68|", "|BOY_REGION" }, AddonFixture.Rows("SELECT U_BOY_ITEMUID, U_BOY_UDF FROM [@BOY_23_QCCBF] WHERE U_BOY_POSITION >= 9 ORDER BY U_BOY_POSITION"));
            // Saving the fields clears the stored hash, which makes the next End build the form
            // again.
            Assert.Empty(AddonFixture.Rows("SELECT U_BOY_XMLHASH FROM [@BOY_23_QCXH]"));

            // The form is built again with the two fields in view; a user field gets its own item.
            PressEnd(invoice, "4");
            Assert.True(Client.Application.Forms.Item("BOY_23_01").Items.Item("BOY_23_68").Left > 0);
            // The user field's item on the form is BOY_U0.
            CreateBusinessPartner("C300", "BOY_23_68 a@b.dk", "BOY_U0 North");
            Assert.Equal(new[] { "a@b.dk|North" }, AddonFixture.Rows("SELECT E_Mail, U_BOY_REGION FROM OCRD WHERE CardCode = 'C300'"));
            _addon.Run("close " + invoice);
        }

        [Fact]
        public void EndOpensNothingWhenTheFieldIsFilledOrQuickCreateIsOff()
        {
            var invoice = Open(_addon, "133");
            // With item 54 already filled, End on the customer opens nothing.
            _addon.Run($"set {invoice} 54 Someone");
            PressEnd(invoice, "4");
            _addon.Run($"set {invoice} 54 \"\"");
            // With every switch off, End opens nothing on either field.
            Configure(false, false, false);
            PressEnd(invoice, "4");
            PressEnd(invoice, "38", 1, "1");

            // No quick-create form uid appears in the client's form list.
            Assert.DoesNotContain("BOY_23_0", _addon.Run("forms"));
            _addon.Run("close " + invoice);
        }

        [Fact]
        public void AFailedAddKeepsTheFormOpenWithTheError()
        {
            // The code C1 is taken before the form is opened, so the add must fail.
            AddonFixture.Sql("INSERT INTO OCRD (CardCode, CardName, CardType) VALUES ('C1', 'Taken', 'C')");
            var invoice = Open(_addon, "133");
            PressEnd(invoice, "4");
            _addon.Run("set BOY_23_01 BOY_23_14 C1");

            Assert.Contains("[status Error]", _addon.Run("click BOY_23_01 BOY_23_31"));
            Assert.Contains("BOY_23_01", _addon.Run("forms"));
            // The existing partner is left unchanged by the failed add.
            Assert.Equal("Taken", AddonFixture.Value("SELECT CardName FROM OCRD WHERE CardCode = 'C1'"));
            _addon.Run("close BOY_23_01");
            _addon.Run("close " + invoice);
        }

        [Fact]
        public void SuperUsersOpenTheConfigurationFromTheQuickCreateForms()
        {
            var invoice = Open(_addon, "133");
            PressEnd(invoice, "38", 1, "1");
            Assert.Contains("BOY_23_QCC opened", AddonFixture.RightClickAndChoose("", "BOY_23_QUIC_QCCONFI"));
            _addon.Run("close BOY_23_QCC");
            _addon.Run("close BOY_23_02");
            _addon.Run("close " + invoice);
        }
    }
}
