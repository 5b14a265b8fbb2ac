/*
 * Report configuration for the SALESOPP category, matched to object type 00000024, that names by
 * code the Crystal report definition and email and save actions it depends on.
 */
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportConfigurations
{
    public class SalesOpportunity : ReportConfigurationImpl
    {
        public override string Category => "SALESOPP";
        public override List<string> Type => new List<string> { "00000024" };

        public override string DependsOnCrystalReportDefinition => "CR-D009";

        public override string DependsOnReportActionEmail => "RA-D020";

        public override string DependsOnReportActionSave => "RA-D019";
    }
}
