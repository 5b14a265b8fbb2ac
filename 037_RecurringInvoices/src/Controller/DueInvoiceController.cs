/*
 * Turns the recurring-invoice wizard's filter choices into one SQL query over the template header
 * table, optionally joined to the template lines table. GetDueInvoiceTemplates runs that query
 * with lines joined and folds the flat rows, one per template line, back into InvoiceTemplate
 * objects keyed by DocEntry. Each optional filter helper treats -999 (or its string form) as "no
 * filter" and otherwise appends an AND fragment. MonthSqlCondition is public because
 * ExchangeRateController reuses it to pick the same templates by month flag.
 */
using System;
using System.Collections.Generic;
using RecurringInvoices.Model;
using SBO.DataAccess;

namespace RecurringInvoices.Controller
{
    /// <summary>
    /// Fetches a list of invoice templates marked for processing based
    /// on month, day, active, paymentsterms, salesemployee, project, shipping type,
    /// indicator and series options
    /// </summary>
    public static class DueInvoiceController
    {
        /// <summary>
        /// Retrieves the invoice templates that are to be processed based
        /// on the supplied filter
        /// </summary>
        /// <param name="date"></param>
        /// <param name="wizardParameters"></param>
        /// <returns></returns>
        public static List<InvoiceTemplate> GetDueInvoiceTemplates(DateTime date, WizardParameters wizardParameters)
        {
            // Lines are fetched, so each row is one template line with its header columns
            // repeated; because of the INNER JOIN, a template with no lines yields no row and is
            // not returned.
            string sql = DueInvoiceTemplatesSql(date, wizardParameters, true);

            IDataLayerReader reader = DataLayer.GetRecords(sql);
            // Keyed by DocEntry so that the repeated header columns produce only one
            // InvoiceTemplate per template, however many line rows it has.
            Dictionary<string, InvoiceTemplate> invoiceTemplates = new Dictionary<string, InvoiceTemplate>();
            try
            {
                // Rows arrive sorted by U_BOY_FP, not by DocEntry, so the rows of one template
                // need not be adjacent; the dictionary lookup copes with that.
                foreach (IDataLayerReaderRow line in reader.Rows)
                {
                    string docEntry = line.GetValueAsString("DocEntry");

                    //HEADER LEVEL
                    InvoiceTemplate currentInvoiceTemplate;
                    // Only the first row of a DocEntry builds the header. Example: rows (5, item
                    // A), (5, item B), (7, item C) create template 5 with A, add B to it, then
                    // create template 7 with C.
                    if (!invoiceTemplates.TryGetValue(docEntry, out currentInvoiceTemplate))
                    {
                        string beskrivelse = line.GetValueAsString("U_BOY_FP");
                        string text = line.GetValueAsString("U_BOY_KOM");
                        string kundeOrdreNr = line.GetValueAsString("U_BOY_FPN");
                        int saelger = line.GetValueAsInteger("U_BOY_SAL");
                        string projekt = line.GetValueAsString("U_BOY_PRO");
                        int kontaktperson = line.GetValueAsInteger("U_BOY_CONT");
                        int betalingsbetingelser = line.GetValueAsInteger("U_BOY_PAYT");
                        string kundenummer = line.GetValueAsString("U_BOY_CUSR");
                        string valuta = line.GetValueAsString("U_BOY_CUR");
                        int serie = line.GetValueAsInteger("U_BOY_SER");
                        double discountPercentage = line.GetValueAsDouble("U_BOY_DIS"); 
                        int shippingTypeCode = line.GetValueAsInteger("U_BOY_STY"); 
                        string indicator = line.GetValueAsString("U_BOY_INDI");
                        currentInvoiceTemplate = new InvoiceTemplate(docEntry, shippingTypeCode, indicator, discountPercentage, serie, valuta, kundenummer, betalingsbetingelser, kontaktperson, projekt, saelger, text, kundeOrdreNr, beskrivelse);
                        invoiceTemplates.Add(docEntry, currentInvoiceTemplate);
                    }

                    //INVOICE LINE LEVEL
                    string artikel = line.GetValueAsString("LineItemCode");
                    // These column names are the aliases set in DueInvoiceTemplatesSql; renaming
                    // an alias there needs the same change here, or the read fails.
                    string linieBeskrivelse = line.GetValueAsString("LineDescription");
                    double maengde = line.GetValueAsDouble("LineQuantity");
                    double pris = line.GetValueAsDouble("LineUnitPrice");
                    string momskode = line.GetValueAsString("LineVatGroup");
                    string profitCenter = line.GetValueAsString("LineCostingCode");
                    string proj = line.GetValueAsString("LineProject");
                    int lineSalesEmployee = line.GetValueAsInteger("LineSalesEmployee");
                    string lineCurrency = line.GetValueAsString("LineCurrency");
                    string lineWarehouse = line.GetValueAsString("LineWarehouse");
                    double lineDiscount = line.GetValueAsDouble("LineDiscount");
                    string costingCode2 = line.GetValueAsString("Dimension2");
                    string costingCode3 = line.GetValueAsString("Dimension3");
                    string costingCode4 = line.GetValueAsString("Dimension4");
                    string costingCode5 = line.GetValueAsString("Dimension5");
                    // The arguments follow the InvoiceTemplateLine constructor order, which
                    // differs from the order the values are read; several are strings, so a swap
                    // would compile and silently mix fields.
                    currentInvoiceTemplate.AddLine(new InvoiceTemplateLine(lineDiscount, lineWarehouse, lineCurrency, lineSalesEmployee, proj, profitCenter, momskode, pris, maengde, linieBeskrivelse, artikel, costingCode2, costingCode3, costingCode4, costingCode5));
                }
            }
            finally
            {
                // Closed in finally so the reader is released even if reading a column or building
                // a template throws.
                reader.Close();
            }
            // The list follows the dictionary's enumeration order, which the Dictionary type does
            // not promise to match the SQL ORDER BY.
            return new List<InvoiceTemplate>(invoiceTemplates.Values);
        }

        /// <summary>
        /// With fetchLines false the query returns header rows only, one per template; true adds
        /// the line columns and the join to the lines table.
        /// </summary>
        public static string DueInvoiceTemplatesSql(DateTime date, WizardParameters wizardParameters, bool fetchLines = false)
        {
            // T0.* supplies DocEntry and the U_BOY_ header fields that GetDueInvoiceTemplates
            // reads.
            string sql = "SELECT T0.*";
            if (fetchLines)
                sql += ", T1.U_BOY_ART AS LineItemCode, T1.U_BOY_DESC AS LineDescription, T1.U_BOY_AMO AS LineQuantity, T1.U_BOY_PRI AS LineUnitPrice, T1.U_BOY_DIS AS LineDiscount, T1.U_BOY_VATG AS LineVatGroup, T1.U_BOY_COS AS LineCostingCode, T1.U_BOY_PRO AS LineProject, T1.U_BOY_SAL AS LineSalesEmployee, T1.U_BOY_CUR AS LineCurrency, T1.U_BOY_DIM2 AS Dimension2, T1.U_BOY_DIM3 AS Dimension3, T1.U_BOY_DIM4 AS Dimension4, T1.U_BOY_DIM5 AS Dimension5, T1.U_BOY_WH AS LineWarehouse";
            sql += " FROM [@BOY_ABON] T0 ";
            // The join matches lines to their header on the shared DocEntry.
            if (fetchLines)
                sql += "INNER JOIN [@BOY_ABON_LINES] T1 ON T0.DocEntry = T1.DocEntry ";

            // Each optional helper returns either an empty string or a fragment that starts with
            // AND and ends with a quoted value, so the fragments are joined directly. The from/to
            // bounds compare against the date as an eight-digit yyyyMMdd string, and a NULL bound
            // leaves that side of the validity window open.
            sql +=
            //Filter by month due - see MonthSqlCondition() for further info
            "WHERE " + MonthSqlCondition(wizardParameters.InvoiceTemplateMonth) + " AND " +
            "T0.U_BOY_DAG='" + wizardParameters.InvoiceTemplateDay + "' AND " +
            "T0.U_BOY_AKT='Y' " +

            PaymentTermsSqlCondition(wizardParameters.SelectedPaymentTermsCode) +

            SalesEmployeeSqlCondition(wizardParameters.SelectedSalesEmployee) +

            ProjectSqlCondition(wizardParameters.SelectedProject) +

            ShippingTypeSqlCondition(wizardParameters.SelectedShippingType) +

            IndicatorSqlCondition(wizardParameters.SelectedIndicator) +

            SeriesSqlCondition(wizardParameters.SelectedSeries) +

            //Filter by date - see AlreadyInvoicedSqlCondition() for further info
            " AND (T0.U_BOY_FROM<='" + date.ToString("yyyyMMdd") + "'OR T0.U_BOY_FROM IS NULL) AND " +

            "(T0.U_BOY_TO>='" + date.ToString("yyyyMMdd") + "' OR T0.U_BOY_TO IS NULL) " +

            AlreadyInvoicedSqlCondition(date, wizardParameters.IncludeAlreadyInvoicedTemplates) +

            " ORDER BY T0.U_BOY_FP";
            return sql;
        }

        /// <summary>
        /// Generates a SQL statement that is dependent between either of the months
        /// MODIFY IF NEW FIELD CHANGES
        /// </summary>
        /// <param name="invoiceTemplateMonth"></param>
        /// <returns></returns>
        public static string MonthSqlCondition(int invoiceTemplateMonth)
        {
            string condition = string.Empty;
            // Maps month 1 to 12 onto one header flag column per month.
            switch (invoiceTemplateMonth)
            {
                case 1:
                    condition = "T0.U_BOY_JAN";
                    break;
                case 2:
                    condition = "T0.U_BOY_FEB";
                    break;
                case 3:
                    condition = "T0.U_BOY_MAR";
                    break;
                case 4:
                    condition = "T0.U_BOY_APR";
                    break;
                case 5:
                    condition = "T0.U_BOY_MAJ";
                    break;
                case 6:
                    condition = "T0.U_BOY_JUN";
                    break;
                case 7:
                    condition = "T0.U_BOY_JUL";
                    break;
                case 8:
                    condition = "T0.U_BOY_AUG";
                    break;
                case 9:
                    condition = "T0.U_BOY_SEP";
                    break;
                case 10:
                    condition = "T0.U_BOY_OKT";
                    break;
                case 11:
                    condition = "T0.U_BOY_NOV";
                    break;
                case 12:
                    condition = "T0.U_BOY_DEC";
                    break;
            }


            // Example: month 10 gives "T0.U_BOY_OKT='Y'", so only templates flagged for that month
            // match.
            return condition + "='Y'";
        }

        /// <summary>
        /// Generates a SQL statement that is dependent on a check box that
        /// determines if an invoice template can be processed repeatedly
        /// within the same date period.
        /// 
        /// This is used if the processing of invoice templates is cancelled or crashed
        /// </summary>
        /// <param name="date"></param>
        /// <param name="includeAlreadyInvoicedTemplates"> </param>
        /// <returns></returns>
        private static string AlreadyInvoicedSqlCondition(DateTime date, bool includeAlreadyInvoicedTemplates)
        {
            // An empty result adds no condition, so templates already invoiced on the date are
            // included again.
            string alreadyInvoicedCondition = string.Empty;
            if (!includeAlreadyInvoicedTemplates)
            {
                // Leaves out each template whose DocEntry appears in the history table with
                // U_BOY_DATE equal to the invoice date; the subquery is correlated on
                // U_BOY_BE=T0.DocEntry.
                alreadyInvoicedCondition =
                    "AND T0.DocEntry NOT IN (SELECT U_BOY_BE FROM [@BOY_ABON_HIST] WHERE U_BOY_DATE = '" + date.ToString("yyyyMMdd") + "' AND U_BOY_BE=T0.DocEntry)";
            }

            return alreadyInvoicedCondition;
        }

        /// <summary>
        /// -999 means no payment-terms filter; any other code is compared as a quoted value, e.g. 3
        /// gives "AND T0.U_BOY_PAYT='3'".
        /// </summary>
        private static string PaymentTermsSqlCondition(int selectedPaymentTermsCode)
        {
            string condition = string.Empty;

            if (selectedPaymentTermsCode != -999)
            {
                condition = "AND T0.U_BOY_PAYT='" + selectedPaymentTermsCode + "'";
            }

            return condition;
        }

        private static string SalesEmployeeSqlCondition(int selectedSalesEmployee)
        {
            string condition = string.Empty;
            // -999 means no sales-employee filter.
            if (selectedSalesEmployee != -999)
            {
                condition = "AND T0.U_BOY_SAL='" + selectedSalesEmployee + "'";
            }

            return condition;
        }

        private static string ProjectSqlCondition(string selectedProject)
        {
            string condition = string.Empty;
            // The sentinel is compared as the string "-999". A null project does not equal it, so
            // it filters on an empty project value. Quotes are doubled to keep the literal intact,
            // e.g. A'B becomes A''B.
            if (selectedProject != (-999).ToString())
            {
                condition = "AND T0.U_BOY_PRO='" + (selectedProject ?? string.Empty).Replace("'", "''") + "'";
            }

            return condition;
        }

        private static string ShippingTypeSqlCondition(int selectedShippingType)
        {
            string condition = string.Empty;
            // -999 means no shipping-type filter.
            if (selectedShippingType != -999)
                condition = "AND T0.U_BOY_STY='" + selectedShippingType + "'";

            return condition;
        }

        private static string IndicatorSqlCondition(string selectedIndicator)
        {
            string condition = string.Empty;
            // Same rule as the project filter: the string "-999" skips the filter, null becomes an
            // empty value, and quotes are doubled.
            if (selectedIndicator != (-999).ToString())
            {
                condition = "AND T0.U_BOY_INDI='" + (selectedIndicator ?? string.Empty).Replace("'", "''") + "'";
            }

            return condition;
        }

        private static string SeriesSqlCondition(int selectedSeries)
        {
            string condition = string.Empty;
            // -999 means no series filter.
            if (selectedSeries != -999)
            {
                condition = "AND T0.U_BOY_SER='" + selectedSeries + "'";
            }

            return condition;
        }
    }
}
