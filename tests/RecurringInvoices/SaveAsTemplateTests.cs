using SAPbouiCOM;
using Xunit;

namespace Tests.RecurringInvoices
{
    [Collection("Addon")]
    public class SaveAsTemplateTests
    {
        private readonly AddonFixture _addon;

        public SaveAsTemplateTests(AddonFixture addon)
        {
            _addon = addon;
            Company.Fill();
        }

        /// <summary>
        /// Opens A/R invoice 500 on form 133 with the header items and line columns the client's
        /// invoice form has and the client stand-in leaves out.
        /// </summary>
        private void OpenInvoice(string docType)
        {
            AddonFixture.Sql("DELETE FROM OINV WHERE DocEntry = 500");
            AddonFixture.Sql("DELETE FROM INV1 WHERE DocEntry = 500");
            AddonFixture.Sql("INSERT INTO OINV (DocEntry, DocNum, DocType, CardCode, CardName, NumAtCard, Comments, CntctCode, SlpCode, Project, GroupNum, Series, DiscPrcnt, TrnspCode, Indicator, DocCur) " +
                             "VALUES (500, 500, '" + docType + "', 'C100', 'Alfa A/S', 'REF-9', 'Support [Month]', 11, 3, '', 1, 7, 5, 2, 'IN', 'DKK')");
            AddonFixture.Sql("INSERT INTO INV1 (DocEntry, LineNum, ItemCode, Dscription, Quantity, PriceBefDi, Price, DiscPrcnt, VatGroup, Currency, WhsCode, OcrCode, Project, SlpCode, LineTotal) VALUES " +
                             "(500, 0, 'SUP', 'Support agreement', 2, 100, 90, 10, 'S1', 'DKK', '01', '', '', 3, 180), " +
                             "(500, 1, 'HOST', 'Hosting', 1, 40, 40, 0, 'S1', 'DKK', '01', '', '', 3, 40)");
            _addon.Run("open 133 500");
            var form = Client.Application.Forms.ActiveForm;
            foreach (var header in new[] { "3:DocType", "85:CntctCode", "20:SlpCode", "47:GroupNum", "88:Series", "121:TrnspCode", "120:Indicator" })
            {
                ((ComboBox)form.Items.Add(header.Split(':')[0], BoFormItemTypes.it_COMBO_BOX).Specific).DataBind.SetBound(true, "OINV", header.Split(':')[1]);
            }
            ((EditText)form.Items.Add("157", BoFormItemTypes.it_EDIT).Specific).DataBind.SetBound(true, "OINV", "Project");
            ((EditText)form.Items.Add("24", BoFormItemTypes.it_EDIT).Specific).DataBind.SetBound(true, "OINV", "DiscPrcnt");
            var matrix = (Matrix)form.Items.Item("38").Specific;
            foreach (var line in new[] { "257:ItemCode", "18:VatGroup", "24:WhsCode", "30:OcrCode", "31:Project", "27:SlpCode", "15:DiscPrcnt" })
            {
                matrix.Columns.Add(line.Split(':')[0], BoFormItemTypes.it_EDIT).DataBind.SetBound(true, "INV1", line.Split(':')[1]);
            }
            matrix.LoadFromDataSource();
        }

        [Fact]
        public void InvoiceIsSavedAsTemplate()
        {
            OpenInvoice("I");
            Assert.Contains("BOY_ABON_SAVE \"Save as recurring invoice\"", _addon.Run("rightclick 133"));
            _addon.Run("menu BOY_ABON_SAVE");
            _addon.Run("set BOY_ABON_MAIN BOY_38 15");
            var output = _addon.Run("click BOY_ABON_MAIN 1");
            _addon.CloseAll("BOY_ABON_MAIN");
            _addon.CloseAll("133");

            Assert.Contains("Operation completed successfully", output);
            var docEntry = AddonFixture.Value("SELECT DocEntry FROM [@BOY_ABON] WHERE U_BOY_DAG = 15");
            Assert.Equal(new[] { "C100|Alfa A/S|Support [Month]|REF-9|11|3|1|7|2|IN|5|209" },
                AddonFixture.Rows("SELECT U_BOY_FP, U_BOY_FPN, U_BOY_KOM, U_BOY_CUSR, U_BOY_CONT, U_BOY_SAL, U_BOY_PAYT, U_BOY_SER, U_BOY_STY, U_BOY_INDI, U_BOY_DIS, U_BOY_TOT FROM [@BOY_ABON] WHERE DocEntry = " + docEntry));
            Assert.Equal(new[] { "SUP|Support agreement|2|100|10|S1|DKK|01|3|180", "HOST|Hosting|1|40|0|S1|DKK|01|3|40" },
                AddonFixture.Rows("SELECT U_BOY_ART, U_BOY_DESC, U_BOY_AMO, U_BOY_PRI, U_BOY_DIS, U_BOY_VATG, U_BOY_CUR, U_BOY_WH, U_BOY_SAL, U_BOY_TOT FROM [@BOY_ABON_LINES] WHERE DocEntry = " + docEntry + " ORDER BY LineId"));
        }

        [Fact]
        public void ServiceInvoiceIsNotSavedAsTemplate()
        {
            OpenInvoice("S");
            _addon.Run("rightclick 133");
            var output = _addon.Run("menu BOY_ABON_SAVE");
            _addon.CloseAll("133");

            Assert.Contains("[message] Service based invoices are not supported by recurring invoices", output);
            Assert.DoesNotContain("BOY_ABON_MAIN opened", output);
        }
    }
}
