/*
 * A WinForms user control listing item groups in a drop-down-only combo box, each keyed by its
 * integer code and shown by name. Fill can add an "all" entry keyed -999, then appends each row of
 * B1Recordset.Lists.ItemGroups and selects the first. InnerItem records key-to-text pairs in a
 * static Hashtable shared by all ItemGroup controls, which GetTextFromKey reads.
 */
using SBO.DI;

namespace SBO.DI.External.Combobox
{
    public class ItemGroup : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.ComboBox _comboBox;

        private readonly System.ComponentModel.Container _components;

        public ItemGroup()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _components != null)
            {
                _components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._comboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // _comboBox
            // 
            this._comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right));
            this._comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboBox.Location = new System.Drawing.Point(0, 0);
            this._comboBox.Name = "_comboBox";
            this._comboBox.Size = new System.Drawing.Size(128, 21);
            this._comboBox.TabIndex = 64;
            // 
            // Prisliste
            // 
            this.Controls.Add(this._comboBox);
            this.Name = "Prisliste";
            this.Size = new System.Drawing.Size(128, 24);
            this.ResumeLayout(false);
        }

        public void Fill(bool includeAllOption)
        {
            if (includeAllOption)
            {
                this._comboBox.Items.Add(new InnerItem(AllValue, "- All Item Groups -"));
            }

            var rs = B1Recordset.Lists.ItemGroups;
            while (!rs.EoF)
            {
                // The code is read as an integer here, unlike the string keys of the Country and
                // TaxGroupSales lists, so AllValue, Add and GetTextFromKey all use int.
                int key = rs.GetValueAsInteger("code");
                string text = rs.GetValueAsString("name");
                this._comboBox.Items.Add(new InnerItem(key, text));
                rs.MoveNext();
            }

            if (this._comboBox.Items.Count > 0)
            {
                this._comboBox.SelectedIndex = 0;
            }
        }

        public void Clear()
        {
            this._comboBox.Items.Clear();
        }

        public InnerItem SelectedItem
        {
            get
            {
                if (this._comboBox.Items.Count > 0)
                {
                    return (InnerItem)this._comboBox.SelectedItem;
                }

                return null;
            }
        }

        public void Add(int key, string text)
        {
            this._comboBox.Items.Add(new InnerItem(key, text));
        }

        public int AllValue
        {
            get
            {
                return -999;
            }
        }

        public string GetTextFromKey(int key)
        {
            // The int is boxed as the Hashtable key and matches a stored boxed key by value, so 5
            // finds an entry added as 5. A key never added returns null, and ToString then throws.
            return InnerItem.Values[key].ToString();
        }

        public class InnerItem
        {
            public int Key;
            public string Text;

            public InnerItem(int key, string text)
            {
                this.Key = key;
                this.Text = text;
                if (!Values.ContainsKey(key))
                {
                    Values.Add(key, text);
                }
            }

            public override string ToString()
            {
                return Text;
            }

            public static System.Collections.Hashtable Values = new System.Collections.Hashtable();
        }
    }
}
