/*
 * Builds and drives the license administration form, which shows the current license's product,
 * installation, version and validity. The user ticks which users hold the main license and, on a
 * second pane, which users hold each extra component's license. DesignForm creates the layout once
 * and caches it as XML, and OpenForm fills it from Addon.License and UserAssignmentController.
 * While the user edits, EventItem keeps the assigned counts in step with the ticks and blocks any
 * tick beyond the limit. Pressing item "1" in update mode rechecks both limits and stores the
 * assignments.
 */
using System;
using System.Linq;
using SBO.QuariFen.Control;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Notification = SBO.UI.Notification;
using SBO.QuariFen;

namespace SBO.QuariFen.View
{
    public class LicenseForm : ModuleFormAdapter
    {
        /// <summary>
        /// This form type is used both to match incoming events and as the key for the cached XML
        /// design.
        /// </summary>
        public const string FormType = "BOY_SBO_LICENSE";

        #region Structs

        /// <summary>
        /// Pane 1 holds the main license assignments and pane 2 the component assignments; folder
        /// IDs are built from these numbers.
        /// </summary>
        private struct Panelevel
        {
            public const int MainComponents = 1;
            public const int SubComponents = 2;
        }

        public struct Folder
        {
            /// <summary>
            /// A folder's item ID is this prefix, an underscore and the pane number, giving
            /// "BOY_27_1" and "BOY_27_2".
            /// </summary>
            public const string FolderPrefix = "BOY_27";
        }

        /// <summary>
        /// Item IDs of the labels; each label sits next to the edit text or combo box that shows
        /// its value.
        /// </summary>
        private struct StaticText
        {
            public const string ProductIdentifier = "BOY_1";
            public const string ValidFrom = "BOY_3";
            public const string ValidTo = "BOY_4";
            public const string MaxUsers = "BOY_5";
            public const string ComponentMaxUsers = "BOY_30";

            public const string CurrentlyAssignedUsers = "BOY_7";
            public const string ComponentCurrentlyAssignedUsers = "BOY_31";
            public const string AllowedVersion = "BOY_24";
            public const string NoAdditionalComponents = "BOY_28";
            public const string Component = "BOY_36";
            public const string ComponentValidFrom = "BOY_39";
            public const string ComponentValidTo = "BOY_40";
            public const string CustomerIdentifier = "BOY_46";
            public const string LastUpdated = "BOY_48";
        }

        private struct EditText
        {
            public const string ValidFrom = "BOY_11";
            public const string ValidTo = "BOY_12";
            public const string MaxUsers = "BOY_13";
            public const string ComponentMaxUsers = "BOY_32";
            public const string CurrentlyAssignedUsers = "BOY_14";
            public const string ComponentCurrentlyAssignedUsers = "BOY_33";
            public const string AllowedVersion = "BOY_25";
            public const string ComponentValidFrom = "BOY_41";
            public const string ComponentValidTo = "BOY_42";
            public const string CustomerIdentifier = "BOY_47";
            public const string LastUpdated = "BOY_49";
        }

        private struct Combobox
        {
            public const string ProductIdentifier = "BOY_9";
            public const string Component = "BOY_37";
        }

        public struct Grid
        {
            public const string AssignedUsers = "BOY_15";
            public const string ComponentAssignedUsers = "BOY_29";
        }

        /// <summary>
        /// Each grid is bound to one of these tables, and its Assigned column holds "Y" or "N" and
        /// is shown as a checkbox.
        /// </summary>
        private struct DataTable
        {
            public struct AssignedUsers
            {
                public const string Uid = "BOY_16";

                public struct Columns
                {
                    public const string User = "BOY_16a";
                    public const string Assigned = "BOY_16b";
                }
            }

            public struct ComponentAssignedUsers
            {
                public const string Uid = "BOY_35";

                public struct Columns
                {
                    public const string User = "BOY_35a";
                    public const string Assigned = "BOY_35b";
                }
            }
        }

        /// <summary>
        /// IDs of the form-level data sources that the read-only fields and combo boxes are bound
        /// to; the event handlers read the limits and the selected component from here.
        /// </summary>
        private struct UserDatasources
        {
            public const string ProductIdentifier = "BOY_17";
            public const string ValidFrom = "BOY_19";
            public const string ValidTo = "BOY_20";
            public const string MaxUsers = "BOY_21";
            public const string ComponentMaxUsers = "BOY_33";
            public const string CurrentlyAssignedUsers = "BOY_22";
            public const string ComponentCurrentlyAssignedUsers = "BOY_34";
            public const string AllowedVersion = "BOY_26";
            public const string Component = "BOY_38";
            public const string ComponentValidFrom = "BOY_43";
            public const string ComponentValidTo = "BOY_44";
            public const string CustomerIdentifier = "BOY_45";
            public const string LastUpdated = "BOY_50";
        }

        #endregion

        public LicenseForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Routes item events for this form type. The branches are exclusive and the early returns
        /// stop any later branch from seeing the same event. Grid clicks are handled before the
        /// action, while the table still holds the old tick, so the counts are adjusted in advance
        /// and a click can still be cancelled.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            pVal.DisableGridColumnSelect(FormType, Grid.AssignedUsers);
            if (pVal.FormTypeEx == FormType)
            {
                // Matches a click on a data row of the main grid's Assigned column; row -1 is the
                // header and is ignored.
                if (pVal.BeforeAction && pVal.EventType == SAPbouiCOM.BoEventTypes.et_CLICK
                    && pVal.ItemUID == Grid.AssignedUsers && pVal.ColUID == DataTable.AssignedUsers.Columns.Assigned && pVal.Row != -1)
                {
                    UpdateAssignedUserCount(pVal, eventForm);
                    return;
                }
                else if (pVal.BeforeAction && pVal.EventType == SAPbouiCOM.BoEventTypes.et_CLICK
                    && pVal.ItemUID == Grid.ComponentAssignedUsers && pVal.ColUID == DataTable.ComponentAssignedUsers.Columns.Assigned && pVal.Row != -1)
                {
                    // Same case for the component grid's Assigned column.
                    UpdateAssignedComponentCount(pVal, eventForm);
                    return;
                }
                else if (pVal.IsItemPressed("1", EventState.BeforeAction) && pVal.IsFormModeUpdate)
                {
                    // Item "1" pressed in update mode is validated and saved before the action, so
                    // clearing BubbleEvent in UpdateAssignments can stop the press.
                    UpdateAssignments(pVal, eventForm);
                    return;
                }
                else if (pVal.IsItemPressed(Folder.FolderPrefix + '_' + (int)Panelevel.MainComponents))
                {
                    // A folder click makes that folder's pane number the visible pane.
                    eventForm.PaneLevel = (int)Panelevel.MainComponents;
                    return;
                }
                else if (pVal.IsItemPressed(Folder.FolderPrefix + '_' + (int)Panelevel.SubComponents))
                {
                    eventForm.PaneLevel = (int)Panelevel.SubComponents;
                    return;
                }
                else if (pVal.IsComboSelect(Combobox.Component, EventState.BeforeAction))
                {
                    // If mode is Update, ask user if he should save changes before switching component
                    if (eventForm.Mode == SAPbouiCOM.BoFormMode.fm_UPDATE_MODE)
                    {
                        // Answering yes clicks item "1" to save the pending ticks before the
                        // component changes; answering no cancels the selection, so the unsaved
                        // ticks stay on screen.
                        if (Notification.Prompt(LRF.SboTranslation.SaveChangesBeforeChanging))
                        {
                            eventForm.Buttons["1"].Click();
                        }
                        else
                        {
                            pVal.BubbleEvent = false;
                        }
                        return;
                    }
                }
                else if (pVal.IsComboSelect(Combobox.Component))
                {
                    // Reached for component selections that the before-action branch above did not
                    // catch; it reloads the fields and grid for the newly chosen component.
                    DisplayComponentData(eventForm);
                }
            }
        }

        /// <summary>
        /// Saves the ticks from both grids. Both counts are checked before anything is written, so
        /// an over-limit component also blocks the main save. Example: with a main limit of 5 and 6
        /// ticked rows, an error is shown and the press is cancelled, so nothing is stored.
        /// </summary>
        private static void UpdateAssignments(B1ItemEvent pVal, B1Form eventForm)
        {
            var productIdentifier = eventForm.UserDatasources[UserDatasources.ProductIdentifier].ValueAsString;
            // Does nothing unless the form shows the add-on's own product; in that case the event
            // continues unchanged.
            if (productIdentifier != Addon.AddonData.ProductIdentifier)
                return;

            var userAssignments = new UserAssignmentCollection();

            var maxUsers = eventForm.UserDatasources[UserDatasources.MaxUsers].ValueAsInteger;

            var dt = eventForm.DataTables[DataTable.AssignedUsers.Uid];
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                var assigned = dt.GetValueAsString(DataTable.AssignedUsers.Columns.Assigned, i) == "Y";
                var username = dt.GetValueAsString(DataTable.AssignedUsers.Columns.User, i);

                userAssignments.Add(new UserAssignment(username, assigned));
            }

            // Stays empty when no component is selected, since its grid is then not read.
            var subComponentAssignmentCollection = new UserAssignmentCollection();

            var component = eventForm.UserDatasources[UserDatasources.Component].ValueAsString;
            var maxComponentUsers = eventForm.UserDatasources[UserDatasources.ComponentMaxUsers].ValueAsInteger;
            if (!string.IsNullOrEmpty(component))
            {
                var subData = eventForm.DataTables[DataTable.ComponentAssignedUsers.Uid];
                for (var i = 0; i < subData.Rows.Count; i++)
                {
                    var assigned = subData.GetValueAsString(DataTable.ComponentAssignedUsers.Columns.Assigned, i) == "Y";
                    var username = subData.GetValueAsString(DataTable.ComponentAssignedUsers.Columns.User, i);

                    subComponentAssignmentCollection.Add(new UserAssignment(username, assigned));
                }
            }

            if (userAssignments.GetAssigmentCount() > maxUsers || subComponentAssignmentCollection.GetAssigmentCount() > maxComponentUsers)
            {
                Notification.StatusbarError(LRF.SboTranslation.MoreUsersAreAssignedToThanTheValidNumberOfUsers);
                pVal.BubbleEvent = false;
                return;
            }

            // Main and component assignments are written one after another, and the message asks
            // for a restart to apply them.
            UserAssignmentController.UpdateUserAssignments(productIdentifier, userAssignments);
            UserAssignmentController.UpdateUserAssignments(component, subComponentAssignmentCollection);
            Notification.MessageBox(LRF.SboTranslation.LicenseAssignmentsUpdatedPleaseRestart);
        }

        /// <summary>
        /// Keeps the shown count in step with a tick before it toggles. The count is taken from the
        /// table while it still holds the old value, then moved by one toward the new state.
        /// Example: with a limit of 3 and 3 ticked, clicking an unticked row shows an error,
        /// cancels the toggle and writes 3 back. With 2 ticked, the same click writes 3, and
        /// clicking a ticked row writes one less.
        /// </summary>
        private static void UpdateAssignedUserCount(B1ItemEvent pVal, B1Form eventForm)
        {
            var maxUsers = eventForm.UserDatasources[UserDatasources.MaxUsers].ValueAsInteger;
            var currentlyAssignedUsers = GetAssignedUsers(eventForm);
            // State of the clicked row before the toggle.
            var oldValue = eventForm.DataTables[DataTable.AssignedUsers.Uid].GetValueAsString(DataTable.AssignedUsers.Columns.Assigned, pVal.Row) == "Y";
            if (oldValue == false)
            {
                if (currentlyAssignedUsers >= maxUsers)
                {
                    Notification.StatusbarError(LRF.SboTranslation.AllLicensesAreAlreadyAssigned);
                    pVal.BubbleEvent = false;
                }
                else
                {
                    currentlyAssignedUsers++;
                }
            }
            else
            {
                currentlyAssignedUsers--;
            }

            eventForm.UserDatasources[UserDatasources.CurrentlyAssignedUsers].ValueAsInteger = currentlyAssignedUsers;
        }

        /// <summary>
        /// Counts rows whose Assigned value is exactly "Y"; an empty table gives 0.
        /// </summary>
        private static int GetAssignedUsers(B1Form eventForm)
        {
            var assignedCount = 0;

            var dt = eventForm.DataTables[DataTable.AssignedUsers.Uid];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.GetValueAsString(DataTable.AssignedUsers.Columns.Assigned, i) == "Y")
                    assignedCount++;
            }

            return assignedCount;
        }

        /// <summary>
        /// Same count over the component grid's table.
        /// </summary>
        private static int GetAssignedComponentUsers(B1Form eventForm)
        {
            var assignedCount = 0;

            var dt = eventForm.DataTables[DataTable.ComponentAssignedUsers.Uid];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.GetValueAsString(DataTable.ComponentAssignedUsers.Columns.Assigned, i) == "Y")
                    assignedCount++;
            }

            return assignedCount;
        }

        /// <summary>
        /// Same advance count as UpdateAssignedUserCount, but checked against the selected
        /// component's limit and written to its count field.
        /// </summary>
        private static void UpdateAssignedComponentCount(B1ItemEvent pVal, B1Form eventForm)
        {
            var maxUsers = eventForm.UserDatasources[UserDatasources.ComponentMaxUsers].ValueAsInteger;
            var currentlyAssignedUsers = GetAssignedComponentUsers(eventForm);
            var oldValue = eventForm.DataTables[DataTable.ComponentAssignedUsers.Uid].GetValueAsString(DataTable.ComponentAssignedUsers.Columns.Assigned, pVal.Row) == "Y";
            if (oldValue == false)
            {
                if (currentlyAssignedUsers >= maxUsers)
                {
                    Notification.StatusbarError(LRF.SboTranslation.AllLicensesAreAlreadyAssigned);
                    pVal.BubbleEvent = false;
                }
                else
                {
                    currentlyAssignedUsers++;
                }
            }
            else
            {
                currentlyAssignedUsers--;
            }

            eventForm.UserDatasources[UserDatasources.ComponentCurrentlyAssignedUsers].ValueAsInteger = currentlyAssignedUsers;
        }

        /// <summary>
        /// Returns the form from its cached XML design when one exists. Otherwise it builds every
        /// data source, table, item and pane, lays them out and saves the design. The full build
        /// therefore runs only while no cached design exists.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(LRF.SboTranslation.LicenseAdministration, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_FixedNoTitle, 350, 325 + 220, true);

                // Data sources are added first, because the items below bind to them by ID.
                form.UserDatasources.Add(UserDatasources.ProductIdentifier, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 100);
                form.UserDatasources.Add(UserDatasources.CustomerIdentifier, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 100);
                form.UserDatasources.Add(UserDatasources.LastUpdated, SAPbouiCOM.BoDataType.dt_DATE);
                form.UserDatasources.Add(UserDatasources.CurrentlyAssignedUsers, SAPbouiCOM.BoDataType.dt_LONG_NUMBER);
                form.UserDatasources.Add(UserDatasources.AllowedVersion, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 100);
                form.UserDatasources.Add(UserDatasources.MaxUsers, SAPbouiCOM.BoDataType.dt_LONG_NUMBER);
                form.UserDatasources.Add(UserDatasources.ValidFrom, SAPbouiCOM.BoDataType.dt_DATE);
                form.UserDatasources.Add(UserDatasources.ValidTo, SAPbouiCOM.BoDataType.dt_DATE);
                form.UserDatasources.Add(UserDatasources.ComponentMaxUsers, SAPbouiCOM.BoDataType.dt_LONG_NUMBER);
                form.UserDatasources.Add(UserDatasources.ComponentCurrentlyAssignedUsers, SAPbouiCOM.BoDataType.dt_LONG_NUMBER);
                form.UserDatasources.Add(UserDatasources.Component, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 100);
                form.UserDatasources.Add(UserDatasources.ComponentValidFrom, SAPbouiCOM.BoDataType.dt_DATE);
                form.UserDatasources.Add(UserDatasources.ComponentValidTo, SAPbouiCOM.BoDataType.dt_DATE);

                var dtAssignedUsers = form.DataTables.Add(DataTable.AssignedUsers.Uid);
                // User names can be up to 8 characters, and Assigned holds one character, "Y" or
                // "N".
                dtAssignedUsers.Columns.Add(DataTable.AssignedUsers.Columns.User, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 8);
                dtAssignedUsers.Columns.Add(DataTable.AssignedUsers.Columns.Assigned, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);

                var dtComponentUsers = form.DataTables.Add(DataTable.ComponentAssignedUsers.Uid);
                dtComponentUsers.Columns.Add(DataTable.ComponentAssignedUsers.Columns.User, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 8);
                dtComponentUsers.Columns.Add(DataTable.ComponentAssignedUsers.Columns.Assigned, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);

                #region Main

                var stProductIdentifier = form.StaticTexts.Add(StaticText.ProductIdentifier, LRF.SboTranslation.ProductIdentifier, 150);
                var stCustomerIdentifier = form.StaticTexts.Add(StaticText.CustomerIdentifier, LRF.SboTranslation.InstallNo, 150);
                var stAllowedVersion = form.StaticTexts.Add(StaticText.AllowedVersion, LRF.SboTranslation.MaxAllowedVersion, 150);
                var stValidFrom = form.StaticTexts.Add(StaticText.ValidFrom, LRF.SboTranslation.ValidFrom, 150);
                var stValidTo = form.StaticTexts.Add(StaticText.ValidTo, LRF.SboTranslation.ValidTo, 150);
                var stLastUpdate = form.StaticTexts.Add(StaticText.LastUpdated, LRF.SboTranslation.LastCheckedDate, 150);

                // Header values are display-only, so every header control is disabled after it is
                // added.
                var cmbProductIdentifier = form.ComboBoxes.Add(Combobox.ProductIdentifier, true, UserDatasources.ProductIdentifier, 150);
                cmbProductIdentifier.Enabled = false;

                var etCustomerIdentifier = form.EditTexts.Add(EditText.CustomerIdentifier, LRF.SboTranslation.InstallNo, UserDatasources.CustomerIdentifier, 150);
                etCustomerIdentifier.Enabled = false;

                var etLastUpdate = form.EditTexts.Add(EditText.LastUpdated, LRF.SboTranslation.LastCheckedDate, UserDatasources.LastUpdated, 150);
                etLastUpdate.Enabled = false;

                var etAllowedVersion = form.EditTexts.Add(EditText.AllowedVersion, LRF.SboTranslation.MaxAllowedVersion, UserDatasources.AllowedVersion, 150);
                etAllowedVersion.Enabled = false;

                var etValidFrom = form.EditTexts.Add(EditText.ValidFrom, LRF.SboTranslation.ValidFrom, UserDatasources.ValidFrom, 150);
                etValidFrom.Enabled = false;

                var etValidTo = form.EditTexts.Add(EditText.ValidTo, LRF.SboTranslation.ValidTo, UserDatasources.ValidTo, 150);
                etValidTo.Enabled = false;

                #endregion

                // Each entry gives a pane number and its folder title; AddRangeEx creates the
                // folder items under the shared prefix.
                var panes = new System.Collections.Generic.Dictionary<int, string>
                {
                    { (int)Panelevel.MainComponents, LRF.SboTranslation.MainUserAssignment },
                    { (int)Panelevel.SubComponents, LRF.SboTranslation.ComponentUserAssignment }
                };

                form.Folders.AddRangeEx(Folder.FolderPrefix, panes, 325, 350, 5, 105);

                #region Main

                var stMaxUsers = form.StaticTexts.AddToPane((int)Panelevel.MainComponents, StaticText.MaxUsers, LRF.SboTranslation.MaxUsers, 150);
                var stCurrentlyAssignedUsers = form.StaticTexts.AddToPane((int)Panelevel.MainComponents, StaticText.CurrentlyAssignedUsers, LRF.SboTranslation.CurrentlyAssignedUsers
                       , 150);

                var etMaxUsers = form.EditTexts.AddToPane((int)Panelevel.MainComponents, EditText.MaxUsers, LRF.SboTranslation.MaxUsers, UserDatasources.MaxUsers, 150);
                etMaxUsers.Enabled = false;

                var etCurrentlyAssignedUsers = form.EditTexts.AddToPane((int)Panelevel.MainComponents, EditText.CurrentlyAssignedUsers, LRF.SboTranslation.CurrentlyAssignedUsers
                    , UserDatasources.CurrentlyAssignedUsers, 150);
                etCurrentlyAssignedUsers.Enabled = false;

                // Items added to pane 1 are shown only while that pane is active.
                var gridAssignedUsers = form.Grids.AddToPane((int)Panelevel.MainComponents, Grid.AssignedUsers, dtAssignedUsers, 310, 310);

                #endregion

                #region Sub

                var stNoAdditionalComponents = form.StaticTexts.AddToPane((int)Panelevel.SubComponents, StaticText.NoAdditionalComponents, LRF.SboTranslation.NoAdditionalComponents, 120);

                var stComponent = form.StaticTexts.AddToPane((int)Panelevel.SubComponents, StaticText.Component, LRF.SboTranslation.Component, 150);
                var stComponentMaxUsers = form.StaticTexts.AddToPane((int)Panelevel.SubComponents, StaticText.ComponentMaxUsers, LRF.SboTranslation.MaxUsers, 150);
                var stComponentValidFrom = form.StaticTexts.AddToPane((int)Panelevel.SubComponents, StaticText.ComponentValidFrom, LRF.SboTranslation.ValidFrom, 150);
                var stComponentValidTo = form.StaticTexts.AddToPane((int)Panelevel.SubComponents, StaticText.ComponentValidTo, LRF.SboTranslation.ValidTo, 150);
                var stComponentCurrentlyAssignedUsers = form.StaticTexts.AddToPane((int)Panelevel.SubComponents, StaticText.ComponentCurrentlyAssignedUsers, LRF.SboTranslation.CurrentlyAssignedUsers
                     , 150);

                var etComponentMaxUsers = form.EditTexts.AddToPane((int)Panelevel.SubComponents, EditText.ComponentMaxUsers, LRF.SboTranslation.MaxUsers, UserDatasources.ComponentMaxUsers
                    , 150);
                etComponentMaxUsers.Enabled = false;

                var etComponentCurrentlyAssignedUsers = form.EditTexts.AddToPane((int)Panelevel.SubComponents, EditText.ComponentCurrentlyAssignedUsers, LRF.SboTranslation.CurrentlyAssignedUsers
                    , UserDatasources.ComponentCurrentlyAssignedUsers, 150);
                etComponentCurrentlyAssignedUsers.Enabled = false;

                var etComponentValidFrom = form.EditTexts.AddToPane((int)Panelevel.SubComponents, EditText.ComponentValidFrom, LRF.SboTranslation.ValidFrom
                    , UserDatasources.ComponentValidFrom, 150);
                etComponentValidFrom.Enabled = false;

                var etComponentValidTo = form.EditTexts.AddToPane((int)Panelevel.SubComponents, EditText.ComponentValidTo, LRF.SboTranslation.ValidTo, UserDatasources.ComponentValidTo,
                    150);
                etComponentValidTo.Enabled = false;

                // AffectsFormMode is off so that picking a component does not itself mark the form
                // as changed, which ties the save prompt in EventItem to real edits.
                var cmbComponent = form.ComboBoxes.AddToPane((int)Panelevel.SubComponents, Combobox.Component, true, UserDatasources.Component, 150);
                cmbComponent.AffectsFormMode = false;

                var gridSubAssignedUsers = form.Grids.AddToPane((int)Panelevel.SubComponents, Grid.ComponentAssignedUsers, dtComponentUsers, 310, 265);

                #endregion

                // Each block is anchored by moving its first label, and PlaceItems then lays out
                // the rest of the listed items.
                stProductIdentifier.Move(5, 5);
                form.PlaceItems(2, true, stProductIdentifier, cmbProductIdentifier, stCustomerIdentifier, etCustomerIdentifier, 
                    stLastUpdate, etLastUpdate, stValidFrom, etValidFrom, stValidTo, etValidTo, 
                    stAllowedVersion, etAllowedVersion);

                stMaxUsers.Move(10, 130);
                form.PlaceItems(2, true, stMaxUsers, etMaxUsers, stCurrentlyAssignedUsers, etCurrentlyAssignedUsers);
                gridAssignedUsers.PlaceBelow(stCurrentlyAssignedUsers);

                // This text is shown when the license has no components; DisplayComponents moves
                // it off-screen otherwise.
                stNoAdditionalComponents.Move(130, 125);

                stComponent.Move(10, 130);
                form.PlaceItems(2, true, stComponent, cmbComponent, stComponentMaxUsers, etComponentMaxUsers, stComponentCurrentlyAssignedUsers, etComponentCurrentlyAssignedUsers,
                    stComponentValidFrom, etComponentValidFrom, stComponentValidTo, etComponentValidTo);
                gridSubAssignedUsers.PlaceBelow(stComponentValidTo);

                form.AddSupportForHebrewLanguage();
                // Caches the finished design so later calls load it from XML instead of rebuilding
                // it.
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Opens the form on the main pane with no component preselected.
        /// </summary>
        public static void OpenForm()
        {
            OpenForm(null);
        }

        /// <summary>
        /// Fills the form from the current license. Without a version, the form shows no
        /// restriction and the license's own validity dates. With a version, it shows the version
        /// pattern and the maintenance period. The form is frozen while the grids and components
        /// are filled, and it opens on the main pane unless a component identifier is given.
        /// </summary>
        public static void OpenForm(string componentIdentifier)
        {
            var license = Addon.License;

            var form = DesignForm();

            // The product combo gets a single entry for the licensed product, which the data
            // source value then selects.
            var productNames = new System.Collections.Generic.Dictionary<string, string>
                {
                    { license.ProductIdentifier, license.ProductName }
                };
                
            form.ComboBoxes[Combobox.ProductIdentifier].SetValidValues(productNames);
            form.UserDatasources[UserDatasources.ProductIdentifier].ValueAsString = license.ProductIdentifier;

            form.UserDatasources[UserDatasources.CustomerIdentifier].ValueAsString = Connection.SboApplication.Company.InstallationId;

            form.UserDatasources[UserDatasources.MaxUsers].ValueAsInteger = license.NumberOfUsers;
          
            if (license.Version == null)
            {
                form.UserDatasources[UserDatasources.AllowedVersion].ValueAsString = LRF.SboTranslation.NoRestrictions;
                form.UserDatasources[UserDatasources.ValidFrom].ValueAsDateTime = license.ValidFrom;
                form.UserDatasources[UserDatasources.ValidTo].ValueAsDateTime = license.ValidTo;
            }
            else
            {
                form.UserDatasources[UserDatasources.AllowedVersion].ValueAsString = license.Version.ToString(3) + ".*";
                form.UserDatasources[UserDatasources.ValidFrom].ValueAsDateTime = license.AdditionalData.MaintenanceFrom;
                form.UserDatasources[UserDatasources.ValidTo].ValueAsDateTime = license.AdditionalData.MaintenanceTo;
            }

            form.UserDatasources[UserDatasources.LastUpdated].ValueAsDateTime = LicenseChecker.GetLastUpdatedFromServer(license.ProductIdentifier);

            var lockOn = new object();
            lock (lockOn)
            {
                // Freeze suppresses redraws while many values change, and the matching UnFreeze
                // comes after all filling is done.
                form.Freeze();
                DisplayUserData(form, license.ProductIdentifier);
                FormatMainComponentGrid(form);
                FormatSubComponentGrid(form);
                // Activates pane 1 so the form opens on the main assignments.
                form.Folders[Folder.FolderPrefix + '_' + (int)Panelevel.MainComponents].Click();

                // Without components, the pane-2 controls are moved off-screen, leaving only the
                // no-components text.
                if (license.Components.Count > 0)
                {
                    DisplayComponents(license, form);
                }
                else
                {
                    HideComponentData(form);
                }

                // A requested component switches the form to pane 2 and loads that component;
                // DisplayComponentData loads nothing for a key the license does not contain.
                if (!string.IsNullOrEmpty(componentIdentifier))
                {
                    form.Folders[Folder.FolderPrefix + '_' + (int)Panelevel.SubComponents].Click();
                    form.ComboBoxes[Combobox.Component].SelectByValue(componentIdentifier);
                    DisplayComponentData(form);
                }

                form.UnFreeze();
            }
        }

        /// <summary>
        /// Loads the selected component's limit, dates and user ticks into pane 2. The key check
        /// comes before Freeze, so an unknown or empty selection returns without leaving the form
        /// frozen. Assignments are refreshed before being read. The table is cleared before
        /// Rows.Add adds one row per assignment, so the loop can fill indices 0 to count minus 1.
        /// </summary>
        private static void DisplayComponentData(B1Form eventForm)
        {
            var component = eventForm.UserDatasources[UserDatasources.Component].ValueAsString;
            if (!Addon.License.Components.ContainsKey(component))
                return;

            eventForm.Freeze();

            var data = Addon.License.Components[component];

            eventForm.UserDatasources[UserDatasources.ComponentMaxUsers].ValueAsInteger = data.NumberOfUsers;
            eventForm.UserDatasources[UserDatasources.ComponentValidFrom].ValueAsDateTime = data.ValidFrom;
            eventForm.UserDatasources[UserDatasources.ComponentValidTo].ValueAsDateTime = data.ValidTo;
            // Both date fields turn red once the end date is before today; a component ending
            // yesterday shows red, one ending today stays black.
            var colour = data.ValidTo < DateTime.Today ? System.Drawing.Color.Red : System.Drawing.Color.Black;
            eventForm.EditTexts[EditText.ComponentValidFrom].ForeColorEx = colour;
            eventForm.EditTexts[EditText.ComponentValidTo].ForeColorEx = colour;

            UserAssignmentController.Refresh(data.ProductIdentifier);
            var userAssignments = UserAssignmentController.GetUserAssignments(data.ProductIdentifier);

            // "BOY_35" is the same ID as DataTable.ComponentAssignedUsers.Uid.
            var dt = eventForm.DataTables["BOY_35"];
            dt.Rows.Clear();

            dt.Rows.Add(userAssignments.Count);
            for (int i = 0; i < userAssignments.Count; i++)
            {
                UserAssignment userAssignment = userAssignments[i];

                dt.SetValue(DataTable.ComponentAssignedUsers.Columns.User, i, userAssignment.Username);
                dt.SetValue(DataTable.ComponentAssignedUsers.Columns.Assigned, i, userAssignment.Assigned ? "Y" : "N");
            }

            // The shown count comes from the same collection as the ticks just written.
            eventForm.UserDatasources[UserDatasources.ComponentCurrentlyAssignedUsers].ValueAsInteger = userAssignments.GetAssigmentCount();

            eventForm.UnFreeze();
        }

        /// <summary>
        /// Hides the pane-2 controls by moving them to Top -2000, outside the visible form; the
        /// items stay on the form and can still be found by ID.
        /// </summary>
        private static void HideComponentData(B1Form f)
        {
            f.Items[StaticText.Component].Top = -2000;
            f.Items[StaticText.ComponentCurrentlyAssignedUsers].Top = -2000;
            f.Items[StaticText.ComponentValidFrom].Top = -2000;
            f.Items[StaticText.ComponentValidTo].Top = -2000;
            f.Items[StaticText.ComponentMaxUsers].Top = -2000;
            f.Items[Combobox.Component].Top = -2000;
            f.Items[EditText.ComponentCurrentlyAssignedUsers].Top = -2000;
            f.Items[EditText.ComponentMaxUsers].Top = -2000;
            f.Items[EditText.ComponentValidFrom].Top = -2000;
            f.Items[EditText.ComponentValidTo].Top = -2000;
            f.Items[Grid.ComponentAssignedUsers].Top = -2000;
        }

        /// <summary>
        /// Offers each license component in the combo as its key with its product name as
        /// description, and moves the no-components text off-screen.
        /// </summary>
        private static void DisplayComponents(SBOLicense.License license, B1Form f)
        {
            f.Items[StaticText.NoAdditionalComponents].Top = -2000;

            var cmbValidValues = license.Components.ToDictionary(x => x.Key, y => y.Value.ProductName);
            var cmbComponet = f.ComboBoxes[Combobox.Component];
            cmbComponet.SetValidValues(cmbValidValues);

            // The expand type is set only on client versions that report support for it.
            if (Enviroment.SboVersion.IsComboboxExpandTypeSupported())
            {
                // Expand to display the full description instead of two lines of text
                cmbComponet.ExpandType = SAPbouiCOM.BoExpandType.et_DescriptionOnly;
            }
        }

        /// <summary>
        /// Loads the main product's assignments into the main grid, one added row per assignment
        /// written at its index, and sets the assigned count from the same collection.
        /// </summary>
        private static void DisplayUserData(B1Form f, string productIdentifier)
        {
            UserAssignmentController.Refresh(productIdentifier);
            var userAssignments = UserAssignmentController.GetUserAssignments(productIdentifier);

            f.DataTables[DataTable.AssignedUsers.Uid].Rows.Add(userAssignments.Count);
            for (int i = 0; i < userAssignments.Count; i++)
            {
                UserAssignment userAssignment = userAssignments[i];

                f.DataTables[DataTable.AssignedUsers.Uid].SetValue(DataTable.AssignedUsers.Columns.User, i, userAssignment.Username);
                f.DataTables[DataTable.AssignedUsers.Uid].SetValue(DataTable.AssignedUsers.Columns.Assigned, i, userAssignment.Assigned ? "Y" : "N");
            }

            f.UserDatasources[UserDatasources.CurrentlyAssignedUsers].ValueAsInteger = userAssignments.GetAssigmentCount();
        }

        /// <summary>
        /// Sets up the main grid's columns: user names are read-only at width 195 and Assigned is a
        /// checkbox at width 75, so only the tick can be changed.
        /// </summary>
        private static void FormatMainComponentGrid(B1Form f)
        {
            var gridColumnsInfo = f.Grids[Grid.AssignedUsers];

            var dtUssc = gridColumnsInfo.EditTextColumns[DataTable.AssignedUsers.Columns.User];
            dtUssc.SetInfo(195, LRF.SboTranslation.User);
            dtUssc.Editable = false;

            var cbAssigned = gridColumnsInfo.CheckBoxColumns[DataTable.AssignedUsers.Columns.Assigned];
            cbAssigned.SetInfo(75, LRF.SboTranslation.Assigned);
        }

        /// <summary>
        /// Same column setup for the component grid.
        /// </summary>
        private static void FormatSubComponentGrid(B1Form f)
        {
            var gridColumnsInfo = f.Grids[Grid.ComponentAssignedUsers];

            var dtUssc = gridColumnsInfo.EditTextColumns[DataTable.ComponentAssignedUsers.Columns.User];
            dtUssc.SetInfo(195, LRF.SboTranslation.User);
            dtUssc.Editable = false;

            var cbAssigned = gridColumnsInfo.CheckBoxColumns[DataTable.ComponentAssignedUsers.Columns.Assigned];
            cbAssigned.SetInfo(75, LRF.SboTranslation.Assigned);
        }
    }
}
