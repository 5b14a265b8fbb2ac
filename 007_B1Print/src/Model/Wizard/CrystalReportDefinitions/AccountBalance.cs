/*
 * Supplies fixed settings for the account balance report definition: its code, name, derived
 * remarks, report file and a single parameter.
 */
using System.Collections.Generic;

namespace B1Print.Model.Wizard.CrystalReportDefinitions
{
	/// <summary>
	/// Defines the configuration of the Crystal Report 'Account Balance'.
	/// </summary>
	public class AccountBalance : Interface.ICrystalReportDefinition
	{
		#region Implementation of ICrystalReportDefinition

		public string Code
		{
			get { return "CR-D002"; }
		}

		public string Name
		{
			get { return "Account Balance"; }
		}

		public string Remarks
		{
			// Built from Name, so this reads "Crystal Report Definition for Account Balance".
			get { return string.Format("Crystal Report Definition for {0}", Name); }
		}

		public string ReportFileName
		{
			get { return "AccountBalance.rpt"; }
		}

		public List<CrystalReportDefinitionParameter> Parameters
		{
			get
			{
				// A new list is built on every read, so changes a caller makes to it are not seen
				// by later reads.
				var result = new List<CrystalReportDefinitionParameter>
					{
						new CrystalReportDefinitionParameter(string.Empty, "CardCode", "Dockey@")
					};

				return result;
			}
		}

		#endregion
	}
}
