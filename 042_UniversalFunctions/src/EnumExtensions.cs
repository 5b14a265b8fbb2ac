using System;

namespace SBO.Businesslogic.Extensions
{
    /// <summary>
    /// Enum helpers the configuration form uses to key valid values by an enum's number.
    /// </summary>
    internal static class EnumExtensions
    {
        /// <summary>
        /// The enum's underlying number, e.g. RenderMode.Code gives 2.
        /// </summary>
        public static int ToInteger(this Enum value)
        {
            return Convert.ToInt32(value);
        }
    }
}
