/*
 * Holds a language's code, display name and supported-language enum value; ToString returns the
 * name, so the object shows as that name wherever ToString is used.
 */
using SAPbobsCOM;

namespace SBO.DI.External.Model
{
    class Language
    {
        public string Code { get; private set; }
        public string Name { get; private set; }
        public BoSuppLangs SuppLanguage { get; private set; }

        public Language(string code, string name, BoSuppLangs suppLanguage)
        {
            Name = name;
            SuppLanguage = suppLanguage;
            Code = code;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
