/*
 * A WinForms drop-down that lists price lists read from a B1 recordset, followed by two fixed
 * entries, all keyed by integer. Each InnerItem created also records its key and text in a static
 * table shared by every Pricelist. GetTextFromKey reads that table, so it finds text for any key
 * that any instance has loaded.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox
{
    public class Pricelist : UserControl
    {
        private ComboBox _comboBox;
        private readonly Container _components;

        public Pricelist()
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
                _comboBox.Items.Add(new InnerItem(AllValue, "- All Pricelists -"));
            }
            // Rows are read until EoF; each row's integer "code" becomes the key and its "name"
            // the text.
            var result = B1Recordset.Lists.Pricelists;

            while (!result.EoF)
            {
                var key = result.GetValueAsInteger("code");
                var text = result.GetValueAsString("name");
                _comboBox.Items.Add(new InnerItem(key, text));

                result.MoveNext();
            }

            // The two fixed entries use keys -1 and -2 and come after all recordset rows; they
            // differ from AllValue, which is -999.
            _comboBox.Items.Add(new InnerItem(-1, "Last Purchase Price"));
            _comboBox.Items.Add(new InnerItem(-2, "Last Calculated Price"));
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
            // The key must already have been used by some InnerItem; otherwise the table returns
            // null and ToString throws NullReferenceException.
            return InnerItem.Values[key].ToString();
        }

        public void SelectByKey(int key)
        {
            // Selects the first item with the key; if none matches, the current selection stays
            // unchanged.
            foreach (var item in _comboBox.Items)
            {
                if (((InnerItem)item).Key == key)
                {
                    _comboBox.SelectedItem = item;
                    return;
                }
            }
        }

        public class InnerItem
        {
            public int Key;
            public string Text;

            public InnerItem(int key, string text)
            {
                Key = key;
                Text = text;

                // The first text stored for a key is kept; later items with the same key do not
                // overwrite it.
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
