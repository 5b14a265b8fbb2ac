/*
 * A Windows Forms user control that shows business partner properties as a checked list and writes
 * each item's checked state back onto a business partner object. Fill appends one InnerItem per
 * recordset row, pairing the integer Code with the display Name, and Clear empties the list.
 * SetData walks every listed item and sets the property with that key to yes or no. The All, None
 * and Invert buttons check every item, uncheck every item, or flip each one.
 */
using System;
using System.Windows.Forms;

namespace SBO.DI.External.CheckedListBox
{
    public class BpProperties : UserControl
    {
        private System.Windows.Forms.CheckedListBox _checkedListBox;
        private Button _buttonAll;
        private Button _buttonNone;
        private Button _buttonInvert;
        private readonly System.ComponentModel.Container _components;

        /// <summary>
        /// List entry that keeps the integer property key next to its label; ToString returns Text
        /// so the list box displays the name.
        /// </summary>
        public class InnerItem
        {
            public int Key;
            public string Text;

            public InnerItem(int key, string text)
            {
                Key = key;
                Text = text;
            }

            public override string ToString()
            {
                return Text;
            }
        }

        public BpProperties()
        {
            InitializeComponent();
        }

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

        private void InitializeComponent()
        {
            _checkedListBox = new System.Windows.Forms.CheckedListBox();
            _buttonAll = new Button();
            _buttonNone = new Button();
            _buttonInvert = new Button();
            SuspendLayout();
            // 
            // _checkedListBox
            // 
            _checkedListBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom)
                                      | AnchorStyles.Left)
                                      | AnchorStyles.Right;
            _checkedListBox.CheckOnClick = true;
            _checkedListBox.Location = new System.Drawing.Point(0, 0);
            _checkedListBox.Name = "_checkedListBox";
            _checkedListBox.ScrollAlwaysVisible = true;
            _checkedListBox.Size = new System.Drawing.Size(176, 154);
            _checkedListBox.TabIndex = 0;
            // 
            // _buttonAll
            // 
            _buttonAll.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _buttonAll.Location = new System.Drawing.Point(184, 8);
            _buttonAll.Name = "_buttonAll";
            _buttonAll.Size = new System.Drawing.Size(75, 23);
            _buttonAll.TabIndex = 1;
            _buttonAll.Text = "All";
            _buttonAll.Click += ButtonAlleClick;
            // 
            // _buttonNone
            // 
            _buttonNone.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _buttonNone.Location = new System.Drawing.Point(184, 40);
            _buttonNone.Name = "_buttonNone";
            _buttonNone.Size = new System.Drawing.Size(75, 23);
            _buttonNone.TabIndex = 2;
            _buttonNone.Text = "None";
            _buttonNone.Click += ButtonIngenClick;
            // 
            // _buttonInvert
            // 
            _buttonInvert.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _buttonInvert.Location = new System.Drawing.Point(184, 72);
            _buttonInvert.Name = "_buttonInvert";
            _buttonInvert.Size = new System.Drawing.Size(75, 23);
            _buttonInvert.TabIndex = 3;
            _buttonInvert.Text = "Invert";
            _buttonInvert.Click += ButtonInvertClick;
            // 
            // BpProperties
            // 
            Controls.Add(_buttonInvert);
            Controls.Add(_buttonNone);
            Controls.Add(_buttonAll);
            Controls.Add(_checkedListBox);
            Name = "BpProperties";
            Size = new System.Drawing.Size(264, 160);
            ResumeLayout(false);

        }

        public void Fill()
        {
            // Rows are appended without clearing the list, so calling Fill twice without Clear
            // lists each property twice.
            B1Recordset rs = B1Recordset.Lists.BpProperties;
            while (!rs.EoF)
            {
                _checkedListBox.Items.Add(new InnerItem(rs.GetValueAsInteger("Code"), rs.GetValueAsString("Name")));
                rs.MoveNext();
            }
        }

        public void Clear()
        {
            _checkedListBox.Items.Clear();
        }

        public void SetData(ref SAPbobsCOM.BusinessPartners bp)
        {
            for (int i = 0; i < _checkedListBox.Items.Count; i++)
            {
                // The cast holds because Fill is the only place in this control that adds items,
                // and it always adds InnerItem.
                var item = (InnerItem)_checkedListBox.Items[i];
				bool check = _checkedListBox.GetItemChecked(i);
                // Every listed key is written, unchecked ones as tNO, so a property left unchecked
                // is actively turned off on the business partner.
                bp.set_Properties(item.Key, check ? SAPbobsCOM.BoYesNoEnum.tYES : SAPbobsCOM.BoYesNoEnum.tNO);
            }
        }

        private void ButtonAlleClick(object sender, EventArgs e)
        {
            for (int i = 0; i < _checkedListBox.Items.Count; i++)
            {
                _checkedListBox.SetItemChecked(i, true);
            }
        }

        private void ButtonIngenClick(object sender, EventArgs e)
        {
            for (int i = 0; i < _checkedListBox.Items.Count; i++)
            {
                _checkedListBox.SetItemChecked(i, false);
            }
        }

        private void ButtonInvertClick(object sender, EventArgs e)
        {
            for (int i = 0; i < _checkedListBox.Items.Count; i++)
            {
                _checkedListBox.SetItemChecked(i, !_checkedListBox.GetItemChecked(i));
            }
        }
    }
}
