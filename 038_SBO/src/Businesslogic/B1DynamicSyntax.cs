/*
 * Finds and resolves placeholders used for dynamic form behaviour. Item placeholders
 * $[$item.col.type] and $[$item.col.type.row] become ItemMatch records. Datasource placeholders
 * $[table.field] and $[table.field.type] become DatasourceMatch records. Both record types keep
 * the whole matched text for later substitution, and GetUsedReplaceType maps their type part to a
 * ReplaceType. A string starting with "SQL:" is run as a query through B1Recordset and replaced by
 * its result. GetTypeOfField derives a ReplaceType from a column's database type. SpecialKeywords
 * swaps fixed placeholders such as $[USER] for values from the UI application, the DI company,
 * company paths or caller arguments.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using System.Text;
using SAPbouiCOM;
using Application = SAPbouiCOM.Application;


namespace SBO.Businesslogic
{
    /// <summary>
    /// Represents an item matched by search pattern for replacement.
    /// </summary>
    public class ItemMatch
    {
        /// <summary>
        /// Initializes instance of ItemMatch.
        /// </summary>
        /// <param name="originalPattern">Pattern that was found in the text which needs to be replaced.</param>
        /// <param name="itemUid">Item Uid of the item that needs the pattern replacement.</param>
        /// <param name="columnUid">Column of the matrix for which the click event is triggered.</param>
        /// <param name="replaceType">Defines how the replace item should behave after replacement on the form.</param>
        /// <param name="rowUid">Uid of the item represented by the pattern.</param>
        public ItemMatch(string originalPattern, string itemUid, string columnUid, ReplaceType replaceType, string rowUid)
        {
            // The values are stored as given. The regex helpers pass an uppercased row and leave
            // the item, column and original text exactly as matched.
            OriginalPattern = originalPattern;
            ItemUid = itemUid;
            ColumnUid = columnUid;
            ReplaceType = replaceType;
            RowUid = rowUid;
        }

        /// <summary>
        /// The whole matched placeholder, e.g. "$[$38.1.NUMBER]", kept so the caller can replace
        /// exactly that text in the source string.
        /// </summary>
        public string OriginalPattern { get; private set; }
        public string ItemUid { get; private set; }
        public string ColumnUid { get; private set; }
        public ReplaceType ReplaceType { get; private set; }
        /// <summary>
        /// Empty for the three-part syntax, because ItemSyntaxPattern ends with an empty row group;
        /// for "$[$38.1.NUMBER.2]" it is "2".
        /// </summary>
        public string RowUid { get; private set; }
    }

    /// <summary>
    /// Represents a datasource table / field which attributes needs to be filled from the result of a sql query
    /// </summary>
    public class DatasourceMatch
    {
        /// <summary>
        /// Initializes instance of DatasourceMatch.
        /// </summary>
        /// <param name="fieldUid">Name of the field that needs to be set</param>
        /// <param name="tableUid">Name of the db table where the field resides</param>
        /// <param name="originalPattern">Entire match of the regular expression</param>
        /// <param name="replaceType">Defines how the replace item should behave after replacement on the form.</param>
        public DatasourceMatch(string fieldUid, string tableUid, string originalPattern, ReplaceType replaceType)
        {
            FieldUid = fieldUid;
            TableUid = tableUid;
            OriginalPattern = originalPattern;
            ReplaceType = replaceType;
        }

        public string FieldUid { get; private set; }
        public string TableUid { get; private set; }
        public string OriginalPattern { get; private set; }
        /// <summary>
        /// Unknown for the two-part $[table.field] syntax, whose type group is always empty.
        /// </summary>
        public ReplaceType ReplaceType { get; private set; }
    }

    /// <summary>
    /// Provides final parsing and find/replace API for Regular Expressions that are used for the dynamic Form behaviour
    /// </summary>
    public static class B1DynamicSyntax
    {
        #region Patterns
        /// <summary>
        /// Four-part item syntax $[$item.col.type.row]. In each group the leading '.' accepts any
        /// single character, followed by letters, digits or underscores, and the row part also
        /// accepts '-'.
        /// </summary>
        private const string ItemSyntaxPatternExtended = @"\$\[\$(?<item>.[a-zA-Z0-9_]*)\.(?<col>.[a-zA-Z0-9_]*)\.(?<type>.[a-zA-Z0-9_]*)\.(?<row>.[a-zA-Z0-9_-]*)]";
        /// <summary>
        /// Three-part item syntax. The trailing empty row group lets the shared projection read
        /// Groups["row"] and get an empty string.
        /// </summary>
        private const string ItemSyntaxPattern = @"\$\[\$(?<item>.[a-zA-Z0-9_]*)\.(?<col>.[a-zA-Z0-9_]*)\.(?<type>.[a-zA-Z0-9_]*)\](?<row>)";
        /// <summary>
        /// [^$] keeps the table part from starting with '$', so the three-part item syntax
        /// $[$item.col.type] is not read as a datasource placeholder.
        /// </summary>
        private const string DatasourceSyntaxPatternExtended = @"\$\[(?<table>[^$][a-zA-Z0-9_]*)\.(?<field>.[a-zA-Z0-9_]*)\.(?<type>.[a-zA-Z0-9_]*)\]";
        /// <summary>
        /// Two-part datasource syntax; the empty type group yields "" and thus ReplaceType.Unknown.
        /// </summary>
        private const string DatasourceSyntaxPattern = @"\$\[(?<table>.[a-zA-Z0-9_]*)\.(?<field>.[a-zA-Z0-9_]*)\](?<type>)";
        /// <summary>
        /// Four characters long. HandleSpecialSqlReplacement strips the prefix with Substring(4),
        /// so the two must change together.
        /// </summary>
        private const string SqlPrefixKeyword = @"SQL:";
        #endregion

        /// <summary>
        /// Runs the three-part pattern first and the four-part pattern second, then concatenates
        /// the results, so three-part matches precede four-part ones. Input without placeholders
        /// gives an empty list, and a null input makes Regex.Matches throw ArgumentNullException.
        /// </summary>
        public static List<ItemMatch> GetItemPatternMatches(string input)
        {
            var matches = new List<ItemMatch>();

            matches.AddRange(GetItemPatternMatches(input, ItemSyntaxPattern));
            matches.AddRange(GetItemPatternMatches(input, ItemSyntaxPatternExtended));

            return matches;
        }

        /// <summary>
        /// Builds a case-insensitive Regex for the pattern on each call and projects every match
        /// into an ItemMatch, uppercasing the type before mapping it. Example: "$[$38.1.NUMBER]"
        /// gives item "38", column "1", ReplaceType.Number and row "".
        /// </summary>
        private static IEnumerable<ItemMatch> GetItemPatternMatches(string input, string pattern)
        {
            var regex = new Regex(pattern, RegexOptions.IgnoreCase);
            MatchCollection matches = regex.Matches(input);


            return matches.Cast<Match>().Select(match => new ItemMatch(
                                                             match.Value,
                                                             match.Groups["item"].Value,
                                                             match.Groups["col"].Value,
                                                             GetUsedReplaceType(match.Groups["type"].Value.ToUpperInvariant()),
                                                             match.Groups["row"].Value.ToUpperInvariant())).ToList();
        }

        /// <summary>
        /// Uses the same two-pass scheme as GetItemPatternMatches: two-part $[table.field] matches
        /// come first, then three-part $[table.field.type] matches.
        /// </summary>
        public static List<DatasourceMatch> GetDatasourceMatches(string input)
        {
            var matches = new List<DatasourceMatch>();

            matches.AddRange(GetDatasourceMatches(input, DatasourceSyntaxPattern));
            matches.AddRange(GetDatasourceMatches(input, DatasourceSyntaxPatternExtended));

            return matches;
        }

        /// <summary>
        /// Example: "$[TBL.FLD.DATE]" gives table "TBL", field "FLD" and ReplaceType.Date, while
        /// "$[TBL.FLD]" gives ReplaceType.Unknown. The constructor takes field before table.
        /// </summary>
        private static IEnumerable<DatasourceMatch> GetDatasourceMatches(string input, string pattern)
        {
            var regex = new Regex(pattern, RegexOptions.IgnoreCase);
            MatchCollection matches = regex.Matches(input);

            return matches.Cast<Match>().Select(match => new DatasourceMatch(
                                                              match.Groups["field"].Value,
                                                              match.Groups["table"].Value,
                                                              match.Value,
                                                              GetUsedReplaceType(match.Groups["type"].Value.ToUpperInvariant()))).ToList();
        }

        /// <summary>
        /// Determines what type of text replacement is needed.
        /// </summary>
        /// <param name="matchedType">Type string that matched dynamic behaviour Regex.</param>
        /// <returns>Type dependand on the received string.</returns>
        private static ReplaceType GetUsedReplaceType(string matchedType)
        {
            // An empty string means the syntax had no type part and gives Unknown. Any text other
            // than CURRENCY, NUMBER or DATE, e.g. "TEXT", falls to String. Uppercasing here keeps
            // the comparison case-insensitive for any caller.
            switch (matchedType.ToUpperInvariant())
            {
                case ("") :
                    return ReplaceType.Unknown;
                case ("CURRENCY"):
                    return ReplaceType.Currency;
                case ("NUMBER"):
                    return ReplaceType.Number;
                case ("DATE"):
                    return ReplaceType.Date;
                default:
                    return ReplaceType.String;
            }
        }

        /// <summary>
        /// If the sql query is used as input.
        /// </summary>
        /// <param name="input">Received query.</param>
        public static string HandleSpecialSqlReplacement(string input)
        {
            // Input without the prefix is returned unchanged. For "SQL:SELECT ..." the text after
            // the prefix is executed, and the string returned by GetStringValueFromSQL replaces
            // the whole input.
            if(IsSqlPrefixed(input))
            {
                // Substring(4) removes exactly the prefix. Because IsSqlPrefixed compares in upper
                // case, a lowercase "sql:" is stripped too.
                input = SBO.DI.B1Recordset.GetStringValueFromSQL(input.Substring(4));
            }
            return input;
        }

        /// <summary>
        /// Detemines if the input parameter is prefixed with SQL string.
        /// </summary>
        /// <param name="input">String that will be checked.</param>
        /// <returns>True if the string is prefixed with SQL, otherwise false.</returns>
        public static bool IsSqlPrefixed(string input)
        {
            // Uppercasing makes the check case-insensitive, so "sql:" also counts. A null input
            // throws NullReferenceException here.
            return input.ToUpperInvariant().StartsWith(SqlPrefixKeyword);
        }

        /// <summary>
        /// Looks up the column's data type in information_schema.columns by table and column name,
        /// then maps it to a ReplaceType. The query is one batch that declares and sets two
        /// variables before the SELECT.
        /// </summary>
        public static ReplaceType GetTypeOfField(string table, string field)
        {
            // The datatype of the destination row will be retrieved from the database
            var sb = new StringBuilder();
            sb.AppendFormat("DECLARE @table AS VARCHAR(100); ");
            sb.AppendFormat("DECLARE @field AS VARCHAR(100); ");
            // Single quotes are doubled so the name stays inside the SQL string literal. A null
            // name is formatted as an empty string, giving SET @table = ''.
            sb.AppendFormat("SET @table = '{0}' ", table == null ? null : table.Replace("'", "''"));
            sb.AppendFormat("SET @field = '{0}' ", field == null ? null : field.Replace("'", "''"));
            sb.AppendFormat("SELECT ");
            sb.AppendFormat("data_type ");
            sb.AppendFormat("FROM information_schema.columns ");
            sb.AppendFormat("WHERE table_name = @table ");
            sb.AppendFormat("AND column_name = @field ");

            string datatype = SBO.DI.B1Recordset.GetStringValueFromSQL(sb.ToString());

            // The returned type name is uppercased, so "nvarchar" matches "NVARCHAR". Types not
            // listed, such as decimal, fall to Unknown.
            switch (datatype.ToUpperInvariant())
            {

                case ("CHAR"):
                case ("NTEXT"):
                case ("NVARCHAR"):
                    return ReplaceType.String;
                case ("INT"):
                case ("SMALLINT"):
                case ("NUMERIC"):
                    return ReplaceType.Number;
                case ("DATETIME"):
                    return ReplaceType.Date;
                default:
                    return ReplaceType.Unknown;
            }
        }

        /// <summary>
        /// A struct used only as a container for static replacement helpers. Each helper checks for
        /// its placeholder with IsMatch before calling Replace, so the replacement value, which may
        /// need a UI or DI call, is read only when the placeholder is present. Both calls use
        /// IgnoreCase, so $[user] is replaced like $[USER], and every occurrence is replaced. Input
        /// without the placeholder comes back unchanged.
        /// </summary>
        public struct SpecialKeywords
        {
            /// <summary>
            /// The value is the Title of the form info that ResourceData returns for formType.
            /// </summary>
            public static string ReplaceObjectName(string formType, string input)
            {
                if (Regex.IsMatch(input, @"\$\[OBJECTNAME\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[OBJECTNAME\]", SBO.UI.Connection.SboApplication.ResourceData.GetFormInfo(formType).Title, RegexOptions.IgnoreCase);
                return input;
            }
            /// <summary>
            /// Delegates to TranslationHelper, which treats a null langCode as code 3 and returns a
            /// fallback text for an unknown code or form type.
            /// </summary>
            public static string ReplaceObjectNameForBusinessPartnerLanguage(string formType, string input, int? langCode)
            {
                if (Regex.IsMatch(input, @"\$\[OBJECTNAME_BP\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[OBJECTNAME_BP\]", TranslationHelper.GetObjectNameFromFormTypeAndLangCode(formType, langCode), RegexOptions.IgnoreCase);
                return input;
            }

            /// <summary>
            /// Inserts the current user's InternalKey as text, not the user name; $[USERNAME]
            /// handles the name.
            /// </summary>
            public static string ReplaceUser(string input)
            {
                if (Regex.IsMatch(input, @"\$\[USER\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[USER\]", SBO.Enviroment.UserInformation.CurrentUser.InternalKey.ToString(), RegexOptions.IgnoreCase);
                return input;
            }
            public static string ReplacePeriod(string input)
            {
                if (Regex.IsMatch(input, @"\$\[PERIOD\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[PERIOD\]", SBO.UI.Connection.SboApplication.Company.CurrentPeriod.ToString(), RegexOptions.IgnoreCase);
                return input;
            }
            public static string ReplaceUserName(string input)
            {
                if (Regex.IsMatch(input, @"\$\[USERNAME\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[USERNAME\]", SBO.DI.Connection.SboCompany.UserName, RegexOptions.IgnoreCase);
                return input;
            }
            public static string ReplaceDatabaseName(string input)
            {
                if (Regex.IsMatch(input, @"\$\[DATABASENAME\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[DATABASENAME\]", SBO.DI.Connection.SboCompany.CompanyDB, RegexOptions.IgnoreCase);
                return input;
            }
            public static string ReplaceLocalization(string input)
            {
                if (Regex.IsMatch(input, @"\$\[LOCALIZATION\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[LOCALIZATION\]", SBO.UI.Connection.SboApplication.Company.Localization, RegexOptions.IgnoreCase);
                return input;
            }
            public static string ReplaceCompanyName(string input)
            {
                if (Regex.IsMatch(input, @"\$\[COMPANYNAME\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[COMPANYNAME\]", SBO.DI.Connection.SboCompany.CompanyName, RegexOptions.IgnoreCase);
                return input;
            }
            public static string ReplaceServerName(string input)
            {
                if (Regex.IsMatch(input, @"\$\[SERVERNAME\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[SERVERNAME\]", SBO.DI.Connection.SboCompany.Server, RegexOptions.IgnoreCase);
                return input;
            }
            /// <summary>
            /// ServerDate here and ServerTime below are inserted as the strings the UI company
            /// object returns, without reformatting.
            /// </summary>
            public static string ReplaceServerDate(string input)
            {
                if (Regex.IsMatch(input, @"\$\[SERVERDATE\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[SERVERDATE\]", SBO.UI.Connection.SboApplication.Company.ServerDate, RegexOptions.IgnoreCase);
                return input;
            }
            public static string ReplaceServerTime(string input)
            {
                if (Regex.IsMatch(input, @"\$\[SERVERTIME\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[SERVERTIME\]", SBO.UI.Connection.SboApplication.Company.ServerTime, RegexOptions.IgnoreCase);
                return input;
            }
            public static string ReplaceSystemId(string input)
            {
                if (Regex.IsMatch(input, @"\$\[SYSTEMID\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[SYSTEMID\]", SBO.UI.Connection.SboApplication.Company.SystemId, RegexOptions.IgnoreCase);
                return input;
            }
            public static string ReplaceInstallationId(string input)
            {
                if (Regex.IsMatch(input, @"\$\[INSTALLATIONID\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[INSTALLATIONID\]", SBO.UI.Connection.SboApplication.Company.InstallationId, RegexOptions.IgnoreCase);
                return input;
            }
            /// <summary>
            /// Each folder helper calls B1CompanyInfo.GetCompanyInfo() and inserts one entry of its
            /// Paths.
            /// </summary>
            public static string ReplaceAttactmentFolder(string input)
            {
                if (Regex.IsMatch(input, @"\$\[ATTACHMENT_FOLDER\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[ATTACHMENT_FOLDER\]", B1CompanyInfo.GetCompanyInfo().Paths.Attachments, RegexOptions.IgnoreCase);
                return input;
            }
            public static string ReplaceWordFolder(string input)
            {
                if (Regex.IsMatch(input, @"\$\[WORD_FOLDER\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[WORD_FOLDER\]", B1CompanyInfo.GetCompanyInfo().Paths.Word, RegexOptions.IgnoreCase);
                return input;
            }
            public static string ReplaceBitmapFolder(string input)
            {
                if (Regex.IsMatch(input, @"\$\[BITMAP_FOLDER\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[BITMAP_FOLDER\]", B1CompanyInfo.GetCompanyInfo().Paths.Bitmap, RegexOptions.IgnoreCase);
                return input;
            }
            public static string ReplaceExcelFolder(string input)
            {
                if (Regex.IsMatch(input, @"\$\[EXCEL_FOLDER\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[EXCEL_FOLDER\]", B1CompanyInfo.GetCompanyInfo().Paths.Excel, RegexOptions.IgnoreCase);
                return input;
            }
            public static string ReplaceExtensionFolder(string input)
            {
                if (Regex.IsMatch(input, @"\$\[EXTENSION_FOLDER\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[EXTENSION_FOLDER\]", B1CompanyInfo.GetCompanyInfo().Paths.Extension, RegexOptions.IgnoreCase);
                return input;
            }
            public static string ReplaceXmlFolder(string input)
            {
                if (Regex.IsMatch(input, @"\$\[XML_FOLDER\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[XML_FOLDER\]", B1CompanyInfo.GetCompanyInfo().Paths.Xml, RegexOptions.IgnoreCase);
                return input;
            }
            /// <summary>
            /// The row is inserted as its decimal text, e.g. row 3 gives "3".
            /// </summary>
            public static string ReplaceRow(string input, int row)
            {
                if (Regex.IsMatch(input, @"\$\[ROW\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[ROW\]", row.ToString(), RegexOptions.IgnoreCase);
                return input;
            }
            /// <summary>
            /// In this helper and ReplaceCurrentLanguage the value argument comes before the input,
            /// unlike the other helpers.
            /// </summary>
            public static string ReplaceCurrentPanelevel(int currentPanelevel, string input)
            {
                if (Regex.IsMatch(input, @"\$\[CURRENT_PANE\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[CURRENT_PANE\]", currentPanelevel.ToString(), RegexOptions.IgnoreCase);
                return input;
            }
            /// <summary>
            /// Inserts the numeric value of the BoLanguages enum, not its name.
            /// </summary>
            public static string ReplaceCurrentLanguage(BoLanguages currentLanguage, string input)
            {
                if (Regex.IsMatch(input, @"\$\[CURRENT_LANGUAGE\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[CURRENT_LANGUAGE\]", Convert.ToInt32(currentLanguage).ToString(), RegexOptions.IgnoreCase);
                return input;
            }
        }

    }
}
