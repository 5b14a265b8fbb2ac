/*
 * Shows a small form with an info text that must be confirmed before a metadata import; pressing
 * its Import button closes it and opens MetadataManagerImportResultForm. The form is built in code
 * only when B1Form.GetFromXml finds nothing for FormType, and is then saved with SaveToXML.
 */
namespace MasterDataManager.View
{
    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;

    public class MetadataManagerImportForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_81_MDMFI";

        public MetadataManagerImportForm(AddonData addonData) : base(addonData)
        {
        }

        /// <summary>
        /// Acts only on events of this form type; this form is closed before the result form opens,
        /// so both are never shown together.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.Import))
                {
                    // Exit current form
                    eventForm.Close();

                    // Import
                    MetadataManagerImportResultForm.OpenForm();
                }
            }
        }

        /// <summary>
        /// Public entry point; the form is frozen while its title is extended and is unfrozen in
        /// finally even if that throws.
        /// </summary>
        public static void OpenForm()
        {
            B1Form form = DesignForm();

            try
            {
                form.Freeze();
                form.AddEnviromentInformationToTitle();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                // Create form
                form = new B1Form(LRF.Translation.MetadataManagerImport, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_FixedNoTitle, 460, 100, false);

                B1StaticText textInfo = form.StaticTexts.Add(StaticText.Info, LRF.Translation.ToImportMetadataYouShouldExportFromADifferentDatabaseUsingTheExportFunctionFirst, 450);
                textInfo.Move(5, 5);

                form.Buttons.AddOk(Button.Import, SboTranslation.Import);
                form.Buttons.AddCancel();

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        #region Helper structs

        /// <summary>
        /// UIDs shared by DesignForm, which creates the items, and EventItem, which reacts to the
        /// Import button.
        /// </summary>
        private struct Button
        {
            public const string Import = "BOY_01";
        }

        private struct StaticText
        {
            public const string Info = "BOY_02";
        }

        #endregion Helper structs
    }
}
