namespace Shared.Model
{
    public enum RecuringTypeEnum
    {
        Minutely = 1,
        Hourly = 2,
        Day = 3,
        Week = 4,
        Month = 5,
        Daily = Day,
        Weekly = Week,
        Monthly = Month
    }

    public enum EndTypeEnum
    {
        None = 1,
        Date = 2,
        NoEnd = None,
        NoEndDate = None,
        Never = None,
        EndBy = Date,
        EndAtDate = Date
    }

    public enum SelectUserType
    {
        User = 1,
        UserGroup = 2
    }

    public enum UserRightClickStyle
    {
        ConfigurationMode = 1,
        SubmenuMode = 2
    }

    /// <summary>
    /// These numbers are stored in the table and in exported files, so changing them changes how
    /// saved snippets load.
    /// </summary>
    public enum DotNetProgrammingLanauge 
    {
        CSharp = 0,
        VbNet = 1
    }
    /// <summary>
    /// The values 0 and 1 are taken as stored values, so their order must stay as it is.
    /// The other names are the ones callers use: only the listed users (Include) or everyone
    /// but the listed users (Exclude); with no users listed both apply to everyone.
    /// </summary>
    public enum UserSetting
    {
        Include = 0, Exclude = 1,
        IncludeUsers = Include, OnlyForThese = Include, ViewLockedInformation = Include, OnlySuperUsers = Include,
        UsersThatCreatedDocument = Include, NoValue = Include, NoSettings = Include,
        ExcludeUsers = Exclude, All = Exclude, AllUsers = Exclude, ValidForEveryone = Exclude, Individually = Exclude
    }
}
