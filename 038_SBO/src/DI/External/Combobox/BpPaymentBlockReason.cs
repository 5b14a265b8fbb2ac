/*
 * Shows a drop-down-only combo box of payment block reasons read from the OPYB table, optionally
 * headed by an all entry keyed -999. Every entry is an InnerItem, whose constructor also records
 * key and text in a static table shared by all instances, which GetTextFromKey reads. Callers
 * either call Fill or call Clear and then Add, and read SelectedItem.
 */
namespace SBO.DI.External.Combobox
{
    #region

    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;

    #endregion

    public class BpPaymentBlockReason : UserControl
    {
        #region Fields

        public const int ALL_VALUE = -999;
        private ComboBox _comboBox;
        private readonly Container _components = null;

        #endregion

        #region  Constructors and Destructors

        public BpPaymentBlockReason()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns null while the list is empty; otherwise the cast holds because both add paths
        /// create InnerItem entries.
        /// </summary>
        public InnerItem SelectedItem =>
            _comboBox.Items.Count > 0 ? (InnerItem)_comboBox.SelectedItem : null;

        #endregion

        #region Methods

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
            this._comboBox = new ComboBox();
            this.SuspendLayout();
            this._comboBox.Anchor = (AnchorStyles.Top | (AnchorStyles.Left | AnchorStyles.Right));
            this._comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._comboBox.Location = new System.Drawing.Point(0, 0);
            this._comboBox.Name = "_comboBox";
            this._comboBox.Size = new System.Drawing.Size(112, 21);
            this._comboBox.TabIndex = 64;
            this.Controls.Add(this._comboBox);
            this.Name = "Kundegruppe";
            this.Size = new System.Drawing.Size(112, 24);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Appends without clearing, so a second call duplicates entries unless Clear runs first.
        /// With includeAllOption true and two OPYB rows the list holds three entries, and index 0,
        /// the entry keyed -999, is selected.
        /// </summary>
        public void Fill(bool includeAllOption)
        {
            if (includeAllOption)
            {
                _comboBox.Items.Add(new InnerItem(ALL_VALUE, "- All payment block reasons -"));
            }

            var recordset = new B1Recordset("SELECT AbsEntry AS code, PayBlock AS name FROM OPYB ORDER BY PayBlock");

            while (!recordset.EoF)
            {
                var code = recordset.GetValueAsInteger("code");
                var name = recordset.GetValueAsString("name");
                _comboBox.Items.Add(new InnerItem(code, name));
                recordset.MoveNext();
            }

            if (_comboBox.Items.Count > 0)
            {
                _comboBox.SelectedIndex = 0;
            }
        }

        public void Clear()
        {
            _comboBox.Items.Clear();
        }

        public void Add(int key, string text)
        {
            _comboBox.Items.Add(new InnerItem(key, text));
        }

        /// <summary>
        /// Reads the static table, so it finds text for any key ever added by any instance, even
        /// after Clear.
        /// </summary>
        public string GetTextFromKey(int key)
        {
            return InnerItem.Values[key].ToString();
        }

        public class InnerItem
        {
            #region Fields

            public int Key;
            public string Text;

            public static Hashtable Values = new Hashtable();

            #endregion Fields

            #region  Constructors and Destructors

            public InnerItem(int key, string text)
            {
                Key = key;
                Text = text;

                // Only the first text seen for a key is kept; a later item with the same key keeps
                // its own Text but leaves the table unchanged.
                if (!Values.ContainsKey(key))
                {
                    Values.Add(key, text);
                }
            }

            #endregion  Constructors and Destructors

            #region Public Methods and Operators

            public override string ToString()
            {
                return Text;
            }

            #endregion
        }
        #endregion
    }
}
