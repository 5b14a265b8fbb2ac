using System;

namespace RecurringInvoices.Model
{
    /// <summary>
    /// Thrown when template lines are to be updated while a recurring invoice template form is open.
    /// </summary>
    [Serializable]
    internal class OpenRecurringInvoiceTemplateFormsException : ApplicationException
    {
    }
}
