/*
 * Lets the user maintain Exchange server connection settings stored in the @BOY_85_EXCH_CONF table
 * through an editable matrix. Add and Remove change only the matrix; the code of each removed row
 * is queued in a hidden data table. Nothing reaches the table until the Update button is pressed:
 * queued codes are then removed first, and every remaining row is written through
 * ExchangeConfigurationController. Closing the form refreshes the Exchange data of the parent form
 * whose uid OpenForm stored in a user datasource, and the test button opens a test window for the
 * selected row's settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Print.Control;
using B1Print.Control.Functions;
using B1Print.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using QuariFen = SBO.QuariFen;
using Translation = B1Print.LRF.Translation;

namespace B1Print.View
{
    public class ExchangeConfigurationForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_85_EXCHANGECONFIG";

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeConfigurationForm" /> class.
        /// </summary>
        /// 
        /// <param name="addonData">The add on data.</param>
        public ExchangeConfigurationForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Each event runs at most one branch, checked in this order: add, remove, update, close,
        /// test.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Runs before the form type check, receiving this form's type, matrix and hash column.
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Settings.Uid, Matrix.Settings.Columns.Hash);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.Add))
                {
                    AddLine(eventForm, pVal);
                }
                else if (pVal.IsItemPressed(Button.Remove))
                {
                    RemoveLine(eventForm, pVal);
                }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Before))
                {
                    Update(eventForm, pVal);
                }
                else if (pVal.IsFormClosing())
                {
                    UpdateParentForm(eventForm);
                }
                else if (pVal.IsItemPressed(Button.TestEmail, EventState.After))
                {
                    TestExchange(eventForm);
                }
            }
        }

        private void TestExchange(B1Form eventForm)
        {
            B1Matrix matrix = eventForm.Matrixes[Matrix.Settings.Uid];
            // Only the first selected row is tested; with none selected, the user is asked to pick
            // a row.
            B1MatrixRow row = matrix.Rows.SelectedRows.FirstOrDefault();

            if (row != null)
            {
                string code = row.GetValueAsString(Matrix.Settings.Columns.Code);
                string username = row.GetValueAsString(Matrix.Settings.Columns.Username);
                string server = row.GetValueAsString(Matrix.Settings.Columns.Server);
                // The version column holds the integer value of an ExchangeVersion member, as set
                // up in OpenForm, so the cast restores the enum member chosen in the combo box.
                Microsoft.Exchange.WebServices.Data.ExchangeVersion version = (Microsoft.Exchange.WebServices.Data.ExchangeVersion)row.GetValueAsInteger(Matrix.Settings.Columns.Version);
                string password = row.GetValueAsString(Matrix.Settings.Columns.Password);
                string name = row.GetValueAsString(Matrix.Settings.Columns.Name);
                B1Print.Model.ExchangeConfiguration exchange = new ExchangeConfiguration(code, name, server, version, username, password);
                TestExchangeForm.OpenForm(exchange);
            }
            else
            {
                Notification.StatusbarError(Translation.PleaseSelectARow);
            }
        }

        private static void UpdateParentForm(B1Form eventForm)
        {
            // The parent uid was stored by OpenForm when this form was opened.
            string parentFormUid = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;

            // Any failure, for example when the parent form has already been closed, is swallowed
            // so that closing this form is not blocked.
            try
            {
                B1Form parentForm = B1Form.GetForm(parentFormUid);
                ReportActionForm.UpdateExchangeData(parentForm);
            }
            catch
            {
            }
        }

        private static void Update(B1Form eventForm, B1ItemEvent pVal)
        {
            B1Matrix matrix = eventForm.Matrixes[Matrix.Settings.Uid];
            // Pushes pending matrix edits into the DB datasource, because both the validation and
            // the save loop read the datasource rather than the matrix.
            matrix.FlushToDataSource();

            if (ValidateConfiguration(eventForm))
            {
                B1DBDatasource containerDatasource = eventForm.DBDatasources["@BOY_85_EXCH_CONF"];

                try
                {
                    // Queued removals run before the remaining rows are written. The queue is
                    // cleared only after every removal has returned; if one throws, all queued
                    // codes stay queued and are tried again on the next save.
                    B1DataTable datatable = eventForm.DataTables[DataTable.CodesToRemove.Uid];
                    for (int cnt = 0; cnt < datatable.Rows.Count; cnt++)
                    {
                        string code = datatable.GetValueAsString(DataTable.CodesToRemove.Columns.Code, cnt);
                        ExchangeConfigurationController.RemoveConfiguration(code);
                    }

                    datatable.Rows.Clear();

                    // Every row in the datasource is passed to AddUpdateExchangeConfiguration,
                    // whether or not it was edited.
                    for (int cnt = 0; cnt < containerDatasource.Size; cnt++)
                    {
                        string code = containerDatasource.GetValueAsString("Code", cnt);
                        string name = containerDatasource.GetValueAsString("Name", cnt);
                        string server = containerDatasource.GetValueAsString("U_BOY_EXCH_SERVER", cnt);
                        Microsoft.Exchange.WebServices.Data.ExchangeVersion version = (Microsoft.Exchange.WebServices.Data.ExchangeVersion)containerDatasource.GetValueAsInteger("U_BOY_EXCH_VER", cnt);
                        string username = containerDatasource.GetValueAsString("U_BOY_EXCH_USER", cnt);
                        string password = containerDatasource.GetValueAsString("U_BOY_EXCH_PASS", cnt);

                        ExchangeConfiguration exchange = new ExchangeConfiguration(code, name, server, version, username, password);
                        ExchangeConfigurationController.AddUpdateExchangeConfiguration(exchange);
                    }
                }
                catch (Exception exception)
                {
                    // Any failure is shown in a message box and cancels the update action.
                    Notification.MessageBox(exception.Message);
                    pVal.BubbleEvent = false;
                }
                finally
                {
                    // Runs whether or not the save failed. The datasource is re-queried and the
                    // matrix reloaded so it shows what is stored, then the cached Exchange and
                    // report configurations are refreshed.
                    containerDatasource.Query();
                    matrix.LoadFromDataSource();

                    ExchangeConfigurationController.Refresh();
                    ReportConfigurationController.RefreshCachedConfigurations();
                }
            }
            else
            {
                // Duplicate names stop the save before anything is removed or written.
                pVal.BubbleEvent = false;
                Notification.StatusbarError(Translation.DuplicateNames);
            }
        }

        /// <summary>
        /// Returns false when two rows share a name, compared through ToUpperInvariant. For
        /// example, "Main" and "MAIN" count as duplicates, as do two empty names. Every row is
        /// scanned even after a duplicate has been found.
        /// </summary>
        private static bool ValidateConfiguration(B1Form eventForm)
        {
            B1DBDatasource containerDatasource = eventForm.DBDatasources["@BOY_85_EXCH_CONF"];

            List<string> names = new List<string>();

            bool validationResult = true;
            bool duplicateFound = false;

            for (int cnt = 0; cnt < containerDatasource.Size; cnt++)
            {
                string name = containerDatasource.GetValueAsString("Name", cnt).ToUpperInvariant();

                if (names.Contains(name))
                {
                    duplicateFound = true;
                }
                else
                {
                    names.Add(name);
                }
            }

            if (duplicateFound)
            {
                validationResult = false;
            }

            return validationResult;
        }

        private static void RemoveLine(B1Form eventForm, B1ItemEvent pVal)
        {
            B1DBDatasource configurationDatasource = eventForm.DBDatasources["@BOY_85_EXCH_CONF"];
            B1Matrix matrix = eventForm.Matrixes[Matrix.Settings.Uid];

            // Finds the first selected row from the top, or -1 when no row is selected.
            int matrixRow = matrix.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);

            if (matrixRow != -1)
            {
                // Loads that row into the datasource so that the code column's datasource value is
                // this row's code.
                matrix.GetLineData(matrixRow);
                string code = matrix.Columns[Matrix.Settings.Columns.Code].GetDataSourceValueAsString();

                // A configuration used by any report action cannot be removed. The keys of those
                // actions are listed instead, so keys K1 and K2 give "[K1] [K2] ".
                Dictionary<string, ReportAction> reportActions = ReportActionController.GetReportActionsWithExchangeUsage(code);

                if (reportActions.Count > 0)
                {
                    string listOfConfigurations = reportActions.Aggregate(string.Empty, (current, reportAction) => current + "[" + reportAction.Key + "] ");
                    Notification.StatusbarError(string.Format(Translation.CantDeleteLineSinceItIsInUseInTheFollowingReportActions, listOfConfigurations));
                }
                else
                {
                    if (Notification.Prompt(QuariFen.LRF.SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
                    {
                        // The code is written into the newly added last row of the hidden data
                        // table; the stored record is removed only when Update runs.
                        B1DataTable datatable = eventForm.DataTables[DataTable.CodesToRemove.Uid];
                        datatable.Rows.Add();

                        datatable.SetValue(DataTable.CodesToRemove.Columns.Code, datatable.Rows.Count - 1, code);

                        matrix.Data.RemoveSelected(pVal, configurationDatasource, true, string.Empty, false);
                    }
                }
            }
            else
            {
                Notification.StatusbarWarning(QuariFen.LRF.SboTranslation.NoLineSelected);
            }
        }

        private static void AddLine(B1Form eventForm, B1ItemEvent pVal)
        {
            B1DBDatasource configurationDatasource = eventForm.DBDatasources["@BOY_85_EXCH_CONF"];
            B1Matrix matrix = eventForm.Matrixes[Matrix.Settings.Uid];
            // Appends a new matrix row backed by the configuration datasource, passing the Name
            // column.
            matrix.Data.Add(pVal, configurationDatasource, true, Matrix.Settings.Columns.Name, false);
        }

        /// <summary>
        /// This is the entry point for this form to be opened. A static method should be present
        /// in all the form classes so that the module engine can access this in a controlled way.
        /// </summary>
        public static void OpenForm(string parentFormUid)
        {
            // DesignForm returns the form built from its saved XML layout, building and saving
            // that layout first if needed.
            B1Form form = DesignForm();

            // The form is frozen while it is filled and unfrozen in the finally block, so it is
            // unfrozen even if loading throws.
            try
            {
                form.Freeze();
                form.AddEnviromentInformationToTitle();
                // Keys are the integer values of the ExchangeVersion members, written as strings.
                // They match the integer read back from the version column in TestExchange and
                // Update, and only these three versions can be chosen.
                Dictionary<string, string> versionList = new Dictionary<string, string>
                        {
                            { System.Convert.ToInt32(Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2007_SP1).ToString(), Translation.Exchange2007SP1 },
                            { System.Convert.ToInt32(Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2010).ToString(), Translation.Exchange2010 },
                            { System.Convert.ToInt32(Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2010_SP1).ToString(), Translation.Exchange2010SP1 }
                        };

                form.Matrixes[Matrix.Settings.Uid].Columns[Matrix.Settings.Columns.Version].SetValidValues(versionList);

                // Stored so that UpdateParentForm can find the parent when this form closes.
                form.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentFormUid;

                // Loads every stored configuration row before the matrix is filled from the
                // datasource.
                form.DBDatasources["@BOY_85_EXCH_CONF"].Query();
                B1Matrix emailSettingsMatrix = form.Matrixes[Matrix.Settings.Uid];
                emailSettingsMatrix.LoadFromDataSource();
                emailSettingsMatrix.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        private static B1Form DesignForm()
        {
            // Once this form has been saved by SaveToXML at the end of this method, it is rebuilt
            // from XML. Changes to the layout below therefore take effect only when GetFromXml
            // returns null.
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(Translation.ManageExchangeServer, FormType, BoFormBorderStyle.fbs_Fixed, 720, 480, true);
                form.DBDatasources.Add("@BOY_85_EXCH_CONF");

                form.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);

                B1DataTable codeToRemove = form.DataTables.Add(DataTable.CodesToRemove.Uid);
                // Queued codes must fit this eight-character alphanumeric column.
                codeToRemove.Columns.Add(DataTable.CodesToRemove.Columns.Code, BoFieldsType.ft_AlphaNumeric, 8);

                B1Matrix settingMatrix = form.Matrixes.Add(Matrix.Settings.Uid, 600, 400);
                settingMatrix.Columns.AddEditText(Matrix.Settings.Columns.Hash, string.Empty, 20, false, true);
                settingMatrix.Columns.AddEditText(Matrix.Settings.Columns.Code, QuariFen.LRF.SboTranslation.Code, 50, true, false, "@BOY_85_EXCH_CONF", "Code");
                settingMatrix.Columns.AddEditText(Matrix.Settings.Columns.Name, QuariFen.LRF.SboTranslation.Name, 50, true, true, "@BOY_85_EXCH_CONF", "Name");
                settingMatrix.Columns.AddEditText(Matrix.Settings.Columns.Server, Translation.Server, 50, true, true, "@BOY_85_EXCH_CONF", "U_BOY_EXCH_SERVER");
                settingMatrix.Columns.AddEditText(Matrix.Settings.Columns.Username, QuariFen.LRF.SboTranslation.Username, 50, true, true, "@BOY_85_EXCH_CONF", "U_BOY_EXCH_USER");
                settingMatrix.Columns.AddEditText(Matrix.Settings.Columns.Password, QuariFen.LRF.SboTranslation.Password, 50, true, true, "@BOY_85_EXCH_CONF", "U_BOY_EXCH_PASS");

                // Combo box bound to U_BOY_EXCH_VER; its valid values are filled in by OpenForm,
                // not here.
                settingMatrix.Columns.AddComboBox(Matrix.Settings.Columns.Version, Translation.ExchangeVersion, 5, true, true, "@BOY_85_EXCH_CONF", "U_BOY_EXCH_VER");

                B1Button buttonAdd = form.Buttons.Add(Button.Add, QuariFen.LRF.SboTranslation.Add);
                B1Button buttonRemove = form.Buttons.Add(Button.Remove, QuariFen.LRF.SboTranslation.Remove);
                form.Buttons.AddBottomRight(Button.TestEmail, Translation.TestSelectedSMTP, 140);

                settingMatrix.Move(5, 5);
                settingMatrix.PlaceRelatedButtons(3, buttonAdd, buttonRemove);

                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }

            return form;
        }

        #region Nested type: Button

        /// <summary>
        /// Item uids of the form's buttons; the test button is placed at the bottom right in
        /// DesignForm.
        /// </summary>
        private struct Button
        {
            public const string Add = "BOY_4";
            public const string Remove = "BOY_5";
            public const string TestEmail = "BOY_7";
        }

        #endregion

        #region Nested type: DataTable

        /// <summary>
        /// Uids of the hidden data table that queues the codes of removed rows until Update deletes
        /// them.
        /// </summary>
        private struct DataTable
        {
            public struct CodesToRemove
            {
                public const string Uid = "BOY_3";

                public struct Columns
                {
                    public const string Code = "BOY_3a";
                }
            }
        }

        #endregion

        #region Nested type: Matrix

        private struct Matrix
        {
            public struct Settings
            {
                public const string Uid = "BOY_2";

                public struct Columns
                {
                    public const string Hash = "BOY_2i";
                    public const string Code = "BOY_2a";
                    public const string Name = "BOY_2b";
                    public const string Version = "BOY_2c";
                    public const string Password = "BOY_2d";
                    public const string Server = "BOY_2e";
                    public const string Username = "BOY_2f";
                }
            }
        }

        #endregion

        #region Nested type: Userdatasource

        /// <summary>
        /// Uid of the user datasource that holds the parent form's uid.
        /// </summary>
        private struct Userdatasource
        {
            public const string ParentFormUid = "BOY_6";
        }

        #endregion
    }
}
