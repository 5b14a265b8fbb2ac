/*
 * Reads and updates rows of the [@BOY_BANK_CONFIG] user table, where each row is keyed by Code and
 * a row may carry U_BOY_DEF='Y' to mark it as the default. Each method runs one SQL statement
 * through DataLayer. Before the code value is placed inside N'...', it goes through
 * StringHelper.PrepareAsSqlValue. GetConfiguration turns a whole row into the Configuration object
 * that the file readers use.
 */
using System;
using BankIn.Model;
using Elderix.Utilities;
using SBO.DataAccess;

namespace BankIn.Control
{
    public static class ConfigurationController
    {
        /// <summary>
        /// Clears the default flag on every row except the given code. It does not set that row to
        /// 'Y' itself, so the kept row keeps whatever flag it had.
        /// </summary>
        public static void UpdateDefault(string code)
        {
            DataLayer.ExecuteCommand(string.Format("UPDATE [@{0}] SET U_{1}='N' WHERE Code!=N'{2}'", "BOY_BANK_CONFIG", "BOY_DEF", StringHelper.PrepareAsSqlValue(code)));
        }

        public static string GetAccountFromConfiguration(string code)
        {
            return DataLayer.GetValueAsString(string.Format("SELECT U_{0} FROM [@{1}] WHERE Code=N'{2}'", "BOY_ACCT", "BOY_BANK_CONFIG", StringHelper.PrepareAsSqlValue(code)));
        }

        public static string GetDefaultConfiguration()
        {
            return DataLayer.GetValueAsString(string.Format("SELECT Code FROM [@{0}] WHERE U_{1}='Y'", "BOY_BANK_CONFIG", "BOY_DEF"));
        }

        /// <summary>
        /// True when at least one row is flagged 'Y'; several flagged rows also give true.
        /// </summary>
        public static bool IsThereADefaultConfiguration()
        {
            return DataLayer.GetValueAsInteger(string.Format("SELECT Count(*) FROM [@{0}] WHERE U_{1}='Y'", "BOY_BANK_CONFIG", "BOY_DEF")) != 0;
        }

        public static Configuration GetConfiguration(string code)
        {
            var select = string.Format("SELECT * FROM [@{0}] WHERE Code = N'{1}'", "BOY_BANK_CONFIG", StringHelper.PrepareAsSqlValue(code));            
            var rs = DataLayer.GetRecord(select);
            try
            {
                // A missing code throws instead of returning null, so a caller always gets a
                // filled object.
                if (!rs.HasRow)
                {
                    throw new Exception(string.Format("Could not get configuration for code: {0}", code));
                }

                var file = rs.GetValueAsString("U_BOY_FILE");
                var cardCodeStart = rs.GetValueAsInteger("U_BOY_CCS");
                var cardCodeMinLength = rs.GetValueAsInteger("U_BOY_CCML");
                var invoiceStart = rs.GetValueAsInteger("U_BOY_INS");
                var invoiceMinLength = rs.GetValueAsInteger("U_BOY_INML");
                var type = rs.GetValueAsString("U_BOY_TYPE");

                // The constructor takes file and type first, then the four position settings in
                // the order card code start, card code length, invoice start, invoice length.
                return new Configuration(file, type, cardCodeStart, cardCodeMinLength, invoiceStart, invoiceMinLength);
            }
            finally
            {
                // Closing in finally releases the recordset on both the throw and the return path.
                rs.Close();
            }
        }
    }
}
