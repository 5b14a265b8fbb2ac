/*
 * Pairs a string key with a string value, both settable after construction.
 */
namespace Shared.Model
{
    public class ExtendedStorage
    {
        public ExtendedStorage(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; set; }
        public string Value { get; set; }
    }
}
