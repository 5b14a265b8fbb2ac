/*
 * Turns a macro command argument of the form "number|action" into a print-and-delivery request.
 * The request, with the current form, goes to whatever handlers are attached to the static
 * B1PrintAndDeliveryLaunchRequest event. The controller prints nothing itself: it parses the
 * argument, reports bad input on the status bar and raises the event.
 */
using SBO.UI;
using System;
using UniversalFunctions.Functions.Macro.Model;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class B1PrintAndDeliveryLaunchController
    {
        public delegate void B1PrintAndDeliveryLaunchRequestDelegate(B1PrintAndDeliveryLaunchRequestArgs e);
        public static event B1PrintAndDeliveryLaunchRequestDelegate B1PrintAndDeliveryLaunchRequest;

        /// <summary>
        /// Requires exactly one '|' separator; any other number of parts returns without a message
        /// or event. Example: " 12 | print " gives configuration 12 and PrintButton, since both
        /// parts are trimmed and the action is upper-cased.
        /// </summary>
        public static void B1PrintAndDeliveryCommand(IFunctionActivationArguments functionActivationArguments, string arguments)
        {
            string[] args = arguments.Split('|');
            if (args.Length == 2)
            {
                int reportConfigurationNumber = 0;

                if (int.TryParse(args[0].Trim(), out reportConfigurationNumber))
                {
                    string eventRequest = args[1].Trim().ToUpperInvariant();
                    B1PrintAndDeliverReportEvent printPreviewEvent = B1PrintAndDeliverReportEvent.PrintPreviewButton;

                    // An unknown action shows an error but still goes on to raise the event,
                    // carrying the PrintPreviewButton value set above.
                    switch (eventRequest)
                    {
                        case "PRINT":
                            printPreviewEvent = B1PrintAndDeliverReportEvent.PrintButton;
                            break;
                        case "PREVIEW":
                            printPreviewEvent = B1PrintAndDeliverReportEvent.PrintPreviewButton;
                            break;
                        case "EMAIL":
                            printPreviewEvent = B1PrintAndDeliverReportEvent.EmailButton;
                            break;
                        case "PDF":
                            printPreviewEvent = B1PrintAndDeliverReportEvent.PdfButton;
                            break;
                        case "ADD":
                            printPreviewEvent = B1PrintAndDeliverReportEvent.AddDocument;
                            break;
                        case "DOCUMENTPRINT":
                            printPreviewEvent = B1PrintAndDeliverReportEvent.DocumentPrinting;
                            break;
                        default:
                            Notification.StatusbarError("Unknown second argument. Options for this argument are PRINT, PREVIEW, EMAIL, PDF, ADD or DOCUMENTPRINT");
                            break;
                    }

                    // The handler list is copied to a local, so a handler removed between the null
                    // check and the call cannot make the call fail.
                    var e = B1PrintAndDeliveryLaunchRequest;
                    if (e != null)
                    {
                        e(new B1PrintAndDeliveryLaunchRequestArgs(reportConfigurationNumber, printPreviewEvent, functionActivationArguments.CurrentForm));
                    }
                }
                else
                {
                    Notification.StatusbarError("First argument was not a number. It need to be a valid Report configuration number");
                }
            }
        }
    }
}
