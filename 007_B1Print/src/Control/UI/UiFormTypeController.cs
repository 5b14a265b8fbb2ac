using System;

namespace B1Print.Control.UI
{
    class UiFormTypeController
    {
        /// <summary>
        /// Maps form types that are reported ambiguously to the type the add-on should handle.
        /// Everything else is passed through unchanged.
        /// </summary>
        public static string CorrectFormtypeForUse(String formtype)
        {
            switch (formtype)
            {
                case "60020":
                    return "85"; //In a FormDataEvent formType = 60020 would indicate the Outgoing Payment Window, but the objectType = 85 reveals, that we are actually in the Report Window Form.
                default:
                    return formtype;
            }
        }
    }
}
