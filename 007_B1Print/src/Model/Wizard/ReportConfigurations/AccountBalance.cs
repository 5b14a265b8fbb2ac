/*
 * Declares the wizard's default report configuration for the single type code 00000018 in the
 * OTHER category. It ties itself by code to Crystal report definition CR-D002, email action
 * RA-D006 and save action RA-D005. Type returns a new one-element list on each read, so changing
 * the returned list has no lasting effect.
 */
using System;
using System.Collections.Generic;
using B1Print.Model.Wizard.ReportActions;
using Microsoft.Exchange.WebServices.Data;

namespace B1Print.Model.Wizard.ReportConfigurations
{
    public class AccountBalance : ReportConfigurationImpl
    {
        public override string Category
        {
            get { return "OTHER"; }
        }

        public override List<string> Type
        {
            get
            {
                return new List<string>()
                {
                    "00000018"
                };
            }
        }

        public override string DependsOnCrystalReportDefinition
        {
            get
            {
                return "CR-D002";
            }
        }

        public override string DependsOnReportActionEmail
        {
            get
            {
                return "RA-D006";
            }
        }

        public override string DependsOnReportActionSave
        {
            get
            {
                return "RA-D005";
            }
        }
    }
}
