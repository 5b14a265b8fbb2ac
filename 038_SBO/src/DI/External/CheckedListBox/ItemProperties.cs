/*
 * Shows item properties as a checkable list and writes the user's choices onto a DI API Items
 * object. Fill adds one entry per recordset row, keyed by its integer Code and labelled with its
 * Name. The All, None and Invert buttons change every check box at once, and SetData then copies
 * each check box into sapItem.Properties under that key.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SAPbobsCOM;

namespace SBO.DI.External.CheckedListBox
{
    public class ItemProperties : UserControl
    {
        private void InitializeComponent()
        {
            this._checkedListBox = new System.Windows.Forms.CheckedListBox();
            this._buttonAll = new System.Windows.Forms.Button();
            this._buttonNone = new System.Windows.Forms.Button();
            this._buttonInvert = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _checkedListBox
            // 
            this._checkedListBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._checkedListBox.CheckOnClick = true;
            this._checkedListBox.Location = new System.Drawing.Point(0, 0);
            this._checkedListBox.Name = "_checkedListBox";
            this._checkedListBox.ScrollAlwaysVisible = true;
            this._checkedListBox.Size = new System.Drawing.Size(176, 154);
            this._checkedListBox.TabIndex = 0;
            // 
            // _buttonAll
            // 
            this._buttonAll.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this._buttonAll.Location = new System.Drawing.Point(184, 8);
            this._buttonAll.Name = "_buttonAll";
            this._buttonAll.Size = new System.Drawing.Size(75, 23);
            this._buttonAll.TabIndex = 1;
            this._buttonAll.Text = "All";
            this._buttonAll.Click += new System.EventHandler(this.ButtonAlleClick);
            // 
            // _buttonNone
            // 
            this._buttonNone.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this._buttonNone.Location = new System.Drawing.Point(184, 40);
            this._buttonNone.Name = "_buttonNone";
            this._buttonNone.Size = new System.Drawing.Size(75, 23);
            this._buttonNone.TabIndex = 2;
            this._buttonNone.Text = "None";
            this._buttonNone.Click += new System.EventHandler(this.ButtonIngenClick);
            // 
            // _buttonInvert
            // 
            this._buttonInvert.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this._buttonInvert.Location = new System.Drawing.Point(184, 72);
            this._buttonInvert.Name = "_buttonInvert";
            this._buttonInvert.Size = new System.Drawing.Size(75, 23);
            this._buttonInvert.TabIndex = 3;
            this._buttonInvert.Text = "Invert";
            this._buttonInvert.Click += new System.EventHandler(this.ButtonInvertClick);
            // 
            // ItemProperties
            // 
            this.Controls.Add(this._buttonInvert);
            this.Controls.Add(this._buttonNone);
            this.Controls.Add(this._buttonAll);
            this.Controls.Add(this._checkedListBox);
            this.Name = "ItemProperties";
            this.Size = new System.Drawing.Size(264, 160);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.CheckedListBox _checkedListBox;
        private Button _buttonAll;
        private Button _buttonNone;
        private Button _buttonInvert;
        private readonly System.ComponentModel.Container _components;

        public ItemProperties()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _components != null)
                _components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Appends rows from the recordset's current position until EoF and does not clear the list
        /// first, so calling Fill twice shows every property twice; call Clear before refilling.
        /// </summary>
        public void Fill()
        {
            B1Recordset items = B1Recordset.Lists.ItemProperties;
            while (!items.EoF)
            {
                _checkedListBox.Items.Add(new InnerItem(items.GetValueAsInteger("Code"), items.GetValueAsString("Name")));
                items.MoveNext();
            }
        }

        public void Clear()
        {
            _checkedListBox.Items.Clear();
        }

        public void SetData(ref Items sapItem)
        {
            for (int i = 0; i < _checkedListBox.Items.Count; i++)
            {
                var item = (InnerItem)_checkedListBox.Items[i];
                bool value = _checkedListBox.GetItemChecked(i);

                // Every listed key is set explicitly: checked gives tYES and unchecked gives tNO,
                // so an unticked entry with Key 4 sets Properties[4] to tNO. Property numbers that
                // are not in the list are left as they were.
                sapItem.Properties[item.Key] = value ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
            }
        }

        #region Button events

        private void ButtonAlleClick(object sender, EventArgs e)
        {
            for (int i = 0; i < _checkedListBox.Items.Count; i++)
                _checkedListBox.SetItemChecked(i, true);
        }

        private void ButtonIngenClick(object sender, EventArgs e)
        {
            for (int i = 0; i < _checkedListBox.Items.Count; i++)
                _checkedListBox.SetItemChecked(i, false);
        }

        private void ButtonInvertClick(object sender, EventArgs e)
        {
            for (int i = 0; i < _checkedListBox.Items.Count; i++)
                _checkedListBox.SetItemChecked(i, !_checkedListBox.GetItemChecked(i));
        }
        #endregion

        /// <summary>
        /// Pairs the numeric key with its label; ToString returns Text, which is what the check box
        /// list displays.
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
    }
}
