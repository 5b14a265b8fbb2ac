/*
 * Wraps a drop-down-only combo box in a user control offering the three item G/L account methods:
 * warehouse, item group and item level. An all-methods entry can optionally be placed first.
 * Callers run Fill to load the entries and read SelectedItem. GetBoGlMethods then turns the
 * entry's one-letter key into a SAP Business One BoGLMethods value. The all entry carries the
 * AllValue key, which that conversion rejects.
 */
using System;
using SAPbobsCOM;

namespace SBO.DI.External.Combobox
{
    public class ItemGlMethod : System.Windows.Forms.UserControl
    {
        #region Modules
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private readonly System.ComponentModel.Container _components;                  
        #endregion
        #region Class Declaration
        /// <summary>
        /// A list entry pairing a one-letter key with display text; the combo box shows Text
        /// because ToString returns it.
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
            /// <summary>
            /// Maps the key to the SDK enum: W gives glm_WH, C gives glm_ItemClass, and L gives
            /// glm_ItemLevel. Any other key, including the AllValue "-999", throws, so check for
            /// the all entry before calling.
            /// </summary>
            public BoGLMethods GetBoGlMethods()
            {
                switch (Key)
                {
                    case "W": return BoGLMethods.glm_WH;
                    case "C": return BoGLMethods.glm_ItemClass;
                    case "L": return BoGLMethods.glm_ItemLevel;

                    default: throw new Exception("\"- All GL Methods -\" is not a valid entry for this method for this method");
                }
            }
        }
        #endregion

        #region Construction and Destroying Region
        public ItemGlMethod()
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
            this._comboBox.Size = new System.Drawing.Size(118, 21);
            this._comboBox.TabIndex = 0;
            
            this.Controls.Add(this._comboBox);
            // 
            // ItemGLMethod
            // 
            this.Name = "ItemGLMethod";
            this.Size = new System.Drawing.Size(120, 24);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Appends entries without removing existing ones, so call Clear before refilling or the
        /// list repeats. With includeAllOption true there are four entries and index 0 selects the
        /// all entry; otherwise there are three and Warehouse is selected.
        /// </summary>
        public void Fill(bool includeAllOption)
        {
            #region All Options
            if (includeAllOption)
                _comboBox.Items.Add(new InnerItem(AllValue, "- All G/L Methods -"));
            #endregion

            _comboBox.Items.Add(new InnerItem("W", "Warehouse"));
            _comboBox.Items.Add(new InnerItem("C", "Item Group"));
            _comboBox.Items.Add(new InnerItem("L", "Item Level"));

            if (_comboBox.Items.Count > 0)
                _comboBox.SelectedIndex = 0;
        }

        public void Clear()
        {
            _comboBox.Items.Clear();
        }

        #region Properties
        /// <summary>
        /// Returns null while the list is empty, for example before Fill or after Clear; otherwise
        /// it casts the selected entry back to InnerItem.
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
        /// The key given to the all entry; compare SelectedItem.Key with it to tell that no single
        /// method was chosen.
        /// </summary>
        public string AllValue
        {
            get { return "-999"; }
        }
        #endregion

    }
}
