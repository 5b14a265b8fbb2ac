/*
 * Shows an error window for a failed plugin, with the plugin provider's contact details and the
 * exception text. OpenForm builds or loads the form, looks up the plugin by identifier and fills
 * the captions and hidden user data sources. EventItem later reads the e-mail address and website
 * back from those data sources when their buttons are pressed. The Configuration button opens
 * PluginForm. The layout is built in code only when no saved XML layout exists, and it is saved as
 * XML after the first build.
 */
namespace Config.View
{
    using System;
    using System.Linq;
    using Controller.Plugin;
    using Config.LRF;
    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.Businesslogic;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;

    public class PluginErrorForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_B1UP_PERROR";

        public PluginErrorForm(AddonData addonData) : base(addonData)
        {
        }

        #region Event handlers
        /// <summary>
        /// The base handler runs first. Events for other form types pass through untouched because
        /// of the FormTypeEx check. The e-mail and website buttons react only in the Before state
        /// of the press.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.Configuration))
                {
                    PluginForm.OpenForm();
                }
                else if (pVal.IsItemPressed(Button.Email, EventState.Before))
                {
                    // The address comes from the hidden data source filled by OpenForm, not from
                    // the visible caption, which also carries a label prefix.
                    ExternalLauncher.Run(string.Format("mailto:{0}", eventForm.UserDatasources[UserdataSource.PluginEmail].ValueAsString));
                }
                else if (pVal.IsItemPressed(Button.Website, EventState.Before))
                {
                    ExternalLauncher.Run(eventForm.UserDatasources[UserdataSource.PluginWebSite].ValueAsString);
                }
            }
        }
        #endregion

        #region Public
        /// <summary>
        /// Freezes the form while it is filled and unfreezes it in finally, so the form is released
        /// even if the plugin lookup throws. When no plugin matches the identifier, the form keeps
        /// its generic captions, and the exception text is not stored.
        /// </summary>
        public static void OpenForm(string pluginIdentifier, Exception exception)
        {
            var form = DesignForm();
            try
            {
                form.Freeze();
                form.AddEnviromentInformationToTitle();
                var allPlugins = VelreVikDatabaseController.GetAllPlugins();
                // If several plugins share the identifier, the first one found is used.
                var dbPlugin = allPlugins.Where(x => x.Identifier == pluginIdentifier).FirstOrDefault();
                if (dbPlugin != null)
                {
                    form.Title = Translation.ErrorWorkingWithPlugin + dbPlugin.Name;
                    form.StaticTexts[StaticText.SorryWeEncounted].Caption = Translation.SorryWeEncounteredAnIssueRunningPlugin + dbPlugin.Name;
                    form.StaticTexts[StaticText.PluginProvider].Caption = Translation.PluginProvider + dbPlugin.PartnerName;
                    form.StaticTexts[StaticText.Email].Caption = SboTranslation.Email + ": " + dbPlugin.PartnerEmail;
                    form.StaticTexts[StaticText.Web].Caption = SboTranslation.WebSite + ": " + dbPlugin.MoreInformation;
                    form.UserDatasources[UserdataSource.Stracktrace].ValueAsString = exception.ToString();
                    form.UserDatasources[UserdataSource.PluginEmail].ValueAsString = dbPlugin.PartnerEmail;
                    form.UserDatasources[UserdataSource.PluginWebSite].ValueAsString = dbPlugin.MoreInformation;
                }
            }
            finally
            {
                form.UnFreeze();
            }
        }

        #endregion

        #region Design
        /// <summary>
        /// Item and data source IDs shared by the designer and the event handler. The numbers from
        /// BOY_01 to BOY_14 are distinct across all four groups.
        /// </summary>
        private struct UserdataSource
        {
            public const string Stracktrace = "BOY_06";
            public const string PluginEmail = "BOY_13";
            public const string PluginWebSite = "BOY_14";
        }

        private struct EditText
        {
            public const string Stracktrace = "BOY_05";
        }

        private struct StaticText
        {
            public const string SorryWeEncounted = "BOY_01";
            public const string PluginProvider = "BOY_02";
            public const string Email = "BOY_03";
            public const string Web = "BOY_04";
            public const string PleaseContact = "BOY_07";
            public const string PleaseContact1 = "BOY_08";
            public const string Trace = "BOY_09";
        }

        private struct Button
        {
            public const string Configuration = "BOY_10";
            public const string Email = "BOY_11";
            public const string Website = "BOY_12";
        }

        /// <summary>
        /// Loads the saved XML layout for this form type when there is one. Otherwise it builds a
        /// fixed-border 600 by 355 form and saves it with SaveToXML, so later calls load that saved
        /// layout. Changes made in this builder therefore show only when no saved layout exists.
        /// </summary>
        private static B1Form DesignForm()
        {
            var result = B1Form.GetFromXml(FormType);
            
            if (result == null)
            {
                result = new B1Form(Translation.ErrorWorkingWithPlugin, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 600, 355);
                // The stack trace gets a long-text source of 64000 characters; the e-mail and
                // website values use short text of 254.
                result.UserDatasources.Add(UserdataSource.Stracktrace, SAPbouiCOM.BoDataType.dt_LONG_TEXT, 64000);
                result.UserDatasources.Add(UserdataSource.PluginEmail, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                result.UserDatasources.Add(UserdataSource.PluginWebSite, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);

                var lblSorry = result.StaticTexts.Add(StaticText.SorryWeEncounted, Translation.SorryWeEncounteredAnIssueRunningPlugin, 500);
                var lblProvider = result.StaticTexts.Add(StaticText.PluginProvider, Translation.PluginProvider, 500);
                var lblEmail = result.StaticTexts.Add(StaticText.Email, SboTranslation.Email, 500);
                var lblWeb = result.StaticTexts.Add(StaticText.Web, SboTranslation.WebSite, 500);
                var lblContact = result.StaticTexts.Add(StaticText.PleaseContact, Translation.PleaseContacYouSAPPartnerRegardingTheIssue, 500);
                var lblContact1 = result.StaticTexts.Add(StaticText.PleaseContact1, Translation.IfThePluginContinueToHaveProblemsYouCanDisableItInTheConfiguration, 500);
                var lblTrace = result.StaticTexts.Add(StaticText.Trace, Translation.Trace, 500);

                // The text area is bound to the stack trace data source and disabled, so the trace
                // is shown but cannot be edited.
                var editStracktrace = result.EditTexts.AddTextArea(EditText.Stracktrace, Translation.StackTrace, UserdataSource.Stracktrace, 575, 180, true);
                editStracktrace.Enabled = false;

                // The Configuration button is anchored at the bottom right. Email and Website are
                // chained to its left, giving Website, Email, Configuration from left to right.
                var btnConfig = result.Buttons.AddBottomRight(Button.Configuration, SboTranslation.Configuration, 130);
                var btnEmail = result.Buttons.Add(Button.Email, SboTranslation.Email);
                var btnWeb = result.Buttons.Add(Button.Website, SboTranslation.WebSite);
                result.Buttons.AddOk();

                // The labels, trace area and contact lines stack downward from the top-left point
                // (5, 5), each placed below the previous one.
                lblSorry.Move(5, 5);
                lblProvider.PlaceBelow(lblSorry);
                lblEmail.PlaceBelow(lblProvider);
                lblWeb.PlaceBelow(lblEmail);
                lblTrace.PlaceBelow(lblWeb);
                editStracktrace.PlaceBelow(lblTrace);
                lblContact.PlaceBelow(editStracktrace);
                lblContact1.PlaceBelow(lblContact);
                btnEmail.PlaceLeftTo(btnConfig);
                btnWeb.PlaceLeftTo(btnEmail);
                result.AddSupportForHebrewLanguage();
                result.SaveToXML();
            }
            return result;
        }
        #endregion
    }
}
