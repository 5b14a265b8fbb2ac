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
    }
}
