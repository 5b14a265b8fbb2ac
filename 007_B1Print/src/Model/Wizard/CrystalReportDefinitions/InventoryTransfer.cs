/*
 * Defines the built-in Crystal Report definition for inventory transfer documents. It gives its
 * fixed code, name, remarks, report file and parameter list through ICrystalReportDefinition.
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using SAPbobsCOM;

namespace B1Print.Model.Wizard.CrystalReportDefinitions
{
    public class InventoryTransfer : ICrystalReportDefinition
    {
        #region Public Properties
        public string Code { get { return "CR-D014"; } }

        public string Name { get { return "Inventory transfer document"; } }

        public string Remarks { get { return "This Crystal Report Definition can handle inventory transfer documents."; } }

        public string ReportFileName { get { return "InventoryTransfer.rpt"; } }

        /// <summary>
        /// The getter builds a new list on every read. A caller that edits the returned parameters
        /// therefore changes neither later reads nor other callers.
        /// </summary>
        public List<CrystalReportDefinitionParameter> Parameters
        {
            get
            {
                var crystalReportDefinitionParameters = new List<CrystalReportDefinitionParameter> 
                                                      {
                                                          new CrystalReportDefinitionParameter(string.Empty, "DocKey@", "Dockey@"),
                                                          new CrystalReportDefinitionParameter(string.Empty, "$[CURRENT_LANGUAGE]", "$[CURRENT_LANGUAGE]")
                                                      };
                return crystalReportDefinitionParameters;
            }
        }
        #endregion
    }
}
