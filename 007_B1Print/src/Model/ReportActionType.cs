/*
 * Report action kinds; NotDefined is 0, the default value.
 */
namespace B1Print.Model
{
    public enum ReportActionType
    {
        NotDefined = 0,
        ShowReport = 1,
        PrintReport = 2,
        SaveReport = 3,
        EmailReport = 4,
        SqlAction = 5,
        MultipleActions = 6
    }
}
