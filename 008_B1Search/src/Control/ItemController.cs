/*
 * Reads the ItemCode column from OWOR for the row whose DocEntry equals the given key. A null key
 * is treated as empty, and single quotes are doubled before the key goes into the query text.
 */
using SBO.DataAccess;

namespace B1Search.Control
{
    public static class ItemController
    {
        public static string GetItemCodeFromProduction(string objectKey)
        {
            return DataLayer.GetValueAsString(string.Format("SELECT ItemCode FROM OWOR WHERE DocEntry = '{0}'", (objectKey ?? string.Empty).Replace("'", "''")));
        }
    }
}
