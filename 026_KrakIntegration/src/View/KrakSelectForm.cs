/*
 * Shows a fixed-size SAP Business One window that lists up to 100 Krak search matches in a
 * read-only grid, lets the user pick one, and hands the chosen business partner back to the form
 * that opened it. OpenForm builds or reloads the window through DesignForm, stores the caller's
 * form uid and row in two hidden static texts, and fills the data table behind the grid. EventItem
 * sends the OK button and double-clicks to ChooseAndCloseKrakSelectWindow. That method reads the
 * hidden values, rebuilds a KrakBusinesspartner from the selected row, closes the window and then
 * updates the caller according to its form type. The nested structs hold the item and column uids
 * that tie designing, filling and reading together.
 */
using System;
using KrakIntegration.Model;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;
using DataColumn = SAPbouiCOM.DataColumn;

namespace KrakIntegration.View
{
    /// <summary>
    /// The instance methods only handle events, while opening, designing and reading the window are
    /// static, so the handlers pass the event form around instead of keeping state in fields.
    /// </summary>
    public class KrakSelectForm : ModuleFormAdapter
    {
        /// <summary>
        /// Serves as the form type, the grid item uid (the same value as Grid.Resultat) and the
        /// name column uid, so every lookup through FormType reaches the grid or the Firmanavn
        /// column.
        /// </summary>
        public const string FormType = "BOY_24_01";

        public KrakSelectForm(AddonData addonData) 
            : base(addonData)
        {
        }

        /// <summary>
        /// Runs the base handling first, then acts only on events from this form type. A
        /// double-click both selects the clicked row and confirms, so the chosen row is the one
        /// clicked rather than any earlier selection.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType) // KrakSelectForm
            {
                if (pVal.IsItemPressed("1"))
                {
                    ChooseAndCloseKrakSelectWindow(eventForm);
                }

                // Selecting on a single click keeps the grid selection in step with the row the
                // user touched, which is what the keyboard handlers and
                // FillKrakBpFromKrakSelectWindow read.
                if (ResultatGridRowKrakSelect(pVal) && pVal.EventType == BoEventTypes.et_CLICK)
                {
                    eventForm.Grids[KrakSelectForm.FormType].Rows.SelectedRows.Add(pVal.Row);
                }

                if (ResultatGridRowKrakSelect(pVal) && pVal.EventType == BoEventTypes.et_DOUBLE_CLICK)
                {
                    eventForm.Grids[KrakSelectForm.FormType].Rows.SelectedRows.Add(pVal.Row);

                    ChooseAndCloseKrakSelectWindow(eventForm);
                }

                // Keys are handled after the action; each case reads the first selected row,
                // shifts it, and clamps it to the grid bounds before selecting it.
                if (pVal.EventType == BoEventTypes.et_FORM_KEY_DOWN && !pVal.BeforeAction)
                {
                    // http://msdn.microsoft.com/en-us/library/ms927178.aspx
                    switch (pVal.CharPressed)
                    {
                        case 40: // Down arrow, move selection next
                        {
                            var grid = eventForm.Grids[KrakSelectForm.FormType];
                            int row = grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                            // Clamped to the last row: with 5 rows and row 4 selected, Min(5, 4)
                            // keeps row 4.
                            row = Math.Min(row + 1, grid.Rows.Count - 1);
                            grid.Rows.SelectedRows.Add(row);
                            break;
                        }

                        case 38: // Up arrow, move selection previous
                        {
                            var grid = eventForm.Grids[KrakSelectForm.FormType];
                            int row = grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                            // Clamped at the top: from row 0, Max(-1, 0) stays at 0.
                            row = Math.Max(row - 1, 0);
                            grid.Rows.SelectedRows.Add(row);
                            break;
                        }

                        case 34: // PageDown, move 19 down
                        {
                            var grid = eventForm.Grids[KrakSelectForm.FormType];
                            int row = grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                            // Jumps 19 rows but never past the end: from row 10 in a 25-row grid,
                            // Min(29, 24) lands on row 24.
                            row = Math.Min(row + 19, grid.Rows.Count - 1);
                            grid.Rows.SelectedRows.Add(row);
                            break;
                        }

                        case 33: // PageUp, move 19 up
                        {
                            var grid = eventForm.Grids[KrakSelectForm.FormType];
                            int row = grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                            // From row 7, Max(-12, 0) lands on the first row.
                            row = Math.Max(row - 19, 0);
                            grid.Rows.SelectedRows.Add(row);
                            break;
                        }
                    }
                }
            }
        }

        #region Form helpers

        /// <summary>
        /// Overload for callers with no row context; "-1" is stored as the parent row and reaches
        /// UpdateParentFormAfterKrakSelect as -1 after Convert.ToInt32.
        /// </summary>
        public static void OpenForm(string parentUid, KrakBpSearchResult krakBPs)
        {
            OpenForm(parentUid, "-1", krakBPs);
        }

        /// <summary>
        /// The parent uid and row go into hidden static texts because the static choose handler
        /// receives only this form and must find the caller from it.
        /// </summary>
        public static void OpenForm(string parentUid, string parentRow, KrakBpSearchResult krakBPs)
        {
            var f = DesignForm();

            var dt_Resultat = f.DataTables[KrakSelectForm.DataTable.Resultat.Uid];
            var g_Resultat = f.Grids[KrakSelectForm.FormType];
            f.StaticTexts[StaticText.ParentUid].Caption = parentUid;
            f.StaticTexts[StaticText.ParentRow].Caption = parentRow;

            // Titles are set on every open, including when DesignForm returned a form reloaded
            // from XML rather than a freshly built one.
            g_Resultat.Columns[KrakSelectForm.FormType].Title = "Navn";
            g_Resultat.Columns[DataTable.Resultat.Column.Adresse].Title = "Adresse";
            g_Resultat.Columns[DataTable.Resultat.Column.Postnr].Title = "Postnr";
            g_Resultat.Columns[DataTable.Resultat.Column.By].Title = "By";
            g_Resultat.Columns[DataTable.Resultat.Column.Telefon].Title = "Telefon";
            g_Resultat.Columns[DataTable.Resultat.Column.CvrNr].Title = "CVR-nummer";
            g_Resultat.AutoResizeColumns();

            // Freeze suspends redraw while rows are added; UnFreeze sits in finally so a failure
            // while filling doesn't leave the window frozen.
            try
            {
                f.Freeze();

                var dc_Firmanavn = dt_Resultat.Columns.Item(KrakSelectForm.FormType);
                var dc_Adresse = dt_Resultat.Columns.Item(DataTable.Resultat.Column.Adresse);
                var dc_Postnr = dt_Resultat.Columns.Item(DataTable.Resultat.Column.Postnr);
                var dc_By = dt_Resultat.Columns.Item(DataTable.Resultat.Column.By);
                var dc_Telefon = dt_Resultat.Columns.Item(DataTable.Resultat.Column.Telefon);
                var dc_CvrNr = dt_Resultat.Columns.Item(DataTable.Resultat.Column.CvrNr);
                var dc_MobilTelefon = dt_Resultat.Columns.Item(DataTable.Resultat.Column.MobilTelefon);
                var dc_KrakUid = dt_Resultat.Columns.Item(DataTable.Resultat.Column.KrakUid);
                var dc_Sted = dt_Resultat.Columns.Item(DataTable.Resultat.Column.Sted);
                var dc_Vej = dt_Resultat.Columns.Item(DataTable.Resultat.Column.Vej);
                var dc_Vejnr = dt_Resultat.Columns.Item(DataTable.Resultat.Column.VejNr);
                var dc_Url = dt_Resultat.Columns.Item(DataTable.Resultat.Column.Url);
                var dc_Email = dt_Resultat.Columns.Item(DataTable.Resultat.Column.Email);

                // i is both the count of rows added and the index of the row just added, so each
                // Rows.Add is followed by writes to the cells at index i.
                int i = 0;
                // With 250 results, rows 0 to 99 are filled and the loop breaks when i reaches
                // 100, dropping the rest.
                foreach (KrakBusinesspartner krakBP in krakBPs.KrakBusinessPartners)
                {
                    // only display 100
                    if (i >= 100)
                        break;

                    dt_Resultat.Rows.Add();
                    dc_Firmanavn.Cells.Item(i).Value = krakBP.BusinesspartnerName;
                    dc_Adresse.Cells.Item(i).Value = krakBP.Address;
                    dc_Postnr.Cells.Item(i).Value = krakBP.PostalCode;
                    dc_By.Cells.Item(i).Value = krakBP.City;
                    dc_Telefon.Cells.Item(i).Value = krakBP.Phone;
                    dc_CvrNr.Cells.Item(i).Value = krakBP.CvrNumber;
                    // The hidden columns carry values the grid doesn't show, so
                    // FillKrakBpFromKrakSelectWindow can return them with the chosen partner.
                    dc_MobilTelefon.Cells.Item(i).Value = krakBP.CellPhone;
                    dc_KrakUid.Cells.Item(i).Value = krakBP.KrakUid;
                    dc_Sted.Cells.Item(i).Value = krakBP.Place;
                    dc_Vej.Cells.Item(i).Value = krakBP.Street;
                    dc_Vejnr.Cells.Item(i).Value = krakBP.StreetNumber;
                    dc_Url.Cells.Item(i).Value = krakBP.Url;
                    dc_Email.Cells.Item(i).Value = krakBP.Email;
                    i++;
                }

                // Preselects the first row so OK and the arrow keys have a selected row to read
                // without the user clicking first.
                g_Resultat.Rows.SelectedRows.Add(0);
                g_Resultat.AutoResizeColumns();

            }
            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Reuses a form definition saved by an earlier call when GetFromXml finds one; otherwise
        /// builds the form and stores it with SaveToXML, so later opens skip the build.
        /// </summary>
        private static B1Form DesignForm()
        {
            var f = B1Form.GetFromXml(KrakSelectForm.FormType);
            if (f != null)
                return f;

            f = new B1Form("Krak opslag: Flere matches", KrakSelectForm.FormType, BoFormBorderStyle.fbs_Fixed, 800, 400);

            // Hidden holders for the caller's uid and row, written by OpenForm and read by
            // ChooseAndCloseKrakSelectWindow.
            var st_ParentUid = f.StaticTexts.Add(StaticText.ParentUid, string.Empty);
            st_ParentUid.Visible = false;

            var st_ParentRow = f.StaticTexts.Add(StaticText.ParentRow, string.Empty);
            st_ParentRow.Visible = false;

            // All 13 columns are alphanumeric with size 100; the first uses FormType, which is the
            // same value as Column.Firmanavn.
            var dt_Resultat = f.DataTables.Add(KrakSelectForm.DataTable.Resultat.Uid);
            dt_Resultat.Columns.Add(KrakSelectForm.FormType, BoFieldsType.ft_AlphaNumeric, 100);
            dt_Resultat.Columns.Add(DataTable.Resultat.Column.Adresse, BoFieldsType.ft_AlphaNumeric, 100);
            dt_Resultat.Columns.Add(DataTable.Resultat.Column.Postnr, BoFieldsType.ft_AlphaNumeric, 100);
            dt_Resultat.Columns.Add(DataTable.Resultat.Column.By, BoFieldsType.ft_AlphaNumeric, 100);
            dt_Resultat.Columns.Add(DataTable.Resultat.Column.Telefon, BoFieldsType.ft_AlphaNumeric, 100);
            dt_Resultat.Columns.Add(DataTable.Resultat.Column.CvrNr, BoFieldsType.ft_AlphaNumeric, 100);
            dt_Resultat.Columns.Add(DataTable.Resultat.Column.MobilTelefon, BoFieldsType.ft_AlphaNumeric, 100);
            dt_Resultat.Columns.Add(DataTable.Resultat.Column.KrakUid, BoFieldsType.ft_AlphaNumeric, 100);
            dt_Resultat.Columns.Add(DataTable.Resultat.Column.Sted, BoFieldsType.ft_AlphaNumeric, 100);
            dt_Resultat.Columns.Add(DataTable.Resultat.Column.Vej, BoFieldsType.ft_AlphaNumeric, 100);
            dt_Resultat.Columns.Add(DataTable.Resultat.Column.VejNr, BoFieldsType.ft_AlphaNumeric, 100);
            dt_Resultat.Columns.Add(DataTable.Resultat.Column.Url, BoFieldsType.ft_AlphaNumeric, 100);
            dt_Resultat.Columns.Add(DataTable.Resultat.Column.Email, BoFieldsType.ft_AlphaNumeric, 100);

            // Single-selection grid added under Grid.Resultat, whose value matches the FormType
            // used for every later grid lookup.
            var g_Resultat = f.Grids.Add(Grid.Resultat, dt_Resultat, 775, 330, BoMatrixSelect.ms_Single);
            // Only the six shown columns are made read-only; the remaining seven are hidden below.
            g_Resultat.Columns[KrakSelectForm.FormType].Editable = false;
            g_Resultat.Columns[DataTable.Resultat.Column.Adresse].Editable = false;
            g_Resultat.Columns[DataTable.Resultat.Column.Postnr].Editable = false;
            g_Resultat.Columns[DataTable.Resultat.Column.By].Editable = false;
            g_Resultat.Columns[DataTable.Resultat.Column.Telefon].Editable = false;
            g_Resultat.Columns[DataTable.Resultat.Column.CvrNr].Editable = false;

            g_Resultat.Columns[DataTable.Resultat.Column.MobilTelefon].Visible = false;
            g_Resultat.Columns[DataTable.Resultat.Column.KrakUid].Visible = false;
            g_Resultat.Columns[DataTable.Resultat.Column.Sted].Visible = false;
            g_Resultat.Columns[DataTable.Resultat.Column.Vej].Visible = false;
            g_Resultat.Columns[DataTable.Resultat.Column.VejNr].Visible = false;
            g_Resultat.Columns[DataTable.Resultat.Column.Url].Visible = false;
            g_Resultat.Columns[DataTable.Resultat.Column.Email].Visible = false;

            // The OK button gets uid "1", the id EventItem checks to confirm the choice.
            f.Buttons.AddOk("1", "Selekter");
            f.Buttons.AddCancel();

            g_Resultat.Move(5, 5);

            f.SupportedModes = BoAutoFormMode.afm_Ok;

            f.SaveToXML();

            return f;
        }

        /// <summary>
        /// The parent uid, parent row and selected partner are all read before Close, because the
        /// static texts and data table belong to this window. A parent form that is no longer open
        /// becomes null, and the update then does nothing.
        /// </summary>
        static void ChooseAndCloseKrakSelectWindow(B1Form eventForm)
        {
            var parentFormUid = eventForm.StaticTexts[StaticText.ParentUid].Caption;
            var parentForm = B1Form.IsFormOpen(parentFormUid, false) ? B1Form.GetForm(parentFormUid) : null;
            // The shorter OpenForm overload stores "-1", so this yields -1 when no row was given.
            var parentRow = Convert.ToInt32(eventForm.StaticTexts[StaticText.ParentRow].Caption);

            var kbp = FillKrakBpFromKrakSelectWindow(eventForm); 
            eventForm.Close();
            UpdateParentFormAfterKrakSelect(parentForm, parentRow, kbp);
        }

        /// <summary>
        /// Matches events on the result grid in the before phase that carry a real row; row -1 is
        /// excluded.
        /// </summary>
        private static bool ResultatGridRowKrakSelect(B1ItemEvent pVal)
        {
            return pVal.ItemUID.Equals(KrakSelectForm.FormType) && pVal.BeforeAction && pVal.Row != -1;
        }

        private static KrakBusinesspartner FillKrakBpFromKrakSelectWindow(B1Form krakSelectForm)
        {
            var kbp = new KrakBusinesspartner();
            var dt_Resultat = krakSelectForm.DataTables[KrakSelectForm.DataTable.Resultat.Uid];

            var g_Resultat = krakSelectForm.Grids[KrakSelectForm.FormType];
            // First selected row in row order; the grid is single-select, so this is the row the
            // user picked.
            var row = g_Resultat.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);

            kbp.BusinesspartnerName = dt_Resultat.GetValueAsString(KrakSelectForm.DataTable.Resultat.Column.Firmanavn, row);
            kbp.PostalCode = dt_Resultat.GetValueAsString(KrakSelectForm.DataTable.Resultat.Column.Postnr, row);
            kbp.City = dt_Resultat.GetValueAsString(KrakSelectForm.DataTable.Resultat.Column.By, row);
            kbp.Phone = dt_Resultat.GetValueAsString(KrakSelectForm.DataTable.Resultat.Column.Telefon, row);
            kbp.CvrNumber = dt_Resultat.GetValueAsInteger(KrakSelectForm.DataTable.Resultat.Column.CvrNr, row);

            kbp.CellPhone = dt_Resultat.GetValueAsString(KrakSelectForm.DataTable.Resultat.Column.MobilTelefon, row);
            kbp.KrakUid = dt_Resultat.GetValueAsString(KrakSelectForm.DataTable.Resultat.Column.KrakUid, row);
            kbp.Place = dt_Resultat.GetValueAsString(KrakSelectForm.DataTable.Resultat.Column.Sted, row);
            kbp.StreetNumber = dt_Resultat.GetValueAsString(KrakSelectForm.DataTable.Resultat.Column.VejNr, row);
            kbp.Street = dt_Resultat.GetValueAsString(KrakSelectForm.DataTable.Resultat.Column.Vej, row);
            kbp.Url = dt_Resultat.GetValueAsString(KrakSelectForm.DataTable.Resultat.Column.Url, row);
            kbp.Email = dt_Resultat.GetValueAsString(KrakSelectForm.DataTable.Resultat.Column.Email, row);

            return kbp;
        }

        /// <summary>
        /// Dispatches on the caller's form type, and ignores any other type and a null parent. Only
        /// the NoKrakNumbersBpForm branch uses parentRow.
        /// </summary>
        private static void UpdateParentFormAfterKrakSelect(B1Form parentForm, int parentRow, KrakBusinesspartner kbp)
        {
            if (parentForm != null)
            {
                switch (parentForm.TypeEx)
                {
                    case "BOY_23_01": // QuickCreateBusinessPartnerAdditionsForm
                        QuickCreateBusinessPartnerAdditionsForm.FillQuickCreateWindow(parentForm, kbp);
                        // Activates the quick-create form after filling it.
                        parentForm.Select();
                        break;

                    case "BOY_24_04": // NoKrakNumbersBpForm
                        NoKrakNumbersBpForm.UpdateFromKrakNumbers(parentForm, parentRow, kbp);
                        break;
                }
            }
        }

        #endregion

        #region Design struct

        /// <summary>
        /// Holds the uids for the result data table and its columns. Several column values also
        /// appear as uids in StaticText.
        /// </summary>
        private struct DataTable
        {
            public struct Resultat
            {
                public const string Uid = "BOY_24_02";

                public struct Column
                {
                    /// <summary>
                    /// Same value as FormType, which OpenForm and DesignForm use directly for this
                    /// column.
                    /// </summary>
                    public const string Firmanavn = KrakSelectForm.FormType;
                    public const string Adresse = "BOY_24_02";
                    public const string Postnr = "BOY_24_03";
                    public const string By = "BOY_24_04";
                    public const string Telefon = "BOY_24_05";
                    public const string CvrNr = "BOY_24_06";

                    public const string MobilTelefon = "BOY_24_07";
                    public const string KrakUid = "BOY_24_08";
                    public const string Sted = "BOY_24_09";
                    public const string Vej = "BOY_24_10";
                    public const string VejNr = "BOY_24_11";
                    public const string Url = "BOY_24_12";
                    public const string Email = "BOY_24_13";
                }
            }
        }

        /// <summary>
        /// Equal to FormType; the rest of the code looks the grid up through FormType.
        /// </summary>
        private struct Grid
        {
            public const string Resultat = "BOY_24_01";
        }

        /// <summary>
        /// Uids of the hidden static texts that remember the caller between OpenForm and
        /// ChooseAndCloseKrakSelectWindow.
        /// </summary>
        private struct StaticText
        {
            public const string ParentUid = "BOY_24_03";
            public const string ParentRow = "BOY_24_04";
        }

        #endregion
    }
}
