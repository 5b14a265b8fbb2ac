/*
 * Links one merge tag of a list to a named field in one of four tables.
 */
using System.Collections.Generic;

namespace B1MailChimp.Model
{
    public class MergeTagMap
    {
        public string List;
        public string MergeTag;
        public TableType Table;
        public string Field;

        public MergeTagMap(string list, string mergeTag, TableType table, string field)
        {
            List = list;
            MergeTag = mergeTag;
            Table = table;
            Field = field;
        }

        /// <summary>
        /// Stored as integers 1 to 4 in the mapper grid, where -1 means no table and is not a
        /// member of this enum.
        /// </summary>
        public enum TableType
        {
            BusinessPartner = 1,
            ContactPerson = 2,
            AddressBillTo = 3,
            AddressShipTo = 4,
        }
    }
}
