/*
 * Holds one user-defined field as GetUdfFieldsFromDatabase builds it from a CUFD row. The row's
 * columns cannot be changed from outside after construction, while ValidValues stays writable and
 * is filled once the object exists.
 */
using System.Collections.Generic;

namespace MasterDataManager.Model
{
    public class UdfField
    {
        public int FieldId { get; private set; }
        public string TableId { get; private set; }
        public string AliasId { get; private set; }
        public string Description { get; private set; }
        public string TypeId { get; private set; }
        public string EditType { get; private set; }
        public int EditSize { get; private set; }
        public string Dflt { get; private set; }
        public string NotNull { get; private set; }
        public string RTable { get; private set; }
        /// <summary>
        /// GetUdfFieldsFromDatabase adds to this dictionary after construction; for fields with a
        /// non-empty RTable it stays empty.
        /// </summary>
        public Dictionary<string, string> ValidValues { get; set; }

        /// <summary>
        /// The given dictionary reference is stored, not a copy, so later additions to
        /// validValuesFromUdf also appear in ValidValues.
        /// </summary>
        public UdfField(string tableId, int fieldId, string aliasId, string description, string typeId, string editType, int editSize, string @default, string notNull, string rTable, Dictionary<string, string> validValuesFromUdf) {
            TableId = tableId;
            FieldId = fieldId;
            AliasId = aliasId;
            Description = description;
            TypeId = typeId;
            EditType = editType;
            EditSize = editSize;
            Dflt = @default;
            NotNull = notNull;
            RTable = rTable;
            ValidValues = validValuesFromUdf;
        }
    }
}
