/*
 * Builds the name-to-value dictionary handed to a Crystal Reports document before it runs.
 * MapParameters walks the report's parameter definitions once and routes each one by its
 * configured value. Fixed keywords go to small fill helpers or constants. Every other value is
 * resolved through ExternalFormPrintingController according to the kind of form that raised the
 * event. The helpers write straight into the shared result dictionary, and a parameter that no
 * branch handles is left out of it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Print.Control;
using B1Print.Model;

using SBO.QuariFen.Model;

namespace B1Print.Control.DI
{
	public static class DiCrystalReportParameterMapper
	{
		public static Dictionary<string, object> MapParameters(string eventFormType, IEnumerable<CrystalReportDefinitionParameter> parameters, ExternalFormPrintingData externalFormPrintingData, EventParameters eventParameters)
		{
			Dictionary<string, object> result = new Dictionary<string, object>();

			// The dictionary is filled during enumeration, so this filter sees earlier additions:
			// a later definition with a name already used is skipped, which keeps the first value
			// and avoids a duplicate-key exception from Add.
			foreach (CrystalReportDefinitionParameter parameter in parameters.Where(parameter => !result.ContainsKey(parameter.ParameterName)))
			{
				// Keywords match case-insensitively because the value is upper-cased first, which
				// also means ParameterValue must not be null.
				switch (parameter.ParameterValue.ToUpperInvariant())
				{
					case "OBJECTID@":
						FillSpecialParameterObjectId(eventFormType, parameter, result, externalFormPrintingData, eventParameters);
						break;
					case "DOCKEY@":
                        FillSpecialParameterDocKey(eventFormType, parameter, result, externalFormPrintingData, eventParameters);
						break;
					case "$[BOY_AB_PAY_IN_FORM_KEY]":
						FillSpecialParameterAccountBalanceFormKey(parameter, result, externalFormPrintingData);
						break;
					case "$[BOY_AB_TODATE]":
						FillSpecialParameterAccountBalanceToDate(parameter, result, externalFormPrintingData);
						break;
					case "$[NULL]":
						result.Add(parameter.ParameterName, null);
						break;
					case "$[CURRENT_LANGUAGE]":
						result.Add(parameter.ParameterName, 3);
						break;
					case "$[BOY_DUNNING_WIZARDID]":
						// The dunning keywords read DunningWizardData without null checks, unlike
						// the account balance helpers, which fall back when data is missing.
						result.Add(parameter.ParameterName, externalFormPrintingData.DunningWizardData.WizardId);
						break;
					case "$[BOY_DUNNING_CARDCODE]":
						result.Add(parameter.ParameterName, externalFormPrintingData.BpCardCode);
						break;
					case "$[BOY_DUNNING_LETTERNUM]":
						result.Add(parameter.ParameterName, externalFormPrintingData.DunningWizardData.LetterNum);
						break;
					default:
						// Any value that is not a keyword is treated as dynamic syntax and
						// resolved against a form type chosen by the form's category; the
						// categories are tested in this order and the first match wins.
						if (ExternalFormPrintingController.IsFormTypeDocumentPrinting(eventFormType))
						{
							// Document printing adjusts the event's form type using the printing
							// data before resolving.
							string formType = ExternalFormPrintingController.CorrectFormTypeForExternalPrinting(eventFormType, externalFormPrintingData);
							result.Add(parameter.ParameterName, ExternalFormPrintingController.TransformDynamicSyntax(formType, parameter.ParameterValue, externalFormPrintingData));
						}
						else if (ExternalFormPrintingController.IsFormTypeAccountBalancePrinting(eventFormType) || ExternalFormPrintingController.IsFormTypeAccountBalancePreviewPrinting(eventFormType))
						{
							// Account balance printing and preview take the form type from a table
							// lookup instead.
							string formType = ExternalFormPrintingController.GetFormTypeFromTable(eventFormType, externalFormPrintingData);
							result.Add(parameter.ParameterName, ExternalFormPrintingController.TransformDynamicSyntax(formType, parameter.ParameterValue, externalFormPrintingData));
						}
						else if (ExternalFormPrintingController.IsFormTypeDunningWizard(eventFormType))
						{
							string formType = ExternalFormPrintingController.GetFormTypeFromTable(eventFormType, externalFormPrintingData);
							result.Add(parameter.ParameterName, ExternalFormPrintingController.TransformDynamicSyntax(formType, parameter.ParameterValue, externalFormPrintingData));
						}
						else if (ExternalFormPrintingController.IsFormTypeInternal(eventFormType))
						{
							result.Add(parameter.ParameterName, parameter.ParameterValue);
						}
						else if (eventParameters.ReportConfiguration.Type.IsCustom)
						{
							// Custom reports resolve against the form type stored in the report
							// configuration; when no branch matches, no entry is added for this
							// parameter.
							result.Add(parameter.ParameterName, ExternalFormPrintingController.TransformDynamicSyntax(eventParameters.ReportConfiguration.Type.FormType, parameter.ParameterValue, externalFormPrintingData));
						}
						break;
				}
			}

			return result;
		}

		private static void FillSpecialParameterAccountBalanceToDate(CrystalReportDefinitionParameter parameter, Dictionary<string, object> result, ExternalFormPrintingData externalFormPrintingData)
		{
			// Falls back to DateTime.MaxValue when the printing data, its account balance data or
			// the date is missing, so this keyword always receives a date.
			result.Add(parameter.ParameterName, externalFormPrintingData != null && externalFormPrintingData.AccountBalanceData != null && externalFormPrintingData.AccountBalanceData.ToDate != null ? externalFormPrintingData.AccountBalanceData.ToDate : new DateTime?(DateTime.MaxValue));
		}
		private static void FillSpecialParameterDocKey(string eventFormType, CrystalReportDefinitionParameter parameter, Dictionary<string, object> result, ExternalFormPrintingData externalFormPrintingData, EventParameters eventParameters)
		{
            // Custom reports take the key straight from the custom printing data, ahead of any
            // form-type check.
            if (eventParameters.ReportConfiguration.Type.IsCustom)
            {
                result.Add(parameter.ParameterName, externalFormPrintingData.CustomPrintingData.DocKey);
                return;
            }
		    string formType = eventFormType;
			if (ExternalFormPrintingController.IsFormTypeDocumentPrinting(formType))
			{
				switch (externalFormPrintingData.Table)
				{
					// Rows from table OITT are keyed by item code; every other table is keyed by
					// DocEntry.
					case "OITT": result.Add(parameter.ParameterName, externalFormPrintingData.DocumentData.ItemCode);break;
					default: result.Add(parameter.ParameterName, externalFormPrintingData.DocumentData.DocEntry); break;
				}
			}
			else if (ExternalFormPrintingController.IsFormTypeAccountBalancePrinting(formType) || ExternalFormPrintingController.IsFormTypeAccountBalancePreviewPrinting(formType))
			{
				// Account balance forms are keyed by business partner code; any other form type
				// adds no entry.
				result.Add(parameter.ParameterName, externalFormPrintingData.BpCardCode);
			}
		}
		private static void FillSpecialParameterObjectId(string eventFormType, CrystalReportDefinitionParameter parameter, Dictionary<string, object> result, ExternalFormPrintingData externalFormPrintingData, EventParameters eventParameters)
		{
            if (eventParameters.ReportConfiguration.Type.IsCustom)
            {
                result.Add(parameter.ParameterName, "BOY_CUST");
                return;
            }
			string formType = eventFormType;
			// Document printing derives the object id from the source table, while other forms map
			// their form type to a Crystal object id.
			if (ExternalFormPrintingController.IsFormTypeDocumentPrinting(formType))
				result.Add(parameter.ParameterName, SBO.ID.ObjectType.GetFromTable(externalFormPrintingData.Table));
			else
				result.Add(parameter.ParameterName, SBO.Businesslogic.B1CrystalReportKeywords.GetCrystalReportObjectId(formType));
		}
		private static void FillSpecialParameterAccountBalanceFormKey(CrystalReportDefinitionParameter parameter, Dictionary<string, object> result, ExternalFormPrintingData externalFormPrintingData)
		{
			// When no account balance data is present, a placeholder text is passed instead of
			// throwing, so the report can still run.
			string formKey = externalFormPrintingData != null && externalFormPrintingData.AccountBalanceData != null ? externalFormPrintingData.AccountBalanceData.PayInFormKey : "<<NO EXTERNAL DATA>>";
			result.Add(parameter.ParameterName, formKey);
		}
	}
}
