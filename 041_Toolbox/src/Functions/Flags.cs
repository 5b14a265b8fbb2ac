/*
 * Adds a hidden 16 by 11 picture next to the card code field when a partner form or document form
 * loads. Whenever a record loads or the card code is validated with a new value, the picture is
 * pointed at the country's bitmap. The picture is cleared when the form enters find or add mode.
 * IsEnabled decides which form types each handler acts on, and SetupEventFilter registers the
 * load, data-load and validate events for those types. ShowFlag needs the picture to exist and
 * does nothing on forms that lack it.
 */
namespace Toolbox.Functions
{
    using System;

    using SAPbouiCOM;

    using SBO.QuariFen;
    using SBO.ID;
    using SBO.Logging;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems.Xml;

    using Toolbox.Control;
    using Toolbox.Model;

    /// <summary>
    /// Shows the flag of the business partner's country (flags\CC.bmp in the add-on resource
    /// folder) beside the card code, on the business partner form and on sales and purchase
    /// documents.
    /// </summary>
    public class Flags : IFunction, IFunctionItemEvent, IFunctionMenuEvent, IFunctionFormDataEvent
    {
        private struct PictureBox
        {
            public const string Flag = "BOY_FLAG";
        }

        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            if (!IsEnabled(pVal.FormTypeEx, config))
            {
                return;
            }

            // The picture is added before the form loads, so it is already in place when the first
            // record is displayed.
            if (pVal.IsFormLoading(EventState.Before))
            {
                AddFlag(eventForm);
            }
            // A new card code on a document shows the flag of that partner at once.
            else if (pVal.EventType == BoEventTypes.et_VALIDATE && !pVal.BeforeAction && pVal.ItemChanged && pVal.ItemUID == CardCodeItem(pVal.FormTypeEx))
            {
                SetFlag(eventForm);
            }
        }

        public void HandleMenuEvent(B1MenuEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            // Find and add mode show no record, so no flag either.
            if (!pVal.BeforeAction && eventForm != null && IsEnabled(eventForm.TypeEx, config) && (pVal.MenuUID == "1281" || pVal.MenuUID == "1282"))
            {
                ShowFlag(eventForm, string.Empty);
            }
        }

        public void HandleFormDataEvent(B1FormDataEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            if (IsEnabled(pVal.FormTypeEx, config) && pVal.IsDataLoad() && pVal.ActionSuccess)
            {
                SetFlag(eventForm);
            }
        }

        private static bool IsEnabled(string formType, Config config)
        {
            // Form 134 depends only on the partner setting. Any other type needs both the
            // documents setting and a sales or purchase document type.
            return formType == "134" ? config.BusinessPartner.UseFlags : config.Documents.UseFlags && FormType.IsSalesOrPurchaseDocument(formType);
        }

        private static string CardCodeItem(string formType)
        {
            // On form 134 the card code item is UID "5"; on every document type it is "4".
            return formType == "134" ? "5" : "4";
        }

        private static void AddFlag(B1Form eventForm)
        {
            try
            {
                var xmlFlag = new XmlGuiGenerator();
                // Created empty and invisible; ShowFlag sets the file and makes it visible once a
                // country is known.
                var picture = new XmlPicture(PictureBox.Flag)
                                  {
                                      Picture = string.Empty,
                                      Width = 16,
                                      Height = 11,
                                      Visible = false,
                                  };
                picture.PlaceRightTo(eventForm, CardCodeItem(eventForm.TypeEx), 5);
                xmlFlag.AddItem(picture);
                // The generated XML is applied to the form by its UID, which adds the picture next
                // to the card code.
                xmlFlag.Apply(eventForm.UniqueID);
            }
            catch (Exception ex)
            {
                // If adding the picture fails, the error is logged and the form still opens
                // without a flag.
                Log.WriteDefaultLogEntry("Could not add flags: " + ex, LogEntryType.Error);
            }
        }

        private static void SetFlag(B1Form eventForm)
        {
            // Documents read CardCode from the header table that belongs to the form type; form
            // 134 reads it from OCRD.
            var table = eventForm.TypeEx == "134" ? "OCRD" : Table.GetFromFormType(eventForm.TypeEx);
            var cardCode = eventForm.DBDatasources[table].GetValueAsString("CardCode");
            // The partner's country code becomes the name of the bitmap file.
            ShowFlag(eventForm, CountryController.GetCountryFromBusinessPartner(cardCode));
        }

        private static void ShowFlag(B1Form eventForm, string country)
        {
            try
            {
                var picture = eventForm.PictureBoxes[PictureBox.Flag];
                // For example, the country "DE" gives <resource folder>\flags\DE.bmp; an empty
                // country clears the picture path.
                picture.Picture = country == string.Empty ? string.Empty : Addon.AddonData.GetAddonResourceFolder() + @"\flags\" + country + ".bmp";
                // The picture is hidden whenever there is no country, for example in find or add
                // mode.
                picture.Visible = country != string.Empty;
            }
            catch
            {
                // A form that did not get the flag (opened before the function was switched on).
            }
        }

        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (config.BusinessPartner.UseFlags)
            {
                eventFilter.Add(BoEventTypes.et_FORM_LOAD, "134");
                eventFilter.Add(BoEventTypes.et_FORM_DATA_LOAD, "134");
            }

            if (config.Documents.UseFlags)
            {
                // Types rejected by FormType.IsSalesOrPurchaseDocument still receive these events,
                // but IsEnabled ignores them.
                var formTypes = new[] { "149", "60091", "65300", "65308", "140", "139", "180", "179", "133", "60090", "60092", "65309", "65301", "141", "540000988", "142", "181", "182", "143" };
                eventFilter.Add(BoEventTypes.et_FORM_LOAD, formTypes);
                eventFilter.Add(BoEventTypes.et_FORM_DATA_LOAD, formTypes);
                eventFilter.Add(BoEventTypes.et_VALIDATE, formTypes);
            }
        }
    }
}
