/*
 * Links the INVENTRY category and type 00000032 to Crystal Report definition CR-D014, email action
 * RA-D030 and save action RA-D029. Type returns a new one-item list on each read.
 */
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportConfigurations
{
    public class InventoryTransfer : ReportConfigurationImpl
    {
        public override string Category
        {
            get { return "INVENTRY"; }
        }

      public override List<string> Type { get { return new List<string> { "00000032" }; } }

        public override string DependsOnCrystalReportDefinition
        {
            get { return "CR-D014"; }
        }

      public override string DependsOnReportActionEmail { get { return "RA-D030"; } }

      public override string DependsOnReportActionSave { get { return "RA-D029"; } }
    }
}
