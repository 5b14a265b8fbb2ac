/*
 * Gives the report configuration used in the "BP" category for the single type "00000023". It
 * names the Crystal Report definition "CR-D005" and the email and save report actions "RA-D012"
 * and "RA-D011" that it depends on.
 */
namespace B1Print.Model.Wizard.ReportConfigurations
{
    using System.Collections.Generic;

    public class Activity : ReportConfigurationImpl
    {
        public override string Category
        {
            get
            {
                return "BP";
            }
        }

        public override List<string> Type
        {
            get
            {
                // A new one-element list is returned on every read.
                return new List<string> { "00000023" };
            }
        }

        public override string DependsOnCrystalReportDefinition
        {
            get
            {
                return "CR-D005";
            }
        }

        public override string DependsOnReportActionEmail
        {
            get
            {
                return "RA-D012";
            }
        }

        public override string DependsOnReportActionSave
        {
            get
            {
                return "RA-D011";
            }
        }
    }
}
