using SBO;

namespace TabControl.Model
{
    /// <summary>
    /// Maps one row of the tab control table: the form type the entry belongs to.
    /// </summary>
    [B1Table("@" + Tables.TabControl.Uid)]
    public class TabControlEntry : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("U_" + Tables.TabControl.Fields.FormType)]
        public string FormType { get; set; }
    }
}
