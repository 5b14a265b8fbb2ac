using SAPbouiCOM;

namespace SBO.QuariFen.Control
{
    /// <summary>
    /// Controls the dispatch of graphical events to the corresponding modules within the core system
    /// </summary>
    public static class ExternalEventController
    {
        /// <summary>
        /// Checks if an external event should be triggered for an OpenForm
        /// </summary>
        /// <param name="formType">The type of the OpenForm to check</param>
        /// <exception cref="ArgumentNullException"/>
        /// <returns>True if SBO triggers OpenForm-events of the OpenForm. False if not</returns>
        public static bool IsFormTypeSupportedForExternalEvents(string formType)
        {
            // A null formType throws here before any prefix is tested. Comparison is
            // case-insensitive because both sides are upper-cased with the invariant culture.
            string formTypeUpperCase = formType.ToUpperInvariant();
            // Only forms whose type starts with one of these prefixes qualify; every other form
            // type, including an empty string, returns false.
            return
                formTypeUpperCase.StartsWith(Addon.AddonData.ElderixItNamespace.ToUpperInvariant())
                || formTypeUpperCase.StartsWith("UDO")
                || formTypeUpperCase.StartsWith("ENPRISE")
                || formTypeUpperCase.StartsWith("CTX")
                || formTypeUpperCase.StartsWith("CXS");
        }
    }
}
