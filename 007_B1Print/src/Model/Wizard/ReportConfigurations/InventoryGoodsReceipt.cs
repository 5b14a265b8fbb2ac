/*
 * Wizard configuration for the INVENTRY category covering one type code. It ties that code to
 * Crystal report definition CR-D015, email action RA-D032 and save action RA-D031.
 */
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportConfigurations
{
    public class InventoryGoodsReceipt : ReportConfigurationImpl
    {
        public override string Category
        {
            get { return "INVENTRY"; }
        }
        public override List<string> Type
        {
            get
            {
                // Returns a new list on each read, so changes a caller makes do not affect later
                // reads.
                return new List<string> { "00000033"};
            }
        }
        public override string DependsOnCrystalReportDefinition
        {
            get
            {
                return "CR-D015";
            }
        }
        public override string DependsOnReportActionEmail
        {
            get
            {
                return "RA-D032";
            }
        }
        public override string DependsOnReportActionSave
        {
            get
            {
                return "RA-D031";
            }
        }
    }
}
