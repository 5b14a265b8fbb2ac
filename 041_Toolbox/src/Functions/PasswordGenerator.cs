/*
 * Each password character comes from one cryptographically random byte, mapped into a 56-character
 * alphabet. The result is written to OCRD.Password through the form's data source, so the form's
 * normal save stores it. Only one trigger is active at a time: the button when the option is on,
 * or filling an empty password on Add when it is off. The add branch checks that the option is
 * off.
 */
using System.Security.Cryptography;
using System.Text;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Toolbox.Model;

namespace Toolbox.Functions
{
    /// <summary>
    /// Gives a business partner (form 134) a random password of the configured length (field
    /// OCRD.Password): from a button beside Cancel when the button is switched on, otherwise by
    /// itself when a partner without a password is added.
    /// </summary>
    public class PasswordGenerator : IFunction, IFunctionItemEvent
    {
        /// <summary>
        /// Letters and digits that cannot be mistaken for each other (no 0/O, 1/l/I).
        /// </summary>
        private const string Characters = "abcdefghijkmnpqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ23456789";

        private struct Button
        {
            public const string GeneratePassword = "BOY_UP_1";
        }

        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            if (pVal.FormTypeEx != "134" || !config.BusinessPartner.UsePasswordGenerator)
            {
                return;
            }

            if (config.BusinessPartner.PasswordGeneratorButton && pVal.IsFormLoading(EventState.After))
            {
                eventForm.Buttons.Add(Button.GeneratePassword, LRF.Translation.GeneratePassword);
                // The button is added after the form loads and placed to the right of item "2".
                eventForm.Buttons[Button.GeneratePassword].PlaceRightTo("2", 5);
            }
            else if (pVal.IsItemPressed(Button.GeneratePassword))
            {
                SetPassword(eventForm, config);
                // Only OK mode is switched to update mode, so the new password can be saved; in
                // add or update mode the form will already save the change.
                if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                {
                    eventForm.SwitchToUpdate();
                }
            }
            else if (!config.BusinessPartner.PasswordGeneratorButton && pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.Before)
                     && eventForm.DBDatasources["OCRD"].GetValueAsString("Password") == string.Empty)
            {
                SetPassword(eventForm, config);
            }
        }

        private static void SetPassword(B1Form eventForm, Config config)
        {
            eventForm.DBDatasources["OCRD"].SetValue("Password", Generate(config.BusinessPartner.PasswordGeneratorLenght));
        }

        private static string Generate(int length)
        {
            // A length of zero gives an empty password; a negative length makes the array creation
            // throw an OverflowException.
            var bytes = new byte[length];
            using (var random = new RNGCryptoServiceProvider())
            {
                random.GetBytes(bytes);
            }

            var password = new StringBuilder(length);
            foreach (var b in bytes)
            {
                // Each byte selects the character at b modulo 56; for example, byte 230 gives
                // index 6, which is "g".
                password.Append(Characters[b % Characters.Length]);
            }
            return password.ToString();
        }

        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            // Load and item-pressed events are registered together, because the button is created
            // on load and then handled on press.
            if (config.BusinessPartner.UsePasswordGenerator)
            {
                eventFilter.Add(BoEventTypes.et_FORM_LOAD, "134");
                eventFilter.Add(BoEventTypes.et_ITEM_PRESSED, "134");
            }
        }
    }
}
