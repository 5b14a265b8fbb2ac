namespace SBO.QuariFen.Model
{
    /// <summary>
    /// Where an error arose, mostly one member per event kind. All and Unknown come first, so All
    /// is zero.
    /// </summary>
    public enum ErrorSource
    {
        All,
        Unknown,
        Startup,
        EventItem,
        EventMenu,
        EventFormData,
        EventRightClick,
        EventReportData,
        EventPrint,
        EventStatusBar,
        EventProgressBar,
        EventApplication,
        EventExternal,
    }
}
