using SBO.QuariFen;

namespace TabControl
{
    /// <summary>
    /// Add-on module holding the tab control entries per form type; the main configuration
    /// switches it on and off and lists its entries in the configuration overview.
    /// </summary>
    public class Module : ModuleAdapter
    {
        public Module(AddonData addonData) : base(addonData) { }

        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            SBO.DI.Metadata.UserDefinedTables.Add(Tables.TabControl.Uid, "Tab Control", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
        }

        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            SBO.DI.Metadata.UserDefinedTables table = new SBO.DI.Metadata.UserDefinedTables(Tables.TabControl.Uid);
            table.AddFieldAlphaRegular(Tables.TabControl.Fields.FormType, "Form type", 20, ref metadataChanges);
        }

        public override AddonEventFilter SetupEventFilter()
        {
            EventFilter.Reset();
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_MENU_CLICK);
            return EventFilter;
        }
    }
}
