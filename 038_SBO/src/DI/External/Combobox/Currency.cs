/*
 * Drop-down for choosing a currency, filled from the currencies recordset with optional extra
 * entries. Fill can put an entry keyed by AllValue first, leave out the local currency reported by
 * B1BOB, and append a "##" entry after the rows. Every InnerItem records its key and text in one
 * static table shared by all instances, and GetTextFromKey reads that table, so a key can be
 * looked up once any Currency control has created it.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox
{
    public class Currency : UserControl
    {
        private void InitializeComponent()
        {
            this._comboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // _comboBox
            // 
            this._comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboBox.Location = new System.Drawing.Point(0, 0);
            this._comboBox.Name = "_comboBox";
            this._comboBox.Size = new System.Drawing.Size(88, 21);
            this._comboBox.TabIndex = 64;
            // 
            // Valuta
            // 
            this.Controls.Add(this._comboBox);
            this.Name = "Valuta";
            this.Size = new System.Drawing.Size(88, 24);
            this.ResumeLayout(false);

        }


        private ComboBox _comboBox;
        private readonly System.ComponentModel.Container _components;

        public Currency()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _components != null)
                _components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Same as Fill(includeAllOption, true, true), so both the local currency and the "##"
        /// entry are listed.
        /// </summary>
        public void Fill(bool includeAllOption)
        {
            Fill(includeAllOption, true, true);
        }

        public void Fill(bool includeAllOption, bool includeMultiCurrency, bool includeLocalCurrency)
        {
            var bob = new B1BOB();
            string localCurrency = bob.GetLocalCurrency();

            if (includeAllOption)
                _comboBox.Items.Add(new InnerItem(AllValue, "- All Currencies -"));

            B1Recordset currencies = B1Recordset.Lists.Currencies;
            while (!currencies.EoF)
            {
                string key = currencies.GetValueAsString("code");
                string description = currencies.GetValueAsString("name");

                // The local currency is skipped only when includeLocalCurrency is false, by exact
                // key comparison; with local currency "EUR", the "EUR" row is left out.
                if (includeLocalCurrency)
                    _comboBox.Items.Add(new InnerItem(key, description));
                else if (key != localCurrency)
                    _comboBox.Items.Add(new InnerItem(key, description));

                currencies.MoveNext();
            }

            if (includeMultiCurrency)
                _comboBox.Items.Add(new InnerItem("##", "Multivaluta"));

            // Setting SelectedIndex to 0 on an empty list would throw. Because the all entry is
            // added first, it becomes the default selection when it is requested.
            if (_comboBox.Items.Count > 0)
                _comboBox.SelectedIndex = 0;
        }

        public void Clear()
        {
            _comboBox.Items.Clear();
        }

        public InnerItem SelectedItem
        {
            get
            {
                if (_comboBox.Items.Count <= 0) return null;
                return (InnerItem)_comboBox.SelectedItem;
            }
        }

        public void Add(string key, string text)
        {
            _comboBox.Items.Add(new InnerItem(key, text));
        }

        public class InnerItem
        {
            public static Hashtable Values = new Hashtable();

            public string Key;
            public string Text;

            public InnerItem(string key, string text)
            {
                Key = key;
                Text = text;

                // The first text registered for a key wins: a later InnerItem with the same key
                // does not change it, and Clear does not remove entries.
                if (!Values.ContainsKey(key)) Values.Add(key, text);
            }
            
            public override string ToString()
            {
                return Text;
            }
        }

        public string AllValue
        {
            get { return "-999"; }
        }

        public string GetTextFromKey(string key)
        {
            // An unknown key makes the indexer return null and ToString throw.
            return InnerItem.Values[key].ToString();
        }
    }
}
