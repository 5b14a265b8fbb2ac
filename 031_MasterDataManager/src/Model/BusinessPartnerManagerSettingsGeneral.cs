/*
 * Holds the general-section values to apply to business partners, fixed at construction. Channel
 * code and technician each come with a Change flag that says whether the value should be applied;
 * the other fields carry only a value. Sales employee, shipping type, technician, territory and
 * language are plain integers.
 */
namespace MasterDataManager.Model
{
    public class BusinessPartnerManagerSettingsGeneral
    {
        public BusinessPartnerManagerSettingsGeneral(string bpChannelCode, bool bpChannelCodeChange,
            string factoringIndicator , string project, int salesEmployee, int shippingType, int technician, bool technicianChange, int territory,
            int language, ActiveInactive activeInactive)
        {
            BpChannelCode = bpChannelCode;
            BpChannelCodeChange = bpChannelCodeChange;
            FactoringIndicator = factoringIndicator;
            Project = project;
            SalesEmployee = salesEmployee;
            ShippingType = shippingType;
            Technician = technician;
            TechnicianChange = technicianChange;
            Territory = territory;
            Language = language;
            ActiveInactive = activeInactive;
        }

        public string BpChannelCode { get; private set; }

        /// <summary>
        /// Paired with BpChannelCode, since the code value alone doesn't say whether to apply it.
        /// </summary>
        public bool BpChannelCodeChange { get; private set; }

        public string FactoringIndicator { get; private set; }

        public string Project { get; private set; }

        public int SalesEmployee { get; private set; }

        public int ShippingType { get; private set; }

        public int Technician { get; private set; }

        public bool TechnicianChange { get; private set; }

        public int Territory { get; private set; }

        public int Language { get; private set; }

        public ActiveInactive ActiveInactive { get; private set; }
    }
}
