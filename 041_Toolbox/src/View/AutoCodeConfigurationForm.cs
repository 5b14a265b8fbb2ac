/*
 * Provides a floating configuration form for automatic codes that edits a list of ignore entries
 * in a matrix, together with SQL text for each business-partner category or for items. OpenForm
 * gets the form from DesignForm and binds the matrix to one of two database tables based on the
 * config type. It stores the type, the parent form UID and the four SQL texts in user datasources,
 * then fills the matrix with SetData. EventItem routes presses: AddLine and RemoveLine change only
 * the matrix and its datasource, and RemoveLine records removed codes in a data table. Update
 * writes removals, updates and additions in one transaction, reloads the rows and saves the SQL,
 * then copies it into the parent form's config datasource if that form is open. Every handler
 * reads the config type back from the form, so OpenForm must store it before any event arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.DI;
using SBO.Enviroment;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Toolbox.Control;
using Toolbox.LRF;
using Toolbox.Model;
using AutoCodeConfigurationController = Toolbox.Control.AutoCodeController;

namespace Toolbox.View {
    #region Using

    using SBO.UI;

    #endregion

    /// <summary>
    /// Form for holding the <see cref="AutoCode"/> configuration
    /// </summary>
    public class AutoCodeConfigurationForm : ModuleFormAdapter {

        #region Constants

        /// <summary>
        /// Uid of the form
        /// </summary>
        public const string FormType = "BOY_ACCF";

        /// <summary>
        /// Struct of lines to remove etc.
        /// </summary>
        private struct DataTable {

            /// <summary>
            /// Properties for the data table <see cref="LinesToRemove"/>
            /// </summary>
            public struct LinesToRemove {
                /// <summary>
                /// UID of the datatable, used to identify the table
                /// </summary>
                public const string Uid = "BOY_10";

                /// <summary>
                /// Struct holding information about the different columns in
                /// the table
                /// </summary>
                public struct Columns {
                    /// <summary>
                    /// Code of the row
                    /// </summary>
                    public const string Code = "BOY_11";
                }
            }
        }

        /// <summary>
        /// Struct holding information about the matrix
        /// </summary>
        private struct Matrix {

            /// <summary>
            /// Lines in the matrix
            /// </summary>
            public struct Lines {
                /// <summary>
                /// UID of the lines
                /// </summary>
                public const string Uid = "BOY_1";

                /// <summary>
                /// Structer holding information about the columns in
                /// in the <see cref="Matrix"/>
                /// </summary>
                public struct Columns {
                    /// <summary>
                    /// doc #
                    /// </summary>
                    public const string Hash = "BOY_1a";

                    /// <summary>
                    /// code of the <see cref="BusinessPartner"/> or <see cref="Item"/>
                    /// </summary>
                    public const string Code = "b";

                    /// <summary>
                    /// name of the <see cref="BusinessPartner"/> or <see cref="Item"/>
                    /// </summary>
                    public const string IgnoreName = "BOY_1c";
                }
            }
        }

        /// <summary>
        /// Structer for all folders
        /// </summary>
        private struct Folders {
            /// <summary>
            /// Prefix for all folders on this form
            /// </summary>
            public const string FolderPrefix = "BOY_7";
        }

        /// <summary>
        /// Structer for paner levels
        /// </summary>
        private struct Panelevel {
            /// <summary>
            /// BP lead SQL
            /// </summary>
            public const int BpLeadSql = 1;

            /// <summary>
            /// BP customer SQL
            /// </summary>
            public const int BpCustomerSql = 2;

            /// <summary>
            /// BP supplier SQL
            /// </summary>
            public const int BpSupplierSql = 3;

            /// <summary>
            /// Item sql
            /// </summary>
            public const int ItemSql = 4;
        }

        /// <summary>
        /// Structer for text areas
        /// </summary>
        private struct TextArea {
            /// <summary>
            /// BP Lead sql
            /// </summary>
            public const string BpLeadSql = "BOY_4";

            /// <summary>
            /// BP customer sql
            /// </summary>
            public const string BpCustomerSql = "BOY_5";

            /// <summary>
            /// BP Supplier sql
            /// </summary>
            public const string BpSupplierSql = "BOY_6";

            /// <summary>
            /// Item sql
            /// </summary>
            public const string ItemSql = "BOY_8";
        }

        /// <summary>
        /// Struct holding information about all user datascources
        /// </summary>
        private struct UserDataSource {
            /// <summary>
            /// Config type
            /// </summary>
            public const string ConfigType = "BOY_9";

            /// <summary>
            /// bp lead sql
            /// </summary>
            public const string BpLeadSql = "BOY_12";

            /// <summary>
            /// BP customer sql
            /// </summary>
            public const string BpCustomerSql = "BOY_13";

            /// <summary>
            /// BP supplier sql
            /// </summary>
            public const string BpSupplierSql = "BOY_14";

            /// <summary>
            /// Item sql
            /// </summary>
            public const string ItemSql = "BOY_15";

            /// <summary>
            /// UID of the parent form
            /// </summary>
            public const string ParentFormUid = "BOY_16";
        }

        /// <summary>
        /// Buttons on the form
        /// </summary>
        private struct Buttons {

            /// <summary>
            /// Restore SQL for the given pane
            /// </summary>
            public const string Restore = "BOY_17";

            /// <summary>
            /// Button "Add"
            /// </summary>
            public const string AddIgnore = "BOY_2";

            /// <summary>
            /// Button "Remove"
            /// </summary>
            public const string RemoveIgnore = "BOY_3";
        }

        #endregion

        /// <summary>
        /// Creates the form module
        /// </summary>
        /// <param name="addonData">Addon data</param>
        public AutoCodeConfigurationForm(AddonData addonData) : base(addonData) {
        }

        #region Inherited methodes

        /// <summary>
        /// Handling an event for a given item
        /// </summary>
        /// <param name="pVal">Information about the event</param>
        /// <param name="eventForm">The form in context</param>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm) {
            // Base handling runs first for every item event, before this form's own checks.
            base.EventItem(pVal, eventForm);

            // This call comes before the form type test and passes this form's type and the matrix
            // and first column IDs explicitly.
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Lines.Uid, Matrix.Lines.Columns.Hash);
            // Everything below reacts only to events of this form type.
            if (pVal.FormTypeEx == FormType) {
                #region Handle events

                // Add and remove are checked without an EventState argument, unlike the folder,
                // update and restore checks below, which all use EventState.Before. This chain is
                // separate from the one below, so a single press is tested against both.
                if (pVal.IsItemPressed(Buttons.AddIgnore)) {
                    AddLine(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.RemoveIgnore)) {
                    RemoveLine(pVal, eventForm);
                }

                // Folder IDs are built as prefix, "_" and pane number, so "BOY_7" + "_" + 1 gives
                // "BOY_7_1", which maps to pane level 1. The update branch for item "1" fires only
                // in update mode and before the action, so Update can clear BubbleEvent when
                // saving fails.
                if (pVal.IsItemPressed(Folders.FolderPrefix + "_" + 1,
                    EventState.Before)) {
                    // If the BP lead folder is pressed
                    eventForm.PaneLevel = Panelevel.BpLeadSql;
                }
                else if (pVal.IsItemPressed(Folders.FolderPrefix + "_" + 2,
                    EventState.Before)) {
                    // If the BP customer folder is pressed
                    eventForm.PaneLevel = Panelevel.BpCustomerSql;
                }
                else if (pVal.IsItemPressed(Folders.FolderPrefix + "_" + 3,
                    EventState.Before)) {
                    // If the BP supplier folder is pressed
                    eventForm.PaneLevel = Panelevel.BpSupplierSql;
                }
                else if (pVal.IsItemPressed(Folders.FolderPrefix + "_" + 4,
                    EventState.Before)) {
                    // If the item folder is pressed
                    eventForm.PaneLevel = Panelevel.ItemSql;
                }
                else if (pVal.IsItemPressed("1",
                    BoFormMode.fm_UPDATE_MODE, EventState.Before)) {
                    // If the update button is clicked
                    Update(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.Restore, EventState.Before)) {
                    // Restore is handled before the press action, like the folders.
                    RestoreSql(eventForm);
                }

                #endregion
            }
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Executes a reset of the SQL of the active pane, if the user confirms it
        /// </summary>
        /// <param name="eventForm">Form in context</param>
        private static void RestoreSql(B1Form eventForm) {
            // Nothing changes unless the user confirms. The SQL replaced is the one for the pane
            // currently shown, taken from PaneLevel.
            if (Notification.Prompt(Translation.AreYouSurYouWantToRestoreTheOriginalSQLForTheSelectedTab)) {
                // A pane level outside 1 to 4 matches no case and leaves all SQL untouched, but
                // the form is still switched to update mode below.
                switch (eventForm.PaneLevel) {
                    case Panelevel.BpLeadSql:
                        // Writing the default into the user datasource refreshes the bound text
                        // area only. The database keeps the old SQL until Update runs.
                        eventForm.UserDatasources[UserDataSource.BpLeadSql].ValueAsString = AutoCodeConfigurationController.DefaultLeadSql();
                        break;
                    case Panelevel.BpCustomerSql:
                        eventForm.UserDatasources[UserDataSource.BpCustomerSql].ValueAsString = AutoCodeConfigurationController.DefaultCustomerSql();
                        break;
                    case Panelevel.BpSupplierSql:
                        eventForm.UserDatasources[UserDataSource.BpSupplierSql].ValueAsString = AutoCodeConfigurationController.DefaultSupplierSql();
                        break;
                    case Panelevel.ItemSql:
                        eventForm.UserDatasources[UserDataSource.ItemSql].ValueAsString = AutoCodeConfigurationController.DefaultItemSql();
                        break;
                }
                // Update mode is what the "1" button branch in EventItem requires, so a restored
                // SQL can then be saved.
                eventForm.SwitchToUpdate();
            }
        }

        /// <summary>
        /// Add a line to the form
        /// </summary>
        /// <param name="pVal">Information about the event</param>
        /// <param name="eventForm">Form in context</param>
        private static void AddLine(B1ItemEvent pVal, B1Form eventForm) {
            // The config type stored by OpenForm selects which DB datasource backs the matrix. Any
            // value other than BusinessPartner or Items throws.
            AutoCodeConfigTypes autoCodeConfigType = (AutoCodeConfigTypes)eventForm.UserDatasources[UserDataSource.ConfigType].ValueAsInteger;
            B1DBDatasource ignoreDatasource;
            switch (autoCodeConfigType) {
                case AutoCodeConfigTypes.BusinessPartner:
                    ignoreDatasource = eventForm.DBDatasources["@BOY_TOOLBOX_ACBC"];
                    break;
                case AutoCodeConfigTypes.Items:
                    ignoreDatasource = eventForm.DBDatasources["@BOY_TOOLBOX_ACIC"];
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            
            // The new row exists only in the datasource and matrix until Update runs. Its empty
            // Code is how Update later recognises it as an addition.
            eventForm.Matrixes[Matrix.Lines.Uid].Data.Add(pVal, ignoreDatasource, true, Matrix.Lines.Columns.IgnoreName, false);
        }

        /// <summary>
        /// Update the <see cref="IgnoreCodes"/>
        /// </summary>
        /// <param name="pVal">Information about the event</param>
        /// <param name="eventForm">Form in context</param>
        private static void Update(B1ItemEvent pVal, B1Form eventForm) {
            B1Matrix matrix = eventForm.Matrixes[Matrix.Lines.Uid];
            // The same config type rule as in AddLine applies here.
            AutoCodeConfigTypes autoCodeConfigType = (AutoCodeConfigTypes)eventForm.UserDatasources[UserDataSource.ConfigType].ValueAsInteger;
            B1DBDatasource ignoreDatasource;
            switch (autoCodeConfigType) {
                case AutoCodeConfigTypes.BusinessPartner:
                    ignoreDatasource = eventForm.DBDatasources["@BOY_TOOLBOX_ACBC"];
                    break;
                case AutoCodeConfigTypes.Items:
                    ignoreDatasource = eventForm.DBDatasources["@BOY_TOOLBOX_ACIC"];
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // Flushing copies the user's matrix edits into the DB datasource. Without it, the loop
            // below would read the values from the last load instead of what the user typed.
            matrix.FlushToDataSource();

            // Rows are split three ways. Rows with a Code already exist and are updated, rows
            // without a Code but with ignore text are new, and codes collected by RemoveLine are
            // deleted.
            List<Ignore> toAdd = new List<Ignore>();
            List<Ignore> toUpdate = new List<Ignore>();
            List<string> toRemove = new List<string>();
            B1DataTable removeDt = eventForm.DataTables[DataTable.LinesToRemove.Uid];

            for (int row = 0; row < ignoreDatasource.Size; row++) {
                string code = ignoreDatasource.GetValueAsString("Code", row);
                string ignore = ignoreDatasource.GetValueAsString("U_BOY_IGNORE", row);
                Ignore field = new Ignore(code, ignore);
                // For example, a row with Code "5" goes to toUpdate even if its ignore text is
                // empty, and a row with an empty Code and ignore text "X" goes to toAdd. A row
                // with both values empty is dropped.
                if (!string.IsNullOrEmpty(code)) {
                    toUpdate.Add(field);
                }
                else if (!string.IsNullOrEmpty(ignore)) {
                    toAdd.Add(field);
                }
            }

            // Empty entries in the removal table are skipped.
            for (int row = 0; row < removeDt.Rows.Count; row++) {
                string removeRow = removeDt.GetValueAsString(DataTable.LinesToRemove.Columns.Code, row);
                if (!string.IsNullOrEmpty(removeRow)) {
                    toRemove.Add(removeRow);
                }
            }

            // Removal, update and insert share one transaction, so a failure in any of them rolls
            // back all three.
            Transactions.Start();
            try {
                // Removals run first, then updates, then additions, all inside the same
                // transaction.
                IgnoreController.RemoveIgnore(toRemove, autoCodeConfigType);
                IgnoreController.UpdateIgnore(toUpdate, autoCodeConfigType);
                IgnoreController.AddIgnores(toAdd, autoCodeConfigType);
                // The pending removal list is cleared only after all three controller calls
                // succeed. If any of them throws, the recorded codes stay in the table.
                removeDt.Rows.Clear();
                Transactions.EndAndCommit();
                // Reloading the whole table replaces the in-memory rows with what is now stored,
                // so rows just added come back with their stored Code.
                SetData(eventForm);
            }
            catch (Exception) {
                // On any failure the transaction is rolled back, BubbleEvent is cleared to stop
                // the press, and the exception is rethrown to the caller.
                Transactions.EndAndRollback();
                pVal.BubbleEvent = false;
                throw;
            }

            // The SQL texts are saved only after the ignore list has committed, outside the
            // transaction. BusinessPartner saves all three BP texts in one call, and Items saves
            // only the item text.
            switch (autoCodeConfigType) {
                case AutoCodeConfigTypes.BusinessPartner:
                    // Update sql
                    string customerSql = eventForm.UserDatasources[UserDataSource.BpCustomerSql].ValueAsString;
                    string leadSql = eventForm.UserDatasources[UserDataSource.BpLeadSql].ValueAsString;
                    string supplierSql = eventForm.UserDatasources[UserDataSource.BpSupplierSql].ValueAsString;
                    // The arguments are passed in the order lead, customer, supplier.
                    ConfigurationController.UpdateBpSql(leadSql, customerSql, supplierSql);
                    break;
                case AutoCodeConfigTypes.Items:
                    string itemSql = eventForm.UserDatasources[UserDataSource.ItemSql].ValueAsString;
                    ConfigurationController.UpdateItemSql(itemSql);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // The parent form UID stored by OpenForm is used to push the saved SQL into the
            // parent's config datasource, so the parent shows the new values without reopening. If
            // the parent is closed, nothing is copied.
            string parentFormUid = eventForm.UserDatasources[UserDataSource.ParentFormUid].ValueAsString;
            if (B1Form.IsFormOpen(parentFormUid, false)) {
                B1Form parentForm = B1Form.GetForm(parentFormUid);
                B1DBDatasource parentConfigDatasource = parentForm.DBDatasources["@BOY_TOOLBOX_CONFIG"];
                switch (autoCodeConfigType) {
                    case AutoCodeConfigTypes.BusinessPartner:
                        // Update sql
                        parentConfigDatasource.SetValue("U_BOY_SBPC", eventForm.UserDatasources[UserDataSource.BpCustomerSql].ValueAsString);
                        // Each SQL text goes into its own field of the parent config row. Customer
                        // goes into U_BOY_SBPC just above, lead into U_BOY_SBPL and supplier into
                        // U_BOY_SBPS.
                        parentConfigDatasource.SetValue("U_BOY_SBPL", eventForm.UserDatasources[UserDataSource.BpLeadSql].ValueAsString);
                        parentConfigDatasource.SetValue("U_BOY_SBPS", eventForm.UserDatasources[UserDataSource.BpSupplierSql].ValueAsString);
                        break;
                    case AutoCodeConfigTypes.Items:
                        // Update sql
                        parentConfigDatasource.SetValue("U_BOY_SIM", eventForm.UserDatasources[UserDataSource.ItemSql].ValueAsString);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Remove a row from a matrix
        /// </summary>
        /// <param name="pVal">Information about the event</param>
        /// <param name="eventForm">Form in context</param>
        private static void RemoveLine(B1ItemEvent pVal, B1Form eventForm) {
            B1Matrix matrix = eventForm.Matrixes[Matrix.Lines.Uid];
            // The same config type rule as in AddLine applies here.
            AutoCodeConfigTypes autoCodeConfigType = (AutoCodeConfigTypes)eventForm.UserDatasources[UserDataSource.ConfigType].ValueAsInteger;
            B1DBDatasource ignoreDatasource;
            switch (autoCodeConfigType) {
                case AutoCodeConfigTypes.BusinessPartner:
                    ignoreDatasource = eventForm.DBDatasources["@BOY_TOOLBOX_ACBC"];
                    break;
                case AutoCodeConfigTypes.Items:
                    ignoreDatasource = eventForm.DBDatasources["@BOY_TOOLBOX_ACIC"];
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // Nothing is removed unless the user confirms the prompt.
            if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine)) {
                string code = null;
                // The matrix allows only a single selection, so the first selected row found from
                // row 0 is the only one. A result of -1 means nothing is selected, and code stays
                // null.
                int row = matrix.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);
                if (row != -1) {
                    // The selected matrix row is loaded into the datasource first, so the Code
                    // read next belongs to that row.
                    matrix.GetLineData(row);
                    code = ignoreDatasource.GetValueAsString("Code");
                }
                // The code is recorded only when the row was actually removed and had a Code. Rows
                // added since the last save have no Code and are simply dropped, since they were
                // never stored.
                if (matrix.Data.RemoveSelected(pVal, ignoreDatasource, true, SboTranslation.NoLineSelected, false) && !string.IsNullOrEmpty(code)) {
                    B1DataTable removeDt = eventForm.DataTables[DataTable.LinesToRemove.Uid];
                    // One row is appended and the code is written at index Rows.Count - 1. For
                    // example, with two codes already pending, the new one goes to index 2.
                    removeDt.Rows.Add(1);
                    removeDt.SetValue(DataTable.LinesToRemove.Columns.Code, removeDt.Rows.Count - 1, code);
                }
            }
        }

        #endregion

        #region DataHandling

        /// <summary>
        /// Set the data for the form
        /// </summary>
        /// <param name="eventForm">Form in context</param>
        private static void SetData(B1Form eventForm) {
            // The form stays frozen while the matrix is rebuilt. The finally block unfreezes it
            // even if the config type is invalid or the query throws.
            try {
                eventForm.Freeze();
                AutoCodeConfigTypes autoCodeConfigType = (AutoCodeConfigTypes)eventForm.UserDatasources[UserDataSource.ConfigType].ValueAsInteger;
                B1DBDatasource ignoreDatasource;
                switch (autoCodeConfigType) {
                    case AutoCodeConfigTypes.BusinessPartner:
                        ignoreDatasource = eventForm.DBDatasources["@BOY_TOOLBOX_ACBC"];
                        break;
                    case AutoCodeConfigTypes.Items:
                        ignoreDatasource = eventForm.DBDatasources["@BOY_TOOLBOX_ACIC"];
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                // The table is queried with a newly created condition set to which no conditions
                // are added.
                ignoreDatasource.Query(new B1Conditions());
                // The matrix is cleared before loading, so rows from the previous load do not
                // remain next to the fresh query result.
                eventForm.Matrixes[Matrix.Lines.Uid].Clear();
                eventForm.Matrixes[Matrix.Lines.Uid].LoadFromDataSource();
            }
            finally {
                eventForm.UnFreeze();
            }
        }

        #endregion

        #region Loading

        /// <summary>
        /// Opens the form base on the <see cref="Model.AutoCodeConfigTypes"/>
        /// </summary>
        /// <param name="parentFormUid">The parents form UID</param>
        /// <param name="autoCodeConfigTypes">Auto code configuration type</param>
        /// <param name="sqlBpCustomer">Business partner customer SQL</param>
        /// <param name="sqlBpLead">Business partner lead SQL</param>
        /// <param name="sqlBpSupplier">Business partner supplier SQL</param>
        /// <param name="sqlItem">Item SQL</param>
        public static void OpenForm(string parentFormUid, AutoCodeConfigTypes autoCodeConfigTypes, string sqlBpCustomer, string sqlBpLead, string sqlBpSupplier, string sqlItem) {
            // DesignForm either loads the saved XML layout or builds and saves it. OpenForm then
            // sets only the content that varies per call.
            B1Form eventForm = DesignForm();

            try {
                // The form stays frozen during setup and is unfrozen in finally, even when an
                // unknown config type throws.
                eventForm.Freeze();
                eventForm.AddEnviromentInformationToTitle();
                B1Matrix matrix = eventForm.Matrixes[Matrix.Lines.Uid];
                // The Code and ignore columns are bound on each open, because the same matrix
                // serves both tables and only the bound table differs.
                B1Column codeColumn = matrix.Columns[Matrix.Lines.Columns.Code];
                B1Column ignoreColumn = matrix.Columns[Matrix.Lines.Columns.IgnoreName];
                string title;
                switch (autoCodeConfigTypes) {
                    case AutoCodeConfigTypes.BusinessPartner:
                        title = string.Format("{0} - {1}", Translation.AutomaticNumbersConfiguration, SboTranslation.BusinessPartner);
                        codeColumn.DataBind.SetBound(true, "@BOY_TOOLBOX_ACBC", "Code");
                        ignoreColumn.DataBind.SetBound(true, "@BOY_TOOLBOX_ACBC", "U_BOY_IGNORE");
                        ignoreColumn.TitleObject.Caption = string.Format("{0} - {1}", SboTranslation.Ignore, "BOY_TOOLBOX_ACBC");
                        // Clicking the first folder makes the lead SQL pane the starting pane.
                        eventForm.Folders[Folders.FolderPrefix + "_" + 1].Click();
                        break;
                    case AutoCodeConfigTypes.Items:
                        // For items, the pane is set directly to the item SQL pane and folders 1
                        // to 3 are hidden, leaving only the item SQL text area in view.
                        eventForm.PaneLevel = Panelevel.ItemSql;
                        eventForm.Folders[Folders.FolderPrefix + "_" + 2].Visible = false;
                        eventForm.Folders[Folders.FolderPrefix + "_" + 1].Visible = false;
                        eventForm.Folders[Folders.FolderPrefix + "_" + 3].Visible = false;
                        title = string.Format("{0} - {1}", Translation.AutomaticNumbersConfiguration, SboTranslation.Items);
                        codeColumn.DataBind.SetBound(true, "@BOY_TOOLBOX_ACIC", "Code");
                        ignoreColumn.DataBind.SetBound(true, "@BOY_TOOLBOX_ACIC", "U_BOY_IGNORE");
                        ignoreColumn.TitleObject.Caption = string.Format("{0} - {1}", SboTranslation.Ignore, "BOY_TOOLBOX_ACIC");
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("autoCodeConfigTypes");
                }
                eventForm.Title = title;
                // The config type and parent UID are kept in user datasources because the static
                // event handlers read them back from the form.
                eventForm.UserDatasources[UserDataSource.ConfigType].ValueAsInteger = (int)autoCodeConfigTypes;
                eventForm.UserDatasources[UserDataSource.ParentFormUid].ValueAsString = parentFormUid;
                // Null or empty SQL falls back to the controller defaults, so every text area
                // starts with a query. For example, a customer SQL of "" becomes
                // DefaultCustomerSql(). All four texts are filled whatever the config type.
                if (string.IsNullOrEmpty(sqlBpCustomer)) {
                    sqlBpCustomer = AutoCodeConfigurationController.DefaultCustomerSql();
                }
                if (string.IsNullOrEmpty(sqlBpLead)) {
                    sqlBpLead = AutoCodeConfigurationController.DefaultLeadSql();
                }
                if (string.IsNullOrEmpty(sqlBpSupplier)) {
                    sqlBpSupplier = AutoCodeConfigurationController.DefaultSupplierSql();
                }
                if (string.IsNullOrEmpty(sqlItem)) {
                    sqlItem = AutoCodeConfigurationController.DefaultItemSql();
                }
                eventForm.UserDatasources[UserDataSource.BpCustomerSql].ValueAsString
                    = sqlBpCustomer;
                eventForm.UserDatasources[UserDataSource.BpLeadSql].ValueAsString
                    = sqlBpLead;
                eventForm.UserDatasources[UserDataSource.BpSupplierSql].ValueAsString
                    = sqlBpSupplier;
                eventForm.UserDatasources[UserDataSource.ItemSql].ValueAsString
                    = sqlItem;

                // SetData reads the config type stored just above, so it must run after that
                // assignment.
                SetData(eventForm);
                eventForm.Update();
            }
            finally {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Handles the design of the form
        /// </summary>
        /// <returns>The designed form</returns>
        private static B1Form DesignForm() {
            // A null result means no saved layout exists for this form type, and only then is the
            // form built in code.
            B1Form eventForm = B1Form.GetFromXml(FormType);
            if (eventForm == null) {
                // The form is created as a floating window of 552 by 440.
                eventForm = new B1Form(string.Empty, FormType, BoFormBorderStyle.fbs_Floating, 552, 440, true);

                #region DBDatasources

                eventForm.DBDatasources.Add("@BOY_TOOLBOX_ACBC");
                eventForm.DBDatasources.Add("@BOY_TOOLBOX_ACIC");

                #endregion

                #region UserDatasources

                // The parent UID holds up to 254 characters. The config type is a short number
                // with length 2, and each SQL text is long text.
                eventForm.UserDatasources.Add(UserDataSource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(UserDataSource.ConfigType, BoDataType.dt_SHORT_NUMBER, 2);
                eventForm.UserDatasources.Add(UserDataSource.BpCustomerSql, BoDataType.dt_LONG_TEXT);
                eventForm.UserDatasources.Add(UserDataSource.BpLeadSql, BoDataType.dt_LONG_TEXT);
                eventForm.UserDatasources.Add(UserDataSource.BpSupplierSql, BoDataType.dt_LONG_TEXT);
                eventForm.UserDatasources.Add(UserDataSource.ItemSql, BoDataType.dt_LONG_TEXT);

                #endregion

                #region Datatables

                // This data table collects the codes of removed rows until Update deletes them.
                // Its single column holds up to 8 characters.
                B1DataTable removeDt = eventForm.DataTables.Add(DataTable.LinesToRemove.Uid);
                removeDt.Columns.Add(DataTable.LinesToRemove.Columns.Code, BoFieldsType.ft_AlphaNumeric, 8);

                #endregion

                // Single selection matches RemoveLine, which reads only the first selected row.
                B1Matrix matrix = eventForm.Matrixes.Add(Matrix.Lines.Uid, 430, 200,
                    BoMatrixSelect.ms_Single);

                #region Mateix columns

                // The Code column sits between the first column and the ignore text column. Update
                // and RemoveLine read Code through the datasource rather than from the matrix
                // cells.
                matrix.Columns.AddEditText(Matrix.Lines.Columns.Hash, string.Empty, 20, false, true);
                matrix.Columns.AddEditText(
                    Matrix.Lines.Columns.Code, string.Empty, 20, false, false);
                matrix.Columns.AddEditText(
                    Matrix.Lines.Columns.IgnoreName, string.Empty, 390, true, true);

                #endregion

                #region Folders

                // Three folders are built here, keyed by pane levels 1 to 3. The item SQL pane,
                // level 4, gets a text area but no folder in this dictionary.
                Dictionary<int, string> folders = new Dictionary<int, string> {
                    {Panelevel.BpLeadSql, Translation.LeadSQL},
                    {Panelevel.BpCustomerSql, Translation.CustomerSQL},
                    {Panelevel.BpSupplierSql, Translation.SupplierSQL}
                };

                // EventItem and OpenForm address the folders as FolderPrefix plus "_" plus the
                // pane number. The positioning code below uses the bare FolderPrefix ID.
                eventForm.Folders.AddRangeEx(Folders.FolderPrefix, folders, 450, 350, 5, 5);

                #region Pane SQL's

                // Each text area is placed on its own pane and bound to the matching user
                // datasource, so the SQL set by OpenForm and RestoreSql appears in it.
                B1EditText bpLeadSql = eventForm.EditTexts.AddTextAreaToPane(Panelevel.BpLeadSql,
                    TextArea.BpLeadSql, Translation.LeadSQL, UserDataSource.BpLeadSql,
                    430, 130, true);

                B1EditText bpCustomerSql = eventForm.EditTexts.AddTextAreaToPane(Panelevel.BpCustomerSql,
                    TextArea.BpCustomerSql, Translation.CustomerSQL, UserDataSource.BpCustomerSql,
                    430, 130, true);

                B1EditText bpSupplierSql = eventForm.EditTexts.AddTextAreaToPane(Panelevel.BpSupplierSql,
                    TextArea.BpSupplierSql, Translation.SupplierSQL, UserDataSource.BpSupplierSql,
                    430, 130, true);

                B1EditText itemSql = eventForm.EditTexts.AddTextAreaToPane(Panelevel.ItemSql,
                    TextArea.ItemSql, Translation.ItemSQL, UserDataSource.ItemSql,
                    430, 130, true);

                #endregion

                // The restore button acts on whichever pane is active when pressed.
                B1Button restore = eventForm.Buttons.Add(Buttons.Restore, Translation.Restore);

                B1Button add = eventForm.Buttons.Add(Buttons.AddIgnore,
                    SboTranslation.Add);
                B1Button remove = eventForm.Buttons.Add(Buttons.RemoveIgnore,
                    SboTranslation.Remove);

                B1Folder folder = eventForm.Folders[Folders.FolderPrefix];

                // The restore button is placed to the right of the folder and then moved 8 units
                // to the left.
                restore.PlaceRightTo(folder);
                restore.Move(-8, 0);

                // Add layout to the matrix
                matrix.Move(16, 168);
                // The add and remove buttons are laid out relative to the matrix after it has been
                // moved into place.
                matrix.PlaceRelatedButtons(add, remove);

                // Add layout to the pane's
                bpLeadSql.Move(15, 35);

                // All four text areas get the same offset, since each sits on its own pane.
                bpCustomerSql.Move(15, 35);

                bpSupplierSql.Move(15, 35);

                itemSql.Move(15, 35);

                #endregion

                // Setupe hebrew language support
                eventForm.AddSupportForHebrewLanguage();
                
                // The design is saved as XML so that the next GetFromXml call finds it and skips
                // this build.
                eventForm.SaveToXML();
            }
            // Either the loaded form or the newly built form is returned.
            return eventForm;
        }

        #endregion
    }
}
