/*
 * Tests the add-on's directory integration through its forms. Each test first calls Configure with
 * a product id and option items, so it fixes its own account and options and does not depend on an
 * earlier test. It then drives the quick-create, hit list, partner and bulk fetch windows with
 * text commands and reads OCRD and CRD1 back by SQL. Expected numbers such as 1001, 2001 and
 * 46351200 are those of KrakDirectory's fixed rows, and the status bar texts are checked from the
 * client's printed output.
 */
using Xunit;
using static Tests.KrakIntegration.KrakData;

namespace Tests.KrakIntegration
{
    [Collection("Addon")]
    public class KrakIntegrationTests : IClassFixture<KrakData>
    {
        private readonly AddonFixture _addon;

        /// <summary>
        /// The KrakData instance is not kept. Configure and OpenQuickCreate are reached through the
        /// static import, and the parameter only ties this class to its class fixture.
        /// </summary>
        public KrakIntegrationTests(AddonFixture addon, KrakData data)
        {
            _addon = addon;
        }

        /// <summary>
        /// Returns what the search click printed, so callers can check the status bar text, and
        /// leaves the quick-create window open.
        /// </summary>
        private string SearchFromQuickCreate(string name)
        {
            OpenQuickCreate(_addon);
            _addon.Run($"set BOY_23_01 BOY_23_15 \"{name}\"");
            return _addon.Run("click BOY_23_01 BOY_24_02");
        }

        /// <summary>
        /// Closes the quick-create window and then window 134, so each search leaves nothing open.
        /// </summary>
        private void CloseQuickCreate()
        {
            _addon.Run("close BOY_23_01");
            _addon.Run("close 134");
        }

        [Fact]
        public void TheConfigurationFormStoresTheAccountAndOptions()
        {
            // The account is stored as user, password and product, followed by four Y/N option
            // columns that come from the items passed to Configure.
            Configure(_addon, "P-100", "BOY_24_09", "BOY_24_11");

            Assert.Equal(new[] { "krak|hemmelig|P-100|N|Y|N|Y" }, AddonFixture.Rows("SELECT U_BOY_USER, U_BOY_PASS, U_BOY_24_2, U_BOY_24_1, U_BOY_24_3, U_BOY_24_4, U_BOY_24_5 FROM [@BOY_KRAK_CONFIG] WHERE Code = 'Setup'"));
            _addon.Run("menu BOY_24_01");
            Assert.Contains("BOY_24_08 edit = \"P-100\"", _addon.Run("show BOY_24_02"));
            _addon.Run("close BOY_24_02");
        }

        [Fact]
        public void QuickCreateTakesTheOnlyDirectoryHitIntoTheNewPartner()
        {
            Configure(_addon, "P-100", "BOY_24_09");
            // The match ignores case and has exactly one hit, so its number 1001 is put straight
            // into the form with no list shown.
            SearchFromQuickCreate("bager hansen");
            Assert.Contains("BOY_24_06 edit = \"1001\"", _addon.Run("show BOY_23_01"));
            _addon.Run("set BOY_23_01 BOY_23_14 C-BAGER");
            _addon.Run("click BOY_23_01 BOY_23_31");
            _addon.Run("close 134");

            // Each partner field must come from the single hit: name, phone, cell phone, CVR,
            // number, web site and e-mail. The address goes to CRD1 as street with number, postal
            // code and city.
            Assert.Equal(new[] { "Bager Hansen ApS|46351200|20304050|12345678|1001|www.bagerhansen.dk|info@bagerhansen.dk" },
                AddonFixture.Rows("SELECT CardName, Phone1, Cellular, LicTradNum, U_BOY_24_1, IntrntSite, E_Mail FROM OCRD WHERE CardCode = 'C-BAGER'"));
            Assert.Equal(new[] { "Algade 12|4000|Roskilde" }, AddonFixture.Rows("SELECT Street, ZipCode, City FROM CRD1 WHERE CardCode = 'C-BAGER'"));
        }

        [Fact]
        public void SeveralHitsAreOfferedAndTheChosenOneFillsTheQuickCreateForm()
        {
            Configure(_addon, "P-100", "BOY_24_01", "BOY_24_09");
            SearchFromQuickCreate("Tømrer Jensen");
            var list = _addon.Run("show BOY_24_01");
            Assert.Contains("Tømrer Jensen A/S", list);
            Assert.Contains("Tømrer Jensen & Søn", list);

            // Rows follow the directory's order, so row 1 is the second hit, 1003. Button 1 then
            // copies its name, phone and number into the quick-create form.
            _addon.Run("click BOY_24_01 BOY_24_01 1");
            _addon.Run("click BOY_24_01 1");

            var form = _addon.Run("show BOY_23_01");
            Assert.Contains("BOY_23_15 edit = \"Tømrer Jensen & Søn\"", form);
            Assert.Contains("BOY_23_14 edit = \"86130000\"", form);
            Assert.Contains("BOY_24_06 edit = \"1003\"", form);
            CloseQuickCreate();
        }

        private void AddPartner(string code, string name, string phone)
        {
            _addon.Run("open 134");
            _addon.Run($"set 134 5 {code}");
            _addon.Run($"set 134 7 \"{name}\"");
            _addon.Run($"set 134 43 {phone}");
            _addon.Run("click 134 1");
            _addon.Run("close 134");
        }

        [Fact]
        public void AddingAPartnerSetsItsDirectoryNumberWhenConfigured()
        {
            // Both partners carry the phone of subscriber 2001. Only the second is added with
            // BOY_24_11 set, so only it must get the number.
            Configure(_addon, "P-100", "BOY_24_09", "BOY_24_10");
            AddPartner("C-HOLM1", "Anna Holm", "45870000");
            Configure(_addon, "P-100", "BOY_24_09", "BOY_24_10", "BOY_24_11");
            AddPartner("C-HOLM2", "Anna Holm", "45870000");

            Assert.Equal(new[] { "C-HOLM1|", "C-HOLM2|2001" }, AddonFixture.Rows("SELECT CardCode, IFNULL(U_BOY_24_1, '') FROM OCRD WHERE CardCode LIKE 'C-HOLM%' ORDER BY 1"));
        }

        [Fact]
        public void BulkFetchStoresUniqueNumbersAndTheOthersAreChosenFromTheirHits()
        {
            Configure(_addon, "P-100", "BOY_24_09");
            // Every partner without a number gets '9' first, so the bulk fetch sees only B1, B2
            // and B3.
            AddonFixture.Sql("UPDATE OCRD SET U_BOY_24_1 = '9' WHERE IFNULL(U_BOY_24_1, '') = ''");
            AddonFixture.Sql("INSERT INTO OCRD (CardCode, CardName, CardType, LicTradNum) VALUES ('B1', 'Bageriet', 'C', 'DK-12 34 56 78'), ('B2', 'Tømrer Jensen', 'C', ''), ('B3', 'Ukendt Firma', 'C', '')");

            _addon.Run("menu BOY_24_02");
            _addon.Run("click BOY_24_03 BOY_24_01");
            // B1's CVR "DK-12 34 56 78" still finds 1001, whose CVR is 12345678. It is the only
            // hit, so it is stored at once, while B2 (two hits) and B3 (none) are listed with
            // their hit counts.
            Assert.Equal("1001", AddonFixture.Value("SELECT U_BOY_24_1 FROM OCRD WHERE CardCode = 'B1'"));
            var list = _addon.Run("show BOY_24_04");
            Assert.Contains("B2 | Tømrer Jensen | 2", list);
            Assert.Contains("B3 | Ukendt Firma | 0", list);

            // Double-clicking B2 opens its hits, and row 0 is the first hit, 1002. Button 1 takes
            // it, and button 1 of the list then saves the one chosen number.
            _addon.Run("doubleclick BOY_24_04 BOY_24_01 0");
            _addon.Run("click BOY_24_01 BOY_24_01 0");
            _addon.Run("click BOY_24_01 1");
            Assert.Contains("1 krak-numre gemt.", _addon.Run("click BOY_24_04 1"));
            _addon.Run("close BOY_24_03");

            // B3 had no hit, so it stays without a number.
            Assert.Equal(new[] { "B1|1001", "B2|1002", "B3|" }, AddonFixture.Rows("SELECT CardCode, IFNULL(U_BOY_24_1, '') FROM OCRD WHERE CardCode IN ('B1', 'B2', 'B3') ORDER BY 1"));
        }

        [Fact]
        public void SearchFailuresAndMissesAreReportedOnTheStatusBar()
        {
            // P-999 is not a known account, so the ticket call fails and the add-on shows its own
            // log-in message instead of the fault text.
            Configure(_addon, "P-999", "BOY_24_09");
            Assert.Contains("Brugernavn, password eller produkt-id ikke korrekt.", SearchFromQuickCreate("Bager"));
            CloseQuickCreate();

            // P-200 has no subscriber search, so with BOY_24_10 set the fault text is passed on
            // after the add-on's own prefix.
            Configure(_addon, "P-200", "BOY_24_09", "BOY_24_10");
            Assert.Contains("Kunne ikke forbinde til Krak-service: Produktet omfatter ikke søgning på privatpersoner.", SearchFromQuickCreate("Anna"));
            CloseQuickCreate();

            Configure(_addon, "P-100", "BOY_24_09");
            Assert.Contains("Ingen match i Krak.", SearchFromQuickCreate("Ukendt"));
            CloseQuickCreate();
        }

        [Fact]
        public void BulkFetchWithEveryNumberPresentSaysSo()
        {
            Configure(_addon, "P-100", "BOY_24_09");
            // With every blank filled, the fetch has no partner to look up and only reports that
            // fact.
            AddonFixture.Sql("UPDATE OCRD SET U_BOY_24_1 = '9' WHERE IFNULL(U_BOY_24_1, '') = ''");
            _addon.Run("menu BOY_24_02");
            Assert.Contains("Alle forretningspartnere har et krak-nummer.", _addon.Run("click BOY_24_03 BOY_24_01"));
            _addon.Run("close BOY_24_03");
        }
    }
}
