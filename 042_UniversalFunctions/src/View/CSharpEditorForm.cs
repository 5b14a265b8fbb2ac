using System;
using System.Drawing;
using System.Windows.Forms;

namespace UniversalFunctions.View
{
    /// <summary>
    /// Window for editing C# code and its assembly references outside the client. Save hands the
    /// code back through SaveData together with the unique id of the calling form and the row or
    /// field it belongs to; the window stays open until closed.
    /// </summary>
    public class CSharpEditorForm : Form
    {
        public delegate void SaveDataDelegate(string uniqueId, string code, string references, int? rowIndex, string cSharpField);

        public event SaveDataDelegate SaveData;

        private readonly string _uniqueId;
        private readonly int? _rowIndex;
        private readonly string _cSharpField;

        internal readonly ScintillaNet.Scintilla Editor = new ScintillaNet.Scintilla();
        internal readonly TextBox References = new TextBox();
        internal readonly Button BtnSave = new Button();
        private readonly Button _btnClose = new Button();

        public CSharpEditorForm(string uniqueId, string code, string references, int? rowIndex, string cSharpField)
        {
            _uniqueId = uniqueId;
            _rowIndex = rowIndex;
            _cSharpField = cSharpField;

            Text = "C#";
            Size = new Size(800, 600);
            Editor.Dock = DockStyle.Fill;
            Editor.Font = new Font(FontFamily.GenericMonospace, 9F);
            Editor.Text = code ?? string.Empty;
            References.Dock = DockStyle.Top;
            References.Text = references ?? string.Empty;

            var panel = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            BtnSave.Text = "Save";
            BtnSave.Location = new Point(3, 3);
            BtnSave.Click += BtnSaveClick;
            _btnClose.Text = "Close";
            _btnClose.Location = new Point(BtnSave.Right + 6, 3);
            _btnClose.Click += (sender, e) => Close();
            panel.Controls.Add(BtnSave);
            panel.Controls.Add(_btnClose);

            Controls.Add(Editor);
            Controls.Add(References);
            Controls.Add(panel);
        }

        private void BtnSaveClick(object sender, EventArgs e)
        {
            if (SaveData != null)
            {
                SaveData(_uniqueId, Editor.Text, References.Text, _rowIndex, _cSharpField);
            }
        }
    }
}
