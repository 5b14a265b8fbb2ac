/*
 * Shows a modal form asking whether to join the usability improvement program and stores the
 * answer in the feedback configuration. OpenForm loads or builds the form through DesignForm and
 * sets its title; EventItem then handles the form's buttons. Yes or No writes UseFeedbackSystem,
 * sets _canClose and closes the form. Any other attempt to close it is refused with a status bar
 * error until one of the two is pressed.
 */
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace SBO.QuariFen.View
{
    public class FeedbackForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_SBO_FEEDBACK"; //Formtype <= 20chr. Make sure it's unique
        /// <summary>
        /// Lets the close started by eventForm.Close() get past the closing check. It lives on this
        /// adapter instance, not per form, and is only ever set to true.
        /// </summary>
        private bool _canClose;

        public FeedbackForm(AddonData addonData) : base(addonData) { }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Events from other form types stop here, after the base handling has run.
            if (pVal.FormTypeEx != FormType) return;

            // Checked in the before-action phase; _canClose must be set before Close, otherwise
            // the closing check below would cancel the close.
            if (pVal.IsItemPressed(Buttons.Yes, EventState.BeforeAction))
            {
                FeedbackControl config = FeedbackController.GetConfiguration();
                config.UseFeedbackSystem = true;
                FeedbackController.UpdateConfiguration(config);

                _canClose = true;
                eventForm.Close();
                return;
            }

            if (pVal.IsItemPressed(Buttons.No, EventState.BeforeAction))
            {
                FeedbackControl config = FeedbackController.GetConfiguration();
                config.UseFeedbackSystem = false;
                FeedbackController.UpdateConfiguration(config);

                _canClose = true;
                eventForm.Close();
                return;
            }

            // BubbleEvent = false cancels the close, keeping the modal form open until Yes or No
            // is chosen.
            if (!_canClose && pVal.IsFormClosing())
            {
                Notification.StatusbarError(SboTranslation.PleaseSelectEitherYesOrNo);
                pVal.BubbleEvent = false;
                return;
            }

            // Opens the program's information page externally; the form stays open.
            if (pVal.IsItemPressed(Buttons.MoreInfo))
            {
                ExternalLauncher.Run(@"http://www.vendor.example/sbo/uip/");
            }
        }

        /// <summary>
        /// Does nothing when the active form is modal or its state cannot be read, so this question
        /// never opens over another modal dialog. Otherwise the form is loaded or built, titled
        /// with the add-on name and centred.
        /// </summary>
        public static void OpenForm()
        {
            if (ModalFormIsActive()) return;

            FeedbackController.GetConfiguration();

            B1Form form = DesignForm();
            form.Title = string.Format("{0}: {1}", Addon.AddonData.AddonHumanName, SboTranslation.UsabilityImprovementProgram);
            form.Centrer();
        }

        /// <summary>
        /// Any exception while reading the active form counts as modal and is logged as a warning,
        /// which makes OpenForm skip showing the form.
        /// </summary>
        private static bool ModalFormIsActive()
        {
            try
            {
                return B1Form.ActiveForm.Modal;
            }
            catch (System.Exception ex)
            {
                Logging.Log.WriteDefaultLogEntry(string.Format("Error checking for modal form in Feedback ({0})", ex.Message), Logging.LogEntryType.Warning);
                return true;
            }
        }

        /// <summary>
        /// Loads the form by its type from saved XML and only builds it in code when that returns
        /// null. The built form is 410 by 165 with four text lines, More information at bottom
        /// right, and Yes and No as the OK and Cancel buttons. It is then saved to XML, so layout
        /// changes here take effect only while GetFromXml returns null.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(SboTranslation.UsabilityImprovementProgram, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Modal, 410, 165, false);

                var txtFeedbackText1 = form.StaticTexts.Add(StaticText.FeedbackText1, SboTranslation.TheUsabilityImprovementProgramUIPIsAnAnonymousProgramDesignedTo, 400);
                var txtFeedbackText2 = form.StaticTexts.Add(StaticText.FeedbackText2, string.Format(SboTranslation.CollectInformationAboutHowOurCustomersUse, Addon.AddonData.AddonHumanName), 400);
                var txtFeedbackText3 = form.StaticTexts.Add(StaticText.FeedbackText3, SboTranslation.ParticipationInTheUIPIsVoluntaryAndTheEndResultsAreSoftwareImprovements, 400);
                var txtFeedbackText4 = form.StaticTexts.Add(StaticText.FeedbackText4, SboTranslation.ToBetterMeetYourNeedsWouldYouLikeToParticipate, 400);

                form.Buttons.AddBottomRight(Buttons.MoreInfo, SboTranslation.MoreInformation, 100);

                txtFeedbackText1.Move(5, 10);
                txtFeedbackText2.PlaceBelow(txtFeedbackText1);
                txtFeedbackText3.PlaceBelow(txtFeedbackText2, 14);
                txtFeedbackText4.PlaceBelow(txtFeedbackText3);

                form.Buttons.AddOk(Buttons.Yes, SboTranslation.Yes);
                form.Buttons.AddCancel(Buttons.No, SboTranslation.No);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Item UIDs of the four text lines.
        /// </summary>
        private struct StaticText
        {
            public const string FeedbackText1 = "BOY_1";
            public const string FeedbackText2 = "BOY_2";
            public const string FeedbackText3 = "BOY_3";
            public const string FeedbackText4 = "BOY_4";
        }
        /// <summary>
        /// Item UIDs of the buttons, used both to create them and to match presses in EventItem.
        /// </summary>
        private struct Buttons
        {
            public const string MoreInfo = "BOY_9";
            public const string Yes = "BOY_10";
            public const string No = "BOY_11";
        }
    }
}
