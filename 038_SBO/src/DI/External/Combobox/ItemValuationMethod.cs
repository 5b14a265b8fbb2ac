/*
 * Lists the item valuation methods moving average, standard and FIFO in a drop-down list and maps
 * the chosen one to a BoInventorySystem. An optional leading "all" entry carries AllValue as key;
 * it can be selected but has no mapping, so GetBoInventorySystem throws for it. Fill adds entries
 * and selects the first, SelectedItem returns it, and Clear must precede a second Fill to avoid
 * duplicates.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using SAPbobsCOM;

namespace SBO.DI.External.Combobox
{
    public class ItemValuationMethod : UserControl
    {
        private ComboBox _comboBox;

        private readonly Container _components;

        public ItemValuationMethod()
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
            if(includeAllOption)
                _comboBox.Items.Add(new InnerItem(AllValue, "- All Item Valueation Methods -"));

            _comboBox.Items.Add(new InnerItem("A", "Moving Avarage"));
            _comboBox.Items.Add(new InnerItem("S", "Standard"));
            _comboBox.Items.Add(new InnerItem("F", "FIFO"));

            // After Fill the first entry is selected: the "all" entry when includeAllOption is
            // true, otherwise moving average.
            if (_comboBox.Items.Count > 0)
                _comboBox.SelectedIndex = 0;
        }

        public void Clear()
        {
            _comboBox.Items.Clear();
        }

        public InnerItem SelectedItem
        {
            // With no entries this returns null rather than casting.
            get { return _comboBox.Items.Count > 0 ? (InnerItem) _comboBox.SelectedItem : null; }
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
            
            // ItemValuationMethod
            Name = "ItemValuationMethod";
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

            public BoInventorySystem GetBoInventorySystem()
            {
                // Keys are case-sensitive single letters matching those added in Fill, so "a"
                // would not match.
                switch (Key)
                {
                    case "A": return BoInventorySystem.bis_MovingAverage;
                    case "S": return BoInventorySystem.bis_Standard;
                    case "F": return BoInventorySystem.bis_FIFO;
                }

                // Reached for AllValue or any unmapped key.
                throw new Exception("\"- All Item Valueation Methods -\" is not a valid entry for this method for this method");
            }
        }
    }
}
