/*
 * Restricts choose-from-list lookups on forms as they load. Business partner, item and object type
 * 171 lists get a condition requiring U_BOY_TB_0 to equal N. Business partner lists can also be
 * limited to the current user's sales employee. Each kind of condition has its own config switch,
 * and a fixed set of forms is skipped. Pressing OK on form 666 refreshes SalesEmployeeController,
 * which supplies the sales employee code used by the current-user condition.
 */
using System;

using SAPbobsCOM;
using SAPbouiCOM;

using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

using Toolbox.Control;
using Toolbox.LRF;
using Toolbox.Model;

namespace Toolbox.Functions
{
    public class HideFromList : IFunction, IFunctionItemEvent
    {
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            string typeEx = pVal.FormTypeEx;
            bool isExcludedForm;
            // Forms listed here never receive the list conditions, whatever the settings.
            switch (typeEx)
            {
                case SboTransactionType.frm_BusinessPartnerMasterData:
                case SboTransactionType.frm_ItemMasterData:
                case "60100":
                case "96":
                case "854":
                case "4000":
                case "0":
                case "65201":
                case "857":
                case "870":
                    isExcludedForm = true;
                    break;
                default:
                    isExcludedForm = false;
                    break;
            }

            // CFL for hide from list items
            if (!isExcludedForm &&
                (config.BusinessPartner.UseShowOnlyCurrentUserBps ||
                config.BusinessPartner.UseHideFromList ||
                config.Items.UseHideFromList ||
                config.HumanResources.UseHideFromList))
            {
                // Conditions are applied once, while the form loads. Any error is shown in the
                // status bar instead of being thrown, so the form still opens without the filters.
                if (pVal.IsFormLoading())
                {
                    try
                    {
                        LoopChooseFromListsAndApplyCondition(config, eventForm);
                    }
                    catch (Exception exception)
                    {
                        Notification.StatusbarError(string.Format("{0}: {1}", Translation.UnableToApplyHideFromList, exception.Message));
                    }
                }
            }

            // Bind a user with a sales empolyee
            switch (typeEx)
            {
                // After the OK button on form 666, SalesEmployeeController is refreshed. This runs
                // whenever the event arrives, regardless of the config switches.
                case "666":
                    if (pVal.IsItemPressed(enumItems.EmployeeInfoUi.OkButton))
                    {
                        SalesEmployeeController.Refresh();
                    }
                    break;
            }
        }

        /// <summary>
        /// Visits every choose-from-list on the form, keyed by object type 2, 4 or 171; other types
        /// are ignored. Each hide-from-list condition object is created at most once per call and
        /// shared by all lists of that type.
        /// </summary>
        private static void LoopChooseFromListsAndApplyCondition(Config config, B1Form eventForm)
        {
            B1Conditions hideFromList_businessPartners = null;
            B1Conditions hideFromList_items = null;
            B1Conditions hideFromList_humanResources = null;
            B1Conditions currentUser_businessPartners = null;
            for (int i = 0, chooseFormListCount = eventForm.ChooseFromLists.Count; i < chooseFormListCount; i++)
            {
                SBO.UI.FormItems.B1ChooseFormList chooseFormList = eventForm.ChooseFromLists[i];

                switch (chooseFormList.ObjectType)
                {
                    case "2":
                        if (config.BusinessPartner.UseHideFromList)
                        {
                            if (hideFromList_businessPartners == null)
                            {
                                hideFromList_businessPartners = new B1Conditions("U_BOY_TB_0", "N");
                            }
                            ApplyHideFromListCondition(chooseFormList, hideFromList_businessPartners);
                        }
                        // Business partner lists can receive both conditions, with the
                        // current-user condition set second.
                        if (config.BusinessPartner.UseShowOnlyCurrentUserBps)
                        {
                            ApplyCurrentUserCondition(chooseFormList, currentUser_businessPartners);
                        }
                        break;
                    case "4":
                        if (!config.Items.UseHideFromList) continue;
                        if (hideFromList_items == null)
                        {
                            hideFromList_items = new B1Conditions("U_BOY_TB_0", "N");
                        }
                        ApplyHideFromListCondition(chooseFormList, hideFromList_items);
                        break;
                    case "171":
                        if (config.HumanResources.UseHideFromList)
                        {
                            if (hideFromList_humanResources == null)
                            {
                                hideFromList_humanResources = new B1Conditions("U_BOY_TB_0", "N");
                            }
                            ApplyHideFromListCondition(chooseFormList, hideFromList_humanResources);
                        }
                        break;
                }
            }
        }

        private static void ApplyHideFromListCondition(B1ChooseFormList chooseFormList, B1Conditions hideFromListCondition)
        {
            chooseFormList.SetConditions(hideFromListCondition);
        }

        /// <summary>
        /// When no condition object is passed in, looks up the current user's sales employee. If
        /// none is found it returns, leaving the list with whatever conditions it already has.
        /// Otherwise the pairs require SlpCode to equal that code and U_BOY_TB_0 to equal N.
        /// </summary>
        private static void ApplyCurrentUserCondition(B1ChooseFormList chooseFormList, B1Conditions salesEmployeeCondition)
        {
            if (salesEmployeeCondition == null)
            {
                int? salesEmployee = SalesEmployeeController.GetSalesEmployeeCodeForCurrentUser();
                if (!salesEmployee.HasValue) return;

                var conditionPairs = new SBO.UI.Collections.ConditionPairs
                                         {
                                             {"SlpCode", salesEmployee.Value.ToString()},
                                             {"U_BOY_TB_0", "N"}
                                         };

                salesEmployeeCondition = new B1Conditions(conditionPairs, true);
            }
            chooseFormList.SetConditions(salesEmployeeCondition);
        }

        /// <summary>
        /// Each enabled option registers form load events without a form type list. Item pressed is
        /// registered for form 666 only when the current-user option is on.
        /// </summary>
        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (config.BusinessPartner.UseHideFromList)
            {
                eventFilter.Add(BoEventTypes.et_FORM_LOAD);
            }
            if (config.HumanResources.UseHideFromList)
            {
                eventFilter.Add(BoEventTypes.et_FORM_LOAD);
            }
            if (config.Items.UseHideFromList)
            {
                eventFilter.Add(BoEventTypes.et_FORM_LOAD);
            }
            if (config.BusinessPartner.UseShowOnlyCurrentUserBps)
            {
                eventFilter.Add(BoEventTypes.et_FORM_LOAD);
                eventFilter.Add(BoEventTypes.et_ITEM_PRESSED, new[]{"666"});
            }
        }
    }
}
