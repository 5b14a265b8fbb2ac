/*
 * Form that sends one test message using a stored SMTP configuration. OpenForm creates or loads
 * the form layout and stores the configuration in a static field. When the OK button is pressed,
 * EventItem reads the address from the form's user data source, sends the message with that
 * configuration, and then closes the form. Problems are reported as status bar or message box
 * notices instead of propagating as exceptions.
 */
using System;
using System.Windows.Forms;
using B1Print.LRF;
using B1Print.Model;
using Elderix.Utilities;
using Elderix.Utilities.Smtp;
using SAPbouiCOM;
using BoFormBorderStyle = SAPbouiCOM.BoFormBorderStyle;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;

namespace B1Print.View
{
    public class TestSmtpForm : ModuleFormAdapter
    {
        /// <summary>
        /// Item IDs for the form's controls. The user data source ID links the edit text to the
        /// value that SendTestMail reads.
        /// </summary>
        private struct EditText
        {
            public const string TestEmail = "BOY_E1";
        }

        private struct StaticText
        {
            public const string TestEmail = "BOY_S1";
        }

        private struct Userdatasource
        {
            public const string TestEmail = "BOY_U1";
        }

        private struct Button
        {
            public const string Ok = "BOY_B1";
        }

        public const string FormType = "BOY_SMTPTEST";
        /// <summary>
        /// Static, so every instance shares it, and it holds the configuration from the most recent
        /// OpenForm call.
        /// </summary>
        private static SmtpConfiguration _smtpConfiguration;

        public TestSmtpForm(AddonData addonData)
            : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Runs in the before-action phase of the OK press. The form closes after the send
            // attempt whether the send succeeded, failed, or was skipped because the address was
            // empty.
            if (pVal.FormTypeEx == FormType && pVal.IsItemPressed(Button.Ok, EventState.BeforeAction))
            {
                SendTestMail(eventForm);
                eventForm.Close();
            }
        }

        private void SendTestMail(B1Form eventForm)
        {
            var email = eventForm.UserDatasources[Userdatasource.TestEmail].ValueAsString;
            if (String.IsNullOrEmpty(email))
            {
                Notification.StatusbarError(Translation.PleaseProvideAnEmail);
                return;
            }
            try
            {
                var element = new EmailElement(EmailType.To, email);
                var to = new System.ComponentModel.BindingList<EmailElement>();
                to.Add(element);

                // Sends to the single To element with fixed subject and body text, taking every
                // connection value from the stored configuration. If no configuration was stored,
                // reading its fields throws and the catch reports it.
                SmtpEmailSender.SendEmail(to,
                    "Test SMTP email",
                    "Test SMTP email",
                    false,
                    new System.Collections.Generic.List<string>(),
                        _smtpConfiguration.FromEmail,
                        _smtpConfiguration.UseAuthentication,
                        _smtpConfiguration.UseSsl,
                        _smtpConfiguration.Server,
                        _smtpConfiguration.Port,
                        _smtpConfiguration.Domain,
                        _smtpConfiguration.Username,
                        _smtpConfiguration.Password);
                Notification.StatusbarSuccess(Translation.SendEmail);
            }
            catch (Exception exception)
            {
                // The exception is appended as its full ToString text, not just its message.
                Notification.MessageBox(Translation.CouldNotSendEmail + exception);
            }
        }

        /// <summary>
        /// Designs or loads the form first, then stores the configuration that the OK handler will
        /// use.
        /// </summary>
        public static void OpenForm(SmtpConfiguration smtpConfiguration)
        {
            DesignForm();
            _smtpConfiguration = smtpConfiguration;
        }


        /// <summary>
        /// Returns the form from its saved XML when GetFromXml finds it. Otherwise it builds a
        /// floating form with a 254-length text data source, a label moved to (5, 5), the edit box
        /// placed to its right, and OK and Cancel buttons, then saves the form to XML.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.TestSMTP, FormType, BoFormBorderStyle.fbs_Floating, 270, 100, false);
                form.UserDatasources.Add(Userdatasource.TestEmail, BoDataType.dt_SHORT_TEXT, 254);

                var textBoxEmailLabel = form.StaticTexts.Add(StaticText.TestEmail, Translation.SendTestEmailTo, 70);
                var textBoxEmail = form.EditTexts.Add(EditText.TestEmail, SboTranslation.Email, Userdatasource.TestEmail, 140);

                textBoxEmailLabel.Move(5, 5);
                textBoxEmail.PlaceRightTo(textBoxEmailLabel);

                form.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                form.Buttons.AddCancel();

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }
            return form;
        }
    }
}
