/*
 * Maps one row of the @BOY_60_EEM user table to an object, with each property bound to its column
 * by the B1Field attribute for loading and saving records.
 */
using Shared.Model;
using SBO;

namespace AddAndEditMenus.Model
{
    [B1Table("@BOY_60_EEM")]
    public class EditMenu : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }
        [B1Field("U_BOY_60_MU2")]
        public string MenuUid { get; set; }
        [B1Field("U_BOY_60_OT")]
        public string OriginalTitle { get; set; }
        [B1Field("U_BOY_60_NT")]
        public string NewTitle { get; set; }
        [B1Field("U_BOY_60_CAT")]
        public string Category { get; set; }
    }
}
