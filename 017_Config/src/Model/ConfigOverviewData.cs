/*
 * Holds an object key, an object type, a result string and a type string; the constructor sets all
 * four, and outside code can only read them.
 */
namespace Config.Model
{
    class ConfigOverviewData
    {
        public string ObjectKey { get; private set; }
        public string ObjectType { get; private set; }
        public string ResultString { get; private set; }
        public string TypeString { get; private set; }

        public ConfigOverviewData(string objectKey, string objectType, string resultString, string typeString)
        {
            ObjectKey = objectKey;
            ObjectType = objectType;
            ResultString = resultString;
            TypeString = typeString;
        }
    }
}
