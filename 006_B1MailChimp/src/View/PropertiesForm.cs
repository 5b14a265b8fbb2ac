/*
 * Shows a fixed-size SAP Business One form with a contact's MailChimp list memberships, rating,
 * bounce and unsubscribe state, and lets the user pick interest groups and send them back through
 * the member controller. OpenForm looks up the email, loads or builds the form, and fills it in
 * one of three modes: several memberships, one membership, or none, where every list is offered
 * instead. As the user moves between lists, groupings and folders, EventItem copies the visible
 * grid or combo choice into a hidden save data table keyed by grouping id and list id before the
 * view changes. On OK, Update turns that save table into GROUPINGS merge vars for each list and
 * subscribes or updates the member, and it cancels the press on an XML-RPC fault.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using B1MailChimp.LRF;
using B1MailChimp.Control;
using B1MailChimp.Model;
using SAPbouiCOM;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1MailChimp.View
{
    /// <summary>
    /// Apart from EventItem and the constructor, every method is static, and per-form state lives
    /// in the form's user datasources and data tables rather than on the instance, so it survives
    /// between events on the same form.
    /// </summary>
    public class PropertiesForm : SBO.QuariFen.ModuleFormAdapter
    {
        #region Constants

        /// <summary>
        /// Serves as the key for loading the cached layout from XML and as the filter that makes
        /// EventItem ignore events from other forms.
        /// </summary>
        public const string FormType = "BOY_18_PROF";

        /// <summary>
        /// Item uids of the three combos: the list picker, the interest grouping picker on the
        /// group panes, and the single-choice group picker on the GroupSelect pane.
        /// </summary>
        private struct ComboBox
        {
            public const string List = "BOY_18_7";
            public const string GroupList = "BOY_18_16";
            public const string GroupSelection = "BOY_18_19";
        }

        private struct EditText
        {
            /// <summary>
            /// Edit text moved off-screen in DesignForm. Update sends focus here before it disables
            /// the list combo.
            /// </summary>
            public const string DummyToFocus = "BOY_18_15";
        }

        private struct Grid
        {
            public const string GroupSelection = "BOY_18_18";
        }

        private struct StaticText
        {
            public const string UnsubscribeReason = "BOY_18_11";
            public const string List = "BOY_18_14";
            public const string GroupList = "BOY_18_17";
            public const string SelectSubGroup = "BOY_18_21";
            public const string RaitingText = "BOY_18_22";
            public const string AlreadyAmember = "BOY_18_25";
        }

        private struct Folders
        {
            /// <summary>
            /// Folder uids are this prefix plus "_1" for statistics and "_2" for group selection.
            /// OpenForm and EventItem build those strings by hand, so they must match what
            /// AddRangeEx creates from the dictionary keys in DesignForm.
            /// </summary>
            public const string FolderPrefix = "BOY_1";
        }

        private struct UserDataSource
        {
            public const string Email = "BOY_18_1";
            public const string List = "BOY_18_2";
            public const string Bounce = "BOY_18_3";
            public const string Unsubscribed = "BOY_18_4";
            public const string GroupList = "BOY_18_5";
            public const string GroupSelection = "BOY_18_20";
            public const string Name = "BOY_18_23";
            /// <summary>
            /// Holds a boolean in a one-character text datasource. OpenForm sets it whenever the
            /// email is found on at least one list, not only on several, and it selects both the
            /// list-change path in EventItem and the branch in Update.
            /// </summary>
            public const string OnMultipleLists = "BOY_18_24";
        }

        /// <summary>
        /// Pane numbers: 1 shows the rating, 2 the grouping combo, 3 adds the checkbox grid and 4
        /// the single-choice combo. The grouping combo and its label span panes 2 to 4, so they
        /// stay visible on the grid and combo panes.
        /// </summary>
        private struct Panelevels
        {
            public const int Statistics = 1;
            public const int Group = 2;
            public const int GroupGrid = 3;
            public const int GroupSelect = 4;
        }

        /// <summary>
        /// Backs the grid with one row per group of the grouping being edited, Checked being "Y" or
        /// "N". ShowSelectGroup rebuilds it on each grouping choice, so it only ever reflects one
        /// grouping.
        /// </summary>
        private struct GridDataTable
        {
            public const string Uid = "BOY_18_19";

            public struct Columns
            {
                public const string Name = "BOY_18_19a";
                public const string Checked = "BOY_18_19b";
                public const string Id = "BOY_18_19c";
            }
        }

        /// <summary>
        /// Hidden store of the chosen groups across all groupings and lists, one row per chosen
        /// group name keyed by grouping id and list id. It is the source for the grid's check
        /// marks, the selection combo's preset and the GROUPINGS sent on OK.
        /// </summary>
        private struct SaveDataTable
        {
            public const string Uid = "BOY_18_20";

            public struct Columns
            {
                public const string GroupId = "BOY_18_20a";
                public const string Entry = "BOY_18_20b";
                public const string ListId = "BOY_18_20c";
            }
        }

        private struct CheckBox
        {
            public const string Bounce = "BOY_18_9";
            public const string Unsubscribed = "BOY_18_10";
        }
        #endregion

        public PropertiesForm(SBO.QuariFen.AddonData addonData)
            : base(addonData)
        {
        }

        // Function to call from your module!
        public static void OpenForm(string email, string name)
        {
            // Validate apikey is available
            var config = ConfigurationController.GetConfiguration();

            // An empty API key stops here, before the open count is raised or any form is built.
            if (string.IsNullOrEmpty(config.ApiKey))
            {
                Notification.StatusbarError(Translation.InvalidConfigurationPleaseMakeSureTheAPIKeyIsCorrect);
                return;
            }

            // Since the updateing of data can take a while we need to let the user know whats going on.
            // Display it in the status bar of SAP

            // Increment howmany times the propeties form is opened
            Module.PropertiesFormOpenCount += 1;

            // This warning-type message stays up during the lookups below and is replaced by Ready
            // at the end. If anything throws first, Ready is never shown.
            Notification.Statusbar(Translation.PleaseWaitWhileLoadingMailChimpData, BoStatusBarMessageType.smt_Warning);


            // Get the member infomations
            var members = MemberInfoController.FindMemberByEmail(email);

            // DesignForm returns the cached layout when one exists, so all content below is filled
            // in again on every open.
            var form = DesignForm();

            try
            {
                // Freezing holds back redraws while datasources, combos and tables are filled, and
                // the finally block unfreezes the form even if a controller call throws.
                form.Freeze();

                form.UserDatasources[UserDataSource.Email].ValueAsString = email;
                form.UserDatasources[UserDataSource.Name].ValueAsString = name;

                // Checks if it is on one or more lists
                form.UserDatasources[UserDataSource.OnMultipleLists].ValueAsBoolean = members.Count != 0;

                // Example: found on two lists, LoadMultipleLists offers both with none selected;
                // found on one, that list is selected and its rating, groups, bounce and
                // unsubscribe state show at once; found on none, all lists are offered and the
                // flag stays false.
                if (members.Count != 0)
                {
                    // Load Lists
                    // If member is in more than one list we need to load all lists in Multiple list mode. A list is a collection of information for a given Mailchimp user
                    if (members.Count > 1)
                    {
                        LoadMultipleLists(form, members);
                    }
                    else
                    {
                        LoadSingleList(form, members);
                    }

                    // Show that the contact is already a member
                    form.StaticTexts[StaticText.AlreadyAmember].Visible = true;
                }
                else
                {
                    FillComboBoxWithAllLists(form);
                }

                // Format grid
                FormatGrid(form);

                // Selects folder 2 so the form opens on the group selection page rather than on
                // statistics.
                form.Folders[Folders.FolderPrefix + "_2"].Click();
            }
            finally
            {
                form.UnFreeze();
            }


            // Set back status bar to
            Notification.Statusbar(Translation.Ready, BoStatusBarMessageType.smt_Warning);
        }

        /// <summary>
        /// Every branch handles one specific item and returns, so at most one branch acts per
        /// event. The before-action branches copy the current grouping choice into the save table
        /// while the datasources still describe the old selection, because once the change has
        /// happened it can no longer be detected.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Disable row selection
            pVal.DisableGridColumnSelect(FormType, "BOY_18_18", "RowsHeader");

            // Events from other forms stop here, after the base handler has already run.
            if (pVal.FormTypeEx != FormType)
            {
                return;
            }
            // Group folder clicked
            if (pVal.IsItemPressed(string.Format("{0}_{1}", Folders.FolderPrefix, 2), EventState.BeforeAction))
            {
                eventForm.PaneLevel = Panelevels.Group;
                return;
            }
            // Statistics folder clicked
            if (pVal.IsItemPressed(string.Format("{0}_{1}", Folders.FolderPrefix, 1), EventState.BeforeAction))
            {
                // Saves the grouping being edited before leaving, then clears the grouping combo
                // so the next visit starts with no grouping selected.
                HandleSelectGroupChange(eventForm);
                eventForm.ComboBoxes[ComboBox.GroupList].SetDatasourceValue(string.Empty);
                eventForm.PaneLevel = Panelevels.Statistics;
                return;
            }

            // On OK click
            if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.BeforeAction))
            {
                // The last grid or combo edit has not been saved when OK is pressed, so it is
                // copied into the save table before Update reads it. This branch only runs in
                // update mode, and Update can set BubbleEvent to false to cancel the press.
                HandleSelectGroupChange(eventForm);
                // Insert / Update subscription to list
                Update(pVal, eventForm);
                return;
            }

            if (pVal.IsComboSelect(ComboBox.GroupList, EventState.BeforeAction))
            {
                // Before the grouping combo changes, its datasource still holds the old grouping
                // id, so this is the last moment that grouping's edits can be saved.
                HandleSelectGroupChange(eventForm);
                return;
            }


            if (pVal.IsComboSelect(ComboBox.GroupList))
            {
                // With the new grouping id in the datasource, rebuilds the grid or the
                // single-choice combo for it from the save table.
                ShowSelectGroup(eventForm);
                return;
            }

            // A list was picked. The member path reloads the rating, groupings, bounce and
            // unsubscribe state from MailChimp, while the non-member path only fills the
            // groupings.
            if (pVal.IsComboSelect(ComboBox.List))
            {
                // Has more than one list on a customer
                if (eventForm.UserDatasources[UserDataSource.OnMultipleLists].ValueAsBoolean)
                {
                    UpdateFormOnMultipleListSelect(eventForm);
                }
                else
                {
                    UpdateFormOnListSelect(eventForm);
                }

                eventForm.PaneLevel = Panelevels.Group;
                return;
            }

            // Only in member mode: save-table rows take their list id from the List datasource, so
            // the open grouping must be saved before that id changes.
            if (pVal.IsComboSelect(ComboBox.List, EventState.BeforeAction) && eventForm.UserDatasources[UserDataSource.OnMultipleLists].ValueAsBoolean)
            {
                // Has a group already been selected, if so save, since it is impossible to otherwise detect a group change
                HandleSelectGroupChange(eventForm);
                return;
            }



        }

        /// <summary>
        /// Fetches the member record for the chosen list and refreshes the statistics and group
        /// controls. PopulateGroupComboBox re-enables the grouping combo, so it must run before
        /// CheckBounce and CheckUnSubscibe, which may disable it again for a bounced or
        /// unsubscribed member.
        /// </summary>
        private static void UpdateFormOnMultipleListSelect(B1Form f)
        {
            try
            {
                Notification.Statusbar(Translation.PleaseWaitWhileLoadingMailChimpData, BoStatusBarMessageType.smt_Warning);

                f.PaneLevel = Panelevels.Group;
                // Freeze form so no ugly flicker
                f.Freeze();

                f.ComboBoxes[ComboBox.GroupList].Enabled = true;

                var email = f.UserDatasources[UserDataSource.Email].ValueAsString;
                var listId = f.UserDatasources[UserDataSource.List].ValueAsString;

                // Get client informations
                var member = MemberInfoController.FindMemberByEmail(email, listId);
                // Show client rating
                ShowRaiting(f, member);
                // Populate the group combox
                PopulateGroupComboBox(f, member.ListId);
                // Check if the email for this client is bouncing
                CheckBounce(f, member);
                // Check if the client has unsubscribe from the campaign
                CheckUnSubscibe(f, member);
                // Cleared only on success. If a lookup throws, the loading message stays up while
                // finally unfreezes the form.
                Notification.StatusbarClear();

            }
            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Non-member path: offers the groupings of the chosen list. LoadGroups receives an empty
        /// sequence and adds no rows, so the save table is filled only from what the user picks.
        /// </summary>
        private static void UpdateFormOnListSelect(B1Form f)
        {
            try
            {
                f.Freeze();
                f.ComboBoxes[ComboBox.GroupList].Enabled = true;

                var listId = f.UserDatasources[UserDataSource.List].ValueAsString;
                // Populate the group combox
                PopulateGroupComboBox(f, listId);
                // Load groups for the selected list
                LoadGroups(f, new List<MemberGroup>(), listId);
            }
            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// For a contact on no list, subscribes the email to the list in the List datasource with
        /// merge vars built from the save table, then locks the list combo. Otherwise it re-reads
        /// the memberships and sends one update per list the email is on, each carrying only that
        /// list's saved groups.
        /// </summary>
        private static void Update(B1ItemEvent pVal, B1Form eventForm)
        {
            Notification.StatusbarWarning(Translation.UpdatingContactInformationPleaseWait);

            var email = eventForm.UserDatasources[UserDataSource.Email].ValueAsString;
            if (!eventForm.UserDatasources[UserDataSource.OnMultipleLists].ValueAsBoolean)
            {
                var listId = eventForm.UserDatasources[UserDataSource.List].ValueAsString;
                var mergeVars = CreateMergVars(eventForm, listId, email);
                UpdateMember(new MemberSubscribeAndUpdate(listId, email, mergeVars, "Html", false, true, true, false), pVal);
                // Focus moves first to the off-screen dummy edit text, since SAP Business One does
                // not let the item that holds focus be disabled.
                eventForm.EditTexts[EditText.DummyToFocus].Focus();
                eventForm.ComboBoxes[ComboBox.List].Enabled = false;
            }
            else
            {
                // Member is on more than one lists
                var members = MemberInfoController.FindMemberByEmail(email);

                var lists = ListController.Lists();
                // SelectMany yields a list once for each member record on it, in the order
                // ListController.Lists() returns, and skips lists the email is not on.
                foreach (
                    var list in
                        lists.SelectMany(
                            x => members.Where(member => member.ListId == x.Id),
                            (mailList, memberInfo) => mailList))
                {
                    var mergeVars = CreateMergVars(eventForm, list.Id, email);
                    UpdateMember(new MemberSubscribeAndUpdate(list.Id, email, mergeVars, "Html", false, true, true, false), pVal);
                }
            }
        }

        /// <summary>
        /// Catches only XML-RPC faults: their text and code go to the status bar, and BubbleEvent =
        /// false cancels the triggering OK press. Other exceptions reach the caller. In the
        /// multi-list loop, a fault on one list does not stop the updates to the remaining lists.
        /// </summary>
        private static void UpdateMember(MemberSubscribeAndUpdate member, B1ItemEvent pVal)
        {
            try
            {
                MemberController.MemberSubscibeAndUpdate(member);
            }
            catch (CookComputing.XmlRpc.XmlRpcFaultException ex)
            {
                // handle
                Notification.StatusbarError(string.Format("{0} - Code: {1}", ex.FaultString, ex.FaultCode));
                pVal.BubbleEvent = false;

            }

            
        }

        /// <summary>
        /// Builds the merge vars for one list: a GROUPINGS entry with one id/groups map per
        /// interest grouping of the list, followed by the mapped merge tags. Example: grouping 12
        /// with saved entries News and Offers gives id "12" and groups "News, Offers"; a grouping
        /// with nothing saved is still sent, with an empty groups string.
        /// </summary>
        private static Dictionary<string, object> CreateMergVars(B1Form eventForm, string listId, string email)
        {
            // Get interestGroupings for the selected list
            var checkedControls =
                 GroupController.GetInterestGroupings(listId).Select(interestGrouping => new Dictionary<string, string>
                                                {
                                                    {"id", interestGrouping.Id.ToString(CultureInfo.InvariantCulture)},
                                                    {"groups", string.Join(", ", GetSelectedGroups(eventForm, interestGrouping, listId).ToArray())}
                                                }).ToList();


            var mergeVars = new Dictionary<string, object>
                                {
                                    {"GROUPINGS", checkedControls}
                                };

            // Now add the optional mergevars
            var dic = MergeTagsMapperController.GetMergeTagsForEmail(listId, email);
            // Dictionary.Add throws ArgumentException if the mapper returns a GROUPINGS key, since
            // that key is already present.
            foreach (var keyValuePair in dic)
            {
                mergeVars.Add(keyValuePair.Key, keyValuePair.Value);
            }
            return mergeVars;
        }

        /// <summary>
        /// Copies the visible choice for the grouping in the GroupList datasource into the save
        /// table. It does nothing when no list is selected or when GetInterestGroup finds no
        /// grouping for that id.
        /// </summary>
        private static void HandleSelectGroupChange(B1Form f)
        {
            string listId = f.UserDatasources[UserDataSource.List].ValueAsString;
            if (!string.IsNullOrEmpty(listId))
            {
                // Get the interest group
                var interestGroup = GroupController.GetInterestGroup(listId, f.UserDatasources[UserDataSource.GroupList].ValueAsInteger);

                if (interestGroup != null)
                {

                    // These are the saved names read before any change below. Checkbox and hidden
                    // groupings are compared against the grid, while other kinds keep one entry
                    // that is replaced by the selection combo's value, even when that value is
                    // empty.
                    var groupsForList = GetSelectedGroups(f, interestGroup, listId);

                    // Radio or checkbox group
                    if (interestGroup.FormField == GroupFormField.CheckBox || interestGroup.FormField == GroupFormField.Hidden)
                    {
                        // Example: saved {News}, with the grid showing News unchecked and Offers
                        // checked, removes News and adds Offers, leaving {Offers}. A saved name
                        // that is still checked, or an unsaved name that is unchecked, is left
                        // alone.
                        var dt = f.DataTables[GridDataTable.Uid];
                        for (var i = 0; i < dt.Rows.Count; i++)
                        {
                            var groupName = dt.GetValueAsString(GridDataTable.Columns.Name, i);
                            var isChecked = dt.GetValueAsString(GridDataTable.Columns.Checked, i) == "Y";

                            if (groupsForList.Contains(groupName) && !isChecked)
                            {
                                RemoveGroupFromDataTable(f, interestGroup, groupName, listId);
                            }
                            else if (!groupsForList.Contains(groupName))
                            {
                                if (isChecked)
                                {
                                    AddGroupToDataTable(f, interestGroup, groupName, listId);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Remove current item
                        RemoveGroupFromDataTable(f, interestGroup, listId);
                        // Add selected item
                        AddGroupToDataTable(f, interestGroup, f.UserDatasources[UserDataSource.GroupSelection].ValueAsString, listId);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the saved entry names for one grouping and list in table order, or an empty list
        /// when none are saved. Both keys must match, so the same grouping id on different lists is
        /// kept apart.
        /// </summary>
        private static List<string> GetSelectedGroups(B1Form f, InterestGroup interestGroup, string list)
        {
            var dt = f.DataTables[SaveDataTable.Uid];

            var result = new List<string>();

            for (var i = 0; i < dt.Rows.Count; i++)
            {
                if (interestGroup.Id == dt.GetValueAsInteger(SaveDataTable.Columns.GroupId, i) && list == dt.GetValueAsString(SaveDataTable.Columns.ListId, i))
                {
                    result.Add(dt.GetValueAsString(SaveDataTable.Columns.Entry, i));
                }
            }
            return result;
        }


        /// <summary>
        /// Appends one row and fills it at index Rows.Count - 1, the row just added. It does not
        /// check whether an identical row already exists.
        /// </summary>
        private static void AddGroupToDataTable(B1Form f, InterestGroup interestGroup, string name, string list)
        {
            var dt = f.DataTables[SaveDataTable.Uid];
            dt.Rows.Add(1);
            dt.SetValue(SaveDataTable.Columns.GroupId, dt.Rows.Count - 1, interestGroup.Id);
            dt.SetValue(SaveDataTable.Columns.Entry, dt.Rows.Count - 1, name);
            dt.SetValue(SaveDataTable.Columns.ListId, dt.Rows.Count - 1, list);
        }



        /// <summary>
        /// Removes only the first row for the grouping and list, which suits single-choice
        /// groupings that keep at most one row. Returning right after Remove also avoids reading
        /// indexes that shifted.
        /// </summary>
        private static void RemoveGroupFromDataTable(B1Form f, InterestGroup interestGroup, string list)
        {
            var dt = f.DataTables[SaveDataTable.Uid];
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                if (interestGroup.Id == dt.GetValueAsInteger(SaveDataTable.Columns.GroupId, i) && dt.GetValueAsString(SaveDataTable.Columns.ListId, i) == list)
                {
                    dt.Rows.Remove(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Also matches the entry name, so it removes exactly one checked group of a checkbox
        /// grouping.
        /// </summary>
        private static void RemoveGroupFromDataTable(B1Form f, InterestGroup interestGroup, string groupName, string list)
        {
            var dt = f.DataTables[SaveDataTable.Uid];
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                if (interestGroup.Id == dt.GetValueAsInteger(SaveDataTable.Columns.GroupId, i) && dt.GetValueAsString(SaveDataTable.Columns.Entry, i) == groupName && dt.GetValueAsString(SaveDataTable.Columns.ListId, i) == list)
                {
                    dt.Rows.Remove(i);
                    return;
                }
            }
        }

        #region Form

        /// <summary>
        /// Loads the layout cached under FormType. Only when none exists is the form built in code
        /// and then saved as XML, so layout changes below take effect only where no cached XML is
        /// found.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                // Form
                form = new B1Form(
                    Translation.MailchimpContactProperties,
                    FormType,
                    BoFormBorderStyle.fbs_Fixed,
                    480,
                    340,
                    true);

                // UDS
                form.UserDatasources.Add(UserDataSource.List, BoDataType.dt_LONG_TEXT, 30);
                // Lengths: one character for the bounce and multi-list flags, 30 for list and
                // grouping ids, and 254 for the unsubscribed state, email and name.
                form.UserDatasources.Add(UserDataSource.GroupList, BoDataType.dt_LONG_TEXT, 30);
                form.UserDatasources.Add(UserDataSource.GroupSelection, BoDataType.dt_LONG_TEXT, 30);
                form.UserDatasources.Add(UserDataSource.Bounce, BoDataType.dt_LONG_TEXT, 1);
                form.UserDatasources.Add(UserDataSource.Unsubscribed, BoDataType.dt_LONG_TEXT, 254);
                form.UserDatasources.Add(UserDataSource.Email, BoDataType.dt_LONG_TEXT, 254);
                form.UserDatasources.Add(UserDataSource.Name, BoDataType.dt_LONG_TEXT, 254);
                form.UserDatasources.Add(UserDataSource.OnMultipleLists, BoDataType.dt_LONG_TEXT, 1);

                // DT
                var gridDataTable = form.DataTables.Add(GridDataTable.Uid);
                // Grid columns: an integer id that FormatGrid hides, the group name, and a
                // one-character Y/N flag shown as the grid's checkbox column.
                gridDataTable.Columns.Add(GridDataTable.Columns.Id, BoFieldsType.ft_Integer, 30);
                gridDataTable.Columns.Add(GridDataTable.Columns.Name, BoFieldsType.ft_AlphaNumeric, 254);
                gridDataTable.Columns.Add(GridDataTable.Columns.Checked, BoFieldsType.ft_AlphaNumeric, 1);

                var saveDataTable = form.DataTables.Add(SaveDataTable.Uid);
                // All three save-table columns are alphanumeric. Rows are written by
                // AddGroupToDataTable and LoadGroups and removed by the two
                // RemoveGroupFromDataTable overloads.
                saveDataTable.Columns.Add(SaveDataTable.Columns.GroupId, BoFieldsType.ft_AlphaNumeric, 254);
                saveDataTable.Columns.Add(SaveDataTable.Columns.Entry, BoFieldsType.ft_AlphaNumeric, 254);
                saveDataTable.Columns.Add(SaveDataTable.Columns.ListId, BoFieldsType.ft_AlphaNumeric, 254);

                // Folder
                var folders = new Dictionary<int, string>  // The Folders containing its sub elements
                                {
                                    { 2, Translation.GroupSelection },
                                    { 1, Translation.Statistics }
                                };
                // The dictionary keys become the uid suffixes after FolderPrefix, which OpenForm
                // and EventItem address directly; group selection is listed before statistics.
                form.Folders.AddRangeEx(
                    Folders.FolderPrefix, // The uid that is the base for all folders
                    folders,
                    450, // width
                    200, // height
                    5, // X
                    50); // Y

                // Combox
                // Main List dropbox
                var listComboBox = form.ComboBoxes.Add(ComboBox.List, false, UserDataSource.List, 200);
                // The datasource holds the list id, while DisplayDescription shows the list name
                // that comes from the valid values.
                listComboBox.DisplayDescription = true;

                // GroupList list box
                var groupListComboBox = form.ComboBoxes.AddToPane(Panelevels.Group, ComboBox.GroupList, false, UserDataSource.GroupList, 200);
                groupListComboBox.DisplayDescription = true;
                // Grouping choices do not move the form into update mode. Since OK is handled only
                // in update mode, it is other edits such as the grid or selection combo that arm
                // it.
                groupListComboBox.AffectsFormMode = false;
                groupListComboBox.Enabled = false;
                // Visible from pane 2 to pane 4, so the combo stays on screen while the grid or
                // selection pane is shown. It starts disabled until a list's groupings are loaded.
                groupListComboBox.FromPane = Panelevels.Group;
                groupListComboBox.ToPane = Panelevels.GroupSelect;

                // Select group box
                var groupSelectionComboBox = form.ComboBoxes.AddToPane(Panelevels.GroupSelect, ComboBox.GroupSelection, false, UserDataSource.GroupSelection, 200);
                groupSelectionComboBox.DisplayDescription = true;

                // Check box
                var bounceCheckBox = form.CheckBoxes.Add(CheckBox.Bounce, Translation.Bounce, UserDataSource.Bounce, 160);
                var unsubscribedCheckBox = form.CheckBoxes.Add(CheckBox.Unsubscribed, Translation.Unsubscribed, UserDataSource.Unsubscribed, 160);

                // Statictext
                form.StaticTexts.Add(StaticText.List, Translation.List);
                form.StaticTexts.Add(StaticText.UnsubscribeReason, string.Empty, 350);

                // EditText
                form.EditTexts.Add(EditText.DummyToFocus, string.Empty);

                // Grid
                form.Grids.AddToPane(Panelevels.GroupGrid, Grid.GroupSelection, gridDataTable, 430, 170, BoMatrixSelect.ms_None);

                // Lives on the statistics pane and shows an unknown rating until ShowRaiting
                // overwrites it.
                form.StaticTexts.AddToPane(Panelevels.Statistics, StaticText.RaitingText, Translation.RaitingUnknown, 440);
                var alreadyMemberText = form.StaticTexts.Add(StaticText.AlreadyAmember, Translation.ContactIsAlreadyAMemberOfOneOrMoreLists, 440);
                // Hidden until OpenForm finds at least one membership.
                alreadyMemberText.Visible = false;
                form.StaticTexts.AddToPane(Panelevels.GroupSelect, StaticText.SelectSubGroup, Translation.SelectSubGroup);
                var groupListText = form.StaticTexts.AddToPane(Panelevels.Group, StaticText.GroupList, Translation.SelectGroup);
                groupListText.FromPane = Panelevels.Group;
                groupListText.ToPane = Panelevels.GroupSelect;

                // Bounce and unsubscribed are display-only: they are disabled, and changing them
                // never puts the form into update mode.
                bounceCheckBox.Enabled = false;
                unsubscribedCheckBox.Enabled = false;
                bounceCheckBox.AffectsFormMode = false;
                unsubscribedCheckBox.AffectsFormMode = false;



                // -- Bottom Border --

                // List
                form.StaticTexts[StaticText.List].Move(0, 5);
                // List
                form.ComboBoxes[ComboBox.List].PlaceRightTo(form.StaticTexts[StaticText.List]);
                form.StaticTexts[StaticText.List].LinkTo(form.ComboBoxes[ComboBox.List]);
                // Bounce
                form.CheckBoxes[CheckBox.Bounce].PlaceBelow(form.StaticTexts[StaticText.List]);
                // Unsub
                form.CheckBoxes[CheckBox.Unsubscribed].PlaceBelow(form.CheckBoxes[CheckBox.Bounce]);
                // Unsubscribe Reason
                form.StaticTexts[StaticText.UnsubscribeReason].PlaceRightTo(form.CheckBoxes[CheckBox.Unsubscribed], -67);

                // -- Group Border --
                // Group List
                form.StaticTexts[StaticText.GroupList].Move(10, 75);
                form.ComboBoxes[ComboBox.GroupList].PlaceRightTo(form.StaticTexts[StaticText.GroupList], 3);
                form.StaticTexts[StaticText.GroupList].LinkTo(form.ComboBoxes[ComboBox.GroupList]);
                // Grid
                form.Grids[Grid.GroupSelection].PlaceBelow(form.StaticTexts[StaticText.GroupList]);


                // -- Group Dropdown Border --

                // SelectSubGroup
                form.StaticTexts[StaticText.SelectSubGroup].PlaceBelow(form.StaticTexts[StaticText.GroupList]);
                // List Selection
                form.ComboBoxes[ComboBox.GroupSelection].PlaceBelow(form.ComboBoxes[ComboBox.GroupList]);
                form.StaticTexts[StaticText.SelectSubGroup].LinkTo(form.ComboBoxes[ComboBox.GroupSelection]);


                // AlreadyMember
                form.StaticTexts[StaticText.AlreadyAmember].PlaceRightTo("2", 5);

                // Pane 1 - Email
                // Lable
                form.StaticTexts[StaticText.RaitingText].Move(10, 75);

                // Dummy to focus
                form.EditTexts[EditText.DummyToFocus].Move(-200, 0);

                form.AddSupportForHebrewLanguage();
                // Once saved, later opens take the cached branch at the top of this method.
                form.SaveToXML();
            }

            return form;
        }
        #endregion

        /// <summary>
        /// Offers only the lists the email is on, with none selected, and loads every membership's
        /// saved groups into the save table up front, each tagged with its list id, so switching
        /// lists later shows the right choices. ToDictionary throws if two member records share a
        /// list id.
        /// </summary>
        private static void LoadMultipleLists(B1Form f, IEnumerable<MemberInfo> members)
        {
            var lists = ListController.Lists();

            var comboBox = f.ComboBoxes[ComboBox.List];
            comboBox.AffectsFormMode = false;

            var validValues = lists.SelectMany(mailList => members.Where(member => member.ListId == mailList.Id), (mailList, memberInfo) => mailList).ToDictionary(list => list.Id, list => list.Name);

            comboBox.SetValidValues(validValues);

            foreach (var members1 in members)
            {
                LoadGroups(f, members1.Groups, members1.ListId);
            }
        }

        /// <summary>
        /// Fills everything for the only membership at once; members must hold at least one record.
        /// PopulateGroupComboBox enables the grouping combo before CheckBounce and CheckUnSubscibe,
        /// which may disable it again.
        /// </summary>
        private static void LoadSingleList(B1Form f, List<MemberInfo> members)
        {
            // Set list with selection
            var listId = members[0].ListId;

            var comboBox = f.ComboBoxes[ComboBox.List];

            var lists = ListController.Lists();

            // The valid values hold just the one list the email is on, and SelectByValue then
            // selects it.
            var validValues = lists.SelectMany(mailList => members.Where(member => member.ListId == mailList.Id), (mailList, memberInfo) => mailList).ToDictionary(allList => allList.Id, allList => allList.Name);

            comboBox.SetValidValues(validValues);

            comboBox.AffectsFormMode = false;
            comboBox.SelectByValue(listId);

            ShowRaiting(f, members[0]);

            // Populate the group combox
            PopulateGroupComboBox(f, listId);

            // Load groups
            LoadGroups(f, members[0].Groups, listId);

            // Check if the email for this client is bouncing
            CheckBounce(f, members[0]);


            // Check if the client has unsubscribe from the campaign
            CheckUnSubscibe(f, members[0]);
        }

        /// <summary>
        /// Example: rating 3 gives "Raiting: 3/5 - this recipient has started opening or clicking
        /// your campaigns, limited activity". A rating outside 1 to 5 shows the number with no
        /// suffix.
        /// </summary>
        private static void ShowRaiting(B1Form f, MemberInfo member)
        {
            var append = string.Empty;
            switch (member.MemberRating)
            {
                case 1:
                    append = " - this person has unsubscribe and resubscribed, or soft bounced in the past";
                    break;
                case 2:
                    append = " - no activity, never opened or clicked, most likely a new member";
                    break;
                case 3:
                    append = " - this recipient has started opening or clicking your campaigns, limited activity";
                    break;
                case 4:
                    append = " - this recipient has started opening or clicking your campaigns, a bit more activity";
                    break;
                case 5:
                    append = " - this recipient has started opening or clicking your campaigns, lotsa activity";
                    break;
            }

            f.StaticTexts[StaticText.RaitingText].Caption = String.Format("Raiting: {0}/5{1}", member.MemberRating, append);
        }

        /// <summary>
        /// Looks for the email among the list's unsubscribed members. The checkbox is enabled only
        /// long enough to set its value, then disabled again so it stays read-only. An unsubscribed
        /// member also loses the grouping combo and gets a reason caption; otherwise the caption is
        /// cleared and the combo is left as it was.
        /// </summary>
        private static void CheckUnSubscibe(B1Form f, MemberInfo member)
        {
            var unsubscribe = MemberController.MembersUnSubscribed(member.ListId).FirstOrDefault(listMember => listMember.Email == member.Email);

            if (unsubscribe != null)
            {
                var checkBox = f.CheckBoxes[CheckBox.Unsubscribed];
                checkBox.Enabled = true;
                checkBox.Checked = true;
                checkBox.Enabled = false;
                // Diable group selection
                f.ComboBoxes[ComboBox.GroupList].Enabled = false;

                f.StaticTexts[StaticText.UnsubscribeReason].Caption = string.Format("Reason: {0} Text: {1}", unsubscribe.Reason, unsubscribe.ReasonText);
            }
            else
            {
                var checkBox = f.CheckBoxes[CheckBox.Unsubscribed];
                checkBox.Enabled = true;
                checkBox.Checked = false;
                checkBox.Enabled = false;

                f.StaticTexts[StaticText.UnsubscribeReason].Caption = string.Empty;
            }
        }

        /// <summary>
        /// Uses the same enable, set and disable pattern for hard bounces. A bounced email also
        /// disables the grouping combo, but no reason text is shown.
        /// </summary>
        private static void CheckBounce(B1Form f, MemberInfo member)
        {
            if (MemberController.MembersHardBounce(member.ListId).Where(listMember => listMember.Email == member.Email).Any())
            {
                var checkBox = f.CheckBoxes[CheckBox.Bounce];
                checkBox.Enabled = true;
                checkBox.Checked = true;
                checkBox.Enabled = false;
                // Diable group selection
                f.ComboBoxes[ComboBox.GroupList].Enabled = false;
            }
            else
            {
                var checkBox = f.CheckBoxes[CheckBox.Bounce];
                checkBox.Enabled = true;
                checkBox.Checked = false;
                checkBox.Enabled = false;
            }
        }

        /// <summary>
        /// Used when the email is on no list: offers every list keyed by id, with none preselected.
        /// </summary>
        private static void FillComboBoxWithAllLists(B1Form f)
        {
            var comboBox = f.ComboBoxes[ComboBox.List];
            var lists = ListController.Lists();
            var valudValues = lists.ToDictionary(mailList => mailList.Id, mailList => mailList.Name);
            comboBox.SetValidValues(valudValues);
        }

        /// <summary>
        /// Adds one save-table row per non-empty group name of each grouping, tagged with the given
        /// list id, and skips empty names. It is called once per membership at open, and with an
        /// empty sequence for non-members.
        /// </summary>
        private static void LoadGroups(B1Form f, IEnumerable<MemberGroup> groups, string list)
        {
            var dt = f.DataTables[SaveDataTable.Uid];

            foreach (var memberGroup in groups)
            {
                foreach (var groupName in memberGroup.Groups)
                {
                    if (string.IsNullOrEmpty(groupName))
                    {
                        continue;
                    }

                    dt.Rows.Add(1);
                    dt.SetValue(SaveDataTable.Columns.GroupId, dt.Rows.Count - 1, memberGroup.Id);
                    dt.SetValue(SaveDataTable.Columns.Entry, dt.Rows.Count - 1, groupName);
                    dt.SetValue(SaveDataTable.Columns.ListId, dt.Rows.Count - 1, list);
                }
            }
        }

        /// <summary>
        /// Shows the editor for the grouping now in the GroupList datasource, pre-marked from the
        /// save table. Checkbox and hidden groupings get the grid pane with one row per group, and
        /// other kinds get the single-choice combo pane.
        /// </summary>
        private static void ShowSelectGroup(B1Form f)
        {
            try
            {
                f.Freeze();

                var listId = f.UserDatasources[UserDataSource.List].ValueAsString;

                // Get the selected InterestGroup
                var interestGroup = GroupController.GetInterestGroup(f.UserDatasources[UserDataSource.List].ValueAsString, f.UserDatasources[UserDataSource.GroupList].ValueAsInteger);
                var selectedGroups = GetSelectedGroups(f, interestGroup, listId);
                if (interestGroup.FormField == GroupFormField.CheckBox || interestGroup.FormField == GroupFormField.Hidden)
                {
                    f.PaneLevel = Panelevels.GroupGrid;

                    var dt = f.DataTables[GridDataTable.Uid];
                    dt.Rows.Clear();
                    // The table is cleared and sized to the group count before rows are written by
                    // index. Example: groups News, Offers and Events with saved {Offers} give
                    // three rows flagged N, Y, N.
                    dt.Rows.Add(interestGroup.Groups.Count);
                    for (var i = 0; i < interestGroup.Groups.Count; i++)
                    {
                        dt.SetValue(GridDataTable.Columns.Id, i, interestGroup.Id);
                        dt.SetValue(GridDataTable.Columns.Name, i, interestGroup.Groups[i].Name);
                        dt.SetValue(GridDataTable.Columns.Checked, i, selectedGroups.Contains(interestGroup.Groups[i].Name) ? "Y" : "N");
                    }
                }
                else
                {
                    f.PaneLevel = Panelevels.GroupSelect;
                    // Create selction for data
                    var cb = f.ComboBoxes[ComboBox.GroupSelection];
                    cb.ValidValues.Clear();
                    var select = string.Empty;
                    // select ends up as the saved name, or empty when nothing is saved, and the
                    // combo is set to it.
                    var validValues = GetValidValuesGroupSelect(interestGroup, selectedGroups, out select);
                    cb.SetValidValues(validValues);
                    if (!string.IsNullOrEmpty(select))
                    {
                        cb.SetDatasourceValue(select);
                    }
                    else
                    {
                        cb.SetDatasourceValue(string.Empty);
                    }
                }
            }
            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Both the key and the description are the group name, so HandleSelectGroupChange saves
        /// the name itself. If several saved names match, the last one in group order becomes
        /// select, and a repeated group name would make Add throw.
        /// </summary>
        private static Dictionary<string, string> GetValidValuesGroupSelect(InterestGroup interestGroup, List<string> selectedGroups, out string select)
        {
            select = string.Empty;
            var validValues = new Dictionary<string, string>();
            foreach (var group in interestGroup.Groups)
            {
                if (selectedGroups.Contains(group.Name))
                {
                    select = group.Name;
                }
                validValues.Add(group.Name, group.Name);
            }
            return validValues;
        }

        /// <summary>
        /// Values map grouping id to name, and HandleSelectGroupChange and ShowSelectGroup read the
        /// id back through the datasource as an integer. The combo always ends up enabled, so
        /// callers that need it disabled must do so afterwards.
        /// </summary>
        private static void PopulateGroupComboBox(B1Form f, string listId)
        {
            var interestGroupings = GroupController.GetInterestGroupings(listId);
            var cb = f.ComboBoxes[ComboBox.GroupList];
            cb.Clear();

            cb.SetValidValues(interestGroupings.ToDictionary(interestGroup => interestGroup.Id.ToString(), interestGroup => interestGroup.Name));
            cb.Enabled = true;
        }

        /// <summary>
        /// Runs after the grid is bound: it hides the id column and makes the name column sortable
        /// and read-only, so only the checkbox column can be edited.
        /// </summary>
        private static void FormatGrid(B1Form form)
        {
            try
            {
                form.Freeze();
                var grid = form.Grids[Grid.GroupSelection];
                grid.EditTextColumns[GridDataTable.Columns.Id].Visible = false;

                var name = grid.EditTextColumns[GridDataTable.Columns.Name];
                name.TitleObject.Caption = SboTranslation.Name;
                name.TitleObject.Sortable = true;
                name.Editable = false;

                var include = grid.CheckBoxColumns[GridDataTable.Columns.Checked];
                include.TitleObject.Caption = SboTranslation.Include;

                // Format this form
                grid.AutoResizeColumns();

            }
            finally
            {
                form.UnFreeze();
            }
        }
    }
}
