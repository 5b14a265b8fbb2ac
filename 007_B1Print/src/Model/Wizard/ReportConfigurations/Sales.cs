/*
 * Wizard configuration for the SALES category. It ties ten type codes to Crystal report definition
 * CR-D001, email action RA-D004 and save action RA-D003.
 */
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportConfigurations
{
    public class Sales : ReportConfigurationImpl
    {
        public override string Category
        {
            get { return "SALES"; }
        }
        public override List<string> Type
        {
            get
            {
                // Builds a new list on every read, so callers can change it without affecting the
                // configuration.
                return new List<string> { "00000009", "00000002", "00000004", "00000005", "00000006", "00000007", "00000001", "00000000", "00000008", "00000003" };
            }
        }
        public override string DependsOnCrystalReportDefinition
        {
            get
            {
                return "CR-D001";
            }
        }
        public override string DependsOnReportActionEmail
        {
            get
            {
                return "RA-D004";
            }
        }
        public override string DependsOnReportActionSave
        {
            get
            {
                return "RA-D003";
            }
        }
    }
}
