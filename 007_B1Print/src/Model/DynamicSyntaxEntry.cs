/*
 * Holds one row of the user table @BOY_85_DYN_SYN. Each B1Field attribute ties a property to a
 * column, linking a form type and item to a field and table. All properties have private setters.
 */
using SBO;

namespace B1Print.Model {
    [B1Table("@BOY_85_DYN_SYN")]
    public class DynamicSyntaxEntry : IB1Object {
        [B1Field("Code")]
        public string Code { get; private set; }

        [B1Field("Name")]
        public string Name { get; private set; }

        [B1Field("U_BOY_FORMTYPE")]
        public string FormType { get; private set; }

        [B1Field("U_BOY_ITEMUID")]
        public string ItemUid { get; private set; }

        [B1Field("U_BOY_FIELD")]
        public string Field { get; private set; }

        [B1Field("U_BOY_TABLE")]
        public string Table { get; private set; }

        /// <summary>
        /// This constructor leaves every property null.
        /// </summary>
        public DynamicSyntaxEntry() { }

        public DynamicSyntaxEntry(string code, string name, string formType, string itemUid, string field, string table) {
            Code = code;
            Name = name;
            FormType = formType;
            ItemUid = itemUid;
            Field = field;
            Table = table;
        }

        /// <summary>
        /// The text leaves out Code and Name and shows only the form, item, field and table.
        /// </summary>
        public override string ToString() {
            return $"FormType: {FormType} | ItemUid: {ItemUid} | Field: {Field} | Table: {Table}";
        }
    }
}
