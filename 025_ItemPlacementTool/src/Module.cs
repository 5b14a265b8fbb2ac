/*
 * Applies stored per-form layout configurations to SAP Business One forms as they load, and
 * collects the data that drives that layout. EventItem is the main dispatcher for item events.
 * Before-load events apply item placement and a universal function, action-success events resize
 * the form, and UDO forms get all three steps once they become visible. Add-on forms take the same
 * route through EventExternal. Combo boxes bound to a user-defined table get a "Define new" flow
 * that opens the table's form and later puts the new code back into the combo, with state kept in
 * instance fields between the two events. The overrides also register the event filter, the
 * tables, fields and UDO, the menu item, help texts and the feedback figures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SAPbouiCOM;
using SAPbobsCOM;
using SBO.DI.Metadata;
using SBO.Enviroment;
using SBO.UI;
using SBO.QuariFen.Model;
using ItemPlacementTool.Control;
using ItemPlacementTool.Model;
using ItemPlacementTool.View;
using SBO.Businesslogic;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using Metadata = SBO.DI.Metadata;

namespace ItemPlacementTool
{
    /// <summary>
    /// Add-on module whose overrides are called by the ModuleAdapter base. Every handler looks up
    /// the configuration for the form type and the current user through ConfigurationController and
    /// does nothing when none is found.
    /// </summary>
    public class Module : ModuleAdapter
    {
        #region Addon specific things
        /// <summary>
        /// Uid of the user datasource added to the opened user-defined table form. It holds the uid
        /// of the parent combo box that asked for "Define new".
        /// </summary>
        private const string CurrentUdtUdsParentComboUid = "BOY_PCOMBO";
        /// <summary>
        /// Uid of the companion user datasource. It holds the UniqueID of the parent form, so the
        /// new value can be written back to that exact form instance.
        /// </summary>
        private const string CurrentUdtUdsParentFormUid = "BOY_PFORM";
        #endregion

        /// <summary>
        /// On-the-fly mode switch, shared through static state. When true for a superuser,
        /// SetupEventFilter also registers et_CLICK, and EventItem sends label clicks on
        /// OnTheFlyFormType to CollectOnTheFlyData.
        /// </summary>
        public static bool OnTheFly;
        /// <summary>
        /// Form types filled in by SetupData. The list is null until SetupData has run.
        /// </summary>
        public static List<string> OnTheFlyExceptions;
        /// <summary>
        /// The only form type whose label clicks are collected while OnTheFly is true. An empty
        /// string matches no real form type.
        /// </summary>
        public static string OnTheFlyFormType = string.Empty;
        /// <summary>
        /// Decides whether a clicked label positions a new UDF item or moves existing system items.
        /// The default is MoveField.
        /// </summary>
        public static OnTheFlyType OnTheFlyType = OnTheFlyType.MoveField;
        /// <summary>
        /// Decides whether the target lands above or below the clicked label. The default is Below.
        /// </summary>
        public static OnTheFlyPlacementType OnTheFlyPlacementType = OnTheFlyPlacementType.Below;

        /// <summary>
        /// Form type of the user-defined table form opened through "Define new". While it is
        /// non-null, EventItem watches that form type for the OK press and for the form closing.
        /// </summary>
        private string _currentUdtFormTypeThatIsSelectingCombobox;
        /// <summary>
        /// Code read from the table form's matrix before its update press.
        /// DefineNewSelectValueBackAfter consumes it, and both it and the close branch reset it to
        /// null.
        /// </summary>
        private string _currentUdtFormTypeThatIsSelectingComboboxValue;
        /// <summary>
        /// Combo value captured before a combo select. The after-select handler restores it when
        /// the user chose "Define new", so the parent combo does not stay on the "-DefNew-" entry.
        /// </summary>
        private string _previouslySelectedValue;
        /// <summary>
        /// Toggle used to act on only every second qualifying UDO visibility event. Events 1 and 3
        /// are skipped, events 2 and 4 apply the configuration.
        /// </summary>
        private bool _firstEvent = true;

        #region Constructors and destructors

        public Module(AddonData addonData) : base(addonData)
        {
        }

        #endregion

        /// <summary>
        /// Builds usage statistics over all stored configurations, whatever the user. Each entry
        /// uses Operation.Overwrite, so the figures replace earlier reported values rather than
        /// adding to them.
        /// </summary>
        public override FeedbackModule ReportFeedback()
        {
            FeedbackModule feedbackModule = new FeedbackModule("BOY_IPT", "Item Placement Tool");

            // Averages and maxima stay 0 when no configuration has any lines of that kind.
            var systemLinesAverage = 0;
            var udfLinesAverage = 0;

            var systemLinesMax = 0;
            var udfLinesMax = 0;

            var configs = ConfigurationController.GetConfigurations();

            // Average and Max are only evaluated when at least one configuration has lines, so
            // they never see an empty set. Configurations with zero lines still count in the
            // average: counts 0 and 4 give 2.
            if (configs.Any(c => c.SystemLines.Count != 0))
            {
                // Convert.ToInt32 on the double average rounds to the nearest integer, with halves
                // going to the even number. Counts 1 and 2 give 1.5, reported as 2. Counts 2 and 3
                // give 2.5, also reported as 2.
                systemLinesAverage = System.Convert.ToInt32(configs.Average(c => c.SystemLines.Count()));
                systemLinesMax = configs.Select(config => config.SystemLines.Count()).Max();
            }

            if (configs.Any(c => c.UdfLines.Count != 0))
            {
                udfLinesAverage = System.Convert.ToInt32(configs.Average(c => c.UdfLines.Count()));
                udfLinesMax = configs.Max(x => x.UdfLines.Count);
            }

            // Each count is over the full configuration list. A configuration can appear in
            // several counts, for example both Uf Count and Dev Mode Count.
            var overrideDescriptionCount = configs.Count(c => c.UseDescriptionAsFormTitle);
            var codeModeCount = configs.Count(c => c.RenderMode == RenderMode.Code);
            var xmlModeCount = configs.Count(c => c.RenderMode == RenderMode.Xml);
            var ufCount = configs.Count(c => !string.IsNullOrEmpty(c.UniversalFunction));
            var devModeCount = configs.Count(c => c.DevelopmentMode);

            feedbackModule.AddEntry(new ModuleEntry("Number of configurations", configs.Count(), Operation.Overwrite));
            // Add-on windows are counted as the configurations whose FormType SystemFormController
            // does not report as a system form.
            feedbackModule.AddEntry(new ModuleEntry("Number of configurations on add-on windows", configs.Where(c => !SystemFormController.IsSystemForm(c.FormType)).Count(), Operation.Overwrite));
            feedbackModule.AddEntry(new ModuleEntry("Override Description Count", overrideDescriptionCount, Operation.Overwrite));
            feedbackModule.AddEntry(new ModuleEntry("Code Mode Count", codeModeCount, Operation.Overwrite));
            feedbackModule.AddEntry(new ModuleEntry("Xml Mode Count", xmlModeCount, Operation.Overwrite));
            feedbackModule.AddEntry(new ModuleEntry("Uf Count", ufCount, Operation.Overwrite));
            feedbackModule.AddEntry(new ModuleEntry("Dev Mode Count", devModeCount, Operation.Overwrite));
            feedbackModule.AddEntry(new ModuleEntry("Average System Lines", systemLinesAverage, Operation.Overwrite));
            feedbackModule.AddEntry(new ModuleEntry("Average Udf Lines", udfLinesAverage, Operation.Overwrite));
            feedbackModule.AddEntry(new ModuleEntry("Max System Lines", systemLinesMax, Operation.Overwrite));
            feedbackModule.AddEntry(new ModuleEntry("Max Udf Lines", udfLinesMax, Operation.Overwrite));

            return feedbackModule;
        }

        /// <summary>
        /// Dispatches every item event that passes the event filter. The first if/else chain is
        /// exclusive: form load before, form load success, UDO visibility, then combo select before
        /// and after. After it, independent checks handle debug clicks, the "Define new" return
        /// path and on-the-fly collection, so one event can trigger several of them.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs first, before any placement logic.
            base.EventItem(pVal, eventForm);

            // System forms.
            if (!pVal.FormTypeEx.StartsWith("UDO") && pVal.IsFormLoading(EventState.Before))
            {
                // Non-UDO forms get placement and the universal function before the form is shown.
                // The size change waits for the action-success branch below.
                InitiateItemPlacementToolBeforeAction(pVal, eventForm);
            }
            else if (!pVal.FormTypeEx.StartsWith("UDO") && pVal.IsFormLoading(EventState.ActionSuccess))
            {
                // The second half of the non-UDO load: only width and height are applied once the
                // form exists.
                InitiateItemPlacementToolActionSuccess(pVal, eventForm);
            }

            // UDO Forms.
            else if (pVal.FormTypeEx.StartsWith("UDO") && pVal.IsUdoFormVisible(EventState.After) || pVal.IsUdoFormVisible(EventState.ActionSuccess))
            {
                // The first qualifying UDO event returns early and flips the toggle. Only the next
                // one reaches the configuration code.
                if (_firstEvent)
                {
                    // We do this because the event-filter does not allow us to get special events in our events.
                    _firstEvent = false;
                    return;
                }

                // The toggle is reset before applying, so the following visibility event is
                // skipped again.
                _firstEvent = true;
                // Holding this instance's monitor keeps configuration application from overlapping
                // with the other Initiate handlers, which lock the same object.
                lock (this)
                {
                    var formtype = pVal.FormTypeEx;
                    // Looked up by FormTypeEx and the current user. A null result means no
                    // configuration applies, and the event passes untouched.
                    var config = ConfigurationController.GetConfigurations().GetConfigByFromType(formtype, UserInformation.CurrentUser.Username);
                    // Unlike the system-form route, the UDO route does placement, universal
                    // function and resize in one go, in that order.
                    if (config != null)
                    {
                        try
                        {
                            ItemPlacementToolController.ApplyConfiguration(eventForm, config);
                            ItemPlacementToolController.ActivateUniversalFunction(eventForm, config, AddonData, pVal);
                            ItemPlacementToolController.ApplyNewWidthAndheight(eventForm, config);
                        }
                        catch (Exception exception)
                        {
                            // Any failure in the three steps ends here. The exception text is
                            // appended to the translated status-bar message, and the form is
                            // unfrozen so it is not left frozen.
                            Notification.StatusbarError($"{LRF.Translation.OneOrMoreErrorsOccuredDuringWorkSetupOfTheItemPlacementToolCheckYourSettings} ({exception.Message})");
                            eventForm.UnFreeze();
                        }
                    }
                }
            }

            // Select New Value
            else if (pVal.EventType == BoEventTypes.et_COMBO_SELECT && pVal.BeforeAction && string.IsNullOrEmpty(pVal.ColUID) && pVal.ItemChanged && !pVal.InnerEvent)
            {
                // Only header combos changed by the user (no column uid, not an inner event) are
                // considered. The before-event remembers the current value.
                CheckForEventBeingADefineNewEventBefore(pVal, eventForm);
            }
            else if (pVal.EventType == BoEventTypes.et_COMBO_SELECT && pVal.ActionSuccess && string.IsNullOrEmpty(pVal.ColUID) && pVal.ItemChanged && !pVal.InnerEvent)
            {
                // The after-event checks whether the new value is the "-DefNew-" entry and, if so,
                // opens the related table's form.
                CheckForEventBeingADefineNewEventAfter(pVal, eventForm);
            }

            // Controls system-wide.
            if (pVal.EventType == BoEventTypes.et_CLICK && pVal.ActionSuccess)
            {
                // Shows debug details for any successful click, as long as the form's
                // configuration is in development mode.
                DisplayDebugInformation(pVal, eventForm);
            }

            // Select new value reverts
            if (_currentUdtFormTypeThatIsSelectingCombobox != null && pVal.FormTypeEx == _currentUdtFormTypeThatIsSelectingCombobox && pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Before))
            {
                // Before the update press on the table form, the code on the matrix's last visible
                // row is captured.
                DefineNewSelectValueBackBefore(eventForm);
            }
            else if (_currentUdtFormTypeThatIsSelectingCombobox != null && _currentUdtFormTypeThatIsSelectingComboboxValue != null && pVal.FormTypeEx == _currentUdtFormTypeThatIsSelectingCombobox && pVal.IsItemPressed("1", BoFormMode.fm_OK_MODE, EventState.ActionSuccess))
            {
                // Runs only if a code was captured, and only after the OK-mode press succeeded.
                // The captured code is then written back into the parent combo.
                DefineNewSelectValueBackAfter(eventForm);
            }
            else if (_currentUdtFormTypeThatIsSelectingCombobox != null && pVal.FormTypeEx == _currentUdtFormTypeThatIsSelectingCombobox && pVal.IsFormClosed())
            {
                // When the table form closes, all "Define new" tracking is cleared. Its event
                // filter entries are also removed, so that form type no longer reaches this module
                // through these registrations.
                _currentUdtFormTypeThatIsSelectingComboboxValue = null;
                // Both removals use the stored form type. It is set to null only afterwards, which
                // is why the assignment must come last.
                AddonEventFilter.RemoveFromCurrentEventFilter(BoEventTypes.et_ITEM_PRESSED, _currentUdtFormTypeThatIsSelectingCombobox);
                AddonEventFilter.RemoveFromCurrentEventFilter(BoEventTypes.et_FORM_UNLOAD, _currentUdtFormTypeThatIsSelectingCombobox);
                _currentUdtFormTypeThatIsSelectingCombobox = null;
            }
            // On-the-fly collection needs OnTheFly set, a match on OnTheFlyFormType and a
            // before-action click on an actual item, not on the form background.
            if (OnTheFly && pVal.FormTypeEx == OnTheFlyFormType && pVal.EventType == BoEventTypes.et_CLICK && pVal.BeforeAction && pVal.ItemUID != string.Empty)
            {
                // The clicked item becomes the anchor for the pending on-the-fly placement.
                CollectOnTheFlyData(pVal, eventForm);
            }
        }


        /// <summary>
        /// Reads the code entered in the table form, the form opened by
        /// CheckForEventBeingADefineNewEventAfter. An empty code leaves the stored value unchanged.
        /// </summary>
        private void DefineNewSelectValueBackBefore(B1Form eventForm)
        {
            // Matrix "3" and its "Code" column are the table form's line grid and key column.
            B1Matrix matrix = eventForm.Matrixes["3"];
            // VisualRowCount is used as the row index, so the value comes from the last visible
            // row, where a newly entered line sits.
            string value = matrix.Columns["Code"].GetValueAsString(matrix.VisualRowCount);

            if (!string.IsNullOrEmpty(value))
            {
                _currentUdtFormTypeThatIsSelectingComboboxValue = value;
            }
        }

        /// <summary>
        /// Puts the new code back into the parent form's combo box. The combo's valid values are
        /// rebuilt first, so the new entry exists before it is selected.
        /// </summary>
        private void DefineNewSelectValueBackAfter(B1Form eventForm)
        {
            try
            {
                // The stored code is copied and cleared at once, so a failure further down cannot
                // leave it behind for a later press.
                string br = _currentUdtFormTypeThatIsSelectingComboboxValue;
                _currentUdtFormTypeThatIsSelectingComboboxValue = null;

                // Both uids come from the user datasources that
                // CheckForEventBeingADefineNewEventAfter added to this table form.
                string udtParentComboUid = eventForm.UserDatasources[CurrentUdtUdsParentComboUid].ValueAsString;
                string udtParentFormUid = eventForm.UserDatasources[CurrentUdtUdsParentFormUid].ValueAsString;

                B1Form parentForm;
                // If the parent form has been closed in the meantime, nothing happens. No error is
                // shown either.
                if (B1Form.IsFormOpen(udtParentFormUid, false, out parentForm))
                {
                    // Here the combo is looked up on the parent form, not on the table form that
                    // raised the event.
                    B1ComboBox comboBox = parentForm.ComboBoxes[udtParentComboUid];

                    var formtype = parentForm.TypeEx;
                    var config = ConfigurationController.GetConfigurations().GetConfigByFromType(formtype, UserInformation.CurrentUser.Username);
                    if (config != null)
                    {
                        // Fix, for the old issue about not using the correct valid values
                        int validValuesCount = comboBox.InnerComboBox.ValidValues.Count;
                        // Each pass removes the entry at index 1, so count - 1 passes leave a
                        // single entry. For example, 5 entries take 4 removals and leave 1. A list
                        // with 0 or 1 entries is left unchanged.
                        for (int i = 1; i < validValuesCount; i++)
                        {
                            comboBox.InnerComboBox.ValidValues.Remove(1, BoSearchKey.psk_Index);
                        }

                        // Make sure we use the new valid values instead
                        List<UdfLine> udfLines = config.UdfLines;
                        // The UDF line is matched on the combo's UniqueID, which ties the combo
                        // back to the table and field it is bound to.
                        UdfLine udfLine = udfLines.FirstOrDefault(x => x.ItemUid == comboBox.UniqueID);
                        if (udfLine != null)
                        {
                            // The valid values are read fresh from the UDF definition, so a code
                            // added in the table form shows up in the list.
                            var validValues = UdfHelper.GetValidValuesFromUdf(udfLine.Table, udfLine.Field);
                            // "-DefNew-" goes back in as the last entry. The after-select handler
                            // compares against this value to recognize a "Define new" request.
                            ValidValuesHelper.AddFixedValidValueInTheEnd(new KeyValuePair<string, string>("-DefNew-", LRF.Translation.DefineNew), ref validValues);

                            // The fresh list is set on the combo first. The new code can only be
                            // selected once it is part of that list.
                            comboBox.SetValidValues(validValues);
                            // In find mode the rebuilt list is kept, but no value is selected.
                            if (parentForm.Mode != BoFormMode.fm_FIND_MODE)
                            {
                                comboBox.SelectByValue(br);
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Notification.StatusbarWarning("Could not select new value back: " + exception.Message);
            }
        }

        /// <summary>
        /// Remembers the combo's value before the selection changes. This only happens for
        /// configured combo UDF lines that point to a related user-defined table.
        /// </summary>
        private void CheckForEventBeingADefineNewEventBefore(B1ItemEvent pVal, B1Form eventForm)
        {
            var formtype = pVal.FormTypeEx;
            var config = ConfigurationController.GetConfigurations().GetConfigByFromType(formtype, UserInformation.CurrentUser.Username);
            if (config != null)
            {
                List<UdfLine> udfLines = config.UdfLines;
                // The first UDF line with the clicked item uid is used. Further lines with the
                // same uid are ignored.
                UdfLine udfLine = udfLines.FirstOrDefault(x => x.ItemUid == pVal.ItemUID);

                // "CB" lines are the combo-box kind. Other UDF line types never enter the "Define
                // new" flow.
                if (udfLine != null && udfLine.Type == "CB")
                {
                    // An empty related table means the field is not linked to a user-defined
                    // table. In that case there is no form to open, and nothing is stored.
                    string relatedTable = UdfHelper.GetRelatedTableOfUdf(udfLine.Table, udfLine.Field);

                    if (!string.IsNullOrEmpty(relatedTable))
                    {
                        B1ComboBox b1ComboBox = eventForm.ComboBoxes[pVal.ItemUID];
                        // This value is what the after-event restores when "-DefNew-" is chosen.
                        _previouslySelectedValue = b1ComboBox.SelectedValue;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the selection after it happened. If "-DefNew-" was chosen and the related table
        /// has a menu entry, it opens that table's form, restores the previous value and links the
        /// new form back to this combo.
        /// </summary>
        private void CheckForEventBeingADefineNewEventAfter(B1ItemEvent pVal, B1Form eventForm)
        {
            var formtype = pVal.FormTypeEx;
            var config = ConfigurationController.GetConfigurations().GetConfigByFromType(formtype, UserInformation.CurrentUser.Username);

            if (config != null)
            {
                List<UdfLine> udfLines = config.UdfLines;
                UdfLine udfLine = udfLines.FirstOrDefault(x => x.ItemUid == pVal.ItemUID);

                if (udfLine != null && udfLine.Type == "CB")
                {
                    string relatedTable = UdfHelper.GetRelatedTableOfUdf(udfLine.Table, udfLine.Field);
                    if (!string.IsNullOrEmpty(relatedTable))
                    {
                        // Check if user selected "Define new", then redirect the user to define it.
                        B1ComboBox b1ComboBox = eventForm.ComboBoxes[pVal.ItemUID];
                        string selectedValue = b1ComboBox.SelectedValue;
                        // Any other selected value is an ordinary choice and is left alone.
                        if (selectedValue == "-DefNew-")
                        {
                            // The menu uid is looked up from the related table name. If no menu is
                            // found, nothing happens, and the combo keeps showing "-DefNew-".
                            string menuUid = B1MenuItem.GetMenuUidFromUserdefinedTable(relatedTable);
                            if (!string.IsNullOrEmpty(menuUid))
                            {
                                // Activating the menu opens the table's form, which is then taken
                                // as the active form below.
                                B1MenuItem.ActivateMenuItem(menuUid);

                                // A null value, meaning no before-event was seen, becomes an empty
                                // string before it is selected.
                                if (_previouslySelectedValue == null)
                                {
                                    _previouslySelectedValue = string.Empty;
                                }
                                // Resets the parent combo to its old value, so the record does not
                                // keep the "-DefNew-" entry.
                                b1ComboBox.SelectByValue(_previouslySelectedValue);

                                // The form that is active right after the menu activation is
                                // treated as the table form for the rest of the flow.
                                B1Form currentActiveForm = B1Form.ActiveForm;

                                string activeFormTypeEx = currentActiveForm.TypeEx;
                                // These filter entries let the press and close events of the table
                                // form reach EventItem. The close branch removes them again.
                                AddonEventFilter.AddToCurrentEventFilter(BoEventTypes.et_ITEM_PRESSED, activeFormTypeEx);
                                AddonEventFilter.AddToCurrentEventFilter(BoEventTypes.et_FORM_UNLOAD, activeFormTypeEx);

                                // Short-text datasources of 20 characters on the table form. They
                                // carry the combo uid and the parent form uid to
                                // DefineNewSelectValueBackAfter.
                                B1UserDatasource uds = currentActiveForm.UserDatasources.Add(CurrentUdtUdsParentComboUid, BoDataType.dt_SHORT_TEXT, 20);
                                uds.ValueAsString = udfLine.ItemUid;

                                // The parent's UniqueID is stored rather than its type, so the
                                // value can find the exact form instance even when several are
                                // open.
                                B1UserDatasource uds2 = currentActiveForm.UserDatasources.Add(CurrentUdtUdsParentFormUid, BoDataType.dt_SHORT_TEXT, 20);
                                uds2.ValueAsString = eventForm.UniqueID;

                                // Setting this arms the return-path branches in EventItem for this
                                // form type.
                                _currentUdtFormTypeThatIsSelectingCombobox = activeFormTypeEx;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the clicked label as an anchor and writes positions into the OnTheFlyController
        /// items. It then cancels the click and saves through ConfigurationForm. Clicks on anything
        /// other than a static label only produce a warning.
        /// </summary>
        private static void CollectOnTheFlyData(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Item b1Item = eventForm.Items[pVal.ItemUID];
            // Only it_STATIC items are accepted, because the calculation needs a label as its
            // anchor.
            if (b1Item.Type == BoFormItemTypes.it_STATIC)
            {
                //We can only move labels...
                int width = b1Item.Width;
                int height = b1Item.Height;
                int left = b1Item.Left;
                int top = b1Item.Top;
                int fromPane = b1Item.FromPane;
                int toPane = b1Item.ToPane;

                // -1 marks "no linked data item". It is kept when the label's LinkTo is empty.
                int dataWidth = -1;
                int dataLeft = -1;

                // When the label is linked to a data item, that item's width and left edge are
                // used for the data part.
                if (b1Item.InnerItem.LinkTo != string.Empty)
                {
                    B1Item linkedTo = eventForm.Items[b1Item.InnerItem.LinkTo];
                    dataWidth = linkedTo.Width;
                    dataLeft = linkedTo.Left;
                }

                // The two modes share the anchor values but write to different OnTheFlyController
                // targets.
                switch (OnTheFlyType)
                {
                    case OnTheFlyType.AddUdfField:

                        // A new UDF item takes its label width and left edge from the clicked
                        // label. Its vertical position depends on the placement type.
                        OnTheFlyController.OnTheFlyUdfItem.LabelWidth = b1Item.Width;
                        OnTheFlyController.OnTheFlyUdfItem.Left = left;

                        switch (OnTheFlyPlacementType)
                        {
                            case OnTheFlyPlacementType.Above:
                                // With Above, a 1-pixel gap is left. For example, a label at top
                                // 100 and a UDF item height of 14 give 100 - 1 - 14 = 85.
                                OnTheFlyController.OnTheFlyUdfItem.Top = top - 1 - OnTheFlyController.OnTheFlyUdfItem.Height;
                                break;
                            case OnTheFlyPlacementType.Below:
                                // With Below, the item is placed 1 pixel under the label's bottom
                                // edge. A label at top 100 and height 14 gives 115.
                                OnTheFlyController.OnTheFlyUdfItem.Top = top + height + 1;
                                break;
                        }

                        // The data width becomes -1 when the clicked label has no linked item.
                        OnTheFlyController.OnTheFlyUdfItem.Width = dataWidth;
                        OnTheFlyController.OnTheFlyUdfItem.FromPane = fromPane;
                        OnTheFlyController.OnTheFlyUdfItem.ToPane = toPane;
                        break;

                    case OnTheFlyType.MoveField:

                        // Stays 0 if the placement type is neither Above nor Below.
                        int systemLabelTop = 0;
                        switch (OnTheFlyPlacementType)
                        {
                            case OnTheFlyPlacementType.Above:
                                // Uses the data item's height, or the clicked label's height when no
                                // data item is set.
                                systemLabelTop = top - 1 - (OnTheFlyController.OnTheFlySystemItemData?.Height ?? height);
                                break;
                            case OnTheFlyPlacementType.Below:
                                // With Below, the label and the data item both land 1 pixel under
                                // the clicked label. For example, top 100 and height 14 give 115.
                                systemLabelTop = top + height + 1;
                                break;
                        }

                        // Each moved part is only positioned if OnTheFlyController holds it. A
                        // null part is skipped.
                        if (OnTheFlyController.OnTheFlySystemItemData != null)
                        {
                            OnTheFlyController.OnTheFlySystemItemData.FromPane = fromPane;
                            OnTheFlyController.OnTheFlySystemItemData.ToPane = toPane;

                            // The data item is placed at the linked item's left edge when there is
                            // one.
                            if (dataLeft != -1)
                            {
                                OnTheFlyController.OnTheFlySystemItemData.Left = dataLeft;
                            }
                            else
                            {
                                // Without a linked item, the data item starts at the label's right
                                // edge. For example, left 10 and width 80 give 90.
                                OnTheFlyController.OnTheFlySystemItemData.Left = left + width;
                            }
                            OnTheFlyController.OnTheFlySystemItemData.Top = systemLabelTop;

                            // Without a linked item, the data item keeps its own width.
                            if (dataWidth != -1)
                            {
                                OnTheFlyController.OnTheFlySystemItemData.Width = dataWidth;
                            }
                        }

                        // The moved label takes the clicked label's left edge and width, and
                        // shares the same top as the data item.
                        if (OnTheFlyController.OnTheFlySystemItemLabel != null)
                        {
                            OnTheFlyController.OnTheFlySystemItemLabel.FromPane = fromPane;
                            OnTheFlyController.OnTheFlySystemItemLabel.ToPane = toPane;
                            OnTheFlyController.OnTheFlySystemItemLabel.Top = systemLabelTop;
                            OnTheFlyController.OnTheFlySystemItemLabel.Left = left;
                            OnTheFlyController.OnTheFlySystemItemLabel.Width = width;
                        }

                        if (OnTheFlyController.OnTheFlySystemItemLinkedButton != null)
                        {
                            OnTheFlyController.OnTheFlySystemItemLinkedButton.FromPane = fromPane;
                            OnTheFlyController.OnTheFlySystemItemLinkedButton.ToPane = toPane;
                            // The linked button sits 2 pixels lower than the label row.
                            OnTheFlyController.OnTheFlySystemItemLinkedButton.Top = systemLabelTop + 2;

                            // Position the right button, if any.
                            if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
                            {
                                if (OnTheFlyController.OnTheFlySystemItemData != null)
                                {
                                    // In left-to-right languages the linked button goes just left
                                    // of the data item, with a 1-pixel gap. For example, a data
                                    // item left of 200 and a button width of 12 give 200 - 12 - 1
                                    // = 187.
                                    OnTheFlyController.OnTheFlySystemItemLinkedButton.Left =
                                        OnTheFlyController.OnTheFlySystemItemData.Left -
                                        OnTheFlyController.OnTheFlySystemItemLinkedButton.Width - 1;
                                }
                            }
                            else
                            {
                                if (OnTheFlyController.OnTheFlySystemItemData != null)
                                {
                                    // In Hebrew the layout is mirrored, and the button goes 1
                                    // pixel past the data item's right edge. For example, 200 +
                                    // 100 + 1 = 301.
                                    OnTheFlyController.OnTheFlySystemItemLinkedButton.Left =
                                        OnTheFlyController.OnTheFlySystemItemData.Left +
                                        OnTheFlyController.OnTheFlySystemItemData.Width + 1;
                                }
                            }
                        }

                        // Position the left button, if any.
                        if (OnTheFlyController.OnTheFlySystemItemChooseButton != null)
                        {
                            // The choose button uses the label row's top, without the 2-pixel
                            // offset of the linked button.
                            OnTheFlyController.OnTheFlySystemItemChooseButton.FromPane = fromPane;
                            OnTheFlyController.OnTheFlySystemItemChooseButton.ToPane = toPane;
                            OnTheFlyController.OnTheFlySystemItemChooseButton.Top = systemLabelTop;
                            if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
                            {
                                if (OnTheFlyController.OnTheFlySystemItemData != null)
                                {
                                    // In left-to-right languages the choose button touches the
                                    // data item's right edge, with no gap. For example, 200 + 100
                                    // = 300.
                                    OnTheFlyController.OnTheFlySystemItemChooseButton.Left =
                                        OnTheFlyController.OnTheFlySystemItemData.Left +
                                        OnTheFlyController.OnTheFlySystemItemData.Width;
                                }
                            }
                            else
                            {
                                if (OnTheFlyController.OnTheFlySystemItemData != null)
                                {
                                    // In Hebrew the choose button ends exactly at the data item's
                                    // left edge. For example, a left of 200 and a width of 12 give
                                    // 188.
                                    OnTheFlyController.OnTheFlySystemItemChooseButton.Left =
                                        OnTheFlyController.OnTheFlySystemItemData.Left -
                                        OnTheFlyController.OnTheFlySystemItemChooseButton.Width;
                                }
                            }
                        }
                        break;
                }

                // BubbleEvent is set to false on this before-action click, so the form does not
                // also act on it.
                pVal.BubbleEvent = false;

                // The collected positions are saved right away, one save per accepted label click.
                ConfigurationForm.SaveOnTheFlyConfiguration(eventForm);
            }
            else
            {
                // Clicks on non-label items change nothing and only show this warning.
                Notification.StatusbarWarning(LRF.Translation.YouCanOnlyPlaceSomethingAboveOrBelowLabels);
            }
        }

        /// <summary>
        /// The before-load half for non-UDO forms. It runs for system forms, and for forms whose
        /// type is not supported for external events, so that those forms are still handled here.
        /// </summary>
        private void InitiateItemPlacementToolBeforeAction(B1ItemEvent pVal, B1Form eventForm)
        {
            // Holds the same monitor as the other configuration paths, so two applications do not
            // interleave.
            lock (this)
            {
                var formtype = pVal.FormTypeEx;
                var config = ConfigurationController.GetConfigurations().GetConfigByFromType(formtype, UserInformation.CurrentUser.Username);
                if (config != null)
                {
                    // Add-on forms that support external events are left to
                    // InitiateItemPlacementToolExternal, which applies all three steps there.
                    if (B1Form.IsSystemForm(formtype, eventForm) || !ExternalEventController.IsFormTypeSupportedForExternalEvents(formtype))
                    {
                        // System forms and unsupported External Forms uses these events.
                        try
                        {
                            ItemPlacementToolController.ApplyConfiguration(eventForm, config);
                            ItemPlacementToolController.ActivateUniversalFunction(eventForm, config, AddonData, pVal);
                        }
                        catch (Exception exception)
                        {
                            Notification.StatusbarError($"{LRF.Translation.OneOrMoreErrorsOccuredDuringWorkSetupOfTheItemPlacementToolCheckYourSettings} ({exception.Message})");
                            eventForm.UnFreeze();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The after-load half for the same forms. It only resizes, because placement already
        /// happened in the before-event.
        /// </summary>
        private void InitiateItemPlacementToolActionSuccess(B1ItemEvent pVal, B1Form eventForm)
        {
            lock (this)
            {
                var formtype = pVal.FormTypeEx;
                var config = ConfigurationController.GetConfigurations().GetConfigByFromType(formtype, UserInformation.CurrentUser.Username);
                if (config != null)
                {
                    // Uses the same condition as the before-load half, so resizing reaches exactly
                    // the forms that got placement.
                    if (B1Form.IsSystemForm(formtype, eventForm) || !ExternalEventController.IsFormTypeSupportedForExternalEvents(formtype))
                    {
                        try
                        {
                            // Resizing comes after the form has loaded. A failure here leaves the
                            // placement done earlier in place.
                            ItemPlacementToolController.ApplyNewWidthAndheight(eventForm, config);
                        }
                        catch (Exception exception)
                        {
                            Notification.StatusbarError($"{LRF.Translation.OneOrMoreErrorsOccuredDuringWorkSetupOfTheItemPlacementToolCheckYourSettings} ({exception.Message})");
                            eventForm.UnFreeze();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles add-on forms reported through external events. It runs only for non-system forms
        /// and applies placement, the external universal function and size in one pass.
        /// </summary>
        private void InitiateItemPlacementToolExternal(ExternalEvent pVal, B1Form eventForm)
        {
            lock (this)
            {
                var formtype = eventForm.TypeEx;
                var config = ConfigurationController.GetConfigurations().GetConfigByFromType(formtype, UserInformation.CurrentUser.Username);
                if (config != null)
                {
                    // System forms are excluded here because they are served by the item-event
                    // path.
                    if (!B1Form.IsSystemForm(formtype, eventForm))
                    {
                        try
                        {
                            // The order matches the UDO path: configuration, universal function,
                            // then width and height.
                            ItemPlacementToolController.ApplyConfiguration(eventForm, config);
                            ItemPlacementToolController.ActivateUniversalFunctionExternal(eventForm, config, AddonData, pVal);
                            ItemPlacementToolController.ApplyNewWidthAndheight(eventForm, config);
                        }
                        catch (Exception exception)
                        {
                            Notification.StatusbarError($"{LRF.Translation.OneOrMoreErrorsOccuredDuringWorkSetupOfTheItemPlacementToolCheckYourSettings} ({exception.Message})");
                            eventForm.UnFreeze();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The base handler runs first. Only the AddonFormLoaded event type is used; other external
        /// events only reach the base.
        /// </summary>
        public override void EventExternal(ExternalEvent pVal, B1Form eventForm)
        {
            base.EventExternal(pVal, eventForm);
            if (pVal.EventType == ExternalEventType.AddonFormLoaded)
            {
                InitiateItemPlacementToolExternal(pVal, eventForm);
            }
        }

        /// <summary>
        /// Shows the window size, form type, pane level, uid and geometry of the clicked item in
        /// the status bar. This happens only in development mode.
        /// </summary>
        private static void DisplayDebugInformation(B1ItemEvent pVal, B1Form eventForm)
        {
            // Clicks without an item uid, such as on the form background, show nothing.
            if (pVal.ItemUID != string.Empty)
            {
                var config = ConfigurationController.GetConfigurations().GetConfigByFromType(pVal.FormTypeEx, UserInformation.CurrentUser.Username);

                // Without a configuration for this form type and user, or with development mode
                // off, the click is ignored.
                if (config != null && config.DevelopmentMode)
                {
                    B1Item item = eventForm.Items[pVal.ItemUID];
                    Notification.StatusbarSuccess($"Window size: {eventForm.Width}x{eventForm.Height} | Formtype: {pVal.FormTypeEx} | " +
                                                  $"Panelevel: {item.FromPane} | " +
                                                  $"UID: {item.UniqueID} | {LRF.Translation.ItemWidth}: {item.Width} | {LRF.Translation.ItemHeight}: {item.Height} | {LRF.Translation.ItemLeft}: {item.Left} | {LRF.Translation.ItemTop}: {item.Top}");

                    // Force clean-up of form resources.
                    GC.Collect();
                }
            }
        }

        /// <summary>
        /// Rebuilds the module's event filter from scratch. It depends on the current user, the
        /// OnTheFly flag and the stored configurations at the time of the call, so later changes to
        /// these take effect only when the filter is built again.
        /// </summary>
        public override AddonEventFilter SetupEventFilter()
        {
            // Reset drops all earlier registrations, including those added at runtime by the
            // "Define new" flow.
            EventFilter.Reset();

            // Register menu clicks.
            EventFilter.Add(BoEventTypes.et_MENU_CLICK);

            // Right clicks, and on-the-fly clicks, are only registered for superusers. Other users
            // never receive these events unless one of the form-specific registrations below
            // covers them.
            if (UserInformation.CurrentUser.IsSuperUser)
            {
                // Register right clicks for superusers.
                EventFilter.Add(BoEventTypes.et_RIGHT_CLICK);

                // Only register clicks if on the fly is enabled.
                if (OnTheFly)
                {
                    // Registers clicks without a form list, so on-the-fly collection can receive
                    // clicks on any form.
                    EventFilter.Add(BoEventTypes.et_CLICK);
                }
            }

            // Register events of the IPT Configuration UI.
            EventFilter.Add(BoEventTypes.et_MATRIX_LOAD, "BOY_IPT_CONFIG");
            EventFilter.Add(BoEventTypes.et_FORM_RESIZE, "BOY_IPT_CONFIG");
            // On the configuration form, item presses are filtered to the listed item uids. Other
            // items on that form do not raise presses here.
            EventFilter.Add(BoEventTypes.et_ITEM_PRESSED, "BOY_IPT_CONFIG", "9999", "BOY_IPT_IE");
            EventFilter.Add(BoEventTypes.et_VALIDATE, "BOY_IPT_CONFIG");
            EventFilter.Add(BoEventTypes.et_CHOOSE_FROM_LIST, "BOY_IPT_CONFIG");
            EventFilter.Add(BoEventTypes.et_CLICK, "BOY_IPT_CONFIG");
            EventFilter.Add(BoEventTypes.et_DOUBLE_CLICK, "BOY_IPT_CONFIG");
            EventFilter.Add(BoEventTypes.et_RIGHT_CLICK, "BOY_IPT_CONFIG");
            // Form load of form type "9999" is registered separately from the configuration form's
            // events.
            EventFilter.Add(BoEventTypes.et_FORM_LOAD, "9999");
            EventFilter.Add(BoEventTypes.et_FORM_DATA_LOAD, "BOY_IPT_CONFIG");
            EventFilter.Add(BoEventTypes.et_FORM_DATA_DELETE, "BOY_IPT_CONFIG");
            EventFilter.Add(BoEventTypes.et_FORM_DATA_UPDATE, "BOY_IPT_CONFIG");
            EventFilter.Add(BoEventTypes.et_FORM_DATA_ADD, "BOY_IPT_CONFIG");

            // One configuration collection is reused for the three form-type queries below.
            var configurationCollition = ConfigurationController.GetConfigurations();
            System.Collections.Generic.List<string> formTypes = configurationCollition.GetUsedFormTypes(UserInformation.CurrentUser.Username, false);
            // An empty list adds no registration. This way no load event is registered for an
            // empty form list.
            if (formTypes.Count > 0)
            {
                // Register load events for the configured forms
                EventFilter.Add(BoEventTypes.et_FORM_LOAD, formTypes.ToArray());

                // FORM_VISIBLE is only registered when SboVersion reports support. It is limited
                // to form types that start with "UDO", case-insensitively, which feeds the UDO
                // branch of EventItem.
                if (SboVersion.IsEventFormVisibleSupported())
                {
                    // Visibility is registered for UDO form types only. Other configured form
                    // types get their load events, but no visibility events.
                    EventFilter.Add(BoEventTypes.et_FORM_VISIBLE, formTypes.Where(x => x.ToUpperInvariant().StartsWith("UDO")).ToArray());
                }
            }

            // The second query passes true instead of false, and its result receives click
            // registrations.
            formTypes = configurationCollition.GetUsedFormTypes(UserInformation.CurrentUser.Username, true);
            if (formTypes.Count > 0)
            {
                // Register click events for the configured forms
                EventFilter.Add(BoEventTypes.et_CLICK, formTypes.ToArray());
            }

            // Combo select is registered only for form types whose configuration has UDF combo
            // boxes, which are the forms that can use "Define new".
            formTypes = configurationCollition.GetUsedFormTypesWithUdfComboboxes(UserInformation.CurrentUser.Username);
            if (formTypes.Count > 0)
            {
                // Also register ComboBoxSelect here, so we can redirect the user to newly defined udf's when "Define new" is chosen.
                EventFilter.Add(BoEventTypes.et_COMBO_SELECT, formTypes.ToArray());
            }
            // The same EventFilter instance that was filled above is returned.
            return EventFilter;
        }

        /// <summary>
        /// The header table is registered as master data, and the two line tables as master data
        /// lines. The UDO set up in SetupUDO links them together.
        /// </summary>
        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            // Each Add call receives metadataChanges by reference, so the caller can learn whether
            // any structure changed.
            Metadata.UserDefinedTables.Add("BOY_IPT", "IPT: Header", BoUTBTableType.bott_MasterData, ref metadataChanges);
            Metadata.UserDefinedTables.Add("BOY_IPT_SYS", "IPT: System Lines", BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
            Metadata.UserDefinedTables.Add("BOY_IPT_UDF", "IPT: UDF Lines", BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
        }

        /// <summary>
        /// Creates the fields of the header, system-line and UDF-line tables. The calls that take a
        /// default value pass it as a string, for example "Y", "N", "-1" or "0".
        /// </summary>
        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT", "BOY_DESC", "Description", 50, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT", "BOY_CATEGORY", "Category", 30, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT", "BOY_BUG", "Debug Mode", 1, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT", "BOY_UDFT", "Use desc. as form title", 1, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_IPT", "BOY_WDT", "Form Width", 11, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_IPT", "BOY_HGT", "Form Height", 11, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT", "BOY_UF", "Universal Functions", 8, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT", "BOY_FTEX", "Formtype Ex", 100, ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_IPT", "BOY_USR", "Users", ref metadataChanges);

            // Usersettings
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT", "BOY_USRS", "Usersettings", 1, 0.ToString(), true, ref metadataChanges);
            // New configurations start active with "Y". The header's usersettings field defaults
            // to "0".
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT", "BOY_ISAC", "Active", 1, "Y", true, ref metadataChanges);

            // Render mode
            Metadata.UserDefinedFields.AddNumeric("BOY_IPT", "BOY_RENMODE", "Render Mode", 1, Convert.ToInt32(RenderMode.Xml).ToString(), true, ref metadataChanges);

            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_SYS", "BOY_UID", "Item UID", 10, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_SYS", "BOY_DESC", "Description", 50, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_SYS", "BOY_X", "X-Value", 11, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_SYS", "BOY_Y", "Y-Value", 11, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_IPT_SYS", "BOY_WDT", "Width", 11, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_IPT_SYS", "BOY_HGT", "Height", 11, ref metadataChanges);
            // Pane fields default to "-1". The boolean argument is false for From Panelevel here
            // and true for To Panelevel.
            Metadata.UserDefinedFields.AddNumeric("BOY_IPT_SYS", "BOY_PANE", "From Panelevel", 11, "-1", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_IPT_SYS", "BOY_PAN2", "To Panelevel", 11, "-1", true, ref metadataChanges);

            // Standards
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_SYS", "BOY_UON", "Use Optional name", 1, "N", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_SYS", "BOY_ACT", "Active", 1, "Y", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_SYS", "BOY_HID", "Hide", 1, "N", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_SYS", "BOY_LNKT", "Link To", 10, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_SYS", "BOY_CATEGORY", "Category", 30, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_SYS", "BOY_RJ", "RightJustified", 1, "N", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_SYS", "BOY_SZ", "SuppressZeroes", 1, "N", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_SYS", "BOY_TS", "TextStyle", 8, "0", true, ref metadataChanges);
            // These color and font fields use the overload without a size.
            Metadata.UserDefinedFields.AddNumeric("BOY_IPT_SYS", "BOY_FC", "ForeColor", ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_IPT_SYS", "BOY_BC", "BackColor", ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_IPT_SYS", "BOY_FS", "FontSize", ref metadataChanges);

            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_UID", "Item UID", 10, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_FLD", "Field", 20, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_DESC", "Description", 50, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_LBL", "Label", 1, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_IPT_UDF", "BOY_LBLW", "Label Width", 11, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_IPT_UDF", "BOY_X", "X-Value", 11, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_IPT_UDF", "BOY_Y", "Y-Value", 11, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_IPT_UDF", "BOY_WDT", "Width", 11, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_IPT_UDF", "BOY_HGT", "Height", 11, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_IPT_UDF", "BOY_PANE", "From Panelevel", 11, "-1", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_IPT_UDF", "BOY_PAN2", "To Panelevel", 11, "-1", true, ref metadataChanges);
            // The UDF line type defaults to "ET". The "Define new" flow reacts only to lines whose
            // type is "CB".
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_TYPE", "Type", 3, "ET", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_TBL", "Table", 20, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_ACT", "Active", 1, "Y", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_LNKT", "Link To", 10, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_EADD", "Edit Add", 1, "Y", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_EOK", "Edit OK", 1, "Y", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_EFIN", "Edit Find", 1, "Y", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_ISPASS", "Password", 1, "N", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_LB", "LinkButton", 20, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_CATEGORY", "Category", 30, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_VV", "ValidValues", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_AFM", "AffectsFormMode", 1, "Y", true, ref metadataChanges);

            // Standards
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_RJ", "RightJustified", 1, "N", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_SZ", "SuppressZeroes", 1, "N", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_TS", "TextStyle", 8, "0", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_IPT_UDF", "BOY_FC", "ForeColor", ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_IPT_UDF", "BOY_BC", "BackColor", ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_IPT_UDF", "BOY_FS", "FontSize", ref metadataChanges);

            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_VOFF", "ValOff", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_VON", "ValOn", 254, ref metadataChanges);
        }


        /// <summary>
        /// Registers the configuration UDO over the header table, with the two line tables as its
        /// children.
        /// </summary>
        public override void SetupUDO(ref bool metadataChanges)
        {
            base.SetupUDO(ref metadataChanges);

            // The search fields are the code, the form type and the description, each with a
            // display name.
            var findColumns = new UserDefinedObjectsSearchFields();
            findColumns.Add("Code", "Code");
            findColumns.Add("U_BOY_FTEX", "FormType");
            findColumns.Add("U_BOY_DESC", "Description");

            // Child tables are added with an empty second argument, the same for both tables.
            var childTables = new UserDefinedObjectsLines();
            childTables.Add("BOY_IPT_SYS", string.Empty);
            childTables.Add("BOY_IPT_UDF", string.Empty);

            // The UDO code and its main table are both "BOY_IPT", which ties it to the header
            // table created in SetupTables.
            Metadata.UserDefinedObjects.AddMasterDataUdo("BOY_IPT", "IPT: Config", "BOY_IPT", false, true, false, findColumns, childTables, ref metadataChanges);
        }

        /// <summary>
        /// Replaces OnTheFlyExceptions with a fixed list of six form types every time it runs.
        /// </summary>
        public override void SetupData()
        {
            base.SetupData();

            OnTheFlyExceptions = new List<string>
            {
                "820", // Invoice
                "115", // Purchase order
                "60500", // Sales quotes
                "60550", // Sales order
                "60551", // Sales invoice
                "60401", // Item Master Data
            };
        }

        /// <summary>
        /// Runs the migration of old settings when AddonVersionController.ShouldDoUpgradeLogic
        /// approves the move from previousVersion to runningVersion against version 5.2.0.0.
        /// </summary>
        public override void EventUpgrade(Version previousVersion, Version runningVersion, ref bool metadataChanges)
        {
            base.EventUpgrade(previousVersion, runningVersion, ref metadataChanges);
            Version version510 = new Version(5, 2, 0, 0);
            // The base upgrade runs first. The migration then only runs when the check returns
            // true.
            if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, version510))
            {
                MigrationController.ConvertOldSettingsToUserSpecific();
            }
        }

        /// <summary>
        /// Adds one menu entry under the add-on's menu header. Its uid is the same as the
        /// configuration form type used in SetupEventFilter.
        /// </summary>
        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            // The menu text comes from the translation resources, while the uid is fixed.
            AddonData.AddonMenuItemHeader.AddMenuItem("BOY_IPT_CONFIG", LRF.Translation.ItemPlacementToolConfiguration);
        }

        /// <summary>
        /// Builds the help content for the configuration form, one help entry whose items are keyed
        /// by item uid.
        /// </summary>
        public override List<HelpButtonEntry> SetupHelpButtons()
        {
            // Setup Help Button: Configuration
            var configuration = new HelpButtonEntry("BOY_IPT_CONFIG");

            // Help for Render Mode.
            var renderMode = new StringBuilder();
            // AppendLine ends every line with a line break, and the empty calls add blank lines
            // between the paragraphs of the help text.
            renderMode.AppendLine("This option determines how the B1UP should apply the configuration to the window affected.");
            renderMode.AppendLine();
            renderMode.AppendLine("XML");
            renderMode.AppendLine("This is the recommended render mode as it is significantly faster than the code. " +
                                  "Drawback of it is that should there be any misconfigurations, it will not give very specific errors.");
            renderMode.AppendLine();

            renderMode.AppendLine("Code");
            renderMode.AppendLine("This mode is the legacy mode of adding items. It is slower than XML Mode but is great during debugging of a configuration. " +
                                  "You should only really change to Code mode if you experience problems in XML Mode.");

            // The render mode text is attached to item "BOY_60", together with a help link and an
            // empty last argument.
            configuration.HelpButtonItems.Add(new HelpButtonItem("BOY_60", "Render Mode", renderMode.ToString(), "http://service.vendor.example/education/b1-usability-package/e-learning/item-placement-tool/#c6347", string.Empty));

            // Help for Width/Height.
            var widthHeight = new StringBuilder();
            widthHeight.AppendLine("Set a value to change the forms width. Leave blank if you do not want to change forms width and height.");
            widthHeight.AppendLine();

            widthHeight.AppendLine("SPECIAL NOTE: IF YOU USE FUNCTION BUTTONS AND ITEM PLACEMENT TOOL ON THE SAME FORM TYPE, PLEASE CLEAR THE WIDTH AND HEIGHT OF THE ITEM PLACEMENT TOOL CONFIGURATION TO ALLOW THE SIZING FOR THE BUTTONS. ");

            // Items "BOY_16" and "BOY_17" get the same width and height text.
            configuration.HelpButtonItems.Add(new HelpButtonItem("BOY_16", "Width/Height", widthHeight.ToString(),
                "http://service.vendor.example/education/b1-usability-package/e-learning/item-placement-tool/#c6347", string.Empty));
            // The second item reuses the same StringBuilder output, so the two texts are
            // identical.
            configuration.HelpButtonItems.Add(new HelpButtonItem("BOY_17", "Width/Height", widthHeight.ToString(),
                "http://service.vendor.example/education/b1-usability-package/e-learning/item-placement-tool/#c6347", string.Empty));

            // Help For Universal Function.
            var universalFunctions = new StringBuilder();
            universalFunctions.AppendLine("Gives you the option to activate a Universal Function along with the changes made with the IPT. This option is included to make it easy to work with the function type Content Creator, but any universal function can be activated, but please note that some function types can have some rather negative effects that might lock the client.");
            configuration.HelpButtonItems.Add(new HelpButtonItem("BOY_20", "Universal Function", universalFunctions.ToString(), "http://service.vendor.example/education/b1-usability-package/e-learning/item-placement-tool/#c6347", string.Empty));

            // The returned list always holds exactly one entry.
            var helpButtons = new List<HelpButtonEntry>
            {
                configuration
            };

            return helpButtons;
        }
    }
}
