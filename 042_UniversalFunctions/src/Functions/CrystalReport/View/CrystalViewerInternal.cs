/*
 * Hosts a Crystal Reports viewer inside an SAP Business One form and keeps it in step with that
 * form's events. OpenForm wraps the given ReportDocument in a CrystalViewer, opens it maximized
 * and centred, and routes page clicks to the hyperlink handler. EventItem handles only this form
 * type: it passes resize and activate events to the DotNetForm registered under the SAP form's
 * UniqueID, and reports form close by that UniqueID.
 */
#region Using Directives

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.UI.Events;
using Shared.View;
#endregion
namespace UniversalFunctions.Functions.CrystalReport.View
{
    public class CrystalViewerInternal : ModuleFormAdapter
    {
        public const string FormType = "BOY_41_CVCFORM";

        public CrystalViewerInternal(AddonData addonData)
            : base(addonData)
        {

        }

        public override void EventItem(B1ItemEvent pVal, SBO.UI.B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {

                if (pVal.EventType == BoEventTypes.et_FORM_RESIZE)
                {
                    // Resize and activate both look up the hosted viewer by the SAP form's
                    // UniqueID; if nothing is registered under that id, the event is ignored.
                    DotNetForm water = DotNetForm.GetFormsByUniqueId(eventForm.UniqueID);
                    if (water != null)
                    {
                        water.Resized();
                    }
                }
                else if (pVal.EventType == BoEventTypes.et_FORM_ACTIVATE)
                {
                    DotNetForm water = DotNetForm.GetFormsByUniqueId(eventForm.UniqueID);
                    if (water != null)
                    {
                        water.Active();
                    }
                }
                else if (pVal.EventType == BoEventTypes.et_FORM_CLOSE)
                {
                    // Close needs no lookup here: only the UniqueID is passed to
                    // DotNetForm.FormClosed.
                    DotNetForm.FormClosed(eventForm.UniqueID);

                }
            }
        }

        public static void OpenForm(ReportDocument reportDocument)
        {
            var viewer = new CrystalViewer(reportDocument);
            viewer.OpenForm(FormType, LRF.Translation.CrystalReport, 1000, 900, BoFormBorderStyle.fbs_Sizable, DefaultWindowPosition.Centered, BoFormStateEnum.fs_Maximized);
            // The handler is static and is attached after the form has opened; each page click
            // goes straight to CrystalReportViewer.HandleHyperLinkClick.
            viewer.ClickPage += CrystalViewerClickPage;
        }

        private static void CrystalViewerClickPage(PageMouseEventArgs e)
        {
            CrystalReportViewer.HandleHyperLinkClick(e);
        }

    }
}
