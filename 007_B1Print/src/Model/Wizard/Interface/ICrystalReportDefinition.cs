/*
 * Declares getter-only access to a Crystal report definition's code, name, remarks, file name and
 * parameter list.
 */
using System.Collections.Generic;

namespace B1Print.Model.Wizard.Interface
{
    public interface ICrystalReportDefinition
    {
        string Code { get; }
        string Name { get; }
        string Remarks { get; }
        string ReportFileName { get; }
        List<CrystalReportDefinitionParameter> Parameters { get; }
    }
}
