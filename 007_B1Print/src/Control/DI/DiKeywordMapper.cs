/*
 * Replaces placeholder keywords in a text, such as a where clause, XML or a bitmap path, with
 * values for one print run. ReplaceKeywords chooses a branch by event form type: document
 * printing, account balance printing or preview, dunning wizard, or a custom printing source. Each
 * branch first resolves the form type it works with, then runs the shared ReplaceSpecialKeywords
 * pass, then any branch-specific passes, and finally TransformDynamicSyntax.
 * ReplaceSpecialKeywords uses the SpecialKeywords versions for a window run and the local DI
 * versions in this class for an external run, then applies a common set and the DOCKEY@ token.
 * Every input, whether or not a branch matched, ends in DocumentSqlTransformer.TransfromSql.
 */
namespace B1Print.Control.DI
{
    using System;
    using System.Text.RegularExpressions;
    using Elderix.Utilities;
    using B1Print.Model;
    using SAPbobsCOM;
    using SBO.Businesslogic;
    using static SBO.Businesslogic.B1DynamicSyntax;
    using SBO.DataAccess;
    using SBO.DI;
    using SBO.ID;

    /// <summary>
    /// Maps keywords for data to insert in where statement or in xml and bitmaps.
    /// </summary>
    public static class DiKeywordMapper
    {
        /// <summary>
        /// Maps the keywords for data in incoming result.
        /// </summary>
        /// <param name="eventFormType">Type of the event form</param>
        /// <param name="result">The result</param>
        /// <param name="externalFormPrintingData">The external form printing data</param>
        /// <param name="executionSource">The execution source</param>
        public static string ReplaceKeywords(string eventFormType, string result, ExternalFormPrintingData externalFormPrintingData, ExecutionSource executionSource)
        {
            // The branches are tested in order, so document printing wins over the later ones. If
            // no branch matches and the source is not custom printing, the text gets only the
            // final SQL transform.
            if (ExternalFormPrintingController.IsFormTypeDocumentPrinting(eventFormType))
            {
                // The corrected form type, not the raw event form type, is passed to every later
                // step, so keywords such as OBJECTNAME resolve against it.
                string formType = ExternalFormPrintingController.CorrectFormTypeForExternalPrinting(eventFormType,
                                                                                                    externalFormPrintingData);

                result = ReplaceSpecialKeywords(executionSource, formType, result, externalFormPrintingData);

                // Only sales and purchase documents get the document keywords, which need the
                // table and the DocEntry from DocumentData.
                if (FormType.IsSalesOrPurchaseDocument(formType))
                {
                    result = DocumentKeywordMapper.ReplaceSpecialDocumentKeywords(result, externalFormPrintingData.Table, externalFormPrintingData.DocumentData.DocEntry);
                }

                // In every branch dynamic syntax runs after the keyword passes, so it sees text
                // whose keywords are already substituted.
                result = ExternalFormPrintingController.TransformDynamicSyntax(formType, result, externalFormPrintingData);
            }
            else if (ExternalFormPrintingController.IsFormTypeAccountBalancePrinting(eventFormType) || ExternalFormPrintingController.IsFormTypeAccountBalancePreviewPrinting(eventFormType))
            {
                // Print and preview of account balances share this branch, and the form type is
                // derived from the table.
                string formType = ExternalFormPrintingController.GetFormTypeFromTable(eventFormType, externalFormPrintingData);

                result = ReplaceSpecialKeywords(executionSource, formType, result, externalFormPrintingData);

                result = ExternalFormPrintingController.TransformDynamicSyntax(formType, result, externalFormPrintingData);
            }
            else if (ExternalFormPrintingController.IsFormTypeDunningWizard(eventFormType))
            {
                string formType = ExternalFormPrintingController.GetFormTypeFromTable(eventFormType, externalFormPrintingData);

                result = ReplaceSpecialKeywords(executionSource, formType, result, externalFormPrintingData);

                // Dunning tokens are replaced after the common keywords and before dynamic syntax.
                result = ReplaceSpecialDunningWizardKeywords(result, externalFormPrintingData);

                result = ExternalFormPrintingController.TransformDynamicSyntax(formType, result, externalFormPrintingData);
            }
            else if (externalFormPrintingData.ExternalPrintSource == ExternalPrintSource.CustomPrinting)
            {
                // Custom printing takes its form type from CustomPrintingData instead of deriving
                // it from the event form type.
                result = ReplaceSpecialKeywords(executionSource, externalFormPrintingData.CustomPrintingData.FormType, result, externalFormPrintingData);

                result = ExternalFormPrintingController.TransformDynamicSyntax(externalFormPrintingData.CustomPrintingData.FormType, result, externalFormPrintingData);
            }

            // Reached by every path, including an event form type that matched no branch.
            result = DocumentSqlTransformer.TransfromSql(result);

            return result;
        }

        /// <summary>
        /// Each token is matched case-insensitively, so $[boy_dunning_letternum] is replaced too.
        /// The value is built only inside the IsMatch guard, so DunningWizardData is not read for
        /// tokens the text does not contain. Dates use ToShortDateString and so follow the current
        /// culture.
        /// </summary>
        private static string ReplaceSpecialDunningWizardKeywords(string result, ExternalFormPrintingData externalFormPrintingData)
        {
            if (Regex.IsMatch(result, @"\$\[BOY_DUNNING_LETTERNUM\]", RegexOptions.IgnoreCase))
            {
                result = Regex.Replace(result, @"\$\[BOY_DUNNING_LETTERNUM\]", externalFormPrintingData.DunningWizardData.LetterNum.ToString(), RegexOptions.IgnoreCase);
            }

            if (Regex.IsMatch(result, @"\$\[BOY_DUNNING_LETTERLEVEL\]", RegexOptions.IgnoreCase))
            {
                result = Regex.Replace(result, @"\$\[BOY_DUNNING_LETTERLEVEL\]", externalFormPrintingData.DunningWizardData.LetterLevel, RegexOptions.IgnoreCase);
            }

            if (Regex.IsMatch(result, @"\$\[BOY_DUNNING_DUNDATE\]", RegexOptions.IgnoreCase))
            {
                // The DUNDATE token takes DueDate, and TODUEDATE below takes ToDueDate.
                result = Regex.Replace(result, @"\$\[BOY_DUNNING_DUNDATE\]", externalFormPrintingData.DunningWizardData.DueDate.ToShortDateString(), RegexOptions.IgnoreCase);
            }

            if (Regex.IsMatch(result, @"\$\[BOY_DUNNING_TODUEDATE\]", RegexOptions.IgnoreCase))
            {
                result = Regex.Replace(result, @"\$\[BOY_DUNNING_TODUEDATE\]", externalFormPrintingData.DunningWizardData.ToDueDate.ToShortDateString(), RegexOptions.IgnoreCase);
            }

            if (Regex.IsMatch(result, @"\$\[BOY_DUNNING_WIZARDID\]", RegexOptions.IgnoreCase))
            {
                result = Regex.Replace(result, @"\$\[BOY_DUNNING_WIZARDID\]", externalFormPrintingData.DunningWizardData.WizardId.ToString(), RegexOptions.IgnoreCase);
            }

            if (Regex.IsMatch(result, @"\$\[BOY_DUNNING_CARDCODE\]", RegexOptions.IgnoreCase))
            {
                // The card code comes from BpCardCode on the printing data itself, not from
                // DunningWizardData.
                result = Regex.Replace(result, @"\$\[BOY_DUNNING_CARDCODE\]", externalFormPrintingData.BpCardCode, RegexOptions.IgnoreCase);
            }

            return result;
        }

        private static string ReplaceSpecialKeywords(ExecutionSource executionSource, string formType, string result, ExternalFormPrintingData externalFormPrintingData)
        {
            // A window run replaces eight keywords through SpecialKeywords. An external run
            // replaces only object name, user, localization, date and time through the local DI
            // methods, and period, system ID and installation ID are not among them.
            switch (executionSource)
            {
                case ExecutionSource.Window:
                    result = SpecialKeywords.ReplaceObjectName(formType, result);
                    result = SpecialKeywords.ReplaceLocalization(result);
                    result = SpecialKeywords.ReplaceServerDate(result);
                    result = SpecialKeywords.ReplaceServerTime(result);
                    result = SpecialKeywords.ReplaceUser(result);
                    result = SpecialKeywords.ReplacePeriod(result);
                    result = SpecialKeywords.ReplaceSystemId(result);
                    result = SpecialKeywords.ReplaceInstallationId(result);
                    break;
                case ExecutionSource.External:
                    result = ReplaceObjectNameDiVersion(formType, result);
                    result = ReplaceUserDiVersion(result);
                    result = ReplaceLocalizationDiVersion(result);
                    result = ReplaceServerDateDiVersion(result);
                    result = ReplaceServerTimeDiVersion(result);
                    break;
                default:
                    // Any ExecutionSource other than Window or External throws before any common
                    // keyword is replaced.
                    throw new ArgumentOutOfRangeException("executionSource");
            }

            // This common set runs for both sources after the source-specific ones; only the
            // object name for the business partner language uses LangCode.
            result = SpecialKeywords.ReplaceObjectNameForBusinessPartnerLanguage(formType, result, externalFormPrintingData.LangCode);
            result = SpecialKeywords.ReplaceCompanyName(result);
            result = SpecialKeywords.ReplaceDatabaseName(result);
            result = SpecialKeywords.ReplaceServerName(result);
            result = SpecialKeywords.ReplaceUserName(result);
            result = SpecialKeywords.ReplaceAttactmentFolder(result);
            result = SpecialKeywords.ReplaceBitmapFolder(result);
            result = SpecialKeywords.ReplaceExcelFolder(result);
            result = SpecialKeywords.ReplaceExtensionFolder(result);
            result = SpecialKeywords.ReplaceWordFolder(result);
            result = SpecialKeywords.ReplaceXmlFolder(result);
            // DOCKEY@ is replaced last, after all bracketed keywords.
            result = ReplaceSpecialKeyword(result, externalFormPrintingData);

            return result;
        }

        private static string ReplaceObjectNameDiVersion(string formType, string input)
        {
            if (Regex.IsMatch(input, @"\$\[OBJECTNAME\]", RegexOptions.IgnoreCase))
            {
                // A null language code is passed, so the object name is not tied to the business
                // partner language here.
                input = Regex.Replace(input, @"\$\[OBJECTNAME\]", TranslationHelper.GetObjectNameFromFormTypeAndLangCode(formType, null), RegexOptions.IgnoreCase);
            }

            return input;
        }

        private static string ReplaceSpecialKeyword(string input, ExternalFormPrintingData externalFormPrintingData)
        {
            // DOCKEY@ has no $[ ] brackets and matches anywhere, case-insensitively: with DocEntry
            // 42, "WHERE DocEntry = DOCKEY@" becomes "WHERE DocEntry = 42".
            if (Regex.IsMatch(input, @"DOCKEY@", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, @"DOCKEY@", ReplaceDocKey(externalFormPrintingData), RegexOptions.IgnoreCase);
            }

            return input;
        }

        private static string ReplaceLocalizationDiVersion(string input)
        {
            if (Regex.IsMatch(input, @"\$\[LOCALIZATION\]", RegexOptions.IgnoreCase))
            {
                // The LawsSet value is read from CINF by a query each time the token is present.
                input = Regex.Replace(input, @"\$\[LOCALIZATION\]", DataLayer.GetValueAsString("SELECT LawsSet FROM CINF"), RegexOptions.IgnoreCase);
            }

            return input;
        }

        private static string ReplaceServerDateDiVersion(string input)
        {
            if (Regex.IsMatch(input, @"\$\[SERVERDATE\]", RegexOptions.IgnoreCase))
            {
                // The date comes from DateTime.Today on the machine running this code and is
                // formatted in the current culture.
                input = Regex.Replace(input, @"\$\[SERVERDATE\]", DateTime.Today.ToShortDateString(), RegexOptions.IgnoreCase);
            }

            return input;
        }

        private static string ReplaceServerTimeDiVersion(string input)
        {
            if (Regex.IsMatch(input, @"\$\[SERVERTIME\]", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, @"\$\[SERVERTIME\]", DateTime.Now.ToShortTimeString(), RegexOptions.IgnoreCase);
            }

            return input;
        }

        private static string ReplaceUserDiVersion(string input)
        {
            if (Regex.IsMatch(input, @"\$\[USER\]", RegexOptions.IgnoreCase))
            {
                // The DI company's user name is escaped with PrepareAsSqlValue before it is put
                // into the N'...' literal. The token is then replaced with the user's INTERNAL_K
                // value, not with the user name.
                string userCode = ((ICompany)Connection.SboCompany).UserName.PrepareAsSqlValue();
                string userKey = DataLayer.GetValueAsString(string.Format("SELECT INTERNAL_K FROM OUSR WHERE USER_CODE = N'{0}'", userCode));
                input = Regex.Replace(input, @"\$\[USER\]", userKey, RegexOptions.IgnoreCase);
            }

            return input;
        }

        /// <summary>
        /// Custom printing returns its own DocKey. Otherwise the table decides: OITT gives the item
        /// code, OCRD gives the business partner card code, and any other table gives DocEntry as
        /// text, so table OINV with DocEntry 15 gives "15". The table match is case-sensitive.
        /// </summary>
        private static string ReplaceDocKey(ExternalFormPrintingData externalFormPrintingData)
        {
            if (externalFormPrintingData.ExternalPrintSource == ExternalPrintSource.CustomPrinting)
            {
                return externalFormPrintingData.CustomPrintingData.DocKey;
            }

            switch (externalFormPrintingData.Table)
            {
                case "OITT":
                    return externalFormPrintingData.DocumentData.ItemCode;
                case "OCRD":
                    return externalFormPrintingData.BpCardCode;
                default:
                    return externalFormPrintingData.DocumentData.DocEntry.ToString();
            }
        }
    }
}
