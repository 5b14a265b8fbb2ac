/*
 * Tests the planning add-on through the collection's shared LanroVoFixture, driving the client
 * with menu, set, click and close commands and comparing query results given as '|'-joined rows.
 * The fixture lives for the whole collection, so tests can see generated pegging and open forms
 * left by earlier tests. For that reason each test closes the forms it opens in a finally block,
 * and puts back any rows it changed. Several screens refuse a second open while one is already on
 * screen, so a form left open would break the next test that opens it.
 */
using System;
using System.Linq;
using SAPbouiCOM;
using Xunit;

namespace Tests.LanroVo
{
    [Collection("LanroVo")]
    public class LanroVoTests
    {
        /// <summary>
        /// Shared by every test in the "LanroVo" collection, so data and forms that one test leaves
        /// behind are still there for the next one.
        /// </summary>
        private readonly LanroVoFixture _f;

        public LanroVoTests(LanroVoFixture fixture)
        {
            _f = fixture;
        }

        /// <summary>
        /// Reads the values of one matrix column for rows 1 through RowCount, since matrix rows
        /// start at 1. An empty matrix gives an empty array, and every cell is cast to EditText.
        /// </summary>
        private static string[] Column(Form form, string matrix, string column)
        {
            var m = (Matrix)form.Items.Item(matrix).Specific;
            return Enumerable.Range(1, m.RowCount).Select(r => ((EditText)m.Columns.Item(column).Cells.Item(r).Specific).Value).ToArray();
        }

        [Fact]
        public void SetupCreatesThePlanningTablesMenusDefaultsAndPermissions()
        {
            // All nine LBSI user tables, sorted by name. Any table missing from the list or added
            // to it fails the comparison.
            Assert.Equal(new[] { "LBSIMATLPA", "LBSIMATLPL", "LBSIPEGD", "LBSIPEGO", "LBSIPEGP", "LBSIPEGR", "LBSIPEGS", "LBSIPEGW", "LBSISESSION" },
                _f.Rows("SELECT TableName FROM OUTB WHERE TableName LIKE 'LBSI%' ORDER BY TableName"));
            // The item master's user field CALRALORPlanner must be linked to the planner table.
            Assert.Equal(new[] { "LBSIMATLPL" }, _f.Rows("SELECT RTable FROM CUFD WHERE TableID = 'OITM' AND AliasID = 'CALRALORPlanner'"));
            // Exactly one parameter row, holding its default values.
            Assert.Equal(new[] { "1|2|Y" }, _f.Rows("SELECT U_SOPri, U_FcstPri, U_ProjAvail FROM [@LBSIPEGP]"));
            Assert.Equal(new[] { "01|1|Y" }, _f.Rows("SELECT U_WhsCode, U_WhsPri, U_Active FROM [@LBSIPEGW]"));
            Assert.Equal(new[] { "manager|Manager" }, _f.Rows("SELECT Code, Name FROM [@LBSIMATLPL]"));
            // Assert.Single means setup writes exactly one session row for the user, not a second
            // one.
            Assert.Single(_f.Rows("SELECT Code FROM [@LBSISESSION] WHERE U_USER_CODE = 'manager'"));
            // The planning menu must hold exactly eight entries directly beneath it.
            var menu = _f.App.Menus.Item("43543").SubMenus.Item("CALRALOR_MRP").SubMenus;
            Assert.Equal(8, menu.Count);
            // The generation permission must exist and sit beneath the planning parent permission.
            var tree = (SAPbobsCOM.UserPermissionTree)_f.Company.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserPermissionTree);
            Assert.True(tree.GetByKey("CALRALOR_MPLAN_OREC"));
            Assert.Equal("CALRALOR_MPLAN", tree.ParentID);
        }

        [Fact]
        public void AnInvalidLicenceTakesThePlanningMenuAway()
        {
            // Load gives a separate plugin whose failed licence check removes the planning menu.
            // SetupMenuItems on the fixture's own plugin then rebuilds the entries, so later tests
            // still find them.
            var plugin = _f.Load();
            plugin.PostLicenseCheck(false);
            Assert.False(_f.App.Menus.Exists("CALRALOR_MRP"));
            _f.Plugin.SetupMenuItems();
            Assert.True(_f.App.Menus.Exists("CALRALOR_MATLPLAN_GENERATE"));
        }

        [Fact]
        public void GenerationPegsDemandsToSuppliesAndRecommendsOrders()
        {
            // Generate returns what the client showed during the run.
            var shown = _f.Generate();
            Assert.Contains("[message] Material Planning Generation Complete", shown);
            // 10 tables on order, 3 in stock: 7 to make, needing 28 legs (4 in stock) and 7 tops (3 on order)
            Assert.Equal(new[] { "A|SO|OH|3", "A|SO|PPRDORD|7", "B|PPRDBOM|OH|4", "B|PPRDBOM|PPO|24", "C|PPRDBOM|PO|3", "C|PPRDBOM|PPO|4" },
                _f.Rows("SELECT U_ItemCode, U_DemType, U_SupType, U_SupQtyPeg FROM [@LBSIPEGR] ORDER BY U_ItemCode, U_SupType"));
            // legs rounded up to the minimum (10) and multiple (5); purchases from the preferred vendor
            Assert.Equal(new[] { "PRD|A||7", "PO|B|V1|25", "PO|C|V2|4" },
                _f.Rows("SELECT U_SupType, U_ItemCode, U_CardCode, U_QtyReq FROM [@LBSIPEGO] ORDER BY U_ItemCode"));
            // the end of the run is stamped on a 24-hour clock, by the user who ran it
            var stats = _f.Rows("SELECT U_LastGenEndTime, U_LastGenUser FROM [@LBSIPEGP]").Single().Split('|');
            // The end time is read as an HHMM number. For example, 930 is padded to "0930", giving
            // hour 09 and minute 30 today. The range allows the stamp to be up to a minute ahead
            // of now or up to 15 minutes behind.
            var end = DateTime.Today.AddHours(int.Parse(stats[0].PadLeft(4, '0').Substring(0, 2))).AddMinutes(int.Parse(stats[0].PadLeft(4, '0').Substring(2)));
            Assert.InRange((DateTime.Now - end).TotalMinutes, -1, 15);
            Assert.Equal("1", stats[1]);
        }

        [Fact]
        public void ParametersAreSavedOnlyInUpdateModeAndGenerationNeedsThemSaved()
        {
            Client.Execute("menu CALRALOR_MATLPLAN_GENERATE");
            var form = _f.Form("CALRALOR_MPlan_Gen");
            try
            {
                // One more than the saved value guarantees a real change, which puts the form into
                // update mode.
                var days = (int.Parse(_f.Rows("SELECT U_POExpediteDays FROM [@LBSIPEGP]").Single()) + 1).ToString();
                Client.Execute("set " + form.UniqueID + " txtPOExD " + days);
                Assert.Equal(BoFormMode.fm_UPDATE_MODE, form.Mode);
                // Generating is refused while the form still holds unsaved changes.
                Assert.Contains("must be saved first", Client.Execute("click " + form.UniqueID + " Generate"));
                // Item 1 saves the form. The form goes back to OK mode and the table then holds
                // the new days.
                Client.Execute("click " + form.UniqueID + " 1");
                Assert.Equal(BoFormMode.fm_OK_MODE, form.Mode);
                Assert.Equal(new[] { days }, _f.Rows("SELECT U_POExpediteDays FROM [@LBSIPEGP]"));
                // The generation form is still open at this point, so opening it again must be
                // refused.
                Assert.Contains("Another Material Planning Generation screen is already open", Client.Execute("menu CALRALOR_MATLPLAN_GENERATE"));
            }
            finally
            {
                // Item 2 closes the form, so later tests can open this screen again.
                Client.Execute("click " + form.UniqueID + " 2");
            }
        }

        [Fact]
        public void TheFirstWarehouseRowIsAddedToAnEmptyWarehouseList()
        {
            // Keeps the warehouse rows so the finally block can rebuild them exactly.
            var saved = _f.Rows("SELECT Code, Name, U_WhsCode, U_WhsPri, U_Active FROM [@LBSIPEGW]");
            _f.Sql("DELETE FROM [@LBSIPEGW]");
            Client.Execute("menu CALRALOR_MATLPLAN_GENERATE");
            var form = _f.Form("CALRALOR_MPlan_Gen");
            try
            {
                Assert.Equal(0, ((Matrix)form.Items.Item("mtxWhs").Specific).RowCount);
                // On an empty warehouse matrix, menu 1292 must add the first row without an
                // exception, and that row is numbered 1.
                Assert.DoesNotContain("Exception", Client.Execute("menu 1292"));
                Assert.Equal(new[] { "1" }, Column(form, "mtxWhs", "clHash"));
            }
            finally
            {
                Client.Execute("click " + form.UniqueID + " 2");
                _f.Sql("DELETE FROM [@LBSIPEGW]");
                // Each saved row is split on '|' and inserted again with every value quoted.
                foreach (var row in saved.Select(r => r.Split('|')))
                    _f.Sql("INSERT INTO [@LBSIPEGW] (Code, Name, U_WhsCode, U_WhsPri, U_Active) VALUES ('" + string.Join("', '", row) + "')");
            }
        }

        [Fact]
        public void ItemPlanningDetailsShowTheItemsPeggingAndRememberTheItem()
        {
            _f.Generate();
            Client.Execute("menu CALRALOR_MATLPLAN_ITEM_DETAIL");
            var form = _f.Form("CALRALOR_MPlan_ItemDet");
            try
            {
                // Menu 1290 lands on item A, and menu 1288 then moves to B. The current item is
                // written to the user's session row.
                Client.Execute("menu 1290");
                Assert.Equal("A", form.DataSources.UserDataSources.Item("U_Item").ValueEx);
                // Sorted because the row order is not part of the check. A is supplied from stock
                // and from a planned production order.
                Assert.Equal(new[] { "OH", "PPRDORD" }, Column(form, "mtxItemDet", "clSupType").OrderBy(t => t).ToArray());
                Client.Execute("menu 1288");
                Assert.Equal("B", form.DataSources.UserDataSources.Item("U_Item").ValueEx);
                Assert.Equal(new[] { "B" }, _f.Rows("SELECT U_ItemCode FROM [@LBSISESSION] WHERE U_USER_CODE = 'manager'"));
            }
            finally
            {
                Client.Execute("close " + form.UniqueID);
            }
        }

        [Fact]
        public void ProjectedAvailabilityShowsTheRunningStockOfAnItem()
        {
            _f.Generate();
            // The running balance works out as follows: 3 on hand gives 3, the sales order of -10
            // gives 3 - 10 = -7, and the planned production of 7 gives -7 + 7 = 0.
            Assert.Equal(new[] { "0|OH|3|3", "1|SO|-10|-7", "2|PPRDORD|7|0" },
                _f.Rows("SELECT U_LineNum, U_PType, U_Quantity, U_ProjOnHand FROM [@LBSIMATLPA] WHERE U_ItemCode = 'A' ORDER BY U_LineNum"));
            Client.Execute("menu CALRALOR_MATLPLAN_PROJ_AVAIL");
            var form = _f.Form("CALRALOR_MPlan_ProjAvail");
            try
            {
                Client.Execute("menu 1290");
                Assert.Equal("A", form.DataSources.UserDataSources.Item("U_Item").ValueEx);
                // The form shows one matrix row for each of the three lines checked above.
                Assert.Equal(3, ((Matrix)form.Items.Item("mtxAvail").Specific).RowCount);
            }
            finally
            {
                Client.Execute("close " + form.UniqueID);
            }
        }

        [Fact]
        public void OrderRecommendationsCreatePurchaseAndProductionOrders()
        {
            _f.Generate();
            Client.Execute("menu CALRALOR_MATLPLAN_ORDER_REC");
            var form = _f.Form("CALRALOR_MPlan_OrdRec");
            try
            {
                // One recommendation per item, sorted because row order is not asserted.
                Assert.Equal(new[] { "A", "B", "C" }, Column(form, "mtxOrdRec", "clItem").OrderBy(i => i).ToArray());
                var rows = ((Matrix)form.Items.Item("mtxOrdRec").Specific).RowCount;
                // Ticks the select cell of every row, so Create handles all the recommendations.
                for (int row = 1; row <= rows; row++)
                    Client.Execute("click " + form.UniqueID + " mtxOrdRec " + row + " clSelect");
                var shown = Client.Execute("click " + form.UniqueID + " Create");
                Assert.Contains("2 Purchase Orders Created", shown);
                Assert.Contains("1 Production Orders Created", shown);
                // Apart from DocEntry 5, the purchase orders must be exactly the two recommended
                // ones, each from its preferred vendor.
                Assert.Equal(new[] { "V1|B|25", "V2|C|4" }, _f.Rows("SELECT H.CardCode, L.ItemCode, L.Quantity FROM OPOR H INNER JOIN POR1 L ON L.DocEntry = H.DocEntry WHERE H.DocEntry <> 5 ORDER BY L.ItemCode"));
                Assert.Equal(new[] { "A|7" }, _f.Rows("SELECT ItemCode, PlannedQty FROM OWOR"));
                // Every recommendation must now carry a document number. IFNULL makes a missing
                // number count as 0.
                Assert.Empty(_f.Rows("SELECT Code FROM [@LBSIPEGO] WHERE IFNULL(U_DocNum, 0) = 0"));
            }
            finally
            {
                Client.Execute("close " + form.UniqueID);
            }
        }

        [Fact]
        public void TheOrderRecommendationsCloseWithoutAnError()
        {
            Client.Execute("menu CALRALOR_MATLPLAN_ORDER_REC");
            var form = _f.Form("CALRALOR_MPlan_OrdRec");
            var shown = Client.Execute("close " + form.UniqueID);

            // An exact match: any extra line in the output, such as an error, fails the test.
            Assert.Equal("[status -1] \n[form] " + form.UniqueID + " closed\n", shown);
        }

        [Fact]
        public void RightClickOnARecommendationOffersLookups()
        {
            _f.Generate();
            Client.Execute("menu CALRALOR_MATLPLAN_ORDER_REC");
            var form = _f.Form("CALRALOR_MPlan_OrdRec");
            try
            {
                // Right-clicks row 1 of the item column. The returned text lists the context
                // entries that were offered.
                var menu = Client.Execute("rightclick " + form.UniqueID + " mtxOrdRec 1 clItem");
                Assert.Contains("Quantity On Hand", menu);
                Assert.Contains("B1 Planning: Item Pegging", menu);
                // The entry's menu id is the form's UniqueID followed by its caption, quoted
                // because the id contains spaces.
                Client.Execute("menu \"" + form.UniqueID + "Quantity On Hand\"");
                var lookup = _f.Form("CALRALOR_MPlan_OrdRecLU");
                var shown = Client.Execute("show " + lookup.UniqueID);
                Client.Execute("close " + lookup.UniqueID);
                // The lookup form's text must contain 01.
                Assert.Contains("01", shown);
            }
            finally
            {
                Client.Execute("close " + form.UniqueID);
            }
        }

        [Fact]
        public void WhatIfShowsTheBillOfMaterialsShortages()
        {
            Client.Execute("menu CALRALOR_MATLPLAN_WHAT_IF");
            var form = _f.Form("CALRALOR_MatlPlanWhatIf");
            try
            {
                Client.Execute("set " + form.UniqueID + " txtItemCd A");
                Client.Execute("set " + form.UniqueID + " txtQty 2");
                // Refresh fills the form, and show adds its contents to the text that is checked.
                var shown = Client.Execute("click " + form.UniqueID + " Refresh");
                shown += Client.Execute("show " + form.UniqueID);
                Assert.Contains("Leg", shown);
                Assert.Contains("Top", shown);
            }
            finally
            {
                Client.Execute("close " + form.UniqueID);
            }
        }

        [Fact]
        public void WhatIfQuantitiesFollowTheBillOfMaterialsHeaderQuantities()
        {
            // R is made two at a time from 2 S; S two at a time from 4 T.
            _f.Sql("INSERT INTO OITM (ItemCode, ItemName, ItmsGrpCod, InvntItem, PrcrmntMtd, Phantom, LeadTime, MinOrdrQty, OrdrMulti, TreeType) VALUES " +
                   "('R', 'Rack', 100, 'Y', 'M', 'N', 0, 0, 0, 'P'), ('S', 'Shelf', 100, 'Y', 'M', 'N', 0, 0, 0, 'P'), ('T', 'Tube', 100, 'Y', 'B', 'N', 0, 0, 0, 'N')");
            // With a header quantity of 2, each bill yields two units. Three R need 3 / 2 × 2 = 3
            // S, and three S need 3 / 2 × 4 = 6 T.
            _f.Sql("INSERT INTO OITT (Code, TreeType, Qauntity, ToWH) VALUES ('R', 'P', 2, '01'), ('S', 'P', 2, '01')");
            _f.Sql("INSERT INTO ITT1 (Father, ChildNum, Code, Quantity, Warehouse) VALUES ('R', 0, 'S', 2, '01'), ('S', 0, 'T', 4, '01')");
            Client.Execute("menu CALRALOR_MATLPLAN_WHAT_IF");
            var form = _f.Form("CALRALOR_MatlPlanWhatIf");
            try
            {
                Client.Execute("set " + form.UniqueID + " txtItemCd R");
                Client.Execute("set " + form.UniqueID + " txtQty 3");
                Client.Execute("click " + form.UniqueID + " Refresh");
                var table = form.DataSources.DataTables.Item("OrdRec");
                // The invariant culture keeps a quantity such as 3 printed as "3", whatever
                // decimal separator the machine uses.
                var required = Enumerable.Range(0, table.Rows.Count).Select(i => table.GetValue("ItemCode", i) + "|" + Convert.ToDouble(table.GetValue("QtyReq", i), System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture));
                Assert.Equal(new[] { "R|3", "S|3", "T|6" }, required.ToArray());
            }
            finally
            {
                Client.Execute("close " + form.UniqueID);
                // Deletes the bill lines first, then the bill headers, then the items, which
                // returns the shared data to how it was before the test.
                _f.Sql("DELETE FROM ITT1 WHERE Father IN ('R', 'S'); DELETE FROM OITT WHERE Code IN ('R', 'S'); DELETE FROM OITM WHERE ItemCode IN ('R', 'S', 'T')");
            }
        }

        [Fact]
        public void ScheduleBoardsOpenFromThePlanningMenuOnceEach()
        {
            Client.Execute("menu CALRALOR_SOSCHBOARD");
            // The board's form type is taken from the board class itself.
            var board = _f.Form(global::BraleVex.CALRALOR_SOSchedBoard.FormType);
            try
            {
                Assert.Contains("100", Client.Execute("show " + board.UniqueID));
                // The schedule board is still open, so opening it again from the menu must be
                // refused.
                Assert.Contains("Another Sales Order Schedule Board screen is already open", Client.Execute("menu CALRALOR_SOSCHBOARD"));
            }
            finally
            {
                Client.Execute("close " + board.UniqueID);
            }
            Client.Execute("menu CALRALOR_PRDSCHBOARD");
            // The production board only has to open. It is closed straight away so it does not
            // remain open for later tests.
            Client.Execute("close " + _f.Form(global::BraleVex.CALRALOR_PrdOrdSchedBoard.FormType).UniqueID);
        }
    }
}
