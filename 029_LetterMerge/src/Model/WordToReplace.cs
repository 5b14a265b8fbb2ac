/*
 * Holds one key and replacement value; ToString shows it as "KEY: k | VALUE: v".
 */
namespace LetterMerge.Model
{
    public class WordToReplace
    {
        public WordToReplace(string key,string value)
        {
            this.Key = key;
            this.Value = value;
        }

        public string Value { get; private set; }
        public string Key { get; private set; }

        public override string ToString()
        {
            return string.Format("KEY: {0} | VALUE: {1}", Key, Value);
        }
    }
}
