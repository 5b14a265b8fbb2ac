/*
 * Report configuration in category SERVICE for one type code. It refers by code to the Crystal
 * report definition, e-mail action and save action it needs. Each read of Type builds a new list.
 */
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportConfigurations
{
    public class SolutionsKnowledgeBase : ReportConfigurationImpl
    {
        public override string Category
        {
            get { return "SERVICE"; }
        }

        public override List<string> Type
        {
            get
            {
                return new List<string>
                           {
                               "00000022"
                           };
            }
        }

        public override string DependsOnCrystalReportDefinition
        {
            get { return "CR-D013"; }
        }

        public override string DependsOnReportActionEmail
        {
            get { return "RA-D028"; }
        }

        public override string DependsOnReportActionSave
        {
            get { return "RA-D027"; }
        }
    }
}
