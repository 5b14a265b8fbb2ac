using System.ComponentModel;

namespace SBO.UI
{
    /// <summary>
    /// NoButton is 0, and the other values equal the button's position 1 to 3.
    /// </summary>
    public enum MessageBoxButton
    {
        NoButton = 0,
        [Description("Button1")]
        Button1 = 1,
        [Description("Button2")]
        Button2 = 2,
        [Description("Button3")]
        Button3 = 3,
        // The names most callers use for the same buttons.
        First = Button1, Second = Button2, Third = Button3
    }
}
