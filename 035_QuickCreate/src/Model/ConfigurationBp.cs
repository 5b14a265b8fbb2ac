/*
 * Immutable business partner quick-create settings: whether it is enabled and whether addresses
 * are created as both bill-to and ship-to.
 */
namespace QuickCreate.Model
{
    public class ConfigurationBp
    {
        public ConfigurationBp(bool use, bool createBothBillToAndShipToAddress)
        {
            Use = use;
            CreateBothBillToAndShipToAddress = createBothBillToAndShipToAddress;
        }

        public bool Use { get; private set; }
        public bool CreateBothBillToAndShipToAddress { get; private set; }
    }
}
