/*
 * Loads function-button configurations from the database once, caches them in a static list, and
 * answers lookups against that cache by form type, user and button uid. Lookups only consider
 * active configurations that UserController.IsRelevantForUser accepts for the given user. Refresh
 * reloads the cache, so callers must invoke it after saving configurations or lookups keep
 * returning the old data. Validation, code generation and duplicate counting work on single
 * configurations or run SQL directly against the BOY_BUTTONS_EX table, bypassing the cache.
 */
namespace FunctionButtons.Control
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using FunctionButtons.Model;
	using SBO.Businesslogic;
	using SBO.DataAccess;
	using Shared.Control;

	/// <summary>
	/// The configuration controller.
	/// </summary>
	public static class ConfigurationController
	{
		#region Static Fields

		/// <summary>
		/// Null until the first GetConfigurations call; afterwards it holds the last loaded list
		/// until Refresh replaces it.
		/// </summary>
		private static List<Configuration> _cachedConfigurations;

		#endregion

		#region Public Methods

		/// <summary>
		/// The get configurations.
		/// </summary>
		/// <returns>
		/// The System.Collections.Generic.List`1[T -> FunctionButtons.Configuration].
		/// </returns>
		public static List<Configuration> GetConfigurations()
		{
			// Lazy load: the database is queried only while the cache is null, and the loaded list
			// is shared by every later caller.
			return _cachedConfigurations ?? (_cachedConfigurations = GetDataFromDatabase());
		}

		private static List<Configuration> GetDataFromDatabase()
		{
			return DataLayer.ObjectGenerator<Configuration>.GetRecords();
		}

		/// <summary>
		/// The get used form types.
		/// </summary>
		/// <param name="user"></param>
		/// <returns>
		/// The System.Collections.Generic.List`1[T -> System.String].
		/// </returns>
		public static List<string> GetUsedFormTypes(string user)
		{
			var configurations = GetConfigurations();
			var toReturn = new List<string>();

			// Because Where is evaluated lazily, Contains sees form types already added in earlier
			// iterations, so each form type appears once, in the order of its first matching
			// configuration.
			foreach (var configuration in configurations.Where(configuration => configuration.Active && !toReturn.Contains(configuration.FormType) && UserController.IsRelevantForUser(user, configuration.Users, configuration.UserSettings)))
			{
				toReturn.Add(configuration.FormType);
			}

			return toReturn;
		}

		/// <summary>
		/// The get config by from type.
		/// </summary>
		/// <param name="formType">
		/// The form type.
		/// </param>
		/// <returns>
		/// The FunctionButtons.Configuration.
		/// </returns>
		public static Configuration GetConfigByFromType(string formType, string user)
		{
			var configurations = GetConfigurations();
			// When several configurations match, the first one in cache order wins; null means
			// none is active and relevant for this user.
			return configurations.FirstOrDefault(configuration => configuration.Active && configuration.FormType == formType && UserController.IsRelevantForUser(user, configuration.Users, configuration.UserSettings));
		}

		/// <summary>
		/// The get button.
		/// </summary>
		/// <param name="uid">
		/// The uid.
		/// </param>
		/// <param name="formTypeEx">
		/// The form type ex.
		/// </param>
		/// <returns>
		/// The FunctionButtons.ConfigurationButton.
		/// </returns>
		public static ConfigurationButton GetButton(string uid, string formTypeEx, string user)
		{
			var configuration = GetConfigByFromType(formTypeEx, user);
			if (configuration == null)
			{
				return null;
			}

			// Only the buttons of the single configuration chosen by GetConfigByFromType are
			// searched, and the first button whose ButtonUid equals uid is returned.
			for (var idx = 0; idx < configuration.Buttons.Count; idx++)
			{
				if (configuration.Buttons[idx].ButtonUid == uid)
				{
					return configuration.Buttons[idx];
				}
			}

			return null;
		}

		/// <summary>
		/// Validates the supplied configuration
		/// </summary>
		/// <param name="configuration"></param>
		/// <returns>the validation result holding every problem found</returns>
		public static ValidationResult ValidateConfiguration(Configuration configuration)
		{
			// Every check runs independently, so one result can hold several entries, and an empty
			// result means the configuration passed all checks.
			var validationResult = new ValidationResult();

			if (configuration.FormType == string.Empty)
			{
				validationResult.Add(new ValidationResultEntry(LRF.Translation.NoFormtypeWasProvidedInTheConfiguration));
			}

			if (configuration.Buttons.Any(x => string.IsNullOrEmpty(x.ButtonUid)))
			{
				validationResult.Add(new ValidationResultEntry(LRF.Translation.OneOrMoreLinesIsMissingAnItemUid));
			}

			// Lines with function code "036" must also carry a UniversalFunction code, and lines
			// with "042" must carry a MultiButton code.
			if (configuration.Buttons.Any(x => x.Function == "036" && string.IsNullOrEmpty(x.UniversalFunction)))
			{
				validationResult.Add(new ValidationResultEntry(LRF.Translation.AllLinesWithUniversalFunctionFuntionTypeNeedAUniversalFunctionCode));
			}

			if (configuration.Buttons.Any(x => x.Function == "042" && string.IsNullOrEmpty(x.MultiButton)))
			{
				validationResult.Add(new ValidationResultEntry("One or more lines marked as Multi Button but is missing a Multi Button Code"));
			}

			return validationResult;
		}

		public static void Refresh()
		{
			_cachedConfigurations = GetDataFromDatabase();
		}
		#endregion

		/// <summary>
		/// The SQL starts at FB-001 and keeps incrementing the zero-padded counter while a row with
		/// that Code exists. If FB-001 and FB-002 exist, the loop stops at 3, and
		/// RIGHT('000'+'3',3) gives '003', so FB-003 is returned.
		/// </summary>
		public static string GetNextCode()
		{
			var sb = new StringBuilder();
			sb.AppendFormat("DECLARE @counter AS INTEGER; ");
			sb.AppendFormat("DECLARE @counterPadded AS NVARCHAR(3); ");
			sb.AppendFormat("DECLARE @prefix AS NVARCHAR(3); ");
			sb.AppendFormat("SET @counter = 1; ");
			sb.AppendFormat("SET @counterPadded = '001'; ");
			sb.AppendFormat("SET @prefix = 'FB-'; ");
			sb.AppendFormat("WHILE (SELECT COUNT(*) FROM [@{0}] WHERE Code = @prefix + @counterPadded) >0 ", "BOY_BUTTONS_EX");
			sb.AppendFormat("BEGIN ");
			sb.AppendFormat("SET @counter = @counter+1; ");
			sb.AppendFormat("SET @counterPadded = (SELECT RIGHT('000'+CAST(@counter AS NVARCHAR(3)),3)) ");
			sb.AppendFormat("END ");
			sb.AppendFormat("SELECT @prefix + @counterPadded AS NewCode ");

			string code = DataLayer.GetValueAsString(sb.ToString());
			return code;
		}

		public static int GetNumberOfTheSameConfigurations(Configuration configuration)
		{
			// Single quotes are doubled because the value is put directly into the SQL text, so a
			// form type O'X becomes O''X; a null form type is treated as empty.
			var formType = (configuration.FormType ?? string.Empty).Replace("'", "''");
			// Counts configurations for this form type whose user column is empty (LIKE '' matches
			// only the empty string) or NULL, that is, the ones not limited to a user.
			return DataLayer.GetValueAsInteger(string.Format("SELECT COUNT(*) FROM [@{0}] WHERE U_{1}='{2}' AND (U_{3} LIKE '' OR U_{4} IS NULL)", "BOY_BUTTONS_EX", "BOY_FTEX", formType, "BOY_USR", "BOY_USR"));
		}
	}
}
