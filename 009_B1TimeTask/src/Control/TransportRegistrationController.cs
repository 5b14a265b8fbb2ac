/*
 * Builds the three valid values for the transport registration setting. Each key is the enum
 * member's integer value as text, and each value is its translated label.
 */
using System;
using System.Collections.Generic;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SBO.QuariFen.LRF;

namespace B1TimeTask.Control
{
    public static class TransportRegistrationController
    {
        public static Dictionary<string, string> GetTransportRegistrationOptionsAsValidValues()
        {
            return new Dictionary<string, string>
            {
                {Convert.ToInt32(TransportRegistration.No).ToString(), SboTranslation.No},
                {Convert.ToInt32(TransportRegistration.Yes).ToString(), SboTranslation.Yes},
                {Convert.ToInt32(TransportRegistration.YesAndIncludeInBilling).ToString(), Translation.YesBillable},
            };
        }
    }
}
