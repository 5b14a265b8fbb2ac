/*
 * Loads saved templates, each a header row joined to its line rows, from the two user tables into
 * a static in-memory cache, and serves lookups by template code or form type from it.
 * GetConfigurations fills the cache on first use, while IsCached lets callers check without
 * causing a database read. Saving and deleting write to the database and then reload the whole
 * cache, so later lookups see the change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TemplateSystem.Model;
using SBO.DataAccess;
using SBO.DI;
using SBO.UI;
using SBO.UI.FormItems;

namespace TemplateSystem.Control
{
	public static class TemplateController
	{
		/// <summary>
		/// Null until the first GetConfigurations or RefreshCache call.
		/// </summary>
		static List<Header> _cachedConfigurations;
        static List<Header> GetFromDatabase()
		{
			StringBuilder sb = new StringBuilder();

			sb.AppendFormat("SELECT ");
			sb.AppendFormat("T0.Code, ");
			sb.AppendFormat("T0.[U_{0}], ", "BOY_NAME");
			sb.AppendFormat("T0.[U_{0}], ", "BOY_COMM");
			sb.AppendFormat("T0.[U_{0}] AS HeaderType, ", "BOY_TYPE");
			sb.AppendFormat("T1.[U_{0}], ", "BOY_UID");
			sb.AppendFormat("T1.[U_{0}], ", "BOY_VAL");
			sb.AppendFormat("T1.[U_{0}], ", "BOY_PANE");
			sb.AppendFormat("T1.[U_{0}], ", "BOY_TYPE");
			sb.AppendFormat("T1.[U_{0}] ", "BOY_DESC");
			// The inner join drops headers that have no lines; ordering by Code keeps each
			// header's rows together, which the loop below depends on.
			sb.AppendFormat("FROM [@{0}] T0 JOIN [@{1}] T1 ON T0.Code = T1.U_{2} ", "BOY_TEMPLATE", "BOY_TEMPLATE_LINES", "BOY_FK");
			sb.AppendFormat("ORDER BY T0.Code ");

			var reader = DataLayer.GetRecords(sb.ToString());
			var headerCollection = new Dictionary<string, TemplateSystem.Model.Header>();

			string previousHeaderCode = string.Empty;

			try
			{
				foreach(var row in reader.Rows)
				{
					var currentCode = row.GetValueAsString("Code");

					TemplateSystem.Model.Header currentHeader;

					// A header is created only when the code changes from the previous row, so
					// with rows ordered A, A, B two headers are built with 2 and 1 lines and the
					// dictionary never receives a duplicate key.
					if(previousHeaderCode != currentCode)
					{
						currentHeader = new TemplateSystem.Model.Header(currentCode, row.GetValueAsString("U_BOY_NAME"), row.GetValueAsString("HeaderType"), new List<Line>());
						previousHeaderCode = currentCode;

						headerCollection.Add(currentCode, currentHeader);
					}
					else
					{
						currentHeader = headerCollection[currentCode];
					}

					currentHeader.Lines.Add(new Line(row.GetValueAsString("U_BOY_UID"), row.GetValueAsString("U_BOY_DESC"), row.GetValueAsString("U_BOY_VAL"), row.GetValueAsString("U_BOY_TYPE"), row.GetValueAsInteger("U_BOY_PANE")));
				}
			}
			finally
			{
				// The reader is closed even if reading a row throws.
				reader.Close();
			}

			return headerCollection.Values.ToList();
		}

	    public static bool IsCached => _cachedConfigurations != null;

	    public static List<Header> GetConfigurations()
		{
			if (_cachedConfigurations == null)
			{
				_cachedConfigurations = GetFromDatabase();
			}

			return _cachedConfigurations;
		}

		public static IEnumerable<Line> GetTemplateLines(string code)
		{
			// Codes are compared case-insensitively; null is returned when no template has the
			// code.
			return GetConfigurations()
                .Where(configuration => configuration.Code.ToUpperInvariant() == code.ToUpperInvariant())
                .Select(configuration => configuration.Lines)
                .FirstOrDefault();
        }

		public static void RefreshCache()
		{
			_cachedConfigurations = GetFromDatabase();
		}

		public static void DeleteTemplate(string code)
		{
			StringBuilder sb = new StringBuilder();

			// The code is held in an eight-character variable, matching the foreign key field
			// size, with single quotes doubled; the header and all its lines are deleted in one
			// command.
			sb.AppendFormat("DECLARE @codeToDelete NVARCHAR(8) ");
			sb.AppendFormat("SET @codeToDelete = N'{0}' ", code?.Replace("'", "''"));
			sb.AppendFormat("DELETE FROM [@{0}] WHERE Code = @codeToDelete; ", "BOY_TEMPLATE");
			sb.AppendFormat("DELETE FROM [@{0}] WHERE U_{1} = @codeToDelete; ", "BOY_TEMPLATE_LINES", "BOY_FK");
			
			DataLayer.ExecuteCommand(sb.ToString());

			RefreshCache();
		}

		public static bool ExistAnyTemplates(B1Form eventForm)
		{
			// Form types are compared exactly against the form's TypeEx, so matching is
			// case-sensitive.
			return GetConfigurations().Any(configuration => configuration.FormType == eventForm.TypeEx);
		}

		public static Dictionary<string, string> GetTemplatesAsValidValues(B1Form eventForm)
		{
			// Keyed by Code, which is unique per header as built in GetFromDatabase.
			return GetConfigurations()
				.Where(c => c.FormType == eventForm.TypeEx)
				.ToDictionary(configuration => configuration.Code, configuration => configuration.Name);
		}

		public static bool SaveTemplate(string name, string formType, string comments, IEnumerable<Model.Line> lines)
		{
			var header = new B1UserTable("BOY_TEMPLATE");

			header["U_BOY_NAME"].ValueAsString = name;
			header["U_BOY_TYPE"].ValueAsString = formType;
			header["U_BOY_COMM"].ValueAsString = comments;

			string headerCode;
			// The generated header code becomes the foreign key of every line written below.
			bool headerSaved = header.AddWithAutoCode(true, out headerCode);

			if (headerSaved)
			{
				var detail = new B1UserTable("BOY_TEMPLATE_LINES");

				// One table object is reused; every field is assigned again for each line before
				// it is added.
				foreach (var line in lines)
				{
					detail["U_BOY_UID"].ValueAsString = line.ItemUid;
					detail["U_BOY_DESC"].ValueAsString = line.ItemDescription;
					detail["U_BOY_VAL"].ValueAsString = line.ItemValue;
					detail["U_BOY_PANE"].ValueAsInteger = line.Panelevel;
					detail["U_BOY_FK"].ValueAsString = headerCode;
					detail["U_BOY_TYPE"].ValueAsString = line.Type;

					detail.AddWithAutoCode(true);
				}
			}
			else
			{
				Notification.StatusbarError(LRF.Translation.ErrorCreatingTemplate);
			}

			// The cache is reloaded whether or not the header was saved.
			RefreshCache();
			return headerSaved;
		}
	}
}
