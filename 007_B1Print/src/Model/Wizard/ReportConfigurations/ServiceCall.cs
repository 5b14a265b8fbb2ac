/*
 * Declares the wizard's default report configuration for type code 00000019 in the SERVICE
 * category. Its dependencies are named only by code: Crystal report definition CR-D010, email
 * action RA-D022 and save action RA-D021. Each read of Type yields a fresh single-entry list.
 */
using System;
using System.Collections.Generic;
using B1Print.View;
using B1Print.Model.Wizard.ReportActions;
using Microsoft.Exchange.WebServices.Data;

namespace B1Print.Model.Wizard.ReportConfigurations
{
    public class ServiceCall : ReportConfigurationImpl
    {
        public override string Category
        {
            get { return "SERVICE"; }
        }

        public override List<string> Type
        {
            get
            {
                return new List<string>()
                {
                    "00000019"
                };
            }
        }

        public override string DependsOnCrystalReportDefinition
        {
            get { return "CR-D010"; }
        }

        public override string DependsOnReportActionEmail
        {
            get { return "RA-D022"; }
        }

        public override string DependsOnReportActionSave
        {
            get { return "RA-D021"; }
        }
    }
}
