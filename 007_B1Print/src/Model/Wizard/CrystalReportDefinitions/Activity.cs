/*
 * Describes the Activity Crystal report definition with a fixed code, name and report file, and
 * its Remarks read "Crystal Report Definition for Activity". Parameters builds a new two-entry
 * list on every read, so a caller can change the returned list without affecting later reads.
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;

namespace B1Print.Model.Wizard.CrystalReportDefinitions
{
    public class Activity : ICrystalReportDefinition
    {
        public string Code { get { return "CR-D005"; } }

        public string Name { get { return "Activity"; } }

        public string Remarks { get { return string.Format("Crystal Report Definition for {0}", Name); } }

        public string ReportFileName { get { return "Activity.rpt"; } }

        public List<CrystalReportDefinitionParameter> Parameters
        {
            get
            {
                var parameters = new List<CrystalReportDefinitionParameter>
                {
                    new CrystalReportDefinitionParameter(string.Empty, "DocKey@", "Dockey@"),
                    new CrystalReportDefinitionParameter(string.Empty, "$[CURRENT_LANGUAGE]", "$[CURRENT_LANGUAGE]"),
                };
                return parameters;
            }
        }
    }
}
