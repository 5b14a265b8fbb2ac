/*
 * Dialog for editing up to 20 numbered SQL report variables, %0 to %19, stored on a parent form.
 * OpenForm gets the layout from DesignForm and stores the parent's UniqueID in a user data source.
 * It parses the parent's U_BOY_SQLVAREX value, fills the fixed 20-row grid and sets up the columns
 * and Source combo. EventItem suggests a caption when a row's Source changes. On item 1 in update
 * mode, it validates the filled rows, writes them back to the parent as one concatenated string
 * and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using UniversalFunctions.Functions.SqlReport.Control;
using UniversalFunctions.Functions.SqlReport.Model;
using UniversalFunctions.LRF;

namespace UniversalFunctions.Functions.SqlReport.View
{
    public class SqlReportVarsWizardForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type used to load or build the layout and to recognise this dialog's events in
        /// EventItem.
        /// </summary>
        public const string FormType = "SBO_41_SQLVARW";

        //Data table names
        internal struct DataTable
        {
            public struct Variables
            {
                public const string Uid = "BOY_DT1";

                /// <summary>
                /// Column ids of the variables data table. Variable holds %n and is hidden,
                /// VariableDescription shows [%n] read-only, and Source, Caption and Sql are edited
                /// per row.
                /// </summary>
                public struct Columns
                {
                    public const string Variable = "BOY_DT1e";
                    public const string VariableDescription = "BOY_DT1a";
                    public const string Source = "BOY_DT1b";
                    public const string Sql = "BOY_DT1c";
                    public const string Caption = "BOY_DT1d";
                }
            }
        }

        //Grid Ids
        private struct Grid
        {
            public const string Variables = "BOY_G1";
        }

        //Data source names
        private struct UserDataSource
        {
            /// <summary>
            /// Holds the calling form's UniqueID; written in OpenForm and read again when saving.
            /// </summary>
            public const string ParentFormUid = "BOY_U1";
        }

        public SqlReportVarsWizardForm(AddonData addonData) : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            pVal.DisableGridColumnSelect(FormType, Grid.Variables);
            if (pVal.FormTypeEx == FormType)
            {
                // Only a changed selection in the Source column triggers the caption suggestion.
                if (pVal.IsComboSelect(Grid.Variables, DataTable.Variables.Columns.Source) && pVal.ItemChanged)
                {
                    AutoSuggestCaption(pVal, eventForm);
                }
                // Saving happens when item 1 is pressed while this form is in update mode, after
                // the action.
                if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.AfterAction))
                {
                    ValidateAndUpdateVariables(pVal, eventForm);
                }
            }
        }

        private void ValidateAndUpdateVariables(B1ItemEvent pVal, B1Form eventForm)
        {
            // Rows are read back from the form through B1DataTable.ObjectGenerator. Rows without a
            // Source are dropped before validation, so unused slots are neither checked nor saved.
            List<SqlVariableEntry> variables = B1DataTable.ObjectGenerator<SqlVariableEntry>.GetRecords(eventForm).Where(x => !string.IsNullOrEmpty(x.Source)).ToList();
            // A row whose Source is SQL, compared case-insensitively, must carry SQL text.
            if (variables.Any(x => x.Source.ToUpperInvariant() == "SQL" && string.IsNullOrEmpty(x.Sql)))
            {
                Notification.StatusbarError(Translation.OneOrMoreVariableSourcesAreSetAsSqlButNoSqlIsDefined);
                pVal.BubbleEvent = false;
            }
            // Every kept row needs a caption. Both checks run, so both errors can be reported, and
            // either one clears BubbleEvent.
            if (variables.Any(x => string.IsNullOrEmpty(x.Caption)))
            {
                Notification.StatusbarError(Translation.OneOrMoreVariablesSelectedIsMissingACaption);
                pVal.BubbleEvent = false;
            }
            // The parent is written only when neither check above cleared BubbleEvent.
            if (pVal.BubbleEvent)
            {
                string parentFormUid = eventForm.UserDatasources[UserDataSource.ParentFormUid].ValueAsString;
                // If the parent form has been closed, nothing is written and the dialog stays open
                // with a warning.
                if (B1Form.IsFormOpen(parentFormUid, true))
                {
                    var sbString = new System.Text.StringBuilder();
                    B1Form parentForm = B1Form.GetForm(parentFormUid);
                    foreach (SqlVariableEntry variableEntry in variables)
                    {
                        // StringBuilder.Append(object) adds each entry's ToString text with no
                        // separator added here. OpenForm reads this value back with
                        // SqlVariableParser.GetEntriesFromSqlVariable, so that parser has to
                        // accept what these strings produce.
                        sbString.Append(variableEntry);
                    }
                    parentForm.DBDatasources["@BOY_41_FUNCTIONS"].SetValue("U_BOY_SQLVAREX", sbString.ToString());
                    // A parent in OK mode is moved to update mode so the changed field can be
                    // saved; other modes are left as they are.
                    if (parentForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        parentForm.SwitchToUpdate();
                    }
                    eventForm.Close();
                }
                else
                {
                    Notification.StatusbarWarning(SboTranslation.ParentFormWasClosedSoCouldNotSelectDataBack);
                }
            }
        }

        /// <summary>
        /// Copies the description of the chosen Source value into the row's Caption. It does so
        /// directly when the caption is empty, and otherwise only if the user confirms the prompt.
        /// For example, choosing OITM on a row with no caption sets it to the translated Item text.
        /// Clearing the Source picks the empty entry, whose description is empty, so the caption is
        /// cleared.
        /// </summary>
        private void AutoSuggestCaption(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Grid gridVariables = eventForm.Grids[Grid.Variables];
            // Converts the grid's row number to the data table row, which the reads and writes
            // below use.
            int row = gridVariables.GetDataTableRowIndex(pVal.Row);
            B1DataTable dataTable = gridVariables.DataTable;
            string caption = dataTable.GetValueAsString(DataTable.Variables.Columns.Caption, row);
            string selectedSource = dataTable.GetValueAsString(DataTable.Variables.Columns.Source, row);
            // Looked up before the checks below, so the selected value has to exist among the
            // combo's valid values.
            string selectedSourceDescription = gridVariables.ComboBoxColumns[DataTable.Variables.Columns.Source].ValidValues[selectedSource].Description;
            if (string.IsNullOrEmpty(caption) || string.IsNullOrEmpty(selectedSource))
            {
                dataTable.SetValue(DataTable.Variables.Columns.Caption, row, selectedSourceDescription);
            }
            else if (Notification.Prompt(Translation.UpdateCaptionWithNewSourceDescription))
            {
                dataTable.SetValue(DataTable.Variables.Columns.Caption, row, selectedSourceDescription);
            }
        }

        /// <summary>
        /// Opens the wizard for the given parent form. The form stays frozen while rows and columns
        /// are filled, and the finally block unfreezes it unless it was closed on a parse error.
        /// </summary>
        public static void OpenForm(B1Form parentForm)
        {
            B1Form form = DesignForm();
            bool formClosed = false;
            try
            {
                form.Freeze();
                form.AddEnviromentInformationToTitle();
                form.UserDatasources[UserDataSource.ParentFormUid].ValueAsString = parentForm.UniqueID;
                string sqlVars = parentForm.DBDatasources["@BOY_41_FUNCTIONS"].GetValueAsString("U_BOY_SQLVAREX");
                List<SqlVariableEntry> existingEntries = new List<SqlVariableEntry>();
                try
                {
                    existingEntries = SqlVariableParser.GetEntriesFromSqlVariable(sqlVars);
                }
                catch (Exception)
                {
                    // If the user chooses to continue, existingEntries stays empty and all 20 rows
                    // start blank; otherwise the dialog is closed and nothing more is loaded.
                    if (!Notification.Prompt(Translation.SqlVarsParseError))
                    {
                        // Nothing more is done on the closed form, and the finally block leaves
                        // it alone.
                        form.Close();
                        formClosed = true;
                        return;
                    }
                }
                AddRows(form, existingEntries);
                FormatGrid(form);
            }
            finally
            {
                if (!formClosed)
                {
                    form.UnFreeze();
                }
            }
        }

        /// <summary>
        /// Always fills exactly 20 rows, one for each variable from %0 to %19.
        /// </summary>
        private static void AddRows(B1Form f, List<SqlVariableEntry> existingEntries)
        {
            B1DataTable dtVariables = f.DataTables[DataTable.Variables.Uid];
            dtVariables.Rows.Add(20);
            for (int i = 0; i < 20; i++)
            {
                string variable = string.Format("%{0}", i);
                dtVariables.SetValue(DataTable.Variables.Columns.Variable, i, variable);
                dtVariables.SetValue(DataTable.Variables.Columns.VariableDescription, i, string.Format("[%{0}]", i));
                // An entry belongs to row i when its Variable equals i as an invariant-culture
                // string, for example "3" for row 3 rather than "%3"; with duplicates, the first
                // one wins. Entries with any other Variable value get no row, and since saving
                // writes only grid rows, they are not written back.
                SqlVariableEntry existEntry = existingEntries.FirstOrDefault(x => x.Variable.ToUpperInvariant() == i.ToString(CultureInfo.InvariantCulture));
                if (existEntry != null)
                {

                    dtVariables.SetValue(DataTable.Variables.Columns.Caption, i, existEntry.Caption);
                    dtVariables.SetValue(DataTable.Variables.Columns.Source, i, existEntry.Source);
                    dtVariables.SetValue(DataTable.Variables.Columns.Sql, i, existEntry.Sql);
                }
                else
                {
                    // Rows without a stored entry get an empty caption, source and SQL.
                    dtVariables.SetValue(DataTable.Variables.Columns.Caption, i, string.Empty);
                    dtVariables.SetValue(DataTable.Variables.Columns.Source, i, string.Empty);
                    dtVariables.SetValue(DataTable.Variables.Columns.Sql, i, string.Empty);
                }
            }
        }

        /// <summary>
        /// Hides the raw %n column, labels the other columns and sets up the Source combo.
        /// </summary>
        private static void FormatGrid(B1Form f)
        {
            B1Grid variablesGrid = f.Grids[Grid.Variables];
            variablesGrid.Columns[DataTable.Variables.Columns.Variable].Visible = false;
            B1GridColumnEditText colVariableDescription = variablesGrid.EditTextColumns[DataTable.Variables.Columns.VariableDescription];
            colVariableDescription.TitleObject.Caption = Translation.Variable;
            colVariableDescription.Editable = false;
            B1GridColumnEditText colDescription = variablesGrid.EditTextColumns[DataTable.Variables.Columns.Caption];
            colDescription.TitleObject.Caption = Translation.Caption;
            B1GridColumnComboBox colSource = variablesGrid.ComboBoxColumns[DataTable.Variables.Columns.Source];
            colSource.TitleObject.Caption = Translation.Source;
            // The combo shows both the stored value and its description.
            colSource.DisplayType = BoComboDisplayType.cdt_both;
            // Valid values are added only when the column has none, so formatting the same form
            // again does not add them twice.
            if (colSource.ValidValues.Count == 0)
            {
                // Keys are the values stored in Source. The empty key lets a row be cleared, and
                // the SQL key is the value ValidateAndUpdateVariables checks for missing SQL text.
                var validValues = new Dictionary<string, string> {
                            { "", "" },
                            { "0", Translation.CustomString },                  //Free text
                            { "INTEGER", Translation.CustomWholeNumber },       //Free number 
                            { "NUMBER", Translation.CustomDecimalNumber },       //Free number 
                            { "DATE", Translation.CustomDate },       //Date
                            { "YES_NO", SboTranslation.Yes + "/" + SboTranslation.No },    //Sbo Yes/No
                            { "NO_YES", SboTranslation.No + "/" + SboTranslation.Yes },    //Sbo No/Yes
                            { "OCRD", SboTranslation.BusinessPartner },    //Sbo BP
                            { "OITM", SboTranslation.Item },               //Sbo Item
                            { "OWHS",SboTranslation.Warehouse },           //Sbo Warehouse
                            { "OOPR", SboTranslation.SalesOpportunity },   //Sbo Sales opportunity
                            { "OACT", SboTranslation.GlAccount },          //Sbo Gl account
                            { "OCLG", SboTranslation.Activity },           //Sbo Activity
                            { "OHEM", SboTranslation.Employee },           //Sbo Employee
                            { "OPKL", SboTranslation.PickList },           //Sbo PickList
                            { "OINS", SboTranslation.CustomerEquipmentCard },//Sbo Customer equipment card
                            { "OSCL", SboTranslation.ServiceCall },        //Sbo Service call
                            { "OCTR", SboTranslation.ServiceContract },           //Sbo Service contract
                            { "OSLT", SboTranslation.SolutionKnowledgebase },           //Sbo Solution
                            { "OJDT", SboTranslation.JournalEntry },           //Sbo Journal entry
                            { "OQUT", SboTranslation.SalesQuotation },    //Sbo Sales quotation
                            { "ORDR", SboTranslation.SalesOrder },    //Sbo Sales order
                            { "ODLN", SboTranslation.Delivery },         //Sbo Delivery
                            { "ORDN", SboTranslation.Return },         //Sbo Return
                            { "OINV", SboTranslation.ArInvoice },//Sbo Ar-invoice
                            { "ORIN", SboTranslation.ArCreditMemo },//Sbo Ar-credit-memo
                            { "ODPI", SboTranslation.ArDownPayment },//Sbo Ar-down-payment
                            { "OPOR", SboTranslation.PurchaseOrder },    //Sbo Purchase order
                            { "OPDL", SboTranslation.GoodsReceiptPo },   //Sbo Goods Receipt Po
                            { "ORPD", SboTranslation.GoodsReturns },   //Sbo Goods return 
                            { "OPCH", SboTranslation.ApInvoice },   //Sbo AP-Invoice
                            { "ORPC", SboTranslation.ApCreditMemo },   //Sbo AP-Credit-Memo 
                            { "ODPO", SboTranslation.ApDownPayment },  //Sbo AP-Down payment
                            { "ORCT", SboTranslation.IncomingPayment },  //Incoming payment
                            { "OVPM", SboTranslation.OutgoingPayment },  //Outgoing Payment
                            { "OIGN", SboTranslation.GoodsReceipt },  //Goods Receipt
                            { "OIGE", SboTranslation.GoodsIssue },  //Goods Issue
                            { "OWOR", SboTranslation.ProductionOrder },  //Production order
                            { "OPRJ", SboTranslation.Project },  //Project
                            { "OITB", SboTranslation.ItemGroup },//Item Group
                            { "OSLP", SboTranslation.SalesEmployee },  //Sales Employee
                            { "OSHP", SboTranslation.ShippingType },  //Shipping Type
                            { "OCLT", SboTranslation.ActivityTypes },  //Activity Types
                            { "OCRG", SboTranslation.BpGroup },  //Customer and Supplier Groups
                            { "OCRG_C", SboTranslation.BpGroupCustomers },  //Customer Groups
                            { "OCRG_S", SboTranslation.BpGroupSuppliers },  //Supplier Groups
                            { "OBPP", SboTranslation.BpPriorities },  //Business Partner Priorities
                            { "OBGD", SboTranslation.BudgetDistributionMethods },  //Budget Distribution Methods
                            { "OCRY", SboTranslation.Country },  //Countries
                            { "OCRN", SboTranslation.Currency },  //Currencies
                            { "OARG", SboTranslation.CustomsGroup },  //Customs/Excise Groups
                            { "OOCR", SboTranslation.DistributionRules },  //Distribution Rules
                            { "ODUT", SboTranslation.DunningTerm },  //Dunning Term
                            { "OEXD", SboTranslation.FreightCode },  //Freight Codes
                            { "OHLD", SboTranslation.Holiday },  //Holidays
                            { "OIDC", SboTranslation.Indicator },  //Indicators
                            { "OCYC", SboTranslation.InventoryCycle },  //Inventory Cycle
                            { "OLNG", SboTranslation.Language },  //Languages
                            { "OLGT", SboTranslation.LengthAndWidthUoM },  //Length and Width Units of Measure
                            { "OMRC", SboTranslation.Manufacture },  //Manufacturers
                            { "OPYM", SboTranslation.PaymentMethod },  //Payment Methods
                            { "OPYM_IN", SboTranslation.PaymentMethodIn },  //Payment Methods Incoming
                            { "OPYM_OUT", SboTranslation.PaymentMethodOut },//Payment methods Outgoing
                            { "OCTG", SboTranslation.PaymentTerms },  //Payment Terms
                            { "OPLN", SboTranslation.PriceList },  //Price Lists
                            { "OTER", SboTranslation.Territory },  //Territories
                            { "OUSR", SboTranslation.User },  //Users
                            { "OWGT", SboTranslation.WeightUoM },//Weight Units of Measure
                            { "SQL", "SQL" } };                                   //Sql
                colSource.SetValidValues(validValues);
            }
            B1GridColumnEditText colSql = variablesGrid.EditTextColumns[DataTable.Variables.Columns.Sql];
            colSql.TitleObject.Caption = Translation.Source + " SQL (" + Translation.OnlyUsedWhenSourceIsSQL + ")";
            // Resized after the captions are set, so the widths take them into account.
            variablesGrid.AutoResizeColumns();
        }

        /// <summary>
        /// Returns the layout from GetFromXml when it gives a form. When it returns null, the form,
        /// its user data source, its data table and its grid are built in code here and SaveToXML
        /// is called.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.SqlReportSqlVariablesWizard, FormType, BoFormBorderStyle.fbs_Fixed, 510, 425, true);
                //Data sources
                form.UserDatasources.Add(UserDataSource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);

                //Data tables
                B1DataTable dtVariables = form.DataTables.Add(DataTable.Variables.Uid);
                // Source is 30 characters wide, which fits every combo key, and Caption is limited
                // to 100 characters; Sql uses a text field type.
                dtVariables.Columns.Add(DataTable.Variables.Columns.Variable, BoFieldsType.ft_AlphaNumeric, 10);
                dtVariables.Columns.Add(DataTable.Variables.Columns.VariableDescription, BoFieldsType.ft_AlphaNumeric, 10);
                dtVariables.Columns.Add(DataTable.Variables.Columns.Source, BoFieldsType.ft_AlphaNumeric, 30);
                dtVariables.Columns.Add(DataTable.Variables.Columns.Caption, BoFieldsType.ft_AlphaNumeric, 100);
                dtVariables.Columns.Add(DataTable.Variables.Columns.Sql, BoFieldsType.ft_Text, 254);

                //Grid
                B1Grid gridVariables = form.Grids.Add(Grid.Variables, dtVariables, 480, 350, BoMatrixSelect.ms_Auto);
                // The 480 by 350 grid placed at 5,5 fits inside the 510 by 425 fixed form.
                gridVariables.Move(5, 5);
                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }
            return form;
        }
    }
}
