/*
 * Holds an in-memory list of multi-button configurations loaded from the database and answers
 * lookups against it. The list loads on first use and reloads only through Refresh, so lookups see
 * database changes only after a refresh; GetNextCode instead queries the table directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elderix.Utilities;
using FunctionButtons.Model;
using SBO.DataAccess;

namespace FunctionButtons.Control
{
    public static class MultiButtonController
    {
        private static List<MultiButtonConfiguration> _cachedMultiButtons;

        public static void Refresh()
        {
            _cachedMultiButtons = GetFromDatabase();
        }

        public static List<MultiButtonConfiguration> GetConfigurations()
        {
            // The first call queries the database; later calls return the same list until Refresh
            // replaces it.
            return _cachedMultiButtons ?? (_cachedMultiButtons = GetFromDatabase());
        }

        private static List<MultiButtonConfiguration> GetFromDatabase()
        {
            return DataLayer.ObjectGenerator<MultiButtonConfiguration>.GetRecords();
        }

        public static string GetNextCode(List<string> alreadyReservedCodes = null)
        {
            string whereClause = string.Empty;
            if (alreadyReservedCodes != null)
            {
                // Reserved codes also count as taken, so codes handed out but not yet saved are
                // skipped.
                whereClause = string.Format(
                    " OR @prefix + @counterPadded IN ({0}) ",
                    string.Join(",", alreadyReservedCodes.Select(x => string.Format("'{0}'", StringHelper.PrepareAsSqlValue(x))).ToArray()));
            }

            var sql = new SqlBuilder();
            sql.AppendFormat("DECLARE @counter AS INTEGER; ");
            sql.AppendFormat("DECLARE @counterPadded AS NVARCHAR(3); ");
            sql.AppendFormat("DECLARE @prefix AS NVARCHAR(3); ");
            sql.AppendFormat("SET @counter = 1; ");
            sql.AppendFormat("SET @counterPadded = '001'; ");
            sql.AppendFormat("SET @prefix = 'MB-'; ");
            // Counts up from MB-001 while the candidate is stored or reserved, e.g. MB-001 and
            // MB-002 stored and MB-003 reserved returns MB-004.
            sql.AppendFormat("WHILE (SELECT COUNT(*) FROM [@{0}] WHERE Code = @prefix + @counterPadded) >0 {1} ", "BOY_99_MBC", whereClause);
            sql.AppendFormat("BEGIN ");
            sql.AppendFormat("SET @counter = @counter+1; ");
            // Left-pads the counter to three digits, e.g. 12 becomes '00012' and then '012'.
            sql.AppendFormat("SET @counterPadded = (SELECT RIGHT('000'+CAST(@counter AS NVARCHAR(3)),3)) ");
            sql.AppendFormat("END ");
            sql.AppendFormat("SELECT @prefix + @counterPadded AS NewCode ");
            return DataLayer.GetValueAsString(sql.ToString());
        }

        public static Dictionary<string, string> GetValidValuesForMultiButton(string multiButtonCode)
        {
            var validValues = new Dictionary<string, string>();
            var button = GetConfigurations().FirstOrDefault(x => x.Code.ToUpperInvariant() == multiButtonCode.ToUpperInvariant());
            if (button != null)
            {
                // Keys join DocEntry and LineId, e.g. 5_2, and caption-less lines are left out; a
                // code matching nothing (compared ignoring case) yields an empty dictionary.
                validValues = button.Lines.Where(x => !string.IsNullOrEmpty(x.Caption))
                                          .ToDictionary(
                                                x => string.Format("{0}_{1}", button.DocEntry, x.LineId),
                                                y => y.Caption);
            }

            return validValues;
        }

        public static MultiButtonConfigurationLine GetMultiButtonLine(int docEntry, int lineId)
        {
            var button = GetConfigurations().FirstOrDefault(x => x.DocEntry == docEntry);
            // Null when no configuration has that DocEntry or it has no line with that LineId.
            return button != null ? button.Lines.FirstOrDefault(x => x.LineId == lineId) : null;
        }

        public static bool ExistMultiButton(string multiButton)
        {
            // A null name is not uppercased but compared as null, so it cannot equal any
            // uppercased code.
            var upperMultiButton = multiButton != null ? multiButton.ToUpperInvariant() : null;
            return GetConfigurations().Any(x => x.Code.ToUpperInvariant() == upperMultiButton);
        }
    }
}
