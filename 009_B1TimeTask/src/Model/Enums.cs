/*
 * Enumerations for record navigation, billing line handling, billing type and format, transport
 * options and the kind of billing line.
 */
namespace B1TimeTask.Model
{
    public enum MenuDirection
    {
        Stay = 0,
        FirstDataRecord = 1,
        LastDataRecord = 2,
        NextDataRecord = 3,
        PreviousDataRecord = 4
    }

    public enum BillingObjectLineAction
    {
        Include = 1,
        DoNotInclude = 2,
        RemovePermanently = 3
    }

    public enum BillingType
    {
        Undefined = 0,
        HourlyRate = 1,
        FixedPrice = 2,
        NotBillable = 3
    }

    /// <summary>
    /// BillingObjectLineExtensions gives Specification one line per registration and summarizes
    /// every other value, Undefined included.
    /// </summary>
    public enum BillingFormatType
    {
        Undefined = 0,
        Specification = 1,
        Summarized = 2,
        ConsolidatedPerInternalRemark = 3
    }

    /// <summary>
    /// No member is 0, so a default value of this enum matches no named member.
    /// </summary>
    public enum TransportRegistration
    {
        No = 1,
        Yes = 2,
        YesAndIncludeInBilling = 3
    }

    public enum TransportTimeRegistration
    {
        No = 1,
        Yes = 2,
        YesAndIncludeInBilling = 3
    }

    public enum LineType
    {
        Time = 1,
        Transport = 2,
        TransportTime = 3
    }
}
