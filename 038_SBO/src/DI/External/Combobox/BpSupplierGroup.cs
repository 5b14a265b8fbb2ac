using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox
{
    /// <summary>
    /// Summary description for Leverandørgruppe.
    /// </summary>
    public class BpSupplierGroup : UserControl
    {
        private ComboBox _comboBox;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private readonly Container _components;

        /// <summary>
        /// Initializes a new instance of the <see cref="BpSupplierGroup" /> class.
        /// </summary>
        public BpSupplierGroup()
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

        # region Component Designer generated code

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
            _comboBox.Location = new Point(0, 0);
            _comboBox.Name = "_comboBox";
            _comboBox.Size = new Size(104, 21);
            _comboBox.TabIndex = 64;
            Controls.Add(_comboBox);
            // 
            // Leverandørgruppe
            // 
            Name = "Leverandørgruppe";
            Size = new Size(104, 24);
            ResumeLayout(false);
        }

        # endregion

        /// <summary>
        /// Fills the ComboBox with supplier groups
        /// </summary>
        /// <param name="includeAllOption">if set to <c>true</c> [include all option].</param>
        public void Fill(bool includeAllOption)
        {
            if (includeAllOption == true)
                _comboBox.Items.Add(new InnerItem(AllValue, "- All Supplier Groups -"));

            B1Recordset recordset = B1Recordset.Lists.SupplierGroups;
            while (!recordset.EoF)
            {
                // Codes are read as integers here, unlike DunningTerm, so keys in Values are boxed
                // ints.
                int key = recordset.GetValueAsInteger("code");
                string text = recordset.GetValueAsString("name");
                _comboBox.Items.Add(new InnerItem(key, text));
                recordset.MoveNext();
            }

            // Selects the All entry if one was added, otherwise the first supplier group.
            if (_comboBox.Items.Count > 0) _comboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Clears the ComboBox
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
        /// Adds a InnerItem to the ComboBox
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="text">The text.</param>
        public void Add(int key, string text)
        {
            _comboBox.Items.Add(new InnerItem(key, text));
        }

        /// <summary>
        /// Get the value with the All option (-999)
        /// </summary>
        public int AllValue
        {
            get { return -999; }
        }

        /// <summary>
        /// The key for the accompanying text
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetTextFromKey(int key)
        {
            // There is no guard here. An unknown key throws a NullReferenceException, unlike
            // DunningTerm's version.
            return InnerItem.Values[key].ToString();
        }

        #region Nested type: InnerItem

        /// <summary>
        /// The inner items innsert into the combobox
        /// </summary>
        public class InnerItem
        {
            /// <summary>
            /// Used to store the text related to a unique id
            /// </summary>
            public static Hashtable Values = new Hashtable();

            /// <summary>
            /// The unique key
            /// </summary>
            public int Key;

            /// <summary>
            /// Text on the item
            /// </summary>
            public string Text;

            /// <summary>
            /// Initializes a new instance of the <see cref="InnerItem" /> class.
            /// </summary>
            /// <param name="key">The key.</param>
            /// <param name="text">The text.</param>
            public InnerItem(int key, string text)
            {
                Key = key;
                Text = text;

                // The Hashtable compares boxed ints by value. The first text seen for a key is
                // kept for every control instance.
                if (!Values.ContainsKey(key))
                    Values.Add(key, text);
            }

            /// <summary>
            /// Return text of the item, used for display in combobox
            /// </summary>
            /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
            public override string ToString()
            {
                return Text;
            }
        }

        # endregion
    }
}
