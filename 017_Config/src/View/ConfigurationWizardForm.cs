/*
 * Runs a nine-pane setup wizard form. EventMenu or a direct OpenForm call builds the form, either
 * from saved XML or through the Design methods, then loads the stored configuration row into it
 * and styles it. EventItem drives the form from there. Next and Back change PaneLevel one pane at
 * a time and skip the EULA pane when EulaVersionController reports it need not be shown. A
 * before-action check keeps the user on that pane until the accept box is ticked. Finish passes
 * the form to Module.UpdateConfig, saves the feedback and EULA records, and requests demo licences
 * for the productivity components that were chosen. The design code and the event code share the
 * item UIDs and pane numbers in the private constant structs, so both must use the same values.
 */
namespace Config.View
{
    using System;
    using System.Drawing;

    using Config.Controller;
    using Config.LRF;

    using SBO.QuariFen;
    using SBO.QuariFen.Control;
    using SBO.Enviroment;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;

    using SboLog = SBO.Logging.Log;

    using Slf = SBO.QuariFen.LRF.SboTranslation;

    /// <summary>
    /// The wizard form adapter. EventItem and EventMenu are the instance overrides that receive
    /// platform events. FinishWizard and ActivateComponet are instance methods because they use the
    /// base class's AddonData. Every other helper is static and works only on the B1Form it is
    /// given, so nothing here keeps per-form state between events. Anything that must survive from
    /// one pane to the next lives in the form's data sources.
    /// </summary>
    public class ConfigurationWizardForm : ModuleFormAdapter
    {
        /// <summary>
        /// Button item UIDs. EventItem compares pressed items against these, and DesignCommon and
        /// the pane Design methods create buttons with the same values. Within one form, every UID
        /// here must differ from every other item UID, including those in Checkbox, EditText,
        /// Pictures and StaticText. A duplicate would make two items answer to one name.
        /// </summary>
        private struct Buttons
        {
            public const string Next = "BOY_1";
            public const string Back = "BOY_2";
            public const string Finish = "BOY_30";
            public const string DoNotUseThisWizard = "BOY_102";

            /// <summary>
            /// Buttons on the Advanced pane. The first three open other forms or the user picker.
            /// FeedbackMoreInformation opens a help page through ExternalLauncher.
            /// </summary>
            public struct Advanced
            {
                public const string SetPartnerInformation = "BOY_111";
                public const string SetDatabaseInformation = "BOY_29";
                public const string UpdateNotificationUsersBrowse = "BOY_115";
                public const string FeedbackMoreInformation = "BOY_197";
            }

            /// <summary>
            /// The "?" help buttons on the enhancement-modules pane. Each one sits to the right of
            /// the checkbox for the same module, and EventItem maps each UID to one page address.
            /// </summary>
            public struct EnchancementModules
            {
                public const string UseLetterMerge = "BOY_57";
                public const string UseB1Search = "BOY_58";
                public const string UseExchangeRates = "BOY_59";
                public const string UsePldExtensions = "BOY_60";
                public const string UseAccountBalance = "BOY_61";
                public const string UseRecurringInvoice = "BOY_62";
            }

            /// <summary>
            /// The "?" buttons on the onsite-development pane. Each is placed right of its checkbox
            /// in DesignOnsiteDevelopment and handled by its own branch in EventItem.
            /// </summary>
            public struct OnsiteDevelopment
            {
                public const string UseB1ValidationSystemMoreInfo = "BOY_41";
                public const string UseMasterDataManagerMoreInfo = "BOY_42";
            }

            /// <summary>
            /// The "?" buttons on the productivity pane. They are unrelated to the
            /// Checkbox.ProductivityPackage UIDs, which decide which components FinishWizard
            /// activates.
            /// </summary>
            public struct ProductivityPackage
            {
                public const string UseB1PrintAndDelivery = "BOY_99";
                public const string UseB1DocumentManager = "BOY_100";
                public const string UseB1Budget = "BOY_101";
                public const string UseB1MailChimp = "BOY_118";
                public const string UseB1TimeTask = "BOY_121";
            }

            public struct QuickAndEasyCustomization1
            {
                public const string UseFunctionButtons = "BOY_75";
                public const string UseItemPlacementTool = "BOY_76";
                public const string UseMandatoryFields = "BOY_77";
                public const string UseDefaultData = "BOY_78";
                public const string UseAddAndEditMenus = "BOY_79";
                public const string UseQuickCreate = "BOY_80";
            }

            public struct QuickAndEasyCustomization2
            {
                public const string UseTemplateSystem = "BOY_90";
                public const string UseTabControl = "BOY_91";
                public const string UseToolbox = "BOY_92";
                public const string UseMakeItemsReadOnly = "BOY_104";
            }
        }

        private struct Checkbox
        {
            public struct Advanced
            {
                /// <summary>
                /// Bound to the user data source UserdataSource.Advanced.UseFeedback. OpenForm's
                /// styling loop makes every checkbox bold, so OpenForm then sets this one back to
                /// plain font and seeds its value from FeedbackController on each open.
                /// </summary>
                public const string EnableFeedback = "195";
            }

            public struct EnchancementModules
            {
                public const string UseLetterMerge = "BOY_51";
                public const string UseB1Search = "BOY_52";
                public const string UseExchangeRates = "BOY_53";
                public const string UsePldExtensions = "BOY_54";
                public const string UseAccountBalance = "BOY_55";
                public const string UseRecurringInvoice = "BOY_56";
            }

            public struct Eula
            {
                /// <summary>
                /// Bound to UserdataSource.Eula.IAcceptEula.
                /// CheckForEulaAcceptAndBlockProgressIfNot reads that data source, not this item,
                /// before allowing Next on the EULA pane.
                /// </summary>
                public const string IAcceptEula = "BOY_201";
            }

            public struct OnsiteDevelopment
            {
                public const string UseB1ValidationSystem = "BOY_39";
                public const string UseMasterDataManager = "BOY_40";
            }

            public struct ProductivityPackage
            {
                /// <summary>
                /// These five boxes write to configuration columns. FinishWizard reads the matching
                /// flags from the Configuration returned by Module.UpdateConfig and calls
                /// ActivateComponet once for each flag that is set.
                /// </summary>
                public const string UseB1PrintAndDelivery = "BOY_108";
                public const string UseB1DocumentManager = "BOY_109";
                public const string UseB1Budget = "BOY_110";
                public const string UseB1MailChimp = "BOY_119";
                public const string UseB1TimeTask = "BOY_120";
            }

            public struct QuickAndEasyCustomization1
            {
                public const string UseFunctionButtons = "BOY_81";
                public const string UseItemPlacementTool = "BOY_82";
                public const string UseMandatoryFields = "BOY_83";
                public const string UseDefaultData = "BOY_84";
                public const string UseAddAndEditMenus = "BOY_85";
                public const string UseQuickCreate = "BOY_86";
            }

            public struct QuickAndEasyCustomization2
            {
                public const string UseTemplateSystem = "BOY_93";
                public const string UseTabControl = "BOY_94";
                public const string UseToolbox = "BOY_95";
                public const string UseMakeItemsReadOnly = "BOY_105";
            }
        }

        /// <summary>
        /// Edit text item UIDs. The EULA text area and the update-notification user field are both
        /// disabled after creation, so the user cannot type into either one.
        /// </summary>
        private struct EditText
        {
            public struct Advanced
            {
                /// <summary>
                /// EventItem passes the literal "BOY_114" to Shared.SelectUsers.OpenForm rather
                /// than this constant. The two strings are equal now, so changing this value means
                /// changing that literal as well.
                /// </summary>
                public const string UpdateNotificationUsers = "BOY_114";
            }

            public struct Eula
            {
                public const string EulaText = "BOY_202";
            }
        }

        /// <summary>
        /// Pane numbers assigned to PaneLevel. GoForward and GoBack add or subtract 1 (or 2 to skip
        /// the EULA pane), so these numbers must stay consecutive and in the order the user sees
        /// them. The step offset of 2 in SetStepStatus, TotalSteps, and the pane ranges set in
        /// DesignCommon all depend on these exact values.
        /// </summary>
        private struct Panelevel
        {
            /// <summary>
            /// OpenForm starts every run on this pane. GoBack disables the Back button when it
            /// lands here.
            /// </summary>
            public const int Welcome = 1;
            /// <summary>
            /// The only pane that GoForward and GoBack may skip, and the only pane where the
            /// before-action Next check runs.
            /// </summary>
            public const int Eula = 2;
            /// <summary>
            /// The first pane that shows the step counter. SetStepStatus turns pane 3 into step 1
            /// by subtracting 2.
            /// </summary>
            public const int QuickAndEasyCustomization1 = 3;
            public const int QuickAndEasyCustomization2 = 4;
            public const int EnhancementModules = 5;
            public const int OnsiteDevelopment = 6;
            public const int ProductivityPackage = 7;
            public const int Advanced = 8;
            /// <summary>
            /// The last pane. Here the Next button is hidden and the Finish button is shown, as set
            /// up in DesignCommon.
            /// </summary>
            public const int ThankYou = 9;
        }

        /// <summary>
        /// Background picture UIDs. DesignCommon puts the welcome image on the Welcome pane only
        /// and the steps image on panes Eula through ThankYou.
        /// </summary>
        private struct Pictures
        {
            public const string WelcomeBackground = "BOY_4";
            public const string StepsBackground = "BOY_5";
        }

        private struct StaticText
        {
            /// <summary>
            /// The step counter label. OpenForm's styling loop skips it by UID, so it keeps its own
            /// style while other static texts get a white background.
            /// </summary>
            public const string StepCounter = "BOY_6";

            public struct Advanced
            {
                public const string FeedbackText1 = "196";
                public const string FeedbackText2 = "197";
                public const string FeedbackText3 = "198";

                public const string Title = "BOY_25";
                public const string SubTitle = "BOY_26";
                public const string DatabaseText1 = "BOY_27";
                public const string DatabaseText2 = "BOY_28";

                public const string PartnerInfoText1 = "BOY_106";
                public const string PartnerInfoText2 = "BOY_107";

                public const string UpdateNotificationText1 = "BOY_112";
                public const string UpdateNotificationText2 = "BOY_113";
            }

            public struct EnchancementModules
            {
                public const string UseLetterMerge = "BOY_63";
                public const string UseB1Search = "BOY_64";
                public const string UseExchangeRates = "BOY_65";
                public const string UsePldExtensions = "BOY_66";
                public const string UseAccountBalance = "BOY_67";
                public const string UseRecurringInvoice = "BOY_68";
            }

            public struct EnhancementModules
            {
                public const string Title = "BOY_33";
                public const string SubTitle = "BOY_34";
            }

            public struct Eula
            {
                public const string Title = "BOY_199";
                public const string SubTitle = "BOY_200";
            }

            public struct OnsiteDevelopment
            {
                public const string Title = "BOY_35";
                public const string SubTitle = "BOY_36";

                public const string UseB1ValidationSystem1 = "BOY_43";
                public const string UseB1ValidationSystem2 = "BOY_45";
                public const string UseMasterDataManager1 = "BOY_44";
                public const string UseMasterDataManager2 = "BOY_46";
            }

            public struct ProductivityPackage
            {
                public const string Title = "BOY_37";
                public const string SubTitle = "BOY_38";
                public const string UseB1PrintAndDelivery = "BOY_96";
                public const string UseB1DocumentManager = "BOY_97";
                public const string UseB1Budget = "BOY_98";
                public const string UseB1MailChimp = "BOY_117";
                public const string UseB1TimeTask = "BOY_122";
            }

            public struct QuickAndEasyCustomization1
            {
                public const string Title = "BOY_31";
                public const string SubTitle = "BOY_32";
                public const string UseFunctionButtons = "BOY_69";
                public const string UseItemPlacementTool = "BOY_70";
                public const string UseMandatoryFields = "BOY_71";
                public const string UseDefaultData = "BOY_72";
                public const string UseAddAndEditMenus = "BOY_73";
                public const string UseQuickCreate = "BOY_74";
            }

            public struct QuickAndEasyCustomization2
            {
                public const string Title = "BOY_49";
                public const string SubTitle = "BOY_50";
                public const string UseTemplateSystem = "BOY_87";
                public const string UseTabControl = "BOY_88";
                public const string UseToolbox = "BOY_89";
                public const string UseMakeItemsReadOnly = "BOY_103";
            }

            public struct ThankYou
            {
                public const string Title = "BOY_14";
                public const string SubTitle = "BOY_15";
                public const string Text1 = "BOY_16";
                public const string Text2 = "BOY_17";
                public const string Text3 = "BOY_18";
                public const string Text4 = "BOY_19";
                public const string Text5 = "BOY_20";
                public const string Text6 = "BOY_21";
                public const string Text7 = "BOY_22";
                public const string Text8 = "BOY_23";
                public const string Text9 = "BOY_24";
            }

            public struct Welcome
            {
                public const string Title = "BOY_7";
                public const string Text1 = "BOY_8";
                public const string Text2 = "BOY_9";
                public const string Text3 = "BOY_10";
                public const string Text4 = "BOY_11";
                /// <summary>
                /// DesignWelcome creates this item with the literal "BOY_12" instead of this
                /// constant. The values match, so the two must be changed together.
                /// </summary>
                public const string Text5 = "BOY_12";
                public const string Text6 = "BOY_13";
            }
        }

        /// <summary>
        /// Names of user data sources, which the form itself holds rather than the database. They
        /// are added in DesignEula and DesignAdvanced before the controls that bind to them are
        /// created.
        /// </summary>
        private struct UserdataSource
        {
            public struct Advanced
            {
                public const string UseFeedback = "BOY_196";
            }

            public struct Eula
            {
                /// <summary>
                /// A long-text source that holds the EULA. OpenForm fills it from Eula.txt in the
                /// add-on folder whenever that file exists.
                /// </summary>
                public const string EulaText = "BOY_203";
                /// <summary>
                /// A one-character short-text source behind the accept checkbox. The EULA check
                /// reads it with ValueAsBoolean.
                /// </summary>
                public const string IAcceptEula = "BOY_204";
            }
        }

        /// <summary>
        /// The form type string. It is used to load or save the form's XML, to create the form, and
        /// to filter events in EventItem, so events from other forms are ignored.
        /// </summary>
        public const string FormType = "BOY_B1UP_SWIZARD";

        /// <summary>
        /// The number of counted steps, covering panes QuickAndEasyCustomization1 (3) through
        /// ThankYou (9). That is 9 - 3 + 1 = 7, so the counter runs from "1 of 7" to "7 of 7".
        /// </summary>
        private const int TotalSteps = 7;

        /// <summary>
        /// Adds no state of its own. The add-on data is handed to ModuleFormAdapter, which
        /// FinishWizard and ActivateComponet read back as AddonData.
        /// </summary>
        public ConfigurationWizardForm(AddonData addonData) : base(addonData)
        {
        }

        /// <summary>
        /// Dispatches item events for this form type through a single else-if chain, so only the
        /// first matching branch runs for each event. The plain Next check comes before its
        /// BeforeAction variant, so the EULA veto branch only runs for events the first check does
        /// not match. Most of the chain maps "?" buttons to help pages.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs first for every event, including events from other form types,
            // before the FormType filter below.
            base.EventItem(pVal, eventForm);

            // Shared adapters can receive events for any form, so everything below is limited to
            // the wizard's own form type.
            if (pVal.FormTypeEx == FormType)
            {
                // This branch moves forward and refreshes the step label. When the EULA pane
                // applies, the BeforeAction branch below has already had the chance to cancel the
                // press.
                if (pVal.IsItemPressed(Buttons.Next))
                {
                    GoForward(eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.Next, EventState.BeforeAction))
                {
                    // Runs before the platform processes the Next press. Setting BubbleEvent to
                    // false there stops the press from completing, so GoForward is never reached
                    // for it.
                    CheckForEulaAcceptAndBlockProgressIfNot(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.Back))
                {
                    // Steps back one pane, or two when the EULA pane is skipped. It disables Back
                    // once the Welcome pane is reached.
                    GoBack(eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.DoNotUseThisWizard))
                {
                    // The confirmation text is formatted with Environment.NewLine, so a
                    // placeholder in the translated message becomes a line break.
                    if (Notification.Prompt(string.Format(Translation.AreYouSureYouDontWishToUseTheConfigurationWizard, Environment.NewLine)))
                    {
                        // The run is recorded as done before the form closes. If the user declines
                        // the prompt, nothing is recorded and the wizard stays open.
                        ConfigurationController.MarkWizardAsRun();
                        eventForm.Close();
                    }
                }
                else if (pVal.IsItemPressed("2", EventState.BeforeAction))
                {
                    // Item "2" is the Cancel button created in DesignCommon. This branch runs
                    // before the platform acts on it, so the prompt's answer decides whether the
                    // cancel goes ahead.
                    if (!Notification.Prompt(Translation.AreYouSureYouWantToCancel))
                    {
                        // Cancels the press, which keeps the wizard open with its current pane and
                        // values.
                        pVal.BubbleEvent = false;
                    }
                }
                else if (pVal.IsItemPressed(Buttons.Finish))
                {
                    // Nothing is saved until the user confirms. Declining leaves the wizard open
                    // on the ThankYou pane.
                    if (Notification.Prompt(Translation.AreYouSureYouWantToContinue))
                    {
                        FinishWizard(eventForm);
                    }
                }
                else if (pVal.IsItemPressed(Buttons.Advanced.SetDatabaseInformation))
                {
                    // Opens a separate form and leaves the wizard on its current pane. No value
                    // from that form flows back through this code.
                    SBO.QuariFen.View.DatabaseInformationInternalForm.OpenForm();
                }
                else if (pVal.IsItemPressed(Buttons.Advanced.FeedbackMoreInformation))
                {
                    // From here down, every "?" button branch passes a fixed page address to
                    // ExternalLauncher.Run and changes nothing on the wizard. The UIDs tested must
                    // match the ones the Design methods add.
                    const string Url = "http://www.vendor.example/sbo/uip/";
                    SBO.Businesslogic.ExternalLauncher.Run(Url);
                }
                else if (pVal.IsItemPressed(Buttons.Advanced.SetPartnerInformation))
                {
                    SBO.QuariFen.View.PartnerInformationForm.OpenForm();
                }
                else if (pVal.IsItemPressed(Buttons.Advanced.UpdateNotificationUsersBrowse))
                {
                    // Opens the user picker for this form. The picker is given the edit item type
                    // and the UID of the disabled update-notification user field, which is bound
                    // to a "@BOY_B1UP_CONFIG" column.
                    Shared.SelectUsers.OpenForm(eventForm, SAPbouiCOM.BoFormItemTypes.it_EDIT, "BOY_114", null);
                }
                else if (pVal.IsItemPressed(Buttons.OnsiteDevelopment.UseB1ValidationSystemMoreInfo))
                {
                    const string Url = "http://service.vendor.example/education/b1_usability_package/e_learning/b1-validation-system/";
                    SBO.Businesslogic.ExternalLauncher.Run(Url);
                }
                else if (pVal.IsItemPressed(Buttons.OnsiteDevelopment.UseMasterDataManagerMoreInfo))
                {
                    const string Url = "http://service.vendor.example/education/b1_usability_package/e-learning/master-data-manager/";
                    SBO.Businesslogic.ExternalLauncher.Run(Url);
                }
                else if (pVal.IsItemPressed(Buttons.QuickAndEasyCustomization1.UseAddAndEditMenus))
                {
                    const string Url = "http://service.vendor.example/education/b1_usability_package/e-learning/add-and-edit-menus/";
                    SBO.Businesslogic.ExternalLauncher.Run(Url);
                }
                else if (pVal.IsItemPressed(Buttons.QuickAndEasyCustomization1.UseDefaultData))
                {
                    const string Url = "http://service.vendor.example/education/b1_usability_package/e-learning/default-data/";
                    SBO.Businesslogic.ExternalLauncher.Run(Url);
                }
                else if (pVal.IsItemPressed(Buttons.QuickAndEasyCustomization1.UseFunctionButtons))
                {
                    const string Url = "http://service.vendor.example/education/b1_usability_package/e-learning/function-buttons/";
                    SBO.Businesslogic.ExternalLauncher.Run(Url);
                }
                else if (pVal.IsItemPressed(Buttons.QuickAndEasyCustomization1.UseItemPlacementTool))
                {
                    const string Url = "http://service.vendor.example/education/b1_usability_package/e-learning/item-placement-tool/";
                    SBO.Businesslogic.ExternalLauncher.Run(Url);
                }
                else if (pVal.IsItemPressed(Buttons.QuickAndEasyCustomization1.UseMandatoryFields))
                {
                    const string Url = "http://service.vendor.example/education/b1_usability_package/e_learning/mandatory-fields/";
                    SBO.Businesslogic.ExternalLauncher.Run(Url);
                }
                else if (pVal.IsItemPressed(Buttons.QuickAndEasyCustomization1.UseQuickCreate))
                {
                    const string Url = "http://service.vendor.example/education/b1_usability_package/e-learning/quick-create/";
                    SBO.Businesslogic.ExternalLauncher.Run(Url);
                }
                else if (pVal.IsItemPressed(Buttons.QuickAndEasyCustomization2.UseTabControl))
                {
                    const string Url = "http://service.vendor.example/education/b1_usability_package/e-learning/tab-control/";
                    SBO.Businesslogic.ExternalLauncher.Run(Url);
                }
                else if (pVal.IsItemPressed(Buttons.QuickAndEasyCustomization2.UseTemplateSystem))
                {
                    const string Url = "http://service.vendor.example/education/b1_usability_package/e-learning/template-system/";
                    SBO.Businesslogic.ExternalLauncher.Run(Url);
                }
                else if (pVal.IsItemPressed(Buttons.QuickAndEasyCustomization2.UseToolbox))
                {
                    const string Url = "http://service.vendor.example/education/b1_usability_package/e-learning/toolbox/";
                    SBO.Businesslogic.ExternalLauncher.Run(Url);
                }
                else if (pVal.IsItemPressed(Buttons.QuickAndEasyCustomization2.UseMakeItemsReadOnly))
                {
                    const string Url = "http://service.vendor.example/education/b1_usability_package/e-learning/make-items-read-only/";
                    SBO.Businesslogic.ExternalLauncher.Run(Url);
                }
                else if (pVal.IsItemPressed(Buttons.EnchancementModules.UseAccountBalance))
                {
                    const string Url = "http://service.vendor.example/education/b1_usability_package/e-learning/account-balance/";
                    SBO.Businesslogic.ExternalLauncher.Run(Url);
                }
                else if (pVal.IsItemPressed(Buttons.EnchancementModules.UseB1Search))
                {
                    const string Url = "http://service.vendor.example/education/b1_usability_package/e-learning/b1-search/";
                    SBO.Businesslogic.ExternalLauncher.Run(Url);
                }
                else if (pVal.IsItemPressed(Buttons.EnchancementModules.UseExchangeRates))
                {
                    const string Url = "http://service.vendor.example/education/b1_usability_package/e-learning/exchange-rates/";
                    SBO.Businesslogic.ExternalLauncher.Run(Url);
                }
                else if (pVal.IsItemPressed(Buttons.EnchancementModules.UseLetterMerge))
                {
                    const string Url = "http://service.vendor.example/education/b1_usability_package/e-learning/letter-merge/";
                    SBO.Businesslogic.ExternalLauncher.Run(Url);
                }
                else if (pVal.IsItemPressed(Buttons.EnchancementModules.UsePldExtensions))
                {
                    const string Url = "http://service.vendor.example/education/b1_usability_package/e-learning/pld-extensions/";
                    SBO.Businesslogic.ExternalLauncher.Run(Url);
                }
                else if (pVal.IsItemPressed(Buttons.EnchancementModules.UseRecurringInvoice))
                {
                    const string Url = "http://service.vendor.example/education/b1_usability_package/e-learning/recurring-invoice/";
                    SBO.Businesslogic.ExternalLauncher.Run(Url);
                }
                else if (pVal.IsItemPressed(Buttons.ProductivityPackage.UseB1Budget))
                {
                    const string Url = "http://service.vendor.example/education/b1-productivity-package/b1-budget/";
                    SBO.Businesslogic.ExternalLauncher.Run(Url);
                }
                else if (pVal.IsItemPressed(Buttons.ProductivityPackage.UseB1DocumentManager))
                {
                    const string Url = "http://service.vendor.example/education/b1-productivity-package/b1-document-manager/";
                    SBO.Businesslogic.ExternalLauncher.Run(Url);
                }
                else if (pVal.IsItemPressed(Buttons.ProductivityPackage.UseB1PrintAndDelivery))
                {
                    const string Url = "http://service.vendor.example/education/b1-productivity-package/components/b1-print-and-delivery/";
                    SBO.Businesslogic.ExternalLauncher.Run(Url);
                }
                else if (pVal.IsItemPressed(Buttons.ProductivityPackage.UseB1MailChimp))
                {
                    const string Url = "http://service.vendor.example/education/b1-productivity-package/b1-mailchimp/";
                    SBO.Businesslogic.ExternalLauncher.Run(Url);
                }
                else if (pVal.IsItemPressed(Buttons.ProductivityPackage.UseB1TimeTask))
                {
                    const string Url = "http://service.vendor.example/education/b1-productivity-package/b1-timetask";
                    SBO.Businesslogic.ExternalLauncher.Run(Url);
                }
            }
        }

        /// <summary>
        /// A gate for Next, called only on its before-action event. It does nothing outside the
        /// EULA pane. On that pane it cancels the press unless the accept data source reads true,
        /// and shows a status-bar error when it does. When GoForward skips the EULA pane, this
        /// check never sees a false value.
        /// </summary>
        private static void CheckForEulaAcceptAndBlockProgressIfNot(B1ItemEvent pVal, B1Form eventForm)
        {
            // Only execute on Eula pane
            if (eventForm.PaneLevel != Panelevel.Eula)
            {
                return;
            }

            // Reads the user data source rather than the checkbox item, so the result reflects the
            // value already bound at the moment Next is pressed.
            bool isChecked = eventForm.UserDatasources[UserdataSource.Eula.IAcceptEula].ValueAsBoolean;
            if (!isChecked)
            {
                Notification.StatusbarError(Slf.PleaseAcceptEndUserLicenseAgreement);
                // Setting BubbleEvent to false in the before-action event stops the Next press,
                // which keeps the user on the EULA pane.
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Saves in four stages, in order: general configuration, feedback choice, EULA acceptance,
        /// and component licences. Each later stage has its own try block, so a failure in one
        /// shows a message and the next stage still runs. The general save has no try block, so an
        /// exception there ends the method before anything else is saved. After all stages it bumps
        /// the wizard counter, reports completion and closes the form.
        /// </summary>
        private void FinishWizard(B1Form eventForm)
        {
            // Save General settings
            Model.Configuration conf = Module.UpdateConfig(eventForm, UpdateSource.Wizard);

            // Save Feedback settings
            try
            {
                // Loads the current feedback settings, replaces only UseFeedbackSystem with the
                // Advanced pane's checkbox value, and writes the object back. The other feedback
                // settings keep their stored values.
                SBO.QuariFen.Model.FeedbackControl feedbackControl = FeedbackController.GetConfiguration();
                feedbackControl.UseFeedbackSystem = eventForm.UserDatasources[UserdataSource.Advanced.UseFeedback].ValueAsBoolean;
                FeedbackController.UpdateConfiguration(feedbackControl);
            }
            catch (Exception e)
            {
                Notification.StatusbarError(Slf.ErrorUpdatingConfiguration, e.Message);
            }

            // Save EULA settings
            try
            {
                // Records the module's EulaVersion and the current user's internal key against
                // this product. This happens even when the EULA pane was skipped, because the skip
                // decision in GoForward and GoBack is separate from this save.
                SBO.QuariFen.Model.EulaVersion eulaVersion = EulaVersionController.GetEulaVersionFromDatabase(AddonData.ProductIdentifier);
                eulaVersion.Version = Module.EulaVersion;
                eulaVersion.User = UserInformation.CurrentUser.InternalKey;
                EulaVersionController.UpdateEulaVersion(eulaVersion);
            }
            catch (Exception e)
            {
                Notification.StatusbarError(Slf.ErrorUpdatingConfiguration, e.Message);
            }

            // Activate chosen B1 productivity package components License
            try
            {
                // The flags come from the Configuration object returned by Module.UpdateConfig
                // above, not from the form. For example, if only the budget and document-manager
                // boxes are set, two activation calls are made, in the order listed here.
                // ActivateComponet catches its own exceptions, so this outer catch only sees
                // failures from reading the flags.
                if (conf.UseB1PrintAndDelivery)
                {
                    ActivateComponet("BOY_PRINT");
                }

                if (conf.UseB1DocumentManager)
                {
                    ActivateComponet("BOY_95_B1DM");
                }

                if (conf.UseB1Budget)
                {
                    ActivateComponet("BOY_BUDGET");
                }

                if (conf.UseB1MailChimp)
                {
                    ActivateComponet("BOY_MAILCHIMP");
                }

                if (conf.UseB1TimeTask)
                {
                    ActivateComponet("BOY_38_B1TT");
                }
            }
            catch (Exception e)
            {
                Notification.MessageBox(string.Format(Translation.ProblemDuringActivationOfB1ProductivityPackageModules, e.Message));
            }

            // Clears any status-bar error left by the stages above before the completion message
            // is shown.
            Notification.StatusbarClear();

            // Incremented once per completed Finish. A Finish whose earlier stages showed errors
            // still counts.
            Module.FeedbackWizardCount++;
            Notification.MessageBox(Translation.ConfigurationComplete);

            // Automatically close wizard when finished.
            try
            {
                // Any exception from Close is swallowed. By this point every save stage has
                // already run and the completion message has been shown.
                eventForm.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Requests a demo licence for one component on this installation and turns the result into
        /// a message box. Success and "already licensed" stay silent. Unknown result and unknown
        /// component add a pointer to the event log, and a missing parent licence gets its own
        /// message. Every exception, including the one thrown for an unlisted result value, is
        /// caught at the end and shown as one generic message naming the component.
        /// </summary>
        private void ActivateComponet(string componentIdentifier)
        {
            // The request uses the add-on's product identifier and the platform company's
            // InstallationId, so the same component identifier is activated for each installation
            // separately.
            try
            {
                // Activate license
                DemoActivationResult activationResult = LicenseChecker.ActivateComponentDemo(AddonData.ProductIdentifier, Connection.SboApplication.Company.InstallationId, componentIdentifier);

                // Show result to user
                switch (activationResult)
                {
                    // Both this message and the unknown-component one are built from three
                    // translated parts. For example, "Could not activate license (unknown reason).
                    // See event log…" follows the "{0} ({1}). {2}" pattern.
                    case DemoActivationResult.Unknown:
                        Notification.MessageBox(string.Format("{0} ({1}). {2}", Translation.CouldNotActivateLicense, Translation.UnknownReason, Translation.SeeEventLogForDetailedError));
                        break;

                    // A component that already has a licence is treated like success, and no
                    // message is shown.
                    case DemoActivationResult.ComponentAllreadyHaveALicense:
                        break;

                    case DemoActivationResult.UnknownComponent:
                        Notification.MessageBox(string.Format("{0} ({1}). {2}", Translation.CouldNotActivateLicense, Translation.UnknownComponent, Translation.SeeEventLogForDetailedError));
                        break;

                    // This message has no event-log hint, only the translated reason in brackets.
                    case DemoActivationResult.NoParentLicense:
                        Notification.MessageBox(string.Format("{0} ({1})", Translation.CouldNotActivateLicense, Translation.NoParentLicenseFound));
                        break;

                    case DemoActivationResult.Success:
                        break;

                    default:
                        // Any result value not listed above throws here. The catch below turns it
                        // into the generic error message box with the component identifier
                        // appended.
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception e)
            {
                // The message is built by string concatenation, so the component identifier and
                // the exception text appear exactly as passed, inside the brackets.
                Notification.MessageBox("Error activating demo for component (Please check your internet connection) " + componentIdentifier + ". (" + e.Message + ")");
            }
        }

        /// <summary>
        /// Opens the wizard from its menu entry. The base handler runs first, so other menu
        /// handling in the adapter is unaffected.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            // Acts on the before-action event, so the form opens before the platform's own
            // handling of the menu click.
            if ((pVal.MenuUID == "BOY_B1UP_CONFIG_WIZARD") && pVal.BeforeAction)
            {
                OpenForm();
            }
        }

        /// <summary>
        /// Moves forward one pane, or two from Welcome when the EULA need not be shown. It then
        /// refreshes the step label and always enables Back, because every pane reached this way is
        /// after Welcome. Example: from Welcome (1) with no EULA due, steps becomes 2 and the
        /// wizard lands on QuickAndEasyCustomization1 (3), showing "step 1 of 7".
        /// </summary>
        private static void GoForward(B1Form eventForm)
        {
            int steps = 1;
            // The skip decision is only made on Welcome, which is the only pane whose next pane is
            // EULA. EulaVersionController is asked each time, so its answer can change between
            // presses.
            if ((eventForm.PaneLevel == Panelevel.Welcome) && EulaVersionController.ShouldShowEula(Module.EulaVersion) == false)
            {
                steps++;
            }

            // Nothing here caps the value. The Next button only exists on panes 1 to 8, so the
            // largest value reachable is 9.
            eventForm.PaneLevel += steps;

            // The label is refreshed after PaneLevel changes, because SetStepStatus reads the new
            // value.
            SetStepStatus(eventForm);
            EnableDisableBackButton(eventForm, true);
        }

        /// <summary>
        /// The mirror of GoForward. From QuickAndEasyCustomization1 (3) with no EULA due, steps is
        /// 2 and the wizard lands on Welcome (1); otherwise it goes back one pane. Back is disabled
        /// only when Welcome is reached. On any other pane it stays enabled from earlier GoForward
        /// calls.
        /// </summary>
        private static void GoBack(B1Form eventForm)
        {
            int steps = 1;
            // This check must use the same ShouldShowEula test as GoForward. If the two disagreed,
            // Back could land on a EULA pane that Next had skipped.
            if ((eventForm.PaneLevel == Panelevel.QuickAndEasyCustomization1) && EulaVersionController.ShouldShowEula(Module.EulaVersion) == false)
            {
                steps++;
            }

            eventForm.PaneLevel -= steps;

            SetStepStatus(eventForm);

            // Only Welcome has no earlier pane. Elsewhere Back is left as it is.
            if (eventForm.PaneLevel == Panelevel.Welcome)
            {
                EnableDisableBackButton(eventForm, false);
            }
        }

        /// <summary>
        /// Enables or disables the Back button by its UID. It is used by OpenForm and both
        /// navigation methods.
        /// </summary>
        private static void EnableDisableBackButton(B1Form eventForm, bool enabled)
        {
            eventForm.Buttons[Buttons.Back].Enabled = enabled;
        }

        private static void SetStepStatus(B1Form eventForm)
        {
            // Shows PaneLevel minus 2 as the current step, with TotalSteps as the total. Pane 3
            // gives "1 of 7" and pane 9 gives "7 of 7". The label only appears on panes 3 to 9, so
            // the values 0 and -1 for panes 1 and 2 are never shown.
            eventForm.StaticTexts[StaticText.StepCounter].Caption = string.Format(Translation.StepXOfY, eventForm.PaneLevel - 2, TotalSteps);
        }

        /// <summary>
        /// OpenForm uses this to avoid opening the wizard while a modal form is active.
        /// </summary>
        private static bool ModalFormIsActive()
        {
            try
            {
                // Reads the Modal flag of whichever form is currently active in the platform.
                return B1Form.ActiveForm.Modal;
            }
            catch (Exception e)
            {
                // Sad path
                SboLog.WriteDefaultLogEntry("Error checking for modal form in Startup wizard (" + e.Message + ")", SBO.Logging.LogEntryType.Warning);
                // When the check itself fails, it counts as modal. OpenForm then returns without
                // opening the wizard, and a warning is logged.
                return true;
            }
        }

        /// <summary>
        /// Builds or loads the form, fills it with stored data, and applies styling that is not
        /// part of the saved design. All of this is done while the form is frozen, and the form is
        /// always unfrozen at the end. It returns without doing anything while a modal form is
        /// active.
        /// </summary>
        public static void OpenForm()
        {
            // Leaving early here means no form is created, so a menu click while a modal dialog is
            // open does nothing.
            if (ModalFormIsActive())
            {
                return;
            }

            ConfigurationController.GetConfiguration();

            // Design form
            B1Form form = DesignForm();
            form.Centrer();

            // Loads the configuration table into the form's database data source. Every checkbox
            // bound to a "@BOY_B1UP_CONFIG" column shows its stored value after this call.
            form.DBDatasources["@BOY_B1UP_CONFIG"].Query();

            try
            {
                // Freeze pairs with the UnFreeze in the finally block below. An exception while
                // styling or reading the EULA file therefore cannot leave the form frozen.
                form.Freeze();
                // Hides the "do not use" button when the column read here holds "Y". Any other
                // value, including an empty one, leaves the button visible.
                if (form.DBDatasources["@BOY_B1UP_CONFIG"].GetValueAsString("U_BOY_WHBR") == "Y")
                {
                    form.Items[Buttons.DoNotUseThisWizard].Visible = false;
                }

                // Sets the starting pane explicitly, whether the form was loaded from XML or built
                // fresh.
                form.PaneLevel = Panelevel.Welcome;

                // Styles every item in the form, on every open, whether it was loaded or built.
                // Static texts get a white background and checkboxes are made bold. Items of other
                // types are left as they are.
                for (int i = 0; i < form.Items.Count; i++)
                {
                    B1Item item = form.Items[i];
                    // The step counter keeps its own look and is left out of the white-background
                    // styling.
                    if (item.UniqueID == StaticText.StepCounter)
                    {
                        continue;
                    }

                    switch (item.Type)
                    {
                        case SAPbouiCOM.BoFormItemTypes.it_STATIC:
                            item.BackColorEx = Color.White;
                            break;

                        case SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX:
                            item.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
                            break;
                    }
                }

                // Runs after the loop, which has just made every checkbox bold, so this one
                // checkbox is set back to plain font.
                B1CheckBox cb = form.CheckBoxes[Checkbox.Advanced.EnableFeedback];
                cb.TextStyle = SAPbouiCOM.BoTextStyle.ts_PLAIN_FONT;
                // The feedback choice is kept outside the configuration table, so it is copied
                // into the form's user data source here. FinishWizard later writes it back.
                cb.SetDatasourceValue(FeedbackController.GetConfiguration().UseFeedbackSystem);

                // Eula
                string eulaFilePath = SBO.QuariFen.Addon.AddonData.GetAddonFolder() + "\\Eula.txt";
                // When Eula.txt is missing, the EULA text area stays empty, but the accept box is
                // still required on the EULA pane.
                if (System.IO.File.Exists(eulaFilePath))
                {
                    string eulaContent = System.IO.File.ReadAllText(eulaFilePath);
                    // Replaces every "_ADDON_NAME_" in the file with the add-on's display name
                    // before showing the text.
                    form.UserDatasources[UserdataSource.Eula.EulaText].ValueAsString = eulaContent.Replace("_ADDON_NAME_", SBO.QuariFen.Addon.AddonData.AddonHumanName);
                }

                // The wizard opens on Welcome, so there is nothing to go back to.
                EnableDisableBackButton(form, false);
            }
            finally
            {
                // Always unfreezes the form, whether or not an exception was thrown above.
                form.UnFreeze();
            }
        }

        #region FormDesign

        /// <summary>
        /// Returns the form, loading it from saved XML when GetFromXml finds it and otherwise
        /// building it. When it is built, the design is saved to XML, so changes to the Design
        /// methods below only take effect when GetFromXml returns null. The form is centred in both
        /// cases.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form retValue = B1Form.GetFromXml(FormType);
            if (retValue == null)
            {
                // A fixed border with no title bar, 704 wide and 469 high. The Design methods
                // place their items in this space.
                retValue = new B1Form(Translation.B1UsabilityPackageConfigurationWizard, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_FixedNoTitle, 704, 469);
                // Added before the pane designs, because they bind checkboxes and the user edit
                // field to columns of this data source.
                retValue.DBDatasources.Add("@BOY_B1UP_CONFIG");

                // The common controls (backgrounds, step counter and navigation buttons) are
                // created first. The other Design methods only add items to their own panes.
                DesignCommon(retValue);
                DesignWelcome(retValue);
                DesignEula(retValue);
                DesignQuickAndEasyCustomization1(retValue);
                DesignQuickAndEasyCustomization2(retValue);
                DesignEnhancementSolutions(retValue);
                DesignOnsiteDevelopment(retValue);
                DesignProductivityPackage(retValue);
                DesignAdvanced(retValue);
                DesignThankYou(retValue);

                // Called after every item is added, so it applies to the complete design before it
                // is saved.
                retValue.AddSupportForHebrewLanguage();

                // From the next open onwards, the stored design replaces everything above.
                retValue.SaveToXML();
            }

            retValue.Centrer();
            return retValue;
        }

        /// <summary>
        /// Builds the Welcome pane as a vertical chain of texts, 500 wide, under a large bold
        /// title. Each PlaceBelow call positions an item under the one before it, with the given
        /// gap. There are no inputs on this pane; Next is the only way forward.
        /// </summary>
        private static void DesignWelcome(B1Form f)
        {
            B1StaticText title = f.StaticTexts.AddToPane(Panelevel.Welcome, StaticText.Welcome.Title, Translation.WelcomeToTheB1UsabilityPackageConfigurationWizard, 500);
            title.FontSize = 14;
            title.Height = 20;
            title.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;

            B1StaticText welcomText1 = f.StaticTexts.AddToPane(Panelevel.Welcome, StaticText.Welcome.Text1, Translation.WelcomeText1, 500);
            B1StaticText welcomText2 = f.StaticTexts.AddToPane(Panelevel.Welcome, StaticText.Welcome.Text2, Translation.WelcomeText2, 500);
            B1StaticText welcomText3 = f.StaticTexts.AddToPane(Panelevel.Welcome, StaticText.Welcome.Text3, Translation.WelcomeText3, 500);
            B1StaticText infoHeading = f.StaticTexts.AddToPane(Panelevel.Welcome, StaticText.Welcome.Text4, Translation.WelcomeText4, 500);
            // The UID literal equals StaticText.Welcome.Text5. This text also gets a white
            // background, which OpenForm's loop applies to every static text anyway.
            B1StaticText infoText = f.StaticTexts.AddToPane(Panelevel.Welcome, "BOY_12", Translation.WelcomeText5, 500);
            infoText.BackColorEx = Color.White;
            B1StaticText welcomeToElderixPortal = f.StaticTexts.AddToPane(Panelevel.Welcome, StaticText.Welcome.Text6, Translation.WelcomeText6, 500);
            welcomeToElderixPortal.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;

            // Only the title gets a fixed position. Everything else follows through PlaceBelow
            // with gaps of 10, 40, none, 40, 40 and 10, so moving the title moves the whole pane.
            title.Move(140, 25);
            welcomText1.PlaceBelow(title, 10);
            welcomText2.PlaceBelow(welcomText1, 40);
            welcomText3.PlaceBelow(welcomText2);

            infoHeading.PlaceBelow(welcomText3, 40);
            infoText.PlaceBelow(infoHeading, 40);

            welcomeToElderixPortal.PlaceBelow(infoText, 10);
        }

        /// <summary>
        /// Builds the EULA pane: a title, a subtitle, a disabled 660 by 275 text area showing the
        /// EULA text, and the accept checkbox. The two user data sources are added before the
        /// controls that bind to them.
        /// </summary>
        private static void DesignEula(B1Form f)
        {
            B1StaticText title = f.StaticTexts.AddToPane(Panelevel.Eula, StaticText.Eula.Title, Slf.EndUserLicenseAgreement, 400);
            title.FontSize = 14;
            title.Height = 20;
            title.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;

            // The text area is bound to a long-text source because the EULA text is long. The
            // accept box uses a one-character short-text source.
            f.UserDatasources.Add(UserdataSource.Eula.EulaText, SAPbouiCOM.BoDataType.dt_LONG_TEXT);
            f.UserDatasources.Add(UserdataSource.Eula.IAcceptEula, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);

            B1StaticText subTitle = f.StaticTexts.AddToPane(Panelevel.Eula, StaticText.Eula.SubTitle, Slf.PleaseAcceptEndUserLicenseAgreement, 450);
            // Disabled so the user can read the EULA text but not edit it.
            B1EditText eulaText = f.EditTexts.AddTextAreaToPane(Panelevel.Eula, EditText.Eula.EulaText, "EULA", UserdataSource.Eula.EulaText, 660, 275, true);
            eulaText.Enabled = false;
            // Bound to the IAcceptEula user data source. That source, not the checkbox, is what
            // the before-action Next check reads.
            B1CheckBox iAccept = f.CheckBoxes.AddToPane(Panelevel.Eula, Checkbox.Eula.IAcceptEula, Slf.IAcceptTheEndUserLicenseAgreement, UserdataSource.Eula.IAcceptEula, 660);

            // The text area is placed first so the accept checkbox can sit 5 below it. The title
            // is then moved and the subtitle placed under it.
            eulaText.Move(10, 90);
            iAccept.PlaceBelow(eulaText, 5);
            title.Move(140, 15);
            subTitle.PlaceBelow(title);
        }

        /// <summary>
        /// Builds the first customisation pane: six bound checkboxes, a 650-wide description under
        /// each one, and a 14 by 14 "?" button to the right of each checkbox. Items are created in
        /// one order and laid out in another. The layout order, top to bottom, is function buttons,
        /// item placement, mandatory fields, default data, add/edit menus and quick create.
        /// </summary>
        private static void DesignQuickAndEasyCustomization1(B1Form f)
        {
            B1StaticText title = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization1, StaticText.QuickAndEasyCustomization1.Title, Translation.QuickAndEasyCustomization, 400);
            title.FontSize = 14;
            title.Height = 20;
            title.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
            
            B1StaticText subTitle = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization1, StaticText.QuickAndEasyCustomization1.SubTitle, Translation.QuickandEasyCustomizationSubTitle, 450);
            // Each checkbox is bound to its own "@BOY_B1UP_CONFIG" column and is 655 wide. Its
            // initial value comes from the Query call in OpenForm.
            B1CheckBox useAAEM = f.CheckBoxes.AddToPane(Panelevel.QuickAndEasyCustomization1, Checkbox.QuickAndEasyCustomization1.UseAddAndEditMenus, Translation.UseAddAndEditMenus, "@BOY_B1UP_CONFIG", "U_BOY_AAEM", 655);
            useAAEM.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
            B1CheckBox useDef = f.CheckBoxes.AddToPane(Panelevel.QuickAndEasyCustomization1, Checkbox.QuickAndEasyCustomization1.UseDefaultData, Translation.UseDefaultData, "@BOY_B1UP_CONFIG", "U_BOY_DEF", 655);
            useDef.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
            B1CheckBox useFb = f.CheckBoxes.AddToPane(Panelevel.QuickAndEasyCustomization1, Checkbox.QuickAndEasyCustomization1.UseFunctionButtons, Translation.UseFunctionbuttons, "@BOY_B1UP_CONFIG", "U_BOY_FB", 655);
            useFb.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
            B1CheckBox useIpt = f.CheckBoxes.AddToPane(Panelevel.QuickAndEasyCustomization1, Checkbox.QuickAndEasyCustomization1.UseItemPlacementTool, Translation.UseItemPlacementTool, "@BOY_B1UP_CONFIG", "U_BOY_IPT", 655);
            useIpt.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
            B1CheckBox useMan = f.CheckBoxes.AddToPane(Panelevel.QuickAndEasyCustomization1, Checkbox.QuickAndEasyCustomization1.UseMandatoryFields, Translation.UseMandatoryFields, "@BOY_B1UP_CONFIG", "U_BOY_MAN", 655);
            useMan.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
            B1CheckBox useQc = f.CheckBoxes.AddToPane(Panelevel.QuickAndEasyCustomization1, Checkbox.QuickAndEasyCustomization1.UseQuickCreate, Translation.UseQuickCreate, "@BOY_B1UP_CONFIG", "U_BOY_QC", 655);
            useQc.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;

            // One description per checkbox, linked only through the layout calls below; nothing
            // else ties a description to its checkbox.
            B1StaticText useAAEMText = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization1, StaticText.QuickAndEasyCustomization1.UseAddAndEditMenus, Translation.AddAndEditMenusDescription, 650);
            B1StaticText useDefText = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization1, StaticText.QuickAndEasyCustomization1.UseDefaultData, Translation.DefaultDataDescription, 650);
            B1StaticText useFbText = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization1, StaticText.QuickAndEasyCustomization1.UseFunctionButtons, Translation.FunctionButtonDescription, 650);
            B1StaticText useIptText = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization1, StaticText.QuickAndEasyCustomization1.UseItemPlacementTool, Translation.ItemPlacementToolDescription, 650);
            B1StaticText useManText = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization1, StaticText.QuickAndEasyCustomization1.UseMandatoryFields, Translation.MandatoryFieldsDescription, 650);
            B1StaticText useQcText = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization1, StaticText.QuickAndEasyCustomization1.UseQuickCreate, Translation.QuickCreateDescription, 650);

            // Each "?" button reuses the UID constant EventItem checks for the matching help page.
            B1Button useAAEMMoreInfo = f.Buttons.AddToPane(Panelevel.QuickAndEasyCustomization1, Buttons.QuickAndEasyCustomization1.UseAddAndEditMenus, "?", 14, 14);
            B1Button useDefMoreInfo = f.Buttons.AddToPane(Panelevel.QuickAndEasyCustomization1, Buttons.QuickAndEasyCustomization1.UseDefaultData, "?", 14, 14);
            B1Button useFbMoreInfo = f.Buttons.AddToPane(Panelevel.QuickAndEasyCustomization1, Buttons.QuickAndEasyCustomization1.UseFunctionButtons, "?", 14, 14);
            B1Button useIptMoreInfo = f.Buttons.AddToPane(Panelevel.QuickAndEasyCustomization1, Buttons.QuickAndEasyCustomization1.UseItemPlacementTool, "?", 14, 14);
            B1Button useManMoreInfo = f.Buttons.AddToPane(Panelevel.QuickAndEasyCustomization1, Buttons.QuickAndEasyCustomization1.UseMandatoryFields, "?", 14, 14);
            B1Button useQcMoreInfo = f.Buttons.AddToPane(Panelevel.QuickAndEasyCustomization1, Buttons.QuickAndEasyCustomization1.UseQuickCreate, "?", 14, 14);

            // The title sits at (140, 15) with the subtitle below it.
            title.Move(140, 15);
            subTitle.PlaceBelow(title);
            // Rows start at y 90 and step by 50: 90, 140, 190, 240, 290 and 340 for the six
            // options. In each row the description is placed below the checkbox, then moved by
            // (18, 0), and the "?" button sits right of the checkbox.
            useFb.Move(10, 90);
            useFbText.PlaceBelow(useFb);
            useFbText.Move(18, 0);
            useFbMoreInfo.PlaceRightTo(useFb);
            useIpt.Move(10, 140);
            useIptText.PlaceBelow(useIpt);
            useIptText.Move(18, 0);
            useIptMoreInfo.PlaceRightTo(useIpt);
            useMan.Move(10, 190);
            useManText.PlaceBelow(useMan);
            useManText.Move(18, 0);
            useManMoreInfo.PlaceRightTo(useMan);
            useDef.Move(10, 240);
            useDefText.PlaceBelow(useDef);
            useDefText.Move(18, 0);
            useDefMoreInfo.PlaceRightTo(useDef);
            useAAEM.Move(10, 290);
            useAAEMText.PlaceBelow(useAAEM);
            useAAEMText.Move(18, 0);
            useAAEMMoreInfo.PlaceRightTo(useAAEM);
            useQc.Move(10, 340);
            useQcText.PlaceBelow(useQc);
            useQcText.Move(18, 0);
            useQcMoreInfo.PlaceRightTo(useQc);
        }

        /// <summary>
        /// Builds the second customisation pane with four options. Its title adds the translated
        /// "continued" in brackets to the shared customisation title. The layout follows the same
        /// rows as the first pane: template system at 90, tab control at 140, toolbox at 190,
        /// read-only at 240.
        /// </summary>
        private static void DesignQuickAndEasyCustomization2(B1Form f)
        {
            B1StaticText title = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization2, StaticText.QuickAndEasyCustomization2.Title, string.Format("{0} ({1})", Translation.QuickAndEasyCustomization, Translation.Continued), 400);
            title.FontSize = 14;
            title.Height = 20;
            title.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;

            B1StaticText subTitle = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization2, StaticText.QuickAndEasyCustomization2.SubTitle, Translation.QuickandEasyCustomizationSubTitle, 450);
            B1CheckBox useTc = f.CheckBoxes.AddToPane(Panelevel.QuickAndEasyCustomization2, Checkbox.QuickAndEasyCustomization2.UseTabControl, Translation.UseTabControl, "@BOY_B1UP_CONFIG", "U_BOY_TABCTRL", 655);
            useTc.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
            B1CheckBox useTps = f.CheckBoxes.AddToPane(Panelevel.QuickAndEasyCustomization2, Checkbox.QuickAndEasyCustomization2.UseTemplateSystem, Translation.UseTemplateSystem, "@BOY_B1UP_CONFIG", "U_BOY_TEMP", 655);
            useTps.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
            B1CheckBox useTo = f.CheckBoxes.AddToPane(Panelevel.QuickAndEasyCustomization2, Checkbox.QuickAndEasyCustomization2.UseToolbox, Translation.UseToolbox, "@BOY_B1UP_CONFIG", "U_BOY_TOOL", 655);
            useTo.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
            B1CheckBox useMr = f.CheckBoxes.AddToPane(Panelevel.QuickAndEasyCustomization2, Checkbox.QuickAndEasyCustomization2.UseMakeItemsReadOnly, Translation.UseMakeItemsReadOnly, "@BOY_B1UP_CONFIG", "U_BOY_READONLY", 655);
            useMr.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;

            B1StaticText useTcText = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization2, StaticText.QuickAndEasyCustomization2.UseTabControl, Translation.TabControlDescription, 650);
            B1StaticText useTpsText = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization2, StaticText.QuickAndEasyCustomization2.UseTemplateSystem, Translation.TemplateSystemDescription, 650);
            B1StaticText useToText = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization2, StaticText.QuickAndEasyCustomization2.UseToolbox, Translation.ToolboxDescription, 650);
            B1StaticText useMrText = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization2, StaticText.QuickAndEasyCustomization2.UseMakeItemsReadOnly, Translation.MakeItemsReadOnlyDescription, 650);

            // The variable names are crossed with the UIDs they carry, but the placement calls
            // follow the UIDs. The TemplateSystem "?" ends up right of the template checkbox, and
            // the TabControl "?" right of the tab-control checkbox.
            B1Button useTpsMoreInfo = f.Buttons.AddToPane(Panelevel.QuickAndEasyCustomization2, Buttons.QuickAndEasyCustomization2.UseTabControl, "?", 14, 14);
            B1Button useTcMoreInfo = f.Buttons.AddToPane(Panelevel.QuickAndEasyCustomization2, Buttons.QuickAndEasyCustomization2.UseTemplateSystem, "?", 14, 14);
            B1Button useToMoreInfo = f.Buttons.AddToPane(Panelevel.QuickAndEasyCustomization2, Buttons.QuickAndEasyCustomization2.UseToolbox, "?", 14, 14);
            B1Button useMrMoreInfo = f.Buttons.AddToPane(Panelevel.QuickAndEasyCustomization2, Buttons.QuickAndEasyCustomization2.UseMakeItemsReadOnly, "?", 14, 14);

            title.Move(140, 15);
            subTitle.PlaceBelow(title);
            useTps.Move(10, 90);
            useTpsText.PlaceBelow(useTps);
            useTpsText.Move(18, 0);
            useTcMoreInfo.PlaceRightTo(useTps);
            useTc.Move(10, 140);
            useTcText.PlaceBelow(useTc);
            useTcText.Move(18, 0);
            useTpsMoreInfo.PlaceRightTo(useTc);
            useTo.Move(10, 190);
            useToText.PlaceBelow(useTo);
            useToText.Move(18, 0);
            useToMoreInfo.PlaceRightTo(useTo);
            useMr.Move(10, 240);
            useMrText.PlaceBelow(useMr);
            useMrText.Move(18, 0);
            useMrMoreInfo.PlaceRightTo(useMr);
        }
        
        /// <summary>
        /// Builds the enhancement-modules pane: six options bound to configuration columns. Rows
        /// run from y 90 to 340 in steps of 50: letter merge, search, exchange rates, PLD
        /// extensions, account balance and recurring invoice.
        /// </summary>
        private static void DesignEnhancementSolutions(B1Form f)
        {
            B1StaticText title = f.StaticTexts.AddToPane(Panelevel.EnhancementModules, StaticText.EnhancementModules.Title, Translation.EnhancementModules, 400);
            title.FontSize = 14;
            title.Height = 20;
            title.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;

            B1StaticText subTitle = f.StaticTexts.AddToPane(Panelevel.EnhancementModules, StaticText.EnhancementModules.SubTitle, Translation.EnhancementModulesSubtitle, 450);
            // Like the customisation checkboxes, these are only saved through the form passed to
            // Module.UpdateConfig. No licence activation depends on them.
            B1CheckBox useLm = f.CheckBoxes.AddToPane(Panelevel.EnhancementModules, Checkbox.EnchancementModules.UseLetterMerge, Translation.UseLetterMerge, "@BOY_B1UP_CONFIG", "U_BOY_LETT", 655);
            useLm.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
            B1CheckBox useB1e = f.CheckBoxes.AddToPane(Panelevel.EnhancementModules, Checkbox.EnchancementModules.UseB1Search, Translation.UseB1Search, "@BOY_B1UP_CONFIG", "U_BOY_B1SE", 655);
            useB1e.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
            B1CheckBox useEr = f.CheckBoxes.AddToPane(Panelevel.EnhancementModules, Checkbox.EnchancementModules.UseExchangeRates, Translation.UseExchangeRates, "@BOY_B1UP_CONFIG", "U_BOY_VEK", 655);
            useEr.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
            B1CheckBox usePle = f.CheckBoxes.AddToPane(Panelevel.EnhancementModules, Checkbox.EnchancementModules.UsePldExtensions, Translation.UsePldExtensions, "@BOY_B1UP_CONFIG", "U_BOY_PLIE", 655);
            usePle.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
            B1CheckBox useAb = f.CheckBoxes.AddToPane(Panelevel.EnhancementModules, Checkbox.EnchancementModules.UseAccountBalance, Translation.UseAccountBalance, "@BOY_B1UP_CONFIG", "U_BOY_ACCT", 655);
            useAb.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
            B1CheckBox useAbon = f.CheckBoxes.AddToPane(Panelevel.EnhancementModules, Checkbox.EnchancementModules.UseRecurringInvoice, Translation.UseRecurringInvoices, "@BOY_B1UP_CONFIG", "U_BOY_ABON", 655);
            useAbon.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;

            B1StaticText useLmText = f.StaticTexts.AddToPane(Panelevel.EnhancementModules, StaticText.EnchancementModules.UseLetterMerge, Translation.LetterMergeDescription, 650);
            B1StaticText useB1eText = f.StaticTexts.AddToPane(Panelevel.EnhancementModules, StaticText.EnchancementModules.UseB1Search, Translation.B1SearchDescription, 650);
            B1StaticText useErText = f.StaticTexts.AddToPane(Panelevel.EnhancementModules, StaticText.EnchancementModules.UseExchangeRates, Translation.ExchangeRatesDescription, 650);
            B1StaticText usePleText = f.StaticTexts.AddToPane(Panelevel.EnhancementModules, StaticText.EnchancementModules.UsePldExtensions, Translation.PldExtensionsDescription, 650);
            B1StaticText useAbText = f.StaticTexts.AddToPane(Panelevel.EnhancementModules, StaticText.EnchancementModules.UseAccountBalance, Translation.AccountBalanceDescription, 650);
            B1StaticText useAbonText = f.StaticTexts.AddToPane(Panelevel.EnhancementModules, StaticText.EnchancementModules.UseRecurringInvoice, Translation.ReccuringInvoiceDescription, 650);

            // The "?" buttons are created in a different order from the rows. The PlaceRightTo
            // calls below pair each one with its checkbox.
            B1Button useAbMoreInfo = f.Buttons.AddToPane(Panelevel.EnhancementModules, Buttons.EnchancementModules.UseAccountBalance, "?", 14, 14);
            B1Button useB1eMoreInfo = f.Buttons.AddToPane(Panelevel.EnhancementModules, Buttons.EnchancementModules.UseB1Search, "?", 14, 14);
            B1Button useErMoreInfo = f.Buttons.AddToPane(Panelevel.EnhancementModules, Buttons.EnchancementModules.UseExchangeRates, "?", 14, 14);
            B1Button useLmMoreInfo = f.Buttons.AddToPane(Panelevel.EnhancementModules, Buttons.EnchancementModules.UseLetterMerge, "?", 14, 14);
            B1Button usePleMoreInfo = f.Buttons.AddToPane(Panelevel.EnhancementModules, Buttons.EnchancementModules.UsePldExtensions, "?", 14, 14);
            B1Button useAbonMoreInfo = f.Buttons.AddToPane(Panelevel.EnhancementModules, Buttons.EnchancementModules.UseRecurringInvoice, "?", 14, 14);

            title.Move(140, 15);
            subTitle.PlaceBelow(title);
            useLm.Move(10, 90);
            useLmText.PlaceBelow(useLm);
            useLmText.Move(18, 0);
            useLmMoreInfo.PlaceRightTo(useLm);
            useB1e.Move(10, 140);
            useB1eText.PlaceBelow(useB1e);
            useB1eText.Move(18, 0);
            useB1eMoreInfo.PlaceRightTo(useB1e);
            useEr.Move(10, 190);
            useErText.PlaceBelow(useEr);
            useErText.Move(18, 0);
            useErMoreInfo.PlaceRightTo(useEr);
            usePle.Move(10, 240);
            usePleText.PlaceBelow(usePle);
            usePleText.Move(18, 0);
            usePleMoreInfo.PlaceRightTo(usePle);
            useAb.Move(10, 290);
            useAbText.PlaceBelow(useAb);
            useAbText.Move(18, 0);
            useAbMoreInfo.PlaceRightTo(useAb);
            useAbon.Move(10, 340);
            useAbonText.PlaceBelow(useAbon);
            useAbonText.Move(18, 0);
            useAbonMoreInfo.PlaceRightTo(useAbon);
        }

        /// <summary>
        /// Builds the onsite-development pane with two options. Each has a two-line description and
        /// a "?" button. Rows are at y 90 and 140.
        /// </summary>
        private static void DesignOnsiteDevelopment(B1Form f)
        {
            B1StaticText title = f.StaticTexts.AddToPane(Panelevel.OnsiteDevelopment, StaticText.OnsiteDevelopment.Title, Translation.OnSiteDevelopment, 400);
            title.FontSize = 14;
            title.Height = 20;
            title.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;

            B1StaticText subTitle = f.StaticTexts.AddToPane(Panelevel.OnsiteDevelopment, StaticText.OnsiteDevelopment.SubTitle, Translation.OnSiteDevelopmentSubtitle, 450);
            B1CheckBox useV = f.CheckBoxes.AddToPane(Panelevel.OnsiteDevelopment, Checkbox.OnsiteDevelopment.UseB1ValidationSystem, Translation.UseB1ValidationSystem, "@BOY_B1UP_CONFIG", "U_BOY_BVAL", 655);
            useV.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
            // This checkbox is the only one given a white background at design time.
            useV.BackColorEx = Color.White;
            B1CheckBox useMdm = f.CheckBoxes.AddToPane(Panelevel.OnsiteDevelopment, Checkbox.OnsiteDevelopment.UseMasterDataManager, Translation.UseMasterDataManager, "@BOY_B1UP_CONFIG", "U_BOY_MDM", 655);
            useMdm.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;

            B1StaticText useVText = f.StaticTexts.AddToPane(Panelevel.OnsiteDevelopment, StaticText.OnsiteDevelopment.UseB1ValidationSystem1, Translation.B1ValidationSystemDescription1, 650);
            B1StaticText useVText2 = f.StaticTexts.AddToPane(Panelevel.OnsiteDevelopment, StaticText.OnsiteDevelopment.UseB1ValidationSystem2, Translation.B1ValidationSystemDescription2, 650);
            B1StaticText useMdmText = f.StaticTexts.AddToPane(Panelevel.OnsiteDevelopment, StaticText.OnsiteDevelopment.UseMasterDataManager1, Translation.MasterDataManagerDescription1, 650);
            B1StaticText useMdmText2 = f.StaticTexts.AddToPane(Panelevel.OnsiteDevelopment, StaticText.OnsiteDevelopment.UseMasterDataManager2, Translation.MasterDataManagerDescription2, 650);

            B1Button useVMoreInfo = f.Buttons.AddToPane(Panelevel.OnsiteDevelopment, Buttons.OnsiteDevelopment.UseB1ValidationSystemMoreInfo, "?", 14, 14);
            B1Button useMdmMoreInfo = f.Buttons.AddToPane(Panelevel.OnsiteDevelopment, Buttons.OnsiteDevelopment.UseMasterDataManagerMoreInfo, "?", 14, 14);

            title.Move(140, 15);
            subTitle.PlaceBelow(title);
            // Each option's second description line is placed under the first, and no gap is
            // reserved for it. The row 50 below has to fit the checkbox and both lines.
            useV.Move(10, 90);
            useVText.PlaceBelow(useV);
            useVText.Move(18, 0);
            useVText2.PlaceBelow(useVText);
            useVMoreInfo.PlaceRightTo(useV);
            useMdm.Move(10, 140);
            useMdmText.PlaceBelow(useMdm);
            useMdmText.Move(18, 0);
            useMdmText2.PlaceBelow(useMdmText);
            useMdmMoreInfo.PlaceRightTo(useMdm);
        }

        /// <summary>
        /// Builds the productivity pane. Its five checkboxes are the ones FinishWizard turns into
        /// licence activations. Rows at y 90, 140, 190, 240 and 290 hold print and delivery,
        /// document manager, budget, mailing and time task, each with a description and a "?"
        /// button.
        /// </summary>
        private static void DesignProductivityPackage(B1Form f)
        {
            // The title joins two translated parts as "{0} [{1}]". Its subtitle is wider than on
            // the other panes, at 550.
            B1StaticText title = f.StaticTexts.AddToPane(Panelevel.ProductivityPackage, StaticText.ProductivityPackage.Title, string.Format("{0} [{1}]", Translation.B1ProductivityPackage, Translation.OptionalAdditionalModules), 400);
            title.FontSize = 14;
            title.Height = 20;
            title.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;

            B1StaticText subTitle = f.StaticTexts.AddToPane(Panelevel.ProductivityPackage, StaticText.ProductivityPackage.SubTitle, Translation.B1ProductivityPackageSubtitle, 550);
            // Each binding column here must match the flag FinishWizard reads from the returned
            // Configuration, or a ticked box would request the wrong component or none at all.
            B1CheckBox useB1Print = f.CheckBoxes.AddToPane(Panelevel.ProductivityPackage, Checkbox.ProductivityPackage.UseB1PrintAndDelivery, Translation.UseB1PrintAndDelivery, "@BOY_B1UP_CONFIG", "U_BOY_B1PRINT", 655);
            useB1Print.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
            B1CheckBox useB1Dm = f.CheckBoxes.AddToPane(Panelevel.ProductivityPackage, Checkbox.ProductivityPackage.UseB1DocumentManager, Translation.UseB1DocumentManager, "@BOY_B1UP_CONFIG", "U_BOY_B1DM", 655);
            useB1Dm.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
            B1CheckBox useB1Budget = f.CheckBoxes.AddToPane(Panelevel.ProductivityPackage, Checkbox.ProductivityPackage.UseB1Budget, Translation.UseB1Budget, "@BOY_B1UP_CONFIG", "U_BOY_B1BUDGET", 655);
            useB1Budget.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
            B1CheckBox useB1Chimp = f.CheckBoxes.AddToPane(Panelevel.ProductivityPackage, Checkbox.ProductivityPackage.UseB1MailChimp, Translation.UseB1MailChimp, "@BOY_B1UP_CONFIG", "U_BOY_B1CHIMP", 655);
            useB1Chimp.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
            B1CheckBox useB1Tt = f.CheckBoxes.AddToPane(Panelevel.ProductivityPackage, Checkbox.ProductivityPackage.UseB1TimeTask, Translation.UseB1TimeTask, "@BOY_B1UP_CONFIG", "U_BOY_B1TT", 655);
            useB1Tt.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;

            B1StaticText useB1BudgetText = f.StaticTexts.AddToPane(Panelevel.ProductivityPackage, StaticText.ProductivityPackage.UseB1Budget, Translation.B1BudgetDescription, 650);
            B1StaticText useB1DmText = f.StaticTexts.AddToPane(Panelevel.ProductivityPackage, StaticText.ProductivityPackage.UseB1DocumentManager, Translation.B1DocumentManagerDescription, 650);
            B1StaticText useB1PrintText = f.StaticTexts.AddToPane(Panelevel.ProductivityPackage, StaticText.ProductivityPackage.UseB1PrintAndDelivery, Translation.B1PrintAndDeliveryDescription, 650);
            B1StaticText useB1ChimpText = f.StaticTexts.AddToPane(Panelevel.ProductivityPackage, StaticText.ProductivityPackage.UseB1MailChimp, Translation.B1MailChimpDescription, 650);
            B1StaticText useB1TtText = f.StaticTexts.AddToPane(Panelevel.ProductivityPackage, StaticText.ProductivityPackage.UseB1TimeTask, Translation.B1TimeTaskDescription, 650);

            B1Button useB1BudgetMoreInfo = f.Buttons.AddToPane(Panelevel.ProductivityPackage, Buttons.ProductivityPackage.UseB1Budget, "?", 14, 14);
            B1Button useB1DmMoreInfo = f.Buttons.AddToPane(Panelevel.ProductivityPackage, Buttons.ProductivityPackage.UseB1DocumentManager, "?", 14, 14);
            B1Button useB1PrintMoreInfo = f.Buttons.AddToPane(Panelevel.ProductivityPackage, Buttons.ProductivityPackage.UseB1PrintAndDelivery, "?", 14, 14);
            B1Button useB1ChimpMoreInfo = f.Buttons.AddToPane(Panelevel.ProductivityPackage, Buttons.ProductivityPackage.UseB1MailChimp, "?", 14, 14);
            B1Button useB1TtMoreInfo = f.Buttons.AddToPane(Panelevel.ProductivityPackage, Buttons.ProductivityPackage.UseB1TimeTask, "?", 14, 14);

            title.Move(140, 15);
            subTitle.PlaceBelow(title);
            useB1Print.Move(10, 90);
            useB1PrintText.PlaceBelow(useB1Print);
            useB1PrintText.Move(18, 0);
            useB1PrintMoreInfo.PlaceRightTo(useB1Print);
            useB1Dm.Move(10, 140);
            useB1DmText.PlaceBelow(useB1Dm);
            useB1DmText.Move(18, 0);
            useB1DmMoreInfo.PlaceRightTo(useB1Dm);
            useB1Budget.Move(10, 190);
            useB1BudgetText.PlaceBelow(useB1Budget);
            useB1BudgetText.Move(18, 0);
            useB1BudgetMoreInfo.PlaceRightTo(useB1Budget);
            useB1Chimp.Move(10, 240);
            useB1ChimpText.PlaceBelow(useB1Chimp);
            useB1ChimpText.Move(18, 0);
            useB1ChimpMoreInfo.PlaceRightTo(useB1Chimp);
            useB1Tt.Move(10, 290);
            useB1TtText.PlaceBelow(useB1Tt);
            useB1TtText.Move(18, 0);
            useB1TtMoreInfo.PlaceRightTo(useB1Tt);
        }

        /// <summary>
        /// Builds the Advanced pane from top to bottom: database information, partner information,
        /// update-notification users, and the feedback opt-in. The pane is one PlaceBelow chain
        /// starting at (140, 90), so inserting an item means linking it into that chain.
        /// </summary>
        private static void DesignAdvanced(B1Form f)
        {
            B1StaticText title = f.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.Advanced.Title, Translation.AdvancedSettings, 400);
            title.FontSize = 14;
            title.Height = 20;
            title.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
            
            // Added before the feedback checkbox that binds to it. OpenForm later overwrites its
            // value from the feedback configuration.
            f.UserDatasources.Add(UserdataSource.Advanced.UseFeedback, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
            B1StaticText subTitle = f.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.Advanced.SubTitle, Translation.AdvancedSettingsSubtitle, 500);

            B1StaticText databaseText1 = f.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.Advanced.DatabaseText1, Translation.AdvancedDatabaseText1, 500);
            B1StaticText databaseText2 = f.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.Advanced.DatabaseText2, Translation.AdvancedDatabaseText2, 500);
            B1StaticText partnerInfoText1 = f.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.Advanced.PartnerInfoText1, Translation.PartnerInformationText1, 500);
            B1StaticText partnerInfoText2 = f.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.Advanced.PartnerInfoText2, Translation.PartnerInformationText2, 500);
            B1StaticText updateNotificationText1 = f.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.Advanced.UpdateNotificationText1, Translation.UpdateNotificationText1, 500);
            B1StaticText updateNotificationText2 = f.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.Advanced.UpdateNotificationText2, Translation.UpdateNotificationText2, 500);

            B1StaticText feedbackText1 = f.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.Advanced.FeedbackText1, Translation.TheUsabilityImprovementProgramUIPIsAnAnonymousProgramDesignedToCollectInformation, 500);
            B1StaticText feedbackText2 = f.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.Advanced.FeedbackText2, Translation.AboutHowOurCustomersUseB1UsabilityPackageParticipationInTheUIPIsVoluntaryAnd, 500);
            B1StaticText feedbackText3 = f.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.Advanced.FeedbackText3, Translation.TheEndResultsAreSoftwareImprovementsToBetterMeetTheNeedsOfOurCustomers, 500);

            B1Button feedbackMoreInfo = f.Buttons.AddToPane(Panelevel.Advanced, Buttons.Advanced.FeedbackMoreInformation, "?", 14, 14);
            // The two 300-wide buttons only open other forms, through EventItem.
            B1Button setDatabaseInformation = f.Buttons.AddToPane(Panelevel.Advanced, Buttons.Advanced.SetDatabaseInformation, Translation.SetDatabaseInformationForCrystalReportIntegration, 300);
            B1Button setPartnerInformation = f.Buttons.AddToPane(Panelevel.Advanced, Buttons.Advanced.SetPartnerInformation, Translation.SetPartnerInformationForFeedbackAndErrorReporting, 300);
            // Bound to a configuration column and disabled. The user can only fill it through the
            // ".." browse button, which opens the user picker on this field.
            B1EditText updateNotificationUsers = f.EditTexts.AddToPane(Panelevel.Advanced, EditText.Advanced.UpdateNotificationUsers, Slf.Users, "@BOY_B1UP_CONFIG", "U_BOY_AUU", 300);
            updateNotificationUsers.Enabled = false;
            // A 25 by 14 button placed 1 to the right of the user field.
            B1Button updateNotificationUsersBrowse = f.Buttons.AddToPane(Panelevel.Advanced, Buttons.Advanced.UpdateNotificationUsersBrowse, "..", 25, 14);

            // The opt-in checkbox reads and writes the UseFeedback user data source, not the
            // configuration table. FinishWizard copies its value to FeedbackController.
            B1CheckBox useB1Uip = f.CheckBoxes.AddToPane(Panelevel.Advanced, Checkbox.Advanced.EnableFeedback, Translation.IWouldLikeToPaticipateInTheUsabilityImprovementProgram, UserdataSource.Advanced.UseFeedback, 525);

            title.Move(140, 15);
            subTitle.PlaceBelow(title);

            // Database/partner
            databaseText1.Move(140, 90);
            databaseText2.PlaceBelow(databaseText1);
            setDatabaseInformation.PlaceBelow(databaseText2, 10);
            partnerInfoText1.PlaceBelow(setDatabaseInformation, 20);
            partnerInfoText2.PlaceBelow(partnerInfoText1);
            setPartnerInformation.PlaceBelow(partnerInfoText2, 10);

            // Update notification + browse
            updateNotificationText1.PlaceBelow(setPartnerInformation, 20);
            updateNotificationText2.PlaceBelow(updateNotificationText1);
            // The user field sits 10 below the second notification text, and the browse button is
            // placed to its right, so the feedback block below is chained from the field and not
            // from the button.
            updateNotificationUsers.PlaceBelow(updateNotificationText2, 10);
            updateNotificationUsersBrowse.PlaceRightTo(updateNotificationUsers, 1);

            // Feedback system
            feedbackText1.PlaceBelow(updateNotificationUsers, 20);
            // The three feedback text lines are 1 apart. The checkbox sits 10 below them, with the
            // "?" button 1 to its right.
            feedbackText2.PlaceBelow(feedbackText1, 1);
            feedbackText3.PlaceBelow(feedbackText2, 1);
            useB1Uip.PlaceBelow(feedbackText3, 10);
            feedbackMoreInfo.PlaceRightTo(useB1Uip, 1);
        }

        /// <summary>
        /// Builds the final pane: a title, a subtitle and nine 550-wide texts with no inputs. The
        /// Finish button from DesignCommon is the only way to save.
        /// </summary>
        private static void DesignThankYou(B1Form f)
        {
            B1StaticText title = f.StaticTexts.AddToPane(Panelevel.ThankYou, StaticText.ThankYou.Title, Translation.ThankYou, 400);
            title.FontSize = 14;
            title.Height = 20;
            title.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;

            B1StaticText subTitle = f.StaticTexts.AddToPane(Panelevel.ThankYou, StaticText.ThankYou.SubTitle, Translation.ThankYouSubtitle, 550);
            B1StaticText text1 = f.StaticTexts.AddToPane(Panelevel.ThankYou, StaticText.ThankYou.Text1, Translation.ThankYouText1, 550);
            B1StaticText text2 = f.StaticTexts.AddToPane(Panelevel.ThankYou, StaticText.ThankYou.Text2, Translation.ThankYouText2, 550);
            B1StaticText text3 = f.StaticTexts.AddToPane(Panelevel.ThankYou, StaticText.ThankYou.Text3, Translation.ThankYouText3, 550);
            B1StaticText text4 = f.StaticTexts.AddToPane(Panelevel.ThankYou, StaticText.ThankYou.Text4, Translation.ThankYouText4, 550);
            B1StaticText text5 = f.StaticTexts.AddToPane(Panelevel.ThankYou, StaticText.ThankYou.Text5, Translation.ThankYouText5, 550);
            // The fifth text uses the title style: size 14, height 20, bold.
            text5.FontSize = 14;
            text5.Height = 20;
            text5.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;

            B1StaticText text6 = f.StaticTexts.AddToPane(Panelevel.ThankYou, StaticText.ThankYou.Text6, Translation.ThankYouText6, 550);
            text6.BackColorEx = Color.White;

            B1StaticText text7 = f.StaticTexts.AddToPane(Panelevel.ThankYou, StaticText.ThankYou.Text7, Translation.ThankYouText7, 550);
            B1StaticText text8 = f.StaticTexts.AddToPane(Panelevel.ThankYou, StaticText.ThankYou.Text8, Translation.ThankYouText8, 550);
            text8.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
            B1StaticText text9 = f.StaticTexts.AddToPane(Panelevel.ThankYou, StaticText.ThankYou.Text9, Translation.ThankYouText9, 550);

            title.Move(140, 15);
            subTitle.PlaceBelow(title);
            // The text chain starts at (140, 90). Gaps of 40 and 60 split it into visual groups.
            text1.Move(140, 90);
            text2.PlaceBelow(text1);
            text3.PlaceBelow(text2, 40);
            text4.PlaceBelow(text3);
            text5.PlaceBelow(text4, 10);
            text6.PlaceBelow(text5, 10);
            text7.PlaceBelow(text6, 40);
            text8.PlaceBelow(text7);
            text9.PlaceBelow(text8, 60);
        }

        /// <summary>
        /// Creates the items that appear on several panes: the background pictures, the step
        /// counter and the navigation buttons. Each gets an explicit pane range, so adding or
        /// renumbering panes means updating these ranges along with TotalSteps.
        /// </summary>
        private static void DesignCommon(B1Form f)
        {
            // The welcome background is 800 by 393, read from the add-on resource folder, and
            // appears on the Welcome pane only.
            B1PictureBox welcomeBgImage = f.PictureBoxes.AddToPane(Panelevel.Welcome, Pictures.WelcomeBackground, SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder() + "\\wizard_bg_welcome.bmp", 800, 393);
            B1PictureBox stepsBgIamge = f.PictureBoxes.Add(Pictures.StepsBackground, SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder() + "\\wizard_bg_steps.bmp", 800, 393);
            // The steps background covers panes 2 to 9, so every pane after Welcome shares it.
            stepsBgIamge.Panelevel(Panelevel.Eula, Panelevel.ThankYou);

            // The caption starts as the untranslated format string. SetStepStatus replaces it on
            // the first Next.
            B1StaticText stepCounter = f.StaticTexts.Add(StaticText.StepCounter, Translation.StepXOfY, 100);
            stepCounter.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
            // Shown on panes 3 to 9 only, which keeps SetStepStatus's values 0 and -1 for panes 1
            // and 2 out of sight.
            stepCounter.Panelevel(Panelevel.QuickAndEasyCustomization1, Panelevel.ThankYou);

            // Next and Finish are both added at the bottom right, and their pane ranges do not
            // overlap. Next covers panes 1 to 8 and Finish only pane 9, so one button is visible
            // at a time.
            B1Button next = f.Buttons.AddBottomRight(Buttons.Next, string.Format("{0} >", Translation.Next));
            next.Panelevel(Panelevel.Welcome, Panelevel.Advanced);
            B1Button finish = f.Buttons.AddBottomRight(Buttons.Finish, Translation.Finish);
            finish.Panelevel(Panelevel.ThankYou, Panelevel.ThankYou);

            // Back, Cancel (UID "2") and the "do not use" button get no pane range here. Back is
            // enabled and disabled by EnableDisableBackButton instead.
            B1Button back = f.Buttons.Add(Buttons.Back, string.Format("< {0}", Translation.Back));
            B1Button cancel = f.Buttons.Add("2", Slf.Cancel);
            B1Button doNotUseThisWizard = f.Buttons.Add(Buttons.DoNotUseThisWizard, Translation.DoNotUseThisWizard, 160);

            // A chain of buttons anchored to Next: Back goes left of Next, Cancel left of Back,
            // and the 160-wide "do not use" button left of Cancel.
            back.PlaceLeftTo(next);
            cancel.PlaceLeftTo(back);
            doNotUseThisWizard.PlaceLeftTo(cancel);
            // Puts the step counter 5 from the left, with its top at ClientHeight minus its own
            // height minus 5, so its bottom edge is 5 above the client area's bottom.
            stepCounter.Move(5, f.ClientHeight - stepCounter.Height - 5);
        }

        #endregion FormDesign
    }
}
