/*
 * Loads report definitions from the definition table and attaches their parameter lines from the
 * child line table, matching them on code. New definitions are written through the user-defined
 * object, so a header and its parameter lines are stored together. Before deletion,
 * IsAllowedToDelete checks whether any configuration line still refers to the definition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using B1Print.Model;
using B1Print.Model.Wizard.Interface;
using SBO.DataAccess;
using SBO.DI;
using SBO.Logging;

namespace B1Print.Control
{
	/// <summary>
	/// Controller to be used upon Crystal Report Definitions.
	/// </summary>
	public static class CrystalReportDefinitionController
	{
		/// <summary>
		/// Definitions are built with null parameters and then filled by AddParameterData, so after
		/// this method each one holds a list, which is empty when it has no lines. The source
		/// column is read as an integer and cast to ReportDatasource.
		/// </summary>
		public static Dictionary<string, CrystalReportDefinition> GetCrystalReportDefinitions()
		{
			var result = new Dictionary<string, CrystalReportDefinition>();

			var query = new StringBuilder();
			query.AppendFormat("SELECT ");
			query.AppendFormat("[Code], ");
			query.AppendFormat("[Name], ");
			query.AppendFormat("[U_{0}], ", "BOY_REMARKS");
			query.AppendFormat("[U_{0}], ", "BOY_FILE");
			query.AppendFormat("[U_{0}] ", "BOY_SOURCE");
			query.AppendFormat("FROM [@{0}] ", "BOY_85_REP_DEF");

			IDataLayerReader dataLayerReader = DataLayer.GetRecords(query.ToString());
			try
			{
				foreach (var row in dataLayerReader.Rows)
				{
					var code = row.GetValueAsString("Code");
					var name = row.GetValueAsString("Name");
					var remarks = row.GetValueAsString("U_BOY_REMARKS");
					var crystalReportPath = row.GetValueAsString("U_BOY_FILE");
					var dataSource = (ReportDatasource)row.GetValueAsInteger("U_BOY_SOURCE");

					result.Add(code, new CrystalReportDefinition(code, name, remarks, crystalReportPath, dataSource, null));
				}
			}
			finally
			{
				dataLayerReader.Close();
			}

			AddParameterData(result);

			return result;
		}

		public static void AddReportDefinitionToUdo(CrystalReportDefinition definition)
		{
			var udoMasterData = new B1UserObjectMasterData("BOY_85_REPORTDEF");
			// An existing code is left as it is, and its fields and parameter lines are not
			// updated.
			if (!udoMasterData.ExistRecord(definition.Code))
			{
				udoMasterData["Code"].ValueAsString = definition.Code;
				udoMasterData["Name"].ValueAsString = definition.Name;
				udoMasterData["U_BOY_FILE"].ValueAsString = definition.CrystalReportFilePath;
				udoMasterData["U_BOY_REMARKS"].ValueAsString = definition.Remarks;
				udoMasterData["U_BOY_SOURCE"].ValueAsInteger = (int)definition.ReportDataSource;

				// Each definition parameter becomes one child line holding its name and value.
				B1UserObjectLineCollection childCollection = udoMasterData.Childs["BOY_85_REP_DEF_L"].Lines;
				foreach (var parameter in definition.Parameters)
				{
					B1UserObjectLine line = childCollection.Add();
					line["U_BOY_PNAME"].ValueAsString = parameter.ParameterName;
					line["U_BOY_PVALUE"].ValueAsString = parameter.ParameterValue;
				}

				udoMasterData.Add();
			}
		}

		private static void AddParameterData(IDictionary<string, CrystalReportDefinition> result)
		{
			var parameterData = new List<CrystalReportDefinitionParameter>();

			var query = new StringBuilder();
			query.AppendFormat("SELECT ");
			query.AppendFormat("Code, ");
			query.AppendFormat("[U_{0}], ", "BOY_PNAME");
			query.AppendFormat("[U_{0}] ", "BOY_PVALUE");
			query.AppendFormat("FROM [@{0}] ", "BOY_85_REP_DEF_L");
			IDataLayerReader dataLayerReader = DataLayer.GetRecords(query.ToString());

			try
			{
				foreach (var row in dataLayerReader.Rows)
				{
					var code = row.GetValueAsString("Code");
					var parameterName = row.GetValueAsString("U_BOY_PNAME");
					var parameterValue = row.GetValueAsString("U_BOY_PVALUE");
					parameterData.Add(new CrystalReportDefinitionParameter(code, parameterName, parameterValue));
				}
			}
			finally
			{
				dataLayerReader.Close();
			}

			// Lines go to a definition by case-insensitive code match, so a line with code cr-d002
			// is attached to definition CR-D002; lines whose code matches no definition are not
			// attached anywhere.
			foreach (var entry in result)
			{
				var key = entry.Key;
				if (result.ContainsKey(key))
				{
					CrystalReportDefinition crystalReportDefinition = result[key];
					crystalReportDefinition.Parameters = parameterData.Where(x => x.Code.ToUpperInvariant() == key.ToUpperInvariant()).ToList();
				}
			}
		}

		public static bool IsAllowedToDelete(string code)
		{
			var query = new StringBuilder();

			query.AppendFormat("SELECT COUNT(*) ");
			query.AppendFormat("FROM [@{0}] ", "BOY_85_REP_CONFIGL");
			// Single quotes in the code are doubled so the value stays inside the N'...' literal.
			query.AppendFormat("WHERE [U_{0}] = N'{1}'", "BOY_CRYSTAL", code == null ? null : code.Replace("'", "''"));

			try
			{
				var recordCount = DataLayer.GetValueAsInteger(query.ToString());

				// Deletion is allowed only when no configuration line refers to the code; a query
				// error is logged and treated as not allowed.
				return recordCount == 0;
			}
			catch (Exception ex)
			{
				Log.WriteDefaultLogEntry(ex.Message, LogEntryType.Error);
				return false;
			}
		}

		/// <summary>
		/// Counts every row of the definition table.
		/// </summary>
		public static int GetNumberOfReportDefinitions()
		{
			const string query = "SELECT COUNT(*) FROM [@BOY_85_REP_DEF]";

			return DataLayer.GetValueAsInteger(query);
		}
	}
}
