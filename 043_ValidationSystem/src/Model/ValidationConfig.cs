/*
 * Holds one validation rule in memory: its identity, its trigger, which of three condition shapes
 * applies, the data for each shape, and the users it covers. All three condition objects are kept
 * at once, and ConditionType selects the one that is meant. CreateEmptyConfiguration builds the
 * starting point for a new rule.
 */
using Shared.Model;

namespace ValidationSystem.Model
{
    public class ValidationConfig
    {
        /// <summary>
        /// Parameters come in a different order from the assignments below. Callers pass them by
        /// position, so trigger comes before conditionType, and comments, active and category come
        /// last.
        /// </summary>
        public ValidationConfig(int docEntry, string name, int sort, string users, UserSetting userSetting, ValidationConfigTrigger trigger, ValidationConditionType conditionType, ValidationConfigNoCondition noCondition, ValidationConfigSimpleCondition simpleCondition, ValidationConfigSqlCondition sqlCondition, string comments, bool active, string category)
        {
            Active = active;
            Category = category;
            DocEntry = docEntry;
            Name = name;
            Trigger = trigger;
            ConditionType = conditionType;
            NoCondition = noCondition;
            SimpleCondition = simpleCondition;
            SqlCondition = sqlCondition;
            Sort = sort;
            Comments = comments;
            Users = users;
            UserSetting = userSetting;
        }

        /// <summary>
        /// DocEntry, SimpleCondition and SqlCondition can only be set through the constructor. The
        /// other properties can be changed afterward.
        /// </summary>
        public int DocEntry { get; private set; }
        public string Name { get; set; }
        public ValidationConfigTrigger Trigger { get; set; }
        public ValidationConditionType ConditionType { get; set; }
        public ValidationConfigNoCondition NoCondition { get; set; }
        public ValidationConfigSimpleCondition SimpleCondition { get; private set; }
        public ValidationConfigSqlCondition SqlCondition { get; private set; }
        public int Sort { get; set; }
        public string Comments { get; set; }
        public bool Active { get; set; }
        public string Category { get; set; }
        public string Users { get; set; }
        public UserSetting UserSetting { get; set; }

        /// <summary>
        /// Create empty configuration
        /// </summary>
        /// <returns>An empty instance with '0' as doc entry</returns>
        public static ValidationConfig CreateEmptyConfiguration()
        {
            var name = string.Empty;
            var users = string.Empty;
            var comments = string.Empty;
            var trigger = ValidationConfigTrigger.CreateEmptyInstance();
            var noCondition = ValidationConfigNoCondition.CreateEmptyInstance();
            var simpleCondition = ValidationConfigSimpleCondition.GetEmptyInstance();
            var sqlCondition = ValidationConfigSqlCondition.CreateEmptyInstance();
            var category = string.Empty;

            // The defaults are sort 100, UserSetting.OnlyForThese with an empty user list,
            // NoCondition as the condition type, and active set to true.
            return new ValidationConfig(0, name, 100, users, UserSetting.OnlyForThese, trigger, ValidationConditionType.NoCondition, noCondition, simpleCondition, sqlCondition, comments, true, category);
        }
    }
}
