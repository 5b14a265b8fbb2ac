/*
 * Categories with display descriptions; the implicit values run from Unknown at 0 to Logging at 3,
 * so the default value is Unknown.
 */
using System.ComponentModel;

namespace SBO.Feedback.Control
{
    public enum SendErrorCategory
    {
        [Description("Unknown")]
        Unknown,
        [Description("Suppressed")]
        Suppressed,
        [Description("Known Error")]
        KnownError,
        [Description("Logging")]
        Logging
    }
}
