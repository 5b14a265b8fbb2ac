/*
 * Event arguments carrying the number of the configuration to launch, the print-and-deliver report
 * event and the form it came from. All three are set by the constructor and cannot be changed
 * afterwards.
 */
using System;
using SBO.UI;

namespace UniversalFunctions.Functions.Macro.Model
{
    public class B1PrintAndDeliveryLaunchRequestArgs : EventArgs
    {
        public int ConfigurationToLaunch { get; private set; }

        public B1PrintAndDeliverReportEvent B1PrintAndDeliverReportEvent { get; private set; }

        public B1Form EventForm { get; private set; }

        public B1PrintAndDeliveryLaunchRequestArgs(int configurationToLaunch, B1PrintAndDeliverReportEvent b1PrintAndDeliverReportEvent, B1Form eventForm)
        {
            ConfigurationToLaunch = configurationToLaunch;
            B1PrintAndDeliverReportEvent = b1PrintAndDeliverReportEvent;
            EventForm = eventForm;
        }
    }
}
