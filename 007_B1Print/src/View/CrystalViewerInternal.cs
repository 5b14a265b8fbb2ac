/*
 * Hosts the internal Crystal report viewer window inside the Business One client. OpenForm creates
 * the shared viewer for a report and a parent form, then subscribes to its page-click and email
 * events. EventItem forwards resize, activate and unload events of this form type to the .NET form
 * registered under the same unique id, so the embedded viewer follows its host window. The email
 * handler reruns the parent form's email report action and reports the outcome in the status bar.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using B1Print.Model;
using Shared.View;
using SBO.QuariFen;
using SBO.QuariFen.View;
using SBO.Logging;
using SBO.UI.Events;
using SBO.UI;
using B1Print.Control;
using B1Print.Control.UI;
using Translation = B1Print.LRF.Translation;


namespace B1Print.View
{
    public class CrystalViewerInternal : ModuleFormAdapter
    {
        public const string FormType = "BOY_85_CVCFORM";

        public CrystalViewerInternal(AddonData addonData)
            : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Events of other form types are ignored once the base handler has run.
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_RESIZE)
                {
                    // Returns null when no .NET form is registered under that id, in which case
                    // the event is simply dropped.
                    DotNetForm dotNetForm = DotNetForm.GetFormsByUniqueId(eventForm.UniqueID);
                    if (dotNetForm != null)
                    {
                        dotNetForm.Resized();
                    }
                }
                else if (pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_ACTIVATE)
                {
                    DotNetForm dotNetForm = DotNetForm.GetFormsByUniqueId(eventForm.UniqueID);

                    if (dotNetForm != null)
                    {
                        dotNetForm.Active();
                    }
                }
                else if (pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_UNLOAD)
                {
                    // Called without a lookup, passing only the id so the .NET form tied to this
                    // window can be released.
                    DotNetForm.FormClosed(eventForm.UniqueID);
                }
            }
        }

        public static void OpenForm(ReportDocument reportDocument, string parentFormUid)
        {
            Shared.View.CrystalViewer form = new Shared.View.CrystalViewer(reportDocument, parentFormUid);

            form.OpenForm(FormType, Translation.B1PrintAndDelivery, 1000, 900, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, SBO.QuariFen.Model.DefaultWindowPosition.Centered, SAPbouiCOM.BoFormStateEnum.fs_Restore);
            // The handlers are attached after the window is opened. Being static, they keep no
            // instance state and rely on the parent form uid carried in the event arguments.
            form.ClickPage += CrystalViewerClickPage;
            form.Email += CrystalViewerEmail;
        }

        private static void CrystalViewerEmail(Shared.View.EmailEventArgs e)
        {
            B1Form parentForm;
            // The email action runs against the parent form, so that form must still be open;
            // otherwise only an error is shown.
            if (B1Form.IsFormOpen(e.ParentFormUid, false, out parentForm))
            {
                ExecutionResult result = new UiReportExecutionController().ReactToEvent(parentForm, ReportEvent.EmailButton, true, ExecutionSource.Window);

                // FinalizeExecution reports whether the result holds blocking errors, and only
                // then are block notifications shown. The status bar message depends solely on
                // whether the action executed.
                bool hasBlockingErrors = Module.FinalizeExecution(parentForm, result);
                if (hasBlockingErrors)
                {
                    Module.CheckForBlockNotifications(result);
                }

                if (!result.Executed)
                {
                    Notification.StatusbarError(Translation.ErrorDuringEmailPleaseCheckErrorWindow);
                }
                else
                {
                    Notification.StatusbarSuccess(Translation.EmailCompleted);
                }
            }
            else
            {
                Notification.StatusbarError(Translation.OriginalWindowWasClosedSoUnableToEmail);
            }
        }

        private static void CrystalViewerClickPage(PageMouseEventArgs e)
        {
            CrystalViewer.HandleHyperLinkClick(e);
        }
    }
}
