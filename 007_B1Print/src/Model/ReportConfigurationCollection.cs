/*
 * A dictionary of report configurations keyed by an int. Its helpers filter by the configuration's
 * form type, comparing with the invariant culture upper case so that letter case does not matter.
 * The single-result lookups return the first match in dictionary enumeration order, or null when
 * nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
namespace B1Print.Model
{
    public class ReportConfigurationCollection : Dictionary<int, ReportConfiguration>
    {
        /// <summary>
        /// Returns the distinct form types in enumeration order. The Where check reads the list
        /// being filled during the loop, so types A, B, A yield [A, B].
        /// </summary>
        public string[] GetFormTypesUsedInCollection()
        {
            var formTypesInUse = new List<string>();
            foreach (var formType in this.Select(configuration => configuration.Value.Type.FormType).Where(formType => !formTypesInUse.Contains(formType)))
            {
                formTypesInUse.Add(formType);
            }
            return formTypesInUse.ToArray();
        }
        /// <summary>
        /// The result reuses the original keys and is empty when no configuration matches.
        /// </summary>
        public ReportConfigurationCollection GetConfigurationsFromFormType(string formType)
        {
            var configurations = new ReportConfigurationCollection();
            foreach (var reportConfiguration in this.Where(reportConfiguration => reportConfiguration.Value.Type.FormType.ToUpperInvariant() == formType.ToUpperInvariant()))
            {
                configurations.Add(reportConfiguration.Key, reportConfiguration.Value);
            }
            return configurations;
        }
        /// <summary>
        /// When several configurations of the form type are marked Default, the first one
        /// enumerated is returned.
        /// </summary>
        public ReportConfiguration GetDefault(string formType)
        {
            foreach (var reportConfiguration in this)
            {
                if (reportConfiguration.Value.Type.FormType.ToUpperInvariant() == formType.ToUpperInvariant() && reportConfiguration.Value.Default)
                    return reportConfiguration.Value;
            }
            return null;
        }
        public ReportConfiguration GetFirst(string formType)
        {
            foreach (var reportConfiguration in this)
            {
                if (reportConfiguration.Value.Type.FormType.ToUpperInvariant() == formType.ToUpperInvariant())
                    return reportConfiguration.Value;
            }
            return null;
        }
        /// <summary>
        /// Matches the configuration's own DocEntry property, not the dictionary key.
        /// </summary>
        public ReportConfiguration GetByDocEntry(int docEntry)
        {
            foreach (var reportConfiguration in this)
            {
                if (reportConfiguration.Value.DocEntry == docEntry)
                    return reportConfiguration.Value;
            }
            return null;
        }
    }
}
