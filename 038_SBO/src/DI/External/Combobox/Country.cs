/*
 * A WinForms user control with a drop-down-only combo box of countries, each shown by name and
 * keyed by code. Fill can put an "all" entry keyed "-999" first, then appends each row of
 * B1Recordset.Lists.Countries and selects the first entry. Every InnerItem also records its key
 * and text in a static table shared by all Country controls, which GetTextFromKey reads.
 */
using SBO.DI;

namespace SBO.DI.External.Combobox
{
    public class Country : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.ComboBox _comboBox;

        private readonly System.ComponentModel.Container _components;

        public Country()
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
            this._comboBox.Size = new System.Drawing.Size(88, 21);
            this._comboBox.TabIndex = 64;
            // 
            // Land
            // 
            this.Controls.Add(this._comboBox);
            this.Name = "Land";
            this.Size = new System.Drawing.Size(88, 24);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Appends without clearing, so calling Fill twice lists every country twice; call Clear
        /// first to refill.
        /// </summary>
        public void Fill(bool includeAllOption)
        {
            if (includeAllOption)
            {
                this._comboBox.Items.Add(new InnerItem(AllValue, "- Alle Countries -"));
            }

            var rs = B1Recordset.Lists.Countries;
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
                // An empty list gives null. With items but none selected, as after only Add calls,
                // the cast of a null selection also gives null.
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
            // Looks up the static table, so it finds keys from any Country control and from items
            // already cleared. An unknown key yields null, and ToString then throws
            // NullReferenceException.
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
                // The first text per key wins; a later item with the same key leaves the earlier
                // text in Values.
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
