using System.Collections.Generic;

namespace B1Print.Model.Wizard.CrystalReportDefinitions {
    
    /// <summary>
    /// Cette classe gère la définition des report pour les paiements (débit / crédit)
    /// </summary>
    public class Payments : Interface.ICrystalReportDefinition {
        /// <summary>
        /// Code de la définition de rapport (doit être unique)
        /// </summary>
        public string Code {
            get {
                // Must be unique among the report definitions.
                return "CR-D004";
            }
        }

        /// <summary>
        /// Nom de la définition de rapport
        /// </summary>
        public string Name {
            get {
                return "Payments";
            }
        }

        /// <summary>
        /// Remarques de la définition de rapport
        /// </summary>
        public string Remarks {
            get {
                return "This Crystal Report Definition is a generic Crystal Report that can handle ingoing/outgoing payments";
            }
        }

        /// <summary>
        /// Nom du fichier report (attention c'est le nom par défaut, à l'installation du report, il peut être modifié pour des raisons techniques)
        /// </summary>
        public string ReportFileName {
            get {
                // This is only the default name. An installed report may use another file name.
                return "Payments.rpt";
            }
        }

        /// <summary>
        /// Paramètres de la définition de rapport
        /// </summary>
        public List<CrystalReportDefinitionParameter> Parameters {
            get {
                // A new list is built on every read, so callers can change it without affecting
                // other readers.
                var parameters = new List<CrystalReportDefinitionParameter> {
                    new CrystalReportDefinitionParameter(string.Empty, "DocKey@", "Dockey@"),
                    new CrystalReportDefinitionParameter(string.Empty, "ObjectId@", "ObjectId@"),
                    new CrystalReportDefinitionParameter(string.Empty, "$[CURRENT_LANGUAGE]", "$[CURRENT_LANGUAGE]")
                };
                return parameters;
            }
        }
    }
    
}
