/*
 * A list of validation rules with filters that select rules by form type, by event type and user,
 * or by event alone. Every filter returns only active rules. The trigger's FormType is a
 * semicolon-separated list, and each entry is trimmed before comparison.
 */
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using Shared.Control;

namespace ValidationSystem.Model
{
    public class ValidationConfigCollection : List<ValidationConfig>
    {
        /// <summary>
        /// Adds a rule once for each list entry that equals formType after trimming. It then
        /// appends every active rule whose whole FormType is "-1", so those come after the
        /// form-specific matches. Example: FormType "139; 140" matches formType "140" through the
        /// entry " 140".
        /// </summary>
        public List<ValidationConfig> GetConfigsByFromType(string formType)
        {
            var result = new List<ValidationConfig>();

            for (var i = 0; i < Count; i++)
            {
                var validationConfig = this[i];
                var formTypes = validationConfig.Trigger.FormType;
                var formTypesSplit = formTypes.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
                result.AddRange(formTypesSplit.Where(x => x.Trim() == formType && validationConfig.Active).Select(x => validationConfig));
            }

            result.AddRange(this.Where(x => x.Trigger.FormType == "-1" && x.Active));
            return result;
        }

        /// <summary>
        /// Gets used form types in configuration
        /// </summary>
        /// <param name="user">The user</param>
        /// <param name="eventType">Event type to find form (Used because of Before Sap)</param>
        /// <returns>List of form types</returns>
        public List<string> GetUsedFormTypes(string user, BoEventTypes eventType)
        {
            var result = new List<string>();

            for (var i = 0; i < Count; i++)
            {
                var validationConfig = this[i];
                var formTypes = validationConfig.Trigger.FormType;
                var formTypesParts = formTypes.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);

                // The test runs lazily during the foreach, so each form type already added is in
                // result when the next entry is checked. This keeps the list free of duplicates,
                // even within one rule.
                bool IsRelevant(string formType)
                {
                    return !result.Contains(formType) && validationConfig.Trigger.EventType == eventType && validationConfig.Active && UserController.IsRelevantForUser(user, validationConfig.Users, validationConfig.UserSetting);
                }
                foreach (var formTypePart in formTypesParts.Select(formTypePart => formTypePart.Trim()).Where(IsRelevant))
                {
                    result.Add(formTypePart);
                }
            }

            return result;
        }

        /// <summary>
        /// Get all validations configurationsthat are fired from an event type
        /// </summary>
        /// <param name="eventType">Event type</param>
        /// <returns>List of validation configurations</returns>
        public List<ValidationConfig> GetConfigsByEvent(BoEventTypes eventType)
        {
            // Keeps list order and tests only event type and Active, not form type or user.
            var result = new List<ValidationConfig>();

            for (var i = 0; i < Count; i++)
            {
                if (this[i].Trigger.EventType == eventType && this[i].Active)
                {
                    result.Add(this[i]);
                }
            }

            return result;
        }
    }
}
