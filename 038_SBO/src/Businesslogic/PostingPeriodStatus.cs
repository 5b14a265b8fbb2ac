/*
 * Posting period states numbered 0 to 4, with Unknown as the last.
 */
namespace SBO.Businesslogic
{
    public enum PostingPeriodStatus
    {
        Unlocked = 0,
        UnlockedExceptSales = 1,
        ClosingPeriod = 2,
        Locked = 3,
        Unknown = 4,
    }
}
