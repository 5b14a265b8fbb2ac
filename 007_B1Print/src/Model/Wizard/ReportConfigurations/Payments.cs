/*
 * Report configuration in the BANKING category for object types 00000025 and 00000026. It depends
 * on Crystal definition CR-D004, email action RA-D010 and save action RA-D009, and Type returns a
 * new list on each call.
 */
using System.Collections.Generic;
using B1Print.LRF;
using B1Print.Model.Wizard.CrystalReportDefinitions;
using B1Print.Model.Wizard.Interface;

namespace B1Print.Model.Wizard.ReportConfigurations
{
    public class Payments : ReportConfigurationImpl
    {
        public override string Category { get { return "BANKING"; } }

        public override List<string> Type { get { return new List<string> { "00000025", "00000026" }; } }
        public override string DependsOnCrystalReportDefinition { get { return "CR-D004"; } }
        public override string DependsOnReportActionEmail { get { return "RA-D010"; } }
        public override string DependsOnReportActionSave { get { return "RA-D009"; } }
        
    }
}
