/*
 * Shows a borderless help sidebar next to a parent form and handles its buttons. OpenForm
 * describes the items in a creator delegate, packs the texts and layout values into an
 * AdditionalParameters object and opens the form through WebBrowser. Once the form is loaded,
 * WebBrowserOnFormLoaded receives that object, fills in the texts and hidden data sources, and
 * sizes the text area around the embedded browser or a local image. EventItem later reads the
 * values stored in those data sources when More Information or Full Help is pressed.
 */
using System;
using System.Drawing;
using System.IO;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;
using FormBorderStyle = SAPbouiCOM.BoFormBorderStyle;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using BoFormStateEnum = SAPbouiCOM.BoFormStateEnum;

namespace SBO.QuariFen.View
{
    public class HelpButtonForm : ModuleFormAdapter
    {
        public HelpButtonForm(AddonData addonData)
            : base(addonData)
        {
        }

#region Implementation of ModuleFormAdapter

        /// <summary>
        /// Form type of every sidebar; EventItem uses it to act only on its own forms.
        /// </summary>
        public const string FormType = "BOY_B1UP_HELP";
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Runs after the base handling and only for forms of this type, so other forms that
            // pass through the same handler are left untouched.
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.MoreInformation))
                {
                    // The value to launch was stored in the hidden data source by
                    // WebBrowserOnFormLoaded. Setting BubbleEvent to false stops B1 from handling
                    // the press any further.
                    SBO.Businesslogic.ExternalLauncher.Run(
                        eventForm.UserDatasources[UserdataSource.MoreInformation].ValueAsString);
                    pVal.BubbleEvent = false;
                }
                else if (pVal.IsItemPressed(Button.FullHelp))
                {
                    // The parent UID saved at load time decides the outcome. If the parent is
                    // still open, the sidebar closes and menu item 275 is activated; otherwise
                    // only a status bar warning appears and the sidebar stays.
                    pVal.BubbleEvent = false;
                    var parentId = eventForm.UserDatasources[UserdataSource.ParentFormUid].ValueAsString;
                    if (SBO.UI.B1Form.IsFormOpen(parentId, true))
                    {
                        eventForm.Close();
                        B1MenuItem.ActivateMenuItem("275");
                    }
                    else
                        Notification.StatusbarWarning("Parent window was closed - can't show full help");
                }
            }
        }

#endregion

#region Help Constants
        /// <summary>
        /// Item UIDs grouped by kind; the creator in OpenForm and the lookups in the handlers must
        /// use the same values.
        /// </summary>
        private struct Button
        {
            public const string MoreInformation = "BOY_4";
            public const string FullHelp = "BOY_7";
        }

        private struct StaticText
        {
            public const string Header = "BOY_1";
        }

        private struct TextFields
        {
            public const string Text = "BOY_2";
        }

        private struct UserdataSource
        {
            public const string ParentFormUid = "BOY_8";
            public const string Text = "BOY_3";
            public const string MoreInformation = "BOY_5";
        }

        private struct PictureBox
        {
            public const string Image = "BOY_6";
        }
#endregion

#region Service methods
        /// <summary>
        /// Read-only bundle carried from OpenForm through the browser to WebBrowserOnFormLoaded,
        /// which gets it back with a cast.
        /// </summary>
        private class AdditionalParameters
        {
            public AdditionalParameters(string parentFormuid, string header, string text, string moreInformation, string additionalSource, int top, int left, int height, int indicatorTop)
            {
                this.ParentFormuid = parentFormuid;
                this.Header = header;
                this.Text = text;
                this.MoreInformation = moreInformation;
                this.AdditionalSource = additionalSource;
                this.Top = top;
                this.Left = left;
                this.Height = height;
                this.IndicatorTop = indicatorTop;
            }

            public string ParentFormuid { get; private set; }
            public string Header { get; private set; }
            public string Text { get; private set; }
            public string MoreInformation { get; private set; }
            public string AdditionalSource { get; private set; }
            public int Top { get; private set; }
            public int Left { get; private set; }
            public int Height { get; private set; }
            public int IndicatorTop { get; private set; }
        }
        #endregion

#region Static Functions

        /// <summary>
        /// A source containing HTTP in any casing becomes the browser's content. Any other
        /// non-empty source gets the browser an empty string and is treated at load time as an icon
        /// file name in the resource folder.
        /// </summary>
        public static void OpenForm(string parentFormuid, string header, string text, string moreInformation, string additionalSource, int top, int left, int height, int indicatorTop)
        {
            Action<B1Form> formCreator = f =>
            {
                // Items are created empty here; their values arrive only in
                // WebBrowserOnFormLoaded, and the data sources hold what EventItem reads back.
                var textDataSource=f.UserDatasources.Add(UserdataSource.Text, BoDataType.dt_LONG_TEXT, 6400);
                var formDataSource = f.UserDatasources.Add(UserdataSource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
                var dsMoreInformation = f.UserDatasources.Add(UserdataSource.MoreInformation, BoDataType.dt_SHORT_TEXT, 254);

                var headerText=f.StaticTexts.Add(StaticText.Header, string.Empty, 205);
                headerText.TextStyle = BoTextStyle.ts_BOLD;

                // Bound to the Text data source and disabled, so the help text shows read-only.
                var textArea=f.EditTexts.AddTextArea(TextFields.Text, string.Empty, UserdataSource.Text, 255, 280, true);
                textArea.Enabled = false;

                f.Buttons.Add(Button.MoreInformation, SboTranslation.MoreInformation, 100);
                var fullHelpButton = f.Buttons.Add(Button.FullHelp, "Full Help", 50, 14);
                f.PictureBoxes.Add(PictureBox.Image, string.Empty, 255, 150);

                // The overlay item X stays hidden unless help_indicator.bmp exists when the form
                // loads.
                var indicator=f.PictureBoxes.Add("X", string.Empty, 5, 9);
                indicator.Visible = false;

                headerText.Move(5, 5);
                textArea.PlaceBelow(headerText);
                fullHelpButton.PlaceRightTo(headerText, 0);

                f.Buttons.Add("1", SboTranslation.Ok);
            };

            var notDefaultIcon = string.Empty;

            if (!string.IsNullOrEmpty(additionalSource) && additionalSource.ToUpperInvariant().Contains("HTTP"))
                notDefaultIcon = additionalSource;

            Notification.StatusbarWarning(SboTranslation.LoadingHelp);

            var parameters = new AdditionalParameters(parentFormuid, header, text,moreInformation, additionalSource,top,left,height,indicatorTop);

            var browser = new WebBrowser(notDefaultIcon, ContentType.EmbeddedHelpSidebarYouTubeVideo);
            browser.FormLoaded += WebBrowserOnFormLoaded;
            browser.OpenForm(FormType, SboTranslation.HelpSystem, 280, 0, FormBorderStyle.fbs_FixedNoTitle, DefaultWindowPosition.Normal, BoFormStateEnum.fs_Visible, new Point(5, 194), new Point(255, 191), formCreator, parameters, false);
        }

        /// <summary>
        /// The form is frozen while items are filled and moved, and unfrozen in finally, so it is
        /// never left frozen when a step throws.
        /// </summary>
        private static void WebBrowserOnFormLoaded(DotNetForm sender, EventArgs events)
        {
            B1Form targetForm = sender.ParentB1Form;
            var parameters = (AdditionalParameters)sender.AdditionalParamatersForOnFormLoad;


            try
            {
                targetForm.Freeze();
                targetForm.Top = parameters.Top;
                targetForm.Left = parameters.Left;
                targetForm.Height = parameters.Height;

                targetForm.StaticTexts[StaticText.Header].ItemValue = parameters.Header;
                targetForm.UserDatasources[UserdataSource.Text].ValueAsString = parameters.Text;
                targetForm.UserDatasources[UserdataSource.ParentFormUid].ValueAsString = parameters.ParentFormuid;

                // An empty MoreInformation hides its button instead of storing a value, so
                // EventItem only ever launches a non-empty value.
                if (string.IsNullOrEmpty(parameters.MoreInformation))
                    targetForm.Buttons[Button.MoreInformation].Visible = false;
                else
                    targetForm.UserDatasources[UserdataSource.MoreInformation].ValueAsString = parameters.MoreInformation;

                // Height reserved for the text area: with Height 500 this is 415, less whatever is
                // placed beside the text.
                var textAreaBasicSize = parameters.Height - 85;
                var textHolder = targetForm.EditTexts[TextFields.Text];
                var imageHolder=targetForm.PictureBoxes[PictureBox.Image];
                var ovelayImage = Path.Combine(Addon.AddonData.GetAddonResourceFolder(), "help_indicator.bmp");

                if (File.Exists(ovelayImage))
                {
                    var overlay=targetForm.PictureBoxes["X"];
                    overlay.Picture = ovelayImage;
                    overlay.Visible = true;
                    overlay.Top = parameters.IndicatorTop;
                }

                var notDefaultIcon = parameters.AdditionalSource;

                // There are three layouts. With no source, the image and browser are hidden and
                // the text gets all 415. With an HTTP source, the image is hidden and the
                // browser's height is taken off the text. With an existing local file, the image
                // height is taken off, the image goes below the text and the browser is hidden.
                if (string.IsNullOrEmpty(notDefaultIcon))
                {
                    imageHolder.Visible = false;
                    sender.Visible = false;
                    textHolder.Height = textAreaBasicSize;
                }
                else
                {
                    if (notDefaultIcon.ToUpperInvariant().Contains("HTTP"))
                    {
                        imageHolder.Visible = false;
                        textHolder.Height = textAreaBasicSize - sender.Height;
                    }
                    else
                    {
                        try
                        {
                            var iconPath = Path.Combine(Addon.AddonData.GetAddonResourceFolder(), notDefaultIcon);

                            // If the icon file is missing, nothing here changes: the browser stays
                            // visible and the text keeps its created height.
                            if (File.Exists(iconPath))
                            {
                                textHolder.Height = textAreaBasicSize - imageHolder.Height;

                                imageHolder.PlaceBelow(textHolder, 0);
                                imageHolder.Picture = iconPath;
                                sender.Visible = false;
                            }

                        }
                        catch (Exception)
                        {
                            // A failing path or picture load hides the image and gives the text
                            // the full reserved height.
                            imageHolder.Visible = false;
                            textHolder.Height = textAreaBasicSize;
                        }
                    }
                }

                // The OK button sits 60 pixels above the form height, for example at top 440 when
                // Height is 500.
                targetForm.Buttons["1"].Move(5, parameters.Height - 60);
                var moreInformationButton = targetForm.Buttons[Button.MoreInformation];
                
                // More Information is pinned 5 pixels above the bottom of the client area and 20
                // pixels in from the form's right edge.
                moreInformationButton.Top = targetForm.InnerForm.ClientHeight - 5 - moreInformationButton.Height;
                moreInformationButton.Left = targetForm.InnerForm.Width - moreInformationButton.Width - 20;
            }
            finally
            {
                targetForm.UnFreeze();
            }
        }
#endregion
    }
}
