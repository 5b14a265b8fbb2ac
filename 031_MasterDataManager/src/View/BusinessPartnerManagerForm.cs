/*
 * Builds and runs a SAP Business One form that finds business partners with a user-written SQL
 * condition, lets the user choose new master-data values, and then applies them to the ticked
 * partners or deletes those partners in bulk. The menu event opens the form. OpenForm builds or
 * reloads the layout through DesignForm and fills every combo box, property row and UDF row.
 * EventItem routes presses: Find runs the condition against OCRD into the result grid, and Execute
 * gathers every user data source and grid row into one BusinessPartnerManagerSettings. The update
 * or delete then runs on a new thread through WorkerClass, which disables the action buttons until
 * the controller returns and then shows its results. Throughout, -999 marks a setting the user
 * left unchanged, and the "Change" checkboxes do the same job for free-text values.
 */
namespace MasterDataManager.View
{
    using System;
    using System.Collections.Generic;
    using SAPbouiCOM;
    using MasterDataManager.Control;
    using MasterDataManager.Model;
    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.Businesslogic;
    using SBO.DI;
    using SBO.UI;
    using SBO.UI.FormItemCollections;
    using SBO.UI.FormItems;
    using SBO.UI.Events;
    using System.Threading;

    /// <summary>
    /// Form adapter for the business partner master data manager. All of its logic is static and
    /// works on the B1Form passed in by the event, so no state is kept in the instance between
    /// events. Everything the user enters lives in the form's user data sources and data tables
    /// until Execute reads it back.
    /// </summary>
    public class BusinessPartnerManagerForm : ModuleFormAdapter
    {
        /// <summary>
        /// Item UIDs of the form's buttons. EventItem compares the pressed item against these, and
        /// WorkerClass disables them by the same UIDs while a background run is busy, so a UID
        /// changed here changes both places at once.
        /// </summary>
        private struct Button
        {
            public const string SaveCondition = "BOY_3";
            public const string DeleteCondition = "BOY_4";
            public const string Find = "BOY_5";
            public const string Execute = "BOY_14";
            public const string YesToAllProperties = "BOY_126";
            public const string NoToAllProperties = "BOY_127";
            public const string IgnoreToAllProperties = "BOY_129";
            public const string DeleteSelectedBusinessPartners = "BOY_130";
            public const string ResetAllSettings = "BOY_131";
        }

        /// <summary>
        /// Item UIDs of the checkboxes. Apart from UseTransactions, each one is the "Change" box
        /// that sits beside a free-text option. ResetAllSettings clears them to "N" by these UIDs,
        /// and each is bound to a matching user data source that Execute reads.
        /// </summary>
        private struct Checkbox
        {
            public const string UseTransactions = "BOY_15";
            public const string OptionBpChannelCodeChange = "BOY_110";
            public const string OptionTechnicanChange = "BOY_111";
            public const string OptionInterestOnArrearsChange = "BOY_112";
            public const string OptionCreditLimitChange = "BOY_118";
            public const string OptionCommitmentLimitChange = "BOY_119";
            public const string OptionDownPaymentClearingAcctChange = "BOY_120";
            public const string OptionTotalDiscountChange = "BOY_121";
            public const string OptionAccountReceivablePayableChange = "BOY_134";
            public const string OptionDownPaymentAccountChange = "BOY_161";
            public const string OptionAssetsAccountChange = "BOY_162";
            public const string OptionBillOfExchangeAccountReceivableChange = "BOY_163";
            public const string OptionBillOfExchangeAccountPayableChange = "BOY_164";
            public const string OptionBillOfExchangeOnCollectionChange = "BOY_165";
            public const string OptionBillOfExchangePresentationChange = "BOY_166";
            public const string OptionAssetsBillOfExchangeAccountPayableChange = "BOY_167";
            public const string OptionBillOfExchangeDiscountedAccountChange = "BOY_168";
            public const string OptionUnpaidBillOfExchangeAccountChange = "BOY_169";
            public const string OptionDoubtfulDebtsAccountChange = "BOY_170";
            public const string OptionDomesticAccountChange = "BOY_171";
            public const string OptionForeignAccountChange = "BOY_172";
        }

        /// <summary>
        /// Item UIDs of the combo boxes. SavedCondition picks a stored search condition. Every
        /// Option entry selects a new value for one business partner field, and -999 in its data
        /// source means that field is left as it is.
        /// </summary>
        private struct Combobox
        {
            public const string SavedCondition = "BOY_8";
            public const string OptionType = "BOY_19";
            public const string OptionCustomerGroup = "BOY_23";
            public const string OptionSupplierGroup = "BOY_60";
            public const string OptionCurrency = "BOY_61";
            public const string OptionShippingType = "BOY_62";
            public const string OptionProject = "BOY_63";
            public const string OptionSalesEmployee = "BOY_64";
            public const string OptionTerritory = "BOY_65";
            public const string OptionFactoringIndicator = "BOY_66";
            public const string OptionPaymentTerms = "BOY_67";
            public const string OptionPricelist = "BOY_68";
            public const string OptionDunningTerm = "BOY_69";
            public const string OptionPriority = "BOY_70";
            public const string OptionAllowPartialDeliveryOnSalesOrder = "BOY_71";
            public const string OptionAllowPartialDeliveryPerRow = "BOY_72";
            public const string OptionSinglePayment = "BOY_73";
            public const string OptionCollectionAuthorization = "BOY_74";
            public const string OptionDefaultPaymentMethodIn = "BOY_75";
            public const string OptionDefaultPaymentMethodOut = "BOY_76";
            public const string OptionBlockDunningLetters = "BOY_77";
            public const string OptionTaxStatus = "BOY_78";
            public const string OptionTaxGroup = "BOY_79";
            public const string OptionLanguage = "BOY_198";
            public const string OptionActiveInactive = "BOY_201";
        }

        /// <summary>
        /// UIDs of the form's three data tables and their columns. The Result column UIDs are also
        /// used as SQL column aliases in FindBusinessPartners, so a query result lands in columns
        /// with the same names that DesignForm created.
        /// </summary>
        private struct DataTable
        {
            /// <summary>
            /// Holds one row per business partner property. The Value column stores -999, the yes
            /// value or the no value, read back as an integer by Execute.
            /// </summary>
            public struct Properties
            {
                public const string Uid = "BOY_124";

                public struct Columns
                {
                    /// <summary>
                    /// The Property column holds the property number and is hidden in the grid.
                    /// PropertyName is what the user sees, and Value is the combo column they
                    /// change.
                    /// </summary>
                    public const string PropertyName = "BOY_124a";
                    public const string Property = "BOY_124b";
                    public const string Value = "BOY_124c";
                }
            }

            /// <summary>
            /// Holds the business partners found by the last search. Only rows whose Include column
            /// is "Y" are sent to an update or delete.
            /// </summary>
            public struct Result
            {
                public const string Uid = "BOY_10";

                public struct Columns
                {
                    /// <summary>
                    /// Include is a checkbox column holding "Y" or "N". Every search fills it with
                    /// 'Y', so each found partner starts out selected. A press on its title selects
                    /// or clears all rows through Module.HandleSelectAll.
                    /// </summary>
                    public const string Include = "BOY_10e";
                    public const string Code = "BOY_10a";
                    public const string Name = "BOY_10b";
                    public const string Type = "BOY_10c";
                }
            }

            /// <summary>
            /// Holds one row per user-defined field of the business partner table. Its hidden
            /// technical columns are kept so that Execute can rebuild a full UdfHelper.Udf for
            /// every row the user marks for change.
            /// </summary>
            public struct Udf
            {
                public const string Uid = "BOY_125";

                public struct Columns
                {
                    public const string Table = "BOY_125a";
                    public const string UdfId = "BOY_125b";
                    public const string UdfDescription = "BOY_125c";
                    public const string UdfAlias = "BOY_125d";
                    public const string UdfType = "BOY_125e";
                    public const string UdfEditType = "BOY_125f";
                    public const string UdfSizeId = "BOY_125g";
                    public const string UdfLinkedTable = "BOY_125h";
                    public const string Value = "BOY_125i";
                    /// <summary>
                    /// Holds "Y" when the row's Value should be written to the partners and "N"
                    /// otherwise. Only "Y" rows reach the settings passed to the controller.
                    /// </summary>
                    public const string UdfChange= "BOY_125j";
                }
            }
        }

        /// <summary>
        /// Item UIDs of the edit texts. ConditionSql and ConditionName belong to the
        /// saved-condition header. Each Option edit text is paired with a Change checkbox, because
        /// a typed value such as an empty account code cannot be told apart from "no change" by its
        /// value alone.
        /// </summary>
        private struct Edittext
        {
            public const string ConditionSql = "BOY_6";
            public const string ConditionName = "BOY_7";
            public const string OptionBpChannelCode = "BOY_53";
            public const string OptionTechnician = "BOY_54";
            public const string OptionInterestOnArrears = "BOY_55";
            public const string OptionTotalDiscount = "BOY_56";
            public const string OptionCreditLimit = "BOY_57";
            public const string OptionCommitmentLimit = "BOY_58";
            public const string OptionDownPaymentClearingAcct = "BOY_59";
            public const string OptionAccountReceivablePayable = "BOY_133";
            public const string OptionDownPaymentAccount = "BOY_173";
            public const string OptionAssetsAccount = "BOY_174";
            public const string OptionBillOfExchangeAccountReceivable = "BOY_175";
            public const string OptionBillOfExchangeAccountPayable = "BOY_176";
            public const string OptionBillOfExchangeOnCollection = "BOY_177";
            public const string OptionBillOfExchangePresentation = "BOY_178";
            public const string OptionAssetsBillOfExchangeAccountPayable = "BOY_179";
            public const string OptionBillOfExchangeDiscountedAccount = "BOY_180";
            public const string OptionUnpaidBillOfExchangeAccount = "BOY_181";
            public const string OptionDoubtfulDebtsAccount = "BOY_182";
            public const string OptionDomesticAccount = "BOY_183";
            public const string OptionForeignAccount = "BOY_184";
        }

        /// <summary>
        /// Prefix of the folder tab UIDs. AddRangeEx and OpenForm build each tab UID as prefix,
        /// underscore and pane level. For example, Accounting (5) becomes "BOY_18_5". EventItem
        /// writes the same "BOY_18_" text literally, so the two must stay in step.
        /// </summary>
        private struct Folder
        {
            public const string Prefix = "BOY_18";
        }

        private struct Grid
        {
            public const string Result = "BOY_9";
            public const string Properties = "BOY_122";
            public const string Udf = "BOY_123";
        }

        /// <summary>
        /// Pane level numbers. Each folder tab switches the form to one of these levels, and every
        /// item added with AddToPane is shown only on its own level. The numbers also form the
        /// folder UID suffixes and the keys of the folder dictionary in DesignForm.
        /// </summary>
        private struct Panelevel
        {
            public const int Header = 1;
            public const int General = 2;
            public const int PaymentTerms = 3;
            public const int PaymentSystem = 4;
            public const int Accounting = 5;
            public const int Properties = 6;
            public const int Udf = 7;
            public const int Special = 8;
        }

        /// <summary>
        /// Item UIDs of the labels. Status shows the number of business partners found and is
        /// rewritten after every search. The Option labels caption the controls on the panes.
        /// </summary>
        private struct StaticText
        {
            public const string SavedConditions = "BOY_1";
            public const string ConditionsSql = "BOY_2";
            public const string Status = "BOY_17";
            public const string OptionType = "BOY_20";
            public const string OptionCustomerGroup = "BOY_24";
            public const string OptionSupplierGroup = "BOY_25";
            public const string OptionCurrency = "BOY_26";
            public const string OptionShippingType = "BOY_27";
            public const string OptionProject = "BOY_28";
            public const string OptionSalesEmployee = "BOY_29";
            public const string OptionTerritory = "BOY_30";
            public const string OptionBpChannelCode = "BOY_31";
            public const string OptionTechnician = "BOY_32";
            public const string OptionFactoringIndicator = "BOY_33";
            public const string OptionPaymentTerms = "BOY_34";
            public const string OptionInterestOnArrears = "BOY_35";
            public const string OptionPricelist = "BOY_36";
            public const string OptionTotalDiscount = "BOY_37";
            public const string OptionCreditLimit = "BOY_38";
            public const string OptionCommitmentLimit = "BOY_39";
            public const string OptionDunningTerm = "BOY_40";
            public const string OptionPriority = "BOY_41";
            public const string OptionAllowPartialDeliveryOnSalesOrder = "BOY_42";
            public const string OptionAllowPartialDeliveryPerRow = "BOY_43";
            public const string OptionSinglePayment = "BOY_44";
            public const string OptionCollectionAuthorization = "BOY_45";
            public const string OptionDefaultPaymentMethodIn = "BOY_47";
            public const string OptionDefaultPaymentMethodOut = "BOY_48";
            public const string OptionBlockDunningLetters = "BOY_49";
            public const string OptionDownPaymentClearingAcct = "BOY_50";
            public const string OptionTaxStatus = "BOY_51";
            public const string OptionTaxGroup = "BOY_52";
            public const string OptionAccountReceivablePayable = "BOY_132";
            public const string OptionDownPaymentAccount = "BOY_185";
            public const string OptionAssetsAccount = "BOY_186";
            public const string OptionBillOfExchangeAccountReceivable = "BOY_187";
            public const string OptionBillOfExchangeAccountPayable = "BOY_188";
            public const string OptionBillOfExchangeOnCollection = "BOY_189";
            public const string OptionBillOfExchangePresentation = "BOY_190";
            public const string OptionAssetsBillOfExchangeAccountPayable = "BOY_191";
            public const string OptionBillOfExchangeDiscountedAccount = "BOY_192";
            public const string OptionUnpaidBillOfExchangeAccount = "BOY_193";
            public const string OptionDoubtfulDebtsAccount = "BOY_194";
            public const string OptionDomesticAccount = "BOY_195";
            public const string OptionForeignAccount = "BOY_196";
            public const string OptionLanguage = "BOY_199";
            public const string OptionActiveInactive = "BOY_200";
        }

        /// <summary>
        /// UIDs of the user data sources that back every input on the form. Execute,
        /// ResetAllSettings and the condition handlers read and write values here rather than on
        /// the controls, so each bound control and its data source always show the same value.
        /// </summary>
        private struct Userdatasource
        {
            public const string SavedCondition = "BOY_11";
            public const string ConditionSql = "BOY_12";
            public const string ConditionName = "BOY_13";
            public const string UseTransactions = "BOY_16";
            public const string OptionType = "BOY_21";
            public const string OptionCustomerGroup = "BOY_22";
            public const string OptionSupplierGroup = "BOY_80";
            public const string OptionCurrency = "BOY_81";
            public const string OptionShippingType = "BOY_82";
            public const string OptionProject = "BOY_83";
            public const string OptionSalesEmployee = "BOY_84";
            public const string OptionTerritory = "BOY_85";
            public const string OptionBpChannelCode = "BOY_86";
            public const string OptionTechnician = "BOY_87";
            public const string OptionFactoringIndicator = "BOY_88";
            public const string OptionPaymentTerms = "BOY_89";
            public const string OptionInterestOnArrears = "BOY_90";
            public const string OptionPricelist = "BOY_91";
            public const string OptionTotalDiscount = "BOY_92";
            public const string OptionCreditLimit = "BOY_93";
            public const string OptionCommitmentLimit = "BOY_94";
            public const string OptionDunningTerm = "BOY_95";
            public const string OptionPriority = "BOY_96";
            public const string OptionAllowPartialDeliveryOnSalesOrder = "BOY_97";
            public const string OptionAllowPartialDeliveryPerRow = "BOY_98";
            public const string OptionSinglePayment = "BOY_99";
            public const string OptionCollectionAuthorization = "BOY_100";
            public const string OptionPaymentBlock = "BOY_101";
            public const string OptionDefaultPaymentMethodIn = "BOY_102";
            public const string OptionDefaultPaymentMethodOut = "BOY_103";
            public const string OptionBlockDunningLetters = "BOY_104";
            public const string OptionDownPaymentClearingAcct = "BOY_105";
            public const string OptionTaxStatus = "BOY_106";
            public const string OptionTaxGroup = "BOY_107";
            public const string OptionBpChannelCodeChange = "BOY_108";
            public const string OptionTechnicianChange = "BOY_109";
            public const string OptionInterestOnArrearsChange = "BOY_113";
            public const string OptionTotalDiscountChange = "BOY_114";
            public const string OptionCreditLimitChange = "BOY_115";
            public const string OptionCommitmentLimitChange = "BOY_116";
            public const string OptionDownPaymentClearingAcctChange = "BOY_117";
            public const string OptionAccountReceivablePayable = "BOY_135";
            public const string OptionAccountReceivablePayableChange = "BOY_136";
            public const string OptionDownPaymentAccount = "BOY_137";
            public const string OptionDownPaymentAccountChange = "BOY_138";
            public const string OptionAssetsAccount = "BOY_139";
            public const string OptionAssetsAccountChange = "BOY_140";
            public const string OptionBillOfExchangeAccountReceivable = "BOY_141";
            public const string OptionBillOfExchangeAccountReceivableChange = "BOY_142";
            public const string OptionBillOfExchangeAccountPayable = "BOY_143";
            public const string OptionBillOfExchangeAccountPayableChange = "BOY_144";
            public const string OptionBillOfExchangeOnCollection = "BOY_145";
            public const string OptionBillOfExchangeOnCollectionChange = "BOY_146";
            public const string OptionBillOfExchangePresentation = "BOY_147";
            public const string OptionBillOfExchangePresentationChange = "BOY_148";
            public const string OptionAssetsBillOfExchangeAccountPayable = "BOY_149";
            public const string OptionAssetsBillOfExchangeAccountPayableChange = "BOY_150";
            public const string OptionBillOfExchangeDiscountedAccount = "BOY_151";
            public const string OptionBillOfExchangeDiscountedAccountChange = "BOY_152";
            public const string OptionUnpaidBillOfExchangeAccount = "BOY_153";
            public const string OptionUnpaidBillOfExchangeAccountChange = "BOY_154";
            public const string OptionDoubtfulDebtsAccount = "BOY_155";
            public const string OptionDoubtfulDebtsAccountChange = "BOY_156";
            public const string OptionDomesticAccount = "BOY_157";
            public const string OptionDomesticAccountChange = "BOY_158";
            public const string OptionForeignAccount = "BOY_159";
            public const string OptionForeignAccountChange = "BOY_160";
            public const string OptionLanguage = "BOY_197";
            public const string OptionActiveInactive = "BOY_202";
        }

        /// <summary>
        /// Carries one update or delete request onto a worker thread. The form, the selected codes
        /// and the settings are all captured when the worker is constructed on the UI thread, so
        /// later edits on the form do not change a run that is already under way.
        /// </summary>
        private class WorkerClass
        {
            /// <summary>
            /// The form whose buttons are locked and unlocked around the run. Its UniqueID is also
            /// used to check that the form is still open before the buttons are unlocked again.
            /// </summary>
            private readonly B1Form _eventForm;
            private readonly List<string> _selectedBusinessPartners;
            private readonly BusinessPartnerManagerSettings _settings;

            public WorkerClass(B1Form eventForm, List<string> selectedBusinessPartners, BusinessPartnerManagerSettings settings)
            {
                this._eventForm = eventForm;
                this._selectedBusinessPartners = selectedBusinessPartners;
                this._settings = settings;
            }

            /// <summary>
            /// Thread entry for an update. It locks the buttons, lets
            /// BusinessPartnerManagerController apply the settings to every selected code, opens
            /// UpdateResultForm with the returned entries, and clears the status bar. Any exception
            /// is shown through Addon.ShowError instead of escaping the thread, because an
            /// unhandled exception on a worker thread would end the process.
            /// </summary>
            public void ExecuteUpdate()
            {
                try
                {
                    // Locking the buttons first stops a second Execute, Delete or Find from
                    // starting while this run still reads the selection and the settings.
                    this.EnableDisableItems(false);

                    // Blocks this worker thread until every partner has been handled. The returned
                    // collection holds one entry per result, ready for display.
                    ResultEntryCollection entriesResult = BusinessPartnerManagerController.Execute(this._selectedBusinessPartners, this._settings);

                    UpdateResultForm.OpenForm(entriesResult, "2");

                    Notification.StatusbarClear();
                }
                catch (Exception exception)
                {
                    Addon.ShowError(exception);
                }
                finally
                {
                    // The user may have closed the form during a long run. Items are re-enabled
                    // only if the form still exists, because touching the buttons of a closed form
                    // would throw inside the finally block.
                    if (B1Form.IsFormOpen(this._eventForm.UniqueID, false))
                    {
                        this.EnableDisableItems(true);
                    }
                }
            }

            /// <summary>
            /// Thread entry for a delete. It follows the same lock, run, show results and unlock
            /// sequence as ExecuteUpdate. Of the settings it only passes UseTransActions on, which
            /// is why DeleteSelectedBusinessPartners fills every other section with null.
            /// </summary>
            public void ExecuteDelete()
            {
                try
                {
                    this.EnableDisableItems(false);

                    // Only the transactions flag is taken from the settings. The option sections
                    // are null for a delete and must not be read here.
                    ResultEntryCollection entriesResult = BusinessPartnerManagerController.DeleteSelectedBusinessPartners(this._selectedBusinessPartners, this._settings.UseTransActions );

                    UpdateResultForm.OpenForm(entriesResult, "2");

                    Notification.StatusbarClear();
                }
                catch (Exception exception)
                {
                    Addon.ShowError(exception);
                }
                finally
                {
                    if (B1Form.IsFormOpen(this._eventForm.UniqueID, false))
                    {
                        this.EnableDisableItems(true);
                    }
                }
            }

            /// <summary>
            /// Switches every button that could start another action or change the pending input,
            /// together with the transactions checkbox, to the given state. Items left out of this
            /// list stay usable during a run.
            /// </summary>
            private void EnableDisableItems(bool enabled)
            {
                this._eventForm.Buttons[Button.Execute].Enabled = enabled;
                this._eventForm.Buttons[Button.DeleteSelectedBusinessPartners].Enabled = enabled;
                this._eventForm.Buttons[Button.Find].Enabled = enabled;
                this._eventForm.Buttons[Button.SaveCondition].Enabled = enabled;
                this._eventForm.Buttons[Button.ResetAllSettings].Enabled = enabled;
                this._eventForm.Buttons[Button.IgnoreToAllProperties].Enabled = enabled;
                this._eventForm.Buttons[Button.NoToAllProperties].Enabled = enabled;
                this._eventForm.Buttons[Button.YesToAllProperties].Enabled = enabled;
                this._eventForm.Buttons[Button.DeleteCondition].Enabled = enabled;
                this._eventForm.CheckBoxes[Checkbox.UseTransactions].Enabled = enabled;
                // Item "2" is the cancel button added by AddCancel. It is locked as well, so the
                // form cannot be closed from that button during a run.
                this._eventForm.Buttons["2"].Enabled = enabled;
            }
        }

        /// <summary>
        /// Form type, and also the menu UID that EventMenu reacts to and the key DesignForm uses to
        /// load or save the cached XML layout.
        /// </summary>
        public const string FormType = "BOY_81_BPMDM";
        /// <summary>
        /// Key of the leading entry that PopulateHeaderOptions adds to the currency combo,
        /// captioned as all currencies. A currency setting with this key passes through to the
        /// header settings unchanged.
        /// </summary>
        private const string AllCurrencyIdentifier = "##";

        public BusinessPartnerManagerForm(AddonData addonData) : base(addonData) { }

        /// <summary>
        /// Central item-event router. The base handler runs first, then the form type is checked so
        /// that events from other forms are ignored. Exactly one branch runs per event. Pane
        /// switching only sets PaneLevel, while Find, Execute, Delete and Reset each confirm with
        /// the user before they change data.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // A press with Row -1 is the grid reporting its column title. On the Include
                // column that toggles the selection of every row, whereas a press on a real row
                // only ticks that row.
                if (pVal.IsItemPressed(Grid.Result, DataTable.Result.Columns.Include) && pVal.Row == -1)
                {
                    Module.HandleSelectAll(eventForm, eventForm.Grids[pVal.ItemUID], pVal.ColUID);
                }
                else if (pVal.IsItemPressed(Button.Find))
                {
                    // A new search invalidates the current selection. When results already exist,
                    // the user is asked whether the chosen settings should also be cleared. Either
                    // answer still runs the search.
                    if (eventForm.DataTables[DataTable.Result.Uid].Rows.Count > 0 && Notification.Prompt(LRF.Translation.ResetAllSelectedSettings + "?"))
                    {
                        ResetAllSettings(eventForm);
                    }

                    FindBusinessPartners(eventForm);
                }
                else if (pVal.IsItemPressed("BOY_18_" + Panelevel.Header))
                {
                    // Each folder tab press sets PaneLevel to the tab's number, which shows only
                    // the controls added to that pane. The tab UIDs are the prefix, an underscore
                    // and the pane number.
                    eventForm.PaneLevel = Panelevel.Header;
                }
                else if (pVal.IsItemPressed("BOY_18_" + Panelevel.Special))
                {
                    eventForm.PaneLevel = Panelevel.Special;
                }
                else if (pVal.IsItemPressed("BOY_18_" + Panelevel.General))
                {
                    eventForm.PaneLevel = Panelevel.General;
                }
                else if (pVal.IsItemPressed("BOY_18_" + Panelevel.Accounting))
                {
                    eventForm.PaneLevel = Panelevel.Accounting;
                }
                else if (pVal.IsItemPressed("BOY_18_" + Panelevel.PaymentSystem))
                {
                    eventForm.PaneLevel = Panelevel.PaymentSystem;
                }
                else if (pVal.IsItemPressed("BOY_18_" + Panelevel.PaymentTerms))
                {
                    eventForm.PaneLevel = Panelevel.PaymentTerms;
                }
                else if (pVal.IsItemPressed("BOY_18_" + Panelevel.Properties))
                {
                    eventForm.PaneLevel = Panelevel.Properties;
                }
                else if (pVal.IsItemPressed("BOY_18_" + Panelevel.Udf))
                {
                    eventForm.PaneLevel = Panelevel.Udf;
                }
                else if (pVal.IsItemPressed(Button.YesToAllProperties))
                {
                    // Sets every property row to the yes value. The enum is converted to int
                    // because the Value column and Execute work with integers.
                    ChangeAllPropertyValues(eventForm, Convert.ToInt32(SAPbobsCOM.BoYesNoEnum.tYES));
                }
                else if (pVal.IsItemPressed(Button.NoToAllProperties))
                {
                    ChangeAllPropertyValues(eventForm, Convert.ToInt32(SAPbobsCOM.BoYesNoEnum.tNO));
                }
                else if (pVal.IsItemPressed(Button.IgnoreToAllProperties))
                {
                    // -999 is the "do not change this field" entry of the property Value combo, so
                    // this returns every property to unchanged.
                    ChangeAllPropertyValues(eventForm, -999);
                }
                else if (pVal.IsComboSelect(Combobox.SavedCondition))
                {
                    // Selecting a saved condition copies its name and SQL into the data sources
                    // bound to the name and SQL edit texts. The user can then run it with Find or
                    // edit it and save it again.
                    Model.Condition condition = ConditionController.GetCondition(eventForm.UserDatasources[Userdatasource.SavedCondition].ValueAsString);

                    eventForm.UserDatasources[Userdatasource.ConditionName].ValueAsString = condition.Name;

                    eventForm.UserDatasources[Userdatasource.ConditionSql].ValueAsString = condition.ConditionValue;
                }
                else if (pVal.IsItemPressed(Button.DeleteCondition))
                {
                    DeleteCondition(eventForm);
                }
                else if (pVal.IsItemPressed(Button.SaveCondition))
                {
                    AddOrUpdateCondition(eventForm);
                }
                else if (pVal.IsItemPressed(Button.Execute))
                {
                    // The selection is read from the Include column at press time, with duplicate
                    // codes removed. An empty selection only shows a status bar warning, and no
                    // thread is started.
                    List<string> selectedBusinessPartners = GetSelectedBusinessPartners(eventForm);

                    if (selectedBusinessPartners.Count > 0)
                    {
                        if (Notification.Prompt(string.Format(LRF.Translation.AreYouSureYouWishToUpdateTheSelectedBusinessPartners, selectedBusinessPartners.Count)))
                        {
                            // Usage counter kept by Module. It is bumped only after the user
                            // confirms, so cancelled prompts are not counted.
                            Module.FeedbackUsageOfBusinessPartnerManager++;

                            Execute(eventForm, selectedBusinessPartners);
                        }
                    }
                    else
                    {
                        Notification.StatusbarWarning(LRF.Translation.NoBusinessPartnersSelected);
                    }
                }
                else if (pVal.IsItemPressed(Button.DeleteSelectedBusinessPartners))
                {
                    // Deletion is only confirmed here. DeleteSelectedBusinessPartners collects the
                    // selection and the transactions flag itself.
                    if (Notification.Prompt(LRF.Translation.AreYouSureYouWishToDeleteTheSelectedBusinessPartners))
                    {
                        DeleteSelectedBusinessPartners(eventForm);
                    }
                }
                else if (pVal.IsItemPressed(Button.ResetAllSettings))
                {
                    if (Notification.Prompt(LRF.Translation.AreYouSureYouWishToResetAllSelectedSettings))
                    {
                        ResetAllSettings(eventForm);
                    }
                }
            }
        }

        /// <summary>
        /// Returns every option control to its "no change" state. Text and number inputs are
        /// emptied or zeroed and their Change boxes set to "N", combos are set to their default
        /// keys, every property is set to -999 and every UDF row is cleared. The search results and
        /// the condition fields are left as they are.
        /// </summary>
        private static void ResetAllSettings(B1Form eventForm)
        {
            try
            {
                // Freezing stops the form redrawing while dozens of values change, and the finally
                // block unfreezes it even if one of the setters throws.
                eventForm.Freeze();

                EditTextCollection editTexts = eventForm.EditTexts;

                // Values go through SetDatasourceValue, so the bound user data sources that
                // Execute reads are reset as well as the visible text.
                editTexts[Edittext.OptionBpChannelCode].SetDatasourceValue(string.Empty);
                editTexts[Edittext.OptionCommitmentLimit].SetDatasourceValue(0);
                editTexts[Edittext.OptionCreditLimit].SetDatasourceValue(0);
                editTexts[Edittext.OptionDownPaymentClearingAcct].SetDatasourceValue(string.Empty);
                editTexts[Edittext.OptionAccountReceivablePayable].SetDatasourceValue(string.Empty);

                editTexts[Edittext.OptionInterestOnArrears].SetDatasourceValue(0);
                editTexts[Edittext.OptionTechnician].SetDatasourceValue(0);
                editTexts[Edittext.OptionTotalDiscount].SetDatasourceValue(0);

                editTexts[Edittext.OptionDownPaymentClearingAcct].SetDatasourceValue(string.Empty);
                editTexts[Edittext.OptionAccountReceivablePayable].SetDatasourceValue(string.Empty);

                editTexts[Edittext.OptionDownPaymentAccount].SetDatasourceValue(string.Empty);
                editTexts[Edittext.OptionAssetsAccount].SetDatasourceValue(string.Empty);
                editTexts[Edittext.OptionBillOfExchangeAccountReceivable].SetDatasourceValue(string.Empty);
                editTexts[Edittext.OptionBillOfExchangeAccountPayable].SetDatasourceValue(string.Empty);
                editTexts[Edittext.OptionBillOfExchangeOnCollection].SetDatasourceValue(string.Empty);
                editTexts[Edittext.OptionBillOfExchangePresentation].SetDatasourceValue(string.Empty);
                editTexts[Edittext.OptionAssetsBillOfExchangeAccountPayable].SetDatasourceValue(string.Empty);
                editTexts[Edittext.OptionBillOfExchangeDiscountedAccount].SetDatasourceValue(string.Empty);
                editTexts[Edittext.OptionUnpaidBillOfExchangeAccount].SetDatasourceValue(string.Empty);
                editTexts[Edittext.OptionDoubtfulDebtsAccount].SetDatasourceValue(string.Empty);
                editTexts[Edittext.OptionDomesticAccount].SetDatasourceValue(string.Empty);
                editTexts[Edittext.OptionForeignAccount].SetDatasourceValue(string.Empty);

                CheckBoxCollection checkBoxes = eventForm.CheckBoxes;

                // "N" unticks each Change box. Once unticked, Execute sends false for that field
                // however its edit text is filled.
                checkBoxes[Checkbox.OptionBpChannelCodeChange].SetDatasourceValue("N");
                checkBoxes[Checkbox.OptionCommitmentLimitChange].SetDatasourceValue("N");
                checkBoxes[Checkbox.OptionCreditLimitChange].SetDatasourceValue("N");
                checkBoxes[Checkbox.OptionDownPaymentClearingAcctChange].SetDatasourceValue("N");
                checkBoxes[Checkbox.OptionAccountReceivablePayableChange].SetDatasourceValue("N");

                checkBoxes[Checkbox.OptionInterestOnArrearsChange].SetDatasourceValue("N");
                checkBoxes[Checkbox.OptionTechnicanChange].SetDatasourceValue("N");
                checkBoxes[Checkbox.OptionTotalDiscountChange].SetDatasourceValue("N");

                checkBoxes[Checkbox.OptionAccountReceivablePayableChange].SetDatasourceValue("N");

                checkBoxes[Checkbox.OptionDownPaymentAccountChange].SetDatasourceValue("N");
                checkBoxes[Checkbox.OptionAssetsAccountChange].SetDatasourceValue("N");
                checkBoxes[Checkbox.OptionBillOfExchangeAccountReceivableChange].SetDatasourceValue("N");
                checkBoxes[Checkbox.OptionBillOfExchangeAccountPayableChange].SetDatasourceValue("N");
                checkBoxes[Checkbox.OptionBillOfExchangeOnCollectionChange].SetDatasourceValue("N");
                checkBoxes[Checkbox.OptionBillOfExchangePresentationChange].SetDatasourceValue("N");
                checkBoxes[Checkbox.OptionAssetsBillOfExchangeAccountPayableChange].SetDatasourceValue("N");
                checkBoxes[Checkbox.OptionBillOfExchangeDiscountedAccountChange].SetDatasourceValue("N");
                checkBoxes[Checkbox.OptionUnpaidBillOfExchangeAccountChange].SetDatasourceValue("N");
                checkBoxes[Checkbox.OptionDoubtfulDebtsAccountChange].SetDatasourceValue("N");
                checkBoxes[Checkbox.OptionDomesticAccountChange].SetDatasourceValue("N");
                checkBoxes[Checkbox.OptionForeignAccountChange].SetDatasourceValue("N");

                ComboBoxCollection comboBoxes = eventForm.ComboBoxes;

                // Numeric combos return to -999, the same key their "do not change" entry uses
                // where this form builds the list itself.
                comboBoxes[Combobox.OptionAllowPartialDeliveryOnSalesOrder].SetDatasourceValue(-999);
                comboBoxes[Combobox.OptionAllowPartialDeliveryPerRow].SetDatasourceValue(-999);
                comboBoxes[Combobox.OptionBlockDunningLetters].SetDatasourceValue(-999);
                comboBoxes[Combobox.OptionCollectionAuthorization].SetDatasourceValue(-999);
                comboBoxes[Combobox.OptionCurrency].SetDatasourceValue("X");
                comboBoxes[Combobox.OptionCustomerGroup].SetDatasourceValue(-999);
                comboBoxes[Combobox.OptionDefaultPaymentMethodIn].SetDatasourceValue("X");
                comboBoxes[Combobox.OptionDefaultPaymentMethodOut].SetDatasourceValue("X");
                comboBoxes[Combobox.OptionDunningTerm].SetDatasourceValue("X");
                comboBoxes[Combobox.OptionFactoringIndicator].SetDatasourceValue("X");
                comboBoxes[Combobox.OptionPaymentTerms].SetDatasourceValue(-999);
                comboBoxes[Combobox.OptionPricelist].SetDatasourceValue(-999);
                comboBoxes[Combobox.OptionPriority].SetDatasourceValue(-999);
                comboBoxes[Combobox.OptionProject].SetDatasourceValue("X");
                comboBoxes[Combobox.OptionSalesEmployee].SetDatasourceValue(-999);
                comboBoxes[Combobox.OptionShippingType].SetDatasourceValue(-999);
                comboBoxes[Combobox.OptionSinglePayment].SetDatasourceValue(-999);
                comboBoxes[Combobox.OptionSupplierGroup].SetDatasourceValue(-999);
                comboBoxes[Combobox.OptionTaxGroup].SetDatasourceValue("X");
                comboBoxes[Combobox.OptionTaxStatus].SetDatasourceValue(-999);
                comboBoxes[Combobox.OptionTerritory].SetDatasourceValue(-999);
                comboBoxes[Combobox.OptionType].SetDatasourceValue(-999);
                comboBoxes[Combobox.OptionLanguage].SetDatasourceValue(-999);
                comboBoxes[Combobox.OptionActiveInactive].SetDatasourceValue(-999);

                // Reuses the Ignore-to-all logic, so each property row ends up at -999.
                ChangeAllPropertyValues(eventForm, -999);

                // Freeze is already in place here, and ResetAllUdfValues does not freeze again.
                ResetAllUdfValues(eventForm);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Unmarks every UDF row and empties its value. The technical columns stay filled so that
        /// Execute can still rebuild a row later. With no rows the loop does nothing.
        /// </summary>
        private static void ResetAllUdfValues(B1Form eventForm)
        {
            B1DataTable dataTable = eventForm.DataTables[DataTable.Udf.Uid];

            for (int i = 0; i < dataTable.Rows.Count; i++ )
            {
                dataTable.SetValue(DataTable.Udf.Columns.UdfChange, i, "N");
                dataTable.SetValue(DataTable.Udf.Columns.Value, i, string.Empty);
            }
        }

        /// <summary>
        /// Saves the text in the name and SQL fields as a condition. If the typed name equals the
        /// selected saved condition's description, ignoring case, that condition is updated;
        /// otherwise a new one is added. For example, with "Customers" selected, the name
        /// "customers" updates it and "Customers EU" adds a new entry. An empty name does nothing
        /// at all.
        /// </summary>
        private static void AddOrUpdateCondition(B1Form eventForm)
        {
            string uidSelectedCondition = eventForm.UserDatasources[Userdatasource.SavedCondition].ValueAsString;

            // The selected entry's description is compared with the typed name, not with its key,
            // because the key is the stored UID used for the update.
            string conditionSelectedType = eventForm.ComboBoxes[Combobox.SavedCondition].SelectedDescription;

            string conditionName = eventForm.EditTexts[Edittext.ConditionName].ValueAsString;

            // The name is read from the edit text while the SQL is read from its data source. Both
            // are bound to user data sources created in DesignForm.
            if (!string.IsNullOrEmpty(conditionName))
            {
                string conditionSql = eventForm.UserDatasources[Userdatasource.ConditionSql].ValueAsString;

                // ToUpperInvariant on both sides makes the match case-insensitive and independent
                // of the user's locale.
                if (conditionSelectedType.ToUpperInvariant() == conditionName.ToUpperInvariant())
                {
                    // The "2" here matches the value used when listing conditions in
                    // ClearAndFillSavedConditions, so the updated condition stays in the list this
                    // form shows.
                    ConditionController.UpdateCondition(new Model.Condition(uidSelectedCondition,
                                                                            conditionName,
                                                                            "2",
                                                                            conditionSql));

                    Notification.StatusbarSuccess(LRF.Translation.ConditionUpdated);
                }
                else
                {
                    // A new condition is written through a user table object. The null UID lets
                    // the controller assign one.
                    B1UserTable conditionTable = new B1UserTable("BOY_81_CONDITION");

                    ConditionController.AddCondition(ref conditionTable,
                                                     new Model.Condition(null,
                                                                         conditionName,
                                                                         "2",
                                                                         conditionSql));

                    Notification.StatusbarSuccess(LRF.Translation.ConditionAdded);                    
                }

                // Reloads the combo so that a newly added condition appears. It also empties the
                // name and SQL fields, so the user sees the save took effect.
                ClearAndFillSavedConditions(eventForm);
            }
        }

        /// <summary>
        /// Removes the saved condition selected in the combo, after confirmation. Without a
        /// selection the method returns silently.
        /// </summary>
        private static void DeleteCondition(B1Form eventForm)
        {
            string uidSelectedCondition = eventForm.UserDatasources[Userdatasource.SavedCondition].ValueAsString;

            if (!string.IsNullOrEmpty(uidSelectedCondition))
            {
                if (Notification.Prompt(LRF.Translation.AreYouSureYouWishToRemoveTheSelectedCondition))
                {
                    // Only the UID and the "2" value are needed to remove the entry, so name and
                    // SQL are passed as null.
                    ConditionController.RemoveCondition(new Model.Condition(uidSelectedCondition,
                                                                            null,
                                                                            "2",
                                                                            null));

                    // Refreshing drops the removed entry from the combo and clears the name and
                    // SQL fields, which still showed the deleted condition.
                    ClearAndFillSavedConditions(eventForm);
                }
            }
        }

        /// <summary>
        /// Starts a background delete of every ticked partner. The transactions flag is read first,
        /// and the settings carry only that flag.
        /// </summary>
        private static void DeleteSelectedBusinessPartners(B1Form eventForm)
        {
            // The checkbox data source holds "Y" when ticked. Any other value, including empty,
            // means no transactions.
            bool useTransactions = eventForm.UserDatasources[Userdatasource.UseTransactions].ValueAsString == "Y";

            List<string> selectedBusinessPartners = GetSelectedBusinessPartners(eventForm);

            try
            {
                // Seven nulls fill the setting sections that a delete never reads. Only the last
                // argument, the transactions flag, is used by ExecuteDelete.
                WorkerClass entity = new WorkerClass(eventForm, selectedBusinessPartners, new BusinessPartnerManagerSettings(null, null, null, null, null, null, null, useTransactions));

                // The delete runs off the UI thread so the client stays responsive. This method
                // returns as soon as the thread has started.
                Thread thread = new Thread(entity.ExecuteDelete);

                thread.Start();
            }
            catch (Exception exception)
            {
                Notification.MessageBox("Unexpected error: " + exception);
            }
        }

        /// <summary>
        /// Writes one value into the Value column of every property row, inside a freeze so the
        /// grid redraws only once. An empty table leaves nothing to do.
        /// </summary>
        private static void ChangeAllPropertyValues(B1Form eventForm, int valueToSet)
        {
            try
            {
                eventForm.Freeze();

                B1DataTable dataTable = eventForm.DataTables[DataTable.Properties.Uid];

                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    dataTable.SetValue(DataTable.Properties.Columns.Value,
                                       i,
                                       valueToSet);
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Turns the whole form into one BusinessPartnerManagerSettings and starts the update on a
        /// worker thread. The header, general, payment terms, payment system and accounting
        /// sections come from user data sources, the properties from their grid, and the UDFs from
        /// marked grid rows. Before anything starts, each marked UDF value is checked against the
        /// field's valid values, and the user may cancel the whole run.
        /// </summary>
        private static void Execute(B1Form eventForm, List<string> selectedBusinessPartners)
        {
            UserDatasourceCollection userDatasources = eventForm.UserDatasources;

            // The transactions flag is read once, here, and travels inside the settings to the
            // controller.
            bool useTransactions = userDatasources[Userdatasource.UseTransactions].ValueAsString == "Y";

            // Repeats the caller's empty check, so a call with no selection builds nothing and
            // starts no thread.
            if (selectedBusinessPartners.Count > 0)
            {
                // Header filters: currency as text, customer group, supplier group and partner
                // type as integers. A combo left at -999 passes -999 on unchanged.
                BusinessPartnerManagerSettingsHeader settingsHeader =
                    new BusinessPartnerManagerSettingsHeader(userDatasources[Userdatasource.OptionCurrency].ValueAsString,
                                                             userDatasources[Userdatasource.OptionCustomerGroup].ValueAsInteger,
                                                             userDatasources[Userdatasource.OptionSupplierGroup].ValueAsInteger,
                                                             userDatasources[Userdatasource.OptionType].ValueAsInteger);

                // Each Change box is passed as a bool next to its value, so a blank channel code
                // or a zero technician can be written on purpose. The ActiveInactive cast accepts
                // any integer, so a -999 from ResetAllSettings reaches the settings as an unnamed
                // enum value.
                BusinessPartnerManagerSettingsGeneral settingsGeneral =
                    new BusinessPartnerManagerSettingsGeneral(userDatasources[Userdatasource.OptionBpChannelCode].ValueAsString,
                                                              userDatasources[Userdatasource.OptionBpChannelCodeChange].ValueAsString == "Y",
                                                              userDatasources[Userdatasource.OptionFactoringIndicator].ValueAsString,
                                                              userDatasources[Userdatasource.OptionProject].ValueAsString,
                                                              userDatasources[Userdatasource.OptionSalesEmployee].ValueAsInteger,
                                                              userDatasources[Userdatasource.OptionShippingType].ValueAsInteger,
                                                              userDatasources[Userdatasource.OptionTechnician].ValueAsInteger,
                                                              userDatasources[Userdatasource.OptionTechnicianChange].ValueAsString == "Y",
                                                              userDatasources[Userdatasource.OptionTerritory].ValueAsInteger,
                                                              userDatasources[Userdatasource.OptionLanguage].ValueAsInteger,
                                                              (ActiveInactive)userDatasources[Userdatasource.OptionActiveInactive].ValueAsInteger);

                // Limits, interest and discount are read as doubles from sum and percent data
                // sources, each with its Change flag. Payment terms, price list and priority come
                // from integer combos, where the added keys "-1" and "-2" are passed through as
                // chosen.
                BusinessPartnerManagerSettingsPaymentTerms settingsPaymentTerms =
                    new BusinessPartnerManagerSettingsPaymentTerms(userDatasources[Userdatasource.OptionAllowPartialDeliveryOnSalesOrder].ValueAsInteger,
                                                                   userDatasources[Userdatasource.OptionAllowPartialDeliveryPerRow].ValueAsInteger,
                                                                   userDatasources[Userdatasource.OptionCommitmentLimit].ValueAsDouble,
                                                                   userDatasources[Userdatasource.OptionCommitmentLimitChange].ValueAsString == "Y",
                                                                   userDatasources[Userdatasource.OptionCreditLimit].ValueAsDouble,
                                                                   userDatasources[Userdatasource.OptionCreditLimitChange].ValueAsString == "Y",
                                                                   userDatasources[Userdatasource.OptionDunningTerm].ValueAsString,
                                                                   userDatasources[Userdatasource.OptionInterestOnArrears].ValueAsDouble,
                                                                   userDatasources[Userdatasource.OptionInterestOnArrearsChange].ValueAsString == "Y",
                                                                   userDatasources[Userdatasource.OptionPaymentTerms].ValueAsInteger,
                                                                   userDatasources[Userdatasource.OptionPricelist].ValueAsInteger,
                                                                   userDatasources[Userdatasource.OptionPriority].ValueAsInteger,
                                                                   userDatasources[Userdatasource.OptionTotalDiscount].ValueAsDouble,
                                                                   userDatasources[Userdatasource.OptionTotalDiscountChange].ValueAsString == "Y");

                // Payment method codes are strings and pass as chosen. Collection authorization
                // and single payment come from the ignore/yes/no combos as integers.
                BusinessPartnerManagerSettingsPaymentSystem settingsPaymentSystem =
                    new BusinessPartnerManagerSettingsPaymentSystem(userDatasources[Userdatasource.OptionCollectionAuthorization].ValueAsInteger,
                                                                    userDatasources[Userdatasource.OptionDefaultPaymentMethodIn].ValueAsString,
                                                                    userDatasources[Userdatasource.OptionDefaultPaymentMethodOut].ValueAsString,
                                                                    userDatasources[Userdatasource.OptionSinglePayment].ValueAsInteger);

                // Every account code is paired with its Change flag, in the same order as the user
                // data sources. Tax status is an integer, and tax group a string where an empty
                // key is the "remove value" entry.
                BusinessPartnerManagerSettingsAccounting settingsAccounting =
                    new BusinessPartnerManagerSettingsAccounting(userDatasources[Userdatasource.OptionBlockDunningLetters].ValueAsInteger,
                                                                 userDatasources[Userdatasource.OptionDownPaymentClearingAcct].ValueAsString,
                                                                 userDatasources[Userdatasource.OptionDownPaymentClearingAcctChange].ValueAsString == "Y",
                                                                 userDatasources[Userdatasource.OptionAccountReceivablePayable].ValueAsString,
                                                                 userDatasources[Userdatasource.OptionAccountReceivablePayableChange].ValueAsString == "Y",
                                                                 userDatasources[Userdatasource.OptionDownPaymentAccount].ValueAsString,
                                                                 userDatasources[Userdatasource.OptionDownPaymentAccountChange].ValueAsString == "Y",
                                                                 userDatasources[Userdatasource.OptionAssetsAccount].ValueAsString,
                                                                 userDatasources[Userdatasource.OptionAssetsAccountChange].ValueAsString == "Y",
                                                                 userDatasources[Userdatasource.OptionBillOfExchangeAccountReceivable].ValueAsString,
                                                                 userDatasources[Userdatasource.OptionBillOfExchangeAccountReceivableChange].ValueAsString == "Y",
                                                                 userDatasources[Userdatasource.OptionBillOfExchangeAccountPayable].ValueAsString,
                                                                 userDatasources[Userdatasource.OptionBillOfExchangeAccountPayableChange].ValueAsString == "Y",
                                                                 userDatasources[Userdatasource.OptionBillOfExchangeOnCollection].ValueAsString,
                                                                 userDatasources[Userdatasource.OptionBillOfExchangeOnCollectionChange].ValueAsString == "Y",
                                                                 userDatasources[Userdatasource.OptionBillOfExchangePresentation].ValueAsString,
                                                                 userDatasources[Userdatasource.OptionBillOfExchangePresentationChange].ValueAsString == "Y",
                                                                 userDatasources[Userdatasource.OptionAssetsBillOfExchangeAccountPayable].ValueAsString,
                                                                 userDatasources[Userdatasource.OptionAssetsBillOfExchangeAccountPayableChange].ValueAsString == "Y",
                                                                 userDatasources[Userdatasource.OptionBillOfExchangeDiscountedAccount].ValueAsString,
                                                                 userDatasources[Userdatasource.OptionBillOfExchangeDiscountedAccountChange].ValueAsString == "Y",
                                                                 userDatasources[Userdatasource.OptionUnpaidBillOfExchangeAccount].ValueAsString,
                                                                 userDatasources[Userdatasource.OptionUnpaidBillOfExchangeAccountChange].ValueAsString == "Y",
                                                                 userDatasources[Userdatasource.OptionDoubtfulDebtsAccount].ValueAsString,
                                                                 userDatasources[Userdatasource.OptionDoubtfulDebtsAccountChange].ValueAsString == "Y",
                                                                 userDatasources[Userdatasource.OptionDomesticAccount].ValueAsString,
                                                                 userDatasources[Userdatasource.OptionDomesticAccountChange].ValueAsString == "Y",
                                                                 userDatasources[Userdatasource.OptionForeignAccount].ValueAsString,
                                                                 userDatasources[Userdatasource.OptionForeignAccountChange].ValueAsString == "Y",
                                                                 userDatasources[Userdatasource.OptionTaxGroup].ValueAsString,
                                                                 userDatasources[Userdatasource.OptionTaxStatus].ValueAsInteger);

                // Maps property number to the chosen value for every row, including rows left at
                // -999, so the controller can tell which properties to skip.
                Dictionary<int, int> propertiesValuesMap = new Dictionary<int, int>();

                B1DataTable dataTable = eventForm.DataTables[DataTable.Properties.Uid];

                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    // Dictionary.Add throws on a repeated key, so two rows with the same property
                    // number would stop Execute before any thread starts.
                    propertiesValuesMap.Add(
                        dataTable.GetValueAsInteger(DataTable.Properties.Columns.Property, i),
                        dataTable.GetValueAsInteger(DataTable.Properties.Columns.Value, i));
                }

                ManagerSettingsProperties managerSettingsProperties = new ManagerSettingsProperties(propertiesValuesMap);

                // Only UDF rows with Change "Y" are collected. For example, five UDF rows with two
                // marked give a list of two.
                List<UdfHelper.Udf> userDefinedFields = new List<UdfHelper.Udf>();

                dataTable = eventForm.DataTables[DataTable.Udf.Uid];

                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    // Any value other than "Y" counts as unmarked, so an empty cell is ignored.
                    bool performChange = dataTable.GetValueAsString(DataTable.Udf.Columns.UdfChange, i) == "Y";

                    if (performChange)
                    {
                        string table = dataTable.GetValueAsString(DataTable.Udf.Columns.Table, i);

                        int fieldId = dataTable.GetValueAsInteger(DataTable.Udf.Columns.UdfId, i);

                        string description = dataTable.GetValueAsString(DataTable.Udf.Columns.UdfDescription, i);

                        string alias = dataTable.GetValueAsString(DataTable.Udf.Columns.UdfAlias, i);

                        string type = dataTable.GetValueAsString(DataTable.Udf.Columns.UdfType, i);

                        string editType = dataTable.GetValueAsString(DataTable.Udf.Columns.UdfEditType, i);

                        int sizeId = dataTable.GetValueAsInteger(DataTable.Udf.Columns.UdfSizeId, i);

                        string linkedTable = dataTable.GetValueAsString(DataTable.Udf.Columns.UdfLinkedTable, i);

                        string value = dataTable.GetValueAsString(DataTable.Udf.Columns.Value, i);

                        // Rebuilds the UDF description from the hidden columns and adds the typed
                        // value. The true and string.Empty arguments are passed for every row
                        // alike.
                        userDefinedFields.Add(new UdfHelper.Udf(table, fieldId, alias, description, type, editType, sizeId, linkedTable, true, value, string.Empty));
                    }
                }

                ManagerSettingsUdf managerSettingsUdf = new ManagerSettingsUdf(userDefinedFields);

                // Checks every marked UDF that has a list of valid values. If the typed value is
                // not among its keys, the user is asked whether to continue. For example, keys "A"
                // and "B" with value "C" prompt, and so does an empty value unless an empty key
                // exists.
                foreach (UdfHelper.Udf udf in managerSettingsUdf.Udfs)
                {
                    var validValues = UdfHelper.GetValidValuesFromUdf(udf.Table, udf.Alias);

                    if (validValues.Count > 0)
                    {
                        if (!validValues.ContainsKey(udf.Value))
                        {
                            if (!Notification.Prompt(string.Format(LRF.Translation.SettingTheValueOfUdfToMayGiveIssuesAsItIsNotAValidValueContinueAnyway, udf.Alias, udf.Value)))
                            {
                                // Declining any single prompt aborts the whole run. Nothing has
                                // been written yet, and no thread has started.
                                return;
                            }
                        }
                    }
                }

                // The five setting sections, the properties, the UDFs and the transactions flag
                // are bundled into the one object the worker hands to the controller.
                BusinessPartnerManagerSettings settings =
                    new BusinessPartnerManagerSettings(settingsHeader,
                                                       settingsGeneral,
                                                       settingsPaymentTerms,
                                                       settingsPaymentSystem,
                                                       settingsAccounting,
                                                       managerSettingsProperties,
                                                       managerSettingsUdf,
                                                       useTransactions);
                try
                {
                    // Only failures to create or start the thread are caught here. Errors during
                    // the update itself are handled inside ExecuteUpdate.
                    WorkerClass entity = new WorkerClass(eventForm, selectedBusinessPartners, settings);

                    Thread thread = new Thread(entity.ExecuteUpdate);

                    thread.Start();
                }
                catch (Exception exception)
                {
                    Notification.MessageBox("Unexpected error: " + exception);
                }
            }
        }

        /// <summary>
        /// Collects the codes of rows whose Include is "Y", in grid order, each code once. For
        /// example, rows C1 "Y", C2 "N", C1 "Y" give [C1]. An empty table or no ticked row gives an
        /// empty list, which callers treat as nothing selected.
        /// </summary>
        private static List<string> GetSelectedBusinessPartners(B1Form eventForm)
        {
            List<string> selectedBusinessPartners = new List<string>();

            B1DataTable dataTable = eventForm.DataTables[DataTable.Result.Uid];

            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                if (dataTable.GetValueAsString(DataTable.Result.Columns.Include, i) == "Y")
                {
                    string currentCode = dataTable.GetValueAsString(DataTable.Result.Columns.Code, i);

                    // Contains makes the list unique. The search already uses DISTINCT, but the
                    // grid content can change before this runs.
                    if (!selectedBusinessPartners.Contains(currentCode))
                    {
                        selectedBusinessPartners.Add(currentCode);
                    }
                }
            }

            return selectedBusinessPartners;
        }

        /// <summary>
        /// Opens the form when its menu entry, whose UID equals FormType, is chosen. The base
        /// handler runs first for shared menu handling.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case FormType:
                    // Only the before-action phase opens the form, so one menu click opens exactly
                    // one form.
                    if (pVal.BeforeAction)
                    {
                        OpenForm();
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns a fresh instance of the form. GetFromXml loads the stored layout for FormType.
        /// Only when it returns null is the whole layout built in code here and saved with
        /// SaveToXML, so later openings skip the build. Any layout change made here takes effect
        /// only once the saved XML is rebuilt.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form eventForm = B1Form.GetFromXml(FormType);

            // The full build below is reached only when no stored layout for FormType exists.
            if (eventForm == null)
            {
                eventForm = new B1Form(LRF.Translation.BusinessPartnerMasterDataManager,
                                       FormType,
                                       BoFormBorderStyle.fbs_Sizable,
                                       945,
                                       540,
                                       false);

                #region UserDatasources
                // Every input is bound to a user data source created here. The UIDs and types must
                // match how Execute reads them: ValueAsInteger, ValueAsDouble or ValueAsString.
                eventForm.UserDatasources.Add(Userdatasource.ConditionName, BoDataType.dt_SHORT_TEXT, 50);
                eventForm.UserDatasources.Add(Userdatasource.ConditionSql, BoDataType.dt_LONG_TEXT, -1);
                eventForm.UserDatasources.Add(Userdatasource.SavedCondition, BoDataType.dt_SHORT_TEXT, 8);
                // One-character flags like this one hold "Y" or "N". Execute compares them with
                // "Y" exactly.
                eventForm.UserDatasources.Add(Userdatasource.UseTransactions, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionAllowPartialDeliveryOnSalesOrder, BoDataType.dt_SHORT_TEXT, 8);
                eventForm.UserDatasources.Add(Userdatasource.OptionAllowPartialDeliveryPerRow, BoDataType.dt_SHORT_TEXT, 8);
                eventForm.UserDatasources.Add(Userdatasource.OptionBlockDunningLetters, BoDataType.dt_SHORT_TEXT, 8);
                eventForm.UserDatasources.Add(Userdatasource.OptionBpChannelCode, BoDataType.dt_SHORT_TEXT, 15);
                eventForm.UserDatasources.Add(Userdatasource.OptionBpChannelCodeChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionCollectionAuthorization, BoDataType.dt_SHORT_TEXT, 8);
                // Sum-typed sources such as the limits are read with ValueAsDouble, and
                // ResetAllSettings writes 0 into them.
                eventForm.UserDatasources.Add(Userdatasource.OptionCommitmentLimit, BoDataType.dt_SUM);
                eventForm.UserDatasources.Add(Userdatasource.OptionCommitmentLimitChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionCreditLimit, BoDataType.dt_SUM);
                eventForm.UserDatasources.Add(Userdatasource.OptionCreditLimitChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionCurrency, BoDataType.dt_SHORT_TEXT, 8);
                // Long-number sources back integer combos and edit texts. Their values are read
                // with ValueAsInteger.
                eventForm.UserDatasources.Add(Userdatasource.OptionCustomerGroup, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.OptionDefaultPaymentMethodIn, BoDataType.dt_SHORT_TEXT, 15);
                eventForm.UserDatasources.Add(Userdatasource.OptionDefaultPaymentMethodOut, BoDataType.dt_SHORT_TEXT, 15);
                eventForm.UserDatasources.Add(Userdatasource.OptionDownPaymentClearingAcct, BoDataType.dt_SHORT_TEXT, 15);
                eventForm.UserDatasources.Add(Userdatasource.OptionDownPaymentClearingAcctChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionAccountReceivablePayable, BoDataType.dt_SHORT_TEXT, 15);
                eventForm.UserDatasources.Add(Userdatasource.OptionAccountReceivablePayableChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionDunningTerm, BoDataType.dt_SHORT_TEXT, 25);
                eventForm.UserDatasources.Add(Userdatasource.OptionFactoringIndicator, BoDataType.dt_SHORT_TEXT, 2);
                eventForm.UserDatasources.Add(Userdatasource.OptionInterestOnArrears, BoDataType.dt_PERCENT);
                eventForm.UserDatasources.Add(Userdatasource.OptionInterestOnArrearsChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionPaymentBlock, BoDataType.dt_SHORT_TEXT, 8);
                eventForm.UserDatasources.Add(Userdatasource.OptionPaymentTerms, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.OptionPricelist, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.OptionPriority, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.OptionProject, BoDataType.dt_SHORT_TEXT, 8);
                eventForm.UserDatasources.Add(Userdatasource.OptionSalesEmployee, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.OptionShippingType, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.OptionSinglePayment, BoDataType.dt_SHORT_TEXT, 8);
                eventForm.UserDatasources.Add(Userdatasource.OptionSupplierGroup, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.OptionTaxGroup, BoDataType.dt_SHORT_TEXT, 8);
                eventForm.UserDatasources.Add(Userdatasource.OptionTaxStatus, BoDataType.dt_SHORT_TEXT, 8);
                eventForm.UserDatasources.Add(Userdatasource.OptionTechnician, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.OptionTechnicianChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionTerritory, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.OptionTotalDiscount, BoDataType.dt_PERCENT);
                eventForm.UserDatasources.Add(Userdatasource.OptionTotalDiscountChange, BoDataType.dt_SHORT_TEXT, 1);
                // The type is stored as short text but read as an integer and set to -999, so its
                // combo keys must be numeric strings like "-999".
                eventForm.UserDatasources.Add(Userdatasource.OptionType, BoDataType.dt_SHORT_TEXT, 8);
                eventForm.UserDatasources.Add(Userdatasource.OptionDownPaymentAccount, BoDataType.dt_SHORT_TEXT, 15);
                eventForm.UserDatasources.Add(Userdatasource.OptionDownPaymentAccountChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionAssetsAccount, BoDataType.dt_SHORT_TEXT, 15);
                eventForm.UserDatasources.Add(Userdatasource.OptionAssetsAccountChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionBillOfExchangeAccountReceivable, BoDataType.dt_SHORT_TEXT, 15);
                eventForm.UserDatasources.Add(Userdatasource.OptionBillOfExchangeAccountReceivableChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionBillOfExchangeAccountPayable, BoDataType.dt_SHORT_TEXT, 15);
                eventForm.UserDatasources.Add(Userdatasource.OptionBillOfExchangeAccountPayableChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionBillOfExchangeOnCollection, BoDataType.dt_SHORT_TEXT, 15);
                eventForm.UserDatasources.Add(Userdatasource.OptionBillOfExchangeOnCollectionChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionBillOfExchangePresentation, BoDataType.dt_SHORT_TEXT, 15);
                eventForm.UserDatasources.Add(Userdatasource.OptionBillOfExchangePresentationChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionAssetsBillOfExchangeAccountPayable, BoDataType.dt_SHORT_TEXT, 15);
                eventForm.UserDatasources.Add(Userdatasource.OptionAssetsBillOfExchangeAccountPayableChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionBillOfExchangeDiscountedAccount, BoDataType.dt_SHORT_TEXT, 15);
                eventForm.UserDatasources.Add(Userdatasource.OptionBillOfExchangeDiscountedAccountChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionUnpaidBillOfExchangeAccount, BoDataType.dt_SHORT_TEXT, 15);
                eventForm.UserDatasources.Add(Userdatasource.OptionUnpaidBillOfExchangeAccountChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionDoubtfulDebtsAccount, BoDataType.dt_SHORT_TEXT, 15);
                eventForm.UserDatasources.Add(Userdatasource.OptionDoubtfulDebtsAccountChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionDomesticAccount, BoDataType.dt_SHORT_TEXT, 15);
                eventForm.UserDatasources.Add(Userdatasource.OptionDomesticAccountChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionForeignAccount, BoDataType.dt_SHORT_TEXT, 15);
                eventForm.UserDatasources.Add(Userdatasource.OptionForeignAccountChange, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.OptionLanguage, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.OptionActiveInactive, BoDataType.dt_LONG_NUMBER, 11);
                #endregion

                #region StaticTexts
                B1StaticText conditionSql = eventForm.StaticTexts.Add(StaticText.ConditionsSql, LRF.Translation.ConditionSql);

                B1StaticText conditionSaved = eventForm.StaticTexts.Add(StaticText.SavedConditions, LRF.Translation.SavedConditions);

                // Starts by showing zero partners. FindBusinessPartners rewrites the caption with
                // the row count after every search.
                B1StaticText status = eventForm.StaticTexts.Add(StaticText.Status, string.Format(LRF.Translation.BusinessPartnersShown, 0), 350);

                B1StaticText allowPartialDeliveryOnSalesOrderLabel = eventForm.StaticTexts.AddToPane(Panelevel.PaymentTerms, StaticText.OptionAllowPartialDeliveryOnSalesOrder, LRF.Translation.AllowPartialDeliveryOnSalesOrder, 200);

                B1StaticText allowPartialDeliveryPerRowLabel = eventForm.StaticTexts.AddToPane(Panelevel.PaymentTerms, StaticText.OptionAllowPartialDeliveryPerRow, LRF.Translation.AllowPartialDeliveryPerRow, 200);

                B1StaticText blockDunningLettersLabel = eventForm.StaticTexts.AddToPane(Panelevel.Accounting, StaticText.OptionBlockDunningLetters, LRF.Translation.BlockDunningLetters, 200);

                // Labels beside a Change checkbox are 179 wide. With the 20-wide checkbox and the
                // 1-point gap of PlaceRightTo that adds up to 200, the width of the plain labels.
                B1StaticText bpChannelCodeLabel = eventForm.StaticTexts.AddToPane(Panelevel.General, StaticText.OptionBpChannelCode, LRF.Translation.BpChannelCode, 179);

                B1StaticText collectionAuthorizationLabel = eventForm.StaticTexts.AddToPane(Panelevel.PaymentSystem, StaticText.OptionCollectionAuthorization, LRF.Translation.CollectionAuthorization, 200);

                B1StaticText commitmentLimitLabel = eventForm.StaticTexts.AddToPane(Panelevel.PaymentTerms, StaticText.OptionCommitmentLimit, LRF.Translation.CommitmentLimit, 179);

                B1StaticText creditLimitLabel = eventForm.StaticTexts.AddToPane(Panelevel.PaymentTerms, StaticText.OptionCreditLimit, LRF.Translation.CreditLimit, 179);

                B1StaticText currencyLabel = eventForm.StaticTexts.AddToPane(Panelevel.Header, StaticText.OptionCurrency, SboTranslation.Currency, 200);

                B1StaticText customerGroupLabel = eventForm.StaticTexts.AddToPane(Panelevel.Header, StaticText.OptionCustomerGroup, LRF.Translation.CustomerGroup, 200);

                B1StaticText defaultPaymentMethodInLabel = eventForm.StaticTexts.AddToPane(Panelevel.PaymentSystem, StaticText.OptionDefaultPaymentMethodIn, LRF.Translation.DefaultPaymentMethodIn, 200);

                B1StaticText defaultPaymentMethodOutLabel = eventForm.StaticTexts.AddToPane(Panelevel.PaymentSystem, StaticText.OptionDefaultPaymentMethodOut, LRF.Translation.DefaultPaymentMethodOut, 200);

                B1StaticText downPaymentClearingAcctLabel = eventForm.StaticTexts.AddToPane(Panelevel.Accounting, StaticText.OptionDownPaymentClearingAcct, LRF.Translation.DownPaymentClearingAcct, 179);

                B1StaticText accountReceivablePayableLabel = eventForm.StaticTexts.AddToPane(Panelevel.Accounting, StaticText.OptionAccountReceivablePayable, LRF.Translation.AccountsReceivablePayable, 179);

                B1StaticText dunningTermLabel = eventForm.StaticTexts.AddToPane(Panelevel.PaymentTerms, StaticText.OptionDunningTerm, SboTranslation.DunningTerm, 200);

                B1StaticText factoringIndicatorLabel = eventForm.StaticTexts.AddToPane(Panelevel.General, StaticText.OptionFactoringIndicator, LRF.Translation.FactoringIndicator, 200);

                B1StaticText interestOnArrearsLabel = eventForm.StaticTexts.AddToPane(Panelevel.PaymentTerms, StaticText.OptionInterestOnArrears, LRF.Translation.InterestOnArrearsProcentage, 179);

                B1StaticText paymentTermsLabel = eventForm.StaticTexts.AddToPane(Panelevel.PaymentTerms, StaticText.OptionPaymentTerms, SboTranslation.PaymentTerms, 200);

                B1StaticText pricelistLabel = eventForm.StaticTexts.AddToPane(Panelevel.PaymentTerms, StaticText.OptionPricelist, SboTranslation.PriceList, 200);

                B1StaticText priorityLabel = eventForm.StaticTexts.AddToPane(Panelevel.PaymentTerms, StaticText.OptionPriority, LRF.Translation.Priority, 200);

                B1StaticText projectLabel = eventForm.StaticTexts.AddToPane(Panelevel.General, StaticText.OptionProject, SboTranslation.Project, 200);

                B1StaticText salesEmployeeLabel = eventForm.StaticTexts.AddToPane(Panelevel.General, StaticText.OptionSalesEmployee, SboTranslation.SalesEmployee, 200);

                B1StaticText shippingTypeLabel = eventForm.StaticTexts.AddToPane(Panelevel.General, StaticText.OptionShippingType, SboTranslation.ShippingType, 200);

                B1StaticText singlePaymentLabel = eventForm.StaticTexts.AddToPane(Panelevel.PaymentSystem, StaticText.OptionSinglePayment, LRF.Translation.SinglePayment, 200);

                B1StaticText supplierGroupLabel = eventForm.StaticTexts.AddToPane(Panelevel.Header, StaticText.OptionSupplierGroup, LRF.Translation.SupplierGroup, 200);

                B1StaticText taxGroupLabel = eventForm.StaticTexts.AddToPane(Panelevel.Accounting, StaticText.OptionTaxGroup, LRF.Translation.TaxGroup, 200);

                B1StaticText taxStatusLabel = eventForm.StaticTexts.AddToPane(Panelevel.Accounting, StaticText.OptionTaxStatus, LRF.Translation.TaxStatus, 200);

                B1StaticText technicianLabel = eventForm.StaticTexts.AddToPane(Panelevel.General, StaticText.OptionTechnician, LRF.Translation.Technician, 179);

                B1StaticText territoryLabel = eventForm.StaticTexts.AddToPane(Panelevel.General, StaticText.OptionTerritory, LRF.Translation.Territory, 200);               

                B1StaticText totalDiscountLabel = eventForm.StaticTexts.AddToPane(Panelevel.PaymentTerms, StaticText.OptionTotalDiscount, SboTranslation.TotalDiscount, 179);

                B1StaticText bpTypeLabel = eventForm.StaticTexts.AddToPane(Panelevel.Header, StaticText.OptionType, SboTranslation.BpType, 200);

                B1StaticText languageLabel = eventForm.StaticTexts.AddToPane(Panelevel.General, StaticText.OptionLanguage, SboTranslation.Language, 200);

                B1StaticText activeInactiveLabel = eventForm.StaticTexts.AddToPane(Panelevel.General, StaticText.OptionActiveInactive, LRF.Translation.ActiveInactive, 200);

                
                B1StaticText downPaymentAccountLabel = eventForm.StaticTexts.AddToPane(Panelevel.Accounting, StaticText.OptionDownPaymentAccount, LRF.Translation.OptionDownPaymentAccount, 179);
                B1StaticText assetsAccountLabel = eventForm.StaticTexts.AddToPane(Panelevel.Accounting, StaticText.OptionAssetsAccount, LRF.Translation.OptionAssetsAccount, 179);
                B1StaticText billOfExchangeAccountReceivableLabel = eventForm.StaticTexts.AddToPane(Panelevel.Accounting, StaticText.OptionBillOfExchangeAccountReceivable, LRF.Translation.OptionBillOfExchangeAccountReceivable, 179);
                B1StaticText billOfExchangeAccountPayableLabel = eventForm.StaticTexts.AddToPane(Panelevel.Accounting, StaticText.OptionBillOfExchangeAccountPayable, LRF.Translation.OptionBillOfExchangeAccountPayable, 179);
                B1StaticText billOfExchangeOnCollectionLabel = eventForm.StaticTexts.AddToPane(Panelevel.Accounting, StaticText.OptionBillOfExchangeOnCollection, LRF.Translation.OptionBillOfExchangeOnCollection, 179);
                B1StaticText billOfExchangePresentationLabel = eventForm.StaticTexts.AddToPane(Panelevel.Accounting, StaticText.OptionBillOfExchangePresentation, LRF.Translation.OptionBillOfExchangePresentation, 179);
                B1StaticText assetsBillOfExchangeAccountPayableLabel = eventForm.StaticTexts.AddToPane(Panelevel.Accounting, StaticText.OptionAssetsBillOfExchangeAccountPayable, LRF.Translation.OptionAssetsBillOfExchangeAccountPayable, 179);
                B1StaticText billOfExchangeDiscountedAccountLabel = eventForm.StaticTexts.AddToPane(Panelevel.Accounting, StaticText.OptionBillOfExchangeDiscountedAccount, LRF.Translation.OptionBillOfExchangeDiscountedAccount, 179);
                B1StaticText unpaidBillOfExchangeAccountLabel = eventForm.StaticTexts.AddToPane(Panelevel.Accounting, StaticText.OptionUnpaidBillOfExchangeAccount, LRF.Translation.OptionUnpaidBillOfExchangeAccount, 179);
                B1StaticText doubtfulDebtsAccountLabel = eventForm.StaticTexts.AddToPane(Panelevel.Accounting, StaticText.OptionDoubtfulDebtsAccount, LRF.Translation.OptionDoubtfulDebtsAccount, 179);
                B1StaticText domesticAccountLabel = eventForm.StaticTexts.AddToPane(Panelevel.Accounting, StaticText.OptionDomesticAccount, LRF.Translation.OptionDomesticAccount, 179);
                B1StaticText foreignAccountLabel = eventForm.StaticTexts.AddToPane(Panelevel.Accounting, StaticText.OptionForeignAccount, LRF.Translation.OptionForeignAccount, 179);
                #endregion

                #region Combobox
                // The first argument true and the data source UID bind each combo to its user data
                // source. The Option combos also go onto one pane each.
                B1ComboBox savedCondition = eventForm.ComboBoxes.Add(Combobox.SavedCondition, true, Userdatasource.SavedCondition, 300);

                B1ComboBox optionAllowPartialDeliveryOnSalesOrder = eventForm.ComboBoxes.AddToPane(Panelevel.PaymentTerms, Combobox.OptionAllowPartialDeliveryOnSalesOrder, true, Userdatasource.OptionAllowPartialDeliveryOnSalesOrder, 250);
                B1ComboBox optionAllowPartialDeliveryPerRow = eventForm.ComboBoxes.AddToPane(Panelevel.PaymentTerms, Combobox.OptionAllowPartialDeliveryPerRow, true, Userdatasource.OptionAllowPartialDeliveryPerRow, 250);
                B1ComboBox optionBlockDunningLetters = eventForm.ComboBoxes.AddToPane(Panelevel.Accounting, Combobox.OptionBlockDunningLetters, true, Userdatasource.OptionBlockDunningLetters, 250);
                B1ComboBox optionCollectionAuthorization = eventForm.ComboBoxes.AddToPane(Panelevel.PaymentSystem, Combobox.OptionCollectionAuthorization, true, Userdatasource.OptionCollectionAuthorization, 250);
                B1ComboBox optionCurrency = eventForm.ComboBoxes.AddToPane(Panelevel.Header, Combobox.OptionCurrency, true, Userdatasource.OptionCurrency, 250);
                B1ComboBox optionCustomerGroup = eventForm.ComboBoxes.AddToPane(Panelevel.Header, Combobox.OptionCustomerGroup, true, Userdatasource.OptionCustomerGroup, 250);
                B1ComboBox optionDefaultPaymentMethodIn = eventForm.ComboBoxes.AddToPane(Panelevel.PaymentSystem, Combobox.OptionDefaultPaymentMethodIn, true, Userdatasource.OptionDefaultPaymentMethodIn, 250);
                B1ComboBox optionDefaultPaymentMethodOut = eventForm.ComboBoxes.AddToPane(Panelevel.PaymentSystem, Combobox.OptionDefaultPaymentMethodOut, true, Userdatasource.OptionDefaultPaymentMethodOut, 250);
                B1ComboBox optionDunningTerm = eventForm.ComboBoxes.AddToPane(Panelevel.PaymentTerms, Combobox.OptionDunningTerm, true, Userdatasource.OptionDunningTerm, 250);
                B1ComboBox optionFactoringIndicator = eventForm.ComboBoxes.AddToPane(Panelevel.General, Combobox.OptionFactoringIndicator, true, Userdatasource.OptionFactoringIndicator, 250);
                B1ComboBox optionPaymentTerms = eventForm.ComboBoxes.AddToPane(Panelevel.PaymentTerms, Combobox.OptionPaymentTerms, true, Userdatasource.OptionPaymentTerms, 250);
                B1ComboBox optionPricelist = eventForm.ComboBoxes.AddToPane(Panelevel.PaymentTerms, Combobox.OptionPricelist, true, Userdatasource.OptionPricelist, 250);
                B1ComboBox optionPriority = eventForm.ComboBoxes.AddToPane(Panelevel.PaymentTerms, Combobox.OptionPriority, true, Userdatasource.OptionPriority, 250);
                B1ComboBox optionProject = eventForm.ComboBoxes.AddToPane(Panelevel.General, Combobox.OptionProject, true, Userdatasource.OptionProject, 250);
                B1ComboBox optionSalesEmployee = eventForm.ComboBoxes.AddToPane(Panelevel.General, Combobox.OptionSalesEmployee, true, Userdatasource.OptionSalesEmployee, 250);
                B1ComboBox optionShippingType = eventForm.ComboBoxes.AddToPane(Panelevel.General, Combobox.OptionShippingType, true, Userdatasource.OptionShippingType, 250);
                B1ComboBox optionSinglePayment = eventForm.ComboBoxes.AddToPane(Panelevel.PaymentSystem, Combobox.OptionSinglePayment, true, Userdatasource.OptionSinglePayment, 250);
                B1ComboBox optionSupplierGroup = eventForm.ComboBoxes.AddToPane(Panelevel.Header, Combobox.OptionSupplierGroup, true, Userdatasource.OptionSupplierGroup, 250);
                B1ComboBox optionTaxGroup = eventForm.ComboBoxes.AddToPane(Panelevel.Accounting, Combobox.OptionTaxGroup, true, Userdatasource.OptionTaxGroup, 250);
                B1ComboBox optionTaxStatus = eventForm.ComboBoxes.AddToPane(Panelevel.Accounting, Combobox.OptionTaxStatus, true, Userdatasource.OptionTaxStatus, 250);
                B1ComboBox optionTerritory = eventForm.ComboBoxes.AddToPane(Panelevel.General, Combobox.OptionTerritory, true, Userdatasource.OptionTerritory, 250);
                B1ComboBox optionType = eventForm.ComboBoxes.AddToPane(Panelevel.Header, Combobox.OptionType, true, Userdatasource.OptionType, 250);
                B1ComboBox optionLanguage = eventForm.ComboBoxes.AddToPane(Panelevel.General, Combobox.OptionLanguage, true, Userdatasource.OptionLanguage, 250);
                B1ComboBox optionActiveInactive = eventForm.ComboBoxes.AddToPane(Panelevel.General, Combobox.OptionActiveInactive, true, Userdatasource.OptionActiveInactive, 250);
                #endregion

                #region EditText
                // The name and SQL edits are bound to the data sources that the saved-condition
                // handlers fill and clear.
                B1EditText conditionName = eventForm.EditTexts.Add(Edittext.ConditionName, LRF.Translation.ConditionName, Userdatasource.ConditionName, 330);

                B1EditText conditionSqlText = eventForm.EditTexts.Add(Edittext.ConditionSql, LRF.Translation.ConditionSql, Userdatasource.ConditionSql, 645);

                B1EditText optionBpChannelCode = eventForm.EditTexts.AddToPane(Panelevel.General, Edittext.OptionBpChannelCode, LRF.Translation.BpChannelCode, Userdatasource.OptionBpChannelCode, 250);

                B1EditText optionCommitmentLimit = eventForm.EditTexts.AddToPane(Panelevel.PaymentTerms, Edittext.OptionCommitmentLimit, LRF.Translation.CommitmentLimit, Userdatasource.OptionCommitmentLimit, 250);

                B1EditText optionCreditLimit = eventForm.EditTexts.AddToPane(Panelevel.PaymentTerms, Edittext.OptionCreditLimit, LRF.Translation.CreditLimit, Userdatasource.OptionCreditLimit, 250);

                B1EditText optionDownPaymentClearingAcct = eventForm.EditTexts.AddToPane(Panelevel.Accounting, Edittext.OptionDownPaymentClearingAcct, LRF.Translation.DownPaymentClearingAcct, Userdatasource.OptionDownPaymentClearingAcct, 250);

                B1EditText optionAccountReceivablePayable = eventForm.EditTexts.AddToPane(Panelevel.Accounting, Edittext.OptionAccountReceivablePayable, LRF.Translation.AccountsReceivablePayable, Userdatasource.OptionAccountReceivablePayable, 250);

                B1EditText optionInterestOnArrears = eventForm.EditTexts.AddToPane(Panelevel.PaymentTerms, Edittext.OptionInterestOnArrears, LRF.Translation.InterestOnArrearsProcentage, Userdatasource.OptionInterestOnArrears, 250);

                B1EditText optionTechnician = eventForm.EditTexts.AddToPane(Panelevel.General, Edittext.OptionTechnician, LRF.Translation.Technician, Userdatasource.OptionTechnician, 250);
                // SuppressZeros keeps the technician edit blank when its number is 0, the value
                // ResetAllSettings writes.
                optionTechnician.SuppressZeros = true;

                B1EditText optionTotalDiscount = eventForm.EditTexts.AddToPane(Panelevel.PaymentTerms, Edittext.OptionTotalDiscount, SboTranslation.TotalDiscount, Userdatasource.OptionTotalDiscount, 250);


                B1EditText optionDownPaymentAccount = eventForm.EditTexts.AddToPane(Panelevel.Accounting, Edittext.OptionDownPaymentAccount, LRF.Translation.OptionDownPaymentAccount, Userdatasource.OptionDownPaymentAccount, 250);
                B1EditText optionAssetsAccount = eventForm.EditTexts.AddToPane(Panelevel.Accounting, Edittext.OptionAssetsAccount, LRF.Translation.OptionAssetsAccount, Userdatasource.OptionAssetsAccount, 250);
                B1EditText optionBillOfExchangeAccountReceivable = eventForm.EditTexts.AddToPane(Panelevel.Accounting, Edittext.OptionBillOfExchangeAccountReceivable, LRF.Translation.OptionBillOfExchangeAccountReceivable, Userdatasource.OptionBillOfExchangeAccountReceivable, 250);
                B1EditText optionBillOfExchangeAccountPayable = eventForm.EditTexts.AddToPane(Panelevel.Accounting, Edittext.OptionBillOfExchangeAccountPayable, LRF.Translation.OptionBillOfExchangeAccountPayable, Userdatasource.OptionBillOfExchangeAccountPayable, 250);
                B1EditText optionBillOfExchangeOnCollection = eventForm.EditTexts.AddToPane(Panelevel.Accounting, Edittext.OptionBillOfExchangeOnCollection, LRF.Translation.OptionBillOfExchangeOnCollection, Userdatasource.OptionBillOfExchangeOnCollection, 250);
                B1EditText optionBillOfExchangePresentation = eventForm.EditTexts.AddToPane(Panelevel.Accounting, Edittext.OptionBillOfExchangePresentation, LRF.Translation.OptionBillOfExchangePresentation, Userdatasource.OptionBillOfExchangePresentation, 250);
                B1EditText optionAssetsBillOfExchangeAccountPayable = eventForm.EditTexts.AddToPane(Panelevel.Accounting, Edittext.OptionAssetsBillOfExchangeAccountPayable, LRF.Translation.OptionAssetsBillOfExchangeAccountPayable, Userdatasource.OptionAssetsBillOfExchangeAccountPayable, 250);
                B1EditText optionBillOfExchangeDiscountedAccount = eventForm.EditTexts.AddToPane(Panelevel.Accounting, Edittext.OptionBillOfExchangeDiscountedAccount, LRF.Translation.OptionBillOfExchangeDiscountedAccount, Userdatasource.OptionBillOfExchangeDiscountedAccount, 250);
                B1EditText optionUnpaidBillOfExchangeAccount = eventForm.EditTexts.AddToPane(Panelevel.Accounting, Edittext.OptionUnpaidBillOfExchangeAccount, LRF.Translation.OptionUnpaidBillOfExchangeAccount, Userdatasource.OptionUnpaidBillOfExchangeAccount, 250);
                B1EditText optionDoubtfulDebtsAccount = eventForm.EditTexts.AddToPane(Panelevel.Accounting, Edittext.OptionDoubtfulDebtsAccount, LRF.Translation.OptionDoubtfulDebtsAccount, Userdatasource.OptionDoubtfulDebtsAccount, 250);
                B1EditText optionDomesticAccount = eventForm.EditTexts.AddToPane(Panelevel.Accounting, Edittext.OptionDomesticAccount, LRF.Translation.OptionDomesticAccount, Userdatasource.OptionDomesticAccount, 250);
                B1EditText optionForeignAccount = eventForm.EditTexts.AddToPane(Panelevel.Accounting, Edittext.OptionForeignAccount, LRF.Translation.OptionForeignAccount, Userdatasource.OptionForeignAccount, 250);
                #endregion

                #region CheckBox
                // Ticking this box sets the UseTransactions data source to "Y", which both the
                // update and the delete pass to the controller.
                B1CheckBox useTransactions = eventForm.CheckBoxes.Add(Checkbox.UseTransactions, LRF.Translation.UseTransactionsRollbackIfOneOrMoreFails, Userdatasource.UseTransactions, 300);

                // Change boxes have no caption. They stand in front of their edit text and take
                // their meaning from the label before them.
                B1CheckBox optionBpChannelCodeChange = eventForm.CheckBoxes.AddToPane(Panelevel.General, Checkbox.OptionBpChannelCodeChange, string.Empty, Userdatasource.OptionBpChannelCodeChange, 20);
                B1CheckBox optionTechnicianChange = eventForm.CheckBoxes.AddToPane(Panelevel.General, Checkbox.OptionTechnicanChange, string.Empty, Userdatasource.OptionTechnicianChange, 20);
                B1CheckBox optionInterestOnArrearsChange = eventForm.CheckBoxes.AddToPane(Panelevel.PaymentTerms, Checkbox.OptionInterestOnArrearsChange, string.Empty, Userdatasource.OptionInterestOnArrearsChange, 20);
                B1CheckBox optionCommitmentLimitChange = eventForm.CheckBoxes.AddToPane(Panelevel.PaymentTerms, Checkbox.OptionCommitmentLimitChange, string.Empty, Userdatasource.OptionCommitmentLimitChange, 20);
                B1CheckBox optionCreditLimitChange = eventForm.CheckBoxes.AddToPane(Panelevel.PaymentTerms, Checkbox.OptionCreditLimitChange, string.Empty, Userdatasource.OptionCreditLimitChange, 20);
                B1CheckBox optionTotalDiscountChange = eventForm.CheckBoxes.AddToPane(Panelevel.PaymentTerms, Checkbox.OptionTotalDiscountChange, string.Empty, Userdatasource.OptionTotalDiscountChange, 20);
                B1CheckBox optionDownPaymentClearingAcctChange = eventForm.CheckBoxes.AddToPane(Panelevel.Accounting, Checkbox.OptionDownPaymentClearingAcctChange, string.Empty, Userdatasource.OptionDownPaymentClearingAcctChange, 20);
                B1CheckBox optionAccountReceivablePayableChange = eventForm.CheckBoxes.AddToPane(Panelevel.Accounting, Checkbox.OptionAccountReceivablePayableChange, string.Empty, Userdatasource.OptionAccountReceivablePayableChange, 20);

                B1CheckBox optionDownPaymentAccountChange = eventForm.CheckBoxes.AddToPane(Panelevel.Accounting, Checkbox.OptionDownPaymentAccountChange, string.Empty, Userdatasource.OptionDownPaymentAccountChange, 20);
                B1CheckBox optionAssetsAccountChange = eventForm.CheckBoxes.AddToPane(Panelevel.Accounting, Checkbox.OptionAssetsAccountChange, string.Empty, Userdatasource.OptionAssetsAccountChange, 20);
                B1CheckBox optionBillOfExchangeAccountReceivableChange = eventForm.CheckBoxes.AddToPane(Panelevel.Accounting, Checkbox.OptionBillOfExchangeAccountReceivableChange, string.Empty, Userdatasource.OptionBillOfExchangeAccountReceivableChange, 20);
                B1CheckBox optionBillOfExchangeAccountPayableChange = eventForm.CheckBoxes.AddToPane(Panelevel.Accounting, Checkbox.OptionBillOfExchangeAccountPayableChange, string.Empty, Userdatasource.OptionBillOfExchangeAccountPayableChange, 20);
                B1CheckBox optionBillOfExchangeOnCollectionChange = eventForm.CheckBoxes.AddToPane(Panelevel.Accounting, Checkbox.OptionBillOfExchangeOnCollectionChange, string.Empty, Userdatasource.OptionBillOfExchangeOnCollectionChange, 20);
                B1CheckBox optionBillOfExchangePresentationChange = eventForm.CheckBoxes.AddToPane(Panelevel.Accounting, Checkbox.OptionBillOfExchangePresentationChange, string.Empty, Userdatasource.OptionBillOfExchangePresentationChange, 20);
                B1CheckBox optionAssetsBillOfExchangeAccountPayableChange = eventForm.CheckBoxes.AddToPane(Panelevel.Accounting, Checkbox.OptionAssetsBillOfExchangeAccountPayableChange, string.Empty, Userdatasource.OptionAssetsBillOfExchangeAccountPayableChange, 20);
                B1CheckBox optionBillOfExchangeDiscountedAccountChange = eventForm.CheckBoxes.AddToPane(Panelevel.Accounting, Checkbox.OptionBillOfExchangeDiscountedAccountChange, string.Empty, Userdatasource.OptionBillOfExchangeDiscountedAccountChange, 20);
                B1CheckBox optionUnpaidBillOfExchangeAccountChange = eventForm.CheckBoxes.AddToPane(Panelevel.Accounting, Checkbox.OptionUnpaidBillOfExchangeAccountChange, string.Empty, Userdatasource.OptionUnpaidBillOfExchangeAccountChange, 20);
                B1CheckBox optionDoubtfulDebtsAccountChange = eventForm.CheckBoxes.AddToPane(Panelevel.Accounting, Checkbox.OptionDoubtfulDebtsAccountChange, string.Empty, Userdatasource.OptionDoubtfulDebtsAccountChange, 20);
                B1CheckBox optionDomesticAccountChange = eventForm.CheckBoxes.AddToPane(Panelevel.Accounting, Checkbox.OptionDomesticAccountChange, string.Empty, Userdatasource.OptionDomesticAccountChange, 20);
                B1CheckBox optionForeignAccountChange = eventForm.CheckBoxes.AddToPane(Panelevel.Accounting, Checkbox.OptionForeignAccountChange, string.Empty, Userdatasource.OptionForeignAccountChange, 20);
                #endregion

                #region Buttons
                // The two numbers give each button's width and height.
                B1Button saveCondition = eventForm.Buttons.Add(Button.SaveCondition, LRF.Translation.SaveCondition, 80, 14);

                B1Button find = eventForm.Buttons.Add(Button.Find, "&" + SboTranslation.Find, 60, 30);

                B1Button deleteCondition = eventForm.Buttons.Add(Button.DeleteCondition, LRF.Translation.DeleteCondition, 80, 14);

                B1Button optionYesToAllProperties = eventForm.Buttons.AddToPane(Panelevel.Properties, Button.YesToAllProperties, LRF.Translation.AllYes);

                B1Button optionNoToAllProperties = eventForm.Buttons.AddToPane(Panelevel.Properties, Button.NoToAllProperties, LRF.Translation.AllNo);

                B1Button optionIgnoreToAllProperties = eventForm.Buttons.AddToPane(Panelevel.Properties, Button.IgnoreToAllProperties, LRF.Translation.AllIgnore);

                B1Button deleteSelectedBusinessPartners = eventForm.Buttons.AddToPane(Panelevel.Special, Button.DeleteSelectedBusinessPartners, LRF.Translation.DeleteSelectedBusinessPartners, 475);

                // Placed at the bottom right, away from the option panes, and protected by a
                // confirmation prompt in EventItem.
                eventForm.Buttons.AddBottomRight(Button.ResetAllSettings, LRF.Translation.ResetAllSelectedSettings, 200);
                #endregion

                // Execute is created as the form's OK-position button, but EventItem handles its
                // press.
                eventForm.Buttons.AddOk(Button.Execute, LRF.Translation.Execute);

                eventForm.Buttons.AddCancel();

                #region DataTables
                // The Result table is created with the same four columns that the search query
                // returns under the same aliases, so the grid has columns before the first search.
                B1DataTable result = eventForm.DataTables.Add(DataTable.Result.Uid);

                // One character is enough for "Y" or "N" in the Include column and for the type
                // letter.
                result.Columns.Add(DataTable.Result.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);

                result.Columns.Add(DataTable.Result.Columns.Code, BoFieldsType.ft_AlphaNumeric, 15);

                result.Columns.Add(DataTable.Result.Columns.Name, BoFieldsType.ft_AlphaNumeric, 100);

                result.Columns.Add(DataTable.Result.Columns.Type, BoFieldsType.ft_AlphaNumeric, 1);

                B1DataTable properties = eventForm.DataTables.Add(DataTable.Properties.Uid);

                properties.Columns.Add(DataTable.Properties.Columns.Property, BoFieldsType.ft_Integer, 11);

                properties.Columns.Add(DataTable.Properties.Columns.PropertyName, BoFieldsType.ft_AlphaNumeric, 50);

                // Value is alphanumeric but holds the integer keys of its combo, such as "-999".
                // Execute reads it back with GetValueAsInteger.
                properties.Columns.Add(DataTable.Properties.Columns.Value, BoFieldsType.ft_AlphaNumeric, 8);

                // Column order here decides the grid's column order. FormatUdfGrid later hides the
                // technical ones.
                B1DataTable udt = eventForm.DataTables.Add(DataTable.Udf.Uid);

                udt.Columns.Add(DataTable.Udf.Columns.UdfAlias, BoFieldsType.ft_AlphaNumeric, 20);

                udt.Columns.Add(DataTable.Udf.Columns.UdfDescription, BoFieldsType.ft_AlphaNumeric, 100);

                udt.Columns.Add(DataTable.Udf.Columns.UdfChange, BoFieldsType.ft_AlphaNumeric, 1);

                udt.Columns.Add(DataTable.Udf.Columns.Value, BoFieldsType.ft_AlphaNumeric, 100);

                udt.Columns.Add(DataTable.Udf.Columns.Table, BoFieldsType.ft_AlphaNumeric, 20);

                udt.Columns.Add(DataTable.Udf.Columns.UdfEditType, BoFieldsType.ft_AlphaNumeric, 20);

                udt.Columns.Add(DataTable.Udf.Columns.UdfId, BoFieldsType.ft_Integer, 11);

                udt.Columns.Add(DataTable.Udf.Columns.UdfLinkedTable, BoFieldsType.ft_AlphaNumeric, 20);

                udt.Columns.Add(DataTable.Udf.Columns.UdfSizeId, BoFieldsType.ft_Integer, 11);

                udt.Columns.Add(DataTable.Udf.Columns.UdfType, BoFieldsType.ft_AlphaNumeric, 20);
                #endregion

                #region Grids
                // ms_None turns off row selection in every grid. Selection in the result grid is
                // done only through the Include checkbox column.
                B1Grid gridResult = eventForm.Grids.Add(Grid.Result, result, 400, 415, BoMatrixSelect.ms_None);

                B1Grid gridProperties = eventForm.Grids.AddToPane(Panelevel.Properties, Grid.Properties, properties, 400, 390, BoMatrixSelect.ms_None);

                B1Grid gridUdfs = eventForm.Grids.AddToPane(Panelevel.Udf, Grid.Udf, udt, 475, 390, BoMatrixSelect.ms_None);
                #endregion

                #region Folders
                // Maps each pane level to its tab caption. Every key becomes the suffix of a
                // folder UID, so the keys must stay equal to the Panelevel constants.
                Dictionary<int, string> folders = new Dictionary<int, string>
                {
                    {Panelevel.Header, LRF.Translation.Header},

                    {Panelevel.General, SboTranslation.General},

                    {Panelevel.PaymentTerms, SboTranslation.PaymentTerms},

                    {Panelevel.PaymentSystem, LRF.Translation.PaymentSystem},

                    {Panelevel.Accounting, LRF.Translation.Accounting},

                    {Panelevel.Properties, SboTranslation.Properties},

                    {Panelevel.Udf, SboTranslation.Udf},

                    {Panelevel.Special, LRF.Translation.Special}
                };

                // Creates one folder tab per entry, named prefix, underscore and key.
                eventForm.Folders.AddRangeEx(Folder.Prefix, folders, 500, 400, 410, 50);
                #endregion

                #region Items Placement
                // The header row starts at the top-left corner. Everything else is placed relative
                // to it, so moving this label moves the whole header block.
                conditionSaved.Move(5, 5);

                savedCondition.PlaceRightTo(conditionSaved);

                conditionName.PlaceRightTo(savedCondition);

                saveCondition.PlaceRightTo(conditionName);

                conditionSql.PlaceBelow(conditionSaved);

                conditionSqlText.PlaceRightTo(conditionSql);

                deleteCondition.PlaceBelow(saveCondition);

                find.PlaceRightTo(saveCondition);

                status.PlaceBelow(conditionSql, 10);

                gridResult.PlaceBelow(status);

                // Places the transactions checkbox beside the cancel button, item "2".
                useTransactions.PlaceRightTo("2");

                const int distanceFromEdge = 15;

                const int topDistance = 5;

                // Every pane's first label is moved to the same spot, 420 by 75, because panes
                // share one area and only one is shown at a time.
                bpTypeLabel.Move(420, 75);

                // Lays out label and control pairs from the moved first label, using the edge and
                // top spacing declared above.
                eventForm.PlaceItems(2, true, distanceFromEdge, topDistance,
                                     bpTypeLabel,
                                     optionType,
                                     customerGroupLabel,
                                     optionCustomerGroup,
                                     supplierGroupLabel,
                                     optionSupplierGroup,
                                     currencyLabel,
                                     optionCurrency);

                shippingTypeLabel.Move(420, 75);

                eventForm.PlaceItems(2, true, distanceFromEdge, topDistance,
                                     shippingTypeLabel,
                                     optionShippingType,
                                     projectLabel,
                                     optionProject,
                                     salesEmployeeLabel,
                                     optionSalesEmployee,
                                     territoryLabel,
                                     optionTerritory,
                                     bpChannelCodeLabel,
                                     optionBpChannelCodeChange,
                                     technicianLabel,
                                     optionTechnicianChange,
                                     factoringIndicatorLabel,
                                     optionFactoringIndicator,
                                     languageLabel,
                                     optionLanguage,
                                     activeInactiveLabel,
                                     optionActiveInactive);

                // Where a pair was laid out with the Change checkbox as its control, the edit text
                // is added to the right of that checkbox afterwards.
                optionBpChannelCode.PlaceRightTo(optionBpChannelCodeChange, 1);
                
                optionTechnician.PlaceRightTo(optionTechnicianChange, 1);

                paymentTermsLabel.Move(420, 75);

                eventForm.PlaceItems(2, true, distanceFromEdge, topDistance,
                                     paymentTermsLabel,
                                     optionPaymentTerms,
                                     interestOnArrearsLabel,
                                     optionInterestOnArrearsChange,
                                     pricelistLabel,
                                     optionPricelist,
                                     totalDiscountLabel,
                                     optionTotalDiscountChange,
                                     creditLimitLabel,
                                     optionCreditLimitChange,
                                     commitmentLimitLabel,
                                     optionCommitmentLimitChange,
                                     dunningTermLabel,
                                     optionDunningTerm,
                                     priorityLabel,
                                     optionPriority,
                                     allowPartialDeliveryOnSalesOrderLabel,
                                     optionAllowPartialDeliveryOnSalesOrder,
                                     allowPartialDeliveryPerRowLabel,
                                     optionAllowPartialDeliveryPerRow);

                // The same checkbox-then-edit placement for the four numeric payment term values.
                optionInterestOnArrears.PlaceRightTo(optionInterestOnArrearsChange, 1);

                optionTotalDiscount.PlaceRightTo(optionTotalDiscountChange, 1);

                optionCreditLimit.PlaceRightTo(optionCreditLimitChange, 1);

                optionCommitmentLimit.PlaceRightTo(optionCommitmentLimitChange, 1);

                singlePaymentLabel.Move(420, 75);
                
                eventForm.PlaceItems(2, true, distanceFromEdge, topDistance,
                                     singlePaymentLabel,
                                     optionSinglePayment,
                                     collectionAuthorizationLabel,
                                     optionCollectionAuthorization,
                                     defaultPaymentMethodInLabel,
                                     optionDefaultPaymentMethodIn,
                                     defaultPaymentMethodOutLabel,
                                     optionDefaultPaymentMethodOut);

                blockDunningLettersLabel.Move(420, 75);

                eventForm.PlaceItems(2, true, distanceFromEdge, topDistance,
                                     blockDunningLettersLabel,
                                     optionBlockDunningLetters,
                                     downPaymentClearingAcctLabel,
                                     optionDownPaymentClearingAcctChange,
                                     accountReceivablePayableLabel,
                                     optionAccountReceivablePayableChange,
                                     downPaymentAccountLabel,
                                     optionDownPaymentAccountChange,
                                     assetsAccountLabel,
                                     optionAssetsAccountChange,
                                     billOfExchangeAccountReceivableLabel,
                                     optionBillOfExchangeAccountReceivableChange,
                                     billOfExchangeAccountPayableLabel,
                                     optionBillOfExchangeAccountPayableChange,
                                     billOfExchangeOnCollectionLabel,
                                     optionBillOfExchangeOnCollectionChange,
                                     billOfExchangePresentationLabel,
                                     optionBillOfExchangePresentationChange,
                                     assetsBillOfExchangeAccountPayableLabel,
                                     optionAssetsBillOfExchangeAccountPayableChange,
                                     billOfExchangeDiscountedAccountLabel,
                                     optionBillOfExchangeDiscountedAccountChange,
                                     unpaidBillOfExchangeAccountLabel,
                                     optionUnpaidBillOfExchangeAccountChange,
                                     doubtfulDebtsAccountLabel,
                                     optionDoubtfulDebtsAccountChange,
                                     domesticAccountLabel,
                                     optionDomesticAccountChange,
                                     foreignAccountLabel,
                                     optionForeignAccountChange,
                                     taxStatusLabel,
                                     optionTaxStatus,
                                     taxGroupLabel,
                                     optionTaxGroup);

                // Account edits go to the right of their Change boxes, following the order used in
                // PlaceItems.
                optionDownPaymentClearingAcct.PlaceRightTo(optionDownPaymentClearingAcctChange, 1);
                
                optionAccountReceivablePayable.PlaceRightTo(optionAccountReceivablePayableChange, 1);

                optionDownPaymentAccount.PlaceRightTo(optionDownPaymentAccountChange, 1);
                optionAssetsAccount.PlaceRightTo(optionAssetsAccountChange, 1);
                optionBillOfExchangeAccountReceivable.PlaceRightTo(optionBillOfExchangeAccountReceivableChange, 1);
                optionBillOfExchangeAccountPayable.PlaceRightTo(optionBillOfExchangeAccountPayableChange, 1);
                optionBillOfExchangeOnCollection.PlaceRightTo(optionBillOfExchangeOnCollectionChange, 1);
                optionBillOfExchangePresentation.PlaceRightTo(optionBillOfExchangePresentationChange, 1);
                optionAssetsBillOfExchangeAccountPayable.PlaceRightTo(optionAssetsBillOfExchangeAccountPayableChange, 1);
                optionBillOfExchangeDiscountedAccount.PlaceRightTo(optionBillOfExchangeDiscountedAccountChange, 1);
                optionUnpaidBillOfExchangeAccount.PlaceRightTo(optionUnpaidBillOfExchangeAccountChange, 1);
                optionDoubtfulDebtsAccount.PlaceRightTo(optionDoubtfulDebtsAccountChange, 1);
                optionDomesticAccount.PlaceRightTo(optionDomesticAccountChange, 1);
                optionForeignAccount.PlaceRightTo(optionForeignAccountChange, 1);


                // The properties grid takes the same pane origin. Its Yes, No and Ignore buttons
                // are then placed relative to the grid.
                gridProperties.Move(420, 75);
                gridProperties.PlaceRelatedButtons(5, optionYesToAllProperties, optionNoToAllProperties, optionIgnoreToAllProperties);

                gridUdfs.Move(420, 75);

                deleteSelectedBusinessPartners.Move(420, 100);


                #endregion

                // Sets the Tab key order across the header fields and then every pane, in the
                // order the controls appear on screen.
                eventForm.SetTabOrder(new[]
                                      {
                                          Combobox.SavedCondition,
                                          Edittext.ConditionName,
                                          Edittext.ConditionSql,
                                          Combobox.OptionType,
                                          Combobox.OptionCustomerGroup,
                                          Combobox.OptionSupplierGroup,
                                          Combobox.OptionCurrency,
                                          Combobox.OptionShippingType,
                                          Combobox.OptionProject,
                                          Combobox.OptionSalesEmployee,
                                          Combobox.OptionTerritory,
                                          Edittext.OptionBpChannelCode,
                                          Edittext.OptionTechnician,
                                          Combobox.OptionFactoringIndicator,
                                          Combobox.OptionLanguage,
                                          Combobox.OptionActiveInactive,
                                          Combobox.OptionPaymentTerms,
                                          Edittext.OptionInterestOnArrears,
                                          Combobox.OptionPricelist,
                                          Edittext.OptionTotalDiscount,
                                          Edittext.OptionCreditLimit,
                                          Edittext.OptionCommitmentLimit,
                                          Combobox.OptionDunningTerm,
                                          Combobox.OptionPriority,
                                          Combobox.OptionAllowPartialDeliveryOnSalesOrder,
                                          Combobox.OptionAllowPartialDeliveryPerRow,
                                          Combobox.OptionSinglePayment,
                                          Combobox.OptionCollectionAuthorization,
                                          Combobox.OptionDefaultPaymentMethodIn,
                                          Combobox.OptionDefaultPaymentMethodOut,
                                          Combobox.OptionBlockDunningLetters,
                                          Edittext.OptionDownPaymentClearingAcct,
                                          Edittext.OptionAccountReceivablePayable,
                                          Edittext.OptionDownPaymentClearingAcct,
                                          Edittext.OptionAccountReceivablePayable,
                                          Edittext.OptionDownPaymentAccount,
                                          Edittext.OptionAssetsAccount,
                                          Edittext.OptionBillOfExchangeAccountReceivable,
                                          Edittext.OptionBillOfExchangeAccountPayable,
                                          Edittext.OptionBillOfExchangeOnCollection,
                                          Edittext.OptionBillOfExchangePresentation,
                                          Edittext.OptionAssetsBillOfExchangeAccountPayable,
                                          Edittext.OptionBillOfExchangeDiscountedAccount,
                                          Edittext.OptionUnpaidBillOfExchangeAccount,
                                          Edittext.OptionDoubtfulDebtsAccount,
                                          Edittext.OptionDomesticAccount,
                                          Edittext.OptionForeignAccount,
                                          Combobox.OptionTaxStatus,
                                          Combobox.OptionTaxGroup
                                      });

                eventForm.AddSupportForHebrewLanguage();

                // Stores the finished layout under FormType so that GetFromXml finds it next time.
                eventForm.SaveToXML();
            }

            // Both paths return the form empty of data. OpenForm fills it afterwards.
            return eventForm;
        }

        /// <summary>
        /// Opens and fills a new form. Default conditions are ensured first so the saved-condition
        /// combo is never empty by accident. The layout comes from DesignForm, and the grids and
        /// combos are then filled while the form is frozen, with the finally block unfreezing it
        /// even if a fill step throws.
        /// </summary>
        private static void OpenForm()
        {
            // Runs before the form exists, so the defaults are present by the time
            // ClearAndFillSavedConditions reads the list.
            ConditionController.AddDefaultConditions();

            B1Form eventForm = DesignForm();

            try
            {
                eventForm.Freeze();

                eventForm.AddEnviromentInformationToTitle();

                // Formats the result grid while it is still empty. Each search formats it again
                // after the query has rebuilt its columns.
                FormatBusinessPartnerList(eventForm.Grids[Grid.Result]);

                // Focuses the Header tab so the form opens on pane 1.
                eventForm.Folders[Folder.Prefix + "_" + Panelevel.Header].Focus();

                // Fills the saved-condition combo and empties the name and SQL fields.
                ClearAndFillSavedConditions(eventForm);

                PopulateHeaderOptions(eventForm);

                PopulateGeneralOptions(eventForm);

                PopulatePaymentTermOptions(eventForm);

                PopulatePaymentSystemOptions(eventForm);

                PopulateAccountingOptions(eventForm);

                PopulateProperties(eventForm);

                PopulateUdf(eventForm);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Adds one row per user-defined field of OCRD, the business partner table, copying its
        /// technical data into the hidden columns. Each row starts with Change "N" and an empty
        /// value, the same state ResetAllUdfValues restores.
        /// </summary>
        private static void PopulateUdf(B1Form f)
        {
            List<UdfHelper.Udf> usrt = UdfHelper.GetUdfsFromTable("OCRD");

            B1DataTable dataTable = f.DataTables[DataTable.Udf.Uid];

            // Rows are added in one call for the whole count and then filled by index. With no
            // UDFs the grid stays empty.
            dataTable.Rows.Add(usrt.Count);

            for (int row = 0; row < usrt.Count; row++)
            {
                dataTable.SetValue(DataTable.Udf.Columns.Table, row, usrt[row].Table);
                dataTable.SetValue(DataTable.Udf.Columns.UdfAlias, row, usrt[row].Alias);
                dataTable.SetValue(DataTable.Udf.Columns.UdfEditType, row, usrt[row].EditType);
                dataTable.SetValue(DataTable.Udf.Columns.UdfId, row, usrt[row].FieldId);
                dataTable.SetValue(DataTable.Udf.Columns.UdfLinkedTable, row, usrt[row].LinkedTable);
                dataTable.SetValue(DataTable.Udf.Columns.UdfDescription, row, usrt[row].Description);
                dataTable.SetValue(DataTable.Udf.Columns.UdfSizeId, row, usrt[row].SizeId);
                dataTable.SetValue(DataTable.Udf.Columns.UdfType, row, usrt[row].Type);
                // Starting unmarked means a new form changes no UDF until the user ticks a row.
                dataTable.SetValue(DataTable.Udf.Columns.UdfChange, row, "N");
                dataTable.SetValue(DataTable.Udf.Columns.Value, row, string.Empty);
            }

            FormatUdfGrid(f);
        }

        /// <summary>
        /// Adds one row per property read from OCQG, with its number, name and the -999 "do not
        /// change" value.
        /// </summary>
        private static void PopulateProperties(B1Form f)
        {
            List<Model.Property> properties = PropertyController.GetProperties("OCQG");

            B1DataTable dataTable = f.DataTables[DataTable.Properties.Uid];

            dataTable.Rows.Add(properties.Count);

            for (int row = 0; row < properties.Count; row++)
            {
                dataTable.SetValue(DataTable.Properties.Columns.Property, row, properties[row].Number);
                dataTable.SetValue(DataTable.Properties.Columns.PropertyName, row, properties[row].Name);
                // Every property starts at -999, so a run that leaves this pane untouched changes
                // no property.
                dataTable.SetValue(DataTable.Properties.Columns.Value, row, -999);
            }

            FormatPropertiesGrid(f);
        }

        /// <summary>
        /// Fills the accounting combos: dunning letters with the ignore/yes/no choices, tax status
        /// with its own list, and tax group with an added empty key meaning "remove value".
        /// </summary>
        private static void PopulateAccountingOptions(B1Form f)
        {
            Module.PopulateComboBoxSpecialIgnoreYesNo(f, Combobox.OptionBlockDunningLetters);

            PopulateComboBoxSpecialVatStatus(f);

            var taxGroupsEu = SBO.Businesslogic.ValidValuesHelper.Common.TaxGroupsEu;

            // The empty key is added only if the list lacks it, since Dictionary.Add would throw
            // on a key already present.
            if (!taxGroupsEu.ContainsKey(string.Empty))
            {
                taxGroupsEu.Add(string.Empty, string.Format("[{0}]", LRF.Translation.RemoveValue));
            }

            Module.PopulateComboBoxAsString(f, Combobox.OptionTaxGroup, taxGroupsEu, true);
        }

        /// <summary>
        /// Fills the payment system combos: two ignore/yes/no lists and the incoming and outgoing
        /// payment methods.
        /// </summary>
        private static void PopulatePaymentSystemOptions(B1Form f)
        {
            Module.PopulateComboBoxSpecialIgnoreYesNo(f, Combobox.OptionSinglePayment);

            Module.PopulateComboBoxSpecialIgnoreYesNo(f, Combobox.OptionCollectionAuthorization);

            Module.PopulateComboBoxAsString(f, Combobox.OptionDefaultPaymentMethodIn, SBO.Businesslogic.ValidValuesHelper.Common.PaymentMethodsIn, false);

            Module.PopulateComboBoxAsString(f, Combobox.OptionDefaultPaymentMethodOut, SBO.Businesslogic.ValidValuesHelper.Common.PaymentMethodsOut, false);
        }

        /// <summary>
        /// Fills the payment term combos. Price lists get extra keys "-1" and "-2" captioned as
        /// last purchased and last evaluated price. Dunning terms get an empty "remove value" key,
        /// and priorities "-1" as "remove value".
        /// </summary>
        private static void PopulatePaymentTermOptions(B1Form f)
        {
            Module.PopulateComboBoxAsInteger(f, Combobox.OptionPaymentTerms, SBO.Businesslogic.ValidValuesHelper.Common.PaymentTerms, true);

            var priceLists = SBO.Businesslogic.ValidValuesHelper.Common.Pricelists;

            // Each extra key is guarded by ContainsKey, because Dictionary.Add throws on a key
            // already present.
            if (!priceLists.ContainsKey("-1"))
            {
                priceLists.Add("-1", LRF.Translation.LastPurchasedPrice);
            }

            if (!priceLists.ContainsKey("-2"))
            {
                priceLists.Add("-2", LRF.Translation.LastEvaluatedPrice);
            }

            Module.PopulateComboBoxAsInteger(f, Combobox.OptionPricelist, priceLists, true);

            var dunningTerms = SBO.Businesslogic.ValidValuesHelper.Common.DunningTerms;

            // The dunning term combo is string-keyed, so "remove value" uses the empty string
            // rather than -1.
            if (!dunningTerms.ContainsKey(string.Empty))
            {
                dunningTerms.Add(string.Empty, string.Format("[{0}]", LRF.Translation.RemoveValue));
            }

            Module.PopulateComboBoxAsString(f, Combobox.OptionDunningTerm, dunningTerms, false);

            var priorities = SBO.Businesslogic.ValidValuesHelper.Common.BpPriorities;

            if (!priorities.ContainsKey("-1"))
            {
                priorities.Add("-1", string.Format("[{0}]", LRF.Translation.RemoveValue));
            }

            Module.PopulateComboBoxAsInteger(f, Combobox.OptionPriority, priorities, true);

            Module.PopulateComboBoxSpecialIgnoreYesNo(f, Combobox.OptionAllowPartialDeliveryOnSalesOrder);

            Module.PopulateComboBoxSpecialIgnoreYesNo(f, Combobox.OptionAllowPartialDeliveryPerRow);
        }

        /// <summary>
        /// Fills the general combos. Integer-keyed lists like shipping types get "-1" as "remove
        /// value", string-keyed lists like projects and factoring indicators get the empty string,
        /// and the status combo lists only the two ActiveInactive values.
        /// </summary>
        private static void PopulateGeneralOptions(B1Form f)
        {
            var shippingTypes = SBO.Businesslogic.ValidValuesHelper.Common.ShippingTypes;

            if (!shippingTypes.ContainsKey("-1"))
            {
                shippingTypes.Add("-1", string.Format("[{0}]", LRF.Translation.RemoveValue));
            }

            Module.PopulateComboBoxAsInteger(f, Combobox.OptionShippingType, shippingTypes, true);

            var projects = SBO.Businesslogic.ValidValuesHelper.Common.Projects;

            if (!projects.ContainsKey(string.Empty))
            {
                projects.Add(string.Empty, string.Format("[{0}]", LRF.Translation.RemoveValue));
            }

            Module.PopulateComboBoxAsString(f, Combobox.OptionProject, projects, false);

            Module.PopulateComboBoxAsInteger(f, Combobox.OptionSalesEmployee, SBO.Businesslogic.ValidValuesHelper.Common.SalesEmployees, true);

            Module.PopulateComboBoxAsInteger(f, Combobox.OptionTerritory, SBO.Businesslogic.ValidValuesHelper.Common.Territories, true);

            Module.PopulateComboBoxAsInteger(f, Combobox.OptionLanguage, SBO.Businesslogic.ValidValuesHelper.Common.Languages, true);

            var indicators = SBO.Businesslogic.ValidValuesHelper.Common.Indicators;

            if (!indicators.ContainsKey(string.Empty))
            {
                indicators.Add(string.Empty, string.Format("[{0}]", LRF.Translation.RemoveValue));
            }

            Module.PopulateComboBoxAsString(f, Combobox.OptionFactoringIndicator, indicators, false);

            // Keys are the enum values written as integer text, so the integer cast in Execute
            // turns the choice back into ActiveInactive.
            var status = new Dictionary<string, string>
                             {
                                 {Convert.ToInt32(ActiveInactive.Active).ToString(), SboTranslation.Active} ,
                                 {Convert.ToInt32(ActiveInactive.Inactive).ToString(), SboTranslation.Inactive}
                             };

            Module.PopulateComboBoxAsInteger(f, Combobox.OptionActiveInactive, status, true);
        }

        /// <summary>
        /// Fills the header filters: partner type with its fixed list, customer and supplier
        /// groups, and currencies with an all-currencies entry put first.
        /// </summary>
        private static void PopulateHeaderOptions(B1Form f)
        {
            PopulateComboBoxSpecialBpType(f);

            Module.PopulateComboBoxAsInteger(f, Combobox.OptionCustomerGroup, SBO.Businesslogic.ValidValuesHelper.Common.BpCustomerGroups, true);

            Module.PopulateComboBoxAsInteger(f, Combobox.OptionSupplierGroup, SBO.Businesslogic.ValidValuesHelper.Common.BpSupplierGroups, true);

            var currencies = SBO.Businesslogic.ValidValuesHelper.Common.Currencies;

            // The "##" entry is inserted at the front, so it is the first item in the currency
            // combo.
            ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(AllCurrencyIdentifier, LRF.Translation.AllCurrencies), ref currencies);

            Module.PopulateComboBoxAsString(f, Combobox.OptionCurrency, currencies, false);
        }

        /// <summary>
        /// Reloads the saved-condition combo from the controller and empties the name and SQL
        /// fields. Every condition save, delete and form opening calls it, so the combo always
        /// mirrors what is stored.
        /// </summary>
        private static void ClearAndFillSavedConditions(B1Form eventForm)
        {
            B1ComboBox savedCondition = eventForm.ComboBoxes[Combobox.SavedCondition];

            // With value-description expansion the combo's key is its condition UID, while
            // AddOrUpdateCondition compares the typed name with the description.
            savedCondition.ExpandType = BoExpandType.et_ValueDescription;

            savedCondition.Clear();

            savedCondition.SetValidValues(ConditionController.GetConditionsAsValidValues("2"));

            // The fields are cleared through their data sources, which also empties the bound edit
            // texts.
            eventForm.UserDatasources[Userdatasource.ConditionName].ValueAsString = string.Empty;

            eventForm.UserDatasources[Userdatasource.ConditionSql].ValueAsString = string.Empty;
        }

        /// <summary>
        /// Hides the technical UDF columns and sets captions. Alias and description are read-only,
        /// so only the Change box and Value can be edited.
        /// </summary>
        private static void FormatUdfGrid(B1Form eventForm)
        {
            B1Grid udfgrid = eventForm.Grids[Grid.Udf];

            GridColumnCollection columnes = udfgrid.Columns;

            // These columns stay in the table only so that Execute can rebuild each UDF. Hiding
            // them does not remove their data.
            columnes[DataTable.Udf.Columns.Table].Visible = false;
            columnes[DataTable.Udf.Columns.UdfEditType].Visible = false;
            columnes[DataTable.Udf.Columns.UdfId].Visible = false;
            columnes[DataTable.Udf.Columns.UdfLinkedTable].Visible = false;
            columnes[DataTable.Udf.Columns.UdfSizeId].Visible = false;
            columnes[DataTable.Udf.Columns.UdfType].Visible = false;

            // The Change column is shown as a checkbox, which stores "Y" or "N" in the data table.
            B1GridColumnCheckBox include = udfgrid.CheckBoxColumns[DataTable.Udf.Columns.UdfChange];
            include.TitleObject.Caption = LRF.Translation.Change;

            B1GridColumnEditText udfAlias = udfgrid.EditTextColumns[DataTable.Udf.Columns.UdfAlias];
            udfAlias.TitleObject.Caption = SboTranslation.Udf;
            udfAlias.TitleObject.Sortable = true;
            udfAlias.Editable = false;

            B1GridColumnEditText value = udfgrid.EditTextColumns[DataTable.Udf.Columns.Value];
            value.TitleObject.Caption = SboTranslation.Value;
            value.TitleObject.Sortable = true;

            B1GridColumnEditText description = udfgrid.EditTextColumns[DataTable.Udf.Columns.UdfDescription];
            description.TitleObject.Caption = SboTranslation.Description;
            description.TitleObject.Sortable = true;
            description.Editable = false;
            

            udfgrid.AutoResizeColumns();
        }

        /// <summary>
        /// Hides the property number and turns Value into a combo that shows descriptions for the
        /// "do not change", yes and no keys.
        /// </summary>
        private static void FormatPropertiesGrid(B1Form eventForm)
        {
            B1Grid propertiesGrid = eventForm.Grids[Grid.Properties];

            // The number stays in the table because Execute uses it as the dictionary key.
            propertiesGrid.Columns[DataTable.Properties.Columns.Property].Visible = false;

            B1GridColumn propertyName = propertiesGrid.Columns[DataTable.Properties.Columns.PropertyName];
            propertyName.TitleObject.Caption = SboTranslation.Property;
            propertyName.Editable = false;


            B1GridColumnComboBox column = propertiesGrid.ComboBoxColumns[DataTable.Properties.Columns.Value];
            column.ExpandType = BoExpandType.et_ValueDescription;
            column.TitleObject.Caption = SboTranslation.Value;
            column.DisplayType = BoComboDisplayType.cdt_Description;

            // Values are set only when the column has none yet, so a second call does not add
            // duplicates.
            if (column.ValidValues.Count == 0)
            {
                Dictionary<string, string> values = new Dictionary<string, string>
                                                        {
                                                            {(-999).ToString(), LRF.Translation.DoNotChangeThisField},
                                                            {Convert.ToInt32(SAPbobsCOM.BoYesNoEnum.tYES).ToString(), LRF.Translation.YesChecked},
                                                            {Convert.ToInt32(SAPbobsCOM.BoYesNoEnum.tNO).ToString(), LRF.Translation.NoUnchecked}
                                                        };

                column.SetValidValues(values);
            }

            propertiesGrid.AutoResizeColumns();
        }

        /// <summary>
        /// Fills the tax status combo with "do not change" (-999) and the three VAT statuses as
        /// integer keys, then sets its data source to -999 so it starts unchanged.
        /// </summary>
        private static void PopulateComboBoxSpecialVatStatus(B1Form f)
        {
            Dictionary<string, string> toFillIn = new Dictionary<string, string>
                                                      {
                                                          {(-999).ToString(), LRF.Translation.DoNotChangeThisField},
                                                          {Convert.ToInt32(SAPbobsCOM.BoVatStatus.vEC).ToString(), SboTranslation.Eu},
                                                          {Convert.ToInt32(SAPbobsCOM.BoVatStatus.vExempted).ToString(), LRF.Translation.Exempted},
                                                          {Convert.ToInt32(SAPbobsCOM.BoVatStatus.vLiable).ToString(), LRF.Translation.Liable}
                                                      };

            B1ComboBox combobox = f.ComboBoxes[Combobox.OptionTaxStatus];
            combobox.ExpandType = BoExpandType.et_ValueDescription;
            combobox.SetValidValues(toFillIn);

            // Without this the data source would hold no matching key, and Execute could pass a
            // value that does not mean "no change".
            f.UserDatasources[Userdatasource.OptionTaxStatus].ValueAsInteger = -999;
        }

        /// <summary>
        /// Fills the partner type combo with "do not change" (-999) plus customer, supplier and
        /// lead as integer keys, and starts it at -999.
        /// </summary>
        private static void PopulateComboBoxSpecialBpType(B1Form f)
        {
            Dictionary<string, string> toFillIn = new Dictionary<string, string>
                                                      {
                                                          {(-999).ToString(), LRF.Translation.DoNotChangeThisField},
                                                          {Convert.ToInt32(SAPbobsCOM.BoCardTypes.cCustomer).ToString(), SboTranslation.Customer},
                                                          {Convert.ToInt32(SAPbobsCOM.BoCardTypes.cSupplier).ToString(), SboTranslation.Supplier},
                                                          {Convert.ToInt32(SAPbobsCOM.BoCardTypes.cLid).ToString(), SboTranslation.Lead}
                                                      };
            B1ComboBox combobox = f.ComboBoxes[Combobox.OptionType];
            combobox.ExpandType = BoExpandType.et_ValueDescription;
            combobox.SetValidValues(toFillIn);

            f.UserDatasources[Userdatasource.OptionType].ValueAsInteger = -999;
        }

        /// <summary>
        /// Applies captions, read-only flags and the type list to the result grid.
        /// FindBusinessPartners calls it after every search as well as at opening.
        /// </summary>
        private static void FormatBusinessPartnerList(B1Grid gridResult)
        {
            // Width 0 hides the row number column.
            gridResult.RowHeaders.Width = 0;

            B1GridColumnCheckBox include = gridResult.CheckBoxColumns[DataTable.Result.Columns.Include];
            include.TitleObject.Caption = string.Empty;

            B1GridColumnEditText code = gridResult.EditTextColumns[DataTable.Result.Columns.Code];
            code.TitleObject.Caption = SboTranslation.BpCode;
            // Linking the code column to the business partner object gives each code a link arrow
            // that opens that partner.
            code.LinkedObjectType = ((int)BoLinkedObject.lf_BusinessPartner).ToString();
            code.TitleObject.Sortable = true;
            code.Editable = false;

            B1GridColumnEditText name = gridResult.EditTextColumns[DataTable.Result.Columns.Name];
            name.TitleObject.Caption = SboTranslation.BpName;
            name.TitleObject.Sortable = true;
            name.Editable = false;

            B1GridColumnComboBox type = gridResult.ComboBoxColumns[DataTable.Result.Columns.Type];
            type.TitleObject.Caption = SboTranslation.BpType;
            type.DisplayType = BoComboDisplayType.cdt_both;
            type.TitleObject.Sortable = true;

            // The type combo translates the one-letter types C, S and L. The Count guard avoids
            // adding them twice when a search formats the grid again.
            if (type.ValidValues.Count == 0)
            {
                Dictionary<string, string> values = new Dictionary<string, string>
                                                        {
                                                            {"C", SboTranslation.Customer},
                                                            {"S", SboTranslation.Supplier},
                                                            {"L", SboTranslation.Lead}
                                                        };
                type.SetValidValues(values);
            }
            type.Editable = false;

            gridResult.AutoResizeColumns();
        }

        /// <summary>
        /// Runs the user's condition against OCRD and shows the matches. The condition text is
        /// appended directly after FROM OCRD, so it must be valid SQL from that point, such as a
        /// WHERE or JOIN clause, and an empty condition lists every partner. A query error is shown
        /// to the user and leaves an empty result grid with its columns restored.
        /// </summary>
        private static void FindBusinessPartners(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();

                string condition = eventForm.UserDatasources[Userdatasource.ConditionSql].ValueAsString;

                // For example, the condition "WHERE OCRD.CardType = 'C'" gives: SELECT DISTINCT
                // 'Y' AS BOY_10e, OCRD.CardCode AS BOY_10a, OCRD.CardName AS BOY_10b,
                // OCRD.CardType AS BOY_10c FROM OCRD WHERE OCRD.CardType = 'C'. DISTINCT keeps a
                // partner to one row when a join repeats it.
                string sql = "SELECT DISTINCT 'Y' AS " + DataTable.Result.Columns.Include + ", OCRD.CardCode AS " + DataTable.Result.Columns.Code + ", OCRD.CardName AS " + DataTable.Result.Columns.Name + ", OCRD.CardType AS " + DataTable.Result.Columns.Type + " FROM OCRD " + condition;

                B1DataTable dataTable = eventForm.DataTables[DataTable.Result.Uid];

                B1Grid grid = eventForm.Grids[Grid.Result];

                // Old rows are removed first, so a failed query never leaves the previous results
                // on screen.
                dataTable.Rows.Clear();

                try
                {
                    // ExecuteQuery replaces the table's columns with those of the query. The
                    // aliases above keep the expected UIDs.
                    dataTable.ExecuteQuery(sql);
                }
                catch (Exception exception)
                {
                    // The message shows the database error text so the user can correct the
                    // condition.
                    Notification.MessageBox(LRF.Translation.AnErrorWasFoundInTheConditionSqlPleaseCorrectIt + Environment.NewLine + exception.Message);

                    // The columns are added again so the grid and FormatBusinessPartnerList still
                    // find the four columns they use.
                    dataTable.Columns.Add(DataTable.Result.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);

                    dataTable.Columns.Add(DataTable.Result.Columns.Code, BoFieldsType.ft_AlphaNumeric, 15);

                    dataTable.Columns.Add(DataTable.Result.Columns.Name, BoFieldsType.ft_AlphaNumeric, 100);

                    dataTable.Columns.Add(DataTable.Result.Columns.Type, BoFieldsType.ft_AlphaNumeric, 1);
                }

                B1StaticText status = eventForm.StaticTexts[StaticText.Status];

                // The count is taken after the query or the failure, so an error shows 0.
                status.Caption = string.Format(LRF.Translation.BusinessPartnersShown, dataTable.Rows.Count);

                // Formatting is reapplied because the query rebuilt the columns and lost their
                // captions and settings.
                FormatBusinessPartnerList(grid);
            }
            finally{
                eventForm.UnFreeze();
            }
        }
    }
}
