namespace QuickCreate.Model
{
    /// <summary>
    /// Configuration values for Item
    /// </summary>
    public class ConfigurationItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationItem"/> class
        /// </summary>
        /// <param name="use">Whether or not to use Quick Create</param>
        public ConfigurationItem(bool use)
        {
            // The value is fixed at construction, and the private setter keeps it read-only from
            // outside.
            this.Use = use;
        }

        /// <summary>
        /// Gets a value indicating whether or not to use Quick Create
        /// </summary>
        public bool Use { get; private set; }
    }
}
