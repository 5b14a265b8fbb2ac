/*
 * An immutable record of a condition: its code, name, the object type it belongs to and its value,
 * all strings set once in the constructor.
 */
namespace MasterDataManager.Model
{
    public class Condition
    {
        public Condition(string code, string name, string objectType, string conditionValue)
        {
            Code = code;
            Name = name;
            ObjectType = objectType;
            ConditionValue = conditionValue;
        }

        public string ObjectType { get; private set; }

        public string Code { get; private set; }
        public string Name { get; private set; }
        public string ConditionValue { get; private set; }
    }
}
