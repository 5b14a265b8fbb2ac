/*
 * Holds a state's code, name and country, fixed at construction because all three setters are
 * private.
 */
namespace SBO.Businesslogic
{
    public class State
    {
        public State(string code, string name, string country)
        {
            Code = code;
            Name = name;
            Country = country;
        }

        public string Code { get; private set; }

        public string Name { get; private set; }

        public string Country { get; private set; }
    }
}
