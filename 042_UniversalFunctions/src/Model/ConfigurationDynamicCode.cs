/*
 * Holds a snippet of code together with its language, references and imports. It offers an empty
 * default, with empty strings and C#, and a Clone that copies the four values into a new instance.
 * Because these are strings and an enum, the clone shares nothing that can be changed through the
 * original.
 */
using UniversalFunctions.Functions.DynamicCode.Model;

namespace UniversalFunctions.Model
{
    public class ConfigurationDynamicCode
    {
        public string Code { get; set; }
        public ProgrammingLanguage Language { get; set; }
        public string References { get; set; }
        public string UsingImports { get; set; }

        public ConfigurationDynamicCode(string code, ProgrammingLanguage language, string references, string usingImports)
        {
            Code = code;
            Language = language;
            References = references;
            UsingImports = usingImports;
        }

        public static ConfigurationDynamicCode CreateEmptyInstance()
        {
            var code = string.Empty;
            var refs = string.Empty;
            var usingImports = string.Empty;
            return new ConfigurationDynamicCode(code, ProgrammingLanguage.CSharp, refs, usingImports);
        }

        public ConfigurationDynamicCode Clone()
        {
            return new ConfigurationDynamicCode(Code, Language, References, UsingImports);
        }
    }
}
