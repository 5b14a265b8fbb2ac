/*
 * Runs a fixed-size form with an import pane and an export pane, both showing report actions in
 * one grid backed by a data table. OpenForm loads or designs the form, fills the export rows from
 * existing report actions, sets up the grid columns and then always calls Browse, so a folder
 * chooser opens right away. On the import pane Browse lists the report action XML files in the
 * chosen folder; on the export pane it only stores the folder. Button presses reach EventItem,
 * which sends them to the include-all, include-none, browse, import or export handler. Only rows
 * whose Include column holds "Y" are processed, and after a confirmed import or export the form
 * closes and a feedback counter is raised.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using B1Print.Control;
using B1Print.Control.ImportExport;
using B1Print.LRF;
using B1Print.Model;
using Elderix.Utilities;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Convert = System.Convert;

namespace B1Print.View {
    public class ReportActionImportExportForm : ModuleFormAdapter {
        /// <summary>
        /// Serves both as the key for the saved form XML in DesignForm and as the filter for events
        /// in EventItem.
        /// </summary>
        public const string FormType = "BOY_85_IE";

        public ReportActionImportExportForm (AddonData addonData) : base (addonData) { }

        public override void EventItem (B1ItemEvent pVal, B1Form eventForm) {
            // The base handler runs first; afterwards only events of this form type are handled,
            // and at most one button is matched per event.
            base.EventItem (pVal, eventForm);

            if (pVal.FormTypeEx == FormType) {
                if (pVal.IsItemPressed (Button.All)) {
                    IncludeExcludeAll (eventForm, true);
                } else if (pVal.IsItemPressed (Button.None)) {
                    IncludeExcludeAll (eventForm, false);
                } else if (pVal.IsItemPressed (Button.Browse)) {
                    Browse (eventForm);
                } else if (pVal.IsItemPressed (Button.Import)) {
                    Import (eventForm);
                } else if (pVal.IsItemPressed (Button.Export)) {
                    Export (eventForm);
                }
            }
        }

        /// <summary>
        /// Collects checked rows into a map from file path to whether a new code should be
        /// assigned, asks for confirmation and hands the map to the controller.
        /// </summary>
        private static void Import (B1Form eventForm) {
            var configurations = eventForm.DataTables [DataTable.Configurations.Uid];
            var toBeImported = new Dictionary <string, bool> ();
            for (var i = 0; i < configurations.Rows.Count; i++) {
                if (configurations.GetValueAsString (DataTable.Configurations.Columns.Include, i) != "Y") {
                    continue;
                }

                var filepath = configurations.GetValueAsString (DataTable.Configurations.Columns.File, i);
                // Only the exact value "Y" means a new code; anything else imports under the
                // file's own code.
                var assignNewCode = configurations.GetValueAsString (DataTable.Configurations.Columns.AssignNewCode, i) ==
                                    "Y";
                if (!string.IsNullOrEmpty (filepath)) {
                    // Dictionary.Add throws on a repeated path; Browse clears the rows before
                    // listing a folder's files, so each path appears once.
                    toBeImported.Add (filepath, assignNewCode);
                }
            }

            if (toBeImported.Count > 0) {
                // The prompt shows how many files were picked; declining leaves the form open and
                // imports nothing.
                if (Notification.Prompt (string.Format (SboTranslation.ImportSelectedXConfigurations, toBeImported.Count
                                          ))) {
                    ReportActionImportExportController.ImportAll (toBeImported);
                    Notification.StatusbarSuccess (SboTranslation.ImportComplete);
                    eventForm.Close ();
                    // The counter is raised only after the import call returns and the form is
                    // closed.
                    Module.Feedback.NumberOfMultipleReportActionImports++;
                }
            } else {
                Notification.StatusbarWarning (Translation.NoConfigurationsSelected);
            }
        }

        /// <summary>
        /// Sets Include on every row to "Y" or "N"; the freeze keeps the grid from redrawing per
        /// row, and UnFreeze in finally restores drawing even if a write throws.
        /// </summary>
        private static void IncludeExcludeAll (B1Form eventForm, bool include) {
            try {
                eventForm.Freeze ();
                var configurations = eventForm.DataTables [DataTable.Configurations.Uid];
                for (var i = 0; i < configurations.Rows.Count; i++) {
                    configurations.SetValue (DataTable.Configurations.Columns.Include, i, include ? "Y" : "N");
                }
            } finally {
                eventForm.UnFreeze ();
            }
        }

        private static void Export (B1Form eventForm) {
            // The folder comes from the user data source, which only Browse fills, because the
            // folder edit text is disabled.
            var path = eventForm.UserDatasources [Userdatasource.Folder].ValueAsString;
            if (string.IsNullOrEmpty (path)) {
                Notification.StatusbarError (SboTranslation.NoFolderSelected);
                return;
            }

            var configurations = eventForm.DataTables [DataTable.Configurations.Uid];
            // Read once before the loop; each checked code is then matched against its keys.
            var allReportActions = ReportActionController.GetReportActions ();
            var toBeExported = new List <ReportAction> ();
            for (var i = 0; i < configurations.Rows.Count; i++) {
                if (configurations.GetValueAsString (DataTable.Configurations.Columns.Include, i) != "Y") {
                    continue;
                }

                var code = configurations.GetValueAsString (DataTable.Configurations.Columns.Code, i);
                if (!string.IsNullOrEmpty (code)) {
                    // A code that matches no existing report action adds nothing, so the count
                    // used in the prompt can be lower than the number of checked rows.
                    toBeExported.AddRange (allReportActions.Where (reportAction => reportAction.Key == code)
                                                            .Select (reportAction => reportAction.Value));
                }
            }

            if (toBeExported.Count > 0) {
                if (Notification.Prompt (string.Format (SboTranslation.ExportSelectedXConfigurations, toBeExported.Count
                                          ))) {
                    ReportActionImportExportController.ExportAll (
                        path, toBeExported, B1CompanyInfo.GetCompanyInfo ().MultiLanguageSupport);
                    Notification.StatusbarSuccess (SboTranslation.ExportComplete);
                    eventForm.Close ();
                    Module.Feedback.NumberOfMultipleReportActionExports++;
                }
            } else {
                Notification.StatusbarWarning (Translation.NoConfigurationsSelected);
            }
        }

        /// <summary>
        /// Asks for a folder and stores it; an empty result, as on cancel, leaves the form
        /// unchanged.
        /// </summary>
        private static void Browse (B1Form eventForm) {
            var path = FolderBrowserDialog.ChooseFolder (SboTranslation.ChooseFolder);
            if (!string.IsNullOrEmpty (path)) {
                eventForm.UserDatasources [Userdatasource.Folder].ValueAsString = path;
                // Only the import pane lists files; on the export pane the chosen folder is just
                // stored for Export.
                if (eventForm.PaneLevel == Panelevel.Import) {
                    try {
                        // Existing actions are read before freezing, so the code clash check below
                        // uses the state at browse time.
                        var existingReportActions = ReportActionController.GetReportActions ();
                        eventForm.Freeze ();
                        var fileNames = Directory.GetFiles (path, "*.xml");
                        var configurations = eventForm.DataTables [DataTable.Configurations.Uid];
                        // Clearing first makes a second browse replace the list rather than add to
                        // it.
                        configurations.Rows.Clear ();
                        // Only XML files that the controller recognises as report actions get a
                        // row.
                        foreach (var fileName in fileNames.Where (ReportActionImportExportController.IsReportAction)) {
                            configurations.Rows.Add ();
                            // The row just added is the last one, so its index is the count minus
                            // one.
                            var index = configurations.Rows.Count - 1;
                            var reportAction = ReportActionImportExportController.GetXmlData (fileName);
                            configurations.SetValue (DataTable.Configurations.Columns.File, index, fileName);
                            configurations.SetValue (DataTable.Configurations.Columns.Type, index,
                                                     ReportActionImportExportHelpers.GetTypeNameFromEnum (
                                                         reportAction.Type));
                            configurations.SetValue (DataTable.Configurations.Columns.Name, index, reportAction.Name);
                            configurations.SetValue (DataTable.Configurations.Columns.Code, index, reportAction.Code);
                            // A file whose code is already in use starts unchecked, with a new
                            // code preselected and a remark shortened to the 254 characters of the
                            // Remarks column.
                            if (existingReportActions.ContainsKey (reportAction.Code)) {
                                configurations.SetValue (DataTable.Configurations.Columns.Include, index, "N");
                                configurations.SetValue (
                                    DataTable.Configurations.Columns.AssignNewCode, index, "Y");
                                configurations.SetValue (DataTable.Configurations.Columns.Remarks, index,
                                                         StringHelper.ShortenString (
                                                             Translation.ReportActionWithThisCodeAllreadyExist, 254));
                            } else {
                                // A file with an unused code starts checked and keeps its own
                                // code.
                                configurations.SetValue (DataTable.Configurations.Columns.Include, index, "Y");
                                configurations.SetValue (DataTable.Configurations.Columns.AssignNewCode, index, "N");
                            }
                        }

                        eventForm.Grids [Grid.Configurations].AutoResizeColumns ();
                    } finally {
                        eventForm.UnFreeze ();
                    }
                }
            }
        }

        /// <summary>
        /// Opens the form on the given pane (Panelevel.Import or Panelevel.Export), fills it and
        /// sets up the grid columns.
        /// </summary>
        public static void OpenForm (int panelevel) {
            var eventForm = DesignForm ();
            try {
                eventForm.Freeze ();
                eventForm.PaneLevel = panelevel;
                var dataTable = eventForm.DataTables [DataTable.Configurations.Uid];
                if (panelevel == Panelevel.Export) {
                    eventForm.Title = SboTranslation.Export;
                    var reportActions = ReportActionController.GetReportActions ();
                    // Adds all rows at once, then fills them by index in the order the report
                    // actions are enumerated.
                    dataTable.Rows.Add (reportActions.Count);
                    var index = 0;
                    foreach (var keyValuePair in reportActions) {
                        dataTable.SetValue (DataTable.Configurations.Columns.Code, index, keyValuePair.Key);
                        dataTable.SetValue (DataTable.Configurations.Columns.Name, index, keyValuePair.Value.Name);
                        dataTable.SetValue (DataTable.Configurations.Columns.Type, index,
                                            ReportActionImportExportHelpers.GetTypeNameFromEnum (
                                                keyValuePair.Value.Type));
                        // Every existing action starts checked for export.
                        dataTable.SetValue (DataTable.Configurations.Columns.Include, index, "Y");
                        index++;
                    }
                } else if (panelevel == Panelevel.Import) {
                    eventForm.Title = SboTranslation.Import;
                }

                var configurations = eventForm.Grids [Grid.Configurations];
                // Include and AssignNewCode are the only columns left editable; the text columns
                // are made read-only.
                var include = configurations.CheckBoxColumns [DataTable.Configurations.Columns.Include];
                include.TitleObject.Caption = SboTranslation.Include;

                var type = configurations.EditTextColumns [DataTable.Configurations.Columns.Type];
                type.Editable = false;
                type.TitleObject.Caption = Translation.Type;
                type.TitleObject.Sortable = true;

                var name = configurations.EditTextColumns [DataTable.Configurations.Columns.Name];
                name.Editable = false;
                name.TitleObject.Caption = SboTranslation.Description;
                name.TitleObject.Sortable = true;

                var remarks = configurations.EditTextColumns [DataTable.Configurations.Columns.Remarks];
                remarks.Editable = false;
                remarks.TitleObject.Caption = SboTranslation.Remarks;
                remarks.TitleObject.Sortable = true;
                // Remarks are shown in red, as they only hold the code clash warning set by
                // Browse.
                remarks.ForeColorEx = System.Drawing.Color.Red;

                var assignNewCode =
                    configurations.CheckBoxColumns [DataTable.Configurations.Columns.AssignNewCode];
                assignNewCode.TitleObject.Caption = Translation.AssignNewCode;

                var code = configurations.Columns [DataTable.Configurations.Columns.Code];
                code.TitleObject.Caption = SboTranslation.Code;
                code.Editable = false;
                name.TitleObject.Sortable = true;

                // The export pane hides the import-only remarks and new-code columns.
                if (panelevel == Panelevel.Export) {
                    remarks.Visible = false;
                    assignNewCode.Visible = false;
                    code.Visible = true;
                }

                // The file path column stays hidden on both panes; Import still reads it from the
                // data table.
                configurations.Columns [DataTable.Configurations.Columns.File].Visible = false;
                configurations.AutoResizeColumns ();
            } finally {
                // Runs in finally, so the form is unfrozen and the folder chooser opens even when
                // setup throws.
                eventForm.UnFreeze ();
                Browse (eventForm);
            }
        }

        /// <summary>
        /// Loads the form from its saved XML when that exists; otherwise builds it item by item and
        /// saves it, so later calls take the XML path.
        /// </summary>
        private static B1Form DesignForm () {
            var eventForm = B1Form.GetFromXml (FormType);
            if (eventForm == null) {
                // A new form is fixed-size, 800 by 500.
                eventForm = new B1Form (string.Empty, FormType, BoFormBorderStyle.fbs_Fixed, 800, 500, false);
                // Holds the chosen folder path, up to 254 characters.
                eventForm.UserDatasources.Add (Userdatasource.Folder, BoDataType.dt_SHORT_TEXT, 254);

                var configurationsTag = eventForm.StaticTexts.Add (StaticText.Configurations,
                                                                   SboTranslation.Configurations);
                var folderToExportTo = eventForm.StaticTexts.AddToPane (Panelevel.Export, StaticText.FolderToExportTo,
                                                                        SboTranslation.FolderToExportTo);
                var folderToImportFrom = eventForm.StaticTexts.AddToPane (Panelevel.Import,
                                                                          StaticText.FolderToImportFrom,
                                                                          SboTranslation.FolderToImportFrom);

                var dataTable = eventForm.DataTables.Add (DataTable.Configurations.Uid);
                // Include and AssignNewCode are one-character "Y"/"N" flags; Code holds at most 8
                // characters.
                dataTable.Columns.Add (DataTable.Configurations.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
                dataTable.Columns.Add (DataTable.Configurations.Columns.Code, BoFieldsType.ft_AlphaNumeric, 8);
                dataTable.Columns.Add (DataTable.Configurations.Columns.Type, BoFieldsType.ft_AlphaNumeric, 100);
                dataTable.Columns.Add (DataTable.Configurations.Columns.Name, BoFieldsType.ft_AlphaNumeric, 50);
                // File is a text column, as it holds full paths.
                dataTable.Columns.Add (DataTable.Configurations.Columns.File, BoFieldsType.ft_Text, 254);
                dataTable.Columns.Add (DataTable.Configurations.Columns.Remarks, BoFieldsType.ft_AlphaNumeric, 254);
                dataTable.Columns.Add (DataTable.Configurations.Columns.AssignNewCode, BoFieldsType.ft_AlphaNumeric, 1);

                var grid = eventForm.Grids.Add (Grid.Configurations, dataTable, 650, 400,
                                                BoMatrixSelect.ms_None);

                var browse = eventForm.Buttons.Add (Button.Browse, "...", 20, 14);

                // Each OK button belongs to one pane, so only the button for the current pane is
                // shown.
                eventForm.Buttons.AddOk (Button.Export, SboTranslation.Export).Panelevel (Panelevel.Export);
                eventForm.Buttons.AddOk (Button.Import, SboTranslation.Import).Panelevel (Panelevel.Import);
                eventForm.Buttons.AddCancel ();
                var all = eventForm.Buttons.Add (Button.All, SboTranslation.All);
                var none = eventForm.Buttons.AddBottomRight (Button.None, SboTranslation.None);

                var folder = eventForm.EditTexts.Add (EditText.Folder, SboTranslation.Folder,
                                                      Userdatasource.Folder, 610);
                // Disabled so the path can be set only through the browse button.
                folder.Enabled = false;

                // Both pane labels share the same spot, as only one of them is visible at a time.
                folderToImportFrom.Move (5, 5);
                folderToExportTo.Move (5, 5);
                folder.PlaceRightTo (folderToImportFrom);
                browse.PlaceRightTo (folder);
                configurationsTag.PlaceBelow (folderToImportFrom, 5);
                grid.PlaceRightTo (configurationsTag);
                // The All button is placed to the left of the None button.
                all.PlaceLeftTo (Button.None);
                browse.LinkTo (folder);

                eventForm.AddSupportForHebrewLanguage ();
                eventForm.SaveToXML ();
            }

            return eventForm;
        }

        /// <summary>
        /// UIDs of the buttons, matched against item presses in EventItem.
        /// </summary>
        private struct Button {
            public const string All = "BOY_15";
            public const string None = "BOY_16";
            public const string Import = "BOY_11";
            public const string Export = "BOY_12";
            public const string Browse = "BOY_13";
        }

        /// <summary>
        /// UIDs of the grid's data table and its columns, shared by DesignForm, which creates them,
        /// and the methods that read and write rows.
        /// </summary>
        private struct DataTable {
            public struct Configurations {
                public const string Uid = "BOY_6";

                public struct Columns {
                    public const string Include = "BOY_6a";
                    public const string Code = "BOY_6b";
                    public const string Type = "BOY_6c";
                    public const string Name = "BOY_6d";
                    public const string File = "BOY_6e";
                    public const string Remarks = "BOY_6f";
                    public const string AssignNewCode = "BOY_6g";
                }
            }
        }

        private struct EditText {
            public const string Folder = "BOY_4";
        }

        private struct Grid {
            public const string Configurations = "BOY_5";
        }

        /// <summary>
        /// Public because callers of OpenForm pass one of these values to pick the pane; they also
        /// tag pane-specific items.
        /// </summary>
        public struct Panelevel {
            public const int Import = 1;
            public const int Export = 2;
        }

        /// <summary>
        /// UIDs of the two pane labels and the label beside the grid.
        /// </summary>
        private struct StaticText {
            public const string FolderToImportFrom = "BOY_1";
            public const string FolderToExportTo = "BOY_2";
            public const string Configurations = "BOY_3";
        }

        /// <summary>
        /// UID of the user data source holding the folder path, bound to the folder edit text.
        /// </summary>
        private struct Userdatasource {
            public const string Folder = "BOY_14";
        }
    }
}
