/*
 * Declares a report configuration's category, its list of types, and the string keys it depends
 * on: one Crystal report definition and the email, save, show and print actions.
 */
using System;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.Interface
{
    public interface IReportConfiguration
    {
        string Category { get; }
        List<string> Type { get; }
        string DependsOnCrystalReportDefinition { get; }
        string DependsOnReportActionEmail { get; }
        string DependsOnReportActionSave { get; }
        string DependsOnReportActionShow { get; }
        string DependsOnReportActionPrint { get; }
    }
}
