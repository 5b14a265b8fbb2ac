/*
 * Carries the choices gathered by an invoicing wizard in one object: payment terms, an optional
 * alternative invoice date, draft and printing flags, the template day, month and year, preview
 * lines, and the selected sales employee, project, shipping type, indicator and series. Every
 * property has a private setter, and the constructor sets each one exactly once.
 */
using System;
using System.Collections.Generic;

namespace RecurringInvoices.Model
{
  public class WizardParameters
  {
    public int SelectedPaymentTermsCode { get; private set; }
    /// <summary>
    /// AlternativeInvoiceDate and UseAlternativeInvoiceDate are stored independently, and nothing
    /// here keeps them consistent. A reader has to check the flag and still cope with a null date.
    /// </summary>
    public DateTime? AlternativeInvoiceDate { get; private set; }
    public bool UseAlternativeInvoiceDate { get; private set; }
    public bool SaveAsDraft { get; private set; }
    public bool IncludeAlreadyInvoicedTemplates { get; private set; }
    public bool OpenDocumentPrintingAfterInvoicing { get; private set; }
    /// <summary>
    /// Day, month and year are separate integers taken as given, with no range check and no
    /// combination into a DateTime, so a value like 31 with month 2 passes through unchanged.
    /// </summary>
    public int InvoiceTemplateDay { get; private set; }
    public int InvoiceTemplateMonth { get; private set; }
    public int InvoiceTemplateYear { get; private set; }
    public List<InvoiceWizardPreviewLine> PreviewLines { get; private set; }
    public int SelectedSalesEmployee { get; private set; }
    public string SelectedProject { get; private set; }
    public int SelectedShippingType { get; private set; }
    public string SelectedIndicator { get; private set; }
    public int SelectedSeries { get; private set; }

    public WizardParameters(
      int paymentTermsCode,
      DateTime? alternativeInvoiceDate,
      bool useAlternativeInvoiceDate, bool saveAsDraft,
      bool includeAlreadyInvoicedTemplates,
      bool openDocumentPrintingAfterInvoicing,
      int invoiceTemplateDay,
      int invoiceTemplateMonth,
      int invoiceTemplateYear,
      List<InvoiceWizardPreviewLine> previewLines,
      int selectedSalesEmployee,
      string selectedProject,
      int selectedShippingType,
      string selectedIndicator, 
      int selectedSeries)
    {
      SelectedPaymentTermsCode = paymentTermsCode;
      AlternativeInvoiceDate = alternativeInvoiceDate;
      UseAlternativeInvoiceDate = useAlternativeInvoiceDate;
      SaveAsDraft = saveAsDraft;
      IncludeAlreadyInvoicedTemplates = includeAlreadyInvoicedTemplates;
      OpenDocumentPrintingAfterInvoicing = openDocumentPrintingAfterInvoicing;
      InvoiceTemplateDay = invoiceTemplateDay;
      InvoiceTemplateMonth = invoiceTemplateMonth;
      InvoiceTemplateYear = invoiceTemplateYear;
      // The list reference is stored as passed, not copied, so later changes to the caller's list
      // show through PreviewLines.
      PreviewLines = previewLines;
      SelectedSalesEmployee = selectedSalesEmployee;
      SelectedProject = selectedProject;
      SelectedShippingType = selectedShippingType;
      SelectedIndicator = selectedIndicator;
      SelectedSeries = selectedSeries;
    }
  }
}
