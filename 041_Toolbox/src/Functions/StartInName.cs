/*
 * Moves keyboard focus to a fixed field on certain forms. This happens when the form loads, when
 * its item "1" is pressed, or after the Add, Duplicate or Find menu has run. Four config switches
 * (documents, banking, items, business partners) each enable their own set of form types.
 * SetupEventFilter registers form-load and item-pressed events for the enabled sets, and
 * HandleItemEvent and HandleMenuEvent then choose the field by form type. The four sets of form
 * types do not overlap, so one event leads to at most one focus call.
 */
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Toolbox.Model;

namespace Toolbox.Functions
{
    public class StartInName : IFunction, IFunctionItemEvent, IFunctionMenuEvent
    {
        /// <summary>
        /// Only sets focus. Each caller pairs a form type with the item UID to focus, for example
        /// "54" for the document form types and "11" for form type "320".
        /// </summary>
        private static void InitiateStartInName(B1Form eventForm, string nameItemUid)
        {
            eventForm.Items[nameItemUid].Focus();
        }

        /// <summary>
        /// The four config checks run one after another without returning, but their form types are
        /// disjoint, so at most one of them acts. Example: with Documents.UseStartInName on,
        /// loading a form of type "139" focuses item "54", and none of the later checks matches
        /// "139".
        /// </summary>
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            if (config.Documents.UseStartInName)
            {
                switch (pVal.FormTypeEx)
                {
                    case "149":
                    case "60091":
                    case "65300":
                    case "65308":
                    case "140":
                    case "139":
                    case "180":
                    case "179":
                    case "133":
                    case "60090":
                    case "60092":
                    case "65309":
                    case "65301":
                    case "141":
                    case "540000988"://purchaseQuotation
                    case "142":
                    case "181":
                    case "182":
                    case "143":
                        // These form types react both when the form loads and when item "1" is
                        // pressed.
                        if (pVal.IsFormLoading() || pVal.IsItemPressed("1"))
                        {
                            InitiateStartInName(eventForm, "54");
                        }
                        break;

                    case "60110": // +/- sheet
                        // Form type "60110" reacts only on load, not on item "1", and focuses item
                        // "79".
                        if (pVal.IsFormLoading())
                        {
                            InitiateStartInName(eventForm, "79"); //series
                        }
                        break;

                    case "320": // Project management
                        if (pVal.IsFormLoading() || pVal.IsItemPressed("1"))
                        {
                            InitiateStartInName(eventForm, "11");
                        }
                        break;

                    default:
                        break;
                }
            }
            if (config.Banking.UseStartInName)
            {
                switch (pVal.FormTypeEx)
                {
                    case "170":
                    case "426": // Incoming/outgoing postings
                        // Load and item "1" both focus item "32"; the two branches differ only in
                        // their condition.
                        if (pVal.IsFormLoading())
                        {
                            InitiateStartInName(eventForm, "32");
                        }
                        else if (pVal.IsItemPressed("1"))
                        {
                            InitiateStartInName(eventForm, "32");
                        }
                        break;
                }
            }
            if (config.Items.UseStartInDescription)
            {
                // The item and business partner masters react here only on form load; the Find
                // case in HandleMenuEvent covers focus after a search.
                if (pVal.IsFormLoading()
                    && pVal.FormTypeEx == "150") // Item maintainance
                {
                    InitiateStartInName(eventForm, "7");
                }
            }
            if (config.BusinessPartner.UseStartInName)
            {
                if (pVal.IsFormLoading()
                    && pVal.FormTypeEx == "134") // BP master
                {
                    InitiateStartInName(eventForm, "7");
                }
            }
        }

        /// <summary>
        /// Only menu events after the action has run (BeforeAction false) lead to a focus call.
        /// Menus other than Add, Duplicate and Find return at once through the default case.
        /// </summary>
        public void HandleMenuEvent(B1MenuEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            switch (pVal.MenuUID)
            {
                case "1282": //Add
                case "1287": //Duplicate
                    // Banking is checked without returning, so control falls through to the
                    // documents check. That check finds no match, because "170" and "426" are not
                    // in its lists.
                    if (config.Banking.UseStartInName)
                    {
                        if (!pVal.BeforeAction
                            && eventForm.TypeEx == "170")
                        {
                            InitiateStartInName(eventForm, "32");
                        }
                        else if (!pVal.BeforeAction
                            && eventForm.TypeEx == "426")
                        {
                            InitiateStartInName(eventForm, "32");
                        }
                    }

                    if (config.Documents.UseStartInName)
                    {
                        // Form types "320" and "60110" are tested before the shared list and
                        // return after focusing, giving "11" and "79" instead of "54". Example:
                        // Duplicate on a "320" form focuses "11" and stops.
                        if (!pVal.BeforeAction
                            && eventForm.TypeEx == "320")
                        {
                            InitiateStartInName(eventForm, "11");
                            return;
                        }
                        if (!pVal.BeforeAction
                            && eventForm.TypeEx == "60110")
                        {
                            InitiateStartInName(eventForm, "79");
                            return;
                        }

                        if (!pVal.BeforeAction)
                        {
                            switch (eventForm.TypeEx)
                            {
                                case "149":
                                case "60091":
                                case "65300":
                                case "65308":
                                case "140":
                                case "139":
                                case "180":
                                case "179":
                                case "133":
                                case "60090":
                                case "60092":
                                case "65309":
                                case "65301":
                                case "141":
                                case "540000988":
                                case "142":
                                case "181":
                                case "182":
                                case "143":
                                    {
                                        InitiateStartInName(eventForm, "54");
                                        return;
                                    }
                            }
                        }
                    }
                    break;

                // Find handles only the business partner ("134") and item ("150") masters, both on
                // item "7"; document, banking and project forms get no focus from Find.
                case "1281": //Find
                    if (config.BusinessPartner.UseStartInName)
                    {
                        if (!pVal.BeforeAction
                            && eventForm.TypeEx == "134")
                        {
                            InitiateStartInName(eventForm, "7");
                            return;
                        }
                    }

                    if (config.Items.UseStartInDescription)
                    {
                        if (!pVal.BeforeAction
                            && eventForm.TypeEx == "150")
                        {
                            InitiateStartInName(eventForm, "7");
                        }
                    }
                    break;

                default:
                    return;
            }
        }

        /// <summary>
        /// Each enabled switch adds its own form types for both form-load and item-pressed events,
        /// and a disabled switch adds none. The handlers recheck the same flags before acting.
        /// </summary>
        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (config.Documents.UseStartInName)
            {
                // This list must stay in step with the document cases in both handlers; a form
                // type left out here gets no events from this registration.
                eventFilter.Add(
                    BoEventTypes.et_FORM_LOAD,
                    new string[]
                        {
                            "320",//Project management
                            "60110",// +/- sheet
                            "149",
                            "60091",
                            "65300",
                            "65308",
                            "140",
                            "139",
                            "180",
                            "179",
                            "133",
                            "60090",
                            "60092",
                            "65309",
                            "65301",
                            "141",
                            "540000988",//purchaseQuotation
                            "142",
                            "181",
                            "182",
                            "143",
                        });

                // The item-pressed registration repeats the same list, including "60110", whose
                // item handler acts only on load.
                eventFilter.Add(
                    BoEventTypes.et_ITEM_PRESSED,
                    new string[]
                        {
                            "320",//Project management
                            "60110",// +/- sheet
                            "149",
                            "60091",
                            "65300",
                            "65308",
                            "140",
                            "139",
                            "180",
                            "179",
                            "133",
                            "60090",
                            "60092",
                            "65309",
                            "65301",
                            "141",
                            "540000988",//purchaseQuotation
                            "142",
                            "181",
                            "182",
                            "143",
                        });
            }
            // Masters "134" and "150" are registered for item-pressed as well, while
            // HandleItemEvent acts on them only during form load.
            if (config.BusinessPartner.UseStartInName)
            {
                eventFilter.Add(
                    BoEventTypes.et_FORM_LOAD,
                    new string[]
                        {
                            "134",//BP master
                        });

                eventFilter.Add(
                    BoEventTypes.et_ITEM_PRESSED,
                    new string[]
                        {
                            "134",//BP master
                        });
            }
            if (config.Items.UseStartInDescription)
            {
                eventFilter.Add(
                    BoEventTypes.et_FORM_LOAD,
                    new string[]
                        {
                            "150",//item master
                        });

                eventFilter.Add(
                    BoEventTypes.et_ITEM_PRESSED,
                    new string[]
                        {
                            "150",//item master
                        });
            }
            // Payment form types "170" and "426" are registered for both event types, matching the
            // load and item "1" branches of the banking check.
            if (config.Banking.UseStartInName)
            {
                eventFilter.Add(
                    BoEventTypes.et_FORM_LOAD,
                    new string[]
                        {
                            "170", // Incoming payments
                            "426" // Outgoing payments
                        });

                eventFilter.Add(
                    BoEventTypes.et_ITEM_PRESSED,
                    new string[]
                        {
                            "170", // Incoming payments
                            "426" // Outgoing payments
                        });
            }
        }
    }
}
