/*
 * Supplies a fixed Crystal Report definition for sales and purchase documents: a constant code,
 * name, remarks and report file name, plus a parameter list.
 */
using B1Print.Model.Wizard.Interface;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.CrystalReportDefinitions
{
    public class SalesAndPurchase : ICrystalReportDefinition
    {
        public string Code
        {
            get { return "CR-D001"; }
        }

        public string Name
        {
            get { return "Sales and Purchase documents"; }
        }

        public string Remarks
        {
            get { return "This Crystal Report Definition is a generic Crystal Report that can handle all sales and purchase documents."; }
        }

        public string ReportFileName
        {
            get { return "Documents.rpt"; }
        }

        public List<CrystalReportDefinitionParameter> Parameters
        {
            get
            {
                // Every read of Parameters builds a new list of two entries, so a caller that
                // changes the returned list does not affect later reads. Both parameters are
                // created with an empty code.
                var crystalReportDefinitionParameters = new List<CrystalReportDefinitionParameter>
                {
                    new CrystalReportDefinitionParameter(string.Empty, "DocKey@", "Dockey@"),
                    new CrystalReportDefinitionParameter(string.Empty, "ObjectId@", "ObjectId@")
                };

                return crystalReportDefinitionParameters;
            }
        }
    }
}
