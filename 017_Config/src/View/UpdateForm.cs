/*
 * Shows a software update notice. A read-only changelog is fetched over HTTP for the highest
 * non-beta version, and an embedded video sits in a browser pane beside it. Buttons open the
 * download page or stop notifications for this version. OpenForm fetches and caches the video
 * address, opens a WebBrowser form whose design delegate creates and lays out the items, then
 * fills the changelog, the headline and the video visibility in WebBrowserOnFormLoaded. EventItem
 * handles only events of this form type and forwards resize, activate and close to the .NET form
 * wrapper found by the form's unique id.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using Config.Controller;
using Config.LRF;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.Businesslogic;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;
using BoDataType = SAPbouiCOM.BoDataType;
using BoEventTypes = SAPbouiCOM.BoEventTypes;
using BoFormBorderStyle = SAPbouiCOM.BoFormBorderStyle;
using BoFormStateEnum = SAPbouiCOM.BoFormStateEnum;
using BoTextStyle = SAPbouiCOM.BoTextStyle;

namespace Config.View
{
    public class UpdateForm : ModuleFormAdapter
    {
        public UpdateForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Used both when opening the form and to filter events in EventItem, so the two must stay
        /// identical.
        /// </summary>
        public const string FormType = "BOY_B1UP_UPDATE";
        private const string UrlToDownloadLatestVersion = "http://www.vendor.example/sbo";

        /// <summary>
        /// Base handling runs first. Button presses are tested before the form-level event types,
        /// and the else-if chain handles at most one case per event.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.Download))
                {
                    ExternalLauncher.Run(UrlToDownloadLatestVersion);
                }
                else if (pVal.IsItemPressed(Button.DoNotNotifyAgainForThisVersion))
                {
                    // The exclusion is stored before the form closes.
                    AutomaticUpdateController.AddExcludedVersion();
                    eventForm.Close();
                }
                else if (pVal.EventType == BoEventTypes.et_FORM_RESIZE)
                {
                    // The wrapper can be absent for this unique id; then the event is ignored.
                    var form = DotNetForm.GetFormsByUniqueId(eventForm.UniqueID);
                    if (form != null)
                    {
                        form.Resized();
                    }
                }
                else if (pVal.EventType == BoEventTypes.et_FORM_ACTIVATE)
                {
                    var form = DotNetForm.GetFormsByUniqueId(eventForm.UniqueID);
                    if (form != null)
                    {
                        form.Active();
                    }
                }
                else if (pVal.EventType == BoEventTypes.et_FORM_CLOSE)
                {
                    // Lets DotNetForm release its wrapper for this form once it closes.
                    DotNetForm.FormClosed(eventForm.UniqueID);
                }
            }
        }

        public static void OpenForm()
        {
            DesignForm();
        }

        private static string _youtubeUrl;

        /// <summary>
        /// Fetched at most once per process: the field is set to an empty string before the
        /// request, so a failed or timed-out fetch stays cached as empty and is never retried. An
        /// empty result hides the video pane.
        /// </summary>
        private static string GetYouTubeUrl()
        {
            if (_youtubeUrl == null)
            {
                _youtubeUrl = string.Empty;
                try
                {
                    // The address embeds the four-part version string of the highest non-beta
                    // version, the same version shown in the headline and used for the changelog.
                    _youtubeUrl = GetContent(string.Format("http://www.vendor.example/sbo/history/{0}.video.embedded.txt",
                                                           Addon.License.HighestVersionNotInBeta.ToString(4)));
                }
                catch (Exception)
                {
                }
            }

            return _youtubeUrl;
        }

        /// <summary>
        /// On any failure the exception text is written into the changelog field, so the user sees
        /// the error in the text area instead of an exception.
        /// </summary>
        private static void GetVersionHistory(B1Form f)
        {
            try
            {
                var content =
                    GetContent(string.Format("http://www.vendor.example/sbo/history/{0}.txt",
                                             Addon.License.HighestVersionNotInBeta.ToString(4)));
                f.UserDatasources[UserdataSource.ChangeLog].ValueAsString = content;
            }
            catch (Exception e)
            {
                f.UserDatasources[UserdataSource.ChangeLog].ValueAsString = string.Format("Could not get changelog {0}", e);
            }
        }

        /// <summary>
        /// Blocks for up to 30000 ms and returns the trimmed response body. A configured proxy is
        /// applied only when one exists; network and HTTP errors are thrown to the caller, and both
        /// callers catch them.
        /// </summary>
        private static string GetContent(string url)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            req.Timeout = 30000;

            var proxy = Proxy.GetWebProxy();
            if (proxy != null)
            {
                req.Proxy = proxy;
            }

            HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
            StreamReader sr = new StreamReader(resp.GetResponseStream());
            string text = sr.ReadToEnd().Trim();
            resp.Close();
            return text;
        }

        /// <summary>
        /// The design delegate runs when the browser form is created. It adds the user data source
        /// first because the text area added later binds to it. It then places items relative to
        /// each other, starting from the headline at 5,5.
        /// </summary>
        private static void DesignForm()
        {
            Action<B1Form> designAction = delegate(B1Form form)
            {
                form.UserDatasources.Add(UserdataSource.ChangeLog, BoDataType.dt_LONG_TEXT);


                /* Designtime */
                var available = form.StaticTexts.Add(StaticText.Available, string.Empty, 600);
                available.TextStyle = BoTextStyle.ts_BOLD;

                var changeLog = form.StaticTexts.Add(StaticText.ChangeLog, Translation.Changelog, 600);

                var disableText = form.StaticTexts.Add(StaticText.DisableThisNotification, 
                    Translation.ToDisableThisNotificationPleaseNavigateToTheOptionsTabInTheB1UsabilityConfig, 600);
                disableText.ForeColorEx = Color.Maroon;

                // A 480-wide text area bound to the data source, kept to the left of the browser
                // pane at x 502; disabling it makes the changelog read-only.
                var changelogText = form.EditTexts.AddTextArea(EditText.ChangeLog, Translation.Changelog, UserdataSource.ChangeLog, 480, 356, true);
                changelogText.Enabled = false;

                /* Movig it around */
                available.Move(5, 5);
                changeLog.PlaceBelow(available);
                changelogText.PlaceBelow(changeLog);
                var doNot = form.Buttons.Add(Button.DoNotNotifyAgainForThisVersion, Translation.DoNotNotifyMeAgainForThisVersion, 200);
                var download = form.Buttons.AddBottomRight(Button.Download, Translation.Download, 170);
                doNot.PlaceLeftTo(download);
                disableText.PlaceBelow(changelogText);
                form.Buttons.AddOk();
                form.Buttons.AddCancel();

            };

            // Called before the form opens, so the later call in WebBrowserOnFormLoaded reads the
            // cached value instead of going to the network again.
            var webbrowserContent = GetYouTubeUrl();
            var browser = new WebBrowser(webbrowserContent, ContentType.EmbeddedYouTubeVideoMedium);
            browser.FormLoaded += WebBrowserOnFormLoaded;
            browser.OpenForm(FormType, Translation.SoftwareUpdate, 1000, 475,
                            BoFormBorderStyle.fbs_Fixed, DefaultWindowPosition.Centered,
                            BoFormStateEnum.fs_Maximized,
                            new Point(502, 30), new Point(481, 361), designAction);
        }

        /// <summary>
        /// The form is frozen while the changelog is downloaded and items change, and it is
        /// unfrozen in finally even when something throws. Without a video, the browser is hidden
        /// and the changelog widened to 975 so it spans the 1000-wide form.
        /// </summary>
        private static void WebBrowserOnFormLoaded(DotNetForm sender, EventArgs eventArgs)
        {
            var form = sender.ParentB1Form;
            try
            {
                form.Freeze();
                if (string.IsNullOrEmpty(GetYouTubeUrl()))
                {
                    sender.Visible = false;
                    form.EditTexts[EditText.ChangeLog].Width = 975;
                }

                GetVersionHistory(form);
                form.StaticTexts[StaticText.Available].Caption = string.Format(Translation.NewUpdateAvailableForB1UPVersion,
                                                                                Addon.License.HighestVersionNotInBeta.
                                                                                    ToString(4));
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Item UIDs must stay unique within the form because events and lookups find items by
        /// them.
        /// </summary>
        private struct Button
        {
            public const string Download = "BOY_5";
            public const string DoNotNotifyAgainForThisVersion = "BOY_6";
        }

        private struct EditText
        {
            public const string ChangeLog = "BOY_3";
        }

        private struct StaticText
        {
            public const string Available = "BOY_1";
            public const string ChangeLog = "BOY_2";
            public const string DisableThisNotification = "BOY_7";
        }

        /// <summary>
        /// Shared by the data source and the text area bound to it; changing it means changing both
        /// uses.
        /// </summary>
        private struct UserdataSource
        {
            public const string ChangeLog = "BOY_4";
        }
    }
}
