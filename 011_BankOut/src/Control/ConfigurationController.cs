/*
 * Reads and updates the BOY_BANKOUT_CONFIG user table. In it each row is a bank-export
 * configuration keyed by Code, with a default flag U_BOY_DEF, an account U_BOY_ACCT and a bank
 * type U_BOY_TYPE. Every method runs a single SQL statement built by string concatenation or
 * formatting, and codes passed in go through EscapeSql first.
 */
using System;
using System.Collections.Generic;
using SBO.Businesslogic;
using SBO.DataAccess;

namespace BankOut.Control
{
    public static class ConfigurationController
    {
        private const string TableName = "BOY_BANKOUT_CONFIG";
        private const string FullTableName = "[@BOY_BANKOUT_CONFIG]";

        /// <summary>
        /// Sets the default flag to 'N' on every row except code. The row for code itself is left
        /// as it is.
        /// </summary>
        public static void UpdateDefault(string code)
        {
            DataLayer.ExecuteCommand(string.Format("UPDATE [@{0}] SET U_BOY_DEF='N' WHERE Code!='{1}'", TableName, EscapeSql(code)));
        }

        public static Dictionary<string, string> GetValidValues()
        {
            // Code is selected twice, so each row supplies the same value in both columns handed
            // to GenerateValidValues.
            return SBO.Businesslogic.ValidValuesHelper.Common.GenerateValidValues(new SBO.DI.B1Recordset("SELECT Code,Code FROM " + FullTableName));
        }

        public static bool IsThereAnyDefaultConfiguration()
        {
            return DataLayer.GetValueAsInteger("SELECT Count(*) FROM " + FullTableName + " WHERE U_BOY_DEF='Y'") != 0;
        }

        /// <summary>
        /// Returns the Code of a row whose flag is 'Y'. UpdateDefault is what sets the other rows
        /// to 'N'.
        /// </summary>
        public static string GetDefaultConfigurationCode()
        {
            return DataLayer.GetValueAsString(string.Format("SELECT Code FROM [@{0}] WHERE U_BOY_DEF = 'Y'", TableName));
        }

        public static string GetAccountFromConfiguration(string selectedConfiguration)
        {
            return DataLayer.GetValueAsString(string.Format("SELECT U_BOY_ACCT FROM [@{0}] WHERE Code='{1}'", TableName, EscapeSql(selectedConfiguration)));
        }

        public static string GetBankFromConfiguration(string defaultKonfiguration)
        {
            return DataLayer.GetValueAsString(string.Format("SELECT U_BOY_TYPE FROM [@{0}] WHERE Code = '{1}'", TableName, EscapeSql(defaultKonfiguration)));
        }

        /// <summary>
        /// Doubles each single quote so a value such as a'b becomes a''b inside the quoted SQL
        /// literal. Null passes through as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
