/*
 * A WinForms user control that wraps one drop-down-list combo box with fixed choices keyed 0 to 2,
 * which can be preceded by an "all" entry keyed by AllValue. Callers populate it with Fill, read
 * the chosen InnerItem through SelectedItem, and empty it with Clear. The combo box shows each
 * item's Text through ToString.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace SBO.DI.External.Combobox
{
    public class ItemManageBy : UserControl
    {
        private ComboBox _comboBox;
        private readonly Container _components;

        public ItemManageBy()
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
            this._comboBox.Size = new Size(118, 21);
            this._comboBox.TabIndex = 0;
            
            this.Controls.Add(this._comboBox);
            this.Name = "ItemGLMethod";
            base.Size = new Size(120, 24);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Items are appended to whatever is already there, so call Clear first to get a fresh
        /// list.
        /// </summary>
        public void Fill(bool includeAllOption)
        {
            if(includeAllOption) _comboBox.Items.Add(new InnerItem(AllValue, "- All Manage Item By -"));
            _comboBox.Items.Add(new InnerItem(0, "None"));
            _comboBox.Items.Add(new InnerItem(1, "Serial Numbers"));
            _comboBox.Items.Add(new InnerItem(2, "Batches"));
            // The count is always positive here, so this selects the all entry when it is included
            // and None otherwise.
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
                // Returns null for an empty list; otherwise it casts the selection, which can
                // still be null if nothing is selected.
                if(_comboBox.Items.Count > 0)
                    return (InnerItem) _comboBox.SelectedItem;
                return null;
            }
        }

        public int AllValue
        {
            get
            {
                // -999 lies outside the keys 0 to 2, so it never collides with a real choice.
                return -999;
            }
        }
        
        public class InnerItem
        {
            public InnerItem(int key, string text)
            {
                Key = key;
                Text = text;
            }

            public int Key = 0;
            public string Text = "";

            public override string ToString()
            {
                return Text;
            }
        }
    }
}
