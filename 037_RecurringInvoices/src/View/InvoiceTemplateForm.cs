/*
 * Builds and drives a SAP Business One form for editing recurring invoice templates, with header
 * data in @BOY_ABON and lines in @BOY_ABON_LINES. OpenForm gets the form from DesignForm, fills
 * combo choices and then either opens a stored record in find mode or prefills header and lines
 * from a Model.Invoice. EventItem, EventMenu and EventFormData then route UI events to static
 * handlers. These handlers validate input, fill lines from choose-from-list picks and price
 * lookups, and keep line totals and the document total in step. Row edits follow the GetLineData,
 * change columns, SetLineData pattern, and most changes end in UpdateSamletTotal.
 */
using System;
using System.Collections.Generic;
using SBO.Businesslogic;
using SBO.Businesslogic.ItemPriceHelper.Control;
using SBO.Businesslogic.ItemPriceHelper.Model;
using SBO.UI;
using SBO.QuariFen.LRF;
using SBO.UI.Collections;
using SBO.UI.Events;
using SBO.UI.FormItemCollections;
using SBO.UI.FormItems;
using SBO.QuariFen;
using SAPbouiCOM;
using RecurringInvoices.LRF;

namespace RecurringInvoices.View
{
    /// <summary>
    /// Form adapter whose overrides can see events from other forms, as the form-type and menu
    /// checks in each override show, so every branch filters before acting. All helpers are static
    /// and work only on the B1Form passed in, so the class keeps no per-form state between events.
    /// </summary>
    public class InvoiceTemplateForm : ModuleFormAdapter
    {
        /// <summary>
        /// Item UIDs of the add-line, remove-line, all-months and no-months buttons; EventItem
        /// compares pressed item UIDs against these values.
        /// </summary>
        private struct Button
        {
            public const string AddLinie = "BOY_12";
            public const string RemoveLinie = "BOY_13";
            public const string AllMonths = "BOY_14";
            public const string NoMonths = "BOY_15";
        }

        private struct Checkbox
        {
            public const string Jan = "BOY_16";
            public const string Feb = "BOY_17";
            public const string Mar = "BOY_18";
            public const string Apr = "BOY_19";
            public const string May = "BOY_20";
            public const string Jun = "BOY_21";
            public const string Jul = "BOY_22";
            public const string Aug = "BOY_23";
            public const string Sep = "BOY_24";
            public const string Oct = "BOY_25";
            public const string Nov = "BOY_26";
            public const string Dec = "BOY_27";
            public const string Active = "BOY_28";
        }

        /// <summary>
        /// UIDs of the choose-from-list objects that DesignForm registers. EventItem matches a pick
        /// by both the target item or column and one of these ids, so each column only reacts to
        /// the list attached to it.
        /// </summary>
        private struct ChooseFromList
        {
            public const string CustomerCode = "BOY_42";
            public const string ItemCode = "BOY_43";
            public const string ItemProfitCenter = "BOY_44";
            public const string ItemProject = "BOY_45";
            public const string ItemWarehouse = "BOY_47";
            public const string CostingCode2 = "BOY_64";
            public const string CostingCode3 = "BOY_65";
            public const string CostingCode4 = "BOY_66";
            public const string CostingCode5 = "BOY_67";
        }

        private struct ComboBox
        {
            public const string SalesEmployee = "BOY_29";
            public const string Project = "BOY_30";
            public const string ContactPerson = "BOY_32";
            public const string PaymentTerms = "BOY_33";
            public const string Currency = "BOY_53";
            public const string DocumentSeries = "BOY_54";
            public const string ShippingType = "BOY_60";
            public const string Indicator = "BOY_62";
        }

        /// <summary>
        /// UIDs of the header edit fields. TotalBeforeDiscount is bound to a user data source
        /// instead of a table field, so its value is not stored with the record and has to be
        /// recalculated after loads.
        /// </summary>
        public struct EditText
        {
            public const string Number = "BOY_35";
            public const string CustomerCode = "BOY_36";
            public const string CustomerName = "BOY_37";
            public const string InvoiceDay = "BOY_38";
            public const string Comments = "BOY_39";
            public const string TotalBeforeDiscount = "BOY_57";
            public const string DocumentDiscount = "BOY_58";
            public const string Total = "BOY_40";
            public const string CustomerReference = "BOY_41";
            public const string FromDate = "BOY_50";
            public const string ToDate = "BOY_51";
        }

        private struct LinkedButton
        {
            public const string CustomerCode = "BOY_34";
        }

        private struct Matrix
        {
            public struct Items
            {
                public const string Uid = "BOY_46";
                public struct Columns
                {
                    /// <summary>
                    /// Unbound row-label column; EventItem disables column selection on it for this
                    /// form type.
                    /// </summary>
                    public const string Hash = "BOY_46a";
                    public const string ItemCode = "BOY_46b";
                    public const string Description = "BOY_46c";
                    public const string Quantity = "BOY_46d";
                    public const string UnitPrice = "BOY_46e";
                    public const string Discount = "BOY_46n";
                    public const string Profitcenter = "BOY_46f";
                    public const string Project = "BOY_46g";
                    public const string SalesEmployee = "BOY_46h";
                    public const string VatOrTaxGroup = "BOY_46i"; 
                    public const string LineTotal = "BOY_46j";
                    public const string Currency = "BOY_46k";
                    public const string Warehouse = "BOY_46l";
                    /// <summary>
                    /// Checkbox column bound to U_BOY_UPDA; no handler in this class reads or
                    /// writes it.
                    /// </summary>
                    public const string Update = "BOY_46m";
                    public const string CostingCode2 = "BOY_46u";
                    public const string CostingCode3 = "BOY_46p";
                    public const string CostingCode4 = "BOY_46q";
                    public const string CostingCode5 = "BOY_46r";
                    /// <summary>
                    /// Y/N flag stored in U_BOY_UDIS. ChooseLineItem sets it to "Y" when a price
                    /// lookup filled the line, and only then does ValidateQuantity refetch the
                    /// discount. Manual edits of unit price, discount or line total set it to "N",
                    /// which keeps the user's figures from then on.
                    /// </summary>
                    public const string UpdateDiscount = "BOY_46s";
                }
            }
        }

        private struct StaticText
        {
            public const string Number = "BOY_1";
            public const string CustomerCode = "BOY_2";
            public const string CustomerName = "BOY_3";
            public const string InvoiceDay = "BOY_4";
            public const string SalesEmployee = "BOY_5";
            public const string Project = "BOY_6";
            public const string Comments = "BOY_7";
            public const string Total = "BOY_8";
            public const string TotalBeforeDiscount = "BOY_55";
            public const string Discount = "BOY_56";
            public const string ContactPerson = "BOY_9";
            public const string PaymentTerms = "BOY_10";
            public const string CustomerReference = "BOY_11";
            public const string FromDate = "BOY_48";
            public const string ToDate = "BOY_49";
            public const string Currency = "BOY_52";
            public const string ShippingType = "BOY_59";
            public const string Indicator = "BOY_61";
        }

        /// <summary>
        /// Name of the user data source that holds the sum of line totals before the header
        /// discount. GetSamletTotal rewrites it on every total calculation, and
        /// ResetTotalBeforeDiscount sets it to zero.
        /// </summary>
        private struct Userdatasources
        {
            public const string TotalBeforeDiscount = "BOY_TBD";
        }

        /// <summary>
        /// Form type id used to build and look up this form. Most event branches act only when the
        /// event's form type equals it.
        /// </summary>
        public const string FormType = "BOY_ABON_MAIN";

        public InvoiceTemplateForm(AddonData addonData) : base(addonData)
        {
            
        }

        /// <summary>
        /// Routes item events. The base handler, the auto-number follow-up and the column-select
        /// block run for every event first. After that, only the first matching branch of the
        /// else-if chain runs, so branch order decides which handler wins when conditions overlap.
        /// Handlers that set BubbleEvent to false on a before-action event stop the platform from
        /// carrying out the user's action.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Runs on every item event, for any form type, with this form type and the
            // customer-code field passed in.
            pVal.SetNextAutoNumberOnActionSucess(FormType, EditText.CustomerCode);
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Items.Uid, Matrix.Items.Columns.Hash);
            if (pVal.FormTypeEx == FormType)
            {
                // Checked before the selection is applied, so ValidateIfCurrencySwitchIsPossible
                // can cancel the pick by clearing BubbleEvent.
                if (pVal.IsComboSelect(ComboBox.Currency, EventState.BeforeAction))
                {
                    ValidateIfCurrencySwitchIsPossible(pVal, eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.PaymentTerms))
                {
                    // A new payment terms choice overwrites the document discount with that terms'
                    // percentage and recomputes the total.
                    ChangePaymentTerms(eventForm);
                }
                else if (pVal.IsItemPressed("1", EventState.BeforeAction))
                {
                    if (pVal.IsFormModeAdd || pVal.IsFormModeUpdate)
                    {
                        ValidateDataBeforeAdd(pVal, eventForm);
                    }
                }
                else if (pVal.IsValidate(EditText.InvoiceDay))
                {
                    // The invoice day is range-checked on validate. The same check runs again on
                    // save, because that check also covers an empty day.
                    ValidateInvoiceDay(pVal, eventForm);
                }
                else if (pVal.IsValidate(EditText.DocumentDiscount))
                {
                    // A changed header discount only affects the document total; line totals are
                    // left as they are.
                    UpdateSamletTotal(eventForm);
                }
                else if (pVal.IsValidate(Matrix.Items.Uid, Matrix.Items.Columns.Discount) && pVal.ItemChanged)
                {
                    ValidateLineDiscount(pVal, eventForm);
                }
                else if (pVal.IsValidate(Matrix.Items.Uid, Matrix.Items.Columns.LineTotal) && pVal.ItemChanged)
                {
                    ValidateLineTotal(pVal, eventForm);
                }
                else if (pVal.IsValidate(Matrix.Items.Uid, Matrix.Items.Columns.Quantity) && pVal.ItemChanged)
                {
                    // ValidateQuantity may write a fresh discount and line total from the price
                    // lookup. UpdateLineTotalAndDocumentTotal then recomputes the line total from
                    // the quantity, price and discount now in the row, so its result is the one
                    // that stays.
                    ValidateQuantity(pVal, eventForm);
                    UpdateLineTotalAndDocumentTotal(eventForm, pVal.Row);
                }
                else if (pVal.IsValidate(Matrix.Items.Uid, Matrix.Items.Columns.UnitPrice) && pVal.ItemChanged)
                {
                    ValidateUnitPrice(pVal, eventForm);
                }
                else if (pVal.IsMatrixLoad(Matrix.Items.Uid))
                {
                    // Matrix load reloads the rows and rebuilds the contact choices for the stored
                    // customer.
                    LoadMatrix(eventForm);
                }
                else if (pVal.IsItemPressed(Button.AddLinie))
                {
                    AddLine(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Button.RemoveLinie))
                {
                    RemoveLine(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Button.AllMonths))
                {
                    // The all and none buttons share CheckMonths, and the bool decides whether all
                    // twelve months are ticked or cleared.
                    CheckMonths(pVal, eventForm, true);
                }
                else if (pVal.IsItemPressed(Button.NoMonths))
                {
                    CheckMonths(pVal, eventForm, false);
                }
                else if (pVal.IsChooseFromList(EditText.CustomerCode, ChooseFromList.CustomerCode, BoFormMode.fm_ADD_MODE))
                {
                    // The customer pick is handled only in add mode, because the mode is passed in
                    // as part of the match.
                    ChooseCustomer(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(Matrix.Items.Uid, Matrix.Items.Columns.ItemCode, ChooseFromList.ItemCode))
                {
                    ChooseLineItem(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(Matrix.Items.Uid, Matrix.Items.Columns.Warehouse, ChooseFromList.ItemWarehouse))
                {
                    ChooseLineWarehouse(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(Matrix.Items.Uid, Matrix.Items.Columns.Profitcenter, ChooseFromList.ItemProfitCenter))
                {
                    // The profit center column and the four costing-code columns all go through
                    // ChooseLineProfitCenter, which writes the picked OcrCode into the column
                    // passed in.
                    ChooseLineProfitCenter(pVal, eventForm, Matrix.Items.Columns.Profitcenter);
                }
                else if (pVal.IsChooseFromList(Matrix.Items.Uid, Matrix.Items.Columns.CostingCode2, ChooseFromList.CostingCode2))
                {
                    ChooseLineProfitCenter(pVal, eventForm, Matrix.Items.Columns.CostingCode2);
                }
                else if (pVal.IsChooseFromList(Matrix.Items.Uid, Matrix.Items.Columns.CostingCode3, ChooseFromList.CostingCode3))
                {
                    ChooseLineProfitCenter(pVal, eventForm, Matrix.Items.Columns.CostingCode3);
                }
                else if (pVal.IsChooseFromList(Matrix.Items.Uid, Matrix.Items.Columns.CostingCode4, ChooseFromList.CostingCode4))
                {
                    ChooseLineProfitCenter(pVal, eventForm, Matrix.Items.Columns.CostingCode4);
                }
                else if (pVal.IsChooseFromList(Matrix.Items.Uid, Matrix.Items.Columns.CostingCode5, ChooseFromList.CostingCode5))
                {
                    ChooseLineProfitCenter(pVal, eventForm, Matrix.Items.Columns.CostingCode5);
                }
                else if (pVal.IsChooseFromList(Matrix.Items.Uid, Matrix.Items.Columns.Project, ChooseFromList.ItemProject))
                {
                    ChooseLineProject(pVal, eventForm);
                }
                else if (pVal.IsItemPressed("1", EventState.Both) && pVal.IsFormModeAdd)
                {
                    // Reached only for presses of "1" that are not before-action, because the
                    // earlier branch takes the before-action ones. In add mode this zeroes the
                    // before-discount field so the next new record does not show the previous sum.
                    ResetTotalBeforeDiscount(eventForm);
                }
            }
            else if (pVal.FormTypeEx == "9999")
            {
                // Handles a second form type. A before-action press of its item "1", or a
                // double-click on a data row of its matrix "7" (row 0 is excluded), goes on only
                // when its checkbox "11" is ticked and it has at least one DB data source.
                if (pVal.IsItemPressed("1", EventState.BeforeAction) || (pVal.IsDoubleClick("7", EventState.BeforeAction) && pVal.Row != 0))
                {
                    if (eventForm.CheckBoxes["11"].Checked && eventForm.DBDatasources.Count > 0)
                        KeepChooseFromListOpen(pVal, eventForm);
                }
            }
        }

        /// <summary>
        /// Reacts to a typed line total by working back to the other values from the row's quantity
        /// and price. It then clears the update-discount flag so a later quantity change does not
        /// overwrite the manual figure, and recomputes the document total.
        /// </summary>
        private static void ValidateLineTotal(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Matrix recurringInvoiceTemplateMatrix = eventForm.Matrixes[Matrix.Items.Uid];
            // GetLineData copies the edited row into the line data source so the column reads
            // below see the new values. SetLineData writes the changes back into the row
            // afterwards.
            recurringInvoiceTemplateMatrix.GetLineData(pVal.Row);

            double quantity = recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.Quantity].GetDataSourceValueAsDouble();
            double unitPrice = recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.UnitPrice].GetDataSourceValueAsDouble();
            double lineTotal = recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.LineTotal].GetDataSourceValueAsDouble(); ;
            if (quantity != 0 && unitPrice != 0)
            {
                // Derives the line discount from an entered line total, for example quantity 2,
                // unit price 50 and total 80 give 100 - 80 / 2 / 50 * 100 = 20 percent. A quantity
                // of zero leaves the discount and unit price as they were.
                var discount = 100 - lineTotal / quantity / unitPrice * 100;
                recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.Discount].SetDatasourceValue(discount);
            }
            else if (quantity != 0)
            {
                unitPrice = lineTotal / quantity;
                recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.UnitPrice].SetDatasourceValue(unitPrice);
            }

            // The flag is cleared on every branch, including the zero-quantity case where nothing
            // else changes.
            recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.UpdateDiscount].SetDatasourceValue("N");

            recurringInvoiceTemplateMatrix.SetLineData(pVal.Row);
            UpdateSamletTotal(eventForm);
        }

        private static void AddLineWhenInAddMode(B1Form eventForm)
        {
            var recurringInvoiceTemplateDBDatasoruce = eventForm.DBDatasources["@BOY_ABON_LINES"];
            var recurringInvoiceTemplateMatrix = eventForm.Matrixes[Matrix.Items.Uid];

            recurringInvoiceTemplateMatrix.Data.Add(false, recurringInvoiceTemplateDBDatasoruce, false);

        }

        private static void KeepChooseFromListOpen(B1ItemEvent pVal, B1Form eventForm)
        {
            var selectedTable = eventForm.DBDatasources[0];
            var selectedTableName = selectedTable.TableName;
            if (selectedTableName == "@BOY_ABON")
            {
                var recurringInvoiceTemplatesMatrix = eventForm.Matrixes["7"];

                int currentSelectedRow = recurringInvoiceTemplatesMatrix.GetNextSelectedRow();
                if(currentSelectedRow != -1)
                {
                    // Stays null if neither the DocNum nor the DocEntry column gives an integer,
                    // and in that case the other form's action goes ahead normally.
                    int? docEntry = null;
                    try
                    {
                        docEntry = recurringInvoiceTemplatesMatrix.Columns["DocNum"].GetValueAsInteger(currentSelectedRow);
                    }
                    catch
                    {
                        // Handling the case depending on what is the DocNum is specified to be number or doucment id.

                        try
                        {
                            docEntry = recurringInvoiceTemplatesMatrix.Columns["DocEntry"].GetValueAsInteger(currentSelectedRow);
                        }
                        catch
                        {
                            // ignored
                        }
                    }

                    if(docEntry != null)
                    {
                        pVal.BubbleEvent = false;
                        // The int overload puts this form in find mode with that number in the
                        // number field.
                        OpenForm((int)docEntry);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the base handler, the auto-number setup and the delete-confirmation setup for every
        /// menu event. It then handles three menu UIDs: the add-on's setup entry opens a fresh
        /// form, and menus 1282 and 1281 zero the before-discount field on this form type.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            pVal.SetupAutoNumberControl(eventForm, FormType, EditText.CustomerCode);
            pVal.SetupDeleteControl(eventForm, FormType, LRF.Translation.AreYouSureYouWantToRemoveChosenInvoiceTemplate);

            // Opening happens before the action; the event is not cancelled here.
            if (pVal.MenuUID == "BOY_ABON_SETUP")
            {
                if (pVal.BeforeAction)
                {
                    OpenForm();
                }
            }
            else if (pVal.MenuUID == "1282")
            {
                // After menu 1282 completes on this form, the before-discount field is zeroed
                // because its user data source is not tied to a record. An empty line is then
                // appended so the blank template starts with one row.
                if (!pVal.BeforeAction && eventForm.TypeEx == FormType)
                {
                    ResetTotalBeforeDiscount(eventForm);
                    AddLineWhenInAddMode(eventForm);
                }
            }
            else if (pVal.MenuUID == "1281")
            {
                // Before menu 1281 runs on this form, the before-discount field is zeroed so no
                // sum from the record on screen stays visible.
                if (pVal.BeforeAction && eventForm.TypeEx == FormType)
                {
                    ResetTotalBeforeDiscount(eventForm);
                }
            }
        }

        /// <summary>
        /// Runs when item "1" is pressed in add or update mode, and checks in two stages. The first
        /// stage looks for missing data: customer, invoice day, date order and at least one line.
        /// Only if all of that is present does the second stage run value checks: day range, a
        /// non-negative total and an item on every line. Messages within a stage are joined with "
        /// | ". Any message shows a status bar error and clears BubbleEvent, so the record is not
        /// saved.
        /// </summary>
        private static void ValidateDataBeforeAdd(B1ItemEvent pVal, B1Form eventForm)
        {
            string errorMessages = string.Empty;

            // Compares the displayed values, so an empty field counts as missing regardless of
            // what the bound data source holds.
            if (eventForm.EditTexts[EditText.CustomerCode].Value == string.Empty)
            {
                string customerMissing = SboTranslation.Customer;
                if (errorMessages != string.Empty)
                {
                    errorMessages += " | " + customerMissing;
                }
                else
                {
                    errorMessages += customerMissing;
                }
            }
            if (eventForm.EditTexts[EditText.InvoiceDay].Value == string.Empty)
            {
                var invoiceDayMissing = Translation.InvoiceDay;
                if (errorMessages != string.Empty)
                {
                    errorMessages += " | " + invoiceDayMissing;
                }
                else
                {
                    errorMessages += invoiceDayMissing;
                }
            }
            
            // An empty date reads as DateTime.MinValue, so the order check only applies when both
            // dates are set. For example, a from date with an empty to date passes.
            var fromDate = eventForm.EditTexts[EditText.FromDate].GetDataSourceValueAsDateTime();
            var toDate = eventForm.EditTexts[EditText.ToDate].GetDataSourceValueAsDateTime();

            if (toDate < fromDate && fromDate != DateTime.MinValue && toDate != DateTime.MinValue)
            {
                var toDateIsBeforeFromDate = Translation.TheToDateIsBeforeTheFromDate;
                if (errorMessages != string.Empty)
                {
                    errorMessages += " | " + toDateIsBeforeFromDate;
                }
                else
                {
                    errorMessages += toDateIsBeforeFromDate;
                }
            }
            // A template with zero matrix rows is refused before any line content is looked at.
            if (eventForm.Matrixes[Matrix.Items.Uid].RowCount == 0)
            {
                var invoiceLinesMissing = Translation.InvoiceLines;
                if (errorMessages != string.Empty)
                {
                    errorMessages += " | " + invoiceLinesMissing;
                }
                else
                {
                    errorMessages += invoiceLinesMissing;
                }
            }

            // Check if any error messages have been set
            bool bubbleEvent = true;
            // The local flag mirrors BubbleEvent so the second stage is skipped whenever the first
            // stage found something missing.
            if (errorMessages != string.Empty)
            {
                Notification.StatusbarError(LRF.Translation.FollowingDataIsMissing + errorMessages);
                pVal.BubbleEvent = false;
                bubbleEvent = false;
            }

            // Did not contain error messages, perform next checks.
            if (bubbleEvent)
            {
                string validationErrorMessages = string.Empty;

                // Reads the day as an integer and refuses values outside 1 to 31, such as 0 or 32.
                // Whether the day exists in each ticked month is not checked here.
                var invoiceDayMissing = eventForm.EditTexts[EditText.InvoiceDay].GetDataSourceValueAsInteger();
                if (invoiceDayMissing < 1 || invoiceDayMissing > 31)
                {
                    string invalidInvoiceDay = Translation.InvalidInvoiceDay;
                    if (validationErrorMessages != string.Empty)
                    {
                        validationErrorMessages += " | " + invalidInvoiceDay;
                    }
                    else
                    {
                        validationErrorMessages += invalidInvoiceDay;
                    }
                }

                bool itemCodesSet = true;
                // Flushes the matrix first so the data source holds the rows as currently typed,
                // including cell edits not yet written back. Without this step an item code just
                // entered could be read as empty.
                eventForm.Matrixes[Matrix.Items.Uid].FlushToDataSource();
                var recurringInvoiceTemplateDbDatasource = eventForm.DBDatasources["@BOY_ABON_LINES"];
                // Every record of the line source is checked, so a single blank item code anywhere
                // flags the whole document.
                for (int index = 0; index < recurringInvoiceTemplateDbDatasource.Size; index++)
                {
                    var itemCodeFromSelectedLine = recurringInvoiceTemplateDbDatasource.GetValueAsString("U_BOY_ART", index);

                    if (itemCodeFromSelectedLine == string.Empty)
                    itemCodesSet = false;
                }

                // GetSamletTotal also rewrites the before-discount field as a side effect. A
                // negative total is refused: for example, a line sum of 100 with a header discount
                // of 150 gives 100 * (1 - 1.5) = -50.
                if (GetSamletTotal(eventForm) < 0)
                {
                    var totalInvalid = Translation.TotalInvalid;
                    if (validationErrorMessages != string.Empty)
                    {
                        validationErrorMessages += " | " + totalInvalid;
                    }
                    else
                    {
                        validationErrorMessages += totalInvalid;
                    }
                }

                if (!itemCodesSet)
                {
                    var linesMissingItemNumber = Translation.OneOrMoreLinesAreMissingAnItemNumber;
                    if (validationErrorMessages != string.Empty)
                    {
                        validationErrorMessages += " | " + linesMissingItemNumber;
                    }
                    else
                    {
                        validationErrorMessages += linesMissingItemNumber;
                    }
                }

                if (validationErrorMessages != string.Empty)
                {
                    Notification.StatusbarError(Translation.FollowingErrorsWereFound + validationErrorMessages);
                    pVal.BubbleEvent = false;   
                }
            }
        }

        /// <summary>
        /// Refuses a negative price by clearing BubbleEvent and returns before anything is written.
        /// A price of zero forces the line discount to 0. Any accepted price clears the
        /// update-discount flag and recomputes both the line total and the document total.
        /// </summary>
        private static void ValidateUnitPrice(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Matrix recurringInvoiceTemplateMatrix = eventForm.Matrixes[Matrix.Items.Uid];
            recurringInvoiceTemplateMatrix.GetLineData(pVal.Row);

            double unitPrice = recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.UnitPrice].GetDataSourceValueAsDouble();

            if (unitPrice < 0)
            {
                Notification.StatusbarError(Translation.TheEnteredPriceIsInvalidMustBeLargerThenOrEqualToZero);
                pVal.BubbleEvent = false;
                return;
            }

            if (unitPrice == 0)
            {
                recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.Discount].SetDatasourceValue(0);
            }

            recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.UpdateDiscount].SetDatasourceValue("N");
            recurringInvoiceTemplateMatrix.SetLineData(pVal.Row);
            UpdateLineTotalAndDocumentTotal(eventForm, pVal.Row);
        }

        /// <summary>
        /// Handles a changed quantity. When a customer is set, a price was found and the line's
        /// flag is "Y", it replaces the discount and line total using the price for today and the
        /// new quantity. In every other case it only writes the row back and refreshes the document
        /// total.
        /// </summary>
        private static void ValidateQuantity(B1ItemEvent pVal, B1Form eventForm)
        {
            // Clears the controller's price cache so the lookup below reflects current price data
            // rather than an earlier stored result.
            ItemPriceController.ClearCache();

            B1Matrix recurringInvoiceTemplateMatrix = eventForm.Matrixes[Matrix.Items.Uid];
            recurringInvoiceTemplateMatrix.GetLineData(pVal.Row);

            var quantityAfterEdit = recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.Quantity].GetDataSourceValueAsDouble();
            var itemCodeAfterEdit = recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.ItemCode].GetDataSourceValueAsString();
            var updateDiscount = recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.UpdateDiscount].GetDataSourceValueAsString();

            ItemPriceObject itemPrice = null;
            var customerNumber = eventForm.EditTexts[EditText.CustomerCode].GetDataSourceValueAsString();
            if (!string.IsNullOrEmpty(customerNumber))
            {
                // With an empty customer code there is no lookup, itemPrice stays null, and
                // nothing on the line changes.
                itemPrice = ItemPriceController.GetItemPrice(customerNumber, itemCodeAfterEdit, DateTime.Today, quantityAfterEdit);
            }

            if (itemPrice != null && updateDiscount == "Y")
            {
                recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.Discount].SetDatasourceValue(itemPrice.Discount);
                // The line total is built from OriginalPrice here, whereas ChooseLineItem builds
                // it from PriceBeforeDicount.
                recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.LineTotal].SetDatasourceValue(Controller.InvoiceTemplateController.GetLineTotal(quantityAfterEdit, itemPrice.OriginalPrice, itemPrice.Discount));
            }

            recurringInvoiceTemplateMatrix.SetLineData(pVal.Row);

            UpdateSamletTotal(eventForm); 
        }

        /// <summary>
        /// Marks the line as manually discounted by setting the flag to "N", writes the row back,
        /// then recomputes the line total and document total with the new discount.
        /// </summary>
        private static void ValidateLineDiscount(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Matrix recurringInvoiceTemplateMatrix = eventForm.Matrixes[Matrix.Items.Uid];
            recurringInvoiceTemplateMatrix.GetLineData(pVal.Row);
            recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.UpdateDiscount].SetDatasourceValue("N");

            recurringInvoiceTemplateMatrix.SetLineData(pVal.Row);

            UpdateLineTotalAndDocumentTotal(eventForm, pVal.Row);
        }

        /// <summary>
        /// Redraws the matrix from its data source and rebuilds the contact-person choices for the
        /// stored customer. selectDefault is false here, so the partner's default contact is not
        /// chosen over what the record holds.
        /// </summary>
        private static void LoadMatrix(B1Form eventForm)
        {
            eventForm.Matrixes[Matrix.Items.Uid].LoadFromDataSource();

            var customerNumber = eventForm.EditTexts[EditText.CustomerCode].GetDataSourceValueAsString();
            if (customerNumber != string.Empty)
            {
                var businessPartner = SBO.DI.B1BusinessObjects.BusinessPartners.GetByKey(customerNumber);
                if (businessPartner != null)
                {
                    SetContactPerson(businessPartner, eventForm, false);
                }
            }
        }

        /// <summary>
        /// Appends a line prefilled with VAT group, currency and sales employee. The defaults start
        /// from the company admin data and are then overridden by the business partner: its
        /// currency unless it is "##", its VAT group unless it is empty, and its sales person code
        /// in every case. Without a customer code the method shows an error, clears BubbleEvent and
        /// adds nothing.
        /// </summary>
        private static void AddLine(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                // Block user from changing values while the line is added
                eventForm.Freeze();

                var companyService = SBO.DI.Connection.SboCompany.GetCompanyService();
                var adminData = companyService.GetAdminInfo();
                var currency = adminData.LocalCurrency;
                var vatGroup = adminData.TaxDefinitionforVatitem;
                // -1 stays as the line's sales employee when the customer code finds no partner
                // record.
                var ohterDefalutSalesEmployeeFromBp = -1;
                var customerNumber = eventForm.EditTexts[EditText.CustomerCode].GetDataSourceValueAsString();

                bool addLine = true;
                if (customerNumber != string.Empty)
                {
                    var businessPartner = SBO.DI.B1BusinessObjects.BusinessPartners.GetByKey(customerNumber);
                    if (businessPartner != null)
                    {
                        // "##" is the partner currency value that
                        // ValidateIfCurrencySwitchIsPossible accepts for choosing a document
                        // currency, so in that case the line keeps the local currency.
                        if (businessPartner.Currency != "##")
                        {
                            currency = businessPartner.Currency;
                        }

                        if (businessPartner.VatGroup != string.Empty)
                        {
                            vatGroup = businessPartner.VatGroup;
                        }
                        ohterDefalutSalesEmployeeFromBp = businessPartner.SalesPersonCode;
                    }
                }
                else
                {
                    Notification.StatusbarError(Translation.YouNeedToChooseABusinessPartnerInOrderToAddALine);
                    pVal.BubbleEvent = false;
                    addLine = false;
                }

                if (addLine)
                {
                    B1DBDatasource recurringInvoiceTemplateDbDatasource =
                        eventForm.DBDatasources["@BOY_ABON_LINES"];
                    B1Matrix recurringInvoiceTemplateMatrix = eventForm.Matrixes[Matrix.Items.Uid];

                    // This is needed because when first adding a row, the code adds a row itself. Might have been changed in SAP Business One 8.81
                    recurringInvoiceTemplateMatrix.FlushToDataSource();
                    // A new record is inserted unless the source holds exactly one record whose
                    // first field is empty while the matrix shows no rows; in that case that blank
                    // record is reused. For example, size 1, blank first field and 0 rows means no
                    // insert and record 0 is filled. Size 0 always inserts.
                    if (recurringInvoiceTemplateDbDatasource.Size == 0 || recurringInvoiceTemplateDbDatasource.GetValueAsString(0, 0) != string.Empty || recurringInvoiceTemplateMatrix.RowCount != 0)
                    {
                        recurringInvoiceTemplateDbDatasource.InsertRecord(recurringInvoiceTemplateDbDatasource.Size);
                    }

                    // Writes into the last record, whether it was just inserted or reused, and
                    // clears its first field before setting the defaults.
                    recurringInvoiceTemplateDbDatasource.SetValue(0, recurringInvoiceTemplateDbDatasource.Size - 1, string.Empty);
                    recurringInvoiceTemplateDbDatasource.SetValue("U_BOY_VATG", recurringInvoiceTemplateDbDatasource.Size - 1,vatGroup);
                    recurringInvoiceTemplateDbDatasource.SetValue("U_BOY_CUR", recurringInvoiceTemplateDbDatasource.Size - 1, currency);
                    recurringInvoiceTemplateDbDatasource.SetValue("U_BOY_SAL", recurringInvoiceTemplateDbDatasource.Size - 1, ohterDefalutSalesEmployeeFromBp);

                    // LoadFromDataSource redraws the matrix from the updated source so the new row
                    // becomes visible.
                    recurringInvoiceTemplateMatrix.LoadFromDataSource();
                    recurringInvoiceTemplateMatrix.Update();

                    // Adding a line to a saved record moves the form from OK mode to update mode
                    // so the change can be saved.
                    if (pVal.IsFormModeOK)
                        eventForm.SwitchToUpdate();

                    // RowCount is the number of the last row, because matrix rows are numbered
                    // from 1, so focus lands on the new line's item code.
                    recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.ItemCode].Focus(recurringInvoiceTemplateMatrix.RowCount);
                }

            }
            finally
            {
                // Unfreezing in finally runs even when a lookup or insert throws, so the form is
                // not left frozen.
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Removes the selected matrix row together with its data source record, with the
        /// NoLineSelected text given to the helper. The document total is recomputed only when the
        /// helper reports that a row was removed.
        /// </summary>
        private static void RemoveLine(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                // Block user from changing values while the line is removed
                eventForm.Freeze();

                var recurringInvoiceTemplateDBDatasoruce = eventForm.DBDatasources["@BOY_ABON_LINES"];
                var recurringInvoiceTemplateMatrix = eventForm.Matrixes[Matrix.Items.Uid];

                if(recurringInvoiceTemplateMatrix.Data.RemoveSelected(pVal, recurringInvoiceTemplateDBDatasoruce, true, SboTranslation.NoLineSelected, false))
                {
                UpdateSamletTotal(eventForm);
                }
                
            }
            finally
            {
                // Enable user to access form again
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Sets all twelve month fields of the header source to the given value in one pass; the
        /// all and none buttons use it. The field names match the checkbox bindings in DesignForm,
        /// including U_BOY_MAJ and U_BOY_OKT. A record in OK mode is switched to update mode so the
        /// changed months can be saved.
        /// </summary>
        private static void CheckMonths(B1ItemEvent pVal, B1Form eventForm, bool @checked)
        {
            try
            {
                // Block user from changing values while the months are set
                eventForm.Freeze();

                var dbDataSource = eventForm.DBDatasources["@BOY_ABON"];
                dbDataSource.SetValue("U_BOY_JAN", @checked);
                dbDataSource.SetValue("U_BOY_FEB", @checked);
                dbDataSource.SetValue("U_BOY_MAR", @checked);
                dbDataSource.SetValue("U_BOY_APR", @checked);
                dbDataSource.SetValue("U_BOY_MAJ", @checked);
                dbDataSource.SetValue("U_BOY_JUN", @checked);
                dbDataSource.SetValue("U_BOY_JUL", @checked);
                dbDataSource.SetValue("U_BOY_AUG", @checked);
                dbDataSource.SetValue("U_BOY_SEP", @checked);
                dbDataSource.SetValue("U_BOY_OKT", @checked);
                dbDataSource.SetValue("U_BOY_NOV", @checked);
                dbDataSource.SetValue("U_BOY_DEC", @checked);

                if (pVal.IsFormModeOK)
                    eventForm.SwitchToUpdate();
            }
            finally
            {
                // Enable user to access form again
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Fills customer code and name from the first picked row. It then copies the partner's
        /// project, sales person, payment terms, shipping type, indicator and discount into the
        /// header, and rebuilds the contact list with the partner's default selected. The document
        /// currency is cleared on every pick. If the partner lookup returns null, only code and
        /// name are written.
        /// </summary>
        private static void ChooseCustomer(B1ItemEvent pVal, B1Form eventForm)
        {
            var customerNumber = pVal.SelectedObjects.GetValueAsString("CardCode", 0);
            var customerName = pVal.SelectedObjects.GetValueAsString("CardName", 0);

            eventForm.EditTexts[EditText.CustomerCode].SetDatasourceValue(customerNumber);
            eventForm.EditTexts[EditText.CustomerName].SetDatasourceValue(customerName);

            var businessPartner = SBO.DI.B1BusinessObjects.BusinessPartners.GetByKey(customerNumber);

            if (businessPartner != null)
            {
                eventForm.ComboBoxes[ComboBox.Project].SetDatasourceValue(businessPartner.ProjectCode);
                eventForm.ComboBoxes[ComboBox.SalesEmployee].SetDatasourceValue(businessPartner.SalesPersonCode);
                eventForm.ComboBoxes[ComboBox.PaymentTerms].SetDatasourceValue(businessPartner.PayTermsGrpCode);
                eventForm.ComboBoxes[ComboBox.Currency].SetDatasourceValue(string.Empty);

                var shippingTypeCode = businessPartner.ShippingType;
                // Shipping type 0 is mapped to -1, the key that OpenForm gives the blank first
                // entry of that combo.
                if (shippingTypeCode == 0)
                {
                    shippingTypeCode = -1;
                }
                eventForm.ComboBoxes[ComboBox.ShippingType].SetDatasourceValue(shippingTypeCode);

                eventForm.ComboBoxes[ComboBox.Indicator].SetDatasourceValue(businessPartner.Indicator);
                // The partner's discount percent becomes the document discount; this method does
                // not recompute the total.
                eventForm.EditTexts[EditText.DocumentDiscount].SetDatasourceValue(businessPartner.DiscountPercent);

                SetContactPerson(businessPartner, eventForm, true);
            }
        }

        /// <summary>
        /// Writes a picked item into the row: code, name, quantity 1 and the item's default
        /// warehouse. When the customer resolves to a partner and a price is found, today's price
        /// for quantity 1 supplies unit price, currency, discount and line total. The flag is then
        /// set to "Y" so later quantity changes refetch the discount. Without a price the row keeps
        /// its earlier price fields.
        /// </summary>
        private static void ChooseLineItem(B1ItemEvent pVal, B1Form eventForm)
        {
            ItemPriceController.ClearCache();
            
            B1Matrix recurringInvoiceTemplateMatrix = eventForm.Matrixes[Matrix.Items.Uid];

            string itemCode = pVal.SelectedObjects.GetValueAsString("ItemCode", 0);
         
            string itemName = pVal.SelectedObjects.GetValueAsString("ItemName", 0);
          
            string itemWarehouse = pVal.SelectedObjects.GetValueAsString("DfltWH", 0);

            // Every pick resets the quantity to 1, overwriting any quantity already on the row.
            var quantity = 1d;
            ItemPriceObject itemPrice = null;
            var customerNumber = eventForm.EditTexts[EditText.CustomerCode].GetDataSourceValueAsString();
            // The customer code is looked up whether or not it is empty; a null partner simply
            // skips the price lookup.
            var businessPartner = SBO.DI.B1BusinessObjects.BusinessPartners.GetByKey(customerNumber);
            if (businessPartner != null)
            {
                itemPrice = ItemPriceController.GetItemPrice(businessPartner.CardCode, itemCode, DateTime.Today, quantity);
            }

            recurringInvoiceTemplateMatrix.GetLineData(pVal.Row);
            recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.ItemCode].SetDatasourceValue(itemCode);
            recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.Description].SetDatasourceValue(itemName);
            recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.Quantity].SetDatasourceValue(quantity);
            recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.Warehouse].SetDatasourceValue(itemWarehouse);
            
            if (itemPrice != null)
            {
                recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.UnitPrice].SetDatasourceValue(itemPrice.PriceBeforeDicount);
                recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.Currency].SetDatasourceValue(itemPrice.Currency);
                recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.Discount].SetDatasourceValue(itemPrice.Discount);
                recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.LineTotal].SetDatasourceValue(Controller.InvoiceTemplateController.GetLineTotal(quantity, itemPrice.PriceBeforeDicount, itemPrice.Discount));
                recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.UpdateDiscount].SetDatasourceValue("Y");
            }

            recurringInvoiceTemplateMatrix.SetLineData(pVal.Row);

            UpdateSamletTotal(eventForm);
        }

        /// <summary>
        /// Writes the picked WhsCode into the row's warehouse column, and moves a form in OK mode
        /// to update mode so the change can be saved.
        /// </summary>
        private static void ChooseLineWarehouse(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Matrix recurringInvoiceTemplateMatrix = eventForm.Matrixes[Matrix.Items.Uid];
            string warehouse = pVal.SelectedObjects.GetValueAsString("WhsCode", 0);

            recurringInvoiceTemplateMatrix.GetLineData(pVal.Row);
            recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.Warehouse].SetDatasourceValue(warehouse);
            recurringInvoiceTemplateMatrix.SetLineData(pVal.Row);

            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
           
        }

        /// <summary>
        /// Shared by the profit center column and the four costing-code columns. columnId picks the
        /// target column, and the value always comes from the OcrCode field of the first picked
        /// row.
        /// </summary>
        private static void ChooseLineProfitCenter(B1ItemEvent pVal, B1Form eventForm, string columnId)
        {
            B1Matrix recurringInvoiceTemplateMatrix = eventForm.Matrixes[Matrix.Items.Uid];
            string profitCenter = pVal.SelectedObjects.GetValueAsString("OcrCode", 0);

            recurringInvoiceTemplateMatrix.GetLineData(pVal.Row);
            recurringInvoiceTemplateMatrix.Columns[columnId].SetDatasourceValue(profitCenter);
            recurringInvoiceTemplateMatrix.SetLineData(pVal.Row);

            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
           
        }

        /// <summary>
        /// Writes the picked PrjCode into the row's project column, and moves a form in OK mode to
        /// update mode.
        /// </summary>
        private static void ChooseLineProject(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Matrix recurringInvoiceTemplateMatrix = eventForm.Matrixes[Matrix.Items.Uid];
            string project = pVal.SelectedObjects.GetValueAsString("PrjCode", 0);

            recurringInvoiceTemplateMatrix.GetLineData(pVal.Row);
            recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.Project].SetDatasourceValue(project);
            recurringInvoiceTemplateMatrix.SetLineData(pVal.Row);

            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
        }

        /// <summary>
        /// Checks the typed day on validate. An empty value passes here and is caught on save by
        /// ValidateDataBeforeAdd. A number outside 1 to 31 shows an error and clears BubbleEvent so
        /// the validation fails.
        /// </summary>
        private static void ValidateInvoiceDay(B1ItemEvent pVal, B1Form eventForm)
        {
            string selectedInvoiceDayValue = eventForm.EditTexts[EditText.InvoiceDay].Value;

            if (selectedInvoiceDayValue != string.Empty)
            {
                // Parsed with the invariant culture, so "15" gives 15 whatever the user's regional
                // settings are.
                var selectedInvoiceDayValueNumber = Convert.ToInt32(selectedInvoiceDayValue, System.Globalization.CultureInfo.InvariantCulture);
                if (selectedInvoiceDayValueNumber < 1 || selectedInvoiceDayValueNumber > 31)
                {
                    Notification.StatusbarError(Translation.TheEnteredInvoiceDayIsInvalidValid);
                    pVal.BubbleEvent = false;
                } 
            }
            
        }

        /// <summary>
        /// Reads the selected payment terms code and asks the controller for its discount
        /// percentage. That percentage replaces any typed document discount, and the total is then
        /// recomputed.
        /// </summary>
        private static void ChangePaymentTerms(B1Form eventForm)
        {
            var paymentTermsCode = eventForm.ComboBoxes[ComboBox.PaymentTerms].GetDataSourceValueAsInteger();
            var discount = Controller.PaymentTermController.GetDiscountPercentage(paymentTermsCode);

            eventForm.EditTexts[EditText.DocumentDiscount].SetDatasourceValue(discount);

            UpdateSamletTotal(eventForm);
        }

        /// <summary>
        /// Runs before a currency pick takes effect. The pick is allowed only when a customer is
        /// chosen and that partner's currency is "##". Otherwise the pick is cancelled with a
        /// message, so a partner with a fixed currency such as EUR cannot get a different document
        /// currency.
        /// </summary>
        private static void ValidateIfCurrencySwitchIsPossible(B1ItemEvent pVal, B1Form eventForm)
        {
            var selectedBusinessPartnerCardCode = eventForm.EditTexts[EditText.CustomerCode].GetDataSourceValueAsString();

            if (selectedBusinessPartnerCardCode != string.Empty)
            {
                var businessPartnerCurrency = Controller.BusinessPartnerController.GetCurrency(selectedBusinessPartnerCardCode);
                if (businessPartnerCurrency != "##")
                {
                    pVal.BubbleEvent = false;
                    Notification.StatusbarError(Translation.YouCantChooseADocumentCurrencyUnlessBusinessPartnerIsMultiCurrency);
                }
            }
            else
            {
                pVal.BubbleEvent = false;
                Notification.StatusbarError(Translation.YouCanTChooseADocumentCurrencyBeforeABusinessPartnerIsSelected);
            }
        }

        /// <summary>
        /// After a record loads, the total is recalculated. This also refills the before-discount
        /// field, which lives in a user data source and so is not loaded with the record.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsDataLoad())
                {
                    UpdateSamletTotal(eventForm);
                }
            }
        }

        /// <summary>
        /// Opens a blank template built from a new empty invoice model; the setup menu uses it.
        /// </summary>
        private static void OpenForm()
        {
            OpenForm(Model.Invoice.NewEmpty());
        }

        /// <summary>
        /// Public entry for opening the form prefilled from an invoice model. It passes no number,
        /// so the form is not put into find mode.
        /// </summary>
        public static void OpenForm(Model.Invoice invoice)
        {
            OpenForm(invoice, null);
        }

        /// <summary>
        /// Opens the form in find mode with the given number; KeepChooseFromListOpen uses it. The
        /// find-mode branch of the main overload does not use the empty invoice passed here.
        /// </summary>
        private static void OpenForm(int docNum)
        {
            OpenForm(Model.Invoice.NewEmpty(), docNum);
        }

        /// <summary>
        /// Gets the form from DesignForm and configures it while frozen. It sets enabled states per
        /// mode, combo choices, document series and localized tax groups. It then either enters
        /// find mode for a number, or sets a new number and prefills from the invoice. Last come
        /// costing-column setup, a matrix redraw and a total refresh. UnFreeze runs in finally.
        /// </summary>
        private static void OpenForm(Model.Invoice invoice, int? docNum)
        {
            var recurringInvoiceTemplateForm = DesignForm();

            try
            {
                recurringInvoiceTemplateForm.Freeze();

                recurringInvoiceTemplateForm.AddEnviromentInformationToTitle();

                // An empty line is added only in add mode and only when no invoice was given;
                // invoice lines, when present, are loaded further down instead.
                if (recurringInvoiceTemplateForm.Mode == BoFormMode.fm_ADD_MODE && invoice == null)
                {
                    AddLineWhenInAddMode(recurringInvoiceTemplateForm);
                }

                // Totals and customer name are never typed in directly. The name is enabled again
                // in find mode so records can be searched by it. The number is locked in add mode,
                // and number and customer are locked once a record is in OK mode.
                recurringInvoiceTemplateForm.MassSetEnabledStatus(BoAutoFormMode.afm_All, false, EditText.Total, EditText.TotalBeforeDiscount, EditText.CustomerName);

                recurringInvoiceTemplateForm.MassSetEnabledStatus(BoAutoFormMode.afm_Find, true, EditText.CustomerName);
                recurringInvoiceTemplateForm.MassSetEnabledStatus(BoAutoFormMode.afm_Add, false, EditText.Number);
                recurringInvoiceTemplateForm.MassSetEnabledStatus(BoAutoFormMode.afm_Ok, false, EditText.Number, EditText.CustomerCode);

                // Line buttons and the contact person combo are disabled in find mode, where no
                // customer context exists for them.
                recurringInvoiceTemplateForm.MassSetEnabledStatus(BoAutoFormMode.afm_Find, false, Button.AddLinie,Button.RemoveLinie, ComboBox.ContactPerson);

                // BOY_29 is the sales employee combo, and its choices get no blank entry, unlike
                // project, payment terms, currency and indicator below.
                recurringInvoiceTemplateForm.ComboBoxes["BOY_29"].SetValidValues(ValidValuesHelper.Common.SalesEmployees);

                var projectValidValues = ValidValuesHelper.Common.Projects;
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref projectValidValues);
                recurringInvoiceTemplateForm.ComboBoxes["BOY_30"].SetValidValues(projectValidValues);

                var paymentTermsValidValues = ValidValuesHelper.Common.PaymentTerms;
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref paymentTermsValidValues);
                recurringInvoiceTemplateForm.ComboBoxes[ComboBox.PaymentTerms].SetValidValues(paymentTermsValidValues);

                var currenciesValidValues = ValidValuesHelper.Common.Currencies;
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref currenciesValidValues);
                recurringInvoiceTemplateForm.ComboBoxes[ComboBox.Currency].SetValidValues(currenciesValidValues);

                var shippingType = ValidValuesHelper.Common.ShippingTypes;
                // The blank shipping type entry uses key -1 rather than an empty string, matching
                // the mapping of 0 to -1 in ChooseCustomer.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", string.Empty), ref shippingType);
                recurringInvoiceTemplateForm.ComboBoxes[ComboBox.ShippingType].SetValidValues(shippingType);

                var indicator = ValidValuesHelper.Common.Indicators;
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref indicator);
                recurringInvoiceTemplateForm.ComboBoxes[ComboBox.Indicator].SetValidValues(indicator);

                SetDocumentSeriesValidAndDefaultValues(recurringInvoiceTemplateForm);

                var recurringInvoiceTemplateMatrix = recurringInvoiceTemplateForm.Matrixes[Matrix.Items.Uid];
                // Companies with US, CA or IN localization get the sales tax group list in the
                // line column; all others get the sales VAT group list.
                if (SBO.UI.Connection.SboApplication.Company.Localization == "US" || SBO.UI.Connection.SboApplication.Company.Localization == "CA" || SBO.UI.Connection.SboApplication.Company.Localization == "IN")
                {
                    recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.VatOrTaxGroup].SetValidValues(ValidValuesHelper.Common.TaxGroupsSalesUs);
                }
                else
                {
                    recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.VatOrTaxGroup].SetValidValues(ValidValuesHelper.Common.TaxGroupsSales);
                }

                recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.SalesEmployee].SetValidValues(ValidValuesHelper.Common.SalesEmployees);
                recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.Currency].SetValidValues(ValidValuesHelper.Common.Currencies);

                // With a number, the form switches to find mode, puts the number in the number
                // field and moves focus to button "1".
                if (docNum != null)
                {
                    recurringInvoiceTemplateForm.Mode = BoFormMode.fm_FIND_MODE;
                    recurringInvoiceTemplateForm.EditTexts[EditText.Number].ValueAsInteger = (int) docNum;
                    recurringInvoiceTemplateForm.Buttons["1"].Focus();
                }
                else
                {
                    // The auto-number is set only on the new-record path, before any invoice data
                    // is written.
                    recurringInvoiceTemplateForm.SetNextAutoNumber(EditText.CustomerCode);

                    if (invoice != null)
                    {
                        // With a customer, focus moves to the invoice day and the contact list is
                        // built with the partner's default chosen, before the customer fields
                        // themselves are written.
                        if (invoice.CustomerNumber != string.Empty)
                        {
                            recurringInvoiceTemplateForm.EditTexts[EditText.InvoiceDay].Focus();
                            SetContactPerson(SBO.DI.B1BusinessObjects.BusinessPartners.GetByKey(invoice.CustomerNumber), recurringInvoiceTemplateForm, true);
                        }
                        recurringInvoiceTemplateForm.EditTexts[EditText.CustomerCode].SetDatasourceValue(invoice.CustomerNumber);
                        recurringInvoiceTemplateForm.EditTexts[EditText.CustomerName].SetDatasourceValue(invoice.CustomerName);
                        // The model marks unset values with sentinels: 0 for contact person,
                        // series and shipping type, -1 for sales employee and payment terms, and
                        // empty for project and indicator. Unset values leave the combo as it is,
                        // while the document discount is always written.
                        if (invoice.ContactPerson != 0)
                        {
                            recurringInvoiceTemplateForm.ComboBoxes[ComboBox.ContactPerson].SetDatasourceValue(invoice.ContactPerson);
                        }

                        recurringInvoiceTemplateForm.EditTexts[EditText.CustomerReference].SetDatasourceValue(invoice.CustomerRefNumber);
                        recurringInvoiceTemplateForm.EditTexts[EditText.Comments].SetDatasourceValue(invoice.Comments);
                        // Update refreshes the comments text area after its data source value
                        // changes.
                        recurringInvoiceTemplateForm.EditTexts[EditText.Comments].Update();
                        if (invoice.Project != string.Empty)
                        {
                            recurringInvoiceTemplateForm.ComboBoxes[ComboBox.Project].SetDatasourceValue(invoice.Project);
                        }
                        if (invoice.SalesEmployee != -1)
                        {
                            recurringInvoiceTemplateForm.ComboBoxes[ComboBox.SalesEmployee].SetDatasourceValue(invoice.SalesEmployee);
                        }
                    
                        if (invoice.PaymentTerms != -1)
                        {
                            recurringInvoiceTemplateForm.ComboBoxes[ComboBox.PaymentTerms].SetDatasourceValue(invoice.PaymentTerms);
                        }
                        if (invoice.DocumentSeriesCode != 0)
                        {
                            recurringInvoiceTemplateForm.ComboBoxes[ComboBox.DocumentSeries].SetDatasourceValue(invoice.DocumentSeriesCode);
                        }
                        recurringInvoiceTemplateForm.EditTexts[EditText.DocumentDiscount].SetDatasourceValue(invoice.DiscountPercentage);
                        if (invoice.ShippingTypeCode != 0)
                        {
                            recurringInvoiceTemplateForm.ComboBoxes[ComboBox.ShippingType].SetDatasourceValue(invoice.ShippingTypeCode);
                        }
                        if (invoice.Indicator != string.Empty)
                        {
                            recurringInvoiceTemplateForm.ComboBoxes[ComboBox.Indicator].SetDatasourceValue(invoice.Indicator);
                        }

                        if (invoice.Lines != null)
                        {
                            var dbDatasource = recurringInvoiceTemplateForm.DBDatasources["@BOY_ABON_LINES"];
                            // Existing line records are cleared so the model's lines replace any
                            // blank row. Each line is inserted at its own index, so the records
                            // end up in model order.
                            dbDatasource.Clear();
                            for (int index = 0; index < invoice.Lines.Count; index++)
                            {
                                Model.InvoiceLine invoiceTemplateLine = invoice.Lines[index];

                                dbDatasource.InsertRecord(index);
                                dbDatasource.SetValue("U_BOY_ART", index, invoiceTemplateLine.Artikel);
                                dbDatasource.SetValue("U_BOY_DESC", index, invoiceTemplateLine.Beskrivelse);
                                dbDatasource.SetValue("U_BOY_WH", index, invoiceTemplateLine.Lager);
                                dbDatasource.SetValue("U_BOY_VATG", index, invoiceTemplateLine.Momskode);
                                dbDatasource.SetValue("U_BOY_AMO", index, invoiceTemplateLine.Mængde);
                                dbDatasource.SetValue("U_BOY_PRI", index, invoiceTemplateLine.UnitPrice);
                                dbDatasource.SetValue("U_BOY_COS", index,invoiceTemplateLine.ProfitCenter);
                                dbDatasource.SetValue("U_BOY_PRO", index, invoiceTemplateLine.Projekt);
                                dbDatasource.SetValue("U_BOY_SAL", index, invoiceTemplateLine.Salgsmedarbejder);
                                dbDatasource.SetValue("U_BOY_CUR", index, invoiceTemplateLine.Valuta);
                                dbDatasource.SetValue("U_BOY_DIS", index, invoiceTemplateLine.DiscountPercentage);
                                // The stored line total is recomputed from quantity, unit price
                                // and discount with the same controller formula the handlers use,
                                // rather than taken from the model.
                                dbDatasource.SetValue("U_BOY_TOT", index, Controller.InvoiceTemplateController.GetLineTotal(invoiceTemplateLine.Mængde,invoiceTemplateLine.UnitPrice, invoiceTemplateLine.DiscountPercentage));
                                dbDatasource.SetValue("U_BOY_DIM2", index, invoiceTemplateLine.CostingCode2);
                                dbDatasource.SetValue("U_BOY_DIM3", index, invoiceTemplateLine.CostingCode3);
                                dbDatasource.SetValue("U_BOY_DIM4", index, invoiceTemplateLine.CostingCode4);
                                dbDatasource.SetValue("U_BOY_DIM5", index, invoiceTemplateLine.CostingCode5);
                            }
                        }
                    }
                }

                // With multi-dimension cost accounting, the columns follow the dimension setup.
                // Dimension 1 only renames the profit center column, which stays visible either
                // way. Dimensions 2 to 5 are shown with their description as title when active and
                // hidden otherwise.
                if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
                {
                    if (CostAccountingHelper.Dimension1().Active)
                    {
                        recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.Profitcenter].Title = CostAccountingHelper.Dimension1().Description;
                    }

                    var costingCode2 = recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.CostingCode2];
                    if (CostAccountingHelper.Dimension2().Active)
                    {
                        costingCode2.Title = CostAccountingHelper.Dimension2().Description;
                        costingCode2.Visible = true;
                    }
                    else
                    {
                        costingCode2.Visible = false;
                    }

                    var costingCode3 = recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.CostingCode3];
                    if (CostAccountingHelper.Dimension3().Active)
                    {
                        costingCode3.Title = CostAccountingHelper.Dimension3().Description;
                        costingCode3.Visible = true;

                    }
                    else
                    {
                        costingCode3.Visible = false;
                    }

                    var costingCode4 = recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.CostingCode4];
                    if (CostAccountingHelper.Dimension4().Active)
                    {
                        costingCode4.Title = CostAccountingHelper.Dimension4().Description;
                        costingCode4.Visible = true;
                    }
                    else
                    {
                        costingCode4.Visible = false;
                    }

                    var costingCode5 = recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.CostingCode5];
                    if (CostAccountingHelper.Dimension5().Active)
                    {
                        costingCode5.Title = CostAccountingHelper.Dimension5().Description;
                        costingCode5.Visible = true;
                    }
                    else
                    {
                        costingCode5.Visible = false;
                    }
                }
                else
                {
                    // Without multi-dimension cost accounting, only the profit center column
                    // remains among the cost columns.
                    recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.CostingCode2].Visible = false;
                    recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.CostingCode3].Visible = false;
                    recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.CostingCode4].Visible = false;
                    recurringInvoiceTemplateMatrix.Columns[Matrix.Items.Columns.CostingCode5].Visible = false;
                }

                // The matrix is redrawn after all data source changes so the prefilled lines
                // appear, and then the total is computed from them.
                recurringInvoiceTemplateMatrix.LoadFromDataSource();
                recurringInvoiceTemplateForm.Update();

                UpdateSamletTotal(recurringInvoiceTemplateForm);
            }
            finally
            {
                recurringInvoiceTemplateForm.UnFreeze();
            }
        }

        /// <summary>
        /// Returns the form that GetFromXml produces for this form type when there is one.
        /// Otherwise it builds every item in code, lays them out, and calls SaveToXML. Layout
        /// changes made below therefore only take effect on a call where GetFromXml returns null.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form recurringInvoiceTemplateForm = B1Form.GetFromXml(FormType);
            if (recurringInvoiceTemplateForm == null)
            {

                // Form
                recurringInvoiceTemplateForm = new B1Form(Translation.InvoiceTemplate, FormType,
                                                          BoFormBorderStyle.fbs_Fixed, 765, 583, "BOY_ABON", true);


                // Choose form lists 
                recurringInvoiceTemplateForm.ChooseFromLists.Add(ChooseFromList.ItemCode,
                                                                 "4", false, B1Conditions.CommonConditions.ItemsSales);
                // When multiple costing codes are supported, each cost list is filtered to its
                // dimension code, 1 to 5, and to active entries. Otherwise all five lists are
                // registered on the same object type with no filter.
                if (SBO.Enviroment.SboVersion.IsMultipleCostingCodesSupported())
                {
                    recurringInvoiceTemplateForm.ChooseFromLists.Add(ChooseFromList.ItemProfitCenter,
                                                                 "62", false, new B1Conditions(new ConditionPairs { { "DimCode", "1" }, { "Active", "Y" } }, true));
                    recurringInvoiceTemplateForm.ChooseFromLists.Add(ChooseFromList.CostingCode2,
                                                                 "62", false, new B1Conditions(new ConditionPairs { { "DimCode", "2" }, { "Active", "Y" } }, true));
                    recurringInvoiceTemplateForm.ChooseFromLists.Add(ChooseFromList.CostingCode3,
                                                                 "62", false, new B1Conditions(new ConditionPairs { { "DimCode", "3" }, { "Active", "Y" } }, true));
                    recurringInvoiceTemplateForm.ChooseFromLists.Add(ChooseFromList.CostingCode4,
                                                                 "62", false, new B1Conditions(new ConditionPairs { { "DimCode", "4" }, { "Active", "Y" } }, true));
                    recurringInvoiceTemplateForm.ChooseFromLists.Add(ChooseFromList.CostingCode5,
                                                                 "62", false, new B1Conditions(new ConditionPairs { { "DimCode", "5" }, { "Active", "Y" } }, true)); 
                }
                else
                {
                    recurringInvoiceTemplateForm.ChooseFromLists.Add(ChooseFromList.ItemProfitCenter,
                                                                     "62", false);
                    recurringInvoiceTemplateForm.ChooseFromLists.Add(ChooseFromList.CostingCode2,
                                                                     "62", false);
                    recurringInvoiceTemplateForm.ChooseFromLists.Add(ChooseFromList.CostingCode3,
                                                                     "62", false);
                    recurringInvoiceTemplateForm.ChooseFromLists.Add(ChooseFromList.CostingCode4,
                                                                     "62", false);
                    recurringInvoiceTemplateForm.ChooseFromLists.Add(ChooseFromList.CostingCode5,
                                                                     "62", false);
                }

                recurringInvoiceTemplateForm.ChooseFromLists.Add(ChooseFromList.ItemProject,
                                                                 "63");
                // Customer list restricted to customers only and attached to the customer code
                // field through CardCode.
                recurringInvoiceTemplateForm.ChooseFromLists.Add(ChooseFromList.CustomerCode,
                                                                 "2", false, B1Conditions.CommonConditions.BpOnlyCustomers);


                recurringInvoiceTemplateForm.ChooseFromLists.Add(ChooseFromList.ItemWarehouse,
                                                                 "64", false);

                // Userdatasource
                recurringInvoiceTemplateForm.UserDatasources.Add(Userdatasources.TotalBeforeDiscount,
                                                                 BoDataType.dt_SUM);

                // Static texts
                var numberStaticText = recurringInvoiceTemplateForm.StaticTexts.Add(StaticText.Number, SboTranslation.Number, 100);
                var customerNumberStaticText = recurringInvoiceTemplateForm.StaticTexts.Add(StaticText.CustomerCode, Translation.CustomerNumber, 100);
                var customerNameStaticText = recurringInvoiceTemplateForm.StaticTexts.Add(StaticText.CustomerName, SboTranslation.CustomerName, 100);
                var invoiceDayStaticText = recurringInvoiceTemplateForm.StaticTexts.Add(StaticText.InvoiceDay, Translation.InvoiceDay, 100);
                var salesEmployeeStaticText = recurringInvoiceTemplateForm.StaticTexts.Add(StaticText.SalesEmployee, SboTranslation.SalesEmployee, 100);
                var commentsStaticText = recurringInvoiceTemplateForm.StaticTexts.Add(StaticText.Comments, SboTranslation.Comments, 100);
                var projectStaticText = recurringInvoiceTemplateForm.StaticTexts.Add(StaticText.Project, SboTranslation.Project, 100);
                var discountStaticText = recurringInvoiceTemplateForm.StaticTexts.Add(StaticText.Discount, Translation.DiscountPercentageWithSymbol, 100);
                var totalBeforeDiscountStaticText = recurringInvoiceTemplateForm.StaticTexts.Add(StaticText.TotalBeforeDiscount, Translation.TotalBeforeDiscount, 100);
                var totalStaticText = recurringInvoiceTemplateForm.StaticTexts.Add(StaticText.Total, Translation.Total, 100);
                var contactPersonStaticText = recurringInvoiceTemplateForm.StaticTexts.Add(StaticText.ContactPerson, SboTranslation.ContactPerson, 100);
                var paymentTermsStaticText = recurringInvoiceTemplateForm.StaticTexts.Add(StaticText.PaymentTerms, SboTranslation.PaymentTerms, 100);
                var customerReferenceStaticText = recurringInvoiceTemplateForm.StaticTexts.Add(StaticText.CustomerReference, Translation.CustomerRefNo, 100);
                var fromDateStaticText = recurringInvoiceTemplateForm.StaticTexts.Add(StaticText.FromDate, SboTranslation.From, 35);
                var toDateStaticText = recurringInvoiceTemplateForm.StaticTexts.Add(StaticText.ToDate, SboTranslation.To, 35);
                var currencyStaticText = recurringInvoiceTemplateForm.StaticTexts.Add(StaticText.Currency, Translation.DocumentCurrency, 100);
                var shippingTypeStaticText = recurringInvoiceTemplateForm.StaticTexts.Add(StaticText.ShippingType, SboTranslation.ShippingType, 100);
                var indicatorStaticText = recurringInvoiceTemplateForm.StaticTexts.Add(StaticText.Indicator, Translation.Indicator, 100);

                // Edittexts
                var numberEditText = recurringInvoiceTemplateForm.EditTexts.Add(EditText.Number, SboTranslation.Number, "@BOY_ABON", "DocNum", 113);
                var customerNumberEditText = recurringInvoiceTemplateForm.EditTexts.Add(EditText.CustomerCode, Translation.CustomerNumber, "@BOY_ABON", "U_BOY_FP", 200);
                customerNumberEditText.SetChooseFromList(ChooseFromList.CustomerCode, "CardCode");
                var customerNameEditText = recurringInvoiceTemplateForm.EditTexts.Add(EditText.CustomerName, SboTranslation.CustomerName, "@BOY_ABON", "U_BOY_FPN", 200);
                var invoiceDayEditText = recurringInvoiceTemplateForm.EditTexts.Add(EditText.InvoiceDay, Translation.InvoiceDay, "@BOY_ABON", "U_BOY_DAG", 200);
                var commentsEditText = recurringInvoiceTemplateForm.EditTexts.AddTextArea(EditText.Comments, SboTranslation.Comments, "@BOY_ABON", "U_BOY_KOM", 200, 100, true);
                // The only header field bound to a user data source rather than the table.
                var totalBeforeDiscountEditText = recurringInvoiceTemplateForm.EditTexts.Add(EditText.TotalBeforeDiscount, Translation.TotalBeforeDiscount, Userdatasources.TotalBeforeDiscount, 185);
                totalBeforeDiscountEditText.RightJustified = true;
                var discountEditText = recurringInvoiceTemplateForm.EditTexts.Add(EditText.DocumentDiscount, Translation.DiscountPercentageWithSymbol, "@BOY_ABON", "U_BOY_DIS", 185);
                discountEditText.RightJustified = true;
                var totalEditText = recurringInvoiceTemplateForm.EditTexts.Add(EditText.Total, Translation.Total, "@BOY_ABON", "U_BOY_TOT", 185);
                totalEditText.RightJustified = true;
                var customerReferenceEditText = recurringInvoiceTemplateForm.EditTexts.Add(EditText.CustomerReference, Translation.CustomerRefNo, "@BOY_ABON", "U_BOY_CUSR", 200);
                var fromDateEditText = recurringInvoiceTemplateForm.EditTexts.Add(EditText.FromDate, SboTranslation.From, "@BOY_ABON", "U_BOY_FROM", 67);
                var toDateEditText = recurringInvoiceTemplateForm.EditTexts.Add(EditText.ToDate, SboTranslation.To, "@BOY_ABON", "U_BOY_TO", 67);

                // Linked button 
                var customerNumberLinkedButton = recurringInvoiceTemplateForm.LinkedButtons.Add(LinkedButton.CustomerCode, EditText.CustomerCode, BoLinkedObject.lf_BusinessPartner);

                // Checkboxes
                var january = recurringInvoiceTemplateForm.CheckBoxes.Add(Checkbox.Jan, SboTranslation.JanuaryShort, "@BOY_ABON", "U_BOY_JAN", 50);
                var february = recurringInvoiceTemplateForm.CheckBoxes.Add(Checkbox.Feb, SboTranslation.FebruaryShort, "@BOY_ABON", "U_BOY_FEB", 50);
                var march = recurringInvoiceTemplateForm.CheckBoxes.Add(Checkbox.Mar, SboTranslation.MarchShort, "@BOY_ABON", "U_BOY_MAR", 50);
                var april = recurringInvoiceTemplateForm.CheckBoxes.Add(Checkbox.Apr, SboTranslation.AprilShort, "@BOY_ABON", "U_BOY_APR", 50);
                var may = recurringInvoiceTemplateForm.CheckBoxes.Add(Checkbox.May, SboTranslation.MayShort, "@BOY_ABON", "U_BOY_MAJ", 50);
                var june = recurringInvoiceTemplateForm.CheckBoxes.Add(Checkbox.Jun, SboTranslation.JuneShort, "@BOY_ABON", "U_BOY_JUN", 50);
                var july = recurringInvoiceTemplateForm.CheckBoxes.Add(Checkbox.Jul, SboTranslation.JulyShort, "@BOY_ABON", "U_BOY_JUL", 50);
                var august = recurringInvoiceTemplateForm.CheckBoxes.Add(Checkbox.Aug, SboTranslation.AugustShort, "@BOY_ABON", "U_BOY_AUG", 50);
                var september = recurringInvoiceTemplateForm.CheckBoxes.Add(Checkbox.Sep, SboTranslation.SeptemberShort, "@BOY_ABON", "U_BOY_SEP", 50);
                var october = recurringInvoiceTemplateForm.CheckBoxes.Add(Checkbox.Oct, SboTranslation.OctoberShort, "@BOY_ABON", "U_BOY_OKT", 50);
                var november = recurringInvoiceTemplateForm.CheckBoxes.Add(Checkbox.Nov, SboTranslation.NovemberShort, "@BOY_ABON", "U_BOY_NOV", 50);
                var december = recurringInvoiceTemplateForm.CheckBoxes.Add(Checkbox.Dec, SboTranslation.DecemberShort, "@BOY_ABON", "U_BOY_DEC", 50);
                var active = recurringInvoiceTemplateForm.CheckBoxes.Add(Checkbox.Active, SboTranslation.Active, "@BOY_ABON", "U_BOY_AKT", 50);

                // Combo boxes
                var salesEmployeeComboBox = recurringInvoiceTemplateForm.ComboBoxes.Add(ComboBox.SalesEmployee, true, "@BOY_ABON", "U_BOY_SAL", 200);
                var projectComboBox = recurringInvoiceTemplateForm.ComboBoxes.Add(ComboBox.Project, true, "@BOY_ABON", "U_BOY_PRO", 200);
                var contactPersonComboBox = recurringInvoiceTemplateForm.ComboBoxes.Add(ComboBox.ContactPerson, true, "@BOY_ABON", "U_BOY_CONT", 200);
                var paymentTermsComboBox = recurringInvoiceTemplateForm.ComboBoxes.Add(ComboBox.PaymentTerms, true, "@BOY_ABON", "U_BOY_PAYT", 200);
                var currencyComboBox = recurringInvoiceTemplateForm.ComboBoxes.Add(ComboBox.Currency, true, "@BOY_ABON", "U_BOY_CUR", 200);
                var documentSeriesComboBox = recurringInvoiceTemplateForm.ComboBoxes.Add(ComboBox.DocumentSeries, true, "@BOY_ABON", "U_BOY_SER", 85);
                var shippingTypeComboBox = recurringInvoiceTemplateForm.ComboBoxes.Add(ComboBox.ShippingType, true, "@BOY_ABON", "U_BOY_STY", 200);
                var indicatorComboBox = recurringInvoiceTemplateForm.ComboBoxes.Add(ComboBox.Indicator, true, "@BOY_ABON", "U_BOY_INDI", 200);

                // Matrix
                var lineMatrix = recurringInvoiceTemplateForm.Matrixes.Add(Matrix.Items.Uid, 650, 200, BoMatrixSelect.ms_Auto);

                // Label
                var lineNumberColumn = lineMatrix.Columns.AddEditText(Matrix.Items.Columns.Hash, string.Empty, 25, false, true);
                

                // Invoice Data 
                var itemCodeColumn = lineMatrix.Columns.AddLinkedButton(Matrix.Items.Columns.ItemCode, Translation.ItemNo,
                                                                       50, true, true, "@BOY_ABON_LINES",
                                                                       "U_BOY_ART", BoLinkedObject.lf_Items);
                itemCodeColumn.SetChooseFromList(ChooseFromList.ItemCode, "ItemCode");
                
                var descriptionColumn = lineMatrix.Columns.AddEditText(Matrix.Items.Columns.Description, SboTranslation.Description, 200, true, true, "@BOY_ABON_LINES", "U_BOY_DESC");
                var quantityColumn = lineMatrix.Columns.AddEditText(Matrix.Items.Columns.Quantity, SboTranslation.Quantity, 50, true, true, "@BOY_ABON_LINES", "U_BOY_AMO");

                var priceColumn = lineMatrix.Columns.AddEditText(Matrix.Items.Columns.UnitPrice, SboTranslation.UnitPrice,50, true, true, "@BOY_ABON_LINES", "U_BOY_PRI");
                priceColumn.RightJustified = true;

                lineMatrix.Columns.AddEditText(Matrix.Items.Columns.Discount, Translation.DiscountPercentageWithSymbol, 70, true, true, "@BOY_ABON_LINES", "U_BOY_DIS");

                var vatGroup = lineMatrix.Columns.AddComboBox(Matrix.Items.Columns.VatOrTaxGroup, Translation.VatGroup, 60, true, true, "@BOY_ABON_LINES", "U_BOY_VATG");
                // DisplayDesc false makes the combo show the group code instead of its
                // description.
                vatGroup.DisplayDesc = false;

                lineMatrix.Columns.AddComboBox(Matrix.Items.Columns.Currency, Translation.DocumentCurrency, 110, true, true, "@BOY_ABON_LINES", "U_BOY_CUR");

                var warehouse = lineMatrix.Columns.AddLinkedButton(Matrix.Items.Columns.Warehouse, SboTranslation.Wh, 50, true, true, "@BOY_ABON_LINES", "U_BOY_WH", BoLinkedObject.lf_Warehouses);
                warehouse.SetChooseFromList(ChooseFromList.ItemWarehouse, "WhsCode");

               lineMatrix.Columns.AddCheckBox(Matrix.Items.Columns.Update, SboTranslation.Update, 50, true, true, "@BOY_ABON_LINES", "U_BOY_UPDA");

                var lineTotal = lineMatrix.Columns.AddEditText(Matrix.Items.Columns.LineTotal, Translation.LineTotal,
                                                               80, true, true, "@BOY_ABON_LINES",
                                                               "U_BOY_TOT");
                lineTotal.RightJustified = true;

                var profitCenter = lineMatrix.Columns.AddEditText(Matrix.Items.Columns.Profitcenter, SboTranslation.ProfitCenter,
                                                                  60, true, true, "@BOY_ABON_LINES", "U_BOY_COS");
                profitCenter.SetChooseFromList(ChooseFromList.ItemProfitCenter, "OcrCode");

                var costingCode2 = lineMatrix.Columns.AddEditText(Matrix.Items.Columns.CostingCode2, Translation.Dimension + " 2", 50, true, true, "@BOY_ABON_LINES", "U_BOY_DIM2");
                costingCode2.SetChooseFromList(ChooseFromList.CostingCode2, "OcrCode");

                var costingCode3 = lineMatrix.Columns.AddEditText(Matrix.Items.Columns.CostingCode3, Translation.Dimension + " 3", 50, true, true, "@BOY_ABON_LINES", "U_BOY_DIM3");
                costingCode3.SetChooseFromList(ChooseFromList.CostingCode3, "OcrCode");

                var costingCode4 = lineMatrix.Columns.AddEditText(Matrix.Items.Columns.CostingCode4, Translation.Dimension + " 4", 50, true, true, "@BOY_ABON_LINES", "U_BOY_DIM4");
                costingCode4.SetChooseFromList(ChooseFromList.CostingCode4, "OcrCode");

                var costingCode5 = lineMatrix.Columns.AddEditText(Matrix.Items.Columns.CostingCode5, Translation.Dimension + " 5", 50, true, true, "@BOY_ABON_LINES", "U_BOY_DIM5");
                costingCode5.SetChooseFromList(ChooseFromList.CostingCode5, "OcrCode");

                var project = lineMatrix.Columns.AddEditText(Matrix.Items.Columns.Project, SboTranslation.Project,
                                                             50, true, true, "@BOY_ABON_LINES", "U_BOY_PRO");
                project.SetChooseFromList(ChooseFromList.ItemProject, "PrjCode");

                lineMatrix.Columns.AddComboBox(Matrix.Items.Columns.SalesEmployee, SboTranslation.SalesEmployee,
                                               100, true, true, "@BOY_ABON_LINES", "U_BOY_SAL");


                // Hidden column holding the update discount flag
                lineMatrix.Columns.AddEditText(Matrix.Items.Columns.UpdateDiscount, string.Empty,
                                               100, false, false, "@BOY_ABON_LINES", "U_BOY_UDIS");

                // Buttons
                var addLineButton = recurringInvoiceTemplateForm.Buttons.Add(Button.AddLinie, "&" + SboTranslation.Add, 75);
                var removeLineButton = recurringInvoiceTemplateForm.Buttons.Add(Button.RemoveLinie, "&" + SboTranslation.Remove, 75);
                var allMonthsButton = recurringInvoiceTemplateForm.Buttons.Add(Button.AllMonths, SboTranslation.All, 75);
                var noMonthsButton = recurringInvoiceTemplateForm.Buttons.Add(Button.NoMonths, SboTranslation.None, 75);

                // Position controls on form
                // Left side of form
                numberStaticText.Move(5, 5);
                // Lays out the left column in label and field pairs from the number down to the
                // invoice day, whose label later anchors the matrix.
                recurringInvoiceTemplateForm.PlaceItems(2, true, numberStaticText, numberEditText,
                                                          customerNumberStaticText, customerNumberEditText,
                                                          customerNameStaticText, customerNameEditText,
                                                          contactPersonStaticText, contactPersonComboBox,
                                                          customerReferenceStaticText, customerReferenceEditText,
                                                          invoiceDayStaticText, invoiceDayEditText);
                documentSeriesComboBox.PlaceRightTo(numberEditText, 2);
                active.PlaceAboveEx("1", 5);

                fromDateStaticText.PlaceRightTo(active);
                recurringInvoiceTemplateForm.PlaceItems(99, true, fromDateStaticText, fromDateEditText, toDateStaticText,
                                                          toDateEditText);
                january.PlaceRightTo(numberEditText, 150);
                // Months are placed in groups of three in the order January, May, September, then
                // February, June, October, and so on. Each month is therefore linked to the month
                // four later, matching the LinkTo calls below.
                recurringInvoiceTemplateForm.PlaceItems(3, false, january, may, september, february, june, october,
                                                          march, july, november, april, august, december);



                // Link checkboxes
                january.LinkTo(may);
                february.LinkTo(june);
                march.LinkTo(july);
                april.LinkTo(august);
                may.LinkTo(september);
                june.LinkTo(october);
                july.LinkTo(november);
                august.LinkTo(december);

                allMonthsButton.PlaceRightTo(september, 20);
                noMonthsButton.PlaceBelow(allMonthsButton);
                  

                lineMatrix.PlaceBelow(invoiceDayStaticText, 10);
                // Add and remove buttons are placed next to the matrix as its related buttons.
                lineMatrix.PlaceRelatedButtons(addLineButton, removeLineButton);


                currencyStaticText.PlaceBelow(lineMatrix, 5);
                currencyComboBox.PlaceRightTo(currencyStaticText);

                // Right side of form
                salesEmployeeStaticText.PlaceBelow(currencyStaticText);
                salesEmployeeComboBox.PlaceRightTo(salesEmployeeStaticText);
                projectStaticText.PlaceBelow(salesEmployeeStaticText);
                projectComboBox.PlaceRightTo(projectStaticText);
                paymentTermsStaticText.PlaceBelow(projectStaticText);
                paymentTermsComboBox.PlaceRightTo(paymentTermsStaticText);
                shippingTypeStaticText.PlaceBelow(paymentTermsStaticText);
                shippingTypeComboBox.PlaceRightTo(shippingTypeStaticText);
                indicatorStaticText.PlaceBelow(shippingTypeStaticText);
                indicatorComboBox.PlaceRightTo(indicatorStaticText);

                commentsStaticText.PlaceBelow(indicatorStaticText);
                commentsEditText.PlaceRightTo(commentsStaticText);

                totalBeforeDiscountStaticText.PlaceRightTo(salesEmployeeComboBox);
                totalBeforeDiscountEditText.PlaceRightTo(totalBeforeDiscountStaticText);

                discountStaticText.PlaceRightTo(projectComboBox);
                discountEditText.PlaceRightTo(discountStaticText);

                totalStaticText.PlaceRightTo(paymentTermsComboBox);
                totalEditText.PlaceRightTo(totalStaticText);


                // Link labels to edittexts
                customerNumberEditText.LinkToLinkButton(customerNumberLinkedButton);
                projectStaticText.LinkTo(projectComboBox);
                salesEmployeeStaticText.LinkTo(salesEmployeeComboBox);
                commentsStaticText.LinkTo(commentsEditText);
                totalBeforeDiscountStaticText.LinkTo(totalBeforeDiscountEditText);
                discountStaticText.LinkTo(discountEditText);
                totalStaticText.LinkTo(totalEditText);
                paymentTermsStaticText.LinkTo(paymentTermsComboBox);
                shippingTypeStaticText.LinkTo(shippingTypeComboBox);
                indicatorStaticText.LinkTo(indicatorComboBox);
                currencyStaticText.LinkTo(currencyComboBox);

                // Tab order runs down the header from the number to the totals, skipping the line
                // matrix.
                recurringInvoiceTemplateForm.SetTabOrder(numberEditText, documentSeriesComboBox, customerNumberEditText, customerNameEditText, contactPersonComboBox, customerReferenceEditText, invoiceDayEditText, currencyComboBox, salesEmployeeComboBox, projectComboBox, paymentTermsComboBox, shippingTypeComboBox, indicatorComboBox, commentsEditText, fromDateEditText, toDateEditText, totalEditText);



                // BrowseBy
                recurringInvoiceTemplateForm.BrowseBy = EditText.Number;

                recurringInvoiceTemplateForm.AddSupportForHebrewLanguage();

                // Finish
                recurringInvoiceTemplateForm.SaveToXML();
            }
            return recurringInvoiceTemplateForm;
        }

        /// <summary>
        /// Recomputes one row's total from its quantity, price and discount, writes it back into
        /// the row, and refreshes the document total. Callers use it after a change that affects
        /// the line total.
        /// </summary>
        private static void UpdateLineTotalAndDocumentTotal(B1Form recurringInvoiceTemplateForm, int matrixRow)
        {
            recurringInvoiceTemplateForm.Matrixes[Matrix.Items.Uid].GetLineData(matrixRow);
            recurringInvoiceTemplateForm.Matrixes[Matrix.Items.Uid].Columns[Matrix.Items.Columns.LineTotal].SetDatasourceValue(GetLineTotal(recurringInvoiceTemplateForm, matrixRow));
            recurringInvoiceTemplateForm.Matrixes[Matrix.Items.Uid].SetLineData(matrixRow);

            UpdateSamletTotal(recurringInvoiceTemplateForm);
        }

        /// <summary>
        /// Loads the row into the data source before reading it, so it gives the current values
        /// even when called on its own. The formula is the controller's GetLineTotal.
        /// </summary>
        private static double GetLineTotal(B1Form recurringInvoicesTemplateForm, int matrixRow)
        {
            recurringInvoicesTemplateForm.Matrixes[Matrix.Items.Uid].GetLineData(matrixRow);
            double quantity = recurringInvoicesTemplateForm.Matrixes[Matrix.Items.Uid].Columns[Matrix.Items.Columns.Quantity].GetDataSourceValueAsDouble();
            double unitPrice = recurringInvoicesTemplateForm.Matrixes[Matrix.Items.Uid].Columns[Matrix.Items.Columns.UnitPrice].GetDataSourceValueAsDouble();
            double lineDiscount = recurringInvoicesTemplateForm.Matrixes[Matrix.Items.Uid].Columns[Matrix.Items.Columns.Discount].GetDataSourceValueAsDouble();

            return Controller.InvoiceTemplateController.GetLineTotal(quantity, unitPrice, lineDiscount);
        }

        /// <summary>
        /// Writes the discounted document total into the total field; GetSamletTotal also updates
        /// the before-discount field on the way.
        /// </summary>
        private static void UpdateSamletTotal(B1Form recurringInvoiceTemplateForm)
        {
            recurringInvoiceTemplateForm.EditTexts[EditText.Total].SetDatasourceValue(GetSamletTotal(recurringInvoiceTemplateForm));
        }

        /// <summary>
        /// Sums the line total column and stores that sum as the before-discount value, then
        /// applies the header discount. For example, lines of 600 and 400 with a 10 percent
        /// discount give 1000 * (1 - 0.1) = 900. An empty matrix gives 0.
        /// </summary>
        private static double GetSamletTotal(B1Form recurringInvoiceTemplateForm)
        {
            double matrixSum = recurringInvoiceTemplateForm.Matrixes[Matrix.Items.Uid].GetColumnSumAsDouble(Matrix.Items.Columns.LineTotal);
            recurringInvoiceTemplateForm.EditTexts[EditText.TotalBeforeDiscount].SetDatasourceValue(matrixSum);

            double headerDiscount = recurringInvoiceTemplateForm.EditTexts[EditText.DocumentDiscount].GetDataSourceValueAsDouble();
            double total = matrixSum * (1 - (headerDiscount / 100));
            
            return total;
        }

        /// <summary>
        /// Sets the before-discount user data source to 0; the add and find menus and the post-save
        /// add branch use it.
        /// </summary>
        private static void ResetTotalBeforeDiscount(B1Form eventType)
        {
            eventType.EditTexts[EditText.TotalBeforeDiscount].SetDatasourceValue(0d);
        }

        /// <summary>
        /// Fills the document series combo with a blank entry followed by each invoice series,
        /// keyed by its number with its name as description. A series number appearing twice would
        /// make Dictionary.Add throw.
        /// </summary>
        private static void SetDocumentSeriesValidAndDefaultValues(B1Form recurringInvoiceTemplateForm)
        {
            var documentSeriesCombobox = recurringInvoiceTemplateForm.ComboBoxes[ComboBox.DocumentSeries];
            var validValues = new Dictionary<string, string>{ { string.Empty, string.Empty } };
            foreach (SAPbobsCOM.Series documentSeries in Controller.DocumentSeriesController.GetInvoiceSeriesCollection())
            {
                validValues.Add(documentSeries.Series.ToString(), documentSeries.Name);
            }
            documentSeriesCombobox.SetValidValues(validValues);
        }

        /// <summary>
        /// Rebuilds the contact person choices for a partner with AffectsFormMode off, so filling
        /// the combo does not itself change the form mode. A partner with a contact gets its
        /// contact list behind a blank "-1" entry, and when selectDefault is true its default
        /// contact is selected by name. A partner without one gets only "-1", which is selected,
        /// and a form not in add mode is put back into OK mode.
        /// </summary>
        private static void SetContactPerson(SAPbobsCOM.BusinessPartners bp, B1Form recurringInvoiceTemplateForm, bool selectDefault)
        {
            var contactPersonCode = recurringInvoiceTemplateForm.ComboBoxes[ComboBox.ContactPerson];

            contactPersonCode.AffectsFormMode = false;
            contactPersonCode.Clear();
            if (bp.ContactPerson != string.Empty && bp.ContactPerson != "0")
            {
                var bpContactPersonsValidValuesForComboBox = ValidValuesHelper.Common.GetContactPersonsAsValidValues(bp.CardCode);
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", string.Empty), ref bpContactPersonsValidValuesForComboBox);
                var validDictionary = bpContactPersonsValidValuesForComboBox;
                contactPersonCode.SetValidValues(validDictionary);
                if (selectDefault)
                    contactPersonCode.SelectByDescription(bp.ContactPerson);
            }
            else
            {
                var validDictionary = new Dictionary<string, string> { { "-1", string.Empty } };
                contactPersonCode.SetValidValues(validDictionary);
                contactPersonCode.SelectByValue("-1");

                if (recurringInvoiceTemplateForm.Mode != BoFormMode.fm_ADD_MODE)
                {
                    recurringInvoiceTemplateForm.SwitchToOK();
                }
            }

            // Mode tracking is switched back on only after all changes are made, and the form is
            // then refreshed.
            contactPersonCode.AffectsFormMode = true;
            recurringInvoiceTemplateForm.Update();
        }
    }
}
