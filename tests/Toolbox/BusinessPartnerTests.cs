/*
 * Runs the partner toolbox features against seeded data, mostly on form 134 and once through form
 * 133. Each feature is switched on through the configuration form before its form is opened.
 * Results are checked in OCRD and ORDR, in the form's own items, or in the text the fixture
 * returns for each step, which carries messages and questions. Tool.TakeLaunched gives what the
 * add-on tried to start.
 */
using System.Linq;
using SAPbouiCOM;
using Xunit;

namespace Tests.Toolbox
{
    [Collection("Addon")]
    public class BusinessPartnerTests
    {
        private readonly AddonFixture _addon;

        public BusinessPartnerTests(AddonFixture addon)
        {
            // xUnit creates a new instance for every test, so Tool.Seed runs before each one.
            Tool.Seed();
            _addon = addon;
        }

        /// <summary>Switches off the checks that can stop a partner from being saved, then ticks the given ones.</summary>
        private void Configure(params string[] steps)
        {
            // The four checks are always switched off first and the caller's steps are applied
            // after them, so a step such as 1:BOY_49 can switch one back on. Without the reset, a
            // check left on by another test could block a save this test expects.
            _addon.Configure(new[] { "1:!BOY_50", "1:!BOY_73", "1:!BOY_75", "1:!BOY_49" }.Concat(steps).ToArray());
        }

        /// <summary>
        /// Read from the currently open form 134 on each use, so it always follows the form most
        /// recently opened.
        /// </summary>
        private static Matrix Addresses => (Matrix)Tool.Form("134").Items.Item("178").Specific;

        [Fact]
        public void EmailAndWebsiteButtonsStartMailAndBrowser()
        {
            Configure("1:BOY_48", "1:BOY_19", "1:BOY_29");
            _addon.Open("134", "10001");
            _addon.Do("click 134 BOY_UP_3", "click 134 BOY_UP_2");
            var launched = Tool.TakeLaunched();
            // Both launches are collected before checking, and each is found by content, so their
            // order does not matter.
            Assert.Contains("mailto:alfa@example.com", launched);
            Assert.Contains("www.alfa.example", launched);

            _addon.Open("134", "10007");
            // Partner 10007 has neither an email nor a website, so each button reports instead of
            // launching.
            Assert.Contains("No email entered", _addon.Do("click 134 BOY_UP_3"));
            Assert.Contains("No website entered", _addon.Do("click 134 BOY_UP_2"));
            _addon.Close("134");
        }

        [Fact]
        public void ZipCodeFillsTheCity()
        {
            Configure("1:BOY_3");
            _addon.Open("134");
            _addon.Do("set 134 178 1 8 DK", "set 134 178 1 5 8000");
            // Zip 8000 in DK is looked up, and the city is written into column 4 of the same
            // address row.
            Assert.Equal("Århus C", Addresses.Columns.Item("4").Cells.Item(1).Specific.Value);
            _addon.Close("134");
        }

        [Fact]
        public void AddressIsCopiedToAnotherPartner()
        {
            Configure("1:BOY_46");
            _addon.Open("134");
            _addon.Do("set 134 178 1 2 \"Strandvej 5\"", "set 134 178 1 5 2900");
            Assert.Contains("Address export successfull", _addon.RightClickAndPick("134", "69", "BOY_TOOLBOX_ADSE"));
            _addon.Open("134");
            Assert.Contains("Address import successful", _addon.RightClickAndPick("134", "69", "BOY_TOOLBOX_ADSI"));
            // The street and zip typed on the first form must arrive in row 1 of the new partner's
            // addresses.
            Assert.Equal("Strandvej 5|2900", Addresses.Columns.Item("2").Cells.Item(1).Specific.Value + "|" + Addresses.Columns.Item("5").Cells.Item(1).Specific.Value);
            _addon.Close("134");
        }

        [Fact]
        public void NewPaymentTermsGoToTheOpenSalesOrders()
        {
            Configure("1:BOY_49");
            _addon.Open("134", "10001");
            // The question defaults to Yes.
            _addon.Do("select 134 75 2", "click 134 1");
            // Only orders 1 and 2 move to terms 2, while order 3 stays on 1, so not every order is
            // rewritten.
            Assert.Equal(new[] { "1|2", "2|2", "3|1" }, AddonFixture.Rows("SELECT DocEntry, GroupNum FROM ORDR WHERE DocEntry <= 3 ORDER BY DocEntry"));
            _addon.Close("134");
        }

        [Fact]
        public void DiscardedPaymentTermsChangeLeavesTheSalesOrdersOnTheNextSave()
        {
            // The order already has terms 2 while its partner has 1, so a wrong push of the
            // partner's terms would show as 1 on the order.
            AddonFixture.Sql("INSERT INTO OCRD (CardCode, CardName, CardType, Country, GroupNum, E_Mail, IntrntSite, U_BOY_TB_0) VALUES ('PT1', 'Beta ApS', 'C', 'DK', 1, '', '', 'N')");
            AddonFixture.Sql("INSERT INTO ORDR (DocEntry, DocNum, CardCode, GroupNum, DocStatus) VALUES (11, 11, 'PT1', 2, 'O')");
            Configure("1:BOY_49");
            _addon.Open("134", "PT1");
            _addon.Do("select 134 75 2");
            // Closing without saving discards the change, and the old terms must not carry over to
            // the next form, or the save below would ask about a change.
            _addon.Close("134");
            _addon.Open("134", "PT1");
            Assert.DoesNotContain("Payment term has changed", _addon.Do("click 134 1"));
            Assert.Equal("2", AddonFixture.Value("SELECT GroupNum FROM ORDR WHERE DocEntry = 11"));
            _addon.Close("134");
        }

        [Fact]
        public void PartnerFormShowsTheCountryFlag()
        {
            Configure("1:BOY_41");
            _addon.Open("134", "10001");
            var flag = (PictureBox)Tool.Form("134").Items.Item("BOY_FLAG").Specific;
            // The flag picture follows the partner's country, DK for 10001.
            Assert.EndsWith(@"\flags\DK.bmp", flag.Picture);
            _addon.Do("menu 1282");
            // After menu 1282 the flag item still exists but is hidden.
            Assert.False(Tool.Form("134").Items.Item("BOY_FLAG").Visible);
            _addon.Close("134");
        }
    
        [Fact]
        public void VatNumberIsCheckedWithTheEuServiceBeforeSaving()
        {
            // The lookups counted by VatService cover only the saves inside this block.
            using (var service = new VatService())
            {
                Configure("1:BOY_50");
                _addon.Open("134", "10001");
                _addon.Do("set 134 41 DK12345678", "click 134 1");
                Assert.Equal("DK12345678", AddonFixture.Value("SELECT LicTradNum FROM OCRD WHERE CardCode = '10001'"));

                _addon.Open("134", "10001");
                // The answer is queued before the save, so the question about the invalid number
                // is declined and the stored number stays DK12345678.
                var output = _addon.Do("set 134 41 DK99999999", "answer 2", "click 134 1");
                Assert.Contains("The entered federal tax id was not recognised as valid continue anyway", output);
                Assert.Equal("DK12345678", AddonFixture.Value("SELECT LicTradNum FROM OCRD WHERE CardCode = '10001'"));

                // Partners outside the EU are saved without asking the service.
                _addon.Open("134", "L1");
                _addon.Do("set 134 41 US123", "click 134 1");
                // Only the two DK saves reached the service.
                Assert.Equal(2, service.Calls);
                Assert.Equal("US123", AddonFixture.Value("SELECT LicTradNum FROM OCRD WHERE CardCode = 'L1'"));
            }
            _addon.Close("134");
        }

        [Fact]
        public void CheckAfterTheVatCheckRunsOnSave()
        {
            // With the VAT check also ticked, the contact-person check must still run on save and
            // stop C7 from being added.
            Configure("1:BOY_50", "1:BOY_73", "select FORM BOY_74 E");
            _addon.Open("134");
            Assert.Contains("No contact person was entered", _addon.Do("set 134 5 C7", "set 134 7 Seven", "click 134 1"));
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM OCRD WHERE CardCode = 'C7'"));
            _addon.Close("134");
        }

        [Fact]
        public void MissingContactPersonOrAddressStopsOrWarns()
        {
            // With BOY_74 set to E a missing contact person stops the save, and with BOY_77 set to
            // W a missing bill-to address only asks.
            Configure("1:BOY_73", "select FORM BOY_74 E", "1:BOY_75", "select FORM BOY_77 W");
            _addon.Open("134");
            Assert.Contains("No contact person was entered", _addon.Do("set 134 5 C9", "set 134 7 Nine", "click 134 1"));
            // The contact person is set straight in the OCRD data source, so only the address
            // check is left to fire.
            Tool.Form("134").DataSources.DBDataSources.Item("OCRD").SetValue("CntctPrsn", 0, "Bo");
            Assert.Contains("No bill to address was entered. Do you want to continue", _addon.Do("answer 2", "click 134 1"));
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM OCRD WHERE CardCode = 'C9'"));
            // Answering 1 goes past the address question, so C9 is saved with contact Bo.
            _addon.Do("answer 1", "click 134 1");
            Assert.Equal("Bo", AddonFixture.Value("SELECT CntctPrsn FROM OCRD WHERE CardCode = 'C9'"));
            _addon.Close("134");
        }

        [Fact]
        public void PasswordIsGeneratedByButtonOrOnAdd()
        {
            // BOY_30 sets the length to 10, which both generated passwords must match, using
            // letters and digits 2 to 9 only.
            Configure("1:BOY_23", "1:BOY_28", "set FORM BOY_30 10");
            _addon.Open("134", "10001");
            _addon.Do("click 134 BOY_UP_1", "click 134 1");
            Assert.Matches("^[a-zA-Z2-9]{10}$", AddonFixture.Value("SELECT Password FROM OCRD WHERE CardCode = '10001'"));

            Configure("1:!BOY_28");
            // The second part adds a new partner C8 without pressing BOY_UP_1 and still expects a
            // password of that form.
            _addon.Open("134");
            _addon.Do("set 134 5 C8", "set 134 7 Eight", "click 134 1");
            Assert.Matches("^[a-zA-Z2-9]{10}$", AddonFixture.Value("SELECT Password FROM OCRD WHERE CardCode = 'C8'"));
            _addon.Close("134");
        }
    
        [Fact]
        public void NewPartnerGetsTheNextCodeOfItsType()
        {
            Configure("1:BOY_14");
            var form = _addon.Open("134");
            _addon.Do("select 134 40 S");
            // Type S gives 70002 and type C gives 10008, one above the highest seeded code of each
            // kind.
            Assert.Equal("70002", ((EditText)form.Items.Item("5").Specific).Value);
            _addon.Do("select 134 40 C");
            Assert.Equal("10008", ((EditText)form.Items.Item("5").Specific).Value);
            _addon.Close("134");
        }

        [Fact]
        public void QuickCreatedCustomerGetsTheNextCode()
        {
            global::QuickCreate.Control.ConfigurationController.UpdateConfiguration(new global::QuickCreate.Model.Configuration(
                new global::QuickCreate.Model.ConfigurationBp(true, false), new global::QuickCreate.Model.ConfigurationItem(true)));
            Configure("1:BOY_14");
            _addon.Open("133");
            Tool.Key("133", "4", 35); // End in the customer field opens the quick-create form
            // The quick-create form gets the same next customer code, 10008, as form 134 does.
            Assert.Equal("10008", ((EditText)Tool.Form("BOY_23_01").Items.Item("BOY_23_14").Specific).Value);
            _addon.Close("BOY_23_01", "133");
        }
    }
}
