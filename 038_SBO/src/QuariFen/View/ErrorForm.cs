using System;
using System.Drawing;
using System.Windows.Forms;
using SBO.Businesslogic;
using SBO.QuariFen.LRF;

namespace SBO.QuariFen.View
{
    /// <summary>
    /// Windows Forms dialog that shows an unexpected error with its details and, for a known error,
    /// a link to its solution.
    /// </summary>
    public class ErrorForm : Form
    {
        public ErrorForm(AddonData addonData, Exception exception)
            : this(addonData, exception, null)
        {
        }

        public ErrorForm(AddonData addonData, Exception exception, string solutionUrl)
        {
            Text = string.Format("Error {0}", addonData.AddonHumanName);
            ClientSize = new Size(600, 400);
            StartPosition = FormStartPosition.CenterScreen;

            var labelMessage = new Label { Text = SboTranslation.UnexpectedError + ": " + exception.Message, Location = new Point(12, 12), Size = new Size(576, 40) };
            var textBoxDetails = new TextBox { Text = exception.ToString(), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Location = new Point(12, 56), Size = new Size(576, 296) };
            var buttonClose = new Button { Text = SboTranslation.Close, DialogResult = DialogResult.OK, Location = new Point(513, 364), Size = new Size(75, 23) };
            Controls.AddRange(new System.Windows.Forms.Control[] { labelMessage, textBoxDetails, buttonClose });
            AcceptButton = buttonClose;

            // The solution link is shown only when the known error names one.
            if (!string.IsNullOrEmpty(solutionUrl))
            {
                var linkSolution = new LinkLabel { Text = SboTranslation.SolutionKnowledgebase, Location = new Point(12, 368), Size = new Size(300, 20) };
                linkSolution.LinkClicked += (sender, e) => ExternalLauncher.Run(solutionUrl);
                Controls.Add(linkSolution);
            }
        }
    }
}
