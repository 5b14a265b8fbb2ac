/*
 * Builds the task form layout, or returns the stored one, and holds the item UIDs both TaskForm
 * files use. When B1Form.GetFromXml finds a stored definition it is returned as is, and none of
 * the design code runs. Otherwise the form, its user datasources, choose-from-lists, labels,
 * combos, edit texts, matrix, buttons and linked buttons are created. They are placed in two
 * label-and-control columns with a tab order, and the result is saved with SaveToXML for the next
 * call. The nested structs are the single source of the UIDs that the event handlers look items up
 * by.
 */
namespace B1TimeTask.View
{
    using System.Collections.Generic;
    using System.Linq;
    using B1TimeTask.Control;
    using B1TimeTask.LRF;
    using B1TimeTask.Model;
    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.Businesslogic;
    using SBO.Enviroment;
    using SBO.UI;
    using SBO.UI.Collections;
    using SBO.UI.FormItems;
	using SAPbouiCOM;

    public partial class TaskForm
    {
        #region Methods (1) 

        // Private Methods (1) 

        private static B1Form DesignForm()
        {
            // The task table name is "@" plus FormType, the same name TaskForm.cs builds for
            // DBDatasources; allocated employees live in a separate table.
            const string taskTable = "@" + FormType;
            const string allocatedEmployeesTable = "@BOY_38_ALLOC_EMP";

            // A stored form is reused, so later edits to the layout below only apply when no
            // stored definition is found.
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                // A fixed-border form 610 wide and 480 high, using FormType as both its type and
                // its UID.
                form = new B1Form(Translation.Task, FormType, BoFormBorderStyle.fbs_Fixed, 610, 480, FormType, true);
                form.AddUniversalLinkButton();

                // These user datasources hold values that are not columns of the task table: the
                // hours total, the pending sales-order link, formatted text and the sales-order
                // price fields.
                form.UserDatasources.Add(UserDatasource.AllocatedHours, BoDataType.dt_LONG_NUMBER);
                form.UserDatasources.Add(UserDatasource.SalesOrderDocEntry, BoDataType.dt_SHORT_NUMBER);
                form.UserDatasources.Add(UserDatasource.SalesOrderLineNum, BoDataType.dt_SHORT_NUMBER);
                // 254 characters leave room for the formatted price text written by
                // SetBilledAmount.
                form.UserDatasources.Add(UserDatasource.BilledAmount, BoDataType.dt_SHORT_TEXT, 254);
                // The connection display text is limited to 20 characters.
                form.UserDatasources.Add(UserDatasource.ConnectedObjectDisplayValue, BoDataType.dt_SHORT_TEXT, 20);
                form.UserDatasources.Add(UserDatasource.FixedPriceForSalesOrder, BoDataType.dt_QUANTITY);
                // Three characters hold a currency code.
                form.UserDatasources.Add(UserDatasource.FixedPriceCurrencyForSalesOrder, BoDataType.dt_SHORT_TEXT, 3);

                // Each list gets its UID and an object type code; the business partner and item
                // lists also get shared conditions.
                form.ChooseFromLists.Add(ChooseFromList.EmployeeCode, "171", true);
                form.ChooseFromLists.Add(ChooseFromList.ConnectedObjectBusinessPartner, "2", false, B1Conditions.CommonConditions.BpOnlyCustomersAndLeads);
                form.ChooseFromLists.Add(ChooseFromList.ConnectedObjectSalesOrder, "17");
                form.ChooseFromLists.Add(ChooseFromList.Item, "4", false, B1Conditions.CommonConditions.ItemsSales);
                form.ChooseFromLists.Add(ChooseFromList.TransportUnitItemCode, "4", false, B1Conditions.CommonConditions.ItemsSales);
                form.ChooseFromLists.Add(ChooseFromList.TransportTimeItemCode, "4", false, B1Conditions.CommonConditions.ItemsSales);

                // When multiple costing codes are supported, each profit-centre list is limited to
                // its own dimension code and to active entries. Otherwise all five lists are added
                // without conditions.
                if (SboVersion.IsMultipleCostingCodesSupported())
                {
                    var dimension1Conditions = new ConditionPairs();
                    dimension1Conditions.Add("DimCode", "1");
                    dimension1Conditions.Add("Active", "Y");
                    form.ChooseFromLists.Add(ChooseFromList.ProfitCentre1, "62", false, new B1Conditions(dimension1Conditions, true));

                    var dimension2Conditions = new ConditionPairs();
                    dimension2Conditions.Add("DimCode", "2");
                    dimension2Conditions.Add("Active", "Y");
                    form.ChooseFromLists.Add(ChooseFromList.ProfitCentre2, "62", false, new B1Conditions(dimension2Conditions, true));

                    var dimension3Conditions = new ConditionPairs();
                    dimension3Conditions.Add("DimCode", "3");
                    dimension3Conditions.Add("Active", "Y");
                    form.ChooseFromLists.Add(ChooseFromList.ProfitCentre3, "62", false, new B1Conditions(dimension3Conditions, true));

                    var dimension4Conditions = new ConditionPairs();
                    dimension4Conditions.Add("DimCode", "4");
                    dimension4Conditions.Add("Active", "Y");
                    form.ChooseFromLists.Add(ChooseFromList.ProfitCentre4, "62", false, new B1Conditions(dimension4Conditions, true));

                    var dimension5Conditions = new ConditionPairs();
                    dimension5Conditions.Add("DimCode", "5");
                    dimension5Conditions.Add("Active", "Y");
                    form.ChooseFromLists.Add(ChooseFromList.ProfitCentre5, "62", false, new B1Conditions(dimension5Conditions, true));
                }
                else
                {
                    form.ChooseFromLists.Add(ChooseFromList.ProfitCentre1, "62", false);
                    form.ChooseFromLists.Add(ChooseFromList.ProfitCentre2, "62", false);
                    form.ChooseFromLists.Add(ChooseFromList.ProfitCentre3, "62", false);
                    form.ChooseFromLists.Add(ChooseFromList.ProfitCentre4, "62", false);
                    form.ChooseFromLists.Add(ChooseFromList.ProfitCentre5, "62", false);
                }
                // The project list is added with no conditions.
                form.ChooseFromLists.Add(ChooseFromList.Project, "63");

                // Labels are 120 wide. Profit centres 2 to 5, customer name and the two status
                // captions start blank; OpenForm captions the active dimensions, and
                // OpenCloseTaskEditablility writes the status captions.
                var nameLabel = form.StaticTexts.Add(StaticText.Name, SboTranslation.Name, 120);
                var descriptionLabel = form.StaticTexts.Add(StaticText.Description, SboTranslation.Description, 120);
                var connectedObjectTypeLabel = form.StaticTexts.Add(StaticText.ConnectedObjectType, Translation.ConnectionType, 120);
                var connectedObjectLabel = form.StaticTexts.Add(StaticText.ConnectedObject, Translation.Connection, 120);
                var budgetLabel = form.StaticTexts.Add(StaticText.Budget, Translation.BudgetHours, 120);
                var allocatedEmployeesLabel = form.StaticTexts.Add(StaticText.AllocatedEmployees, SboTranslation.Employees, 120);
                var docEntryLabel = form.StaticTexts.Add(StaticText.DocEntry, Translation.TaskId, 120);
                var dateLabel = form.StaticTexts.Add(StaticText.Date, SboTranslation.Date, 120);
                var expectedBillingDateLabel = form.StaticTexts.Add(StaticText.ExpectedBillingDate, Translation.ExpectedBillingDate, 120);
                var allocatedHoursLabel = form.StaticTexts.Add(StaticText.AllocatedHours, Translation.AllocatedHours, 120);
                var itemLabel = form.StaticTexts.Add(StaticText.Item, SboTranslation.Item, 120);
                var profitCentre1Label = form.StaticTexts.Add(StaticText.ProfitCentre1, SboTranslation.ProfitCenter, 120);
                var profitCentre2Label = form.StaticTexts.Add(StaticText.ProfitCentre2, string.Empty, 120);
                var profitCentre3Label = form.StaticTexts.Add(StaticText.ProfitCentre3, string.Empty, 120);
                var profitCentre4Label = form.StaticTexts.Add(StaticText.ProfitCentre4, string.Empty, 120);
                var profitCentre5Label = form.StaticTexts.Add(StaticText.ProfitCentre5, string.Empty, 120);
                var projectLabel = form.StaticTexts.Add(StaticText.Project, SboTranslation.Project, 120);
                var taskTypeLabel = form.StaticTexts.Add(StaticText.TaskType, Translation.TaskType, 120);
                var billingTypeLabel = form.StaticTexts.Add(StaticText.BillingType, Translation.BillingType, 120);
                var billingFormatLabel = form.StaticTexts.Add(StaticText.BillingFormat, Translation.BillingFormat, 120);
                var fixedPriceLabel = form.StaticTexts.Add(StaticText.FixedPrice, Translation.FixedPrice, 120);
                var customerLabel = form.StaticTexts.Add(StaticText.Customer, SboTranslation.Customer, 120);
                var customerNameLabel = form.StaticTexts.Add(StaticText.CustomerName, string.Empty, 120);
                // The fixed-price label starts hidden; HandleBillingTypeChanged shows it only for
                // FixedPrice.
                fixedPriceLabel.Visible = false;
                var taskStatusLabel = form.StaticTexts.Add(StaticText.TaskStatus, Translation.TaskStatus, 120);
                var invoicedAmountLabel = form.StaticTexts.Add(StaticText.InvoicedAmount, Translation.BilledAmount, 120);
                var internalRemarkLabel = form.StaticTexts.Add(StaticText.InternalRemark, Translation.InternalRemark, 120);
                var externalRemarkLabel = form.StaticTexts.Add(StaticText.ExternalRemark, Translation.ExternalRemark, 120);
                // The two status captions are 280 wide, twice the usual label width plus room, and
                // right-justified below.
                var canRegisterHoursLabel = form.StaticTexts.Add(StaticText.CanRegisterHours, string.Empty, 280);
                var canBeBilledLabel = form.StaticTexts.Add(StaticText.CanBeBilled, string.Empty, 280);
                var ownerLabel = form.StaticTexts.Add(StaticText.Owner, SboTranslation.Owner, 120);
                canBeBilledLabel.RightJustified = true;
                canRegisterHoursLabel.RightJustified = true;
                var transportTimeItemLabel = form.StaticTexts.Add(StaticText.TransportTimeItem, Translation.TransportTimeItem, 120);
                var transportUnitItemLabel = form.StaticTexts.Add(StaticText.TransportUnitItem, Translation.TransportUnitItem, 120);
                var transportUnitRegistrationLabel = form.StaticTexts.Add(StaticText.AllowTransportUnitRegistration, Translation.TransportUnitRegistration, 120);
                var transportTimeRegistrationLabel = form.StaticTexts.Add(StaticText.AllowTransportTimeRegistration, Translation.TransportTimeRegistration, 120);

                // Combos bound to task table fields, mostly 145 wide; the currency combos are 35
                // wide to sit beside the 109-wide price fields.
                var connectedObjectTypeCombo = form.ComboBoxes.Add(ComboBox.ConnectedObjectType, true, taskTable, "U_BOY_CONNOBJ", 145);
                var taskTypeCombo = form.ComboBoxes.Add(ComboBox.TaskType, true, taskTable, "U_BOY_TASK_TYPE", 145);
                var taskStatusCombo = form.ComboBoxes.Add(ComboBox.TaskStatus, true, taskTable, "U_BOY_STAT", 145);
                var fixedPriceCurrencyForBpCombo = form.ComboBoxes.Add(ComboBox.FixedPriceCurrencyForBp, false, taskTable, "U_BOY_CURR", 35);
                fixedPriceCurrencyForBpCombo.Visible = false;
                // The sales-order currency is bound to a user datasource, not the task table, so
                // it is never saved with the task.
                var fixedPriceCurrencyForSalesOrderCombo = form.ComboBoxes.Add(ComboBox.FixedPriceCurrencyForSalesOrder, false, UserDatasource.FixedPriceCurrencyForSalesOrder, 35);
                fixedPriceCurrencyForSalesOrderCombo.Visible = false;
                var billingTypeCombo = form.ComboBoxes.Add(ComboBox.BillingType, true, taskTable, "U_BOY_BILLT", 145);
                // Billing type and billing format values are set only here at design time, while
                // the other combos are filled on every open by SetValidValuesOnComboboxes.
                Dictionary<string, string> billingTypes = BillingTypeController.GetBilligTypesAsValidValues();
                billingTypeCombo.SetValidValues(billingTypes);
                var billingFormatCombo = form.ComboBoxes.Add(ComboBox.BillingFormat, true, taskTable, "U_BOY_INV_FORM", 145);
                Dictionary<string, string> billingFormats = InvoiceFormatTypeController.GetInvoiceFormatTypesAsValidValues();
                billingFormatCombo.SetValidValues(billingFormats);
                var ownerCombo = form.ComboBoxes.Add(ComboBox.Owner, true, taskTable, "U_BOY_OWNER", 145);

                var nameEdit = form.EditTexts.Add(EditText.Name, SboTranslation.Name, taskTable, "U_BOY_NAME", 145);
                // The task id edit text is bound to DocNum, not DocEntry, although its UID
                // constant is named DocEntry.
                var docEntryEdit = form.EditTexts.Add(EditText.DocEntry, Translation.TaskId, taskTable, "DocNum", 145);
                // Bound to the display user datasource; the real id lives in U_BOY_CONNOBJID and
                // is written separately. The initial business-partner list is rebound by
                // SetConnectedObjectType.
                var connectedObjectIdEdit = form.EditTexts.Add(EditText.ConnectedObjectId, Translation.ConnectedObjectId, UserDatasource.ConnectedObjectDisplayValue, 145);
                connectedObjectIdEdit.SetChooseFromList(ChooseFromList.ConnectedObjectBusinessPartner, "CardCode");
                var budgetEdit = form.EditTexts.Add(EditText.Budget, Translation.BudgetHours, taskTable, "U_BOY_HOURS", 145);
                budgetEdit.RightJustified = true;
                // The description is a 280 by 50 text area spanning more width than the usual 145.
                var descriptionEdit = form.EditTexts.AddTextArea(EditText.Description, SboTranslation.Description, taskTable, "U_BOY_DESC", 280, 50, true);
                var startDateEdit = form.EditTexts.Add(EditText.StartDate, Translation.StartDate, taskTable, "U_BOY_ST_DT", 145);
                var endDateEdit = form.EditTexts.Add(EditText.EndDate, Translation.ExpectedBillingDate, taskTable, "U_BOY_END_DT", 145);
                var hourlyRateItemEdit = form.EditTexts.Add(EditText.HourlyRateItem, SboTranslation.Item, taskTable, "U_BOY_ITM", 145);
                var allocatedHoursEdit = form.EditTexts.Add(EditText.AllocatedHours, Translation.AllocatedHours, UserDatasource.AllocatedHours, 145);
                allocatedHoursEdit.RightJustified = true;
                var profitCentre1Edit = form.EditTexts.Add(EditText.ProfitCentre1, string.Empty, taskTable, "U_BOY_PRFC", 145);
                var profitCentre2Edit = form.EditTexts.Add(EditText.ProfitCentre2, string.Empty, taskTable, "U_BOY_PRFC2", 145);
                var profitCentre3Edit = form.EditTexts.Add(EditText.ProfitCentre3, string.Empty, taskTable, "U_BOY_PRFC3", 145);
                var profitCentre4Edit = form.EditTexts.Add(EditText.ProfitCentre4, string.Empty, taskTable, "U_BOY_PRFC4", 145);
                var profitCentre5Edit = form.EditTexts.Add(EditText.ProfitCentre5, string.Empty, taskTable, "U_BOY_PRFC5", 145);
                var projectEdit = form.EditTexts.Add(EditText.Project, SboTranslation.Project, taskTable, "U_BOY_PROJ", 145);
                var cardCodeEdit = form.EditTexts.Add(EditText.CardCode, SboTranslation.BpCode, taskTable, "U_BOY_BP_C", 145);
                var cardNameEdit = form.EditTexts.Add(EditText.CardName, SboTranslation.Customer, taskTable, "U_BOY_BP_N", 145);
                // 109 wide so that, with a 1-pixel gap and the 35-wide currency combo to its
                // right, the pair spans 145 like the other fields (109 + 1 + 35).
                var fixedPriceForBpEdit = form.EditTexts.Add(EditText.FixedPriceForBp, Translation.FixedPrice, taskTable, "U_BOY_FIXED", 109);
                fixedPriceForBpEdit.RightJustified = true;
                var fixedPriceForSalesOrderEdit = form.EditTexts.Add(EditText.FixedPriceForSalesOrder, Translation.FixedPrice, UserDatasource.FixedPriceForSalesOrder, 109);
                fixedPriceForSalesOrderEdit.RightJustified = true;
                // Disabled and bound to the BilledAmount text datasource, which holds the
                // formatted amount.
                var invoicedAmountEdit = form.EditTexts.Add(EditText.InvoicedAmount, Translation.BilledAmount, UserDatasource.BilledAmount, 145);
                invoicedAmountEdit.Enabled = false;
                invoicedAmountEdit.RightJustified = true;
                // Both fixed price edits start hidden and share one position;
                // HandleBillingTypeChanged shows at most one of them.
                fixedPriceForBpEdit.Visible = false;
                fixedPriceForSalesOrderEdit.Visible = false;

                hourlyRateItemEdit.SetChooseFromList(ChooseFromList.Item, "ItemCode");
                projectEdit.SetChooseFromList(ChooseFromList.Project, "PrjCode");
                profitCentre1Edit.SetChooseFromList(ChooseFromList.ProfitCentre1, "OcrCode");
                profitCentre2Edit.SetChooseFromList(ChooseFromList.ProfitCentre2, "OcrCode");
                profitCentre3Edit.SetChooseFromList(ChooseFromList.ProfitCentre3, "OcrCode");
                profitCentre4Edit.SetChooseFromList(ChooseFromList.ProfitCentre4, "OcrCode");
                profitCentre5Edit.SetChooseFromList(ChooseFromList.ProfitCentre5, "OcrCode");

                var transportUnitRegistrationCombo = form.ComboBoxes.Add(ComboBox.TransportUnitRegistration, true, taskTable, "U_BOY_USETR", 145);
                var transportTimeRegistrationCombo = form.ComboBoxes.Add(ComboBox.TransportTimeRegistration, true, taskTable, "U_BOY_USETTR", 145);
                var transportUnitItemEdit = form.EditTexts.Add(EditText.TransportUnitItemCode, Translation.TransportRegistrationItemcode, taskTable, "U_BOY_USETRIC", 145);
                transportUnitItemEdit.SetChooseFromList(ChooseFromList.TransportUnitItemCode, "ItemCode");
                var transportTimeItemEdit = form.EditTexts.Add(EditText.TransportTimeItemCode, Translation.TransportTimeRegistrationItemcode, taskTable, "U_BOY_USETTRIC", 145);
                transportTimeItemEdit.SetChooseFromList(ChooseFromList.TransportTimeItemCode, "ItemCode");

                // Single-row selection, 510 by 100. Columns are "#" bound to VisOrder (20), the
                // employee id as a linked button with the employee list (66), the name (305) and
                // the hours (100), 491 in total.
                var allocatedEmployeesMatrix = form.Matrixes.Add(Matrix.AllocatedEmployees.Uid, 510, 100, BoMatrixSelect.ms_Single);
                allocatedEmployeesMatrix.Columns.AddEditText(Matrix.AllocatedEmployees.Columns.Hash, "#", 20, false, true, allocatedEmployeesTable, "VisOrder");
                var employeeIdColumn = allocatedEmployeesMatrix.Columns.AddLinkedButton(Matrix.AllocatedEmployees.Columns.EmployeeId, Translation.EmpId, 66, true, true, allocatedEmployeesTable, "U_BOY_EMPID", BoLinkedObject.lf_Employee);
                // The list is bound to the id column on empid; ChooseEmployee copies empID,
                // firstName and lastName from the chosen rows.
                employeeIdColumn.SetChooseFromList(ChooseFromList.EmployeeCode, "empid");
                allocatedEmployeesMatrix.Columns.AddEditText(Matrix.AllocatedEmployees.Columns.EmployeeName, SboTranslation.Name, 305, false, true, allocatedEmployeesTable, "U_BOY_NAME");
                var hoursColumn = allocatedEmployeesMatrix.Columns.AddEditText(Matrix.AllocatedEmployees.Columns.Hours, Translation.Hours, 100, true, true, allocatedEmployeesTable, "U_BOY_HOURS");
                hoursColumn.RightJustified = true;

                // The add and remove buttons are 50 wide; PlaceRelatedButtons positions them
                // against the matrix below.
                var addEmployeeButton = form.Buttons.Add(Buttons.AddEmployee, SboTranslation.Add, 50);
                var removeEmployeeButton = form.Buttons.Add(Buttons.RemoveEmployee, SboTranslation.Remove, 50);

                // The connection link starts as a business-partner link; SetConnectedObjectType
                // switches it to an order link for sales-order tasks.
                form.LinkedButtons.Add(LinkedButton.ConnectedObject, EditText.ConnectedObjectId, BoLinkedObject.lf_BusinessPartner);
                form.LinkedButtons.Add(LinkedButton.HourlyRateItem, EditText.HourlyRateItem, BoLinkedObject.lf_Items);
                form.LinkedButtons.Add(LinkedButton.CardCode, EditText.CardCode, BoLinkedObject.lf_BusinessPartner);
                form.LinkedButtons.Add(LinkedButton.TransportRegistrationItemCode, EditText.TransportUnitItemCode, BoLinkedObject.lf_Items);
                form.LinkedButtons.Add(LinkedButton.TransportTimeRegistrationItemCode, EditText.TransportTimeItemCode, BoLinkedObject.lf_Items);

                // Both remarks are 145 by 28 text areas in the right column.
                var internalRemarkEdit = form.EditTexts.AddTextArea(TextArea.InternalRemark, Translation.InternalRemark, taskTable, "U_BOY_INT_REM", 145, 28, true);
                var externalRemarkEdit = form.EditTexts.AddTextArea(TextArea.ExternalRemark, Translation.ExternalRemark, taskTable, "U_BOY_EXT_REM", 145, 28, true);

                // The first label sets the origin at (5, 5) that the first PlaceItems call lays
                // out from.
                nameLabel.Left = 5;
                nameLabel.Top = 5;

                // Left column: label and control in pairs, each label followed by its control, in
                // top-to-bottom order.
                form.PlaceItems(2, true, new B1Item[]
                    {
                        nameLabel, nameEdit,
                        connectedObjectTypeLabel, connectedObjectTypeCombo,
                        connectedObjectLabel, connectedObjectIdEdit,
                        customerLabel, cardCodeEdit,
                        customerNameLabel, cardNameEdit,
                        budgetLabel, budgetEdit,
                        allocatedHoursLabel, allocatedHoursEdit,
                        billingTypeLabel, billingTypeCombo,
                        fixedPriceLabel, fixedPriceForBpEdit,
                        itemLabel, hourlyRateItemEdit,
                        transportUnitRegistrationLabel, transportUnitRegistrationCombo,
                        transportUnitItemLabel, transportUnitItemEdit,
                        transportTimeRegistrationLabel, transportTimeRegistrationCombo,
                        transportTimeItemLabel, transportTimeItemEdit,
                        billingFormatLabel, billingFormatCombo
                    });

                // The sales-order fixed price sits exactly on the BP fixed price so that whichever
                // is visible occupies the same spot.
                fixedPriceForSalesOrderEdit.Top = fixedPriceForBpEdit.Top;
                fixedPriceForSalesOrderEdit.Left = fixedPriceForBpEdit.Left;
                fixedPriceCurrencyForBpCombo.PlaceRightTo(fixedPriceForBpEdit, 1);
                fixedPriceCurrencyForSalesOrderCombo.PlaceRightTo(fixedPriceForSalesOrderEdit, 1);
                // The right column starts from the task id label placed to the right of the name
                // edit.
                docEntryLabel.PlaceRightTo(nameEdit);

                form.PlaceItems(2, true, new B1Item[]
                    {
                        docEntryLabel, docEntryEdit,
                        dateLabel, startDateEdit,
                        expectedBillingDateLabel, endDateEdit,
                        ownerLabel, ownerCombo,
                        invoicedAmountLabel, invoicedAmountEdit,
                        taskTypeLabel, taskTypeCombo,
                        projectLabel, projectEdit,
                        profitCentre1Label, profitCentre1Edit,
                        profitCentre2Label, profitCentre2Edit,
                        profitCentre3Label, profitCentre3Edit,
                        profitCentre4Label, profitCentre4Edit,
                        profitCentre5Label, profitCentre5Edit,
                        internalRemarkLabel, internalRemarkEdit
                    });

                // Text areas are taller than one line, so the next label is pushed down by the
                // area height minus 13; a 28-high area gives a 15-pixel offset.
                externalRemarkLabel.PlaceBelow(internalRemarkLabel, internalRemarkEdit.Height - 13);
                externalRemarkEdit.PlaceRightTo(externalRemarkLabel);
                taskStatusLabel.PlaceBelow(externalRemarkLabel, externalRemarkEdit.Height - 13);
                taskStatusCombo.PlaceRightTo(taskStatusLabel);
                canRegisterHoursLabel.PlaceBelow(taskStatusLabel);
                canBeBilledLabel.PlaceBelow(canRegisterHoursLabel);
                // Description and the matrix go below the last left-column label and so span
                // beneath both columns.
                descriptionLabel.PlaceBelow(billingFormatLabel);
                descriptionEdit.PlaceBelow(descriptionLabel);
                allocatedEmployeesLabel.PlaceBelow(descriptionEdit);
                allocatedEmployeesMatrix.PlaceBelow(allocatedEmployeesLabel);
                // The two employee buttons are placed in relation to the matrix with a spacing of
                // 3.
                allocatedEmployeesMatrix.PlaceRelatedButtons(3, new[] { addEmployeeButton, removeEmployeeButton });

                // Each edit text is tied to its link button, matching the pairs added with
                // LinkedButtons.Add above.
                connectedObjectIdEdit.LinkToLinkButton(LinkedButton.ConnectedObject);
                hourlyRateItemEdit.LinkToLinkButton(LinkedButton.HourlyRateItem);
                cardCodeEdit.LinkToLinkButton(LinkedButton.CardCode);
                transportUnitItemEdit.LinkToLinkButton(LinkedButton.TransportRegistrationItemCode);
                transportTimeItemEdit.LinkToLinkButton(LinkedButton.TransportTimeRegistrationItemCode);

                // These items are linked to the ones they were placed against.
                descriptionLabel.LinkTo(billingFormatLabel);
                descriptionEdit.LinkTo(descriptionLabel);
                allocatedEmployeesLabel.LinkTo(descriptionEdit);
                taskStatusLabel.LinkTo(externalRemarkLabel);
                taskStatusCombo.LinkTo(taskStatusLabel);
                canRegisterHoursLabel.LinkTo(taskStatusLabel);
                canBeBilledLabel.LinkTo(taskStatusLabel);

                // Tab order runs down the left column, then the right column, then the status
                // combo and finally the description.
                form.SetTabOrder(new B1Item[]
                    {
                        nameEdit,
                        connectedObjectTypeCombo,
                        connectedObjectIdEdit,
                        cardCodeEdit,
                        cardNameEdit,
                        budgetEdit,
                        allocatedHoursEdit,
                        billingTypeCombo,
                        fixedPriceForBpEdit,
                        fixedPriceForSalesOrderEdit,
                        fixedPriceCurrencyForBpCombo,
                        fixedPriceCurrencyForSalesOrderCombo,
                        hourlyRateItemEdit,
                        transportUnitRegistrationCombo,
                        transportUnitItemEdit,
                        transportTimeRegistrationCombo,
                        transportTimeItemEdit,
                        billingFormatCombo,
                        docEntryEdit,
                        startDateEdit,
                        endDateEdit,
                        ownerCombo,
                        invoicedAmountEdit,
                        taskTypeCombo,
                        projectEdit,
                        profitCentre1Edit,
                        profitCentre2Edit,
                        profitCentre3Edit,
                        profitCentre4Edit,
                        profitCentre5Edit,
                        internalRemarkEdit,
                        externalRemarkEdit,
                        taskStatusCombo,
                        descriptionEdit
                    });

                // Record browsing is driven by the task id edit text, which holds DocNum.
                form.BrowseBy = EditText.DocEntry;
                form.AddSupportForHebrewLanguage();
                // Saving here means the next DesignForm call gets the form from GetFromXml and
                // skips this block.
                form.SaveToXML();
            }
            return form;
        }

        /// <summary>
        /// UIDs of the two buttons that add and remove allocated employees.
        /// </summary>
        private struct Buttons
        {
            // Constants (2) 

            public const string AddEmployee = "BOY_52";
            public const string RemoveEmployee = "BOY_53";
        }

        /// <summary>
        /// UIDs of the choose-from-lists; EventItem matches events against these to pick a handler.
        /// </summary>
        private struct ChooseFromList
        {
            // Constants (12) 

            public const string ConnectedObjectBusinessPartner = "BOY_40";
            public const string ConnectedObjectSalesOrder = "BOY_41";
            public const string EmployeeCode = "BOY_42";
            public const string Item = "BOY_43";
            public const string Project = "BOY_44";
            public const string ProfitCentre1 = "BOY_45";
            public const string ProfitCentre2 = "BOY_90";
            public const string ProfitCentre3 = "BOY_91";
            public const string ProfitCentre4 = "BOY_92";
            public const string ProfitCentre5 = "BOY_93";
            public const string TransportUnitItemCode = "BOY_78";
            public const string TransportTimeItemCode = "BOY_79";
        }

        /// <summary>
        /// UIDs of the combo boxes, which are bound to task table fields except the sales-order
        /// currency.
        /// </summary>
        private struct ComboBox
        {
            // Constants (10) 

            public const string BillingType = "BOY_46";
            public const string BillingFormat = "BOY_47";
            public const string ConnectedObjectType = "BOY_48";
            public const string TaskType = "BOY_49";
            public const string FixedPriceCurrencyForBp = "BOY_50";
            public const string TaskStatus = "BOY_51";
            public const string FixedPriceCurrencyForSalesOrder = "BOY_68";
            public const string TransportUnitRegistration = "BOY_70";
            public const string TransportTimeRegistration = "BOY_71";
            public const string Owner = "BOY_95";
        }

        /// <summary>
        /// UIDs of the edit texts. DocEntry is bound to DocNum, and ConnectedObjectId,
        /// AllocatedHours, InvoicedAmount and FixedPriceForSalesOrder are bound to user
        /// datasources.
        /// </summary>
        private struct EditText
        {
            // Constants (22) 
            
            public const string DocEntry = "BOY_22";
            public const string Name = "BOY_23";
            public const string ConnectedObjectId = "BOY_24";
            public const string Budget = "BOY_25"; // number of hours
            public const string Description = "BOY_26";
            public const string StartDate = "BOY_27";
            public const string EndDate = "BOY_28";
            public const string ProfitCentre1 = "BOY_29";
            public const string ProfitCentre2 = "BOY_82";
            public const string ProfitCentre3 = "BOY_83";
            public const string ProfitCentre4 = "BOY_84";
            public const string ProfitCentre5 = "BOY_85";
            public const string HourlyRateItem = "BOY_30";
            public const string Project = "BOY_31";
            public const string AllocatedHours = "BOY_32";
            public const string CardCode = "BOY_33";
            public const string CardName = "BOY_34";
            public const string FixedPriceForBp = "BOY_35";
            public const string InvoicedAmount = "BOY_36";
            public const string FixedPriceForSalesOrder = "BOY_69";
            public const string TransportUnitItemCode = "BOY_72";
            public const string TransportTimeItemCode = "BOY_73";
        }

        /// <summary>
        /// UIDs of the linked buttons beside the connection, item, card code and transport item
        /// fields.
        /// </summary>
        private struct LinkedButton
        {
            // Constants (5) 

            public const string ConnectedObject = "BOY_38";
            public const string HourlyRateItem = "BOY_39";
            public const string CardCode = "BOY_63";
            public const string TransportRegistrationItemCode = "BOY_80";
            public const string TransportTimeRegistrationItemCode = "BOY_81";
        }

        /// <summary>
        /// UIDs of the allocated-employees matrix and its columns.
        /// </summary>
        private struct Matrix
        {
            // Constants (1) 

            public struct AllocatedEmployees
            {
                public const string Uid = "BOY_37";

                /// <summary>
                /// Column UIDs are the matrix UID plus a letter; Hash is the "#" row-number column.
                /// </summary>
                public struct Columns
                {
                    // Constants (4) 

                    public const string Hash = "BOY_37a";
                    public const string EmployeeId = "BOY_37b";
                    public const string Hours = "BOY_37c";
                    public const string EmployeeName = "BOY_37d";
                }
            }
        }

        /// <summary>
        /// UIDs of the labels. ProfitCentre2 to 5 get their captions at open time from the
        /// cost-accounting dimensions.
        /// </summary>
        private struct StaticText
        {
            // Constants (34) 
            
            public const string Name = "BOY_1";
            public const string ConnectedObjectType = "BOY_2";
            public const string ConnectedObject = "BOY_3";
            public const string Budget = "BOY_4";
            public const string AllocatedEmployees = "BOY_5";
            public const string Description = "BOY_6";
            public const string DocEntry = "BOY_7";
            public const string Date = "BOY_8";
            public const string ExpectedBillingDate = "BOY_9";
            public const string ProfitCentre1 = "BOY_10";
            public const string ProfitCentre2 = "BOY_86";
            public const string ProfitCentre3 = "BOY_87";
            public const string ProfitCentre4 = "BOY_88";
            public const string ProfitCentre5 = "BOY_89";
            public const string Item = "BOY_11";
            public const string AllocatedHours = "BOY_12";
            public const string Project = "BOY_13";
            public const string TaskType = "BOY_14";
            public const string InternalRemark = "BOY_15";
            public const string ExternalRemark = "BOY_16";
            public const string BillingType = "BOY_17";
            public const string BillingFormat = "BOY_18";
            public const string FixedPrice = "BOY_19";
            public const string TaskStatus = "BOY_20";
            public const string InvoicedAmount = "BOY_21";
            public const string Customer = "BOY_61";
            public const string CustomerName = "BOY_62";
            public const string CanRegisterHours = "BOY_64";
            public const string CanBeBilled = "BOY_65";
            public const string AllowTransportUnitRegistration = "BOY_74";
            public const string AllowTransportTimeRegistration = "BOY_75";
            public const string TransportUnitItem = "BOY_76";
            public const string TransportTimeItem = "BOY_77";
            public const string Owner = "BOY_94";
        }

        /// <summary>
        /// UIDs of the internal and external remark text areas, looked up through EditTexts.
        /// </summary>
        private struct TextArea
        {
            // Constants (2) 

            public const string InternalRemark = "BOY_58";
            public const string ExternalRemark = "BOY_59";
        }

        /// <summary>
        /// UIDs of the user datasources that hold values outside the task table.
        /// </summary>
        private struct UserDatasource
        {
            // Constants (7) 

            public const string AllocatedHours = "BOY_54";
            // Used to save the document entry of the sales order when opening a task from the sales order
            public const string SalesOrderDocEntry = "BOY_55";
            // Used to save the line number of the sales order when opening a task from the sales order
            public const string SalesOrderLineNum = "BOY_56";
            public const string BilledAmount = "BOY_57";
            public const string ConnectedObjectDisplayValue = "BOY_60";
            public const string FixedPriceForSalesOrder = "BOY_66";
            public const string FixedPriceCurrencyForSalesOrder = "BOY_67";
        }
        #endregion Methods 
    }
}
