/*
 * Fills the code field of new item and business partner records with the value returned by an SQL
 * statement from AutoCodeController, when the matching config switch is on. On the master data
 * forms, item events fill the field when a form loads in add mode. They replace the code just
 * before the add button is handled if the code already exists. For business partners they also
 * fetch a new code when the type combo changes. Menu events 1282 and 1287 do the same after their
 * default action runs. SetNextAutoNumberFromSql is the one path that runs the query and writes the
 * field. The type-combo handling relies on the static Module.PreviousBpType being set in the
 * before-action event and read in the matching after-action event.
 */
using System;

using SAPbobsCOM;
using SAPbouiCOM;

using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.DataAccess;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

using Elderix.Utilities;

using Toolbox.Control;
using Toolbox.LRF;
using Toolbox.Model;

namespace Toolbox.Functions
{
    /// <summary>
    /// SetupEventFilter registers the events this class needs, but the handlers still check the
    /// config switches themselves before doing anything.
    /// </summary>
    public class AutoCodes : IFunction, IFunctionItemEvent, IFunctionMenuEvent
    {
        /// <summary>
        /// Dispatches on form type. The return statements leave the whole method, not just the
        /// case, so nothing else runs for that event when the switch is off.
        /// </summary>
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            switch (pVal.FormTypeEx)
            {
                // Item Master Data
                case SboTransactionType.frm_ItemMasterData:
                    if (!config.Items.UseAutoCodes) return;
                    // After the form has loaded in add mode, pre-fill item code field 5 so the
                    // user starts with the next number.
                    if (!pVal.BeforeAction && pVal.EventType == BoEventTypes.et_FORM_LOAD && pVal.IsFormModeAdd)
                    {
                        SetNextAutoNumberFromSql(eventForm, AutoCodeController.ItemSql(eventForm), "5");
                    }
                    // Just before the add button (item 1) is handled in add mode, check the code
                    // in field 5 against OITM. If a record already uses it, for example one saved
                    // after this form loaded, a fresh code is written before the add continues.
                    if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.Before))
                    {
                        string itemCode = eventForm.EditTexts["5"].ValueAsString;
                        // The code goes through StringHelper.PrepareAsSqlValue and is wrapped in
                        // N'...' as a Unicode literal. Any count above zero means the code is
                        // taken.
                        if (DataLayer.GetValueAsInteger("SELECT COUNT(*) FROM OITM WHERE ItemCode=N'" + StringHelper.PrepareAsSqlValue(itemCode) + "'") > 0)
                        {
                            SetNextAutoNumberFromSql(eventForm, AutoCodeController.ItemSql(eventForm), "5");
                        }
                    }
                    break;

                // Business Partner Master Data
                case SboTransactionType.frm_BusinessPartnerMasterData:
                    if (!config.BusinessPartner.UseAutoCodes) return;
                    if (!pVal.BeforeAction && pVal.EventType == BoEventTypes.et_FORM_LOAD && pVal.IsFormModeAdd)
                    {
                        // Combo 40 holds the partner type: L selects the lead statement and C the
                        // customer statement. Any other value, including an empty one, falls
                        // through to the supplier statement.
                        string bpType = eventForm.ComboBoxes["40"].SelectedValue;
                        string sql;
                        switch (bpType)
                        {
                            case "L":
                                sql = AutoCodeController.LeadSql(eventForm);
                                break;
                            case "C":
                                sql = AutoCodeController.CustomerSql(eventForm);
                                break;
                            default:
                                sql = AutoCodeController.SupplierSql(eventForm);
                                break;
                        }
                        SetNextAutoNumberFromSql(eventForm, sql, "5");
                    }
                    if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.Before))
                    {
                        string cardCode = eventForm.EditTexts["5"].ValueAsString;
                        string bpType = eventForm.ComboBoxes["40"].SelectedValue;
                        // The statement is chosen before the existence check, using the same
                        // L/C/other rule as on load. It is only run when the code in field 5 is
                        // already present in OCRD.
                        string autoCodeSql;
                        switch (bpType)
                        {
                            case "L":
                                autoCodeSql = AutoCodeController.LeadSql(eventForm);
                                break;
                            case "C":
                                autoCodeSql = AutoCodeController.CustomerSql(eventForm);
                                break;
                            default:
                                autoCodeSql = AutoCodeController.SupplierSql(eventForm);
                                break;
                        }
                        if (DataLayer.GetValueAsInteger("SELECT COUNT(*) FROM OCRD WHERE CardCode=N'" + StringHelper.PrepareAsSqlValue(cardCode) + "'") > 0)
                        {
                            SetNextAutoNumberFromSql(eventForm, autoCodeSql, "5");
                        }
                    }
                    // Before the combo change is applied, remember the old type in the shared
                    // static Module.PreviousBpType so the after-action branch below can compare
                    // old and new. The two branches only work as a pair, in this order.
                    if (pVal.BeforeAction && pVal.EventType == BoEventTypes.et_COMBO_SELECT && pVal.ItemUID == "40" && !pVal.IsFormModeFind)
                    {
                        Module.PreviousBpType = eventForm.ComboBoxes["40"].SelectedValue;
                    }
                    // ItemChanged limits this to real value changes. Find mode is skipped so that
                    // searching by type never overwrites the code field.
                    if (!pVal.BeforeAction && pVal.EventType == BoEventTypes.et_COMBO_SELECT && pVal.ItemUID == "40" && !pVal.IsFormModeFind && pVal.ItemChanged)
                    {
                        string bpType = eventForm.ComboBoxes["40"].SelectedValue;
                        // Picking the same type again keeps the current code. Each early exit
                        // clears the stored type before returning.
                        if (Module.PreviousBpType == "C" && bpType == "C")
                        {
                            Module.PreviousBpType = string.Empty;
                            return;
                        }
                        if (Module.PreviousBpType == "S" && bpType == "S")
                        {
                            Module.PreviousBpType = string.Empty;
                            return;
                        }
                        if (Module.PreviousBpType == "L" && bpType == "L")
                        {
                            Module.PreviousBpType = string.Empty;
                            return;
                        }
                        // When the lead and customer statements are identical apart from letter
                        // case, leads and customers draw from one numbering, so switching between
                        // L and C keeps the code already shown. Example: both return the same
                        // SELECT text, the old type is L and the new type is C; PreviousBpType is
                        // cleared and the method returns without querying.
                        if (AutoCodeController.LeadSql(eventForm).ToUpperInvariant() == AutoCodeController.CustomerSql(eventForm).ToUpperInvariant())
                        {
                            if (Module.PreviousBpType == "L" && bpType == "C")
                            {
                                Module.PreviousBpType = string.Empty;
                                return;
                            }
                            if (Module.PreviousBpType == "C" && bpType == "L")
                            {
                                Module.PreviousBpType = string.Empty;
                                return;
                            }
                        }
                        // Any other change, such as C to S, fetches a fresh code for the new type.
                        // Update then makes the form show it.
                        string sql;
                        switch (bpType)
                        {
                            case "L":
                                sql = AutoCodeController.LeadSql(eventForm);
                                break;
                            case "C":
                                sql = AutoCodeController.CustomerSql(eventForm);
                                break;
                            default:
                                sql = AutoCodeController.SupplierSql(eventForm);
                                break;
                        }
                        SetNextAutoNumberFromSql(eventForm, sql, "5");
                        eventForm.Update();
                    }
                    break;
                // Form BOY_23_01 reads its type from the data source of combo BOY_23_10 as an
                // integer cast to BoCardTypes. It writes the code to BOY_23_14, the same field
                // QuickCreateBusinessPartnerLoadedEvent fills. There is no previous-type
                // comparison here, so every changed selection fetches a code.
                case "BOY_23_01":
                    if (config.BusinessPartner.UseAutoCodes)
                    {
                        if (!pVal.BeforeAction && pVal.EventType == BoEventTypes.et_COMBO_SELECT && pVal.ItemUID == "BOY_23_10" && pVal.ItemChanged)
                        {
                            var bpType = (BoCardTypes) eventForm.ComboBoxes[pVal.ItemUID].GetDataSourceValueAsInteger();
                            string sql;
                            switch (bpType)
                            {
                                case BoCardTypes.cLid:
                                    sql = AutoCodeController.LeadSql(eventForm);
                                    break;
                                case BoCardTypes.cCustomer:
                                    sql = AutoCodeController.CustomerSql(eventForm);
                                    break;
                                case BoCardTypes.cSupplier:
                                default:
                                    sql = AutoCodeController.SupplierSql(eventForm);
                                    break;
                            }
                            SetNextAutoNumberFromSql(eventForm, sql, "BOY_23_14");
                            eventForm.Update();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs sql and writes its single value into the edit text itemUid. A query failure opens
        /// SqlErrorForm with the statement and inner exception, then execution continues with value
        /// still empty, so an enabled field is set to empty. The field is only written when
        /// enabled, which leaves a locked code untouched. Failures while reaching or setting the
        /// field are logged and shown instead of thrown.
        /// </summary>
        private static void SetNextAutoNumberFromSql(B1Form eventForm, string sql, string itemUid)
        {
            string value = string.Empty;
            string errorMessage = Translation.CouldNotSetNextAutoNumber;
            try
            {
                value = DataLayer.GetValueAsString(sql);
            }
            catch (Exception dataLayerException)
            {
                SqlErrorForm.OpenForm(new SqlErrorException(errorMessage, sql, dataLayerException));
            }
            try
            {
                B1EditText codeUiItem = eventForm.EditTexts[itemUid];
                if (codeUiItem.Enabled)
                {
                    codeUiItem.Value = value;
                }
            }
            catch (Exception exception)
            {
                // Appending " ({0})" turns the translated text into a format string. The log
                // receives the whole exception text through the format, while the message box gets
                // only exception.Message.
                errorMessage += " ({0})";
                Log.WriteDefaultLogEntry(string.Format(errorMessage, exception));
                Notification.MessageBox(string.Format(errorMessage, exception.Message));
            }
        }

        /// <summary>
        /// Both menu ids are handled identically after their default action. On a business partner
        /// form the code is fetched for the type in combo 40; on an item form it comes from
        /// ItemSql. Either way it goes into field 5, followed by Update so the value shows. Each
        /// branch checks its own config switch and form type, so at most one applies to a given
        /// form.
        /// </summary>
        public void HandleMenuEvent(B1MenuEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            switch (pVal.MenuUID)
            {
                case "1282":
                    if (config.BusinessPartner.UseAutoCodes)
                    {
                        if (eventForm.TypeEx == SboTransactionType.frm_BusinessPartnerMasterData && !pVal.BeforeAction)
                        {
                            string bpType = eventForm.ComboBoxes["40"].SelectedValue;
                            string sql;
                            switch (bpType)
                            {
                                case "L":
                                    sql = AutoCodeController.LeadSql(eventForm);
                                    break;
                                case "C":
                                    sql = AutoCodeController.CustomerSql(eventForm);
                                    break;
                                default:
                                    sql = AutoCodeController.SupplierSql(eventForm);
                                    break;
                            }
                            SetNextAutoNumberFromSql(eventForm, sql, "5");
                            eventForm.Update();
                        }
                    }
                    if (config.Items.UseAutoCodes)
                    {
                        if (eventForm.TypeEx == SboTransactionType.frm_ItemMasterData && !pVal.BeforeAction)
                        {
                            SetNextAutoNumberFromSql(eventForm, AutoCodeController.ItemSql(eventForm), "5");
                            eventForm.Update();
                        }
                    }
                    break;
                case "1287":
                    if (config.BusinessPartner.UseAutoCodes)
                    {
                        if (eventForm.TypeEx == SboTransactionType.frm_BusinessPartnerMasterData && !pVal.BeforeAction)
                        {
                            string bpType = eventForm.ComboBoxes["40"].SelectedValue;
                            string sql;
                            switch (bpType)
                            {
                                case "L":
                                    sql = AutoCodeController.LeadSql(eventForm);
                                    break;
                                case "C":
                                    sql = AutoCodeController.CustomerSql(eventForm);
                                    break;
                                default:
                                    sql = AutoCodeController.SupplierSql(eventForm);
                                    break;
                            }
                            SetNextAutoNumberFromSql(eventForm, sql, "5");
                            eventForm.Update();
                        }
                    }
                    if (config.Items.UseAutoCodes)
                    {
                        if (eventForm.TypeEx == SboTransactionType.frm_ItemMasterData && !pVal.BeforeAction)
                        {
                            SetNextAutoNumberFromSql(eventForm, AutoCodeController.ItemSql(eventForm), "5");
                            eventForm.Update();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Registers form load and item pressed events on the item master form, and additionally
        /// combo select on the business partner form. This happens only for the areas whose auto
        /// codes are enabled, matching the events HandleItemEvent reacts to on those forms.
        /// </summary>
        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (config.Items.UseAutoCodes)
            {
                eventFilter.Add(BoEventTypes.et_FORM_LOAD, new[] { SboTransactionType.frm_ItemMasterData });
                eventFilter.Add(BoEventTypes.et_ITEM_PRESSED, new[] { SboTransactionType.frm_ItemMasterData });
            }
            if (config.BusinessPartner.UseAutoCodes)
            {
                eventFilter.Add(BoEventTypes.et_FORM_LOAD, new[] { SboTransactionType.frm_BusinessPartnerMasterData });
                eventFilter.Add(BoEventTypes.et_ITEM_PRESSED, new[] { SboTransactionType.frm_BusinessPartnerMasterData });
                eventFilter.Add(BoEventTypes.et_COMBO_SELECT, new[] { SboTransactionType.frm_BusinessPartnerMasterData });
            }
        }

        /// <summary>
        /// Called outside the event handlers, so it reads the configuration itself. The card type
        /// passed in picks lead, customer or, for supplier and any other value, supplier numbering.
        /// The code goes into BOY_23_14 without a form Update.
        /// </summary>
        public static void QuickCreateBusinessPartnerLoadedEvent(B1Form eventForm, BoCardTypes defaultCardType)
        {
            var config = ConfigurationController.GetConfiguration();
            if (config.BusinessPartner.UseAutoCodes)
            {
                string sql;
                switch (defaultCardType)
                {
                    case BoCardTypes.cLid:
                        sql = AutoCodeController.LeadSql(eventForm);
                        break;
                    case BoCardTypes.cCustomer:
                        sql = AutoCodeController.CustomerSql(eventForm);
                        break;
                    case BoCardTypes.cSupplier:
                    default:
                        sql = AutoCodeController.SupplierSql(eventForm);
                        break;
                }
                SetNextAutoNumberFromSql(eventForm, sql, "BOY_23_14");
            }
        }

        /// <summary>
        /// Item counterpart of the method above: writes the ItemSql result into BOY_23_13 when item
        /// auto codes are enabled, again without Update.
        /// </summary>
        public static void QuickCreateItemLoadedEvent(B1Form eventForm)
        {
            var config = ConfigurationController.GetConfiguration();
            if (config.Items.UseAutoCodes)
            {
                SetNextAutoNumberFromSql(eventForm, AutoCodeController.ItemSql(eventForm), "BOY_23_13");
            }
        }
    }
}
