/*
 * Treats a form type as a system form when it is a plain unsigned integer: "139" counts, while
 * "-1", " 139" or "MyForm" do not.
 */
using System.Globalization;

namespace SBO.Feedback.Control
{
    public static class SystemFormController
    {
        public static bool IsSystemForm(string formType)
        {
            int i;
            return int.TryParse(formType, NumberStyles.None, CultureInfo.InvariantCulture, out i);
        }
    }
}
