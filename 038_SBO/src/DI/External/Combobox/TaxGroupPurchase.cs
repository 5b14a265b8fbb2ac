/*
 * A WinForms drop-down that lists tax groups read from a B1 recordset, keyed by string. Fill adds
 * an optional "All" entry and one entry per row, then selects the first. Each InnerItem also
 * records its key and text in a static table shared by all instances, which GetTextFromKey reads.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace SBO.DI.External.Combobox
{
    public class TaxGroupPurchase : UserControl
    {
        private ComboBox _comboBox;
        private readonly Container _components;

        public TaxGroupPurchase()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_components != null)
                    _components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _comboBox = new ComboBox();
            SuspendLayout();
            // 
            // _comboBox
            // 
            _comboBox.Anchor = ((AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Left)
                                                 | AnchorStyles.Right)));
            _comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboBox.Location = new Point(0, 0);
            _comboBox.Name = "_comboBox";
            _comboBox.Size = new Size(128, 21);
            _comboBox.TabIndex = 64;
            Controls.Add(_comboBox);
            Name = "Prisliste";
            Size = new Size(128, 24);
            ResumeLayout(false);
        }

        public void Fill(bool includeAllOption)
        {
            if (includeAllOption)
            {
                _comboBox.Items.Add(new InnerItem(AllValue, "- All Taxgroups -"));
            }
            // Each row supplies a string "code" key and a "name" text; no fixed entries are
            // appended after the rows.
            var result = B1Recordset.Lists.TaxGroupsEu;

            while (!result.EoF)
            {
                var key =  result.GetValueAsString("code");
                var text = result.GetValueAsString("name");
                _comboBox.Items.Add(new InnerItem(key, text));

                result.MoveNext();
            }

            // With an empty recordset and no "All" entry, the list stays empty and SelectedItem
            // returns null.
            if (_comboBox.Items.Count > 0)
            {
                _comboBox.SelectedIndex = 0;
            }
        }

        public void Clear()
        {
            _comboBox.Items.Clear();
        }

        public InnerItem SelectedItem
        {
            get
            {
                if (_comboBox.Items.Count <= 0)
                {
                    return null;
                }
                return (InnerItem)_comboBox.SelectedItem;
            }
        }

        public void Add(string key, string text)
        {
            _comboBox.Items.Add(new InnerItem(key, text));
        }

        public string AllValue
        {
            get { return "-999"; }
        }

        public string GetTextFromKey(string key)
        {
            // Throws NullReferenceException for a key no InnerItem has used, because the table
            // returns null for it.
            return InnerItem.Values[key].ToString();
        }

        public class InnerItem
        {
            public string Key;
            public string Text;

            public InnerItem(string key, string text)
            {
                Key = key;
                Text = text;

                // The first text per key wins, and the table is shared across every
                // TaxGroupPurchase.
                if (!Values.ContainsKey(key))
                {
                    Values.Add(key, text);
                }
            }

            public override string ToString()
            {
                return Text;
            }

            public static Hashtable Values = new Hashtable();
        }
    }
}
