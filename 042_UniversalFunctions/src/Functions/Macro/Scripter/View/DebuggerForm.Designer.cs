using UniversalFunctions.Functions.Macro.Scripter.Functions;

namespace UniversalFunctions.Functions.Macro.Scripter.View
{
    using System.Windows.Forms;

    /// <summary>
    ///  The debugger form
    /// </summary>
    public partial class DebuggerForm : Form
    {
        private System.ComponentModel.IContainer components;
        private RichTextBox VariablesView;
        private RichTextBox LogWindow;
        private ToolStrip toolStrip1;
        private ToolStripButton BtnStart;
        private ToolStripButton BtnContinue;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton BtnStop;
        private ScintillaNet.Scintilla DebugScript;
        private Label label3;
        private Label label1;
        private ToolStripSeparator toolStripSeparator2;


        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DebuggerForm));
            this.VariablesView = new System.Windows.Forms.RichTextBox();
            this.LogWindow = new System.Windows.Forms.RichTextBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.BtnStart = new System.Windows.Forms.ToolStripButton();
            this.BtnContinue = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.BtnStop = new System.Windows.Forms.ToolStripButton();
            this.DebugScript = new ScintillaNet.Scintilla();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DebugScript)).BeginInit();
            this.SuspendLayout();

            this.VariablesView.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
            this.VariablesView.Location = new System.Drawing.Point(323, 395);
            this.VariablesView.Name = "VariablesView";
            this.VariablesView.Size = new System.Drawing.Size(160, 192);
            this.VariablesView.TabIndex = 36;
            this.VariablesView.Text = "";

            this.LogWindow.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
            this.LogWindow.Location = new System.Drawing.Point(4, 395);
            this.LogWindow.Name = "LogWindow";
            this.LogWindow.Size = new System.Drawing.Size(313, 192);
            this.LogWindow.TabIndex = 37;
            this.LogWindow.Text = "";

            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.BtnContinue, this.toolStripSeparator2, this.BtnStart, this.toolStripSeparator1, this.BtnStop});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(490, 25);
            this.toolStrip1.TabIndex = 43;
            this.toolStrip1.Text = "toolStrip1";

            this.BtnStart.Image = ((System.Drawing.Image)(resources.GetObject("BtnStart.Image")));
            this.BtnStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BtnStart.Name = "BtnStart";
            this.BtnStart.Size = new System.Drawing.Size(85, 22);
            this.BtnStart.Text = "Run to end";
            this.BtnStart.Click += new System.EventHandler(this.BtnResume);

            this.BtnContinue.Enabled = false;
            this.BtnContinue.Image = ((System.Drawing.Image)(resources.GetObject("BtnContinue.Image")));
            this.BtnContinue.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BtnContinue.Name = "BtnContinue";
            this.BtnContinue.Size = new System.Drawing.Size(73, 22);
            this.BtnContinue.Text = "Next line";
            this.BtnContinue.Click += new System.EventHandler(this.BtnContinueClick);

            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);

            this.BtnStop.Enabled = false;   
            this.BtnStop.Image = ((System.Drawing.Image)(resources.GetObject("BtnStop.Image")));
            this.BtnStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BtnStop.Name = "BtnStop";
            this.BtnStop.Size = new System.Drawing.Size(51, 22);
            this.BtnStop.Text = "Stop";
            this.BtnStop.Click += new System.EventHandler(this.BtnStopClick);

            this.DebugScript.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            this.DebugScript.Location = new System.Drawing.Point(4, 31);
            this.DebugScript.Name = "DebugScript";
            this.DebugScript.Size = new System.Drawing.Size(479, 349);
            this.DebugScript.Styles.BraceBad.FontName = "Verdana";
            this.DebugScript.Styles.BraceLight.FontName = "Verdana";
            this.DebugScript.Styles.ControlChar.FontName = "Verdana";
            this.DebugScript.Styles.Default.FontName = "Verdana";
            this.DebugScript.Styles.IndentGuide.FontName = "Verdana";
            this.DebugScript.Styles.LastPredefined.FontName = "Verdana";
            this.DebugScript.Styles.LineNumber.FontName = "Verdana";
            this.DebugScript.Styles.Max.FontName = "Verdana";
            this.DebugScript.TabIndex = 44;

            this.label3.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(1, 379);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(28, 13);
            this.label3.TabIndex = 47;
            this.label3.Text = "Log:";

            this.label1.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(320, 379);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 13);
            this.label1.TabIndex = 48;
            this.label1.Text = "Stores:";

            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(490, 591);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.DebugScript);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.LogWindow);
            this.Controls.Add(this.VariablesView);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DebuggerForm";
            this.Text = "Debugger";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DebuggerFormFormClosing);
            this.Load += new System.EventHandler(this.DebuggerFormLoad);
            this.Shown += new System.EventHandler(this.DebuggerFormShown);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DebugScript)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        #endregion
    }
}
