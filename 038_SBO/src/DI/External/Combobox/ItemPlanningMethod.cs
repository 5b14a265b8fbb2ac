/*
 * A WinForms drop-down list of planning methods whose chosen entry converts to a DI API
 * BoPlanningSystem value. Fill adds the entries and selects the first one, SelectedItem returns
 * the chosen InnerItem, and InnerItem.GetBoPlanningSystem maps its key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SAPbobsCOM;

namespace SBO.DI.External.Combobox
{
    public class ItemPlanningMethod : UserControl
    {
        private ComboBox _comboBox;
        private readonly Container _components;

        public ItemPlanningMethod()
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

        /// <summary>
        /// Fill appends without clearing, so calling it twice lists each entry twice; call Clear
        /// first. With includeAllOption, the "All" entry comes first and is the one selected.
        /// </summary>
        public void Fill(bool includeAllOption)
        {
            if (includeAllOption)
            {
                _comboBox.Items.Add(new InnerItem(AllValue, "- All Planning Methods -"));
            }

            _comboBox.Items.Add(new InnerItem("N", "None"));
            _comboBox.Items.Add(new InnerItem("M", "MRP"));
            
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
                // Null when the list is empty, for example before Fill or after Clear.
                if (_comboBox.Items.Count <= 0)
                {
                    return null;
                }
                return (InnerItem)_comboBox.SelectedItem;
            }
        }

        public string AllValue
        {
            // Key of the "All" entry; GetBoPlanningSystem throws for it.
            get { return "-999"; }
        }

        private void InitializeComponent()
        {
            _comboBox = new ComboBox();
            this.SuspendLayout();
            // 
            // _comboBox
            // 
            this._comboBox.Anchor = (AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right));
            this._comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._comboBox.Location = new Point(0, 0);
            this._comboBox.Name = "_comboBox";
            this._comboBox.Size = new Size(120, 21);
            this._comboBox.TabIndex = 0;
            this.Controls.Add(this._comboBox);
            this.Name = "ItemPlanningMethod";
            this.Size = new Size(120, 24);
            this.ResumeLayout(false);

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

            public BoPlanningSystem GetBoPlanningSystem()
            {
                // Only the keys "N" and "M" map to a planning system; any other key, including
                // AllValue, throws.
                switch (Key)
                {
                    case "N":
                        return BoPlanningSystem.bop_None;
                    case "M":
                        return BoPlanningSystem.bop_MRP;
                    default:
                        throw new Exception("\"- All Planning Methods -\" is not a valid entry for this method");
                }
            }
        }
    }
}
