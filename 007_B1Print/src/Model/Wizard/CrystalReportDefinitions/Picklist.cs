/*
 * Describes the fixed Crystal Report definition CR-D006: its display name, remarks text, report
 * file and two parameters. Every property returns constant or derived values, so any instance
 * describes the same report. Parameters builds a new list on each read, so a caller that changes
 * the list it gets does not affect later reads.
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;
namespace B1Print.Model.Wizard.CrystalReportDefinitions
{
    public class Picklist : ICrystalReportDefinition
    {
        public string Code
        {
            get { return "CR-D006"; }
        }
        public string Name
        {
            get { return "Picklist"; }
        }
        public string Remarks
        {
            // Built from Name, which gives "Crystal Report Definition for Picklist".
            get { return string.Format("Crystal Report Definition for {0}", Name); }
        }
        public string ReportFileName
        {
            get { return "Picklist.rpt"; }
        }
        public List<CrystalReportDefinitionParameter> Parameters
        {
            // Each parameter passes an empty first argument and uses the same token for its other
            // two values.
            get
            {
                var paramenters = new List<CrystalReportDefinitionParameter>
                {
                    new CrystalReportDefinitionParameter(string.Empty, "Dockey@", "Dockey@"),
                    new CrystalReportDefinitionParameter(string.Empty, "$[CURRENT_LANGUAGE]", "$[CURRENT_LANGUAGE]")
                };
                return paramenters;
            }
        }
    }
}
