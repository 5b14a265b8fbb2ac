/*
 * Holds a code, name, file and argument string, each set once in the constructor; the private
 * setters keep callers from changing them afterwards.
 */
namespace FunctionButtons.Model
{
    public class DataLauncherFunction
    {
        public DataLauncherFunction(string code, string name, string file, string args)
        {
            Code = code;
            Name = name;
            File = file;
            Args = args;
        }

        public string Code { get; private set; }
        public string Name { get; private set; }
        public string File { get; private set; }
        public string Args { get; private set; }
    }
}
