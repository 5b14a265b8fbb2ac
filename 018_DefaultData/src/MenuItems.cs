namespace DefaultData
{
    /// <summary>
    /// Menu IDs must be unique, so each entry point has its own ID. Config shares the table
    /// identifier rather than a separate literal.
    /// </summary>
    public struct MenuItems
    {
        #region Variables

        /// <summary>Pfad im SAP 'Extras\BOY Default-Konfiguration'</summary>
        public const string Config = Tables.Configuration.Uid;
        /// <summary>Pfad im SAP 'Rechte Maustaste aus einer Geschäftspartnerliste\BOY Default-Konfiguration'</summary>
        public const string ConfigBpRightClick = "BOY_DEFAULT_CONFIG_BP";
        /// <summary>Pfad im SAP 'Rechte Maustaste aus einer Artikelliste\BOY Default-Konfiguration'</summary>
        public const string ConfigItemRightClick = "BOY_DEFAULT_CONFIG_ITM";
        #endregion

        #region Enumerations

        #endregion

        #region Methods

        #endregion
    }
}
