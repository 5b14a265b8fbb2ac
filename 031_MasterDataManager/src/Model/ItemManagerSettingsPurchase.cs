/*
 * Holds the purchasing-tab settings for the item manager. PreferredVendor, UoM, PackingUoM and the
 * four Factor values each come with a Change flag, while CustomsGroup and TaxGroup have none.
 * Every value is fixed by the constructor, but the four Factor Change flags have public setters
 * and can be switched afterwards.
 */
namespace MasterDataManager.Model
{
    public class ItemManagerSettingsPurchase
    {
        /// <summary>
        /// Parameters alternate value then flag, in this order: vendor, purchase UoM, packing UoM,
        /// then Factor1 to Factor4. customsGroup and taxGroup sit between the UoMs and the factors
        /// and carry no flag.
        /// </summary>
        public ItemManagerSettingsPurchase
            (
            string preferredVendor,
            bool preferredVendorChange,
            string uoM,
            bool uoMChange,
            string packingUoM,
            bool packingUoMChange,
            int customsGroup,
            string taxGroup,
            double factor1,
            bool factor1Change,
            double factor2,
            bool factor2Change,
            double factor3,
            bool factor3Change,
            double factor4,
            bool factor4Change
            )
        {
            PreferredVendor = preferredVendor;
            PackingUoMChange = packingUoMChange;
            UoMChange = uoMChange;
            PreferredVendorChange = preferredVendorChange;
            UoM = uoM;
            PackingUoM = packingUoM;
            CustomsGroup = customsGroup;
            TaxGroup = taxGroup;
            Factor1 = factor1;
            Factor1Change = factor1Change;
            Factor2 = factor2;
            Factor2Change = factor2Change;
            Factor3 = factor3;
            Factor3Change = factor3Change;
            Factor4 = factor4;
            Factor4Change = factor4Change;
        }

        public bool PackingUoMChange { get; private set; }
        public bool UoMChange { get; private set; }
        public bool PreferredVendorChange { get; private set; }
        public string PreferredVendor { get; private set; }
        public string UoM { get; private set; }
        public string PackingUoM { get; private set; }
        public int CustomsGroup { get; private set; }
        public string TaxGroup { get; private set; }

        public double Factor1 { get; private set; }
        /// <summary>
        /// Unlike the members above, this flag can be set by any caller, so an instance may no
        /// longer hold the flag it was built with.
        /// </summary>
        public bool Factor1Change { get; set; }
        public double Factor2 { get; private set; }
        public bool Factor2Change { get; set; }
        public double Factor3 { get; private set; }
        public bool Factor3Change { get; set; }
        public double Factor4 { get; private set; }
        public bool Factor4Change { get; set; }
    }
}
