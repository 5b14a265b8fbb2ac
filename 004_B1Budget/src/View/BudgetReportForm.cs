/*
 * Lets the user pick a budget, a report layout and optional sales employee, project and profit
 * center filters, then opens a Crystal report for that choice. The budget report menu event builds
 * or reloads the form and fills its combo boxes. Picking a budget enables only the filters that
 * budget uses. The OK button validates the budget, picks the monthly or quarterly .rpt file and
 * hands the loaded report to CrystalReportDisplayer. Filter values live in user data sources, and
 * -999 means all, both for disabled filters and for the All entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Budget.Control;
using B1Budget.LRF;
using B1Budget.Model;
using Elderix.Crystal.Control;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1Budget.View{
    public class BudgetReportForm : ModuleFormAdapter {

        /// <summary>
        /// Serves both as the key for the saved form design and as the filter that limits item
        /// events to this form.
        /// </summary>
        public const string FormType = "BOY_90_BUD_REPORT";

        public BudgetReportForm(AddonData addonData) : base(addonData) { }

        /// <summary>
        /// Base handling runs first; after that, only events from this form type are handled: an OK
        /// press starts validation and the report, and a selection in the budget combo changes
        /// which filters are enabled.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm) {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType) {
                if (pVal.IsItemPressed(Button.Ok)) {
                    HandleOkButtonLogic(eventForm);
                }

                if (pVal.IsComboSelect(ComboBox.Budget)) {
                    EnableDisableOptionsBasedOnSelectedBudget(eventForm);
                }
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm) {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID) {
                case MenuItems.BudgetReport:
                    // The form opens once, in the after-action phase of the menu event; the
                    // before-action phase is ignored.
                    if (pVal.BeforeAction == false) {
                        OpenForm();
                    }
                    break;
            }
        }

        /// <summary>
        /// The form stays frozen while every combo is filled so the changes are drawn together, and
        /// the finally block unfreezes it even if filling throws.
        /// </summary>
        private static void OpenForm() {
            var form = DesignForm();
            try {
                form.Freeze();

                var cbBudget = form.ComboBoxes[ComboBox.Budget];
                cbBudget.ExpandType = BoExpandType.et_ValueDescription;
                cbBudget.SetValidValues(BudgetController.GetAllBudgetsAsValidValues());

                var cbSalesEmployee = form.ComboBoxes[ComboBox.SalesEmployee];
                cbSalesEmployee.ExpandType = BoExpandType.et_ValueDescription;
                var salesEmployees = ValidValuesHelper.Common.SalesEmployees;
                // "-999" is the All entry; EnableDisableOptions and ShowReport use the same value
                // for an unused filter, so all three places must agree.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-999", SboTranslation.All), ref salesEmployees);
                cbSalesEmployee.SetValidValues(salesEmployees);

                var cbProject = form.ComboBoxes[ComboBox.Project];
                // Entries with an empty key are removed first, so the empty entry added below is
                // the only one with that key.
                var projects = ValidValuesHelper.Common.Projects.Where(x => !String.IsNullOrEmpty(x.Key)).ToDictionary(x => x.Key, x => x.Value);
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref projects);
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-999", SboTranslation.All), ref projects);
                cbProject.SetValidValues(projects);

                var cbProfitCenter = form.ComboBoxes[ComboBox.ProfitCenter];
                var profitCenter = ValidValuesHelper.Common.DistributionRules.Where(x => !String.IsNullOrEmpty(x.Key)).ToDictionary(x => x.Key, x => x.Value);
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref profitCenter);
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-999", SboTranslation.All), ref profitCenter);
                cbProfitCenter.SetValidValues(profitCenter);

                var cbType = form.ComboBoxes[ComboBox.Type];
                cbType.ExpandType = BoExpandType.et_ValueDescription;
                var types = new Dictionary<string, string>{
                {Convert.ToInt32(ReportType.Monthly).ToString(), Translation.MonthlyReport},
                {Convert.ToInt32(ReportType.Quarterly).ToString(), Translation.QuarterlyReport}
            };
                cbType.SetValidValues(types);
                // The value 1 is ReportType.Monthly, so the form starts on the monthly report.
                form.UserDatasources[Userdatasource.Type].ValueAsInteger = 1;

                // No budget is chosen yet, so all three filters start disabled and set to -999
                // until a budget selection enables them.
                EnableDisableOptions(form, false, false, false);
            }
            finally {
                form.UnFreeze();
            }
        }

        private static B1Form DesignForm() {
            // A design already saved for this form type is reused; otherwise the form is built
            // below and saved so the next call can load it.
            var form = B1Form.GetFromXml(FormType);

            if (form != null) {
                return form;
            }

            form = new B1Form(Translation.BudgetReport, FormType, BoFormBorderStyle.fbs_FixedNoTitle, 420, 170, false);

            form.UserDatasources.Add(Userdatasource.Budget, BoDataType.dt_SHORT_TEXT, 8);
            form.UserDatasources.Add(Userdatasource.ChildFormUid, BoDataType.dt_SHORT_TEXT, 254);
            // The sales employee source is numeric because its values, -999 included, are read and
            // written as integers; the project and profit center sources hold "-999" as text.
            form.UserDatasources.Add(Userdatasource.SalesEmployee, BoDataType.dt_SHORT_NUMBER, 11);
            form.UserDatasources.Add(Userdatasource.Project, BoDataType.dt_SHORT_TEXT, 8);
            form.UserDatasources.Add(Userdatasource.ProfitCenter, BoDataType.dt_SHORT_TEXT, 8);
            form.UserDatasources.Add(Userdatasource.Type, BoDataType.dt_SHORT_NUMBER, 8);

            var stBudget = form.StaticTexts.Add(StaticText.Budget, Translation.Budget, 50);
            var stType = form.StaticTexts.Add(StaticText.Type, SboTranslation.Type, 50);
            var stSalesEmployee = form.StaticTexts.Add(StaticText.SalesEmployee, SboTranslation.SalesEmployee, 100);
            var stProject = form.StaticTexts.Add(StaticText.Project, SboTranslation.Project, 100);
            var stProfitCenter = form.StaticTexts.Add(StaticText.ProfitCenter, SboTranslation.ProfitCenter, 100);

            var cbBudget = form.ComboBoxes.Add(ComboBox.Budget, true, Userdatasource.Budget, 300);
            var cbSalesEmployee = form.ComboBoxes.Add(ComboBox.SalesEmployee, true, Userdatasource.SalesEmployee, 185);
            var cbProject = form.ComboBoxes.Add(ComboBox.Project, true, Userdatasource.Project, 185);
            var cbProfitCenter = form.ComboBoxes.Add(ComboBox.ProfitCenter, true, Userdatasource.ProfitCenter, 185);
            var cbType = form.ComboBoxes.Add(ComboBox.Type, true, Userdatasource.Type, 300);

            stBudget.Move(5, 10);
            cbBudget.PlaceRightTo(stBudget);
            stBudget.LinkTo(cbBudget);

            stSalesEmployee.PlaceBelow(cbBudget);
            form.PlaceItems(2, true, stSalesEmployee, cbSalesEmployee, stProject, cbProject, stProfitCenter, cbProfitCenter);

            stType.PlaceBelow(stBudget, 50);
            cbType.PlaceRightTo(stType);
            form.Buttons.AddOk(Button.Ok, SboTranslation.Ok);

            form.Buttons.AddCancel();

            form.AddSupportForHebrewLanguage();
            // Saving happens after every item and the Hebrew support call, so a reloaded design
            // includes them all.
            form.SaveToXML();

            return form;
        }

        /// <summary>
        /// A disabled filter is also reset to -999, so a value picked for an earlier budget cannot
        /// stay in the data source; enabling a filter leaves its current value as it is.
        /// </summary>
        private static void EnableDisableOptions(B1Form eventForm, bool salesEmployeeEnabled, bool projectEnabled, bool profitCenterEnabled) {
            eventForm.ComboBoxes[ComboBox.SalesEmployee].Enabled = salesEmployeeEnabled;
            if (salesEmployeeEnabled == false) {
                eventForm.UserDatasources[Userdatasource.SalesEmployee].ValueAsInteger = -999;
            }

            eventForm.ComboBoxes[ComboBox.Project].Enabled = projectEnabled;
            if (projectEnabled == false) {
                eventForm.UserDatasources[Userdatasource.Project].ValueAsString = (-999).ToString();
            }

            eventForm.ComboBoxes[ComboBox.ProfitCenter].Enabled = profitCenterEnabled;
            if (profitCenterEnabled == false) {
                eventForm.UserDatasources[Userdatasource.ProfitCenter].ValueAsString = (-999).ToString();
            }
        }

        /// <summary>
        /// Uses the chosen budget's UseSalesEmployee, UseProject and UseProfitCenter flags to
        /// enable exactly the matching filters; for example, a budget that only uses projects
        /// enables the project combo and forces the other two to -999.
        /// </summary>
        private static void EnableDisableOptionsBasedOnSelectedBudget(B1Form eventForm) {
            var budgetCode = eventForm.UserDatasources[Userdatasource.Budget].ValueAsString;
            var budget = BudgetController.GetBudgetByCode(budgetCode);
            EnableDisableOptions(eventForm, budget.UseSalesEmployee, budget.UseProject, budget.UseProfitCenter);
        }

        /// <summary>
        /// Any validation entry is shown in a message box and stops the report; with no entries the
        /// report is shown.
        /// </summary>
        private void HandleOkButtonLogic(B1Form eventForm) {
            var validationResult = ValidateData(eventForm);
            if (validationResult.HasEntries) {
                ValidationResultHelper.DisplaySimpleResult(ValidationResultHelper.DisplayType.Messagebox, validationResult);
            }
            else {
                ShowReport(eventForm);
            }
        }

        private void ShowReport(B1Form eventForm) {
            Notification.StatusbarWarning(Translation.GettingData);
            var budget = BudgetController.GetBudgetByCode(eventForm.UserDatasources[Userdatasource.Budget].ValueAsString);
            // Each filter defaults to -999 and is read from the form only when the budget uses it,
            // so a disabled combo's value is never passed on.
            var salesEmployee = -999;
            var project = (-999).ToString();
            var profitCenter = (-999).ToString();

            if (budget.UseSalesEmployee) {
                salesEmployee = eventForm.UserDatasources[Userdatasource.SalesEmployee].ValueAsInteger;
            }
            if (budget.UseProject) {
                project = eventForm.UserDatasources[Userdatasource.Project].ValueAsString;
            }
            if (budget.UseProfitCenter) {
                profitCenter = eventForm.UserDatasources[Userdatasource.ProfitCenter].ValueAsString;
            }

            // Declared outside the try so the catch can pass the report file name to the error
            // form; the name is still empty if the failure comes before a layout is chosen.
            var fileName = string.Empty;
            try {
                var databaseInformation = DatabaseInformationController.GetDatabaseInformation();
                // The stored integer is cast to ReportType; any value other than 1 or 2 reaches
                // the default branch, and its exception is caught below like any other.
                var type = (ReportType)eventForm.UserDatasources[Userdatasource.Type].ValueAsInteger;

                // The same dictionary goes to GetReportDocument and again to SetParameters once a
                // document is returned.
                var parameters = new Dictionary<string, object>{
               {"Budget", budget.Code},
               {"Language", (int)Addon.CurrentRunningLanguage},
               {"SalesEmployee", salesEmployee},
               {"Project", project},
               {"ProfitCenter", profitCenter}
           };

                switch (type) {
                    case ReportType.Monthly:
                        fileName = AddonData.AddonPath + "\\B1Budget_M.rpt";
                        break;
                    case ReportType.Quarterly:
                        fileName = AddonData.AddonPath + "\\B1Budget_Q.rpt";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                var report = CrystalReportController.GetReportDocument(
                    fileName,
                    databaseInformation.Server,
                    databaseInformation.Database,
                    databaseInformation.DatabaseUsername,
                    databaseInformation.DatabasePassword,
                    databaseInformation.UseIntegratedSecurity,
                    true, true, parameters);

                // The status message is cleared before the null check, so a null report ends with
                // no message and no window.
                Notification.StatusbarClear();
                if (report != null) {
                    CrystalReportController.SetParameters(report, parameters);
                    // The displayer takes over the document and disposes it after its viewer
                    // closes.
                    CrystalReportDisplayer.Show(report);
                }
            }
            catch (Exception e) {
                // Any failure while getting database information, loading the file or setting
                // parameters is shown here along with the file name.
                CrystalErrorForm.OpenForm(e, fileName);
            }
        }

        /// <summary>
        /// Only checks that the selected code resolves to a budget; an empty result lets the report
        /// be shown.
        /// </summary>
        private static ValidationResult ValidateData(B1Form eventForm) {
            var result = new ValidationResult();
            var budget = BudgetController.GetBudgetByCode(eventForm.UserDatasources[Userdatasource.Budget].ValueAsString);
            if (budget == null) {
                result.Add(new ValidationResultEntry(Translation.NoBudgetSelected));
            }
            return result;
        }

        /// <summary>
        /// IDs of the form's data sources; the handlers read filter values through these, not from
        /// the combos themselves.
        /// </summary>
        private struct Userdatasource {
            public const string Budget = "BOY_20";
            public const string ChildFormUid = "BOY_22";
            public const string SalesEmployee = "BOY_08";
            public const string Project = "BOY_09";
            public const string ProfitCenter = "BOY_11";
            public const string Type = "BOY_15";
        }

        private struct StaticText {
            public const string Budget = "BOY_01";
            public const string SalesEmployee = "BOY_02";
            public const string Project = "BOY_03";
            public const string ProfitCenter = "BOY_04";
            public const string Type = "BOY_12";
        }

        private struct ComboBox {
            public const string Budget = "BOY_10";
            public const string SalesEmployee = "BOY_05";
            public const string Project = "BOY_06";
            public const string ProfitCenter = "BOY_07";
            public const string Type = "BOY_13";
        }

        private struct Button {
            public const string Ok = "BOY_14";
        }
    }
}
