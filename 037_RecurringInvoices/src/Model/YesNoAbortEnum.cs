/*
 * Defines a three-way answer value: yes, no or abort.
 */
namespace RecurringInvoices.Model
{
    enum YesNoAbortEnum
    {
        Yes,
        No,
        Abort,
    }
}
