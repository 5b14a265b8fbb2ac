/*
 * Bundles the item and business partner settings, both fixed at construction because their setters
 * are private.
 */
namespace DefaultData.Model
{
    public class Config
    {
        public Config(ConfigItem item, ConfigBusinessPartner businessPartner)
        {
            Item = item;
            BusinessPartner = businessPartner;
        }

        public ConfigItem Item { get; private set; }
        public ConfigBusinessPartner BusinessPartner { get; private set; }
    }
}
