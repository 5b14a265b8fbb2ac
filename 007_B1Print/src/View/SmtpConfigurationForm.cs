/*
 * Lets the user maintain SMTP configurations held in the @BOY_85_SMTP_CONF user table through a
 * matrix bound to that table. Add and Remove change only the matrix and its data source, while
 * removed codes are queued in a hidden data table. Pressing the update button deletes the queued
 * codes, writes every row back and reloads. Saving is refused when two rows share a name. A test
 * button opens a test form for the selected row, and closing the form pushes SMTP data to the
 * parent form whose UID OpenForm stored.
 */
using System.Linq;
using B1Print.Control;
using B1Print.LRF;
using B1Print.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1Print.View
{
    public class SmtpConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// Hides the base FormType; it is used both to filter events and as the key for the saved
        /// form XML.
        /// </summary>
        public new const string FormType = "BOY_85_STMPMANAGER";

        public SmtpConfigurationForm(AddonData addonData) : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // Base handling runs first for every event, before this form's own checks.
            base.EventItem(pVal, eventForm);

            // Runs before the form-type check, with this form's type and the hash column passed
            // in.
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
                else if (pVal.IsItemPressed(Button.TestEmail))
                {
                    TestSmtp(eventForm);
                }
                else if (pVal.IsFormClosing())
                {
                    // Closing pushes SMTP data to the parent form whether or not changes were
                    // saved.
                    UpdateParentForm(eventForm);
                }
            }
        }

        private void TestSmtp(B1Form eventForm)
        {
            // Only the first selected row is tested; with no selection an error is shown instead.
            var selectedRow = eventForm.Matrixes[Matrix.Settings.Uid].Rows.SelectedRows.FirstOrDefault();
            if (selectedRow != null)
            {
                var emailAddress = selectedRow.GetValueAsString(Matrix.Settings.Columns.FromMail);
                var useAuthentication = selectedRow.GetValueAsString(Matrix.Settings.Columns.UseAuthentication) == "Y";
                var useSsl = selectedRow.GetValueAsString(Matrix.Settings.Columns.UseSsl) == "Y";
                var mailServer = selectedRow.GetValueAsString(Matrix.Settings.Columns.Server);
                // Port is read as an integer, while every other value is read as text.
                var port = selectedRow.GetValueAsInteger(Matrix.Settings.Columns.Port);
                var mailDomain = selectedRow.GetValueAsString(Matrix.Settings.Columns.Domain);
                var mailUser = selectedRow.GetValueAsString(Matrix.Settings.Columns.Username);
                var mailPass = selectedRow.GetValueAsString(Matrix.Settings.Columns.Password);

                // Code and name are left empty; only the row's connection settings are passed to
                // the test form.
                var smtpConfiguration = new SmtpConfiguration(string.Empty, string.Empty, emailAddress, useAuthentication, useSsl, mailServer, mailDomain, port, mailUser, mailPass);
                TestSmtpForm.OpenForm(smtpConfiguration);
            }
            else
            {
                Notification.StatusbarError(Translation.PleaseSelectARow);
            }
        }

        private static void UpdateParentForm(B1Form eventForm)
        {
            // Set by OpenForm, so this holds the UID of the form that opened this one.
            var parentFormUid = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;

            // Any exception from finding or updating the parent form is swallowed, so it never
            // blocks closing this form.
            try
            {
                var parentForm = B1Form.GetForm(parentFormUid);
                ReportActionForm.UpdateSmtpData(parentForm);
            }
            catch { }
        }

        private static void Update(B1Form eventForm, B1ItemEvent pVal)
        {
            var matrix = eventForm.Matrixes[Matrix.Settings.Uid];
            // Matrix edits must reach the data source first, because both validation and saving
            // read the data source, not the matrix.
            matrix.FlushToDataSource();
            if (ValidateConfiguration(eventForm))
            {
                var formDatasource = eventForm.DBDatasources["@BOY_85_SMTP_CONF"];

                try
                {
                    // Queued deletions run before any rows are written, and the queue is cleared
                    // only after all of them succeed.
                    var codesToRemove = eventForm.DataTables[DataTable.CodesToRemove.Uid];
                    for (int i = 0; i < codesToRemove.Rows.Count; i++)
                    {
                        SmtpConfigurationController.RemoveConfiguration(codesToRemove.GetValueAsString(DataTable.CodesToRemove.Columns.Code, i));
                    }
                    codesToRemove.Rows.Clear();

                    // Every row in the data source is written back, whether changed or not.
                    for (int i = 0; i < formDatasource.Size; i++)
                    {
                        var code = formDatasource.GetValueAsString("Code", i);
                        var name = formDatasource.GetValueAsString("Name", i);
                        var from = formDatasource.GetValueAsString("U_BOY_FROM", i);
                        // Only "Y" counts as true; any other stored value, including empty, is
                        // false.
                        var useAuthentication = formDatasource.GetValueAsString("U_BOY_UA", i) == "Y";
                        var useSsl = formDatasource.GetValueAsString("U_BOY_SSL", i) == "Y";
                        var mailServer = formDatasource.GetValueAsString("U_BOY_MAIL_SERVER", i);
                        var port = formDatasource.GetValueAsInteger("U_BOY_PORT", i);
                        var mailDomain = formDatasource.GetValueAsString("U_BOY_MAIL_DOMAIN", i);
                        var mailUser = formDatasource.GetValueAsString("U_BOY_MAIL_USER", i);
                        var mailPass = formDatasource.GetValueAsString("U_BOY_MAIL_PASS", i);

                        var smtpConfiguration = new SmtpConfiguration(code, name, from, useAuthentication, useSsl, mailServer, mailDomain, port, mailUser, mailPass);
                        SmtpConfigurationController.AddUpdateSmtpConfiguration(smtpConfiguration);
                    }
                }
                catch (System.Exception exception)
                {
                    // An error stops the remaining writes, shows its message and cancels the
                    // button press.
                    Notification.MessageBox(exception.Message);
                    pVal.BubbleEvent = false;
                }
                finally
                {
                    // Runs on success and failure alike: the data source is re-read from the
                    // database and the caches are refreshed, so the matrix shows what was actually
                    // stored.
                    formDatasource.Query();
                    matrix.LoadFromDataSource();
                    SmtpConfigurationController.Refresh();
                    ReportConfigurationController.RefreshCachedConfigurations();
                }
            }
            else
            {
                // Duplicate names cancel the save before anything is written.
                pVal.BubbleEvent = false;
                Notification.StatusbarError(Translation.DuplicateNames);
            }
        }

        /// <summary>
        /// Returns false when two rows share a name ignoring case, so "Main" and "MAIN" conflict;
        /// two empty names also count as duplicates.
        /// </summary>
        private static bool ValidateConfiguration(B1Form eventForm)
        {
            var formDatasource = eventForm.DBDatasources["@BOY_85_SMTP_CONF"];
            var names = new System.Collections.Generic.List<string>();

            var validated = true;
            bool foundDuplicates = false;

            for (int i = 0; i < formDatasource.Size; i++)
            {
                var name = formDatasource.GetValueAsString("Name", i).ToUpperInvariant();
                if (names.Contains(name))
                {
                    foundDuplicates = true;
                }
                else
                {
                    names.Add(name);
                }
            }

            if (foundDuplicates)
            {
                validated = false;
            }

            return validated;
        }

        private static void RemoveLine(B1Form eventForm, B1ItemEvent pVal)
        {
            var formDatasource = eventForm.DBDatasources["@BOY_85_SMTP_CONF"];

            var matrix = eventForm.Matrixes[Matrix.Settings.Uid];
            // Returns the first selected row, or -1 when none is selected.
            var selectedRow = matrix.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);

            if (selectedRow != -1)
            {
                // Copies the selected row into the bound data source, so the code column's
                // data-source value is that row's code.
                matrix.GetLineData(selectedRow);
                var code = matrix.Columns[Matrix.Settings.Columns.Code].GetDataSourceValueAsString();

                // A configuration still used by report actions cannot be removed; with actions A
                // and B the message lists "[A] [B] ".
                var connectedReportActions = ReportActionController.GetReportActionsWithSmtpUsage(code);

                if (connectedReportActions.Count > 0)
                {
                    var usageString = connectedReportActions.Aggregate(string.Empty, (current, reportAction) => current + "[" + reportAction.Key + "] ");
                    Notification.StatusbarError(string.Format(Translation.CantDeleteLineSinceItIsInUseInTheFollowingReportActions, usageString));
                    return;
                }

                if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
                {
                    // The code is queued here and deleted from the database only when Update runs;
                    // the row itself is removed only from the matrix and data source.
                    var codesToRemoveDataTable = eventForm.DataTables[DataTable.CodesToRemove.Uid];
                    codesToRemoveDataTable.Rows.Add();
                    // Rows.Count - 1 addresses the row just appended.
                    codesToRemoveDataTable.SetValue(DataTable.CodesToRemove.Columns.Code, codesToRemoveDataTable.Rows.Count - 1, code);

                    matrix.Data.RemoveSelected(pVal, formDatasource, true, SboTranslation.NoLineSelected);
                }
            }
            else
            {
                Notification.StatusbarWarning(SboTranslation.NoLineSelected);
            }
        }

        private static void AddLine(B1Form eventForm, B1ItemEvent pVal)
        {
            var formDatasource = eventForm.DBDatasources["@BOY_85_SMTP_CONF"];
            var matrix = eventForm.Matrixes[Matrix.Settings.Uid];

            // Adds an empty row to both the matrix and its data source; nothing is stored until
            // Update runs.
            matrix.Data.Add(pVal, formDatasource, true, Matrix.Settings.Columns.Name);
        }

        /// <summary>
        /// Opens the form for the given parent, loads every stored configuration into the matrix
        /// and sizes its columns.
        /// </summary>
        public static void OpenForm(string parentFormUid)
        {
            var form = DesignForm();
            try
            {
                // Freezing while the form is filled avoids redraws, and the finally block
                // unfreezes it even if loading throws.
                form.Freeze();

                form.AddEnviromentInformationToTitle();

                form.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentFormUid;

                var formDatasource = form.DBDatasources["@BOY_85_SMTP_CONF"];
                // Query with no conditions reads all rows of the table.
                formDatasource.Query();

                var matrix = form.Matrixes[Matrix.Settings.Uid];
                matrix.LoadFromDataSource();
                matrix.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
            }
        }


        #region Design

        private struct Button
        {
            public const string Add = "BOY_4";
            public const string Remove = "BOY_5";
            public const string TestEmail = "BOY_7";
        }

        /// <summary>
        /// Hidden table of codes that were removed in the matrix but not yet deleted from the
        /// database.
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
                    public const string Domain = "BOY_2c";
                    public const string FromMail = "BOY_2d";
                    public const string Password = "BOY_2e";
                    public const string Server = "BOY_2f";
                    public const string UseAuthentication = "BOY_2g";
                    public const string Username = "BOY_2h";
                    public const string UseSsl = "BOY_2j";
                    public const string Port = "BOY_2k";
                }
            }
        }

        private struct Userdatasource
        {
            public const string ParentFormUid = "BOY_6";
        }

        /// <summary>
        /// Loads the saved form XML when present. Otherwise it builds the form, saves it as XML and
        /// returns it, so later opens take the first path.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(Translation.ManageSmtp, FormType, BoFormBorderStyle.fbs_Fixed, 720, 480, true);

                form.DBDatasources.Add("@BOY_85_SMTP_CONF");
                form.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);

                var codesToRemove = form.DataTables.Add(DataTable.CodesToRemove.Uid);
                codesToRemove.Columns.Add(DataTable.CodesToRemove.Columns.Code, BoFieldsType.ft_AlphaNumeric, 8);

                // Auto selection mode lets users select the rows that TestSmtp and RemoveLine then
                // read.
                var matrix = form.Matrixes.Add(Matrix.Settings.Uid, 600, 400, BoMatrixSelect.ms_Auto);
                matrix.Columns.AddEditText(Matrix.Settings.Columns.Hash, string.Empty, 20, false, true);
                matrix.Columns.AddEditText(Matrix.Settings.Columns.Code, SboTranslation.Code, 50, true, false, "@BOY_85_SMTP_CONF", "Code");
                matrix.Columns.AddEditText(Matrix.Settings.Columns.Name, SboTranslation.Name, 50, true, true, "@BOY_85_SMTP_CONF", "Name");
                matrix.Columns.AddCheckBox(Matrix.Settings.Columns.UseAuthentication, Translation.UseAuthentication, 50, true, true, "@BOY_85_SMTP_CONF", "U_BOY_UA");
                matrix.Columns.AddCheckBox(Matrix.Settings.Columns.UseSsl, Translation.SSL, 50, true, true, "@BOY_85_SMTP_CONF", "U_BOY_SSL");
                matrix.Columns.AddEditText(Matrix.Settings.Columns.Domain, Translation.Domain, 50, true, true, "@BOY_85_SMTP_CONF", "U_BOY_MAIL_DOMAIN");
                matrix.Columns.AddEditText(Matrix.Settings.Columns.Server, Translation.Server, 50, true, true, "@BOY_85_SMTP_CONF", "U_BOY_MAIL_SERVER");
                matrix.Columns.AddEditText(Matrix.Settings.Columns.Port, Translation.Port, 25, true, true, "@BOY_85_SMTP_CONF", "U_BOY_PORT");
                matrix.Columns.AddEditText(Matrix.Settings.Columns.Username, SboTranslation.Username, 50, true, true, "@BOY_85_SMTP_CONF", "U_BOY_MAIL_USER");
                matrix.Columns.AddEditText(Matrix.Settings.Columns.Password, SboTranslation.Password, 50, true, true, "@BOY_85_SMTP_CONF", "U_BOY_MAIL_PASS");
                matrix.Columns.AddEditText(Matrix.Settings.Columns.FromMail, Translation.FromEmail, 50, true, true, "@BOY_85_SMTP_CONF", "U_BOY_FROM");

                form.Buttons.AddBottomRight(Button.TestEmail, Translation.TestSelectedSMTP, 140);

                var buttonAdd = form.Buttons.Add(Button.Add, SboTranslation.Add);
                var buttonRemove = form.Buttons.Add(Button.Remove, SboTranslation.Remove);

                matrix.Move(5, 5);
                matrix.PlaceRelatedButtons(3, buttonAdd, buttonRemove);

                form.AddSupportForHebrewLanguage();
                // Saving the XML lets the next call load the form through GetFromXml instead of
                // building it again.
                form.SaveToXML();
            }

            return form;
        }

        #endregion

    }
}
