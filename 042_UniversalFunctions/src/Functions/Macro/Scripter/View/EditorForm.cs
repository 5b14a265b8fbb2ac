/*
 * Hosts a code editor with a function help pane and hands the edited text back through a static
 * event. The caller passes the text, an owning form ID, an item key and a screen position. The
 * text and position are applied only once the form is shown. Every key release or click in the
 * editor refreshes the help pane from the function name on the caret line. OK raises SaveClicked
 * with the ID, current text and item before closing, while Cancel just closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.View

{
    public class EditorForm : Form
    {
        public delegate void SaveClickedDelegate(EventArgs e, string formUniqueID, string text, string item);

        /// <summary>
        /// Static, so a subscriber hears saves from every EditorForm instance and must use the ID
        /// and item to tell them apart.
        /// </summary>
        public static event SaveClickedDelegate SaveClicked;

        private IContainer components;
        private ScintillaNet.Scintilla Editor;
        private Panel panel1;
        private Button BtnCancel;
        private Button BtnOk;
        private Panel panel2;
        private RichTextBox ExplanationBox;

        private readonly string _text;
        private readonly string _formUniqueID;
        private readonly string _item;
        private readonly int _left;
        private readonly int _top;

        public EditorForm(string text, string formUniqueID, string item, int left, int top)
        {
            _text = text;
            _formUniqueID = formUniqueID;
            _item = item;
            _left = left;
            _top = top;
            InitializeComponent();

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(EditorForm));
            Editor = new ScintillaNet.Scintilla();
            panel1 = new Panel();
            BtnCancel = new Button();
            BtnOk = new Button();
            panel2 = new Panel();
            ExplanationBox = new RichTextBox();
            ((ISupportInitialize)Editor).BeginInit();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            // 
            // Editor
            // 
            Editor.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Editor.ConfigurationManager.CustomLocation = "Styling.xml";
            Editor.ConfigurationManager.Language = "mssql";
            Editor.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Editor.Location = new Point(0, 2);
            Editor.Name = "Editor";
            Editor.Size = new Size(440, 379);
            Editor.Styles.BraceBad.FontName = "Verdana";
            Editor.Styles.BraceLight.FontName = "Verdana";
            Editor.Styles.ControlChar.FontName = "Verdana";
            Editor.Styles.Default.FontName = "Verdana";
            Editor.Styles.IndentGuide.FontName = "Verdana";
            Editor.Styles.LastPredefined.FontName = "Verdana";
            Editor.Styles.LineNumber.FontName = "Verdana";
            Editor.Styles.Max.FontName = "Verdana";
            Editor.TabIndex = 0;
            Editor.KeyUp += EditorKeyUp;
            Editor.MouseClick += EditorMouseClick;
            // 
            // panel1
            // 
            panel1.BackColor = Color.White;
            panel1.Controls.Add(BtnCancel);
            panel1.Controls.Add(BtnOk);
            panel1.Dock = DockStyle.Bottom;
            panel1.Location = new Point(0, 381);
            panel1.Name = "panel1";
            panel1.Size = new Size(693, 28);
            panel1.TabIndex = 1;
            // 
            // BtnCancel
            // 
            BtnCancel.FlatAppearance.BorderSize = 0;
            BtnCancel.FlatStyle = FlatStyle.Flat;
            BtnCancel.Image = Properties.Resources.SboButtonNoneActive;
            BtnCancel.Location = new Point(77, 2);
            BtnCancel.Name = "BtnCancel";
            BtnCancel.Size = new Size(68, 22);
            BtnCancel.TabIndex = 3;
            BtnCancel.Text = "Cancel";
            BtnCancel.UseVisualStyleBackColor = true;
            BtnCancel.Click += BtnCancelClick;
            // 
            // BtnOk
            // 
            BtnOk.FlatAppearance.BorderSize = 0;
            BtnOk.FlatStyle = FlatStyle.Flat;
            BtnOk.Image = Properties.Resources.SapButton;
            BtnOk.Location = new Point(3, 2);
            BtnOk.Name = "BtnOk";
            BtnOk.Size = new Size(68, 22);
            BtnOk.TabIndex = 2;
            BtnOk.Text = "OK";
            BtnOk.UseVisualStyleBackColor = true;
            BtnOk.Click += BtnOkClick;
            // 
            // panel2
            // 
            panel2.Controls.Add(ExplanationBox);
            panel2.Dock = DockStyle.Right;
            panel2.Location = new Point(442, 0);
            panel2.Name = "panel2";
            panel2.Size = new Size(251, 381);
            panel2.TabIndex = 2;
            // 
            // ExplanationBox
            // 
            ExplanationBox.Dock = DockStyle.Fill;
            ExplanationBox.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ExplanationBox.Location = new Point(0, 0);
            ExplanationBox.Name = "ExplanationBox";
            ExplanationBox.Size = new Size(251, 381);
            ExplanationBox.TabIndex = 4;
            ExplanationBox.Text = "";
            // 
            // EditorForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(693, 409);
            Controls.Add(Editor);
            Controls.Add(panel2);
            Controls.Add(panel1);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "EditorForm";
            Text = "Editor";
            Load += EditorFormLoad;
            Shown += EditorFormShown;
            ((ISupportInitialize)Editor).EndInit();
            panel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            ResumeLayout(false);
        }

        internal static void InvokeSave(string formUniqueID, string text, string item)
        {
            // Copying to a local keeps the null check and the call on the same delegate even if a
            // subscriber detaches in between.
            var handler = SaveClicked;
            if (handler != null)
            {
                // Subscribers get null for the EventArgs argument, not an instance.
                handler(null, formUniqueID, text, item);
            }
        }

        private void EditorFormLoad(object sender, EventArgs e)
        {
            Editor.Margins[0].Width = 20;
        }

        private void BtnOkClick(object sender, EventArgs e)
        {
            // Raised before Close so handlers still read the editor text from a live form.
            InvokeSave(_formUniqueID, Editor.Text, _item);
            Close();
        }

        private void BtnCancelClick(object sender, EventArgs e)
        {
            Close();
        }

        private void EditorFormShown(object sender, EventArgs e)
        {
            Editor.Text = _text;
            Top = _top;
            Left = _left;
            Editor.Indentation.TabWidth = 4;
            Editor.Indentation.SmartIndentType = ScintillaNet.SmartIndent.CPP;
            Editor.Snippets.IsEnabled = false;
            Editor.Snippets.List.Clear();
            Editor.AutoComplete.IsCaseSensitive = false;
            Editor.AutoComplete.MaxHeight = 300;
            Editor.AutoComplete.MaxWidth = 300;
            Editor.AutoComplete.AutoHide = false;
            Editor.AutoComplete.SingleLineAccept = true;
            // Clearing the undo history after loading the text stops Undo from reverting the
            // editor to empty.
            Editor.UndoRedo.EmptyUndoBuffer();
            Editor.Lexing.LineCommentPrefix = "//";
            ShownFunctionInformation();
        }

        private void EditorKeyUp(object sender, KeyEventArgs e)
        {
            ShownFunctionInformation();
        }

        private void EditorMouseClick(object sender, MouseEventArgs e)
        {
            ShownFunctionInformation();
        }

        private void ShownFunctionInformation()
        {
            var t = Editor.Lines.Current.Text;
            // Example: the line "  Sum (a, b);" becomes "Sum(a,b)", the paren index is 3, and the
            // lookup key is "sum". With no paren, or one at index 0, the whole stripped line is
            // used.
            var d = t.Replace("\t", string.Empty).Replace("\r", string.Empty).Replace(" ", string.Empty).Replace(";", string.Empty);
            var x = d.IndexOf("(");
            var f = x > 0 ? d.Substring(0, x).ToLowerInvariant() : d.ToLowerInvariant();
            ExplanationBox.Text = EditorFunctionInformationController.GetTextFromFunctionName(f);

        }
    }
}
