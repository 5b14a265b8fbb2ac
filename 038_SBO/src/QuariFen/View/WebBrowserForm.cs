/*
 * Routes SAP Business One item events for forms of type BOY_SBO_WEBFORM to the matching
 * DotNetForm, looked up by the form's unique ID, and opens such forms by wrapping content in a
 * WebBrowser control. Resize and activate events are forwarded to the form that is found, while a
 * close event tells DotNetForm that the ID is gone.
 */
using SAPbouiCOM;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;

namespace SBO.QuariFen.View
{
    public class WebBrowserForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_SBO_WEBFORM";

        public WebBrowserForm(AddonData addonData)
            : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // The base handler runs first for every event; only events from this form type get the
            // extra handling below.
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.EventType == BoEventTypes.et_FORM_RESIZE)
                {
                    // A null lookup result is skipped, so a form with no registered DotNetForm
                    // ignores the resize.
                    var form = DotNetForm.GetFormsByUniqueId(eventForm.UniqueID);
                    if (form != null)
                    {
                        form.Resized();
                    }
                } else if (pVal.EventType == BoEventTypes.et_FORM_ACTIVATE)
                {
                    DotNetForm form = DotNetForm.GetFormsByUniqueId(eventForm.UniqueID);
                    if (form != null)
                    {
                        form.Active();
                    }
                } else if(pVal.EventType == BoEventTypes.et_FORM_CLOSE)
                {
                    DotNetForm.FormClosed(eventForm.UniqueID);
                }
            }
        }

        public static void OpenFormEmbeddedYouTube(string content, ContentType contentType = ContentType.EmbeddedYouTubeVideoMedium)
        {
            OpenForm(content, ContentType.EmbeddedYouTubeVideoMedium, string.Empty, 655, 519, BoFormBorderStyle.fbs_FixedNoTitle,
                DefaultWindowPosition.Centered,BoFormStateEnum.fs_Restore);
        }

        public static void OpenForm(string content, ContentType contentType, string formTitle, int width, int height,
            BoFormBorderStyle boFormBorderStyle, DefaultWindowPosition defaultWindowPosition,
            BoFormStateEnum formState)
        {
            // The WebBrowser control creates the form under FormType, so the form's later events
            // pass the type check in EventItem.
            var contentControl = new WebBrowser(content, contentType);
            contentControl.OpenForm(FormType, formTitle, width, height, boFormBorderStyle,
                defaultWindowPosition,formState, null, null, true);
        }
    }
}
