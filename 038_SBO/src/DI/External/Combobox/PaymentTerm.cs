/*
 * Wraps a drop-down-list ComboBox in a user control and fills it with payment terms read from a
 * recordset, each held as an InnerItem that pairs an integer key with display text. Fill appends
 * rows without clearing, so Clear must run first when refilling. Every InnerItem also records its
 * key and text in one static table shared by all instances, and GetTextFromKey reads that table.
 */
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox
{
    public class PaymentTerm : UserControl
    {		
        private ComboBox _comboBox;
        private readonly Container _components;
		
        public PaymentTerm()
        {
            InitializeComponent();
        }
		
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_components != null)
                {
                    _components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
		
        private void InitializeComponent()
        {
            _comboBox = new ComboBox();
            SuspendLayout();
            // 
            // _comboBox
            // 
            _comboBox.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            _comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboBox.Location = new Point(0, 0);
            _comboBox.Name = "_comboBox";
            _comboBox.Size = new Size(112, 21);
            _comboBox.TabIndex = 64;
            // 
            Controls.Add(_comboBox);
            Name = "BetalingsBetingelser";
            Size = new Size(112, 24);
            ResumeLayout(false);
        }
#endregion

        public void Fill(bool includeAllOption)
        {
            if (includeAllOption)
            {
                _comboBox.Items.Add(new InnerItem(AllValue, "- All Payment terms -"));
            }

            var pts = DI.B1Recordset.Lists.PaymentTerms;

            // Reads rows until EoF, taking the integer "code" as the key and "name" as the text;
            // MoveNext after each add is what advances the loop.
            while (!pts.EoF)
            {
                var key = pts.GetValueAsInteger("code");
                var value = pts.GetValueAsString("name");
                _comboBox.Items.Add(new InnerItem(key, value));
                pts.MoveNext();
            }

            // Selects index 0, which is the 'all' entry when it was requested and otherwise the
            // first payment term; an empty list keeps no selection.
            if (_comboBox.Items.Count > 0)
            {
                _comboBox.SelectedIndex = 0;
            }
        }

        public void Clear()
        {
            _comboBox.Items.Clear();
        }


        /// <summary>
        /// Returns null for an empty list, and also when the list has items but nothing is
        /// selected.
        /// </summary>
        public InnerItem SelectedItem
        {
            get
            {
                if (_comboBox.Items.Count > 0)
                {
                    return _comboBox.SelectedItem as InnerItem;
                }
                else
                {
                    return null;
                }
            }
        }

        public void Add(int key,string text)
        {
            _comboBox.Items.Add(new InnerItem(key,text));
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
                // The first text seen for a key is kept; later items with the same key do not
                // replace it in the shared table.
                if(!Values.ContainsKey(key))
                    Values.Add(key, text);
            }

            public override string ToString()
            {
                return Text;
            }
        }
    }
}
