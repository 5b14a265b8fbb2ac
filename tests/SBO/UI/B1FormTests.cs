/*
 * Builds forms in code with B1Form and checks them against the client: reading a form back by its
 * UID, saving and reloading it as XML, and item events through B1ItemEvent, including cancelling
 * them. It also covers database data sources and data tables, matrix selection modes, a checkbox
 * read through dynamic keywords and loading objects into a data table. Every test builds its form
 * with DesignForm under its own form type BOY_UIT_n. Tests that open a form close it in a finally
 * block, so a failed assertion does not leave the form open for later tests.
 */
using System;
using System.IO;
using System.Linq;
using SAPbouiCOM;
using SBO;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Collections;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Xunit;

namespace Tests.SboUi
{
    /// <summary>
    /// The B1DataColumn names have to match columns that the test adds to DT_LINES before loading.
    /// </summary>
    [B1Data("DT_LINES")]
    public class B1FormTestLine : IB1Object
    {
        [B1DataColumn("Code")] public string Code { get; set; }
        [B1DataColumn("Qty")] public int Quantity { get; set; }
    }

    /// <summary>Forms, item events and data sources of the framework against the client stand-in.</summary>
    [Collection("Addon")]
    public class B1FormTests
    {

        /// <summary>
        /// The edit is bound to the 20-character UD_CODE, so a value set on it can be read from the
        /// data source. After the label is moved to (5, 5), PlaceItems puts the edit beside it; the
        /// tests expect left 5 + 60 + 4 = 69 and top 5.
        /// </summary>
        private static B1Form DesignForm(string formType)
        {
            var form = new B1Form("Test form", formType, BoFormBorderStyle.fbs_Fixed, 300, 200);
            form.UserDatasources.Add("UD_CODE", BoDataType.dt_SHORT_TEXT, 20);
            var label = form.StaticTexts.Add("ST_CODE", "Code", 60);
            var edit = form.EditTexts.Add("ET_CODE", "Code", "UD_CODE", 100);
            form.Buttons.Add("BT_OK", "OK");
            label.Move(5, 5);
            form.PlaceItems(2, true, 4, 2, label, edit);
            return form;
        }

        [Fact]
        public void FormBuiltInCodeIsReadBackAndReopensFromItsXml()
        {
            var form = DesignForm("BOY_UIT_1");
            form.EditTexts["ET_CODE"].ValueAsString = "C1";

            // GetForm wraps the already open form by its UID, so the caption, value and position
            // come from the client and not from the object above.
            var readBack = B1Form.GetForm(form.UniqueID);
            Assert.Equal("Code", readBack.StaticTexts["ST_CODE"].Caption);
            Assert.Equal("C1", readBack.UserDatasources["UD_CODE"].ValueAsString);
            Assert.Equal(5 + 60 + 4, readBack.Items["ET_CODE"].Left);
            Assert.Equal(5, readBack.Items["ET_CODE"].Top);

            var path = Path.Combine(Path.GetTempPath(), "BOY_UIT_1-" + Guid.NewGuid().ToString("N") + ".xml");
            // The XML is saved before Close, because the form no longer exists afterwards.
            form.SaveToXML(path);
            form.Close();
            Assert.False(B1Form.IsFormOpen("BOY_UIT_1"));
            // A missing file gives null rather than an exception.
            Assert.Null(B1Form.GetFromXml("BOY_UIT_1", path + ".missing"));

            // Loading the same XML twice opens two forms, and the second gets the UID with a "_2"
            // suffix; sorting makes the comparison independent of the order in which the forms are
            // listed.
            var first = B1Form.GetFromXml("BOY_UIT_1", path);
            var second = B1Form.GetFromXml("BOY_UIT_1", path);
            Assert.Equal(new[] { "BOY_UIT_1", "BOY_UIT_1_2" }, B1Form.GetFormsOfType("BOY_UIT_1").Select(f => f.UniqueID).OrderBy(u => u));
            Assert.Equal("Code", second.StaticTexts["ST_CODE"].Caption);
            // The layout position of 69 is kept through the XML.
            Assert.Equal(69, second.Items["ET_CODE"].Left);
            first.Close();
            second.Close();
        }

        [Fact]
        public void ItemPressReachesHandlerThroughB1ItemEventAndCanBeCancelled()
        {
            var form = DesignForm("BOY_UIT_2");
            var passes = "";
            var cancel = false;
            // The handler sees every item event of the application, so it filters on the form
            // type. The before pass comes first, and setting BubbleEvent to false there is
            // expected to stop the after pass. The out parameter is assigned on every path from
            // itemEvent.BubbleEvent.
            _IApplicationEvents_ItemEventEventHandler handler = (string formUid, ref ItemEvent pVal, out bool bubbleEvent) =>
            {
                var itemEvent = new B1ItemEvent(pVal, true);
                if (itemEvent.FormTypeEx == "BOY_UIT_2" && itemEvent.IsItemPressed("BT_OK", EventState.Before))
                {
                    passes += "before;";
                    itemEvent.BubbleEvent = !cancel;
                }
                else if (itemEvent.FormTypeEx == "BOY_UIT_2" && itemEvent.IsItemPressed("BT_OK"))
                    passes += "after;";
                bubbleEvent = itemEvent.BubbleEvent;
            };
            // The handler is detached in finally so that it does not run during later tests.
            Connection.SboApplication.ItemEvent += handler;
            try
            {
                Client.Execute("click " + form.UniqueID + " BT_OK");
                Assert.Equal("before;after;", passes);

                passes = "";
                cancel = true;
                Client.Execute("click " + form.UniqueID + " BT_OK");
                Assert.Equal("before;", passes);
            }
            finally
            {
                Connection.SboApplication.ItemEvent -= handler;
                form.Close();
            }
        }

        [Fact]
        public void DataSourcesReadTheCompanyDatabase()
        {
            // A separate DI company is connected with the UI application's login context through
            // the context cookie; Connect returns 0 on success.
            var company = new SAPbobsCOM.CompanyClass();
            company.SetSboLoginContext(Connection.SboApplication.Company.GetConnectionContext(company.GetContextCookie()));
            Assert.Equal(0, company.Connect());
            var recordset = (SAPbobsCOM.Recordset)company.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
            // Old UIT rows are removed so that the insert of fixed codes works on a rerun.
            recordset.DoQuery("DELETE FROM OCRD WHERE CardCode LIKE 'UIT%'");
            recordset.DoQuery("INSERT INTO OCRD (CardCode, CardName, CardType) VALUES ('UIT1', 'Customer', 'C'), ('UIT2', 'Supplier', 'S')");

            var form = DesignForm("BOY_UIT_3");
            try
            {
                var partners = form.DBDatasources.Add("OCRD");
                // A list of values for one field matches either code, so both partners are found.
                partners.Query(new B1Conditions("CardCode", new[] { "UIT1", "UIT2" }));
                Assert.Equal(2, partners.Size);
                // With pairs and true, both conditions must hold: UIT1 is a customer, so nothing
                // matches, while UIT2 as a supplier matches and is read at index 0.
                partners.Query(new B1Conditions(new ConditionPairs { { "CardCode", "UIT1" }, { "CardType", "S" } }, true));
                Assert.Equal(0, partners.Size);
                partners.Query(new B1Conditions(new ConditionPairs { { "CardCode", "UIT2" }, { "CardType", "S" } }, true));
                Assert.Equal("Supplier", partners.GetValueAsString("CardName", 0));

                var table = form.DataTables.Add("DT_BP");
                table.ExecuteQuery("SELECT CardCode, CardName FROM OCRD WHERE CardCode LIKE 'UIT%' ORDER BY CardCode");
                // Data table rows come back in the query's ORDER BY order.
                Assert.Equal(new[] { "Customer", "Supplier" }, table.Rows.Select(row => row.GetValueAsString("CardName")));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void MatrixSelectionAddsRowsInExtendedModeAndReplacesThemInSingleMode()
        {
            var form = DesignForm("BOY_UIT_4");
            try
            {
                var extended = form.Matrixes.Add("MT_EXT", 200, 100, BoMatrixSelect.ms_Extended);
                var single = form.Matrixes.Add("MT_ONE", 200, 100, BoMatrixSelect.ms_Single);
                foreach (var matrix in new[] { extended, single })
                {
                    // Rows 1 and 3 are selected in turn in both matrices; extended mode keeps both
                    // selections, while single mode keeps only the last one, 3.
                    matrix.AddRow(3);
                    matrix.Rows.SelectedRows.Add(1);
                    matrix.Rows.SelectedRows.Add(3);
                }
                Assert.True(extended.IsRowSelected(1) && extended.IsRowSelected(3));
                Assert.False(single.IsRowSelected(1));
                Assert.True(single.IsRowSelected(3));

                // Removing row 1 from the extended selection leaves row 3 selected.
                extended.Rows.SelectedRows.Remove(1);
                Assert.True(extended.IsRowSelected(3));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void CheckBoxNumberKeywordGivesTheCheckedState()
        {
            var form = DesignForm("BOY_UIT_5");
            try
            {
                form.UserDatasources.Add("UD_CHK", BoDataType.dt_SHORT_TEXT, 1);
                var box = form.CheckBoxes.Add("CB_CHK", "Active", "UD_CHK");
                box.Checked = true;
                // The NUMBER keyword on the checkbox gives "1" when it is checked; the unchecked
                // box read with the Number format gives 0.
                Assert.Equal("1", DynamicItemData.ReplaceDynamicKeywordsWithData(0, form, "$[$CB_CHK.0.NUMBER]", DynamicItemDataOutputStyle.RawStyle, ""));
                box.Checked = false;
                Assert.Equal(0, Convert.ToInt32(DynamicItemData.GetItemValue(form, "CB_CHK", null, 0, DynamicItemDataFormatType.Number)));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void ObjectsLoadedByXmlWithoutClearingAreAddedAfterTheRowsTheTableHolds()
        {
            var form = DesignForm("BOY_UIT_6");
            try
            {
                var table = form.DataTables.Add("DT_LINES");
                // The columns must exist and match the B1DataColumn names before LoadData can fill
                // them.
                table.Columns.Add("Code", BoFieldsType.ft_AlphaNumeric, 20);
                table.Columns.Add("Qty", BoFieldsType.ft_Integer);
                // The third argument true clears the table first and false appends, so A is
                // followed by B; the later call with true leaves C alone.
                B1DataTable.LoadData(form, new[] { new B1FormTestLine { Code = "A", Quantity = 1 } }, true, B1DataTableLoadMethod.Xml);
                B1DataTable.LoadData(form, new[] { new B1FormTestLine { Code = "B", Quantity = 2 } }, false, B1DataTableLoadMethod.Xml);
                Assert.Equal(new[] { "A:1", "B:2" }, B1DataTable.ObjectGenerator<B1FormTestLine>.GetRecords(form).Select(l => l.Code + ":" + l.Quantity));

                B1DataTable.LoadData(form, new[] { new B1FormTestLine { Code = "C", Quantity = 3 } }, true, B1DataTableLoadMethod.Xml);
                Assert.Equal(new[] { "C:3" }, B1DataTable.ObjectGenerator<B1FormTestLine>.GetRecords(form).Select(l => l.Code + ":" + l.Quantity));
            }
            finally
            {
                form.Close();
            }
        }
    }
}
