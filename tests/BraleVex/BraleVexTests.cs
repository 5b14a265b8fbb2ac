/*
 * Tests the BraleVex library against a client and company that BraleVexFixture sets up once and
 * the xUnit collection shares with every test. The fixture connects a DI company to the UI
 * client's session and hands both to the library's common class. It then wipes and reseeds users,
 * items, warehouses, customers, sales orders and production orders. The tests read the matrices of
 * the planning boards, build a permission tree from XML, add user tables, fields and keys, keep
 * session and parameter records, load form XML from another assembly and run lookups. Because the
 * state is shared, tables that one test adds remain for the others.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using SAPbouiCOM;
using Xunit;
using Common = BraleVex.BraleVex;

namespace Tests.BraleVex
{
    /// <summary>The client and company the library is handed, with a little company data.</summary>
    public class BraleVexFixture
    {
        public Application App;
        public SAPbobsCOM.Company Company;
        public Common Common;

        public BraleVexFixture()
        {
            // When COMPANY_DB is unset, it is pointed at a new file in the temp folder whose name
            // holds a fresh GUID.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("COMPANY_DB")))
                Environment.SetEnvironmentVariable("COMPANY_DB", Path.Combine(Path.GetTempPath(), "bralevex-" + Guid.NewGuid().ToString("N") + ".db"));
            Client.ReadStandardInput = false;
            App = Client.Application;
            Company = new SAPbobsCOM.Company();
            // The DI company takes its login from the UI client's connection context for the
            // company's cookie, and Connect must return 0 before the library is built.
            Company.SetSboLoginContext(App.Company.GetConnectionContext(Company.GetContextCookie()));
            Company.UserName = "manager";
            Assert.Equal(0, Company.Connect());
            Common = new Common(ref App, ref Company);
            // Clearing these tables first makes the counts and lookups below independent of what
            // the database held before.
            Sql("DELETE FROM OUSR; DELETE FROM OITM; DELETE FROM OITB; DELETE FROM OWHS; DELETE FROM OCRD; DELETE FROM ORDR; DELETE FROM RDR1; DELETE FROM OWOR");
            Sql("INSERT INTO OUSR (INTERNAL_K, USERID, USER_CODE, U_NAME, SUPERUSER) VALUES (1, 1, 'manager', 'Manager', 'Y'), (2, 2, 'clerk', 'Clerk', 'N')");
            Sql("INSERT INTO OITB (ItmsGrpCod, ItmsGrpNam) VALUES (100, 'Furniture'), (101, 'Parts')");
            Sql("INSERT INTO OITM (ItemCode, ItemName, ItmsGrpCod) VALUES ('A', 'Table', 100), ('B', 'Leg', 101)");
            Sql("INSERT INTO OWHS (WhsCode, WhsName) VALUES ('01', 'Main'), ('02', 'Second')");
            Sql("INSERT INTO OCRD (CardCode, CardName, CardType, ListNum) VALUES ('C1', 'Customer One', 'C', 2), ('C2', 'Customer Two', 'C', 1)");
            // Orders 101 and 102 are open and 103 is closed. In RDR1, order 1 has Table with 5 of
            // 5 open due 2030-02-01 and Leg with 2 of 8 open due 2030-02-03, and order 2 has Leg
            // with 4 open due 2030-01-20.
            Sql("INSERT INTO ORDR (DocEntry, DocNum, DocStatus, CardCode, CardName, DocDate) VALUES (1, 101, 'O', 'C1', 'Customer One', '2030-01-01'), (2, 102, 'O', 'C2', 'Customer Two', '2030-01-02'), (3, 103, 'C', 'C1', 'Customer One', '2029-12-01')");
            Sql("INSERT INTO RDR1 (DocEntry, LineNum, VisOrder, ItemCode, Dscription, Quantity, OpenQty, ShipDate, WhsCode, LineStatus) VALUES " +
                "(1, 0, 0, 'A', 'Table', 5, 5, '2030-02-01', '01', 'O'), (1, 1, 1, 'B', 'Leg', 8, 2, '2030-02-03', '01', 'O'), " +
                "(2, 0, 0, 'B', 'Leg', 4, 4, '2030-01-20', '02', 'O'), (3, 0, 0, 'A', 'Table', 1, 0, '2029-12-05', '01', 'C')");
            // Production order 701 has status R and names sales order 101 as its origin; 702 has
            // status L and no origin.
            Sql("INSERT INTO OWOR (DocEntry, DocNum, ItemCode, PlannedQty, CmpltQty, DueDate, PostDate, Warehouse, Status, OriginNum) VALUES " +
                "(7, 701, 'A', 5, 0, '2030-01-25', '2030-01-05', '01', 'R', '101'), (8, 702, 'A', 3, 3, '2029-12-20', '2029-12-01', '01', 'L', NULL)");
        }

        public void Sql(string sql)
        {
            var rs = (SAPbobsCOM.Recordset)Company.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
            rs.DoQuery(sql);
        }

        public string Scalar(string sql)
        {
            var rs = (SAPbobsCOM.Recordset)Company.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
            rs.DoQuery(sql);
            // Returns the first column of the first row as text, or null when the query returns no
            // rows.
            return rs.EoF ? null : rs.Fields.Item(0).Value.ToString();
        }

        public Form Open(string formType)
        {
            // Takes the last form in App.Forms whose UniqueID starts with the type; Last throws
            // when no form matches.
            return App.Forms.Cast<Form>().Last(f => f.UniqueID.StartsWith(formType));
        }
    }

    /// <summary>
    /// xUnit creates one BraleVexFixture for the whole collection, so its constructor runs once for
    /// all these tests.
    /// </summary>
    [CollectionDefinition("BraleVex")]
    public class BraleVexCollection : ICollectionFixture<BraleVexFixture> { }

    [Collection("BraleVex")]
    public class BraleVexTests
    {
        private readonly BraleVexFixture _f;

        public BraleVexTests(BraleVexFixture fixture)
        {
            _f = fixture;
        }

        private static string[] Column(Form form, string matrix, string column)
        {
            var m = (Matrix)form.Items.Item(matrix).Specific;
            // Matrix rows are numbered from 1, so rows 1 to RowCount are read, and each cell is
            // taken as an EditText.
            return Enumerable.Range(1, m.RowCount).Select(r => ((EditText)m.Columns.Item(column).Cells.Item(r).Specific).Value).ToArray();
        }

        [Fact]
        public void SalesOrderBoardListsOpenLinesByDueDateAndFiltersOnRefresh()
        {
            var board = new global::BraleVex.CALRALOR_SOSchedBoard(ref _f.Common, ref _f.Company, ref _f.App);
            var form = _f.Open(global::BraleVex.CALRALOR_SOSchedBoard.FormType);
            // Open lines come in ship-date order: 102 (2030-01-20), then the two lines of 101
            // (2030-02-01 and 2030-02-03); closed order 103 is left out.
            Assert.Equal(new[] { "102", "101", "101" }, Column(form, "mtxSched", "clDocNum"));
            // The quantities are parsed with the invariant culture and printed again so they
            // compare as plain numbers; they are the open quantities 4, 5 and 2, not the ordered
            // 4, 5 and 8.
            Assert.Equal(new[] { "4", "5", "2" }, Column(form, "mtxSched", "clRemQty").Select(q => double.Parse(q, System.Globalization.CultureInfo.InvariantCulture).ToString()).ToArray());

            Client.Execute("select " + form.UniqueID + " cmbSOStat ALL");
            Client.Execute("select " + form.UniqueID + " cmbDisp S");
            Client.Execute("set " + form.UniqueID + " txtCardCd C1");
            Client.Execute("click " + form.UniqueID + " Refresh");
            // With every status, display S and customer C1, closed order 103 appears first because
            // its date is earlier, and 101 shows in a single row.
            Assert.Equal(new[] { "103", "101" }, Column(form, "mtxSched", "clDocNum"));
            Client.Execute("click " + form.UniqueID + " Cancel");
            // Cancel closes the board.
            Assert.DoesNotContain(_f.App.Forms.Cast<Form>(), f => f.UniqueID == form.UniqueID);
        }

        [Fact]
        public void ProductionOrderBoardShowsOrdersWithTheirSalesOrder()
        {
            var board = new global::BraleVex.CALRALOR_PrdOrdSchedBoard(ref _f.Common, ref _f.Company, ref _f.App);
            var form = _f.Open(global::BraleVex.CALRALOR_PrdOrdSchedBoard.FormType);
            var shown = Client.Execute("show " + form.UniqueID);
            Assert.Contains("701", shown);
            // Status L swaps the list: 702 appears, and 701, which has status R, no longer does.
            Client.Execute("select " + form.UniqueID + " cmbPrdOSt L");
            Client.Execute("click " + form.UniqueID + " Refresh");
            shown = Client.Execute("show " + form.UniqueID);
            Assert.Contains("702", shown);
            Assert.DoesNotContain("701", shown);
            Client.Execute("close " + form.UniqueID);
        }

        [Fact]
        public void PermissionTreeIsBuiltForSuperUsersOnly()
        {
            var xml = new XmlDocument();
            xml.LoadXml("<P><Security><Root Name='Planning' Id='T_ROOT'><Modules><Module Name='Board' Id='T_BOARD' ParentId='T_ROOT'>" +
                        "<Items IsForm='true'><Item Id='F1'/><Item Id='F2'/></Items></Module></Modules></Root></Security></P>");
            var security = new global::BraleVex.CALRALOR_Security(ref _f.Common, ref _f.Company, ref _f.App);
            // The tree is read from the Security element: module T_BOARD under root T_ROOT, with
            // its two Items entries as forms.
            security.AddUserAuthorizations(ref xml);
            Assert.True(security.IsUserAuthorizationExists("T_BOARD"));
            var tree = (SAPbobsCOM.UserPermissionTree)_f.Company.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserPermissionTree);
            // The entry is checked through the DI permission tree itself, not only through the
            // library.
            Assert.True(tree.GetByKey("T_BOARD"));
            Assert.Equal("T_ROOT", tree.ParentID);
            Assert.Equal(2, tree.UserPermissionForms.Count);
            // After removal the library no longer finds the entry; clerk was seeded with SUPERUSER
            // N.
            security.RemoveUserAuthorization("T_BOARD");
            Assert.False(security.IsUserAuthorizationExists("T_BOARD"));
            Assert.False(security.IsSuperUser("clerk"));
        }

        [Fact]
        public void MetadataHelpersAddTablesFieldsKeysAndWidenShortFields()
        {
            var c = _f.Common;
            Assert.True(c.AddTableToDB("BVTEST", "Test table", SAPbobsCOM.BoUTBTableType.bott_NoObject));
            Assert.True(c.CheckTableExists("BVTEST"));
            // Field methods take the table name with its @ prefix, while table methods take it
            // without.
            Assert.True(c.AddFieldToTable("@BVTEST", "Short", "Short", SAPbobsCOM.BoFieldTypes.db_Alpha, 5));
            Assert.True(c.AddFieldToTable("@BVTEST", "Kind", "Kind", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, 0, "",
                new System.Collections.Generic.List<Common.CALRALOR_ValidValue> { new Common.CALRALOR_ValidValue("Y", "Yes"), new Common.CALRALOR_ValidValue("N", "No") }, "Y"));
            // The two fields Short and Kind are counted, and Kind's default is compared after
            // Trim.
            Assert.Equal(2, c.GetTableUdfCount("BVTEST"));
            Assert.Equal("Y", c.GetUdfDefault("@BVTEST", "Kind").Trim());
            // the first field of the table (FieldID 0) is widened like any other
            Assert.True(c.AddFieldToTable("@BVTEST", "Short", "Short", SAPbobsCOM.BoFieldTypes.db_Alpha, 20));
            // Adding Short again with size 20 returns true and raises the stored EditSize from 5
            // to 20.
            Assert.Equal("20", _f.Scalar("SELECT EditSize FROM CUFD WHERE TableID = '@BVTEST' AND AliasID = 'Short'"));
            var columns = new System.Collections.Generic.List<string> { "Short" };
            Assert.True(c.AddUserKey("IX_BV", "BVTEST", false, ref columns));
            // A second key with the same name is refused and returns false.
            Assert.False(c.AddUserKey("IX_BV", "BVTEST", false, ref columns));
        }

        [Fact]
        public void SessionVariableIsKeptPerUser()
        {
            var c = _f.Common;
            Assert.True(c.AddCalralorSessionTable());
            Assert.True(c.AddCalralorSessionFields());
            Assert.True(c.CheckCalralorSessionEntry());
            // Checking twice still leaves one row, so the check adds the user's row only when it
            // is missing.
            Assert.True(c.CheckCalralorSessionEntry());
            Assert.Equal("1", _f.Scalar("SELECT COUNT(*) FROM [@LBSISESSION]"));
            // The apostrophe in A'1 is stored and read back unchanged.
            c.UpdateSessionVariable(Common.CALRALOR_SessionVariable.U_ItemCode, "A'1");
            Assert.Equal("A'1", c.GetSessionVariable(Common.CALRALOR_SessionVariable.U_ItemCode));
            // With one row present the next code is 00000002, eight digits padded with zeros.
            Assert.Equal("00000002", c.GetNextUdtCode("@LBSISESSION"));
        }

        [Fact]
        public void ParameterRecordsAreNumberedOnAndKeptOncePresent()
        {
            var c = _f.Common;
            Assert.True(c.AddTableToDB("LBSIPARAM", "CALRALOR PARAMETERS", SAPbobsCOM.BoUTBTableType.bott_NoObject));
            Assert.True(c.AddFieldToTable("@LBSIPARAM", "Name", "Name", SAPbobsCOM.BoFieldTypes.db_Alpha, 30));
            Assert.True(c.AddFieldToTable("@LBSIPARAM", "Value", "Value", SAPbobsCOM.BoFieldTypes.db_Alpha, 100));
            _f.Sql("DELETE FROM [@LBSIPARAM]");
            // On an empty table the first record gets Code 1.
            Assert.True(c.AddCALRALORParamRecord("ZERO", "Zero", "0"));
            Assert.Equal("1", _f.Scalar("SELECT Code FROM [@LBSIPARAM] WHERE U_Name = 'ZERO'"));
            _f.Sql("DELETE FROM [@LBSIPARAM]; INSERT INTO [@LBSIPARAM] (Code, Name, U_Name, U_Value) VALUES ('7', 'First', 'FIRST', '1')");
            // Codes continue from the highest one present: with 7 in the table, SECOND gets 8.
            Assert.True(c.AddCALRALORParamRecord("SECOND", "Second", "x"));
            // FIRST already exists, so the call returns true but keeps the value 1 instead of
            // writing 2.
            Assert.True(c.AddCALRALORParamRecord("FIRST", "First", "2"));
            Assert.Equal("8", _f.Scalar("SELECT Code FROM [@LBSIPARAM] WHERE U_Name = 'SECOND'"));
            Assert.Equal("1", _f.Scalar("SELECT U_Value FROM [@LBSIPARAM] WHERE U_Name = 'FIRST'"));
        }

        [Fact]
        public void FormXmlIsLoadedFromTheAddOnThatAsksForIt()
        {
            // an add-on of its own, with its form file embedded, asks the library for the form by file name
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bralevex-addon-" + Guid.NewGuid().ToString("N"))).FullName;
            File.WriteAllText(Path.Combine(dir, "BvAddonForm.xml"), "<Application><forms><action type=\"add\"><form uid=\"BV_ADDON\" color=\"5\"/></action></forms></Application>");
            // The add-on is compiled from source at run time into an assembly of its own. It
            // references the library and System.Xml and has the form file embedded as a resource
            // named BvAddonForm.xml.
            var options = new System.CodeDom.Compiler.CompilerParameters(new[] { typeof(Common).Assembly.Location, "System.Xml.dll" }, Path.Combine(dir, "BvAddon.dll"));
            options.EmbeddedResources.Add(Path.Combine(dir, "BvAddonForm.xml"));
            var addon = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(options,
                "public static class BvAddon { public static string Form(BraleVex.BraleVex common) { return common.LoadFormXML(\"BvAddonForm.xml\"); } }");
            Assert.Empty(addon.Errors);
            // LoadFormXML is called from inside BvAddon, so the library has to find the resource
            // in the calling assembly rather than in its own.
            var xml = (string)addon.CompiledAssembly.GetType("BvAddon").GetMethod("Form").Invoke(null, new object[] { _f.Common });
            Assert.Contains("uid=\"BV_ADDON\"", xml);
            // The form keeps its uid but loses its color attribute.
            Assert.DoesNotContain("color", xml);
        }

        [Fact]
        public void LookupsReadTheCompanyData()
        {
            var c = _f.Common;
            Assert.Equal("Customer One", c.GetBPName("C1"));
            // C1 was seeded with ListNum 2.
            Assert.Equal(2, c.GetBPPriceList("C1"));
            Assert.Equal("Table", c.GetItemName("A"));
            // An unknown item gives an empty string, not null.
            Assert.Equal("", c.GetItemName("X"));
            // Document numbers are looked up by entry. Sales order entry 2 gives 102 and
            // production order entry 7 gives 701, while a quote with entry 2 gives an empty string
            // because no quote was seeded.
            Assert.Equal("102", c.GetDocNumber("2", Common.DocumentTypes.SalesOrder));
            Assert.Equal("701", c.GetDocNumber("7", Common.DocumentTypes.ProductionOrder));
            Assert.Equal("", c.GetDocNumber("2", Common.DocumentTypes.Quote));
            Assert.Equal(2, c.GetUserID("clerk"));
            // manager, the fixture's user and a super user, gets read-write on price lists, while
            // clerk gets no authorization.
            Assert.Equal(Common.CALRALOR_PermissionType.RW_ReadWrite, c.GetPermissionLevel(_f.Company.UserName, Common.CALRALOR_PermissionID.PriceLists));
            Assert.Equal(Common.CALRALOR_PermissionType.NA_NoAuthorization, c.GetPermissionLevel("clerk", Common.CALRALOR_PermissionID.PriceLists));
        }
    }
}
