/*
 * Resolves a form type and UI item id to a database table and field by looking both up,
 * upper-cased, in a nested table-to-item-to-field dictionary.
 */
using System;
using System.Collections.Generic;
using SBO.ID;

namespace SBO.Businesslogic
{
    public static partial class UiItemToDatabaseFieldMapper
    {

        public static DatabaseFieldInformation GetDatabaseFieldInformationFromUi(string formType, string itemUid)
        {
            var table = SBO.ID.Table.GetFromFormType(formType).ToUpperInvariant();
            var resultMapper = new Dictionary<string, Dictionary<string, string>>();
            // The mapping is rebuilt on every call and nothing is cached between lookups.
            UiItemToDatabaseFieldMapper.BuildDataStructure(resultMapper);


            if (resultMapper.ContainsKey(table))
            {
                Dictionary<string, string> tableFieldMapping = resultMapper[table];

                // Upper-casing makes "edtName" and "EDTNAME" hit the same key.
                var normalizedUid = itemUid.ToUpperInvariant();
                if(tableFieldMapping.ContainsKey(normalizedUid))
                {
                    return new DatabaseFieldInformation(table, tableFieldMapping[normalizedUid]);
                }
            }
            // Null covers both an unmapped table and an unmapped item.
            return null;


        }
    }
}
