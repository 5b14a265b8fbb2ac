namespace Shared.Model
{
    public enum RecuringTypeEnum
    {
        Minutely = 1,
        Hourly = 2,
        Day = 3,
        Week = 4,
        Month = 5
    }

    public enum EndTypeEnum
    {
        None = 1,
        Date = 2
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
    /// </summary>
    public enum UserSetting
    {
        Include = 0, Exclude = 1
    }
}
