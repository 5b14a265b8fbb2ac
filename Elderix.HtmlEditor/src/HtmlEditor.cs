using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elderix.HtmlEditor
{
    /// <summary>
    /// Window for editing the HTML text of one item of a client form. Save hands the text back through the static
    /// SaveClicked event, naming the form and item it belongs to, and closes the window; Cancel only closes it.
    /// </summary>
    public class HtmlEditor : Form
    {
        public delegate void SaveClickedDelegate(EventArgs e, string formUniqueId, string text, string item);

        public static event SaveClickedDelegate SaveClicked;

        private readonly string _formUniqueId;
        private readonly string _item;
        private readonly TextBox _textBox;

        public HtmlEditor(string text, string formUniqueId, string item)
        {
            _formUniqueId = formUniqueId;
            _item = item;

            _textBox = new TextBox { Multiline = true, AcceptsReturn = true, AcceptsTab = true, ScrollBars = ScrollBars.Both, WordWrap = true, Dock = DockStyle.Fill, Text = text };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var save = new Button { Text = "Save" };
            save.Click += SaveClick;
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(save);

            Text = "HTML Editor";
            MinimumSize = new Size(300, 200);
            CancelButton = cancel;
            Controls.Add(_textBox);
            Controls.Add(buttons);
        }

        private void SaveClick(object sender, EventArgs e)
        {
            var handler = SaveClicked;
            if (handler != null)
            {
                handler(EventArgs.Empty, _formUniqueId, _textBox.Text, _item);
            }
            Close();
        }
    }
}
