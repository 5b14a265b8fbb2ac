/*
 * Reads a two-column lookup table into Property objects, taking an integer from the first column
 * and a string from the second of each row. The table name is checked against a fixed character
 * set before it is concatenated into the query.
 */
using System.Collections.Generic;
using System.Linq;
using MasterDataManager.Model;
using SBO.DataAccess;

namespace MasterDataManager.Control {
    public static class PropertyController {
        public static List<Property> GetProperties(string table)
        {
            List<Property> properties = new List<Property>();
            // A null, empty or rejected name yields an empty list instead of an exception.
            if (!IsValidTableName(table)) {
                return properties;
            }
            string query = "SELECT * FROM " + table;
            IDataLayerReader recordSet = DataLayer.GetRecords(query);
            try {
                properties.AddRange(recordSet.Rows.Select(row => new Property(row.GetValueAsInteger(0), row.GetValueAsString(1))));
            } finally {
                // Closing in finally releases the reader even when a row conversion throws.
                recordSet.Close();
            }
            return properties;
        }

        private static bool IsValidTableName(string table)
        {
            if (string.IsNullOrEmpty(table)) {
                return false;
            }
            // Letters, digits and _ @ . [ ] " are allowed, so "@MYTABLE" passes while a name
            // containing a space or semicolon fails.
            return table.All(c => char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '.' || c == '[' || c == ']' || c == '"');
        }
    }
}
