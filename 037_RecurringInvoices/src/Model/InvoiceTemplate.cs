/*
 * Holds one invoice template. Its header of customer, currency, terms, series and other codes is
 * fixed at construction, and its list of InvoiceTemplateLine entries grows through AddLine.
 */
using System.Collections.Generic;

namespace RecurringInvoices.Model
{
  public class InvoiceTemplate
  {
    /// <summary>
    /// Takes every header value in one call and starts Lines as an empty list, so a template never
    /// has a null Lines even before any line is added.
    /// </summary>
    public InvoiceTemplate(string docEntry, int shippingTypeCode, string indicator, double discountPercentage,
      int documentSeriesCode, string currency, string customerRefNumber, int paymentTermsCode,
      int contactPersonCode, string project, int salesEmployeeCode, string comment, string cardName, string cardCode)
    {
      DocEntry = docEntry;
      ShippingTypeCode = shippingTypeCode;
      Indicator = indicator;
      DiscountPercentage = discountPercentage;
      DocumentSeriesCode = documentSeriesCode;
      Currency = currency;
      CustomerRefNumber = customerRefNumber;
      PaymentTermsCode = paymentTermsCode;
      ContactPersonCode = contactPersonCode;
      Project = project;
      SalesEmployeeCode = salesEmployeeCode;
      Comment = comment;
      CardName = cardName;
      CardCode = cardCode;
      Lines = new List<InvoiceTemplateLine>();
    }

    /// <summary>
    /// All header setters are private, so these values cannot change after the constructor.
    /// DocEntry is kept as a string rather than a number.
    /// </summary>
    public string DocEntry { get; private set; }
    public int ShippingTypeCode { get; private set; }
    public double DiscountPercentage { get; private set; }
    public int DocumentSeriesCode { get; private set; }
    public string Currency { get; private set; }
    public string CustomerRefNumber { get; private set; }
    public int PaymentTermsCode { get; private set; }
    public int ContactPersonCode { get; private set; }
    public string Project { get; private set; }
    public int SalesEmployeeCode { get; private set; }
    public string Comment { get; private set; }
    public string CardName { get; private set; }
    public string CardCode { get; private set; }

    public string Indicator { get; private set; }
    /// <summary>
    /// The list is internal and mutable. AddLine appends in call order and accepts a null or
    /// repeated line without checking.
    /// </summary>
    internal List<InvoiceTemplateLine> Lines { get; private set; }

    internal void AddLine(InvoiceTemplateLine line)
    {
      Lines.Add(line);
    }
  }
}
