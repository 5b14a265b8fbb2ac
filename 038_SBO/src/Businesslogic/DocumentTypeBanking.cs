/*
 * Banking document kinds, numbered explicitly from 15 through 18.
 */
namespace SBO.Businesslogic
{
    public enum DocumentTypeBanking
    {
        IncommingPayments = 15,
        OutgoingPayments = 16,
        Presentation = 17,
        ChecksForPayment = 18
    }
}
