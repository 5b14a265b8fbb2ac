namespace Shared
{
    /// <summary>
    /// Names of user-defined objects; the DotNetCode name also serves as the table name in queries,
    /// with "@" in front.
    /// </summary>
    public struct Udo
    {
        /// <summary>
        /// User groups
        /// </summary>
        public const string UserGroup = "BOY_B1UP_USERGROUP";

        /// <summary>
        /// Dot NET code
        /// </summary>
        public const string DotNetCode = "BOY_B1UP_DOTNETCODE";

        /// <summary>
        /// Configuration categories
        /// </summary>
        public const string ConfigurationCategories = "BOY_B1UP_CONFIGCATE";

    }
}
