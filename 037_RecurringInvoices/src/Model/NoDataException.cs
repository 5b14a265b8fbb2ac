using System;

namespace RecurringInvoices.Model
{
    /// <summary>
    /// Thrown when the list report's selection can match no template.
    /// </summary>
    [Serializable]
    internal class NoDataException : ApplicationException
    {
    }
}
