/*
 * Holds configurations and answers per-user lookups by form type. Each query keeps only active
 * configurations that UserController.IsRelevantForUser accepts for the given user, then returns
 * either the first match or a list of form types without duplicates.
 */
using System.Collections.Generic;
using System.Linq;
using Shared.Control;

namespace ItemPlacementTool.Model
{
	public class ConfigFormTypeCollection : List<IptConfiguration>
	{
		public IptConfiguration GetConfigByFromType(string formType, string user)
		{
			// List order decides the result: the earliest qualifying configuration wins, and null
			// comes back when none qualifies.
			return this.FirstOrDefault(configuration => configuration.Active && configuration.FormType == formType && UserController.IsRelevantForUser(user, configuration.Users, configuration.UserSetting));
		}

		public List<string> GetUsedFormTypes(string user, bool onlyWithDevelopmentModeActivated)
		{
			List<string> toReturn = new List<string>();

			// Where runs lazily, so Contains sees form types added in earlier iterations. A form
			// type skipped for lacking development mode can still be added by a later
			// configuration.
			foreach (IptConfiguration configuration in this.Where(configuration => configuration.Active && !toReturn.Contains(configuration.FormType) && UserController.IsRelevantForUser(user, configuration.Users, configuration.UserSetting)))
			{
				if (onlyWithDevelopmentModeActivated)
				{
					if (configuration.DevelopmentMode)
					{
						toReturn.Add(configuration.FormType);
					}
				}
				else
				{
					toReturn.Add(configuration.FormType);
				}
			}
			
			return toReturn;
		}

		public List<string> GetUsedFormTypesWithUdfComboboxes(string userName)
		{
			List<string> toReturn = new List<string>();

			foreach (IptConfiguration configuration in this.Where(configuration => configuration.Active && !toReturn.Contains(configuration.FormType) && UserController.IsRelevantForUser(userName, configuration.Users, configuration.UserSetting)))
			{
				if (configuration.UdfLines.Any(x => x.Type == "CB"))
				{
					toReturn.Add(configuration.FormType);
				}

			}

			return toReturn;
		}
	}
}
