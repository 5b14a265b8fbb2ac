/*
 * Holds a code and a name that are set once in the constructor and cannot be changed from outside
 * the class.
 */
namespace Toolbox.Model
{
    internal class Ignore
    {
        public Ignore(string code, string ignoreName)
        {
            Code = code;
            IgnoreName = ignoreName;
        }

        public string Code { get; private set; }
        public string IgnoreName { get; private set; }
    }
}
