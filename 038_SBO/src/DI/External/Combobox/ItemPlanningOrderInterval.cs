/*
 * A WinForms user control whose drop-down-list combo box lists inventory cycles read from a
 * recordset, optionally led by an "all" entry keyed by AllValue. Fill walks
 * B1Recordset.Lists.InventoryCycles row by row and turns each code and name into an InnerItem; Add
 * appends items by hand. Every InnerItem constructor also records its key and text in a static
 * Hashtable shared by all instances, and GetTextFromKey reads that table. So a lookup works for
 * any key ever constructed, even after Clear.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;

namespace SBO.DI.External.Combobox
{
    public class ItemPlanningOrderInterval : UserControl
    {
        private ComboBox _comboBox;
        private readonly Container _components;

        public ItemPlanningOrderInterval()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(_components != null)
                    _components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._comboBox = new ComboBox();
            this.SuspendLayout();
            this._comboBox.Anchor = AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Left;
            this._comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._comboBox.Location = new Point(0, 0);
            this._comboBox.Name = "_comboBox";
            this._comboBox.Size = new Size(128, 21);
            this._comboBox.TabIndex = 64;
            
            this.Controls.Add(this._comboBox);
            this.Name = "Prisliste";
            base.Size = new Size(128, 24);
            this.ResumeLayout(false);
        }

        public void Fill(bool includeAllOption)
        {
            if(includeAllOption) _comboBox.Items.Add(new InnerItem(AllValue, "- All Order Intervals -"));

            B1Recordset rsInventoryCycles = B1Recordset.Lists.InventoryCycles;
            // Reads rows until EoF, advancing with MoveNext; an empty recordset leaves only the
            // optional all entry.
            while (!rsInventoryCycles.EoF)
            {
                int key = rsInventoryCycles.GetValueAsInteger("code");
                string description = rsInventoryCycles.GetValueAsString("name");
                _comboBox.Items.Add(new InnerItem(key, description));
                rsInventoryCycles.MoveNext();
            }
            // Selects the first entry if there is one; with no cycles and no all option, nothing
            // is selected.
            if(_comboBox.Items.Count > 0) _comboBox.SelectedIndex = 0;
        }

        public void Clear()
        {
            _comboBox.Items.Clear();
        }

        public InnerItem SelectedItem
        {
            get
            {
                if(_comboBox.Items.Count > 0) return (InnerItem) _comboBox.SelectedItem;
                return null;
            }
        }

        public void Add(int key, string text)
        {
            _comboBox.Items.Add(new InnerItem(key, text));
        }

        public int AllValue
        {
            get
            {
                return -999;
            }
        }

        /// <summary>
        /// The key must have been registered by an InnerItem. For an absent key the Hashtable
        /// indexer yields null, and ToString then throws.
        /// </summary>
        public string GetTextFromKey(int key)
        {
            return InnerItem.Values[key].ToString();
        }

        public class InnerItem
        {
            public InnerItem(int key, string text)
            {
                Key = key; Text = text;
                // Only the first text seen for a key is kept, and later items with the same key do
                // not overwrite it.
                if (!Values.ContainsKey(key))
                {
                    Values.Add(key, text);
                }
            }

            public int Key = 0;
            public string Text = "";

            public override string ToString()
            {
                return Text;
            }

            public static Hashtable Values = new Hashtable();
        }
    }
}
