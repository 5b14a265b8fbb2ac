namespace SBO.QuariFen.View
{
    /// <summary>
    /// Kinds of help content: URL, embedded video sizes, or raw HTML.
    /// </summary>
    public enum ContentType
    {
        Url,
        EmbeddedYouTubeVideoSmall,
        EmbeddedYouTubeVideoMedium,
        RawHtml,
        EmbeddedHelpSidebarYouTubeVideo
    }
}
