/*
 * Shows a plugin administration form in which the company's active plugins, their users and their
 * licenses are managed. OpenForm requires SQL credentials and a working plugin-database connection
 * before it builds the form. It then fills a grid from every database plugin, merged with the
 * company's active list and each plugin's license status. The grid's data table is the shared
 * state: LoadAvaliablePlugins writes it, the button handlers read the selected row, and
 * UpdateCompanyPlugins turns the checked rows back into the company list when OK is pressed in
 * update mode. After saving, the user is warned to restart for changes to apply.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SBO.QuariFen;
using static SBO.QuariFen.Addon;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.Businesslogic;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;
using BoFormMode = SAPbouiCOM.BoFormMode;
using Column = SAPbouiCOM.Column;
using Shared;
using Shared.Model;
using Config.Controller.Plugin;
using Config.LRF;
using Config.Model;

#endregion

namespace Config.View
{
    public class PluginForm : ModuleFormAdapter
    {
        /// <summary>
        /// Item UIDs of the buttons; DesignForm creates buttons with these UIDs and EventItem
        /// matches presses against them, so both must stay in step.
        /// </summary>
        private struct Button
        {
            public const string RegisterPlugin = "BOY_04";
            public const string RemovePlugin = "BOY_05";
            public const string MoreInformation = "BOY_06";
            public const string ActivateDemo = "BOY_07";
            public const string UserAdministration = "BOY_08";
        }

        /// <summary>
        /// UID of the grid's data table and of its columns; the grid uses the same column UIDs, so
        /// FormatGrid and the handlers look up columns through these constants.
        /// </summary>
        private struct DataTable
        {
            public struct AvailablePlugins
            {
                public const string Uid = "BOY_01";

                public struct Column
                {
                    public const string Identifier = "BOY_01a";
                    public const string Active = "BOY_01b";
                    public const string Name = "BOY_01c";
                    public const string Description = "BOY_01d";
                    public const string PartnerName = "BOY_01e";
                    public const string Version = "BOY_01f";
                    public const string MoreInformation = "BOY_01g";
                    public const string LicenseInformation = "BOY_01h";
                    public const string Users = "BOY_01i";
                    public const string UserSetting = "BOY_01j";
                    public const string Is64BitAddon = "BOY_01k";
                }
            }
        }

        /// <summary>
        /// Written as an integer into the LicenseInformation column; FormatGrid registers the
        /// integers as combo keys, and SetPaneLevel casts the stored integer back to this enum.
        /// </summary>
        private enum LicenseStatus
        {
            LicenseValid = 1,
            ThisModuleIsNotActiveForYourCurrentLicense = 2,
            CurrentUserIsNotAssignedALicense = 3,
            DemoExpiredPleaseContactYourPartner = 4,
        }

        private struct Grid
        {
            public const string AvailablePlugins = "BOY_02";
        }

        /// <summary>
        /// Pane numbers for buttons that should appear only for certain license states; DesignForm
        /// places the demo button on pane 1 and the license button on pane 2.
        /// </summary>
        private struct PaneLevel
        {
            public const int ActivateDemo = 1;
            public const int UserAdministration = 2;
        }

        private struct StaticText
        {
            public const string AvailablePlugins = "BOY_03";
            public const string SelectARowToChangeLicenseInformation = "BOY_09";
        }

        /// <summary>
        /// Used as the form type when the form is created or loaded from XML, and to filter events
        /// in EventItem.
        /// </summary>
        public const string FormType = "BOY_B1UP_PLUGIN";

        public PluginForm(SBO.QuariFen.AddonData addonData)
            : base(addonData)
        {

        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler and the column-select setting run for every item event, before the
            // form-type filter below.
            base.EventItem(pVal, eventForm);

            pVal.DisableGridColumnSelect(FormType, Grid.AvailablePlugins);

            // Only events of this form type are routed, and the first matching branch handles the
            // event, so one event triggers at most one handler.
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.RegisterPlugin))
                {
                    RegisterPlugin(eventForm);
                }
                else if (pVal.IsItemPressed(Button.RemovePlugin))
                {
                    RemovePlugin(eventForm);
                }
                else if (pVal.IsItemPressed(Button.MoreInformation))
                {
                    MoreInformation(eventForm);
                }
                else if (pVal.IsItemPressed(SboFormItems.Ok, BoFormMode.fm_UPDATE_MODE, EventState.AfterAction))
                {
                    // Runs only for an OK press in update mode, after the action; the active flags
                    // edited in the grid are then saved.
                    UpdateCompanyPlugins(eventForm);
                }
                else if (pVal.IsClick(Grid.AvailablePlugins, "RowsHeader"))
                {
                    // A click on the grid's row header selects a row; SetPaneLevel then shows the
                    // button that fits that row's license status.
                    SetPaneLevel(eventForm);
                }
                else if (pVal.IsItemPressed(Button.ActivateDemo))
                {
                    ActivateDemo(eventForm);
                }
                else if (pVal.IsItemPressed(Button.UserAdministration))
                {
                    OpenUserAdministration(eventForm);
                }
                else if (
                    pVal.IsDoubleClick(Grid.AvailablePlugins, EventState.AfterAction) &&
                    pVal.ColUID == DataTable.AvailablePlugins.Column.Users && pVal.Row != -1)
                {

                    // Reached on a double-click after the action in the Users column of a data
                    // row; Row -1 is the title row and is excluded. The grid item, column and row
                    // identify the cell to the user selector.
                    Shared.SelectUsers.OpenForm(eventForm, BoFormItemTypes.it_GRID, pVal.ItemUID, pVal.ColUID, pVal.Row);
                }
            }
        }

        private static void OpenUserAdministration(B1Form eventForm)
        {
            // Only the first selected row counts; the Identifier column is hidden by FormatGrid
            // but can still be read here.
            B1Grid grid = eventForm.Grids[Grid.AvailablePlugins];
            B1GridRow selectedRow = grid.Rows.SelectedRows.FirstOrDefault();

            if (selectedRow != null)
            {
                string identifier = selectedRow.GetValueAsString(DataTable.AvailablePlugins.Column.Identifier);

                LicenseForm.OpenForm(identifier);
            }
            else
            {
                Notification.StatusbarError(SboTranslation.NoLineSelected);
            }
        }

        private void ActivateDemo(B1Form eventForm)
        {
            if (
                Notification.Prompt(Translation.AreYouSureYouWishToActivateYour20DayDemo))
            {
                // Kept as "UNKNOWN" until the row is read, so the error message below has a value
                // even if the failure comes earlier.
                string identifier = "UNKNOWN";

                try
                {
                    B1Grid grid = eventForm.Grids[Grid.AvailablePlugins];
                    B1GridRow selectedRow =
                        grid.Rows.SelectedRows.FirstOrDefault();

                    if (selectedRow != null)
                    {
                        identifier =
                            selectedRow.GetValueAsString(
                                DataTable.AvailablePlugins.Column
                                    .Identifier);

                        // Sends the product identifier, the installation id of the connected
                        // company and the plugin identifier; the returned enum picks the message
                        // below.
                        DemoActivationResult result = LicenseChecker.ActivateComponentDemo(AddonData.ProductIdentifier,
                            ((SAPbouiCOM.ICompany) SBO.UI.Connection.SboApplication.Company).InstallationId, identifier);

                        switch (result)
                        {
                            case DemoActivationResult.Unknown:
                                Notification.MessageBox(string.Format("{0} ({1}). {2}",
                                    Translation.CouldNotActivateLicense, Translation.UnknownReason, Translation.SeeEventLogForDetailedError));
                                break;
                            case DemoActivationResult.UnknownComponent:
                                Notification.MessageBox(string.Format("{0} ({1}). {2}",
                                    Translation.CouldNotActivateLicense, Translation.UnknownComponent, Translation.SeeEventLogForDetailedError));
                                break;
                            case DemoActivationResult.Success:
                                // On success the form goes back to pane 0 and the grid is reloaded
                                // so the license column shows the new status. The form is switched
                                // to update mode because UpdateCompanyPlugins runs only for OK in
                                // update mode. The license form is then opened so users can be
                                // assigned.
                                eventForm.PaneLevel = 0;
                                LoadAvaliablePlugins(eventForm);
                                eventForm.SwitchToUpdate();

                                LicenseForm.OpenForm(identifier);
                                Notification.MessageBox(Translation.DemoActivatedPleaseUpdateAndAssignUsers);
                                break;
                          
                            case DemoActivationResult.ComponentAllreadyHaveALicense:
                                Notification.MessageBox(string.Format("{0} ({1})",
                                    Translation.CouldNotActivateLicense, Translation.ComponentAllreadyHaveALicense));
                                break;
                            case DemoActivationResult.NoParentLicense:
                                Notification.MessageBox(string.Format("{0} ({1})",
                                    Translation.CouldNotActivateLicense, Translation.NoParentLicenseFound));
                                break;
                            // Any other result throws inside the try, so the catch below turns it
                            // into the error message.
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    else
                    {
                        Notification.StatusbarError(SboTranslation.NoLineSelected);
                    }
                }
                catch (Exception ex)
                {
                    // Every exception in this handler, including failures of the activation call,
                    // is reported with the plugin identifier instead of propagating.
                    Notification.MessageBox(
                        "Error activating plugin-demo for plugin (Please check your internet connection) " +
                                      identifier + ". (" + ex.Message + ")");
                }
            }
        }

        private static void SetPaneLevel(B1Form eventForm)
        {
            B1Grid grid = eventForm.Grids[Grid.AvailablePlugins];
            B1GridRow selectedRow = grid.Rows.SelectedRows.FirstOrDefault();

            if (selectedRow != null)
            {
                // Reads the integer status that LoadAvaliablePlugins wrote. Status 2 shows pane 1
                // with the demo button, and status 3 shows pane 2 with the license button.
                // Statuses 1 and 4 leave the pane unchanged; for example, after clicking a
                // status-2 row and then a status-4 row, pane 1 stays visible.
                switch (
                    (LicenseStatus)
                        selectedRow.GetValueAsInteger(DataTable.AvailablePlugins.Column.LicenseInformation))
                {
                    
                    case LicenseStatus.ThisModuleIsNotActiveForYourCurrentLicense:
                        eventForm.PaneLevel = PaneLevel.ActivateDemo;
                        break;
                    case LicenseStatus.CurrentUserIsNotAssignedALicense:
                        eventForm.PaneLevel = PaneLevel.UserAdministration;
                        break;
                }
            }
        }

        private void MoreInformation(B1Form eventForm)
        {
            B1Grid grid = eventForm.Grids[Grid.AvailablePlugins];
            B1GridRow selectedRow = grid.Rows.SelectedRows.FirstOrDefault();

            if (selectedRow != null)
            {
                // The hidden MoreInformation column holds the value that ExternalLauncher.Run
                // receives.
                string moreInformaition =
                    selectedRow.GetValueAsString(
                        DataTable.AvailablePlugins.Column.MoreInformation);

                SBO.Businesslogic.ExternalLauncher.Run(moreInformaition);
            }
            else
            {
                Notification.StatusbarError(SboTranslation.NoLineSelected);
            }
        }

        private void UpdateCompanyPlugins(B1Form eventForm)
        {
            B1DataTable availablePlugins = eventForm.DataTables[DataTable.AvailablePlugins.Uid];

            // Built from scratch each time; only rows whose Active box is checked are added, so
            // with no box checked an empty list is passed on.
            List<CompanyPlugin> companyPlugins = new List<CompanyPlugin>();

            foreach (B1DataRow dataRow in availablePlugins.Rows)
            {
                if (!dataRow.GetValueAsBoolean(DataTable.AvailablePlugins.Column.Active))
                    continue;

                string identifier =
                    dataRow.GetValueAsString(DataTable.AvailablePlugins.Column.Identifier);
                string users = dataRow.GetValueAsString(DataTable.AvailablePlugins.Column.Users);
                // The stored integer is cast back to UserSetting; FormatGrid offers "0" and "1" as
                // this column's values.
                UserSetting userSetting =
                   (UserSetting)dataRow.GetValueAsInteger(DataTable.AvailablePlugins.Column.UserSetting);

                // Only the identifier, users and user setting come from the grid; the first two
                // constructor arguments are passed as empty strings.
                companyPlugins.Add(new CompanyPlugin(string.Empty, string.Empty, identifier, users, userSetting));
            }

            CompanyController.UpdatePlugins(companyPlugins);
            


            // The message tells the user to restart; this handler does not reload plugins itself.
            Notification.StatusbarWarning(string.Format(Translation.PleaseRestartForTheChangesToTakeAffect,
                AddonData.AddonHumanName));
        }

        private void RemovePlugin(B1Form eventForm)
        {
            B1Grid grid = eventForm.Grids[Grid.AvailablePlugins];
            B1GridRow selectedRow = grid.Rows.SelectedRows.FirstOrDefault();

            if (selectedRow != null)
            {
                if (Notification.Prompt(Translation.AreYouSurYouWantToRemoveThePluginFromTheDatabase))
                {
                    string identifier =
                        selectedRow.GetValueAsString(DataTable.AvailablePlugins.Column.Identifier);

                    // The order matters. The grid is reloaded after the database removal, and only
                    // then is the active list rebuilt from the data table and saved. The saved
                    // list therefore comes from the grid as re-read after removal. The final
                    // reload shows the state after saving.
                    VelreVikDatabaseController.RemovePlugin(identifier);

                    LoadAvaliablePlugins(eventForm);
                    Notification.StatusbarSuccess(Translation.PluginRemovedFromDatabase);
                    UpdateCompanyPlugins(eventForm);
                    LoadAvaliablePlugins(eventForm);
                }
            }
            else
            {
                Notification.StatusbarError(SboTranslation.NoLineSelected);
            }
        }

        private void RegisterPlugin(B1Form eventForm)
        {
            string zipFile = SBO.UI.Dialogs.OpenFileDialog.ChooseFile(SBO.UI.Dialogs.CommonDialogFilterTypes.ElderixPluginFile);

            // An empty or null path, as when the dialog returns no file, leaves everything
            // unchanged.
            if (!string.IsNullOrEmpty(zipFile))
            {
                RegistrationAndUploadController.RegisterPlugin(zipFile);
                // Reloaded so that the newly registered plugin appears in the grid.
                LoadAvaliablePlugins(eventForm);
            }
        }

        public static void OpenForm()
        {
            DatabaseInformation databaseInfo =
                DatabaseInformationController.GetDatabaseInformation();

            // First check: SQL credentials must allow a connection. If they don't, the user may
            // open the credentials form, but this call returns either way without showing the
            // plugin form.
            if (
                !DatabaseInformationController.CanConnect(databaseInfo)
                    .CanConnect)
            {
                if (
                    Notification.Prompt(
                        string.Format(Translation.ToUseThePluginSystemB1UPNeedsAccessToTheSQLDatabaseTheUserShouldHaveReadWriteAndCreateDatabasePermissionsSupplyCredentialsNow))
                    )
                {
                    DatabaseInformationInternalForm.OpenForm();
                }

                return;
            }

            // Second check: the plugin database itself must be reachable before the form is built.
            if (VELREVIK.Control.DatabaseController.CanConnectToDatabase(VelreVikDatabaseController.GetConnection(),
                 true))
            {
                B1Form form = DesignForm();

                try
                {
                    // Freeze suppresses redraws while title, rows and column formatting are
                    // applied; the finally block unfreezes the form even when loading or
                    // formatting throws.
                    form.Freeze();
                    form.AddEnviromentInformationToTitle();
                    LoadAvaliablePlugins(form);
                    FormatGrid(form);
                }
                finally
                {
                    form.UnFreeze();
                }
            }
            else
            {
                Notification.StatusbarError("Could not connect to VELREVIK");
            }
        }

        private static void LoadAvaliablePlugins(B1Form f)
        {
            // Freezes the form itself and unfreezes in finally, so it can also be called on its
            // own from the button handlers.
            f.Freeze();

            try
            {
                List<DatabasePlugin> allPlugins = Controller.Plugin.VelreVikDatabaseController.GetAllPlugins();

                B1DataTable dataTable = f.DataTables[DataTable.AvailablePlugins.Uid];

                // Clearing and then adding Count rows gives one empty row per plugin, so row index
                // c below lines up with allPlugins[c].
                dataTable.Rows.Clear();
                dataTable.Rows.Add(allPlugins.Count);

                // Read once per reload; each plugin is matched to it by identifier, and the first
                // match is used.
                List<CompanyPlugin> enabledPlugins = CompanyController.GetPlugins();

                for (int c = 0; c < allPlugins.Count; c++)
                {
                    DatabasePlugin plugin = allPlugins[c];

                    CompanyPlugin companyPlugin =
                        enabledPlugins.FirstOrDefault(x => x.PluginIdentifier == plugin.Identifier);

                    // For an active plugin the row gets Active checked plus its saved users and
                    // user setting. Other rows keep Active and Users as the cleared rows had them
                    // and get IncludeUsers as the user setting.
                    if (companyPlugin != null)
                    {
                        dataTable.SetValue(DataTable.AvailablePlugins.Column.Active, c, true);
                        dataTable.SetValue(DataTable.AvailablePlugins.Column.Users, c, companyPlugin.Users);
                        dataTable.SetValue(DataTable.AvailablePlugins.Column.UserSetting, c, (int)companyPlugin.UserSettings);
                    }
                    else
                    {
                        dataTable.SetValue(DataTable.AvailablePlugins.Column.UserSetting, c, UserSetting.IncludeUsers);

                    }

                    dataTable.SetValue(DataTable.AvailablePlugins.Column.Identifier, c, plugin.Identifier);
                    dataTable.SetValue(DataTable.AvailablePlugins.Column.MoreInformation, c,
                        plugin.MoreInformation);
                    dataTable.SetValue(DataTable.AvailablePlugins.Column.Name, c, plugin.Name);
                    dataTable.SetValue(DataTable.AvailablePlugins.Column.Description, c, plugin.Description);
                    dataTable.SetValue(DataTable.AvailablePlugins.Column.PartnerName, c,
                        plugin.PartnerName);
                    dataTable.SetValue(DataTable.AvailablePlugins.Column.Version, c,
                        plugin.Version.ToString());

                    // Filled for every row; FormatGrid may hide this column depending on the
                    // client version, but the value is always stored.
                    dataTable.SetValue(DataTable.AvailablePlugins.Column.Is64BitAddon, c, plugin.Is64BitPlugin);

                    // Only plugins that require a license are checked against the license data;
                    // all others show status 1 (valid).
                    if (plugin.RequireLicense)
                    {
                        dataTable.SetValue(DataTable.AvailablePlugins.Column.LicenseInformation, c,
                            Convert.ToInt32(GetStatusForLicense(plugin.Identifier)));
                    }
                    else
                    {
                        dataTable.SetValue(DataTable.AvailablePlugins.Column.LicenseInformation, c,
                            Convert.ToInt32(LicenseStatus.LicenseValid));
                    }
                }
            }
            finally
            {
                f.UnFreeze();
            }
        }

        private static LicenseStatus GetStatusForLicense(string componentIdentifier)
        {
            // A component missing from the license dictionary yields status 2, so the demo button
            // is offered for it.
            if (License.Components.ContainsKey(componentIdentifier))
            {
                SBOLicense.SboLicenseStatus compoentStatus = License.Components[componentIdentifier].Status;

                switch (compoentStatus)
                {
                    // A demo counts as valid here; the demo's end shows up through the DemoExpired
                    // status listed below.
                    case SBOLicense.SboLicenseStatus.Demo:
                        return LicenseStatus.LicenseValid;
                    case SBOLicense.SboLicenseStatus.PluginNotAssignedToUser:
                        return
                            LicenseStatus.CurrentUserIsNotAssignedALicense;
                    // All of these statuses map to status 4. A status not named in this switch
                    // leaves it and also ends at the final return with status 2.
                    case SBOLicense.SboLicenseStatus.InvalidCompany:
                    case SBOLicense.SboLicenseStatus.DemoExpired:
                    case SBOLicense.SboLicenseStatus.ParentModuleMissing:
                    case SBOLicense.SboLicenseStatus.ComponentUsesDifferentProductIdentifierThanLicense:
                    case SBOLicense.SboLicenseStatus.ExpiredLicense:
                    case SBOLicense.SboLicenseStatus.ClientMismatch:
                    case SBOLicense.SboLicenseStatus.HostMismatch:
                    case SBOLicense.SboLicenseStatus.Released:
                    case SBOLicense.SboLicenseStatus.Unknown:
                        return LicenseStatus.DemoExpiredPleaseContactYourPartner;
                }
            }

            return LicenseStatus.ThisModuleIsNotActiveForYourCurrentLicense;
        }

        private static void FormatGrid(B1Form form)
        {
            try
            {
                form.Freeze();
                B1Grid grid = form.Grids[Grid.AvailablePlugins];

                B1GridColumnEditText identifier =
                    grid.EditTextColumns[DataTable.AvailablePlugins.Column.Identifier];
                // Identifier and MoreInformation are hidden but keep their values, which the
                // button handlers read from the selected row.
                identifier.Visible = false;

                B1GridColumnEditText moreInformation =
                    grid.EditTextColumns[DataTable.AvailablePlugins.Column.MoreInformation];
                moreInformation.Visible = false;

                B1GridColumnCheckBox active =
                    grid.CheckBoxColumns[DataTable.AvailablePlugins.Column.Active];
                // Active and Users stay editable; the other visible text columns are set
                // read-only.
                active.TitleObject.Caption = SboTranslation.Active;

                B1GridColumnEditText name =
                    grid.EditTextColumns[DataTable.AvailablePlugins.Column.Name];
                name.TitleObject.Caption = Translation.PluginName;
                name.Editable = false;

                B1GridColumnEditText description = grid.EditTextColumns[DataTable.AvailablePlugins.Column.Description];
                description.TitleObject.Caption = SboTranslation.Description;
                description.Editable = false;

                B1GridColumnEditText partnerName =
                    grid.EditTextColumns[DataTable.AvailablePlugins.Column.PartnerName];
                partnerName.TitleObject.Caption = Translation.PartnerName;
                partnerName.Editable = false;

                B1GridColumnEditText version =
                    grid.EditTextColumns[DataTable.AvailablePlugins.Column.Version];
                version.TitleObject.Caption = Translation.Version;
                version.Editable = false;

                B1GridColumnComboBox licenseInformation =
                    grid.ComboBoxColumns[DataTable.AvailablePlugins.Column.LicenseInformation];
                licenseInformation.TitleObject.Caption = Translation.LicenseStatus;
                licenseInformation.Editable = false;
                // The combo stores the integer status but shows its translated description.
                licenseInformation.DisplayType = BoComboDisplayType.cdt_Description;
                // Values are added only while the combo has none, so a second formatting pass does
                // not add them again.
                if (licenseInformation.ValidValues.Count == 0)
                {
                    Dictionary<string, string> validValues = new Dictionary<string, string>
                    {
                        {
                            Convert.ToInt32(LicenseStatus.LicenseValid).ToString(),
                            Translation.LicenseValid
                        },
                        {
                            Convert.ToInt32(LicenseStatus.CurrentUserIsNotAssignedALicense).ToString(),
                            Translation.CurrentUserIsNotAssignedALicense
                        },
                        {
                            Convert.ToInt32(LicenseStatus.DemoExpiredPleaseContactYourPartner).ToString(),
                            Translation.DemoExpiredPleaseContactYourPartner
                        },
                        {
                            Convert.ToInt32(LicenseStatus.ThisModuleIsNotActiveForYourCurrentLicense).ToString(),
                            Translation.ThisModuleIsNotActiveForYourCurrentLicense
                        },
                    };
                    licenseInformation.SetValidValues(validValues);
                }

                B1GridColumnEditText users =
                    grid.EditTextColumns[DataTable.AvailablePlugins.Column.Users];
                users.TitleObject.Caption = SboTranslation.Users;

                B1GridColumnComboBox userSettings =
                    grid.ComboBoxColumns[DataTable.AvailablePlugins.Column.UserSetting];
                userSettings.TitleObject.Caption = Translation.UserSettings;
                userSettings.DisplayType = BoComboDisplayType.cdt_Description;

                // Keys are the integer user-setting codes that LoadAvaliablePlugins writes and
                // UpdateCompanyPlugins casts back; unlike the license combo, these are set on
                // every call.
                Dictionary<string, string> userSettingValidValues = new Dictionary<string, string>
                {
                    {
                        "0",
                        Translation.IncludeUsers
                    },
                    {
                        "1",
                        Translation.ExcludeUsers
                    },
                };

                userSettings.SetValidValues(userSettingValidValues);

                B1GridColumnCheckBox x64 =
                    grid.CheckBoxColumns[DataTable.AvailablePlugins.Column.Is64BitAddon];
                x64.TitleObject.Caption = Translation.x64;

                // The x64 column is hidden when the client version number is below this threshold;
                // it is read-only in every case.
                if (SboVersion.Raw < 900046)
                {
                    x64.Visible = false;
                }

                x64.Editable = false;

                // Column widths are fitted after all captions are set, so they reflect the final
                // titles.
                grid.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        private static B1Form DesignForm()
        {
            // The form is built only when no saved XML layout exists for FormType; otherwise the
            // loaded form is returned unchanged, and later changes to this layout code do not
            // reach it.
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(Translation.PluginAdministration, FormType, BoFormBorderStyle.fbs_Fixed, 780, 290, true);

                B1DataTable pluginDataTable =
                    form.DataTables.Add(DataTable.AvailablePlugins.Uid);
                // Active, UserSetting and Is64BitAddon are one-character alphanumeric columns;
                // Users is a text column, the others allow 254 characters, and Identifier allows
                // 100.
                pluginDataTable.Columns.Add(
                    DataTable.AvailablePlugins.Column.Identifier, BoFieldsType.ft_AlphaNumeric, 100);
                pluginDataTable.Columns.Add(
                    DataTable.AvailablePlugins.Column.Active, BoFieldsType.ft_AlphaNumeric, 1);
                pluginDataTable.Columns.Add(
                    DataTable.AvailablePlugins.Column.Name, BoFieldsType.ft_AlphaNumeric, 254);
                pluginDataTable.Columns.Add(
                    DataTable.AvailablePlugins.Column.LicenseInformation, BoFieldsType.ft_AlphaNumeric, 254);
                pluginDataTable.Columns.Add(
                    DataTable.AvailablePlugins.Column.MoreInformation, BoFieldsType.ft_AlphaNumeric, 254);
                pluginDataTable.Columns.Add(
                    DataTable.AvailablePlugins.Column.PartnerName, BoFieldsType.ft_AlphaNumeric, 254);
                pluginDataTable.Columns.Add(
                    DataTable.AvailablePlugins.Column.Version, BoFieldsType.ft_AlphaNumeric, 254);
                pluginDataTable.Columns.Add(
                    DataTable.AvailablePlugins.Column.Users, BoFieldsType.ft_Text, 254);
                pluginDataTable.Columns.Add(
                    DataTable.AvailablePlugins.Column.UserSetting, BoFieldsType.ft_AlphaNumeric, 1);
                pluginDataTable.Columns.Add(
                    DataTable.AvailablePlugins.Column.Description, BoFieldsType.ft_AlphaNumeric, 254);
                pluginDataTable.Columns.Add(
    DataTable.AvailablePlugins.Column.Is64BitAddon, BoFieldsType.ft_AlphaNumeric, 1);

                B1StaticText availablePluginsStaticText = form.StaticTexts.Add(StaticText.AvailablePlugins,
                    Translation.AvailablePlugins);
                B1StaticText selectARowToChangeLicenseInformationInfoText =
                    form.StaticTexts.Add(StaticText.SelectARowToChangeLicenseInformation,
                    Translation.TipsSelectARowToChangeLicenseInformationDoubleClickUsersCellToChooseUsers, 500);
                selectARowToChangeLicenseInformationInfoText.ForeColorEx = Color.Maroon;

                B1Button registerPluginButton =
                    form.Buttons.Add(Button.RegisterPlugin, Translation.RegisterPlugin,
                        130);
                B1Button removePlugin = form.Buttons.Add(Button.RemovePlugin, Translation.RemovePlugin,
                    130);
                B1Button moreInformation =
                    form.Buttons.Add(Button.MoreInformation, Translation.MoreInformation,
                        130);
                // Both pane buttons are placed in the same spot below MoreInformation; each is
                // added to a different pane.
                B1Button activateDemoButton = form.Buttons.AddToPane(PaneLevel.ActivateDemo, Button.ActivateDemo,
                    Translation.ActivateDemo, 130);
                B1Button userAdministrationButton = form.Buttons.AddToPane(PaneLevel.UserAdministration,
                    Button.UserAdministration, Translation.AssignLicense, 130);

                // The grid is bound to the data table above, so values that LoadAvaliablePlugins
                // writes into the table appear in the grid.
                B1Grid pluginGrid = form.Grids.Add(Grid.AvailablePlugins, pluginDataTable, 600, 200, BoMatrixSelect.ms_Auto);

                availablePluginsStaticText.Move(5, 5);
                selectARowToChangeLicenseInformationInfoText.PlaceRightTo("2", 10);
                pluginGrid.PlaceBelow(availablePluginsStaticText);
                registerPluginButton.PlaceRightTo(pluginGrid);
                removePlugin.PlaceBelow(registerPluginButton, 5);
                moreInformation.PlaceBelow(removePlugin, 5);
                activateDemoButton.PlaceBelow(moreInformation, 10);
                userAdministrationButton.PlaceBelow(moreInformation, 10);

                form.AddSupportForHebrewLanguage();
                // Saving the layout means later openings are served by GetFromXml instead of
                // rebuilding it here.
                form.SaveToXML();
            }
            return form;
        }
    }
}
