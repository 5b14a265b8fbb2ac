/*
 * Describes one report configuration type: its code, category, form type, description, custom flag
 * and custom mass delivery, all set once in the constructor and read-only afterwards.
 */
using B1Print.LRF;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

using B1Print.Control.Functions;

namespace B1Print.Model
{
    public class ReportConfigurationType
    {
        #region Constructors

        public ReportConfigurationType(string code, ReportConfigurationCategory category, string formType, string description, bool isCustom, MassDelivery customMassDelivery)
        {
            Code = code;
            FormType = formType;
            Description = description;
            IsCustom = isCustom;
            CustomMassDelivery = customMassDelivery;

            Category = category;
        }

        #endregion

        #region Public functions
        public string Description { get; private set; }
        /// <summary>
        /// IsCustom, together with Code, decides in DiDeliveryLogController whether a delivery log
        /// entry is written at all.
        /// </summary>
        public bool IsCustom { get; private set; }
        public MassDelivery CustomMassDelivery { get; private set; }

        public ReportConfigurationCategory Category { get; private set; }
        #endregion

        #region Public Fields

        public string Code { get; private set; }
        public string FormType {get; private set; }


        #endregion
    }
}
