/*
 * A WinForms user control offering the two item management methods in a drop-down-only combo box,
 * with keys "A" and "R" fixed in code rather than read from the database. Fill can add an "all"
 * entry keyed "-999" and selects the first entry. The chosen InnerItem converts its key to the DI
 * API BoManageMethod value through GetBoManageMethod.
 */
using System;
using SAPbobsCOM;

namespace SBO.DI.External.Combobox
{
    public class ItemManagementMethod : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.ComboBox _comboBox;

        private readonly System.ComponentModel.Container _components;

        public ItemManagementMethod()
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

        /// <summary>
        /// Appends to the current list; calling it twice without Clear repeats both entries.
        /// </summary>
        public void Fill(bool includeAllOption)
        {

            if (includeAllOption)
            {
                this._comboBox.Items.Add(new InnerItem(AllValue, "- All Item Management Methods -"));
            }

            this._comboBox.Items.Add(new InnerItem("A", "On Every Transaction"));
            this._comboBox.Items.Add(new InnerItem("R", "On Release Only"));
            if (this._comboBox.Items.Count > 0)
            {
                this._comboBox.SelectedIndex = 0;
            }
        }

        public void Clear()
        {
            this._comboBox.Items.Clear();
        }

        public InnerItem SelectedItem
        {
            get
            {
                if (this._comboBox.Items.Count > 0)
                {
                    return (InnerItem)this._comboBox.SelectedItem;
                }
                // Null when the list is empty, for example after Clear.
                return null;
            }
        }

        public string AllValue
        {
            get
            {
                return "-999";
            }
        }

        private void InitializeComponent()
        {
            this._comboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // _comboBox
            // 
            this._comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right));
            this._comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboBox.Location = new System.Drawing.Point(0, 0);
            this._comboBox.Name = "_comboBox";
            this._comboBox.Size = new System.Drawing.Size(120, 21);
            this._comboBox.TabIndex = 0;
            // 
            // ItemManagementMethod
            // 
            this.Controls.Add(this._comboBox);
            this.Name = "ItemManagementMethod";
            this.Size = new System.Drawing.Size(120, 24);
            this.ResumeLayout(false);

        }

        public class InnerItem
        {
            public string Key;
            public string Text;

            public InnerItem(string key, string text)
            {
                this.Key = key;
                this.Text = text;
            }

            public override string ToString()
            {
                return Text;
            }

            public BoManageMethod GetBoManageMethod()
            {
                // Only "A" and "R" map. The "all" entry's key "-999", or any other key, falls to
                // the default and throws, so check for AllValue before calling this.
                switch (Key)
                {
                    case "A":
                        return BoManageMethod.bomm_OnEveryTransaction;
                    case "R":
                        return BoManageMethod.bomm_OnReleaseOnly;
                    default:
                        throw new Exception("\"- All Item Management Method -\" is not a valid entry for this method");
                }
            }
        }
    }
}
