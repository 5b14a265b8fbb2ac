/*
 * Holds a code, description, data string and sort value, each set once in the constructor; the
 * private setters keep callers from changing them later.
 */
namespace FunctionButtons.Model
{
    public class DataLauncherElement
    {
        public DataLauncherElement(string code, string description, string data, int sort)
        {
            Code = code;
            Description = description;
            Data = data;
            Sort = sort;
        }

        public string Code { get; private set; }
        public string Description { get; private set; }
        public string Data { get; private set; }
        public int Sort { get; private set; }
    }
}
