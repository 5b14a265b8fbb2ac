using System.Security;

namespace Elderix.Utilities
{
    public static class XmlHelper
    {
        /// <summary>
        /// Escapes the characters that may not stand as they are in XML text or attribute values
        /// (&amp; &lt; &gt; " '), so the value can be placed between tags. Null gives an empty string.
        /// </summary>
        public static string TransformIllegalXmlChars(string value)
        {
            return value == null ? string.Empty : SecurityElement.Escape(value);
        }
    }
}
