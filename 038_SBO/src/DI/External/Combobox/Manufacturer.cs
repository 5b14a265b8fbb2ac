/*
 * Wraps a drop-down-list ComboBox of manufacturer entries in a user control. Fill optionally adds
 * an "all" entry keyed by AllValue, then adds one item per code/name row of the B1Recordset
 * manufacturer list and selects the first item. Every InnerItem also records its key and text in
 * one static table, which GetTextFromKey reads.
 */
using System.Collections;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox
{
	public class Manufacturer : UserControl
	{
		private ComboBox _comboBox;

		private readonly System.ComponentModel.Container _components = null;

		public Manufacturer()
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

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this._comboBox = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// _comboBox
			// 
			this._comboBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this._comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._comboBox.Location = new System.Drawing.Point(0, 0);
			this._comboBox.Name = "_comboBox";
			this._comboBox.Size = new System.Drawing.Size(128, 21);
			this._comboBox.TabIndex = 64;
			this.Controls.Add(this._comboBox);
            this.Name = "Prisliste";
            this.Size = new System.Drawing.Size(128, 24);
            this.ResumeLayout(false);

		}
		#endregion

	    public void Fill(bool includeAllOption)
		{
            // Add All Mark item
            if (includeAllOption)
                _comboBox.Items.Add(new InnerItem(AllValue, "- All Manufacturers -"));
		
			B1Recordset rs = B1Recordset.Lists.Manufacturers;
			while(!rs.EoF)
			{
				int key = rs.GetValueAsInteger("code");
				string text = rs.GetValueAsString("name");
				
				_comboBox.Items.Add(new InnerItem(key, text));
				
				rs.MoveNext();
			}

			// Select first item
			if (_comboBox.Items.Count > 0)
				_comboBox.SelectedIndex = 0;
		}

	    public void Clear()
		{
			_comboBox.Items.Clear();
		}

		public InnerItem SelectedItem
		{
			get
			{
				// With no items this returns null instead of casting, so callers must check for
				// null.
				if (_comboBox.Items.Count > 0)
					return (InnerItem) _comboBox.SelectedItem;
				return null;
			}
		}

		public void Add(int key, string text)
		{
			_comboBox.Items.Add(new InnerItem(key, text));
		}

	    /// <summary>
	    /// Fill uses this as the key of its "all" entry.
	    /// </summary>
	    public int AllValue { get { return -999; } }

	    public string GetTextFromKey(int key)
	    {
            // Throws NullReferenceException when the key was never added, because the Hashtable
            // indexer returns null for a missing key.
            return InnerItem.Values[key].ToString();
	    }

		public class InnerItem
		{
			public InnerItem(int key, string text)
			{
				Key = key;
				Text = text;
				
				// The first text for a key wins: after Add(5, "A") and then Add(5, "B"), Values[5]
				// stays "A".
				if (!Values.ContainsKey(key))
					Values.Add(key, text);
			}

            public int Key;
            public string Text;

		    /// <summary>
		    /// The ComboBox shows this text for each item.
		    /// </summary>
		    public override string ToString()
			{
				return Text;
			}

			/// <summary>
			/// Being static, the table outlives Clear and is shared by every Manufacturer control.
			/// </summary>
			public static Hashtable Values = new Hashtable();
		}
	}
}
