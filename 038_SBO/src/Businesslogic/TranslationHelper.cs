/*
 * Maps a form type and a numeric language code to a translated object name. A missing code
 * defaults to 3. The code selects an ObjectNameTranslation from a fixed table, and the uppercased
 * form type is looked up in its FormTypes.
 */
using System.Collections.Generic;

namespace SBO.Businesslogic
{
    public static class TranslationHelper
    {
        public static string GetObjectNameFromFormTypeAndLangCode(string formType, int? langCode)
        {
            if (!langCode.HasValue) langCode = 3;

            // The table is built anew on each call, constructing all 25 ObjectNameTranslation
            // instances. Codes not listed, e.g. 2 or 4, go straight to the fallback text.
            var translations = new Dictionary<int?, ObjectNameTranslation>
                                   {
                                       {1, new ObjectNameTranslation(1)},
                                       {3, new ObjectNameTranslation(3)},
                                       {5, new ObjectNameTranslation(5)},
                                       {8, new ObjectNameTranslation(8)},
                                       {9, new ObjectNameTranslation(9)},
                                       {11, new ObjectNameTranslation(11)},
                                       {12, new ObjectNameTranslation(12)},
                                       {13, new ObjectNameTranslation(13)},
                                       {14, new ObjectNameTranslation(14)},
                                       {15, new ObjectNameTranslation(15)},
                                       {16, new ObjectNameTranslation(16)},
                                       {17, new ObjectNameTranslation(17)},
                                       {18, new ObjectNameTranslation(18)},
                                       {19, new ObjectNameTranslation(19)},
                                       {20, new ObjectNameTranslation(20)},
                                       {22, new ObjectNameTranslation(22)},
                                       {23, new ObjectNameTranslation(23)},
                                       {24, new ObjectNameTranslation(24)},
                                       {25, new ObjectNameTranslation(25)},
                                       {26, new ObjectNameTranslation(26)},
                                       {27, new ObjectNameTranslation(27)},
                                       {28, new ObjectNameTranslation(28)},
                                       {29, new ObjectNameTranslation(29)},
                                       {30, new ObjectNameTranslation(30)},
                                       {35, new ObjectNameTranslation(35)}
                                   };

            if (translations.ContainsKey(langCode))
            {
                ObjectNameTranslation translation = translations[langCode];
                // The form type is uppercased before both the check and the read, so the two use
                // the same key. A null formType throws NullReferenceException here when the code
                // is known.
                if (translation.FormTypes.ContainsKey(formType.ToUpperInvariant()))
                {
                   return translation.FormTypes[formType.ToUpperInvariant()];
                }
            }

            // Returned both for an unknown code and for a known code lacking the form type, e.g.
            // "Unkown langcode: 3" for a null code. The text names the code, never the form type.
            return "Unkown langcode: " + langCode;
        }
    }
}
