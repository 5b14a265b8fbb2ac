/*
 * Crystal Report definition CR-D003 for dunning letters, tied to Dunning.rpt. Its parameters are
 * the DunningWizardController keywords for card code, letter number and wizard id.
 */
using System.Collections.Generic;
using B1Print.Control;
using B1Print.Model.Wizard.Interface;

namespace B1Print.Model.Wizard.CrystalReportDefinitions
{
    public class DunningReminder : ICrystalReportDefinition
    {
        public string Code { get { return "CR-D003"; } }
        public string Name { get { return "Dunning Wizard"; } }
        /// <summary>
        /// Derived from Name, giving "Crystal Report Definition for Dunning Wizard".
        /// </summary>
        public string Remarks { get { return string.Format("Crystal Report Definition for {0}", Name); } }
        public string ReportFileName { get { return "Dunning.rpt"; } }
        public List<CrystalReportDefinitionParameter> Parameters
        {
            get
            {
                // A new list is built on each get, so a caller's changes do not carry into later
                // calls. Each keyword is passed as both the second and third argument, after an
                // empty first one.
                var parameters = new List<CrystalReportDefinitionParameter> {
                        new CrystalReportDefinitionParameter(string.Empty, DunningWizardController.SpecialBpCodeKeyword, DunningWizardController.SpecialBpCodeKeyword)
                        ,new CrystalReportDefinitionParameter(string.Empty, DunningWizardController.SpecialLetterNumKeyword, DunningWizardController.SpecialLetterNumKeyword)
                        ,new CrystalReportDefinitionParameter(string.Empty, DunningWizardController.SpecialWizardIdKeyword, DunningWizardController.SpecialWizardIdKeyword)
                    };
                return parameters;
            }
        }
    }
}
