/*
 * Holds one read-only rule: which item on which form type to lock, in which modes, and for which
 * users and category. Attributes map each rule onto a row of the user-defined table.
 */
using SBO;
using Shared.Model;

namespace ReadOnly.Model
{
    /// <summary>
    /// The table name is "@" plus the table uid, and each field attribute adds "U_" to a field name
    /// from Tables.
    /// </summary>
    [B1Table("@" + Tables.ReadOnly.Uid)]
    public class Config : IB1Object
    {
        public Config()
        {
        }

        /// <summary>
        /// ItemUid and FormType have private setters, so outside the class only this constructor
        /// sets them; the mode flags and user fields can also be changed within the assembly.
        /// </summary>
        public Config(string itemUid, string formType, bool addMode, bool okMode, bool findMode, string users, UserSetting userSetting, string category)
        {
            this.ItemUid = itemUid;
            this.FormType = formType;
            this.AddMode = addMode;
            this.OkMode = okMode;
            this.FindMode = findMode;
            this.Users = users;
            this.UserSetting = userSetting;
            this.Category = category;
        }

        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("U_" + Tables.ReadOnly.Fields.ItemUid)]
        public string ItemUid { get; private set; }

        [B1Field("U_" + Tables.ReadOnly.Fields.FormType)]
        public string FormType { get; private set; }

        [B1Field("U_" + Tables.ReadOnly.Fields.Add)]
        public bool AddMode { get; internal set; }

        [B1Field("U_" + Tables.ReadOnly.Fields.Ok)]
        public bool OkMode { get; internal set; }

        [B1Field("U_" + Tables.ReadOnly.Fields.Find)]
        public bool FindMode { get; internal set; }

        [B1Field("U_" + Tables.ReadOnly.Fields.Users)]
        public string Users { get; internal set; }

        [B1Field("U_" + Tables.ReadOnly.Fields.UserSettings)]
        public UserSetting UserSetting { get; internal set; }

        [B1Field("U_" + Tables.ReadOnly.Fields.Category)]
        public string Category { get; internal set; }
    }
}
