namespace Config.View
{
    /// <summary>
    /// Uids of the client's own items on add-on forms.
    /// </summary>
    internal struct SboFormItems
    {
        /// <summary>
        /// The client's OK/Update button.
        /// </summary>
        public const string Ok = "1";
    }
}
