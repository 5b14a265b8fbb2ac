using System;
using System.Collections.Generic;
using RecurringInvoices.Model;
using SBO.DataAccess;

namespace RecurringInvoices.Controller
{
    /// <summary>
    /// Builds the invoice wizard's preview of the due invoice templates
    /// </summary>
    public static class PreviewLinesController
    {
        /// <summary>
        /// One ticked preview line per due template, sorted by card code and template DocEntry
        /// </summary>
        public static List<InvoiceWizardPreviewLine> GetPreviewLinesFromDatabase(DateTime date, WizardParameters wizardParameters)
        {
            var previewLines = new List<InvoiceWizardPreviewLine>();
            IDataLayerReader reader = DataLayer.GetRecords(DueInvoiceController.DueInvoiceTemplatesSql(date, wizardParameters, false));
            try
            {
                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    previewLines.Add(new InvoiceWizardPreviewLine(true, row.GetValueAsString("DocEntry"), row.GetValueAsString("U_BOY_FP"), row.GetValueAsString("U_BOY_FPN"), row.GetValueAsDouble("U_BOY_TOT")));
                }
            }
            finally
            {
                reader.Close();
            }

            previewLines.Sort();
            return previewLines;
        }
    }
}
