/*
 * Wizard report configuration in category PROD for type 00000030. It depends on Crystal Report
 * definition CR-D007, email action RA-D016 and save action RA-D015, and Type builds a new list on
 * every read.
 */
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportConfigurations
{
	public class Bom : ReportConfigurationImpl
	{
		public override string Category => "PROD";
		public override List<string> Type => new List<string> {"00000030"};

		public override string DependsOnCrystalReportDefinition
		{
			get { return "CR-D007"; }
		}

		public override string DependsOnReportActionEmail
		{
			get { return "RA-D016"; }
		}

		public override string DependsOnReportActionSave
		{
			get { return "RA-D015"; }
		}
	}
}
