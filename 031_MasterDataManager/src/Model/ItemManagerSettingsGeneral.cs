/*
 * Holds the general item options, fixed by the constructor. The private setters stop them changing
 * afterwards.
 */
namespace MasterDataManager.Model
{
    public class ItemManagerSettingsGeneral
    {
        /// <summary>
        /// Arguments are stored as given, with no checks or defaults applied.
        /// </summary>
        public ItemManagerSettingsGeneral(int manufacturer, int shippingType, int phantomItem, int issueMethod, ActiveInactive activeInactive)
        {
            Manufacturer = manufacturer;
            ShippingType = shippingType;
            PhantomItem = phantomItem;
            IssueMethod = issueMethod;
            ActiveInactive = activeInactive;
        }

        public int Manufacturer { get; private set; }
        
        public int ShippingType { get; private set; }

        public int PhantomItem { get; private set; }

        public int IssueMethod { get; private set; }

        public ActiveInactive ActiveInactive { get; private set; }
    }
}
