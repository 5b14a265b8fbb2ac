/*
 * Builds the name-to-value map of Crystal Report parameters for a report started from a form.
 * MapParameters walks the definition's parameters once. It sends the special values OBJECTID@,
 * DOCKEY@ and $[NULL] to their own branches. Every other value goes through ReplaceUiKeywords,
 * which chains three keyword substitutions. Configurations whose type is custom take their object
 * id and doc key from the configuration instead of the form.
 */
#region Using Directives

using System.Collections.Generic;
using System.Linq;
using B1Print.Model;
using SBO.Businesslogic;
using SBO.UI;

#endregion

namespace B1Print.Control.UI
{
	public static class UiCrystalReportParameterMapper
	{
		public static Dictionary<string, object> MapParameters(B1Form eventForm, IEnumerable<CrystalReportDefinitionParameter> parameters, EventParameters eventParameters)
		{
			var result = new Dictionary<string, object>();

			// Where is evaluated lazily, so ContainsKey sees entries added in earlier iterations.
			// A later parameter with an already-mapped name is skipped, the first one wins, and
			// Add never throws on a duplicate.
			foreach (var parameter in parameters.Where(parameter => !result.ContainsKey(parameter.ParameterName)))
			{
				// Matching ignores case, so a definition value written "Dockey@" still lands in
				// the DOCKEY@ branch.
				switch (parameter.ParameterValue.ToUpperInvariant())
				{
					case "OBJECTID@":
						FillSpecialParameterObjectId(eventForm, parameter, result, eventParameters);
						continue;
					case "DOCKEY@":
						if (!string.IsNullOrEmpty(eventParameters.FormDataObjectKey))
						{
							var docKey = B1CrystalReportKeywords.GetCrystalReportDocKey(eventForm.TypeEx, eventParameters.FormDataObjectKey);
							// A null doc key leaves the parameter out of the result entirely
							// instead of mapping it to null.
							if (docKey == null)
								continue;
							result.Add(parameter.ParameterName, docKey);
						}
						else
							FillSpecialParameterDocKey(parameter, result, eventForm, eventParameters);
						continue;
					case "$[NULL]":
						result.Add(parameter.ParameterName, null);
						continue;
				}

				var value = parameter.ParameterValue;
				value = ReplaceUiKeywords(eventForm, eventParameters.FormDataObjectKey, value);

				result.Add(parameter.ParameterName, value);
			}

			return result;
		}

		/// <summary>
		/// Each step receives the previous step's output, so the doc number is adjusted before
		/// dynamic keywords are expanded.
		/// </summary>
		private static string ReplaceUiKeywords(B1Form eventForm, string formDataObjectKey, string value)
		{
			value = UiKeywordMapper.AdjustDocNumInAddSituations(eventForm, formDataObjectKey, value);
			value = DynamicItemData.ReplaceDynamicKeywordsWithData(0,
				eventForm, value, DynamicItemDataOutputStyle.RawStyle, formDataObjectKey);
			value = B1DynamicSyntax.HandleSpecialSqlReplacement(value);
			return value;
		}

		private static void FillSpecialParameterDocKey(CrystalReportDefinitionParameter parameter, Dictionary<string, object> result, B1Form eventForm, EventParameters eventParameters)
		{
			if (eventParameters.ReportConfiguration.Type.IsCustom)
			{
				var value = parameter.ParameterValue;
				// For custom types the configured CustomDocKeyUi template is expanded, not the
				// parameter's own value.
				value = ReplaceUiKeywords(eventForm, eventParameters.FormDataObjectKey, eventParameters.ReportConfiguration.Type.CustomMassDelivery.CustomDocKeyUi);
				result.Add(parameter.ParameterName, value);
				return;
			}
			result.Add(parameter.ParameterName, B1CrystalReportKeywords.GetCrystalReportDocKey(eventForm));
		}

		private static void FillSpecialParameterObjectId(B1Form eventForm, CrystalReportDefinitionParameter parameter, Dictionary<string, object> result, EventParameters eventParameters)
		{
			if (eventParameters.ReportConfiguration.Type.IsCustom)
			{
				// Custom configuration types get the fixed object id BOY_CUST instead of one
				// derived from the form type.
				result.Add(parameter.ParameterName, "BOY_CUST");
				return;
			}
			result.Add(parameter.ParameterName, B1CrystalReportKeywords.GetCrystalReportObjectId(eventForm.TypeEx));
		}
	}
}
