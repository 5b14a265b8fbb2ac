/*
 * Builds and runs a SQL query over the business partner table (OCRD) that picks customers for
 * account balance runs. The filters are card code range, group, property flags and non-zero
 * balance. GetFromTo starts from a base SELECT with WHERE 1=1 and appends the condition text from
 * GetSqlCondition, which calls AddPropertiesToSqlString. It then appends an ORDER BY taken from
 * the base configuration and maps each row to a BusinessPartnerModel. HandelBankInIntegration is
 * separate and forwards to the bank-in controller only when its flag is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Print.Model;
using Elderix.Utilities;
using SBO.DataAccess;

namespace B1Print.Control
{
    public static class AccountBalanceController
    {
        public const string SpecialPayInFormKeyword = "$[BOY_AB_PAY_IN_FORM_KEY]";
        public const string SpecialToKeyword = "$[BOY_AB_TODATE]";

        #region GetBusinessPartnerList
        public static List<BusinessPartnerModel> GetFromTo(string fromCardCode, string toCardCode, int? bpGroupCode, string properties,
            string andOr, bool ignoreProperties, bool includeZeroBalanceBusinessPartners)
        {
            // Basic Query
            string queryCmd = string.Format("SELECT T0.CardCode, T0.LangCode FROM {0} T0 WHERE 1=1 ", "OCRD");


            // Add conditions
            queryCmd += GetSqlCondition(fromCardCode, toCardCode, bpGroupCode, properties, andOr, ignoreProperties, includeZeroBalanceBusinessPartners);

            //Sorting
            BaseConfiguration baseConfiguration = BaseConfigurationController.GetBaseConfiguration();
            // The sort order comes from the stored base configuration on every call, not from the
            // caller; a value outside the six handled members throws before any query runs.
            switch (baseConfiguration.AccountBalanceSortingMethod)
            {
                case AccountBalanceSortingMethod.ByBalanceAsc:
                    queryCmd += " ORDER BY T0.Balance ";
                    break;
                case AccountBalanceSortingMethod.ByBalanceDesc:
                    queryCmd += " ORDER BY T0.Balance DESC ";
                    break;
                case AccountBalanceSortingMethod.ByCardCodeAsc:
                    queryCmd += " ORDER BY T0.CardCode ";
                    break;
                case AccountBalanceSortingMethod.ByCardCodeDesc:
                    queryCmd += " ORDER BY T0.CardCode DESC ";
                    break;
                case AccountBalanceSortingMethod.ByCardNameAsc:
                    queryCmd += " ORDER BY T0.CardName ";
                    break;
                case AccountBalanceSortingMethod.ByCardNameDesc:
                    queryCmd += " ORDER BY T0.CardName DESC ";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // ... Execute query and return result
            var result = new List<BusinessPartnerModel>();
            IDataLayerReader dl = DataLayer.GetRecords(queryCmd);
            // Closing in the finally block releases the reader even if a row fails to convert, for
            // example when LangCode cannot be read as an integer.
            try
            {
                result.AddRange(dl.Rows.Select(row => new BusinessPartnerModel(row.GetValueAsString("CardCode"), row.GetValueAsInteger("LangCode"))));
            }
            finally
            {
                dl.Close();
            }

            return result;
        }

        /// <summary>
        /// Returns only fragments that each start with AND, so the result can follow WHERE 1=1
        /// directly. The card code branches are tested in order. Both codes empty adds no code
        /// filter. Both codes set and equal ignoring case gives an exact match on fromCardCode as
        /// typed, so c001 and C001 give CardCode = N'c001'. Only toCardCode gives &lt;=, only
        /// fromCardCode gives &gt;=, and otherwise the range is inclusive. Every branch adds the
        /// same properties filter unless ignoreProperties is set.
        /// </summary>
        public static string GetSqlCondition(string fromCardCode, string toCardCode, int? bpGroupCode, string properties,
            string andOr, bool ignoreProperties, bool includeZeroBalanceBusinessPartners)
        {
            // Conditions
            string queryCmd = string.Empty;

            // .... FromCardCode & ToCardCode
            if (string.IsNullOrEmpty(fromCardCode) && string.IsNullOrEmpty(toCardCode))
            {
                if (!ignoreProperties)
                {
                    queryCmd += AddPropertiesToSqlString(properties, andOr);
                }
            }
            else if (toCardCode != null && fromCardCode != null && fromCardCode.ToUpperInvariant().Equals(toCardCode.ToUpperInvariant()))
            {
                queryCmd += " AND T0.CardCode = N'" + StringHelper.PrepareAsSqlValue(fromCardCode) + "'";
                if (!ignoreProperties)
                {
                    queryCmd += AddPropertiesToSqlString(properties, andOr);
                }
            }
            else if (string.IsNullOrEmpty(fromCardCode) && !string.IsNullOrEmpty(toCardCode))
            {
                queryCmd += " AND T0.CardCode <= N'" + StringHelper.PrepareAsSqlValue(toCardCode) + "'";
                if (!ignoreProperties)
                {
                    queryCmd += AddPropertiesToSqlString(properties, andOr);
                }
            }
            else if (!string.IsNullOrEmpty(fromCardCode) && string.IsNullOrEmpty(toCardCode))
            {
                queryCmd += " AND T0.CardCode >= N'" + StringHelper.PrepareAsSqlValue(fromCardCode) + "'";
                if (!ignoreProperties)
                {
                    queryCmd += AddPropertiesToSqlString(properties, andOr);
                }
            }
            else
            {
                queryCmd += " AND T0.CardCode >= N'" + StringHelper.PrepareAsSqlValue(fromCardCode) + "' AND T0.CardCode <= N'" + StringHelper.PrepareAsSqlValue(toCardCode) + "'";
                if (!ignoreProperties)
                {
                    queryCmd += AddPropertiesToSqlString(properties, andOr);
                }
            }

            // Picking only customers
            queryCmd += " AND T0.CardType = 'C' ";

            // .... GroupCode
            if (bpGroupCode != null)
            {
                // A null group code adds no group filter.
                queryCmd += " AND T0.GroupCode ='" + bpGroupCode.Value + "' ";
            }

            // ... Skip business partners with zero balance
            if (!includeZeroBalanceBusinessPartners)
            {
                queryCmd += " AND T0.Balance <> 0 ";
            }
            return queryCmd;
        }

        /// <summary>
        /// Position i of properties (zero-based) maps to column QryGroup(i+1). When no character is
        /// Y it returns an empty string, so the fixed trim below always has an operator to remove.
        /// properties must be non-null whenever this is called.
        /// </summary>
        private static string AddPropertiesToSqlString(string properties, string andOr)
        {

            if (properties.IndexOf('Y') < 0)
                return string.Empty;

            // Adding properties
            // Choice whether to use AND or OR
            string condition = " AND ";
            // Only the exact value A selects AND; any other value, including null, gives OR.
            string andOrCondition = andOr == "A" ? "AND" : "OR";
            if (andOrCondition == "OR")
                condition += " (";

            // Add each property
            for (int i = 0; i < properties.Length; i++)
            {
                if (properties[i] == 'Y')
                {
                    // With properties NYNY and A, the loop builds AND T0.QryGroup2 = 'Y' AND
                    // T0.QryGroup4 = 'Y' AND, and the trim drops the last AND. With OR, the same
                    // input becomes AND ( T0.QryGroup2 = 'Y' OR T0.QryGroup4 = 'Y' ).
                    condition += string.Format("T0.QryGroup{0} = '{1}' {2} ", i + 1, properties[i], andOrCondition);
                }
            }
            // Remove the trailing operator
            condition = andOrCondition == "AND" ? condition.Substring(0, condition.Length - 4) : condition.Substring(0, condition.Length - 3);

            // Close paranthesis
            if (andOrCondition == "OR")
                condition += ") ";

            return condition;
        }
        #endregion

        /// <summary>
        /// Does nothing when the flag is false; otherwise accountBalanceData is updated for the
        /// given partner.
        /// </summary>
        public static void HandelBankInIntegration(bool useBankInIntegration, AccountBalanceData accountBalanceData, BusinessPartnerModel bpModel)
        {
            if (useBankInIntegration)
            {
                BankInIntegrationController.UpdateBankInInformation(accountBalanceData, bpModel);
            }
        }
    }
}
