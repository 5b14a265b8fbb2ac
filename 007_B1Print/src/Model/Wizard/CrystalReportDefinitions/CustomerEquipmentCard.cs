/*
 * Describes the Crystal Report definition with code "CR-D011" and file
 * "CustomerEquipmentCard.rpt". Its Parameters property lists the two parameters the report takes.
 */
namespace B1Print.Model.Wizard.CrystalReportDefinitions
{
    using System.Collections.Generic;
    using Interface;

    public class CustomerEquipmentCard : ICrystalReportDefinition
    {
        /// <summary>
        /// This code is the form that report configurations reference through
        /// DependsOnCrystalReportDefinition, as "CR-D005" appears in Activity.
        /// </summary>
        public string Code
        {
            get
            {
                return "CR-D011";
            }
        }

        public string Name
        {
            get
            {
                return "Customer Equipment Card";
            }
        }

        public string Remarks
        {
            get
            {
                // The remark is built from Name each time it is read, giving "Crystal Report
                // Definition for Customer Equipment Card".
                return string.Format("Crystal Report Definition for {0}", this.Name);
            }
        }

        public string ReportFileName
        {
            get
            {
                return "CustomerEquipmentCard.rpt";
            }
        }

        public List<CrystalReportDefinitionParameter> Parameters
        {
            get
            {
                // A new list is built on every read, so a caller that changes the returned list
                // does not change what later reads return. Both parameters pass string.Empty as
                // their first argument and the same text as their second and third.
                var parameters = new List<CrystalReportDefinitionParameter>
                                     {
                                        new CrystalReportDefinitionParameter(
                                            string.Empty,
                                            "Dockey@", 
                                            "Dockey@"),
                                        new CrystalReportDefinitionParameter(
                                            string.Empty,
                                            "$[CURRENT_LANGUAGE]",
                                            "$[CURRENT_LANGUAGE]"),
                                     };

                return parameters;
            }
        }
    }
}
