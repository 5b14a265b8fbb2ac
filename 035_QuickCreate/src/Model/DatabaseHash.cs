/*
 * Immutable record of a language identifier, database name and XML hash; these line up with the
 * language, database name and XML hash columns Module defines for BOY_23_QCXH.
 */
namespace QuickCreate.Model
{
    internal class DatabaseHash
    {
        public string LanguageIdentifier { get; private set; }
        public string DatabaseName { get; private set; }
        public string XmlHash { get; private set; }       

        public DatabaseHash(string languageIdentifier, string databaseName, string xmlHash)
        {
            LanguageIdentifier = languageIdentifier;
            DatabaseName = databaseName;
            XmlHash = xmlHash;
        }

    }
}
