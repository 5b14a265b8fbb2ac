/*
 * Wires the recurring-invoice add-on into the host client. Menu IDs and user table and field names
 * are kept as constants. The Module class, derived from ModuleAdapter, overrides setup hooks that
 * create four user tables, their fields, a document object over the header and lines tables, the
 * menus and the event filter. At run time, a right-click on a form of type "133" in OK mode adds a
 * save-as-recurring entry, and choosing it copies that form's header and item lines into an
 * Invoice and opens the template form with it. The update-lines menu asks for confirmation before
 * refreshing stored template lines, and an upgrade hook patches existing templates once a version
 * check passes.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.DI.Metadata;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using RecurringInvoices.Controller;
using RecurringInvoices.LRF;
using RecurringInvoices.Model;
using RecurringInvoices.View;
using Metadata = SBO.DI.Metadata;

namespace RecurringInvoices
{
    /// <summary>
    /// Menu unique IDs. Several of them are also passed as filter values in SetupEventFilter, so
    /// changing one changes both the menu and the events it lets through.
    /// </summary>
    public struct MenuItems
    {
        public const string Main = "BOY_ABON_MAIN";
        public const string ReportMain = "BOY_ABON_RAP_MAIN";
        public const string InvoiceTemplate = "BOY_ABON_SETUP";
        public const string InvoiceWizard = "BOY_ABON_FAK";
        public const string ListReport = "BOY_ABON_RAP_LISTE";
        public const string SaveAsRecurringInvoice = "BOY_ABON_SAVE";
        public const string UpdateLines = "BOY_ABON_LINES_UPDATE";
        public const string ShowHistory = "BOY_ABON_HISTORY";
        public const string Configuration = "BOY_ABON_CONFIG";
    }
    /// <summary>
    /// Names of the user tables and their fields as passed to the metadata calls. Field names carry
    /// no U_ prefix; SetupUDO adds that prefix itself when it lists them as search fields.
    /// </summary>
    public struct Tables
    {
        /// <summary>
        /// Names for the configuration table; its Uid is the same string as
        /// MenuItems.Configuration.
        /// </summary>
        public struct Config
        {
            public const string Uid = "BOY_ABON_CONFIG";
            public struct Fields
            {
                public const string OpenDocumentPrinting = "BOY_ODP";
                public const string AlternativeInvoiceDate = "BOY_AID";
                public const string SaveAsDraft = "BOY_SAD";
                public const string UpdateLineDescription = "BOY_UPDLD";
                public const string UpdatePriceAndCurrency = "BOY_UPDPAC";
                public const string UpdateSalesEmployee = "BOY_UPDSE";
                public const string UpdateVatGroup = "BOY_UPDVG";
            }
        }
        /// <summary>
        /// Table with no object type. SetupFields gives it a date, three numeric entry fields, a
        /// one-character draft flag defaulting to N and a 20-character target type.
        /// </summary>
        public struct History
        {
            public const string Uid = "BOY_ABON_HIST";
            public struct Fields
            {
                public const string BaseEntry = "BOY_BE";
                public const string TargetEntry = "BOY_TE";
                public const string TargetType = "BOY_TT";
                public const string Date = "BOY_DATE";
                public const string DraftTarget = "BOY_DRTT";
                public const string Draft = "BOY_DRF";
            }
        }
        /// <summary>
        /// Header table of the template document. Its Uid is the same string as
        /// Udo.InvoiceTemplate, and the twelve month fields are one-character flags defaulting to
        /// N.
        /// </summary>
        public struct RecurringInvoiceTemplateHeader
        {
            public const string Uid = "BOY_ABON";
            public struct Fields
            {
                public const string BusinessPartner = "BOY_FP";
                public const string BusinessPartnerName = "BOY_FPN";
                public const string Day = "BOY_DAG";
                public const string SalesEmployee = "BOY_SAL";
                public const string Project = "BOY_PRO";
                public const string Type = "BOY_TYPE";
                public const string Comments = "BOY_KOM";
                public const string FromDate = "BOY_FROM";
                public const string ToDate = "BOY_TO";
                public const string Currency = "BOY_CUR";
                public const string January = "BOY_JAN";
                public const string February = "BOY_FEB";
                public const string March = "BOY_MAR";
                public const string April = "BOY_APR";
                public const string May = "BOY_MAJ";
                public const string June = "BOY_JUN";
                public const string July = "BOY_JUL";
                public const string August = "BOY_AUG";
                public const string September = "BOY_SEP";
                public const string October = "BOY_OKT";
                public const string November = "BOY_NOV";
                public const string December = "BOY_DEC";
                public const string Active = "BOY_AKT";
                public const string Discount = "BOY_DIS";
                public const string Total = "BOY_TOT";
                public const string ContactPerson = "BOY_CONT";
                public const string PaymentTerms = "BOY_PAYT";
                public const string CustomerRefNumber = "BOY_CUSR";
                public const string DocumentSeries = "BOY_SER";
                public const string ShippingType = "BOY_STY";
                public const string Indicator = "BOY_INDI";

            }
        }
        /// <summary>
        /// Document-lines table of the template. Discount and LineTotal reuse the header's field
        /// names BOY_DIS and BOY_TOT; the names do not clash because they are added to a different
        /// table.
        /// </summary>
        public struct RecurringInvoiceTemplateLines
        {
            public const string Uid = "BOY_ABON_LINES";
            public struct Fields
            {
                public const string ItemCode = "BOY_ART";
                public const string Description = "BOY_DESC";
                public const string Quantity = "BOY_AMO";
                public const string UnitPrice = "BOY_PRI";
                public const string Discount = "BOY_DIS";
                public const string VatGroup = "BOY_VATG";
                public const string CostingCode = "BOY_COS";
                public const string Project = "BOY_PRO";
                public const string SalesEmployee = "BOY_SAL";
                public const string GlAccount = "BOY_ACCT";
                public const string LineTotal = "BOY_TOT";
                public const string Currency = "BOY_CUR";
                public const string Warehouse = "BOY_WH";
                public const string UpdateLine = "BOY_UPDA";
                public const string CostingCode2 = "BOY_DIM2";
                public const string CostingCode3 = "BOY_DIM3";
                public const string CostingCode4 = "BOY_DIM4";
                public const string CostingCode5 = "BOY_DIM5";
                public const string UpdateDiscount = "BOY_UDIS";
            }
        }
    }
    /// <summary>
    /// Object code registered in SetupUDO over the header table, whose Uid holds the same value.
    /// </summary>
    public struct Udo
    {
        public const string InvoiceTemplate = "BOY_ABON";
    }
    /// <summary>
    /// Add-on module hooked in through ModuleAdapter. Every override here calls the base
    /// implementation first, except ReportFeedback and SetupEventFilter; SetupEventFilter adds to
    /// the inherited EventFilter and returns it.
    /// </summary>
    public class Module : ModuleAdapter
    {
        internal const int AllType = -999;
        /// <summary>
        /// Static counter reported as "Runs" with Operation.Sum, so each report adds this
        /// value to the running total.
        /// </summary>
        public static int FeedbackNumberOfRuns;

        public Module(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Builds a usage report under the id BOY_ABON with two entries.
        /// </summary>
        public override FeedbackModule ReportFeedback()
        {
            FeedbackModule module = new FeedbackModule("BOY_ABON", "Recurring Invoice");
            // RecurringInvoiceCount is queried afresh on every report and is sent with
            // Operation.Set, not the Sum used for the run counter.
            module.AddEntry(new ModuleEntry("Number of configurations", ConfigurationController.RecurringInvoiceCount(), Operation.Set));
            module.AddEntry(new ModuleEntry("Runs", FeedbackNumberOfRuns, Operation.Sum));
            return module;
        }
        /// <summary>
        /// Dispatches on the menu ID after the base handler has run. Only the save and update-lines
        /// IDs do any work here, and both act solely in the before-action phase.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {

                // These IDs need no handling in this method and end the same way as the default
                // case.
                case MenuItems.Main:
                case MenuItems.ReportMain:
                case MenuItems.InvoiceTemplate:
                case MenuItems.InvoiceWizard:
                case MenuItems.ListReport:
                case MenuItems.ShowHistory:
                case MenuItems.Configuration:
                    break;

                // eventForm is passed straight through; SaveInvoiceAsRecurringInvoice throws
                // ArgumentException if it is not of type 133.
                case MenuItems.SaveAsRecurringInvoice:
                    if (pVal.BeforeAction)
                    {
                        SaveInvoiceAsRecurringInvoice(eventForm);
                    }
                    break;

                case MenuItems.UpdateLines:
                    // The && short-circuits, so the confirmation prompt appears only in the
                    // before-action phase and the after-action event does nothing.
                    if (pVal.BeforeAction &&
                        Notification.Prompt(Translation.UpdateRecurringInvoiceLines, true))
                    {
                        // If the controller throws OpenRecurringInvoiceTemplateFormsException, the
                        // user is told to close the open template forms and BubbleEvent is set to
                        // false, so the menu event does not go on to the host.
                        try
                        {
                            InvoiceTemplateController.UpdateTableLinesWithLatestInformation();
                        }
                        catch (OpenRecurringInvoiceTemplateFormsException)
                        {
                            Notification.MessageBox(Translation.PleaseCloseAllOpenRecurringInvoiceLines);
                            pVal.BubbleEvent = false;
                        }
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Shows the save-as-recurring context entry only while a form of type 133 is in OK mode,
        /// that is, showing a record with no pending changes.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            // Same form type as the right-click filter registered in SetupEventFilter and as the
            // guard in SaveInvoiceAsRecurringInvoice.
            if (eventForm.TypeEx == "133")
            {
                if (pVal.BeforeAction && eventForm.Mode == BoFormMode.fm_OK_MODE)
                {
                    // The icon path is the add-on resource folder plus a file name. The ID added
                    // here is the one EventMenu routes to SaveInvoiceAsRecurringInvoice.
                    B1MenuItem.TopmenuSections.Data.AddMenuItem(MenuItems.SaveAsRecurringInvoice, Translation.SaveAsRecurringInvoice, AddonData.GetAddonResourceFolder() + @"\add_recurring_invoice.bmp");
                }
                else
                {
                    // The literal equals MenuItems.SaveAsRecurringInvoice. This branch runs for
                    // every after-action right-click and for before-action ones outside OK mode,
                    // so an entry added in the before-action phase is removed again in the
                    // after-action phase of the same right-click.
                    B1MenuItem.RemoveMenuItem("BOY_ABON_SAVE");
                }
            }
        }

        /// <summary>
        /// Copies header fields and item lines from a form of type 133 into an Invoice and opens
        /// InvoiceTemplateForm with it; this method itself stores nothing. Only forms whose combo
        /// box 3 holds the item type are copied, and any other form gets a message instead.
        /// </summary>
        private static void SaveInvoiceAsRecurringInvoice(B1Form arInvoiceForm)
        {
            // Precondition: callers must pass a form of this type, otherwise an ArgumentException
            // naming the parameter is thrown.
            if (arInvoiceForm.TypeEx != "133")
            {
                throw new ArgumentException("Invalid form type", "arInvoiceForm");
            }

            // Compared with ItemServiceType.Item ("I"). Any other value, including an empty one,
            // takes the else branch and shows the unsupported message.
            string serviceBased = arInvoiceForm.ComboBoxes["3"].GetDataSourceValueAsString();
            if (serviceBased == ItemServiceType.Item)
            {
                string Bpcode = arInvoiceForm.EditTexts["4"].GetDataSourceValueAsString();
                string Bpname = arInvoiceForm.EditTexts["54"].GetDataSourceValueAsString();
                // Currency, shipping type, sales employee, series and indicator come from combo
                // boxes read as integers; how non-numeric values convert is left to
                // GetDataSourceValueAsInteger.
                int doccur = arInvoiceForm.ComboBoxes["85"].GetDataSourceValueAsInteger();
                string Cust = arInvoiceForm.EditTexts["14"].GetDataSourceValueAsString();
                int shiptype = arInvoiceForm.ComboBoxes["20"].GetDataSourceValueAsInteger();

                // Item 157 may be an edit text or a combo box, so its type is checked at run time
                // and the matching wrapper is built around the inner item. For any other item
                // type, the contact person code stays empty.
                string contactpersoncode = string.Empty;
                B1Item item = arInvoiceForm.Items[157.ToString()];

                switch (item.Type)
                {
                    case BoFormItemTypes.it_EDIT:
                        contactpersoncode = new B1EditText(item.InnerItem, arInvoiceForm).GetDataSourceValueAsString();
                        break;
                    case BoFormItemTypes.it_COMBO_BOX:
                        contactpersoncode = new B1ComboBox(item.InnerItem, arInvoiceForm).GetDataSourceValueAsString();
                        break;
                }

                int salescode = arInvoiceForm.ComboBoxes["47"].GetDataSourceValueAsInteger();
                string projectcode = arInvoiceForm.EditTexts["16"].GetDataSourceValueAsString();
                int docseries = arInvoiceForm.ComboBoxes["88"].GetDataSourceValueAsInteger();
                // The header discount percent is read as a double and is stored in a percentage
                // field, as set up in SetupFields.
                double discountPercent = arInvoiceForm.EditTexts["24"].GetDataSourceValueAsDouble();
                int indicator = arInvoiceForm.ComboBoxes["121"].GetDataSourceValueAsInteger();
                string paymentTerms = arInvoiceForm.ComboBoxes["120"].GetDataSourceValueAsString();
                // A series value of -1 is passed to the Invoice as 0; for example, a form
                // returning -1 yields docseries 0, while 12 stays 12.
                if (docseries == -1)
                {
                    docseries = 0;
                }

                // Matrix 38 holds the item lines. The INV1 data source is read directly for
                // PriceBefDi and Currency, for which no column is fetched here.
                B1Matrix matrix = arInvoiceForm.Matrixes["38"];
                List<InvoiceLine> Lines = new List<InvoiceLine>();

                B1DBDatasource LinesDBDatasource = arInvoiceForm.DBDatasources["INV1"];

                // Columns are looked up once before the loop and reused for every row.
                B1Column lineItemCodeColumn = matrix.Columns["257"];
                B1Column descriptionColumn = matrix.Columns["1"];
                B1Column quantityColumn = matrix.Columns["3"];
                B1Column unitPriceColumn = matrix.Columns["11"];
                B1Column vatGroupColumn = matrix.Columns["18"];
                B1Column discountColumn = matrix.Columns["24"];
                B1Column warehouseColumn = matrix.Columns["30"];
                // Costing-code columns stay null unless multi-dimension cost accounting is on and
                // the matching dimension is active. Their IDs run in reverse: dimension 2 uses
                // column 2003, down to dimension 5 using 2000.
                B1Column costingCode2Column = null;
                B1Column costingCode3Column = null;
                B1Column costingCode4Column = null;
                B1Column costingCode5Column = null;
                if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
                {
                    if (CostAccountingHelper.Dimension2().Active)
                    {
                        costingCode2Column = matrix.Columns["2003"];
                    }
                    if (CostAccountingHelper.Dimension3().Active)
                    {
                        costingCode3Column = matrix.Columns["2002"];
                    }
                    if (CostAccountingHelper.Dimension4().Active)
                    {
                        costingCode4Column = matrix.Columns["2001"];
                    }
                    if (CostAccountingHelper.Dimension5().Active)
                    {
                        costingCode5Column = matrix.Columns["2000"];
                    }
                }
                B1Column projectColumn = matrix.Columns["31"];
                B1Column salesPersonColumn = matrix.Columns["27"];
                B1Column lineTotalColumn = matrix.Columns["15"];

                // Matrix rows are numbered from 1 to RowCount inclusive. GetLineData is called for
                // each row first, so the column reads and the LinesDBDatasource reads below refer
                // to that row.
                for (int lineNumber = 1; lineNumber <= matrix.RowCount; lineNumber++)
                {
                    matrix.GetLineData(lineNumber);

                    // Rows whose item code is blank after Trim are skipped; for a three-row matrix
                    // whose last row has only spaces as item code, Lines ends with two entries.
                    string itemCode = lineItemCodeColumn.GetDataSourceValueAsString().Trim();
                    if (itemCode != string.Empty)
                    {
                        string desc = descriptionColumn.GetDataSourceValueAsString();
                        // Quantity and discount are kept as strings, while unit price, price
                        // before discount and row total are read as doubles.
                        string quantity = quantityColumn.GetDataSourceValueAsString();
                        double unitPrice = unitPriceColumn.GetDataSourceValueAsDouble();
                        double unitPriceBeforeDiscount = LinesDBDatasource.GetValueAsDouble("PriceBefDi");
                        string vatGroup = vatGroupColumn.GetDataSourceValueAsString();
                        string currency = LinesDBDatasource.GetValueAsString("Currency");
                        string discount = discountColumn.GetDataSourceValueAsString();
                        string whsCode = warehouseColumn.GetDataSourceValueAsString();
                        string project = projectColumn.GetDataSourceValueAsString();
                        int salesPerson = salesPersonColumn.GetDataSourceValueAsInteger();
                        double rowTotal = lineTotalColumn.GetDataSourceValueAsDouble();

                        string costingCode2 = string.Empty;
                        string costingCode3 = string.Empty;
                        string costingCode4 = string.Empty;
                        string costingCode5 = string.Empty;
                        // Same conditions as when the columns were fetched, so each column read
                        // here is non-null. Inactive dimensions leave their code as an empty
                        // string.
                        if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
                        {
                            if (CostAccountingHelper.Dimension2().Active)
                            {
                                costingCode2 = costingCode2Column.GetDataSourceValueAsString();
                            }
                            if (CostAccountingHelper.Dimension3().Active)
                            {
                                costingCode3 = costingCode3Column.GetDataSourceValueAsString();
                            }
                            if (CostAccountingHelper.Dimension4().Active)
                            {
                                costingCode4 = costingCode4Column.GetDataSourceValueAsString();
                            }
                            if (CostAccountingHelper.Dimension5().Active)
                            {
                                costingCode5 = costingCode5Column.GetDataSourceValueAsString();
                            }
                        }

                        // Argument order must match the InvoiceLine constructor: description,
                        // quantity, the two prices, VAT group, currency, discount, warehouse,
                        // project, sales person, row total, then costing codes 2 to 5.
                        Lines.Add(new InvoiceLine(desc, quantity, unitPrice, unitPriceBeforeDiscount, vatGroup, currency, discount, whsCode, project, salesPerson, rowTotal, costingCode2, costingCode3, costingCode4, costingCode5));
                    }
                }
                // Opens the template form with the collected header values and lines. If every row
                // was skipped, the Invoice gets an empty line list.
                InvoiceTemplateForm.OpenForm(new Invoice(Bpcode, Bpname, docseries, doccur, Cust, shiptype, contactpersoncode, salescode, projectcode, discountPercent, indicator, paymentTerms, Lines));
            }
            else
            {
                Notification.MessageBox(Translation.ServiceBasedInvoicesAreNotSupportedByRecurringInvoices);
            }
        }
        /// <summary>
        /// Registers the four user tables, passing metadataChanges by reference to each Add call.
        /// Header and lines are document and document-lines tables, which the document object in
        /// SetupUDO is built over; history and config have no object type.
        /// </summary>
        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);
            Metadata.UserDefinedTables.Add(Tables.RecurringInvoiceTemplateHeader.Uid, "ReccuringInv: Header", SAPbobsCOM.BoUTBTableType.bott_Document, ref metadataChanges);
            Metadata.UserDefinedTables.Add(Tables.RecurringInvoiceTemplateLines.Uid, "ReccuringInv: Lines", SAPbobsCOM.BoUTBTableType.bott_DocumentLines, ref metadataChanges);
            Metadata.UserDefinedTables.Add(Tables.History.Uid, "ReccuringInv: History", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
            Metadata.UserDefinedTables.Add(Tables.Config.Uid, "ReccuringInv: Configuration", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
        }
        /// <summary>
        /// Adds the user fields to the tables registered in SetupTables. Defaults are given only
        /// through the overloads that take a default string, such as N for the month flags and Y
        /// for Active.
        /// </summary>
        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);
            //header fields
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.BusinessPartner, "Businesspartner Code", 15, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.BusinessPartnerName, "Businesspartner Name", 100, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.Comments, "Comments", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.Day, "Day", 11, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.SalesEmployee, "Sales Employee", 11, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.Project, "Project", 20, ref metadataChanges);
            // Type defaults to ItemServiceType.Item, the same value SaveInvoiceAsRecurringInvoice
            // requires on the source form.
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.Type, "Type", 1, ItemServiceType.Item, false, ref metadataChanges);
            // One flag per month, each one character wide and defaulting to N.
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.January, "Jan", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.February, "Feb", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.March, "Mar", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.April, "Apr", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.May, "May", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.June, "Jun", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.July, "Jul", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.August, "Aug", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.September, "Sep", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.October, "Oct", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.November, "Nov", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.December, "Dec", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.Active, "Active", 1, "Y", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddPercentage(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.Discount, "Discount", ref metadataChanges);
            Metadata.UserDefinedFields.AddPrice(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.Total, "Total", ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.ContactPerson, "Contactperson", 11, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.PaymentTerms, "Payment terms", 3, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.CustomerRefNumber, "Customer ref", 100, ref metadataChanges);
            Metadata.UserDefinedFields.AddDate(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.FromDate, "From Date", ref metadataChanges);
            Metadata.UserDefinedFields.AddDate(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.ToDate, "To Date", ref metadataChanges);
            // Header currency is three characters wide, while the lines' currency field is ten.
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.Currency, "Currency", 3, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.DocumentSeries, "Document series", 11, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.ShippingType, "Shipping Type", 11, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateHeader.Uid, Tables.RecurringInvoiceTemplateHeader.Fields.Indicator, "Indicator", 2, ref metadataChanges);

            //lines fields
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateLines.Uid, Tables.RecurringInvoiceTemplateLines.Fields.ItemCode, "Item", 20, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateLines.Uid, Tables.RecurringInvoiceTemplateLines.Fields.Description, "Description", 100, ref metadataChanges);
            Metadata.UserDefinedFields.AddQuantity(Tables.RecurringInvoiceTemplateLines.Uid, Tables.RecurringInvoiceTemplateLines.Fields.Quantity, "Quantity", ref metadataChanges);
            Metadata.UserDefinedFields.AddPrice(Tables.RecurringInvoiceTemplateLines.Uid, Tables.RecurringInvoiceTemplateLines.Fields.UnitPrice, "UnitPrice", ref metadataChanges);
            Metadata.UserDefinedFields.AddPercentage(Tables.RecurringInvoiceTemplateLines.Uid, Tables.RecurringInvoiceTemplateLines.Fields.Discount, "Discount", ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateLines.Uid, Tables.RecurringInvoiceTemplateLines.Fields.VatGroup, "Vat Group", 8, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateLines.Uid, Tables.RecurringInvoiceTemplateLines.Fields.CostingCode, "Costing Code", 8, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateLines.Uid, Tables.RecurringInvoiceTemplateLines.Fields.Project, "Project", 20, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric(Tables.RecurringInvoiceTemplateLines.Uid, Tables.RecurringInvoiceTemplateLines.Fields.SalesEmployee, "Sales Employee", 11, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateLines.Uid, Tables.RecurringInvoiceTemplateLines.Fields.GlAccount, "Account", 15, ref metadataChanges);
            Metadata.UserDefinedFields.AddPrice(Tables.RecurringInvoiceTemplateLines.Uid, Tables.RecurringInvoiceTemplateLines.Fields.LineTotal, "Total", ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateLines.Uid, Tables.RecurringInvoiceTemplateLines.Fields.Currency, "Currency", 10, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateLines.Uid, Tables.RecurringInvoiceTemplateLines.Fields.Warehouse, "Warehouse", 8, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateLines.Uid, Tables.RecurringInvoiceTemplateLines.Fields.UpdateLine, "Update", 1, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateLines.Uid, Tables.RecurringInvoiceTemplateLines.Fields.CostingCode2, "CostingCode2", 8, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateLines.Uid, Tables.RecurringInvoiceTemplateLines.Fields.CostingCode3, "CostingCode3", 8, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateLines.Uid, Tables.RecurringInvoiceTemplateLines.Fields.CostingCode4, "CostingCode4", 8, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateLines.Uid, Tables.RecurringInvoiceTemplateLines.Fields.CostingCode5, "CostingCode5", 8, ref metadataChanges);
            // The only line field given a default, which is Y.
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.RecurringInvoiceTemplateLines.Uid, Tables.RecurringInvoiceTemplateLines.Fields.UpdateDiscount, "Update discount", 1, "Y", true, ref metadataChanges);
            
            //history fields
            Metadata.UserDefinedFields.AddDate(Tables.History.Uid, Tables.History.Fields.Date, "Invoice Date", ref metadataChanges);
            // History numeric fields use the overload without a length, unlike the header
            // numerics, which pass 11.
            Metadata.UserDefinedFields.AddNumeric(Tables.History.Uid, Tables.History.Fields.BaseEntry, "Base Entry", ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric(Tables.History.Uid, Tables.History.Fields.TargetEntry, "Target Entry", ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric(Tables.History.Uid, Tables.History.Fields.DraftTarget, "Draft Target Entry", ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.History.Uid, Tables.History.Fields.Draft, "Draft", 1, "N", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.History.Uid, Tables.History.Fields.TargetType, "Target Type", 20, ref metadataChanges);

            //config fields
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.Config.Uid, Tables.Config.Fields.OpenDocumentPrinting, "Open Document Print", 1, "Y", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.Config.Uid, Tables.Config.Fields.AlternativeInvoiceDate, "Alternative Invoice Date", 1, "N", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.Config.Uid, Tables.Config.Fields.SaveAsDraft, "SaveAsDraft", 1, "N", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.Config.Uid, Tables.Config.Fields.UpdateLineDescription, "Update Line Description", 1, "Y", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.Config.Uid, Tables.Config.Fields.UpdatePriceAndCurrency, "Update Price And Currency", 1, "Y", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.Config.Uid, Tables.Config.Fields.UpdateSalesEmployee, "Update Sales Employee", 1, "Y", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular(Tables.Config.Uid, Tables.Config.Fields.UpdateVatGroup, "Update VAT Group", 1, "Y", true, ref metadataChanges);
        }

        /// <summary>
        /// Registers the template as a document object over the header table, with the lines table
        /// as its child. Search fields are DocNum plus header columns named with the U_ prefix that
        /// user fields receive.
        /// </summary>
        public override void SetupUDO(ref bool metadataChanges)
        {
            base.SetupUDO(ref metadataChanges);
            UserDefinedObjectsSearchFields UDOSearchFields = new UserDefinedObjectsSearchFields
                                                                 {
                                                                     {"DocNum", "Number"},
                                                                     {"U_" + Tables.RecurringInvoiceTemplateHeader.Fields.BusinessPartner, "Customer No."},
                                                                     {"U_" + Tables.RecurringInvoiceTemplateHeader.Fields.BusinessPartnerName, "Customer Name"},
                                                                     {"U_" + Tables.RecurringInvoiceTemplateHeader.Fields.Day, "Invoice Day"},
                                                                 };

            // The child table entry is the lines table paired with an empty second value.
            UserDefinedObjectsLines UDOChildTables = new UserDefinedObjectsLines { { Tables.RecurringInvoiceTemplateLines.Uid, string.Empty } };

            Metadata.UserDefinedObjects.AddDocumentUdo(Udo.InvoiceTemplate, "Recurring Invoices", Tables.RecurringInvoiceTemplateHeader.Uid, false, false, true, false, false, UDOSearchFields, UDOChildTables, ref metadataChanges);
        }

        /// <summary>
        /// After the base upgrade, runs three template patches in sequence (discount percentage,
        /// shipping type, indicator) when ShouldDoUpgradeLogic accepts the previous and running
        /// versions against 5.2.0.0.
        /// </summary>
        public override void EventUpgrade(Version previousVersion, Version runningVersion, ref bool metadataChanges)
        {
            base.EventUpgrade(previousVersion, runningVersion, ref metadataChanges);

            Version version520 = new Version(5, 2, 0, 0);
            if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, version520))
            {
                InvoiceTemplateController.UpdateInvoiceTemplatesWithDiscountPercentageIfUpgradeFromBefore2920();
                InvoiceTemplateController.UpdateInvoiceTemplatesWithShippingTypeIfUpgradeFromBefore2920();
                InvoiceTemplateController.UpdateInvoiceTemplatesWithIndicator();
            }
        }

        /// <summary>
        /// Puts the configuration item under the add-on's own header. Under the Sales section it
        /// adds a header with template, wizard and update-lines items, plus a Reports sub-header
        /// holding the list and history items.
        /// </summary>
        public override void SetupMenuItems()
        {
            base.SetupMenuItems();
            AddonData.AddonMenuItemHeader.AddMenuItem(MenuItems.Configuration, Translation.RecurringInvoiceConfiguration);
            B1MenuItem SalesMenu = B1MenuItem.MainMenuSections.Sales.AddMenuHeader(MenuItems.Main, Translation.RecurringInvoices);
            SalesMenu.AddMenuItem(MenuItems.InvoiceTemplate, Translation.InvoiceTemplates);
            SalesMenu.AddMenuItem(MenuItems.InvoiceWizard, Translation.InvoiceWizard);
            SalesMenu.AddMenuItem(MenuItems.UpdateLines, Translation.UpdateLines);

            B1MenuItem ReportMenuItem = SalesMenu.AddMenuHeader(MenuItems.ReportMain, SboTranslation.Reports);
            ReportMenuItem.AddMenuItem(MenuItems.ListReport, Translation.InvoiceLists);
            ReportMenuItem.AddMenuItem(MenuItems.ShowHistory, Translation.ShowHistory);
        }

        public override void RemoveMenuItems()
        {
            base.RemoveMenuItems();
            // The literal equals MenuItems.Main, the Sales header added in SetupMenuItems.
            B1MenuItem.RemoveMenuItem("BOY_ABON_MAIN");
        }

        /// <summary>
        /// Limits which events reach the module. Menu clicks are added with no further value, while
        /// the other events are added only for the listed IDs.
        /// </summary>
        public override AddonEventFilter SetupEventFilter()
        {
            EventFilter.Add(BoEventTypes.et_MENU_CLICK);
            EventFilter.Add(BoEventTypes.et_CLICK, MenuItems.Main);

            // Literal IDs such as BOY_ABON_LISTE, 9999 and BOY_FAK_FEJL have no constant in this
            // code, so a rename must change these strings by hand.
            EventFilter.Add(BoEventTypes.et_ITEM_PRESSED, MenuItems.Main, MenuItems.InvoiceWizard, "BOY_ABON_LISTE", MenuItems.ShowHistory, MenuItems.Configuration, "9999");
            EventFilter.Add(BoEventTypes.et_DOUBLE_CLICK, "9999");
            EventFilter.Add(BoEventTypes.et_VALIDATE, MenuItems.Main, MenuItems.InvoiceWizard);

            EventFilter.Add(BoEventTypes.et_COMBO_SELECT, MenuItems.Main, MenuItems.InvoiceWizard);

            EventFilter.Add(BoEventTypes.et_MATRIX_LOAD, MenuItems.Main);

            EventFilter.Add(BoEventTypes.et_CHOOSE_FROM_LIST, MenuItems.Main, "BOY_ABON_LISTE", MenuItems.ShowHistory);

            EventFilter.Add(BoEventTypes.et_MATRIX_LINK_PRESSED, "BOY_FAK_FEJL", MenuItems.ShowHistory, MenuItems.InvoiceWizard);

            //Handles the add to recurring
            EventFilter.Add(BoEventTypes.et_RIGHT_CLICK, "133");

            // Right-click is limited to type 133 above, matching the check in EventRightClick that
            // adds the save entry.
            EventFilter.Add(BoEventTypes.et_FORM_DATA_LOAD, MenuItems.Main);
            EventFilter.Add(BoEventTypes.et_FORM_RESIZE, MenuItems.InvoiceWizard);
            // Returns the inherited EventFilter after adding to it.
            return EventFilter;
        }

        /// <summary>
        /// Holds the item-type code that is compared against the form's combo box and used as the
        /// default for the template Type field.
        /// </summary>
        private struct ItemServiceType
        {
            internal const string Item = "I";
        }
    }
}
