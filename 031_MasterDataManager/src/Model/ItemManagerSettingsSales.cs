/*
 * Holds the sales-side item settings: a unit of measure, a packing unit, a tax group and four
 * numeric factors. Except for the tax group, each value is paired with a bool change flag. All
 * values arrive through the constructor and are only read afterwards, apart from the factor flags.
 */
using MasterDataManager.Control;

namespace MasterDataManager.Model
{
    public class ItemManagerSettingsSales
    {
        /// <summary>
        /// Parameters are assigned in a different order from the signature, but each one lands in
        /// its matching property; the tax group is the only value without a change flag.
        /// </summary>
        public ItemManagerSettingsSales(string uoM, bool uoMChange, string packingUoM, bool packingUoMChange, string taxGroup,double factor1, bool factor1Change, double factor2, bool factor2Change, double factor3, bool factor3Change, double factor4, bool factor4Change)
        {
            UoM = uoM;
            PackingUoMChange = packingUoMChange;
            UoMChange = uoMChange;
            PackingUoM = packingUoM;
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

        #region Properties

        public bool UoMChange { get; private set; }
        public bool PackingUoMChange { get; private set; }
        public string UoM { get; private set; }
        public string PackingUoM { get; private set; }
        public string TaxGroup { get; private set; }
        public double Factor1 { get; private set; }
        /// <summary>
        /// This flag and the other three FactorNChange flags have public setters, so they can be
        /// changed after construction while their factor values cannot.
        /// </summary>
        public bool Factor1Change { get; set; }
        public double Factor2 { get; private set; }
        public bool Factor2Change { get; set; }
        public double Factor3 { get; private set; }
        public bool Factor3Change { get; set; }
        public double Factor4 { get; private set; }
        public bool Factor4Change { get; set; }

        #endregion
    }
}
