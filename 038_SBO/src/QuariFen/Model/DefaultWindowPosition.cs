namespace SBO.QuariFen.Model
{
    /// <summary>
    /// Window placement on open: normal position or centered.
    /// </summary>
    public enum DefaultWindowPosition
    {
        Normal,
        Centered
    }
}
