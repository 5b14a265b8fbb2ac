/*
 * Offers a drop-down list of VAT status choices (liable, exempted, EC), optionally headed by an
 * "all" entry, and turns the chosen entry into a BoVatStatus. A caller runs Fill, reads
 * SelectedItem, and calls GetBoVatStatus on it only when its Key differs from AllValue, since that
 * key has no mapping.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using SAPbobsCOM;

namespace SBO.DI.External.Combobox
{
    public class BpMomsStatus : UserControl
    {
        private ComboBox _comboBox;

        private readonly Container _components;

        public BpMomsStatus()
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

        public void Fill(bool includeAllOption)
        {
            // Fill appends without clearing, so calling it twice lists every entry twice; call
            // Clear first when refilling.
            if (includeAllOption)
                _comboBox.Items.Add(new InnerItem(AllValue, "- All Types -"));
            
            _comboBox.Items.Add(new InnerItem("Y", "Liable"));
            _comboBox.Items.Add(new InnerItem("N", "Excempted"));
            _comboBox.Items.Add(new InnerItem("E", "EC"));

            // Selecting index 0 makes the "all" entry the default when it was added, otherwise
            // "Liable".
            if (_comboBox.Items.Count > 0)
                _comboBox.SelectedIndex = 0;
        }

        public void Clear()
        {
            _comboBox.Items.Clear();
        }

        public InnerItem SelectedItem
        {
            // Returns null on an empty list; the DropDownList style stops typed text, so a
            // non-null result is one of the added entries.
            get { return _comboBox.Items.Count > 0 ? (InnerItem)_comboBox.SelectedItem : null; }
        }

        public string AllValue
        {
            get { return "-999"; }
        }

        #region Private methods

        private void InitializeComponent()
        {
            _comboBox = new ComboBox();
            SuspendLayout();
            
            // _comboBox
            _comboBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            _comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboBox.Location = new System.Drawing.Point(0, 0);
            _comboBox.Name = "_comboBox";
            _comboBox.Size = new System.Drawing.Size(120, 21);
            _comboBox.TabIndex = 0;
            Controls.Add(_comboBox);
            
            // BpMomsStatus
            Name = "BpMomsStatus";
            Size = new System.Drawing.Size(120, 24);
            ResumeLayout(false);
        }

        #endregion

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

            public BoVatStatus GetBoVatStatus()
            {
                switch (Key)
                {
                    case "Y":
                        return BoVatStatus.vLiable;
                    case "N":
                        return BoVatStatus.vExempted;
                    case "E":
                        return BoVatStatus.vEC;
                }

                // Any key other than Y, N or E, including AllValue, ends here.
                throw new Exception("\"- All types -\" is not a valid entry for this method for this method");
            }
        }
    }
}
