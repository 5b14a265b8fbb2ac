/*
 * Keeps an in-memory list of saved business partner selection templates, loaded from the
 * BusinessPartnerSelection user table, and keeps that list in step with table changes made through
 * B1UserTable. A lazily created singleton loads every row, ordered by Name, the first time
 * Instance is read. Inserting gets a generated code from the table and appends the object to the
 * list. Updating writes to the table only. Removing deletes the table row first and then drops the
 * cached entry. Static helpers run a selection's SQL to list business partners and seed four
 * default templates with fixed codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LetterMerge.Model;
using SBO.DataAccess;
using SBO.DI;
using SBO.Logging;

namespace LetterMerge.Control
{
    public class BusinessPartnerSelectionController
    {
        #region Fields

        /// <summary>
        /// Created on the first read of Instance through a plain null check, then reused for the
        /// rest of the process.
        /// </summary>
        private static BusinessPartnerSelectionController _instance;
        /// <summary>
        /// Cache shared by every caller of the singleton; changed only by the add and remove
        /// methods below.
        /// </summary>
        private readonly BusinessPartnerSelectionCollection _businessPartnerSelections;

        #endregion Fields

        #region Constructors + destructor

        private BusinessPartnerSelectionController()
        {
            _businessPartnerSelections = new BusinessPartnerSelectionCollection();
        }

        #endregion Constructors + destructor

        #region Properties

        public BusinessPartnerSelectionCollection BusinessPartnerSelections
        {
            get { return _businessPartnerSelections; }
        }

        public static BusinessPartnerSelectionController Instance
        {
            get
            {
                // _instance is assigned before the load runs. If loading throws, later reads
                // return this same instance with only the rows mapped before the failure.
                if (_instance == null)
                {
                    _instance = new BusinessPartnerSelectionController();
                    _instance.GetBusinessPartnerSelectionsFromDatabase();
                }

                return _instance;
            }
        }

        #endregion Properties

        #region Methods

        private void GetBusinessPartnerSelectionsFromDatabase()
        {
            // Selects Code, Name and all eleven U_ columns; the names read back in the row mapping
            // below must match these exactly. The last column has no trailing comma because FROM
            // follows it.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("SELECT ");
            sb.AppendFormat("T0.[Code], ");
            sb.AppendFormat("T0.[Name], ");
            sb.AppendFormat("T0.U_{0}, ", LetterMerge.Tables.BusinessPartnerSelection.Fields.AndOr);
            sb.AppendFormat("T0.U_{0}, ", LetterMerge.Tables.BusinessPartnerSelection.Fields.BusinessPartnerGroup);
            sb.AppendFormat("T0.U_{0}, ", LetterMerge.Tables.BusinessPartnerSelection.Fields.BusinessPartnerType);
            sb.AppendFormat("T0.U_{0}, ", LetterMerge.Tables.BusinessPartnerSelection.Fields.Country);
            sb.AppendFormat("T0.U_{0}, ", LetterMerge.Tables.BusinessPartnerSelection.Fields.IgnoreProperties);
            sb.AppendFormat("T0.U_{0}, ", LetterMerge.Tables.BusinessPartnerSelection.Fields.Project);
            sb.AppendFormat("T0.U_{0}, ", LetterMerge.Tables.BusinessPartnerSelection.Fields.Properties);
            sb.AppendFormat("T0.U_{0}, ", LetterMerge.Tables.BusinessPartnerSelection.Fields.SalesEmployee);
            sb.AppendFormat("T0.U_{0}, ", LetterMerge.Tables.BusinessPartnerSelection.Fields.SimpleAdvanced);
            sb.AppendFormat("T0.U_{0}, ", LetterMerge.Tables.BusinessPartnerSelection.Fields.SqlBox);
            sb.AppendFormat("T0.U_{0}  ", LetterMerge.Tables.BusinessPartnerSelection.Fields.TemplateSql);
            sb.AppendFormat("FROM [@{0}] T0 ", LetterMerge.Tables.BusinessPartnerSelection.Uid);
            sb.AppendFormat("ORDER BY T0.[Name] ");

            // The reader is closed in the finally block even when mapping a row throws.
            IDataLayerReader dataLayerReader = DataLayer.GetRecords(sb.ToString());

            try
            {
                foreach (IDataLayerReaderRow row in dataLayerReader.Rows)
                {
                    BusinessPartnerSelection businessPartnerSelection = new BusinessPartnerSelection
                    {
                        Code = row.GetValueAsString("Code"),
                        Name = row.GetValueAsString("Name"),
                        AndOr = row.GetValueAsString("U_" + LetterMerge.Tables.BusinessPartnerSelection.Fields.AndOr),
                        BusinessPartnerGroup = row.GetValueAsString("U_" + LetterMerge.Tables.BusinessPartnerSelection.Fields.BusinessPartnerGroup),
                        BusinessPartnerType = row.GetValueAsString("U_" + LetterMerge.Tables.BusinessPartnerSelection.Fields.BusinessPartnerType),
                        Country = row.GetValueAsString("U_" + LetterMerge.Tables.BusinessPartnerSelection.Fields.Country),
                        IgnoreProperties = row.GetValueAsString("U_" + LetterMerge.Tables.BusinessPartnerSelection.Fields.IgnoreProperties),
                        Project = row.GetValueAsString("U_" + LetterMerge.Tables.BusinessPartnerSelection.Fields.Project),
                        Properties = row.GetValueAsString("U_" + LetterMerge.Tables.BusinessPartnerSelection.Fields.Properties),
                        SalesEmployee = row.GetValueAsString("U_" + LetterMerge.Tables.BusinessPartnerSelection.Fields.SalesEmployee),
                        SimpleAdvanced = row.GetValueAsString("U_" + LetterMerge.Tables.BusinessPartnerSelection.Fields.SimpleAdvanced),
                        SqlBox = row.GetValueAsString("U_" + LetterMerge.Tables.BusinessPartnerSelection.Fields.SqlBox),
                        TemplateSql = row.GetValueAsString("U_" + LetterMerge.Tables.BusinessPartnerSelection.Fields.TemplateSql)
                    };
                    _businessPartnerSelections.Add(businessPartnerSelection);
                }
            }
            finally
            {
                dataLayerReader.Close();
            }
        }

        /// <summary>
        /// Runs the caller's SQL unchanged, so its result must expose CardCode, CardName and
        /// CardType columns, as the default templates' queries do. An empty string returns an empty
        /// list without querying. Null is not equal to string.Empty, so it is passed on to
        /// GetRecords.
        /// </summary>
        public static IList<LetterMerge.Model.BusinessPartner> GetBusinessPartnersFromSql(string sql)
        {
            IList<LetterMerge.Model.BusinessPartner> bps = new List<LetterMerge.Model.BusinessPartner>();

            if (sql != string.Empty)
            {
                IDataLayerReader dataLayerReader = DataLayer.GetRecords(sql);

                try
                {
                    foreach (IDataLayerReaderRow row in dataLayerReader.Rows)
                    {
                        bps.Add(new BusinessPartner(row.GetValueAsString("CardCode"), row.GetValueAsString("CardName"), row.GetValueAsString("CardType")));
                    }
                }
                finally
                {
                    dataLayerReader.Close();
                }
            }

            return bps;
        }

        /// <summary>
        /// Builds a Code-to-Name map. Where is evaluated lazily during the loop, so ContainsKey
        /// sees entries added earlier and the first occurrence of a code wins: entries ("A","X")
        /// then ("A","Y") give {"A":"X"}.
        /// </summary>
        public Dictionary<string, string> GetBusinessPartnerSelectionsAsValidValues()
        {
            Dictionary<string, string> toReturn = new Dictionary<string, string>();
            foreach (LetterMerge.Model.BusinessPartnerSelection businessPartnerSelection in BusinessPartnerSelections.Where(businessPartnerSelection => !toReturn.ContainsKey(businessPartnerSelection.Code)))
            {
                toReturn.Add(businessPartnerSelection.Code, businessPartnerSelection.Name);
            }

            return toReturn;
        }

        /// <summary>
        /// With doUpdate the existing row is loaded by Code (the lookup result is not checked), and
        /// all eleven fields plus Name are then copied over it.
        /// </summary>
        public bool AddUpdateBusinessPartnerSelection(BusinessPartnerSelection businessPartnerSelection, bool doUpdate)
        {
            bool returnValue;
            var b1UserTable = new B1UserTable(LetterMerge.Tables.BusinessPartnerSelection.Uid);

            if (doUpdate)
            {
                b1UserTable.GetByKey(businessPartnerSelection.Code);
            }

            b1UserTable.Name = businessPartnerSelection.Name;

            b1UserTable["U_" + LetterMerge.Tables.BusinessPartnerSelection.Fields.SqlBox].ValueAsString = businessPartnerSelection.SqlBox;
            b1UserTable["U_" + LetterMerge.Tables.BusinessPartnerSelection.Fields.BusinessPartnerGroup].ValueAsString = businessPartnerSelection.BusinessPartnerGroup;
            b1UserTable["U_" + LetterMerge.Tables.BusinessPartnerSelection.Fields.Country].ValueAsString = businessPartnerSelection.Country;
            b1UserTable["U_" + LetterMerge.Tables.BusinessPartnerSelection.Fields.BusinessPartnerType].ValueAsString = businessPartnerSelection.BusinessPartnerType;
            b1UserTable["U_" + LetterMerge.Tables.BusinessPartnerSelection.Fields.Project].ValueAsString = businessPartnerSelection.Project;
            b1UserTable["U_" + LetterMerge.Tables.BusinessPartnerSelection.Fields.SalesEmployee].ValueAsString = businessPartnerSelection.SalesEmployee;
            b1UserTable["U_" + LetterMerge.Tables.BusinessPartnerSelection.Fields.Properties].ValueAsString = businessPartnerSelection.Properties;
            b1UserTable["U_" + LetterMerge.Tables.BusinessPartnerSelection.Fields.SimpleAdvanced].ValueAsString = businessPartnerSelection.SimpleAdvanced;
            b1UserTable["U_" + LetterMerge.Tables.BusinessPartnerSelection.Fields.AndOr].ValueAsString = businessPartnerSelection.AndOr;
            b1UserTable["U_" + LetterMerge.Tables.BusinessPartnerSelection.Fields.IgnoreProperties].ValueAsString = businessPartnerSelection.IgnoreProperties;
            b1UserTable["U_" + LetterMerge.Tables.BusinessPartnerSelection.Fields.TemplateSql].ValueAsString = businessPartnerSelection.TemplateSql;

            // An insert takes a generated code, writes it back into the passed object, and appends
            // that object to the cached list.
            if (!doUpdate)
            {
                string newUid;
                returnValue = b1UserTable.AddWithAutoCode(false, out newUid);
                businessPartnerSelection.Code = newUid;

                BusinessPartnerSelections.Add(businessPartnerSelection);
            }
            else
            {
                // An update touches only the table, not the list; if the caller passed the object
                // held in the list, the cache already reflects the change.
                returnValue = b1UserTable.Update();
            }

            return returnValue;
        }

        /// <summary>
        /// The GetByKey result is not checked; a failed Remove returns false and leaves the cache
        /// as it is.
        /// </summary>
        public bool RemoveBusinessPartnerSelection(string code)
        {
            var b1UserTable = new B1UserTable(LetterMerge.Tables.BusinessPartnerSelection.Uid);
            b1UserTable.GetByKey(code);
            if (b1UserTable.Remove())
            {
                // After the table delete, the cached entry with this code is dropped if there is
                // one, so the cache and the table stay aligned.
                BusinessPartnerSelection businessPartnerSelection = BusinessPartnerSelections.GetByCode(code);
                if (businessPartnerSelection != null)
                {
                    BusinessPartnerSelections.Remove(businessPartnerSelection);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Seeds templates with fixed codes 00000000 to 00000003: customers, vendors and leads
        /// filter on CardType C, S or L, and the last one has no filter. Each query returns the
        /// CardCode, CardName and CardType columns that GetBusinessPartnersFromSql reads. Existing
        /// codes are skipped, so repeated calls neither duplicate nor overwrite.
        /// </summary>
        public static void AddDefaultBusinessPartnerSelections()
        {
            var b1UserTable = new B1UserTable(LetterMerge.Tables.BusinessPartnerSelection.Uid);

            AddDefaultTemplate(b1UserTable, "00000000", LetterMerge.IXVONIX.Translation.AllCustomers, "NNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNN", "C", string.Empty, "Y", string.Empty, "O", string.Empty, string.Empty, "S", "SELECT T0.CardCode, T0.CardName, T0.CardType FROM OCRD T0 WHERE T0.CardType = 'C' ORDER BY T0.CardName", "WHERE...");
            AddDefaultTemplate(b1UserTable, "00000001", LetterMerge.IXVONIX.Translation.AllVendors, "NNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNN", "S", string.Empty, "Y", string.Empty, "O", string.Empty, string.Empty, "S", "SELECT T0.CardCode, T0.CardName, T0.CardType FROM OCRD T0 WHERE T0.CardType = 'S' ORDER BY T0.CardName", "WHERE...");
            AddDefaultTemplate(b1UserTable, "00000002", LetterMerge.IXVONIX.Translation.AllLeads, "NNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNN", "L", string.Empty, "Y", string.Empty, "O", string.Empty, string.Empty, "S", "SELECT T0.CardCode, T0.CardName, T0.CardType FROM OCRD T0 WHERE T0.CardType = 'L' ORDER BY T0.CardName", "WHERE...");
            AddDefaultTemplate(b1UserTable, "00000003", LetterMerge.IXVONIX.Translation.AllBusinessPartners, "NNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNN", string.Empty, string.Empty, "Y", string.Empty, "O", string.Empty, string.Empty, "S", "SELECT T0.CardCode, T0.CardName, T0.CardType FROM OCRD T0 ORDER BY T0.CardName", "WHERE...");

            GC.Collect();
        }

        /// <summary>
        /// The parameter order does not follow the Fields constants. egenskaber goes to the
        /// Properties column, skabelonSql to TemplateSql and sqlBox to SqlBox, so in the calls
        /// above the SELECT text becomes TemplateSql and "WHERE..." becomes SqlBox.
        /// </summary>
        private static void AddDefaultTemplate(B1UserTable ut, string code, string name, string egenskaber, string fpType, string gruppe, string ignoreProperties, string land, string ogEller, string projekt, string salgsmedarbejder, string simpleAdvanced, string skabelonSql, string sqlBox)
        {
            // A row that already exists is left untouched.
            if (!ut.GetByKey(code))
            {
                ut.Code = code;
                // Names longer than 30 characters are cut: a 35-character translation keeps its
                // first 30.
                if (name.Length > 30)
                {
                    name = name.Substring(0, 30);
                }

                ut.Name = name;
                // Column names are written as literals here; they equal "U_" plus the
                // Tables.BusinessPartnerSelection.Fields values and must change together with
                // them.
                ut["U_BOY_20_EGEN"].Value = egenskaber;
                ut["U_BOY_20_FPTY"].Value = fpType;
                ut["U_BOY_20_GRUP"].Value = gruppe;
                ut["U_BOY_20_IGPR"].Value = ignoreProperties;
                ut["U_BOY_20_LAND"].Value = land;
                ut["U_BOY_20_OGEL"].Value = ogEller;
                ut["U_BOY_20_PROJ"].Value = projekt;
                ut["U_BOY_20_SAMB"].Value = salgsmedarbejder;
                ut["U_BOY_20_OPBT"].Value = simpleAdvanced;
                ut["U_BOY_20_SKSQ"].Value = skabelonSql;
                ut["U_BOY_20_SQLB"].Value = sqlBox;

                bool success = ut.Add();

                // A failed insert is logged with the last error rather than thrown, so the
                // remaining templates are still attempted.
                if (!success)
                {
                    string error = GetLastError.ErrorNumberAndDescription;
                    Log.WriteDefaultLogEntry("Error creating default bp templates in letter merge (" + error + ")", LogEntryType.Error);
                }
            }
        }

        #endregion Methods
    }
}
