/*
 * Declares the wizard's default report configuration for type code 00000034 in the INVENTRY
 * category. It refers by code to Crystal report definition CR-D015, email action RA-D032 and save
 * action RA-D031. A new one-element Type list is built on every read.
 */
using System;
using System.Collections.Generic;
using B1Print.Model.Wizard.ReportActions;
using Microsoft.Exchange.WebServices.Data;

namespace B1Print.Model.Wizard.ReportConfigurations
{
    public class InventoryGoodsIssue : ReportConfigurationImpl
    {
        public override string Category
        {
            get { return "INVENTRY"; }
        }

        public override List<string> Type
        {
            get
            {
                return new List<string>()
                {
                    "00000034"
                };
            }
        }

        public override string DependsOnCrystalReportDefinition
        {
            get { return "CR-D015"; }
        }

        public override string DependsOnReportActionEmail
        {
            get { return "RA-D032"; }
        }

        public override string DependsOnReportActionSave
        {
            get { return "RA-D031"; }
        }
    }
}
