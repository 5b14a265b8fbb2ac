/*
 * Hosts a WinForms web browser inside a DotNetForm and fills it from a content string according to
 * its ContentType. It can navigate to a URL, write raw HTML, or wrap the content in one of three
 * fixed-size embedded video players. The constructor only stores the content and its type. The
 * base class's ShowForm calls InitComponents on its background STA thread after reparenting the
 * control into the host window, and the browser control is built there. An unknown content type
 * throws at that point, and ShowForm's catch reports the error through Addon.ShowError.
 */
namespace SBO.QuariFen.View
{
    using System;
    using System.Windows.Forms;

    public class WebBrowser : DotNetForm
    {
        private readonly ContentType _contentType;
        private readonly string _content;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.WebBrowser webBrowserEmbedded;


        #region Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.webBrowserEmbedded = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowserEmbedded
            // 
            this.webBrowserEmbedded.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowserEmbedded.Location = new System.Drawing.Point(0, 0);
            this.webBrowserEmbedded.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowserEmbedded.Name = "webBrowserEmbedded";
            this.webBrowserEmbedded.Size = new System.Drawing.Size(857, 643);
            this.webBrowserEmbedded.TabIndex = 0;
            // 
            // WebBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.webBrowserEmbedded);
            this.Name = "WebBrowser";
            this.Size = new System.Drawing.Size(857, 643);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Does not call InitializeComponent, so webBrowserEmbedded stays null until InitComponents
        /// runs.
        /// </summary>
        public WebBrowser(string content, ContentType contentType)
        {
            _content = content;
            _contentType = contentType;
        }

        /// <summary>
        /// Runs once the host window has been found, so the browser is created on the thread that
        /// later runs the message loop.
        /// </summary>
        protected override void InitComponents()
        {
            InitializeComponent();

            switch (_contentType)
            {
                case ContentType.Url:
                    webBrowserEmbedded.Navigate(_content);
                    break;
                // Turns off scroll bars and inserts the content into the markup twice, once as the
                // movie parameter and once as the embed source, each time followed by the same
                // query suffix; this sidebar player is 255 by 191.
                case ContentType.EmbeddedHelpSidebarYouTubeVideo:
                    webBrowserEmbedded.ScrollBarsEnabled = false;
                    // Null or empty content leaves DocumentText unset.
                    if (!string.IsNullOrEmpty(_content))
                    {
                        webBrowserEmbedded.DocumentText = @"<html><body leftmargin=""0"" topmargin=""0"" marginwidth=""0"" marginheight=""0""><object width=""255"" height=""191""><param name=""movie"" value=""" + _content + @"?version=3&amp;hl=en_GB""></param><param name=""allowFullScreen"" value=""true""></param><param name=""allowscriptaccess"" value=""always""></param><embed src=""" + _content + @"?version=3&amp;hl=en_GB"" type=""application/x-shockwave-flash"" width=""255"" height=""191"" allowscriptaccess=""always"" allowfullscreen=""true""></embed></object></body></html>";
                    }
                    break;
                // Uses the same markup as the sidebar case at 480 by 360; the medium case below
                // uses 640 by 480.
                case ContentType.EmbeddedYouTubeVideoSmall:
                    webBrowserEmbedded.ScrollBarsEnabled = false;
                    if (!string.IsNullOrEmpty(_content))
                    {
                        webBrowserEmbedded.DocumentText = @"<html><body leftmargin=""0"" topmargin=""0"" marginwidth=""0"" marginheight=""0""><object width=""480"" height=""360""><param name=""movie"" value=""" + _content + @"?version=3&amp;hl=en_GB""></param><param name=""allowFullScreen"" value=""true""></param><param name=""allowscriptaccess"" value=""always""></param><embed src=""" + _content + @"?version=3&amp;hl=en_GB"" type=""application/x-shockwave-flash"" width=""480"" height=""360"" allowscriptaccess=""always"" allowfullscreen=""true""></embed></object></body></html>";
                    }
                    break;
                case ContentType.EmbeddedYouTubeVideoMedium:
                    webBrowserEmbedded.ScrollBarsEnabled = false;
                    if (!string.IsNullOrEmpty(_content))
                    {
                        webBrowserEmbedded.DocumentText = @"<html><body leftmargin=""0"" topmargin=""0"" marginwidth=""0"" marginheight=""0""><object width=""640"" height=""480""><param name=""movie"" value=""" + _content + @"?version=3&amp;hl=en_GB""></param><param name=""allowFullScreen"" value=""true""></param><param name=""allowscriptaccess"" value=""always""></param><embed src=""" + _content + @"?version=3&amp;hl=en_GB"" type=""application/x-shockwave-flash"" width=""640"" height=""480"" allowscriptaccess=""always"" allowfullscreen=""true""></embed></object></body></html>";
                    }
                    break;
                // Writes the content as the whole document with no wrapping and, unlike the video
                // cases, leaves the scroll bars as they are.
                case ContentType.RawHtml:
                    webBrowserEmbedded.DocumentText = _content;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
