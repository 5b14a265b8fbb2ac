/*
 * Opens a small fixed dialog from the budget entry menu and fills its combos with budgets, sales
 * employees, projects and profit centers. The layout is built once, saved as XML and reused on
 * later openings. Choosing a budget enables only the filters that budget uses and forces the
 * others to -999. OK reads the budget again, collects the values of the enabled filters, and
 * passes them with a caption and this form to BudgetScenarioForm.OpenForm. The ChildFormUid data
 * source is the only state shared with the scenario.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Budget.Control;
using B1Budget.LRF;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1Budget.View{
    /// <summary>
    /// Budget entry: the user picks a budget and, where the budget is split by them, a sales
    /// employee, project and profit center; OK opens the budget scenario for that choice. The
    /// scenario writes its UID into "BOY_22" and clears it when it closes; while it is open, a
    /// click on this form brings the scenario to the front instead.
    /// </summary>
    public class BudgetForm : ModuleFormAdapter {

        /// <summary>
        /// Form type checked in EventItem; Module's event filter lists it for item press, click and
        /// combo select.
        /// </summary>
        public const string FormType = "BOY_90_BF";

        public BudgetForm(AddonData addonData) : base(addonData) { }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm) {
            base.EventItem(pVal, eventForm);

            // Events of other form types pass through the base only.
            if (pVal.FormTypeEx == FormType) {
                // The click is handled in the before phase, where BubbleEvent can still cancel it.
                if (pVal.EventType == BoEventTypes.et_CLICK && pVal.BeforeAction) {
                    FocusChildFormIfActive(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Button.Ok)) {
                    HandleOkButtonLogic(eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.Budget)) {
                    EnableDisableOptionsBasedOnSelectedBudget(eventForm);
                }
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm) {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID) {
                case MenuItems.BudgetEntry:
                    // Opens after the menu action, once per menu click.
                    if (pVal.BeforeAction == false) {
                        OpenForm();
                    }
                    break;
            }
        }

        private static void FocusChildFormIfActive(B1ItemEvent pVal, B1Form eventForm) {
            // An empty UID means no scenario window is linked to this form.
            var childUid = eventForm.UserDatasources[Userdatasource.ChildFormUid].ValueAsString;
            if (childUid != string.Empty) {
                // Cancelling the click keeps it from acting on this form while the scenario is
                // open.
                pVal.BubbleEvent = false;
                var childForm = B1Form.GetForm(childUid);
                // The scenario window is centred and shown again.
                childForm.Centrer();
                childForm.Visible = true;
            }
        }

        private static void OpenForm() {
            // DesignForm returns either the saved layout or a freshly built one; the combo values
            // below are loaded on every opening.
            var form = DesignForm();
            try {
                // Freezing suppresses redraws while all four combos are filled; the finally block
                // always unfreezes.
                form.Freeze();

                var cbBudget = form.ComboBoxes[ComboBox.Budget];
                // Each entry shows its description next to its value.
                cbBudget.ExpandType = BoExpandType.et_ValueDescription;
                cbBudget.SetValidValues(BudgetController.GetAllBudgetsAsValidValues());

                var cbSalesEmployee = form.ComboBoxes[ComboBox.SalesEmployee];
                cbSalesEmployee.ExpandType = BoExpandType.et_ValueDescription;
                var salesEmployees = ValidValuesHelper.Common.SalesEmployees;
                // "-999" is put in front as "All"; it is also the value EnableDisableOptions
                // writes when the filter is disabled.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-999", SboTranslation.All), ref salesEmployees);
                cbSalesEmployee.SetValidValues(salesEmployees);

                var cbProject = form.ComboBoxes[ComboBox.Project];
                // Entries with empty keys are dropped first and then one empty entry is added in
                // front, with "-999" in front of that. For example, projects "" and P1 become
                // "-999" (All), "" and P1, with no duplicate key.
                var projects = ValidValuesHelper.Common.Projects.Where(x => !String.IsNullOrEmpty(x.Key)).ToDictionary(x => x.Key, x => x.Value);
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref projects);
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-999", SboTranslation.All), ref projects);
                cbProject.SetValidValues(projects);

                var cbProfitCenter = form.ComboBoxes[ComboBox.ProfitCenter];
                // Profit centers come from the distribution rules and get the same treatment:
                // "All", then one empty entry, then the rules with non-empty codes.
                var profitCenter = ValidValuesHelper.Common.DistributionRules.Where(x => !String.IsNullOrEmpty(x.Key)).ToDictionary(x => x.Key, x => x.Value);
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref profitCenter);
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-999", SboTranslation.All), ref profitCenter);
                cbProfitCenter.SetValidValues(profitCenter);

                // The filters start disabled and set to "All" until a budget is chosen.
                EnableDisableOptions(form, false, false, false);
            }
            finally {
                form.UnFreeze();
            }
        }

        private static B1Form DesignForm() {
            // When a saved layout exists it is returned as it is; only the first call builds and
            // saves the form.
            var form = B1Form.GetFromXml(FormType);

            if (form != null) {
                return form;
            }

            form = new B1Form(Translation.BudgetEntry, FormType, BoFormBorderStyle.fbs_Fixed, 420, 150, false);

            // The sales employee is a number so that -999 can be stored as an integer. Project and
            // profit center are text holding "-999". The child UID allows up to 254 characters.
            form.UserDatasources.Add(Userdatasource.Budget, BoDataType.dt_SHORT_TEXT, 8);
            form.UserDatasources.Add(Userdatasource.ChildFormUid, BoDataType.dt_SHORT_TEXT, 254);
            form.UserDatasources.Add(Userdatasource.SalesEmployee, BoDataType.dt_SHORT_NUMBER, 11);
            form.UserDatasources.Add(Userdatasource.Project, BoDataType.dt_SHORT_TEXT, 8);
            form.UserDatasources.Add(Userdatasource.ProfitCenter, BoDataType.dt_SHORT_TEXT, 8);

            var stBudget = form.StaticTexts.Add(StaticText.Budget, Translation.Budget, 50);
            var stSalesEmployee = form.StaticTexts.Add(StaticText.SalesEmployee, SboTranslation.SalesEmployee, 100);
            var stProject = form.StaticTexts.Add(StaticText.Project, SboTranslation.Project, 100);
            var stProfitCenter = form.StaticTexts.Add(StaticText.ProfitCenter, SboTranslation.ProfitCenter, 100);

            var cbBudget = form.ComboBoxes.Add(ComboBox.Budget, true, Userdatasource.Budget, 300);
            var cbSalesEmployee = form.ComboBoxes.Add(ComboBox.SalesEmployee, true, Userdatasource.SalesEmployee, 185);
            var cbProject = form.ComboBoxes.Add(ComboBox.Project, true, Userdatasource.Project, 185);
            var cbProfitCenter = form.ComboBoxes.Add(ComboBox.ProfitCenter, true, Userdatasource.ProfitCenter, 185);

            // The budget row anchors the layout: its label sits at 5,10 with the combo to its
            // right.
            stBudget.Move(5, 10);
            cbBudget.PlaceRightTo(stBudget);
            stBudget.LinkTo(cbBudget);

            stSalesEmployee.PlaceBelow(cbBudget);
            // The three label and combo pairs are laid out by PlaceItems, starting below the
            // budget combo.
            form.PlaceItems(2, true, stSalesEmployee, cbSalesEmployee, stProject, cbProject, stProfitCenter, cbProfitCenter);

            form.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
            form.Buttons.AddCancel();

            form.AddSupportForHebrewLanguage();
            // Saving the layout lets the next GetFromXml call return it, so item IDs must not
            // change without the saved XML changing too.
            form.SaveToXML();

            return form;
        }

        /// <summary>
        /// A disabled filter is forced to "-999" ("All"), the value its budget lines are saved with.
        /// </summary>
        private static void EnableDisableOptions(B1Form eventForm, bool salesEmployeeEnabled, bool projectEnabled, bool profitCenterEnabled) {
            // Example: a budget that uses only projects passes false, true, false. The sales
            // employee becomes -999 and the profit center "-999", while the project keeps its
            // value and stays editable.
            eventForm.ComboBoxes[ComboBox.SalesEmployee].Enabled = salesEmployeeEnabled;
            if (salesEmployeeEnabled == false) {
                eventForm.UserDatasources[Userdatasource.SalesEmployee].ValueAsInteger = -999;
            }

            eventForm.ComboBoxes[ComboBox.Project].Enabled = projectEnabled;
            if (projectEnabled == false) {
                // (-999).ToString() gives "-999", the key added in front of the project list.
                eventForm.UserDatasources[Userdatasource.Project].ValueAsString = (-999).ToString();
            }

            eventForm.ComboBoxes[ComboBox.ProfitCenter].Enabled = profitCenterEnabled;
            if (profitCenterEnabled == false) {
                eventForm.UserDatasources[Userdatasource.ProfitCenter].ValueAsString = (-999).ToString();
            }
        }

        private static void EnableDisableOptionsBasedOnSelectedBudget(B1Form eventForm) {
            // The code is read from the data source bound to the budget combo, so it reflects the
            // selection just made.
            var budget = BudgetController.GetBudgetByCode(eventForm.UserDatasources[Userdatasource.Budget].ValueAsString);
            EnableDisableOptions(eventForm, budget.UseSalesEmployee, budget.UseProject, budget.UseProfitCenter);
        }

        private static void HandleOkButtonLogic(B1Form eventForm) {
            // The budget is looked up again on OK; with no selection the lookup gives null and
            // only the error is shown.
            var budget = BudgetController.GetBudgetByCode(eventForm.UserDatasources[Userdatasource.Budget].ValueAsString);
            if (budget == null) {
                Notification.StatusbarError(Translation.NoBudgetSelected);
                return;
            }

            // A filter's own value is read only when the budget uses that filter; the shown
            // options name the chosen values.
            var salesEmployee = -999;
            var project = (-999).ToString();
            var profitCenter = (-999).ToString();
            var options = new List<string>();
            if (budget.UseSalesEmployee) {
                salesEmployee = eventForm.UserDatasources[Userdatasource.SalesEmployee].ValueAsInteger;
                // SelectedDescription supplies the text shown in the combo, so the caption names
                // the employee rather than the number.
                options.Add(string.Format("{0}: {1}", SboTranslation.SalesEmployee, eventForm.ComboBoxes[ComboBox.SalesEmployee].SelectedDescription));
            }
            if (budget.UseProject) {
                project = eventForm.UserDatasources[Userdatasource.Project].ValueAsString;
                options.Add(string.Format("{0}: {1}", SboTranslation.Project, eventForm.ComboBoxes[ComboBox.Project].SelectedDescription));
            }
            if (budget.UseProfitCenter) {
                profitCenter = eventForm.UserDatasources[Userdatasource.ProfitCenter].ValueAsString;
                options.Add(string.Format("{0}: {1}", SboTranslation.ProfitCenter, eventForm.ComboBoxes[ComboBox.ProfitCenter].SelectedDescription));
            }

            // Options are joined with " - ". Two used filters give "Sales employee: A - Project:
            // B", and a budget with no filters gives an empty caption. This form is passed as the
            // parent of the scenario.
            BudgetScenarioForm.OpenForm(budget, eventForm, salesEmployee, project, profitCenter, string.Join(" - ", options));
        }

        /// <summary>
        /// Data-source IDs of the form; they must match those in the saved XML layout.
        /// </summary>
        private struct Userdatasource {
            public const string Budget = "BOY_20";
            public const string ChildFormUid = "BOY_22";
            public const string SalesEmployee = "BOY_08";
            public const string Project = "BOY_09";
            public const string ProfitCenter = "BOY_11";
        }

        private struct StaticText {
            public const string Budget = "BOY_01";
            public const string SalesEmployee = "BOY_02";
            public const string Project = "BOY_03";
            public const string ProfitCenter = "BOY_04";
        }

        private struct ComboBox {
            public const string Budget = "BOY_10";
            public const string SalesEmployee = "BOY_05";
            public const string Project = "BOY_06";
            public const string ProfitCenter = "BOY_07";
        }

        private struct Button {
            public const string Ok = "BOY_14";
        }
    }
}
