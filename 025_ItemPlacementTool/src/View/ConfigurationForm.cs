/*
 * Builds and drives the item placement configuration window: a header bound to @BOY_IPT plus two
 * line matrices, system item lines in @BOY_IPT_SYS and UDF item lines in @BOY_IPT_UDF, that
 * describe how items on other forms are moved, hidden, restyled or added. DesignForm creates the
 * layout once and caches it as XML, and OpenForm fills the combo valid values and can load a
 * record by code. The overridden handlers route item, menu, form-data and right-click events to
 * small static helpers. Before a save, empty pane levels become -1, add mode takes a fresh code
 * and UDF lines are checked against the table's real fields. The right-click handler also offers
 * on-the-fly entries on other forms, and SaveOnTheFlyConfiguration later reopens this window on
 * the matching configuration and appends the collected lines.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Elderix.Utilities;
using ItemPlacementTool.Control;
using ItemPlacementTool.LRF;
using ItemPlacementTool.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.ID;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared;
using Shared.Control;
using Shared.Model;
using BoFormMode = SAPbouiCOM.BoFormMode;
using Connection = SBO.UI.Connection;
using Notification = SBO.UI.Notification;
using ImportExportController = ItemPlacementTool.Control.ImportExportController;

namespace ItemPlacementTool.View
{
    /// <summary>
    /// Form adapter for the configuration window. Nearly all helpers are static and work only on
    /// the B1Form passed in. The only state kept between events is the three static right-click
    /// fields below and the on-the-fly values held in Module and OnTheFlyController.
    /// </summary>
    public class ConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type of this window. The same string is the menu UID that opens it in EventMenu and
        /// the key DesignForm uses to load or save the cached XML layout. Most handlers compare the
        /// event's form type against it before touching this window's items.
        /// </summary>
        public const string FormType = "BOY_IPT_CONFIG";

        /// <summary>
        /// Column UID of the color cell last right-clicked. EventRightClick writes it before the
        /// context menu opens, the BOY_IPT_CPICK menu case reads it, and SelectColor resets it to
        /// empty. Because it is static, every open instance of the window shares it.
        /// </summary>
        private static string _rightClickCol;
        /// <summary>
        /// Matrix UID of that same right-clicked cell. It is set and cleared together with the
        /// column and row fields, so the three always describe one cell.
        /// </summary>
        private static string _rightClickItem;
        /// <summary>
        /// Row of that cell. It is 1-based and never 0, because the header row is filtered out
        /// before it is stored. SelectColor sets it to -1 after each pick.
        /// </summary>
        private static int _rightClickRow;

        /// <summary>
        /// Only hands the add-on data to ModuleFormAdapter. The window itself is built later by
        /// DesignForm through OpenForm, not by this constructor.
        /// </summary>
        public ConfigurationForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Routes item events through two independent if/else-if chains and one standalone check in
        /// between. Within a chain only the first matching branch runs, so a before-action press of
        /// item "1" in add or update mode validates and nothing else in that chain fires for that
        /// event. The base handler always runs first.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // These two calls run for every item event, whichever form raised it, and FormType is
            // passed along. They target the "#" LineId column of each matrix.
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.SystemItemLinier.Uid, Matrix.SystemItemLinier.Columns.Hash);
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.UdfItemLinier.Uid, Matrix.UdfItemLinier.Columns.Hash);


            // Everything below reads or changes this window's items, so it is limited to events
            // raised on this form type.
            if (pVal.FormTypeEx == FormType)
            {
                // Item "1" before action: ValidateConfiguration may set BubbleEvent to false,
                // which cancels the add or update. The mode test keeps presses of the same button
                // in find mode from being validated.
                if (pVal.IsItemPressed("1", EventState.Before) && (pVal.IsFormModeAdd || pVal.IsFormModeUpdate))
                {
                    ValidateConfiguration(pVal, eventForm);
                }
                else if (pVal.IsItemPressed("1", EventState.AfterSuccess))
                {
                    // Runs after a successful press. PrepareForNewEntry only acts in add mode, so
                    // after an add it readies the next blank record and after an update it does
                    // nothing.
                    PrepareForNewEntry(pVal, eventForm);
                }
                else if (pVal.EventType == BoEventTypes.et_FORM_RESIZE && pVal.ActionSuccess && 
                            eventForm.Visible && eventForm.State != BoFormStateEnum.fs_Minimized)
                {
                    // Only runs after a successful resize of a visible, non-minimized window. The
                    // size ResizeForm reads is then final, and minimizing does not shrink the
                    // matrices.
                    ResizeForm(eventForm);
                }
                else if (!pVal.IsFormModeUpdate && pVal.EventType == BoEventTypes.et_MATRIX_LOAD && pVal.BeforeAction && pVal.ItemUID == Matrix.SystemItemLinier.Uid)
                {
                    // Matrix load before action, outside update mode. The matrix reloads from its
                    // data source and the on-the-fly warnings are hidden, so a freshly loaded
                    // record does not show them.
                    LoadSystemMatirx(eventForm);
                }
                else if (!pVal.IsFormModeUpdate && pVal.EventType == BoEventTypes.et_MATRIX_LOAD && pVal.BeforeAction && pVal.ItemUID == Matrix.UdfItemLinier.Uid)
                {
                    // Same handling for the UDF matrix. It checks the same mode and before-action
                    // conditions as the system matrix branch above.
                    LoadUdfMatrix(eventForm);
                }
                else if (pVal.IsClick(Matrix.SystemItemLinier.Uid, EventState.Before))
                {
                    // Every before-action click on either matrix reaches the toggle helpers. They
                    // only act on the header cell of the Active column and cancel the click there.
                    // All other clicks pass through untouched.
                    ActivateDeactivateAllSystemLines(pVal, eventForm);
                }
                else if (pVal.IsClick(Matrix.UdfItemLinier.Uid, EventState.Before))
                {
                    ActivateDeactivateAllUdfLines(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Button.AddSystemLinie))
                {
                    // Each add button appends one row; each remove button asks for confirmation
                    // first. OpenForm disables all four buttons in find mode.
                    AddSystemLine(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Button.AddUdfLinie))
                {
                    AddUdfLine(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Button.RemoveSystemLinie))
                {
                    RemoveSystemLine(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Button.RemoveUdfLinie))
                {
                    RemoveUdfLine(pVal, eventForm);
                }
                else if (pVal.EventType == BoEventTypes.et_VALIDATE && pVal.ItemUID == Matrix.SystemItemLinier.Uid && pVal.ColUID == Matrix.SystemItemLinier.Columns.FromPanelevel)
                {
                    // Validate on the system From pane column. An empty From becomes -1, and To is
                    // kept equal to From whenever From is validated.
                    ValidateSystemFromPaneLevel(pVal, eventForm);
                }
                else if (pVal.EventType == BoEventTypes.et_VALIDATE && pVal.ItemUID == Matrix.SystemItemLinier.Uid && pVal.ColUID == Matrix.SystemItemLinier.Columns.ToPanelevel)
                {
                    // Validate on the system To pane column. Only an empty To is replaced, with
                    // -1.
                    ValidateSystemToPaneLevel(pVal, eventForm);
                }
                else if (pVal.BeforeAction && pVal.EventType == BoEventTypes.et_VALIDATE && pVal.ItemUID == Matrix.UdfItemLinier.Uid && pVal.ColUID == Matrix.UdfItemLinier.Columns.FromPanelevel)
                {
                    // The UDF pane branches run only before action and use the same pane rules as
                    // the system ones.
                    ValidateUdfFromPaneLevel(pVal, eventForm);
                }
                else if (pVal.BeforeAction && pVal.EventType == BoEventTypes.et_VALIDATE && pVal.ItemUID == Matrix.UdfItemLinier.Uid && pVal.ColUID == Matrix.UdfItemLinier.Columns.ToPanelevel)
                {
                    ValidateUdfToPaneLevel(pVal, eventForm);
                }
                else if (pVal.BeforeAction && pVal.EventType == BoEventTypes.et_VALIDATE && pVal.ItemUID == Matrix.UdfItemLinier.Uid && (pVal.ColUID == Matrix.UdfItemLinier.Columns.FieldEx || 
                                            pVal.ColUID == Matrix.UdfItemLinier.Columns.Table || pVal.ColUID == Matrix.UdfItemLinier.Columns.ItemUid) && !pVal.InnerEvent)
                {
                    // Edits to the UDF Field, Table or Item UID columns re-check the Type column
                    // of that row. Validates with InnerEvent set are excluded, so only the user's
                    // own entries trigger the type adjustment.
                    ValidateEnteredUdfLineForType(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Button.Export))
                {
                    // Export and Import each show their own prompt to choose between one
                    // configuration and several.
                    Export(eventForm);
                }
                else if (pVal.IsItemPressed(Button.Import))
                {
                    Import(eventForm);
                }
                else if (pVal.IsItemPressed(Button.SelectUsers))
                {
                    // Opens the shared user picker, which writes its result into the Users edit
                    // text.
                    Shared.SelectUsers.OpenForm(eventForm, BoFormItemTypes.it_EDIT, EditText.Users);
                }

                // This check sits outside the chain above, so it still runs when an earlier branch
                // already handled the same event.
                if (pVal.IsFormModeAdd || pVal.IsFormModeUpdate)
                {   
                    // Only a real user change of the form type refreshes the description:
                    // ItemChanged must be set and InnerEvent must not. Loading a record therefore
                    // keeps its saved description.
                    if (pVal.ItemUID == EditText.FormType && pVal.EventType == BoEventTypes.et_VALIDATE && !pVal.InnerEvent && pVal.ItemChanged)
                    {
                        SetDescription(eventForm);
                    }
                }

                // Second chain. The plain IsChooseFromList test is tried before the overload with
                // EventState.Before, so the before-action branch runs only when the first test
                // does not match.
                if (pVal.IsChooseFromList(EditText.UniversalFunction, ChooseFromList.UniversalFunction))
                {
                    ChooseUniversalFunction(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.UniversalFunction, ChooseFromList.UniversalFunction, EventState.Before))
                {
                    // Runs before the list window opens. It records which form and item should
                    // receive an entry added from that window.
                    PrepareForUniversalFunctionBeingShown(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(LinkedButton.UniversalFunction))
                {
                    // The linked button opens the universal function configuration named in the
                    // field.
                    NavigateToUniversalFunction(eventForm);
                }
                else if (pVal.EventType == BoEventTypes.et_DOUBLE_CLICK)
                {
                    // Double-click after action on a data row of either color column opens the
                    // color picker for that cell. Row 0 is the header, so header double-clicks are
                    // ignored.
                    if (!pVal.BeforeAction && pVal.ItemUID == Matrix.SystemItemLinier.Uid && (pVal.ColUID == Matrix.SystemItemLinier.Columns.BackColor || pVal.ColUID == Matrix.SystemItemLinier.Columns.ForeColor) && pVal.Row != 0)
                    {
                        SelectColor(pVal.ItemUID, pVal.ColUID, pVal.Row, eventForm);
                    }
                    else if (!pVal.BeforeAction && pVal.ItemUID == Matrix.UdfItemLinier.Uid && (pVal.ColUID == Matrix.UdfItemLinier.Columns.BackColor || pVal.ColUID == Matrix.UdfItemLinier.Columns.ForeColor) && pVal.Row != 0)
                    {
                        SelectColor(pVal.ItemUID, pVal.ColUID, pVal.Row, eventForm);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the code from the data source, not the displayed text, and opens the universal
        /// function configuration on it. An empty code is passed through unchanged.
        /// </summary>
        private static void NavigateToUniversalFunction(B1Form eventForm)
        {
            var universalFunction = eventForm.EditTexts[EditText.UniversalFunction].GetDataSourceValueAsString();

            UniversalFunctions.View.ConfigurationForm.OpenForm(universalFunction);
        }

        /// <summary>
        /// Sets three static members of ChooseFromListForm. That window can then hand an entry
        /// added there back to this form and this item.
        /// </summary>
        private static void PrepareForUniversalFunctionBeingShown(B1ItemEvent pVal, B1Form eventForm)
        {
            ChooseFromListForm.AddTargetFormUid = eventForm.UniqueID;
            ChooseFromListForm.AddTargetItemUid = pVal.ItemUID;
            ChooseFromListForm.ChooseFromListWindowAboutToBeShown = true;
        }

        /// <summary>
        /// Copies the Code column of the chosen row into the bound data source. In OK mode the
        /// window is switched to update, so the record counts as changed and can be saved.
        /// </summary>
        private static void ChooseUniversalFunction(B1ItemEvent pVal, B1Form eventForm)
        {
            eventForm.EditTexts[EditText.UniversalFunction].SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("Code"));

            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
        }

        /// <summary>
        /// Looks up the description for the entered form type with FormInfo.TypeAndDescription and
        /// writes it into U_BOY_DESC of the header. An empty form type leaves the description as it
        /// was. Update() refreshes the form so the bound edit text shows the new value.
        /// </summary>
        private static void SetDescription(B1Form eventForm)
        {
            var formType = eventForm.Items[EditText.FormType].ItemValue;
            if (formType != string.Empty)
            {
                var typeAndDescription = new SBO.Businesslogic.FormInfo.TypeAndDescription(formType);
                eventForm.DBDatasources["@BOY_IPT"].SetValue("U_BOY_DESC", typeAndDescription.Description);
                eventForm.Update();
            }
        }

        /// <summary>
        /// Forces the Type of a UDF line to CB when its field has valid values defined. ET, TA and
        /// PI always switch. CK switches only with more than two values, so a field with exactly
        /// two values can remain a checkbox. Example: with three valid values, type CK becomes CB;
        /// with two, it stays CK.
        /// </summary>
        private static void ValidateEnteredUdfLineForType(B1ItemEvent pVal, B1Form eventForm)
        {
            var matrix = eventForm.Matrixes[Matrix.UdfItemLinier.Uid];
            var dataBind = eventForm.DBDatasources["@BOY_IPT_UDF"];

            //important to load, in order to validate correctly: Load UDF item from matrix into DBDataSource
            matrix.GetLineData(pVal.Row);

            var table = dataBind.GetValueAsString("U_BOY_TBL");
            var field = dataBind.GetValueAsString("U_BOY_FLD");
            var type = dataBind.GetValueAsString("U_BOY_TYPE");
            var itemUid = dataBind.GetValueAsString("U_BOY_UID");

            // With no Field entered, the Item UID is used as the field name for the lookup.
            if (field == string.Empty)
            {
                field = itemUid;
            }

            // Both a table and a field longer than two characters are needed. "U_X" has three
            // characters and is looked up; "AB" is not. Without a lookup the type stays as
            // entered.
            if (table != string.Empty && field != string.Empty && field.Length > 2)
            {
                // Number of valid values defined for that table and field. A count of 0 leaves the
                // type unchanged.
                var noOfCount = UdfHelper.GetValidValuesCount(table, field);
                if (noOfCount > 0)
                {
                    if (type == "ET" || type == "TA" || type == "PI")
                    {
                        // The literal "BOY_12g" is the UDF Type column UID, the same as
                        // Matrix.UdfItemLinier.Columns.Type. The value is written straight into
                        // the matrix cell of the edited row.
                        matrix.Columns["BOY_12g"].SetValue(pVal.Row, "CB");
                    }

                    else if (noOfCount > 2 && type == "CK")
                    {
                        matrix.Columns["BOY_12g"].SetValue(pVal.Row, "CB");
                    }
                }
            }
        }

        /// <summary>
        /// A click on the header cell (row 0) of the Active column sets every UDF line to the
        /// opposite of one value read from the data source. Lines are not toggled one by one: if
        /// the value read is active, all lines end up inactive, including those that already were.
        /// </summary>
        private static void ActivateDeactivateAllUdfLines(B1ItemEvent pVal, B1Form eventForm)
        {
            if (pVal.Row == 0 && pVal.ColUID == Matrix.UdfItemLinier.Columns.Active)
            {
                var udflinierDataSource = eventForm.DBDatasources["@BOY_IPT_UDF"];
                // GetValueAsBoolean is called without a row index, so a single value decides the
                // new state for all rows.
                var active = udflinierDataSource.GetValueAsBoolean("U_BOY_ACT");

                // Walks every row of the data source, from 0 to Size - 1, and writes the same
                // inverted value into each.
                for (var i = 0; i < udflinierDataSource.Size; i++)
                {
                    udflinierDataSource.SetValue("U_BOY_ACT", i, !active);
                }

                // The data source was changed directly, so the matrix must reload from it to show
                // the new check states.
                eventForm.Matrixes[Matrix.UdfItemLinier.Uid].LoadFromDataSource();

                // In OK mode the window is switched to update, so the bulk change can be saved.
                if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                {
                    eventForm.SwitchToUpdate();
                }

                // Stops the system from processing the header click any further once the toggle is
                // done.
                pVal.BubbleEvent = false;
            }
        }

        private static void ActivateDeactivateAllSystemLines(B1ItemEvent pVal, B1Form eventForm)
        {
            if (pVal.Row == 0 && pVal.ColUID == Matrix.SystemItemLinier.Columns.Active)
            {
                var systemlinierDataSource = eventForm.DBDatasources["@BOY_IPT_SYS"];
                var active = systemlinierDataSource.GetValueAsBoolean("U_BOY_ACT");

                for (var i = 0; i < systemlinierDataSource.Size; i++)
                {
                    systemlinierDataSource.SetValue("U_BOY_ACT", i, !active);
                }

                eventForm.Matrixes[Matrix.SystemItemLinier.Uid].LoadFromDataSource();

                if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                {
                    eventForm.SwitchToUpdate();
                }

                pVal.BubbleEvent = false;
            }
        }

        private static void LoadUdfMatrix(B1Form eventForm)
        {
            var matrix = eventForm.Matrixes[Matrix.UdfItemLinier.Uid];
            matrix.LoadFromDataSource();
            ShowHideWarning(eventForm, false);
        }

        private static void LoadSystemMatirx(B1Form eventForm)
        {
            var matrix = eventForm.Matrixes[Matrix.SystemItemLinier.Uid];
            matrix.LoadFromDataSource();
            ShowHideWarning(eventForm, false);
        }

        /// <summary>
        /// Runs after a successful add while still in add mode. The next record gets a fresh code,
        /// one blank line per matrix and the cursor on the form type field. These are the steps of
        /// the 1282 menu case, except that case also disables menu 1287 and hides the warnings.
        /// </summary>
        private static void PrepareForNewEntry(B1ItemEvent pVal, B1Form eventForm)
        {
            if (pVal.IsFormModeAdd)
            {
                SetNewCode(eventForm);
                AddNewLinesOnAddMode(eventForm);
                eventForm.Items[EditText.FormType].Focus();
                eventForm.Update();
            }
        }

        private static void ValidateUdfToPaneLevel(B1ItemEvent pVal, B1Form eventForm)
        {
            var matrix = eventForm.Matrixes[Matrix.UdfItemLinier.Uid];
            var dataSource = eventForm.DBDatasources["@BOY_IPT_UDF"];

            // GetLineData copies the matrix row into the data source; without it the value read
            // below would belong to a different row.
            matrix.GetLineData(pVal.Row);
            var toPanelevel = dataSource.GetValueAsString("U_BOY_PAN2");

            if (toPanelevel == string.Empty)
            {
                dataSource.SetValue("U_BOY_PAN2", -1);
                matrix.SetLineData(pVal.Row);
            }
        }

        /// <summary>
        /// An empty From pane sets both From and To to -1. Any other From value is copied into To.
        /// Example: From 2 gives To 2, and clearing From afterwards gives -1 and -1.
        /// </summary>
        private static void ValidateUdfFromPaneLevel(B1ItemEvent pVal, B1Form eventForm)
        {
            var matrix = eventForm.Matrixes[Matrix.UdfItemLinier.Uid];
            var dataSource = eventForm.DBDatasources["@BOY_IPT_UDF"];

            matrix.GetLineData(pVal.Row);
            var fromPanelevel = dataSource.GetValueAsString("U_BOY_PANE");

            if (fromPanelevel == string.Empty)
            {
                dataSource.SetValue("U_BOY_PANE", -1);
                dataSource.SetValue("U_BOY_PAN2", -1);
                // SetLineData writes the data source row back into the matrix, so the cells show
                // the new values.
                matrix.SetLineData(pVal.Row);
            }
            else
            {
                // Overwrites any To value entered earlier with the new From.
                dataSource.SetValue("U_BOY_PAN2", fromPanelevel);
                matrix.SetLineData(pVal.Row);
            }
        }

        private static void ValidateSystemToPaneLevel(B1ItemEvent pVal, B1Form eventForm)
        {
            var matrix = eventForm.Matrixes[Matrix.SystemItemLinier.Uid];
            var dataSource = eventForm.DBDatasources["@BOY_IPT_SYS"];

            matrix.GetLineData(pVal.Row);
            var toPanelevel = dataSource.GetValueAsString("U_BOY_PAN2");

            if (toPanelevel == string.Empty)
            {
                dataSource.SetValue("U_BOY_PAN2", -1);
                matrix.SetLineData(pVal.Row);
            }
        }

        /// <summary>
        /// Same From pane rule as the UDF version: empty sets both panes to -1, otherwise To copies
        /// From.
        /// </summary>
        private static void ValidateSystemFromPaneLevel(B1ItemEvent pVal, B1Form eventForm)
        {
            var matrix = eventForm.Matrixes[Matrix.SystemItemLinier.Uid];
            var dataSource = eventForm.DBDatasources["@BOY_IPT_SYS"];

            matrix.GetLineData(pVal.Row);
            var fromPanelevel = dataSource.GetValueAsString("U_BOY_PANE");

            if (fromPanelevel == string.Empty)
            {
                dataSource.SetValue("U_BOY_PANE", -1);
                dataSource.SetValue("U_BOY_PAN2", -1);
                matrix.SetLineData(pVal.Row);
            }
            else
            {
                dataSource.SetValue("U_BOY_PAN2", fromPanelevel);
                matrix.SetLineData(pVal.Row);
            }

        }

        /// <summary>
        /// Asks for confirmation, then removes the selected line from the matrix and its data
        /// source with Data.RemoveSelected. That call receives the "no line selected" text for when
        /// nothing is selected. Declining the prompt leaves everything as it is.
        /// </summary>
        private static void RemoveUdfLine(B1ItemEvent pVal, B1Form eventForm)
        {
            if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
            {
                var dataSource = eventForm.DBDatasources["@BOY_IPT_UDF"];
                var matrix = eventForm.Matrixes[Matrix.UdfItemLinier.Uid];

                matrix.Data.RemoveSelected(pVal, dataSource, true, SboTranslation.NoLineSelected, true);
            }
        }

        private static void RemoveSystemLine(B1ItemEvent pVal, B1Form eventForm)
        {
            if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
            {
                var dataSource = eventForm.DBDatasources["@BOY_IPT_SYS"];
                var matrix = eventForm.Matrixes[Matrix.SystemItemLinier.Uid];

                matrix.Data.RemoveSelected(pVal, dataSource, true, SboTranslation.NoLineSelected, true);
            }
        }

        /// <summary>
        /// Appends a line with Data.Add, then prefills the table and item UID of the new last row.
        /// The form stays frozen throughout and is unfrozen in finally, so an exception cannot
        /// leave it frozen.
        /// </summary>
        private static void AddUdfLine(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                var dataSource = eventForm.DBDatasources["@BOY_IPT_UDF"];
                var matrix = eventForm.Matrixes[Matrix.UdfItemLinier.Uid];

                matrix.Data.Add(pVal, dataSource, true, Matrix.UdfItemLinier.Columns.ItemUid, true);

                AdjustNewUdfLine(eventForm, matrix);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Appends a system line with the overload that takes the item event. Unlike AddUdfLine, it
        /// prefills nothing.
        /// </summary>
        private static void AddSystemLine(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                var dataSource = eventForm.DBDatasources["@BOY_IPT_SYS"];
                var matrix = eventForm.Matrixes[Matrix.SystemItemLinier.Uid];

                matrix.Data.Add(pVal, dataSource, true, Matrix.SystemItemLinier.Columns.ItemUid, true);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// When need to add a new data configuration, blank lines needs to be added to both system and udf matrix.
        /// </summary>
        /// <param name="eventForm"></param>
        private static void AddNewLinesOnAddMode(B1Form eventForm)
        {
            // Uses the overloads that take no item event. They call the other Data.Add overload
            // and prefill nothing, not even the UDF table.
            AddSystemLine(eventForm);
            AddUdfLine(eventForm);
        }

        /// <summary>
        /// Overload without an item event, used when preparing a new record. It freezes the form
        /// around Data.Add like the button version.
        /// </summary>
        private static void AddSystemLine(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                var dataSource = eventForm.DBDatasources["@BOY_IPT_SYS"];
                var matrix = eventForm.Matrixes[Matrix.SystemItemLinier.Uid];

                matrix.Data.Add(false, dataSource, false, true);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Overload without an item event for the UDF matrix. It is not followed by
        /// AdjustNewUdfLine.
        /// </summary>
        private static void AddUdfLine(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                var dataSource = eventForm.DBDatasources["@BOY_IPT_UDF"];
                var matrix = eventForm.Matrixes[Matrix.UdfItemLinier.Uid];

                matrix.Data.Add(false, dataSource, false, true);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Works on the row at RowCount, so it relies on Data.Add having placed the new line at the
        /// end. The table comes from the header's form type through Table.GetFromFormType. The item
        /// UID is the next suggestion computed from every UID already in the matrix.
        /// </summary>
        private static void AdjustNewUdfLine(B1Form eventForm, B1Matrix matrix)
        {
            string table = Table.GetFromFormType(eventForm.EditTexts[EditText.FormType].GetDataSourceValueAsString());
            matrix.Columns[Matrix.UdfItemLinier.Columns.Table].SetValue(matrix.RowCount, table);

            // Collects the UID of every row, empty ones of blank lines included, as input for the
            // suggestion.
            var existingItemUids = (from row in matrix.Rows
                                    select row.GetValueAsString(Matrix.UdfItemLinier.Columns.ItemUid)).ToList();

            string nextSuggestedItem = NewUdfItemController.GetNextSuggestedItemUid(existingItemUids);

            matrix.Columns[Matrix.UdfItemLinier.Columns.ItemUid].SetValue(matrix.RowCount, nextSuggestedItem);

            // Moves the cursor to the new row's Description, so the user can type there
            // immediately.
            matrix.Columns[Matrix.UdfItemLinier.Columns.Description].Focus(matrix.RowCount);
        }

        /// <summary>
        /// Stretches both matrices to the form width minus 105 and splits any height change between
        /// them. Each matrix gets 165 + (Height - 521) / 2 with integer division. At height 721
        /// that is 165 + 100 = 265; at 524 it is 165 + 1 = 166; below 521 the matrices drop under
        /// 165.
        /// </summary>
        private static void ResizeForm(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                var systemLinierMatrix = eventForm.Matrixes[Matrix.SystemItemLinier.Uid];
                var udfLinierMatrix = eventForm.Matrixes[Matrix.UdfItemLinier.Uid];
                var udfStaticText = eventForm.StaticTexts[StaticText.UdfItems];

                systemLinierMatrix.Width = eventForm.Width - 105;
                udfLinierMatrix.Width = eventForm.Width - 105;
                var heightOfMatrixes = 165 + ((eventForm.Height - 521) / 2);
                systemLinierMatrix.Height = heightOfMatrixes;
                udfLinierMatrix.Height = heightOfMatrixes;

                // Stacks the UDF label under the resized system matrix and the UDF matrix under
                // that label, so both follow the new height.
                udfStaticText.PlaceBelow(systemLinierMatrix);
                udfLinierMatrix.PlaceBelow(udfStaticText);

                // Hebrew is laid out right to left. The label's left edge is mirrored within the
                // client width, and the add and remove buttons go to the left of each matrix.
                // Example: client width 900, label at left 10 with width 150 moves to 900 - 10 -
                // 150 = 740.
                if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
                {
                    udfStaticText.Left = eventForm.ClientWidth - udfStaticText.Left - udfStaticText.Width;

                    var systemLinierAddLinie = eventForm.Buttons[Button.AddSystemLinie];
                    var systemLinierRemoveLinie = eventForm.Buttons[Button.RemoveSystemLinie];
                    var udfLinierAddLinie = eventForm.Buttons[Button.AddUdfLinie];
                    var udfLinierRemoveLinie = eventForm.Buttons[Button.RemoveUdfLinie];

                    systemLinierAddLinie.PlaceLeftTo(systemLinierMatrix, 5);
                    systemLinierRemoveLinie.PlaceBelow(systemLinierAddLinie);
                    udfLinierAddLinie.PlaceLeftTo(udfLinierMatrix, 5);
                    udfLinierRemoveLinie.PlaceBelow(udfLinierAddLinie);
                }
                else
                {
                    // Other languages place each pair of line buttons beside its matrix through
                    // PlaceRelatedButtons.
                    systemLinierMatrix.PlaceRelatedButtons(Button.AddSystemLinie, Button.RemoveSystemLinie);
                    udfLinierMatrix.PlaceRelatedButtons(Button.AddUdfLinie, Button.RemoveUdfLinie);
                }

                // Columns are resized last, once the matrices have their final width.
                systemLinierMatrix.AutoResizeColumns();
                udfLinierMatrix.AutoResizeColumns();
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Handles this window's own menu, the record menus while this window is the event form,
        /// and the add-on's context entries raised from other forms. The shared user selection
        /// handler runs on every menu event before the switch.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            Shared.SelectUsers.HandleMenuEvent(pVal, eventForm, FormType, BoFormItemTypes.it_EDIT, EditText.Users);

            switch (pVal.MenuUID)
            {
                case "BOY_IPT_CONFIG":
                    if (pVal.BeforeAction)
                    {
                        // Opens a blank configuration window. OpenForm with an empty code does not
                        // search for a record.
                        OpenForm(string.Empty);
                    }

                    break;
                // After action on this window the record is new. It gets a code, one blank line
                // per matrix and focus on the form type. Menu 1287 is disabled while the record is
                // unsaved, and EventFormData enables it again when a record is loaded.
                case "1282":
                    if (!pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        SetNewCode(eventForm);
                        eventForm.Items[EditText.FormType].Focus();
                        eventForm.EnableMenu("1287", false);
                        AddNewLinesOnAddMode(eventForm);
                        ShowHideWarning(eventForm, false);
                        eventForm.Update();
                    }
                    break;
                // After action: focus goes to the form type, menu 1287 is disabled and the
                // on-the-fly warnings are hidden.
                case "1281":
                    if (!pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        eventForm.Items[EditText.FormType].Focus();
                        eventForm.EnableMenu("1287", false);
                        ShowHideWarning(eventForm, false);
                    }
                    break;
                // Before action, asks to confirm deleting this setting. Declining sets BubbleEvent
                // to false, so the deletion does not go ahead. After action only the warnings are
                // hidden.
                case "1283":
                    if (pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        if (!Notification.Prompt(LRF.Translation.AreYouSureYouWantToDeleteThisItemPlacementToolSetting))
                        {
                            pVal.BubbleEvent = false;
                        }
                    }
                    else if (!pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        ShowHideWarning(eventForm, false);
                    }
                    break;
                // Before action, ImportExportController.Duplicate works on the header and both
                // matrices. A new code then replaces the copied one, so saving creates a separate
                // record. Any exception is shown in a message box and not rethrown; BubbleEvent is
                // left as it was.
                case "1287":
                    if (pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        try
                        {
                            ImportExportController.Duplicate(eventForm, Matrix.SystemItemLinier.Uid, Matrix.UdfItemLinier.Uid);
                            SetNewCode(eventForm);
                            eventForm.EnableMenu("1287", false);
                            ShowHideWarning(eventForm, false);
                        }
                        catch (Exception ex)
                        {
                            Notification.MessageBox(
                                string.Format(LRF.Translation.ErrorWhileDuplicatingData, ex.Message));
                        }
                    }
                    
                    break;
                // Each on-the-fly entry first removes all four on-the-fly context entries, so none
                // remain in the menu. It then starts its mode on the form the menu was raised
                // from.
                case "BOY_IPT_ATMW":
                    if (pVal.BeforeAction)
                    {
                        B1MenuItem.RemoveMenuItem("BOY_IPT_ATMW");
                        B1MenuItem.RemoveMenuItem("BOY_IPT_HIDE");
                        B1MenuItem.RemoveMenuItem("BOY_IPT_MOVE");
                        B1MenuItem.RemoveMenuItem("BOY_IPT_EDIT");
                        OnTheFlySetupConfiguration(eventForm, OnTheFlyType.AddUdfField);
                    }
                    break;
                case "BOY_IPT_HIDE":
                    if (pVal.BeforeAction)
                    {
                        B1MenuItem.RemoveMenuItem("BOY_IPT_ATMW");
                        B1MenuItem.RemoveMenuItem("BOY_IPT_HIDE");
                        B1MenuItem.RemoveMenuItem("BOY_IPT_MOVE");
                        B1MenuItem.RemoveMenuItem("BOY_IPT_EDIT");
                        OnTheFlySetupConfiguration(eventForm, OnTheFlyType.HideField);
                    }
                    break;
                case "BOY_IPT_MOVE":
                    if (pVal.BeforeAction)
                    {
                        B1MenuItem.RemoveMenuItem("BOY_IPT_ATMW");
                        B1MenuItem.RemoveMenuItem("BOY_IPT_HIDE");
                        B1MenuItem.RemoveMenuItem("BOY_IPT_MOVE");
                        B1MenuItem.RemoveMenuItem("BOY_IPT_EDIT");
                        OnTheFlySetupConfiguration(eventForm, OnTheFlyType.MoveField);
                    }
                    break;
                // Opens this window on the configuration matching that form's type for the current
                // user, without switching to update mode.
                case "BOY_IPT_EDIT":
                    if (pVal.BeforeAction)
                    {
                        B1MenuItem.RemoveMenuItem("BOY_IPT_ATMW");
                        B1MenuItem.RemoveMenuItem("BOY_IPT_HIDE");
                        B1MenuItem.RemoveMenuItem("BOY_IPT_MOVE");
                        B1MenuItem.RemoveMenuItem("BOY_IPT_EDIT");
                        OpenFormAndFindExitingConfiguration(eventForm, eventForm.TypeEx, false);
                    }
                    break;
                // After action: removes the export-all entry and opens the export panel.
                case "BOY_IPT_EXALL":
                    if (!pVal.BeforeAction)
                    {
                        B1MenuItem.RemoveMenuItem("BOY_IPT_EXALL");
                        ExportMultiple();
                    }
                    break;
                // Uses the cell stored by EventRightClick. SelectColor clears that stored cell
                // afterwards.
                case "BOY_IPT_CPICK":
                    if (pVal.BeforeAction)
                    {
                        SelectColor(_rightClickItem, _rightClickCol, _rightClickRow, eventForm);
                    }
                    break;
            }
        }

        /// <summary>
        /// Opens the color dialog preset with the cell's current color and writes the choice back
        /// as an OLE color. A Color.Empty result leaves the cell unchanged. The stored right-click
        /// cell is cleared in every case.
        /// </summary>
        private static void SelectColor(string item, string col, int row, B1Form eventForm) 
        {
            var colorToConvert = ColorDialog.ChooseColor(GetColorFromMatrix(eventForm, item, col, row));

            if (colorToConvert != Color.Empty)
            {
                SetColorValueInMatrix(eventForm, item, col, row, colorToConvert);
            }

            _rightClickRow = -1;
            _rightClickItem = string.Empty;
            _rightClickCol = string.Empty;
        }

        private static void SetColorValueInMatrix(B1Form eventForm, string item, string col, int row, Color colorToConvert)
        {
            // For a non-system color, ColorTranslator.ToOle gives the 0x00BBGGRR layout. Pure red
            // (255, 0, 0) is stored as 255 and pure blue (0, 0, 255) as 16711680.
            eventForm.Matrixes[item].Columns[col].SetValue(row, ColorTranslator.ToOle(colorToConvert));
        }

        /// <summary>
        /// Loads the row into the data source first, then turns the stored integer back into a
        /// Color with FromOle, the inverse of the write above.
        /// </summary>
        private static Color GetColorFromMatrix(B1Form eventForm, string item, string col, int row)
        {
            var matrix = eventForm.Matrixes[item];
            matrix.GetLineData(row);
            return ColorTranslator.FromOle(matrix.Columns[col].GetDataSourceValueAsInteger());
        }

        /// <summary>
        /// Reacts to data events of this form type only, and only when ActionSuccess is set.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            switch (pVal.FormTypeEx)
            {
                case FormType:
                    if (pVal.IsDataLoad() && pVal.ActionSuccess)
                    {
                        // A saved record has been loaded, so duplicating is allowed again. Row
                        // header numbers are rebuilt for the loaded lines.
                        eventForm.EnableMenu("1287", true);
                        eventForm.Matrixes[Matrix.SystemItemLinier.Uid].UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Load);
                        eventForm.Matrixes[Matrix.UdfItemLinier.Uid].UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Load);
                    }
                    else if ((pVal.IsDataAdd() || pVal.IsDataUpdate() || pVal.IsDataDelete()) && pVal.ActionSuccess)
                    {
                        // After any successful add, update or delete, the configurations are
                        // reloaded and the event filter is rebuilt, so the rest of the add-on
                        // works from the changed set.
                        ConfigurationController.Refresh();
                        Addon.SetupEventFilter();
                    }
                    break;
            }
        }

        /// <summary>
        /// The first block serves only this window, with the export-all and color pick entries.
        /// ShowOnTheFlyOptions and the shared user handler run for right-clicks on any form, which
        /// is how the on-the-fly entries appear on other windows.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            if (eventForm.TypeEx == FormType)
            {
                // Export all is offered only before action in OK mode. In every other case,
                // including the after-action pass, the entry is removed.
                if (pVal.BeforeAction && eventForm.Mode == BoFormMode.fm_OK_MODE)
                {
                    B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_IPT_EXALL", SboTranslation.ExportAll);
                }
                else
                {
                    B1MenuItem.RemoveMenuItem("BOY_IPT_EXALL");
                }

                if (pVal.ItemUid == Matrix.SystemItemLinier.Uid)
                {
                    if (pVal.ColUid == Matrix.SystemItemLinier.Columns.ForeColor || pVal.ColUid == Matrix.SystemItemLinier.Columns.BackColor)
                    {
                        // Only data rows qualify, since row 0 is the column header. Before action
                        // the cell is stored for the BOY_IPT_CPICK case; after action the entry is
                        // removed again.
                        if (pVal.Row != 0)
                        {
                            if (pVal.BeforeAction)
                            {
                                B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_IPT_CPICK", SboTranslation.PickColor, AddonData.GetAddonResourceFolder() + @"\color_wheel.bmp");
                                _rightClickCol = pVal.ColUid;
                                _rightClickItem = pVal.ItemUid;
                                _rightClickRow = pVal.Row;
                            }
                            else
                            {
                                B1MenuItem.RemoveMenuItem("BOY_IPT_CPICK");
                            }
                        }
                    }
                }

                // Same color pick handling for the UDF matrix color columns.
                if (pVal.ItemUid == Matrix.UdfItemLinier.Uid)
                {
                    if (pVal.ColUid == Matrix.UdfItemLinier.Columns.ForeColor || pVal.ColUid == Matrix.UdfItemLinier.Columns.BackColor)
                    {
                        if (pVal.Row != 0)
                        {
                            if (pVal.BeforeAction)
                            {
                                B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_IPT_CPICK", SboTranslation.PickColor, AddonData.GetAddonResourceFolder() + @"\color_wheel.bmp");
                                _rightClickCol = pVal.ColUid;
                                _rightClickItem = pVal.ItemUid;
                                _rightClickRow = pVal.Row;
                            }
                            else
                            {
                                B1MenuItem.RemoveMenuItem("BOY_IPT_CPICK");
                            }
                        }
                    }
                }
            }

            ShowOnTheFlyOptions(pVal, eventForm);
            Shared.SelectUsers.HandleRightClickEvent(pVal, eventForm, FormType, EditText.Users);
        }

        /// <summary>
        /// Runs before an add or update is committed. Empty pane cells become -1 first. In add mode
        /// a missing form type cancels with a status bar error; otherwise a fresh code is taken
        /// just before saving. A warning comes first when no users are set and configurations for
        /// the type exist. UDF lines are checked only if nothing has cancelled yet.
        /// </summary>
        private static void ValidateConfiguration(B1ItemEvent pVal, B1Form eventForm)
        {
            FixMissingSystemFromToPane(eventForm);
            FixMissingUdfFromToPane(eventForm);

            if (pVal.IsFormModeAdd)
            {
                if (eventForm.EditTexts[EditText.FormType].GetDataSourceValueAsString() == string.Empty)
                {
                    Notification.StatusbarError(Translation.NoFormtypeWasProvidedInTheConfigurationPleaseSpecifyTheFormtype);
                    pVal.BubbleEvent = false;
                }
                else
                {
                    // Every accepted add path below calls SetNewCode, so the saved code comes from
                    // GetNextCode at save time, not from when the blank record was prepared.
                    var formType = eventForm.EditTexts[EditText.FormType].GetDataSourceValueAsString();

                    var users = eventForm.EditTexts[EditText.Users].GetDataSourceValueAsString();
                    if (users == string.Empty)
                    {
                        //Check if a configuration exisit for the current type without a user assigned
                        if (ConfigurationController.GetNumberOfTheSameConfigurations(formType) > 0)
                        {
                            // ConfigurationController counted existing configurations for this
                            // form type. Declining the warning cancels the add; accepting saves
                            // with a new code.
                            if (!Notification.Prompt(Translation.SameConfigWarning))
                            {
                                pVal.BubbleEvent = false;
                            }
                            else
                            {
                                SetNewCode(eventForm);
                            }
                        }
                        else
                        {
                            SetNewCode(eventForm);
                        }
                    }
                    else
                    {
                        SetNewCode(eventForm);
                    }
                }
            }

            if (pVal.BubbleEvent)
            {
                // Skipped when the add was already cancelled above. In update mode it always runs.
                ValidateUdfLines(eventForm, pVal);
            }
           
        }

        /// <summary>
        /// Flushes the matrix first, so edits still in it are checked. Only active lines with item
        /// UID, table and field are checked. Lines are grouped by table, so GetUdfsFromTable runs
        /// once per table. A field matches when it equals "U_" plus a UDF alias of that table,
        /// ignoring case: alias Color matches field u_color.
        /// </summary>
        private static void ValidateUdfLines(B1Form eventForm, B1ItemEvent pVal)
        {
            var matrix = eventForm.Matrixes[Matrix.UdfItemLinier.Uid];
            
            matrix.FlushToDataSource();
            
            var dataSource = eventForm.DBDatasources["@BOY_IPT_UDF"];
            var lineDataItems = B1DBDatasource.ObjectGenerator<UdfLine>.GetRecords(dataSource);

            var activeUdfUdfLines = lineDataItems.Where(x => x.Active && !string.IsNullOrEmpty(x.ItemUid) && !string.IsNullOrEmpty(x.Table) && !string.IsNullOrEmpty(x.Field));

            if (activeUdfUdfLines.Count() > 0)
            {
                var groupBy = activeUdfUdfLines.GroupBy(x => x.Table);
                
                foreach (var linesGroup in groupBy)
                {
                    // A declined prompt in an earlier table group also stops the remaining groups;
                    // the inner break alone would only leave the current group.
                    if(!pVal.BubbleEvent)
                        break;
                
                    var udfsFromTable = UdfHelper.GetUdfsFromTable(linesGroup.Key);

                    foreach (var line in linesGroup.Where(line => !udfsFromTable.Any(x => x.Table.ToUpperInvariant() == line.Table.ToUpperInvariant() && 
                                                            "U_" + x.Alias.ToUpperInvariant() == line.Field.ToUpperInvariant())))
                    {
                        // Each unknown field asks whether to continue. Yes goes on to the next
                        // line; no cancels the save and stops the check.
                        if (!Notification.Prompt(string.Format(Translation.TheUDFLineWithItemUidFailedToValidateUnknownField, line.ItemUid, line.Field, line.Table, Environment.NewLine)))
                        {
                            pVal.BubbleEvent = false;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes ConfigurationController.GetNextCode into the data source behind the Code field.
        /// </summary>
        private static void SetNewCode(B1Form eventForm)
        {
            eventForm.EditTexts[EditText.Code].SetDatasourceValue(ConfigurationController.GetNextCode());
        }

        /// <summary>
        /// Offers three choices. One, Button1 and the default, imports a single XML file into this
        /// window. Multiple opens the import panel of ImportExportForm. Cancel matches no case and
        /// does nothing.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            var result = Notification.Prompt(SboTranslation.ImportOneOrMultipleConfigurations,
                SboTranslation.One, SboTranslation.Multiple, SboTranslation.Cancel, MessageBoxButton.Button1);

            switch (result)
            {
                case MessageBoxButton.Button1:
                    var fileName = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);

                    // A cancelled file dialog gives an empty name and stops here, before any mode
                    // change.
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        if (eventForm.Mode != BoFormMode.fm_ADD_MODE)
                        {
                            // The import fills a new record, so outside add mode the window first
                            // runs menu 1282, whose after-action case above prepares a new record.
                            B1MenuItem.ActivateMenuItem("1282");
                        }

                        // The file's content is checked before importing; a file of another kind
                        // only produces a message.
                        if (ImportExportController.IsItemPlacementTool(fileName))
                        {
                            ImportExportController.Import(fileName, eventForm,
                                Matrix.SystemItemLinier.Uid,
                                Matrix.UdfItemLinier.Uid);
                        }
                        else
                        {
                            Notification.MessageBox(string.Format(SboTranslation.TheFileYouHaveSelectedIsNotValid,
                                Translation.ItemPlacementToolConfiguration));
                        }
                    }
                    break;
                case MessageBoxButton.Button2:
                    ImportExportForm.OpenForm(ImportExportForm.Panelevel.Import);
                    break;
            }
        }

        /// <summary>
        /// Both matrices are flushed first, so unsaved edits reach the data sources the export
        /// reads. Only update or OK mode offers exporting this record; any other mode goes straight
        /// to exporting several.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            eventForm.Matrixes[Matrix.SystemItemLinier.Uid].FlushToDataSource();
            eventForm.Matrixes[Matrix.UdfItemLinier.Uid].FlushToDataSource();

            if (eventForm.Mode == BoFormMode.fm_UPDATE_MODE || eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                var result = Notification.Prompt(SboTranslation.ExportThisOrMultipleConfigurations,
                            SboTranslation.This, SboTranslation.Multiple, SboTranslation.Cancel, MessageBoxButton.Button1);

                switch (result)
                {
                    case MessageBoxButton.Button1:
                        // The default name is "form type - description", taken from the displayed
                        // values. Each character invalid in file names becomes '_', so "ABC -
                        // Orders: Draft" becomes "ABC - Orders_ Draft".
                        var defaultFilename = eventForm.EditTexts[EditText.FormType].ValueAsString + " - " + eventForm.EditTexts[EditText.Description].ValueAsString;

                        foreach (var validFileNameChar in Path.GetInvalidFileNameChars())
                        {
                            defaultFilename = defaultFilename.Replace(validFileNameChar, '_');
                        }

                        var saveFile = new System.Windows.Forms.SaveFileDialog
                        {
                            RestoreDirectory = true,
                            Filter = CommonDialogFunctions.GetFilter(CommonDialogFilterTypes.Xml),
                            FileName = defaultFilename
                        };

                        // ChooseFile shows the prepared dialog. An empty result means it was
                        // cancelled, and nothing is written.
                        var filename = SaveFileDialog.ChooseFile(saveFile);

                        if (!string.IsNullOrEmpty(filename))
                        {
                            ImportExportController.Export(eventForm, filename);
                            Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                        }
                        break;
                    case MessageBoxButton.Button2:
                        ExportMultiple();
                        break;
                }
            }
            else
            {
                ExportMultiple();
            }
        }

        /// <summary>
        /// Reloads the configurations before opening the export panel, so records saved in this
        /// session are listed.
        /// </summary>
        private static void ExportMultiple()
        {
            ConfigurationController.Refresh();
            ImportExportForm.OpenForm(ImportExportForm.Panelevel.Export);
        }

        /// <summary>
        /// Walks rows 1 to RowCount, because matrix rows are 1-based, and puts "-1" into empty From
        /// and To pane cells. The literals BOY_11, BOY_11f and BOY_11m are the system matrix and
        /// its FromPanelevel and ToPanelevel columns, so changing those constants means changing
        /// these too.
        /// </summary>
        private static void FixMissingSystemFromToPane(B1Form eventForm)
        {
            var matrix = eventForm.Matrixes["BOY_11"];
            var from = matrix.Columns["BOY_11f"];
            var to = matrix.Columns["BOY_11m"];
            for (var i = 1; i <= matrix.RowCount; i++)
            {
                if (from.GetValueAsString(i) == string.Empty)
                {
                    from.SetValue(i, "-1");
                }
                if (to.GetValueAsString(i) == string.Empty)
                {
                    to.SetValue(i, "-1");
                }
            }
        }

        /// <summary>
        /// Same fill for the UDF matrix. BOY_12, BOY_12f and BOY_12q are its UID and its
        /// FromPanelevel and ToPanelevel columns.
        /// </summary>
        private static void FixMissingUdfFromToPane(B1Form eventForm)
        {
            var matrix = eventForm.Matrixes["BOY_12"];
            var from = matrix.Columns["BOY_12f"];
            var to = matrix.Columns["BOY_12q"];
            for (var i = 1; i <= matrix.RowCount; i++)
            {
                if (from.GetValueAsString(i) == string.Empty)
                {
                    from.SetValue(i, "-1");
                }
                if (to.GetValueAsString(i) == string.Empty)
                {
                    to.SetValue(i, "-1");
                }
            }
        }

        /// <summary>
        /// Returns the cached layout when B1Form.GetFromXml finds one for FormType. Only otherwise
        /// does it build every item, lay it out and save it with SaveToXML. Layout edits here take
        /// effect only when no cached XML exists, and OpenForm sets valid values on each open.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                // Creates a sizable 900 by 525 window. The matrices get their real size from
                // ResizeForm once the window is resized.
                form = new B1Form(Translation.ItemPlacementToolConfiguration, FormType, BoFormBorderStyle.fbs_Sizable, 900, 525, "BOY_IPT");

                // Choose-from-list over BOY_41_FUNCTIONS. The universal function edit text uses it
                // with the Code column.
                form.ChooseFromLists.Add(ChooseFromList.UniversalFunction, "BOY_41_FUNCTIONS");

                var configStat = form.StaticTexts.Add(StaticText.Code, SboTranslation.Code, 70);
                var descriptionStat = form.StaticTexts.Add(StaticText.Description, SboTranslation.Description, 70);
                var categoryStat = form.StaticTexts.Add(StaticText.Category, SboTranslation.Category, 105);
                var systemLineStat = form.StaticTexts.Add(StaticText.SystemItems, Translation.SystemItemLines, 150);
                var udfLineStat = form.StaticTexts.Add(StaticText.UdfItems, Translation.UdfItemLines, 150);
                var widthStat = form.StaticTexts.Add(StaticText.Width, SboTranslation.FormWidth, 100);
                var heightStat = form.StaticTexts.Add(StaticText.Height, SboTranslation.FormHeight, 100);
                var universalFunctionStat = form.StaticTexts.Add(StaticText.UniversalFunction, SboTranslation.UniversalFunction, 100);
                var formTypeStat = form.StaticTexts.Add(StaticText.FormTypeEx, SboTranslation.Formtype, 70);
                var usersStat = form.StaticTexts.Add(StaticText.Users, SboTranslation.UsersEmptyAll, 105);
                var renderModeStat = form.StaticTexts.Add(StaticText.RenderMode, Translation.RenderMode, 90);

                // Three red warnings stay hidden until AddNewOnTheFlyData shows them after
                // on-the-fly lines were appended.
                var onTheFlyWarningStatic1 = form.StaticTexts.Add(StaticText.OnTheFlyWarning1,
                    Translation.ItemPlacementToolHasNowToTheBestOfItsKnowledgePlacedHiddenTheItem, 500);
                onTheFlyWarningStatic1.ForeColorEx = Color.Red;
                onTheFlyWarningStatic1.Visible = false;

                var onTheFlyWarningStatic2 = form.StaticTexts.Add(StaticText.OnTheFlyWarning2,
                    Translation.PleaseBeAwareThatMinorAdjustmentsOftenAreNeeded, 500);
                onTheFlyWarningStatic2.ForeColorEx = Color.Red;
                onTheFlyWarningStatic2.Visible = false;

                var onTheFlyWarningStatic3 = form.StaticTexts.Add(StaticText.OnTheFlyWarning3,
                    Translation.SaveTheConfigurationAndReopenTheWindowYouChangedDataOn,
                    500);
                onTheFlyWarningStatic3.ForeColorEx = Color.Red;
                onTheFlyWarningStatic3.Visible = false;

                // Header edit texts are bound to fields of @BOY_IPT. Code is also the field
                // DataBrowser browses by.
                var codeEditText = form.EditTexts.Add(EditText.Code, SboTranslation.Code, "@BOY_IPT", "Code", 150);
                var formTypeExEditText = form.EditTexts.Add(EditText.FormType, SboTranslation.Formtype, "@BOY_IPT", "U_BOY_FTEX", 150);
                var descriptionEditText = form.EditTexts.Add(EditText.Description, SboTranslation.Description, "@BOY_IPT", "U_BOY_DESC", 150);
                var widthEditText = form.EditTexts.Add(EditText.Width, SboTranslation.FormWidth, "@BOY_IPT", "U_BOY_WDT", 70);
                var heightEditText = form.EditTexts.Add(EditText.Height, SboTranslation.FormHeight, "@BOY_IPT", "U_BOY_HGT", 70);
                
                var udfEditText = form.EditTexts.Add(EditText.UniversalFunction,
                    Translation.IncludeUniversalFunction, "@BOY_IPT", "U_BOY_UF", 70);

                var selectUsersEditText = form.EditTexts.Add(EditText.Users,
                    SboTranslation.UsersEmptyAll, "@BOY_IPT", "U_BOY_USR", 195);

                udfEditText.SetChooseFromList(ChooseFromList.UniversalFunction, "Code");

                // The category combo is created with the literal BOY_CB1, the same UID as
                // Combobox.Category, which OpenForm uses to fill it.
                var categoryCombobox = form.ComboBoxes.Add("BOY_CB1", true, "@BOY_IPT", "U_BOY_CATEGORY", 215);
                var renderModeCombobox = form.ComboBoxes.Add(Combobox.RenderMode, true, "@BOY_IPT", "U_BOY_RENMODE");

                var ufLinkedButton = form.LinkedButtons.Add(LinkedButton.UniversalFunction, EditText.UniversalFunction, BoLinkedObject.lf_None);

                // The include and exclude buttons share U_BOY_USRS, and the exclude button is
                // grouped with the include one. Include stores 0, exclude stores 1, and "X" is the
                // off value of both.
                var useUsersRbtn = form.OptionBtns.Add(RadioButton.UserInclude,
                    SboTranslation.IncludeUsers, "@BOY_IPT", "U_BOY_USRS", string.Empty);

                var useUserAllRbtn = form.OptionBtns.Add(RadioButton.UserExclude,
                    SboTranslation.ExcludeUsers, "@BOY_IPT", "U_BOY_USRS", RadioButton.UserInclude);

                useUsersRbtn.Width = 90;
                useUserAllRbtn.Width = 110;

                useUsersRbtn.ValOn = 0.ToString();
                useUsersRbtn.ValOff = "X";
                
                useUserAllRbtn.ValOn = 1.ToString();
                useUserAllRbtn.ValOff = "X";

                // Both line matrices are 805 by 170 with single selection, so at most one line is
                // selected when Remove is pressed.
                var systemItemLinierMatrix = form.Matrixes.Add(Matrix.SystemItemLinier.Uid, 805, 170, BoMatrixSelect.ms_Single);

                // Row number column bound to LineId. EventItem disables column selection on it.
                systemItemLinierMatrix.Columns.AddEditText(Matrix.SystemItemLinier.Columns.Hash, "#", 20, false, true,
                    "@BOY_IPT_SYS", "LineId");
                systemItemLinierMatrix.Columns.AddCheckBox(Matrix.SystemItemLinier.Columns.Active,
                    SboTranslation.Active, 40, true, true, "@BOY_IPT_SYS", "U_BOY_ACT");
                systemItemLinierMatrix.Columns.AddEditText(Matrix.SystemItemLinier.Columns.ItemUid,
                    SboTranslation.GuiItemUid, 60, true, true, "@BOY_IPT_SYS", "U_BOY_UID");
                systemItemLinierMatrix.Columns.AddEditText(Matrix.SystemItemLinier.Columns.Description,
                    SboTranslation.Description, 157, true, true, "@BOY_IPT_SYS", "U_BOY_DESC");
                systemItemLinierMatrix.Columns.AddEditText(Matrix.SystemItemLinier.Columns.Left, SboTranslation.Left,
                    45, true, true, "@BOY_IPT_SYS", "U_BOY_X");
                systemItemLinierMatrix.Columns.AddEditText(Matrix.SystemItemLinier.Columns.Top, SboTranslation.Top, 30,
                    true, true, "@BOY_IPT_SYS", "U_BOY_Y");
                systemItemLinierMatrix.Columns.AddEditText(Matrix.SystemItemLinier.Columns.Width, SboTranslation.Width,
                    50, true, true, "@BOY_IPT_SYS", "U_BOY_WDT");
                systemItemLinierMatrix.Columns.AddEditText(Matrix.SystemItemLinier.Columns.Height, SboTranslation.Height,
                    50, true, true, "@BOY_IPT_SYS", "U_BOY_HGT");
                systemItemLinierMatrix.Columns.AddCheckBox(Matrix.SystemItemLinier.Columns.Hide, SboTranslation.Hide,
                    40, true, true, "@BOY_IPT_SYS", "U_BOY_HID");
                systemItemLinierMatrix.Columns.AddEditText(Matrix.SystemItemLinier.Columns.FromPanelevel,
                    Translation.FromPane, 65, true, true, "@BOY_IPT_SYS", "U_BOY_PANE");
                systemItemLinierMatrix.Columns.AddEditText(Matrix.SystemItemLinier.Columns.ToPanelevel,
                    Translation.ToPane, 55, true, true, "@BOY_IPT_SYS", "U_BOY_PAN2");
                systemItemLinierMatrix.Columns.AddEditText(Matrix.SystemItemLinier.Columns.LinkTo, Translation.LinkTo,
                    55, true, true, "@BOY_IPT_SYS", "U_BOY_LNKT");
                systemItemLinierMatrix.Columns.AddCheckBox(Matrix.SystemItemLinier.Columns.RightJustified,
                    SboTranslation.RightJustified, 80, true, true, "@BOY_IPT_SYS", "U_BOY_RJ");
                systemItemLinierMatrix.Columns.AddCheckBox(Matrix.SystemItemLinier.Columns.SuppressZeroes,
                    SboTranslation.SuppressZeroes, 90, true, true, "@BOY_IPT_SYS", "U_BOY_SZ");
                systemItemLinierMatrix.Columns.AddComboBox(Matrix.SystemItemLinier.Columns.TextStyle,
                    SboTranslation.TextStyle, 60, true, true, "@BOY_IPT_SYS", "U_BOY_TS");
                systemItemLinierMatrix.Columns.AddEditText(Matrix.SystemItemLinier.Columns.ForeColor,
                    SboTranslation.ForeColor, 60, true, true, "@BOY_IPT_SYS", "U_BOY_FC");
                systemItemLinierMatrix.Columns.AddEditText(Matrix.SystemItemLinier.Columns.BackColor,
                    SboTranslation.BackColor, 60, true, true, "@BOY_IPT_SYS", "U_BOY_BC");
                systemItemLinierMatrix.Columns.AddEditText(Matrix.SystemItemLinier.Columns.FontSize,
                    SboTranslation.FontSize, 50, true, true, "@BOY_IPT_SYS", "U_BOY_FS");
                systemItemLinierMatrix.Columns.AddCheckBox(Matrix.SystemItemLinier.Columns.OptionalName,
                    Translation.OverrideDescription + " (" + Translation.ButtonsOnly + ")", 125, true, true,
                    "@BOY_IPT_SYS", "U_BOY_UON");
                systemItemLinierMatrix.Columns.AddComboBox(Matrix.SystemItemLinier.Columns.Category, SboTranslation.Category, 55,
                    true, true, "@BOY_IPT_SYS", "U_BOY_CATEGORY");

                // Same structure as the system matrix, plus columns for table, field, type, label,
                // edit modes, valid values and checkbox values, all bound to @BOY_IPT_UDF.
                var udfItemLinierMatrix = form.Matrixes.Add(Matrix.UdfItemLinier.Uid, 805, 170, BoMatrixSelect.ms_Single);

                udfItemLinierMatrix.Columns.AddEditText(Matrix.UdfItemLinier.Columns.Hash, "#", 20, false, true,
                    "@BOY_IPT_UDF", "LineId");
                udfItemLinierMatrix.Columns.AddCheckBox(Matrix.UdfItemLinier.Columns.Active,
                    SboTranslation.Active, 40, true, true, "@BOY_IPT_UDF", "U_BOY_ACT");
                udfItemLinierMatrix.Columns.AddEditText(Matrix.UdfItemLinier.Columns.ItemUid,
                    SboTranslation.GuiItemUid, 60, true, true, "@BOY_IPT_UDF", "U_BOY_UID");
                udfItemLinierMatrix.Columns.AddEditText(Matrix.UdfItemLinier.Columns.Description,
                    SboTranslation.Description, 85, true, true, "@BOY_IPT_UDF", "U_BOY_DESC");
                udfItemLinierMatrix.Columns.AddEditText(Matrix.UdfItemLinier.Columns.Table,
                    Translation.Table, 55, true, true, "@BOY_IPT_UDF", "U_BOY_TBL");
                udfItemLinierMatrix.Columns.AddEditText(Matrix.UdfItemLinier.Columns.FieldEx,
                    Translation.Field, 55, true, true, "@BOY_IPT_UDF", "U_BOY_FLD");
                // Type combo. OpenForm sets its values ET, CB, CK, TA and PI, and
                // ValidateEnteredUdfLineForType may overwrite a row's type.
                udfItemLinierMatrix.Columns.AddComboBox(Matrix.UdfItemLinier.Columns.Type, SboTranslation.Type, 70, true, true,
                    "@BOY_IPT_UDF", "U_BOY_TYPE");
                udfItemLinierMatrix.Columns.AddEditText(Matrix.UdfItemLinier.Columns.Left, SboTranslation.Left,
                    45, true, true, "@BOY_IPT_UDF", "U_BOY_X");
                udfItemLinierMatrix.Columns.AddEditText(Matrix.UdfItemLinier.Columns.Top, SboTranslation.Top, 30,
                    true, true, "@BOY_IPT_UDF", "U_BOY_Y");
                udfItemLinierMatrix.Columns.AddEditText(Matrix.UdfItemLinier.Columns.Width, SboTranslation.Width,
                    50, true, true, "@BOY_IPT_UDF", "U_BOY_WDT");
                udfItemLinierMatrix.Columns.AddEditText(Matrix.UdfItemLinier.Columns.Height, SboTranslation.Height,
                    50, true, true, "@BOY_IPT_UDF", "U_BOY_HGT");
                udfItemLinierMatrix.Columns.AddEditText(Matrix.UdfItemLinier.Columns.FromPanelevel,
                    Translation.FromPane, 65, true, true, "@BOY_IPT_UDF", "U_BOY_PANE");
                udfItemLinierMatrix.Columns.AddEditText(Matrix.UdfItemLinier.Columns.ToPanelevel,
                    Translation.ToPane, 55, true, true, "@BOY_IPT_UDF", "U_BOY_PAN2");
                udfItemLinierMatrix.Columns.AddCheckBox(Matrix.UdfItemLinier.Columns.Label, Translation.Label, 35,
                    true, true, "@BOY_IPT_UDF", "U_BOY_LBL");
                udfItemLinierMatrix.Columns.AddEditText(Matrix.UdfItemLinier.Columns.LabelWidth, Translation.LabelWidth,
                    67, true, true, "@BOY_IPT_UDF", "U_BOY_LBLW");
                udfItemLinierMatrix.Columns.AddComboBox(Matrix.UdfItemLinier.Columns.LinkedButton, Translation.GoldenArrow,
                    80, true, true, "@BOY_IPT_UDF", "U_BOY_LB");
                udfItemLinierMatrix.Columns.AddEditText(Matrix.UdfItemLinier.Columns.LinkTo,
                    Translation.LinkTo, 55, true, true, "@BOY_IPT_UDF", "U_BOY_LNKT");
                udfItemLinierMatrix.Columns.AddCheckBox(Matrix.UdfItemLinier.Columns.EditAdd,
                    Translation.EditAdd, 55, true, true, "@BOY_IPT_UDF", "U_BOY_EADD");
                udfItemLinierMatrix.Columns.AddCheckBox(Matrix.UdfItemLinier.Columns.EditOk,
                    Translation.EditOk, 55, true, true, "@BOY_IPT_UDF", "U_BOY_EOK");
                udfItemLinierMatrix.Columns.AddCheckBox(Matrix.UdfItemLinier.Columns.EditFind,
                    Translation.EditFind, 55, true, true, "@BOY_IPT_UDF", "U_BOY_EFIN");
                udfItemLinierMatrix.Columns.AddCheckBox(Matrix.UdfItemLinier.Columns.Password,
                    SboTranslation.Password, 55, true, true, "@BOY_IPT_UDF", "U_BOY_ISPASS");
                udfItemLinierMatrix.Columns.AddEditText(Matrix.UdfItemLinier.Columns.ValidValues,
                    SboTranslation.ValidValues, 80, true, true, "@BOY_IPT_UDF", "U_BOY_VV");
                udfItemLinierMatrix.Columns.AddCheckBox(Matrix.UdfItemLinier.Columns.AffectsFormMode,
                    SboTranslation.AffectsFormMode, 90, true, true, "@BOY_IPT_UDF", "U_BOY_AFM");
                udfItemLinierMatrix.Columns.AddCheckBox(Matrix.UdfItemLinier.Columns.RightJustified,
                    SboTranslation.RightJustified, 80, true, true, "@BOY_IPT_UDF", "U_BOY_RJ");
                udfItemLinierMatrix.Columns.AddCheckBox(Matrix.UdfItemLinier.Columns.SuppressZeroes,
                    SboTranslation.SuppressZeroes, 90, true, true, "@BOY_IPT_UDF", "U_BOY_SZ");
                udfItemLinierMatrix.Columns.AddComboBox(Matrix.UdfItemLinier.Columns.TextStyle,
                    SboTranslation.TextStyle, 60, true, true, "@BOY_IPT_UDF", "U_BOY_TS");
                udfItemLinierMatrix.Columns.AddEditText(Matrix.UdfItemLinier.Columns.ForeColor,
                    SboTranslation.ForeColor, 60, true, true, "@BOY_IPT_UDF", "U_BOY_FC");
                udfItemLinierMatrix.Columns.AddEditText(Matrix.UdfItemLinier.Columns.BackColor,
                    SboTranslation.BackColor, 60, true, true, "@BOY_IPT_UDF", "U_BOY_BC");
                udfItemLinierMatrix.Columns.AddEditText(Matrix.UdfItemLinier.Columns.FontSize,
                    SboTranslation.FontSize, 50, true, true, "@BOY_IPT_UDF", "U_BOY_FS");
                udfItemLinierMatrix.Columns.AddEditText(Matrix.UdfItemLinier.Columns.ValOff,
                    SboTranslation.ValOff, 50, true, true, "@BOY_IPT_UDF", "U_BOY_VOFF");
                udfItemLinierMatrix.Columns.AddEditText(Matrix.UdfItemLinier.Columns.ValOn,
                    SboTranslation.ValOn, 50, true, true, "@BOY_IPT_UDF", "U_BOY_VON");
                udfItemLinierMatrix.Columns.AddComboBox(Matrix.UdfItemLinier.Columns.Category, SboTranslation.Category, 55,
                    true, true, "@BOY_IPT_UDF", "U_BOY_CATEGORY");

                var sliAddbutton = form.Buttons.Add(Button.AddSystemLinie, SboTranslation.Add);
                var sliRemovebutton = form.Buttons.Add(Button.RemoveSystemLinie, SboTranslation.Remove);
                var uliAddbutton = form.Buttons.Add(Button.AddUdfLinie, SboTranslation.Add);
                var uliRemovebutton = form.Buttons.Add(Button.RemoveUdfLinie, SboTranslation.Remove);
                var importButton = form.Buttons.Add(Button.Import, SboTranslation.Import);
                // Export sits at the bottom right. Import, the render mode combo and its label are
                // placed relative to it further down.
                var exportButton = form.Buttons.AddBottomRight(Button.Export, SboTranslation.Export);
                var selectUsersButton = form.Buttons.Add(Button.SelectUsers, "...", 20, 14);

                var udfNameCheckbox = form.CheckBoxes.Add(CheckBox.UseDescriptionAsFormTitle,
                    Translation.UseDescriptionAsFormTitle, "@BOY_IPT", "U_BOY_UDFT", 150);

                var developmentModeCheckbox = form.CheckBoxes.Add(CheckBox.DubugMode, Translation.DevelopmentMode,
                    "@BOY_IPT", "U_BOY_BUG", 120);

                var activeCheckbox = form.CheckBoxes.Add(CheckBox.Active, SboTranslation.Active,
                    "@BOY_IPT", "U_BOY_ISAC", 50);

                //Config section
                configStat.Move(5, 5); //initial
                // Header items chain from the code label placed at (5, 5). Each one is placed
                // below or to the right of an item already positioned, so these calls must keep
                // their order.
                formTypeStat.PlaceBelow(configStat);
                formTypeExEditText.PlaceRightTo(formTypeStat);

                descriptionStat.PlaceBelow(formTypeStat);
                descriptionEditText.PlaceRightTo(descriptionStat);
                codeEditText.PlaceRightTo(configStat);

                widthStat.PlaceRightTo(codeEditText);
                heightStat.PlaceBelow(widthStat);
                widthEditText.PlaceRightTo(widthStat);
                heightEditText.PlaceRightTo(heightStat);

                universalFunctionStat.PlaceBelow(heightStat);
                udfEditText.PlaceRightTo(universalFunctionStat);
                udfEditText.LinkToLinkButton(ufLinkedButton);

                usersStat.PlaceRightTo(widthEditText);
                selectUsersEditText.PlaceRightTo(usersStat);
                
                useUsersRbtn.PlaceBelow(selectUsersEditText);
                useUserAllRbtn.PlaceRightTo(useUsersRbtn);

                categoryStat.PlaceBelow(usersStat, 15);
                categoryCombobox.PlaceRightTo(categoryStat);

                //Lines section
                systemLineStat.PlaceBelow(descriptionStat, 15);
                // The lines section hangs under the description label, with the UDF label and
                // matrix following the system matrix. ResizeForm repeats this chain after a
                // resize.
                systemItemLinierMatrix.PlaceBelow(systemLineStat);
                udfLineStat.PlaceBelow(systemItemLinierMatrix);
                udfItemLinierMatrix.PlaceBelow(udfLineStat, 0);

                //UDF and System line buttons    
                sliAddbutton.PlaceRightTo(systemItemLinierMatrix, 5);
                uliAddbutton.PlaceRightTo(udfItemLinierMatrix, 5);

                sliRemovebutton.PlaceBelow(sliAddbutton);
                uliRemovebutton.PlaceBelow(uliAddbutton);

                importButton.PlaceLeftTo(exportButton);

                // The render mode combo gets the export button's width and sits 5 above it, with
                // its label to its left.
                renderModeCombobox.Width = form.Buttons[Button.Export].Width;
                renderModeCombobox.PlaceAboveEx(Button.Export, 5);
                renderModeStat.PlaceLeftTo(renderModeCombobox);

                // The active checkbox sits 5 above item "1".
                activeCheckbox.PlaceAboveEx("1", 5);

                udfNameCheckbox.PlaceBelow(descriptionEditText);
                developmentModeCheckbox.PlaceBelow(categoryCombobox);

                descriptionStat.LinkTo(descriptionEditText);
                configStat.LinkTo(codeEditText);
                widthStat.LinkTo(widthEditText);
                heightStat.LinkTo(heightEditText);
                universalFunctionStat.LinkTo(udfEditText);
                selectUsersEditText.LinkTo(usersStat);
                useUserAllRbtn.LinkTo(usersStat);
                useUsersRbtn.LinkTo(usersStat);
                selectUsersButton.PlaceRightTo(selectUsersEditText, 1);

                // The warnings start to the right of item "2", are moved 23 up and stack below
                // each other.
                onTheFlyWarningStatic1.PlaceRightTo("2");
                onTheFlyWarningStatic1.Move(0, -23);
                onTheFlyWarningStatic2.PlaceBelow(onTheFlyWarningStatic1);
                onTheFlyWarningStatic3.PlaceBelow(onTheFlyWarningStatic2);
                onTheFlyWarningStatic1.LinkTo("2");
                selectUsersButton.LinkTo(selectUsersEditText);

                form.Buttons.AddHelpButton(EditText.UniversalFunction, true);
                form.Buttons.AddHelpButton(EditText.Width, true);
                form.Buttons.AddHelpButton(EditText.Height, true);

                // Record navigation browses by the Code edit text.
                form.DataBrowser.BrowseBy = EditText.Code;

                form.Buttons.AddHelpButton(Combobox.RenderMode, true);

                // Hebrew support is added before SaveToXML, so the saved layout contains it.
                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Builds or loads the window, then on each open fills the combo valid values, sets enabled
        /// states per mode and moves focus to the form type. With a non-empty code, it switches to
        /// find, enters the code and clicks "1" to load that record. All of this runs frozen;
        /// finally unfreezes and updates even on error.
        /// </summary>
        public static B1Form OpenForm(string code)
        {
            var form = DesignForm();
            try
            {
                form.Freeze();
                form.AddEnviromentInformationToTitle();

                //Set valid values
                var udfMatrix = form.Matrixes[Matrix.UdfItemLinier.Uid];
                // Categories come from ConfigurationCategoriesController on every open, so changed
                // categories appear the next time the window opens. The same list feeds both
                // matrices and the header combo.
                udfMatrix.Columns[Matrix.UdfItemLinier.Columns.Category].SetValidValues(ConfigurationCategoriesController.GetCategoriesAsValidValues());

                var systemLineMatrix = form.Matrixes[Matrix.SystemItemLinier.Uid];
                systemLineMatrix.Columns[Matrix.SystemItemLinier.Columns.Category].SetValidValues(ConfigurationCategoriesController.GetCategoriesAsValidValues());

                var typeColumn = udfMatrix.Columns[Matrix.UdfItemLinier.Columns.Type];
                typeColumn.ExpandType = BoExpandType.et_ValueDescription;
                // Stored codes of the UDF item type. ValidateEnteredUdfLineForType compares and
                // writes these same codes.
                var typeOptions = new Dictionary<string, string>
                        {
                            {"ET", "EditText"},
                            {"CB", "Combobox"},
                            {"CK", "Checkbox"},
                            {"TA", "TextArea"},
                            {"PI", "Picture"}
                        };
                typeColumn.SetValidValues(typeOptions);

                var renderModeCombobox = form.ComboBoxes[Combobox.RenderMode];
                renderModeCombobox.ExpandType = BoExpandType.et_ValueDescription;
                // Render mode values are the RenderMode enum members written as integer strings.
                var renderModeOptions = new Dictionary<string, string>
                        {
                            {Convert.ToInt32(RenderMode.Xml).ToString(), Translation.RenderXml},
                            {Convert.ToInt32(RenderMode.Code).ToString(), Translation.RenderCode}
                        };
                renderModeCombobox.SetValidValues(renderModeOptions);

                form.ComboBoxes[Combobox.Category].SetValidValues(ConfigurationCategoriesController.GetCategoriesAsValidValues());

                var linkedCombobox = udfMatrix.Columns[Matrix.UdfItemLinier.Columns.LinkedButton];
                linkedCombobox.ExpandType = BoExpandType.et_ValueDescription;
                // Keys are the stored U_BOY_LB values and values are the translated labels. The
                // empty key lets a line have no linked button, and -1 is listed as Custom.
                var linkObjects = new Dictionary<string, string>
                        {
                            {string.Empty, string.Empty},
                            {"-1", SboTranslation.Custom},
                            {"2", SboTranslation.BusinessPartner},
                            {"1", SboTranslation.GlAccount},
                            {"4", SboTranslation.Item},
                            {"64", SboTranslation.Warehouse},
                            {"171", SboTranslation.Employee},
                            {"33", SboTranslation.Activity},
                            {"196", SboTranslation.DunningTerm},
                            {"40", SboTranslation.PaymentTerms},
                            {"147", SboTranslation.PaymentMethod},
                            {"156", SboTranslation.PickList},
                            {"61", SboTranslation.ProfitCenter},
                            {"97", SboTranslation.SalesOpportunity},
                            {"191", SboTranslation.ServiceCall},
                            {"189", SboTranslation.SolutionKnowledgebase},
                            {"190", SboTranslation.ServiceContract},
                            {"200", SboTranslation.Territory},
                            {"12", SboTranslation.User},
                            {"93", SboTranslation.UserDefault}
                        };
                linkedCombobox.SetValidValues(linkObjects);

                var textStyleColumn = udfMatrix.Columns[Matrix.UdfItemLinier.Columns.TextStyle];
                textStyleColumn.ExpandType = BoExpandType.et_ValueDescription;
                // Each text style value is a single bit: 0 for normal, then 1, 2, 4, 8, 16 (0x10),
                // 32 (0x20) and 64 (0x40). One combo choice therefore stores one style.
                var textStyleOptions = new Dictionary<string, string>
                        {
                            {0.ToString(), SboTranslation.Normal},
                            {1.ToString(), SboTranslation.Bold},
                            {0x20.ToString(), SboTranslation.Condense},
                            {0x40.ToString(), SboTranslation.Extended},
                            {2.ToString(), SboTranslation.Italic},
                            {0x10.ToString(), SboTranslation.Shadow},
                            {8.ToString(), SboTranslation.Strikeout},
                            {4.ToString(), SboTranslation.Underline}
                        };

                textStyleColumn.SetValidValues(textStyleOptions);

                var systemLinetextStyleColumn = systemLineMatrix.Columns[Matrix.SystemItemLinier.Columns.TextStyle];
                systemLinetextStyleColumn.ExpandType = BoExpandType.et_ValueDescription;
                // The same dictionary serves the system matrix's text style column.
                systemLinetextStyleColumn.SetValidValues(textStyleOptions);

                // Adding or removing lines is disabled in find mode, as is the user picker further
                // down.
                form.Items[Button.AddSystemLinie].SetEnabledStatus(BoAutoFormMode.afm_Find, false);
                form.Items[Button.AddUdfLinie].SetEnabledStatus(BoAutoFormMode.afm_Find, false);
                form.Items[Button.RemoveSystemLinie].SetEnabledStatus(BoAutoFormMode.afm_Find, false);
                form.Items[Button.RemoveUdfLinie].SetEnabledStatus(BoAutoFormMode.afm_Find, false);

                var codeItem = form.Items[EditText.Code];
                // Code is filled by SetNewCode and cannot be typed in OK or add mode.
                codeItem.SetEnabledStatus(BoAutoFormMode.afm_Ok, false);
                codeItem.SetEnabledStatus(BoAutoFormMode.afm_Add, false);

                form.Items[Button.SelectUsers].SetEnabledStatus(BoAutoFormMode.afm_Find, false);

                form.EditTexts[EditText.FormType].Focus();

                // With a code, the record is found the way a user would find it: find mode, enter
                // the code, press "1".
                if (!string.IsNullOrEmpty(code))
                {
                    form.SwitchToFind();
                    form.EditTexts[EditText.Code].Value = code;
                    form.Buttons["1"].Click();
                }
            }
            finally
            {
                form.UnFreeze();
                form.Update();
            }

            return form;
        }

        /// <summary>
        /// Finds the configuration for the form type and the current user, then opens a blank
        /// window and either loads that record or starts a new one for the parent form.
        /// postOpenAction then runs on the opened window while it is still frozen. That is how
        /// SaveOnTheFlyConfiguration appends the collected lines.
        /// </summary>
        private static void OpenFormAndFindExitingConfiguration(B1Form parentForm, string formtype, bool switchToUpdateIfEdit, Action<B1Form> postOpenAction = null)
        {
            var username = SBO.Enviroment.UserInformation.CurrentUser.Username;

            // A null result means no configuration exists for this type and user, and codeToUse
            // stays empty.
            var configForFormType = ConfigurationController.GetConfigurations().GetConfigByFromType(formtype, username);
            var codeToUse = string.Empty;
            
            if (configForFormType != null)
            {
                codeToUse = configForFormType.Code;
            }

            var configurationForm = OpenForm(string.Empty);
            try
            {
                configurationForm.Freeze();

                if (codeToUse != string.Empty)
                {
                    AddOnTheFlyToExistingConfiguration(configForm: configurationForm, codeToUse: codeToUse, switchToUpdate: switchToUpdateIfEdit);
                }
                else
                {
                    AddOnTheFlyToNewConfiguration(parentForm: parentForm, configForm: configurationForm);
                }

                if (postOpenAction != null)
                {
                    postOpenAction(configurationForm);
                }
            }
            finally
            {
                configurationForm.UnFreeze();
            }
        }

        /// <summary>
        /// Switches to add mode through menu 1282, whose after-action case gives a new code and
        /// blank lines. It then fills the form type and a description of at most 50 characters, and
        /// clears both line data sources so the record starts with no lines. A leading '-' on the
        /// parent's type is dropped: "-150" becomes "150".
        /// </summary>
        private static void AddOnTheFlyToNewConfiguration(B1Form parentForm, B1Form configForm)
        {
            B1MenuItem.ActivateMenuItem("1282");

            var formType = parentForm.TypeEx;

            if (formType.StartsWith("-"))
            {
                formType = formType.Substring(1);
            }

            var typeAndDescription = new SBO.Businesslogic.FormInfo.TypeAndDescription(formType);

            configForm.EditTexts[EditText.FormType].ValueAsString = formType;
            configForm.EditTexts[EditText.Description].ValueAsString = StringHelper.ShortenString(typeAndDescription.Description, 50);
            configForm.DBDatasources["@BOY_IPT_SYS"].Clear();
            configForm.DBDatasources["@BOY_IPT_UDF"].Clear();
        }

        /// <summary>
        /// After the load, a line table holding just one row without an item UID is cleared, so
        /// appended on-the-fly lines do not follow an empty row. switchToUpdate puts the window in
        /// update mode so the appended data can be saved.
        /// </summary>
        private static void AddOnTheFlyToExistingConfiguration(B1Form configForm, string codeToUse, bool switchToUpdate)
        {
            // Switches to find mode, writes the code and presses "1" to load the record.
            configForm.SwitchToFind();
            configForm.EditTexts[EditText.Code].ValueAsString = codeToUse;
            configForm.Buttons["1"].Click();

            var systemLineDataSource = configForm.DBDatasources["@BOY_IPT_SYS"];
            var udfLineDataSource = configForm.DBDatasources["@BOY_IPT_UDF"];

            // Exactly one row with an empty UID counts as blank. Two or more rows, or one row with
            // a UID, are kept.
            if (systemLineDataSource.Size == 1 && systemLineDataSource.GetValueAsString("U_BOY_UID") == string.Empty)
            {
                systemLineDataSource.Clear();
            }

            if (udfLineDataSource.Size == 1 && udfLineDataSource.GetValueAsString("U_BOY_UID") == string.Empty)
            {
                udfLineDataSource.Clear();
            }

            if (switchToUpdate)
            {
                configForm.SwitchToUpdate();
            }
        }

        /// <summary>
        /// Ends on-the-fly mode and opens the matching configuration in update mode with the
        /// collected data appended. The form type is read before Module.OnTheFlyFormType is
        /// cleared, and the event filter is rebuilt right after OnTheFly is switched off.
        /// Module.OnTheFlyType is left set, since AddNewOnTheFlyData still reads it.
        /// </summary>
        public static void SaveOnTheFlyConfiguration(B1Form parentForm)
        {
            var formTypeCurrentlyOnTheFly = Module.OnTheFlyFormType;

            Module.OnTheFly = false;
            Addon.SetupEventFilter();
            Module.OnTheFlyFormType = string.Empty;
            
            OpenFormAndFindExitingConfiguration(parentForm, formTypeCurrentlyOnTheFly, true, AddNewOnTheFlyData);
        }

        /// <summary>
        /// AddUdfField appends UDF lines, while HideField and MoveField append system lines, all
        /// through OnTheFlyController. Row headers of both matrices are then renumbered, and the
        /// warnings are shown above the lines.
        /// </summary>
        private static void AddNewOnTheFlyData(B1Form f)
        {
            var systemLineMatrix = f.Matrixes[Matrix.SystemItemLinier.Uid];
            var udfLineMatrix = f.Matrixes[Matrix.UdfItemLinier.Uid];
            
            switch (Module.OnTheFlyType)
            {
                case OnTheFlyType.AddUdfField:
                    var udfDataSource = f.DBDatasources["@BOY_IPT_UDF"];
                    OnTheFlyController.AddUdfData(udfLineMatrix, udfDataSource);

                    break;
                case OnTheFlyType.HideField:
                case OnTheFlyType.MoveField:
                    var systemLinesDataSource = f.DBDatasources["@BOY_IPT_SYS"];
                    OnTheFlyController.AddSystemData(systemLineMatrix, systemLinesDataSource);

                    break;
            }

            systemLineMatrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.MultipleRowsAdded);
            udfLineMatrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.MultipleRowsAdded);

            ShowHideWarning(f, true);
        }

        /// <summary>
        /// Sets the visibility of the three on-the-fly warnings together. It is shown only after
        /// on-the-fly data was added and hidden on load, new, find, delete and duplicate.
        /// </summary>
        private static void ShowHideWarning(B1Form eventForm, bool visible)
        {
            eventForm.StaticTexts[StaticText.OnTheFlyWarning1].Visible = visible;
            eventForm.StaticTexts[StaticText.OnTheFlyWarning2].Visible = visible;
            eventForm.StaticTexts[StaticText.OnTheFlyWarning3].Visible = visible;
        }

        /// <summary>
        /// Adds or removes the on-the-fly context entries on any form. Only super users get them,
        /// only when no on-the-fly session is active and the form type is not in
        /// OnTheFlyExceptions. The form must also be a system form or one supported for external
        /// events. Entries are added before action and removed after action.
        /// </summary>
        private void ShowOnTheFlyOptions(B1RightClickEvent pVal, B1Form eventForm)
        {
            if (SBO.Enviroment.UserInformation.CurrentUser.IsSuperUser &&
                !Module.OnTheFly && !Module.OnTheFlyExceptions.Contains(eventForm.TypeEx))
            {
                if (B1Form.IsSystemForm(eventForm.TypeEx, eventForm) || ExternalEventController.IsFormTypeSupportedForExternalEvents(eventForm.TypeEx))
                {
                    var parentItem = Shared.Control.RightClickController.GetRightClickMenuItemParent();

                    var formType = eventForm.TypeEx;

                    // A leading '-' sets isUdoForm and is stripped. For type "0", a parent from
                    // GetParentFormToSidebar whose type starts with UDO sets isUdoForm and
                    // supplies the type.
                    var isUdoForm = false;
                    if (formType.StartsWith("-"))
                    {
                        formType = formType.Substring(1);
                        isUdoForm = true;
                    }
                    
                    if (formType == "0")
                    {
                        var parentForm = B1Form.GetParentFormToSidebar(eventForm.UniqueID);

                        if (parentForm != null)
                        {
                            if (parentForm.TypeEx.StartsWith("UDO"))
                            {
                                isUdoForm = true;
                                formType = parentForm.TypeEx;
                            }
                        }
                    }

                    // Configuration for the resolved type and the current user; null when none
                    // exists.
                    var configuration = ConfigurationController.GetConfigurations().GetConfigByFromType(formType, SBO.Enviroment.UserInformation.CurrentUser.Username);

                    if (!isUdoForm)
                    {
                        if (pVal.BeforeAction)
                        {
                            var resourceFolder = AddonData.GetAddonResourceFolder();

                            // Edit is offered only when a configuration exists.
                            if (configuration != null)
                            {
                                var icon = string.Format(@"{0}\edit_ipt.bmp", resourceFolder);
                                parentItem.AddMenuItem("BOY_IPT_EDIT",
                                    Translation.EditItemPlacementToolConfiguration, icon);
                            }

                            // With no ItemUid only Edit can appear. The UID is stored in
                            // OnTheFlyController, where OnTheFlySetupConfiguration reads it later.
                            if (pVal.ItemUid != string.Empty)
                            {
                                OnTheFlyController.OntheFlyItemUid = pVal.ItemUid;
                                var item = eventForm.Items[pVal.ItemUid];

                                // Only these eight item types can be moved or hidden, and among
                                // them folders can be hidden but not moved.
                                if (item.Type == BoFormItemTypes.it_EDIT ||
                                    item.Type == BoFormItemTypes.it_EXTEDIT ||
                                    item.Type == BoFormItemTypes.it_COMBO_BOX ||
                                    item.Type == BoFormItemTypes.it_PICTURE ||
                                    item.Type == BoFormItemTypes.it_BUTTON ||
                                    item.Type == BoFormItemTypes.it_CHECK_BOX ||
                                    item.Type == BoFormItemTypes.it_FOLDER ||
                                    item.Type == BoFormItemTypes.it_OPTION_BUTTON)
                                {
                                    //if item is in the system line list NO hide!
                                    var notConfiguredItem = configuration == null || !configuration.SystemLines.Any(x=> x.ItemUid == pVal.ItemUid);

                                    if (notConfiguredItem)
                                    {
                                        if (item.Type != BoFormItemTypes.it_FOLDER)
                                        {
                                            var moveIcon = string.Format(@"{0}\move_field.bmp", resourceFolder);
                                            parentItem.AddMenuItem("BOY_IPT_MOVE", Translation.MoveThisItem, moveIcon);
                                        }

                                        var hideIcon = string.Format(@"{0}\hide_field.bmp", resourceFolder);
                                        parentItem.AddMenuItem("BOY_IPT_HIDE", Translation.HideThisItem, hideIcon);
                                    }
                                }
                            }
                        }
                        else
                        {
                            B1MenuItem.RemoveMenuItem("BOY_IPT_EDIT");
                            B1MenuItem.RemoveMenuItem("BOY_IPT_MOVE");
                            B1MenuItem.RemoveMenuItem("BOY_IPT_HIDE");
                        }
                    }
                    else if (pVal.BeforeAction)
                    {
                        //if item is in the UDF line list NO Addon!
                        var udfLine = configuration == null || !configuration.UdfLines.Any(x => x.Field == pVal.ItemUid);

                        // The entry is offered unless the configuration already has a UDF line
                        // whose Field equals the right-clicked item UID. With no configuration, it
                        // is always offered.
                        if (udfLine)
                        {
                            var resourceFolder = AddonData.GetAddonResourceFolder();
                            var addUdfIcon = string.Format(@"{0}\add_from_sidebar.bmp", resourceFolder);
                            OnTheFlyController.OntheFlyItemUid = pVal.ItemUid;
                            parentItem.AddMenuItem("BOY_IPT_ATMW", Translation.AddThisUdfOntoTheMainWindow, addUdfIcon);
                        }
                    }
                    else
                    {
                        B1MenuItem.RemoveMenuItem("BOY_IPT_ATMW");
                    }
                }
            }
        }

        /// <summary>
        /// Collects data for the right-clicked item, then either starts placement mode for add and
        /// move or saves right away for hide. The item's description gets " (Data)" appended except
        /// on '-' forms and type "0". FindDataForItem always runs. Direct-link and linked-item
        /// lookups run for every type except button, folder, checkbox and option button, using the
        /// item infos the description lookup filled.
        /// </summary>
        private static void OnTheFlySetupConfiguration(B1Form parentForm, OnTheFlyType type)
        {
            Notification.StatusbarWarning(Translation.CollectingDataPleaseWait);

            if (OnTheFlyController.OntheFlyItemUid != string.Empty)
            {
                var item = parentForm.Items[OnTheFlyController.OntheFlyItemUid];

                //Find the description of this item:
                var xmlItemInfos = new List<XmlItemInfo>();
                string foundDescription;

                if (parentForm.TypeEx.StartsWith("-") || parentForm.TypeEx == "0")
                {
                    foundDescription = OnTheFlyController.OnTheFlyFindDescriptionForItem(
                        parentForm, string.Empty, item, xmlItemInfos);
                }
                else
                {
                    foundDescription = OnTheFlyController.OnTheFlyFindDescriptionForItem(
                        parentForm, string.Empty, item, xmlItemInfos) + " (Data)";
                }

                OnTheFlyController.FindDataForItem(parentForm, type, item, foundDescription);
                
                switch (item.Type)
                {
                    case BoFormItemTypes.it_BUTTON:
                    case BoFormItemTypes.it_FOLDER:
                    case BoFormItemTypes.it_CHECK_BOX:
                    case BoFormItemTypes.it_OPTION_BUTTON:
                        break;
                    default:
                        OnTheFlyController.FindDataForDirectLinkItem(parentForm, type, item, foundDescription);
                        OnTheFlyController.FindDataForLinkedItems(parentForm, type, xmlItemInfos, foundDescription);
                        break;
                }
            }
            
            // Same type normalisation as ShowOnTheFlyOptions: drop a leading '-', and for "0" use
            // the parent's type when it starts with UDO.
            var formtType = parentForm.TypeEx;

            if (formtType.StartsWith("-"))
            {
                formtType = formtType.Substring(1);
            }

            if (formtType == "0")
            {
                var parentForm2 = B1Form.GetParentFormToSidebar(parentForm.UniqueID);

                if (parentForm2 != null)
                {
                    if (parentForm2.TypeEx.StartsWith("UDO"))
                    {
                        formtType = parentForm2.TypeEx;
                    }
                }
            }

            switch (type)
            {
                case OnTheFlyType.AddUdfField:
                case OnTheFlyType.MoveField:
                    // Button 1 is Below, 2 Above and 3 Cancel. Cancel returns before on-the-fly
                    // mode starts and leaves Module unchanged.
                    var result = Connection.SboApplication.MessageBox(Translation.DoYouWishToPlaceDataAboveOrBelowAField, 1, Translation.Below, Translation.Above, SboTranslation.Cancel);
                    switch (result)
                    {
                        case 1:
                            Module.OnTheFlyPlacementType = OnTheFlyPlacementType.Below;
                            break;
                        case 2:
                            Module.OnTheFlyPlacementType = OnTheFlyPlacementType.Above;
                            break;
                        case 3:
                            return;
                    }
                    // OnTheFly is set before the event filter is rebuilt. The form type and type
                    // are stored for the later SaveOnTheFlyConfiguration call.
                    Module.OnTheFly = true;
                    Addon.SetupEventFilter();
                    Module.OnTheFlyFormType = formtType;
                    Module.OnTheFlyType = type;
                    Notification.StatusbarClear();
                    Notification.MessageBox(Translation.ReadyToPlaceDataPressTheLabelYouWishToPlaceTheDataAboveBelow);
                    break;
                // Hiding needs no placement, so the type is stored and the configuration is saved
                // at once.
                case OnTheFlyType.HideField:
                    Module.OnTheFlyType = type;
                    Module.OnTheFlyFormType = formtType;
                    SaveOnTheFlyConfiguration(parentForm);
                    break;
            }
        }

        #region Nested type: Button

        /// <summary>
        /// UIDs of this window's buttons. OpenForm disables the four line buttons and SelectUsers
        /// in find mode.
        /// </summary>
        private struct Button
        {
            public const string AddSystemLinie = "BOY_5";
            public const string RemoveSystemLinie = "BOY_6";
            public const string AddUdfLinie = "BOY_7";
            public const string RemoveUdfLinie = "BOY_8";

            public const string Import = "BOY_14";
            public const string Export = "BOY_15";
            public const string SelectUsers = "BOY_58";
        }

        #endregion

        #region Nested type: CheckBox

        /// <summary>
        /// UIDs of the header checkboxes bound to U_BOY_UDFT, U_BOY_ISAC and U_BOY_BUG.
        /// </summary>
        private struct CheckBox
        {
            public const string UseDescriptionAsFormTitle = "BOY_57";
            public const string Active = "BOY_56";
            public const string DubugMode = "BOY_13";
        }

        #endregion

        #region Nested type: ChooseFromList

        /// <summary>
        /// UID of the choose-from-list attached to the universal function edit text.
        /// </summary>
        private struct ChooseFromList
        {
            public const string UniversalFunction = "BOY_23";
        }

        #endregion

        #region Nested type: Combobox

        /// <summary>
        /// Public combo UIDs. Category must match the literal BOY_CB1 that DesignForm uses to
        /// create the combo.
        /// </summary>
        public struct Combobox
        {
            public const string RenderMode = "BOY_60";
            public const string Category = "BOY_CB1";
        }

        #endregion

        #region Nested type: EditText

        /// <summary>
        /// UIDs of the header edit texts. Code is the browse key, and FormType is read and filled
        /// by many of the handlers above.
        /// </summary>
        public struct EditText
        {
            public const string Code = "BOY_9";
            public const string Description = "BOY_10";
            public const string Width = "BOY_16";
            public const string Height = "BOY_17";
            public const string UniversalFunction = "BOY_20";
            public const string Users = "BOY_54";
            public const string FormType = "BOY_55";
        }

        #endregion

        #region Nested type: LinkedButton

        /// <summary>
        /// UID of the linked button that opens the universal function named in the field.
        /// </summary>
        private struct LinkedButton
        {
            public const string UniversalFunction = "BOY_21";
        }

        #endregion

        #region Nested type: Matrix

        /// <summary>
        /// Item and column UIDs of both line matrices. Several methods use the same UIDs as
        /// literals (BOY_11, BOY_11f, BOY_11m, BOY_12, BOY_12f, BOY_12g, BOY_12q), so these values
        /// must change together with them.
        /// </summary>
        private struct Matrix
        {
            #region Nested type: SystemItemLinier

            public struct SystemItemLinier
            {
                public const string Uid = "BOY_11";

                #region Nested type: Columns

                public struct Columns
                {
                    public const string Hash = "BOY_11a";
                    public const string ItemUid = "BOY_11b";
                    public const string Description = "BOY_11c";
                    public const string Left = "BOY_11d";
                    public const string Top = "BOY_11e";
                    public const string FromPanelevel = "BOY_11f";
                    public const string Width = "BOY_11i";
                    public const string Height = "BOY_11j";
                    public const string OptionalName = "BOY_11k";
                    public const string Active = "BOY_11l";
                    public const string ToPanelevel = "BOY_11m";
                    public const string Hide = "BOY_11n";
                    public const string LinkTo = "BOY_11o";
                    public const string RightJustified = "BOY_11ac";
                    public const string SuppressZeroes = "BOY_11ad";
                    public const string TextStyle = "BOY_11ae";
                    public const string ForeColor = "BOY_11af";
                    public const string BackColor = "BOY_11ag";
                    public const string FontSize = "BOY_11ah";
                    public const string Category = "BOY_11p";
                }

                #endregion
            }


            #endregion

            #region Nested type: UdfItemLinier

            public struct UdfItemLinier
            {
                public const string Uid = "BOY_12";

                #region Nested type: Columns

                public struct Columns
                {
                    public const string Hash = "BOY_12a";
                    public const string ItemUid = "BOY_12b";
                    public const string Description = "BOY_12c";
                    public const string Left = "BOY_12d";
                    public const string Top = "BOY_12e";
                    public const string FromPanelevel = "BOY_12f";
                    public const string Type = "BOY_12g";
                    public const string Table = "BOY_12h";
                    public const string Width = "BOY_12l";
                    public const string Height = "BOY_12m";
                    public const string Label = "BOY_12n";
                    public const string LabelWidth = "BOY_12o";
                    public const string Active = "BOY_12p";
                    public const string ToPanelevel = "BOY_12q";
                    public const string FieldEx = "BOY_12r";
                    public const string LinkTo = "BOY_12s";
                    public const string EditAdd = "BOY_12t";
                    public const string EditOk = "BOY_12u";
                    public const string EditFind = "BOY_12v";
                    public const string Password = "BOY_12w";
                    public const string LinkedButton = "BOY_12z";
                    public const string Category = "BOY_12z1";
                    public const string ValidValues = "BOY_12aa";
                    public const string AffectsFormMode = "BOY_12ab";
                    public const string RightJustified = "BOY_12ac";
                    public const string SuppressZeroes = "BOY_12ad";
                    public const string TextStyle = "BOY_12ae";
                    public const string ForeColor = "BOY_12af";
                    public const string BackColor = "BOY_12ag";
                    public const string FontSize = "BOY_12ah";
                    public const string ValOff = "BOY_12ai";
                    public const string ValOn = "BOY_12aj";
                }

                #endregion
            }

            #endregion
        }

        #endregion

        #region Nested type: RadioButton

        /// <summary>
        /// UIDs of the include and exclude user radio buttons sharing U_BOY_USRS.
        /// </summary>
        private struct RadioButton
        {
            public const string UserInclude = "BOY_52";
            public const string UserExclude = "BOY_53";
        }

        #endregion

        #region Nested type: StaticText

        /// <summary>
        /// UIDs of the labels. OnTheFlyWarning1 to 3 are the red texts that ShowHideWarning
        /// toggles.
        /// </summary>
        private struct StaticText
        {
            public const string Code = "BOY_1";
            public const string Description = "BOY_2";
            public const string SystemItems = "BOY_3";
            public const string UdfItems = "BOY_4";
            public const string Width = "BOY_18";
            public const string Height = "BOY_19";
            public const string UniversalFunction = "BOY_22";
            public const string FormTypeEx = "BOY_50";
            public const string Users = "BOY_51";
            public const string RenderMode = "BOY_59";
            public const string OnTheFlyWarning1 = "BOY_61";
            public const string OnTheFlyWarning2 = "BOY_62";
            public const string OnTheFlyWarning3 = "BOY_63";
            public const string Category = "BOY_S1";
        }

        #endregion
    }
}
