/*
 * Immutable bundle of the list report wizard's choices, set once in the constructor and read
 * through private-set properties. It holds a detail switch, an invoice day, a sort choice, twelve
 * month flags, active and inactive flags, and a customer range.
 */
namespace RecurringInvoices.Model
{
    /// <summary>
    /// Placeholder for user submitted parameters to the List Report wizard form
    /// </summary>
    public class ListReportParameters
    {
        /// <summary>
        /// There are nineteen positional arguments, most of them bools, so a caller that swaps two
        /// month flags still compiles.
        /// </summary>
        public ListReportParameters(bool details, int invoiceDay, bool sortByInvoiceDate, bool includeJan, bool includeFeb, bool includeMar, bool includeApr, bool includeMay, bool includeJun, bool includeJul, bool includeAug, bool includeSep, bool includeOct, bool includeNov, bool includeDec, bool includeActive, bool includeInactive, string fromCustomer, string toCustomer)
        {
            Details = details;
            InvoiceDay = invoiceDay;
            // The sortByInvoiceDate argument is stored in SortByInvoiceDay; the two names differ,
            // but it is the same value.
            SortByInvoiceDay = sortByInvoiceDate;
            // One flag per month, in calendar order from January to December.
            IncludeJan = includeJan;
            IncludeFeb = includeFeb;
            IncludeMar = includeMar;
            IncludeApr = includeApr;
            IncludeMay = includeMay;
            IncludeJun = includeJun;
            IncludeJul = includeJul;
            IncludeAug = includeAug;
            IncludeSep = includeSep;
            IncludeOct = includeOct;
            IncludeNov = includeNov;
            IncludeDec = includeDec;
            // Active and inactive are separate flags, so both can be set at once or both left
            // clear.
            IncludeActive = includeActive;
            IncludeInactive = includeInactive;
            // The customer range bounds are stored as given, and null is not checked.
            FromCustomer = fromCustomer;
            ToCustomer = toCustomer;
        }
        public bool Details { get; private set; }
        public int InvoiceDay { get; private set; }
        public bool SortByInvoiceDay { get; private set; }
        public bool IncludeJan { get; private set; }
        public bool IncludeFeb { get; private set; }
        public bool IncludeMar { get; private set; }
        public bool IncludeApr { get; private set; }
        public bool IncludeMay { get; private set; }
        public bool IncludeJun { get; private set; }
        public bool IncludeJul { get; private set; }
        public bool IncludeAug { get; private set; }
        public bool IncludeSep { get; private set; }
        public bool IncludeOct { get; private set; }
        public bool IncludeNov { get; private set; }
        public bool IncludeDec { get; private set; }
        public bool IncludeActive { get; private set; }
        public bool IncludeInactive { get; private set; }
        public string FromCustomer { get; private set; }
        public string ToCustomer { get; private set; }
    }
}
