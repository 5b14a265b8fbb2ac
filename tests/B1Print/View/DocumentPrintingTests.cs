using System.IO;
using System.Threading;
using Xunit;

namespace Tests.B1Print
{
    [Collection("Addon")]
    public class DocumentPrintingTests : IClassFixture<B1PrintData>
    {
        private readonly AddonFixture _addon;

        public DocumentPrintingTests(AddonFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void ChosenDocumentsOfThePrintingResultArePrintedByTheConfiguration()
        {
            AddonFixture.Sql("UPDATE [@BOY_85_REP_CONFIGL] SET U_BOY_DOCPRINT = 'RA-D001'");
            _addon.Run("menu BOY_85_REFRESH");
            AddonFixture.Sql("UPDATE OINV SET Printed = 'N' WHERE DocEntry = 1");
            _addon.Run("open 191");
            _addon.Run("click 191 3 1");
            _addon.Run("click 191 1");
            // the batch runs on a thread of its own
            for (int i = 0; i < 100 && AddonFixture.Value("SELECT Printed FROM OINV WHERE DocEntry = 1") != "Y"; i++) Thread.Sleep(100);
            Assert.Equal("Y", AddonFixture.Value("SELECT Printed FROM OINV WHERE DocEntry = 1"));
            _addon.Run("close 191");
        }
    }
}
