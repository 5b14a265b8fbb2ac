/*
 * A WinForms user control listing sales tax groups in a drop-down-only combo box, keyed by code
 * and shown by name. Fill can add an "all" entry keyed "-999", then appends each row of
 * B1Recordset.Lists.TaxGroupsSales and selects the first. Each InnerItem stores its key and text
 * in a static table shared by all TaxGroupSales controls, which GetTextFromKey reads.
 */
using SBO.DI;

namespace SBO.DI.External.Combobox
{
    public class TaxGroupSales : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.ComboBox _comboBox;

        private readonly System.ComponentModel.Container _components;

        public TaxGroupSales()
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

        /// <summary>
        /// Appends without clearing first, so a second Fill lists each tax group again; call Clear
        /// to reload.
        /// </summary>
        public void Fill(bool includeAllOption)
        {
            if (includeAllOption)
            {
                this._comboBox.Items.Add(new InnerItem(this.AllValue, "- All Taxgroups -"));
            }

            var rs = B1Recordset.Lists.TaxGroupsSales;
            while (!rs.EoF)
            {
                string key = rs.GetValueAsString("code");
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
                // Returns null for an empty list. Entries added only through Add leave no
                // selection, so it also returns null then.
                if (this._comboBox.Items.Count > 0)
                {
                    return (InnerItem)this._comboBox.SelectedItem;
                }

                return null;
            }
        }

        public void Add(string key, string text)
        {
            this._comboBox.Items.Add(new InnerItem(key, text));
        }

        public string AllValue
        {
            get
            {
                return "-999";
            }
        }

        public string GetTextFromKey(string key)
        {
            // The static table outlives Clear and spans instances, so a key loaded by any
            // TaxGroupSales control is found. An unknown key gives null, and ToString then throws.
            return InnerItem.Values[key].ToString();
        }

        public class InnerItem
        {
            public string Key;
            public string Text;

            public InnerItem(string key, string text)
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
