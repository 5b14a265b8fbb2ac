namespace MandatoryFields
{
    /// <summary>
    /// Unique menu IDs for the add-on's menu entries.
    /// </summary>
    public struct MenuItems
    {
        public const string Configuration = "BOY_MANDATORY_CONFIG";
        public const string MakeFieldMandatory = "BOY_MANDATORY_ADD";
        public const string ExportAll = "BOY_MANDATORY_EXALL";
        // The client's own record menus (SBO.ID.Topmenu) the configuration form reacts to.
        public const string Add = SBO.ID.Topmenu.Data.Add;
        public const string Find = SBO.ID.Topmenu.Data.Find;
        public const string Duplicate = SBO.ID.Topmenu.Data.Duplicate;
    }
}
