namespace SBO.QuariFen.Model
{
    /// <summary>
    /// How a known error is surfaced. The values start at 1, not zero.
    /// </summary>
    public enum KnownErrorType
    {
        StatusbarError = 1,
        MessageBox = 2,
        Prompt = 3,
        StatusbarWarning = 4,
        Ignore = 5
    }
}
