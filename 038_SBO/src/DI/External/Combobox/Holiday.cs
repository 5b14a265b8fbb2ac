/*
 * A WinForms user control with a drop-down-only combo box listing holidays by name, keyed by code.
 * Fill can add an "all" entry keyed "-999", then appends each row of B1Recordset.Lists.Holidays
 * and selects the first entry. SelectedItem hands back the chosen InnerItem. Unlike Country,
 * ItemGroup and TaxGroupSales, its InnerItem keeps no shared key-to-text table.
 */
using SBO.DI;

namespace SBO.DI.External.Combobox
{
    public class Holiday : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.ComboBox _comboBox;

        private readonly System.ComponentModel.Container _components;

        public Holiday()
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
            this._comboBox.Size = new System.Drawing.Size(88, 21);
            this._comboBox.TabIndex = 64;
            // 
            // Helligdag
            // 
            this.Controls.Add(this._comboBox);
            this.Name = "Helligdag";
            this.Size = new System.Drawing.Size(88, 24);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Appends to what is already listed; call Clear first to reload, or each holiday appears
        /// again.
        /// </summary>
        public void Fill(bool includeAllOption)
        {
            if (includeAllOption)
            {
                this._comboBox.Items.Add(new InnerItem(AllValue, "- Alle Holidays -"));
            }

            var rs = B1Recordset.Lists.Holidays;
            while (!rs.EoF)
            {
                string key = rs.GetValueAsString("code");
                string text = rs.GetValueAsString("name");
                this._comboBox.Items.Add(new InnerItem(key, text));
                rs.MoveNext();
            }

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
                // Null for an empty list. Also null if entries were only added through Add, since
                // only Fill sets SelectedIndex.
                if (this._comboBox.Items.Count > 0)
                {
                    return (InnerItem)this._comboBox.SelectedItem;
                }

                return null;
            }
        }

        public void Add(string key, string text)
        {
            this._comboBox.Items.Add(new InnerItem(key, text));
        }

        public string AllValue
        {
            get
            {
                return "-999";
            }
        }

        /// <summary>
        /// Key carries the row's code and Text the shown name, because the combo box displays each
        /// item's ToString.
        /// </summary>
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
        }
    }
}
