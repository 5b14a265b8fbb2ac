using System;

namespace RecurringInvoices.Model
{
    /// <summary>
    /// Thrown when the alternative invoice date is ticked but no date is entered.
    /// </summary>
    [Serializable]
    internal class InvalidAlternativeInvoiceDateException : ApplicationException
    {
    }
}
