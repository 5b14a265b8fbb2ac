/*
 * Groups the pane-level numbers of SAP Business One windows as integer constants, nested by menu
 * area and then by window, so callers can write a path such as
 * Panelevel.Inventory.ItemMasterData.General instead of a bare number. A value is handed to
 * methods like AddToPane, which pass it on to CreateItem so the new item shows only on that pane
 * of the form. The types hold no state or behavior; they only scope the constants.
 */
namespace SBO.ID
{
    /// <summary>
    /// Panelevels used for <see cref="SBO.UI.FormItemCollections.EditTextCollection.AddToPane(int,string,int,int,int,int)"/>.
    /// </summary>
    public abstract class Panelevel
    {
        /// <summary>
        /// The class is abstract and this constructor is protected, so it is never created
        /// directly; it and its nested structs only serve as containers for the constants.
        /// </summary>
        protected Panelevel()
        {
        }
        /// <summary>
        /// Panelevels used for administration
        /// </summary>
        public struct Administration
        {
            /// <summary>
            /// Panelevels used for exchange rates and indexes window
            /// </summary>
            public struct ExchangeRatesAndIndexes
            {
                /// <summary>
                /// These are const fields, so their values are copied into each calling assembly at
                /// build time; changing one here affects callers only after they are rebuilt.
                /// </summary>
                public const int ExchangeRates = 1;
                public const int Indexes = 2;
            }

            /// <summary>
            /// The window groups under system initialization each get their own struct because
            /// several of them reuse the same numbers, such as General.
            /// </summary>
            public struct SystemInitialization
            {
                public struct CompanyDetails
                {
                    /// <summary>
                    /// Declaration order does not follow the numbers: General is 3 and
                    /// BasicInitialization is 2, so each constant has to be read by its value, not
                    /// by its position.
                    /// </summary>
                    public const int AccountingData = 1;
                    public const int General = 3;
                    public const int BasicInitialization = 2;
                }

                public struct DocumentSettings
                {
                    public const int General = 1;
                    public const int PerDocument = 2;
                }

                public struct GeneralSettings
                {
                    public const int PostingPeriods = 1;
                    /// <summary>
                    /// The nine settings panes use each value from 1 to 9 exactly once, in a
                    /// different order from the declarations.
                    /// </summary>
                    public const int BP = 3;
                    public const int Budget = 5;
                    public const int Service = 4;
                    public const int Display = 2;
                    public const int FontAndBackground = 6;
                    public const int Path = 7;
                    public const int InventoryItems = 8;
                    public const int InventoryPlanning = 9;
                }

                public struct PrintPreferences
                {
                    public const int General = 1;
                    public const int PerDocument = 2;
                }
            }
        }
        public struct BusinessPartners
        {
            /// <summary>
            /// Panelevels used for BP window
            /// </summary>
            public struct BusinessPartnerMasterData
            {
                /// <summary>
                /// The values run 1 and 3 through 10, with 2 not used, so panes cannot be found by
                /// counting the declarations.
                /// </summary>
                public const int General = 1;
                public const int ContactPersons = 3;
                public const int AccountingGeneral = 9;
                public const int AccountingTax = 10;
                public const int Addresses = 7;
                public const int PaymentTerms = 6;
                public const int PaymentSystem = 8;
                public const int Properties = 4;
                public const int Details = 5;
            }
        }

        public struct HumanResources
        {
            public struct EmployeeMasterData
            {
                public const int Address = 1;
                public const int Membership = 2;
                public const int Administration = 3;
                public const int Personal = 4;
                public const int Finance = 7;
                public const int Remarks = 5;
                public const int Attachments = 6;
            }
        }
        
        public struct Inventory
        {
            public struct ItemMasterData
            {
                public const int General = 6;
                public const int PurchasingData = 1;
                public const int SalesData = 2;
                public const int InventoryData = 3;
                public const int PlanningData = 7;
                public const int Properties = 4;
                public const int Details = 5;
            }
        }

        public struct Purchase
        {
            public struct PurchaseDocuments
            {
                /// <summary>
                /// Purchase and sales documents use the same four values, 1, 2, 6 and 7; a change
                /// to one struct does not carry over to the other.
                /// </summary>
                public const int ContentsItems = 1;
                public const int ContentService = 2;
                public const int Logistics = 6;
                public const int Accounting = 7;
            }
        }

        public struct Sales
        {
            public struct SalesDocuments
            {
                public const int ContentsItems = 1;
                public const int ContentService = 2;
                public const int Logistics = 6;
                public const int Accounting = 7;
            }
        }

        public struct SalesOpportunities
        {
            public struct SalesOpportunity
            {
                /// <summary>
                /// The seven opportunity panes cover 1 through 7, each used once.
                /// </summary>
                public const int Potential = 1;
                public const int General = 2;
                public const int Stages = 7;
                public const int Partners = 3;
                public const int Competitors = 4;
                public const int Summary = 6;
                public const int Attachments = 5;
            }
        }
    }
}
