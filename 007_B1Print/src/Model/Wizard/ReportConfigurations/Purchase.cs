/*
 * Defines the PURCHASE report configuration. It lists the object type codes it applies to and
 * names the Crystal Report definition (CR-D001), the email action (RA-D004) and the save action
 * (RA-D003) it depends on, each identified by its code. All values are constants.
 */
using System.Collections.Generic;
namespace B1Print.Model.Wizard.ReportConfigurations
{
    public class Purchase : ReportConfigurationImpl
    {
        public override string Category
        {
            get
            {
                return "PURCHASE";
            }
        }
        /// <summary>
        /// Builds a new list of nine eight-digit type codes on each read, so a caller that changes
        /// it does not affect later reads.
        /// </summary>
        public override List<string> Type
        {
            get
            {
                return new List<string>
                       {
                               "00000017",
                               "00000013",
                               "00000014",
                               "00000012",
                               "00000011",
                               "00000015",
                               "00000010",
                               "00000027",
                               "00000016"
                       };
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
