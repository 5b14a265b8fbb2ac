/*
 * Wizard report configuration in category INVENTRY for type 00000029. It depends on Crystal Report
 * definition CR-D006, email action RA-D014 and save action RA-D013, and Type builds a new list on
 * every read.
 */
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportConfigurations
{
	public class Picklist : ReportConfigurationImpl
	{
		public override string Category => "INVENTRY";
		public override List<string> Type => new List<string> { "00000029" };

		public override string DependsOnCrystalReportDefinition
		{
			get { return "CR-D006"; }
		}

		public override string DependsOnReportActionEmail
		{
			get { return "RA-D014"; }
		}

		public override string DependsOnReportActionSave
		{
			get { return "RA-D013"; }
		}
	}
}
