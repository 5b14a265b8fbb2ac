/*
 * Reacts to the load of form types 146 and 196, each guarded by its own banking flag. It switches
 * the form to a configured default tab and, when further flags allow, prefills an amount and an
 * account. SetupEventFilter subscribes a form type to FORM_LOAD only when its flag is on, and
 * HandleItemEvent checks the same flag again before acting. The chosen tab decides which helpers
 * run: SetAutomaticTransferSum fills one amount field, SetAutomaticSumOnCash fills the first row
 * of a matrix, and SetAccount writes an account obtained through B1BOB. Both amount helpers copy
 * the same total, preferring field 46 over field 12.
 */
using SBO.QuariFen;
using SBO.DI;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Toolbox.Model;
using SAPbouiCOM;

namespace Toolbox.Functions
{
    public class PaymentSettings : IFunction, IFunctionItemEvent
    {
        #region Invoice In

        /// <summary>
        /// Acts only after the load has completed (BeforeAction false), so the folders and fields
        /// it clicks and fills already exist. Any tab value other than "4", "6" or "5", including
        /// null or empty, falls to the default branch and opens folder "3".
        /// </summary>
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            switch (pVal.FormTypeEx)
            {
                #region Invoice In
                case "146":
                    if (pVal.EventType == BoEventTypes.et_FORM_LOAD
                        && pVal.BeforeAction == false
                        && config.Banking.UsePaymentMeansInConfig)
                    {
                        switch (config.Banking.PaymentMeansInDefaultTab)
                        {
                            case "4":
                                eventForm.Folders["4"].Click();
                                var itemTransactionNumber = eventForm.EditTexts["26"];
                                // A disabled field 26 ends this case before either the transfer
                                // sum or the account is set, so only the tab switch takes effect.
                                if (itemTransactionNumber.Enabled == false)
                                    break;
                                if (config.Banking.UseAutomaticTransferSumIn)
                                    SetAutomaticTransferSum(eventForm, "34");
                                if (itemTransactionNumber.Enabled == false)
                                    break;
                                // The account is written after the sum and replaces whatever field
                                // 26 already held.
                                SetAccount(itemTransactionNumber, config.Banking.PaymentMeansInDefaultAccount);
                                break;
                            case "6":
                                eventForm.Folders["6"].Click();
                                if (config.Banking.UseAutomaticTransferSumIn)
                                    SetAutomaticTransferSum(eventForm, "38");
                                break;
                            case "5":
                                eventForm.Folders["5"].Click();
                                break;
                            default:
                                // Folder 3 is paired with the cash matrix helper rather than with
                                // a single amount field.
                                eventForm.Folders["3"].Click();
                                if (config.Banking.UseAutomaticTransferSumIn)
                                    SetAutomaticSumOnCash(eventForm);
                                break;
                        }
                    }
                    break;
                #endregion
                #region Invoice S
                case "196":
                    if (pVal.EventType == BoEventTypes.et_FORM_LOAD
                        && pVal.BeforeAction == false
                        && config.Banking.UsePaymentMeansOutConfig)
                    {
                        switch (config.Banking.PaymentMeansOutDefaultTab)
                        {
                            // On this form, tab 4 fills amount field 34 but sets no account; the
                            // default account belongs to tab 6, in field 32.
                            case "4":
                                eventForm.Folders["4"].Click();
                                if (config.Banking.UseAutomaticTransferSumOut)
                                    SetAutomaticTransferSum(eventForm, "34");
                                break;
                            case "6":
                                eventForm.Folders["6"].Click();
                                if (config.Banking.UseAutomaticTransferSumOut)
                                    SetAutomaticTransferSum(eventForm, "38");
                                var itemTransactionNumber = eventForm.EditTexts["32"];
                                // A disabled field 32 keeps the sum set above but skips the
                                // account.
                                if (itemTransactionNumber.Enabled == false)
                                    break;
                                SetAccount(itemTransactionNumber, config.Banking.PaymentMeansOutDefaultAccount);
                                break;
                            case "5":
                                eventForm.Folders["5"].Click();
                                break;
                            default:
                                eventForm.Folders["3"].Click();
                                if (config.Banking.UseAutomaticTransferSumOut)
                                    SetAutomaticSumOnCash(eventForm);
                                break;
                        }
                    }
                    break;
                #endregion
            }
        }

        #region SetAutomaticSumOnCash

        /// <summary>
        /// Fills row 1 of column 7 only when matrix 28 is enabled and that cell is still empty, so
        /// an amount the user already typed is kept. Every exception is logged with its details and
        /// swallowed, so this helper cannot abort the load handler.
        /// </summary>
        private static void SetAutomaticSumOnCash(B1Form eventForm)
        {
            try
            {
                var matrixCash = eventForm.Matrixes["28"];
                if (matrixCash.Enabled)
                {
                    var firstAmount = matrixCash.Columns["7"];
                    var firstValue = firstAmount.GetValueAsString(1);
                    if (string.IsNullOrEmpty(firstValue))
                    {
                        var vatSummaryFcTotal = eventForm.EditTexts["46"];
                        var docTotal = eventForm.EditTexts["12"];
                        // Field 46 is used whenever it is visible. For example, with 46 hidden,
                        // the displayed string of field 12 is copied unchanged into the cell.
                        var valueToSet = vatSummaryFcTotal.Visible ? vatSummaryFcTotal.String : docTotal.String;
                        firstAmount.SetValue(1, valueToSet);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.WriteDefaultLogEntry("Unable to do automated transfer sum: " + ex, LogEntryType.Error);
            }
        }

        #endregion

        #region SetAccount

        /// <summary>
        /// Passes the configured account and true to GetAccountSegmentsByCode and writes the
        /// returned value into the field, replacing its content. A new B1BOB is created on each
        /// call.
        /// </summary>
        private static void SetAccount(B1EditText accountField, string accountToSet)
        {
            var localDI = new B1BOB();
            var accountSegmentCode = localDI.GetAccountSegmentsByCode(accountToSet, true);
            accountField.Value = accountSegmentCode;
        }

        #endregion

        #region SetAutomaticTransferSum

        /// <summary>
        /// Catches nothing, so any exception raised while reading or writing the form reaches
        /// HandleItemEvent.
        /// </summary>
        private static void SetAutomaticTransferSum(B1Form eventForm, string itemUid)
        {
            var transferSumField = eventForm.EditTexts[itemUid];
            // The field is left alone when it is disabled or when its bound data source already
            // holds a value. The check reads the data source rather than the displayed text, so a
            // sum entered earlier is never overwritten.
            if (transferSumField.Enabled == false || !string.IsNullOrEmpty(transferSumField.GetDataSourceValueAsString()))
                return;

            var vatSummaryFcTotal = eventForm.EditTexts["46"];
            var docTotal = eventForm.EditTexts["12"];
            var valueToSet = vatSummaryFcTotal.Visible ? vatSummaryFcTotal.String : docTotal.String;
            transferSumField.String = valueToSet;
        }

        #endregion

        #endregion

        #region IFunction

        /// <summary>
        /// Must agree with the checks in HandleItemEvent: only form types whose flag is on are
        /// subscribed, and only for FORM_LOAD.
        /// </summary>
        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (config.Banking.UsePaymentMeansInConfig)
                eventFilter.Add(BoEventTypes.et_FORM_LOAD, "146");
            if (config.Banking.UsePaymentMeansOutConfig)
                eventFilter.Add(BoEventTypes.et_FORM_LOAD, "196");
        }

        #endregion
    }
}
