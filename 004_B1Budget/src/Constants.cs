/*
 * Holds the string identifiers the add-on shares with SAP Business One: menu item IDs, permission
 * tree nodes, table and field names, and a Udo ID. The nested structs only group const strings, so
 * callers write paths such as Tables.Budget.Fields.Year and no instances are ever created. Being
 * const, each value is copied into the calling code when that code is compiled, so changing one
 * means rebuilding everything that uses it.
 */
namespace B1Budget{
    /// <summary>
    /// Menu UIDs; BudgetReport is matched in BudgetReportForm.EventMenu to open the report form, so
    /// it must equal the UID of the menu whose event should open that form.
    /// </summary>
    public struct MenuItems {
        public const string BudgetMain = "BOY_90_MAIN";
        public const string BudgetEntry = "BOY_90_BUDGET";
        public const string BudgetSetup = "BOY_90_BUDGET_SETUP";
        public const string BudgetReport = "BOY_90_BUDGET_REPORT";
        public const string BudgetDistribution = "BOY_90_BUDGET_DIS";

        public const string B1BudgetConfigHeader = "BOY_90_BUDGET_CONF";
        public const string SetDatabaseInformation = "BOY_90_SET_DB";
    }

    /// <summary>
    /// Permission identifiers nested as a tree: B1Budget.Uid is the parent node, and the Sub
    /// entries sit under it, one each for setup, distribution, entry and report.
    /// </summary>
    public struct PermissionTreeStructure {
        public struct B1Budget {
            public const string Uid = "BOY_B1BUDGET";
            public struct Sub {
                public const string BudgetSetup = "BOY_B1B_SETUP";
                public const string BudgetDistribution = "BOY_B1B_DIST";
                public const string BudgetEntry = "BOY_B1B_ENTRY";
                public const string BudgetReport = "BOY_B1B_REPORT";
            }
        }
    }

    /// <summary>
    /// Field names only need to be unique within their table, so the same string appears in several
    /// tables: BOY_COMMENTS in Budget, BudgetEntry and BudgetEntryMonth, BOY_MONTH as both
    /// StartMonth and Month, and BOY_90_IIB in the last five tables.
    /// </summary>
    public struct Tables {
        public struct Budget {
            public const string Uid = "BOY_90_BUD";
            public struct Fields {
                public const string Year = "BOY_YEAR";
                public const string StartMonth = "BOY_MONTH";
                public const string Comments = "BOY_COMMENTS";
                public const string BudgetType = "BOY_DATA_TYPE";
                public const string UseSalesEmployee = "BOY_USE_SEMP";
                public const string UseProject = "BOY_USE_PROJ";
                public const string UseProfitCenter = "BOY_USE_PC";
            }
        }

        public struct BudgetDistribution {
            public const string Uid = "BOY_90_BUD_DIS";
            /// <summary>
            /// Besides Name, a distribution has a Total, one field for each of the twelve months
            /// and a Default flag field.
            /// </summary>
            public struct Fields {
                public const string Name = "BOY_NAME";
                public const string Total = "BOY_TOT";
                public const string Month1 = "BOY_M1";
                public const string Month2 = "BOY_M2";
                public const string Month3 = "BOY_M3";
                public const string Month4 = "BOY_M4";
                public const string Month5 = "BOY_M5";
                public const string Month6 = "BOY_M6";
                public const string Month7 = "BOY_M7";
                public const string Month8 = "BOY_M8";
                public const string Month9 = "BOY_M9";
                public const string Month10 = "BOY_M10";
                public const string Month11 = "BOY_M11";
                public const string Month12 = "BOY_M12";
                public const string Default = "BOY_DFLT";
            }
        }

        /// <summary>
        /// Debit and Credit are stored for the whole entry here and again per month in
        /// BudgetEntryMonth; the model's BudgetEntry keeps its month rows in its Months dictionary.
        /// </summary>
        public struct BudgetEntry {
            public const string Uid = "BOY_90_BUD_ENTRY";
            public struct Fields {
                public const string BudgetFk = "BOY_BUDGET_FK";
                public const string DataKey = "BOY_DATA_KEY";
                public const string Debit = "BOY_DEBIT";
                public const string Credit = "BOY_CREDIT";
                public const string DistributionMethod = "BOY_DMETHOD";
                public const string Comments = "BOY_COMMENTS";
                public const string SalesEmployee = "BOY_SEMP";
                public const string Project = "BOY_PROJ";
                public const string ProfitCenter = "BOY_PC";
            }
        }

        public struct BudgetEntryMonth {
            public const string Uid = "BOY_90_BUD_ENTRY_M";
            public struct Fields {
                public const string BudgetEntryFk = "BOY_ENTRY_FK";
                public const string Month = "BOY_MONTH";
                public const string Debit = "BOY_DEBIT";
                public const string Credit = "BOY_CREDIT";
                public const string Comments = "BOY_COMMENTS";
            }
        }

        /// <summary>
        /// This struct and the next four name only an IncludeInBudget field, and all five use the
        /// same field name.
        /// </summary>
        public struct BusinessPartner {
            public const string Uid = "OCRD";
            public struct Fields {
                public const string IncludeInBudget = "BOY_90_IIB";
            }
        }

        public struct BusinessPartnerGroup {
            public const string Uid = "OCRG";
            public struct Fields {
                public const string IncludeInBudget = "BOY_90_IIB";
            }
        }

        public struct GlAccount {
            public const string Uid = "OACT";
            public struct Fields {
                public const string IncludeInBudget = "BOY_90_IIB";
            }
        }

        public struct Item {
            public const string Uid = "OITM";
            public struct Fields {
                public const string IncludeInBudget = "BOY_90_IIB";
            }
        }

        public struct ItemGroup {
            public const string Uid = "OITB";
            public struct Fields {
                public const string IncludeInBudget = "BOY_90_IIB";
            }
        }
    }

    public struct Udo {
        /// <summary>
        /// This differs from Tables.BudgetDistribution.Uid in its last character, so the Udo ID and
        /// the table name cannot be swapped for each other.
        /// </summary>
        public const string BudgetDistribution = "BOY_90_BUD_DISP";
    }
}
