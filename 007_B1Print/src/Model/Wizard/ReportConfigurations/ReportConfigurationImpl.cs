/*
 * Report configurations for individual document types share one abstract base. Each subclass fixes
 * the category, the list of type codes, and the codes of the Crystal report definition and of the
 * email and save report actions it depends on. The show and print action codes are common to all
 * of them. ProductionOrder and DunningReminder are two such configurations.
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;

namespace B1Print.Model.Wizard.ReportConfigurations
{
    public abstract class ReportConfigurationImpl : IReportConfiguration
    {
        public abstract string Category { get; }
        public abstract List<string> Type { get; }
        public abstract string DependsOnCrystalReportDefinition { get; }
        public abstract string DependsOnReportActionEmail { get; }
        public abstract string DependsOnReportActionSave { get; }

        /// <summary>
        /// These are not virtual, so every subclass inherits the same show and print codes and
        /// cannot override them.
        /// </summary>
        public string DependsOnReportActionShow
        {
            get { return "RA-D002"; }
        }

        public string DependsOnReportActionPrint
        {
            get { return "RA-D001"; }
        }
    }

    public class ProductionOrder : ReportConfigurationImpl
    {
        public override string Category
        {
            get { return "PROD"; }
        }

        public override List<string> Type
        {
            // Returns a fresh single-element list on each read, so changes made by one caller do
            // not carry over to the next.
            get { return new List<string>() { "00000031" }; }
        }

        public override string DependsOnCrystalReportDefinition
        {
            get { return "CR-D008"; }
        }

        public override string DependsOnReportActionEmail
        {
            get { return "RA-D018"; }
        }

        public override string DependsOnReportActionSave
        {
            get { return "RA-D017"; }
        }
    }

    public class DunningReminder : ReportConfigurationImpl
    {
        public override string Category
        {
            get { return "OTHER"; }
        }

        public override List<string> Type
        {
            get { return new List<string>() { "00000028" }; }
        }

        public override string DependsOnCrystalReportDefinition
        {
            get { return "CR-D003"; }
        }

        public override string DependsOnReportActionEmail
        {
            get { return "RA-D008"; }
        }

        public override string DependsOnReportActionSave
        {
            get { return "RA-D007"; }
        }
    }
}
