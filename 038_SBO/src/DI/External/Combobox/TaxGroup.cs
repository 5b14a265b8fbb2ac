/*
 * Shows tax groups in a drop-down-only ComboBox inside a WinForms UserControl. Fill reads code and
 * name from B1Recordset.Lists.TaxGroupsEu, optionally after an "all" entry keyed AllValue (-999),
 * and wraps each row in an InnerItem whose ToString is the shown text. Each InnerItem also records
 * its key and text in a Hashtable static to TaxGroup.InnerItem, read by GetTextFromKey.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox
{
    public class TaxGroup : UserControl
    {
        private readonly Container _components;
        private ComboBox _comboBox;

        public TaxGroup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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

            _comboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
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

            // Each row's "code" is read as an integer key and "name" as the text; the loop ends at
            // EoF.
            B1Recordset rs = B1Recordset.Lists.TaxGroupsEu;
            while (!rs.EoF)
            {
                int code = rs.GetValueAsInteger("code");
                string name = rs.GetValueAsString("name");
                _comboBox.Items.Add(new InnerItem(code, name));
                rs.MoveNext();
            }

            if (_comboBox.Items.Count > 0)
            {
                // Runs only when something was added, because setting index 0 on an empty ComboBox
                // throws ArgumentOutOfRangeException.
                _comboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Clear the combobox of its items
        /// </summary>
        public void Clear()
        {
            // Removes only the visible items; InnerItem.Values keeps its keys, so GetTextFromKey
            // still resolves them.
            _comboBox.Items.Clear();
        }

        public InnerItem SelectedItem
        {
            get
            {
                if (_comboBox.Items.Count > 0)
                {
                    return (InnerItem)_comboBox.SelectedItem;
                }
                return null;
            }
        }

        public void Add(int key, string text)
        {
            _comboBox.Items.Add(new InnerItem(key, text));
        }

        public int AllValue
        {
            get { return -999; }
        }

        public string GetTextFromKey(int key)
        {
            return InnerItem.Values[key].ToString();
        }

        public class InnerItem
        {
            public int Key;
            public string Text;
            public static Hashtable Values = new Hashtable();

            public InnerItem(int key, string text)
            {
                Key = key;
                Text = text;

                // The first text stored for a key wins; a later InnerItem with that key leaves
                // Values unchanged.
                if (!Values.ContainsKey(key))
                {
                    Values.Add(key, text);
                }
            }

            public override string ToString()
            {
                return Text;
            }
        }
    }
}
