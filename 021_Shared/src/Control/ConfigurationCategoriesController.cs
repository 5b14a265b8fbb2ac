/*
 * Keeps a lazily loaded, process-wide list of configuration categories read from the database and
 * answers lookups against it. Refresh drops the list so that the next GetCategories call reads the
 * database again.
 */
using System.Collections.Generic;
using System.Linq;
using SBO.Businesslogic;
using SBO.DataAccess;

namespace Shared.Control
{
    public class ConfigurationCategoriesController
    {
        private static List<Model.ConfigurationCategory> _cachedConfigurations;
        internal static List<Model.ConfigurationCategory> GetCategories()
        {
            if (_cachedConfigurations == null)
            {
                _cachedConfigurations = GetFromDatabase();
            }
            return _cachedConfigurations;
        }

        internal static List<Model.ConfigurationCategory> GetFromDatabase()
        {
            var configurationCategories = DataLayer.ObjectGenerator<Model.ConfigurationCategory>.GetRecords();
            return configurationCategories;
        }

        internal static void Refresh()
        {
            _cachedConfigurations = null;
        }

        public static Dictionary<string, string> GetCategoriesAsValidValues()
        {
            // Codes become keys and names become values. Two categories with the same code would
            // make ToDictionary throw.
            var validValues = GetCategories().ToDictionary(category => category.Code, category => category.Name);

            // An empty key/value pair is passed to the helper by ref, so the helper can replace
            // the dictionary that is returned.
            ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("", ""), ref validValues);
            return validValues;
        }

        public static bool DoesCategoryWithCodeExist(string code)
        {
            return GetCategories().Any(x => x.Code == code);
        }
    }
}
