/*
 * Describes the Service Contract Crystal Report definition: its fixed code, display name, remarks
 * derived from that name, the report file it uses and the parameters it expects.
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;

namespace B1Print.Model.Wizard.CrystalReportDefinitions
{
    public class ServiceContract : ICrystalReportDefinition
    {
        public string Code { get { return "CR-D012"; } }
        public string Name { get { return "Service Contract"; } }
        public string Remarks { get { return string.Format("Crystal Report Definition for {0}", Name); } }
        public string ReportFileName { get { return "ServiceContract.rpt"; } }

        public List<CrystalReportDefinitionParameter> Parameters
        {
            get
            {
                // A new list is built on every read, so a caller that changes the returned
                // parameters cannot affect what the next caller receives.
                List<CrystalReportDefinitionParameter> parameters = new List<CrystalReportDefinitionParameter>
                {
                    new CrystalReportDefinitionParameter(string.Empty, "Dockey@", "Dockey@"),
                    new CrystalReportDefinitionParameter(string.Empty, "$[CURRENT_LANGUAGE]", "$[CURRENT_LANGUAGE]")
                };
                return parameters;
            }
        }
    }
}
