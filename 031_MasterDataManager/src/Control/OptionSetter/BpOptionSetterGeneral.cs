/*
 * Writes the general-tab settings onto a business partner, with one method per field, all called
 * from BpOptionSetter.SetData. A field is skipped when its setting holds the "leave unchanged"
 * marker. That marker is -999 for numeric codes and "X" for text codes. For channel code and
 * technician it is a false change flag, and for status it is any ActiveInactive value other than
 * Active or Inactive.
 */
using MasterDataManager.Model;

namespace MasterDataManager.Control.OptionSetter
{
    public class BpOptionSetterGeneral
    {
        private readonly BusinessPartnerManagerSettingsGeneral _general;

        public BpOptionSetterGeneral(BusinessPartnerManagerSettingsGeneral general)
        {
            _general = general;
        }

        internal void SetShippingType(SAPbobsCOM.BusinessPartners bp)
        {
            // For example, a ShippingType of -999 leaves bp.ShippingType as it was, while 3 writes
            // 3.
            if (_general.ShippingType != -999)
            {
                bp.ShippingType = _general.ShippingType;
            }
        }

        internal void SetProject(SAPbobsCOM.BusinessPartners bp)
        {
            if (_general.Project != "X")
            {
                bp.ProjectCode = _general.Project;
            }
        }

        internal void SetSalesEmployee(SAPbobsCOM.BusinessPartners bp)
        {
            if (_general.SalesEmployee != -999)
            {
                bp.SalesPersonCode = _general.SalesEmployee;
            }
        }

        internal void SetTerritory(SAPbobsCOM.BusinessPartners bp)
        {
            if (_general.Territory != -999)
            {
                bp.Territory = _general.Territory;
            }
        }

        internal void SetBpChannelCode(SAPbobsCOM.BusinessPartners bp)
        {
            // Channel code and technician are gated by a flag rather than a marker, so any value,
            // including an empty one, is written when the flag is set.
            if (_general.BpChannelCodeChange)
            {
                bp.ChannelBP = _general.BpChannelCode;
            }
        }

        internal void SetTechnician(SAPbobsCOM.BusinessPartners bp)
        {
            if (_general.TechnicianChange)
            {
                bp.DefaultTechnician = _general.Technician;
            }
        }

        internal void SetFactoringIndicator(SAPbobsCOM.BusinessPartners bp)
        {
            if (_general.FactoringIndicator != "X")
            {
                bp.Indicator = _general.FactoringIndicator;
            }
        }

        internal void SetLanguage(SAPbobsCOM.BusinessPartners bp)
        {
            if (_general.Language != -999)
            {
                bp.LanguageCode = _general.Language;
            }
        }

        internal void SetActiveInactive(SAPbobsCOM.BusinessPartners bp)
        {
            // Both Valid and Frozen are set together as an opposite pair. Any other enum value
            // changes neither of them.
            switch (_general.ActiveInactive)
            {
                case ActiveInactive.Active:
                    bp.Valid = SAPbobsCOM.BoYesNoEnum.tYES;
                    bp.Frozen = SAPbobsCOM.BoYesNoEnum.tNO;
                    break;
                case ActiveInactive.Inactive:
                    bp.Frozen = SAPbobsCOM.BoYesNoEnum.tYES;
                    bp.Valid = SAPbobsCOM.BoYesNoEnum.tNO;
                    break;
            }
        }
    }
}
