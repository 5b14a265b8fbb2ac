using System;
using System.ComponentModel;
using System.Windows.Forms;
using SAPbobsCOM;

namespace SBO.DI.External.Combobox
{
    /// <summary>
    /// A drop-down with a fixed Buy/Make list, plus an optional All entry, that maps to the DI
    /// procurement method.
    /// </summary>
    public class ItemProcurementMethod : UserControl
    {
        # region Construct, Designer & Dispose

        private ComboBox _comboBox;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private readonly Container _components;

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemProcurementMethod" /> class.
        /// </summary>
        public ItemProcurementMethod()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        // Clean up any resources being used.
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

        # endregion

        /// <summary>
        /// Fill in available Procurement Methods
        /// </summary>
        /// <param name="includeAllOption">if set to <c>true</c> [include all option].</param>
        public void Fill(bool includeAllOption)
        {
            if (includeAllOption)
                _comboBox.Items.Add(new InnerItem(AllValue, "- All Procurement Methods -"));

            // Hard-coded entries. The keys "B" and "M" must match the switch in
            // GetBoProcurementMethod.
            _comboBox.Items.Add(new InnerItem("B", "Buy"));
            _comboBox.Items.Add(new InnerItem("M", "Make"));

            // Always true at this point, since at least the Buy and Make entries were just added.
            if (_comboBox.Items.Count > 0) _comboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Clear all items from ComboBox
        /// </summary>
        public void Clear()
        {
            _comboBox.Items.Clear();
        }

        /// <summary>
        /// Gets the active InnerItem from the ComboBox
        /// </summary>
        public InnerItem SelectedItem
        {
            get
            {
                if (_comboBox.Items.Count > 0) return (InnerItem)_comboBox.SelectedItem;
                return null;
            }
        }

        /// <summary>
        /// Get the value with the All option (-999)
        /// </summary>
        public string AllValue
        {
            get { return "-999"; }
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _comboBox = new ComboBox();
            SuspendLayout();
            // 
            // comboBox
            // 
            _comboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboBox.Location = new System.Drawing.Point(0, 0);
            _comboBox.Name = "_comboBox";
            _comboBox.Size = new System.Drawing.Size(119, 21);
            _comboBox.TabIndex = 0;
            Controls.Add(_comboBox);
            // 
            // ItemPlanningMethod
            // 
            Name = "ItemPlanningMethod";
            Size = new System.Drawing.Size(119, 24);
            ResumeLayout(false);
        }

        # region InnerItem

        /// <summary>
        /// Unlike the other comboboxes, this InnerItem keeps no static key-to-text table.
        /// </summary>
        public class InnerItem
        {
            /// <summary>
            /// The unique key
            /// </summary>
            public string Key;

            /// <summary>
            /// Text on the item
            /// </summary>
            public string Text;

            /// <summary>
            /// Initializes a new instance of the <see cref="InnerItem" /> class.
            /// </summary>
            /// <param name="key">The key.</param>
            /// <param name="text">The text.</param>
            public InnerItem(string key, string text)
            {
                Key = key;
                Text = text;
            }

            /// <summary>
            /// Return text of the item, used for display in combobox
            /// </summary>
            /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
            public override string ToString()
            {
                return Text;
            }

            /// <summary>
            /// Maps the key to the DI enum. The All key, or any other key, throws instead of
            /// returning a value.
            /// </summary>
            public BoProcurementMethod GetBoProcurementMethod()
            {
                switch (Key)
                {
                    case "B":
                        return BoProcurementMethod.bom_Buy;
                    case "M":
                        return BoProcurementMethod.bom_Make;
                }

                throw new Exception("\"- All Procurement Methods -\" is not a valid entry for this method");
            }
        }

        # endregion
    }
}
