/*
 * Loads, caches, validates and saves keyword configurations stored in the BOY_95_KEYS user table.
 * All rows are read once into a static list, and GetKeywords and GetFavoriteKeywords filter that
 * list by root type. Every write or delete reloads the list from the database. Validate checks a
 * whole list before saving and gathers messages plus the accepted keywords in a
 * KeywordValidationResult. GetTypeFromKeyword parses keys of the form keyword-objecttype against
 * the cached keywords to find a keyword type and an object type string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using B1DocumentManager.LRF;
using B1DocumentManager.Model;
using SBO.QuariFen.LRF;
using SBO.DataAccess;
using SBO.DI;

namespace B1DocumentManager.Control
{
    public static class KeywordController
    {
        /// <summary>
        /// Separates keyword from object type in the keys GetTypeFromKeyword parses, which is why
        /// Validate rejects '-' inside a keyword.
        /// </summary>
        public const string DocumentKeywordSplitter = "-";
        /// <summary>
        /// Holds every row of the table for all root types. It is null until the first GetKeywords
        /// call and replaced by each Refresh.
        /// </summary>
        private static List<KeywordConfiguration> _cachedKeywordConfiguration;

        public static Dictionary<string, string> GetValidKeywordTypes()
        {
            // Keys are the enum value written as a decimal string, the same form Validate uses to
            // look up a type's display text. The first entry maps an empty key to an empty text.
            var dict = new Dictionary<string, string>
            {
                {String.Empty, String.Empty},
                {((int) KeywordType.ProfitCenter).ToString(), SboTranslation.ProfitCenter},
                {((int) KeywordType.Project).ToString(), SboTranslation.Project},
                {((int) KeywordType.Custom).ToString(), SboTranslation.Custom},
                {((int) KeywordType.Document).ToString(), SboTranslation.Document},
                {((int) KeywordType.SalesOpportunity).ToString(), SboTranslation.SalesOpportunity},
                {((int) KeywordType.JournalEntry).ToString(), Translation.JournalEntry},
                {((int) KeywordType.ProductionOrder).ToString(), SboTranslation.ProductionOrder},
                {((int) KeywordType.ServiceCall).ToString(), SboTranslation.ServiceCall},
                {((int) KeywordType.PaymentIn).ToString(), SboTranslation.IncomingPayment},
                {((int) KeywordType.PaymentOut).ToString(), SboTranslation.OutgoingPayment}
            };
            return dict;
        }

        public static List<KeywordConfiguration> GetKeywords(RootType rootType, bool includeFavorites = true)
        {
            if (_cachedKeywordConfiguration == null)
                _cachedKeywordConfiguration = GetFromDatabase();
            // ToList returns a new list, so callers can change it without touching the cache. With
            // includeFavorites false, favorite keywords are left out.
            return _cachedKeywordConfiguration.Where(configuration => configuration.Root == rootType && (includeFavorites || !configuration.Favorite)).ToList();
        }

        private static List<KeywordConfiguration> GetFromDatabase()
        {
            var keywordList = new List<KeywordConfiguration>();
            var sqlString = GetSqlForKeywords();
            var dataLayerReader = DataLayer.GetRecords(sqlString);
            // The finally block closes the reader even when reading or casting a row throws.
            try
            {
                foreach (var row in dataLayerReader.Rows)
                {
                    var keyword = row.GetValueAsString("U_BOY_KEYWORD");
                    var desccription = row.GetValueAsString("U_BOY_DESC");
                    var type = (KeywordType) row.GetValueAsInteger("U_BOY_KEYTYPE");
                    var defaultValue = row.GetValueAsString("U_BOY_DEF_VAL");
                    var validValues = row.GetValueAsString("U_BOY_V_VAL");
                    var code = row.GetValueAsString("Code");
                    var root = (RootType) row.GetValueAsInteger("U_BOY_ROOT");
                    // Only the exact text Y counts as favorite; any other value, empty included,
                    // gives false.
                    var favorite = (row.GetValueAsString("U_BOY_FAV") == "Y");
                    var keywordConfiguration = new KeywordConfiguration(keyword, desccription, type, defaultValue,
                        validValues, code, root, favorite);
                    keywordList.Add(keywordConfiguration);
                }
            }
            finally
            {
                dataLayerReader.Close();
            }
            return keywordList;
        }

        public static List<KeywordConfiguration> GetFavoriteKeywords(RootType rootType)
        {
            var list = GetKeywords(rootType);
            // GetKeywords is called with includeFavorites left at true, so the list filtered here
            // holds every keyword of the root.
            list = list.FindAll(configuration => configuration.Favorite);
            return list;
        }

        private static string GetSqlForKeywords()
        {
            var sb = new StringBuilder();
            sb.AppendFormat("SELECT Code,");
            sb.AppendFormat(" U_{0},", "BOY_DEF_VAL");
            sb.AppendFormat(" U_{0},", "BOY_DESC");
            sb.AppendFormat(" U_{0},", "BOY_KEYWORD");
            sb.AppendFormat(" U_{0},", "BOY_KEYTYPE");
            sb.AppendFormat(" U_{0},", "BOY_ROOT");
            sb.AppendFormat(" U_{0},", "BOY_FAV");
            sb.AppendFormat(" U_{0}", "BOY_V_VAL");
            // There is no WHERE clause, so rows of every root type are loaded and GetKeywords
            // filters by root in memory.
            sb.AppendFormat(" FROM [@{0}] ", "BOY_95_KEYS");
            return sb.ToString();
        }

        /// <summary>
        /// Writes each configuration in turn. An empty Code adds a new row with a generated code;
        /// otherwise the row with that code is loaded and overwritten. A failed load, update or add
        /// throws with the last error text, and rows written before the failure stay written. The
        /// cache is reloaded after every row.
        /// </summary>
        public static void UpdateKeywordConfigurations(IEnumerable<KeywordConfiguration> configurations)
        {
            var table = new B1UserTable("BOY_95_KEYS");

            foreach (var configuration in configurations)
            {
                var exists = false;
                if (!String.IsNullOrEmpty(configuration.Code))
                {
                    // A non-empty code must already exist in the table; a code that isn't found
                    // throws instead of adding a row.
                    if(!table.GetByKey(configuration.Code)) throw new Exception(GetLastError.ErrorNumberAndDescription);
                    exists = true;
                }
                table["U_BOY_DEF_VAL"].ValueAsString = configuration.DefaultValue;
                table["U_BOY_DESC"].ValueAsString = configuration.Description;
                table["U_BOY_KEYWORD"].ValueAsString = configuration.Keyword;
                table["U_BOY_KEYTYPE"].ValueAsInteger = (int) configuration.Type;
                // Root is written as the text of its integer value, while GetFromDatabase reads it
                // back as an integer.
                table["U_BOY_ROOT"].ValueAsString = ((int) configuration.Root).ToString();
                table["U_BOY_V_VAL"].ValueAsString = configuration.ValidValues;
                table["U_BOY_FAV"].ValueAsBool = configuration.Favorite;
                if (exists)
                {
                    if (!table.Update()) throw new Exception(GetLastError.ErrorNumberAndDescription);
                }

                else
                {
                    if (!table.AddWithAutoCode(true))
                        throw new Exception(GetLastError.ErrorNumberAndDescription);
                }
                Refresh();
            }
        }

        private static void Refresh()
        {
            _cachedKeywordConfiguration = GetFromDatabase();
        }

        /// <summary>
        /// A code with no matching row is ignored, and the cache is still reloaded.
        /// </summary>
        public static void DeleteKeyword(string code)
        {
            var table = new B1UserTable("BOY_95_KEYS");
            if (table.GetByKey(code))
                table.Remove();
            GC.Collect();
            Refresh();
        }

        /// <summary>
        /// Builds one result holding error messages and, in Keywords, the configurations that
        /// passed. A duplicate keyword is reported, but checking goes on. More than two favorites
        /// skips every per-row check, so Keywords stays empty.
        /// </summary>
        public static KeywordValidationResult Validate(List<KeywordConfiguration> keywordConfigurations)
        {
            // '-' is refused because GetTypeFromKeyword splits keys on it.
            var illegalChars = new[] {@"\", "/", ":", "*", "?", '"'.ToString(), "<", ">", "|", "-", "_"};

            var result = new KeywordValidationResult();
            if (KeywordsAreNotUnique(keywordConfigurations))
                result.AddErrorMessage(Translation.AKeywordIsUsedMoreThanOnce);
            if (ListHasTooManyFavorites(keywordConfigurations))
                result.AddErrorMessage(Translation.YouCanOnlySelectTwoFavorites);
            else
            {
                foreach (var configuration in keywordConfigurations)
                {
                    // The checks form an else-if chain, so each configuration gets at most one
                    // kind of message: missing description, repeated type or illegal characters. A
                    // row with an empty keyword and no repeated type gets no message and is not
                    // added to Keywords.
                    if (!String.IsNullOrEmpty(configuration.Keyword) && String.IsNullOrEmpty(configuration.Description))
                    {
                        result.AddErrorMessage(String.Format(Translation.KeywordIsMissingDescription,
                            configuration.Keyword));
                    }
                    else if (result.Keywords.Find(KeywordConfiguration.Find(configuration.Type)) != null)
                    {
                        // Find searches only configurations already accepted into Keywords and
                        // never matches Custom or Document, so those two types may repeat.
                        // Example: with two Project rows, the first is accepted and the second
                        // reaches here and reports the Project display text.
                        var dict = GetValidKeywordTypes();
                        var keywordType = dict[((int) configuration.Type).ToString()];
                        result.AddErrorMessage(String.Format(Translation.KeywordTypeIsUsedMoreThanOnce, keywordType));
                    }
                    else if(!String.IsNullOrEmpty(configuration.Keyword))
                    {
                        var isInvalidKeyword = false;
                        // Each illegal character found adds its own message, so a keyword
                        // containing two of them gets two messages.
                        foreach (var illegalChar in illegalChars.Where(c => configuration.Keyword.Contains(c)))
                        {
                            result.AddErrorMessage(String.Format(Translation.KeywordContainsIllegalCharacter, configuration.Keyword, illegalChar));
                            isInvalidKeyword = true;
                        }
                        if (!isInvalidKeyword)
                        {
                            result.Keywords.Add(configuration);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Equals compares Keyword only, and every entry matches itself, so a count above one means
        /// another entry has the same keyword. Two entries whose keywords are both null, or both
        /// empty, also count as equal.
        /// </summary>
        private static bool KeywordsAreNotUnique(List<KeywordConfiguration> configurations)
        {
            var result = false;
            foreach (var configuration in configurations)
            {
                var configuration1 = configuration;
                result = configurations.FindAll(conf => conf.Equals(configuration1)).Count > 1;
                if (result) break;
            }
            return result;
        }

        private static bool ListHasTooManyFavorites(List<KeywordConfiguration> configurations)
        {
            // Two favorites pass; a third makes this true.
            return configurations.FindAll(conf => conf.Favorite).Count > 2;
        }

        /// <summary>
        /// Example: key PROJ-17 splits into PROJ and 17, so objectType starts as 17. If the first
        /// cached keyword of that root named PROJ has type Project, objectType becomes 63. For
        /// types without a case below, such as Custom or Document, 17 is kept. Parts after the
        /// second are ignored. The method returns that keyword's type, or null when no keyword
        /// matches, with objectType left as the split gave it.
        /// </summary>
        public static KeywordType? GetTypeFromKeyword(RootType rootType, string key, out string objectType)
        {
            var configurations = GetKeywords(rootType);
            objectType = string.Empty;
            var keyparts = key.Split(DocumentKeywordSplitter.ToCharArray());
            key = keyparts[0];
            if (keyparts.Length > 1)
                objectType = keyparts[1];
            foreach (var keyword in configurations.Where(keyword => keyword.Keyword == key))
            {
                switch (keyword.Type)
                {
                    case KeywordType.ProfitCenter:
                        objectType = "61";
                        break;
                    case KeywordType.Project:
                        objectType = "63";
                        break;
                    case KeywordType.SalesOpportunity:
                        objectType = "97";
                        break;
                    case KeywordType.JournalEntry:
                        objectType = "30";
                        break;
                    case KeywordType.ProductionOrder:
                        objectType = "202";
                        break;
                    case KeywordType.ServiceCall:
                        objectType = "191";
                        break;
                    case KeywordType.PaymentIn:
                        objectType = "24";
                        break;
                    case KeywordType.PaymentOut:
                        objectType = "46";
                        break;
                }
                return keyword.Type;
            }
            return null;
        }
    }
}
