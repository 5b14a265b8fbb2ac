/*
 * Finds the business partner code, its language and the contact person code for the document or
 * object shown in a form. With a custom report configuration the values come from the configured
 * UI expressions, filled in from the form through DynamicItemData. Otherwise the form's TypeEx
 * selects a data source and field from fixed lookup tables and the value is read from that data
 * source. The language is looked up only when the company has multi-language support, either from
 * the document's own field or through the business partner code.
 */
using System;
using System.Collections.Generic;
using SBO.Businesslogic;
using SBO.UI;
using B1Print.Model;

namespace B1Print.Control.UI
{
    public static class UiBusinessPartnerMapper
    {
        /// <summary>
        /// Returns a BusinessPartnerModel holding the partner code and an optional language id;
        /// both are null when the form type is unknown.
        /// </summary>
        public static BusinessPartnerModel GetBpModel(B1Form eventForm, EventParameters eventParameters)
        {
            // A null eventParameters skips the custom branch, but when it is present its
            // ReportConfiguration and Type must be set, since they are dereferenced here.
            if (eventParameters != null && eventParameters.ReportConfiguration.Type.IsCustom)
            {
                var customCardcodeOrNameUi = eventParameters.ReportConfiguration.Type.CustomMassDelivery.CustomBpCodeUi;
                string cardCodeOrName = DynamicItemData.ReplaceDynamicKeywordsWithData(0, eventForm, customCardcodeOrNameUi);

                var customLangIdUi = eventParameters.ReportConfiguration.Type.CustomMassDelivery.CustomLangIdUi;
                var langIdStýle = DynamicItemData.ReplaceDynamicKeywordsWithData(0, eventForm, customLangIdUi);
                int? langId = null;

                int nParsed;
                // The filled-in language text becomes an id only if it parses as an integer, e.g.
                // "3" gives 3 while "" or "EN" give null.
                if (!String.IsNullOrEmpty(langIdStýle) && Int32.TryParse(langIdStýle, out nParsed))
                {
                    langId = nParsed;
                }

                return new BusinessPartnerModel(cardCodeOrName, langId);
            }

            // The form type selects both the header data source and the field to read; the same
            // key is reused for the language lookup below.
            string objectType = eventForm.TypeEx;

            //For these objects it is rather easy, as they just have CardCode and LangCode fields
            var basicMapper = new Dictionary<string, MapperElement>
            {
                {"140", new MapperElement("ODLN", "CardCode")},
                {"65300", new MapperElement("ODPI", "CardCode")},
                {"65308", new MapperElement("ODPI", "CardCode")},
                {"133", new MapperElement("OINV", "CardCode")},
                {"60090", new MapperElement("OINV", "CardCode")},
                {"139", new MapperElement("ORDR", "CardCode")},
                {"149", new MapperElement("OQUT", "CardCode")},
                {"60091", new MapperElement("OINV", "CardCode")},
                {"180", new MapperElement("ORDN", "CardCode")},
                {"179", new MapperElement("ORIN", "CardCode")},
                {"181", new MapperElement("ORPC", "CardCode")},
                {"65301", new MapperElement("ODPO", "CardCode")},
                {"65309", new MapperElement("ODPO", "CardCode")},
                {"143", new MapperElement("OPDN", "CardCode")},
                {"182", new MapperElement("ORPD", "CardCode")},
                {"141", new MapperElement("OPCH", "CardCode")},
                {"142", new MapperElement("OPOR", "CardCode")},
                {"540000988", new MapperElement("OPQT", "CardCode")},
                {"60092", new MapperElement("OPCH", "CardCode")},
                {"992", new MapperElement("OALC", "CardCode")},
                {"134", new MapperElement("OCRD", "CardCode")},
                {"320", new MapperElement("OOPR", "CardCode")},
                {"651", new MapperElement("OCLG", "CardCode")},
                {"170", new MapperElement("ORCT", "CardCode")},
                {"426", new MapperElement("OVPM", "CardCode")},
                {"60110", new MapperElement("OSCL", "customer")},
                {"60150", new MapperElement("OINS", "customer")},
                {"60126", new MapperElement("OCTR", "cstmrCode")},
                {"65211", new MapperElement("OWOR", "CardCode")},
                {"940", new MapperElement("OWTR", "CardCode")},
            };

            //For these objects the LangCode is stored on the document itself
            var langIdMapper = new Dictionary<string, MapperElement>
            {
                {"140", new MapperElement("ODLN", "LangCode")},
                {"65300", new MapperElement("ODPI", "LangCode")},
                {"65308", new MapperElement("ODPI", "LangCode")},
                {"133", new MapperElement("OINV", "LangCode")},
                {"60090", new MapperElement("OINV", "LangCode")},
                {"139", new MapperElement("ORDR", "LangCode")},
                {"149", new MapperElement("OQUT", "LangCode")},
                {"60091", new MapperElement("OINV", "LangCode")},
                {"180", new MapperElement("ORDN", "LangCode")},
                {"179", new MapperElement("ORIN", "LangCode")},
                {"181", new MapperElement("ORPC", "LangCode")},
                {"65301", new MapperElement("ODPO", "LangCode")},
                {"65309", new MapperElement("ODPO", "LangCode")},
                {"143", new MapperElement("OPDN", "LangCode")},
                {"182", new MapperElement("ORPD", "LangCode")},
                {"141", new MapperElement("OPCH", "LangCode")},
                {"142", new MapperElement("OPOR", "LangCode")},
                {"540000988", new MapperElement("OPQT", "LangCode")},
                {"60092", new MapperElement("OPCH", "LangCode")},
            };

            // Each key maps to a data source name and a field that holds the partner code, which
            // may differ per table (CardCode, customer, cstmrCode).
            if (basicMapper.ContainsKey(objectType))
            {
                var mapperElement = basicMapper[objectType];

                string cardCode = eventForm.DBDatasources[mapperElement.Table].GetValueAsString(mapperElement.Field);

                int? langId = null;

                // Without multi-language support the language stays null even when a code was
                // found.
                if (B1CompanyInfo.GetCompanyInfo().MultiLanguageSupport)
                {
                    if (langIdMapper.ContainsKey(objectType))
                    {
                        var langIdMapperElement = langIdMapper[objectType];

                        langId = eventForm.DBDatasources[langIdMapperElement.Table].GetValueAsInteger(langIdMapperElement.Field);
                    }
                    else
                    {
                        // Types in basicMapper but not in langIdMapper, such as "134" or "992",
                        // take the language from the partner record through the partner code
                        // instead of from the document.
                        langId = LanguageController.GetLanguageFromBpCode(cardCode);
                    }
                }

                return new BusinessPartnerModel(cardCode, langId);
            }

            // Unmapped form types give an empty model rather than an exception.
            return new BusinessPartnerModel(null, null);
        }

        /// <summary>
        /// Returns the contact person code for the form, or null when it cannot be found or parsed.
        /// </summary>
        public static int? GetContactPersonCode(B1Form eventForm, EventParameters eventParameters)
        {
            if (eventParameters != null && eventParameters.ReportConfiguration.Type.IsCustom)
            {
                var customContactCodeUi = eventParameters.ReportConfiguration.Type.CustomMassDelivery.CustomContactCodeUi;
                string customContactCode = DynamicItemData.ReplaceDynamicKeywordsWithData(0, eventForm, customContactCodeUi);

                int? result = null;

                int nParsed;
                // As with the language id, only text that parses as an integer counts; anything
                // else returns null.
                if (!String.IsNullOrEmpty(customContactCode) && Int32.TryParse(customContactCode, out nParsed))
                {
                    result = nParsed;
                }

                return result;
            }

            string objectType = eventForm.TypeEx;

            //For these objects the contact person code is stored on the object itself
            var basicMapper = new Dictionary<string, MapperElement>
            {
                {"140", new MapperElement("ODLN", "CntctCode")},
                {"65300", new MapperElement("ODPI", "CntctCode")},
                {"65308", new MapperElement("ODPI", "CntctCode")},
                {"133", new MapperElement("OINV", "CntctCode")},
                {"60090", new MapperElement("OINV", "CntctCode")},
                {"139", new MapperElement("ORDR", "CntctCode")},
                {"149", new MapperElement("OQUT", "CntctCode")},
                {"60091", new MapperElement("OINV", "CntctCode")},
                {"180", new MapperElement("ORDN", "CntctCode")},
                {"179", new MapperElement("ORIN", "CntctCode")},
                {"181", new MapperElement("ORPC", "CntctCode")},
                {"65301", new MapperElement("ODPO", "CntctCode")},
                {"65309", new MapperElement("ODPO", "CntctCode")},
                {"143", new MapperElement("OPDN", "CntctCode")},
                {"182", new MapperElement("ORPD", "CntctCode")},
                {"141", new MapperElement("OPCH", "CntctCode")},
                {"142", new MapperElement("OPOR", "CntctCode")},
                {"540000988", new MapperElement("OPQT", "CntctCode")},
                {"60092", new MapperElement("OPCH", "CntctCode")},
                {"320", new MapperElement("OOPR", "CprCode")},
                {"651", new MapperElement("OCLG", "CntctCode")},
                {"170", new MapperElement("ORCT", "CntctCode")},
                {"426", new MapperElement("OVPM", "CntctCode")},
                {"940", new MapperElement("OWTR", "CntctCode")},
                {"60110", new MapperElement("OSCL", "ContctCode")},
                {"60150", new MapperElement("OINS", "contactCod")},
                {"60126", new MapperElement("OCTR", "cntctCode")},
            };

            // Some types that have a partner code, such as "134", "992" and "65211", have no entry
            // here, so for them the contact code is null even though GetBpModel finds a partner.
            if (basicMapper.ContainsKey(objectType))
            {
                var mapperElement = basicMapper[objectType];
                return eventForm.DBDatasources[mapperElement.Table].GetValueAsInteger(mapperElement.Field);
            }

            return null;
        }

        /// <summary>
        /// Pairs a data-source name with the field to read from it.
        /// </summary>
        private class MapperElement
        {
            public MapperElement(string table, string field)
            {
                Table = table;
                Field = field;
            }

            public string Table { get; private set; }
            public string Field { get; private set; }
        }
    }
}
