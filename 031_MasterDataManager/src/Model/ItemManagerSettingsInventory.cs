/*
 * Holds the inventory-tab settings for the item manager as values fixed by the constructor. UoM,
 * Required, Minimum, Maximum and DefaultWh each come with a matching Change flag that is stored
 * separately from the value. SetGlAccountBy, ValuationMethod and ManageInventoryByWh have no flag.
 */
namespace MasterDataManager.Model
{
    public class ItemManagerSettingsInventory
    {
        /// <summary>
        /// Arguments are positional and several share a type, so order matters. Each flagged value
        /// is directly followed by its own Change flag, and the constructor assigns all thirteen
        /// without checks.
        /// </summary>
        public ItemManagerSettingsInventory(
            int setGlAccountBy, 
            string uoM,
            bool uoMChange,
            int valuationMethod,
            int manageInventoryByWh,
            double required, 
            bool requiredChange,
            double minimum,
            bool minimumChange,
            double maximum,
            bool maximumChange,
            string defaultWh,
            bool defaultWhChange
            )
        {
            SetGlAccountBy = setGlAccountBy;
            UoMChange = uoMChange;
            RequiredChange =  requiredChange;
            MinimumChange = minimumChange;
            MaximumChange = maximumChange;
            DefaultWhChange = defaultWhChange;
            UoM = uoM;
            ValuationMethod =  valuationMethod;
            ManageInventoryByWh =  manageInventoryByWh;
            Required = required;
            Minimum = minimum;
            Maximum = maximum;
            DefaultWh = defaultWh;
        }

        public bool UoMChange { get; private set; }
        
        public bool RequiredChange { get; private set; }

        public bool MinimumChange { get; private set; }

        public bool MaximumChange { get; private set; }

        public bool DefaultWhChange { get; private set; }

        public int SetGlAccountBy { get; private set; }
        
        public string UoM { get; private set; }
        
        public int ValuationMethod { get; private set; }
        
        public int ManageInventoryByWh { get; private set; }
        
        public double Required { get; private set; }
        
        public double Minimum { get; private set; }
        
        public double Maximum { get; private set; }
       
        public string DefaultWh { get; private set; }
    }
}
