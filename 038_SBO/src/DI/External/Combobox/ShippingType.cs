/*
 * A Windows Forms user control wrapping a drop-down-list ComboBox that shows shipping types from
 * B1Recordset.Lists.ShippingTypes. Each entry is an InnerItem pairing an integer key with display
 * text. Fill can put an "all" entry keyed by AllValue first, then selects the first entry.
 * SelectedItem returns the chosen InnerItem, or null when the list is empty.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox
{
    public class ShippingType : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.ComboBox _comboBox;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private readonly Container _components;

        public ShippingType()
        {
            //
            // Required for Windows.Forms Class Composition Designer support
            //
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

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _comboBox = new ComboBox();
            SuspendLayout();
            // 
            // _comboBox
            // 
            _comboBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            _comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboBox.Location = new Point(0, 0);
            _comboBox.Name = "_comboBox";
            _comboBox.Size = new Size(96, 21);
            _comboBox.TabIndex = 64;
            // 
            // Forsendelsesart
            // 
            Controls.Add(_comboBox);
            Name = "Forsendelsesart";
            Size = new Size(96, 24);
            ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Items are appended without clearing, so calling Fill twice lists every type twice unless
        /// Clear is called in between.
        /// </summary>
        public void Fill(bool includeAllOption)
        {
            if (includeAllOption)
            {
                _comboBox.Items.Add(new InnerItem(AllValue, "- All shipping types -"));
            }

            // Rows are read until EoF, taking the "code" column as the integer key and the "name"
            // column as the display text.
            var rst = B1Recordset.Lists.ShippingTypes;
            while (!rst.EoF)
            {
                var code = rst.GetValueAsInteger("code");
                var name = rst.GetValueAsString("name");
                _comboBox.Items.Add(new InnerItem(code, name));
                rst.MoveNext();
            }

            if (_comboBox.Items.Count > 0)
            {
                // Selecting index 0 picks the "all" entry when it was requested, and otherwise the
                // first shipping type.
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
                // When items exist but nothing is selected, the cast of a null SelectedItem also
                // yields null.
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

        /// <summary>
        /// -999 is the key given to the "all" entry, so callers can compare SelectedItem.Key
        /// against this value.
        /// </summary>
        public int AllValue
        {
            get { return -999; }
        }

        public class InnerItem
        {
            public int Key;
            public string Text;

            public InnerItem(int key, string text)
            {
                Key = key;
                Text = text;
            }

            /// <summary>
            /// The ComboBox shows each entry by calling ToString, so this Text is what the user
            /// sees.
            /// </summary>
            public override string ToString()
            {
                return Text;
            }
        }
    }
}
