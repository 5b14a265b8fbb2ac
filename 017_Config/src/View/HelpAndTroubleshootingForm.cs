/*
 * Builds and runs a three-pane help window in the SAP Business One client, with troubleshooting,
 * help and feedback pages switched by folder tabs. A menu event or another caller reaches
 * OpenForm, which asks DesignForm for the form: a layout stored as XML is reused, and otherwise
 * every label and button is created, placed relative to the others and saved. Button presses then
 * arrive in EventItem, which maps each item id to one action, such as switching pane, opening a
 * web page through UrlLaunchController, resetting stored state after a confirmation prompt or
 * composing a support email. The id constants in the nested structs must stay equal to the literal
 * ids used when the form is built, because the handler recognises items only by these strings.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using Config.Controller;
using Config.LRF;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.View;
using SBO.DI;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace Config.View
{
    /// <summary>
    /// View for the help and troubleshooting form
    /// </summary>
    public class HelpAndTroubleshootingForm : ModuleFormAdapter
    {
        /// <summary>
        ///   form type for this module form.
        /// </summary>
        public const string FormType = "BOY_B1UP_HANDT";

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpAndTroubleshootingForm"/> class.
        /// </summary>
        /// <param name="addonData">The add on data reference.</param>
        public HelpAndTroubleshootingForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Eventhandler for item events
        /// </summary>
        /// <param name="pVal">The item event arguments.</param>
        /// <param name="eventForm">The event form, raising the event.</param>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs first for every event, whatever its form type, so the shared
            // module form behaviour happens before this form's own buttons are checked.
            base.EventItem(pVal, eventForm);

            // Events from other forms reach this handler too; only those whose form type equals
            // FormType are acted on, and all others stop after the base call.
            if (pVal.FormTypeEx == FormType)
            {
                // The branches form one else-if chain, so a single event triggers at most one
                // action. Folder ids are built by concatenation, for example
                // Panelevel.Troubleshoot gives "BOY_F1_1", and they must equal the ids AddRangeEx
                // creates from the "BOY_F1" prefix and the dictionary keys in DesignForm.
                if (pVal.IsItemPressed("BOY_F1_" + Panelevel.Troubleshoot))
                {
                    // Setting PaneLevel to the folder's level shows the items that DesignForm
                    // added to that pane with AddToPane.
                    eventForm.PaneLevel = Panelevel.Troubleshoot;
                }
                else if (pVal.IsItemPressed("BOY_F1_" + Panelevel.Help))
                {
                    eventForm.PaneLevel = Panelevel.Help;
                }
                else if (pVal.IsItemPressed("BOY_F1_" + Panelevel.Feedback))
                {
                    eventForm.PaneLevel = Panelevel.Feedback;
                }
                else if (pVal.IsItemPressed(Button.Forum))
                {
                    // Each web link goes through UrlLaunchController; this form only decides which
                    // launcher to call for the pressed button.
                    UrlLaunchController.LaunchForum();
                }
                else if (pVal.IsItemPressed(Button.ResetXml))
                {
                    // Prompt acts as a yes/no gate: the reset and its message run only when it
                    // returns true, and a no leaves everything unchanged.
                    if (Notification.Prompt(Translation.ResetXmlConfirm))
                    {
                        // The reset runs before the message box, so the user is told only after
                        // ResetXml has returned; an exception from it would skip the message.
                        ResetXmlController.ResetXml();
                        Notification.MessageBox(Translation.XmlHasBeenReset);
                    }
                }
                else if (pVal.IsItemPressed(Button.ResetDataCheck))
                {
                    if (Notification.Prompt(Translation.ResetDataCheckConfirm))
                    {
                        // The data check file is removed using this form's add-on data. The log
                        // entry and the message follow only if removal returns without throwing,
                        // and the message asks for a restart because the pane text says the extra
                        // checks happen at the next start-up.
                        DataCheckFileController.RemoveDataCheckFile(AddonData);
                        Log.WriteDefaultLogEntry("Datacheck reset executed by user"); // Do not translate
                        Notification.MessageBox(Translation.DatacheckResetPleaseRestartTheAddOn);
                    }
                }
                else if (pVal.IsItemPressed(Button.OnlineSupport))
                {
                    UrlLaunchController.LaunchOnlineSupport();
                }
                else if (pVal.IsItemPressed(Button.ForumRequestLogin))
                {
                    UrlLaunchController.LaunchForumRequestLogin();
                }
                else if (pVal.IsItemPressed(Button.OnlineSupportContactPartner))
                {
                    // This contact goes by email rather than a web page; ContactPartnerByEmail
                    // handles the case where no partner address is stored.
                    ContactPartnerByEmail();
                }
                else if (pVal.IsItemPressed(Button.Feedback))
                {
                    UrlLaunchController.LaunchSuggestAFeature();
                }
                else if (pVal.IsItemPressed(Button.FeedbackUip))
                {
                    // Unlike its neighbours, this button opens another add-on form instead of a
                    // URL.
                    FeedbackForm.OpenForm();
                }
                else if (pVal.IsItemPressed(Button.ProductWebsite))
                {
                    UrlLaunchController.LaunchProductWebsite();
                }
                else if (pVal.IsItemPressed(Button.PrintableManual))
                {
                    UrlLaunchController.LaunchPrintableManual();
                }
                else if (pVal.IsItemPressed(Button.ElectronicManual))
                {
                    // Only HelpNotFoundException is caught and its message shown; any other
                    // exception from ActivateHelp propagates to the caller of EventItem.
                    try
                    {
                        HelpController.ActivateHelp(AddonData);
                    } catch (HelpNotFoundException e)
                    {
                        Notification.MessageBox(e.Message);
                    }
                }
                else if (pVal.IsItemPressed(Button.ELearning))
                {
                    UrlLaunchController.LaunchELearning();
                }
                else if (pVal.IsItemPressed(Button.FrequentlyAskedQuestions))
                {
                    UrlLaunchController.LaunchFaq();
                }
                else if (pVal.IsItemPressed(Button.YouTubeChannel))
                {
                    UrlLaunchController.LaunchYouTubeChannel();
                }
            }
        }

        /// <summary>
        /// Opens the default mail program with a prefilled message to the partner email held by
        /// PartnerInformationController. The body carries the add-on, SAP and database versions, so
        /// the receiver gets the environment along with the question.
        /// </summary>
        private static void ContactPartnerByEmail()
        {
            // Partner information is read on every press, so an address entered in the partner
            // form is used on the next click without reopening this form.
            var email = PartnerInformationController.GetPartnerInformation().Email;
            // With no stored address the user is offered the partner information form, and
            // answering yes opens it and returns without sending mail. Answering no falls through,
            // and the mailto link is then built with an empty recipient.
            if (string.IsNullOrEmpty(email))
            {
                if (Notification.Prompt(SboTranslation.NoPartnerInformationEnteredDoYouWishToProvideIt))
                {
                    PartnerInformationForm.OpenForm();
                    return;
                }
            }

            // The body is built as an already encoded mailto fragment: %0A is the percent encoding
            // of a line feed, so each Append ends one line of the email.
            var sb = new StringBuilder();
            sb.Append("----------------------------------------------%0A");
            // The static Addon.AddonData is read here rather than the instance's AddonData because
            // this method is static.
            sb.AppendFormat("- B1UP Version: {0}%0A", Addon.AddonData.AddOnVersion);
            sb.AppendFormat("- SAP Version: {0} ({1})%0A", SboVersion.Major, SboVersion.Raw);
            // DbServerType is written as its enum member name, since AppendFormat calls ToString
            // on it.
            sb.AppendFormat("- SQL Version: {0}%0A", SBO.DI.Connection.SboCompany.DbServerType);
            sb.Append("----------------------------------------------%0A%0A");
            sb.Append("<Insert your qestion here. Provide screenshots and steps to reproduce>");

            // Every ampersand in subject and body becomes "and" because in a mailto URI an
            // ampersand separates query parameters: "R&D" would end the body early and start a
            // stray parameter, while "RandD" stays in the text. sb.Replace changes the builder in
            // place and string.Format calls its ToString. Process.Start hands the URI to the
            // shell, which opens the registered mail program.
            Process.Start(string.Format("mailto:{0}?subject={1}&body={2}", email,
                ("Question about B1 Usability Package: <Insert Question Here>").Replace("&", "and"),
                sb.Replace("&", "and")));
        }

        /// <summary>
        /// Opens this form when the user picks its menu entry; all other menu ids only go to the
        /// base handler.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case "BOY_B1UP_HELP_AND_TROUB":
                    // SAP raises menu events both before and after the action; reacting only to
                    // the after phase opens the form once per click.
                    if (!pVal.BeforeAction)
                    {
                        // With no argument the form opens on the troubleshooting pane.
                        OpenForm();
                    }
                    break;
            }
        }

        /// <summary>
        /// Gets or builds the form and clicks the folder for paneLevel, which should be one of the
        /// Panelevel values 1 to 3, so the pane is selected just as a user click would select it.
        /// Other code can open a chosen pane this way, for example OpenForm(Panelevel.Help) clicks
        /// folder "BOY_F1_2".
        /// </summary>
        internal static void OpenForm(int paneLevel = Panelevel.Troubleshoot)
        {
            var frm = DesignForm();
            // Freeze suspends redrawing during the folder switch; the finally block runs UnFreeze
            // even if the folder lookup or Click throws, so the form is not left frozen.
            try
            {
                frm.Freeze();
                frm.Folders["BOY_F1_" + paneLevel].Click();
            }
            finally
            {
                frm.UnFreeze();
            }
        }

        /// <summary>
        /// Returns the form, creating its whole layout only when GetFromXml finds no stored
        /// definition for FormType.
        /// </summary>
        private static B1Form DesignForm()
        {
            var frm = B1Form.GetFromXml(FormType);
            // A null result means there is no stored layout; this branch builds the form from
            // scratch and ends by saving it.
            if (frm == null)
            {
                // The form is sized by 690 and 500 with a fixed small border, while the folder
                // area below takes 660 by 400 at offset 5, 5, leaving room for the bottom-right
                // button.
                frm = new B1Form(
                    SboTranslation.Help + " " + Translation.And + " " + Translation.Troubleshooting,
                    FormType, BoFormBorderStyle.fbs_FixedSmall, 690, 500);

                // The keys are the pane levels and become the folder id suffixes, and the values
                // are the tab captions; EventItem and OpenForm both depend on the resulting ids.
                var folderValues = new Dictionary<int, string> {
                    {Panelevel.Troubleshoot, Translation.Troubleshooting},
                    {Panelevel.Help, SboTranslation.Help },
                    {Panelevel.Feedback, Translation.Feedback}
                };

                frm.Folders.AddRangeEx("BOY_F1", folderValues, 660, 400, 5, 5);

                // Layout - Page 1: TROUBLESHOOTING ##############################
                B1StaticText l1 = frm.StaticTexts.AddToPane(Panelevel.Troubleshoot, "BOY_S1",
                    Translation.ResetXml, 250);
                l1.TextStyle = BoTextStyle.ts_BOLD;
                B1StaticText l1Value1 = frm.StaticTexts.AddToPane(Panelevel.Troubleshoot, "BOY_S5",
                    "This option that allows you to reset all B1UP window layouts. This can be helpful if you have had a bad", 475);
                B1StaticText l1Value2 = frm.StaticTexts.AddToPane(Panelevel.Troubleshoot, "BOY_S6",
                    "upgrade of the add-on, and if one or more windows fail when loading. It might also be needed if you", 475);
                B1StaticText l1Value3 = frm.StaticTexts.AddToPane(Panelevel.Troubleshoot, "BOY_S7",
                    "have run the B1UP on a too low resolution and caused incorrect display of a window.", 475);
                B1StaticText l1Value4 = frm.StaticTexts.AddToPane(Panelevel.Troubleshoot, "BOY_S8",
                    "Please note that this is a per client option, so each user should do it if needed.", 475);
                B1StaticText l2 = frm.StaticTexts.AddToPane(Panelevel.Troubleshoot, "BOY_S2",
                    Translation.ResetDatacheck, 250);
                l2.TextStyle = BoTextStyle.ts_BOLD;
                B1StaticText l2Value1 = frm.StaticTexts.AddToPane(Panelevel.Troubleshoot, "BOY_S9",
                    "This option will cause additional checks for needed metadata in the system at next add-on startup.", 475);
                B1StaticText l2Value2 = frm.StaticTexts.AddToPane(Panelevel.Troubleshoot, "BOY_S10",
                    "This will cause a slightly longer load-time for the next startup, but might be needed if you have ", 475);
                B1StaticText l2Value3 = frm.StaticTexts.AddToPane(Panelevel.Troubleshoot, "BOY_S11",
                    "been changing or removing parts of the B1UP’s datastructure manually.", 475);
                B1StaticText l2Value4 = frm.StaticTexts.AddToPane(Panelevel.Troubleshoot, "BOY_S12",
                    "Please note that this is a per client option, so each user should do it if needed.", 475);
                B1StaticText l3 = frm.StaticTexts.AddToPane(Panelevel.Troubleshoot, "BOY_S3",
                    Translation.OnlineSupport, 250);
                l3.TextStyle = BoTextStyle.ts_BOLD;
                B1StaticText l3Value1 = frm.StaticTexts.AddToPane(Panelevel.Troubleshoot, "BOY_S13",
                    "If you have an issue the B1UP you can check out our troubleshooting pages on or support portal", 475);
                B1StaticText l3Value2 = frm.StaticTexts.AddToPane(Panelevel.Troubleshoot, "BOY_S14",
                    "Click the button on the right or browse to http://service.vendor.example/support/troubleshooting/", 475);
                B1StaticText l3Value3 = frm.StaticTexts.AddToPane(Panelevel.Troubleshoot, "BOY_S15",
                    "NB: Please note that End users need to contact their SAP partner with questions instead of contacting", 475);
                B1StaticText l3Value4 = frm.StaticTexts.AddToPane(Panelevel.Troubleshoot, "BOY_S16",
                    "Elderix IT directly. Also note that many common errors are documented on http://service.sap.com/notes", 475);
                // The notes about partner contact and documented errors are coloured maroon to set
                // them apart from the plain description above them.
                l3Value3.ForeColorEx = Color.Maroon;
                l3Value4.ForeColorEx = Color.Maroon;
                B1StaticText l4 = frm.StaticTexts.AddToPane(Panelevel.Troubleshoot, "BOY_S4",
                    Translation.Forum, 250);
                l4.TextStyle = BoTextStyle.ts_BOLD;
                B1StaticText l4Value1 = frm.StaticTexts.AddToPane(Panelevel.Troubleshoot, "BOY_S17",
                    "Click on the button to the right to visit the forum and share knowledge and experience about", 475);
                B1StaticText l4Value2 = frm.StaticTexts.AddToPane(Panelevel.Troubleshoot, "BOY_S18",
                    "our solutions and SAP Business One related topics with us and all our partners.", 475);
                B1StaticText l4Value3 = frm.StaticTexts.AddToPane(Panelevel.Troubleshoot, "BOY_S19",
                    "NB: To post a issue you must login. If you don't have a login you can request on one our", 475);
                B1StaticText l4Value4 = frm.StaticTexts.AddToPane(Panelevel.Troubleshoot, "BOY_S20",
                    "Service Portal (http://service.vendor.example)" , 475);
                l4Value3.ForeColorEx = Color.Maroon;
                l4Value4.ForeColorEx = Color.Maroon;

                // Layout - Page 3: FEEDBACK ##############################
                B1StaticText l5 = frm.StaticTexts.AddToPane(Panelevel.Feedback, "BOY_S21",
                    Translation.Feedback, 250);
                l5.TextStyle = BoTextStyle.ts_BOLD;
                B1StaticText l5Value1 = frm.StaticTexts.AddToPane(Panelevel.Feedback, "BOY_S22",
                    "Your feedback is important to us, as we strive to improve our service, products and overall", 475);
                B1StaticText l5Value2 = frm.StaticTexts.AddToPane(Panelevel.Feedback, "BOY_S23",
                    "customer experience. You can help make the product better in two ways:", 475);
                B1StaticText l5Value3 = frm.StaticTexts.AddToPane(Panelevel.Feedback, "BOY_S24",
                    "  1 - Suggest a feature on our official UserVoice feedback forum.", 475);
                B1StaticText l5Value4 = frm.StaticTexts.AddToPane(Panelevel.Feedback, "BOY_S25",
                    "  2 - Participate in the Usability Improvement Program (UIP)", 475);

                // Layout - Page 2: HELP ##############################
                B1StaticText l6 = frm.StaticTexts.AddToPane(Panelevel.Help, "BOY_S26",
                    Translation.ElectronicManual, 250);
                l6.TextStyle = BoTextStyle.ts_BOLD;
                B1StaticText l6Value1 = frm.StaticTexts.AddToPane(Panelevel.Help, "BOY_S27",
                    "The main manual of B1 Usability Package that explain all the features", 475);
                B1StaticText l6Value2 = frm.StaticTexts.AddToPane(Panelevel.Help, "BOY_S28",
                    "Tip: You can also access the manual from any B1UP window by pressing the F1 button", 475);
                // Tips on the help pane are coloured in the same way, maroon or dark green, to set
                // them apart from the description line.
                l6Value2.ForeColorEx = Color.Maroon;
                B1StaticText l7 = frm.StaticTexts.AddToPane(Panelevel.Help, "BOY_S29",
                    Translation.PrintableManual, 250);
                l7.TextStyle = BoTextStyle.ts_BOLD;
                B1StaticText l7Value1 = frm.StaticTexts.AddToPane(Panelevel.Help, "BOY_S30",
                    "The above manual as a printable PDF", 475);
                B1StaticText l7Value2 = frm.StaticTexts.AddToPane(Panelevel.Help, "BOY_S31",
                    "Tip: Remember to think about the enviroment before you print it :-)", 475);
                l7Value2.ForeColorEx = Color.DarkGreen;
                B1StaticText l8 = frm.StaticTexts.AddToPane(Panelevel.Help, "BOY_S32",
                    Translation.ELearning, 250);
                l8.TextStyle = BoTextStyle.ts_BOLD;
                B1StaticText l8Value1 = frm.StaticTexts.AddToPane(Panelevel.Help, "BOY_S33",
                    "If you do not wish to manual we also offer video E-Learning", 475);
                B1StaticText l8Value2 = frm.StaticTexts.AddToPane(Panelevel.Help, "BOY_S34",
                    "Tip: All Modules have a Basic video that is a good first introduction", 475);
                l8Value2.ForeColorEx = Color.Maroon;
                B1StaticText l9 = frm.StaticTexts.AddToPane(Panelevel.Help, "BOY_S35",
                    Translation.YouTubeChannel, 250);
                l9.TextStyle = BoTextStyle.ts_BOLD;
                B1StaticText l9Value1 = frm.StaticTexts.AddToPane(Panelevel.Help, "BOY_S36",
                    "You can also check out our YouTube channel for all our B1UP video's ", 475);
                B1StaticText l9Value2 = frm.StaticTexts.AddToPane(Panelevel.Help, "BOY_S37",
                    "Tip: In order to keep up with all content you can subscribe to the channel", 475);
                l9Value2.ForeColorEx = Color.Maroon;
                B1StaticText l10 = frm.StaticTexts.AddToPane(Panelevel.Help, "BOY_S38",
                    Translation.Faq, 250);
                l10.TextStyle = BoTextStyle.ts_BOLD;
                B1StaticText l10Value1 = frm.StaticTexts.AddToPane(Panelevel.Help, "BOY_S39",
                    "Do you still have question? Then check out our Frequently Asked Questions", 475);
                B1StaticText l10Value2 = frm.StaticTexts.AddToPane(Panelevel.Help, "BOY_S40",
                    "on our service portal (http://service.vendor.example)",475);

                // Buttons 
                B1Button l1Btn = frm.Buttons.AddToPane(Panelevel.Troubleshoot, "BOY_B1", Translation.ResetXml, 150); 
                // Button ids here are literals and must equal the constants in Button, which
                // EventItem tests; for example "BOY_B3" is Button.ResetDataCheck, so renaming one
                // without the other leaves a button that does nothing.
                B1Button l2Btn = frm.Buttons.AddToPane(Panelevel.Troubleshoot, "BOY_B3", Translation.ResetDatacheck, 150); 
                B1Button l3Btn = frm.Buttons.AddToPane(Panelevel.Troubleshoot, "BOY_B5", Translation.OnlineSupport, 150); 
                B1Button l3Btn2 = frm.Buttons.AddToPane(Panelevel.Troubleshoot, "BOY_B6", SboTranslation.ContactSapPartner, 150); 
                B1Button l4Btn = frm.Buttons.AddToPane(Panelevel.Troubleshoot, "BOY_B7", Translation.Forum, 150);
                B1Button l4Btn2 = frm.Buttons.AddToPane(Panelevel.Troubleshoot, "BOY_B8", Translation.RequestLogin, 150);
                B1Button l5Btn = frm.Buttons.AddToPane(Panelevel.Feedback, "BOY_B9", Translation.SuggestAFeature, 150);
                B1Button l5Btn2 = frm.Buttons.AddToPane(Panelevel.Feedback, "BOY_B10", SboTranslation.UsabilityImprovementProgram, 150);
                B1Button l6Btn = frm.Buttons.AddToPane(Panelevel.Help, "BOY_B12", Translation.ElectronicManual, 150); 
                B1Button l7Btn = frm.Buttons.AddToPane(Panelevel.Help, "BOY_B13", Translation.PrintableManual, 150); 
                B1Button l8Btn = frm.Buttons.AddToPane(Panelevel.Help, "BOY_B14", Translation.ELearning, 150); 
                B1Button l9Btn = frm.Buttons.AddToPane(Panelevel.Help, "BOY_B15", Translation.YouTubeChannel, 150); 
                B1Button l10Btn = frm.Buttons.AddToPane(Panelevel.Help, "BOY_B16", Translation.FrequentlyAskedQuestions, 150); 
               
                // Will be shown on all panes
                frm.Buttons.AddBottomRight(Button.ProductWebsite, Translation.ProductWebsite, 200);

                // Layout: Page 1 ###############################

                l1.Move(10, 30);
                // The layout is relative: only the first title of each pane gets absolute
                // coordinates, 10 and 30, through Move, and every other item is placed below or to
                // the right of an item already positioned, so moving a title shifts its whole
                // section. All three panes start at the same point because only one pane is
                // visible at a time.
                l1Value1.PlaceBelow(l1);
                l1Value2.PlaceBelow(l1Value1);
                l1Value3.PlaceBelow(l1Value2);
                l1Value4.PlaceBelow(l1Value3);

                // The action button sits to the right of the first body line, so it lines up with
                // the top of its section text.
                l1Btn.PlaceRightTo(l1Value1);

                // Each title is placed from the previous title with a gap of 85, which clears the
                // four body lines between them; l2 is measured from l1, not from l1Value4.
                l2.PlaceBelow(l1, 85);
                l2Value1.PlaceBelow(l2);
                l2Value2.PlaceBelow(l2Value1);
                l2Value3.PlaceBelow(l2Value2);
                l2Value4.PlaceBelow(l2Value3);

                l2Btn.PlaceRightTo(l2Value1);

                l3.PlaceBelow(l2, 85);
                l3Value1.PlaceBelow(l3);
                l3Value2.PlaceBelow(l3Value1);
                l3Value3.PlaceBelow(l3Value2);
                l3Value4.PlaceBelow(l3Value3);

                l3Btn.PlaceRightTo(l3Value1);
                // A second button hangs 3 below the first, so a section with two buttons keeps
                // them stacked to the right of its text.
                l3Btn2.PlaceBelow(l3Btn, 3);

                l4.PlaceBelow(l3, 85);
                l4Value1.PlaceBelow(l4);
                l4Value2.PlaceBelow(l4Value1);
                l4Value3.PlaceBelow(l4Value2);
                l4Value4.PlaceBelow(l4Value3);

                l4Btn.PlaceRightTo(l4Value1);
                l4Btn2.PlaceBelow(l4Btn, 3);


                // Layout: Page 3 ###############################
                l5.Move(10, 30);

                l5Value1.PlaceBelow(l5);
                l5Value2.PlaceBelow(l5Value1);
                l5Value3.PlaceBelow(l5Value2);
                l5Value4.PlaceBelow(l5Value3);

                // The feedback pane follows the same pattern: its first title is moved to 10, 30
                // and its two buttons stack beside the first body line.
                l5Btn.PlaceRightTo(l5Value1);
                l5Btn2.PlaceBelow(l5Btn, 3);

                // Layout: Page 2 ###############################
                l6.Move(10, 30);

                l6Value1.PlaceBelow(l6);
                l6Value2.PlaceBelow(l6Value1);

                l6Btn.PlaceRightTo(l6Value1); 

                // Help sections have only two body lines, so the gap between titles is 55 instead
                // of 85.
                l7.PlaceBelow(l6, 55);

                l7Value1.PlaceBelow(l7);
                l7Value2.PlaceBelow(l7Value1);

                l7Btn.PlaceRightTo(l7Value1);

                l8.PlaceBelow(l7, 55);

                l8Value1.PlaceBelow(l8);
                l8Value2.PlaceBelow(l8Value1);

                l8Btn.PlaceRightTo(l8Value1);

                l9.PlaceBelow(l8, 55);

                l9Value1.PlaceBelow(l9);
                l9Value2.PlaceBelow(l9Value1);

                l9Btn.PlaceRightTo(l9Value1);

                l10.PlaceBelow(l9, 55);

                l10Value1.PlaceBelow(l10);
                l10Value2.PlaceBelow(l10Value1);

                l10Btn.PlaceRightTo(l10Value1);

                // Hebrew support is added before saving, so the stored layout already includes it.
                frm.AddSupportForHebrewLanguage();
                // Once saved, GetFromXml no longer returns null for FormType, so later calls skip
                // this whole branch and changes to the building code only show where no stored
                // layout exists yet.
                frm.SaveToXML();
            }
            return frm;
        }
        /// <summary>
        /// Item ids of the buttons EventItem reacts to. ProductWebsite is the one added through
        /// AddBottomRight rather than AddToPane, so it is not tied to a single pane.
        /// </summary>
        private struct Button
        {
            public const string ResetXml = "BOY_B1";
            public const string ResetDataCheck = "BOY_B3";
            public const string OnlineSupport = "BOY_B5";
            public const string OnlineSupportContactPartner = "BOY_B6";
            public const string Forum = "BOY_B7";
            public const string ForumRequestLogin = "BOY_B8";
            public const string Feedback = "BOY_B9";
            public const string FeedbackUip = "BOY_B10";
            public const string ProductWebsite = "BOY_B11";
            public const string ElectronicManual = "BOY_B12";
            public const string PrintableManual = "BOY_B13";
            public const string ELearning = "BOY_B14";
            public const string YouTubeChannel = "BOY_B15";
            public const string FrequentlyAskedQuestions = "BOY_B16";
        }

        /// <summary>
        /// The same prefix as the one passed to AddRangeEx and written as a literal in EventItem
        /// and OpenForm when folder ids are built.
        /// </summary>
        private struct Folder
        {
            public const string Prefix = "BOY_F1";
        }

        /// <summary>
        /// Pane levels, which also serve as dictionary keys and folder id suffixes in DesignForm,
        /// so changing a value changes both the pane and its folder id: Help = 2 maps to
        /// "BOY_F1_2". This struct is internal so that callers can pass these values to OpenForm.
        /// </summary>
        internal struct Panelevel
        {
            public const int Troubleshoot = 1;
            public const int Help = 2;
            public const int Feedback = 3;
        }

        /// <summary>
        /// Item ids of the static texts, equal to the literals in DesignForm: the first four titles
        /// use BOY_S1 to BOY_S4, and the body ids run on from BOY_S5, section by section.
        /// </summary>
        private struct StaticText
        {
            public const string ResetXmlTitle = "BOY_S1";
            public const string ResetXmlText1 = "BOY_S5";
            public const string ResetXmlText2 = "BOY_S6";
            public const string ResetXmlText3 = "BOY_S7";
            public const string ResetXmlText4 = "BOY_S8";
            public const string ResetDataCheckTitle = "BOY_S2";
            public const string ResetDataCheckText1 = "BOY_S9";
            public const string ResetDataCheckText2 = "BOY_S10";
            public const string ResetDataCheckText3 = "BOY_S11";
            public const string ResetDataCheckText4 = "BOY_S12";
            public const string OnlineSupportTitle = "BOY_S3";
            public const string OnlineSupportText1 = "BOY_S13";
            public const string OnlineSupportText2 = "BOY_S14";
            public const string OnlineSupportText3 = "BOY_S15";
            public const string OnlineSupportText4 = "BOY_S16";
            public const string AskInForumTitle = "BOY_S4";
            public const string ForumText1 = "BOY_S17";
            public const string ForumText2 = "BOY_S18";
            public const string ForumText3 = "BOY_S19";
            public const string ForumText4 = "BOY_S20";
            public const string FeedbackTitle = "BOY_S21";
            public const string FeedbackText1 = "BOY_S22";
            public const string FeedbackText2 = "BOY_S23";
            public const string FeedbackText3 = "BOY_S24";
            public const string FeedbackText4 = "BOY_S25";
            public const string ElectronicManualTitle = "BOY_S26";
            public const string ElectronicManualText1 = "BOY_S27";
            public const string ElectronicManualText2 = "BOY_S28";
            public const string PrintableManualTitle = "BOY_S29";
            public const string PrintableManualText1 = "BOY_S30";
            public const string PrintableManualText2 = "BOY_S31";
            public const string ELearningTitle = "BOY_S32";
            public const string ELearningText1 = "BOY_S33";
            public const string ELearningText2 = "BOY_S34";
            public const string YouTubeTitle = "BOY_S35";
            public const string YouTubeText1 = "BOY_S36";
            public const string YouTubeText2 = "BOY_S37";
            public const string FaqTitle = "BOY_S38";
            public const string FaqText1 = "BOY_S39";
            public const string FaqText2 = "BOY_S40";
        }
    }
}
