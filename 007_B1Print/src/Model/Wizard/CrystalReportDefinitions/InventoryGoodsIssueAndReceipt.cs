/*
 * Fixed Crystal Reports definition with code CR-D015 and file InventoryGoodsIssueAndReceipt.rpt;
 * its remarks come from the name and read "Crystal Report Definition for Goods Issue/Receipt".
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;

namespace B1Print.Model.Wizard.CrystalReportDefinitions
{
	public class InventoryGoodsIssueAndReceipt : ICrystalReportDefinition
	{
		public string Code
		{
			get { return "CR-D015"; }
		}

		public string Name
		{
			get { return "Goods Issue/Receipt"; }
		}

		public string Remarks
		{
			get { return string.Format("Crystal Report Definition for {0}", Name); }
		}

		public string ReportFileName
		{
			get { return "InventoryGoodsIssueAndReceipt.rpt"; }
		}

		public List<CrystalReportDefinitionParameter> Parameters
		{
			get
			{
				// Each read of Parameters builds a new three-entry list, so a caller that edits
				// the list does not affect later reads.
				var parameters = new List<CrystalReportDefinitionParameter>
				{
					new CrystalReportDefinitionParameter(string.Empty, "DocKey@", "Dockey@"),
					new CrystalReportDefinitionParameter(string.Empty, "ObjectId@", "ObjectId@"),
					new CrystalReportDefinitionParameter(string.Empty, "$[CURRENT_LANGUAGE]", "$[CURRENT_LANGUAGE]")
				};

				return parameters;
			}
		}
	}
}
