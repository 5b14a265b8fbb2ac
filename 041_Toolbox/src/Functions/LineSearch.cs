/*
 * Adds a search field, label and button to a set of document forms and to form type "85". On
 * request it finds the next matrix row whose visible text contains the entered term, ignoring
 * case. Controls are built on form load: directly on the form for "85", and through one
 * XmlGuiGenerator batch for document forms. Pressing Enter in the field clicks the button, and the
 * button press runs the search. The search starts after the first selected row, wraps to the top
 * and stops on returning to that row, then focuses the match and reports its row on the status
 * bar.
 */
using System;

using SAPbouiCOM;

using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic.FormInfo;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.UI.FormItems.Xml;

using Toolbox.LRF;
using Toolbox.Model;

namespace Toolbox.Functions
{
    public class LineSearch : IFunction, IFunctionItemEvent
    {
        /// <summary>
        /// Item and data-source IDs shared by the design methods and the search methods; the search
        /// term is read back through the edit text's bound user data source.
        /// </summary>
        private struct Userdatasource
        {
            public const string Search = "BOY_97_5";
        }

        public struct EditText
        {
            public const string Search = "BOY_97_4";
        }

        private struct Button
        {
            public const string Search = "BOY_97_2";
        }

        private struct StaticText
        {
            public const string Search = "BOY_97_1";
        }

        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            if (config.Documents.UseLineSearch)
            {
                switch (pVal.FormTypeEx)
                {
                    case "149":
                    case "60091":
                    case "65300":
                    case "65308":
                    case "140":
                    case "139":
                    case "180":
                    case "179":
                    case "133":
                    case "60090":
                    case "60092":
                    case "65309":
                    case "65301":
                    case "141":
                    case "540000988":
                    case "142":
                    case "181":
                    case "182":
                    case "143":
                        // Controls are added only while the form loads, so they exist before any
                        // key or press on them arrives.
                        if (pVal.IsFormLoading())
                        {
                            DesignLineSearchOnDocuments(eventForm);
                        }

                        // Enter (character 13) in the search field, before the form handles it,
                        // clicks the search button and clears BubbleEvent so the key goes no
                        // further. The click then arrives as an item press and runs the search
                        // below.
                        if (pVal.BeforeAction && pVal.ItemUID == EditText.Search && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 13)
                        {
                            eventForm.Buttons[Button.Search].Click();

                            pVal.BubbleEvent = false;
                        }

                        // A press of the search button, by mouse or through the Enter path above,
                        // searches the form's document matrix.
                        if (pVal.IsItemPressed(Button.Search))
                        {
                            DoSearchOnDocuments(eventForm);
                        }

                        break;

                    // Form type "85" gets the same Enter and button handling, but a different
                    // layout and a search over matrix "11".
                    case "85":
                        if (pVal.IsFormLoading())
                        {
                            DesignLineSearchOnPickList(eventForm);
                        }

                        if (pVal.BeforeAction && pVal.ItemUID == EditText.Search && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 13)
                        {
                            eventForm.Buttons[Button.Search].Click();

                            pVal.BubbleEvent = false;
                        }

                        if (pVal.IsItemPressed(Button.Search))
                        {
                            DoPickListSearch(eventForm);
                        }

                        break;
                }
            }
        }

        private static void DesignLineSearchOnPickList(B1Form eventForm)
        {
            // Sizes are given for client font size 10 and scaled by FontSize / 10. At font 12 the
            // factor is 1.2, so leftWidth 90 becomes 108, leftHeight 14 becomes 17 (16.8 rounded)
            // and gap 40 becomes 48.
            int leftWidth = 90;
            int leftHeight = 14;
            int mainWidth = 170;
            int mainHeight = 14;
            int butWidth = 50;
            int butHeight = 14;
            int gap = 40;

            var currentClientFontSize = ClientConfiguration.CurrentConfiguration.FontSize;
            if (10 != currentClientFontSize)
            {
                double resize = Convert.ToDouble(currentClientFontSize) / Convert.ToDouble(10);

                leftWidth = Convert.ToInt32(resize * leftWidth);
                leftHeight = Convert.ToInt32(resize * leftHeight);
                mainWidth = Convert.ToInt32(resize * mainWidth);
                mainHeight = Convert.ToInt32(resize * mainHeight);
                butWidth = Convert.ToInt32(resize * butWidth);
                butHeight = Convert.ToInt32(resize * butHeight);
                gap = Convert.ToInt32(resize * gap);
            }

            // A long-text user data source of length 100 holds the search term; the edit text
            // binds to it, and both search methods read the term from it.
            eventForm.UserDatasources.Add(Userdatasource.Search, BoDataType.dt_LONG_TEXT, 100);

            var lblZoekOpLijnNr = eventForm.StaticTexts.Add(StaticText.Search, Translation.SearchLine, leftWidth);
            lblZoekOpLijnNr.Height = leftHeight;

            var edtZoekOpLijnNr = eventForm.EditTexts.Add(EditText.Search, Translation.SearchField, Userdatasource.Search, mainWidth);
            // AffectsFormMode false keeps typing a term from changing the form's mode.
            edtZoekOpLijnNr.TabOrder = 9999;
            edtZoekOpLijnNr.Height = mainHeight;
            edtZoekOpLijnNr.AffectsFormMode = false;

            var btnZoekOpLijnNr = eventForm.Buttons.Add(Button.Search, SboTranslation.Search, butWidth, butHeight);

            // The label goes gap units below item "17". The edit and button are chained beside it:
            // to the right normally, to the left when the client runs in Hebrew, with 2 units
            // between field and button.
            lblZoekOpLijnNr.PlaceBelow("17", gap);

            if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
            {
                edtZoekOpLijnNr.PlaceRightTo(lblZoekOpLijnNr);
                btnZoekOpLijnNr.PlaceRightTo(edtZoekOpLijnNr, 2);
            }
            else
            {
                edtZoekOpLijnNr.PlaceLeftTo(lblZoekOpLijnNr);
                btnZoekOpLijnNr.PlaceLeftTo(edtZoekOpLijnNr, 2);
            }

            lblZoekOpLijnNr.LinkTo(edtZoekOpLijnNr);

            // After the new controls are placed, focus is put on edit text "6" rather than on the
            // search field.
            Refocus.DoRefocus(eventForm);

            eventForm.EditTexts["6"].Focus();
        }

        /// <summary>
        /// Compares the term against the item name ("12") and item code ("11") columns of matrix
        /// "11", and focuses column "0" of the first matching row. A hidden column contributes an
        /// empty string, which never contains a non-empty term, so hidden columns are skipped.
        /// </summary>
        private static void DoPickListSearch(B1Form eventForm)
        {
            var foundLine = false;

            var searchString = eventForm.EditTexts[EditText.Search].GetDataSourceValueAsString();
            // Term and cell values are both lowercased with the invariant culture, so the match
            // ignores case. An empty term only shows a warning.
            searchString = searchString.ToLowerInvariant();

            if (searchString != string.Empty)
            {
                var searchRow = 1;
                var matrix = eventForm.Matrixes["11"];

                // GetNextSelectedRow from 0 gives the first selected row, or -1 if none is
                // selected. With 10 rows and row 4 selected, the search runs 5..10, wraps to 1..3
                // and stops at 4, so the selected row itself is never tested. With row 10 selected
                // it runs 1..9; with none it runs 1..10.
                var selectedRow = matrix.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);
                if (selectedRow != -1)
                {
                    searchRow = selectedRow + 1;
                }

                if (selectedRow == matrix.RowCount)
                {
                    searchRow = 1;
                }

                var firstColumn = matrix.Columns["0"];
                var itemNameColumn = matrix.Columns["12"];
                var itemCodeColumn = matrix.Columns["11"];

                // The loop ends on a match, after passing the last row, or on coming back to the
                // selected row. Each pass writes progress such as "3/10" to the status bar.
                while (foundLine == false && searchRow <= matrix.RowCount && searchRow != selectedRow)
                {
                    Notification.StatusbarWarning(Translation.SearchingLine + " " + searchRow + "/" + matrix.RowCount);
                    var itemName = string.Empty;
                    if (itemNameColumn.Visible)
                    {
                        itemName = itemNameColumn.GetValueAsString(searchRow).ToLowerInvariant();
                    }

                    var itemCode = string.Empty;
                    if (itemCodeColumn.Visible)
                    {
                        itemCode = itemCodeColumn.GetValueAsString(searchRow).ToLowerInvariant();
                    }

                    if (itemName.IndexOf(searchString) != -1 || itemCode.IndexOf(searchString) != -1)
                    {
                        foundLine = true;
                        matrix.ClearSelections();
                        firstColumn.Focus(searchRow);
                    }

                    // The jump back to row 1 happens only when a selection exists and the last row
                    // was reached from below it; otherwise the counter grows until it passes
                    // RowCount.
                    if (selectedRow != -1 && searchRow == matrix.RowCount && searchRow > selectedRow)
                    {
                        searchRow = 1;
                    }
                    else
                    {
                        searchRow++;
                    }
                }

                if (foundLine)
                {
                    // searchRow was already advanced past the match, so it is stepped back. A
                    // match on the last row after a wrap leaves searchRow at 1, which steps back
                    // to 0 and is mapped to RowCount.
                    searchRow--;
                    if (searchRow == 0) searchRow = matrix.RowCount;
                    Notification.StatusbarSuccess(Translation.LineFoundOnPosition + ": " + searchRow);
                    return;
                }

                // With no match the term appears in the message. With RowCount 0 the loop never
                // runs, and this message is shown.
                Notification.StatusbarWarning(string.Format(Translation.NoLineContainingFound, searchString));
                return;
            }

            Notification.StatusbarWarning(Translation.NothingWasEnteredInTheSearchField);
        }

        /// <summary>
        /// Uses the same wrap-around scan as DoPickListSearch, but the matrix and columns depend on
        /// combo box "3". When it holds "I", matrix "38" is searched over columns "1" to "4";
        /// otherwise matrix "39" is searched on column "1" only.
        /// </summary>
        private static void DoSearchOnDocuments(B1Form eventForm)
        {
            var foundLine = false;

            var searchString = eventForm.EditTexts[EditText.Search].GetDataSourceValueAsString();
            searchString = searchString.ToLowerInvariant();

            if (searchString != string.Empty)
            {
                var searchRow = 1;
                var matrix = eventForm.ComboBoxes["3"].GetDataSourceValueAsString() == "I" ? eventForm.Matrixes["38"] : eventForm.Matrixes["39"];

                var selectedRow = matrix.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);
                if (selectedRow != -1)
                {
                    searchRow = selectedRow + 1;
                }

                if (selectedRow == matrix.RowCount)
                {
                    searchRow = 1;
                }

                var firstColumn = matrix.Columns["0"];
                var itemCodeColumn = matrix.Columns["1"];
                // The three extra columns are null unless combo "3" holds "I", which the null
                // checks below guard. Column "1" is used in both branches.
                var itemNameColumn = eventForm.ComboBoxes["3"].GetDataSourceValueAsString() == "I" ? matrix.Columns["2"] : null;
                var quantityColumn = eventForm.ComboBoxes["3"].GetDataSourceValueAsString() == "I" ? matrix.Columns["3"] : null;
                var whsColumn = eventForm.ComboBoxes["3"].GetDataSourceValueAsString() == "I" ? matrix.Columns["4"] : null;

                while (foundLine == false && searchRow <= matrix.RowCount && searchRow != selectedRow)
                {
                    Notification.StatusbarWarning(Translation.SearchingLine + " " + searchRow + "/" + matrix.RowCount);
                    // GetLineData is called first so that the GetDataSourceValueAsString reads
                    // below return this row's values.
                    matrix.GetLineData(searchRow);
                    if (eventForm.ComboBoxes["3"].GetDataSourceValueAsString() == "I")
                    {
                        var itemCode = string.Empty;
                        if (itemCodeColumn.Visible)
                        {
                            itemCode = itemCodeColumn.GetDataSourceValueAsString().ToLowerInvariant();
                        }

                        var itemName = string.Empty;
                        if (itemNameColumn != null && itemNameColumn.Visible)
                        {
                            itemName = itemNameColumn.GetDataSourceValueAsString().ToLowerInvariant();
                        }

                        var quantity = string.Empty;
                        if (quantityColumn != null && quantityColumn.Visible)
                        {
                            quantity = quantityColumn.GetDataSourceValueAsString().ToLowerInvariant();
                        }

                        var whsCode = string.Empty;
                        if (whsColumn != null && whsColumn.Visible)
                        {
                            whsCode = whsColumn.GetDataSourceValueAsString().ToLowerInvariant();
                        }

                        // A hit in any of item code, name, quantity or warehouse text selects the
                        // row. Quantity is matched as text, so a term of 5 also matches a quantity
                        // text of 15.
                        if (itemCode.IndexOf(searchString) != -1 || itemName.IndexOf(searchString) != -1 || quantity.IndexOf(searchString) != -1 || whsCode.IndexOf(searchString) != -1)
                        {
                            foundLine = true;
                            matrix.ClearSelections();
                            firstColumn.Focus(searchRow);
                        }
                    }
                    else
                    {
                        // In this branch column "1" is compared even when hidden, unlike the item
                        // branch, which skips hidden columns.
                        var accountCode = itemCodeColumn.GetDataSourceValueAsString().ToLowerInvariant();
                        if (accountCode.IndexOf(searchString) != -1)
                        {
                            foundLine = true;
                            matrix.ClearSelections();
                            firstColumn.Focus(searchRow);
                        }
                    }

                    if (selectedRow != -1 && searchRow == matrix.RowCount && searchRow > selectedRow)
                    {
                        searchRow = 1;
                    }
                    else
                    {
                        searchRow++;
                    }
                }

                if (foundLine)
                {
                    searchRow--;
                    if (searchRow == 0) searchRow = matrix.RowCount;
                    Notification.StatusbarSuccess(Translation.LineFoundOnPosition + ": " + searchRow);
                    return;
                }

                Notification.StatusbarWarning(string.Format(Translation.NoLineContainingFound, searchString));
                return;
            }

            Notification.StatusbarWarning(Translation.NothingWasEnteredInTheSearchField);
        }

        private static void DesignLineSearchOnDocuments(B1Form eventForm)
        {
            // Builds the same three controls as XML items, with smaller default widths scaled by
            // FontSize / 10 as in the pick list layout. They are applied to the form in one call
            // at the end.
            int leftWidth = 60;
            int leftHeight = 14;
            int mainWidth = 75;
            int mainHeight = 14;
            int butWidth = 50;
            int butHeight = 14;

            var currentClientFontSize = ClientConfiguration.CurrentConfiguration.FontSize;
            if (10 != currentClientFontSize)
            {
                double resize = Convert.ToDouble(currentClientFontSize) / Convert.ToDouble(10);

                leftWidth = Convert.ToInt32(resize * leftWidth);
                leftHeight = Convert.ToInt32(resize * leftHeight);
                mainWidth = Convert.ToInt32(resize * mainWidth);
                mainHeight = Convert.ToInt32(resize * mainHeight);
                butWidth = Convert.ToInt32(resize * butWidth);
                butHeight = Convert.ToInt32(resize * butHeight);
            }

            var userdatasourceSearch = new XmlUserDatasource(Userdatasource.Search, BoDataType.dt_LONG_TEXT, 100);
            var edtZoekOpLijnNr = new XmlEditText(EditText.Search)
                                      {
                                          Description = Translation.SearchField,
                                          DataBindTable = string.Empty,
                                          DatabindAlias = Userdatasource.Search,
                                          Width = mainWidth,
                                          Height = mainHeight,
                                          TabOrder = 9999,
                                          AffectsFormMode = false
                                      };

            var lblZoekOpLijnNr = new XmlStaticText(StaticText.Search, Translation.SearchLine) { Width = leftWidth, Height = leftHeight, LinkTo = EditText.Search };

            var btnZoekenOpLijnNr = new XmlButton(Button.Search, SboTranslation.Search) { Width = butWidth, Height = butHeight };

            var xmlGui3 = new XmlGuiGenerator();
            xmlGui3.AddUserDatasource(userdatasourceSearch);
            xmlGui3.AddItem(edtZoekOpLijnNr);
            xmlGui3.AddItem(lblZoekOpLijnNr);
            xmlGui3.AddItem(btnZoekenOpLijnNr);

            if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
            {
                // The label sits 5 units beside item "138", and the field and button chain from
                // it, mirrored to the left for Hebrew.
                lblZoekOpLijnNr.PlaceRightTo(eventForm, "138", 5);
                edtZoekOpLijnNr.PlaceRightTo(lblZoekOpLijnNr);
                btnZoekenOpLijnNr.PlaceRightTo(edtZoekOpLijnNr, 2);
            }
            else
            {
                lblZoekOpLijnNr.PlaceLeftTo(eventForm, "138", 5);
                edtZoekOpLijnNr.PlaceLeftTo(lblZoekOpLijnNr);
                btnZoekenOpLijnNr.PlaceLeftTo(edtZoekOpLijnNr, 2);
            }

            // When SboVersion.Raw is at or above 881316, each control is raised by its own height;
            // e.g. at font size 10 the 14-unit label moves up 14 units.
            if (SboVersion.Raw >= 881316)
            {
                lblZoekOpLijnNr.Top -= leftHeight;
                edtZoekOpLijnNr.Top -= mainHeight;
                btnZoekenOpLijnNr.Top -= butHeight;
            }

            // Nothing appears on the form until Apply sends the generated XML to the form with
            // this UniqueID, so all placement changes must come before it.
            xmlGui3.Apply(eventForm.UniqueID);
        }

        /// <summary>
        /// Registers form load, item press and key down for one shared list of form types, and
        /// nothing when UseLineSearch is off. The list also names types such as "65213" and "720"
        /// that HandleItemEvent's switch does not act on. A type added to the switch should be
        /// added to all three lists so its load, press and Enter events are requested.
        /// </summary>
        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (!config.Documents.UseLineSearch) return;

            eventFilter.Add(BoEventTypes.et_FORM_LOAD,
                            "65213",
                            "65214",
                            "720",
                            "721",
                            "149",
                            "60091",
                            "65300",
                            "65308",
                            "140",
                            "139",
                            "180",
                            "179",
                            "133",
                            "60090",
                            "60092",
                            "65309",
                            "65301",
                            "141",
                            "540000988",
                            "142",
                            "181",
                            "182",
                            "143",
                            "85");
            eventFilter.Add(BoEventTypes.et_ITEM_PRESSED,
                            "65213",
                            "65214",
                            "720",
                            "721",
                            "149",
                            "60091",
                            "65300",
                            "65308",
                            "140",
                            "139",
                            "180",
                            "179",
                            "133",
                            "60090",
                            "60092",
                            "65309",
                            "65301",
                            "141",
                            "540000988",
                            "142",
                            "181",
                            "182",
                            "143",
                            "85");
            eventFilter.Add(BoEventTypes.et_KEY_DOWN,
                            "65213",
                            "65214",
                            "720",
                            "721",
                            "149",
                            "60091",
                            "65300",
                            "65308",
                            "140",
                            "139",
                            "180",
                            "179",
                            "133",
                            "60090",
                            "60092",
                            "65309",
                            "65301",
                            "141",
                            "540000988",
                            "142",
                            "181",
                            "182",
                            "143",
                            "85");
        }
    }
}
