/*
 * Replaces keywords in a text with values from a B1 form, the company and the current document.
 * ReplaceKeywords runs a fixed chain: special keywords and the DOCKEY@ token, then document number
 * patterns, then dynamic form item data, then document keywords for sales and purchase forms, then
 * special SQL, e-mail keywords and a final SQL transform. Each step works on the previous step's
 * output, so a step only sees the placeholders that earlier steps left in place.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using B1Print.Model;
using SAPbobsCOM;
using SBO.Businesslogic;
using SBO.DataAccess;
using Documents = SBO.DI.B1BusinessObjects.Documents;
using Payments = SBO.DI.B1BusinessObjects.Payments;
using ServiceCalls = SBO.DI.B1BusinessObjects.ServiceCalls;
using SBO.UI;

namespace B1Print.Control.UI
{
    public static class UiKeywordMapper
    {
        /// <summary>
        /// formDataObjectKey may be null or empty; the DOCKEY@ step then uses the form alone, and
        /// the document number step does nothing. langCode only reaches the business partner
        /// language object name step.
        /// </summary>
        public static string ReplaceKeywords(B1Form eventForm, string result, string formDataObjectKey, int? langCode)
        {
            result = ReplaceSpecialKeywords(eventForm, result, langCode, formDataObjectKey);

            // Runs before the dynamic item data step. The document number item patterns and DOCNUM
            // datasource patterns are already replaced with the number looked up from the document
            // key, so the dynamic step no longer finds them.
            result = AdjustDocNumInAddSituations(eventForm, formDataObjectKey, result);

            result = DynamicItemData.ReplaceDynamicKeywordsWithData(0, eventForm, result, DynamicItemDataOutputStyle.RawStyle, formDataObjectKey);

            // Only sales and purchase document forms get document keywords. The DocEntry comes
            // from the form's data source for the table mapped from the form type; a form type
            // with no mapped table skips this step.
            if (SBO.ID.FormType.IsSalesOrPurchaseDocument(eventForm.TypeEx))
            {
                string table = SBO.ID.Table.GetFromFormType(eventForm.TypeEx);
                if (table != null)
                {
                    result = DocumentKeywordMapper.ReplaceSpecialDocumentKeywords(result, table, eventForm.DBDatasources[table].GetValueAsInteger("DocEntry"));
                }
            }

            result = B1DynamicSyntax.HandleSpecialSqlReplacement(result);

            result = EmailKeywordMapperController.ReplaceEmailKeywords(result);

            result = DocumentSqlTransformer.TransfromSql(result);

            return result;
        }

        /// <summary>
        /// Changes value only when formDataObjectKey is non-empty, a document key is found and the
        /// form type maps to an object type; otherwise value returns unchanged. Payments and
        /// service calls have their own number lookup. Contacts, sales opportunities and pick lists
        /// are left as they are. Every other object type goes through the marketing document
        /// lookup.
        /// </summary>
        public static string AdjustDocNumInAddSituations(B1Form eventForm, string formDataObjectKey, string value)
        {
            if (!string.IsNullOrEmpty(formDataObjectKey))
            {
                var docKey = B1CrystalReportKeywords.GetCrystalReportDocKey(eventForm.TypeEx, formDataObjectKey);
                if (docKey != null)
                {
                    string objectTypeString = SBO.ID.ObjectType.GetFromFormType(eventForm.TypeEx);

                    if (!string.IsNullOrEmpty(objectTypeString))
                    {
                        // The object type string is converted to an integer, so a non-numeric
                        // value throws here.
                        var objectType = (BoObjectTypes)Convert.ToInt32(objectTypeString);
                        switch (objectType)
                        {
                            case BoObjectTypes.oIncomingPayments:
                            case BoObjectTypes.oVendorPayments:
                                value = AdjustNumberForPayments(value, docKey, objectType);
                                break;
                            case BoObjectTypes.oContacts:
                            case BoObjectTypes.oSalesOpportunities:
                            case BoObjectTypes.oPickLists:
                                break;
                            case BoObjectTypes.oServiceCalls:
                                value = AdjustNumberForServiceCalls(value, docKey);
                                break;
                            default:
                                value = AdjustNumberForDocuments(value, docKey, objectType);
                                break;
                        }
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Looks up the document number with the doc key as DocEntry. Every item pattern for item
        /// 8, and every datasource pattern whose field is DOCNUM in any letter case, is replaced
        /// with that number. Aggregate passes the string through each match, and string.Replace
        /// swaps all occurrences of the matched pattern text.
        /// </summary>
        private static string AdjustNumberForDocuments(string value, object docKey, BoObjectTypes type)
        {
            var docNum = Documents.GetDocNumberFromDocEntry(type, docKey.ToString());
            var itemMatches = B1DynamicSyntax.GetItemPatternMatches(value);

            value = itemMatches.Where(itemMatch => itemMatch.ItemUid == "8")
                               .Aggregate(value, (current, itemMatch) => current.Replace(itemMatch.OriginalPattern, docNum.ToString()));

            // Datasource matches are read from the already updated string, after the item 8
            // patterns are gone.
            var datasourceMatches = B1DynamicSyntax.GetDatasourceMatches(value);

            value = datasourceMatches.Where(datasourceMatch => datasourceMatch.FieldUid.ToUpperInvariant() == "DOCNUM")
                                     .Aggregate(value, (current, datasourceMatch) => current.Replace(datasourceMatch.OriginalPattern, docNum.ToString()));

            return value;
        }

        /// <summary>
        /// Same steps as for documents, but the number comes from the service call lookup with the
        /// key converted to an integer, and the item pattern replaced is item 3.
        /// </summary>
        private static string AdjustNumberForServiceCalls(string value, object docKey)
        {
            var docNum = ServiceCalls.GetDocNumberFromDocEntry(Convert.ToInt32(docKey));
            var itemMatches = B1DynamicSyntax.GetItemPatternMatches(value);

            value = itemMatches.Where(itemMatch => itemMatch.ItemUid == "3")
                               .Aggregate(value, (current, itemMatch) => current.Replace(itemMatch.OriginalPattern, docNum.ToString()));

            var datasourceMatches = B1DynamicSyntax.GetDatasourceMatches(value);

            value = datasourceMatches.Where(datasourceMatch => datasourceMatch.FieldUid.ToUpperInvariant() == "DOCNUM")
                                     .Aggregate(value, (current, datasourceMatch) => current.Replace(datasourceMatch.OriginalPattern, docNum.ToString()));

            return value;
        }

        /// <summary>
        /// Same steps as for documents, using the payment number lookup for the given incoming or
        /// vendor payment type; the item pattern replaced is item 3.
        /// </summary>
        private static string AdjustNumberForPayments(string value, object docKey, BoObjectTypes type)
        {
            var docNum = Payments.GetDocNumberFromDocEntry(type, docKey.ToString());
            var itemMatches = B1DynamicSyntax.GetItemPatternMatches(value);

            value = itemMatches.Where(itemMatch => itemMatch.ItemUid == "3")
                               .Aggregate(value, (current, itemMatch) => current.Replace(itemMatch.OriginalPattern, docNum.ToString()));

            var datasourceMatches = B1DynamicSyntax.GetDatasourceMatches(value);

            value = datasourceMatches.Where(datasourceMatch => datasourceMatch.FieldUid.ToUpperInvariant() == "DOCNUM")
                                     .Aggregate(value, (current, datasourceMatch) => current.Replace(datasourceMatch.OriginalPattern, docNum.ToString()));

            return value;
        }

        /// <summary>
        /// Each replacement works on the previous one's output. The object name for the business
        /// partner language runs before the plain object name, and the DOCKEY@ token is handled
        /// last.
        /// </summary>
        private static string ReplaceSpecialKeywords(B1Form eventForm, string result, int? langCode, string formDataObjectKey)
        {
            result = B1DynamicSyntax.SpecialKeywords.ReplaceObjectNameForBusinessPartnerLanguage(eventForm.TypeEx, result, langCode);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceObjectName(eventForm.TypeEx, result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceCompanyName(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceDatabaseName(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceInstallationId(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceLocalization(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplacePeriod(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceServerDate(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceServerName(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceServerTime(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceSystemId(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceUser(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceUserName(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceAttactmentFolder(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceBitmapFolder(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceExcelFolder(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceExtensionFolder(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceWordFolder(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceXmlFolder(result);
            result = ReplaceSpecialKeyword(result, eventForm, formDataObjectKey);
            return result;
        }

        /// <summary>
        /// Replaces every DOCKEY@ in any letter case. With a data object key, the document key
        /// comes from the form type and that key; if none is found, the token stays in the text.
        /// Without a key, the form overload supplies the document key.
        /// </summary>
        private static string ReplaceSpecialKeyword(string input, B1Form eventForm, string formDataObjectKey)
        {
            if (Regex.IsMatch(input, "DOCKEY@", RegexOptions.IgnoreCase))
            {
                if (!string.IsNullOrEmpty(formDataObjectKey))
                {
                    var docKey = B1CrystalReportKeywords.GetCrystalReportDocKey(eventForm.TypeEx, formDataObjectKey);
                    if (docKey != null)
                    {
                        input = Regex.Replace(input, "DOCKEY@", docKey.ToString(), RegexOptions.IgnoreCase);
                    }
                }
                else
                {
                    input = Regex.Replace(input, "DOCKEY@", B1CrystalReportKeywords.GetCrystalReportDocKey(eventForm).ToString(), RegexOptions.IgnoreCase);
                }
            }

            return input;
        }
    }
}
