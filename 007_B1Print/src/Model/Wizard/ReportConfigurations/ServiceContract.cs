/*
 * Report configuration in category SERVICE with a single type code. It names by code the Crystal
 * report definition, the e-mail action and the save action it depends on. Type returns a fresh
 * list on each read.
 */
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportConfigurations
{
    public class ServiceContract : ReportConfigurationImpl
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
                               "00000021"
                           };
            }
        }

        public override string DependsOnCrystalReportDefinition
        {
            get { return "CR-D012"; }
        }

        public override string DependsOnReportActionEmail
        {
            get { return "RA-D026"; }
        }

        public override string DependsOnReportActionSave
        {
            get { return "RA-D025"; }
        }
    }
}
