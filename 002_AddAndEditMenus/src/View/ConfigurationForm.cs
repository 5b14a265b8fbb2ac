/*
 * Runs a two-tab settings form: one matrix lists new menu entries and the other retitles existing
 * menus, each bound to its own user table datasource. EventItem sends each event of this form to
 * one handler, then returns. Row edits stay in the datasources. Codes of deleted saved rows are
 * kept in two instance lists until the "1" button is pressed in update mode. Update then
 * validates, deletes those codes, writes the rows, requeries, and asks MenuItemController to build
 * the menus and set titles. DesignForm builds the layout once and reuses it from XML afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AddAndEditMenus.Control;
using AddAndEditMenus.LRF;
using AddAndEditMenus.Model;
using SAPbouiCOM;
using SBO;
using SBO.QuariFen;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Collections;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared;
using Shared.Control;
using Shared.Model;
using BoEventTypes = SAPbouiCOM.BoEventTypes;
using BoFormBorderStyle = SAPbouiCOM.BoFormBorderStyle;
using BoFormMode = SAPbouiCOM.BoFormMode;
using BoOrderType = SAPbouiCOM.BoOrderType;
using Button = SBO.UI.FormItems.B1Button;
using ImportExportController = AddAndEditMenus.Control.ImportExportController;
using Color = System.Drawing.Color;
using MenuItem = SBO.UI.B1MenuItem;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace AddAndEditMenus.View
{
    /// <summary>
    /// Every override below calls the ModuleFormAdapter handler first and only then adds this
    /// form's own handling.
    /// </summary>
    public class ConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used to recognise this form's events, to load and save the cached XML design, and to
        /// tell SelectUsers which form its handlers belong to.
        /// </summary>
        public const string FormType = "BOY_60_AEM";
        /// <summary>
        /// Codes of AddNewMenus rows that were saved earlier and have since been removed or
        /// replaced by an import. UpdateAddMenus hands them to AddMenuController.RemoveAddMenu.
        /// Rows that were never saved have an empty Code, so they are never listed here.
        /// </summary>
        private readonly List<string> _linesToDeleteAddNewMenus;
        /// <summary>
        /// Same role as the list above, for the EditExistingMenus rows and
        /// EditMenuController.RemoveEditMenus.
        /// </summary>
        private readonly List<string> _linesToDeleteEditExistingMenus;
        /// <summary>
        /// Menu UIDs that ValidateEditMenus rejects with IllegalMenuUidException. The list is
        /// filled once, in the constructor.
        /// </summary>
        private List<string> _illegalMenuUidsCollection;

        /// <summary>
        /// Each adapter instance keeps its own pending-delete lists, so deletions are tracked per
        /// instance and not per opened form.
        /// </summary>
        public ConfigurationForm(AddonData addonData)
            : base(addonData)
        {
            _linesToDeleteAddNewMenus = new List<string>();
            _linesToDeleteEditExistingMenus = new List<string>();
            InitializeIllegalMenuUidsCollection();
        }

        /// <summary>
        /// The checks run in a fixed order and the first one that matches handles the event and
        /// returns. Later checks, such as the raw choose-from-list test or the double-click tests,
        /// are therefore reached only when every earlier test failed.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // all menu items in matrixes will always be enabled, so we need to disable the buttons in the flex 
            // 'select' row to avoid unpredictable behavior
            pVal.DisableMatrixColumnSelectEx(FormType, Matrixes.AddNewMenus.Uid, Matrixes.AddNewMenus.Columns.Hash);
            pVal.DisableMatrixColumnSelectEx(FormType, Matrixes.EditExistingMenus.Uid, Matrixes.EditExistingMenus.Columns.Hash);

            // The select-column calls above run for every item event, but everything below reacts
            // only to events from this form type.
            if (pVal.FormTypeEx == FormType)
            {
                // The linked-button arrow in the Function cell opens the form of the function code
                // stored in that row.
                if (pVal.IsColumnLinkedButtonPressed(Matrixes.AddNewMenus.Uid, Matrixes.AddNewMenus.Columns.Function))
                {
                    OpenUniversalFunction(pVal, eventForm);
                    return;
                }
                // DesignForm passes the tab names in the order edit, add. That order makes suffix
                // "_0" the edit pane and "_1" the add pane.
                if (pVal.IsItemPressed(Folders.FolderPrefix + "_1"))
                {
                    eventForm.PaneLevel = Panelevel.AddNewMenus;
                    return;
                }
                if (pVal.IsItemPressed(Folders.FolderPrefix + "_0"))
                {
                    eventForm.PaneLevel = Panelevel.EditExistingMenus;
                    return;
                }
                if (pVal.IsItemPressed(Buttons.AddLineNewMenus))
                {
                    AddLineNewMenu(pVal, eventForm);
                    return;
                }
                if (pVal.IsChooseFromList(Matrixes.AddNewMenus.Uid, Matrixes.AddNewMenus.Columns.Function,
                                          ChooseFromLists.UniversalFunction))
                {
                    ChooseUniversalFunction(pVal, eventForm);
                    return;
                }
                if (pVal.IsItemPressed(Buttons.RemoveAddNewMenus))
                {
                    RemoveLineNewMenu(eventForm);
                    return;
                }
                // Only the before-action in update mode is handled, so Update can set BubbleEvent
                // to false on a failed save. The form then stays in update mode with the user's
                // edits.
                if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Before))
                {
                    Update(pVal, eventForm);
                    return;
                }
                if (pVal.IsItemPressed(Buttons.AddLineExistingMenus))
                {
                    AddLineExistingMenus(pVal, eventForm);
                    return;
                }
                if (pVal.IsItemPressed(Buttons.RemoveEditExistingMenus))
                {
                    RemoveLineExistingMenus(eventForm);
                    return;
                }
                // Validate events fire when an edited cell is left, so these checks see the value
                // just typed.
                if (pVal.IsValidate(Matrixes.EditExistingMenus.Uid, Matrixes.EditExistingMenus.Columns.MenuUid))
                {
                    ValidateEnteredExistingMenuUid(pVal, eventForm);
                    return;
                }
                if (pVal.IsValidate(Matrixes.AddNewMenus.Uid, Matrixes.AddNewMenus.Columns.MenuUid))
                {
                    ValidateEnteredNewMenuDoesNotStartWithNumeric(pVal, eventForm);
                    return;
                }
                if (pVal.IsValidate(Matrixes.AddNewMenus.Uid, Matrixes.AddNewMenus.Columns.ParentMenuUid))
                {
                    ValidateEnteredNewMenuParentUid(pVal, eventForm);
                    return;
                }
                if (pVal.IsItemPressed(Buttons.Export))
                {
                    Export(eventForm);
                    return;
                }
                if (pVal.IsItemPressed(Buttons.Import))
                {
                    Import(eventForm);
                    return;
                }
                // Only after-action resizes are handled, and only while the form is visible and
                // not minimised.
                if (pVal.EventType == BoEventTypes.et_FORM_RESIZE && !pVal.BeforeAction && eventForm.Visible &&
                    eventForm.State != BoFormStateEnum.fs_Minimized)
                {
                    Resize(eventForm);
                    return;
                }
                if (pVal.BeforeAction && pVal.ChooseFromListUID == ChooseFromLists.UniversalFunction &&
                    pVal.EventType == BoEventTypes.et_CHOOSE_FROM_LIST &&
                    pVal.ItemUID == Matrixes.AddNewMenus.Uid && pVal.ColUID == Matrixes.AddNewMenus.Columns.Function)
                {
                    // we have to do this in a before action while we still have a normal event so that we can set who 
                    // asked for the universal function choose from list window
                    PrepareForChooseFromList(pVal, eventForm);
                    return;
                }
                // Row 0 is the column title row, so double-clicking a header never opens a dialog.
                // An empty path means the dialog was cancelled and the cell is left unchanged.
                if (pVal.IsDoubleClick(Matrixes.AddNewMenus.Uid, EventState.Before) &&
                    pVal.ColUID == Matrixes.AddNewMenus.Columns.ImagePath &&
                    pVal.Row != 0)
                {
                    var filePath = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.SapSupportedImageTypes);
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID].SetValue(pVal.Row, filePath);
                        // Switching to update makes the "1" button save the new path.
                        eventForm.SwitchToUpdate();
                    }
                    return;
                }
                // SelectUsers is given the matrix, column and row, so it can write the chosen
                // users back into that exact cell.
                if (pVal.IsDoubleClick(Matrixes.AddNewMenus.Uid, EventState.Before) && pVal.ColUID == Matrixes.AddNewMenus.Columns.Users &&
                    pVal.Row != 0)
                {
                    SelectUsers.OpenForm(eventForm, BoFormItemTypes.it_MATRIX, Matrixes.AddNewMenus.Uid,
                                         Matrixes.AddNewMenus.Columns.Users, pVal.Row);
                    return;
                }
                // The parent-UID picker gets the form's unique id, item, column and row, so the
                // chosen menu UID can be written back into this cell.
                if (pVal.IsDoubleClick(Matrixes.AddNewMenus.Uid, EventState.Before) &&
                    pVal.ColUID == Matrixes.AddNewMenus.Columns.ParentMenuUid && pVal.Row != 0)
                {
                    ChooseMenuUidForm.OpenForm(eventForm.UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
                    return;
                }
                // The same picker serves the MenuUid column of the edit matrix.
                if (pVal.IsDoubleClick(Matrixes.EditExistingMenus.Uid, EventState.Before) &&
                    pVal.ColUID == Matrixes.EditExistingMenus.Columns.MenuUid && pVal.Row != 0)
                {
                    ChooseMenuUidForm.OpenForm(eventForm.UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
                    return;
                }
                // The info is shown both on a click into a data row's parent cell and when that
                // cell loses focus, so the status bar describes the value currently in it.
                if ((pVal.IsClick(Matrixes.AddNewMenus.Uid, Matrixes.AddNewMenus.Columns.ParentMenuUid) &&
                     pVal.Row != 0) ||
                    pVal.LostFocus(Matrixes.AddNewMenus.Uid, Matrixes.AddNewMenus.Columns.ParentMenuUid))
                {
                    ShowMenuUidInfo(eventForm, pVal);
                    return;
                }
            }
        }

        /// <summary>
        /// Pins the rectangle at left 5 and sizes it to the client area minus margins. For a
        /// 750×560 client area it becomes 730×490.
        /// </summary>
        private static void Resize(B1Form eventForm)
        {
            B1Rectangle mainRectangle = eventForm.Rectangles["BOY_60"];
            mainRectangle.Left = 5;
            mainRectangle.ResizeAbsolute(eventForm.ClientWidth - 20, eventForm.ClientHeight - 70);
        }

        /// <summary>
        /// Only the first character is tested. "1Reports" parses as a digit and prompts; "R1"
        /// passes silently.
        /// </summary>
        private static void ValidateEnteredNewMenuDoesNotStartWithNumeric(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Matrix matrix = eventForm.Matrixes[Matrixes.AddNewMenus.Uid];
            // GetLineData copies the matrix row into the datasource's current record.
            // GetDataSourceValueAsString then reads that row and not some other record.
            matrix.GetLineData(pVal.Row);
            string menuUid = matrix.Columns[Matrixes.AddNewMenus.Columns.MenuUid].GetDataSourceValueAsString();

            if (menuUid != string.Empty)
            {
                try
                {
                    int number;
                    bool isNumber = int.TryParse(menuUid.Substring(0, 1), out number);
                    if (isNumber)
                    {
                        // we do not allow this because sometimes SAP will insert this new menu before the edit fields (if 
                        // it is a child of such menu), but when subsequently loading forms (by clicking on menu items) 
                        // then you will can for instance get an SQLite error about syntax error near '1' (if there are no 
                        // space between the SAP form type and another part of the form uid)
                        bool continueOperation = Notification.Prompt(Translation.StartingAMenuUidWithANumberMayResultInAErrorMessagesFromSAPDueToASAPBug);
                        if (!continueOperation)
                        {
                            // Cancelling the event fails the validation, so the user stays in the
                            // cell and can change the UID.
                            pVal.BubbleEvent = false;
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Only purely numeric values are looked up. "2304" shows "2304 = '&lt;menu text&gt;'",
        /// while a text UID such as "MyMenu" shows nothing. Lookup failures are ignored.
        /// </summary>
        private static void ShowMenuUidInfo(B1Form eventForm, B1ItemEvent pVal)
        {
            // if this event is set on the parent menu uid cell then show status bar information of this id

            string menuUid = eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row);
            int id;

            if (!string.IsNullOrEmpty(menuUid) && int.TryParse(menuUid, out id))
            {
                try
                {
                    string menuText = MenuItem.GetMenuItem(menuUid).String;
                    Notification.StatusbarWarning(string.Format("{0} = '{1}'", menuUid, menuText));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The target form, item, column and row are held in static Module fields. Only one pending
        /// choose-from-list target exists at a time, and each call overwrites the previous one.
        /// </summary>
        private static void PrepareForChooseFromList(B1ItemEvent pVal, B1Form eventForm)
        {
            Module.AddTargetFormUid = eventForm.UniqueID;
            Module.AddTargetItemUid = pVal.ItemUID;
            Module.AddTargetColUid = pVal.ColUID;
            Module.AddTargetRow = pVal.Row;
            Module.ChooseFromListWindowAboutToBeShown = true;
        }

        /// <summary>
        /// A parent that exists but is not a popup triggers a prompt, unless its UID is also a Menu
        /// UID in this same matrix. A parent that cannot be found only produces a status-bar
        /// warning and does not cancel the validation.
        /// </summary>
        private static void ValidateEnteredNewMenuParentUid(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Matrix matrix = eventForm.Matrixes[Matrixes.AddNewMenus.Uid];
            matrix.GetLineData(pVal.Row);
            string parentMenuUid = matrix.Columns[Matrixes.AddNewMenus.Columns.ParentMenuUid].GetDataSourceValueAsString();

            if (parentMenuUid != string.Empty)
            {
                try
                {
                    MenuItem menuItem = MenuItem.GetMenuItem(parentMenuUid);

                    bool menuIsNotAPopup = menuItem.Type != SAPbouiCOM.BoMenuType.mt_POPUP;
                    if (menuIsNotAPopup && !IsMenuItemFromConfiguration(eventForm, parentMenuUid))
                    {
                        bool continueOperation = Notification.Prompt(string.Format(Translation.ParentWarningContinueAnyway, parentMenuUid));
                        if (!continueOperation)
                        {
                            pVal.BubbleEvent = false;
                        }
                    }
                }
                catch
                {
                    Notification.StatusbarWarning(Translation.EnteredMenuUidWasNotCurrentlyFound);
                }
            }
        }

        /// <summary>
        /// A found menu copies its current text into both the original and new title columns, so
        /// the user edits from the live title. SetLineData writes the record back to the visible
        /// row.
        /// </summary>
        private static void ValidateEnteredExistingMenuUid(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Matrix matrix = eventForm.Matrixes[Matrixes.EditExistingMenus.Uid];
            matrix.GetLineData(pVal.Row);
            string menuUid = matrix.Columns[Matrixes.EditExistingMenus.Columns.MenuUid].GetDataSourceValueAsString();
            if (menuUid != string.Empty)
            {
                try
                {
                    string menuTitle = MenuItem.GetMenuItem(menuUid).String;

                    matrix.Columns[Matrixes.EditExistingMenus.Columns.OriginalTitle].SetDatasourceValue(menuTitle);
                    matrix.Columns[Matrixes.EditExistingMenus.Columns.NewTitle].SetDatasourceValue(menuTitle);
                    matrix.SetLineData(pVal.Row);
                }
                catch (MenuItemNotFoundException)
                {
                    // The validation is not cancelled here, so an unknown UID stays in the cell
                    // until Update validates the rows.
                    Notification.StatusbarError(Translation.MenuitemWasNotFoundAreYouSureYouEnteredACorrectMenuUID);
                }
            }
        }

        /// <summary>
        /// Freeze sits inside the try, so UnFreeze runs even when the row cannot be added.
        /// </summary>
        private static void AddLineExistingMenus(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                B1DBDatasource datasourceExistingMenu = eventForm.DBDatasources["@BOY_60_EEM"];
                B1Matrix matrixExsitingMenu = eventForm.Matrixes[Matrixes.EditExistingMenus.Uid];
                matrixExsitingMenu.Data.Add(pVal, datasourceExistingMenu, false,
                                          Matrixes.EditExistingMenus.Columns.MenuUid);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Called on the before-action of "1" in update mode. Each known exception shows a
        /// translated message with its text and cancels the event. Any other exception leaves after
        /// the finally block has unfrozen the form and the main menu.
        /// </summary>
        private void Update(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                // The finally block always calls UnfreezeMainMenuAndUpdate, so the main menu is
                // redrawn whether the save worked or failed.
                Addon.FreezeMainMenu();
                eventForm.Freeze();

                // we have to flush the look in the form to the data source because else we will not save 
                // our work when we click 'ok'
                eventForm.Matrixes[Matrixes.AddNewMenus.Uid].FlushToDataSource();
                eventForm.Matrixes[Matrixes.EditExistingMenus.Uid].FlushToDataSource();

                // create data models from the datasource before we query it (from file) and destroy it again...
                var addMenus = B1DBDatasource.ObjectGenerator<AddMenu>.GetRecords(eventForm);
                var editMenus = B1DBDatasource.ObjectGenerator<EditMenu>.GetRecords(eventForm);

                // now we can update the datasource...
                UpdateAddMenus(addMenus);
                // UpdateAddMenus has already written its table changes before UpdateEditMenus
                // validates. A failure in the edit rows therefore leaves the add-menu changes
                // stored.
                UpdateEditMenus(editMenus);

                // ...before we refresh because refreshing resets all the changes made to the data sources
                RefreshMatrixes(eventForm);

                // now insert new menu items as dynamic menu items
                MenuItemController.CreateNewMenus();

                // and update title in all other dynamic menu items as well
                MenuItemController.SetNewMenuTitles();
            }
            catch (CouldNotDeleteTableRowException e)
            {
                Notification.StatusbarError(string.Format("{0}: {1}", Translation.CouldNotDeleteTableRows, e.Message));
                pVal.BubbleEvent = false;
            }
            catch (CouldNotUpdateTableRowException e)
            {
                Notification.StatusbarError(string.Format("{0}: {1}", Translation.CouldNotUpdateTableRows, e.Message));
                pVal.BubbleEvent = false;
            }
            catch (MissingMandatoryTableFieldException e)
            {
                Notification.StatusbarError(string.Format("{0}: {1}", Translation.MissingMandatoryField, e.Message));
                pVal.BubbleEvent = false;
            }
            catch (IllegalMenuUidException e)
            {
                Notification.StatusbarError(string.Format("{0}: {1}", Translation.TheFollowingMenuUIDIsIllegal, e.Message));
                pVal.BubbleEvent = false;
            }
            finally
            {
                eventForm.UnFreeze();
                Addon.UnfreezeMainMenuAndUpdate();
            }
        }

        /// <summary>
        /// Only row 0 of the selection is used, so with several chosen objects only the first code
        /// is written. Column names follow the code/name layout noted below.
        /// </summary>
        private static void ChooseUniversalFunction(B1ItemEvent pVal, B1Form eventForm)
        {
            // from here: http://help.sap.com/saphelp_sbo900/helpdata/en/25/c610e869bb4bc3924332ad7f2648c9/frameset.htm
            // column 0 = code and column 1 = name
            const string CodeColumnUid = "Code";

            string functionCode = pVal.SelectedObjects.GetValueAsString(CodeColumnUid, 0);

            B1Matrix matrix = eventForm.Matrixes[Matrixes.AddNewMenus.Uid];
            matrix.GetLineData(pVal.Row);
            matrix.Columns[Matrixes.AddNewMenus.Columns.Function].SetDatasourceValue(functionCode);
            matrix.SetLineData(pVal.Row);

            // Only OK mode switches to update, so add or find modes are left unchanged.
            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
        }

        /// <summary>
        /// After the blank row is added, the suggestion is built from every MenuUid in the
        /// datasource, including the new empty one.
        /// </summary>
        private static void AddLineNewMenu(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                B1DBDatasource datasourceNewMenus = eventForm.DBDatasources["@BOY_60_ANM"];
                B1Matrix matrixNewMenus = eventForm.Matrixes[Matrixes.AddNewMenus.Uid];

                matrixNewMenus.Data.Add(pVal, datasourceNewMenus, false,
                                          Matrixes.AddNewMenus.Columns.MenuUid);

                IEnumerable<string> menuUidCollection = from row in datasourceNewMenus.Rows
                                                        select row.GetValueAsString("U_BOY_60_MU");

                string suggestedMenuUid = UniversalFunctions.Functions.ContentCreator.Control.NewItemUidController.GetNextSuggestedMenuUid(menuUidCollection);

                // The new record is the last one, at index Size - 1. If the datasource now has 3
                // records, the suggestion goes into index 2, which is matrix row 3. The matrix is
                // then reloaded so the row shows it.
                datasourceNewMenus.SetValue("U_BOY_60_MU", datasourceNewMenus.Size - 1, suggestedMenuUid);
                matrixNewMenus.LoadFromDataSource();

                // Focus goes to the Title cell of the last row, the row just added.
                matrixNewMenus.Columns[Matrixes.AddNewMenus.Columns.Title].Focus(matrixNewMenus.RowCount);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// The code is read from the datasource after GetLineData, so it is the saved cell value
        /// for that row. An empty code is passed on unchanged.
        /// </summary>
        private static void OpenUniversalFunction(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Matrix matrix = eventForm.Matrixes[Matrixes.AddNewMenus.Uid];
            matrix.GetLineData(pVal.Row);
            string functionCode = matrix.Columns[Matrixes.AddNewMenus.Columns.Function].GetDataSourceValueAsString();

            UniversalFunctions.View.ConfigurationForm.OpenForm(functionCode);
        }

        /// <summary>
        /// The outer catch covers the file dialog and the inner one covers the import itself. The
        /// import counter only grows when the import finished without an exception.
        /// </summary>
        private void Import(B1Form eventForm)
        {
            try
            {
                string fullFileName = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);

                if (!string.IsNullOrEmpty(fullFileName))
                {
                    try
                    {
                        var ioController = new ImportExportController();
                        // the imported lines replace the saved ones, so these are deleted when "1" is pressed
                        var addMenuCodes = eventForm.DBDatasources["@BOY_60_ANM"].Rows.Select(row => row.GetValueAsString("Code")).Where(code => code != string.Empty).ToList();
                        var editMenuCodes = eventForm.DBDatasources["@BOY_60_EEM"].Rows.Select(row => row.GetValueAsString("Code")).Where(code => code != string.Empty).ToList();
                        ioController.ImportFromXml(fullFileName, eventForm, Matrixes.AddNewMenus.Uid, Matrixes.EditExistingMenus.Uid);
                        // Except keeps the lists free of duplicates. With {"5"} already pending
                        // and current Codes {"5","7"}, only "7" is added.
                        _linesToDeleteAddNewMenus.AddRange(addMenuCodes.Except(_linesToDeleteAddNewMenus));
                        _linesToDeleteEditExistingMenus.AddRange(editMenuCodes.Except(_linesToDeleteEditExistingMenus));
                        // Update mode means the deletions and the imported rows are only written
                        // when "1" is pressed.
                        eventForm.SwitchToUpdate();
                        Notification.StatusbarSuccess(SboTranslation.ImportComplete);
                        Module.Feedback.NumberOfImport++;
                    }
                    catch (Exception e)
                    {
                        Notification.MessageBox(Translation.CouldNotImportConfiguration + e.Message);
                    }
                }
            }
            catch (Exception e)
            {
                Notification.MessageBox(string.Format("{0} ({1})", SboTranslation.ErrorDuringImport, e.Message));
            }
        }

        /// <summary>
        /// Export reads from the form passed in, so what lands in the file is taken through
        /// eventForm and not reread here.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            B1Matrix matrixAddNewMenus = eventForm.Matrixes[Matrixes.AddNewMenus.Uid];
            B1Matrix matrixEditExisting = eventForm.Matrixes[Matrixes.EditExistingMenus.Uid];

            // Export is refused only when both matrixes have no rows. One filled matrix is enough.
            if (matrixAddNewMenus.RowCount <= 0 && matrixEditExisting.RowCount <= 0)
            {
                Notification.StatusbarError(Translation.ThereIsNoConfigurationToExport);
                return;
            }

            try
            {
                string fullFileName = SaveFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);

                // An empty file name means the save dialog was cancelled, and nothing is written.
                if (!string.IsNullOrEmpty(fullFileName))
                {
                    var ioController = new ImportExportController();

                    ioController.ExportToXml(eventForm, fullFileName);
                    Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                    Module.Feedback.NumberOfExports++;
                }
            }
            catch (Exception e)
            {
                Notification.MessageBox(string.Format("{0} ({1})", SboTranslation.ErrorDuringExport, e.Message));
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            // SelectUsers gets every menu event of this form first, before the switch below.
            SelectUsers.HandleMenuEvent(pVal, eventForm, FormType, 
                                        BoFormItemTypes.it_MATRIX, Matrixes.AddNewMenus.Uid, Matrixes.AddNewMenus.Columns.Users);

            // Both UIDs open the form, and only on the after-action.
            switch (pVal.MenuUID)
            {
                case "BOY_60_AAEM":
                case "BOY_60_AAEMRC":
                    if(!pVal.BeforeAction)
                    {
                        // the item "BOY_60_AAEM" might have been removed from the main menu by us, so we do not know if 
                        // this is the event from the add-ons menu item or the right click menu item - the item 
                        // "BOY_60_AAEMRC" must be removed to avoid duplication of ids in the form ('BOY_60_AAEMRC' cannot 
                        // be removed from OpenForm()because DesignForm() addes the item to the form, and the form is 
                        // saved to XML - it would thus be replaced back when we load it from XML when we then open up
                        // the form)
                        MenuItem.RemoveMenuItem("BOY_60_AAEMRC");
                        OpenForm();
                    }
                    break;
            }
        }

        /// <summary>
        /// DesignForm returns either the cached layout or a newly built one. Everything below runs
        /// on each open, so settings made here are not part of the saved XML design.
        /// </summary>
        public static void OpenForm()
        {
            B1Form form = DesignForm();
            try
            {
                form.Freeze();

                form.AddEnviromentInformationToTitle();

                B1Matrix matrixAddNewMenus = form.Matrixes[Matrixes.AddNewMenus.Uid];
                // c is the UserSettings combo column.
                B1Column c = matrixAddNewMenus.Columns[Matrixes.AddNewMenus.Columns.UserSettings];
                matrixAddNewMenus.Columns[Matrixes.AddNewMenus.Columns.Category]
                                 .SetValidValues(ConfigurationCategoriesController.GetCategoriesAsValidValues());

                // Keys are the numeric enum values as strings, and the combo shows the
                // description. For example, Include is stored as its integer value and shown as
                // the translated "Include".
                var userSettingDictionary = new Dictionary<string, string>
                    {
                        {Convert.ToInt32(UserSetting.Include).ToString(), SboTranslation.Include},
                        {Convert.ToInt32(UserSetting.Exclude).ToString(), Translation.Exclude}
                    };

                c.ExpandType = BoExpandType.et_ValueDescription;
                c.SetValidValues(userSettingDictionary);

                form.Matrixes[Matrixes.EditExistingMenus.Uid]
                    .Columns[Matrixes.EditExistingMenus.Columns.Category]
                    .SetValidValues(ConfigurationCategoriesController.GetCategoriesAsValidValues());

                // Loads the saved table rows into both matrixes before showing the add pane.
                RefreshMatrixes(form);
                SelectPaneAddNewMenus(form);
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// The extra entry is offered only to super users and only on forms whose type is "169".
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);
            SelectUsers.HandleRightClickEvent(pVal, eventForm, FormType, Matrixes.AddNewMenus.Uid, Matrixes.AddNewMenus.Columns.Users);

            if (UserInformation.CurrentUser.IsSuperUser && eventForm.TypeEx == "169")
            {
                // The item is added on the before-action and removed on the after-action. The
                // add-on's own MenuUID then reaches EventMenu under "BOY_60_AAEMRC".
                if (pVal.BeforeAction)
                {
                    MenuItem parent = RightClickController.GetRightClickMenuItemParent();
                    parent.AddMenuItem("BOY_60_AAEMRC", Translation.AddAndEditMenus,
                                       AddonData.GetAddonResourceFolder() + "\\add_and_edit_menus.bmp");
                }
                else
                {
                    MenuItem.RemoveMenuItem("BOY_60_AAEMRC");
                }
            }
        }

        /// <summary>
        /// When GetFromXml finds a cached design, everything in the branch below is skipped. Layout
        /// changes made here take effect only when no cached design is returned.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                // Fixed border, 750 wide and 560 high.
                form = new B1Form(Translation.AddAndEditMenus, FormType, BoFormBorderStyle.fbs_Fixed, 750, 560, true);

                form.DBDatasources
                    .Add("@BOY_60_ANM");
                form.DBDatasources
                    .Add("@BOY_60_EEM");

                // The choose-from-list is registered under the UniversalFunction uid, which
                // EventItem and the Function column both use.
                form.ChooseFromLists
                    .Add(ChooseFromLists.UniversalFunction, "BOY_41_FUNCTIONS");

                B1StaticText labelImage = form.StaticTexts.AddToPane(Panelevel.AddNewMenus,
                                                                     StaticText.TipImage,
                                                                     Translation.TipDoubleClickImagePathCellToChooseAnImage,
                                                                     width: 300);
                labelImage.ForeColorEx = Color.Maroon;

                B1StaticText labelParentUid = form.StaticTexts.AddToPane(Panelevel.AddNewMenus,
                                                                         StaticText.TipParentMenuUid,
                                                                         Translation.TipDoubleClickParentMenuUidCellToChooseAParent,
                                                                         width: 300);
                labelParentUid.ForeColorEx = Color.Maroon;

                B1StaticText labelUser = form.StaticTexts.AddToPane(Panelevel.AddNewMenus,
                                                                    StaticText.TipUser,
                                                                    Translation.TipDoubleClickUsersCellToChooseUsers,
                                                                    width: 300);
                labelUser.ForeColorEx = Color.Maroon;

                B1StaticText labelMenuUid = form.StaticTexts.AddToPane(Panelevel.EditExistingMenus,
                                                                        StaticText.TipMenuUid,
                                                                        Translation.TipDoubleClickMenuUidCellToChooseMenuUid,
                                                                        width: 300);
                labelMenuUid.ForeColorEx = Color.Maroon;

                B1Button buttonAdd = form.Buttons.AddToPane(Panelevel.AddNewMenus,
                                                            Buttons.AddLineNewMenus,
                                                            Translation.AddWithShortcut);
                B1Button buttonDel = form.Buttons.AddToPane(Panelevel.AddNewMenus,
                                                            Buttons.RemoveAddNewMenus,
                                                            Translation.RemoveWithShortcut);
                B1Button buttonAddExisting = form.Buttons.AddToPane(Panelevel.EditExistingMenus,
                                                                    Buttons.AddLineExistingMenus,
                                                                    Translation.AddWithShortcut);
                B1Button buttonDelExisting = form.Buttons.AddToPane(Panelevel.EditExistingMenus,
                                                                    Buttons.RemoveEditExistingMenus,
                                                                    Translation.RemoveWithShortcut);
                B1Button buttonImport = form.Buttons.Add(Buttons.Import, SboTranslation.Import);
                B1Button buttonExport = form.Buttons.AddBottomRight(Buttons.Export, SboTranslation.Export);

                // Both matrixes are 615×435 with automatic row selection. RemoveLine handlers rely
                // on that selection through GetNextSelectedRow.
                B1Matrix matrixAddNew = form.Matrixes.AddToPane(Panelevel.AddNewMenus, Matrixes.AddNewMenus.Uid,
                                                              615, 435, BoMatrixSelect.ms_Auto);
                matrixAddNew.Columns.AddEditText(Matrixes.AddNewMenus.Columns.Hash,
                                               "#", 20, false, true);
                matrixAddNew.Columns.AddEditText(Matrixes.AddNewMenus.Columns.MenuUid, SboTranslation.MenuUid,
                                               60, true, true, "@BOY_60_ANM", "U_BOY_60_MU");
                matrixAddNew.Columns.AddEditText(Matrixes.AddNewMenus.Columns.Title, SboTranslation.Title,
                                               100, true, true, "@BOY_60_ANM", "U_BOY_60_T");
                matrixAddNew.Columns.AddEditText(Matrixes.AddNewMenus.Columns.ParentMenuUid, Translation.ParentMenuUid,
                                               90, true, true, "@BOY_60_ANM", "U_BOY_60_PMU");
                matrixAddNew.Columns.AddEditText(Matrixes.AddNewMenus.Columns.Position, Translation.Position,
                                               50, true, true, "@BOY_60_ANM", "U_BOY_60_P");
                matrixAddNew.Columns.AddEditText(Matrixes.AddNewMenus.Columns.Users, SboTranslation.Users,
                                               50, true, true, "@BOY_60_ANM", "U_BOY_60_U");
                matrixAddNew.Columns.AddComboBox(Matrixes.AddNewMenus.Columns.UserSettings, Translation.UserSettings,
                                               80, true, true, "@BOY_60_ANM", "U_BOY_60_US");
                matrixAddNew.Columns.AddEditText(Matrixes.AddNewMenus.Columns.ImagePath, Translation.ImagePath,
                                               80, true, true, "@BOY_60_ANM", "U_BOY_60_IP");
                // The Function column is kept in c, so its choose-from-list can be attached with
                // alias "Code" once every column exists.
                B1Column c = matrixAddNew.Columns.AddLinkedButton(Matrixes.AddNewMenus.Columns.Function, Translation.Function,
                                                                65, true, true, "@BOY_60_ANM", "U_BOY_60_F");
                // The Code column binds the table key with width 0. RemoveLine handlers and Import
                // read Code from the datasource to decide what must be deleted.
                matrixAddNew.Columns.AddEditText(Matrixes.AddNewMenus.Columns.Code,
                                               "", 0, false, false, "@BOY_60_ANM", "Code");
                matrixAddNew.Columns.AddComboBox(Matrixes.AddNewMenus.Columns.Category, SboTranslation.Category,
                                               80, true, true, "@BOY_60_ANM", "U_BOY_60_CAT");
                c.SetChooseFromList(ChooseFromLists.UniversalFunction, "Code");

                B1Matrix matrixEditExsisting = form.Matrixes.AddToPane(Panelevel.EditExistingMenus,
                                                                       Matrixes.EditExistingMenus.Uid, 615,
                                                                       435, BoMatrixSelect.ms_Auto);
                matrixEditExsisting.Columns.AddEditText(Matrixes.EditExistingMenus.Columns.Hash,
                                                      "#", 20, false, true);
                matrixEditExsisting.Columns.AddEditText(Matrixes.EditExistingMenus.Columns.MenuUid,
                                                      SboTranslation.MenuUid, 60, true, true,
                                                      "@BOY_60_EEM",
                                                      "U_BOY_60_MU2");
                matrixEditExsisting.Columns.AddEditText(Matrixes.EditExistingMenus.Columns.OriginalTitle,
                                                      Translation.OriginalTitle, 60, false, true,
                                                      "@BOY_60_EEM",
                                                      "U_BOY_60_OT");
                matrixEditExsisting.Columns.AddEditText(Matrixes.EditExistingMenus.Columns.NewTitle, Translation.NewTitle,
                                                      140, true, true, "@BOY_60_EEM",
                                                      "U_BOY_60_NT");
                matrixEditExsisting.Columns.AddComboBox(Matrixes.EditExistingMenus.Columns.Category, SboTranslation.Category,
                                                      80, true, true, "@BOY_60_EEM",
                                                      "U_BOY_60_CAT");
                matrixEditExsisting.Columns.AddEditText(Matrixes.EditExistingMenus.Columns.Code,
                                                      "", 0, false, false, "@BOY_60_EEM", "Code");
                matrixEditExsisting.AutoResizeColumns();

                // Tab order here fixes the "_0" and "_1" suffixes that EventItem and
                // SelectPaneAddNewMenus test for.
                var folderNames = new TabNames
                    {
                        Translation.EditExistingMenusWithShortcut,
                        Translation.AddNewMenusWithShortcut
                    };

                form.Folders.AddRange(Folders.FolderPrefix, folderNames, width: 720, height: 450, left: 10, top: 10);

                // Placement runs after the folders exist. Tip labels are positioned relative to
                // item "2" and stacked one below another.
                buttonImport.PlaceLeftTo(buttonExport);
                matrixAddNew.Top = 40;
                matrixAddNew.Left = 20;
                matrixAddNew.PlaceRelatedButtons(buttonAdd, buttonDel);
                matrixEditExsisting.Top = 40;
                matrixEditExsisting.Left = 20;
                matrixEditExsisting.PlaceRelatedButtons(buttonAddExisting, buttonDelExisting);
                labelParentUid.PlaceRightTo("2");
                labelParentUid.Move(0, -18);
                labelUser.PlaceBelow(labelParentUid, -1);
                labelImage.PlaceBelow(labelUser, -1);
                labelMenuUid.PlaceRightTo("2");

                form.AddSupportForHebrewLanguage();

                // Saving the finished design lets later GetFromXml calls return it.
                form.SaveToXML();
            }
            return form;
        }

        /// <summary>
        /// Query reloads every row from the table and drops all unsaved datasource changes. Update
        /// therefore calls this only after the rows are written.
        /// </summary>
        private static void RefreshMatrixes(B1Form eventForm)
        {
            B1Matrix matrixNewMenus = eventForm.Matrixes[Matrixes.AddNewMenus.Uid];
            eventForm.DBDatasources["@BOY_60_ANM"].Query();
            matrixNewMenus.LoadFromDataSource();

            B1Matrix matrixExsitingMenu = eventForm.Matrixes[Matrixes.EditExistingMenus.Uid];
            eventForm.DBDatasources["@BOY_60_EEM"].Query();
            matrixExsitingMenu.LoadFromDataSource();
        }

        /// <summary>
        /// Clicking the "_1" tab selects the add-new-menus pane.
        /// </summary>
        private static void SelectPaneAddNewMenus(B1Form eventForm)
        {
            eventForm.Folders[Folders.FolderPrefix + "_1"].Click();
        }

        /// <summary>
        /// The matrix is flushed first, so unsaved edits in the form count as well. The match is an
        /// exact, case-sensitive string comparison against every record.
        /// </summary>
        private static bool IsMenuItemFromConfiguration(B1Form eventFrom, string menuItemToFind)
        {
            B1Matrix matrixMenus = eventFrom.Matrixes[Matrixes.AddNewMenus.Uid];
            matrixMenus.FlushToDataSource();
            B1DBDatasource ds = eventFrom.DBDatasources["@BOY_60_ANM"];
            for (int i = 0; i < ds.Size; i++)
            {
                var menuItem = ds.GetValueAsString("U_BOY_60_MU", i);
                if (menuItem == menuItemToFind)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Matrix rows start at 1 and datasource records at 0, so matrix row 3 is record 2. No
        /// selection returns a value of 0 or less, which is reported through
        /// NoSelectedRowsException.
        /// </summary>
        private void RemoveLineNewMenu(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();

                B1Matrix matrix = eventForm.Matrixes[Matrixes.AddNewMenus.Uid];
                int selectedRow = matrix.GetNextSelectedRow(0, BoOrderType.ot_SelectionOrder);

                if (selectedRow <= 0)
                {
                    throw new NoSelectedRowsException();
                }

                bool deleteLine = Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine);
                if(!deleteLine)
                {
                    // Declining the prompt returns without touching the data, and the finally
                    // block still unfreezes the form.
                    return;
                }

                // Flushing first keeps unsaved edits in other rows when the matrix is reloaded
                // from the datasource.
                matrix.FlushToDataSource();
                B1DBDatasource ds = eventForm.DBDatasources["@BOY_60_ANM"];
                string id = ds.GetValueAsString("Code", selectedRow - 1);
                // only apend to this collectioin if this line should not be inserted first (id string.Empty means it should be inserted)
                if (!_linesToDeleteAddNewMenus.Contains(id) && id != string.Empty)
                {
                    _linesToDeleteAddNewMenus.Add(id);
                }
                ds.RemoveRecord(selectedRow - 1);
                matrix.LoadFromDataSource();
                // Update mode is set so the removal is stored by the next "1" press.
                eventForm.Mode = BoFormMode.fm_UPDATE_MODE;
            }
            catch (NoSelectedRowsException)
            {
                Notification.StatusbarError(Translation.NoRowWasSelected);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Validation runs before any delete, so a missing field stops the save before the add-menu
        /// table is changed.
        /// </summary>
        private void UpdateAddMenus(List<AddMenu> addMenus)
        {
            ValidateAddMenus(addMenus);
            AddMenuController.RemoveAddMenu(_linesToDeleteAddNewMenus);
            AddMenuController.InsertAndUpdateAddMenus(addMenus);
        }

        /// <summary>
        /// A row is checked only when any of its three fields has text. Fully empty rows are
        /// skipped. For example, MenuUid "X1" with an empty Title throws for Title, naming that
        /// field, and Update shows the name in the status bar.
        /// </summary>
        private static void ValidateAddMenus(IEnumerable<AddMenu> addMenus)
        {
            // only look for rows that contain some kind of data - the mandatory fields are mandatory
            foreach (AddMenu addMenu in addMenus)
            {
                if (!string.IsNullOrEmpty(addMenu.MenuUid) || !string.IsNullOrEmpty(addMenu.Title) || !string.IsNullOrEmpty(addMenu.ParentMenuUid))
                {
                    if (addMenu.MenuUid == string.Empty)
                    {
                        throw new MissingMandatoryTableFieldException(SboTranslation.MenuUid);
                    }
                    if (addMenu.Title == string.Empty)
                    {
                        throw new MissingMandatoryTableFieldException(SboTranslation.Title);
                    }
                    if (addMenu.ParentMenuUid == string.Empty)
                    {
                        throw new MissingMandatoryTableFieldException(Translation.ParentMenuUid);
                    }
                }
            }
        }

        /// <summary>
        /// Works like RemoveLineNewMenu, on the edit matrix and its datasource.
        /// </summary>
        private void RemoveLineExistingMenus(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();

                B1Matrix matrixExsiting = eventForm.Matrixes[Matrixes.EditExistingMenus.Uid];
                int selectedRow = matrixExsiting.GetNextSelectedRow(0, BoOrderType.ot_SelectionOrder);

                if (selectedRow <= 0)
                {
                    throw new NoSelectedRowsException();
                }

                bool deleteLine = Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine);
                if(!deleteLine)
                {
                    return;
                }

                matrixExsiting.FlushToDataSource();
                B1DBDatasource ds = eventForm.DBDatasources["@BOY_60_EEM"];
                string id = ds.GetValueAsString("Code", selectedRow - 1);
                // only apend to this collectioin if this line should not be inserted first (id string.Empty means it should be inserted)
                if (!_linesToDeleteEditExistingMenus.Contains(id) && id != string.Empty)
                {
                    _linesToDeleteEditExistingMenus.Add(id);
                }
                ds.RemoveRecord(selectedRow - 1);
                matrixExsiting.LoadFromDataSource();
                eventForm.Mode = BoFormMode.fm_UPDATE_MODE;
            }
            catch (NoSelectedRowsException)
            {
                Notification.StatusbarError(Translation.NoRowWasSelected);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Validates, then deletes the pending Codes, then inserts and updates, so an invalid row
        /// stops the save before the edit-menu table is changed.
        /// </summary>
        private void UpdateEditMenus(List<EditMenu> editMenus)
        {
            ValidateEditMenus(editMenus);
            EditMenuController.RemoveEditMenus(_linesToDeleteEditExistingMenus);
            EditMenuController.InsertAndUpdateEditMenus(editMenus);
        }

        /// <summary>
        /// The illegal-UID test runs first and for every row. A listed UID is rejected even if its
        /// title is empty.
        /// </summary>
        private void ValidateEditMenus(IEnumerable<EditMenu> editMenus)
        {
            foreach (EditMenu editMenu in editMenus)
            {
                if (_illegalMenuUidsCollection.Contains(editMenu.MenuUid))
                {
                    throw new IllegalMenuUidException(editMenu.MenuUid);
                }

                // only look for rows that contain some kind of data - the mandatory fields are mandatory
                if (!string.IsNullOrEmpty(editMenu.MenuUid) || !string.IsNullOrEmpty(editMenu.NewTitle))
                {
                    if (editMenu.MenuUid == string.Empty)
                    {
                        throw new MissingMandatoryTableFieldException(SboTranslation.MenuUid);
                    }
                    if (editMenu.NewTitle == string.Empty)
                    {
                        throw new MissingMandatoryTableFieldException(Translation.NewTitle);
                    }
                }
            }
        }

        private void InitializeIllegalMenuUidsCollection()
        {
            // Matching is by exact string, so only these UIDs written exactly as here are
            // rejected.
            _illegalMenuUidsCollection = new List<string> 
                {
                    // the following 9 ids cannot be changed. Either SAP HANA returns an error (column store error: [364] unique constraint violated)
                    // or they are added to the database (but without they are not serachable within the Administration-->Menu Management 
                    // --> Menu Management Setup)
                    "43564", // the written value is 'İnternal Reports'
                    "1024",  // the written value is 'Marketing Documents'
                    "4864",  // the written value is 'Open Orders'
                    "43520", // the written value is 'Required Reports'
                    "5888",  // the written value is 'Deliveries'
                    "1280",  // the written value is 'Goods Return'
                    "40960", // the written value is 'Service'
                    "768",   // the written value is 'Goods Receipt PO'
                    "512"    // the written value is 'Orders'
                };
        }

        #region Nested type: Buttons

        /// <summary>
        /// Item UIDs used both when DesignForm builds the form and when EventItem matches presses.
        /// They must match the cached XML design.
        /// </summary>
        private struct Buttons
        {
            public const string AddLineNewMenus = "BOY_60_03";
            public const string AddLineExistingMenus = "BOY_60_08";
            public const string Export = "BOY_60_11";
            public const string Import = "BOY_60_10";
            public const string RemoveAddNewMenus = "BOY_60_04";
            public const string RemoveEditExistingMenus = "BOY_60_09";
        }

        #endregion

        #region Nested type: ChooseFromLists

        /// <summary>
        /// UID of the choose-from-list attached to the Function column. PrepareForChooseFromList
        /// and ChooseUniversalFunction react to it.
        /// </summary>
        private struct ChooseFromLists
        {
            public const string UniversalFunction = "BOY_60_05";
        }

        #endregion

        #region Nested type: Folders

        /// <summary>
        /// Prefix for the tab item UIDs, extended with "_0" and "_1".
        /// </summary>
        private struct Folders
        {
            public const string FolderPrefix = "BOY_60";
        }

        #endregion

        #region Nested type: Matrixes

        /// <summary>
        /// Matrix and column UIDs shared by DesignForm, EventItem and the handlers. The "Code"
        /// columns bind the table key that the deletion lists rely on.
        /// </summary>
        private struct Matrixes
        {
            public struct AddNewMenus
            {
                public const string Uid = "BOY_60_01";

                public struct Columns
                {
                    public const string Code = "Col_Code";
                    public const string Function = "Col_7";
                    public const string Hash = "Col_0";
                    public const string MenuUid = "Col_1";
                    public const string ParentMenuUid = "Col_3";
                    public const string Position = "Col_4";
                    public const string Title = "Col_2";
                    public const string Users = "Col_5";
                    public const string UserSettings = "Col_6";
                    public const string ImagePath = "Col_8";
                    public const string Category = "Col_9";
                }
            }

            public struct EditExistingMenus
            {
                public const string Uid = "BOY_60_06";

                public struct Columns
                {
                    public const string Code = "Col_Cod";
                    public const string Hash = "Col_0";
                    public const string MenuUid = "Col_1";
                    public const string NewTitle = "Col_4";
                    public const string OriginalTitle = "Col_3";
                    public const string Category = "Col_5";
                }
            }
        }

        #endregion

        #region Nested type: Panelevel

        /// <summary>
        /// Pane levels given to AddToPane and set by the tab handlers. Items placed on one pane
        /// show only when the form's PaneLevel equals it.
        /// </summary>
        private struct Panelevel
        {
            public const int AddNewMenus = 1;
            public const int EditExistingMenus = 2;
        }

        #endregion

        #region Nested type: StaticText

        /// <summary>
        /// UIDs of the tip labels that DesignForm creates and positions.
        /// </summary>
        private struct StaticText
        {
            public const string TipParentMenuUid = "BOY_1";
            public const string TipUser = "BOY_2";
            public const string TipImage = "BOY_3";
            public const string TipMenuUid = "BOY_4";
        }

        #endregion
    }
}
