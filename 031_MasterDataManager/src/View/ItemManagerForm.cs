/*
 * Runs a SAP Business One form that changes many item master records at once: the user finds items
 * with an SQL condition, chooses for each field whether and how to change it, and then runs an
 * update or a delete. EventItem dispatches button, folder and combo events, and OpenForm builds
 * the form through DesignForm or loads a saved XML design, then fills every option combo, grid and
 * data table. All choices live in the form's user data sources and in three data tables, which
 * Execute reads back into ItemManagerSettings objects. Updates and deletes run on a separate
 * thread through WorkerClass, which locks the form's buttons until ItemManagerController returns
 * and the result form opens. IgnoreNumber marks each numeric option that should stay unchanged,
 * and every option combo starts on it.
 */
namespace MasterDataManager.View
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using Elderix.Utilities;
    using SAPbouiCOM;
    using SAPbobsCOM;
    using SBO.QuariFen.LRF;
    using SBO.QuariFen.Model;
    using SBO.Businesslogic;
    using Udf = SBO.Businesslogic.UdfHelper.Udf;
    using Condition = MasterDataManager.Model.Condition;
    using Common = SBO.Businesslogic.ValidValuesHelper.Common;
    using SBO.DI;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;
    using SBO.UI.FormItemCollections;
    using SBO.QuariFen;
    using MasterDataManager.Control;
    using MasterDataManager.LRF;
    using MasterDataManager.Model;

    /// <summary>
    /// The form class.
    /// </summary>
    public class ItemManagerForm : ModuleFormAdapter
    {
        /// <summary>
        /// The form type string.
        /// </summary>
        public const string FormType = "BOY_81_ITMMDM";

        /// <summary>
        /// The value meaning that a field is not changed.
        /// </summary>
        private const int IgnoreNumber = -999;

        /// <summary>
        /// Initializes a new instance of the ItemManagerForm class.
        /// </summary>
        public ItemManagerForm(AddonData addonData) : base(addonData)
        {
        }

        /// <summary>
        /// Handles all item events that occur on the forms.
        /// </summary>
        /// <param name="pVal">
        /// The data associated with the event.
        /// </param>
        /// <param name="eventForm">
        /// The form that the event occured on.
        /// </param>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base adapter handles the event first. The check that follows limits everything
            // below to forms of this type, so events from other forms that reach this handler pass
            // through untouched.
            base.EventItem(pVal, eventForm);

            // Only one branch of the else-if chain runs per event, so a single press never
            // triggers two actions. Add new buttons as further branches, and keep each UID test
            // specific enough that it cannot match an earlier branch.
            if (pVal.FormTypeEx == FormType)
            {
                // The literals are the result grid UID (Grid.Result) and its include column UID
                // (DataTable.Result.Columns.Include). A Row of -1 is the column title, not a data
                // row, so clicking that title lets Module.HandleSelectAll toggle the include flag
                // of every row at once.
                if (pVal.IsItemPressed("BOY_9", "BOY_10e") && pVal.Row == -1)
                {
                    Module.HandleSelectAll(eventForm, eventForm.Grids[pVal.ItemUID], pVal.ColUID);
                }
                else if (pVal.IsItemPressed(Button.Find))
                {
                    // The prompt appears only when an earlier search left rows in the result
                    // table. If the user agrees, every option field is reset before searching. If
                    // the user declines, the options are kept. Either way FindItems runs next, so
                    // the answer never blocks the search. With an empty result table no prompt is
                    // shown.
                    if (eventForm.DataTables[DataTable.Result.Uid].Rows.Count > 0 && Notification.Prompt(Translation.ResetAllSelectedSettings + "?"))
                    {
                        ResetAllSettings(eventForm);
                    }

                    // Replaces the result table with the items returned by the SQL in the
                    // condition box. Every new row is checked for inclusion.
                    FindItems(eventForm);
                }
                else if (pVal.IsItemPressed(Folder.Prefix + "_" + Panelevel.Header))
                {
                    // DesignForm builds each folder UID from Folder.Prefix, an underscore and a
                    // pane number, and these tests rebuild the same strings. Setting PaneLevel
                    // shows only the items that were added to that pane number. If a pane number
                    // changes in Panelevel, both sides follow because they use the same constant.
                    eventForm.PaneLevel = Panelevel.Header;
                }
                else if (pVal.IsItemPressed(Folder.Prefix + "_" + Panelevel.Purchase))
                {
                    eventForm.PaneLevel = Panelevel.Purchase;
                }
                else if (pVal.IsItemPressed(Folder.Prefix + "_" + Panelevel.General))
                {
                    eventForm.PaneLevel = Panelevel.General;
                }
                else if (pVal.IsItemPressed(Folder.Prefix + "_" + Panelevel.Sales))
                {
                    eventForm.PaneLevel = Panelevel.Sales;
                }
                else if (pVal.IsItemPressed(Folder.Prefix + "_" + Panelevel.Inventory))
                {
                    eventForm.PaneLevel = Panelevel.Inventory;
                }
                else if (pVal.IsItemPressed(Folder.Prefix + "_" + Panelevel.Planning))
                {
                    eventForm.PaneLevel = Panelevel.Planning;
                }
                else if (pVal.IsItemPressed(Folder.Prefix + "_" + Panelevel.Properties))
                {
                    eventForm.PaneLevel = Panelevel.Properties;
                }
                else if (pVal.IsItemPressed(Folder.Prefix + "_" + Panelevel.Udf))
                {
                    eventForm.PaneLevel = Panelevel.Udf;
                }
                else if (pVal.IsItemPressed(Folder.Prefix + "_" + Panelevel.Special))
                {
                    eventForm.PaneLevel = Panelevel.Special;
                }
                else if (pVal.IsItemPressed(Button.YesToAllProperties))
                {
                    // Writes the integer value of tYES into every property row.
                    // FormatPropertiesGrid uses that value's string form as a valid value key, so
                    // every property combo then shows the yes entry.
                    ChangeAllPropertyValues(eventForm, Convert.ToInt32(BoYesNoEnum.tYES));
                }
                else if (pVal.IsItemPressed(Button.NoToAllProperties))
                {
                    // Same as the branch above with tNO, so every property combo shows the no
                    // entry.
                    ChangeAllPropertyValues(eventForm, Convert.ToInt32(BoYesNoEnum.tNO));
                }
                else if (pVal.IsItemPressed(Button.IgnoreToAllProperties))
                {
                    // IgnoreNumber puts every property back to the do-not-change entry. Execute
                    // still passes these rows to the settings, but with the ignore value.
                    ChangeAllPropertyValues(eventForm, IgnoreNumber);
                }
                else if (pVal.IsComboSelect(Combobox.SavedCondition))
                {
                    // The user has selected a condition - we must load it into the other fields
                    Condition condition = ConditionController.GetCondition(
                        eventForm.UserDatasources[Userdatasource.SavedCondition].ValueAsString);

                    // load the data into the edit texts
                    eventForm.UserDatasources[Userdatasource.ConditionName].ValueAsString = condition.Name;
                    // Only the name and SQL boxes are filled from the stored condition. No search
                    // runs until Find is pressed, so the result grid still shows the items from
                    // the earlier condition.
                    eventForm.UserDatasources[Userdatasource.ConditionSql].ValueAsString = condition.ConditionValue;
                }
                else if (pVal.IsItemPressed(Button.DeleteCondition))
                {
                    // DeleteCondition asks for confirmation itself and does nothing when no saved
                    // condition is selected.
                    DeleteCondition(eventForm);
                }
                else if (pVal.IsItemPressed(Button.SaveCondition))
                {
                    // Saves the name and SQL boxes. The new text either overwrites the selected
                    // condition or becomes a new one, depending on whether the name still matches
                    // the selected entry.
                    AddOrUpdateCondition(eventForm);
                }
                else if (pVal.IsItemPressed(Button.Execute))
                {
                    // Reads the checked item codes from the result table. Duplicates are removed,
                    // so the count in the prompt below is the number of distinct items that will
                    // be processed.
                    List<string> selectedItems = GetSelectedItems(eventForm);

                    if (selectedItems.Count > 0)
                    {
                        // The translated text takes the item count as its single format argument.
                        // With 12 distinct checked codes, for example, the prompt shows 12.
                        if (Notification.Prompt(string.Format(Translation.AreYouSureYouWishToUpdateTheSelectedItems, selectedItems.Count)))
                        {
                            // The counter is raised once per confirmed batch, not once per item.
                            // It also rises when Execute later stops at a declined UDF warning.
                            Module.FeedbackUsageOfItemManager++;

                            // Execute can still return without updating anything, namely when the
                            // user declines a warning about a UDF value that is not among that
                            // field's valid values.
                            Execute(eventForm, selectedItems);
                        }
                    }
                    else
                    {
                        // An empty selection only gives a status bar warning. No prompt is shown
                        // and no thread is started.
                        Notification.StatusbarWarning(Translation.NoItemsSelected);
                    }
                }
                else if (pVal.IsItemPressed(Button.DeleteSelectedItems))
                {
                    if (Notification.Prompt(Translation.AreYouSureYouWishToDeleteTheSelectedItems))
                    {
                        // The delete runs in the background through WorkerClass. Only the
                        // transactions setting is passed along with the item list.
                        DeleteSelectedItems(eventForm);
                    }
                }
                else if (pVal.IsItemPressed(Button.ResetAllSettings))
                {
                    if (Notification.Prompt(Translation.AreYouSureYouWishToResetAllSelectedSettings))
                    {
                        // Resets every option field, every property and every UDF row. The result
                        // grid and the condition boxes are kept.
                        ResetAllSettings(eventForm);
                    }
                }
            }
        }

        /// <summary>
        /// Adds or updates a condition.
        /// </summary>
        private static void AddOrUpdateCondition(B1Form eventForm)
        {
            // The saved condition combo stores the condition's key as its value and shows the
            // condition's name as its description. The name edit box may have been edited by the
            // user since the condition was selected.
            string conditionName = eventForm.UserDatasources[Userdatasource.SavedCondition].ValueAsString;
            string selectedConditionDescription = eventForm.ComboBoxes[Combobox.SavedCondition].SelectedDescription;
            string newConditionDescription = eventForm.EditTexts[Edittext.ConditionName].ValueAsString;

            // With an empty name box nothing is saved, no status message appears and the combo is
            // not reloaded.
            if (!string.IsNullOrEmpty(newConditionDescription))
            {
                // Example: with 'Old items' selected and 'OLD ITEMS' typed, the upper-cased texts
                // are equal, so the stored condition under the combo's key is overwritten with the
                // typed name and the current SQL. Typing 'Old items 2' instead adds a new
                // condition and leaves the old one as it was.
                string conditionValue = eventForm.UserDatasources[Userdatasource.ConditionSql].ValueAsString;

                // Check if the user as chosen a existing condition and edited it
                if (selectedConditionDescription.ToUpperInvariant() == newConditionDescription.ToUpperInvariant())
                {
                    // Update existing condition
                    ConditionController.UpdateCondition(new Condition(conditionName, newConditionDescription, "4", conditionValue));

                    // The update is keyed by the combo's current value, so the record that changes
                    // is the selected one even if its name now differs in letter case.
                    Notification.StatusbarSuccess(Translation.ConditionUpdated);
                }
                else
                {
                    // A new condition is built with a null key, which leaves the choice of key to
                    // AddCondition. The table object for the name used here is passed by
                    // reference.
                    B1UserTable table = new B1UserTable("BOY_81_CONDITION");

                    ConditionController.AddCondition(ref table, new Condition(null, newConditionDescription, "4", conditionValue));

                    // After the add or the update, the combo is refilled so the new or renamed
                    // entry can be selected. The refill also empties the name and SQL boxes.
                    Notification.StatusbarSuccess(Translation.ConditionAdded);
                }

                // Reload valid values
                ClearAndFillSavedConditions(eventForm);
            }
        }

        /// <summary>
        /// Deletes a condition.
        /// </summary>
        private static void DeleteCondition(B1Form eventForm)
        {
            // The value of the saved condition combo is the key of the condition to remove, not
            // its displayed name.
            string conditionName = eventForm.UserDatasources[Userdatasource.SavedCondition].ValueAsString;

            // When no condition is selected the key is empty, and the method returns without
            // asking anything.
            if (!string.IsNullOrEmpty(conditionName))
            {
                if (Notification.Prompt(Translation.AreYouSureYouWishToRemoveTheSelectedCondition))
                {
                    // Remove the selected condition from the tree and user table if it exist
                    ConditionController.RemoveCondition(new Condition(conditionName, null, "4", null));

                    // Refilling removes the deleted entry from the combo and clears the name and
                    // SQL boxes, so the deleted condition's text no longer shows.
                    ClearAndFillSavedConditions(eventForm);
                }
            }
        }

        /// <summary>
        /// Deletes the selected items.
        /// </summary>
        /// <param name="eventForm">The form.</param>
        private static void DeleteSelectedItems(B1Form eventForm)
        {
            // Get mics settings
            bool useTransactions = eventForm.UserDatasources[Userdatasource.UseTransactions].ValueAsString == "Y";

            // Get the selected items from the DataTable
            List<string> selectedItems = GetSelectedItems(eventForm);

            // Delete the items in the background
            try
            {
                // A delete needs only the transaction flag, so every other settings group is
                // passed as null. ExecuteDelete reads nothing but UseTransActions from these
                // settings.
                WorkerClass worker = new WorkerClass(eventForm, selectedItems, new ItemManagerSettings(null, null, null, null, null, null, null, null, useTransactions));
                // The work runs on a new thread so the event handler returns at once and the
                // client stays responsive. The worker itself disables the form's action buttons
                // while it runs.
                Thread bw = new Thread(worker.ExecuteDelete);
                bw.Start();
            }
            catch (Exception ex)
            {
                // Only errors raised while creating or starting the thread land here. Failures
                // inside the delete itself are caught by the worker and shown through
                // Addon.ShowError.
                Notification.MessageBox("Unexpected error: " + ex);
            }
        }

        /// <summary>
        /// Changes all properties.
        /// </summary>
        private static void ChangeAllPropertyValues(B1Form eventForm, int valueToSet)
        {
            try
            {
                // Freezing stops the form from redrawing after each row. The finally block always
                // unfreezes, even if SetValue throws partway through the table.
                eventForm.Freeze();
                B1DataTable table = eventForm.DataTables[DataTable.Properties.Uid];
                // The value column holds the valid value key of each row's combo. Writing an
                // integer selects the entry with the same string key. Example: IgnoreNumber is
                // written as -999 and shows as do-not-change. The loop does nothing for an empty
                // table.
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    table.SetValue(DataTable.Properties.Columns.Value, i, valueToSet);
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Update all selected items.
        /// </summary>
        /// <param name="eventForm">The form.</param>
        private static void Execute(B1Form eventForm, List<string> selectedItems)
        {
            // Every option is read through this collection. The names match the user data sources
            // that DesignForm binds to each combo, edit box and checkbox.
            UserDatasourceCollection ds = eventForm.UserDatasources;

            // Get mics settings
            bool useTransactions = ds[Userdatasource.UseTransactions].ValueAsString == "Y";

            // Repeats the caller's empty check. With no items, nothing is read, no prompt appears
            // and no thread starts.
            if (selectedItems.Count > 0)
            {
                // The header combos hold either IgnoreNumber or the integer key of the chosen
                // entry. The values are passed in the order the constructor expects, so reordering
                // the arguments would silently swap fields.
                ItemManagerSettingsHeader header = new ItemManagerSettingsHeader(
                    ds[Userdatasource.OptionInventoryItem].ValueAsInteger,
                    ds[Userdatasource.OptionSalesItem].ValueAsInteger,
                    ds[Userdatasource.OptionPurchaseItem].ValueAsInteger,
                    ds[Userdatasource.OptionFixedAssetItem].ValueAsInteger,
                    ds[Userdatasource.OptionItemType].ValueAsInteger,
                    ds[Userdatasource.OptionItemGroup].ValueAsInteger);

                // The active/inactive combo's integer is cast to ActiveInactive. The C# cast does
                // not check the range, so an untouched combo gives the enum value -999 rather than
                // Active or Inactive.
                ItemManagerSettingsGeneral general = new ItemManagerSettingsGeneral(
                    ds[Userdatasource.OptionManufacturer].ValueAsInteger,
                    ds[Userdatasource.OptionShippingType].ValueAsInteger,
                    ds[Userdatasource.OptionPhantomItem].ValueAsInteger,
                    ds[Userdatasource.OptionIssueMethod].ValueAsInteger,
                    (ActiveInactive)ds[Userdatasource.OptionActiveInactive].ValueAsInteger);

                // Free-text fields come in pairs of a value and a change flag. A field counts as
                // marked when its flag data source equals Y, so an empty value can still be
                // applied on purpose. The four factor flags use ValueAsBoolean instead of
                // comparing with Y.
                ItemManagerSettingsPurchase purchase = new ItemManagerSettingsPurchase(
                    ds[Userdatasource.OptionPreferredVendor].ValueAsString,
                    ds[Userdatasource.OptionPreferredVendorChange].ValueAsString == "Y",
                    ds[Userdatasource.OptionPurchaseUoM].ValueAsString,
                    ds[Userdatasource.OptionPurchaseUoMChange].ValueAsString == "Y",
                    ds[Userdatasource.OptionPurchasePackagingUoM].ValueAsString,
                    ds[Userdatasource.OptionPurchasePackagingUoMChange].ValueAsString == "Y",
                    ds[Userdatasource.OptionCustomsGroup].ValueAsInteger,
                    ds[Userdatasource.OptionTaxGroupPurchase].ValueAsString,
                    ds[Userdatasource.OptionPurchaseFactor1].ValueAsDouble,
                    ds[Userdatasource.OptionPurchaseFactor1Change].ValueAsBoolean,
                    ds[Userdatasource.OptionPurchaseFactor2].ValueAsDouble,
                    ds[Userdatasource.OptionPurchaseFactor2Change].ValueAsBoolean,
                    ds[Userdatasource.OptionPurchaseFactor3].ValueAsDouble,
                    ds[Userdatasource.OptionPurchaseFactor3Change].ValueAsBoolean,
                    ds[Userdatasource.OptionPurchaseFactor4].ValueAsDouble,
                    ds[Userdatasource.OptionPurchaseFactor4Change].ValueAsBoolean);

                // The sales group follows the purchase pattern: units of measure with Y flags, a
                // string tax group key, and four factors with boolean flags.
                ItemManagerSettingsSales sales = new ItemManagerSettingsSales(
                    ds[Userdatasource.OptionSalesUoM].ValueAsString,
                    ds[Userdatasource.OptionSalesUoMChange].ValueAsString == "Y",
                    ds[Userdatasource.OptionSalesPackagingUoM].ValueAsString,
                    ds[Userdatasource.OptionSalesPackagingUoMChange].ValueAsString == "Y",
                    ds[Userdatasource.OptionTaxGroupSales].ValueAsString,
                    ds[Userdatasource.OptionSalesFactor1].ValueAsDouble,
                    ds[Userdatasource.OptionSalesFactor1Change].ValueAsBoolean,
                    ds[Userdatasource.OptionSalesFactor2].ValueAsDouble,
                    ds[Userdatasource.OptionSalesFactor2Change].ValueAsBoolean,
                    ds[Userdatasource.OptionSalesFactor3].ValueAsDouble,
                    ds[Userdatasource.OptionSalesFactor3Change].ValueAsBoolean,
                    ds[Userdatasource.OptionSalesFactor4].ValueAsDouble,
                    ds[Userdatasource.OptionSalesFactor4Change].ValueAsBoolean);

                // The inventory group mixes integer combos (GL account method, valuation method,
                // manage by warehouse) with rate values and Y flags for required, minimum and
                // maximum, plus the default warehouse text and its flag.
                ItemManagerSettingsInventory inventory = new ItemManagerSettingsInventory(
                    ds[Userdatasource.OptionSetGlAccountBy].ValueAsInteger,
                    ds[Userdatasource.OptionInventoryUoM].ValueAsString,
                    ds[Userdatasource.OptionInventoryUoMChange].ValueAsString == "Y",
                    ds[Userdatasource.OptionValuationMethod].ValueAsInteger,
                    ds[Userdatasource.OptionManageByWh].ValueAsInteger,
                    ds[Userdatasource.OptionRequired].ValueAsDouble,
                    ds[Userdatasource.OptionRequiredChange].ValueAsString == "Y",
                    ds[Userdatasource.OptionMinimum].ValueAsDouble,
                    ds[Userdatasource.OptionMinimumChange].ValueAsString == "Y",
                    ds[Userdatasource.OptionMaximum].ValueAsDouble,
                    ds[Userdatasource.OptionMaximumChange].ValueAsString == "Y",
                    ds[Userdatasource.OptionDefaultWh].ValueAsString,
                    ds[Userdatasource.OptionDefaultWhChange].ValueAsString == "Y");

                // The order interval is a string key, unlike the other planning combos, because
                // its data source is short text and its combo is filled as strings.
                ItemManagerSettingsPlanning planning = new ItemManagerSettingsPlanning(
                    ds[Userdatasource.OptionPlanningMethod].ValueAsInteger,
                    ds[Userdatasource.OptionProcurementMethod].ValueAsInteger,
                    ds[Userdatasource.OptionOrderInterval].ValueAsString,
                    ds[Userdatasource.OptionOrderMultiple].ValueAsDouble,
                    ds[Userdatasource.OptionOrderMultipleChange].ValueAsString == "Y",
                    ds[Userdatasource.OptionMinimumOrderQty].ValueAsDouble,
                    ds[Userdatasource.OptionMinimumOrderQtyChange].ValueAsString == "Y",
                    ds[Userdatasource.OptionLeadTime].ValueAsInteger,
                    ds[Userdatasource.OptionLeadTimeChange].ValueAsString == "Y");

                // Maps each property number to the value key chosen in its row. Dictionary.Add
                // throws on a duplicate key, so the properties table must hold each number once,
                // which is how PopulateProperties fills it.
                Dictionary<int, int> dictionaryProperties = new Dictionary<int, int>();
                B1DataTable dtProperties = eventForm.DataTables[DataTable.Properties.Uid];
                for (int i = 0; i < dtProperties.Rows.Count; i++)
                {
                    // find out which options is selected and save them to a dictionary
                    dictionaryProperties.Add(dtProperties.GetValueAsInteger(DataTable.Properties.Columns.Property, i), dtProperties.GetValueAsInteger(DataTable.Properties.Columns.Value, i));
                }

                // Every property row goes into the settings, including rows left at IgnoreNumber.
                // Telling changed rows from unchanged ones happens after this point.
                ManagerSettingsProperties properties = new ManagerSettingsProperties(dictionaryProperties);

                // Only UDF rows whose change box is Y become Udf objects. A value typed into an
                // unchecked row is ignored.
                List<Udf> udfList = new List<Udf>();
                B1DataTable dtUdf = eventForm.DataTables[DataTable.Udf.Uid];
                for (int i = 0; i < dtUdf.Rows.Count; i++)
                {
                    // find out which udfs are marked for change and save them to a list
                    bool change = dtUdf.GetValueAsString(DataTable.Udf.Columns.UdfChange, i) == "Y";
                    if (change)
                    {
                        // The table, id, type, edit type, size id and linked table come from
                        // hidden grid columns that PopulateUdf filled when the form opened. The
                        // user can only edit the value and the change flag.
                        string udfTable = dtUdf.GetValueAsString(DataTable.Udf.Columns.Table, i);
                        int udfId = dtUdf.GetValueAsInteger(DataTable.Udf.Columns.UdfId, i);
                        string udfDescription = dtUdf.GetValueAsString(DataTable.Udf.Columns.UdfDescription, i);
                        string udfAlias = dtUdf.GetValueAsString(DataTable.Udf.Columns.UdfAlias, i);
                        string udfType = dtUdf.GetValueAsString(DataTable.Udf.Columns.UdfType, i);
                        string udfEditType = dtUdf.GetValueAsString(DataTable.Udf.Columns.UdfEditType, i);
                        int udfSizeId = dtUdf.GetValueAsInteger(DataTable.Udf.Columns.UdfSizeId, i);
                        string udfLinkedTable = dtUdf.GetValueAsString(DataTable.Udf.Columns.UdfLinkedTable, i);
                        string udfValue = dtUdf.GetValueAsString(DataTable.Udf.Columns.Value, i);

                        // The constructor takes the alias before the description, which is the
                        // reverse of the read order above. The typed value goes in the
                        // second-to-last argument.
                        udfList.Add(new Udf(udfTable, udfId, udfAlias, udfDescription, udfType, udfEditType, udfSizeId, udfLinkedTable, true, udfValue, string.Empty));
                    }
                }

                ManagerSettingsUdf udfs = new ManagerSettingsUdf(udfList);

                // check valid values
                foreach (Udf udf in udfs.Udfs)
                {
                    // Looks up the valid values of the UDF by its table and alias. When a field
                    // has none, the typed value is used without any check.
                    Dictionary<string, string> udfValidValues = UdfHelper.GetValidValuesFromUdf(udf.Table, udf.Alias);

                    // See if this field got some valid values
                    if (udfValidValues.Count > 0)
                    {
                        // This field got valid values
                        if (!udfValidValues.ContainsKey(udf.Value))
                        {
                            // Declining any warning returns before the settings object is built or
                            // a thread starts, so no item changes at all. Accepting moves on to
                            // the next UDF. Example: for keys A and B and a typed value C, the
                            // prompt appears, and answering no stops the whole update.
                            if (!Notification.Prompt(string.Format(LRF.Translation.SettingTheValueOfUdfToMayGiveIssuesAsItIsNotAValidValueContinueAnyway, udf.Alias, udf.Value)))
                            {
                                return;
                            }
                        }
                    }
                }

                // Put all settings into a object
                ItemManagerSettings settings = new ItemManagerSettings(
                    header,
                    general,
                    purchase,
                    sales,
                    inventory,
                    planning,
                    properties,
                    udfs,
                    useTransactions);

                // Finall update all settings
                try
                {
                    // The worker receives the form, the distinct codes and all settings groups,
                    // and runs ExecuteUpdate on a new thread so this handler can return.
                    WorkerClass worker = new WorkerClass(eventForm, selectedItems, settings);
                    Thread bw = new Thread(worker.ExecuteUpdate);
                    bw.Start();
                }
                catch (Exception ex)
                {
                    // Catches only failures to create or start the thread. Errors during the
                    // update are reported by the worker.
                    Notification.MessageBox("Unexpected error: " + ex);
                }
            }
        }

        /// <summary>
        /// The worker class for the heavy and time consuming calculations and manipulations.
        /// </summary>
        private class WorkerClass
        {
            /// <summary>
            /// The form whose controls are locked during the run. After the run it is checked again
            /// for being open before anything on it is touched.
            /// </summary>
            private readonly B1Form _eventForm;
            /// <summary>
            /// Item codes from GetSelectedItems, already without duplicates.
            /// </summary>
            private readonly List<string> _selectedItems;
            /// <summary>
            /// Holds the options read from the form when the run was started. ExecuteDelete uses
            /// only its transaction flag.
            /// </summary>
            private readonly ItemManagerSettings _settings;

            /// <summary>
            /// Initializes a new instance of the WorkerClass class.
            /// </summary>
            public WorkerClass(B1Form eventForm, List<string> selectedItems, ItemManagerSettings settings)
            {
                // Only stores the arguments. All work starts when ExecuteUpdate or ExecuteDelete
                // runs on the new thread.
                this._eventForm = eventForm;
                this._selectedItems = selectedItems;
                this._settings = settings;
            }

            /// <summary>
            /// Executes all updates.
            /// </summary>
            public void ExecuteUpdate()
            {
                try
                {
                    // The buttons are disabled first so that no second run, search or condition
                    // change can start while this batch is still running.
                    EnableDisableItems(false);

                    // The controller updates every selected item with the settings. Its result
                    // entries are then passed to the result form.
                    ResultEntryCollection results = ItemManagerController.Execute(this._selectedItems, this._settings);

                    // Open the result form
                    UpdateResultForm.OpenForm(results, "4");

                    // The status bar is cleared only on success. On an error it keeps whatever the
                    // controller last wrote.
                    Notification.StatusbarClear();
                }
                catch (Exception ex)
                {
                    // Exceptions are shown to the user here instead of escaping the thread. In
                    // .NET an unhandled exception on a thread ends the process.
                    Addon.ShowError(ex);
                }
                finally
                {
                    // The user may close the form while the batch runs. Controls are re-enabled
                    // only while the form with this UID is still open, so a closed form is never
                    // touched.
                    if (B1Form.IsFormOpen(this._eventForm.UniqueID, false))
                    {
                        EnableDisableItems(true);
                    }
                }
            }

            /// <summary>
            /// Executes the delete.
            /// </summary>
            public void ExecuteDelete()
            {
                try
                {
                    EnableDisableItems(false);

                    // The transaction flag comes from the use-transactions checkbox read in
                    // DeleteSelectedItems. The item list is the same distinct list used for the
                    // prompt.
                    ResultEntryCollection results = ItemManagerController.DeleteSelectedItems(this._selectedItems, this._settings.UseTransActions);

                    // Open the result form
                    UpdateResultForm.OpenForm(results, "4");

                    // Cleared only after the result form has opened without an exception.
                    Notification.StatusbarClear();
                }
                catch (Exception ex)
                {
                    // Same handling as the update: the error is shown and the thread ends
                    // normally.
                    Addon.ShowError(ex);
                }
                finally
                {
                    // Same guard as in ExecuteUpdate, so a form closed during the delete is left
                    // alone.
                    if (B1Form.IsFormOpen(this._eventForm.UniqueID, false))
                    {
                        EnableDisableItems(true);
                    }
                }
            }

            /// <summary>
            /// Enables / disables items.
            /// </summary>
            private void EnableDisableItems(bool enabled)
            {
                // Covers every button that starts work or edits conditions, the three
                // all-properties buttons, the transactions checkbox and the item with UID 2. The
                // same list is used for locking and unlocking, so an item added here is handled in
                // both directions.
                this._eventForm.Buttons[Button.Execute].Enabled = enabled;
                this._eventForm.Buttons[Button.DeleteCondition].Enabled = enabled;
                this._eventForm.Buttons[Button.DeleteSelectedItems].Enabled = enabled;
                this._eventForm.Buttons[Button.Find].Enabled = enabled;
                this._eventForm.Buttons[Button.SaveCondition].Enabled = enabled;
                this._eventForm.Buttons[Button.ResetAllSettings].Enabled = enabled;
                this._eventForm.Buttons[Button.IgnoreToAllProperties].Enabled = enabled;
                this._eventForm.Buttons[Button.NoToAllProperties].Enabled = enabled;
                this._eventForm.Buttons[Button.YesToAllProperties].Enabled = enabled;
                this._eventForm.CheckBoxes[Checkbox.UseTransactions].Enabled = enabled;
                this._eventForm.Buttons["2"].Enabled = enabled;
            }
        }

        /// <summary>
        /// Open the form.
        /// </summary>
        private static void OpenForm()
        {
            // Add condition
            ConditionController.AddDefaultConditions();

            // design form
            B1Form eventForm = DesignForm();

            // Everything in this block runs on every open, whether the design came from XML or was
            // just built, so combos, grids and defaults are refilled each time.
            try
            {
                // The form stays frozen while all panes are filled, and the finally block below
                // releases it even if a populate step fails.
                eventForm.Freeze();

                eventForm.AddEnviromentInformationToTitle();

                // The result grid's captions and link column are set before any search. FindItems
                // applies them again after each query.
                FormatItemList(eventForm.Grids[Grid.Result]);

                ((B1Item)eventForm.Folders[Folder.Prefix + "_" + Panelevel.Header]).Focus();

                // Combobox with saved conditions
                ClearAndFillSavedConditions(eventForm);

                // Header
                PopulateHeaderOptions(eventForm);

                // General
                PopulateGeneralOptions(eventForm);

                // Purchase
                PopulatePurchaseOptions(eventForm);

                // Sales
                PopulateSalesOptions(eventForm);

                // Inventory
                PopulateInventoryOptions(eventForm);

                // Planning
                PopulatePlanningOptions(eventForm);

                // Properties
                PopulateProperties(eventForm);

                // Udf
                PopulateUdf(eventForm);
            }
            finally
            {
                // Always unfrozen, so an exception while filling options cannot leave the form
                // unresponsive.
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Populates and formats the udf grid.
        /// </summary>
        private static void PopulateUdf(B1Form eventForm)
        {
            // Reads the UDFs defined on OITM, the item master table. Each UDF becomes one grid
            // row, and an empty list leaves the grid empty.
            List<Udf> udfs = UdfHelper.GetUdfsFromTable("OITM");

            B1DataTable dtUdf = eventForm.DataTables[DataTable.Udf.Uid];

            // All rows are added in one call and then filled by index, so row i holds the data of
            // udfs[i].
            dtUdf.Rows.Add(udfs.Count);

            for (int i = 0; i < udfs.Count; i++)
            {
                dtUdf.SetValue(DataTable.Udf.Columns.Table, i, udfs[i].Table);
                dtUdf.SetValue(DataTable.Udf.Columns.UdfAlias, i, udfs[i].Alias);
                dtUdf.SetValue(DataTable.Udf.Columns.UdfEditType, i, udfs[i].EditType);
                dtUdf.SetValue(DataTable.Udf.Columns.UdfId, i, udfs[i].FieldId);
                dtUdf.SetValue(DataTable.Udf.Columns.UdfLinkedTable, i, udfs[i].LinkedTable);
                dtUdf.SetValue(DataTable.Udf.Columns.UdfDescription, i, udfs[i].Description);
                dtUdf.SetValue(DataTable.Udf.Columns.UdfSizeId, i, udfs[i].SizeId);
                dtUdf.SetValue(DataTable.Udf.Columns.UdfType, i, udfs[i].Type);
                // Every UDF starts unchecked with an empty value. Nothing in this grid is applied
                // until the user ticks a row.
                dtUdf.SetValue(DataTable.Udf.Columns.UdfChange, i, "N");
                dtUdf.SetValue(DataTable.Udf.Columns.Value, i, string.Empty);
            }

            // The grid is formatted after the fill, when the bound columns exist and hold data.
            FormatUdfGrid(eventForm);
        }

        /// <summary>
        /// Populates and formats the properties grid.
        /// </summary>
        private static void PopulateProperties(B1Form eventForm)
        {
            // Loads the properties kept for OITG. Each property number becomes one row of the
            // properties table.
            List<Property> properties = PropertyController.GetProperties("OITG");

            B1DataTable dtProperties = eventForm.DataTables[DataTable.Properties.Uid];

            dtProperties.Rows.Add(properties.Count);

            for (int i = 0; i < properties.Count; i++)
            {
                dtProperties.SetValue(DataTable.Properties.Columns.Property, i, properties[i].Number);
                dtProperties.SetValue(DataTable.Properties.Columns.PropertyName, i, properties[i].Name);
                // Every property starts at IgnoreNumber, which the combo column set up in
                // FormatPropertiesGrid shows as do-not-change.
                dtProperties.SetValue(DataTable.Properties.Columns.Value, i, IgnoreNumber);
            }

            // Formats the grid after the fill. That method adds the yes, no and ignore valid
            // values only when the column has none yet.
            FormatPropertiesGrid(eventForm);
        }

        /// <summary>
        /// Populates the planning combobox.
        /// </summary>
        private static void PopulatePlanningOptions(B1Form eventForm)
        {
            // The planning and procurement combos get fixed enum-based entries. The order interval
            // combo uses the inventory cycles list.
            PopulateComboBoxSpecialPlanningMethod(eventForm);
            
            PopulateComboBoxSpecialProcurementMethod(eventForm);

            // The order interval combo is filled with string keys to match its short text data
            // source. The trailing true is passed like for every other list-based combo in this
            // class.
            Module.PopulateComboBoxAsString(eventForm, Combobox.OptionOrderInterval, Common.InventoryCycles, true);
        }

        /// <summary>
        /// Populates the inventory combobox.
        /// </summary>
        private static void PopulateInventoryOptions(B1Form eventForm)
        {
            // The GL account method and valuation method combos are built here from enum values.
            // Manage by warehouse uses the shared ignore/yes/no helper.
            PopulateComboBoxSpecialSetGlAccountBy(eventForm);

            PopulateComboBoxSpecialValuationMethod(eventForm);

            Module.PopulateComboBoxSpecialIgnoreYesNo(eventForm, Combobox.OptionManageByWh);
        }

        /// <summary>
        /// Populates the sales combobox.
        /// </summary>
        private static void PopulateSalesOptions(B1Form eventForm)
        {
            // The sales tax group combo uses string keys, matching its short text data source of
            // length 8.
            Module.PopulateComboBoxAsString(eventForm, Combobox.OptionTaxGroupSales, Common.TaxGroupsSales, true);
        }

        /// <summary>
        /// Populates the purchase combobox.
        /// </summary>
        private static void PopulatePurchaseOptions(B1Form eventForm)
        {
            // Customs groups are keyed by integers, so this combo's data source is a long number.
            Module.PopulateComboBoxAsInteger(eventForm, Combobox.OptionCustomsGroup, Common.CustomsGroups, true);

            // Purchase tax groups are keyed by strings, the same way as sales tax groups.
            Module.PopulateComboBoxAsString(eventForm, Combobox.OptionTaxGroupPurchase, Common.TaxGroupsPurchase, true);
        }

        /// <summary>
        /// Populates the general combobox.
        /// </summary>
        private static void PopulateGeneralOptions(B1Form eventForm)
        {
            Module.PopulateComboBoxAsInteger(eventForm, Combobox.OptionManufacturer, Common.Manufacturers, true);

            Module.PopulateComboBoxAsInteger(eventForm, Combobox.OptionShippingType, Common.ShippingTypes, true);

            // The keys are the integer values of ActiveInactive as strings, so Execute's cast of
            // the combo's integer back to ActiveInactive gives the chosen member.
            Dictionary<string, string> activeInactive = new Dictionary<string, string>
                                                       {
                                                           { Convert.ToInt32(ActiveInactive.Active).ToString(), SboTranslation.Active },
                                                           { Convert.ToInt32(ActiveInactive.Inactive).ToString(), SboTranslation.Inactive }
                                                       };
            // Filled as integers because the combo's data source is a long number.
            Module.PopulateComboBoxAsInteger(eventForm, Combobox.OptionActiveInactive, activeInactive, true);

            // The phantom item combo offers ignore, yes and no through the shared helper, like the
            // header item flags.
            Module.PopulateComboBoxSpecialIgnoreYesNo(eventForm, Combobox.OptionPhantomItem);

            PopulateComboBoxSpecialIssueMethod(eventForm);
        }

        /// <summary>
        /// Populates the header combobox.
        /// </summary>
        private static void PopulateHeaderOptions(B1Form eventForm)
        {
            // The four header item flags all use the shared ignore/yes/no list. The item type gets
            // its own list, and the item group comes from the item groups list.
            Module.PopulateComboBoxSpecialIgnoreYesNo(eventForm, Combobox.OptionInventoryItem);

            Module.PopulateComboBoxSpecialIgnoreYesNo(eventForm, Combobox.OptionSalesItem);

            Module.PopulateComboBoxSpecialIgnoreYesNo(eventForm, Combobox.OptionPurchaseItem);

            Module.PopulateComboBoxSpecialIgnoreYesNo(eventForm, Combobox.OptionFixedAssetItem);

            PopulateComboBoxSpecialItemType(eventForm);

            Module.PopulateComboBoxAsInteger(eventForm, Combobox.OptionItemGroup, Common.ItemGroups, true);
        }

        /// <summary>
        /// Populates the PlanningMethod combobox.
        /// </summary>
        private static void PopulateComboBoxSpecialPlanningMethod(B1Form eventForm)
        {
            // Add the special validvalues
            Dictionary<string, string> validValuesSpecial = new Dictionary<string, string>
                                                            {
                                                                { IgnoreNumber.ToString(), Translation.DoNotChangeThisField },
                                                                { Convert.ToInt32(BoPlanningSystem.bop_MRP).ToString(), Translation.Mrp },
                                                                { Convert.ToInt32(BoPlanningSystem.bop_None).ToString(), SboTranslation.None }
                                                            };

            // The valid value keys are integer strings and the bound data source is a long number.
            // Setting it to IgnoreNumber selects the entry with key -999, which is listed first.
            B1ComboBox comboBoxControl = eventForm.ComboBoxes[Combobox.OptionPlanningMethod];

            // Shows only descriptions, so the user picks names and never types or sees the numeric
            // keys.
            comboBoxControl.ExpandType = BoExpandType.et_DescriptionOnly;

            comboBoxControl.SetValidValues(validValuesSpecial);

            // Preselects do-not-change, so the planning method is left alone unless the user picks
            // another entry.
            eventForm.UserDatasources[Userdatasource.OptionPlanningMethod].ValueAsInteger = IgnoreNumber;
        }

        /// <summary>
        /// Populates the ProcurementMethod combobox.
        /// </summary>
        private static void PopulateComboBoxSpecialProcurementMethod(B1Form eventForm)
        {
            // Add the special validvalues
            Dictionary<string, string> validValuesSpecial = new Dictionary<string, string>
                                                            {
                                                                { IgnoreNumber.ToString(), Translation.DoNotChangeThisField },
                                                                { Convert.ToInt32(BoProcurementMethod.bom_Buy).ToString(), Translation.Buy },
                                                                { Convert.ToInt32(BoProcurementMethod.bom_Make).ToString(), Translation.Make }
                                                            };

            // Same layout as the planning method: ignore first, then the two enum values.
            B1ComboBox comboBoxControl = eventForm.ComboBoxes[Combobox.OptionProcurementMethod];

            comboBoxControl.SetValidValues(validValuesSpecial);

            // The expand type is set after the valid values here. Both orders give the same
            // description-only combo.
            comboBoxControl.ExpandType = BoExpandType.et_DescriptionOnly;

            // Preselects do-not-change for procurement method.
            eventForm.UserDatasources[Userdatasource.OptionProcurementMethod].ValueAsInteger = IgnoreNumber;
        }

        /// <summary>
        /// Populates the ValuationMethod combobox.
        /// </summary>
        private static void PopulateComboBoxSpecialValuationMethod(B1Form eventForm)
        {
            // Add the special validvalues
            Dictionary<string, string> validValues = new Dictionary<string, string>
                                                         {
                                                             { IgnoreNumber.ToString(), Translation.DoNotChangeThisField },
                                                             { Convert.ToInt32(BoInventorySystem.bis_FIFO).ToString(), Translation.Fifo },
                                                             { Convert.ToInt32(BoInventorySystem.bis_MovingAverage).ToString(), Translation.MovingAverage },
                                                             { Convert.ToInt32(BoInventorySystem.bis_Standard).ToString(), Translation.Standard }
                                                         };
            // The valuation method combo offers ignore plus three inventory system values, each
            // keyed by its integer.
            B1ComboBox combobox = eventForm.ComboBoxes[Combobox.OptionValuationMethod];

            // Description-only display, so the numeric keys stay hidden.
            combobox.ExpandType = BoExpandType.et_DescriptionOnly;

            // The ignore key -999 cannot collide with these enum keys, so all four entries stay
            // distinct.
            combobox.SetValidValues(validValues);

            // Get the first record
            eventForm.UserDatasources[Userdatasource.OptionValuationMethod].ValueAsInteger = IgnoreNumber;
        }

        /// <summary>
        /// Populates the the SetGlAccount combobox.
        /// </summary>
        private static void PopulateComboBoxSpecialSetGlAccountBy(B1Form eventForm)
        {
            // Add the special validvalues
            Dictionary<string, string> validValues = new Dictionary<string, string>
                                                            {
                                                                { IgnoreNumber.ToString(), Translation.DoNotChangeThisField },
                                                                { Convert.ToInt32(BoGLMethods.glm_ItemClass).ToString(), SboTranslation.ItemGroup },
                                                                { Convert.ToInt32(BoGLMethods.glm_ItemLevel).ToString(), SboTranslation.Item },
                                                                { Convert.ToInt32(BoGLMethods.glm_WH).ToString(), SboTranslation.Warehouse }
                                                            };
            // GL account method options, keyed by the integer values of BoGLMethods.
            B1ComboBox combobox = eventForm.ComboBoxes[Combobox.OptionSetGlAccountBy];

            // The user sees item group, item or warehouse, never the numbers.
            combobox.ExpandType = BoExpandType.et_DescriptionOnly;

            // After this the data source is set to IgnoreNumber, so do-not-change is preselected.
            combobox.SetValidValues(validValues);

            // Get the first record
            eventForm.UserDatasources[Userdatasource.OptionSetGlAccountBy].ValueAsInteger = IgnoreNumber;
        }

        /// <summary>
        /// Populates the IsueMethod combobox.
        /// </summary>
        private static void PopulateComboBoxSpecialIssueMethod(B1Form eventForm)
        {
            // Add the special validvalues
            Dictionary<string, string> validValuesSpecial = new Dictionary<string, string>
                                                            {
                                                                { IgnoreNumber.ToString(), Translation.DoNotChangeThisField },
                                                                { Convert.ToInt32(BoIssueMethod.im_Backflush).ToString(), Translation.Backflush },
                                                                { Convert.ToInt32(BoIssueMethod.im_Manual).ToString(), Translation.Manual }
                                                            };

            // Issue method offers ignore, backflush and manual.
            B1ComboBox comboBoxControl = eventForm.ComboBoxes[Combobox.OptionIssueMethod];

            // Description-only, as for every option combo in this form.
            comboBoxControl.ExpandType = BoExpandType.et_DescriptionOnly;

            // Sets the three entries in the dictionary's insertion order.
            comboBoxControl.SetValidValues(validValuesSpecial);

            // Preselects do-not-change for issue method.
            eventForm.UserDatasources[Userdatasource.OptionIssueMethod].ValueAsInteger = IgnoreNumber;
        }

        /// <summary>
        /// Populates the ItemType combobox.
        /// </summary>
        private static void PopulateComboBoxSpecialItemType(B1Form eventForm)
        {
            // Add the special validvalues
            Dictionary<string, string> validValuesSpecial = new Dictionary<string, string>
                                                            {
                                                                { IgnoreNumber.ToString(), Translation.DoNotChangeThisField },
                                                                { Convert.ToInt32(ItemTypeEnum.itItems).ToString(), SboTranslation.Items },
                                                                { Convert.ToInt32(ItemTypeEnum.itLabor).ToString(), Translation.Labor },
                                                                { Convert.ToInt32(ItemTypeEnum.itTravel).ToString(), Translation.Travel }
                                                            };

            // Item type offers ignore plus three ItemTypeEnum values keyed by their integers.
            B1ComboBox comboBoxControl = eventForm.ComboBoxes[Combobox.OptionItemType];

            // Description-only display.
            comboBoxControl.ExpandType = BoExpandType.et_DescriptionOnly;

            // The data source is a long number, so the integer string keys map to its values.
            comboBoxControl.SetValidValues(validValuesSpecial);

            // Preselects do-not-change for item type.
            eventForm.UserDatasources[Userdatasource.OptionItemType].ValueAsInteger = IgnoreNumber;
        }

        /// <summary>
        /// Clears and fills the saved conditions combobox.
        /// </summary>
        private static void ClearAndFillSavedConditions(B1Form eventForm)
        {
            // Get combobox and datasource for the sql condition combobox
            B1ComboBox cbConditions = eventForm.ComboBoxes[Combobox.SavedCondition];

            // Set the expandtype to desc only else the sql value is selectable and can cause problems
            cbConditions.ExpandType = BoExpandType.et_DescriptionOnly;

            // Clear existing valid values
            cbConditions.Clear();

            // Add sql condition valid values
            cbConditions.SetValidValues(ConditionController.GetConditionsAsValidValues("4"));

            // reset the edit texts where the data from the tree is shown
            eventForm.UserDatasources[Userdatasource.ConditionName].ValueAsString = string.Empty;
            // Both boxes are emptied after every refill, so a save or delete leaves no stale text
            // behind. The combo's own data source is not reset here.
            eventForm.UserDatasources[Userdatasource.ConditionSql].ValueAsString = string.Empty;
        }

        /// <summary>
        /// Formats the udf grid.
        /// </summary>
        private static void FormatUdfGrid(B1Form eventForm)
        {
            // Column UIDs are the data table column UIDs, because the grid is bound to the UDF
            // table created in DesignForm.
            B1Grid grid = eventForm.Grids[Grid.Udf];

            // Columns
            grid.Columns[DataTable.Udf.Columns.Table].Visible = false;

            // The hidden metadata columns stay in the table because Execute reads them to build
            // each Udf. Only their display is turned off.
            grid.Columns[DataTable.Udf.Columns.UdfEditType].Visible = false;

            grid.Columns[DataTable.Udf.Columns.UdfId].Visible = false;

            grid.Columns[DataTable.Udf.Columns.UdfLinkedTable].Visible = false;

            grid.Columns[DataTable.Udf.Columns.UdfSizeId].Visible = false;

            grid.Columns[DataTable.Udf.Columns.UdfType].Visible = false;

            // The change column shows as a checkbox. Execute applies only rows where it holds Y.
            B1GridColumnCheckBox cbUdfChange = grid.CheckBoxColumns[DataTable.Udf.Columns.UdfChange];

            cbUdfChange.TitleObject.Caption = Translation.Change;

            // The alias column is sortable but read-only, so the identity of a row cannot be
            // edited.
            B1GridColumnEditText tUdfAlias = grid.EditTextColumns[DataTable.Udf.Columns.UdfAlias];

            tUdfAlias.TitleObject.Caption = SboTranslation.Udf;
            tUdfAlias.TitleObject.Sortable = true;
            tUdfAlias.Editable = false;

            // The value column is the only editable text column. Its text is checked against the
            // UDF's valid values in Execute.
            B1GridColumnEditText tUdfValue = grid.EditTextColumns[DataTable.Udf.Columns.Value];

            tUdfValue.TitleObject.Caption = SboTranslation.Value;
            tUdfValue.TitleObject.Sortable = true;

            B1GridColumnEditText tUdfDescription = grid.EditTextColumns[DataTable.Udf.Columns.UdfDescription];

            tUdfDescription.TitleObject.Caption = SboTranslation.Description;
            tUdfDescription.TitleObject.Sortable = true;
            // The description is read-only, like the alias.
            tUdfDescription.Editable = false;

            // Column widths are fitted after the captions are set.
            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Formats the properties grid.
        /// </summary>
        private static void FormatPropertiesGrid(B1Form eventForm)
        {
            // Works on the grid bound to the properties data table.
            B1Grid grid = eventForm.Grids[Grid.Properties];

            // Set columns not editable
            grid.Columns[DataTable.Properties.Columns.Property].Visible = false;

            // The property number column is hidden, and the name column is read-only, so the user
            // changes only the value.
            B1GridColumn column = grid.Columns[DataTable.Properties.Columns.PropertyName];
            column.TitleObject.Caption = SboTranslation.Property;
            column.Editable = false;

            // The value column becomes a combo whose keys are the same integer strings written by
            // ChangeAllPropertyValues and PopulateProperties.
            B1GridColumnComboBox cbColumn = grid.ComboBoxColumns[DataTable.Properties.Columns.Value];

            cbColumn.ExpandType = BoExpandType.et_DescriptionOnly;
            cbColumn.TitleObject.Caption = SboTranslation.Value;
            // Shows descriptions in the cells, so a row holding -999 reads as do-not-change.
            cbColumn.DisplayType = BoComboDisplayType.cdt_Description;

            // Valid values are added only when the column has none, so calling this more than once
            // does not add the same keys twice.
            if (cbColumn.ValidValues.Count == 0)
            {
                // Three entries keyed by IgnoreNumber, tYES and tNO as integer strings. The value
                // column is alphanumeric with size 8, and -999 needs 4 characters.
                Dictionary<string, string> validValues = new Dictionary<string, string>
                                                         {
                                                             { IgnoreNumber.ToString(), Translation.DoNotChangeThisField },
                                                             { Convert.ToInt32(BoYesNoEnum.tYES).ToString(), Translation.YesChecked },
                                                             { Convert.ToInt32(BoYesNoEnum.tNO).ToString(), Translation.NoUnchecked }
                                                         };

                cbColumn.SetValidValues(validValues);
            }

            // Fits the column widths after the captions change.
            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Formats the grid used for the result list.
        /// </summary>
        private static void FormatItemList(B1Grid gridResult)
        {
            // A row header width of 0 hides the row number column.
            gridResult.RowHeaders.Width = 0;

            // The include checkbox column gets an empty title. Clicking that title is handled as
            // select-all in EventItem.
            B1GridColumnCheckBox cb = gridResult.CheckBoxColumns[DataTable.Result.Columns.Include];
            cb.TitleObject.Caption = string.Empty;

            B1GridColumnEditText c = gridResult.EditTextColumns[DataTable.Result.Columns.Code];
            c.TitleObject.Caption = SboTranslation.ItemCode;
            // The item code column is linked to item master data, so each code acts as a link to
            // its item.
            c.LinkedObjectType = Convert.ToInt32(BoLinkedObject.lf_Items).ToString();
            c.TitleObject.Sortable = true;
            // Code and name are sortable but not editable, so only the include flag can change.
            c.Editable = false;

            B1GridColumnEditText n = gridResult.EditTextColumns[DataTable.Result.Columns.Name];
            n.TitleObject.Caption = SboTranslation.Name;
            n.TitleObject.Sortable = true;
            n.Editable = false;

            // Widths are refitted on every call, including after each search.
            gridResult.AutoResizeColumns();
        }

        /// <summary>
        /// Finds the condition with the codes <c>Code,Name from OITM</c> and inserted in the datatable and formated in the result grid.
        /// </summary>
        private static void FindItems(B1Form eventForm)
        {
            try
            {
                // Frozen while the table is rebuilt. The outer finally unfreezes even when the
                // query fails.
                eventForm.Freeze();

                // The saved SQL text is appended unchanged after FROM OITM, so it must start with
                // a clause that can follow FROM, such as WHERE or a JOIN. An empty condition
                // returns every item.
                string condition = eventForm.UserDatasources[Userdatasource.ConditionSql].ValueAsString;

                // Example: the condition WHERE OITM.ItemCode LIKE 'A%' gives SELECT DISTINCT 'Y'
                // AS BOY_10e, OITM.ItemCode AS BOY_10a, OITM.ItemName AS BOY_10b FROM OITM WHERE
                // OITM.ItemCode LIKE 'A%'. Every row starts checked, and the aliases equal the
                // result column UIDs.
                string queryString = "SELECT DISTINCT 'Y' AS BOY_10e, OITM.ItemCode AS BOY_10a, OITM.ItemName AS BOY_10b FROM OITM " + condition;

                B1DataTable dtResult = eventForm.DataTables[DataTable.Result.Uid];
                B1Grid gridResult = eventForm.Grids[Grid.Result];

                // Rows are cleared first, so a failed query leaves an empty table instead of the
                // previous results.
                dtResult.Rows.Clear();

                try
                {
                    // ExecuteQuery fills the table from the query. The aliased columns line up
                    // with the UIDs the grid and GetSelectedItems use.
                    dtResult.ExecuteQuery(queryString);
                }
                catch (Exception ex)
                {
                    // The database error text is added below the translated message so the user
                    // can correct the SQL.
                    Notification.MessageBox(Translation.AnErrorWasFoundInTheConditionSqlPleaseCorrectIt + Environment.NewLine + ex.Message);

                    // The three result columns are added again after a failed query, so
                    // FormatItemList below still finds the include, code and name columns.
                    dtResult.Columns.Add(DataTable.Result.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
                    dtResult.Columns.Add(DataTable.Result.Columns.Code, BoFieldsType.ft_AlphaNumeric, 20);
                    dtResult.Columns.Add(DataTable.Result.Columns.Name, BoFieldsType.ft_AlphaNumeric, 100);
                }

                // The status text takes the row count as its only argument. After a failed query
                // the cleared table gives 0.
                eventForm.StaticTexts[StaticText.Status].Caption = string.Format(Translation.ItemsShown, dtResult.Rows.Count);

                // Captions, links and read-only settings are applied again to whatever columns the
                // query left.
                FormatItemList(gridResult);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Reset all settings.
        /// </summary>
        private static void ResetAllSettings(B1Form eventForm)
        {
            try
            {
                // The form is frozen for the whole reset. ChangeAllPropertyValues freezes and
                // unfreezes again inside this block.
                eventForm.Freeze();

                // Edit texts
                // Set values to the data sources
                EditTextCollection et = eventForm.EditTexts;
                // Writing through the edit text sets its bound data source. Text fields become
                // empty and numeric or rate fields become 0.
                et[Edittext.OptionDefaultWh].SetDatasourceValue(string.Empty);
                et[Edittext.OptionInventoryUoM].SetDatasourceValue(string.Empty);
                et[Edittext.OptionLeadTime].SetDatasourceValue(0);
                et[Edittext.OptionMaximum].SetDatasourceValue(0);
                et[Edittext.OptionMinimum].SetDatasourceValue(0);
                et[Edittext.OptionMinimumOrderQty].SetDatasourceValue(0);
                et[Edittext.OptionOrdreMultiple].SetDatasourceValue(0);
                et[Edittext.OptionPreferredVendor].SetDatasourceValue(string.Empty);
                et[Edittext.OptionPurchasePackagingUoM].SetDatasourceValue(string.Empty);
                et[Edittext.OptionPurchaseUoM].SetDatasourceValue(string.Empty);
                et[Edittext.OptionRequired].SetDatasourceValue(0);
                et[Edittext.OptionSalesPackagingUoM].SetDatasourceValue(string.Empty);
                et[Edittext.OptionSalesUoM].SetDatasourceValue(string.Empty);
                et[Edittext.OptionPurchaseFactor1].SetDatasourceValue(0);
                et[Edittext.OptionPurchaseFactor2].SetDatasourceValue(0);
                et[Edittext.OptionPurchaseFactor3].SetDatasourceValue(0);
                et[Edittext.OptionPurchaseFactor4].SetDatasourceValue(0);
                et[Edittext.OptionSalesFactor1].SetDatasourceValue(0);
                et[Edittext.OptionSalesFactor2].SetDatasourceValue(0);
                et[Edittext.OptionSalesFactor3].SetDatasourceValue(0);
                et[Edittext.OptionSalesFactor4].SetDatasourceValue(0);

                // CheckBoxes
                CheckBoxCollection cb = eventForm.CheckBoxes;
                // Every change flag goes back to N, so no free-text or factor value is applied
                // until it is ticked again.
                cb[Checkbox.OptionDefaultWhChange].SetDatasourceValue("N");
                cb[Checkbox.OptionInventoryUoMChange].SetDatasourceValue("N");
                cb[Checkbox.OptionLeadTimeChange].SetDatasourceValue("N");
                cb[Checkbox.OptionMaximumChange].SetDatasourceValue("N");
                cb[Checkbox.OptionMinimumChange].SetDatasourceValue("N");
                cb[Checkbox.OptionMinimumOrderQtyChange].SetDatasourceValue("N");
                cb[Checkbox.OptionOrdreMultipleChange].SetDatasourceValue("N");
                cb[Checkbox.OptionPreferredVendorChange].SetDatasourceValue("N");
                cb[Checkbox.OptionPurchasePackagingUoMChange].SetDatasourceValue("N");
                cb[Checkbox.OptionPurchaseUoMChange].SetDatasourceValue("N");
                cb[Checkbox.OptionRequiredChange].SetDatasourceValue("N");
                cb[Checkbox.OptionSalesPackagingUoMChange].SetDatasourceValue("N");
                cb[Checkbox.OptionSalesUoMChange].SetDatasourceValue("N");
                cb[Checkbox.OptionPurchaseFactor1Change].SetDatasourceValue("N");
                cb[Checkbox.OptionPurchaseFactor2Change].SetDatasourceValue("N");
                cb[Checkbox.OptionPurchaseFactor3Change].SetDatasourceValue("N");
                cb[Checkbox.OptionPurchaseFactor4Change].SetDatasourceValue("N");
                cb[Checkbox.OptionSalesFactor1Change].SetDatasourceValue("N");
                cb[Checkbox.OptionSalesFactor2Change].SetDatasourceValue("N");
                cb[Checkbox.OptionSalesFactor3Change].SetDatasourceValue("N");
                cb[Checkbox.OptionSalesFactor4Change].SetDatasourceValue("N");

                // ComboBoxes
                ComboBoxCollection co = eventForm.ComboBoxes;
                // The integer-keyed combos return to IgnoreNumber, their do-not-change entry.
                co[Combobox.OptionCustomsGroup].SetDatasourceValue(IgnoreNumber);
                co[Combobox.OptionFixedAssetItem].SetDatasourceValue(IgnoreNumber);
                co[Combobox.OptionInventoryItem].SetDatasourceValue(IgnoreNumber);
                co[Combobox.OptionIssueMethod].SetDatasourceValue(IgnoreNumber);
                co[Combobox.OptionItemGroup].SetDatasourceValue(IgnoreNumber);
                co[Combobox.OptionItemType].SetDatasourceValue(IgnoreNumber);
                co[Combobox.OptionManageByWh].SetDatasourceValue(IgnoreNumber);
                co[Combobox.OptionManufacturer].SetDatasourceValue(IgnoreNumber);
                // The order interval combo and both tax group combos are string-keyed with short
                // text data sources, so they get X instead of the numeric ignore value.
                co[Combobox.OptionOrderInterval].SetDatasourceValue("X");
                co[Combobox.OptionPhantomItem].SetDatasourceValue(IgnoreNumber);
                co[Combobox.OptionPlanningMethod].SetDatasourceValue(IgnoreNumber);
                co[Combobox.OptionProcurementMethod].SetDatasourceValue(IgnoreNumber);
                co[Combobox.OptionPurchaseItem].SetDatasourceValue(IgnoreNumber);
                co[Combobox.OptionSalesItem].SetDatasourceValue(IgnoreNumber);
                co[Combobox.OptionSetGlAccountBy].SetDatasourceValue(IgnoreNumber);
                co[Combobox.OptionShippingType].SetDatasourceValue(IgnoreNumber);
                co[Combobox.OptionTaxGroupPurchase].SetDatasourceValue("X");
                co[Combobox.OptionTaxGroupSales].SetDatasourceValue("X");
                co[Combobox.OptionValuationMethod].SetDatasourceValue(IgnoreNumber);
                // The active/inactive combo is reset to IgnoreNumber like the other integer
                // combos.
                co[Combobox.OptionActiveInactive].SetDatasourceValue(IgnoreNumber);

                // Reset Properties
                ChangeAllPropertyValues(eventForm, IgnoreNumber);

                // Reset all udfs
                ResetAllUdfValues(eventForm);
            }
            finally
            {
                // Released in finally, so a failed reset never leaves the form frozen.
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Reset all udf values.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        private static void ResetAllUdfValues(B1Form eventForm)
        {
            // Works on the UDF table filled in PopulateUdf. The rows themselves are kept.
            B1DataTable dtUdf = eventForm.DataTables[DataTable.Udf.Uid];
            for (int i = 0; i < dtUdf.Rows.Count; i++)
            {
                // Unchecks each row and empties its value, matching the state PopulateUdf set up
                // when the form opened.
                dtUdf.SetValue(DataTable.Udf.Columns.UdfChange, i, "N");
                dtUdf.SetValue(DataTable.Udf.Columns.Value, i, string.Empty);
            }
        }

        /// <summary>
        /// Get the checked items from the result grid into a List.
        /// </summary>
        /// <returns>A list of checked itemcodes.</returns>
        private static List<string> GetSelectedItems(B1Form eventForm)
        {
            // The list keeps the order of the result rows, with the first occurrence of each code.
            List<string> selectedItems = new List<string>();

            B1DataTable dtResult = eventForm.DataTables[DataTable.Result.Uid];
            // Only rows whose include column is exactly Y are taken, which is the value the search
            // query sets for every row.
            for (int row = 0; row < dtResult.Rows.Count; row++)
            {
                // is it selected for update
                if (dtResult.GetValueAsString(DataTable.Result.Columns.Include, row) == "Y")
                {
                    // Codes are read as strings from the code column filled by the search.
                    string id = dtResult.GetValueAsString(DataTable.Result.Columns.Code, row);

                    // Skips codes already collected. Example: checked rows A, B, A give [A, B], so
                    // each item is processed once.
                    if (!selectedItems.Contains(id))
                    {
                        selectedItems.Add(id);
                    }
                }
            }

            // May be empty. Callers warn or stop in that case.
            return selectedItems;
        }

        /// <summary>
        /// Handles all menu events that occur on the forms.
        /// </summary>
        /// <param name="pVal">
        /// The menu event data.
        /// </param>
        /// <param name="eventForm">
        /// The form that the event occured on.
        /// </param>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            // The base adapter handles the menu event first.
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                // The menu entry that opens this form has the same UID as FormType.
                case FormType:
                    // OpenForm runs only in the before-action phase, once per click, not again
                    // after the platform's own handling.
                    if (pVal.BeforeAction)
                    {
                        OpenForm();
                    }

                    break;
            }
        }

        /// <summary>
        /// Design the form.
        /// </summary>
        private static B1Form DesignForm()
        {
            // Tries to load a saved design for FormType first. When it exists, the whole build
            // block below is skipped.
            B1Form eventForm = B1Form.GetFromXml(FormType);

            // Reached only without a saved design. Changes in this block take effect only for a
            // form built fresh.
            if (eventForm == null)
            {
                // new design
                eventForm = new B1Form(Translation.ItemMasterDataManager, FormType, BoFormBorderStyle.fbs_Sizable, 945, 540);

                // Userdatasources
                eventForm.UserDatasources.Add(Userdatasource.ConditionName, BoDataType.dt_SHORT_TEXT, 50);
                // The SQL condition uses long text with no size, so conditions of any length fit.
                eventForm.UserDatasources.Add(Userdatasource.ConditionSql, BoDataType.dt_LONG_TEXT);
                // Holds the key of the selected saved condition and is read by Save, Delete and
                // the combo select branch.
                eventForm.UserDatasources.Add(Userdatasource.SavedCondition, BoDataType.dt_SHORT_TEXT, 8);

                // Use transactions 
                eventForm.UserDatasources.Add(Userdatasource.UseTransactions, BoDataType.dt_SHORT_TEXT, 1);

                // Option combos bound to long numbers hold either IgnoreNumber or the integer key
                // of the chosen entry.
                eventForm.UserDatasources.Add(Userdatasource.OptionInventoryItem, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.OptionSalesItem, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.OptionPurchaseItem, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.OptionFixedAssetItem, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.OptionItemType, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.OptionItemGroup, BoDataType.dt_LONG_NUMBER, 11);

                eventForm.UserDatasources.Add(Userdatasource.OptionManufacturer, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.OptionShippingType, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.OptionPhantomItem, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.OptionIssueMethod, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.OptionActiveInactive, BoDataType.dt_LONG_NUMBER, 11);

                eventForm.UserDatasources.Add(Userdatasource.OptionCustomsGroup, BoDataType.dt_LONG_NUMBER, 11);
                // Tax group keys are stored as short text of length 8, matching their string-keyed
                // combos.
                eventForm.UserDatasources.Add(Userdatasource.OptionTaxGroupPurchase, BoDataType.dt_SHORT_TEXT, 8);
                eventForm.UserDatasources.Add(Userdatasource.OptionTaxGroupSales, BoDataType.dt_SHORT_TEXT, 8);
                eventForm.UserDatasources.Add(Userdatasource.OptionPreferredVendor, BoDataType.dt_SHORT_TEXT, 15);
                eventForm.UserDatasources.Add(Userdatasource.OptionPurchaseUoM, BoDataType.dt_SHORT_TEXT, 20);
                eventForm.UserDatasources.Add(Userdatasource.OptionSalesUoM, BoDataType.dt_SHORT_TEXT, 20);
                eventForm.UserDatasources.Add(Userdatasource.OptionPurchasePackagingUoM, BoDataType.dt_SHORT_TEXT, 8);
                eventForm.UserDatasources.Add(Userdatasource.OptionSalesPackagingUoM, BoDataType.dt_SHORT_TEXT, 8);
                // Change flags are single-character text, Y or N, which Execute compares with Y.
                eventForm.UserDatasources.Add(Userdatasource.OptionInventoryUoMChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionPreferredVendorChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionPurchaseUoMChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionSalesUoMChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionPurchasePackagingUoMChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionSalesPackagingUoMChange, BoDataType.dt_SHORT_TEXT, 1);

                eventForm.UserDatasources.Add(Userdatasource.OptionSetGlAccountBy, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.OptionValuationMethod, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.OptionManageByWh, BoDataType.dt_LONG_NUMBER, 11);

                eventForm.UserDatasources.Add(Userdatasource.OptionPlanningMethod, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.OptionProcurementMethod, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.OptionOrderInterval, BoDataType.dt_SHORT_TEXT, 8);
                eventForm.UserDatasources.Add(Userdatasource.OptionInventoryUoM, BoDataType.dt_SHORT_TEXT, 20);
                // Required, minimum and maximum are rate values, read with ValueAsDouble in
                // Execute.
                eventForm.UserDatasources.Add(Userdatasource.OptionRequired, BoDataType.dt_RATE);
                eventForm.UserDatasources.Add(Userdatasource.OptionMinimum, BoDataType.dt_RATE);
                eventForm.UserDatasources.Add(Userdatasource.OptionMaximum, BoDataType.dt_RATE);
                eventForm.UserDatasources.Add(Userdatasource.OptionDefaultWh, BoDataType.dt_SHORT_TEXT, 8);
                eventForm.UserDatasources.Add(Userdatasource.OptionOrderMultiple, BoDataType.dt_RATE);
                eventForm.UserDatasources.Add(Userdatasource.OptionMinimumOrderQty, BoDataType.dt_RATE);
                // Lead time is a whole number. Its change flag is a separate Y/N source further
                // down.
                eventForm.UserDatasources.Add(Userdatasource.OptionLeadTime, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.OptionRequiredChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionMinimumChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionMaximumChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionDefaultWhChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionOrderMultipleChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionMinimumOrderQtyChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionLeadTimeChange, BoDataType.dt_SHORT_TEXT, 1);

                // The eight factor values are rates, reset to 0 by ResetAllSettings and shown
                // blank through SuppressZeros.
                eventForm.UserDatasources.Add(Userdatasource.OptionPurchaseFactor1, BoDataType.dt_RATE);
                eventForm.UserDatasources.Add(Userdatasource.OptionPurchaseFactor2, BoDataType.dt_RATE);
                eventForm.UserDatasources.Add(Userdatasource.OptionPurchaseFactor3, BoDataType.dt_RATE);
                eventForm.UserDatasources.Add(Userdatasource.OptionPurchaseFactor4, BoDataType.dt_RATE);
                eventForm.UserDatasources.Add(Userdatasource.OptionSalesFactor1, BoDataType.dt_RATE);
                eventForm.UserDatasources.Add(Userdatasource.OptionSalesFactor2, BoDataType.dt_RATE);
                eventForm.UserDatasources.Add(Userdatasource.OptionSalesFactor3, BoDataType.dt_RATE);
                eventForm.UserDatasources.Add(Userdatasource.OptionSalesFactor4, BoDataType.dt_RATE);

                // Change factors
                eventForm.UserDatasources.Add(Userdatasource.OptionPurchaseFactor1Change, BoDataType.dt_SHORT_TEXT, 1);
                // Factor change flags are single-character text but are read with ValueAsBoolean
                // in Execute.
                eventForm.UserDatasources.Add(Userdatasource.OptionPurchaseFactor2Change, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionPurchaseFactor3Change, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionPurchaseFactor4Change, BoDataType.dt_SHORT_TEXT, 1);

                eventForm.UserDatasources.Add(Userdatasource.OptionSalesFactor1Change, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionSalesFactor2Change, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionSalesFactor3Change, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionSalesFactor4Change, BoDataType.dt_SHORT_TEXT, 1);

                // Static Texts
                B1StaticText s = eventForm.StaticTexts.Add(StaticText.ConditionsSql, Translation.ConditionSql);
                // The label in front of the saved conditions combo. It anchors the top-left layout
                // at (5, 5).
                B1StaticText sc = eventForm.StaticTexts.Add(StaticText.SavedConditions, Translation.SavedConditions);

                // Status text
                B1StaticText status = eventForm.StaticTexts.Add(StaticText.Status, string.Format(Translation.ItemsShown, 0), 350);

                // add header texts
                B1StaticText header1 = eventForm.StaticTexts.AddToPane(Panelevel.Header, StaticText.OptionInventoryItem, Translation.InventoryItem, 200);
                // Header pane labels are 200 wide, the same as the first one, so the combos beside
                // them line up.
                B1StaticText header2 = eventForm.StaticTexts.AddToPane(Panelevel.Header, StaticText.OptionSalesItem, Translation.SalesItem, 200);
                B1StaticText header3 = eventForm.StaticTexts.AddToPane(Panelevel.Header, StaticText.OptionPurchaseItem, Translation.PurchaseItem, 200);
                B1StaticText header4 = eventForm.StaticTexts.AddToPane(Panelevel.Header, StaticText.OptionFixedAssetItem, Translation.FixedAssetItem, 200);
                B1StaticText header5 = eventForm.StaticTexts.AddToPane(Panelevel.Header, StaticText.OptionItemType, Translation.ItemType, 200);
                B1StaticText header6 = eventForm.StaticTexts.AddToPane(Panelevel.Header, StaticText.OptionItemGroup, SboTranslation.ItemGroup, 200);

                // add general texts
                B1StaticText general1 = eventForm.StaticTexts.AddToPane(Panelevel.General, StaticText.OptionManufacturer, Translation.Manufacturer, 200);
                // General pane labels follow the same 200 width.
                B1StaticText general2 = eventForm.StaticTexts.AddToPane(Panelevel.General, StaticText.OptionShippingType, SboTranslation.ShippingType, 200);
                B1StaticText general3 = eventForm.StaticTexts.AddToPane(Panelevel.General, StaticText.OptionPhantomItem, Translation.PhantomItem, 200);
                B1StaticText general4 = eventForm.StaticTexts.AddToPane(Panelevel.General, StaticText.OptionIssueMethod, Translation.IssueMethod, 200);
                B1StaticText general5 = eventForm.StaticTexts.AddToPane(Panelevel.General, StaticText.OptionActiveInactive, Translation.ActiveInactive, 200);

                // add purchase texts
                B1StaticText cu = eventForm.StaticTexts.AddToPane(Panelevel.Purchase, StaticText.OptionCustomsGroup, Translation.CustomsGroup, 200);
                // The tax group label is 200 wide because a combo follows it directly, with no
                // change checkbox.
                B1StaticText ft = eventForm.StaticTexts.AddToPane(Panelevel.Purchase, StaticText.OptionTaxGroupPurchase, Translation.TaxGroup, 200);
                // Labels for fields with a change checkbox are 179 wide. Label, 20-wide checkbox
                // and 1-unit gap add up to 200 (179 + 20 + 1), so their edit boxes line up with
                // the combos of 200-wide rows.
                B1StaticText pv = eventForm.StaticTexts.AddToPane(Panelevel.Purchase, StaticText.OptionPreferredVendor, Translation.PreferredVendor, 179);
                B1StaticText pu = eventForm.StaticTexts.AddToPane(Panelevel.Purchase, StaticText.OptionPurchaseUoM, Translation.UoM, 179);
                B1StaticText pp = eventForm.StaticTexts.AddToPane(Panelevel.Purchase, StaticText.OptionPurchasePackagingUoM, Translation.PackagingUoM, 179);

                // The factor labels use the 179 width too, because each is followed by a change
                // checkbox and an edit box.
                B1StaticText spf1 = eventForm.StaticTexts.AddToPane(Panelevel.Purchase, StaticText.OptionPurchaseFactor1, Translation.Factor1, 179);
                B1StaticText spf2 = eventForm.StaticTexts.AddToPane(Panelevel.Purchase, StaticText.OptionPurchaseFactor2, Translation.Factor2, 179);
                B1StaticText spf3 = eventForm.StaticTexts.AddToPane(Panelevel.Purchase, StaticText.OptionPurchaseFactor3, Translation.Factor3, 179);
                B1StaticText spf4 = eventForm.StaticTexts.AddToPane(Panelevel.Purchase, StaticText.OptionPurchaseFactor4, Translation.Factor4, 179);

                // add sales texts
                B1StaticText st = eventForm.StaticTexts.AddToPane(Panelevel.Sales, StaticText.OptionTaxGroupSales, Translation.TaxGroup, 200);
                // Sales fields with a change checkbox use the 179 width, and the tax group label
                // before its combo uses 200.
                B1StaticText su = eventForm.StaticTexts.AddToPane(Panelevel.Sales, StaticText.OptionSalesUoM, Translation.UoM, 179);
                B1StaticText sp = eventForm.StaticTexts.AddToPane(Panelevel.Sales, StaticText.OptionSalesPackagingUoM, Translation.PackagingUoM, 179);

                B1StaticText ssf1 = eventForm.StaticTexts.AddToPane(Panelevel.Sales, StaticText.OptionSalesFactor1, Translation.Factor1, 179);
                B1StaticText ssf2 = eventForm.StaticTexts.AddToPane(Panelevel.Sales, StaticText.OptionSalesFactor2, Translation.Factor2, 179);
                B1StaticText ssf3 = eventForm.StaticTexts.AddToPane(Panelevel.Sales, StaticText.OptionSalesFactor3, Translation.Factor3, 179);
                B1StaticText ssf4 = eventForm.StaticTexts.AddToPane(Panelevel.Sales, StaticText.OptionSalesFactor4, Translation.Factor4, 179);

                // add inventory texts
                B1StaticText inv = eventForm.StaticTexts.AddToPane(Panelevel.Inventory, StaticText.OptionSetGlAccountBy, Translation.SetGlAccountBy, 200);
                // In the inventory pane, rows with checkboxes use 179 and rows with combos use
                // 200.
                B1StaticText iu = eventForm.StaticTexts.AddToPane(Panelevel.Inventory, StaticText.OptionInventoryUoM, Translation.UoM, 179);
                B1StaticText ir = eventForm.StaticTexts.AddToPane(Panelevel.Inventory, StaticText.OptionRequired, Translation.Required, 179);
                B1StaticText im = eventForm.StaticTexts.AddToPane(Panelevel.Inventory, StaticText.OptionMinimum, Translation.Minimum, 179);
                B1StaticText ia = eventForm.StaticTexts.AddToPane(Panelevel.Inventory, StaticText.OptionMaximum, Translation.Maximum, 179);
                B1StaticText id = eventForm.StaticTexts.AddToPane(Panelevel.Inventory, StaticText.OptionDefaultWh, Translation.DefaultWh, 179);
                B1StaticText vm = eventForm.StaticTexts.AddToPane(Panelevel.Inventory, StaticText.OptionValuationMethod, Translation.ValuationMethod, 200);
                B1StaticText wh = eventForm.StaticTexts.AddToPane(Panelevel.Inventory, StaticText.OptionManageByWh, Translation.ManageByWh, 200);

                // add Planning texts
                B1StaticText pl = eventForm.StaticTexts.AddToPane(Panelevel.Planning, StaticText.OptionPlanningMethod, Translation.PlanningMethod, 200);
                // In the planning pane, the three combos use 200 and the three checked fields use
                // 179.
                B1StaticText prov = eventForm.StaticTexts.AddToPane(Panelevel.Planning, StaticText.OptionProcurementMethod, Translation.ProcurementMethod, 200);
                B1StaticText og = eventForm.StaticTexts.AddToPane(Panelevel.Planning, StaticText.OptionOrderInterval, Translation.OrderInterval, 200);
                B1StaticText o = eventForm.StaticTexts.AddToPane(Panelevel.Planning, StaticText.OptionOrdreMultiple, Translation.OrdreMultiple, 179);
                B1StaticText mi = eventForm.StaticTexts.AddToPane(Panelevel.Planning, StaticText.OptionMinimumOrderQty, Translation.MinimumOrderQty, 179);
                B1StaticText le = eventForm.StaticTexts.AddToPane(Panelevel.Planning, StaticText.OptionLeadTime, Translation.LeadTime, 179);

                // Comboboxes
                B1ComboBox cbCondition = eventForm.ComboBoxes.Add(Combobox.SavedCondition, true, Userdatasource.SavedCondition, 300);

                // Edittext
                B1EditText edConditionName = eventForm.EditTexts.Add(Edittext.ConditionName, Translation.ConditionName, Userdatasource.ConditionName, 330);
                // The SQL box is 645 wide and bound to the long text source read by FindItems.
                B1EditText edConditionSql = eventForm.EditTexts.Add(Edittext.ConditionSql, Translation.ConditionSql, Userdatasource.ConditionSql, 645);

                // Checkbox
                B1CheckBox cbUseTransactions = eventForm.CheckBoxes.Add(Checkbox.UseTransactions, Translation.UseTransactionsRollbackIfOneOrMoreFails, Userdatasource.UseTransactions, 300);

                // Items
                B1ComboBox cbHeader1 = eventForm.ComboBoxes.AddToPane(
                    Panelevel.Header, Combobox.OptionInventoryItem, true, Userdatasource.OptionInventoryItem, 250);
                // Each option combo is added to its pane and bound to its user data source, so
                // Execute and ResetAllSettings reach it through that source.
                B1ComboBox cbHeader2 = eventForm.ComboBoxes.AddToPane(
                    Panelevel.Header, Combobox.OptionSalesItem, true, Userdatasource.OptionSalesItem, 250);
                B1ComboBox cbHeader3 = eventForm.ComboBoxes.AddToPane(
                    Panelevel.Header, Combobox.OptionPurchaseItem, true, Userdatasource.OptionPurchaseItem, 250);
                B1ComboBox cbHeader4 = eventForm.ComboBoxes.AddToPane(
                    Panelevel.Header, Combobox.OptionFixedAssetItem, true, Userdatasource.OptionFixedAssetItem, 250);
                B1ComboBox cbHeader5 = eventForm.ComboBoxes.AddToPane(
                    Panelevel.Header, Combobox.OptionItemType, true, Userdatasource.OptionItemType, 250);
                B1ComboBox cbHeader6 = eventForm.ComboBoxes.AddToPane(
                    Panelevel.Header, Combobox.OptionItemGroup, true, Userdatasource.OptionItemGroup, 250);
                B1ComboBox cbGeneral1 = eventForm.ComboBoxes.AddToPane(
                    Panelevel.General, Combobox.OptionManufacturer, true, Userdatasource.OptionManufacturer, 250);
                B1ComboBox cbGeneral2 = eventForm.ComboBoxes.AddToPane(
                    Panelevel.General, Combobox.OptionShippingType, true, Userdatasource.OptionShippingType, 250);
                B1ComboBox cbGeneral3 = eventForm.ComboBoxes.AddToPane(
                    Panelevel.General, Combobox.OptionPhantomItem, true, Userdatasource.OptionPhantomItem, 250);
                B1ComboBox cbGeneral4 = eventForm.ComboBoxes.AddToPane(
                    Panelevel.General, Combobox.OptionIssueMethod, true, Userdatasource.OptionIssueMethod, 250);

                // Active/inactive is bound to a long number, whose value Execute casts to
                // ActiveInactive.
                B1ComboBox cbGeneral5 = eventForm.ComboBoxes.AddToPane(
                    Panelevel.General, Combobox.OptionActiveInactive, true, Userdatasource.OptionActiveInactive, 250);

                B1ComboBox cbpu1 = eventForm.ComboBoxes.AddToPane(
                    Panelevel.Purchase, Combobox.OptionCustomsGroup, true, Userdatasource.OptionCustomsGroup, 250);
                B1ComboBox cbpu2 = eventForm.ComboBoxes.AddToPane(
                    Panelevel.Purchase, Combobox.OptionTaxGroupPurchase, true, Userdatasource.OptionTaxGroupPurchase, 250);
                B1ComboBox cbsa1 = eventForm.ComboBoxes.AddToPane(
                    Panelevel.Sales, Combobox.OptionTaxGroupSales, true, Userdatasource.OptionTaxGroupSales, 250);
                B1ComboBox cbiv1 = eventForm.ComboBoxes.AddToPane(
                    Panelevel.Inventory, Combobox.OptionSetGlAccountBy, true, Userdatasource.OptionSetGlAccountBy, 250);
                B1ComboBox cbiv2 = eventForm.ComboBoxes.AddToPane(
                    Panelevel.Inventory, Combobox.OptionValuationMethod, true, Userdatasource.OptionValuationMethod, 250);
                B1ComboBox cbiv3 = eventForm.ComboBoxes.AddToPane(
                    Panelevel.Inventory, Combobox.OptionManageByWh, true, Userdatasource.OptionManageByWh, 250);

                // The planning combos are bound to their sources. The order interval one is short
                // text.
                B1ComboBox cbpp1 = eventForm.ComboBoxes.AddToPane(
                   Panelevel.Planning, Combobox.OptionPlanningMethod, true, Userdatasource.OptionPlanningMethod, 250);
                B1ComboBox cbpp2 = eventForm.ComboBoxes.AddToPane(
                    Panelevel.Planning, Combobox.OptionProcurementMethod, true, Userdatasource.OptionProcurementMethod, 250);
                B1ComboBox cbpp3 = eventForm.ComboBoxes.AddToPane(
                    Panelevel.Planning, Combobox.OptionOrderInterval, true, Userdatasource.OptionOrderInterval, 250);

                // Free-text option boxes are bound to their sources and get no change logic of
                // their own. The matching checkbox decides whether the value is used.
                B1EditText ept1 = eventForm.EditTexts.AddToPane(
                    Panelevel.Purchase, Edittext.OptionPreferredVendor, Translation.PreferredVendor, Userdatasource.OptionPreferredVendor, 250);
                B1EditText ept2 = eventForm.EditTexts.AddToPane(
                    Panelevel.Purchase, Edittext.OptionPurchaseUoM, Translation.UoM, Userdatasource.OptionPurchaseUoM, 250);
                B1EditText epj2 = eventForm.EditTexts.AddToPane(
                    Panelevel.Sales, Edittext.OptionSalesUoM, Translation.UoM, Userdatasource.OptionSalesUoM, 250);
                B1EditText ept3 = eventForm.EditTexts.AddToPane(
                    Panelevel.Purchase, Edittext.OptionPurchasePackagingUoM, Translation.PackagingUoM, Userdatasource.OptionPurchasePackagingUoM, 250);
                B1EditText epj3 = eventForm.EditTexts.AddToPane(
                    Panelevel.Sales, Edittext.OptionSalesPackagingUoM, Translation.PackagingUoM, Userdatasource.OptionSalesPackagingUoM, 250);
                B1EditText epiv1 = eventForm.EditTexts.AddToPane(
                    Panelevel.Inventory, Edittext.OptionInventoryUoM, Translation.UoM, Userdatasource.OptionInventoryUoM, 250);
                B1EditText epiv2 = eventForm.EditTexts.AddToPane(
                    Panelevel.Inventory, Edittext.OptionRequired, Translation.Required, Userdatasource.OptionRequired, 250);
                B1EditText epiv3 = eventForm.EditTexts.AddToPane(
                    Panelevel.Inventory, Edittext.OptionMinimum, Translation.Minimum, Userdatasource.OptionMinimum, 250);
                B1EditText epiv4 = eventForm.EditTexts.AddToPane(
                    Panelevel.Inventory, Edittext.OptionMaximum, Translation.Maximum, Userdatasource.OptionMaximum, 250);
                B1EditText epiv5 = eventForm.EditTexts.AddToPane(
                    Panelevel.Inventory, Edittext.OptionDefaultWh, Translation.DefaultWh, Userdatasource.OptionDefaultWh, 250);
                B1EditText eppp1 = eventForm.EditTexts.AddToPane(
                    Panelevel.Planning, Edittext.OptionOrdreMultiple, Translation.OrdreMultiple, Userdatasource.OptionOrderMultiple, 250);
                B1EditText eppp2 = eventForm.EditTexts.AddToPane(
                    Panelevel.Planning, Edittext.OptionMinimumOrderQty, Translation.MinimumOrderQty, Userdatasource.OptionMinimumOrderQty, 250);
                B1EditText eppp3 = eventForm.EditTexts.AddToPane(
                    Panelevel.Planning, Edittext.OptionLeadTime, Translation.LeadTime, Userdatasource.OptionLeadTime, 250);

                // SuppressZeros makes a factor of 0 show as blank, so the reset value 0 looks
                // empty.
                B1EditText ept4 = eventForm.EditTexts.AddToPane(Panelevel.Purchase, Edittext.OptionPurchaseFactor1, Translation.Factor1, Userdatasource.OptionPurchaseFactor1, 250);
                ept4.SuppressZeros = true;
                B1EditText ept5 = eventForm.EditTexts.AddToPane(Panelevel.Purchase, Edittext.OptionPurchaseFactor2, Translation.Factor2, Userdatasource.OptionPurchaseFactor2, 250);
                ept5.SuppressZeros = true;
                B1EditText ept6 = eventForm.EditTexts.AddToPane(Panelevel.Purchase, Edittext.OptionPurchaseFactor3, Translation.Factor3, Userdatasource.OptionPurchaseFactor3, 250);
                ept6.SuppressZeros = true;
                B1EditText ept7 = eventForm.EditTexts.AddToPane(Panelevel.Purchase, Edittext.OptionPurchaseFactor4, Translation.Factor4, Userdatasource.OptionPurchaseFactor4, 250);
                ept7.SuppressZeros = true;

                B1EditText epj4 = eventForm.EditTexts.AddToPane(Panelevel.Sales, Edittext.OptionSalesFactor1, Translation.Factor1, Userdatasource.OptionSalesFactor1, 250);
                epj4.SuppressZeros = true;
                B1EditText epj5 = eventForm.EditTexts.AddToPane(Panelevel.Sales, Edittext.OptionSalesFactor2, Translation.Factor2, Userdatasource.OptionSalesFactor2, 250);
                epj5.SuppressZeros = true;
                B1EditText epj6 = eventForm.EditTexts.AddToPane(Panelevel.Sales, Edittext.OptionSalesFactor3, Translation.Factor3, Userdatasource.OptionSalesFactor3, 250);
                epj6.SuppressZeros = true;
                B1EditText epj7 = eventForm.EditTexts.AddToPane(Panelevel.Sales, Edittext.OptionSalesFactor4, Translation.Factor4, Userdatasource.OptionSalesFactor4, 250);
                epj7.SuppressZeros = true;

                // Checkboxes
                B1CheckBox cm1 = eventForm.CheckBoxes.AddToPane(
                    Panelevel.Purchase, Checkbox.OptionPreferredVendorChange, string.Empty, Userdatasource.OptionPreferredVendorChange, 20);
                // Change checkboxes have no caption and are 20 wide. Each is placed directly after
                // its label.
                B1CheckBox cm2 = eventForm.CheckBoxes.AddToPane(
                    Panelevel.Purchase, Checkbox.OptionPurchaseUoMChange, string.Empty, Userdatasource.OptionPurchaseUoMChange, 20);
                B1CheckBox cm4 = eventForm.CheckBoxes.AddToPane(
                    Panelevel.Sales, Checkbox.OptionSalesUoMChange, string.Empty, Userdatasource.OptionSalesUoMChange, 20);
                B1CheckBox cm6 = eventForm.CheckBoxes.AddToPane(
                    Panelevel.Purchase, Checkbox.OptionPurchasePackagingUoMChange, string.Empty, Userdatasource.OptionPurchasePackagingUoMChange, 20);
                B1CheckBox cm7 = eventForm.CheckBoxes.AddToPane(
                    Panelevel.Sales, Checkbox.OptionSalesPackagingUoMChange, string.Empty, Userdatasource.OptionSalesPackagingUoMChange, 20);
                B1CheckBox cmiv1 = eventForm.CheckBoxes.AddToPane(
                    Panelevel.Inventory, Checkbox.OptionInventoryUoMChange, string.Empty, Userdatasource.OptionInventoryUoMChange, 20);
                B1CheckBox cmiv2 = eventForm.CheckBoxes.AddToPane(
                    Panelevel.Inventory, Checkbox.OptionRequiredChange, string.Empty, Userdatasource.OptionRequiredChange, 20);
                B1CheckBox cmiv3 = eventForm.CheckBoxes.AddToPane(
                    Panelevel.Inventory, Checkbox.OptionMinimumChange, string.Empty, Userdatasource.OptionMinimumChange, 20);
                B1CheckBox cmiv4 = eventForm.CheckBoxes.AddToPane(
                    Panelevel.Inventory, Checkbox.OptionMaximumChange, string.Empty, Userdatasource.OptionMaximumChange, 20);
                B1CheckBox cmiv5 = eventForm.CheckBoxes.AddToPane(
                    Panelevel.Inventory, Checkbox.OptionDefaultWhChange, string.Empty, Userdatasource.OptionDefaultWhChange, 20);
                B1CheckBox cmpp1 = eventForm.CheckBoxes.AddToPane(
                    Panelevel.Planning, Checkbox.OptionOrdreMultipleChange, string.Empty, Userdatasource.OptionOrderMultipleChange, 20);
                B1CheckBox cmpp2 = eventForm.CheckBoxes.AddToPane(
                    Panelevel.Planning, Checkbox.OptionMinimumOrderQtyChange, string.Empty, Userdatasource.OptionMinimumOrderQtyChange, 20);
                B1CheckBox cmpp3 = eventForm.CheckBoxes.AddToPane(
                    Panelevel.Planning, Checkbox.OptionLeadTimeChange, string.Empty, Userdatasource.OptionLeadTimeChange, 20);

                // Factor change checkboxes follow the same pattern as the other change flags.
                B1CheckBox cmpur1 = eventForm.CheckBoxes.AddToPane(
                    Panelevel.Purchase, Checkbox.OptionPurchaseFactor1Change, string.Empty, Userdatasource.OptionPurchaseFactor1Change, 20);
                B1CheckBox cmpur2 = eventForm.CheckBoxes.AddToPane(
                    Panelevel.Purchase, Checkbox.OptionPurchaseFactor2Change, string.Empty, Userdatasource.OptionPurchaseFactor2Change, 20);
                B1CheckBox cmpur3 = eventForm.CheckBoxes.AddToPane(
                    Panelevel.Purchase, Checkbox.OptionPurchaseFactor3Change, string.Empty, Userdatasource.OptionPurchaseFactor3Change, 20);
                B1CheckBox cmpur4 = eventForm.CheckBoxes.AddToPane(
                    Panelevel.Purchase, Checkbox.OptionPurchaseFactor4Change, string.Empty, Userdatasource.OptionPurchaseFactor4Change, 20);

                B1CheckBox cmsal1 = eventForm.CheckBoxes.AddToPane(
                    Panelevel.Sales, Checkbox.OptionSalesFactor1Change, string.Empty, Userdatasource.OptionSalesFactor1Change, 20);
                B1CheckBox cmsal2 = eventForm.CheckBoxes.AddToPane(
                    Panelevel.Sales, Checkbox.OptionSalesFactor2Change, string.Empty, Userdatasource.OptionSalesFactor2Change, 20);
                B1CheckBox cmsal3 = eventForm.CheckBoxes.AddToPane(
                    Panelevel.Sales, Checkbox.OptionSalesFactor3Change, string.Empty, Userdatasource.OptionSalesFactor3Change, 20);
                B1CheckBox cmsal4 = eventForm.CheckBoxes.AddToPane(
                    Panelevel.Sales, Checkbox.OptionSalesFactor4Change, string.Empty, Userdatasource.OptionSalesFactor4Change, 20);

                // Buttons
                B1Button buttonNew = eventForm.Buttons.Add(Button.SaveCondition, Translation.SaveCondition, 80, 14);
                // Find is 60 wide and 30 tall, so it spans both rows of the condition area, beside
                // Save and Delete.
                B1Button buttonFind = eventForm.Buttons.Add(Button.Find, "&" + SboTranslation.Find, 60, 30);
                B1Button buttonDelete = eventForm.Buttons.Add(Button.DeleteCondition, Translation.DeleteCondition, 80, 14);
                // Pane 7 is Panelevel.Properties, so the three all-properties buttons show only
                // with the properties grid.
                B1Button buttonYesToAllProperties = eventForm.Buttons.AddToPane(7, Button.YesToAllProperties, Translation.AllYes);
                B1Button buttonNoToAllProperties = eventForm.Buttons.AddToPane(7, Button.NoToAllProperties, Translation.AllNo);
                B1Button buttonIgnoreToAllProperties = eventForm.Buttons.AddToPane(7, Button.IgnoreToAllProperties, Translation.AllIgnore);
                // Pane 9 is Panelevel.Special. The delete-selected-items button is the only item
                // placed there.
                B1Button buttonUpdate = eventForm.Buttons.AddToPane(9, Button.DeleteSelectedItems, Translation.DeleteSelectedItems, 475);
                B1Button b1 = eventForm.Buttons.AddBottomRight(Button.ResetAllSettings, Translation.ResetAllSelectedSettings, 200);
                // The OK-style button uses the Execute UID, which EventItem handles as the update
                // action.
                B1Button b2 = eventForm.Buttons.AddOk(Button.Execute, Translation.Execute);
                B1Button b3 = eventForm.Buttons.AddCancel();

                // Result
                B1DataTable datatableResult = eventForm.DataTables.Add(DataTable.Result.Uid);
                // Column UIDs equal the SQL aliases in FindItems. The code column is 15 characters
                // wide here.
                datatableResult.Columns.Add(DataTable.Result.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
                datatableResult.Columns.Add(DataTable.Result.Columns.Code, BoFieldsType.ft_AlphaNumeric, 15);
                datatableResult.Columns.Add(DataTable.Result.Columns.Name, BoFieldsType.ft_AlphaNumeric, 100);

                // Result grid
                B1Grid gridResult = eventForm.Grids.Add(Grid.Result, datatableResult, 400, 415, BoMatrixSelect.ms_None);

                // Properties
                B1DataTable datatableProperty = eventForm.DataTables.Add(DataTable.Properties.Uid);
                // The property number is an integer, and the value is alphanumeric with size 8
                // because the combo keys are strings such as -999.
                datatableProperty.Columns.Add(DataTable.Properties.Columns.Property, BoFieldsType.ft_Integer, 11);
                datatableProperty.Columns.Add(DataTable.Properties.Columns.PropertyName, BoFieldsType.ft_AlphaNumeric, 50);
                datatableProperty.Columns.Add(DataTable.Properties.Columns.Value, BoFieldsType.ft_AlphaNumeric, 8);
                // The properties grid lives on pane 7 and has no row selection.
                B1Grid gridProperties = eventForm.Grids.AddToPane(7, Grid.Properties, datatableProperty, 400, 390, BoMatrixSelect.ms_None);

                // Udf 
                B1DataTable datatableUdf = eventForm.DataTables.Add(DataTable.Udf.Uid);
                // UDF metadata columns are added beside the visible alias, description, change and
                // value columns. FormatUdfGrid hides the metadata columns later.
                datatableUdf.Columns.Add(DataTable.Udf.Columns.UdfAlias, BoFieldsType.ft_AlphaNumeric, 20);
                datatableUdf.Columns.Add(DataTable.Udf.Columns.UdfDescription, BoFieldsType.ft_AlphaNumeric, 100);
                datatableUdf.Columns.Add(DataTable.Udf.Columns.UdfChange, BoFieldsType.ft_AlphaNumeric, 1);
                datatableUdf.Columns.Add(DataTable.Udf.Columns.Value, BoFieldsType.ft_AlphaNumeric, 100);
                datatableUdf.Columns.Add(DataTable.Udf.Columns.Table, BoFieldsType.ft_AlphaNumeric, 20);
                datatableUdf.Columns.Add(DataTable.Udf.Columns.UdfEditType, BoFieldsType.ft_AlphaNumeric, 20);
                datatableUdf.Columns.Add(DataTable.Udf.Columns.UdfId, BoFieldsType.ft_Integer, 11);
                datatableUdf.Columns.Add(DataTable.Udf.Columns.UdfLinkedTable, BoFieldsType.ft_AlphaNumeric, 20);
                datatableUdf.Columns.Add(DataTable.Udf.Columns.UdfSizeId, BoFieldsType.ft_Integer, 11);
                datatableUdf.Columns.Add(DataTable.Udf.Columns.UdfType, BoFieldsType.ft_AlphaNumeric, 20);
                // The UDF grid lives on pane 8, Panelevel.Udf.
                B1Grid gridUdf = eventForm.Grids.AddToPane(8, Grid.Udf, datatableUdf, 475, 390, BoMatrixSelect.ms_None);

                // Folders
                Dictionary<int, string> folderCaptions = new Dictionary<int, string>
                                                         {
                                                             { Panelevel.Header, Translation.Header },
                                                             { Panelevel.General, SboTranslation.General },
                                                             { Panelevel.Purchase, SboTranslation.Purchase },
                                                             { Panelevel.Sales, SboTranslation.Sales },
                                                             { Panelevel.Inventory, Translation.Inventory },
                                                             { Panelevel.Planning, Translation.Planning },
                                                             { Panelevel.Properties, SboTranslation.Properties },
                                                             { Panelevel.Udf, SboTranslation.Udf },
                                                             { Panelevel.Special, Translation.Special }
                                                         };

                // Creates one folder per pane number from Folder.Prefix. EventItem expects folder
                // UIDs of the form prefix, underscore and pane number.
                eventForm.Folders.AddRangeEx(Folder.Prefix, folderCaptions, 500, 400, 410, 50);

                // placing items
                sc.Move(5, 5);
                // The top area is laid out relative to the saved conditions label at (5, 5):
                // combo, name box and save button in one row, then the SQL label and box below,
                // then the status text and the result grid.
                cbCondition.PlaceRightTo(sc);
                edConditionName.PlaceRightTo(cbCondition);
                buttonNew.PlaceRightTo(edConditionName);
                s.PlaceBelow(sc);
                edConditionSql.PlaceRightTo(s);
                buttonDelete.PlaceBelow(buttonNew);
                buttonFind.PlaceRightTo(buttonNew);
                status.PlaceBelow(s, 10);
                gridResult.PlaceBelow(status);
                // The transactions checkbox sits right of the item with UID 2. EnableDisableItems
                // locks both during a run.
                cbUseTransactions.PlaceRightTo("2");
                // Every pane's first item starts at (420, 75), so all panes share one origin and
                // only the visible pane's items show there.
                header1.Move(420, 75);
                // The header labels and combos are passed in label-then-control pairs, starting
                // from header1's position.
                eventForm.PlaceItems(2, true, 15, 5, header1, cbHeader1, header2, cbHeader2, header3, cbHeader3, header4, cbHeader4, header5, cbHeader5, header6, cbHeader6);
                general1.Move(420, 75);
                eventForm.PlaceItems(2, true, 15, 5, general1, cbGeneral1, general2, cbGeneral2, general3, cbGeneral3, general4, cbGeneral4, general5, cbGeneral5);
                pv.Move(420, 75);

                // The purchase pane lists labels with their change checkboxes or combos. The edit
                // boxes are placed afterwards, right of each checkbox.
                eventForm.PlaceItems(2, true, 15, 5, pv, cm1, pu, cm2, pp, cm6, cu, cbpu1, ft, cbpu2, spf1, cmpur1, spf2, cmpur2, spf3, cmpur3, spf4, cmpur4);
                // A gap of 1 after each 20-wide checkbox gives the alignment worked out for the
                // 179-wide labels.
                ept1.PlaceRightTo(cm1, 1);
                ept2.PlaceRightTo(cm2, 1);
                ept3.PlaceRightTo(cm6, 1);
                ept4.PlaceRightTo(cmpur1, 1);
                ept5.PlaceRightTo(cmpur2, 1);
                ept6.PlaceRightTo(cmpur3, 1);
                ept7.PlaceRightTo(cmpur4, 1);

                su.Move(420, 75);
                // The sales pane follows the purchase pattern, with the tax group combo between
                // the packaging and factor rows.
                eventForm.PlaceItems(2, true, 15, 5, su, cm4, sp, cm7, st, cbsa1, ssf1, cmsal1, ssf2, cmsal2, ssf3, cmsal3, ssf4, cmsal4);
                epj2.PlaceRightTo(cm4, 1);
                epj3.PlaceRightTo(cm7, 1);
                epj4.PlaceRightTo(cmsal1, 1);
                epj5.PlaceRightTo(cmsal2, 1);
                epj6.PlaceRightTo(cmsal3, 1);
                epj7.PlaceRightTo(cmsal4, 1);

                inv.Move(420, 75);
                // The inventory pane mixes combo rows and checkbox rows in one sequence. Edit
                // boxes are attached to the checkbox rows afterwards.
                eventForm.PlaceItems(2, true, 15, 5, inv, cbiv1, iu, cmiv1, vm, cbiv2, wh, cbiv3, ir, cmiv2, im, cmiv3, ia, cmiv4, id, cmiv5);
                epiv1.PlaceRightTo(cmiv1, 1);
                epiv2.PlaceRightTo(cmiv2, 1);
                epiv3.PlaceRightTo(cmiv3, 1);
                epiv4.PlaceRightTo(cmiv4, 1);
                epiv5.PlaceRightTo(cmiv5, 1);

                pl.Move(420, 75);
                eventForm.PlaceItems(
                    2, true, 15, 5, pl, cbpp1, prov, cbpp2, og, cbpp3, o, cmpp1, mi, cmpp2, le, cmpp3);
                // The planning edit boxes are attached right of their change checkboxes, as in the
                // other panes.
                eppp1.PlaceRightTo(cmpp1, 1);
                eppp2.PlaceRightTo(cmpp2, 1);
                eppp3.PlaceRightTo(cmpp3, 1);
                // The properties grid takes the shared pane origin. The all-yes, all-no and
                // all-ignore buttons are placed relative to it.
                gridProperties.Move(420, 75);
                gridProperties.PlaceRelatedButtons(5, new[] { buttonYesToAllProperties, buttonNoToAllProperties, buttonIgnoreToAllProperties });

                // The UDF grid also sits at the pane origin, and the delete button on the special
                // pane sits a little lower at (420, 100).
                gridUdf.Move(420, 75);
                buttonUpdate.Move(420, 100);

                // Tab order
                eventForm.SetTabOrder(
                    new[] 
                    { 
                        Combobox.SavedCondition,
                        Edittext.ConditionName,
                        Edittext.ConditionSql,
                        Combobox.OptionInventoryItem,
                        Combobox.OptionSalesItem,
                        Combobox.OptionPurchaseItem,
                        Combobox.OptionFixedAssetItem,
                        Combobox.OptionItemType,
                        Combobox.OptionItemGroup,
                        Combobox.OptionManufacturer,
                        Combobox.OptionShippingType,
                        Combobox.OptionPhantomItem,
                        Combobox.OptionIssueMethod,
                        Combobox.OptionActiveInactive,
                        Edittext.OptionPreferredVendor,
                        Edittext.OptionPurchaseUoM,
                        Edittext.OptionPurchasePackagingUoM,
                        Combobox.OptionCustomsGroup,
                        Combobox.OptionTaxGroupPurchase,
                        Edittext.OptionPurchaseFactor1,
                        Edittext.OptionPurchaseFactor2,
                        Edittext.OptionPurchaseFactor3,
                        Edittext.OptionPurchaseFactor4,
                        Edittext.OptionSalesUoM,
                        Edittext.OptionSalesPackagingUoM,
                        Combobox.OptionTaxGroupSales,
                        Edittext.OptionSalesFactor1,
                        Edittext.OptionSalesFactor2,
                        Edittext.OptionSalesFactor3,
                        Edittext.OptionSalesFactor4,
                        Combobox.OptionSetGlAccountBy,
                        Edittext.OptionInventoryUoM,
                        Combobox.OptionValuationMethod,
                        Combobox.OptionManageByWh,
                        Edittext.OptionRequired,
                        Edittext.OptionMinimum,
                        Edittext.OptionMaximum,
                        Edittext.OptionDefaultWh,
                        Combobox.OptionPlanningMethod,
                        Combobox.OptionProcurementMethod,
                        Combobox.OptionOrderInterval,
                        Edittext.OptionOrdreMultiple,
                        Edittext.OptionMinimumOrderQty,
                        Edittext.OptionLeadTime
                    });

                // Add support for the Hebrew language
                eventForm.AddSupportForHebrewLanguage();

                // Save the design
                eventForm.SaveToXML();
            }

            // Returns either the loaded or the newly built design. OpenForm fills the values for
            // both.
            return eventForm;
        }

        /// <summary>
        /// Buttons.
        /// </summary>
        private struct Button
        {
            /// <summary>
            /// Button UIDs are used in EventItem dispatch, DesignForm and EnableDisableItems, so a
            /// change must stay consistent across all three.
            /// </summary>
            public const string SaveCondition = "BOY_3";
            public const string DeleteCondition = "BOY_4";
            public const string Find = "BOY_5";
            public const string Execute = "BOY_14";
            public const string YesToAllProperties = "BOY_126";
            public const string NoToAllProperties = "BOY_127";
            public const string IgnoreToAllProperties = "BOY_129";
            public const string DeleteSelectedItems = "BOY_130";
            public const string ResetAllSettings = "BOY_152";
        }

        /// <summary>
        /// Checkbox options.
        /// </summary>
        private struct Checkbox
        {
            /// <summary>
            /// The transactions checkbox. Its Y/N source decides whether update and delete run with
            /// transactions.
            /// </summary>
            public const string UseTransactions = "BOY_15";

            public const string OptionPreferredVendorChange = "BOY_81";
            public const string OptionPurchaseUoMChange = "BOY_82";
            public const string OptionSalesUoMChange = "BOY_83";
            public const string OptionPurchasePackagingUoMChange = "BOY_84";
            public const string OptionSalesPackagingUoMChange = "BOY_85";
            public const string OptionInventoryUoMChange = "BOY_86";
            public const string OptionRequiredChange = "BOY_87";
            public const string OptionMinimumChange = "BOY_88";
            public const string OptionMaximumChange = "BOY_89";
            public const string OptionDefaultWhChange = "BOY_90";
            public const string OptionOrdreMultipleChange = "BOY_91";
            public const string OptionMinimumOrderQtyChange = "BOY_92";
            public const string OptionLeadTimeChange = "BOY_93";

            /// <summary>
            /// Change checkboxes for the purchase factors. Their bound sources are read as
            /// booleans.
            /// </summary>
            public const string OptionPurchaseFactor1Change = "BOY_CK1";
            public const string OptionPurchaseFactor2Change = "BOY_CK2";
            public const string OptionPurchaseFactor3Change = "BOY_CK3";
            public const string OptionPurchaseFactor4Change = "BOY_CK4";

            public const string OptionSalesFactor1Change = "BOY_CK5";
            public const string OptionSalesFactor2Change = "BOY_CK6";
            public const string OptionSalesFactor3Change = "BOY_CK7";
            public const string OptionSalesFactor4Change = "BOY_CK8";
        }

        /// <summary>
        /// Combobox options.
        /// </summary>
        private struct Combobox
        {
            /// <summary>
            /// The saved conditions combo. Selecting an entry fills the name and SQL boxes through
            /// EventItem.
            /// </summary>
            public const string SavedCondition = "BOY_8";

            public const string OptionInventoryItem = "BOY_63";
            public const string OptionSalesItem = "BOY_64";
            public const string OptionPurchaseItem = "BOY_65";
            public const string OptionFixedAssetItem = "BOY_66";
            public const string OptionItemType = "BOY_67";
            public const string OptionItemGroup = "BOY_68";
            public const string OptionManufacturer = "BOY_69";
            public const string OptionShippingType = "BOY_70";
            public const string OptionPhantomItem = "BOY_71";
            public const string OptionIssueMethod = "BOY_72";
            public const string OptionCustomsGroup = "BOY_73";
            public const string OptionTaxGroupPurchase = "BOY_74";
            public const string OptionTaxGroupSales = "BOY_75";
            public const string OptionSetGlAccountBy = "BOY_76";
            public const string OptionValuationMethod = "BOY_77";
            public const string OptionPlanningMethod = "BOY_78";
            public const string OptionProcurementMethod = "BOY_79";
            public const string OptionOrderInterval = "BOY_80";
            public const string OptionManageByWh = "BOY_150";

            public const string OptionActiveInactive = "BOY_154";
        }

        /// <summary>
        /// Datatables.
        /// </summary>
        private struct DataTable
        {
            /// <summary>
            /// Result.
            /// </summary>
            public struct Result
            {
                /// <summary>
                /// UID of the result data table, which FindItems refills and GetSelectedItems
                /// reads.
                /// </summary>
                public const string Uid = "BOY_10";

                public struct Columns
                {
                    /// <summary>
                    /// These three must equal the SQL aliases in FindItems, and Include must equal
                    /// the literal column in EventItem's select-all check.
                    /// </summary>
                    public const string Include = "BOY_10e";
                    public const string Code = "BOY_10a";
                    public const string Name = "BOY_10b";
                }
            }

            /// <summary>
            /// Properties.
            /// </summary>
            public struct Properties
            {
                /// <summary>
                /// UID of the properties data table, which ChangeAllPropertyValues and Execute read
                /// by row.
                /// </summary>
                public const string Uid = "BOY_124";

                public struct Columns
                {
                    /// <summary>
                    /// The property name is shown. The number is hidden but becomes the dictionary
                    /// key in Execute.
                    /// </summary>
                    public const string PropertyName = "BOY_124a";
                    public const string Property = "BOY_124b";
                    public const string Value = "BOY_124c";
                }
            }

            /// <summary>
            /// Udfs.
            /// </summary>
            public struct Udf
            {
                /// <summary>
                /// UID of the UDF data table filled by PopulateUdf.
                /// </summary>
                public const string Uid = "BOY_125";

                public struct Columns
                {
                    /// <summary>
                    /// Most of these columns carry metadata used only to rebuild Udf objects. Only
                    /// Value and UdfChange are entered by the user.
                    /// </summary>
                    public const string Table = "BOY_125a";
                    public const string UdfId = "BOY_125b";
                    public const string UdfDescription = "BOY_125c";
                    public const string UdfAlias = "BOY_125d";
                    public const string UdfType = "BOY_125e";
                    public const string UdfEditType = "BOY_125f";
                    public const string UdfSizeId = "BOY_125g";
                    public const string UdfLinkedTable = "BOY_125h";
                    public const string Value = "BOY_125i";
                    public const string UdfChange = "BOY_125j";
                }
            }
        }

        /// <summary>
        /// Edittexts.
        /// </summary>
        private struct Edittext
        {
            /// <summary>
            /// The SQL and name boxes. Both are bound to user data sources that the condition
            /// methods read and clear.
            /// </summary>
            public const string ConditionSql = "BOY_6";
            public const string ConditionName = "BOY_7";

            public const string OptionPreferredVendor = "BOY_50";
            public const string OptionPurchaseUoM = "BOY_51";
            public const string OptionSalesUoM = "BOY_52";
            public const string OptionPurchasePackagingUoM = "BOY_53";
            public const string OptionSalesPackagingUoM = "BOY_54";
            public const string OptionInventoryUoM = "BOY_55";
            public const string OptionRequired = "BOY_56";
            public const string OptionMinimum = "BOY_57";
            public const string OptionMaximum = "BOY_58";
            public const string OptionDefaultWh = "BOY_59";
            public const string OptionOrdreMultiple = "BOY_60";
            public const string OptionMinimumOrderQty = "BOY_61";
            public const string OptionLeadTime = "BOY_62";

            /// <summary>
            /// Edit boxes for the purchase factors, all with SuppressZeros set.
            /// </summary>
            public const string OptionPurchaseFactor1 = "BOY_E1";
            public const string OptionPurchaseFactor2 = "BOY_E2";
            public const string OptionPurchaseFactor3 = "BOY_E3";
            public const string OptionPurchaseFactor4 = "BOY_E4";

            public const string OptionSalesFactor1 = "BOY_E5";
            public const string OptionSalesFactor2 = "BOY_E6";
            public const string OptionSalesFactor3 = "BOY_E7";
            public const string OptionSalesFactor4 = "BOY_E8";
        }

        /// <summary>
        /// Folder prefix.
        /// </summary>
        private struct Folder
        {
            /// <summary>
            /// Folder UIDs are this prefix, an underscore and a pane number.
            /// </summary>
            public const string Prefix = "BOY_18";
        }

        /// <summary>
        /// Grids.
        /// </summary>
        private struct Grid
        {
            /// <summary>
            /// The result grid UID matches the literal in EventItem's select-all check.
            /// </summary>
            public const string Result = "BOY_9";
            public const string Properties = "BOY_122";
            public const string Udf = "BOY_123";
        }

        /// <summary>
        /// Panels / tabs.
        /// </summary>
        private struct Panelevel
        {
            /// <summary>
            /// Pane numbers act as form pane levels and are part of folder UIDs. Properties, Udf
            /// and Special also appear as the literals 7, 8 and 9 in DesignForm.
            /// </summary>
            public const int Header = 1;
            public const int General = 2;
            public const int Purchase = 3;
            public const int Sales = 4;
            public const int Inventory = 5;
            public const int Planning = 6;
            public const int Properties = 7;
            public const int Udf = 8;
            public const int Special = 9;
        }

        /// <summary>
        /// Statictexts.
        /// </summary>
        private struct StaticText
        {
            /// <summary>
            /// Label UIDs. Only Status is updated after design, by FindItems.
            /// </summary>
            public const string SavedConditions = "BOY_1";
            public const string ConditionsSql = "BOY_2";
            public const string Status = "BOY_17";

            public const string OptionInventoryItem = "BOY_19";
            public const string OptionSalesItem = "BOY_20";
            public const string OptionPurchaseItem = "BOY_21";
            public const string OptionFixedAssetItem = "BOY_22";
            public const string OptionItemType = "BOY_23";
            public const string OptionItemGroup = "BOY_24";
            public const string OptionManufacturer = "BOY_25";
            public const string OptionShippingType = "BOY_26";
            public const string OptionPhantomItem = "BOY_27";
            public const string OptionIssueMethod = "BOY_28";
            public const string OptionCustomsGroup = "BOY_29";
            public const string OptionTaxGroupPurchase = "BOY_30";
            public const string OptionTaxGroupSales = "BOY_31";
            public const string OptionPreferredVendor = "BOY_32";
            public const string OptionPurchaseUoM = "BOY_33";
            public const string OptionSalesUoM = "BOY_34";
            public const string OptionPurchasePackagingUoM = "BOY_35";
            public const string OptionSalesPackagingUoM = "BOY_36";
            public const string OptionSetGlAccountBy = "BOY_37";
            public const string OptionValuationMethod = "BOY_38";
            public const string OptionPlanningMethod = "BOY_39";
            public const string OptionProcurementMethod = "BOY_40";
            public const string OptionOrderInterval = "BOY_41";
            public const string OptionInventoryUoM = "BOY_42";
            public const string OptionRequired = "BOY_43";
            public const string OptionMinimum = "BOY_44";
            public const string OptionMaximum = "BOY_45";
            public const string OptionDefaultWh = "BOY_46";
            public const string OptionOrdreMultiple = "BOY_47";
            public const string OptionMinimumOrderQty = "BOY_48";
            public const string OptionLeadTime = "BOY_49";
            public const string OptionManageByWh = "BOY_149";

            public const string OptionActiveInactive = "BOY_155";

            public const string OptionPurchaseFactor1 = "BOY_S1";
            public const string OptionPurchaseFactor2 = "BOY_S2";
            public const string OptionPurchaseFactor3 = "BOY_S3";
            public const string OptionPurchaseFactor4 = "BOY_S4";

            public const string OptionSalesFactor1 = "BOY_S5";
            public const string OptionSalesFactor2 = "BOY_S6";
            public const string OptionSalesFactor3 = "BOY_S7";
            public const string OptionSalesFactor4 = "BOY_S8";
        }

        /// <summary>
        /// Userdatasources.
        /// </summary>
        private struct Userdatasource
        {
            /// <summary>
            /// The condition sources hold the selected key, the SQL text and the name text.
            /// </summary>
            public const string SavedCondition = "BOY_11";
            public const string ConditionSql = "BOY_12";
            public const string ConditionName = "BOY_13";

            public const string UseTransactions = "BOY_16";

            /// <summary>
            /// The option sources are read in Execute and DesignForm binds them to controls, so
            /// each UID must stay unique on the form.
            /// </summary>
            public const string OptionInventoryItem = "BOY_94";
            public const string OptionSalesItem = "BOY_95";
            public const string OptionPurchaseItem = "BOY_96";
            public const string OptionFixedAssetItem = "BOY_97";
            public const string OptionItemType = "BOY_98";
            public const string OptionItemGroup = "BOY_99";
            public const string OptionManufacturer = "BOY_100";
            public const string OptionShippingType = "BOY_101";
            public const string OptionPhantomItem = "BOY_102";
            public const string OptionIssueMethod = "BOY_103";
            public const string OptionCustomsGroup = "BOY_104";
            public const string OptionTaxGroupPurchase = "BOY_105";
            public const string OptionTaxGroupSales = "BOY_106";
            public const string OptionPreferredVendor = "BOY_107";
            public const string OptionPurchaseUoM = "BOY_108";
            public const string OptionSalesUoM = "BOY_109";
            public const string OptionPurchasePackagingUoM = "BOY_110";
            public const string OptionSalesPackagingUoM = "BOY_111";
            public const string OptionPreferredVendorChange = "BOY_112";
            public const string OptionPurchaseUoMChange = "BOY_113";
            public const string OptionSalesUoMChange = "BOY_114";
            public const string OptionPurchasePackagingUoMChange = "BOY_115";
            public const string OptionSalesPackagingUoMChange = "BOY_116";
            public const string OptionSetGlAccountBy = "BOY_117";
            public const string OptionValuationMethod = "BOY_118";
            public const string OptionManageByWh = "BOY_151";
            public const string OptionPlanningMethod = "BOY_119";
            public const string OptionProcurementMethod = "BOY_131";
            public const string OptionOrderInterval = "BOY_132";
            public const string OptionInventoryUoM = "BOY_133";
            public const string OptionRequired = "BOY_134";
            public const string OptionMinimum = "BOY_135";
            public const string OptionMaximum = "BOY_136";
            public const string OptionDefaultWh = "BOY_137";
            public const string OptionOrderMultiple = "BOY_138";
            public const string OptionMinimumOrderQty = "BOY_139";
            public const string OptionLeadTime = "BOY_140";
            public const string OptionInventoryUoMChange = "BOY_141";
            public const string OptionRequiredChange = "BOY_142";
            public const string OptionMinimumChange = "BOY_143";
            public const string OptionMaximumChange = "BOY_144";
            public const string OptionDefaultWhChange = "BOY_145";
            public const string OptionOrderMultipleChange = "BOY_146";
            public const string OptionMinimumOrderQtyChange = "BOY_147";
            public const string OptionLeadTimeChange = "BOY_148";

            public const string OptionActiveInactive = "BOY_153";

            /// <summary>
            /// Factor value and flag sources: U1 to U4 purchase values, U9 to U12 sales values, U5
            /// to U8 purchase flags, U13 to U16 sales flags.
            /// </summary>
            public const string OptionPurchaseFactor1 = "BOY_U1";
            public const string OptionPurchaseFactor2 = "BOY_U2";
            public const string OptionPurchaseFactor3 = "BOY_U3";
            public const string OptionPurchaseFactor4 = "BOY_U4";

            public const string OptionSalesFactor1 = "BOY_U9";
            public const string OptionSalesFactor2 = "BOY_U10";
            public const string OptionSalesFactor3 = "BOY_U11";
            public const string OptionSalesFactor4 = "BOY_U12";

            public const string OptionPurchaseFactor1Change = "BOY_U5";
            public const string OptionPurchaseFactor2Change = "BOY_U6";
            public const string OptionPurchaseFactor3Change = "BOY_U7";
            public const string OptionPurchaseFactor4Change = "BOY_U8";

            public const string OptionSalesFactor1Change = "BOY_U13";
            public const string OptionSalesFactor2Change = "BOY_U14";
            public const string OptionSalesFactor3Change = "BOY_U15";
            public const string OptionSalesFactor4Change = "BOY_U16";
        }
    }
}
