/*
 * Shows a small form for sending one test email through a stored ExchangeConfiguration. OpenForm
 * builds or loads the form and keeps the configuration in a static field, and pressing OK in the
 * form then reads the entered address and sends the mail with that configuration. The form layout
 * is built in code only when GetFromXml returns no form, and then saved with SaveToXML.
 */
using System;
using System.ComponentModel;
using Elderix.Utilities;
using B1Print.LRF;
using B1Print.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
    using SBO.UI;
    using SBO.UI.FormItems;
using SBO.UI.Events;
using B1Print.Control;
using Exception = System.Exception;

namespace B1Print.View
{
    class TestExchangeForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used both as the form's type id and to filter item events down to this form.
        /// </summary>
        public const string FormType = "BOY_EXCTEST";

        public TestExchangeForm(AddonData addonData) : base(addonData)
        {
        }

        private struct EditText
        {
            public const string TestEmail = "BOY_E1";
        }

        private struct Button
        {
            public const string Ok = "BOY_B1";
        }

        private struct StaticText
        {
            public const string TestEmail = "BOY_S1";
        }

        private struct Userdatasource
        {
            public const string TestEmail = "BOY_U1";
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Events from other forms that reach this handler are ignored.
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.Ok))
                {
                    SendTestMail(eventForm);

                    // The form closes after OK whatever SendTestMail did, including when it
                    // stopped at the missing-address message.
                    eventForm.Close();
                }
            }
        }

        private void SendTestMail(B1Form eventForm)
        {
            string emailAdress = eventForm.UserDatasources[Userdatasource.TestEmail].ValueAsString;

            // An empty address only shows a status-bar error; nothing is sent.
            if (String.IsNullOrEmpty(emailAdress))
            {
                Notification.StatusbarError(Translation.PleaseProvideAnEmail);
                return;
            }

            try
            {
                // Sends to a single To recipient, with the same text as subject and body, an empty
                // attachment list and an HTML body.
                ExchangeController.SendEmail(_exchangeConfiguration, new BindingList<EmailElement> { new EmailElement(EmailType.To, emailAdress) }, "Test SMTP email", "Test SMTP email", new System.Collections.Generic.List<string>(), false, EmailBodyFormat.Html);

                Notification.StatusbarSuccess(Translation.SendEmail);
            }
            catch (Exception exc)
            {
                // The whole exception, not only its message, is appended to the translated error
                // text.
                Notification.MessageBox(Translation.CouldNotSendEmail + exc);
            }
        }

        /// <summary>
        /// The configuration is stored after the form is created, and SendTestMail later reads it
        /// from the static field.
        /// </summary>
        public static void OpenForm(ExchangeConfiguration smtpConfiguration)
        {
            DesignForm();
            _exchangeConfiguration = smtpConfiguration;
        }

        /// <summary>
        /// Shared by every instance, so opening the form again replaces the configuration for any
        /// form already open.
        /// </summary>
        private static ExchangeConfiguration _exchangeConfiguration;

        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(Translation.TestSMTP, FormType, BoFormBorderStyle.Single, 270, 100);

                form.UserDatasources.Add(Userdatasource.TestEmail, BoDataType.dt_SHORT_TEXT, 254);

                var boxt1 = form.StaticTexts.Add(StaticText.TestEmail, Translation.SendTestEmailTo, 70);
                var boxe1 = form.EditTexts.Add(EditText.TestEmail, SboTranslation.Email, Userdatasource.TestEmail, 140);

                boxt1.Move(5, 5);
                boxe1.PlaceRightTo(boxt1);

                form.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                form.Buttons.AddCancel();

                // Only OK mode is allowed, since the form edits no record.
                form.SupportedModes = BoAutoFormMode.afm_Ok;

                form.SaveToXML();
            }

            return form;
        }
    }
}
