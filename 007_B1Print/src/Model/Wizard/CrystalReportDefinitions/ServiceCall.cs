/*
 * Supplies the built-in Crystal Report definition CR-D010 for service calls, with its report file
 * and the same two parameters as the other built-in definitions.
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;

namespace B1Print.Model.Wizard.CrystalReportDefinitions
{
    public class ServiceCall : ICrystalReportDefinition
    {
        public string Code
        {
            get { return "CR-D010"; }
        }

        public string Name
        {
            get { return "Service Call"; }
        }

        public string Remarks
        {
            get { return string.Format("Crystal Report Definition for {0}", Name); }
        }

        public string ReportFileName
        {
            get { return "ServiceCall.rpt"; }
        }

        public List<CrystalReportDefinitionParameter> Parameters
        {
            get
            {
                // Built fresh on each access, so the returned list is never shared between
                // callers.
                var parameters = new List<CrystalReportDefinitionParameter>();
                // Parameter name and value are identical, so the mapper's special-value switch
                // decides what each one becomes.
                parameters.Add(new CrystalReportDefinitionParameter(string.Empty, "Dockey@", "Dockey@"));
                parameters.Add(new CrystalReportDefinitionParameter(string.Empty, "$[CURRENT_LANGUAGE]",
                    "$[CURRENT_LANGUAGE]"));
                return parameters;
            }
        }
    }
}
