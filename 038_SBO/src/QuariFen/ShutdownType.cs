namespace SBO.QuariFen
{
    /// <summary>
    /// Why the add-on is shutting down. The enum is internal, so it cannot be seen outside the
    /// assembly.
    /// </summary>
    internal enum ShutdownType
    {
        ShutdownClient = 0,
        StopInAddonManger = 1,
        ChangeInCompany = 2,
        None = 3
    }
}
