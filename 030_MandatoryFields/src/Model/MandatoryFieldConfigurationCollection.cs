/*
 * Looks up mandatory-field configurations by form type and user. Both lookups keep only active
 * configurations that UserController.IsRelevantForUser accepts for the user's list and user
 * setting. One lookup returns the first match for a form type, and the other returns the distinct
 * form types in list order.
 */
using System.Collections.Generic;
using System.Linq;
using Shared.Control;

namespace MandatoryFields.Model {
    public class MandatoryFieldConfigurationCollection : List<MandatoryFieldConfiguration> {

        /// <summary>
        /// Returns null when nothing matches; if several configurations match, the earliest one in
        /// the list wins.
        /// </summary>
        public MandatoryFieldConfiguration GetConfigByFromType(string formType, string user) {
            return this.FirstOrDefault(configuration => configuration.Active &&
                                                        configuration.FormType == formType &&
                                                        UserController.IsRelevantForUser(user, configuration.Users, configuration.UserSetting));
        }


        public List<string> GetUsedFormTypes(string user) {
            List<string> toReturn = new List<string>();

            // Where runs lazily, so the Contains test sees form types added in earlier passes of
            // the loop, and each form type is added once.
            foreach (var configuration in this.Where(configuration => configuration.Active && !toReturn.Contains(configuration.FormType) &&
                                                                      UserController.IsRelevantForUser(user, configuration.Users, configuration.UserSetting))) {
                toReturn.Add(configuration.FormType);    
            }

            return toReturn;
        }
    }
}
