/*
 * Wraps a drop-down-list ComboBox in a user control and fills it with projects read from a
 * recordset, each held as an InnerItem that pairs a string key with display text. Fill appends
 * rows without clearing, so Clear must run first when refilling, and SelectedItem hands back the
 * chosen InnerItem so callers can read its Key.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox
{
    public class Project : UserControl
    {		
        private ComboBox _comboBox;
        private readonly Container _components;
		
        public Project()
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
            _comboBox.Size = new Size(104, 21);
            _comboBox.TabIndex = 64;
            // 
            Controls.Add(_comboBox);
            Name = "Projekt";
            Size = new Size(104, 24);
            ResumeLayout(false);
        }

        public void Fill(bool includeAllOption)
        {
            if (includeAllOption)
            {
                _comboBox.Items.Add(new InnerItem(AllValue, "- All projects -"));
            }
            var prjs = DI.B1Recordset.Lists.Projects;

            // Both "code" and "name" are read as strings, so keys keep their text form; the loop
            // ends at EoF.
            while (!prjs.EoF)
            {
                var key = prjs.GetValueAsString("code");
                var value = prjs.GetValueAsString("name");
                _comboBox.Items.Add(new InnerItem(key, value));
                prjs.MoveNext();
            }

            // Index 0 is the 'all' entry when it was requested, otherwise the first project.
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

        public void Add(string key, string text)
        {
            _comboBox.Items.Add(new InnerItem(key, text));
        }

        /// <summary>
        /// A string, unlike the integer AllValue used for payment terms, because project keys here
        /// are strings.
        /// </summary>
        public string AllValue
        {
            get
            {
                return "-999";
            }
        }

        public class InnerItem
        {
            public string Key;
            public string Text;

            public InnerItem(string key, string text)
            {
                Key = key;
                Text = text;
            }

            public override string ToString()
            {
                return Text;
            }
        }
    }
}
