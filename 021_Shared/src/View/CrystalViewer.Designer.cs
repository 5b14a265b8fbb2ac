namespace Shared.View
{
    partial class CrystalViewer
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.crystalReportViewerComponent = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
            this.buttonEmail = new System.Windows.Forms.Button();
            this.buttonEmailDoc = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // crystalReportViewerComponent
            // 
            this.crystalReportViewerComponent.ActiveViewIndex = -1;
            this.crystalReportViewerComponent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.crystalReportViewerComponent.Cursor = System.Windows.Forms.Cursors.Default;
            this.crystalReportViewerComponent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.crystalReportViewerComponent.Location = new System.Drawing.Point(0, 0);
            this.crystalReportViewerComponent.Name = "crystalReportViewerComponent";
            this.crystalReportViewerComponent.ReuseParameterValuesOnRefresh = true;
            this.crystalReportViewerComponent.Size = new System.Drawing.Size(911, 478);
            this.crystalReportViewerComponent.TabIndex = 0;
            this.crystalReportViewerComponent.ToolPanelView = CrystalDecisions.Windows.Forms.ToolPanelViewType.None;
            // 
            // buttonEmailDoc
            // 
            this.buttonEmailDoc.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonEmailDoc.Image = global::Shared.Properties.Resources.email;
            this.buttonEmailDoc.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonEmailDoc.Location = new System.Drawing.Point(508, 4);
            this.buttonEmailDoc.Name = "buttonEmailDoc";
            this.buttonEmailDoc.Size = new System.Drawing.Size(61, 23);
            this.buttonEmailDoc.TabIndex = 1;
            this.buttonEmailDoc.Text = "Email";
            this.buttonEmailDoc.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonEmailDoc.UseVisualStyleBackColor = true;
            this.buttonEmailDoc.Click += new System.EventHandler(this.buttonEmailDoc_Click);
            // 
            // CrystalViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonEmailDoc);
            this.Controls.Add(this.crystalReportViewerComponent);
            this.Name = "CrystalViewer";
            this.Size = new System.Drawing.Size(911, 478);
            this.ResumeLayout(false);

        }

        #endregion
        private CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewerComponent;
        private System.Windows.Forms.Button buttonEmail;
        private System.Windows.Forms.Button buttonEmailDoc;
    }
}
