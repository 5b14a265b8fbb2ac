/*
 * Shows the result of a SQL query in a grid form and lets the user group and collapse rows,
 * refresh, follow links from cells, or pick rows whose values are copied into another open form.
 * OpenForm gets the form layout from DesignForm, adds buttons for the options it receives and
 * calls ShowResultData. ShowResultData runs the query, applies the column format string through
 * SetFormat and stores the query and display options in the form's user datasources. Refresh, the
 * auto-refresh timer and the link handler all read those datasources back, so they depend on one
 * successful load. When a select target is set, SelectValueFromSqlReport writes the selected rows
 * into the parent form whose UID was stored, then closes the report.
 */
namespace UniversalFunctions.Functions.SqlReport.View
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Timers;
    using UniversalFunctions.Functions.SqlReport.Model;
    using SBO.QuariFen;
    using SBO.Businesslogic;
    using SBO.DataAccess;
    using SBO.Enviroment;
    using SBO.ID;
    using SBO.Logging;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItemCollections;
    using SBO.UI.FormItems;
    using Shared.Control;
    using UniversalFunctions.Control;
    using SBO.QuariFen.LRF;
    using SBO.QuariFen.Model;
    using SBO.QuariFen.View;
    using UniversalFunctions.LRF;
    using UniversalFunctions.View;

    /// <summary>
    /// Item and right-click handlers act only when the event's form type equals FormType; the menu
    /// handler is keyed by its own menu UID instead.
    /// </summary>
    public class SqlReportForm : SBO.QuariFen.ModuleFormAdapter
    {
        /// <summary>
        /// One form type is used for the XML layout, the event filters and the right-click check.
        /// </summary>
        public const string FormType = "BOY_41_SQLREPORT";
        /// <summary>
        /// Holds one pair per auto-refreshing form: the form's unique ID and its timer. The list is
        /// shared by all report forms, so every access locks the list itself. AutoRefreshElapsed
        /// finds a pair by comparing timer references, not by its key.
        /// </summary>
        private static readonly List<KeyValuePair<string, Timer>> Timers = new List<KeyValuePair<string, Timer>>();

        /// <summary>
        /// These UIDs name the user datasources that carry a report's state between events.
        /// ShowResultData and SetFormat write the query and display options; OpenForm writes the
        /// select target, parent form UID and universal function code after a successful load.
        /// </summary>
        private struct UserDatasource
        {
            public const string Format = "BOY_5";
            public const string ExecutedSql = "BOY_7";
            public const string CollapsLevel = "BOY_8";
            public const string StartCollapsed = "BOY_9";
            public const string ParentFormUid = "BOY_11";
            public const string SelectDataTarget = "BOY_12";
            public const string UniversalFunctionCode = "BOY_15";
        }

        private struct Grids
        {
            public const string View = "BOY_1";
        }

        private struct Datatables
        {
            public const string View = "BOY_2";
        }

        /// <summary>
        /// Which of these buttons exist depends on the options OpenForm received, so an
        /// IsItemPressed branch can only fire for a button that was added.
        /// </summary>
        private struct Buttons
        {
            public const string Collaps = "BOY_3";
            public const string Expand = "BOY_4";
            public const string Refresh = "BOY_6";
            public const string Select = "BOY_10";
            public const string SelectAll = "BOY_13";
            public const string SelectNone = "BOY_14";
        }

        /// <summary>
        /// A format style with this prefix marks a column whose link opens the universal function
        /// named after the prefix. Styles are upper-cased before the code is read, so lb:abc names
        /// the code ABC.
        /// </summary>
        private const string SpecialLinkButtonPrefix = "LB:";
        /// <summary>
        /// This is the suffix of styles such as OINV_DRAFT; the link handler strips it to get the
        /// table name it uses to look up the draft.
        /// </summary>
        private const string DraftKeyword = "_DRAFT";

        public SqlReportForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Branches are tried in order and at most one runs per event, so an event matching several
        /// conditions is handled by the first. Selection, double-click and item-pressed branches
        /// act after the client has processed the event. Link-pressed and click branches act before
        /// it, so they can still change the selection mode or cancel the default link.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // The base adapter can pass events of other forms; only this report's form type is
            // handled.
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Buttons.Collaps))
                {
                    eventForm.Grids[Grids.View].Rows.CollapseAll();
                }
                else if (pVal.IsItemPressed(Buttons.Expand))
                {
                    eventForm.Grids[Grids.View].Rows.ExpandAll();
                }
                else if (pVal.IsItemPressed(Buttons.Select))
                {
                    SelectValueFromSqlReport(eventForm);
                }
                else if (pVal.EventType == SAPbouiCOM.BoEventTypes.et_DOUBLE_CLICK &&
                         !pVal.BeforeAction &&
                         pVal.ItemUID == Grids.View && pVal.Row != -1)
                {
                    // A double-click only confirms a selection when the report was opened as a
                    // picker; in viewer mode it does nothing here.
                    if (!string.IsNullOrEmpty(eventForm.UserDatasources[UserDatasource.SelectDataTarget].ValueAsString))
                    {
                        SelectValueFromSqlReport(eventForm);
                    }
                }
                else if (pVal.EventType == SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED && !pVal.BeforeAction &&
                         pVal.ItemUID == Grids.View && pVal.Row != -1 &&
                         pVal.ColUID != "RowsHeader")
                {
                    // A pressed cell selects exactly that row and replaces any earlier selection;
                    // presses in the row header column are left to the grid.
                    SelectLine(pVal, eventForm);
                }
                else if (pVal.IsFormResized(eventForm))
                {
                    try
                    {
                        // Freeze batches the column resize, and UnFreeze sits in finally so a
                        // failure cannot leave the form frozen. AutoResizeColumns is skipped for a
                        // grid that has no columns.
                        eventForm.Freeze();
                        B1Grid grid = eventForm.Grids[Grids.View];
                        if (grid.Columns.Count > 0)
                        {
                            grid.AutoResizeColumns();
                        }
                    }
                    finally
                    {
                        eventForm.UnFreeze();
                    }
                }
                else if (pVal.IsItemPressed(Buttons.Refresh))
                {
                    Refresh(eventForm);
                }
                else if (pVal.EventType == SAPbouiCOM.BoEventTypes.et_MATRIX_LINK_PRESSED && pVal.BeforeAction &&
                         pVal.ItemUID == Grids.View)
                {
                    try
                    {
                        // This runs before the client's own link handling. On failure, the
                        // translated text is used as a format string twice: the whole exception
                        // goes to the log and only its message goes to the message box.
                        SqlReportActivateLinkedButton(pVal, eventForm, AddonData);
                    }
                    catch (Exception exp)
                    {
                        string info = Translation.CouldNotActivateTheUniversalLinkButtonGoldenArrowDueToAnIncorrectConfiguration;
                        Log.WriteDefaultLogEntry(string.Format(info, exp));
                        Notification.MessageBox(string.Format(info, exp.Message));
                    }
                }
                else if (pVal.ItemUID == Grids.View && pVal.EventType == SAPbouiCOM.BoEventTypes.et_CLICK && pVal.BeforeAction)
                {
                    // Before the click is processed, selection is switched off for title-row
                    // clicks and turned back on for data rows.
                    DynamicallyEnableAndDisableSelectionMode(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.SelectAll))
                {
                    SelectAll(eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.SelectNone))
                {
                    SelectNone(eventForm);
                }
            }
        }

        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            // Only super users get the extra context-menu entry. It is added in the before-action
            // pass of the right-click and removed again in the after-action pass.
            if (UserInformation.CurrentUser.IsSuperUser)
            {
                switch (eventForm.TypeEx)
                {
                    case FormType:

                        if (pVal.BeforeAction)
                        {
                            string resourceFolder = AddonData.GetAddonResourceFolder();
                            // The icon path is only built here from the add-on resource folder;
                            // the file is not checked.
                            string imgPath = string.Format("{0}\\edit_sql_report.bmp", resourceFolder);
                            RightClickController.GetRightClickMenuItemParent().AddMenuItem("BOY_41_EQSLR", Translation.EditThisSqlReportConfiguration, imgPath);
                        }
                        else
                        {
                            B1MenuItem.RemoveMenuItem("BOY_41_EQSLR");
                        }

                        break;
                }
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            // This reacts to the entry added in EventRightClick after the client has handled the
            // click. It opens the configuration of the universal function that produced this
            // report.
            switch (pVal.MenuUID)
            {
                case "BOY_41_EQSLR":
                    if (!pVal.BeforeAction)
                    {
                        OpenUniversalFunction(eventForm);
                    }
                    break;
            }
        }

        private static void OpenUniversalFunction(B1Form eventForm)
        {
            // This reads the code stored by OpenForm; an empty code is passed on as it is.
            string universalFunctionCode = eventForm.UserDatasources[UserDatasource.UniversalFunctionCode].ValueAsString;
            ConfigurationForm.OpenForm(universalFunctionCode);
        }

        /// <summary>
        /// Clears every selected row while the form is frozen. The mode is forced to single first,
        /// which also undoes the none mode that a title click may have left.
        /// </summary>
        private static void SelectNone(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                B1Grid grid = eventForm.Grids[Grids.View];
                grid.SelectionMode = SAPbouiCOM.BoMatrixSelect.ms_Single;
                grid.Rows.SelectedRows.Clear();
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Selects every grid row. Groups are expanded before Rows.Count is read, so the range is
        /// taken over the expanded grid rather than only the rows visible under collapsed groups.
        /// </summary>
        private static void SelectAll(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                B1Grid grid = eventForm.Grids[Grids.View];
                grid.SelectionMode = SAPbouiCOM.BoMatrixSelect.ms_Single;
                grid.Rows.ExpandAll();
                grid.Rows.SelectedRows.AddRange(0, grid.Rows.Count);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Clearing before adding leaves exactly one selected row, the clicked one. The mode is
        /// reset to single because a title click may have set it to none.
        /// </summary>
        private static void SelectLine(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Grid grid = eventForm.Grids[Grids.View];
            grid.SelectionMode = SAPbouiCOM.BoMatrixSelect.ms_Single;
            grid.Rows.SelectedRows.Clear();
            grid.Rows.SelectedRows.Add(pVal.Row);
        }

        /// <summary>
        /// pVal.Row is -1 for the column title row. On data rows the mode is only raised from none
        /// to single, so a mode that is already set stays as it is.
        /// </summary>
        private static void DynamicallyEnableAndDisableSelectionMode(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Grid grid = eventForm.Grids[Grids.View];
            if (pVal.Row == -1)
            {
                grid.SelectionMode = SAPbouiCOM.BoMatrixSelect.ms_None;
            }
            else
            {
                if (grid.SelectionMode == SAPbouiCOM.BoMatrixSelect.ms_None)
                {
                    grid.SelectionMode = SAPbouiCOM.BoMatrixSelect.ms_Single;
                }
            }
        }

        /// <summary>
        /// Re-runs the stored query with the stored collapse level, start flag and format, so
        /// changed data shows up with the same links, sums and captions as at open. The form is
        /// unfrozen only on success; when the query fails, ShowResultData has already closed the
        /// form.
        /// </summary>
        private static void Refresh(B1Form eventForm)
        {
            eventForm.Freeze();

            string executedSql = eventForm.UserDatasources[UserDatasource.ExecutedSql].ValueAsString;
            string format = eventForm.UserDatasources[UserDatasource.Format].ValueAsString;
            int collapsLevel = eventForm.UserDatasources[UserDatasource.CollapsLevel].ValueAsInteger;
            bool startCollapsed = eventForm.UserDatasources[UserDatasource.StartCollapsed].ValueAsBoolean;

            if (ShowResultData(executedSql, collapsLevel, startCollapsed, format, eventForm,
                               eventForm.Grids[Grids.View]))
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Returns the form from the stored XML layout when GetFromXml yields one. Otherwise it
        /// builds the empty shell in code and saves it as XML, so later calls take the first path.
        /// Size, buttons and data are all set later by OpenForm.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form f = B1Form.GetFromXml(FormType);

            if (f == null)
            {
                f = new B1Form(Translation.Result, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 10, 10, false);
                f.UserDatasources.Add(UserDatasource.ExecutedSql, SAPbouiCOM.BoDataType.dt_LONG_TEXT);
                f.UserDatasources.Add(UserDatasource.CollapsLevel, SAPbouiCOM.BoDataType.dt_SHORT_NUMBER);
                f.UserDatasources.Add(UserDatasource.Format, SAPbouiCOM.BoDataType.dt_LONG_TEXT);
                // StartCollapsed is a one-character text field that is read and written through
                // ValueAsBoolean.
                f.UserDatasources.Add(UserDatasource.StartCollapsed, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                f.UserDatasources.Add(UserDatasource.SelectDataTarget, SAPbouiCOM.BoDataType.dt_LONG_TEXT);
                // These lengths cap what can be stored: a parent form UID of up to 254 characters
                // and a universal function code of up to 30.
                f.UserDatasources.Add(UserDatasource.ParentFormUid, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                f.UserDatasources.Add(UserDatasource.UniversalFunctionCode, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 30);
                f.AddUniversalLinkButton();
                B1DataTable dt = f.DataTables.Add(Datatables.View);
                // The grid starts at 10 by 10; OpenForm then resizes it to fit the requested form
                // size.
                B1Grid grid = f.Grids.Add(Grids.View, dt, 10, 10, SAPbouiCOM.BoMatrixSelect.ms_Single);
                grid.Move(5, 5);
                f.SaveToXML();
            }

            return f;
        }

        /// <summary>
        /// Opens a report. width and height size the form, collapslevel and startCollaped control
        /// grouping, and format is the column format string parsed by SetFormat. An empty
        /// selectDataTarget opens a plain viewer; any other value turns the form into a picker that
        /// writes into the form with UID selectDataParentFormUid. An autoRefreshSeconds above zero
        /// starts a refresh timer.
        /// </summary>
        public static void OpenForm(string sql, int width, int height, int collapslevel, bool startCollaped, string title, string format, string stateStr, RefreshOption refreshOption, string selectDataTarget, string selectDataParentFormUid, int autoRefreshSeconds, string universalFunctionCode)
        {
            SAPbouiCOM.BoFormStateEnum state;
            // The two-letter codes RE, MI and MA pick the restored, minimized and maximized
            // states. Any other value, null included, falls back to restored.
            switch (stateStr)
            {
                case "RE":
                    state = SAPbouiCOM.BoFormStateEnum.fs_Restore;
                    break;
                case "MI":
                    state = SAPbouiCOM.BoFormStateEnum.fs_Minimized;
                    break;
                case "MA":
                    state = SAPbouiCOM.BoFormStateEnum.fs_Maximized;
                    break;
                default:
                    state = SAPbouiCOM.BoFormStateEnum.fs_Restore;
                    break;
            }

            B1Form f = DesignForm();
            f.Title = title;

            // This stays false until the data loads, and the finally block unfreezes only then,
            // because a failed load has already closed the form.
            bool openForm = false;

            try
            {
                f.Freeze();
                f.Width = width;
                f.Height = height;

                B1Grid grid = f.Grids[Grids.View];
                // The grid keeps a fixed margin: an 800 by 600 form gets a 775 by 530 grid, which
                // leaves room at the bottom for the buttons.
                grid.Width = f.Width - 25;
                grid.Height = f.Height - 70;

                B1Button selectNoneButton = null;
                B1Button selectAllButton = null;

                // Only an empty string means viewer mode; a null target takes the picker branch.
                // In viewer mode the only button has UID 2, and no handler in this class checks
                // that UID.
                if (selectDataTarget == string.Empty)
                {
                    f.Buttons.AddOk("2", SboTranslation.Close);
                }
                else
                {
                    f.Buttons.AddOk(Buttons.Select, SboTranslation.Select);
                    f.Buttons.AddCancel();
                    selectNoneButton = f.Buttons.AddBottomRight(Buttons.SelectNone, SboTranslation.SelectNone);
                    selectAllButton = f.Buttons.Add(Buttons.SelectAll, SboTranslation.SelectAll);
                }

                // Buttons are chained leftwards from the bottom-right corner: Expand, then
                // Collapse, then Refresh. Without grouping, Refresh takes the corner itself.
                if (collapslevel != 0)
                {
                    f.Buttons.AddBottomRight(Buttons.Expand, SboTranslation.Expand);
                    f.Buttons.Add(Buttons.Collaps, SboTranslation.Collapse).PlaceLeftTo(Buttons.Expand);
                    if (refreshOption != RefreshOption.NoRefresh)
                    {
                        f.Buttons.Add(Buttons.Refresh, SboTranslation.Refresh).PlaceLeftTo(Buttons.Collaps);
                    }
                }
                else if (refreshOption != RefreshOption.NoRefresh)
                {
                    f.Buttons.AddBottomRight(Buttons.Refresh, SboTranslation.Refresh);
                }

                // SelectNone goes next to Refresh only when refreshOption is exactly Refresh.
                // Otherwise it goes next to Collapse when grouping is on, and in any other case it
                // keeps the bottom-right spot that AddBottomRight gave it.
                if (selectAllButton != null && selectNoneButton != null && refreshOption == RefreshOption.Refresh)
                {
                    selectNoneButton.PlaceLeftTo(Buttons.Refresh);
                }
                else if (selectNoneButton != null && collapslevel != 0)
                {
                    selectNoneButton.PlaceLeftTo(Buttons.Collaps);
                }

                if (selectAllButton != null)
                {
                    // SelectAll always sits left of SelectNone; OpenForm creates both buttons or
                    // neither.
                    selectAllButton.PlaceLeftTo(selectNoneButton);
                }

                if (Addon.CurrentRunningLanguage == SAPbouiCOM.BoLanguages.ln_Hebrew)
                {
                    f.AddSupportForHebrewLanguage();
                }

                // The data loads while the form is still frozen. The select target, parent UID and
                // function code are stored only after the load succeeds, so a failed load leaves
                // nothing half set.
                openForm = ShowResultData(sql, collapslevel, startCollaped, format, f, grid);

                if (openForm)
                {
                    f.UserDatasources[UserDatasource.SelectDataTarget].ValueAsString = selectDataTarget;
                    f.UserDatasources[UserDatasource.ParentFormUid].ValueAsString = selectDataParentFormUid;
                    f.UserDatasources[UserDatasource.UniversalFunctionCode].ValueAsString = universalFunctionCode;
                    f.State = state;

                    // The interval is in milliseconds. For example, 30 seconds gives 30000. The
                    // timer is tied to this form's UID so that the Elapsed handler can find the
                    // form. Elapsed fires on a pool thread, so the refresh is posted to the thread
                    // that opened the form (the UI thread), where every other event of the form runs.
                    if (autoRefreshSeconds > 0)
                    {
                        var timer = new Timer(autoRefreshSeconds * 1000);
                        System.Threading.SynchronizationContext uiContext = System.Threading.SynchronizationContext.Current;
                        timer.Elapsed += (sender, e) =>
                        {
                            if (uiContext != null) uiContext.Post(state => AutoRefreshElapsed(sender, e), null);
                            else AutoRefreshElapsed(sender, e);
                        };
                        timer.Start();
                        lock (Timers)
                        {
                            Timers.Add(new KeyValuePair<string, Timer>(f.UniqueID, timer));
                        }
                    }
                }
            }
            finally
            {
                if (openForm)
                {
                    f.UnFreeze();
                }
            }
        }

        /// <summary>
        /// Runs on the thread that opened the form, or on a timer thread when that thread has no
        /// synchronization context; the shared list is locked either way. The loop walks backwards
        /// so that a closed form's pair can be removed without skipping the next entry.
        /// </summary>
        private static void AutoRefreshElapsed(object sender, ElapsedEventArgs e)
        {
            lock (Timers)
            {
                for (int i = Timers.Count - 1; i >= 0; i--)
                {
                    var pair = Timers[i];
                    if (pair.Value == sender)
                    {
                        string formUID = pair.Key;
                        // While the form is open, each tick re-runs its stored query. Once the
                        // form is closed, the timer is closed, which stops further ticks, and its
                        // pair is removed from the list.
                        if (B1Form.IsFormOpen(formUID))
                        {
                            Refresh(B1Form.GetForm(formUID));
                        }
                        else
                        {
                            pair.Value.Close();
                            Timers.Remove(pair);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the query into the form's data table and shapes the grid. It returns false only
        /// when the query itself fails, after showing the SQL error form and closing the report. A
        /// format error instead unfreezes the form and throws. On success it saves the query, the
        /// clamped collapse level and the start flag for Refresh.
        /// </summary>
        private static bool ShowResultData(string sql, int collapslevel, bool startCollaped, string format, B1Form f, B1Grid grid)
        {
            B1DataTable dt = f.DataTables[Datatables.View];

            try
            {
                dt.ExecuteQuery(sql);
            }
            catch (Exception exp)
            {
                SqlErrorForm.OpenForm(new SqlErrorException("Error showing SQL Report", sql, exp));
                f.Close();
                return false;
            }

            // Every column is made read-only before the format is applied, so an EDIT style is the
            // only way a column becomes editable.
            int columns = grid.Columns.Count;
            for (int i = 0; i < columns; ++i) grid.Columns[i].Editable = false;

            // The collapse level is clamped to the range 0 to the column count: 5 with 3 columns
            // gives 3, and -2 gives 0. The clamped value is the one that gets stored.
            if (collapslevel > columns) collapslevel = columns;
            if (collapslevel < 0) collapslevel = 0;
            grid.CollapseLevel = collapslevel;

            if (startCollaped)
            {
                grid.Rows.CollapseAll();
            }

            // An empty format skips SetFormat, so the Format datasource is not written on this
            // path.
            if (format != string.Empty)
            {
                try
                {
                    SetFormat(f, dt, grid, format);
                }
                catch (Exception exp)
                {
                    // The form is unfrozen before the rethrow so that a bad format string does not
                    // leave the report frozen; the original exception is kept as the inner
                    // exception.
                    f.UnFreeze();
                    throw new Exception(string.Format(Translation.ErrorSettingFormatOfSqlReport, exp.Message), exp);
                }
            }

            // Sorting is enabled after formatting, over the column count taken before SetFormat
            // ran.
            for (int i = 0; i < columns; i++)
            {
                grid.Columns[i].TitleObject.Sortable = true;
            }

            grid.AutoResizeColumns();

            Notification.StatusbarSuccess(Translation.DataLoaded);

            f.UserDatasources[UserDatasource.ExecutedSql].ValueAsString = sql;
            f.UserDatasources[UserDatasource.CollapsLevel].ValueAsInteger = collapslevel;
            f.UserDatasources[UserDatasource.StartCollapsed].ValueAsBoolean = startCollaped;

            return true;
        }

        /// <summary>
        /// Parses the format string and applies each style to its column. Entries are separated by
        /// ';'; each is a 1-based column number followed by bracketed styles separated by '|', for
        /// example 3[OCRD|RIGHT];5[SUM]. Styles are matched case-insensitively. The raw string is
        /// stored first so the link handler can parse it again on every click.
        /// </summary>
        private static void SetFormat(B1Form f, B1DataTable b1DataTable, B1Grid grid, string format)
        {
            f.UserDatasources[UserDatasource.Format].ValueAsString = format;

            // A trailing ';' is cut so that Split yields no empty last entry. An empty entry in
            // the middle has no '[' and makes the Substring below throw.
            if (format.EndsWith(";"))
            {
                format = format.Substring(0, format.Length - 1);
            }

            string[] formatToArray = format.Split(';');

            foreach (string formatPair in formatToArray)
            {
                // For 3[OCRD|SUM] the offset is 3 and the style length is 11 - 1 - 2 = 8, which
                // drops '[' and the closing ']' and leaves OCRD|SUM. An entry without '[' makes
                // IndexOf return -1, and Substring then throws.
                string formatOffset = formatPair.Substring(0, formatPair.IndexOf("["));
                string formatStyle = formatPair.Substring(formatPair.IndexOf("[") + 1, formatPair.Length - formatOffset.Length - 2);
                // Column numbers are 1-based in the format, so 3 addresses grid column index 2,
                // which is taken as an edit-text column.
                int colIndex = Convert.ToInt32(formatOffset) - 1;
                B1GridColumnEditText b1GridColumn = grid.EditTextColumns[colIndex];
                string[] formatStyleToArray = formatStyle.Split('|');

                foreach (string stylePart in formatStyleToArray)
                {
                    // Styles are matched upper-cased, but CAP: takes its caption from the original
                    // part, so the caption keeps its case.
                    string style = stylePart.ToUpperInvariant();
                    switch (style)
                    {
                        // Table-name styles set a fixed linked object type on the column. Several
                        // styles share 143, which SqlReportActivateLinkedButton treats as a column
                        // whose link it must resolve itself.
                        case "OCRD":
                            b1GridColumn.LinkedObjectType = "2";
                            break;
                        case "OITM":
                            b1GridColumn.LinkedObjectType = "4";
                            break;
                        case "OACT":
                            b1GridColumn.LinkedObjectType = "1";
                            break;
                        case "OOPR":
                            b1GridColumn.LinkedObjectType = "97";
                            break;
                        case "OCLG":
                            b1GridColumn.LinkedObjectType = "33";
                            break;
                        case "OPKL":
                            b1GridColumn.LinkedObjectType = "156";
                            break;
                        case "OHEM":
                            b1GridColumn.LinkedObjectType = "171";
                            break;
                        case "OSCL":
                            b1GridColumn.LinkedObjectType = "191";
                            break;
                        case "OCTR":
                            b1GridColumn.LinkedObjectType = "190";
                            break;
                        case "OSLT":
                            b1GridColumn.LinkedObjectType = "189";
                            break;
                        case "OINS":
                            b1GridColumn.LinkedObjectType = "176";
                            break;
                        case "OFCT":
                            b1GridColumn.LinkedObjectType = "198";
                            break;
                        // These table names, every *_DRAFT style and every LB: style all map to
                        // 143, so their links are resolved by SqlReportActivateLinkedButton and
                        // not by the client.
                        case "OJDT":
                        case "OQUT":
                        case "ORDR":
                        case "ODLN":
                        case "ORDN":
                        case "OINV":
                        case "ORIN":
                        case "OPQT":
                        case "OPOR":
                        case "OPDN":
                        case "ORPD":
                        case "OPCH":
                        case "ORPC":
                        case "ORCT":
                        case "OVPM":
                        case "OIGN":
                        case "OIGE":
                        case "OWOR":
                        case "OWTR":
                        case "OCPR":
                        case "ODPI":
                        case "ODPO":
                        case "OIPF":
                            b1GridColumn.LinkedObjectType = "143";
                            break;
                        case "SUM":
                            // Uses the grid's built-in column sum when the client version supports
                            // it; otherwise a totals row is appended to the data table.
                            if (SboVersion.IsGridAndMatrixSumColumnSupported())
                            {
                                SetSumInfromationTheNewWay(grid, colIndex);
                            }
                            else
                            {
                                SetSumInformationOldWay(b1DataTable, colIndex, false);
                            }
                            break;
                        case "RIGHT":
                            b1GridColumn.RightJustified = true;
                            break;
                        case "EDIT":
                            // This re-enables editing for this one column after ShowResultData
                            // made every column read-only.
                            b1GridColumn.Editable = true;
                            break;
                        // The _ENTRY styles set the linked object type directly, so the client
                        // follows the link itself without the custom lookup.
                        case "OJDT_ENTRY":
                            b1GridColumn.LinkedObjectType = "30";
                            break;
                        case "OQUT_ENTRY":
                            b1GridColumn.LinkedObjectType = "23";
                            break;
                        case "ORDR_ENTRY":
                            b1GridColumn.LinkedObjectType = "17";
                            break;
                        case "ODLN_ENTRY":
                            b1GridColumn.LinkedObjectType = "15";
                            break;
                        case "ORDN_ENTRY":
                            b1GridColumn.LinkedObjectType = "16";
                            break;
                        case "OINV_ENTRY":
                            b1GridColumn.LinkedObjectType = "13";
                            break;
                        case "ORIN_ENTRY":
                            b1GridColumn.LinkedObjectType = "14";
                            break;
                        case "OPOR_ENTRY":
                            b1GridColumn.LinkedObjectType = "22";
                            break;
                        case "OPQT_ENTRY":
                            b1GridColumn.LinkedObjectType = "540000006";
                            break;
                        case "OPDN_ENTRY":
                            b1GridColumn.LinkedObjectType = "20";
                            break;
                        case "ORPD_ENTRY":
                            b1GridColumn.LinkedObjectType = "21";
                            break;
                        case "OPCH_ENTRY":
                            b1GridColumn.LinkedObjectType = "18";
                            break;
                        case "ORPC_ENTRY":
                            b1GridColumn.LinkedObjectType = "19";
                            break;
                        case "ORCT_ENTRY":
                            b1GridColumn.LinkedObjectType = "24";
                            break;
                        case "OVPM_ENTRY":
                            b1GridColumn.LinkedObjectType = "46";
                            break;
                        case "OIGN_ENTRY":
                            b1GridColumn.LinkedObjectType = "59";
                            break;
                        case "OIGE_ENTRY":
                            b1GridColumn.LinkedObjectType = "60";
                            break;
                        case "OWTR_ENTRY":
                            b1GridColumn.LinkedObjectType = "67";
                            break;
                        case "OWOR_ENTRY":
                            b1GridColumn.LinkedObjectType = "202";
                            break;
                        case "OCRD_DRAFT":
                        case "OITM_DRAFT":
                        case "OACT_DRAFT":
                        case "OOPR_DRAFT":
                        case "OCLG_DRAFT":
                        case "OPKL_DRAFT":
                        case "OHEM_DRAFT":
                        case "OSCL_DRAFT":
                        case "OCTR_DRAFT":
                        case "OSLT_DRAFT":
                        case "OINS_DRAFT":
                        case "OFCT_DRAFT":
                        case "OJDT_DRAFT":
                        case "OQUT_DRAFT":
                        case "ORDR_DRAFT":
                        case "ODLN_DRAFT":
                        case "ORDN_DRAFT":
                        case "OINV_DRAFT":
                        case "ORIN_DRAFT":
                        case "OPQT_DRAFT":
                        case "OPOR_DRAFT":
                        case "OPDN_DRAFT":
                        case "ORPD_DRAFT":
                        case "OPCH_DRAFT":
                        case "ORPC_DRAFT":
                        case "ORCT_DRAFT":
                        case "OVPM_DRAFT":
                        case "OIGN_DRAFT":
                        case "OIGE_DRAFT":
                        case "OWTR_DRAFT":
                        case "OWOR_DRAFT":
                        case "OCPR_DRAFT":
                        case "ODPI_DRAFT":
                        case "ODPO_DRAFT":
                        case "OIPF_DRAFT":
                            b1GridColumn.LinkedObjectType = "143";
                            break;
                        // DRAFT_ENTRY also links directly, and the link handler skips this style
                        // when it parses the styles of a 143 column.
                        case "DRAFT_ENTRY":
                            b1GridColumn.LinkedObjectType = "112";
                            break;
                        default:
                            // An LB: style sets 143 and leaves the switch. Text after the
                            // four-character CAP: prefix becomes the column title, so CAP:Total
                            // Due gives the title Total Due. Any other unknown style is ignored.
                            if (style.StartsWith(SpecialLinkButtonPrefix))
                            {
                                b1GridColumn.LinkedObjectType = "143";
                                break;
                            }
                            if (style.StartsWith("CAP:"))
                            {
                                b1GridColumn.TitleObject.Caption = stylePart.Substring(4);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Switches the column to an edit-text column and asks the grid to show an automatic sum.
        /// The column is fetched again after the type change and cast to EditTextColumn, which is
        /// where ColumnSetting lives.
        /// </summary>
        private static void SetSumInfromationTheNewWay(B1Grid grid, int colIndex)
        {
            SAPbouiCOM.GridColumn gridColumn = grid.InnerGrid.Columns.Item(colIndex);
            gridColumn.Type = SAPbouiCOM.BoGridColumnType.gct_EditText;
            SAPbouiCOM.EditTextColumn editTextColumn = (SAPbouiCOM.EditTextColumn) grid.InnerGrid.Columns.Item(colIndex);
            editTextColumn.ColumnSetting.SumType = SAPbouiCOM.BoColumnSumType.bst_Auto;
        }

        /// <summary>
        /// Older clients get a totals row instead. The column is summed over every data row and the
        /// total is written into a new last row. Integer types are summed as int and decimal-like
        /// types as double, so 2.5, 3 and 4.5 give 10. Other column types add no row. This class
        /// always passes false, so each SUM column appends a row of its own.
        /// </summary>
        private static void SetSumInformationOldWay(B1DataTable b1DataTable, int colIndex, bool sumRowAdded)
        {
            bool intSum = false;
            bool doubleSum = false;
            int intSumTotal = 0;
            double doubleSumTotal = 0;

            switch (b1DataTable.Columns.Item(colIndex).Type)
            {
                case SAPbouiCOM.BoFieldsType.ft_Integer:
                case SAPbouiCOM.BoFieldsType.ft_ShortNumber:
                    intSum = true;
                    // The Select index k walks every row, and the row object itself is not used.
                    // An int total past the int range makes Sum throw OverflowException, which
                    // ShowResultData reports as a format error.
                    intSumTotal = b1DataTable.Rows.Select((t, k) => b1DataTable.GetValueAsInteger(colIndex, k)).Sum();
                    break;
                case SAPbouiCOM.BoFieldsType.ft_Quantity:
                case SAPbouiCOM.BoFieldsType.ft_Rate:
                case SAPbouiCOM.BoFieldsType.ft_Percent:
                case SAPbouiCOM.BoFieldsType.ft_Price:
                case SAPbouiCOM.BoFieldsType.ft_Sum:
                case SAPbouiCOM.BoFieldsType.ft_Measure:
                case SAPbouiCOM.BoFieldsType.ft_Float:
                    doubleSum = true;
                    doubleSumTotal = b1DataTable.Rows.Select((t, k) => b1DataTable.GetValueAsDouble(colIndex, k)).Sum();
                    break;
            }

            if (doubleSum)
            {
                if (sumRowAdded == false)
                {
                    b1DataTable.Rows.Add();
                }
                // Rows.Count - 1 is the row that was just added.
                b1DataTable.SetValue(colIndex, b1DataTable.Rows.Count - 1, doubleSumTotal);
            }
            else if (intSum)
            {
                if (sumRowAdded == false)
                {
                    b1DataTable.Rows.Add();
                }
                b1DataTable.SetValue(colIndex, b1DataTable.Rows.Count - 1, intSumTotal);
            }
        }

        /// <summary>
        /// Handles link arrows only for columns whose linked object type is 143; other columns keep
        /// the client's default link. It finds the clicked column's 1-based position, re-parses the
        /// stored format for that column's styles and reads the cell value. It then opens, in order
        /// of preference, the universal function from an LB: style, the draft from a *_DRAFT style,
        /// or the object from any other style.
        /// </summary>
        private static void SqlReportActivateLinkedButton(B1ItemEvent pVal, B1Form eventForm, AddonData addonData)
        {
            B1Grid grid = eventForm.Grids[Grids.View];

            string linkType = grid.EditTextColumns[pVal.ColUID].LinkedObjectType;

            if (linkType == "143")
            {
                int columnIndex = 0;
                int fieldGridIndex = -1;
                bool foundColumnIndex = false;

                // The position of the grid column is found by UID and made 1-based so it can be
                // compared with the column numbers in the format string.
                while (!foundColumnIndex && columnIndex < grid.Columns.Count)
                {
                    if (grid.Columns[columnIndex].UniqueID == pVal.ColUID)
                    {
                        foundColumnIndex = true;
                        fieldGridIndex = columnIndex + 1;
                    }
                    else
                    {
                        columnIndex++;
                    }
                }

                if (fieldGridIndex != -1)
                {
                    string sqlFormat = eventForm.UserDatasources[UserDatasource.Format].ValueAsString;
                    // Empty entries are dropped here, so a trailing ';' needs no separate handling
                    // as it does in SetFormat.
                    string[] formatToArray = sqlFormat.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    string objectCode = string.Empty;
                    string draftTableName = string.Empty;
                    string universalFunctionCode = string.Empty;

                    foreach (string formatPair in formatToArray)
                    {
                        string formatOffset = formatPair.Substring(0, formatPair.IndexOf("["));
                        string formatStyle = formatPair.Substring(formatPair.IndexOf("[") + 1, formatPair.Length - formatOffset.Length - 2);
                        // This stays 1-based to match fieldGridIndex.
                        int colIndex = Convert.ToInt32(formatOffset);
                        if (colIndex == fieldGridIndex)
                        {
                            string[] formatStyleToArray = formatStyle.Split('|');
                            // Parts are upper-cased once here. A CAP: part ends the scan of this
                            // column, so styles written after a caption are not read.
                            foreach (string stylePart in formatStyleToArray.Select(stylePart => stylePart.ToUpperInvariant()))
                            {
                                if (stylePart.ToUpperInvariant().StartsWith("CAP:")) break;
                                switch (stylePart)
                                {
                                    // Styles with no role in resolving the link are skipped. Every
                                    // other part is an LB: code, a *_DRAFT table or the object
                                    // code, and a later part of the same kind overwrites an
                                    // earlier one.
                                    case "OCRD":
                                        continue;
                                    case "OITM":
                                        continue;
                                    case "OACT":
                                        continue;
                                    case "OOPR":
                                        continue;
                                    case "OCLG":
                                        continue;
                                    case "OPKL":
                                        continue;
                                    case "OHEM":
                                        continue;
                                    case "OSCL":
                                        continue;
                                    case "OCTR":
                                        continue;
                                    case "OSLT":
                                        continue;
                                    case "SUM":
                                        continue;
                                    case "RIGHT":
                                        continue;
                                    case "OINS":
                                        continue;
                                    case "DRAFT_ENTRY":
                                        continue;
                                }

                                // The LB: code comes out upper-case because the parts were
                                // upper-cased above. A draft style loses its suffix, so OINV_DRAFT
                                // gives the table OINV.
                                if (stylePart.StartsWith(SpecialLinkButtonPrefix))
                                {
                                    universalFunctionCode = stylePart.Substring(3);
                                }
                                else
                                    if (stylePart.ToUpperInvariant().Contains(DraftKeyword.ToUpperInvariant()))
                                        draftTableName = stylePart.Replace(DraftKeyword, string.Empty);
                                    else
                                        objectCode = stylePart;
                            }
                        }
                    }

                    // The grid row is mapped to its data table row, since grouping makes the two
                    // differ; a group row maps to -1 and is replaced by the row under it.
                    int index = grid.GetDataTableRowIndex(pVal.Row);
                    index = CorrectIndexIfNotBeingALeaf(grid, pVal, index);

                    string value = eventForm.DataTables[Datatables.View].GetValueAsString(pVal.ColUID, index);

                    // An empty cell opens nothing, but the event is still cancelled below.
                    if (value != string.Empty)
                    {
                        // An LB: code wins only when that universal function exists; otherwise the
                        // draft branch and then the object-code branch are tried.
                        if (!string.IsNullOrEmpty(universalFunctionCode) && UniversalFunctionController.ExistUniversalFunction(universalFunctionCode))
                        {
                            Module.ActivateUniversalFunction(addonData, pVal, eventForm, universalFunctionCode);
                        }
                        else if (!string.IsNullOrEmpty(draftTableName))
                        {
                            // The cell holds the draft's document number. The query finds its
                            // DocEntry in ODRF for the object type of the table name, with single
                            // quotes doubled inside the literal, and the draft opens under the
                            // fixed object type 112.
                            string query = string.Format("SELECT DocEntry FROM ODRF WHERE DocNum = '{0}' AND ObjType = '{1}'", value.Replace("'", "''"), ObjectType.GetFromTable(draftTableName));
                            int docEntry = DataLayer.GetValueAsInteger(query);
                            eventForm.ActivateUniversalLinkButton("112", docEntry);
                        }
                        else if (objectCode != string.Empty)
                        {
                            string s;
                            // GetLinkedButtonEntry turns the value and object code into an entry,
                            // and through s into the object type to open. Nothing opens when it
                            // returns an empty entry.
                            string docEntry = Function.GetLinkedButtonEntry(value, objectCode, out s);
                            if (docEntry != string.Empty && linkType != string.Empty)
                            {
                                eventForm.ActivateUniversalLinkButton(s, docEntry);
                            }
                        }
                    }
                }

                // Cancelling the event stops the client's own handling of the link for every 143
                // column, even when nothing above opened.
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// When the clicked grid row has no data row (-1) and is a group row rather than a leaf,
        /// the next grid row's index is used, so a click on group row 4 reads data from grid row 5.
        /// A leaf row with -1 keeps -1.
        /// </summary>
        private static int CorrectIndexIfNotBeingALeaf(B1Grid grid, B1ItemEvent pVal, int index)
        {
            if (index == -1 && !grid.Rows.IsLeaf(pVal.Row))
            {
                index = grid.GetDataTableRowIndex(pVal.Row + 1);
            }
            return index;
        }

        /// <summary>
        /// Copies the selected rows into the parent form named by the stored UID, following the
        /// stored select target, then closes the report. A single row is written with its
        /// occurrence options honoured; for several rows the occurrence is ignored. The parent form
        /// stays frozen during the writes, and any exception shows a message and leaves the report
        /// open.
        /// </summary>
        private static void SelectValueFromSqlReport(B1Form eventForm)
        {
            UserDatasourceCollection userDatasourceCollection = eventForm.UserDatasources;
            string parentFormUID = userDatasourceCollection[UserDatasource.ParentFormUid].ValueAsString;
            string selectDataTarget = userDatasourceCollection[UserDatasource.SelectDataTarget].ValueAsString;
            B1Form f = null;

            try
            {
                f = B1Form.GetForm(parentFormUID);
                f.Freeze();
                B1Grid grid = eventForm.Grids[Grids.View];
                B1GridSelectedRows rows = grid.Rows.SelectedRows;
                int count = rows.Count;
                if (count > 0)
                {
                    B1DataTable b1DataTable = grid.DataTable;

                    // Rows are read in selection order, and a row that maps to no data row (-1),
                    // such as a group row, is skipped.
                    if (count == 1)
                    {
                        int index = grid.GetDataTableRowIndex(rows.Item(0, SAPbouiCOM.BoOrderType.ot_SelectionOrder));
                        if (index != -1)
                        {
                            SelectValueFromSqlReportSetdata(f, b1DataTable, index, false, selectDataTarget);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < count; i++)
                        {
                            // Progress is shown every tenth row, so 25 rows give the messages
                            // 1/25, 11/25 and 21/25.
                            if (i % 10 == 0)
                            {
                                Notification.StatusbarWarning(string.Format("{0}... ({1}/{2})", Translation.SelectingDataPleaseWait, i + 1, count));
                            }
                            int index = grid.GetDataTableRowIndex(rows.Item(i, SAPbouiCOM.BoOrderType.ot_SelectionOrder));
                            if (index != -1)
                            {
                                SelectValueFromSqlReportSetdata(f, b1DataTable, index, true, selectDataTarget);
                            }
                        }
                    }

                    // The report closes only when at least one row was selected; with none
                    // selected it stays open and nothing is written.
                    eventForm.Close();
                }

                f.UnFreeze();

                Notification.StatusbarClear();
            }
            catch (Exception exp)
            {
                Notification.MessageBox(Translation.ErrorSelectingData + ": " + exp.Message);
                if (f != null)
                {
                    f.UnFreeze();
                }
            }
        }

        /// <summary>
        /// Writes one data row into the target form. The target string is ';'-separated and
        /// positional: entry n receives data table column n, and empty entries only move to the
        /// next column, so A;;B writes column 0 to A and column 2 to B. DynamicItemData splits each
        /// entry into item, column, type and occurrence. A failure on one entry shows a message,
        /// and the next entry still runs.
        /// </summary>
        private static void SelectValueFromSqlReportSetdata(B1Form targetForm, B1DataTable dt, int selectedIndex, bool multipleRows, string targetArguments)
        {
            string[] arName = targetArguments.Split(';');
            int columIndex = 0;
            bool firstTimeOpen = true;

            foreach (string columnArg in arName)
            {
                if (columnArg != string.Empty)
                {
                    string itemType, item, column, columnType, occurrence;
                    DynamicItemData.GetItemColumnAndTypeByKeyword(columnArg, out itemType, out item, out column,
                                                                  out columnType, out occurrence);

                    object dtValue;

                    // The value is read typed by columnType, which is compared case-sensitively
                    // here but upper-cased for the matrix write below.
                    switch (columnType)
                    {
                        case "DATE":
                            dtValue = dt.GetValueAsDateTime(columIndex, selectedIndex);
                            break;
                        case "NUMBER":
                        case "CURRENCY":
                            dtValue = dt.GetValueAsDouble(columIndex, selectedIndex);
                            break;
                        default:
                            dtValue = dt.GetValueAsString(columIndex, selectedIndex);
                            break;
                    }

                    try
                    {
                        // Empty values are skipped and leave the target field unchanged.
                        if (string.IsNullOrEmpty(dtValue.ToString()))
                        {
                            columIndex++;
                            continue;
                        }

                        // An entry with no item is read but not written.
                        if (item != string.Empty)
                        {
                            B1Item targetItem = targetForm.Items[item];

                            // A column other than "0" means a matrix or grid target; "0" means a
                            // single field.
                            if (column != "0")
                            {
                                switch (targetItem.Type)
                                {
                                    case SAPbouiCOM.BoFormItemTypes.it_MATRIX:
                                        B1Matrix matrix = new B1Matrix(targetItem.InnerItem, targetForm);
                                        int rowIndex = -1;

                                        if (occurrence != string.Empty && multipleRows == false)
                                        {
                                            switch (occurrence)
                                            {
                                                case "FIRST":
                                                    rowIndex = 1;
                                                    break;
                                                case "LAST":
                                                    rowIndex = matrix.VisualRowCount;
                                                    break;
                                                case "LAST-1":
                                                    rowIndex = matrix.VisualRowCount - 1;
                                                    break;
                                                case "SELECTED":
                                                    {
                                                        int selectedRow = matrix.GetNextSelectedRow(-1, SAPbouiCOM.BoOrderType.ot_SelectionOrder);
                                                        if (selectedRow == -1) break;
                                                        rowIndex = selectedRow;
                                                        break;
                                                    }
                                                case "FOCUSED":
                                                    B1ColumnCellPosition ccp = matrix.GetCellFocus();
                                                    if (ccp == null) break;
                                                    rowIndex = ccp.RowIndex;
                                                    break;
                                                default:
                                                    int index;
                                                    if (int.TryParse(occurrence, out index))
                                                        rowIndex = index;
                                                    break;
                                            }
                                        }
                                        else if (rowIndex == -1)
                                        {
                                            rowIndex = matrix.VisualRowCount;
                                            if (!firstTimeOpen && AutoLineAdded(targetForm, item))
                                            {
                                                rowIndex--;
                                            }
                                        }

                                        switch (columnType.ToUpperInvariant())
                                        {
                                            // Dates go into matrix cells as yyyyMMdd and numbers
                                            // in invariant culture, so 1234.5 stays 1234.5
                                            // whatever the user's locale.
                                            case "DATE":
                                                DateTime dtDate = Convert.ToDateTime(dtValue);
                                                matrix.Columns[column].SetValue(rowIndex, dtDate.ToString("yyyyMMdd"));
                                                break;
                                            case "NUMBER":
                                            case "CURRENCY":
                                                double dtDouble = Convert.ToDouble(dtValue, CultureInfo.InvariantCulture);
                                                matrix.Columns[column].SetValue(rowIndex, dtDouble.ToString(CultureInfo.InvariantCulture));
                                                break;
                                            default:
                                                matrix.Columns[column].SetValue(rowIndex, dtValue.ToString());
                                                break;
                                        }
                                        break;
                                    // Grid targets are accepted, but nothing is written to them.
                                    case SAPbouiCOM.BoFormItemTypes.it_GRID:
                                        break;
                                }

                                // This flag is set after any column entry, so only the first such
                                // entry of a row uses the line without the one-line step back.
                                firstTimeOpen = false;
                            }
                            else
                            {
                                switch (targetItem.Type)
                                {
                                    case SAPbouiCOM.BoFormItemTypes.it_EDIT:
                                    case SAPbouiCOM.BoFormItemTypes.it_EXTEDIT:
                                        B1EditText etext = new B1EditText(targetItem.InnerItem, targetForm);
                                        // Edit fields get typed values through ValueAsDateTime and
                                        // ValueAsDouble rather than text, so the display format is
                                        // left to the field.
                                        switch (columnType)
                                        {
                                            case "DATE":
                                                etext.ValueAsDateTime = Convert.ToDateTime(dtValue);
                                                break;
                                            case "NUMBER":
                                            case "CURRENCY":
                                                etext.ValueAsDouble = Convert.ToDouble(dtValue);
                                                break;
                                            default:
                                                etext.ValueAsString = dtValue.ToString();
                                                break;
                                        }
                                        break;
                                    case SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX:
                                        B1CheckBox chkbox = new B1CheckBox(targetItem.InnerItem, targetForm);
                                        // Check boxes and option buttons change only when the
                                        // value equals their on or off value; any other value
                                        // leaves them as they are.
                                        if (dtValue.ToString() == chkbox.ValOn)
                                        {
                                            chkbox.Checked = true;
                                        }
                                        else if (dtValue.ToString() == chkbox.ValOff)
                                        {
                                            chkbox.Checked = false;
                                        }
                                        break;
                                    case SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX:
                                        B1ComboBox combo = new B1ComboBox(targetItem.InnerItem, targetForm);
                                        // The combo entry is chosen by its value, not by its
                                        // description.
                                        combo.SelectByValue(dtValue.ToString());
                                        break;
                                    case SAPbouiCOM.BoFormItemTypes.it_PICTURE:
                                        B1PictureBox picture = new B1PictureBox(targetItem.InnerItem, targetForm);
                                        picture.Picture = dtValue.ToString();
                                        break;
                                    case SAPbouiCOM.BoFormItemTypes.it_OPTION_BUTTON:
                                        B1OptionBtn opbtn = new B1OptionBtn(targetItem.InnerItem, targetForm);
                                        if (dtValue.ToString() == opbtn.ValOn)
                                        {
                                            opbtn.Selected = true;
                                        }
                                        else if (dtValue.ToString() == opbtn.ValOff)
                                        {
                                            opbtn.Selected = false;
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        Notification.MessageBox(Translation.ErrorSelectingData + ": " + exp.Message);
                    }

                    columIndex++;
                }
                else
                {
                    columIndex++;
                }
            }
        }

        /// <summary>
        /// Tells whether the default matrix line should step back one line for entries after the
        /// first. Only the listed item on each listed form type returns false; every other item
        /// returns true, including other items on those same forms.
        /// </summary>
        private static bool AutoLineAdded(B1Form targetForm, string item)
        {
            switch (targetForm.TypeEx)
            {
                case "BOY_ABON_MAIN":
                    if (item == "BOY_46")
                    {
                        return false;
                    }
                    break;
                case "134":
                    if (item == "107" ||
                        item == "178")
                    {
                        return false;
                    }
                    break;
            }
            return true;
        }
    }
}
