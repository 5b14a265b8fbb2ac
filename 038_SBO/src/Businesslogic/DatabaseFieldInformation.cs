/*
 * Holds a table name and a field name, both set only through the constructor.
 */
namespace SBO.Businesslogic
{
    public class DatabaseFieldInformation
    {
        public string Table { get; private set; }
        public string Field { get; private set; }

        public DatabaseFieldInformation(string table, string field)
        {
            Table = table;
            Field = field;
        }
    }
}
