// Stand-in for the ERP client's UI API (SAPbouiCOM): what the client does when its user acts.
// Each action raises the before-action event (a handler may cancel it through BubbleEvent),
// performs the action, then raises the after-action event, in the client's order.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SAPbouiCOM
{
    internal static class Actions
    {
        private static readonly HashSet<Form> Closing = new HashSet<Form>();
        private static Action _contextMenuClosed;

        private static ItemEvent Event(BoEventTypes type, bool before, string itemUid = "", string colUid = "", int row = -1)
        {
            return new ItemEvent { EventType = type, BeforeAction = before, ActionSuccess = !before, ItemUID = itemUid ?? "", ColUID = colUid ?? "", Row = row };
        }

        /// <summary>Raises a before/after pair around <paramref name="action"/>; false when a handler cancelled.</summary>
        private static bool Pair(Form form, BoEventTypes type, string itemUid, string colUid, int row, Func<bool> action, Action<ItemEvent> fill = null)
        {
            var before = Event(type, true, itemUid, colUid, row);
            fill?.Invoke(before);
            if (!form.Application.RaiseItemEvent(form, before)) return false;
            bool success = action == null || action();
            if (!form.IsOpen) return success;
            var after = Event(type, false, itemUid, colUid, row);
            after.ActionSuccess = success;
            fill?.Invoke(after);
            form.Application.RaiseItemEvent(form, after);
            return success;
        }

        private static void After(Form form, BoEventTypes type, string itemUid = "", string colUid = "", int row = -1, Action<ItemEvent> fill = null)
        {
            if (!form.IsOpen) return;
            var after = Event(type, false, itemUid, colUid, row);
            fill?.Invoke(after);
            form.Application.RaiseItemEvent(form, after);
        }

        // ---------------- menus ----------------

        /// <summary>Selects a menu entry: the client's, or one of the active form's own (context) menu.</summary>
        public static void Menu(Application application, string menuUid)
        {
            Form active = application.Forms.Count > 0 ? application.Forms.ActiveForm : null;
            var menu = active != null && active.Menu.Contains(menuUid) ? active.Menu.Item(menuUid) : application.Menus.Item(menuUid);
            if (!menu.Enabled || (active != null && active.DisabledMenus.Contains(menuUid)))
            {
                Client.Print("[error] Menu " + menuUid + " is disabled");
                return;
            }
            if (!application.RaiseMenuEvent(menuUid, true)) return;
            SystemMenus.Perform(application, menuUid, active);
            application.RaiseMenuEvent(menuUid, false);
        }

        // ---------------- forms ----------------

        /// <summary>Opens a form the client owns (in find mode when <paramref name="find"/>): form load before,
        /// the form, form load after, visible, activate.</summary>
        public static Form OpenSystemForm(Application application, string formType, string objectKey, bool find = false)
        {
            var form = application.Forms.AddEx(new FormCreationParams { FormType = formType, UniqueID = application.Forms.NewUid() });
            form.IsSystem = true;
            SystemForms.Build(form);
            foreach (var item in form.Items.All) item.OfClient = true;
            if (find && form.DataSources.DBDataSources.Count > 0) form.Mode = BoFormMode.fm_FIND_MODE;
            if (!application.RaiseItemEvent(form, Event(BoEventTypes.et_FORM_LOAD, true)))
            {
                form.IsOpen = false;
                application.Forms.Remove(form);
                return null;
            }
            After(form, BoEventTypes.et_FORM_LOAD);
            form.Visible = true;
            After(form, BoEventTypes.et_FORM_VISIBLE);
            After(form, BoEventTypes.et_FORM_ACTIVATE);
            if (!string.IsNullOrEmpty(objectKey)) LoadRecord(form, objectKey);
            return form;
        }

        /// <summary>Shows a record on a form: its DB data sources read the record, form data load events around it.</summary>
        public static void LoadRecord(Form form, string objectKey)
        {
            var application = form.Application;
            form.BusinessObject.Key = SystemForms.KeyXml(form, objectKey);
            if (!application.RaiseFormDataEvent(form, BoEventTypes.et_FORM_DATA_LOAD, true, false, form.BusinessObject.Key)) return;
            bool success = SystemForms.LoadRecord(form, objectKey);
            form.Mode = BoFormMode.fm_OK_MODE;
            application.RaiseFormDataEvent(form, BoEventTypes.et_FORM_DATA_LOAD, false, success, form.BusinessObject.Key);
        }

        /// <summary>Remove (1283): once its user confirms, the client deletes the record the form shows (form data delete
        /// events around it), then shows the next record, else empties the form for a new one.</summary>
        public static void RemoveRecord(Form form)
        {
            var application = form.Application;
            string key = SystemForms.ShownKey(form);
            if (key == null || application.MessageBox("Removing this record cannot be undone. Continue?", 1, "Yes", "No") != 1) return;
            string objectKey = SystemForms.KeyXml(form, key);
            if (!application.RaiseFormDataEvent(form, BoEventTypes.et_FORM_DATA_DELETE, true, false, objectKey)) return;
            SystemForms.DeleteRecord(form, key);
            application.RaiseFormDataEvent(form, BoEventTypes.et_FORM_DATA_DELETE, false, true, objectKey);
            string next = SystemForms.BrowseRecord(form, "1288");
            if (next != null) LoadRecord(form, next);
            else
            {
                NewRecord(form);
                form.Mode = BoFormMode.fm_ADD_MODE;
            }
        }

        /// <summary>The user closes the form: close before (may cancel), close after, unload.</summary>
        public static bool UserClose(Form form)
        {
            if (!Closing.Add(form)) return false;
            try
            {
                if (!form.Application.RaiseItemEvent(form, Event(BoEventTypes.et_FORM_CLOSE, true))) return false;
                After(form, BoEventTypes.et_FORM_CLOSE);
                Unload(form);
                return true;
            }
            finally
            {
                Closing.Remove(form);
            }
        }

        /// <summary>The add-on closes the form: close after, unload before and after.</summary>
        public static void CloseForm(Form form)
        {
            if (!Closing.Add(form)) return;
            try
            {
                After(form, BoEventTypes.et_FORM_CLOSE);
                Unload(form);
            }
            finally
            {
                Closing.Remove(form);
            }
        }

        private static void Unload(Form form)
        {
            if (!form.IsOpen) return;
            form.Application.RaiseItemEvent(form, Event(BoEventTypes.et_FORM_UNLOAD, true));
            var after = Event(BoEventTypes.et_FORM_UNLOAD, false);
            form.IsOpen = false;
            form.Application.Forms.Remove(form);
            Client.Print("[form] " + form.UniqueID + " closed");
            form.Application.RaiseItemEvent(form, after);
        }

        public static void Activate(Form form)
        {
            if (form.Application.Forms.ActiveForm == form) return;
            var previous = form.Application.Forms.ActiveForm;
            After(previous, BoEventTypes.et_FORM_DEACTIVATE);
            form.Select();
            After(form, BoEventTypes.et_FORM_ACTIVATE);
        }

        // ---------------- items ----------------

        /// <summary>The user types a value into an item (or a matrix cell): validate before (may cancel), the
        /// value into a client form's DB data source (see KeepInSource) and what the client form fills from it
        /// (SystemForms.Validated), validate after, lost focus. Editing a
        /// record shown in OK mode puts the form in update mode.</summary>
        public static void Set(Form form, Item item, int row, string columnUid, string value)
        {
            CheckEditable(item, row, columnUid);
            var slot = Slot(item, row, columnUid);
            bool changed = slot.Get() != value;
            if (!Pair(form, BoEventTypes.et_GOT_FOCUS, item.UniqueID, columnUid, row, null)) return;
            form.ActiveItem = item.UniqueID;
            slot.Set(value);
            if (changed && item.AffectsFormMode && form.Mode == BoFormMode.fm_OK_MODE) form.Mode = BoFormMode.fm_UPDATE_MODE;
            string cfl = ChooseFromListOf(item, columnUid);
            bool valid = Pair(form, BoEventTypes.et_VALIDATE, item.UniqueID, columnUid, row, () =>
            {
                KeepInSource(form, item, row, columnUid, value);
                if (changed && columnUid == null) SystemForms.Validated(item);
                return true;
            }, e => e.ItemChanged = changed);
            if (!valid) return;
            if (cfl.Length > 0 && value.Length > 0) ChooseFromList(form, item, row, columnUid, cfl, value);
            After(form, BoEventTypes.et_LOST_FOCUS, item.UniqueID, columnUid, row);
        }

        /// <summary>Choosing a value from a choose-from-list: the event before, the value's record(s) as
        /// selected objects after.</summary>
        private static void ChooseFromList(Form form, Item item, int row, string columnUid, string cflUid, string value)
        {
            var list = form.ChooseFromLists.Item(cflUid);
            Func<Action<ItemEvent>> fill = () => e => e.ChooseFromListUID = cflUid;
            if (!form.Application.RaiseItemEvent(form, Before(BoEventTypes.et_CHOOSE_FROM_LIST, item.UniqueID, columnUid, row, fill()))) return;
            var selected = SystemForms.SelectObjects(form, list, value);
            After(form, BoEventTypes.et_CHOOSE_FROM_LIST, item.UniqueID, columnUid, row, e =>
            {
                e.ChooseFromListUID = cflUid;
                e.SelectedObjects = selected;
            });
        }

        /// <summary>A client form keeps the record of a DB data source in step with the matrix cell (bound to it)
        /// that its user changes.</summary>
        private static void KeepInSource(Form form, Item item, int row, string columnUid, string value)
        {
            if (!form.IsSystem || columnUid == null || item.Type != BoFormItemTypes.it_MATRIX) return;
            var bind = ((Matrix)item.Specific).Columns.Item(columnUid).DataBind;
            if (!bind.DataBound || bind.TableName.Length == 0) return;
            var source = form.DataSources.DBDataSources.Item(bind.TableName);
            if (row <= source.Size) source.SetValue(bind.Alias, row - 1, value);
        }

        private static ItemEvent Before(BoEventTypes type, string itemUid, string colUid, int row, Action<ItemEvent> fill)
        {
            var e = Event(type, true, itemUid, colUid, row);
            fill(e);
            return e;
        }

        /// <summary>The user picks a value in a combo box (by value, else by description).</summary>
        public static void Select(Form form, Item item, int row, string columnUid, string value)
        {
            CheckEditable(item, row, columnUid);
            ValidValues values = item.ValidValues;
            if (columnUid != null)
                values = item.Type == BoFormItemTypes.it_GRID ? ((Grid)item.Specific).State(columnUid).ValidValues : ((Matrix)item.Specific).Columns.Item(columnUid).ValidValues;
            var chosen = values.Find(value) ?? values.Cast<ValidValue>().FirstOrDefault(v => v.Description == value);
            if (chosen == null) throw new ClientException("No valid value " + value + " in " + item.UniqueID);
            var slot = Slot(item, row, columnUid);
            bool changed = slot.Get() != chosen.Value;
            Pair(form, BoEventTypes.et_COMBO_SELECT, item.UniqueID, columnUid, row, () =>
            {
                slot.Set(chosen.Value);
                KeepInSource(form, item, row, columnUid, chosen.Value);
                if (columnUid == null) SystemForms.Chosen(item);
                if (changed && item.AffectsFormMode && form.Mode == BoFormMode.fm_OK_MODE) form.Mode = BoFormMode.fm_UPDATE_MODE;
                return true;
            }, e => e.ItemChanged = changed);
        }

        /// <summary>The user clicks an item, a matrix/grid row (row header) or a matrix cell:
        /// click before/after (a clicked edit text becomes the active item; a clicked check box shows the state
        /// opposite to the one clicked on in between, see CheckFlip), then item pressed before, the
        /// item's action, item pressed after. The action of button "1" (find, add or update the record)
        /// comes between item pressed before and after (see FormAction). A click on a
        /// linked-button column's cell (a grid's: an edit column with a linked object) presses its link
        /// arrow when <paramref name="link"/>. A click on a matrix row's header or number column (0) selects the row, with
        /// the shift key in <paramref name="modifiers"/> a range (see Matrix.ClickRow). The events carry the modifier keys held.</summary>
        public static void Click(Form form, Item item, int row, string columnUid, bool link = true, int modifiers = 0)
        {
            var linked = columnUid != null && row >= 0 && link && item.Type == BoFormItemTypes.it_GRID ? ((Grid)item.Specific).Columns.Item(columnUid) as EditTextColumn : null;
            if (linked != null && linked.LinkedObjectType.Length == 0) linked = null;
            // a disabled (read-only) grid keeps its link arrows working
            if (linked != null && !item.Enabled && item.Visible)
            {
                PressGridLink((Grid)item.Specific, linked, row);
                return;
            }
            if (!item.Visible || (!item.Enabled && item.Type != BoFormItemTypes.it_GRID)) throw new ClientException("Item " + item.UniqueID + " is not enabled");
            string col = columnUid ?? (row >= 0 ? (item.Type == BoFormItemTypes.it_GRID ? "RowsHeader" : "0") : "");
            Action<ItemEvent> held = e => e.Modifiers = (BoModifiersEnum)modifiers;
            if (!Pair(form, BoEventTypes.et_CLICK, item.UniqueID, col, row, CheckFlip(form, item, row, columnUid), held)) return;
            if (!form.IsOpen) return;
            if (item.Type == BoFormItemTypes.it_EDIT || item.Type == BoFormItemTypes.it_EXTEDIT) form.ActiveItem = item.UniqueID;
            if (columnUid != null && item.Type == BoFormItemTypes.it_MATRIX)
            {
                var column = ((Matrix)item.Specific).Columns.Item(columnUid);
                if (column.Type == BoFormItemTypes.it_LINKED_BUTTON && link)
                {
                    Pair(form, BoEventTypes.et_MATRIX_LINK_PRESSED, item.UniqueID, columnUid, row, () => OpenLinked(form, (LinkedButton)column.ExtendedObject, column.GetCell(row - 1)), held);
                    return;
                }
            }
            if (linked != null)
            {
                PressGridLink((Grid)item.Specific, linked, row);
                return;
            }
            BoFormMode modeBefore = form.Mode;
            bool pressed = Pair(form, BoEventTypes.et_ITEM_PRESSED, item.UniqueID, col, row,
                () => Press(form, item, row, columnUid, modifiers) && (columnUid != null || row >= 0 || FormAction(form, item, modeBefore)), held);
            if (pressed && form.IsOpen && columnUid == null && row < 0) AfterPress(form, item, modeBefore);
        }

        /// <summary>The user double clicks an item, a matrix/grid row (row header), a cell or (row 0 of a
        /// matrix) a column title: double click before (may cancel) and after, with the modifier keys held.</summary>
        public static void DoubleClick(Form form, Item item, int row, string columnUid, int modifiers = 0)
        {
            if (!item.Visible) throw new ClientException("Item " + item.UniqueID + " is not visible");
            string col = columnUid ?? (row >= 0 ? (item.Type == BoFormItemTypes.it_GRID ? "RowsHeader" : "0") : "");
            Pair(form, BoEventTypes.et_DOUBLE_CLICK, item.UniqueID, col, row, null, e => e.Modifiers = (BoModifiersEnum)modifiers);
        }

        /// <summary>The user presses a key in an item or a cell (with the modifier keys held): key down before (may cancel) and after.</summary>
        public static void Key(Form form, Item item, int row, string columnUid, int charCode, int modifiers = 0)
        {
            if (!item.Visible) throw new ClientException("Item " + item.UniqueID + " is not visible");
            Pair(form, BoEventTypes.et_KEY_DOWN, item.UniqueID, columnUid, row, null, e => { e.CharPressed = charCode; e.Modifiers = (BoModifiersEnum)modifiers; });
        }

        private static bool Press(Form form, Item item, int row, string columnUid, int modifiers)
        {
            switch (item.Type)
            {
                case BoFormItemTypes.it_OPTION_BUTTON:
                    ((OptionBtn)item.Specific).Select();
                    ModeOnEdit(form, item);
                    return true;
                case BoFormItemTypes.it_FOLDER:
                    SelectFolder(form, item);
                    return true;
                case BoFormItemTypes.it_BUTTON:
                    SystemForms.Pressed(form, item);
                    return true;
                case BoFormItemTypes.it_LINKED_BUTTON:
                    var target = string.IsNullOrEmpty(item.LinkTo) ? "" : form.Items.Item(item.LinkTo).Value;
                    return OpenLinked(form, (LinkedButton)item.Specific, target);
                case BoFormItemTypes.it_MATRIX:
                    var matrix = (Matrix)item.Specific;
                    if (row < 1) return true;
                    if (columnUid != null)
                    {
                        matrix.FocusRow = row;
                        matrix.FocusColumn = matrix.Columns.IndexOf(matrix.Columns.Item(columnUid));
                    }
                    if ((columnUid == null || columnUid == "0") && matrix.SelectionMode != BoMatrixSelect.ms_None) matrix.ClickRow(row, modifiers);
                    return true;
                case BoFormItemTypes.it_GRID:
                    var grid = (Grid)item.Specific;
                    // a check box cell of an enabled grid takes the click (CheckFlip) instead of selecting its row
                    bool checkCell = columnUid != null && item.Enabled && grid.State(columnUid).Type == BoGridColumnType.gct_CheckBox;
                    if (!checkCell && row >= 0 && grid.SelectionMode != BoMatrixSelect.ms_None) grid.Rows.SelectedRows.Add(row);
                    return true;
            }
            return true;
        }

        /// <summary>What button "1" does between item pressed before and after: in find mode it finds the
        /// record; in add or update mode it saves it (form data events). An updated record is shown in OK mode
        /// from then on; after an add the form stays in add mode, emptied for the next record. False when that failed.</summary>
        private static bool FormAction(Form form, Item item, BoFormMode mode)
        {
            if (item.Type != BoFormItemTypes.it_BUTTON || item.UniqueID != "1") return true;
            // a form of no business object has no record to find or save
            if (!form.IsSystem && string.IsNullOrEmpty(form.BusinessObject.Type)) return true;
            if (mode == BoFormMode.fm_FIND_MODE) return Find(form);
            if (mode != BoFormMode.fm_ADD_MODE && mode != BoFormMode.fm_UPDATE_MODE) return true;
            if (!SaveRecord(form, mode)) return false;
            if (mode != BoFormMode.fm_ADD_MODE) form.Mode = BoFormMode.fm_OK_MODE;
            else
            {
                form.Application.StatusBar.SetText("Operation completed successfully", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_Success);
                if (form.Mode == BoFormMode.fm_ADD_MODE) NewRecord(form);
            }
            return true;
        }

        /// <summary>After item pressed: "2" closes the form; "1" closes it in OK mode.</summary>
        private static void AfterPress(Form form, Item item, BoFormMode modeBefore)
        {
            if (item.Type != BoFormItemTypes.it_BUTTON || SystemForms.Executed(form, item)) return;
            if (item.UniqueID == "2" || (item.UniqueID == "1" && modeBefore == BoFormMode.fm_OK_MODE)) UserClose(form);
        }

        /// <summary>Empties the form for a new record: its DB data sources hold one new record, the matrices
        /// that show them no rows (a client matrix its empty row), a client document its defaults.</summary>
        internal static void NewRecord(Form form)
        {
            foreach (DBDataSource source in form.DataSources.DBDataSources)
            {
                source.Clear();
                source.InsertRecord(0);
            }
            foreach (var matrix in form.BoundMatrices) matrix.Clear();
            if (form.IsSystem) SystemForms.NewRecord(form);
        }

        private static bool SaveRecord(Form form, BoFormMode mode)
        {
            var eventType = mode == BoFormMode.fm_ADD_MODE ? BoEventTypes.et_FORM_DATA_ADD : BoEventTypes.et_FORM_DATA_UPDATE;
            var application = form.Application;
            if (!application.RaiseFormDataEvent(form, eventType, true, false, form.BusinessObject.Key)) return false;
            if (!form.IsOpen) return false;
            string key;
            try
            {
                key = SystemForms.SaveRecord(form, mode == BoFormMode.fm_ADD_MODE);
            }
            catch (Exception ex)
            {
                application.StatusBar.SetText(ex.Message, BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_Error);
                application.RaiseFormDataEvent(form, eventType, false, false, form.BusinessObject.Key);
                return false;
            }
            form.BusinessObject.Key = key;
            application.RaiseFormDataEvent(form, eventType, false, true, key);
            return form.IsOpen;
        }

        /// <summary>Find: the record whose fields equal the values entered in find mode is shown (form data
        /// load events); with none the form stays in find mode.</summary>
        private static bool Find(Form form)
        {
            string key = SystemForms.FindRecord(form);
            if (key == null)
            {
                form.Application.StatusBar.SetText("No matching records found", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_Warning);
                return false;
            }
            LoadRecord(form, key);
            return true;
        }

        private static bool OpenLinked(Form form, LinkedButton link, string key)
        {
            if (link.LinkedObject == BoLinkedObject.lf_None && string.IsNullOrEmpty(link.LinkedObjectType)) return true;
            string formType = link.LinkedObject == BoLinkedObject.lf_UserDefinedObject ? "UDO_FT_" + link.LinkedObjectType
                : link.LinkedObject == BoLinkedObject.lf_None ? LinkedFormType(link.LinkedObjectType)
                : SystemForms.FormTypeOf((BoFormObjectEnum)(int)link.LinkedObject);
            return OpenSystemForm(form.Application, formType, key) != null;
        }

        /// <summary>The link arrow of a grid cell: matrix link pressed before/after around opening the linked object.</summary>
        public static void PressGridLink(Grid grid, EditTextColumn column, int rowIndex)
        {
            var form = grid.Item.Form;
            string key = grid.DataTable.GetString(column.UniqueID, rowIndex);
            Pair(form, BoEventTypes.et_MATRIX_LINK_PRESSED, grid.Item.UniqueID, column.UniqueID, rowIndex, () =>
                column.LinkedObjectType.Length == 0 || OpenSystemForm(form.Application, LinkedFormType(column.LinkedObjectType), key) != null);
        }

        private static string LinkedFormType(string objectType)
        {
            int code;
            return int.TryParse(objectType, NumberStyles.Integer, CultureInfo.InvariantCulture, out code) ? SystemForms.FormTypeOf((BoFormObjectEnum)code) : "UDO_FT_" + objectType;
        }

        private static void SelectFolder(Form form, Item folder)
        {
            foreach (var other in form.Items.All.Where(i => i.Type == BoFormItemTypes.it_FOLDER))
                if (other != folder && InGroup(form, folder, other)) other.FolderSelected = false;
            folder.FolderSelected = true;
            if (folder.DataBind.DataBound) folder.Value = folder.ValOn;
        }

        private static bool InGroup(Form form, Item a, Item b)
        {
            var group = new HashSet<Item> { a };
            bool grown = true;
            while (grown)
            {
                grown = false;
                foreach (var i in form.Items.All.Where(i => i.Type == BoFormItemTypes.it_FOLDER))
                    if (!group.Contains(i) && group.Any(g => g.GroupWithUid == i.UniqueID || i.GroupWithUid == g.UniqueID)) grown = group.Add(i);
            }
            return group.Contains(b);
        }

        /// <summary>What a click on a check box (or a matrix's or an enabled grid's check box cell) does between the
        /// click's before and after events: it shows the state opposite to the one its user clicked on, so a value
        /// that the before-event wrote stays. Null for anything else.</summary>
        private static Func<bool> CheckFlip(Form form, Item item, int row, string columnUid)
        {
            Action<bool> check = null;
            bool now = false;
            if (columnUid == null && item.Type == BoFormItemTypes.it_CHECK_BOX)
            {
                var box = (CheckBox)item.Specific;
                now = box.Checked;
                check = to => box.Checked = to;
            }
            else if (columnUid != null && item.Type == BoFormItemTypes.it_MATRIX && row >= 1 && row <= ((Matrix)item.Specific).RowCount
                     && ((Matrix)item.Specific).Columns.Item(columnUid).Type == BoFormItemTypes.it_CHECK_BOX)
            {
                var cell = (CheckBox)((Matrix)item.Specific).Columns.Item(columnUid).Cells.Item(row).Specific;
                now = cell.Checked;
                check = to => cell.Checked = to;
            }
            // a disabled (read-only) grid still takes clicks and presses on its rows, but no edits
            else if (columnUid != null && item.Type == BoFormItemTypes.it_GRID && row >= 0 && item.Enabled && ((Grid)item.Specific).State(columnUid).Type == BoGridColumnType.gct_CheckBox)
            {
                var column = (CheckBoxColumn)((Grid)item.Specific).Columns.Item(columnUid);
                now = column.IsChecked(row);
                check = to => column.Check(row, to);
            }
            if (check == null) return null;
            return () =>
            {
                check(!now);
                ModeOnEdit(form, item);
                return true;
            };
        }

        private static void ModeOnEdit(Form form, Item item)
        {
            if (item.AffectsFormMode && form.Mode == BoFormMode.fm_OK_MODE) form.Mode = BoFormMode.fm_UPDATE_MODE;
        }

        /// <summary>Right click on the form or an item: right click event before (the add-on adds its
        /// context menu entries), then the context menu is shown: the entries under the Edit (768) and Data
        /// (1280) menus, a submenu's in brackets, and the form's own. The after event comes when the menu
        /// closes (CloseContextMenu), after an entry chosen from it.</summary>
        public static void RightClick(Form form, Item item, int row, string columnUid)
        {
            CloseContextMenu();
            var application = form.Application;
            string itemUid = item?.UniqueID ?? "";
            var removed = new List<string>();
            if (!application.RaiseRightClickEvent(form, itemUid, columnUid, row, true, removed)) return;
            _contextMenuClosed = () =>
            {
                if (form.IsOpen) application.RaiseRightClickEvent(form, itemUid, columnUid, row, false, new List<string>());
            };
            var entries = new List<MenuItem>();
            entries.AddRange(application.Menus.Item("768").SubMenus.All);
            entries.AddRange(application.Menus.Item("1280").SubMenus.All);
            entries.AddRange(form.Menu.All);
            string shown = ContextMenu(entries, removed);
            Client.Print("[context menu] " + (shown.Length == 0 ? "(empty)" : shown));
        }

        private static string ContextMenu(IEnumerable<MenuItem> entries, List<string> removed)
        {
            return string.Join(", ", entries.Where(m => !removed.Contains(m.UID))
                .Select(m => m.UID + " \"" + m.String + "\"" + (m.SubMenus.Count > 0 ? " (" + ContextMenu(m.SubMenus.All, removed) + ")" : "")));
        }

        /// <summary>Closes the context menu a right click showed, if one is open: right click after.</summary>
        public static void CloseContextMenu()
        {
            var closed = _contextMenuClosed;
            _contextMenuClosed = null;
            closed?.Invoke();
        }

        private static void CheckEditable(Item item, int row, string columnUid)
        {
            if (!item.Visible) throw new ClientException("Item " + item.UniqueID + " is not visible");
            if (!item.Enabled) throw new ClientException("Item " + item.UniqueID + " is not enabled");
            if (columnUid != null && item.Type == BoFormItemTypes.it_MATRIX)
            {
                var matrix = (Matrix)item.Specific;
                matrix.CheckRow(row);
                if (!matrix.Columns.Item(columnUid).Editable) throw new ClientException("Column " + columnUid + " is not editable");
            }
        }

        private static IValueSlot Slot(Item item, int row, string columnUid)
        {
            if (columnUid == null) return new ItemSlot(item);
            if (item.Type == BoFormItemTypes.it_MATRIX) return new CellSlot(((Matrix)item.Specific).Columns.Item(columnUid), row);
            if (item.Type == BoFormItemTypes.it_GRID) return new GridCellSlot((Grid)item.Specific, columnUid, row);
            throw new ClientException("Item " + item.UniqueID + " has no cells");
        }

        private static string ChooseFromListOf(Item item, string columnUid)
        {
            if (columnUid == null)
                return item.Type == BoFormItemTypes.it_EDIT || item.Type == BoFormItemTypes.it_EXTEDIT ? ((EditText)item.Specific).ChooseFromListUID : "";
            if (item.Type == BoFormItemTypes.it_MATRIX) return ((Matrix)item.Specific).Columns.Item(columnUid).ChooseFromListUID;
            if (item.Type == BoFormItemTypes.it_GRID) return ((Grid)item.Specific).State(columnUid).ChooseFromListUID;
            return "";
        }
    }

    internal class GridCellSlot : IValueSlot
    {
        private readonly Grid _grid;
        private readonly string _column;
        private readonly int _row;

        public GridCellSlot(Grid grid, string column, int row)
        {
            _grid = grid;
            _column = column;
            _row = row;
            if (grid.DataTable == null || row < 0 || row >= grid.DataTable.Rows.Count) throw new ClientException("Grid - Row " + row + " out of range");
        }

        public string Get() => _grid.DataTable.GetString(_column, _row);
        public void Set(string value) => _grid.DataTable.SetValue(_column, _row, value);
    }
}
