/*
 * Adds Advanced editor buttons to forms 65088, 60071 and 60072, opens an external HTML editor on
 * the field a button belongs to, and writes the edited text back when the editor saves. EventItem
 * adds the buttons on form load; on a button press ShowEditor reads the field, computes a screen
 * rectangle over the form and starts the editor through OpenEditor.OpenEditorInThread. The
 * editor's SaveClicked event, subscribed in the constructor, carries back the form ID and item ID
 * so HtmlEditor_SaveClicked can find the form again. Everything after the base call in EventItem
 * is skipped when UseAdvancedEditor is off.
 */
namespace Toolbox.View
{
    using System;

    using Elderix.HtmlEditor;

    using SAPbouiCOM;

    using SBO.QuariFen;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;

    using Toolbox.Control;
    using Toolbox.LRF;

    public class AdvancedEditorForm : ModuleFormAdapter
    {
        public AdvancedEditorForm(AddonData addonData)
            : base(addonData)
        {
            // Subscribed per instance; saves from editors opened by ShowEditor arrive here with
            // the form and item IDs that were passed in.
            HtmlEditor.SaveClicked += HtmlEditor_SaveClicked;
        }

        private void HtmlEditor_SaveClicked(EventArgs e, string formUniqueId, string text, string item)
        {
            B1Form form;
            // If the source form is no longer open, the saved text is dropped without notice.
            if (B1Form.IsFormOpen(formUniqueId, true, out form))
            {
                // Shorter texts are written whole; longer ones are cut to their first 15999
                // characters with a status bar error. For example, 20000 characters keep 15999 and
                // lose 4001; exactly 15999 also takes the cut path but loses nothing.
                if (text.Length < 15999)
                {
                    form.EditTexts[item].ValueAsString = text;
                }
                else
                {
                    Notification.StatusbarError("SAP cannot handle a string bigger than 16000, your text has been shortened");
                    form.EditTexts[item].ValueAsString = text.Substring(0, 15999);
                }
            }
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // Base handling runs first, for every form type and regardless of the setting.
            base.EventItem(pVal, eventForm);

            if (ConfigurationController.GetConfiguration().Usability.UseAdvancedEditor)
            {
                // Each form type pairs a load-time design method with its button IDs, and passes
                // ShowEditor the field that button edits.
                switch (pVal.FormTypeEx)
                {
                    case "65088":
                        if (pVal.IsFormLoading())
                        {
                            this.DesignFormLineText(eventForm);
                        }
                        else if (pVal.IsItemPressed(Buttons.LineEditor))
                        {
                            ShowEditor(eventForm, EditText.LineTextField);
                        }

                        break;

                    case "60071":
                        if (pVal.IsFormLoading())
                        {
                            this.DesignPredefinedText(eventForm);
                        }
                        else if (pVal.IsItemPressed(Buttons.PredefinedTextEditor))
                        {
                            ShowEditor(eventForm, EditText.PredefinedTextField);
                        }

                        break;

                    case "60072":
                        if (pVal.IsFormLoading())
                        {
                            this.DesignFormOpenAndClosingRemarks(eventForm);
                        }
                        else if (pVal.IsItemPressed(Buttons.OpeningRemarksEditor))
                        {
                            ShowEditor(eventForm, EditText.OpeningRemarksTextField);
                        }
                        else if (pVal.IsItemPressed(Buttons.ClosingRemarksLineEditor))
                        {
                            ShowEditor(eventForm, EditText.ClosingRemarksTextField);
                        }
                        else if (!pVal.BeforeAction && pVal.EventType == BoEventTypes.et_FORM_RESIZE && eventForm.State != BoFormStateEnum.fs_Minimized)
                        {
                            eventForm.Buttons[Buttons.OpeningRemarksEditor].PlaceAboveEx(EditText.PredefinedTextField, 4);
                        }

                        break;
                }
            }
        }

        private static void ShowEditor(B1Form eventForm, string item)
        {
            try
            {
                // The counter is raised before the editor opens, even if reading the field then
                // throws.
                Shared.Module.HtmlEditorOpenCount++;

               var text = eventForm.EditTexts[item].ValueAsString;

                // Editor rectangle is the desktop offset plus the form's position, moved 5 right
                // and 65 down, with the same width and 5 more height. For example, desktop at
                // (0,0) and a 600 by 400 form at (100,50) give an editor at (105,115), 600 by 405.
                var formX = Connection.SboApplication.Desktop.Left + eventForm.Left + 5;
                var formY = Connection.SboApplication.Desktop.Top + eventForm.Top + 65;
                var formWidth = eventForm.Width;
                var formHeight = eventForm.Height + 5;

               OpenEditor.OpenEditorInThread(text, eventForm.UniqueID, item, formX, formY, formWidth, formHeight);
            }
            catch (Exception ex)
            {
                // Errors here are reported through Addon.ShowError and never reach the event loop.
                Addon.ShowError(ex);
            }
        }

        private void DesignFormLineText(B1Form eventForm)
        {
            // Button width 90, placed right of item 2 with offset 5.
            var button = eventForm.Buttons.Add(Buttons.LineEditor, Translation.AdvancedEditor, 90);
            button.PlaceRightTo("2", 5);
        }

        private void DesignPredefinedText(B1Form eventForm)
        {
            var button = eventForm.Buttons.Add(Buttons.PredefinedTextEditor, Translation.AdvancedEditor, 90);
            button.PlaceRightTo("3", 5);
        }

        private void DesignFormOpenAndClosingRemarks(B1Form eventForm)
        {
            // Each button goes below its own field, and the first is linked to field 9.
            var button1 = eventForm.Buttons.Add(Buttons.OpeningRemarksEditor, Translation.AdvancedEditor, 90);
            var button2 = eventForm.Buttons.Add(Buttons.ClosingRemarksLineEditor, Translation.AdvancedEditor, 90);
            button1.PlaceBelow(EditText.OpeningRemarksTextField, 5);
            button2.PlaceBelow(EditText.ClosingRemarksTextField, 5);
            button1.LinkTo(EditText.PredefinedTextField);
        }

        /// <summary>
        /// Item IDs of the added buttons; EventItem matches presses against them, so each must be
        /// unique on its form.
        /// </summary>
        private struct Buttons
        {
            public const string LineEditor = "BOY_EDI_1";

            public const string OpeningRemarksEditor = "BOY_EDI_2";

            public const string ClosingRemarksLineEditor = "BOY_EDI_3";

            public const string PredefinedTextEditor = "BOY_EDI_4";
        }

        /// <summary>
        /// Item IDs of fields on the target forms, used both to read and write the text and to
        /// position the buttons.
        /// </summary>
        private struct EditText
        {
            public const string LineTextField = "5";

            public const string OpeningRemarksTextField = "7";

            public const string ClosingRemarksTextField = "10";

            public const string PredefinedTextField = "9";
        }
    }
}
