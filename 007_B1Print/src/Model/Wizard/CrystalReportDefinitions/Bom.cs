/*
 * Describes the BOM Crystal report definition with a fixed code, name, remarks built from the
 * name, report file and two parameters.
 */
using System.Collections.Generic;

using B1Print.Model.Wizard.Interface;

namespace B1Print.Model.Wizard.CrystalReportDefinitions {
    public class Bom : ICrystalReportDefinition {
        public string Code { 
            get { return "CR-D007"; }
        }

        public string Name { 
            get { return "BOM"; }
        }

        public string Remarks { 
            get { return string.Format ("Crystal Report Definition for {0}", Name); }
        }

        public string ReportFileName { 
            get { return "BOM.rpt"; }
        }

        public List<CrystalReportDefinitionParameter> Parameters {
            get {
                // A new list is built on each read, so changes to a returned list are not seen by
                // later reads; the first parameter's names differ only in letter case.
                var parameters = new List <CrystalReportDefinitionParameter> {
                    new CrystalReportDefinitionParameter (string.Empty, "DocKey@", "Dockey@"),
                    new CrystalReportDefinitionParameter (string.Empty, "$[CURRENT_LANGUAGE]", "$[CURRENT_LANGUAGE]")
                };
                return parameters;
            }
        }
    }
}
