/*
 * Shows a form where the user picks a selection type and a value for it, loads the report
 * configurations assigned to that selection into a grid, and lets the user change which report
 * applies to each form type. The selection can be a business partner code, a group, a language, a
 * user-defined field value or a property flag. OpenForm gets the layout from DesignForm, fills the
 * combo boxes and can preselect a likely selection for a card code passed in. EventItem then
 * routes each item event. Before-phase selection changes offer to save pending grid edits.
 * After-phase changes switch the visible pane and reload the grid with SQL from
 * ReportSelectionController, and the OK button in update mode writes the grid back. The current
 * state lives on the form in user data sources and one data table, reached through the uid
 * constants in the nested structs.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using B1Print.Control;
using B1Print.LRF;
using B1Print.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.QuariFen.LRF;

namespace B1Print.View
{
    /// <summary>
    /// Windows form used to select the criteria for open reporting.
    /// </summary>
    public class ReportSelectionForm : ModuleFormAdapter
    {
        #region uids

        /// <summary>
        /// Used as the key for loading and saving the form layout in DesignForm and as the filter
        /// at the top of EventItem. A layout that is already saved stays under the old value if
        /// this one changes.
        /// </summary>
        public const string FormType = "BOY_85_REP_SEL";
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportSelectionForm"/> class.
        /// </summary>
        /// <param name="addonData">The addon data.</param>
        public ReportSelectionForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Events the item.
        /// </summary>
        /// <param name="pVal">The p val.</param>
        /// <param name="eventForm">The event form.</param>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs before the form type filter, so it also sees events of other
            // forms.
            base.EventItem(pVal, eventForm);

            // EventItem receives item events for any form; everything below applies only to this
            // form type.
            if (!pVal.FormTypeEx.Equals(FormType))
            {
                return;
            }

            // Item "1" is the standard OK/Update button. In update mode its before-event is
            // cancelled when UpdateSelection returns false, so the button's default action does
            // not run and the form stays in update mode.
            if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Before))
            {
                pVal.BubbleEvent = UpdateSelection(eventForm);
                return;
            }

            // Before-phase combo changes are tested first and return early. Their only job is to
            // let the user save unsaved grid edits before the selection moves on. The after-phase
            // branches below do the pane switch and the reload.
            if (pVal.IsComboSelect(Combobox.SelectionType, EventState.Before) ||
                pVal.IsComboSelect(Combobox.BusinessPartnerGroup, EventState.Before) ||
                pVal.IsComboSelect(Combobox.Language, EventState.Before) ||
                pVal.IsComboSelect(Combobox.PropertyChecked, EventState.Before) ||
                pVal.IsComboSelect(Combobox.UdfValue, EventState.Before))
            {
                PromptForUpdate(eventForm);
                return;
            }

            // A new selection type first shows the matching pane, then clears the previous value
            // and the grid rows, then reloads the UDF value list. ClearSelection resets the data
            // sources that the newly shown controls read.
            if (pVal.IsComboSelect(Combobox.SelectionType))
            {
                ChangePanelevel(eventForm);
                ClearSelection(eventForm);
                UpdateUdfComboBox(eventForm);
                return;
            }

            if (pVal.IsComboSelect(Combobox.Language))
            {
                // Code 0 is the blank entry that OpenForm puts in front of the language list, so
                // choosing it empties the grid instead of running a query.
                int languageCode = eventForm.ComboBoxes[pVal.ItemUID].GetDataSourceValueAsInteger();
                if (languageCode != 0)
                {
                    FillReportDefinitionGrid(eventForm, languageCode, CategoryDisplayFilter.ShowAll);
                }
                else
                {
                    ClearGrid(eventForm);
                }

                return;
            }

            if (pVal.IsComboSelect(Combobox.BusinessPartnerGroup))
            {
                int businessPartnerGroupCode = eventForm.ComboBoxes[pVal.ItemUID].GetDataSourceValueAsInteger();
                if (businessPartnerGroupCode != 0)
                {
                    // Unlike language, a group choice also narrows which categories are shown,
                    // using a filter the controller derives from the group code. Group 0 is the
                    // blank entry and clears the grid.
                    var categoryFilter = ReportSelectionController.GetCategoryDisplayFilterFromBusinessPartnerGroup(businessPartnerGroupCode);
                    FillReportDefinitionGrid(eventForm, businessPartnerGroupCode, categoryFilter);
                }
                else
                {
                    ClearGrid(eventForm);
                }

                return;
            }

            if (pVal.IsComboSelect(Combobox.PropertyChecked))
            {
                // Property and UDF values are passed as strings, while language and group pass
                // integers. FillReportDefinitionGrid takes the value as object and hands it to the
                // controller unchanged.
                var selectedPropertyValueChecked = eventForm.ComboBoxes[pVal.ItemUID].GetDataSourceValueAsString();
                FillReportDefinitionGrid(eventForm, selectedPropertyValueChecked, CategoryDisplayFilter.ShowAll);
                return;
            }

            if (pVal.IsComboSelect(Combobox.UdfValue))
            {
                var selectedUdfValue = eventForm.ComboBoxes[pVal.ItemUID].GetDataSourceValueAsString();
                FillReportDefinitionGrid(eventForm, selectedUdfValue, CategoryDisplayFilter.ShowAll);
                return;
            }

            if (pVal.IsChooseFromList(EditText.BusinessPartnerCode, ChooseFromList.BusinessPartnerCode))
            {
                // Runs first so that pending edits for the previous card code can be saved before
                // the grid is replaced.
                PromptForUpdate(eventForm);
                // Only the first selected object is read. The code is written to the user data
                // source by hand, and the grid is filtered by categories derived from that card
                // code.
                string cardCode = pVal.SelectedObjects.GetValueAsString("CardCode", 0);
                eventForm.UserDatasources[Userdatasource.BusinessPartnerCode].ValueAsString = cardCode;
                var categoryFilter = ReportSelectionController.GetCategoryDisplayFilterFromBusinessPartnerCode(cardCode);
                FillReportDefinitionGrid(eventForm, cardCode, categoryFilter);
                return;
            }

            if (pVal.IsItemPressed(Button.AddAndManageSelectionType))
            {
                // Managing selection types is refused while the form is in update mode; the user
                // gets a status bar error and the selection order form stays closed.
                if (eventForm.Mode != BoFormMode.fm_UPDATE_MODE)
                {
                    ReportSelectionOrderForm.OpenForm(eventForm.UniqueID);
                }
                else
                {
                    Notification.StatusbarError(Translation.YouAreNotAllowedToManageSelectionTypeWhileInUpdateMode);
                }

                return;
            }

            if (pVal.IsChooseFromList(Grid.ReportSelection, DataTable.ReportSelection.Columns.Report, ChooseFromList.ReportConfiguration))
            {
                // Picking a report configuration for a row copies four fields of the first chosen
                // object into that row: DocNum into the report column (pVal.ColUID), then the
                // description, active and default values.
                B1Grid grid = eventForm.Grids[pVal.ItemUID];
                // The grid row is converted with GetDataTableRowIndex before any data table
                // access, and every data table read or write below uses the converted index.
                int rowIndex = grid.GetDataTableRowIndex(pVal.Row);
                B1DataTable dataTable = eventForm.DataTables[DataTable.ReportSelection.Uid];
                dataTable.SetValue(
                    pVal.ColUID,
                    rowIndex,
                    pVal.SelectedObjects.GetValueAsInteger("DocNum", 0));
                dataTable.SetValue(
                    DataTable.ReportSelection.Columns.Description,
                    rowIndex,
                    pVal.SelectedObjects.GetValueAsString("U_BOY_DESC", 0));
                dataTable.SetValue(
                    DataTable.ReportSelection.Columns.Active,
                    rowIndex,
                    pVal.SelectedObjects.GetValueAsString("U_BOY_ACTIVE", 0));
                dataTable.SetValue(
                   DataTable.ReportSelection.Columns.Default,
                    rowIndex, 
                    pVal.SelectedObjects.GetValueAsString("U_BOY_DEFAULT", 0));
                // Selector controls are created with AffectsFormMode false, so this explicit
                // switch is what moves the form to update mode. After it, the OK button saves
                // through UpdateSelection.
                if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                {
                    eventForm.SwitchToUpdate();
                }

                grid.AutoResizeColumns();

                return;
            }

            if (pVal.IsColumnLinkedButtonPressed(Grid.ReportSelection, DataTable.ReportSelection.Columns.Report))
            {
                B1Grid grid = eventForm.Grids[pVal.ItemUID];
                int rowIndex = grid.GetDataTableRowIndex(pVal.Row);
                // An empty or zero report code opens nothing.
                int code = eventForm.DataTables[DataTable.ReportSelection.Uid].GetValueAsInteger(DataTable.ReportSelection.Columns.Report, rowIndex);
                if (code != 0)
                {
                    ReportConfigurationForm.OpenForm(code);
                }

                // BubbleEvent is set false in every case, so the default linked-button action
                // never runs for this column and only ReportConfigurationForm.OpenForm can open a
                // configuration.
                pVal.BubbleEvent = false;
                return;
            }

            // When the report cell of a real row gains focus (row -1 is excluded), the report
            // choose-from-list is limited to the row's form type. Without this step a row could be
            // given a report of another type.
            if (pVal.EventType == BoEventTypes.et_GOT_FOCUS &&
                Grid.ReportSelection.Equals(pVal.ItemUID) &&
                DataTable.ReportSelection.Columns.Report.Equals(pVal.ColUID) &&
                pVal.ActionSuccess &&
                pVal.Row != -1)
            {
                SetDynamicChooseFromList(eventForm, pVal);
            }
        }

        /// <summary>
        /// Does nothing unless the form is in update mode. If the user agrees, the grid is saved
        /// through UpdateSelection. Either answer returns the form to OK mode, so the next
        /// selection change does not prompt again.
        /// </summary>
        private static void PromptForUpdate(B1Form eventForm)
        {
            if (eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
            {
                if (Notification.Prompt(Translation.UpdateDataBeforeProceeding))
                {
                    UpdateSelection(eventForm);
                    eventForm.SwitchToOK();
                }
                else
                {
                    eventForm.SwitchToOK();
                }
            }
        }
        /// <summary>
        /// Refills the UDF value combo only for the ten UDF selection types; any other type leaves
        /// it untouched. The combo is cleared first, so an empty UDF uid from the controller leaves
        /// it with no values at all.
        /// </summary>
        private static void UpdateUdfComboBox(B1Form eventForm)
        {
            SelectionType selectionType = (SelectionType)eventForm.UserDatasources[Userdatasource.SelectionType].ValueAsInteger;
            switch (selectionType)
            {
                case SelectionType.UdfUid01:
                case SelectionType.UdfUid02:
                case SelectionType.UdfUid03:
                case SelectionType.UdfUid04:
                case SelectionType.UdfUid05:
                case SelectionType.UdfUid06:
                case SelectionType.UdfUid07:
                case SelectionType.UdfUid08:
                case SelectionType.UdfUid09:
                case SelectionType.UdfUid10:
                    string udfUid = ReportSelectionController.GetUdfUidFromSelectionType(selectionType);
                    B1ComboBox udfComboBox = eventForm.ComboBoxes[Combobox.UdfValue];
                    udfComboBox.Clear();
                    if (!string.IsNullOrEmpty(udfUid))
                    {
                        udfComboBox.SetValidValues(ReportSelectionController.GetUdfAsValidValues(udfUid));
                    }

                    break;
            }
        }
         /// <summary>
         /// Reads the whole current selection from the user data sources and sends it, together
         /// with the grid's report assignments, to the controller. Returns false without saving
         /// only when the type is business partner code and no code is entered; otherwise it
         /// returns true after the controller call.
         /// </summary>
         private static bool UpdateSelection(B1Form eventForm)
        {
            SelectionType selectionType = (SelectionType)eventForm.UserDatasources[Userdatasource.SelectionType].ValueAsInteger;
            string udfValue = eventForm.UserDatasources[Userdatasource.UdfValue].ValueAsString;
            int languageCode = eventForm.UserDatasources[Userdatasource.Language].ValueAsInteger;
            int businessPartnerGroupCode = eventForm.UserDatasources[Userdatasource.BusinessPartnerGroup].ValueAsInteger;
            string businessPartnerCode = eventForm.UserDatasources[Userdatasource.BusinessPartnerCode].ValueAsString;
            string selectedPropertyValue = eventForm.UserDatasources[Userdatasource.PropertyChecked].ValueAsString;

            if (string.IsNullOrEmpty(businessPartnerCode) && selectionType == SelectionType.BusinessPartnerCode)
            {
                Notification.StatusbarError(Translation.CouldNotUpdateBpSelectionSinceNoBpCodeWasEntered);
                return false;
            }

            // Maps form type to report code. Rows without a report code are skipped, and for a
            // repeated form type the first row with a code wins. Example: rows (A,"5"), (A,"7")
            // and (B,"") give {A:"5"}, and B is not sent at all.
            Dictionary<string, string> reportCodeByFormType = new Dictionary<string, string>();
            B1DataTable table = eventForm.DataTables[DataTable.ReportSelection.Uid];
            for (int i = 0; i < table.Rows.Count; i++)
            {
                string reportCode = table.GetValueAsString(DataTable.ReportSelection.Columns.Report, i);
                string formType = table.GetValueAsString(DataTable.ReportSelection.Columns.FormType, i);
                if (!string.IsNullOrEmpty(reportCode) && !reportCodeByFormType.ContainsKey(formType))
                {
                    reportCodeByFormType.Add(formType, reportCode);
                }
            }

            ReportSelectionController.UpdateSelection(
                selectionType,
                udfValue,
                languageCode,
                businessPartnerCode,
                businessPartnerGroupCode,
                selectedPropertyValue,
                reportCodeByFormType);

            return true;
        }

        /// <summary>
        /// Replaces the report choose-from-list conditions with a single U_BOY_TYPE match on the
        /// code the controller derives from the row's form type. The condition stays in place until
        /// another report cell gains focus.
        /// </summary>
        private static void SetDynamicChooseFromList(B1Form eventForm, B1ItemEvent pVal)
        {
            B1Grid grid = eventForm.Grids[Grid.ReportSelection];
            int rowIndex = grid.GetDataTableRowIndex(pVal.Row);
            var formType = eventForm.DataTables[DataTable.ReportSelection.Uid].GetValueAsString(DataTable.ReportSelection.Columns.FormType, rowIndex);
            string codeFromFromType = ReportSelectionController.GetCodeFromFromType(formType);
            eventForm.ChooseFromLists[ChooseFromList.ReportConfiguration].SetConditions(new B1Conditions("U_BOY_TYPE", codeFromFromType));
        }

        /// <summary>
        /// Empties the grid and resets the code, language, group and property data sources. The 0
        /// values match the blank combo entries that OpenForm adds. The UDF value data source is
        /// not touched here.
        /// </summary>
        private static void ClearSelection(B1Form eventForm)
        {
            ClearGrid(eventForm);
            eventForm.UserDatasources[Userdatasource.BusinessPartnerCode].ValueAsString = string.Empty;
            eventForm.UserDatasources[Userdatasource.Language].ValueAsInteger = 0;
            eventForm.UserDatasources[Userdatasource.BusinessPartnerGroup].ValueAsInteger = 0;
            eventForm.UserDatasources[Userdatasource.PropertyChecked].ValueAsString = string.Empty;
        }

        /// <summary>
        /// Removes the rows only; the columns and their formatting stay in place.
        /// </summary>
        private static void ClearGrid(B1Form eventForm)
        {
            eventForm.DataTables[DataTable.ReportSelection.Uid].Rows.Clear();
        }

        /// <summary>
        /// Asks the controller for SQL that fits the current selection type, the given value and
        /// the category filter, runs it into the grid's data table and reformats the grid. The form
        /// is frozen in between so the user does not see intermediate states.
        /// </summary>
        private static void FillReportDefinitionGrid(B1Form eventForm, object selectionValue, CategoryDisplayFilter categoryDisplayFilter)
        {
            var selectionType = (SelectionType)eventForm.UserDatasources[Userdatasource.SelectionType].ValueAsInteger;
            string sqlForDataBinding = ReportSelectionController.GetReportSelectionDefinitionsSqlFromSelectionTypeAndValue(
                selectionType,
                selectionValue,
                categoryDisplayFilter);
            eventForm.Freeze();
            eventForm.DataTables[DataTable.ReportSelection.Uid].ExecuteQuery(sqlForDataBinding);
            // Formatting runs again after every query so the result columns get their captions,
            // combo displays and choose-from-list. The grid column lookups use the DataTable
            // column names, so the query result must carry those names.
            FormatReportDefinitionGrid(eventForm);
            eventForm.UnFreeze();
        }

        /// <summary>
        /// Sets the caption, display mode and editability of each grid column. The report column is
        /// the only one not made read-only here; it is filled through its choose-from-list, while
        /// category, type, description and flags come from the query.
        /// </summary>
        private static void FormatReportDefinitionGrid(B1Form eventForm)
        {
            var categoriesByCode = CategoryAndTypeController.GetConfigurationCategories();
            var typesByCode = CategoryAndTypeController.GetConfigurationTypes(categoriesByCode);

            B1Grid grid = eventForm.Grids[Grid.ReportSelection];
            B1GridColumnComboBox columnCategory = grid.ComboBoxColumns[DataTable.ReportSelection.Columns.Category];
            columnCategory.TitleObject.Caption = SboTranslation.Category;
            columnCategory.DisplayType = BoComboDisplayType.cdt_Description;
            columnCategory.Editable = false;
            // Category values are loaded only while the column has none, so repeated formatting
            // skips the lookup.
            if (columnCategory.ValidValues.Count == 0)
            {
                columnCategory.SetValidValues(categoriesByCode.ToDictionary(category => category.Key, category => category.Value.Name));
            }

            B1GridColumnComboBox columnFormType = grid.ComboBoxColumns[DataTable.ReportSelection.Columns.FormType];
            columnFormType.TitleObject.Caption = SboTranslation.Type;
            columnFormType.DisplayType = BoComboDisplayType.cdt_Description;
            columnFormType.Editable = false;
            Dictionary<string, string> validValuesByFormType = new Dictionary<string, string>();
            if (columnFormType.ValidValues.Count == 0)
            {
                var allreadyAdded = new List<string>();

                // Where is evaluated lazily, so createFilter checks allreadyAdded as it stands
                // after the previous element was handled. This keeps only the first type for each
                // form type and avoids duplicate keys in Add. Example: types with form types X, Y,
                // X yield entries for X and Y only.
                bool createFilter(KeyValuePair<string, ReportConfigurationType> type)
                {
                    return !allreadyAdded.Contains(type.Value.FormType);
                }

                foreach (var type in typesByCode.Where(createFilter))
                {
                    switch (type.Value.FormType)
                    {
                        // For this form type the description gets the payments label appended,
                        // unless the description already contains it.
                        case "60090":

                            {
                                var description = type.Value.Description;
                                if (!type.Value.Description.Contains(Translation.Payments))
                                {
                                    description += " + " + Translation.Payments;
                                }

                                validValuesByFormType.Add(type.Value.FormType, description);
                                break;
                            }

                        default:
                            validValuesByFormType.Add(type.Value.FormType, type.Value.Description);
                            break;
                    }

                    allreadyAdded.Add(type.Value.FormType);
                }
            }

            columnFormType.SetValidValues(validValuesByFormType);

            B1GridColumnCheckBox columnIsActive = grid.CheckBoxColumns[DataTable.ReportSelection.Columns.Active];
            columnIsActive.Editable = false;
            columnIsActive.TitleObject.Caption = SboTranslation.Active;

            B1GridColumnCheckBox columnIsDefault = grid.CheckBoxColumns[DataTable.ReportSelection.Columns.Default];
            columnIsDefault.Editable = false;
            columnIsDefault.TitleObject.Caption = SboTranslation.Default;

            B1GridColumnEditText columnReport = grid.EditTextColumns[DataTable.ReportSelection.Columns.Report];
            columnReport.TitleObject.Caption = Translation.ReportConfiguration;
            // The report cell opens the configuration through the linked-button branch of
            // EventItem and is filled through the choose-from-list, which returns DocNum.
            columnReport.LinkedObjectType = "1";
            columnReport.SetChooseFromList(ChooseFromList.ReportConfiguration, "DocNum");

            B1GridColumnEditText columnReportDescription = grid.EditTextColumns[DataTable.ReportSelection.Columns.Description];
            columnReportDescription.TitleObject.Caption = SboTranslation.Description;
            columnReportDescription.Editable = false;

            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Pane levels use the same integers as the selection types (see Panelevel), so the chosen
        /// type's value selects which controls are visible. A value of 0 leaves the current pane
        /// unchanged.
        /// </summary>
        private static void ChangePanelevel(B1Form eventForm)
        {
            int selectionTypeValue = eventForm.ComboBoxes[Combobox.SelectionType].GetDataSourceValueAsInteger();
            if (selectionTypeValue != 0)
            {
                eventForm.PaneLevel = selectionTypeValue;
            }
        }
        #region openform

        /// <summary>
        /// Opens the form.
        /// </summary>
        /// <param name="businessPartnerCode">The bp code.</param>
        public static void OpenForm(string businessPartnerCode = null)
        {
            // DesignForm returns the form either loaded from its saved layout or freshly built;
            // the setup below runs in both cases.
            B1Form eventForm = DesignForm();

            try
            {
                // Everything up to the finally block runs frozen, and UnFreeze runs even if a
                // lookup throws.
                eventForm.Freeze();
                eventForm.AddEnviromentInformationToTitle();
                // The grid is formatted before any query, so its columns are set up even while the
                // grid is empty.
                FormatReportDefinitionGrid(eventForm);
                FillSelectionTypeCombobox(eventForm);

                B1ComboBox bpLanguageCombo = eventForm.ComboBoxes[Combobox.Language];
                Dictionary<string, string> languages = ValidValuesHelper.Common.Languages;
                // A "0" entry with empty text goes in front, giving a blank choice. EventItem
                // treats code 0 as the signal to clear the grid.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("0", string.Empty), ref languages);
                bpLanguageCombo.SetValidValues(languages);

                B1ComboBox bpGroup = eventForm.ComboBoxes[Combobox.BusinessPartnerGroup];
                Dictionary<string, string> groups = ValidValuesHelper.Common.BpGroups;
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("0", string.Empty), ref groups);
                bpGroup.SetValidValues(groups);

                B1ComboBox propertyComboBox = eventForm.ComboBoxes[Combobox.PropertyChecked];
                // Y and N are the values sent as strings to the controller when a property
                // selection is made.
                Dictionary<string, string> validValues1 = new Dictionary<string, string>
                                                              {
                                                                  { "Y", Translation.Checked },
                                                                  { "N", Translation.NotChecked }
                                                              };
                propertyComboBox.SetValidValues(validValues1);

                // Runs before MakeDefaultOpeningSelection, which can then replace the first
                // selection type with the one likely for the given card code.
                SelectFirstselectionType(eventForm);

                if (!string.IsNullOrEmpty(businessPartnerCode))
                {
                    MakeDefaultOpeningSelection(eventForm, businessPartnerCode);
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        public static void SelectFirstselectionType(B1Form f)
        {
            // Picks the first entry of the selection type combo when a selection order exists.
            // Otherwise the combo is left unselected and a message asks the user to create an
            // order.
            List<ReportSelectionOrderElement> selectionOrder = ReportSelectionController.GetSelectionOrder();
            if (selectionOrder.Count > 0)
            {
                f.ComboBoxes[Combobox.SelectionType].SelectByIndex(0);
            }
            else
            {
                Notification.MessageBox(Translation.NoSelectionOrderPresentPleaseCreate);
            }
        }

        /// <summary>
        /// Preselects the type and value the controller finds most likely for this card code. When
        /// it returns NotDefined, the form stays on the first selection type.
        /// </summary>
        private static void MakeDefaultOpeningSelection(B1Form eventForm, string bpCode)
        {
            int languageCode;
            int bpGroupCode;
            string udfValue;
            string selectedPropertyValue;
            // The controller returns the type together with the values for every kind through out
            // parameters; only the value that matches the returned type is used below.
            SelectionType selectedType = ReportSelectionController.GetMostLikelyUsedSelectionFromBusinessPartner(bpCode, out languageCode, out bpGroupCode, out udfValue, out selectedPropertyValue);
            if (selectedType != SelectionType.NotDefined)
            {
                // Pane levels share the selection type integers, so one converted value sets both
                // the combo's data source and the visible pane.
                eventForm.ComboBoxes[Combobox.SelectionType].SetDatasourceValue(Convert.ToInt32(selectedType));
                eventForm.PaneLevel = Convert.ToInt32(selectedType);
                switch (selectedType)
                {
                    case SelectionType.BusinessPartnerCode:
                        // A card code goes straight into the edit text. A language or group is
                        // selected only when its code is non-zero, so the blank 0 entry is never
                        // chosen explicitly.
                        eventForm.EditTexts[EditText.BusinessPartnerCode].ValueAsString = bpCode;
                        break;
                    case SelectionType.Language:
                        if (languageCode != 0)
                        {
                            eventForm.ComboBoxes[Combobox.Language].SelectByValue(languageCode);
                        }

                        break;
                    case SelectionType.BusinessPartnerGroup:
                        if (bpGroupCode != 0)
                        {
                            eventForm.ComboBoxes[Combobox.BusinessPartnerGroup].SelectByValue(bpGroupCode);
                        }

                        break;
                    case SelectionType.UdfUid01:
                    case SelectionType.UdfUid02:
                    case SelectionType.UdfUid03:
                    case SelectionType.UdfUid04:
                    case SelectionType.UdfUid05:
                    case SelectionType.UdfUid06:
                    case SelectionType.UdfUid07:
                    case SelectionType.UdfUid08:
                    case SelectionType.UdfUid09:
                    case SelectionType.UdfUid10:
                        if (!string.IsNullOrEmpty(udfValue))
                        {
                            // The UDF combo's values depend on the selection type, so it is
                            // refilled first; otherwise SelectByValue would search the list of
                            // another field.
                            UpdateUdfComboBox(eventForm);
                            eventForm.ComboBoxes[Combobox.UdfValue].SelectByValue(udfValue);
                        }
                       
                        break;
                    case SelectionType.Property01:
                    case SelectionType.Property02:
                    case SelectionType.Property03:
                    case SelectionType.Property04:
                    case SelectionType.Property05:
                    case SelectionType.Property06:
                    case SelectionType.Property07:
                    case SelectionType.Property08:
                    case SelectionType.Property09:
                    case SelectionType.Property10:
                    case SelectionType.Property11:
                    case SelectionType.Property12:
                    case SelectionType.Property13:
                    case SelectionType.Property14:
                    case SelectionType.Property15:
                    case SelectionType.Property16:
                    case SelectionType.Property17:
                    case SelectionType.Property18:
                    case SelectionType.Property19:
                    case SelectionType.Property20:
                    case SelectionType.Property21:
                    case SelectionType.Property22:
                    case SelectionType.Property23:
                    case SelectionType.Property24:
                    case SelectionType.Property25:
                    case SelectionType.Property26:
                    case SelectionType.Property27:
                    case SelectionType.Property28:
                    case SelectionType.Property29:
                    case SelectionType.Property30:
                    case SelectionType.Property31:
                    case SelectionType.Property32:
                    case SelectionType.Property33:
                    case SelectionType.Property34:
                    case SelectionType.Property35:
                    case SelectionType.Property36:
                    case SelectionType.Property37:
                    case SelectionType.Property38:
                    case SelectionType.Property39:
                    case SelectionType.Property40:
                    case SelectionType.Property41:
                    case SelectionType.Property42:
                    case SelectionType.Property43:
                    case SelectionType.Property44:
                    case SelectionType.Property45:
                    case SelectionType.Property46:
                    case SelectionType.Property47:
                    case SelectionType.Property48:
                    case SelectionType.Property49:
                    case SelectionType.Property50:
                    case SelectionType.Property51:
                    case SelectionType.Property52:
                    case SelectionType.Property53:
                    case SelectionType.Property54:
                    case SelectionType.Property55:
                    case SelectionType.Property56:
                    case SelectionType.Property57:
                    case SelectionType.Property58:
                    case SelectionType.Property59:
                    case SelectionType.Property60:
                    case SelectionType.Property61:
                    case SelectionType.Property62:
                    case SelectionType.Property63:
                    case SelectionType.Property64:
                        // All 64 property types share one Y/N combo; a value is selected only when
                        // the controller returned one.
                        if (!string.IsNullOrEmpty(selectedPropertyValue))
                        {
                            eventForm.ComboBoxes[Combobox.PropertyChecked].SelectByValue(selectedPropertyValue);
                        }
                       
                        break;
                }
            }
        }

        /// <summary>
        /// Loads the form from its saved XML layout when one exists. Otherwise it builds every data
        /// source, choose-from-list, data table column and control in code and saves the result, so
        /// later openings take the XML path.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form eventForm = B1Form.GetFromXml(FormType);
            if (eventForm == null)
            {
                eventForm = new B1Form(Translation.ReportSelection, FormType, BoFormBorderStyle.fbs_Fixed, 680, 560, true);

                #region add userdatasources

                // Sizes bound what each control can hold, for example 15 characters for a card
                // code and 1 for the Y/N property flag.
                eventForm.UserDatasources.Add(Userdatasource.BusinessPartnerCode, BoDataType.dt_SHORT_TEXT, 15);
                eventForm.UserDatasources.Add(Userdatasource.BusinessPartnerGroup, BoDataType.dt_SHORT_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.Language, BoDataType.dt_SHORT_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.PropertyChecked, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.SelectionType, BoDataType.dt_SHORT_NUMBER, 11);

                eventForm.UserDatasources.Add(Userdatasource.UdfValue, BoDataType.dt_SHORT_TEXT, 30);

                #endregion

                #region choosefromlists

                eventForm.ChooseFromLists.Add(ChooseFromList.BusinessPartnerCode, "2");
                eventForm.ChooseFromLists.Add(ChooseFromList.ReportConfiguration, "BOY_85_REPORTCONFIG");
                #endregion

                #region add datatables

                // Defines the empty table before any query. The report column holds the DocNum
                // values written by the choose-from-list branch of EventItem.
                B1DataTable dataTable = eventForm.DataTables.Add(DataTable.ReportSelection.Uid);
                dataTable.Columns.Add(DataTable.ReportSelection.Columns.Category, BoFieldsType.ft_AlphaNumeric, 8);
                dataTable.Columns.Add(DataTable.ReportSelection.Columns.FormType, BoFieldsType.ft_AlphaNumeric, 20);
                dataTable.Columns.Add(DataTable.ReportSelection.Columns.Report, BoFieldsType.ft_AlphaNumeric, 30);
                dataTable.Columns.Add(DataTable.ReportSelection.Columns.Description, BoFieldsType.ft_AlphaNumeric, 100);
                dataTable.Columns.Add(DataTable.ReportSelection.Columns.Default, BoFieldsType.ft_AlphaNumeric, 1);
                dataTable.Columns.Add(DataTable.ReportSelection.Columns.Active, BoFieldsType.ft_AlphaNumeric, 1);
                #endregion

                #region elementform
                B1StaticText staticTextSelectionType = eventForm.StaticTexts.Add(StaticText.SelectionType, Translation.SelectionType, 130);
                B1ComboBox selectionType = eventForm.ComboBoxes.Add(Combobox.SelectionType, true, Userdatasource.SelectionType, 210);
                // Selector controls set AffectsFormMode false so that changing the selection never
                // moves the form to update mode; only a report chosen in the grid does.
                selectionType.AffectsFormMode = false;

                B1Grid grid = eventForm.Grids.Add(Grid.ReportSelection, dataTable, 650, 450);
                B1Button button = eventForm.Buttons.Add(Button.AddAndManageSelectionType, Translation.AddAndManageSelectionType, 280, 28);

                //// business partner
                B1StaticText staticTextBusinessPartnerCode = eventForm.StaticTexts.AddToPane(Panelevel.BusinessPartnerCode, StaticText.BusinessPartnerCode, SboTranslation.BusinessPartnerCode, 130);
                // Per-selection controls are added to their own pane, so only those of the current
                // selection type are visible.
                B1EditText businessPartnerCode = eventForm.EditTexts.AddToPane(Panelevel.BusinessPartnerCode, EditText.BusinessPartnerCode, SboTranslation.BusinessPartnerCode, Userdatasource.BusinessPartnerCode, 210);
                businessPartnerCode.SetChooseFromList(ChooseFromList.BusinessPartnerCode, "CardCode");
                businessPartnerCode.AffectsFormMode = false;
                B1LinkedButton linkedButtonBusinessPartnerCode = eventForm.LinkedButtons.AddToPane(Panelevel.BusinessPartnerCode, LinkedButton.BusinessPartnerCode, EditText.BusinessPartnerCode, BoLinkedObject.lf_BusinessPartner);

                //// business partner group
                B1StaticText staticTextBusinessPartnerGroup = eventForm.StaticTexts.AddToPane(Panelevel.BusinessPartnerGroup, StaticText.BusinessPartnerGroup, SboTranslation.BusinessPartnerGroup, 130);
                B1ComboBox businessPartnerGroup = eventForm.ComboBoxes.AddToPane(Panelevel.BusinessPartnerGroup, Combobox.BusinessPartnerGroup, true, Userdatasource.BusinessPartnerGroup, 210);
                businessPartnerGroup.AffectsFormMode = false;

                //// language
                B1StaticText staticTextLanguage = eventForm.StaticTexts.AddToPane(Panelevel.Language, StaticText.Language, SboTranslation.Language, 130);
                B1ComboBox language = eventForm.ComboBoxes.AddToPane(Panelevel.Language, Combobox.Language, true, Userdatasource.Language, 210);
                language.AffectsFormMode = false;

                //// udf value and property value checked comboboxes
                B1StaticText staticTextUdfValue = eventForm.StaticTexts.Add(StaticText.UdfValue, Translation.UdfValue, 130);
                // The UDF label and combo span the whole UDF pane range, so one pair serves all
                // ten UDF selection types. The property controls below do the same for the 64
                // property types.
                staticTextUdfValue.Panelevel(Panelevel.UdfValue01, Panelevel.UdfValue10);
                B1ComboBox udfValue = eventForm.ComboBoxes.Add(Combobox.UdfValue, true, Userdatasource.UdfValue, 210);
                udfValue.Panelevel(Panelevel.UdfValue01, Panelevel.UdfValue10);
                udfValue.AffectsFormMode = false;

                B1StaticText staticTextProperyValueChecked = eventForm.StaticTexts.Add(StaticText.PropertyChecked, Translation.Checked, 130);
                staticTextProperyValueChecked.Panelevel(Panelevel.Property01, Panelevel.Property64);
                B1ComboBox properyValueChecked = eventForm.ComboBoxes.Add(Combobox.PropertyChecked, true, Userdatasource.PropertyChecked);
                properyValueChecked.Panelevel(Panelevel.Property01, Panelevel.Property64);
                properyValueChecked.AffectsFormMode = false;
                properyValueChecked.Width = 210;

                #endregion

                #region placing
                staticTextSelectionType.Move(5, 5);
                selectionType.PlaceRightTo(staticTextSelectionType);
                button.PlaceRightTo(selectionType);

                // Every per-selection label is placed at the same spot below the selection type
                // label. They never show together because each belongs to different panes.
                staticTextBusinessPartnerCode.PlaceBelow(staticTextSelectionType);
                businessPartnerCode.PlaceRightTo(staticTextBusinessPartnerCode);
                businessPartnerCode.LinkToLinkButton(linkedButtonBusinessPartnerCode);

                staticTextBusinessPartnerGroup.PlaceBelow(staticTextSelectionType);
                businessPartnerGroup.PlaceRightTo(staticTextBusinessPartnerGroup);

                staticTextUdfValue.PlaceBelow(staticTextSelectionType);
                udfValue.PlaceRightTo(staticTextUdfValue);

                staticTextLanguage.PlaceBelow(staticTextSelectionType);
                language.PlaceRightTo(staticTextLanguage);

                staticTextProperyValueChecked.PlaceBelow(staticTextSelectionType);
                properyValueChecked.PlaceRightTo(staticTextProperyValueChecked);

                // The grid is placed relative to the business partner label, which shares its
                // position with the other per-selection labels.
                grid.PlaceBelow(staticTextBusinessPartnerCode);
                #endregion

                eventForm.SetTabOrder(businessPartnerCode, businessPartnerGroup, language, properyValueChecked);

                eventForm.AddSupportForHebrewLanguage();
                // Saving the layout lets the next DesignForm call load it through GetFromXml
                // instead of building it again.
                eventForm.SaveToXML();
            }

            return eventForm;
        }

        public static void FillSelectionTypeCombobox(B1Form eventForm)
        {
            // Clears and refills the combo with the active selection types from the controller,
            // shown with both value and description. SelectFirstselectionType depends on this list
            // when it selects index 0.
            B1ComboBox selectionTypeCombobox = eventForm.ComboBoxes[Combobox.SelectionType];
            selectionTypeCombobox.ExpandType = BoExpandType.et_ValueDescription;
            selectionTypeCombobox.Clear();
            selectionTypeCombobox.SetValidValues(ReportSelectionController.GetActiveSelectionTypesAsValidValues());
        }
        #endregion

        /// <summary>
        /// Pane numbers equal the integer values of the matching selection types. ChangePanelevel
        /// and MakeDefaultOpeningSelection rely on this when they set PaneLevel from a selection
        /// type.
        /// </summary>
        private struct Panelevel
        {
            public static readonly int BusinessPartnerCode = Convert.ToInt32(SelectionType.BusinessPartnerCode);
            public static readonly int BusinessPartnerGroup = Convert.ToInt32(SelectionType.BusinessPartnerGroup);
            public static readonly int Language = Convert.ToInt32(SelectionType.Language);
            public static readonly int Property01 = Convert.ToInt32(SelectionType.Property01);
            public static readonly int Property64 = Convert.ToInt32(SelectionType.Property64);

            public static readonly int UdfValue01 = Convert.ToInt32(SelectionType.UdfUid01);
            public static readonly int UdfValue10 = Convert.ToInt32(SelectionType.UdfUid10);
        }

        private struct Button
        {
            /// <summary>
            /// Item uids of the form's controls. A form loaded from a saved layout keeps the uids
            /// it was saved with, so these must stay in line with that layout.
            /// </summary>
            public const string AddAndManageSelectionType = "BOY_29";
        }
        private struct ChooseFromList
        {
            public const string BusinessPartnerCode = "BOY_21";
            public const string ReportConfiguration = "BOY_22";
        }

        private struct Combobox
        {
            public const string SelectionType = "BOY_9";
            public const string BusinessPartnerGroup = "BOY_10";
            public const string Language = "BOY_11";
            public const string PropertyChecked = "BOY_12";
            public const string UdfValue = "BOY_32";
        }

        /// <summary>
        /// After ExecuteQuery the code looks up grid columns by these names, so the SQL from the
        /// controller must return them. Report, Description, Active and Default are also written by
        /// the choose-from-list branch of EventItem.
        /// </summary>
        private struct DataTable
        {
            public struct ReportSelection
            {
                public const string Uid = "BOY_15";

                public struct Columns
                {
                    public const string Category = "U_BOY_CAT";
                    public const string FormType = "U_BOY_FORMTYPE";
                    public const string Report = "REPORT_CODE";
                    public const string Description = "REPORT_DESCRIPTION";
                    public const string Default = "REPORT_DEFAULT";
                    public const string Active = "REPORT_ACTIVE";
                }
            }
        }

        private struct EditText
        {
            public const string BusinessPartnerCode = "BOY_7";
        }

        private struct Grid
        {
            public const string ReportSelection = "BOY_14";
        }

        private struct LinkedButton
        {
            public const string BusinessPartnerCode = "BOY_13";
        }

        private struct StaticText
        {
            public const string BusinessPartnerCode = "BOY_1";
            public const string SelectionType = "BOY_3";
            public const string BusinessPartnerGroup = "BOY_4";
            public const string Language = "BOY_5";
            public const string PropertyChecked = "BOY_6";
            public const string UdfValue = "BOY_31";
        }

        /// <summary>
        /// User data sources hold the current selection. UpdateSelection, UpdateUdfComboBox and
        /// FillReportDefinitionGrid read the selection type from here rather than from the combo.
        /// </summary>
        private struct Userdatasource
        {
            public const string BusinessPartnerCode = "BOY_23";
            public const string SelectionType = "BOY_25";
            public const string BusinessPartnerGroup = "BOY_26";
            public const string Language = "BOY_27";
            public const string PropertyChecked = "BOY_28";
            public const string UdfValue = "BOY_30";
        }
    }
}
