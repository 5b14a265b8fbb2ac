/*
 * Fixed Crystal Reports definition with code CR-D013 and file SolutionKnowledgeBase.rpt; its
 * remarks come from the name and read "Crystal Report Definition for Solution Knowledge Base".
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;

namespace B1Print.Model.Wizard.CrystalReportDefinitions
{
	public class SolutionKnowledgeBase : ICrystalReportDefinition
	{
		public string Code
		{
			get { return "CR-D013"; }
		}

		public string Name
		{
			get { return "Solution Knowledge Base"; }
		}

		public string Remarks
		{
			get { return string.Format("Crystal Report Definition for {0}", Name); }
		}

		public string ReportFileName
		{
			get { return "SolutionKnowledgeBase.rpt"; }
		}

		public List<CrystalReportDefinitionParameter> Parameters
		{
			get
			{
				// Each read of Parameters returns a new two-entry list holding Dockey@ and the
				// current-language parameter, so a caller's edits never reach later reads.
				var parameters = new List<CrystalReportDefinitionParameter>
				{
					new CrystalReportDefinitionParameter(string.Empty, "Dockey@", "Dockey@"),
					new CrystalReportDefinitionParameter(string.Empty, "$[CURRENT_LANGUAGE]", "$[CURRENT_LANGUAGE]")
				};

				return parameters;
			}
		}
	}
}
