/*
 * Right-clicks the golden arrow column BOY_6b of result grid BOY_5 on search form BOY_63_02 and
 * checks which menu entries appear and which form each one opens. In the Alfa partner search, row
 * 0 is customer C1 and row 1 is supplier S1, so the two rows get different document entries.
 */
using Xunit;
using static Tests.B1Search.SearchData;

namespace Tests.B1Search
{
    /// <summary>Right click on a search result: open it, or create a new document or activity for the partner.</summary>
    [Collection("Addon")]
    public class RightClickTests : IClassFixture<SearchData>
    {
        [Fact]
        public void CustomerResultCreatesASalesDocumentForTheCustomer()
        {
            Search("Alfa", "6", "Alfa Lev");
            var menu = Run("rightclick BOY_63_02 BOY_5 0 BOY_6b");
            Assert.Contains("BOY_63_04 \"New AR Invoice\"", menu);
            Assert.DoesNotContain("BOY_63_05", menu);
            Assert.Contains("opened: 133", Run("menu BOY_63_04"));
            // Field 4 of the new document must hold the customer of the chosen row.
            Assert.Contains("4 edit = \"C1\"", Run("show 133"));
            CloseAll("133");
        }

        [Fact]
        public void PartnerResultOpensThePartner()
        {
            Search("Kunde", "6", "Alfa Kunde");
            Run("rightclick BOY_63_02 BOY_5 0 BOY_6b");
            Assert.Contains("opened: 134", Run("menu BOY_63_16"));
            var shown = Run("show 134");
            // mode=ok shows the existing partner was loaded, not a new one started.
            Assert.Contains("mode=ok", shown);
            Assert.Contains("7 edit = \"Alfa Kunde\"", shown);
            CloseAll("134");
        }

        [Fact]
        public void SupplierResultOffersPurchaseDocumentsOnly()
        {
            Search("Alfa", "6", "Alfa Lev");
            var menu = Run("rightclick BOY_63_02 BOY_5 1 BOY_6b");
            Assert.Contains("BOY_63_05 \"New AP Invoice\"", menu);
            Assert.DoesNotContain("BOY_63_04", menu);
        }

        [Fact]
        public void DocumentResultOpensTheDocument()
        {
            // Type 4 finds documents; row 0 is the document numbered 101, as field 8 shows.
            Search("Gamma", "4", "Alfa Kunde");
            Run("rightclick BOY_63_02 BOY_5 0 BOY_6b");
            Assert.Contains("opened: 133", Run("menu BOY_63_31"));
            var shown = Run("show 133");
            Assert.Contains("mode=ok", shown);
            Assert.Contains("8 edit = \"101\"", shown);
            CloseAll("133");
        }
    }
}
