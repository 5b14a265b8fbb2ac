/*
 * Describes one Crystal Reports report. The code, name, remarks, file path and data source are
 * fixed at construction, while Parameters stays settable. The parameter list is held by reference,
 * so later changes to the caller's list show through here.
 */
using System.Collections.Generic;

namespace B1Print.Model
{
	public class CrystalReportDefinition
		{
			public CrystalReportDefinition(string code, string name, string remarks, string crystalReportFilePath, ReportDatasource reportDataSource, List<CrystalReportDefinitionParameter> parameters)
			{
				CrystalReportFilePath = crystalReportFilePath;
				Remarks = remarks;
			    Code = code;
				Name = name;
				Parameters = parameters;
				ReportDataSource = reportDataSource;
			}

			public string Remarks { get; private set; } 
			public string CrystalReportFilePath { get; private set; }  
			public string Code { get; private set; }  
			public string Name { get; private set; } 
			public List<CrystalReportDefinitionParameter> Parameters { get; set; }
			public ReportDatasource ReportDataSource { get; private set; }
		}
}
