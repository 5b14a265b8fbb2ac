/*
 * A user control wrapping one drop-down-list combobox of payment methods. Fill can add an "all"
 * entry first, then queries OPYM filtered by direction and adds each code and description as an
 * InnerItem before selecting the first entry. InnerItem also records every key and text in a
 * static table that GetTextFromKey reads, and that table is shared by all instances.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox
{
    /// <summary>
    /// Combobox listing the payment methods.
    /// </summary>
    public class PaymentMethod : UserControl
    {
        #region Fields Methods Insertables

        private ComboBox _comboBox;

        private readonly System.ComponentModel.Container _components;

        public PaymentMethod()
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

        #endregion

        #region Component Designer Methods

        private void InitializeComponent()
        {
            this._comboBox = new ComboBox();

            this.SuspendLayout();

            this._comboBox.Anchor =  AnchorStyles.Top| AnchorStyles.Left | AnchorStyles.Right;
            this._comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._comboBox.Location = new System.Drawing.Point(0, 0);
            this._comboBox.Name = "_comboBox";
            this._comboBox.Size = new System.Drawing.Size(88, 21);
            this._comboBox.TabIndex = 64;
            // 
            // Valuta
            // 
            this.Controls.Add(this._comboBox);
            this.Name = "Valuta";
            this.Size = new System.Drawing.Size(88, 24);
            this.ResumeLayout(false);
        }

        #endregion

        #region Methods

        public void Fill(bool includeAllOption, bool incommingMethod, bool outgoingMethod)
        {
            if (includeAllOption)
            {
                // The "all" entry is added before the query rows, so it sits at index 0 and
                // becomes the default selection.
                this._comboBox.Items.Add(new InnerItem(this.AllValue, "- All payment methods -"));    
            }
            
            string usedFilter = string.Empty;

            // A filter is applied only when exactly one direction is wanted. Both true leaves the
            // filter empty and lists every method. Both false throws before any query runs, but
            // after the optional "all" entry has already been added.
            if (!incommingMethod || !outgoingMethod)
            {
                if (incommingMethod)
                {
                    usedFilter = "WHERE Type = 'I'";
                }
                else if (outgoingMethod)
                {
                    usedFilter = "WHERE Type = 'O'";
                }
                else throw new Exception("Cant fill Payment Method Combobox with no incommingMethod or outgoingMethod");
            }

            // Example: incoming only gives "SELECT PayMethCod AS code, Descript AS name FROM OPYM
            // WHERE Type = 'I' ORDER BY Descript".
            string query = "SELECT PayMethCod AS code, Descript AS name FROM OPYM " + usedFilter + " ORDER BY Descript";

            B1Recordset resultSet = new B1Recordset(query);
            // Reads the current row, then advances; the loop ends once EoF is set, so an empty
            // result adds nothing.
            while (!resultSet.EoF)
            {
                string pMethodCode = resultSet.GetValueAsString("code");
                string pMethodName = resultSet.GetValueAsString("name");

                this._comboBox.Items.Add(new InnerItem(pMethodCode, pMethodName));

                resultSet.MoveNext();
            }

            // Fill never clears existing items, so a second call appends another full set; call
            // Clear first to refill.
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
                // Returns null when the list is empty. Otherwise the cast holds because Fill and
                // Add only insert InnerItem objects, and it yields null if nothing is selected.
                if (this._comboBox.Items.Count > 0)
                {
                    return (InnerItem) this._comboBox.SelectedItem;
                }
                
                return null;
            }
        }

        public void Add(string key, string text)
        {
            this._comboBox.Items.Add(new InnerItem(key, text));
        }

        /// <summary>
        /// This KeyValue represents the 'All' option
        /// </summary>
        public string AllValue
        {
            get { return "-999"; }
        }

        public string GetTextFromKey(string key)
        {
            // Looks the key up in the static table, so a key added by any instance is found. A key
            // never registered makes Values[key] null, and ToString then throws a
            // NullReferenceException.
            return InnerItem.Values[key].ToString();
        }

        #region Class-InnerItem

        public class InnerItem
        {
            public String Key;
            public String Text;

            /// <summary>
            /// Shared by every InnerItem in the process and only ever grows; Clear on the control
            /// does not remove entries from it.
            /// </summary>
            public static Hashtable Values = new Hashtable();

            public InnerItem(String key, String text)
            {
                Key = key;
                Text = text;

                // A duplicate key keeps the text from its first registration, so a later item with
                // the same key but a different text does not change what GetTextFromKey returns.
                if (!Values.ContainsKey(key))
                {
                    Values.Add(key, text);
                }

            }
            public override String ToString()
            {
                return Text;
            }
        }

        #endregion
        #endregion
    }
}
