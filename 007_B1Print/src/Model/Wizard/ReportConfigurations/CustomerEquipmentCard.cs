/*
 * Declares the built-in report configuration in the SERVICE category for the single type 00000020.
 * It links that type by code to Crystal definition CR-D011, email action RA-D024 and save action
 * RA-D023.
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;

namespace B1Print.Model.Wizard.ReportConfigurations
{
    public class CustomerEquipmentCard : ReportConfigurationImpl
    {
        public override string Category
        {
            get { return "SERVICE"; }
        }

        public override List<string> Type
        {
            // Returns a new one-element list on each read.
            get { return new List<string> { "00000020" }; }
        }

        public override string DependsOnCrystalReportDefinition
        {
            get { return "CR-D011"; }
        }

        public override string DependsOnReportActionEmail
        {
            get { return "RA-D024"; }
        }

        public override string DependsOnReportActionSave
        {
            get { return "RA-D023"; }
        }
    }
}
