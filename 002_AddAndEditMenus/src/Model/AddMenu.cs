/*
 * Maps one row of a user table to a menu entry definition through the B1Table and B1Field
 * attributes. It holds the entry's UID, title, parent UID, position, user filter, image path and
 * category. Only Code can be set from outside the class.
 */
namespace AddAndEditMenus.Model
{
    using Shared.Model;

    using SBO;

    [B1Table("@BOY_60_ANM")]
    public class AddMenu : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("U_BOY_60_MU")]
        public string MenuUid { get; private set; }

        [B1Field("U_BOY_60_T")]
        public string Title { get; private set; }

        [B1Field("U_BOY_60_PMU")]
        public string ParentMenuUid { get; private set; }

        [B1Field("U_BOY_60_P")]
        public int Position { get; private set; }

        [B1Field("U_BOY_60_U")]
        public string Users { get; private set; }

        /// <summary>
        /// This column is stored as the UserSetting type rather than as a string.
        /// </summary>
        [B1Field("U_BOY_60_US")]
        public UserSetting UserSetting { get; private set; }

        [B1Field("U_BOY_60_F")]
        public string Function { get; private set; }

        [B1Field("U_BOY_60_IP")]
        public string ImagePath { get; private set; }

        [B1Field("U_BOY_60_CAT")]
        public string Category { get; private set; }
    }
}
