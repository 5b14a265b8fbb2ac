/*
 * Hands item, form-data and menu events to a TriggerController and turns any failure into a
 * message that carries LastTriedB1ValidationNumber, which is then reset to -1. For superusers, the
 * before-action half of a right click stores the clicked item and column in static fields. It also
 * builds a context menu of trigger kinds that suit that control's type. When one of those entries
 * is picked, EventMenu opens a new validation configuration prefilled from the stored values and
 * then clears them. Startup overrides create the user-defined tables, fields and document object
 * that hold the configurations. They also build an event filter that adds each listed event type
 * only for the form types the current user's configurations use; usage counts and help texts for
 * the configuration window are built here too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.DI.Metadata;
using SBO.Enviroment;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using ValidationSystem.Control;
using ValidationSystem.LRF;
using ValidationSystem.Model;
using ValidationSystem.View;
using Item = SBO.UI.FormItems.B1Item;
using Metadata = SBO.DI.Metadata;

namespace ValidationSystem
{
    /// <summary>
    /// Most overrides call their base version first and then add their own work. SetupEventFilter
    /// instead resets base.EventFilter and refills it. ReportFeedback and SetupHelpButtons build
    /// their results without calling the base.
    /// </summary>
    public class Module : ModuleAdapter
    {
        /// <summary>
        /// Built once in the constructor and shared by EventItem, EventFormData and EventMenu.
        /// PostStartup does not use it and creates its own instance.
        /// </summary>
        private readonly TriggerController _triggerController;

        public Module(AddonData addonData) : base(addonData)
        {
            // addonData is passed to both the base adapter and the controller, so they work from
            // the same add-on data.
            _triggerController = new TriggerController(addonData);
        }

        #region Events

        #region EventItem

        /// <summary>
        /// Static, so the values captured in the before-action right click are still there when the
        /// later menu event reaches EventMenu. They are shared by every form, so only the most
        /// recent right click is remembered. Null when the click was on the window rather than on
        /// an item, and the configuration form then opens with no item.
        /// </summary>
        private static string _onTheFlyItem;
        /// <summary>
        /// Column of the clicked grid or matrix cell, passed to the configuration form next to the
        /// item. It is null or empty for plain items, and set back to null when a menu entry is
        /// handled or the edit entry runs.
        /// </summary>
        private static string _onTheFlyColumn;
        /// <summary>
        /// Set from the right click and put back to -999 every time the captured state is cleared.
        /// </summary>
        private static int _onTheFlyRow;

        /// <summary>
        /// The base handler runs first; then the trigger controller processes the event. Every
        /// exception is caught here, so the handler always returns normally. SQL errors open their
        /// own error form. Other errors are logged and then either sent as error data or shown to
        /// the user together with the number of the rule that was being tried.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            try
            {
                _triggerController.HandleItemEvent(pVal, eventForm);
            }
            catch (SqlErrorException ex)
            {
                // Reset so a later failure cannot report this rule's number.
                Module.LastTriedB1ValidationNumber = -1;
                // The SQL error form receives the exception itself. Unlike the general branch
                // below, no log entry is written on this path.
                SqlErrorForm.OpenForm(ex);
            }
            catch (Exception ex)
            {
                // Every other failure is logged first, with the full exception text; ToString
                // includes the type and the stack trace. This happens whichever way it is then
                // reported.
                Log.WriteDefaultLogEntry(string.Format("Error in TriggerController: {0}", ex));
                // When ErrorWasSuppressed returns true, the user sees nothing and the exception
                // goes to SendErrorData. Otherwise a message box is shown.
                if (Addon.ErrorWasSuppressed(ex))
                {
                    Controller.SendErrorData(ex);
                }
                else
                {
                    // With rule 12 recorded, the text reads "<translated error> ID=12 : <exception
                    // message>". If no rule number was set it shows "ID=-1".
                    SBO.UI.Notification.MessageBox(LRF.Translation.ErrorDuringUseOfB1ValidationSystem + " ID=" + Module.LastTriedB1ValidationNumber + " : " + ex.Message);
                }

                // Reset after both branches, so a later unrelated failure does not report this
                // rule's number.
                Module.LastTriedB1ValidationNumber = -1;
            }
        }

        /// <summary>
        /// Form-data events go only to the trigger controller. A failure here is shown in a message
        /// box with the last rule number. There is no log entry, no SQL-specific form and no
        /// suppression check, unlike EventItem.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            try
            {
                _triggerController.HandleFormDataEvent(pVal, eventForm);
            }
            catch (Exception ex)
            {
                // The separator here is ": " where the other two handlers use " : "; the rule
                // number and message are the same otherwise.
                SBO.UI.Notification.MessageBox(LRF.Translation.ErrorDuringUseOfB1ValidationSystem + " ID=" + Module.LastTriedB1ValidationNumber + ": " + ex.Message);
                Module.LastTriedB1ValidationNumber = -1;
            }
        }

        /// <summary>
        /// Works in two stages. The trigger controller sees every menu event first, then the entry
        /// IDs this module added on right click are acted on. An exception in the first stage is
        /// shown and the number reset, but the catch falls through, so the second stage still runs.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            try
            {
                _triggerController.HandleMenuEvent(pVal, eventForm);
            }
            catch (Exception ex)
            {
                SBO.UI.Notification.MessageBox(LRF.Translation.ErrorDuringUseOfB1ValidationSystem + " ID=" + Module.LastTriedB1ValidationNumber + " : " + ex.Message);
                Module.LastTriedB1ValidationNumber = -1;
            }

            // Only IDs created by EventRightClick reach a case. Any other menu ID, including the
            // platform's own, passes through untouched.
            switch (pVal.MenuUID)
            {
                case "BOY_40_WTISANVB":
                case "BOY_40_WTISANV":
                case "BOY_40_WTIIP":
                case "BOY_40_WTIIPBS":
                case "BOY_40_WTIIV":
                case "BOY_40_WTWO":
                case "BOY_40_WDILITW":
                case "BOY_40_WAMIIPFTW":
                case "BOY_40_WTILBIP":
                case "BOY_40_WTIPIS":
                case "BOY_40_WTWC":
                case "BOY_40_WTWC2":
                case "BOY_40_WTWAD":
                case "BOY_40_WTWUD":
                case "BOY_40_WTWDD":
                case "BOY_40_ADD_NEW_TAB":
                case "BOY_40_REMOVE_TAB":
                case "BOY_40_EDIT_TAB":
                case "BOY_40_OE":
                    // The before-action call returns at once, so a form opens only once per click,
                    // on the after-action pass. The captured item and column stay set until that
                    // second pass reads them.
                    if (pVal.BeforeAction)
                    {
                        return;
                    }

                    // The type of the window passed with the menu event becomes the form type of
                    // the new configuration. Window-level cases pass only this, with null item and
                    // column.
                    string formType = eventForm.TypeEx;

                    switch (pVal.MenuUID)
                    {
                        case "BOY_40_ADD_NEW_TAB":
                            // Checked again when the entry is clicked. If the window is not
                            // supported, the user gets a status-bar warning and the entry is
                            // removed so it cannot be picked again.
                            if (WindowDataController.IsActiveForForm(formType))
                            {
                                AddTabForm.OpenForm(eventForm);
                            }
                            else
                            {
                                Notification.StatusbarWarning(LRF.Translation.CreateNewTabIsNotSupportedOnThisWindow);
                                B1MenuItem.RemoveMenuItem("BOY_40_ADD_NEW_TAB");
                            }
                            break;
                        case "BOY_40_REMOVE_TAB":
                            // Tab removal and editing act on the captured item. EventRightClick
                            // adds these two entries only for folder items, so the item is the
                            // clicked tab.
                            RemoveAndEditTabController.RemoveTab(_onTheFlyItem);
                            break;
                        case "BOY_40_EDIT_TAB":
                            RemoveAndEditTabController.EditTab(_onTheFlyItem);
                            break;
                        case "BOY_40_WTISANVB":
                            // Every remaining case opens a new configuration, shown by the null
                            // first argument, with event type, item, column, form mode and three
                            // three-state flags preset. Across the cases, the first flag is True
                            // for the entries labelled before SAP and False for those labelled
                            // after SAP. This one is the before variant of selecting a new value.
                            ValidationConfigForm.OpenForm(null, formType, BoEventTypes.et_COMBO_SELECT, _onTheFlyItem, _onTheFlyColumn, ValidationFormMode.AddAndOkAndUpdate, Validation3State.True, Validation3State.Ignore, Validation3State.Ignore);
                            break;
                        case "BOY_40_WTISANV":
                            // After-SAP variant of the combo selection: identical to the case
                            // above except that the first flag is False.
                            ValidationConfigForm.OpenForm(null, formType, BoEventTypes.et_COMBO_SELECT, _onTheFlyItem, _onTheFlyColumn, ValidationFormMode.AddAndOkAndUpdate, Validation3State.False, Validation3State.Ignore, Validation3State.Ignore);
                            break;
                        case "BOY_40_WTIIP":
                            // Item pressed after SAP uses form mode All, while the before-SAP
                            // variant below is limited to AddAndUpdate.
                            ValidationConfigForm.OpenForm(null, formType, BoEventTypes.et_ITEM_PRESSED, _onTheFlyItem, _onTheFlyColumn, ValidationFormMode.All, Validation3State.False, Validation3State.Ignore, Validation3State.Ignore);
                            break;
                        case "BOY_40_WTIIPBS":
                            // Before SAP: the first flag is True and the form mode is limited to
                            // AddAndUpdate.
                            ValidationConfigForm.OpenForm(null, formType, BoEventTypes.et_ITEM_PRESSED, _onTheFlyItem, _onTheFlyColumn, ValidationFormMode.AddAndUpdate, Validation3State.True, Validation3State.Ignore, Validation3State.Ignore);
                            break;
                        case "BOY_40_WTIIV":
                            // The only case whose third flag is False. Every other case leaves it
                            // at Ignore.
                            ValidationConfigForm.OpenForm(null, formType, BoEventTypes.et_VALIDATE, _onTheFlyItem, _onTheFlyColumn, ValidationFormMode.AddAndUpdate, Validation3State.True, Validation3State.Ignore, Validation3State.False);
                            break;
                        case "BOY_40_WTWO":
                            // Window-level events have no item or column, so null is passed for
                            // both. Form load sets only the first flag.
                            ValidationConfigForm.OpenForm(null, formType, BoEventTypes.et_FORM_LOAD, null, null, ValidationFormMode.All, Validation3State.True, Validation3State.Ignore, Validation3State.Ignore);
                            break;
                        case "BOY_40_WDILITW":
                            // The four form-data entries (load, add, update, delete) are the only
                            // ones that set the second flag to True and leave the first at Ignore.
                            ValidationConfigForm.OpenForm(null, formType, BoEventTypes.et_FORM_DATA_LOAD, null, null, ValidationFormMode.All, Validation3State.Ignore, Validation3State.True, Validation3State.Ignore);
                            break;
                        case "BOY_40_WAMIIPFTW":
                            ValidationConfigForm.OpenForm(null, formType, BoEventTypes.et_MENU_CLICK, null, null, ValidationFormMode.All, Validation3State.True, Validation3State.Ignore, Validation3State.Ignore);
                            break;
                        case "BOY_40_WTILBIP":
                            ValidationConfigForm.OpenForm(null, formType, BoEventTypes.et_MATRIX_LINK_PRESSED, _onTheFlyItem, _onTheFlyColumn, ValidationFormMode.All, Validation3State.True, Validation3State.Ignore, Validation3State.Ignore);
                            break;
                        case "BOY_40_WTIPIS":
                            ValidationConfigForm.OpenForm(null, formType, BoEventTypes.et_PICKER_CLICKED, _onTheFlyItem, _onTheFlyColumn, ValidationFormMode.All, Validation3State.True, Validation3State.Ignore, Validation3State.Ignore);
                            break;
                        case "BOY_40_WTWAD":
                            ValidationConfigForm.OpenForm(null, formType, BoEventTypes.et_FORM_DATA_ADD, null, null, ValidationFormMode.All, Validation3State.Ignore, Validation3State.True, Validation3State.Ignore);
                            break;
                        case "BOY_40_WTWUD":
                            ValidationConfigForm.OpenForm(null, formType, BoEventTypes.et_FORM_DATA_UPDATE, null, null, ValidationFormMode.All, Validation3State.Ignore, Validation3State.True, Validation3State.Ignore);
                            break;
                        case "BOY_40_WTWDD":
                            ValidationConfigForm.OpenForm(null, formType, BoEventTypes.et_FORM_DATA_DELETE, null, null, ValidationFormMode.All, Validation3State.Ignore, Validation3State.True, Validation3State.Ignore);
                            break;
                        case "BOY_40_WTWC2":
                            // Unload and close (next case) differ only in the event type passed.
                            ValidationConfigForm.OpenForm(null, formType, BoEventTypes.et_FORM_UNLOAD, null, null, ValidationFormMode.All, Validation3State.True, Validation3State.Ignore, Validation3State.Ignore);
                            break;
                        case "BOY_40_WTWC":
                            ValidationConfigForm.OpenForm(null, formType, BoEventTypes.et_FORM_CLOSE, null, null, ValidationFormMode.All, Validation3State.True, Validation3State.Ignore, Validation3State.Ignore);
                            break;
                        case "BOY_40_OE":
                            // "Other event" passes a null event type, so the event is left for the
                            // user to choose in the form. The captured item and column are still
                            // preset.
                            ValidationConfigForm.OpenForm(null, formType, null, _onTheFlyItem, _onTheFlyColumn, ValidationFormMode.All, Validation3State.True, Validation3State.Ignore, Validation3State.Ignore);
                            break;
                    }
                    // Cleanup for every entry above. The header created on right click is removed,
                    // and the captured item, column and row are cleared so a later menu click
                    // cannot reuse a stale item.
                    B1MenuItem.RemoveMenuItem("BOY_40_ADD_NEW_VAL");
                    _onTheFlyItem = null;
                    _onTheFlyColumn = null;
                    _onTheFlyRow = -999;
                    break;
                case "BOY_40_EDIT_VAL":
                    if (pVal.BeforeAction)
                    {
                        return;
                    }
                    // Like the entries above, this runs only on the after-action pass.
                    EditB1Validations(eventForm);
                    break;
            }
        }

        /// <summary>
        /// Clears the right-click state, then opens the configurations stored for the window's form
        /// type. With exactly one match it opens that configuration by its DocEntry. With any other
        /// count the overview form lists the collection; for example, three matches open the
        /// overview.
        /// </summary>
        private static void EditB1Validations(B1Form eventForm)
        {
            /* Clean up */
            B1MenuItem.RemoveMenuItem("BOY_40_EDIT_VAL");
            _onTheFlyItem = null;
            _onTheFlyColumn = null;
            _onTheFlyRow = -999;

            // The lookup uses the window's TypeEx, the same key EventRightClick used to decide
            // whether to offer this entry.
            ValidationConfigCollection configs = ConfigurationController.GetConfigurationsByFormType(eventForm.TypeEx);

            if (configs.Count == 1)
            {
                int docEntry = configs.First().DocEntry;

                ValidationConfigForm.OpenForm(docEntry);
            }
            else
            {
                ValidationOverviewForm.OpenForm(eventForm, configs);
            }
        }

        #endregion

        #region EventRightClick

        /// <summary>
        /// On the before-action pass this builds the module's context-menu entries; on the
        /// after-action pass it removes them. Only superusers get either pass. Form type "169" and
        /// form types starting with "-" are skipped on both passes.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            // Checked ahead of both branches, so for other users nothing is added and nothing is
            // removed.
            if (!UserInformation.CurrentUser.IsSuperUser)
            {
                return;
            }

            // Icon paths are built from the add-on resource folder plus a backslash and a file
            // name. The header and edit icons are set here; tab icons are built inline below.
            string addonresourcefolder = AddonData.GetAddonResourceFolder();

            string menuHeaderIcon = addonresourcefolder + "\\b1validation_add.bmp";
            string editMenuIcon = string.Format("{0}\\b1validation_edit.bmp", addonresourcefolder);

            string formType = eventForm.TypeEx;

            #region B1 Ignores

            // Form type "169" never gets these entries. It is also the form type PostStartup uses
            // to fire the startup event.
            switch (eventForm.TypeEx)
            {
                case "169":
                    return;
            }

            #endregion

            // Because this check comes before the BeforeAction split, the cleanup branch never
            // runs for these forms either.
            if (formType.StartsWith("-"))
            {
                return; //skip SAP system forms
            }

            // The before-action pass builds the menu. The else branch, the after-action pass,
            // removes every entry this pass can add.
            if (pVal.BeforeAction)
            {
                /* Handle standard right click menu items */
                #region Setup of Menus

                B1MenuItem rightClickMenu = RightClickController.GetRightClickMenuItemParent();

                #region Header

                // Captured now because EventMenu needs them later to preset the configuration's
                // item and column. They are overwritten on every superuser right click, even when
                // no entry is then picked.
                _onTheFlyItem = pVal.ItemUid;
                _onTheFlyColumn = pVal.ColUid;
                _onTheFlyRow = pVal.Row;

                // Fills the {0} slot of the translated labels. It defaults to "item" and changes
                // to "column" for grids and matrices.
                string designationOfMenuItemObject = "item";
                // All trigger entries hang under this header. Its ID, BOY_40_ADD_NEW_VAL, is the
                // one EventMenu and the after-action cleanup remove.
                B1MenuItem menuItem = rightClickMenu.AddMenuHeader("BOY_40_ADD_NEW_VAL", LRF.Translation.AddB1ValidationConfiguration, menuHeaderIcon);

                #endregion

                #region Sub Items

                // With a clicked item, the offered events depend on its type. Without one, as when
                // the click is on the window itself, only window-level events are offered.
                if (!string.IsNullOrEmpty(pVal.ItemUid))
                {
                    #region Item event

                    // Looked up by the clicked ItemUid, which was checked above to be non-empty.
                    Item item = eventForm.Items[pVal.ItemUid];

                    #region Id Designation if click is on a column in grid/matrix

                    // Grids and matrices are addressed per column, so their labels say "column"
                    // instead of "item".
                    if (item.Type == BoFormItemTypes.it_GRID || item.Type == BoFormItemTypes.it_MATRIX)
                    {
                        designationOfMenuItemObject = "column";
                    }

                    #endregion

                    // Each case offers only the events that suit that control: a combo box gets
                    // selecting a new value before and after SAP, a plain edit box only
                    // validation. Every item type also gets "other event" after the switch.
                    switch (item.Type)
                    {
                        #region UF Key(LookUp)
                        case BoFormItemTypes.it_COMBO_BOX:
                            // The before/after suffix is joined to the base text before
                            // formatting, so only the {0} placeholder in the translated base text
                            // is filled.
                            menuItem.AddMenuItem("BOY_40_WTISANVB", string.Format(LRF.Translation.WhenThisItemSelectesANewValue + " (" + LRF.Translation.BeforeSap + ")", designationOfMenuItemObject));
                            menuItem.AddMenuItem("BOY_40_WTISANV", string.Format(LRF.Translation.WhenThisItemSelectesANewValue + " (" + LRF.Translation.AfterSap + ")", designationOfMenuItemObject));
                            break;
                        #endregion

                        #region Pressed event
                        // Folders get pressed before and after SAP. Edit and remove tab entries
                        // are added as well when the tab controller allows them for this form type
                        // and item.
                        case BoFormItemTypes.it_FOLDER:
                            menuItem.AddMenuItem("BOY_40_WTIIPBS", string.Format(LRF.Translation.WhenThisItemIsPressedBeforeSap, designationOfMenuItemObject));
                            menuItem.AddMenuItem("BOY_40_WTIIP", string.Format(LRF.Translation.WhenThisItemIsPressedAfterSap, designationOfMenuItemObject));

                            if (RemoveAndEditTabController.ShouldDisplayRightClick(formType, item))
                            {
                                // Added to the top-level right-click menu, not to the header, so
                                // they appear beside the header rather than inside it.
                                rightClickMenu.AddMenuItem("BOY_40_EDIT_TAB", LRF.Translation.EditTab, AddonData.GetAddonResourceFolder() + "\\tab_edit.bmp");
                                rightClickMenu.AddMenuItem("BOY_40_REMOVE_TAB", LRF.Translation.RemoveTab, AddonData.GetAddonResourceFolder() + "\\tab_delete.bmp");
                            }
                            break;
                        case BoFormItemTypes.it_BUTTON:
                        case BoFormItemTypes.it_LINKED_BUTTON:
                        case BoFormItemTypes.it_CHECK_BOX:
                        case BoFormItemTypes.it_OPTION_BUTTON:
                            menuItem.AddMenuItem("BOY_40_WTIIPBS", string.Format(LRF.Translation.WhenThisItemIsPressedBeforeSap, designationOfMenuItemObject));
                            menuItem.AddMenuItem("BOY_40_WTIIP", string.Format(LRF.Translation.WhenThisItemIsPressedAfterSap, designationOfMenuItemObject));
                            break;
                        #endregion

                        #region Combo Box Event
                        // Button combos get only the after-SAP form of selecting a new value, plus
                        // pressed before and after.
                        case BoFormItemTypes.it_BUTTON_COMBO:
                            menuItem.AddMenuItem("BOY_40_WTISANV", string.Format(LRF.Translation.WhenThisItemSelectesANewValue, designationOfMenuItemObject));
                            menuItem.AddMenuItem("BOY_40_WTIIPBS", string.Format(LRF.Translation.WhenThisItemIsPressedBeforeSap, designationOfMenuItemObject));
                            menuItem.AddMenuItem("BOY_40_WTIIP", string.Format(LRF.Translation.WhenThisItemIsPressedAfterSap, designationOfMenuItemObject));
                            break;
                        #endregion

                        #region Validate
                        // Edit boxes, plain and extended, offer only the validate trigger.
                        case BoFormItemTypes.it_EDIT:
                        case BoFormItemTypes.it_EXTEDIT:
                            menuItem.AddMenuItem("BOY_40_WTIIV", string.Format(LRF.Translation.WhenThisItemIsValidated, designationOfMenuItemObject));
                            break;
                        #endregion

                        #region Grid Based Events
                        // Entries depend on the type of the clicked column. A click on the grid
                        // outside a column, or on a column type not listed, adds nothing here
                        // beyond "other event".
                        case BoFormItemTypes.it_GRID:
                            string gridCol = pVal.ColUid;
                            if (!string.IsNullOrEmpty(gridCol))
                            {
                                // The grid and its column are fetched by the clicked IDs to read
                                // the column type, which uses the grid's own enum,
                                // BoGridColumnType.
                                var grid = eventForm.Grids[pVal.ItemUid];
                                var gridColType = grid.Columns[gridCol].Type;
                                switch (gridColType)
                                {
                                    // Edit-text columns get validate, link-arrow pressed and
                                    // picker clicked; the link-arrow and picker triggers are
                                    // offered only inside grid and matrix columns.
                                    case BoGridColumnType.gct_EditText:
                                        menuItem.AddMenuItem("BOY_40_WTIIV", string.Format(LRF.Translation.WhenThisItemIsValidated, designationOfMenuItemObject));
                                        menuItem.AddMenuItem("BOY_40_WTILBIP", string.Format(LRF.Translation.WhenThisItemsGoldenArrowIsPressed, designationOfMenuItemObject));
                                        menuItem.AddMenuItem("BOY_40_WTIPIS", string.Format(LRF.Translation.WhenThisItemsPickerIsPressed, designationOfMenuItemObject));
                                        break;
                                    case BoGridColumnType.gct_ComboBox:
                                        menuItem.AddMenuItem("BOY_40_WTISANV", string.Format(LRF.Translation.WhenThisItemSelectesANewValue, designationOfMenuItemObject));
                                        break;
                                    case BoGridColumnType.gct_CheckBox:
                                        menuItem.AddMenuItem("BOY_40_WTIIPBS", string.Format(LRF.Translation.WhenThisItemIsPressedBeforeSap, designationOfMenuItemObject));
                                        menuItem.AddMenuItem("BOY_40_WTIIP", string.Format(LRF.Translation.WhenThisItemIsPressedAfterSap, designationOfMenuItemObject));
                                        break;
                                    // Picture columns get pressed before and after plus validate.
                                    case BoGridColumnType.gct_Picture:
                                        menuItem.AddMenuItem("BOY_40_WTIIPBS", string.Format(LRF.Translation.WhenThisItemIsPressedBeforeSap, designationOfMenuItemObject));
                                        menuItem.AddMenuItem("BOY_40_WTIIP", string.Format(LRF.Translation.WhenThisItemIsPressedAfterSap, designationOfMenuItemObject));
                                        menuItem.AddMenuItem("BOY_40_WTIIV", string.Format(LRF.Translation.WhenThisItemIsValidated, designationOfMenuItemObject));
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;
                        #endregion

                        #region Matrix Based Events
                        // Matrix column types use BoFormItemTypes rather than the grid enum. The
                        // switch has no default, so unlisted column types add nothing.
                        case BoFormItemTypes.it_MATRIX:
                            string matrixCol = pVal.ColUid;
                            if (!string.IsNullOrEmpty(matrixCol))
                            {
                                var matrix = eventForm.Matrixes[pVal.ItemUid];
                                var matrixColType = matrix.Columns[matrixCol].Type;
                                switch (matrixColType)
                                {
                                    // A linked-button column offers the same three triggers as an
                                    // edit-text grid column.
                                    case BoFormItemTypes.it_LINKED_BUTTON:
                                        menuItem.AddMenuItem("BOY_40_WTIIV", string.Format(LRF.Translation.WhenThisItemIsValidated, designationOfMenuItemObject));
                                        menuItem.AddMenuItem("BOY_40_WTILBIP", string.Format(LRF.Translation.WhenThisItemsGoldenArrowIsPressed, designationOfMenuItemObject));
                                        menuItem.AddMenuItem("BOY_40_WTIPIS", string.Format(LRF.Translation.WhenThisItemsPickerIsPressed, designationOfMenuItemObject));
                                        break;
                                    case BoFormItemTypes.it_CHECK_BOX:
                                        menuItem.AddMenuItem("BOY_40_WTIIPBS", string.Format(LRF.Translation.WhenThisItemIsPressedBeforeSap, designationOfMenuItemObject));
                                        menuItem.AddMenuItem("BOY_40_WTIIP", string.Format(LRF.Translation.WhenThisItemIsPressedAfterSap, designationOfMenuItemObject));
                                        break;
                                    case BoFormItemTypes.it_EDIT:
                                        menuItem.AddMenuItem("BOY_40_WTIIV", string.Format(LRF.Translation.WhenThisItemIsValidated, designationOfMenuItemObject));
                                        break;
                                    case BoFormItemTypes.it_COMBO_BOX:
                                        menuItem.AddMenuItem("BOY_40_WTISANV", string.Format(LRF.Translation.WhenThisItemSelectesANewValue, designationOfMenuItemObject));
                                        break;
                                    case BoFormItemTypes.it_PICTURE:
                                        menuItem.AddMenuItem("BOY_40_WTIIPBS", string.Format(LRF.Translation.WhenThisItemIsPressedBeforeSap, designationOfMenuItemObject));
                                        menuItem.AddMenuItem("BOY_40_WTIIP", string.Format(LRF.Translation.WhenThisItemIsPressedAfterSap, designationOfMenuItemObject));
                                        menuItem.AddMenuItem("BOY_40_WTIIV", string.Format(LRF.Translation.WhenThisItemIsValidated, designationOfMenuItemObject));
                                        break;
                                }
                            }
                            break;
                        #endregion

                        #region Default Events
                        // Any item type not handled above gets the same window-level entries as a
                        // click with no item.
                        default:
                            menuItem.AddMenuItem("BOY_40_WTWO", LRF.Translation.WhenThisWindowOpens);
                            menuItem.AddMenuItem("BOY_40_WAMIIPFTW", LRF.Translation.WhenAMenuitemIsPressedFromThisWindow);

                            // The four data entries (loaded, added, updated, deleted) are offered
                            // only while menu item "1288" is enabled at the time of the right
                            // click.
                            if (B1MenuItem.GetMenuItem("1288").Enabled == true)
                            {
                                menuItem.AddMenuItem("BOY_40_WDILITW", LRF.Translation.WhenDataIsLoadedIntoThisWindow);
                                menuItem.AddMenuItem("BOY_40_WTWAD", LRF.Translation.WhenDataIsAddedFromThisWindow);
                                menuItem.AddMenuItem("BOY_40_WTWUD", LRF.Translation.WhenDataIsUpdateFromThisWindow);
                                menuItem.AddMenuItem("BOY_40_WTWDD", LRF.Translation.WhenDataIsDeletedFromThisWindow);
                            }

                            menuItem.AddMenuItem("BOY_40_WTWC", LRF.Translation.WhenThisWindowIsAboutToClose);
                            menuItem.AddMenuItem("BOY_40_WTWC2", LRF.Translation.WhenThisWindowHasBeenClosed);
                            break;

                        #endregion
                    }
                    // Added for every clicked item whatever its type, so an event missing from the
                    // list can still be chosen.
                    menuItem.AddMenuItem("BOY_40_OE", LRF.Translation.OtherEvent);

                    #endregion
                }
                else
                {
                    // No item was clicked: the window-level list, ending with "other event".
                    menuItem.AddMenuItem("BOY_40_WTWO", LRF.Translation.WhenThisWindowOpens);
                    menuItem.AddMenuItem("BOY_40_WAMIIPFTW", LRF.Translation.WhenAMenuitemIsPressedFromThisWindow);

                    if (B1MenuItem.GetMenuItem("1288").Enabled == true)
                    {
                        menuItem.AddMenuItem("BOY_40_WDILITW", LRF.Translation.WhenDataIsLoadedIntoThisWindow);
                        menuItem.AddMenuItem("BOY_40_WTWAD", LRF.Translation.WhenDataIsAddedFromThisWindow);
                        menuItem.AddMenuItem("BOY_40_WTWUD", LRF.Translation.WhenDataIsUpdateFromThisWindow);
                        menuItem.AddMenuItem("BOY_40_WTWDD", LRF.Translation.WhenDataIsDeletedFromThisWindow);
                    }

                    menuItem.AddMenuItem("BOY_40_WTWC", LRF.Translation.WhenThisWindowIsAboutToClose);
                    menuItem.AddMenuItem("BOY_40_WTWC2", LRF.Translation.WhenThisWindowHasBeenClosed);
                    menuItem.AddMenuItem("BOY_40_OE", LRF.Translation.OtherEvent);
                }

                #endregion

                #endregion
                
                #region Edit Menu Button

                // The edit entry is shown only when at least one configuration exists for this
                // form type. EditB1Validations opens whatever this same lookup returns.
                ValidationConfigCollection configs = ConfigurationController.GetConfigurationsByFormType(formType);

                if (configs.Count > 0)
                {
                    rightClickMenu.AddMenuItem("BOY_40_EDIT_VAL", LRF.Translation.EditB1ValidationConfigurations, editMenuIcon);
                }

                #endregion

                #region Add New Tab

                // Offered only where the window-data controller is active for this form type.
                // EventMenu checks again when the entry is clicked.
                if (WindowDataController.IsActiveForForm(formType))
                {
                    rightClickMenu.AddMenuItem("BOY_40_ADD_NEW_TAB", LRF.Translation.CreateNewTab, AddonData.GetAddonResourceFolder() + "\\tab_add.bmp");
                }

                #endregion
            }
            else
            {
                /* clean up */
                B1MenuItem.RemoveMenuItem("BOY_40_REMOVE_TAB");
                // Together with the line above and the three below, removes every entry the
                // before-action pass can add. The same list runs regardless of which entries were
                // actually added for this click.
                B1MenuItem.RemoveMenuItem("BOY_40_EDIT_TAB");
                B1MenuItem.RemoveMenuItem("BOY_40_ADD_NEW_TAB");
                B1MenuItem.RemoveMenuItem("BOY_40_ADD_NEW_VAL");
                B1MenuItem.RemoveMenuItem("BOY_40_EDIT_VAL");
            }

        }

        #endregion

        #endregion

        /// <summary>
        /// Adds one entry, BOY_40_CONFIG, under the add-on's menu header. The same name is used for
        /// the header table, the document object and the form type in the event filter.
        /// </summary>
        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            /* Setup main header */
            AddonData.AddonMenuItemHeader.AddMenuItem("BOY_40_CONFIG", LRF.Translation.B1ValidationConfiguration);
        }

        /// <summary>
        /// The header table is created before the lines table; SetupUDO later links both under one
        /// document object. metadataChanges is passed by reference so each call can record that it
        /// changed the schema.
        /// </summary>
        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            /* Setup the tables if not already in use */
            Metadata.UserDefinedTables.Add("BOY_40_CONFIG", "Validation System", BoUTBTableType.bott_Document, ref metadataChanges);

            /* Setup Lines */
            Metadata.UserDefinedTables.Add("BOY_40_CONFIGLINES", "Validation System Lines", BoUTBTableType.bott_DocumentLines, ref metadataChanges);
        }

        /// <summary>
        /// Declares the header table's fields, then two fields on the lines table. Calls that give
        /// a size, a default text and true set a default value; for example, 1.ToString() passes
        /// "1". The shorter calls give no default.
        /// </summary>
        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            #region Active

            // One-character field with default "Y".
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_AKT", "Active", 1, "Y", true, ref metadataChanges);

            #endregion

            #region BeforeAction

            // Numeric flag fields of width 1. This one defaults to "1", and the ones that follow
            // up to BubbleEvent default to "0".
            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_BEA", "Before Action", 1, 1.ToString(), true, ref metadataChanges);

            #endregion

            #region ActionSucess

            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_ACS", "Action Sucess", 1, 0.ToString(), true, ref metadataChanges);

            #endregion

            #region InnerEvent

            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_INE", "Inner Event", 1, 0.ToString(), true, ref metadataChanges);

            #endregion

            #region ItemChanged

            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_ITC", "Item Changed", 1, 0.ToString(), true, ref metadataChanges);

            #endregion

            #region BubbleEvent

            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_BBE", "BubbleEvent", 1, 0.ToString(), true, ref metadataChanges);

            #endregion

            #region CharPressed

            // Char Pressed uses the short overload, so it has neither a width nor a default; Row
            // Index below is the same.
            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_CHP", "Char Pressed", ref metadataChanges);

            #endregion

            #region ColumnUid

            // Item and column identifiers are stored up to 100 characters here, while the
            // simple-condition fields below allow only 10 and 20.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_COL", "Column Uid", 100, ref metadataChanges);

            #endregion

            #region Comments

            // Comments use the text overload, like the advanced SQL and the user list below.
            Metadata.UserDefinedFields.AddText("BOY_40_CONFIG", "BOY_COMM", "Comments", ref metadataChanges);

            #endregion

            #region Category

            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_CATE", "Category", 30, ref metadataChanges);

            #endregion

            #region ConditionalFormatting

            /* Advanced */
            Metadata.UserDefinedFields.AddText("BOY_40_CONFIG", "BOY_ASQL", "Advanced: SQL", ref metadataChanges);

            /* Simple */

            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_SCOM", "Simple: Comparer", 11, 1.ToString(), true, ref metadataChanges);

            /* Non */
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_NUP", "Non: Universal Function", 8, ref metadataChanges);
            // The simple condition's parts: item, column, universal-function code and the value to
            // compare (up to 254 characters). The comparer and value type are stored as numbers.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_SITM", "Simple: ItemUid", 10, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_SCOL", "Simple: ColumnUid", 20, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_SUF", "Simple: Universal Function", 8, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_SVAL", "Simple: Value", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_STYP", "Simple: Valuetype", 11, 0.ToString(), true, ref metadataChanges);

            #endregion

            #region ConditionType

            /* Condition Type */
            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_TYPE", "Condition Type", 11, 2.ToString(), true, ref metadataChanges);

            #endregion

            #region EventType

            // Event type is stored as a number of width 11 with default "1".
            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_EVT", "Eventtype", 11, 1.ToString(), true, ref metadataChanges);

            #endregion

            #region FormMode

            // Form mode is numeric with default "0"; the help text lists the modes a trigger can
            // be limited to.
            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_MODE", "Form Mode", 11, 0.ToString(), true, ref metadataChanges);

            #endregion

            #region FormType

            // Form type takes up to 100 characters. ReportFeedback splits this value into several
            // form types, so one configuration can name more than one.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_FORM", "Form Type", 100, ref metadataChanges);

            #endregion

            #region ItemUid

            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_ITM", "ItemUid", 100, ref metadataChanges);

            #endregion

            #region CharPressedModifier

            // Key modifier for the char-pressed trigger, numeric with default "0".
            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_MODI", "Char Pressed Modifier", 11, 0.ToString(), true, ref metadataChanges);

            #endregion

            #region Name

            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_NAME", "Name", 100, ref metadataChanges);

            #endregion

            #region RowIndex

            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_ROW", "Row Index", ref metadataChanges);

            #endregion

            #region Sort

            // Sort defaults to "100". The help text below says the configuration with the lowest
            // value runs first when triggers match.
            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_SORT", "Sort", 11, 100.ToString(), true, ref metadataChanges);

            #endregion

            #region Users

            Metadata.UserDefinedFields.AddText("BOY_40_CONFIG", "BOY_USR", "Users", ref metadataChanges);
            // The user list is free text, while the setting beside it is one character defaulting
            // to "0".
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_USRS", "Usersettings", 1, 0.ToString(), true, ref metadataChanges);

            #endregion

            #region MenuUIDs

            // Menu UIDs for menu triggers, up to 254 characters in one field.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_MENU", "Menu UID", 254, ref metadataChanges);

            #endregion

            #region Lines

            // Each line holds a condition result and a universal-function code. The code is 8
            // characters wide, the same as the header's function fields.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIGLINES", "BOY_RES", "Condition Result", 100, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIGLINES", "BOY_UF", "Universal Function", 8, ref metadataChanges);

            #endregion
        }

        /// <summary>
        /// Registers BOY_40_CONFIG as a document-type object over the two tables. It is searchable
        /// by DocEntry and by name; the five boolean arguments are passed exactly as written.
        /// </summary>
        public override void SetupUDO(ref bool metadataChanges)
        {
            base.SetupUDO(ref metadataChanges);

            #region Search Fields

            UserDefinedObjectsSearchFields searchFields = new UserDefinedObjectsSearchFields();
            searchFields.Add("DocEntry", "Number");
            // U_ is the prefix the platform gives user-defined fields, so this is the BOY_NAME
            // field declared in SetupFields.
            searchFields.Add("U_BOY_NAME", "Name");

            #endregion

            #region Setup Lines

            UserDefinedObjectsLines lines = new UserDefinedObjectsLines();
            // The child table name must match the lines table created in SetupTables.
            lines.Add("BOY_40_CONFIGLINES");

            #endregion

            #region Setup UDO

            Metadata.UserDefinedObjects.AddDocumentUdo("BOY_40_CONFIG", "B1 Validation Config", "BOY_40_CONFIG", false, false, true, false, false, searchFields, lines, ref metadataChanges);

            #endregion
        }

        /// <summary>
        /// Resets the filter, then adds fixed entries for the module's own forms. After that, each
        /// listed event type is added only for the form types the current user's configurations
        /// use, so events for other forms are not requested.
        /// </summary>
        public override AddonEventFilter SetupEventFilter()
        {
            base.EventFilter.Reset();

            // Menu clicks and right clicks are added with no form types, unlike every other line
            // here.
            base.EventFilter.Add(BoEventTypes.et_MENU_CLICK);
            base.EventFilter.Add(BoEventTypes.et_RIGHT_CLICK);
            base.EventFilter.Add(BoEventTypes.et_CHOOSE_FROM_LIST, "BOY_40_CONFIG");
            base.EventFilter.Add(BoEventTypes.et_LOST_FOCUS, "BOY_40_CONFIG");
            // Several event types are also registered for BOY_40_VAL_OVR, BOY_40_ADDTAB, BOY_40_IE
            // and "9999" as well as BOY_40_CONFIG, as listed in each call.
            base.EventFilter.Add(BoEventTypes.et_MATRIX_LINK_PRESSED, "BOY_40_CONFIG", "BOY_40_VAL_OVR");
            base.EventFilter.Add(BoEventTypes.et_FORM_DATA_LOAD, "BOY_40_CONFIG");
            base.EventFilter.Add(BoEventTypes.et_FORM_DATA_DELETE, "BOY_40_CONFIG");
            base.EventFilter.Add(BoEventTypes.et_FORM_DATA_UPDATE, "BOY_40_CONFIG");
            base.EventFilter.Add(BoEventTypes.et_FORM_DATA_ADD, "BOY_40_CONFIG");
            base.EventFilter.Add(BoEventTypes.et_RIGHT_CLICK, "BOY_40_CONFIG");
            base.EventFilter.Add(BoEventTypes.et_CLICK, "BOY_40_CONFIG", "BOY_40_ADDTAB");
            base.EventFilter.Add(BoEventTypes.et_COMBO_SELECT, "BOY_40_CONFIG");
            base.EventFilter.Add(BoEventTypes.et_ITEM_PRESSED, "BOY_40_CONFIG", "9999", "BOY_40_IE", "BOY_40_ADDTAB", "BOY_40_VAL_OVR");
            base.EventFilter.Add(BoEventTypes.et_FORM_LOAD, "9999");

            #region Setup the now well knows types used for the different events

            /* Configure to these */
            ValidationConfigCollection configs = ConfigurationController.GetConfigurations();
            // The user name is passed to every lookup below, so only configurations that apply to
            // the logged-in user add form types.
            string username = UserInformation.CurrentUser.Username;

            // Every block below repeats one pattern: get the form types used with one event type,
            // then add them only if the list is not empty. For example, configurations on two form
            // types for VALIDATE add VALIDATE for just those two.
            List<string> values = configs.GetUsedFormTypes(username, BoEventTypes.et_LOST_FOCUS);

            if (values.Count > 0)
            {
                // LOST_FOCUS was already added for BOY_40_CONFIG above. This call adds the user's
                // form types for the same event.
                base.EventFilter.Add(BoEventTypes.et_LOST_FOCUS, values.ToArray());
            }

            values = configs.GetUsedFormTypes(username, BoEventTypes.et_GOT_FOCUS);

            if (values.Count > 0)
            {
                base.EventFilter.Add(BoEventTypes.et_GOT_FOCUS, values.ToArray());
            }

            /* Item Pressed */
            values = configs.GetUsedFormTypes(username, BoEventTypes.et_ITEM_PRESSED);

            if (values.Count > 0)
            {
                base.EventFilter.Add(BoEventTypes.et_ITEM_PRESSED, values.ToArray());
            }

            values = configs.GetUsedFormTypes(username, BoEventTypes.et_CLICK);

            if (values.Count > 0)
            {
                base.EventFilter.Add(BoEventTypes.et_CLICK, values.ToArray());
            }

            values = configs.GetUsedFormTypes(username, BoEventTypes.et_DOUBLE_CLICK);

            if (values.Count > 0)
            {
                base.EventFilter.Add(BoEventTypes.et_DOUBLE_CLICK, values.ToArray());
            }

            values = configs.GetUsedFormTypes(username, BoEventTypes.et_VALIDATE);

            if (values.Count > 0)
            {
                base.EventFilter.Add(BoEventTypes.et_VALIDATE, values.ToArray());
            }

            /* Key Down */
            values = configs.GetUsedFormTypes(username, BoEventTypes.et_KEY_DOWN);

            // Key-down types are added the same way; the help text warns that key-down triggers
            // are expensive.
            if (values.Count > 0)
            {
                base.EventFilter.Add(BoEventTypes.et_KEY_DOWN, values.ToArray());
            }

            values = configs.GetUsedFormTypes(username, BoEventTypes.et_FORM_KEY_DOWN);

            if (values.Count > 0)
            {
                base.EventFilter.Add(BoEventTypes.et_FORM_KEY_DOWN, values.ToArray());
            }

            values = configs.GetUsedFormTypes(username, BoEventTypes.et_COMBO_SELECT);

            if (values.Count > 0)
            {
                base.EventFilter.Add(BoEventTypes.et_COMBO_SELECT, values.ToArray());
            }

            values = configs.GetUsedFormTypes(username, BoEventTypes.et_PICKER_CLICKED);

            if (values.Count > 0)
            {
                base.EventFilter.Add(BoEventTypes.et_PICKER_CLICKED, values.ToArray());
            }

            values = configs.GetUsedFormTypes(username, BoEventTypes.et_MATRIX_LINK_PRESSED);

            if (values.Count > 0)
            {
                base.EventFilter.Add(BoEventTypes.et_MATRIX_LINK_PRESSED, values.ToArray());
            }

            values = configs.GetUsedFormTypes(username, BoEventTypes.et_FORM_LOAD);

            if (values.Count > 0)
            {
                base.EventFilter.Add(BoEventTypes.et_FORM_LOAD, values.ToArray());
            }

            values = configs.GetUsedFormTypes(username, BoEventTypes.et_FORM_DATA_LOAD);

            if (values.Count > 0)
            {
                base.EventFilter.Add(BoEventTypes.et_FORM_DATA_LOAD, values.ToArray());
            }

            values = configs.GetUsedFormTypes(username, BoEventTypes.et_FORM_DATA_ADD);

            if (values.Count > 0)
            {
                base.EventFilter.Add(BoEventTypes.et_FORM_DATA_ADD, values.ToArray());
            }

            values = configs.GetUsedFormTypes(username, BoEventTypes.et_FORM_DATA_UPDATE);

            if (values.Count > 0)
            {
                base.EventFilter.Add(BoEventTypes.et_FORM_DATA_UPDATE, values.ToArray());
            }

            values = configs.GetUsedFormTypes(username, BoEventTypes.et_FORM_DATA_DELETE);

            if (values.Count > 0)
            {
                base.EventFilter.Add(BoEventTypes.et_FORM_DATA_DELETE, values.ToArray());
            }

            values = configs.GetUsedFormTypes(username, BoEventTypes.et_FORM_CLOSE);

            if (values.Count > 0)
            {
                base.EventFilter.Add(BoEventTypes.et_FORM_CLOSE, values.ToArray());
            }

            values = configs.GetUsedFormTypes(username, BoEventTypes.et_FORM_UNLOAD);

            if (values.Count > 0)
            {
                base.EventFilter.Add(BoEventTypes.et_FORM_UNLOAD, values.ToArray());
            }

            // Last of the per-event blocks; CHOOSE_FROM_LIST was likewise added for BOY_40_CONFIG
            // earlier.
            values = configs.GetUsedFormTypes(username, BoEventTypes.et_CHOOSE_FROM_LIST);

            if (values.Count > 0)
            {
                base.EventFilter.Add(BoEventTypes.et_CHOOSE_FROM_LIST, values.ToArray());
            }

            #endregion

            // The same filter object that was reset and filled above is returned.
            return base.EventFilter;
        }

        /// <summary>
        /// Fires the startup trigger against the first open form of type "169", using a
        /// TriggerController built just for this call. If no such form is open, only a log entry is
        /// written.
        /// </summary>
        public override void PostStartup()
        {
            base.PostStartup();

            /* Trigger startup event */
            TriggerController trigger = new TriggerController(AddonData);
            B1Form[] forms = B1Form.GetFormsOfType("169");

            if (forms.Length > 0)
            {
                // Only the first form is used even when several of that type are open.
                trigger.HandleStartupEvent(forms[0]);
            }
            else
            {
                Log.WriteDefaultLogEntry("Could not trigger the B1 Validation - Startup event since Main Menu was not found");
            }
        }

        /// <summary>
        /// Builds the usage statistics that are reported for this module. Every entry is tagged
        /// Operation.Overwrite.
        /// </summary>
        public override FeedbackModule ReportFeedback()
        {
            FeedbackModule feedbackModule = new FeedbackModule("BOY_40", "B1 Validation System");

            // Loaded again here rather than taken from the filter setup, so the counts reflect the
            // stored configurations at report time.
            ValidationConfigCollection configs = ConfigurationController.GetConfigurations();
            int configCount = configs.Count;
            // Counts configurations where at least one of their split form types is not a system
            // form (an add-on window). For example, three configurations of which one lists such a
            // form give 1.
            int configsShownOnAddonForms =
                configs.Select(x => ConfigurationController.GetSplitFormTypes(x.Trigger.FormType)).Count(
                    splitFormTypes => splitFormTypes.Count(x => !SystemFormController.IsSystemForm(x)) > 0);

            feedbackModule.AddEntry(new ModuleEntry("Number of configurations", configCount, Operation.Overwrite));
            feedbackModule.AddEntry(new ModuleEntry("Number of configurations on add-on windows", configsShownOnAddonForms, Operation.Overwrite));

            // One entry per event in the controller's list, counting configurations whose trigger
            // uses that event type. The key is converted to an int and cast to the enum.
            var events = EventController.GetEventsAsValidValues();

            foreach (var eventEntry in events)
            {
                BoEventTypes type = (BoEventTypes)Convert.ToInt32(eventEntry.Key);
                int eventtype = Convert.ToInt32(type);
                // Value 999 gets the fixed name WhenB1UPFinishedLoading. Every other value uses
                // the enum name, for example "Number of event: et_VALIDATE".
                string eventDescription = (eventtype == 999 ? "WhenB1UPFinishedLoading" : type.ToString());
                feedbackModule.AddEntry(new ModuleEntry("Number of event: " + eventDescription, configs.Count(x => x.Trigger.EventType == type), Operation.Overwrite));
            }

            // Counts per condition type. A configuration with any other condition type is counted
            // in none of the three.
            feedbackModule.AddEntry(new ModuleEntry("Number of No Conditions", configs.Count(x => x.ConditionType == ValidationConditionType.NoCondition), Operation.Overwrite));
            feedbackModule.AddEntry(new ModuleEntry("Number of Simple Conditions", configs.Count(x => x.ConditionType == ValidationConditionType.Simple), Operation.Overwrite));
            feedbackModule.AddEntry(new ModuleEntry("Number of SQL Conditions", configs.Count(x=> x.ConditionType == ValidationConditionType.Advanced), Operation.Overwrite));

            var sqlConfigs = configs.Where(x => x.ConditionType == ValidationConditionType.Advanced);
            // Average and Max throw on an empty sequence, so both entries are written only when at
            // least one SQL configuration exists. SQL texts of 40 and 60 characters give an
            // average of 50 and a max of 60.
            if (sqlConfigs.Count() > 0)
            {
                feedbackModule.AddEntry(new ModuleEntry("Average length of SQL (chars)", sqlConfigs.Average(x => x.SqlCondition.Sql.Length), Operation.Overwrite));
                feedbackModule.AddEntry(new ModuleEntry("Max length of SQL (chars)", sqlConfigs.Max(x => x.SqlCondition.Sql.Length), Operation.Overwrite));
            }

            return feedbackModule;
        }

        /// <summary>
        /// Builds a single entry for the BOY_40_CONFIG form holding seven help items, each with an
        /// ID, a title, a text, a link and an empty string. The texts are built with AppendLine, so
        /// each line ends in a newline and the bare calls add blank lines.
        /// </summary>
        public override List<HelpButtonEntry> SetupHelpButtons()
        {
            /* Setup Module help button */
            HelpButtonEntry entry = new HelpButtonEntry("BOY_40_CONFIG");

            StringBuilder description49 = new StringBuilder();
            // Sort help: lower values run first, which fits the Sort field's default of 100.
            description49.AppendLine("The sort-field is used to determine which validation configurations should be used first in case two or more configurations have the same trigger. The configuration with the lowest sort-value will be the configuration that will be executed first.");
            description49.AppendLine();
            description49.AppendLine("Example: If you have two triggers that both use FormLoad on the same form. If it is important which of the two run first then set the first sort value to 100 and the seconds to 101. That way the 100 is executed first and then the 101");
            entry.HelpButtonItems.Add(new HelpButtonItem("BOY_49", "Sort", description49.ToString(), "http://service.example/education/b1-usability-package/e-learning/b1-validation-system/", string.Empty));

            StringBuilder description30 = new StringBuilder();
            description30.AppendLine("The form-mode allows you to only get the trigger to react if the window is in a specific mode. As an example you might only want to react to a button being clicked in add-mode.");
            description30.AppendLine();
            description30.AppendLine("Common Modes:");
            description30.AppendLine("Add, OK, Find, Update + Combinations of them");
            description30.AppendLine();
            description30.AppendLine("Special Modes:");
            description30.AppendLine("All = Event trigger no matter what mode the form is in");
            description30.AppendLine();
            description30.AppendLine("History Mode = This is the mode a form is in while showing the window from an instance of the changelog");
            description30.AppendLine();
            description30.AppendLine("ReadOnly Mode = If the logged in user only have read only right to the form");
            // Form-mode help, listing the common modes and the special All, History and ReadOnly
            // modes.
            entry.HelpButtonItems.Add(new HelpButtonItem("BOY_30", "FormMode", description30.ToString(), "http://service.example/education/b1-usability-package/e-learning/b1-validation-system/", string.Empty));

            StringBuilder description29 = new StringBuilder();
            description29.AppendLine("The event is the primary selection of the state in the trigger. Here you inform the trigger of what kind of event happened.");
            description29.AppendLine();
            description29.AppendLine("Tips and common mistakes");
            description29.AppendLine();
            description29.AppendLine("- Click event and ItemPressed are different events. 99% of the time you should use Item Pressed as it have the best performance ");
            description29.AppendLine();
            description29.AppendLine("- A Validate event should also use InnerEvent = False. Else you can end up in endless event-loops.");
            description29.AppendLine();
            description29.AppendLine("- Key Down event are expensive so avoid as much as possible");
            description29.AppendLine();
            description29.AppendLine("----------");
            description29.AppendLine();
            description29.AppendLine("Most used events:");
            description29.AppendLine();
            description29.AppendLine("Item Pressed:");
            description29.AppendLine("An item was pressed (pressed = clicked and released button, tab, golden arrow, checkbox etc.) ");
            description29.AppendLine();
            description29.AppendLine("Validate:");
            description29.AppendLine("A field is about to loose focus [Often used when you want to trigger something based on what was entered in a field]");
            description29.AppendLine();
            description29.AppendLine("Form Load:");
            description29.AppendLine("A window was opened (Please note that in some cases Form Load cannot access the window opened (since it is still opening)) ");
            description29.AppendLine();
            description29.AppendLine("... For more please see the full help + the Understanding Triggers guide");
            // Event help: tips on choosing events and short descriptions of the most used ones.
            entry.HelpButtonItems.Add(new HelpButtonItem("BOY_29", "Event", description29.ToString(), "http://service.example/education/b1-usability-package/e-learning/b1-validation-system/", string.Empty));

            StringBuilder description25 = new StringBuilder();
            description25.AppendLine("Determine if the event should be triggered before or after SAP do it's logic for item/menu. If you are building funtionality that should prevent SAP from adding data (validations) or add default data/correct data before addition to the database you should use Before Action = True");
            description25.AppendLine();
            description25.AppendLine("NB: Some events like 'GotFocus', 'Lost Focus' and 'Form Closed' does not have a Before Action = True");
            description25.AppendLine();
            description25.AppendLine("NB: The blocking of SAP events happens by creating the Universal Function > Message and use the Block Event checkbox or use UF > Macro's Block() command. If you use these but not used Bubble Event = True the block will not happen");
            // Before-action help, including that blocking takes effect only together with Bubble
            // Event = True.
            entry.HelpButtonItems.Add(new HelpButtonItem("BOY_25", "Before Action", description25.ToString(), "http://service.example/education/b1-usability-package/e-learning/b1-validation-system/", string.Empty));

            StringBuilder description26 = new StringBuilder();
            description26.AppendLine("Action Success is more or less the opporsite of Before Action and happens after SAP have done its logic (Example after add of data)");
            entry.HelpButtonItems.Add(new HelpButtonItem("BOY_26", "Action Success", description26.ToString(), "http://service.example/education/b1-usability-package/e-learning/b1-validation-system/", string.Empty));

            StringBuilder description84 = new StringBuilder();
            description84.AppendLine("Determine if the event should be triggered when bubble event is either true, false or always.");
            description84.AppendLine();
            description84.AppendLine("This is used in combination with having multiple triggers to the same event and you need to block any of them.");
            description84.AppendLine("");
            description84.AppendLine("Example: If you catch clicking a button and need to do two validation you can set the up to always trigger (Ignore) and the Second to only trigger if previous did not block the event (BubbleEvent = True)");
            // Bubble-event help, with an example of chaining two triggers on the same button.
            entry.HelpButtonItems.Add(new HelpButtonItem("BOY_84", "Bubble event", description84.ToString(), "http://service.example/education/b1-usability-package/e-learning/b1-validation-system/", string.Empty));

            StringBuilder description27 = new StringBuilder();
            description27.AppendLine("This determines if you only want to react to the event it the item of the event was changed.");
            description27.AppendLine();
            description27.AppendLine("Example: if you have a validate event on an item, you enter a value and go out of the item you get the validate event. If you then after the event, re-enter the previous item and without of changing anything, go out of the item again. In such a scenario you would get the event if ItemChange was Ignore of False while not getting the Event if ItemChange = True (As the event only happen if the value actually changed)");
            description27.AppendLine();
            description27.AppendLine("NB: Please note that field with Choose From lists will never for technically reasons react to Item Changed");
            // Item-changed help: with True, the trigger fires only when the value really changed.
            entry.HelpButtonItems.Add(new HelpButtonItem("BOY_27", "Item Changed", description27.ToString(), "http://service.example/education/b1-usability-package/e-learning/b1-validation-system/", string.Empty));

            StringBuilder description28 = new StringBuilder();
            description28.AppendLine("User-events can in some rare cases cause other events to happen. These are called inner events. Sometimes this can lead to an endless loop of events. It is in general best to set this to False for Validate Events and Set it to ignore for all other events");
            // Inner-event help: False is advised for validate events and Ignore for the others.
            entry.HelpButtonItems.Add(new HelpButtonItem("BOY_28", "Inner Event", description28.ToString(), "http://service.example/education/b1-usability-package/e-learning/b1-validation-system/", string.Empty));

            /* Return the list with 1 entry */
            List<HelpButtonEntry> helpButtonEntries = new List<HelpButtonEntry> { entry };

            return helpButtonEntries;
        }

        /// <summary>
        /// Public and static, so one value is shared and can be written from outside this class.
        /// Here it is only read into error messages and reset to -1, the value shown when no rule
        /// number was recorded.
        /// </summary>
        public static int LastTriedB1ValidationNumber = -1;
    }
}
