using System;

namespace RecurringInvoices.Model
{
    /// <summary>
    /// Thrown when the chosen invoice day does not exist in the chosen month.
    /// </summary>
    [Serializable]
    internal class InvalidInvoiceTemplateDayException : ApplicationException
    {
    }
}
