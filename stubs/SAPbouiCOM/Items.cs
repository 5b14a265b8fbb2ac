// Stand-in for the ERP client's UI API (SAPbouiCOM): a form's items and their specific objects
// (edit text, static text, combo box, check box, option button, button, button combo, linked
// button, folder, picture, pane combo box). An item keeps its own value or, when bound, reads and
// writes its user data source or DB data source. On a form whose modes the client manages, the
// items take the state each mode gives them (OnModeEntered).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SAPbouiCOM
{
    public enum BoModeVisualBehavior { mvb_False = 0, mvb_True = 1, mvb_Default = 2 }

    public class Items : IEnumerable
    {
        private readonly List<Item> _items = new List<Item>();

        internal Items(Form form)
        {
            Form = form;
        }

        internal Form Form { get; }

        public int Count => _items.Count;

        public Item Add(string uniqueId, BoFormItemTypes type)
        {
            Form.CheckOpen();
            if (string.IsNullOrEmpty(uniqueId)) throw new ClientException("Item - Invalid item unique ID: " + uniqueId);
            if (Exists(uniqueId)) throw new ClientException("Item - Already exists [66000-16]: " + uniqueId);
            var item = new Item(Form, uniqueId, type);
            _items.Add(item);
            if (uniqueId == "1" && type == BoFormItemTypes.it_BUTTON) OnModeChanged(Form.Mode);
            return item;
        }

        /// <summary>By unique ID (string) or by zero-based index.</summary>
        public Item Item(object index)
        {
            Form.CheckOpen();
            if (index is string)
            {
                var item = _items.FirstOrDefault(i => i.UniqueID == (string)index);
                if (item == null) throw new ClientException("Item - Invalid item [66000-31]: " + index);
                return item;
            }
            int n = Convert.ToInt32(index, CultureInfo.InvariantCulture);
            if (n < 0 || n >= _items.Count) throw new ClientException("Item - Invalid index [66000-31]: " + n);
            return _items[n];
        }

        public IEnumerator GetEnumerator()
        {
            return _items.ToList().GetEnumerator();
        }

        internal bool Exists(string uniqueId)
        {
            return _items.Any(i => i.UniqueID == uniqueId);
        }

        internal IEnumerable<Item> All => _items;

        internal void Remove(Item item)
        {
            _items.Remove(item);
        }

        /// <summary>The form entered a mode (its BoAutoFormMode bit): the client sets the items of its own windows back to
        /// the state the mode gives them (enabled), then each item with auto-managed attributes takes the state they give it.</summary>
        internal void OnModeEntered(int mode)
        {
            foreach (var item in _items)
            {
                if (item.OfClient) item.Enabled = true;
                item.ApplyAutoManaged(mode);
            }
        }

        /// <summary>The client names the add button "1" after the form's mode.</summary>
        internal void OnModeChanged(BoFormMode mode)
        {
            var button = _items.FirstOrDefault(i => i.UniqueID == "1" && i.Type == BoFormItemTypes.it_BUTTON);
            if (button == null) return;
            string caption;
            switch (mode)
            {
                case BoFormMode.fm_FIND_MODE: caption = "Find"; break;
                case BoFormMode.fm_ADD_MODE: caption = "Add"; break;
                case BoFormMode.fm_UPDATE_MODE: caption = "Update"; break;
                default: caption = "OK"; break;
            }
            button.Caption = caption;
        }
    }

    public interface IItem
    {
        string UniqueID { get; }
        string LinkTo { get; set; }
        int Left { get; set; }
        int Top { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        bool Visible { get; set; }
        bool Enabled { get; set; }
    }

    public class Item : IItem
    {
        private object _specific;
        private bool _visible = true;
        private string _value = "";

        internal Item(Form form, string uniqueId, BoFormItemTypes type)
        {
            Form = form;
            UniqueID = uniqueId;
            Type = type;
            DataBind = new DataBind(form);
            ValidValues = new ValidValues();
        }

        internal Form Form { get; }
        internal DataBind DataBind { get; }
        internal ValidValues ValidValues { get; }
        internal string Caption { get; set; } = "";
        internal string ValOn { get; set; } = "Y";
        internal string ValOff { get; set; } = "N";
        internal string GroupWithUid { get; set; } = "";
        internal bool FolderSelected { get; set; }
        internal Dictionary<string, string> ColumnDescriptions { get; } = new Dictionary<string, string>();
        /// <summary>An item the client built on its own window (not an add-on's).</summary>
        internal bool OfClient { get; set; }
        // the auto-managed attributes: by attribute, the behaviour set for each form mode bit
        private readonly Dictionary<BoAutoManagedAttr, Dictionary<int, BoModeVisualBehavior>> _autoManaged = new Dictionary<BoAutoManagedAttr, Dictionary<int, BoModeVisualBehavior>>();

        public string UniqueID { get; }
        public BoFormItemTypes Type { get; }
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; } = 80;
        public int Height { get; set; } = 14;
        public bool Enabled { get; set; } = true;
        public int FromPane { get; set; }
        public int ToPane { get; set; }
        public string LinkTo { get; set; } = "";
        public string Description { get; set; } = "";
        public bool AffectsFormMode { get; set; } = true;
        public bool DisplayDesc { get; set; }
        public bool RightJustified { get; set; }
        public int TextStyle { get; set; }
        public int FontSize { get; set; }
        public int ForeColor { get; set; } = -1;
        public int BackColor { get; set; } = -1;

        /// <summary>Visible as set, and on the form's current pane (FromPane..ToPane, 0 = all panes).</summary>
        public bool Visible
        {
            get
            {
                if (!_visible) return false;
                int pane = Form.PaneLevel;
                return (FromPane == 0 && ToPane == 0) || pane == 0 || (pane >= FromPane && pane <= ToPane);
            }
            set { _visible = value; }
        }

        /// <summary>The object for the item's type: EditText, Matrix, Grid, ComboBox, ... (late bound, as the
        /// client's interop gives it).</summary>
        public dynamic Specific
        {
            get
            {
                Form.CheckOpen();
                return _specific ?? (_specific = CreateSpecific());
            }
        }

        /// <summary>Clicks the item as the user would (see Actions.Click).</summary>
        public void Click(BoCellClickType clickType = BoCellClickType.ct_Regular)
        {
            Actions.Click(Form, this, -1, null);
        }

        /// <summary>
        /// Update and Refresh do nothing in this stub, unlike the client, where they make the item
        /// on screen show its changed state.
        /// </summary>
        public void Update()
        {
        }

        public void Refresh()
        {
        }

        /// <summary>How the item is (editable, visible) in the form modes of the mask (BoAutoFormMode bits, -1 all): on a form whose
        /// modes the client manages (its own, or one set AutoManaged) the item takes that state whenever the form enters such a
        /// mode; mvb_Default, and a mode not set, gives it the client's default there (enabled, visible).</summary>
        public void SetAutoManagedAttribute(BoAutoManagedAttr attribute, int formModes, BoModeVisualBehavior behavior)
        {
            Dictionary<int, BoModeVisualBehavior> modes;
            if (!_autoManaged.TryGetValue(attribute, out modes)) _autoManaged[attribute] = modes = new Dictionary<int, BoModeVisualBehavior>();
            foreach (int mode in new[] { 1, 2, 4, 8 })
                if ((formModes & mode) != 0) modes[mode] = behavior;
        }

        /// <summary>The form entered a mode (its BoAutoFormMode bit): the item takes the state its attributes give it there.</summary>
        internal void ApplyAutoManaged(int mode)
        {
            foreach (var attribute in _autoManaged)
            {
                BoModeVisualBehavior behavior;
                bool on = !attribute.Value.TryGetValue(mode, out behavior) || behavior != BoModeVisualBehavior.mvb_False;
                if (attribute.Key == BoAutoManagedAttr.ama_Editable) Enabled = on;
                else Visible = on;
            }
        }

        public override string ToString()
        {
            return UniqueID;
        }

        internal string ColumnDescription(string columnUid)
        {
            if (Specific is Matrix) return ((Matrix)Specific).Columns.Item(columnUid).Description;
            if (Specific is Grid) return ((Grid)Specific).State(columnUid).Description;
            return columnUid;
        }

        internal DataBind ColumnDataBind(string columnUid)
        {
            return Specific is Matrix ? ((Matrix)Specific).Columns.Item(columnUid).DataBind : null;
        }

        /// <summary>The item's value: its bound data source's value, else its own.</summary>
        internal string Value
        {
            get
            {
                if (DataBind.DataBound) return DataBind.Read(Form.DataSources.DBDataSources);
                return _value;
            }
            set
            {
                if (DataBind.DataBound) DataBind.Write(value ?? "");
                else _value = value ?? "";
            }
        }

        private object CreateSpecific()
        {
            switch (Type)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_EXTEDIT: return new EditText(this, new ItemSlot(this));
                case BoFormItemTypes.it_STATIC: return new StaticText(this);
                case BoFormItemTypes.it_COMBO_BOX: return new ComboBox(this, new ItemSlot(this), ValidValues);
                case BoFormItemTypes.it_CHECK_BOX: return new CheckBox(this, new ItemSlot(this));
                case BoFormItemTypes.it_OPTION_BUTTON: return new OptionBtn(this);
                case BoFormItemTypes.it_BUTTON: return new Button(this);
                case BoFormItemTypes.it_BUTTON_COMBO: return new ButtonCombo(this);
                case BoFormItemTypes.it_LINKED_BUTTON: return new LinkedButton(this);
                case BoFormItemTypes.it_FOLDER: return new Folder(this);
                case BoFormItemTypes.it_PICTURE: return new PictureBox(this);
                case BoFormItemTypes.it_PANE_COMBO_BOX: return new PaneComboBox(this);
                case BoFormItemTypes.it_MATRIX: return new Matrix(this);
                case BoFormItemTypes.it_GRID: return new Grid(this);
                case BoFormItemTypes.it_ACTIVE_X: return new ActiveX(this);
            }
            return new ItemSpecific(this);
        }
    }

    /// <summary>Where a specific object reads and writes its value: an item or a matrix cell.</summary>
    internal interface IValueSlot
    {
        string Get();
        void Set(string value);
    }

    internal class ItemSlot : IValueSlot
    {
        private readonly Item _item;

        public ItemSlot(Item item)
        {
            _item = item;
        }

        public string Get() => _item.Value;
        public void Set(string value) => _item.Value = value;
    }

    /// <summary>What every item's specific object has.</summary>
    public class ItemSpecific
    {
        internal ItemSpecific(Item item)
        {
            Item = item;
        }

        public Item Item { get; }
    }

    public class EditText : ItemSpecific
    {
        private readonly IValueSlot _slot;

        internal EditText(Item item, IValueSlot slot) : base(item)
        {
            _slot = slot;
        }

        public DataBind DataBind => Item.DataBind;
        public string ChooseFromListUID { get; set; } = "";
        public string ChooseFromListAlias { get; set; } = "";
        public int TabOrder { get; set; }
        public bool IsPassword { get; set; }
        public bool SuppressZeros { get; set; }
        public BoScrollBars ScrollBars { get; set; }
        public BoPickerType PickerType { get; set; } = BoPickerType.pt_None;
        public int BackColor { get => Item.BackColor; set => Item.BackColor = value; }
        public int ForeColor { get => Item.ForeColor; set => Item.ForeColor = value; }
        public int FontSize { get => Item.FontSize; set => Item.FontSize = value; }
        public int TextStyle { get => Item.TextStyle; set => Item.TextStyle = value; }

        public bool Active
        {
            get => Item.Form.ActiveItem == Item.UniqueID;
            set { if (value) Item.Form.ActiveItem = Item.UniqueID; }
        }

        public string Value
        {
            get => _slot.Get();
            set => Set(value);
        }

        /// <summary>Opens the value's picker (calendar, calculator); the client shows nothing here.</summary>
        public void ClickPicker()
        {
        }

        /// <summary>The value as the user sees and types it.</summary>
        public string String
        {
            get => _slot.Get();
            set => Set(value);
        }

        /// <summary>A value set by code counts as typed: a changed one puts a record shown in OK mode in update mode.</summary>
        private void Set(string value)
        {
            if (_slot.Get() != (value ?? "") && Item.AffectsFormMode && Item.Form.Mode == BoFormMode.fm_OK_MODE) Item.Form.Mode = BoFormMode.fm_UPDATE_MODE;
            _slot.Set(value);
        }
    }

    public class StaticText : ItemSpecific
    {
        internal StaticText(Item item) : base(item)
        {
        }

        public string Caption { get => Item.Caption; set => Item.Caption = value ?? ""; }
        public int TextStyle { get => Item.TextStyle; set => Item.TextStyle = value; }
    }

    public class ComboBox : ItemSpecific
    {
        private readonly IValueSlot _slot;

        internal ComboBox(Item item, IValueSlot slot, ValidValues validValues) : base(item)
        {
            _slot = slot;
            ValidValues = validValues;
        }

        public DataBind DataBind => Item.DataBind;
        public ValidValues ValidValues { get; }
        public BoExpandType ExpandType { get; set; } = BoExpandType.et_ValueOnly;
        public int TabOrder { get; set; }
        public string Value => _slot.Get();

        public bool Active
        {
            get => Item.Form.ActiveItem == Item.UniqueID;
            set { if (value) Item.Form.ActiveItem = Item.UniqueID; }
        }

        /// <summary>The valid value whose value is the combo box's value; null when there is none.</summary>
        public ValidValue Selected => ValidValues.Find(_slot.Get());

        public void Select(object index, BoSearchKey searchKey = BoSearchKey.psk_Index)
        {
            _slot.Set(ValidValues.Item(index, searchKey).Value);
            if (_slot is ItemSlot) SystemForms.Chosen(Item);
        }
    }

    public class CheckBox : ItemSpecific
    {
        private readonly IValueSlot _slot;

        internal CheckBox(Item item, IValueSlot slot) : base(item)
        {
            _slot = slot;
        }

        internal Column Column { get; set; }

        public DataBind DataBind => Item.DataBind;
        public string Caption { get => Item.Caption; set => Item.Caption = value ?? ""; }
        public string ValOn { get => Column?.ValOn ?? Item.ValOn; set { if (Column != null) Column.ValOn = value; else Item.ValOn = value; } }
        public string ValOff { get => Column?.ValOff ?? Item.ValOff; set { if (Column != null) Column.ValOff = value; else Item.ValOff = value; } }

        public bool Checked
        {
            get => _slot.Get() == ValOn;
            set => _slot.Set(value ? ValOn : ValOff);
        }
    }

    public class OptionBtn : ItemSpecific
    {
        internal OptionBtn(Item item) : base(item)
        {
        }

        public DataBind DataBind => Item.DataBind;
        public string Caption { get => Item.Caption; set => Item.Caption = value ?? ""; }
        public string ValOn { get => Item.ValOn; set => Item.ValOn = value; }
        public string ValOff { get => Item.ValOff; set => Item.ValOff = value; }

        /// <summary>Selected when the group's shared value equals this button's ValOn.</summary>
        public bool Selected
        {
            get => Item.Value == ValOn;
            set { if (value) Select(); }
        }

        public void GroupWith(string itemUid)
        {
            Item.GroupWithUid = itemUid;
            var other = Item.Form.Items.Item(itemUid);
            // Grouped buttons that were given no value of their own take their place in the group: "1", "2", …
            if (other.ValOn == "Y") other.ValOn = "1";
            if (Item.ValOn == "Y") Item.ValOn = Group().Count().ToString();
            if (!Item.DataBind.DataBound && other.DataBind.DataBound)
                Item.DataBind.SetBound(true, other.DataBind.TableName, other.DataBind.Alias);
        }

        internal void Select()
        {
            Item.Value = ValOn;
            foreach (var other in Group())
                if (other != Item && !other.DataBind.DataBound) other.Value = other.ValOff;
        }

        private IEnumerable<Item> Group()
        {
            var group = new HashSet<Item> { Item };
            bool grown = true;
            while (grown)
            {
                grown = false;
                foreach (var i in Item.Form.Items.All.Where(i => i.Type == BoFormItemTypes.it_OPTION_BUTTON))
                    if (!group.Contains(i) && group.Any(g => g.GroupWithUid == i.UniqueID || i.GroupWithUid == g.UniqueID)) grown = group.Add(i);
            }
            return group;
        }
    }

    public interface IButton
    {
        string Caption { get; set; }
        string Image { get; set; }
        BoButtonTypes Type { get; set; }
    }

    public class Button : ItemSpecific, IButton
    {
        internal Button(Item item) : base(item)
        {
        }

        public string Caption { get => Item.Caption; set => Item.Caption = value ?? ""; }
        public BoButtonTypes Type { get; set; } = BoButtonTypes.bt_Caption;
        public string Image { get; set; } = "";
        public string ChooseFromListUID { get; set; } = "";
    }

    public class ButtonCombo : ItemSpecific
    {
        internal ButtonCombo(Item item) : base(item)
        {
        }

        public DataBind DataBind => Item.DataBind;
        public string Caption { get => Item.Caption; set => Item.Caption = value ?? ""; }
        public ValidValues ValidValues => Item.ValidValues;
        public BoExpandType ExpandType { get; set; } = BoExpandType.et_ValueOnly;
        public ValidValue Selected => ValidValues.Find(Item.Value);

        public void Select(object index, BoSearchKey searchKey = BoSearchKey.psk_Index)
        {
            Item.Value = ValidValues.Item(index, searchKey).Value;
        }

        /// <summary>Picks the entry without keeping it as the combo's value (an action list).</summary>
        public void SelectExclusive(object index, BoSearchKey searchKey = BoSearchKey.psk_Index)
        {
            ValidValues.Item(index, searchKey);
        }
    }

    public class LinkedButton : ItemSpecific
    {
        internal LinkedButton(Item item) : base(item)
        {
        }

        public BoLinkedObject LinkedObject { get; set; } = BoLinkedObject.lf_None;
        public string LinkedObjectType { get; set; } = "";
        public string LinkedFormXmlPath { get; set; } = "";
    }

    public class Folder : ItemSpecific
    {
        internal Folder(Item item) : base(item)
        {
        }

        public DataBind DataBind => Item.DataBind;
        public string Caption { get => Item.Caption; set => Item.Caption = value ?? ""; }
        public string ValOn { get => Item.ValOn; set => Item.ValOn = value; }
        public string ValOff { get => Item.ValOff; set => Item.ValOff = value; }
        public int Pane { get; set; }
        public bool Selected => Item.FolderSelected;

        public void GroupWith(string itemUid)
        {
            Item.GroupWithUid = itemUid;
        }

        /// <summary>Selects the folder as the add-on asks: item pressed events before and after.</summary>
        public void Select()
        {
            Actions.Click(Item.Form, Item, -1, null);
        }
    }

    public class PictureBox : ItemSpecific
    {
        internal PictureBox(Item item) : base(item)
        {
        }

        public DataBind DataBind => Item.DataBind;
        public string Picture { get => Item.Value; set => Item.Value = value; }
    }

    public class PaneComboBox : ItemSpecific
    {
        internal PaneComboBox(Item item) : base(item)
        {
        }

        public DataBind DataBind => Item.DataBind;
        public ValidValues ValidValues => Item.ValidValues;
        public ValidValue Selected => ValidValues.Find(Item.Value);
        public BoExpandType ExpandType { get; set; } = BoExpandType.et_ValueOnly;

        public bool Active
        {
            get => Item.Form.ActiveItem == Item.UniqueID;
            set { if (value) Item.Form.ActiveItem = Item.UniqueID; }
        }

        public void Select(object index, BoSearchKey searchKey = BoSearchKey.psk_Index)
        {
            Item.Value = ValidValues.Item(index, searchKey).Value;
        }
    }

    public class ActiveX : ItemSpecific
    {
        internal ActiveX(Item item) : base(item)
        {
        }

        public string ClassID { get; set; } = "";
        public object Object { get; set; }
    }

    public class ValidValues : IEnumerable
    {
        private readonly List<ValidValue> _values = new List<ValidValue>();

        public int Count => _values.Count;

        public ValidValue Add(string value, string description)
        {
            if (_values.Any(v => v.Value == value)) throw new ClientException("Valid value - Already exists: " + value);
            var validValue = new ValidValue(value, description);
            _values.Add(validValue);
            return validValue;
        }

        public ValidValue Item(object index, BoSearchKey searchKey = BoSearchKey.psk_Index)
        {
            ValidValue found;
            if (index is string && searchKey == BoSearchKey.psk_Index) searchKey = BoSearchKey.psk_ByValue;
            switch (searchKey)
            {
                case BoSearchKey.psk_ByValue: found = _values.FirstOrDefault(v => v.Value == Convert.ToString(index, CultureInfo.InvariantCulture)); break;
                case BoSearchKey.psk_ByDescription: found = _values.FirstOrDefault(v => v.Description == Convert.ToString(index, CultureInfo.InvariantCulture)); break;
                default:
                    int i = Convert.ToInt32(index, CultureInfo.InvariantCulture);
                    found = i >= 0 && i < _values.Count ? _values[i] : null;
                    break;
            }
            if (found == null) throw new ClientException("Valid value - Value not found: " + index);
            return found;
        }

        public void Remove(object index, BoSearchKey searchKey = BoSearchKey.psk_Index)
        {
            _values.Remove(Item(index, searchKey));
        }

        /// <summary>Fills the list with the numbering series of the object type (table NNM1).</summary>
        public void LoadSeries(string objectType, BoSeriesMode mode)
        {
            var series = DiLink.Query("SELECT Series, SeriesName FROM NNM1 WHERE ObjectCode = '" + (objectType ?? "").Replace("'", "''") + "'");
            foreach (var row in series.Rows)
            {
                string value = Convert.ToString(row[0], CultureInfo.InvariantCulture);
                if (Find(value) == null) Add(value, Convert.ToString(row[1], CultureInfo.InvariantCulture));
            }
        }

        public IEnumerator GetEnumerator()
        {
            return _values.ToList().GetEnumerator();
        }

        internal ValidValue Find(string value)
        {
            return _values.FirstOrDefault(v => v.Value == value);
        }

        internal void Clear()
        {
            _values.Clear();
        }
    }

    public class ValidValue
    {
        internal ValidValue(string value, string description)
        {
            Value = value ?? "";
            Description = description ?? "";
        }

        public string Value { get; }
        public string Description { get; }
    }
}
