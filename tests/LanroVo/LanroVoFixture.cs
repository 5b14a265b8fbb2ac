/*
 * Builds one company that all LanroVo tests share. It connects to the client's company, rewrites
 * the master data tables into a small item structure with one order on each side, and loads the
 * plug-in from its assembly. It then runs the plug-in's setup steps in a fixed order and routes
 * the client's menu, item and right-click events to it, behind the Licensed flag. Tests reach the
 * client and company through the public fields and query with Sql and Rows. Generate caches its
 * first output, so later tests share one planning run.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Elderix.Plugin;
using SAPbouiCOM;
using Xunit;

namespace Tests.LanroVo
{
    /// <summary>
    /// A company with items, a bill of materials, stock, a sales order and a purchase order, and the
    /// plug-in loaded, set up and fed the client's events the way 017_Config does (its licence
    /// taken as valid). Setting up adds about 200 fields, each followed by the library's one
    /// second status pause, so it is done once for every test of the part.
    /// </summary>
    public class LanroVoFixture
    {
        public Application App;
        public SAPbobsCOM.Company Company;
        public IPlugin Plugin;
        /// <summary>
        /// The event handlers read this flag when each event arrives, so clearing it later stops
        /// the plug-in from getting events, even though PostLicenseCheck was already called with
        /// true.
        /// </summary>
        public bool Licensed = true;
        /// <summary>
        /// Holds the first Generate output; null means generation has not run yet.
        /// </summary>
        private string _generated;

        public LanroVoFixture()
        {
            // When no database is named, a new file in the temp folder is used, so each run starts
            // from an empty company.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("COMPANY_DB")))
                Environment.SetEnvironmentVariable("COMPANY_DB", Path.Combine(Path.GetTempPath(), "lanrovo-" + Guid.NewGuid().ToString("N") + ".db"));
            Client.ReadStandardInput = false;
            App = Client.Application;
            Company = new SAPbobsCOM.Company();
            // The SDK company joins the client's session through its context cookie, so it needs
            // no password of its own.
            Company.SetSboLoginContext(App.Company.GetConnectionContext(Company.GetContextCookie()));
            Company.UserName = "manager";
            // Connect returns 0 on success; any other code fails the fixture before data is
            // written.
            Assert.Equal(0, Company.Connect());
            // Each table is emptied before it is filled, so the data is the same even on a reused
            // database.
            Sql("DELETE FROM OUSR; INSERT INTO OUSR (INTERNAL_K, USERID, USER_CODE, U_NAME, SUPERUSER) VALUES (1, 1, 'manager', 'Manager', 'Y')");
            Sql("DELETE FROM OADM; INSERT INTO OADM (CompnyName, DfltWhs) VALUES ('Test', '01')");
            Sql("DELETE FROM OWHS; INSERT INTO OWHS (WhsCode, WhsName) VALUES ('01', 'Main')");
            Sql("DELETE FROM OITB; INSERT INTO OITB (ItmsGrpCod, ItmsGrpNam) VALUES (100, 'Furniture')");
            Sql("DELETE FROM OCRD; INSERT INTO OCRD (CardCode, CardName, CardType) VALUES ('C1', 'Customer', 'C'), ('V1', 'Leg Vendor', 'S'), ('V2', 'Top Vendor', 'S')");
            // A is made (M) and has tree type P. B and C are bought (B) from V1 and V2, and B has
            // a minimum order of 10 in multiples of 5.
            Sql("DELETE FROM OITM; INSERT INTO OITM (ItemCode, ItemName, ItmsGrpCod, InvntItem, PrcrmntMtd, Phantom, LeadTime, MinOrdrQty, OrdrMulti, CardCode, TreeType) VALUES " +
                "('A', 'Table', 100, 'Y', 'M', 'N', 5, 0, 0, NULL, 'P'), ('B', 'Leg', 100, 'Y', 'B', 'N', 3, 10, 5, 'V1', 'N'), ('C', 'Top', 100, 'Y', 'B', 'N', 2, 0, 0, 'V2', 'N')");
            // A has 3 on hand against 10 committed, B has 4 on hand, and C has nothing on hand but
            // 3 on order.
            Sql("DELETE FROM OITW; INSERT INTO OITW (ItemCode, WhsCode, OnHand, IsCommited, OnOrder) VALUES ('A', '01', 3, 10, 0), ('B', '01', 4, 0, 0), ('C', '01', 0, 0, 3)");
            Sql("DELETE FROM OITT; INSERT INTO OITT (Code, TreeType, Qauntity, ToWH) VALUES ('A', 'P', 1, '01')");
            // One A needs 4 B and 1 C. The sales order for 10 A, due in 20 days, therefore implies
            // 40 B and 10 C before stock is counted.
            Sql("DELETE FROM ITT1; INSERT INTO ITT1 (Father, ChildNum, Code, Quantity, Warehouse) VALUES ('A', 0, 'B', 4, '01'), ('A', 1, 'C', 1, '01')");
            Sql("DELETE FROM ORDR; DELETE FROM RDR1; INSERT INTO ORDR (DocEntry, DocNum, DocStatus, CardCode, CardName, DocDate) VALUES (1, 100, 'O', 'C1', 'Customer', date('now'))");
            Sql("INSERT INTO RDR1 (DocEntry, LineNum, VisOrder, ItemCode, Dscription, Quantity, OpenQty, ShipDate, WhsCode, LineStatus) VALUES (1, 0, 0, 'A', 'Table', 10, 10, date('now', '+20 days'), '01', 'O')");
            Sql("DELETE FROM OWOR; DELETE FROM WOR1; DELETE FROM OPOR; DELETE FROM POR1; INSERT INTO OPOR (DocEntry, DocNum, DocStatus, CardCode, DocDate) VALUES (5, 500, 'O', 'V2', date('now'))");
            // The open purchase order brings 3 C in 10 days; these are the 3 on order above.
            Sql("INSERT INTO POR1 (DocEntry, LineNum, VisOrder, ItemCode, Quantity, OpenQty, ShipDate, WhsCode, LineStatus) VALUES (5, 0, 0, 'C', 3, 3, date('now', '+10 days'), '01', 'O')");

            Plugin = Load();
            // the order of 017_Config's Module: language, menus, tables, fields, keys, objects, data,
            // then the permission tree and, once the licence is known, PostLicenseCheck
            bool changes = false;
            // One changes flag is passed by reference through every setup step that can alter
            // metadata.
            Plugin.SetupLanguage();
            Plugin.SetupMenuItems();
            Plugin.SetupTables(ref changes);
            Plugin.SetupFields(ref changes);
            Plugin.SetupKeys(ref changes);
            Plugin.SetupUDO(ref changes);
            Plugin.SetupData();
            Plugin.SetupUserPermissionTree();
            Plugin.PostLicenseCheck(Licensed);
            // This runs after SetupData, so the plug-in's parameter table already exists when its
            // two options are switched on.
            Sql("UPDATE [@LBSIPEGP] SET U_ProjAvail = 'Y', U_RndUpPlanSup = 'Y'");
            // bubble is set to true first, so when unlicensed the event still passes on to the
            // client. The plug-in may clear it when it handles the event.
            App.MenuEvent += (ref MenuEvent e, out bool bubble) => { bubble = true; if (Licensed) Plugin.MenuEvent(ref e, out bubble); };
            App.ItemEvent += (string form, ref ItemEvent e, out bool bubble) => { bubble = true; if (Licensed) Plugin.ItemEvent(form, ref e, out bubble); };
            App.RightClickEvent += (ref ContextMenuInfo e, out bool bubble) => { bubble = true; if (Licensed) Plugin.RightClickEvent(ref e, out bubble); };
        }

        /// <summary>The plug-in as 017_Config's PartnerLoaderController creates it from its DLL.</summary>
        public IPlugin Load()
        {
            var assembly = Assembly.LoadFrom(typeof(global::LanroVo.LanroVo).Assembly.Location);
            // The base type is matched by its full name rather than by type identity, and the
            // first class derived from PluginAdapter is taken.
            var type = assembly.GetTypes().First(t => t.BaseType != null && t.BaseType.FullName == "Elderix.Plugin.PluginAdapter");
            var plugin = (IPlugin)assembly.CreateInstance(type.FullName);
            // The plug-in's folder is the assembly's folder.
            plugin.PluginPath = Path.GetDirectoryName(assembly.Location);
            plugin.SboApplication = App;
            plugin.SboCompany = Company;
            return plugin;
        }

        /// <summary>Runs the planning generation once through its screen; what the client printed.</summary>
        public string Generate()
        {
            // Only the first call opens the generation screen and clicks Generate; later calls
            // return the same text.
            if (_generated != null) return _generated;
            var shown = Client.Execute("menu CALRALOR_MATLPLAN_GENERATE");
            var form = Form("CALRALOR_MPlan_Gen");
            _generated = shown + Client.Execute("click " + form.UniqueID + " Generate");
            return _generated;
        }

        public Form Form(string formType)
        {
            // Form UniqueIDs are the form type followed by digits. Last picks the latest match in
            // the client's list and throws if none is open.
            return App.Forms.Cast<Form>().Last(f => System.Text.RegularExpressions.Regex.IsMatch(f.UniqueID, "^" + formType + @"\d+$"));
        }

        public void Sql(string sql)
        {
            var rs = (SAPbobsCOM.Recordset)Company.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
            rs.DoQuery(sql);
        }

        public string[] Rows(string sql)
        {
            var rs = (SAPbobsCOM.Recordset)Company.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
            rs.DoQuery(sql);
            var rows = new System.Collections.Generic.List<string>();
            for (; !rs.EoF; rs.MoveNext())
                rows.Add(string.Join("|", Enumerable.Range(0, rs.Fields.Count).Select(i => Convert.ToString(rs.Fields.Item(i).Value, System.Globalization.CultureInfo.InvariantCulture))));
            return rows.ToArray();
        }
    }

    /// <summary>
    /// Tests placed in the LanroVo collection share one LanroVoFixture and do not run in parallel
    /// with each other.
    /// </summary>
    [CollectionDefinition("LanroVo")]
    public class LanroVoCollection : ICollectionFixture<LanroVoFixture> { }
}
