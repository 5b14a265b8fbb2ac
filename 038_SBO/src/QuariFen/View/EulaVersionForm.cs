/*
 * Shows the add-on's end-user licence agreement in a borderless form and records its acceptance.
 * OpenForm reads Eula.txt from the add-on folder, fills the form and stores the four parts of the
 * offered version in user data sources. EventItem then handles the form's events. Accept writes
 * that version and the current user's key to the EULA record through EulaVersionController, Cancel
 * asks for confirmation and ends the process, and any other close is blocked. The static _canClose
 * flag links the button handlers with that close check.
 */
using System;
using System.IO;
using SAPbouiCOM;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using BoFormBorderStyle = SAPbouiCOM.BoFormBorderStyle;

namespace SBO.QuariFen.View
{
    /// <summary>
    /// Form to display EULA
    /// </summary>
    public class EulaVersionForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used both to load or build the form design and to pick out this form's events in
        /// EventItem.
        /// </summary>
        public const string FormType = "BOY_SBO_EULA";

        private struct Buttons
        {
            public const string Accept = "BOY_2";
            public const string DoNotAccept = "BOY_3";
        }
        private struct EditText
        {
            public const string Eula = "BOY_1";
        }
        private struct Userdatasource
        {
            public const string EulaText = "BOY_4";
            
            public const string VersionMajor = "BOY_5";
            public const string VersionMinor = "BOY_6";
            public const string VersionBuild = "BOY_7";
            public const string VersionRevision = "BOY_8";
        }

        /// <summary>
        /// Set by a button handler just before it closes the form, so the close event that follows
        /// is not blocked.
        /// </summary>
        private static bool _canClose;

        public EulaVersionForm(AddonData addonData) : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Events from other forms only get the base handling.
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Buttons.DoNotAccept))
                {
                    ConfirmEulaExit(eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.Accept))
                {
                    UpdateEulaVersion(eventForm);
                }
                else if (!_canClose && pVal.IsFormClosing())
                {
                    Notification.StatusbarError(SboTranslation.PleaseMakeAChoice);
                    // Setting BubbleEvent to false cancels the close, so the form stays open until
                    // Accept or a confirmed Cancel.
                    pVal.BubbleEvent = false;
                }
            }
        }

        private static void ConfirmEulaExit(B1Form eventForm)
        {
            if (Notification.Prompt(SboTranslation.ExitEulaWarning))
            {
                _canClose = true;
                eventForm.Close(); 
                
                // Once the user confirms declining, Environment.Exit ends the whole process with
                // exit code -1.
                Environment.Exit(-1);
            }
        }
        private static void UpdateEulaVersion(B1Form eventForm)
        {
            // The stored record is loaded first, so only Version and User change when it is saved.
            EulaVersion eulaVersion = EulaVersionController.GetEulaVersionFromDatabase(Addon.AddonData.ProductIdentifier);
            
            int v1 = eventForm.UserDatasources[Userdatasource.VersionMajor].ValueAsInteger;
            int v2 = eventForm.UserDatasources[Userdatasource.VersionMinor].ValueAsInteger;
            int v3 = eventForm.UserDatasources[Userdatasource.VersionBuild].ValueAsInteger;
            int v4 = eventForm.UserDatasources[Userdatasource.VersionRevision].ValueAsInteger;
            // The version is read back from the form, where OpenForm stored it. System.Version
            // rejects negative parts, so all four stored values must be zero or more.
            eulaVersion.Version = new Version(v1, v2, v3, v4);
            
            eulaVersion.User = UserInformation.CurrentUser.InternalKey;

            EulaVersionController.UpdateEulaVersion(eulaVersion);

            _canClose = true;
            eventForm.Close();
        }

        public static void OpenForm(Version version)
        {
            // Eula.txt is read from the add-on folder, and every '_ADDON_NAME_' in its text is
            // replaced by the add-on's display name.
            string eulatextPath = Addon.AddonData.GetAddonFolder() + "\\Eula.txt";

            // The form is skipped when a restart is pending or Eula.txt is missing.
            if (ModalFormIsActive() || Addon.RequiresRestart || !File.Exists(eulatextPath))
            {
                // The form is also skipped while a modal form is active, or when that check itself
                // fails.
                return;
            }

            string eulaText = File.ReadAllText(eulatextPath);

            B1Form form = DesignForm();
            try
            {
                // The finally block unfreezes the form even if filling it throws.
                form.Freeze();
                
                string addonHumanName = Addon.AddonData.AddonHumanName;
                form.Title = string.Format("{0} ({1}) - {2} ", SboTranslation.EndUserLicenseAgreement, version, addonHumanName);
                form.UserDatasources[Userdatasource.EulaText].ValueAsString = eulaText.Replace("_ADDON_NAME_", addonHumanName);
                form.UserDatasources[Userdatasource.VersionMajor].ValueAsInteger = version.Major;
                form.UserDatasources[Userdatasource.VersionMinor].ValueAsInteger = version.Minor;
                form.UserDatasources[Userdatasource.VersionBuild].ValueAsInteger = version.Build;
                form.UserDatasources[Userdatasource.VersionRevision].ValueAsInteger = version.Revision;

                form.Centrer();
            }
            finally
            {
                form.UnFreeze();
            }
        }
        private static bool ModalFormIsActive()
        {
            try
            {
                // Any exception is logged as a warning and treated as 'modal', which keeps the
                // EULA form from opening.
                return B1Form.ActiveForm.Modal;
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry(string.Format("Error checking for modal form in EULA ({0})", ex.Message), LogEntryType.Warning);
                return true;
            }
        }

        private static B1Form DesignForm()
        {
            // Reuses a design when GetFromXml finds one. Otherwise it builds an 800 by 550
            // borderless form with a long-text source for the agreement and four long-number
            // sources for the version parts. It adds a disabled 765 by 475 text area bound to the
            // text, plus Accept and Cancel buttons side by side, then saves the design with
            // SaveToXML.
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form("EULA", FormType, BoFormBorderStyle.fbs_FixedNoTitle, 800, 550, false);
                form.UserDatasources.Add(Userdatasource.EulaText, BoDataType.dt_LONG_TEXT);
                form.UserDatasources.Add(Userdatasource.VersionMajor, BoDataType.dt_LONG_NUMBER, 11);
                form.UserDatasources.Add(Userdatasource.VersionMinor, BoDataType.dt_LONG_NUMBER, 11);
                form.UserDatasources.Add(Userdatasource.VersionBuild, BoDataType.dt_LONG_NUMBER, 11);
                form.UserDatasources.Add(Userdatasource.VersionRevision, BoDataType.dt_LONG_NUMBER, 11);

                B1EditText eula = form.EditTexts.AddTextArea(EditText.Eula, "EULA", Userdatasource.EulaText, 765, 475, true);
                // Disabled, so the agreement is shown but cannot be edited.
                eula.Enabled = false;
                eula.Move(5, 5);

                B1Button acceptButton = form.Buttons.AddOk(Buttons.Accept, SboTranslation.IAccept, 120);
                B1Button cancelButton = form.Buttons.Add(Buttons.DoNotAccept, SboTranslation.Cancel);
                cancelButton.PlaceRightTo(acceptButton, 3);
                form.AddSupportForHebrewLanguage();
                
                form.SaveToXML();
            }

            return form;
        }
    }
}
