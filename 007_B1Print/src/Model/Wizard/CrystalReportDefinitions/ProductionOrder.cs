/*
 * Crystal Report definition CR-D008 for production orders, tied to ProductionOrder.rpt, with two
 * parameters: Dockey@ and the $[CURRENT_LANGUAGE] keyword.
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;

namespace B1Print.Model.Wizard.CrystalReportDefinitions
{
    public class ProductionOrder : ICrystalReportDefinition
    {
        public string Code { get { return "CR-D008"; } }
        public string Name { get { return "Production Order"; } }
        public string Remarks { get { return string.Format("Crystal Report Definition for {0}", Name); } }
        public string ReportFileName { get { return "ProductionOrder.rpt"; } }
        public List<CrystalReportDefinitionParameter> Parameters
        {
            get
            {
                // Built fresh on each get. As in DunningReminder, each parameter name is given
                // twice after an empty first argument.
                var parameters = new List<CrystalReportDefinitionParameter> {new CrystalReportDefinitionParameter(string.Empty, "Dockey@", "Dockey@")
                    , new CrystalReportDefinitionParameter(string.Empty, "$[CURRENT_LANGUAGE]", "$[CURRENT_LANGUAGE]")};

                return parameters;
            }
        }
    }
}
