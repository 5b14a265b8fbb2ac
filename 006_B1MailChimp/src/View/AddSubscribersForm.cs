/*
 * Builds and drives a Business One form that lists contact persons who are not yet members of any
 * mailing list and subscribes the ticked ones to a chosen list, together with interest-group
 * choices. Choosing a list fills the group combo, and choosing a group shows either a checkbox
 * grid or a single-choice combo, depending on the group's form field. All group choices go into
 * one hidden save table keyed by group id and list id, and that table stays on the form across
 * group and list switches. Before a group switch, and again before the OK button subscribes, the
 * on-screen choice is copied into the save table. On subscribe, the code builds merge variables
 * from the save table and the contact's merge tags, sends each member, refreshes the member cache
 * and reloads the contact grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1MailChimp.LRF;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Collections;
using SBO.UI.Events;
using SBO.UI.FormItems;
using BoFormBorderStyle = SAPbouiCOM.BoFormBorderStyle;
using ValidValues = SBO.UI.Collections.ValidValues;
using B1MailChimp.Control;
using B1MailChimp.Model;

namespace B1MailChimp.View
{
    /// <summary>
    /// Turns menu and item events into actions on one form type; all form state lives in the form's
    /// data tables and user data sources, not in fields of this class.
    /// </summary>
    public class AddSubscribersForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_18_ADDSUB";

        public AddSubscribersForm(AddonData addonData) : base(addonData)
        {
        }

        /// <summary>
        /// Opens the form when the menu entry is chosen, acting on the before-action pass.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            switch (pVal.MenuUID)
            {
                case "BOY_18_SUBR":
                    if (pVal.BeforeAction)
                    {
                        OpenForm();
                    }
                    break;
            }
        }

        /// <summary>
        /// Sends item events of this form type to one handler each; because the checks form an
        /// else-if chain, an event runs only the first branch it matches.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                // Each link arrow in the contact grid opens its own target and then cancels the
                // client's default link handling.
                if (pVal.IsColumnLinkedButtonPressed(Grid.Add, DataTable.Column.Company))
                { ActivateCompanyLinkedButton(pVal, eventForm); }
                else if (pVal.IsColumnLinkedButtonPressed(Grid.Add, DataTable.Column.Name))
                { ActivateEmailLinkedButton(pVal, eventForm); }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.BeforeAction))
                { AddSubscribers(pVal, eventForm); }
                else if (pVal.IsComboSelect(ComboBox.GroupList))
                { ShowSelectGroup(eventForm); }
                else if (pVal.IsComboSelect(ComboBox.List))
                { UpdateFormOnListSelect(eventForm); }
                else if (pVal.IsComboSelect(ComboBox.GroupList, EventState.BeforeAction))
                { HandleSelectGroupChange(eventForm); }
                else if (pVal.IsItemPressed(RadioButton.Simple))
                { DisableAdvanced(eventForm); }
                else if (pVal.IsItemPressed(RadioButton.Advanced))
                { DisableSimple(eventForm); }
                else if (pVal.IsItemPressed(Button.Filter))
                { PopulateGrid(eventForm); }
            }
        }

        /// <summary>
        /// Advanced mode switches off the type and group combos and switches on the free SQL where
        /// text.
        /// </summary>
        private void DisableSimple(B1Form eventForm)
        {
            // Focus moves to the off-screen dummy first, because the client cannot disable an item
            // that has focus.
            eventForm.EditTexts[EditText.DummyItemToFocus].Focus();
            eventForm.ComboBoxes[ComboBox.BpGroup].Enabled = false;
            eventForm.ComboBoxes[ComboBox.BpType].Enabled = false;
            eventForm.EditTexts[EditText.AdvancedWhereCondition].Enabled = true;
        }

        /// <summary>
        /// Simple mode is the mirror of DisableSimple: the combos are on and the where text is off.
        /// </summary>
        private void DisableAdvanced(B1Form eventForm)
        {
            eventForm.EditTexts[EditText.DummyItemToFocus].Focus();
            eventForm.ComboBoxes[ComboBox.BpGroup].Enabled = true;
            eventForm.ComboBoxes[ComboBox.BpType].Enabled = true;
            eventForm.EditTexts[EditText.AdvancedWhereCondition].Enabled = false;
        }

        /// <summary>
        /// Sentinel key placed at the front of the BP group combo; PopulateGrid skips group
        /// filtering when this value is selected.
        /// </summary>
        private const string BpGroupFilterAll = "-1";

        /// <summary>
        /// Keys of the BP type combo; PopulateGrid has no case for FilterAll, so that key leaves
        /// the list unfiltered.
        /// </summary>
        private const string FilterAll = "A";
        private const string FilterLead = "L";
        private const string FilterCustomer = "C";
        private const string FilterSupplier = "S";

        /// <summary>
        /// Runs after a new list is chosen: it hides both group panes, refills the group combo for
        /// that list and leaves earlier saved choices in place, since they are keyed by list id.
        /// </summary>
        private static void UpdateFormOnListSelect(B1Form f)
        {
            try
            {
                f.Freeze();
                // Pane 0 hides the items placed on the group-grid and group-select panes until a
                // group is chosen again.
                f.PaneLevel = 0;
                f.ComboBoxes[ComboBox.GroupList].Enabled = true;
                var selectedMailList = f.UserDatasources[UserDataSource.List].ValueAsString;
                PopulateGroupComboBox(f, selectedMailList);
                // An empty collection is passed, so this call adds no rows to the save table here.
                LoadGroups(f, new List<MemberGroup>(), selectedMailList);
            }
            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Copies the choices of the group being shown into the save table. It is called before a
        /// group change and before subscribing, and does nothing if no list or no group is found.
        /// </summary>
        private static void HandleSelectGroupChange(B1Form f)
        {
            string list = f.UserDatasources[UserDataSource.List].ValueAsString;
            if (!string.IsNullOrEmpty(list))
            {
                // The group id comes from the group combo's data source; on the before-action pass
                // it still holds the group whose choices are on screen.
                var interestGroup = GroupController.GetInterestGroup(list, f.UserDatasources[UserDataSource.GroupList].ValueAsInteger);
                if (interestGroup != null)
                {
                    List<string> groups = GetSelectedGroups(f, interestGroup, list);
                    // Checkbox and hidden groups are edited in the grid, so each grid row is
                    // compared with the saved entries and the two are brought in line.
                    if (interestGroup.FormField == GroupFormField.CheckBox
                        || interestGroup.FormField == GroupFormField.Hidden)
                    {
                         // The grid data table holds one row per group name of the interest group
                         // last shown by ShowSelectGroup.
                         B1DataTable t = f.DataTables[GridDataTable.Uid];
                        for (int i = 0; i < t.Rows.Count; i++)
                        {
                            var name = t.GetValueAsString(GridDataTable.Columns.Name, i);
                            var selected = t.GetValueAsString(GridDataTable.Columns.Checked, i) == B1Con.Yes;
                           // Saved but now unticked: the row is removed. Ticked but not saved: a
                           // row is added. Rows that already match stay as they are, so repeated
                           // calls add no duplicates.
                           if (groups.Contains(name) && !selected)
                            {
                                RemoveGroupFromDataTable(f, interestGroup, name, list);
                            }
                            else if (!groups.Contains(name))
                            {
                                if (selected)
                                {
                                    AddGroupToDataTable(f, interestGroup, name, list);
                                }

                            }
                        }
                    }
                    else
                    {
                        // Other field types allow one choice, so any saved entry for this group
                        // and list is replaced by the current sub-group combo value.
                        RemoveGroupFromDataTable(f, interestGroup, list);
                        AddGroupToDataTable(f, interestGroup, f.UserDatasources[UserDataSource.GroupSelection].ValueAsString,
                            list);
                    }
                }
            }
        }

        /// <summary>
        /// Appends one save-table row; Rows.Add puts it at the end, so Count - 1 is the index of
        /// the new row.
        /// </summary>
        private static void AddGroupToDataTable(B1Form f, InterestGroup interestGroup, string name, string list)
        {
            var t = f.DataTables[SaveDataTable.Uid];
            t.Rows.Add();
            t.SetValue(SaveDataTable.Columns.GroupId, t.Rows.Count - 1, interestGroup.Id);
            t.SetValue(SaveDataTable.Columns.Entry, t.Rows.Count - 1, name);
            t.SetValue(SaveDataTable.Columns.ListId, t.Rows.Count - 1, list);
        }

        /// <summary>
        /// Removes the first saved row for this group and list, whatever its entry; the break stops
        /// the loop at once, so removing a row never shifts the index of a row still to be checked.
        /// </summary>
        private static void RemoveGroupFromDataTable(B1Form f, InterestGroup interestGroup, string list)
        {
            var t = f.DataTables[SaveDataTable.Uid];
            for (int i = 0; i < t.Rows.Count; i++)
            {
                if (interestGroup.Id == t.GetValueAsInteger(SaveDataTable.Columns.GroupId, i) && t.GetValueAsString(SaveDataTable.Columns.ListId, i) == list)
                {
                    t.Rows.Remove(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Removes only the first row that matches group, entry and list, which is enough because
        /// the checkbox sync never saves the same entry twice.
        /// </summary>
        private static void RemoveGroupFromDataTable(B1Form f, InterestGroup interestGroup, string groupName, string list)
        {
            var t = f.DataTables[SaveDataTable.Uid];
            for (int i = 0; i < t.Rows.Count; i++)
            {
                if (interestGroup.Id == t.GetValueAsInteger(SaveDataTable.Columns.GroupId, i) 
                    && t.GetValueAsString(SaveDataTable.Columns.Entry, i) == groupName 
                    && t.GetValueAsString(SaveDataTable.Columns.ListId, i) == list)
                {
                    t.Rows.Remove(i);
                    break;
                }
            }
        }
     
        /// <summary>
        /// Shows the editor for the chosen group, ticked or preselected from the save table; the
        /// pane level decides whether the grid or the sub-group combo is visible.
        /// </summary>
        private static void ShowSelectGroup(B1Form f)
        {
            try
            {
                f.Freeze();
                string list =  f.UserDatasources[UserDataSource.List].ValueAsString;
                var interestGroup =  GroupController.GetInterestGroup(f.UserDatasources[UserDataSource.List].ValueAsString,  f.UserDatasources[UserDataSource.GroupList].ValueAsInteger);
                List<string> selectedGroups =  GetSelectedGroups(f, interestGroup, list);

                // GetInterestGroup is not null-checked here, unlike in HandleSelectGroupChange, so
                // this path relies on the chosen list and group resolving.
                if (interestGroup.FormField == GroupFormField.CheckBox 
                    || interestGroup.FormField == GroupFormField.Hidden)
                {
                    f.PaneLevel = Panelevels.GroupGrid;
                    var t =  f.DataTables[GridDataTable.Uid];
                    t.Rows.Clear();
                    // The rows are created in one call and filled by index; every row carries the
                    // interest group id, and Checked is Y when the name is among the saved
                    // entries.
                    t.Rows.Add(interestGroup.Groups.Count);
                    for (int i = 0; i < interestGroup.Groups.Count; i++)
                    {
                        t.SetValue(GridDataTable.Columns.Id, i, interestGroup.Id);
                        t.SetValue(GridDataTable.Columns.Name, i, interestGroup.Groups[i].Name);
                        t.SetValue(GridDataTable.Columns.Checked, i, selectedGroups.Contains(interestGroup.Groups[i].Name) ? B1Con.Yes : B1Con.No);
                    }
                }
                else
                {
                    // For single-choice fields the sub-group combo is rebuilt, and the saved
                    // entry, if there is one, is selected again.
                    f.PaneLevel = Panelevels.GroupSelect;
                    B1ComboBox groupSelect = f.ComboBoxes[ComboBox.GroupSelection];
                    groupSelect.ValidValues.Clear();
                    string selectedGroup;
                    var entries = GetValidValuesGroupSelect(interestGroup, selectedGroups, out selectedGroup);
                    groupSelect.SetValidValues(entries);
                    if (!string.IsNullOrEmpty(selectedGroup))
                    {
                        groupSelect.SetDatasourceValue(selectedGroup);
                    }
                }
            }
            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Builds combo values with the group name as both key and description, and returns through
        /// select the name of a saved entry; if several are saved, the last one in group order
        /// wins.
        /// </summary>
        private static Dictionary<string, string> GetValidValuesGroupSelect(InterestGroup interestGroup, List<string> selectedGroups, out string select)
        {
            select = string.Empty;
            var valInterestGroup = new Dictionary<string, string>();
            foreach (var @group in interestGroup.Groups)
            {
                if (selectedGroups.Contains(group.Name))
                {
                    select = group.Name;
                }
                // Dictionary.Add throws on a repeated key, so the group names of one interest
                // group must be distinct.
                valInterestGroup.Add(group.Name, group.Name);
            }
            return valInterestGroup;
        }

        /// <summary>
        /// Returns the saved entry names for one interest group on one list, in save-table order,
        /// or an empty list when none are saved.
        /// </summary>
        private static List<string> GetSelectedGroups(B1Form f, InterestGroup interestGroup, string list)
        {
            B1DataTable t = f.DataTables[SaveDataTable.Uid];
            var groups = new List<string>();
            for (int i = 0; i < t.Rows.Count; i++)
            {
                // GroupId is stored in an alphanumeric column but read back as an integer and
                // compared with the group's numeric id.
                if (interestGroup.Id == t.GetValueAsInteger(SaveDataTable.Columns.GroupId, i) && list == t.GetValueAsString(SaveDataTable.Columns.ListId, i))
                {
                    groups.Add(t.GetValueAsString(SaveDataTable.Columns.Entry, i));
                }
            }
            return groups;
        }

        /// <summary>
        /// Appends one save-table row per non-empty group name of each member group, all tagged
        /// with the given list id.
        /// </summary>
        private static void LoadGroups(B1Form f, IEnumerable<MemberGroup> groups, string list)
        {
            B1DataTable t = f.DataTables[SaveDataTable.Uid];
            foreach (var @group in groups)
            {
                foreach (var name in @group.Groups)
                {
                    if (!string.IsNullOrEmpty(name))
                    {
                        t.Rows.Add();
                        t.SetValue(SaveDataTable.Columns.GroupId, t.Rows.Count - 1, group.Id);
                        t.SetValue(SaveDataTable.Columns.Entry, t.Rows.Count - 1, name);
                        t.SetValue(SaveDataTable.Columns.ListId, t.Rows.Count - 1, list);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the group combo for a list, using the grouping id as text for the key and the name
        /// as description; HandleSelectGroupChange reads that key back as an integer.
        /// </summary>
        private static void PopulateGroupComboBox(B1Form f, string listId)
        {
            var interestGroupings = GroupController.GetInterestGroupings(listId);
            var groupCombo = f.ComboBoxes[ComboBox.GroupList];
            groupCombo.Clear();
            groupCombo.SetValidValues(interestGroupings.ToDictionary(interestGroup => interestGroup.Id.ToString(), interestGroup => interestGroup.Name));
            groupCombo.Enabled = true;
        } 
        /// <summary>
        /// Subscribes the ticked contacts to the selected list. It stops the event when no list is
        /// chosen or a known service error occurs, and rethrows any other error.
        /// </summary>
        private static void AddSubscribers(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                // With no list chosen, the event is cancelled so the client does not go on
                // handling the OK button.
                if (eventForm.UserDatasources[UserDataSource.List].ValueAsString == string.Empty)
                {
                    Notification.StatusbarError(Translation.PleaseSelectAListBeforeAdding);
                    pVal.BubbleEvent = false;
                    return;
                }
                // Flushes the group choice still on screen into the save table, so the merge
                // variables built below include it.
                HandleSelectGroupChange(eventForm);
                Notification.StatusbarWarning(Translation.UpdatingContactInformationPleaseWait);
                Module.AddSubscribersCount++;
                try
                {
                    eventForm.Freeze();
                    B1DataTable t = eventForm.DataTables[DataTable.Uid];
                    var batch = new List<MemberSubscribeAndUpdate>();
                    // Only rows whose Include checkbox is Y go into the batch, and every member of
                    // the batch uses the same list id.
                    for (int i = 0; i < t.Rows.Count; i++)
                    {
                        if (t.GetValueAsString(DataTable.Column.Include, i) == B1Con.Yes)
                        {
                            string list = eventForm.UserDatasources[UserDataSource.List].ValueAsString;
                            if (!string.IsNullOrEmpty(list))
                            {
                                var email = t.GetValueAsString(DataTable.Column.Email, i);
                                var mv = CreateMergVars(eventForm, list, email);
                                // The merge variables are built per contact, because the merge-tag
                                // values depend on the email, while the groupings come from the
                                // shared save table.
                                batch.Add(new MemberSubscribeAndUpdate(list, email, mv, "Html", false, true, true, false));
                            }
                            else
                            {
                                pVal.BubbleEvent = false;
                                break;
                            }
                        }
                    }
                    // The batch is sent only when the loop ended without clearing BubbleEvent, so
                    // a missing list sends nothing.
                    if (pVal.BubbleEvent)
                    {
                        foreach (var subscribeAndUpdate in batch)
                        {
                            // Members are sent one at a time; if one call throws, those sent
                            // before it stay sent, and the cache refresh and grid reload below are
                            // skipped.
                            MemberController.MemberSubscibeAndUpdate(subscribeAndUpdate);
                        }
                        // After the cache refresh, PopulateGrid no longer lists the contacts just
                        // subscribed, because it hides every email already in the member data.
                        MemberController.RefreshCache();
                        PopulateGrid(eventForm);
                    }
                    else
                    {
                        Notification.StatusbarError(Translation.YouDidNotSelectALisForOneOrMoreContactPerson);
                    }
                }
                catch (Exception ex)
                {
                    // On error the form is unfrozen, the event is cancelled and the form is put
                    // back in update mode, so button 1 can be pressed again.
                    eventForm.UnFreeze();
                    pVal.BubbleEvent = false;
                    if (eventForm.Mode != BoFormMode.fm_UPDATE_MODE)
                    {
                        eventForm.SwitchToUpdate();
                    }
                    // Errors are told apart only by case-insensitive text in the exception
                    // message; any other error is rethrown after the form has been reset.
                    if (ex.Message.ToUpperInvariant().Contains("Invalid Email Address".ToUpperInvariant()))
                    {
                        Notification.MessageBox(string.Format(Translation.InvalidEmailText, ex.Message));
                    }
                    else if (ex.Message.ToUpperInvariant().Contains("Invalid MailChimp List ID".ToUpperInvariant()))
                    {
                        Log.WriteDefaultLogEntry("MailChimp subscribe error: " + ex);
                        Notification.MessageBox("MailChimp could not find the selected list... did you remove it?: " + ex.Message);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            finally
            {
                // Runs on every path, including the early return and a rethrow, so the form is
                // never left frozen.
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Builds the merge-variable map for one member: a GROUPINGS entry listing, for every
        /// grouping of the list, its id and the saved names, plus the contact's merge tags for that
        /// email.
        /// </summary>
        private static Dictionary<string, object> CreateMergVars(B1Form eventForm, string listId, string email)
        {
            // Example: grouping 7 with saved entries A and B gives {id: "7", groups: "A, B"}; a
            // grouping with nothing saved still appears, with an empty groups string.
            var groupings = GroupController.GetInterestGroupings(listId).Select(
                interestGrouping =>
                    new Dictionary<string, string>
                    {
                       {"id", interestGrouping.Id.ToString()},
                       {
                           "groups", 
                           string.Join(", ",
                                       GetSelectedGroups(eventForm, interestGrouping, listId).ToArray())
                       }
                    }).ToList();
            var mv = new Dictionary<string, object>();
            mv.Add("GROUPINGS", groupings);
            // Merge tags are added to the same map with Add, so a tag key that repeats GROUPINGS
            // would throw.
            Dictionary<string, object> mergeVars = MergeTagsMapperController.GetMergeTagsForEmail(listId, email);
            foreach (var mergeVar in mergeVars)
            {
                mv.Add(mergeVar.Key, mergeVar.Value);
            }
            return mv;
        }

        /// <summary>
        /// Opens the properties form for the clicked contact and cancels the default link action.
        /// </summary>
        private static void ActivateEmailLinkedButton(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Grid grid = eventForm.Grids[Grid.Add];
            // The grid columns are sortable, so the visual row is mapped to its data-table row
            // before values are read.
            int row = grid.GetDataTableRowIndex(pVal.Row);
            string email = grid.DataTable.GetValueAsString(DataTable.Column.Email, row);
            string name = grid.DataTable.GetValueAsString(DataTable.Column.Name, row);
            PropertiesForm.OpenForm(email, name);
            pVal.BubbleEvent = false;
        }

        /// <summary>
        /// Opens the business partner of the clicked row through the form's universal link button,
        /// using the hidden card code column.
        /// </summary>
        private static void ActivateCompanyLinkedButton(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Grid grid = eventForm.Grids[Grid.Add];
            int row = grid.GetDataTableRowIndex(pVal.Row);
            string cardCode = grid.DataTable.GetValueAsString(DataTable.Column.CardCode, row);
            eventForm.ActivateUniversalLinkButton("2", cardCode);
            pVal.BubbleEvent = false;
        }

        /// <summary>
        /// Opens the form only when an API key is set. It sets the default filters, loads the list
        /// combo, formats the group grid and fills the contact grid, all while the form is frozen.
        /// </summary>
        public void OpenForm()
        {
            if (string.IsNullOrEmpty(ConfigurationController.GetConfiguration().ApiKey))
            {
                Notification.StatusbarError(Translation.InvalidConfigurationPleaseMakeSureTheAPIKeyIsCorrect);
                return;
            }
            var f = DesignForm();
            try
            {
                f.Freeze();
                
                var categoriesCombo = f.ComboBoxes[ComboBox.BpType];
                // Value-description expansion makes the combo show the description for each key.
                categoriesCombo.ExpandType = BoExpandType.et_ValueDescription;
                categoriesCombo.SelectByValue(FilterAll);

                var bpGroups = ValidValuesHelper.Common.BpGroups;
                // The All entry with the sentinel key is put in front of the BP group values and
                // selected, so by default no group filter applies.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(BpGroupFilterAll, Translation.All), ref bpGroups);
                var bpGroupCombo = f.ComboBoxes[ComboBox.BpGroup];
                bpGroupCombo.ExpandType = BoExpandType.et_ValueDescription;
                bpGroupCombo.SetValidValues(bpGroups);
                bpGroupCombo.SelectByValue(BpGroupFilterAll);
                // Lists are keyed by id and shown by name; the chosen id ends up in the List user
                // data source that the other handlers read.
                var mailLists = ListController.Lists().ToDictionary(mailList => mailList.Id, mailList => mailList.Name);
                B1ComboBox listCombo = f.ComboBoxes[ComboBox.List];
                listCombo.ExpandType = BoExpandType.et_ValueDescription;
                listCombo.SetValidValues(mailLists);
                FormatGroupGrid(f);
                // The form starts in simple mode, and PopulateGrid applies the simple filters only
                // while this button is selected.
                f.OptionBtns[RadioButton.Simple].Selected = true;
                PopulateGrid(f);
            }
            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Rebuilds the contact grid from the business partner contacts, dropping those already
        /// subscribed, bounced or without email, and in simple mode also those outside the chosen
        /// type and group.
        /// </summary>
        private static void PopulateGrid(B1Form f)
        {
            Notification.StatusbarWarning(Translation.PleaseWaitWhileCollectingDataFromMailchimp);
            try
            {
            f.Freeze();
            B1DataTable t = f.DataTables[DataTable.Uid];
            // Clearing the table also drops its columns, which is why they are added again below
            // before rows are written.
            t.Clear();
            // The where text is passed whichever radio button is selected; the simple filters
            // below act in memory on the returned contacts.
            IEnumerable<SapContact> sapContacts = ContactsController.GetSapContacts(false, f.EditTexts[EditText.AdvancedWhereCondition].ValueAsString);
            // Flattens the member data of every list into one email list, so a contact who is a
            // member of any list is left out.
            var mailChimpEmails = MemberController.GetAllMembers().SelectMany(allMembers => allMembers.Value, (allMembers, listMember) => listMember.Email).ToList();
            var sapContactsList = sapContacts.Where(sapContact => !mailChimpEmails.Contains(sapContact.Email) && !sapContact.Bounce && !string.IsNullOrEmpty(sapContact.Email)).ToList();
            // Example: with type Customer and a group chosen, only contacts of customer cards in
            // that group code remain; with All and the sentinel, nothing more is filtered.
            if (f.OptionBtns[RadioButton.Simple].Selected)
            {
                switch (f.ComboBoxes[ComboBox.BpType].SelectedValue)
                {
                    case FilterLead:
                        sapContactsList = sapContactsList.Where(sapContact => sapContact.CardType == B1Con.Lead).ToList();
                        break;
                    case FilterCustomer:
                        sapContactsList = sapContactsList.Where(sapContact => sapContact.CardType == B1Con.Customer).ToList();
                        break;
                    case FilterSupplier:
                        sapContactsList = sapContactsList.Where(sapContact => sapContact.CardType == B1Con.Supplier).ToList();
                        break;
                }
                var selectedGroup = f.ComboBoxes[ComboBox.BpGroup].SelectedValue;
                if (selectedGroup != BpGroupFilterAll)
                {
                    sapContactsList = sapContactsList.Where(x => x.GroupCode == selectedGroup).ToList();
                }
            }
            // Include holds a single character, Y or N, which FormatGrid shows as a checkbox.
            t.Columns.Add(DataTable.Column.Include, BoFieldsType.ft_AlphaNumeric, 1);
            t.Columns.Add(DataTable.Column.Company, BoFieldsType.ft_AlphaNumeric, 250);
            t.Columns.Add(DataTable.Column.Name, BoFieldsType.ft_AlphaNumeric, 250);
            t.Columns.Add(DataTable.Column.Email, BoFieldsType.ft_AlphaNumeric, 250);
            t.Columns.Add(DataTable.Column.CardCode, BoFieldsType.ft_AlphaNumeric, 250);
            t.Columns.Add(DataTable.Column.ContactCode, BoFieldsType.ft_AlphaNumeric, 250);

            // Rows are created in one call and then filled by index; every contact starts
            // unticked.
            t.Rows.Add(sapContactsList.Count);
            for (int i = 0; i < sapContactsList.Count; i++)
            {
                t.SetValue(DataTable.Column.Include, i, B1Con.No);
                t.SetValue(DataTable.Column.Company, i, sapContactsList[i].CardName);
                t.SetValue(DataTable.Column.Name, i, sapContactsList[i].Name);
                t.SetValue(DataTable.Column.Email, i, sapContactsList[i].Email);
                t.SetValue(DataTable.Column.CardCode, i, sapContactsList[i].CardCode);
                t.SetValue(DataTable.Column.ContactCode, i, sapContactsList[i].CntctCode);
            }

            FormatGrid(f);
            }
            finally
            {
            f.UnFreeze();
            }
            Notification.StatusbarWarning(Translation.Ready);
        }
        /// <summary>
        /// Sets captions, link types, editability and sorting on the contact grid, and hides the
        /// code columns; it must run after PopulateGrid has added the columns.
        /// </summary>
        private static void FormatGrid(B1Form form)
        {
            try
            {
                form.Freeze();
                B1Grid grid = form.Grids[Grid.Add];
                grid.Enabled = true;
                B1GridColumnCheckBox include = grid.CheckBoxColumns[DataTable.Column.Include];
                include.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Include;
                B1GridColumnEditText company = grid.EditTextColumns[DataTable.Column.Company];
                company.TitleObject.Caption = Translation.Company;
                // Only Include stays editable, so the user can tick rows but cannot change contact
                // data.
                company.LinkedObjectType = "143";
                company.Editable = false;
                company.TitleObject.Sortable = true;
                B1GridColumnEditText name = grid.EditTextColumns[DataTable.Column.Name];
                name.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Name;
                name.LinkedObjectType = "143";
                name.Editable = false;
                name.TitleObject.Sortable = true;
                B1GridColumnEditText email = grid.EditTextColumns[DataTable.Column.Email];
                email.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Email;
                email.Editable = false;
                email.TitleObject.Sortable = true;
                // The card and contact codes are kept hidden for the link buttons and later
                // lookups.
                var cardCode = grid.EditTextColumns[DataTable.Column.CardCode];
                cardCode.Visible = false;
                var contactCode = grid.EditTextColumns[DataTable.Column.ContactCode];
                contactCode.Visible = false;
                grid.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Formats the group grid once when the form opens; its columns come from the grid data
        /// table that DesignForm defines.
        /// </summary>
        private static void FormatGroupGrid(B1Form form)
        {
            try
            {
                form.Freeze();
                B1Grid grid = form.Grids[Grid.GroupSelection];
                B1GridColumnEditText id = grid.EditTextColumns[GridDataTable.Columns.Id];
                id.Visible = false;
                B1GridColumnEditText name = grid.EditTextColumns[GridDataTable.Columns.Name];
                name.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Name;
                name.TitleObject.Sortable = true;
                name.Editable = false;
                B1GridColumnCheckBox include = grid.CheckBoxColumns[GridDataTable.Columns.Checked];
                include.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Include;
                include.TitleObject.Sortable = true;
                grid.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
            }
        }
        
        /// <summary>
        /// Returns the form loaded from its saved XML layout; only if none exists is it built item
        /// by item, laid out and saved as XML, so later opens skip the construction.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.AddSubscribers, FormType,
                                     BoFormBorderStyle.fbs_Fixed, 810, 580, true);
                // These user data sources back the combos and the where text; the handlers read
                // their values and not the items themselves.
                form.UserDatasources.Add(UserDataSource.List, BoDataType.dt_LONG_TEXT, 254);
                form.UserDatasources.Add(UserDataSource.GroupList, BoDataType.dt_SHORT_TEXT, 30);
                form.UserDatasources.Add(UserDataSource.GroupSelection, BoDataType.dt_SHORT_TEXT, 30);
                form.UserDatasources.Add(UserDataSource.FilterDifficulty, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserDataSource.AdvancedWhereCondition, BoDataType.dt_LONG_TEXT);
                form.AddUniversalLinkButton();
                B1DataTable gridTable = form.DataTables.Add(GridDataTable.Uid);
                gridTable.Columns.Add(GridDataTable.Columns.Id, BoFieldsType.ft_Integer, 30);
                gridTable.Columns.Add(GridDataTable.Columns.Name, BoFieldsType.ft_AlphaNumeric, 254);
                gridTable.Columns.Add(GridDataTable.Columns.Checked, BoFieldsType.ft_AlphaNumeric, 1);
                // The save table holds one row per chosen group entry, as group id, entry name and
                // list id, and it lasts for the life of the form.
                B1DataTable saveDataTable = form.DataTables.Add(SaveDataTable.Uid);
                saveDataTable.Columns.Add(SaveDataTable.Columns.GroupId, BoFieldsType.ft_AlphaNumeric, 254);
                saveDataTable.Columns.Add(SaveDataTable.Columns.Entry, BoFieldsType.ft_AlphaNumeric, 254);
                saveDataTable.Columns.Add(SaveDataTable.Columns.ListId, BoFieldsType.ft_AlphaNumeric, 254);
                B1StaticText categoryLabel = form.StaticTexts.Add(StaticText.Filter, Translation.Filter, 60);
                B1StaticText listLabel = form.StaticTexts.Add(StaticText.List, Translation.SelectList);
                B1StaticText bpTypeLabel = form.StaticTexts.Add(StaticText.BpType, SBO.QuariFen.LRF.SboTranslation.BpType, 60);
                B1StaticText bpGroupLabel = form.StaticTexts.Add(StaticText.BpGroup, SBO.QuariFen.LRF.SboTranslation.BpGroup, 60);
                B1StaticText groupLabel = form.StaticTexts.Add(StaticText.GroupList, Translation.SelectGroups);
                B1StaticText subGroupLabel = form.StaticTexts.AddToPane(Panelevels.GroupSelect, StaticText.SelectSubGroup, Translation.SelectSubGroup);
                B1StaticText noList = form.StaticTexts.Add(StaticText.NotSeeingYouList, Translation.MissingYourListGoToConfigurationAndClearCache, 300);
                B1StaticText whereCondition = form.StaticTexts.Add(StaticText.WhereCondition, Translation.SQLWhere, 60);
                // The dummy edit is moved far off screen and exists only to take focus when the
                // filter combos are disabled.
                B1EditText dummyItem = form.EditTexts.Add(EditText.DummyItemToFocus, "Dummy");
                B1EditText sqlCondition = form.EditTexts.AddTextArea(EditText.AdvancedWhereCondition, Translation.SQLWhere, UserDataSource.AdvancedWhereCondition, 483, 49, true);
                // Items marked not to affect form mode leave the form out of update mode; ticking
                // Include does switch it, which lets button 1 reach AddSubscribers.
                sqlCondition.AffectsFormMode = false;
                dummyItem.Move(-1000, -1000);
                dummyItem.AffectsFormMode = false;
                B1Button filter = form.Buttons.Add(Button.Filter, Translation.Filter);
                B1OptionBtn radioButton1 = form.OptionBtns.Add(RadioButton.Simple, Translation.Simple, RadioButton.Advanced, string.Empty);
                B1OptionBtn radioButton2 = form.OptionBtns.Add(RadioButton.Advanced, Translation.Advanced, RadioButton.Advanced, RadioButton.Simple);
                radioButton2.Width = 250;
                radioButton1.AffectsFormMode = false;
                radioButton2.AffectsFormMode = false;
                B1ComboBox listCombo = form.ComboBoxes.Add(ComboBox.List, true, UserDataSource.List, 200);
                B1ComboBox groupCombo = form.ComboBoxes.Add(ComboBox.GroupList, false, UserDataSource.GroupList, 200);
                listCombo.AffectsFormMode = false;
                groupCombo.DisplayDescription = true;
                groupCombo.AffectsFormMode = false;
                // The group combo stays disabled until a list is chosen and UpdateFormOnListSelect
                // fills it.
                groupCombo.Enabled = false;
                B1ComboBox groupSelect = form.ComboBoxes.AddToPane(Panelevels.GroupSelect, ComboBox.GroupSelection, false, UserDataSource.GroupSelection, 200);
                groupSelect.DisplayDescription = true;
                // The group grid and the sub-group combo sit on their own pane levels, so only the
                // one that ShowSelectGroup selects is visible.
                B1Grid grid = form.Grids.AddToPane(Panelevels.GroupGrid, Grid.GroupSelection, gridTable, 313, 70);
                var bpGroupCombo = form.ComboBoxes.Add(ComboBox.BpGroup, true);
                bpGroupCombo.AffectsFormMode = false;
                var filterTypes = new ValidValues();
                filterTypes.Add(FilterAll, Translation.All);
                filterTypes.Add(FilterLead, Translation.Lead);
                filterTypes.Add(FilterCustomer, Translation.Customer);
                filterTypes.Add(FilterSupplier, Translation.Supplier);
                var categoriesCombo = form.ComboBoxes.Add(ComboBox.BpType, filterTypes, true);
                categoriesCombo.AffectsFormMode = false;
                B1DataTable t = form.DataTables.Add(DataTable.Uid);
                // The main contact grid is bound to an empty table here; PopulateGrid adds its
                // columns and rows.
                B1Grid g = form.Grids.Add(Grid.Add, t, 780, 340);
                listLabel.Move(5, 5);
                listCombo.PlaceRightTo(listLabel);
                groupLabel.PlaceBelow(listLabel);
                groupCombo.PlaceRightTo(groupLabel);
                noList.PlaceRightTo(listCombo);
                grid.PlaceBelow(groupLabel);
                subGroupLabel.PlaceBelow(groupLabel);
                groupSelect.PlaceBelow(groupCombo);
                subGroupLabel.LinkTo(groupSelect);
                categoryLabel.Move(5, 105);
                radioButton1.PlaceRightTo(categoryLabel);
                radioButton2.PlaceRightTo(radioButton1, 50);
                bpTypeLabel.PlaceBelow(categoryLabel);
                categoriesCombo.PlaceRightTo(bpTypeLabel);
                bpGroupLabel.PlaceBelow(bpTypeLabel);
                bpGroupCombo.PlaceRightTo(bpGroupLabel);
                filter.PlaceBelow(bpGroupLabel);
                g.PlaceBelow(filter);
                whereCondition.PlaceBelow(radioButton2);
                sqlCondition.PlaceRightTo(whereCondition);
                // Saving the XML after layout means the next open goes through GetFromXml and
                // skips all of this construction.
                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }
            return form;
        }

        /// <summary>
        /// Item uids used across the form; they must stay unique within it and match the uids in
        /// the saved XML layout.
        /// </summary>
        private struct Button
        {
            public const string Filter = "BOY_25";
        }

        private struct ComboBox
        {
            public const string List = "BOY_06";
            public const string GroupList = "BOY_11";
            public const string BpType = "BOY_05";
            public const string BpGroup = "BOY_21";
            public const string GroupSelection = "BOY_15";
        }

        /// <summary>
        /// Uid and column ids of the contact grid table that PopulateGrid rebuilds and
        /// AddSubscribers reads.
        /// </summary>
        private struct DataTable
        {
            public const string Uid = "BOY_01";
            public struct Column
            {
                public const string Include = "BOY_01a";
                public const string Company = "BOY_01b";
                public const string Name = "BOY_01c";
                public const string Email = "BOY_01d";
                public const string CardCode = "BOY_01e";
                public const string ContactCode = "BOY_01f";
            }
        }

        private struct EditText
        {
            public const string DummyItemToFocus = "BOY_24";
            public const string AdvancedWhereCondition = "BOY_26";
        }
        
        private struct Grid
        {
            public const string Add = "BOY_02";
            public const string GroupSelection = "BOY_17";
        }
        private struct GridDataTable
        {
            public const string Uid = "BOY_13";
            public struct Columns
            {
                public const string Name = "BOY_13a";
                public const string Checked = "BOY_13b";
                public const string Id = "BOY_13c";
            }
        }

        /// <summary>
        /// Pane numbers for the group editors; pane 0, which UpdateFormOnListSelect sets, hides
        /// both.
        /// </summary>
        private struct Panelevels
        {
            public const int GroupGrid = 3;
            public const int GroupSelect = 4;
        }

        private struct RadioButton
        {
            public const string Simple = "BOY_22";
            public const string Advanced = "BOY_23";
        }

        /// <summary>
        /// Ids of the save table that keeps group choices per group and list.
        /// </summary>
        private struct SaveDataTable
        {
            public const string Uid = "BOY_14";
            public struct Columns
            {
                public const string GroupId = "BOY_14a";
                public const string Entry = "BOY_14b";
                public const string ListId = "BOY_14c";
            }
        }

        private struct StaticText
        {
            public const string Filter = "BOY_04";
            public const string BpType = "BOY_19";
            public const string BpGroup = "BOY_20";
            public const string List = "BOY_08";
            public const string GroupList = "BOY_12";
            public const string SelectSubGroup = "BOY_16";
            public const string NotSeeingYouList = "BOY_18";
            public const string WhereCondition = "BOY_27";

        }
        /// <summary>
        /// User data source ids bound to the combos and the where text in DesignForm.
        /// </summary>
        private struct UserDataSource
        {
            public const string List = "BOY_07";
            public const string GroupList = "BOY_09";
            public const string GroupSelection = "BOY_10";
            public const string FilterDifficulty = "BOY_23";
            public const string AdvancedWhereCondition = "BOY_26";
        }
    }
}
