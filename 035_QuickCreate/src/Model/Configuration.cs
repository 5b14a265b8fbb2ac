/*
 * Holds the two quick-create settings as one immutable pair: business partner options and item
 * options, each set once through the constructor.
 */
namespace QuickCreate.Model
{
    public class Configuration
    {

        public ConfigurationBp QuickCreateBp { get; private set; }
        public ConfigurationItem QuickCreateItem { get; private set; }

        public Configuration(ConfigurationBp quickCreateBp, ConfigurationItem quickCreateItem)
        {
            QuickCreateBp = quickCreateBp;
            QuickCreateItem = quickCreateItem;
        }
    }
}
