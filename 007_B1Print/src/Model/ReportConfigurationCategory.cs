/*
 * Pairs a category code with its name; both are set only by the constructor and are read-only
 * outside the class.
 */
namespace B1Print.Model
{
    public class ReportConfigurationCategory
    {
        public ReportConfigurationCategory(string code, string name)
        {
            Code = code;
            Name = name;
        }

        public string Code { get; private set; }
        public string Name { get; private set; }
    }
}
