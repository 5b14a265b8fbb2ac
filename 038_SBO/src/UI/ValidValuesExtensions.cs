using SAPbouiCOM;

namespace SBO.UI
{
    /// <summary>
    /// Extensions for standard SAPbouiCOM classes.
    /// </summary>
    public static class ValidValuesExtensions
    {
        /// <summary>
        /// Clears all validvalues.
        /// </summary>
        /// <param name="validValues">the ValidValues</param>
        public static void Clear(this ValidValues validValues)
        {
            // The count is taken once at the start, and index 0 is removed each time, because the
            // list shifts after each removal. An empty list leaves the loop at once.
            for (var count = validValues.Count; count > 0; count--)
            {
                // Remove by index ALWAYS index 0 else we get problems, as we are constantly changing validValues list
                validValues.Remove(0, BoSearchKey.psk_Index);
            }
        }
    }
}
