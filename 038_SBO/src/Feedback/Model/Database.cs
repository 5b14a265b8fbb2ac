/*
 * Read-only record of one company database as collected for feedback: its names, localization,
 * list of add-ons and whether database information could be read.
 */
using System.Collections.Generic;
using SBO.QuariFen.Model;

namespace SBO.Feedback.Model
{
    internal class Database
    {
        internal string DatabaseName { get; private set; }
        internal string CompanyName { get; private set; }
        internal string Localization { get; private set; }
        internal List<string> Addons { get; private set; }
        internal bool DbInfoSet { get; private set; }

        public Database(string databaseName, string companyName, string localization, DatabaseInformationConnectionResult canConnect, List<string> add)
        {
            DatabaseName = databaseName;
            CompanyName = companyName;
            Localization = localization;
            Addons = add;
            // Only the CanConnect flag is kept from the connection result, so passing null throws
            // here.
            DbInfoSet = canConnect.CanConnect;
        }
    }
}
