/*
 * Provides a user control around a drop-down-only combo box listing the SAP Business One item
 * types Items, Labor and Travel. An all-types entry can optionally come first. Fill loads the
 * entries and SelectedItem returns the chosen one. GetItemTypeEnum converts its one-letter key to
 * an ItemTypeEnum value and throws for the all entry's AllValue key.
 */
using System;
using SAPbobsCOM;

namespace SBO.DI.External.Combobox
{
    public class ItemType : System.Windows.Forms.UserControl
    {
        #region Modules
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private readonly System.ComponentModel.Container _components;       
        #endregion
        #region Class Declaration
        /// <summary>
        /// A list entry with a one-letter key and display text; ToString returns Text so the combo
        /// box shows it.
        /// </summary>
        public class InnerItem
        {
            public string Key, Text;

            public InnerItem(string key, string text)
            {
                Key = key;  Text = text;
            }

            public override string ToString()
            {
                return Text;
            }

            public ItemTypeEnum GetItemTypeEnum()
            {
                switch (Key)
                {
                    case "I": return ItemTypeEnum.itItems;
                    case "L": return ItemTypeEnum.itLabor;
                    case "T": return ItemTypeEnum.itTravel;
                    default: throw new Exception("\"- All ItemTypes -\" is not a valid entry for this method");
                }
            }
        }
        #endregion

        #region Construction and Destroying Region
        public ItemType()
        {
            //
            // Required for Windows.Forms Class Composition Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(_components != null)
                    _components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion
        private System.Windows.Forms.ComboBox _comboBox;

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._comboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // _comboBox
            // 
            this._comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
            this._comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboBox.Location = new System.Drawing.Point(0, 0);
            this._comboBox.Name = "_comboBox";
            this._comboBox.Size = new System.Drawing.Size(120, 21);
            this._comboBox.TabIndex = 0;
            
            
            this.Controls.Add(this._comboBox);
            // 
            // ItemType
            // 
            this.Name = "ItemType";
            this.Size = new System.Drawing.Size(120, 24);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Adds to whatever is already listed, so Clear must run before a second Fill to avoid
        /// duplicates. Index 0 is selected: the all entry when includeAllOption is true, otherwise
        /// Items.
        /// </summary>
        public void Fill(bool includeAllOption)
        {
            #region All Options
            if (includeAllOption)
                _comboBox.Items.Add(new InnerItem(AllValue, "- All Item Types -"));
            #endregion

            _comboBox.Items.Add(new InnerItem("I", "Items"));
            _comboBox.Items.Add(new InnerItem("L", "Labor"));
            _comboBox.Items.Add(new InnerItem("T", "Travel"));

            if (_comboBox.Items.Count > 0)
                _comboBox.SelectedIndex = 0;
        }

        public void Clear()
        {
            _comboBox.Items.Clear();
        }

        #region Properties
        /// <summary>
        /// Yields null when nothing has been loaded; otherwise it returns the selected entry cast
        /// to InnerItem.
        /// </summary>
        public InnerItem SelectedItem
        {
            get
            {
                if (_comboBox.Items.Count > 0)
                    return (InnerItem)_comboBox.SelectedItem;

                return null;
            }
        }
        /// <summary>
        /// The key of the all entry, used to recognise that every item type was chosen.
        /// </summary>
        public string AllValue
        {
            get { return "-999"; }
        }
        #endregion
   }
}
