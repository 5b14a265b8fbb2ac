/*
 * Fills report templates for print requests that come from outside the add-in's own forms:
 * document printing, account balance, dunning wizard and custom printing.
 * CorrectFormTypeForExternalPrinting and GetFormTypeFromTable first settle which form type a
 * request belongs to. TransformDynamicSyntax then finds the record's key value and resolves each
 * placeholder with a SELECT on that key through the two private ReplaceValue helpers, which do the
 * query and the formatting. The Is... and ShouldIgnore predicates classify form type strings for
 * callers. Every member is static and nothing is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using B1Print.Model;
using SBO.Businesslogic;
using SBO.DataAccess;

namespace B1Print.Control.DI
{
    public static class ExternalFormPrintingController
    {
        /// <summary>
        /// Document-printing types are replaced by the form type derived from the print data's
        /// table. The preview type is mapped onto the value IsFormTypeAccountBalancePrinting tests
        /// for, so both are handled the same way. Any other value is returned unchanged.
        /// </summary>
        public static string CorrectFormTypeForExternalPrinting(string formType, ExternalFormPrintingData externalFormPrintingData)
        {
            if (IsFormTypeDocumentPrinting(formType))
            {
                formType = GetFormTypeFromTable(formType, externalFormPrintingData);
            }
            else if (formType == "BOY_95_ABPRE")
            {
                formType = "BOY_85_ACCTBAL";    
            }

            return formType;
        }

        /// <summary>
        /// The table-derived type is used only when the data is non-null and the lookup gives a
        /// non-empty result; otherwise the given form type is kept.
        /// </summary>
        public static string GetFormTypeFromTable(string formType, ExternalFormPrintingData externalFormPrintingData)
        {
            if (externalFormPrintingData != null)
            {
                string formTypeExFromTable = SBO.ID.FormType.GetFromTable(externalFormPrintingData.Table);
                if (!string.IsNullOrEmpty(formTypeExFromTable))
                    formType = formTypeExFromTable;
            }

            return formType;
        }

        public static bool IsFormTypeDocumentPrinting(string formType)
        {
            return formType == "191" || formType == "BOY_85_CDPRINT" || formType == "BOY_85_CDPPF";
        }

        /// <summary>
        /// Placeholders are resolved in a fixed order: UI item patterns, then datasource patterns
        /// found in the already-updated text, then the special SQL replacement, and email keywords
        /// last. A placeholder whose field cannot be mapped stays in the text. The method throws if
        /// the print data is null, or if its source is not one of the four handled cases.
        /// </summary>
        public static string TransformDynamicSyntax(string formType, string input,
                                                    ExternalFormPrintingData externalFormPrintingData)
        {
            // This is the WHERE value for every lookup, already written as a SQL literal: text
            // keys are quoted, while a DocEntry is inserted as a bare number.
            string primaryFieldValue;
            string table = SBO.ID.Table.GetFromFormType(formType);

            switch (externalFormPrintingData.ExternalPrintSource)
            {
                case ExternalPrintSource.DocumentPrinting:
                    switch (externalFormPrintingData.Table)
                    {
                        // Records from this table are keyed by item code rather than DocEntry, so
                        // the quoted ItemCode is used.
                        case "OITT":
                            primaryFieldValue = QuoteSqlValue(externalFormPrintingData.DocumentData.ItemCode);
                            break;
                        default:
                            primaryFieldValue = externalFormPrintingData.DocumentData.DocEntry.ToString();
                            break;
                    }
                    break;
                case ExternalPrintSource.AccountBalancePrinting:
                    primaryFieldValue = QuoteSqlValue(externalFormPrintingData.BpCardCode);
                    break;
                case ExternalPrintSource.DunningWizard:
                    primaryFieldValue = QuoteSqlValue(externalFormPrintingData.BpCardCode);
                    break;
                case ExternalPrintSource.CustomPrinting:
                    primaryFieldValue = QuoteSqlValue(externalFormPrintingData.CustomPrintingData.DocKey);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            
            List<ItemMatch> itemPatternMatches = B1DynamicSyntax.GetItemPatternMatches(input);
            foreach (ItemMatch itemMatch in itemPatternMatches)
            {
                if (!string.IsNullOrEmpty(itemMatch.ItemUid))
                {
                    if (externalFormPrintingData.ExternalPrintSource == ExternalPrintSource.CustomPrinting)
                    {
                        // Custom printing maps the UI item using the print data's table and
                        // queries the table returned by that mapping, not the table derived from
                        // the form type.
                        DatabaseFieldInformation databaseFieldInformationFromUi = UiInformationFromFieldController.GetDatabaseFieldInformationFromUi(formType, itemMatch.ItemUid, externalFormPrintingData.Table);
                        if (databaseFieldInformationFromUi != null)
                        {
                            input = TransformDynamicSyntaxReplaceValueCustom(input, databaseFieldInformationFromUi.Table,
                                databaseFieldInformationFromUi.Field, primaryFieldValue, externalFormPrintingData.CustomPrintingData.PrimaryFieldUid, itemMatch.OriginalPattern,
                                itemMatch.ReplaceType);
                        }
                    }
                    else
                    {
                        DatabaseFieldInformation databaseFieldInformation =
                            UiItemToDatabaseFieldMapper.GetDatabaseFieldInformationFromUi(formType, itemMatch.ItemUid);
                        if (databaseFieldInformation != null)
                        {
                            input = TransformDynamicSyntaxReplaceValue(input, table, databaseFieldInformation.Field,
                                primaryFieldValue, itemMatch.OriginalPattern,
                                itemMatch.ReplaceType);
                        }
                    }
                }
            }

            // Only datasource patterns that name the form type's table and carry a field UID are
            // replaced. Aggregate applies each replacement to the running result.
            List<DatasourceMatch> datasourceMatches = B1DynamicSyntax.GetDatasourceMatches(input);
            input = datasourceMatches.Where(datasourceMatch => datasourceMatch.TableUid == table && !string.IsNullOrEmpty(datasourceMatch.FieldUid)).
                Aggregate(input, (current, datasourceMatch) => TransformDynamicSyntaxReplaceValue(current, table, 
                    datasourceMatch.FieldUid, primaryFieldValue, datasourceMatch.OriginalPattern, 
                    datasourceMatch.ReplaceType));
            input = B1DynamicSyntax.HandleSpecialSqlReplacement(input);

            input = EmailKeywordMapperController.ReplaceEmailKeywords(input);
            return input;
        }

        /// <summary>
        /// Wraps the value in single quotes and doubles any embedded quote, so it's becomes
        /// 'it''s'. A null value becomes ''.
        /// </summary>
        private static string QuoteSqlValue(string value)
        {
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>
        /// Reads one field of the record whose primary key equals primaryFieldValue, then replaces
        /// every occurrence of originalPattern with it. For field F, table T, key column K and
        /// value 42, the query is SELECT F FROM T WHERE K = 42. If the table, the field or the
        /// table's primary key is empty, the input is returned untouched.
        /// </summary>
        private static string TransformDynamicSyntaxReplaceValue(string input, string table, string field, string primaryFieldValue,  string originalPattern, ReplaceType replaceType)
        {
            string primaryKey = SBO.ID.Table.GetPrimaryKeyUid(table);
            if (!string.IsNullOrEmpty(table) && !string.IsNullOrEmpty(field) && !string.IsNullOrEmpty(primaryKey))
            {
                string value;
                string sql = string.Format("SELECT {0} FROM {1} WHERE {2} = {3}", field, table, primaryKey, primaryFieldValue);
                // An unspecified type is looked up from the field's definition so the value gets
                // the right formatting.
                if (replaceType == ReplaceType.Unknown)
                    replaceType = B1DynamicSyntax.GetTypeOfField(table, field);
                switch (replaceType)
                {
                    // Dates are written as yyyy-MM-dd, and numbers use the invariant culture. So
                    // 1234.5 stays 1234.5 whatever the user's regional settings.
                    case ReplaceType.Date:
                        value = DataLayer.GetValueAsDateTime(sql).ToString("yyyy-MM-dd");
                        break;
                    case ReplaceType.Currency:
                    case ReplaceType.Number:
                        value = DataLayer.GetValueAsDouble(sql).ToString(CultureInfo.InvariantCulture);
                        break;
                    default:
                        value = DataLayer.GetValueAsString(sql);
                        break;
                }

                input = input.Replace(originalPattern, value);
            }
            return input;
        }

        /// <summary>
        /// Works like TransformDynamicSyntaxReplaceValue, except that the WHERE column is the
        /// caller's primaryFieldUid instead of the table's registered primary key, and that UID is
        /// what the guard requires.
        /// </summary>
        private static string TransformDynamicSyntaxReplaceValueCustom(string input, string table, string field, string primaryFieldValue, string primaryFieldUid, string originalPattern, ReplaceType replaceType)
        {
            if (!string.IsNullOrEmpty(table) && !string.IsNullOrEmpty(field) && !string.IsNullOrEmpty(primaryFieldUid))
            {
                string value;
                string sql = string.Format("SELECT {0} FROM {1} WHERE {2} = {3}", field, table, primaryFieldUid, primaryFieldValue);
                if (replaceType == ReplaceType.Unknown)
                    replaceType = B1DynamicSyntax.GetTypeOfField(table, field);
                switch (replaceType)
                {
                    case ReplaceType.Date:
                        value = DataLayer.GetValueAsDateTime(sql).ToString("yyyy-MM-dd");
                        break;
                    case ReplaceType.Currency:
                    case ReplaceType.Number:
                        value = DataLayer.GetValueAsDouble(sql).ToString(CultureInfo.InvariantCulture);
                        break;
                    default:
                        value = DataLayer.GetValueAsString(sql);
                        break;
                }
                input = input.Replace(originalPattern, value);
            }
            return input;
        }

        public static bool IsFormTypeAccountBalancePrinting(string formType)
        {   
            return formType == "BOY_85_ACCTBAL";
        }

        public static bool IsFormTypeAccountBalancePreviewPrinting(string formType)
        {
            return formType == "BOY_95_ABPRE";
        }

        public static bool IsFormTypeDunningWizard(string formType)
        {
            return formType == "60014";
        }

        /// <summary>
        /// True for the dunning wizard and the document-printing types, whereas
        /// ShouldIgnoreRightClick is true only for the dunning wizard.
        /// </summary>
        public static bool ShouldIgnore(string formType)
        {
            if (IsFormTypeDunningWizard(formType))
                return true;
            if (IsFormTypeDocumentPrinting(formType))
                return true;
            return false;
        }

        public static bool ShouldIgnoreRightClick(string typeEx)
        {
            if (IsFormTypeDunningWizard(typeEx))
                return true;
            return false;
        }

        public static bool IsFormTypeInternal(string formType)
        {
            return formType == "-1";
        }
    }
}
