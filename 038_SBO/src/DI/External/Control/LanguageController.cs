/*
 * Maps two-letter language codes to DI API BoSuppLangs values and back. It uses a fixed list of
 * seven languages that is rebuilt on every call.
 */
using System.Linq;
using SBO.DI.External.Model;
using SAPbobsCOM;
using System.Collections.Generic;

namespace SBO.DI.External.Control
{
    internal static class LanguageController
    {
        public static List<Language> GetSupportedLanguages()
        {
            return new List<Language>
                                   {
                                       new Language("GB", "English", BoSuppLangs.ln_English),
                                       new Language("DK", "Danish", BoSuppLangs.ln_Danish),
                                       new Language("DE", "German", BoSuppLangs.ln_German),
                                       new Language("FR", "French", BoSuppLangs.ln_French),
                                       new Language("ES", "Spanish", BoSuppLangs.ln_Spanish),
                                       new Language("SE", "Swedish", BoSuppLangs.ln_Swedish),
                                       new Language("NO", "Norwegian", BoSuppLangs.ln_Norwegian)
                                   };
        }

        public static BoSuppLangs GetSapValueFromCode(string code)
        {
            // Matching ignores case, so "dk" gives ln_Danish; an unknown code falls back to
            // ln_English instead of failing.
            var result = GetSupportedLanguages().FirstOrDefault(x => x.Code.ToUpperInvariant() == code.ToUpperInvariant());
            if (result == null)
            {
                return BoSuppLangs.ln_English;
            }
            return result.SuppLanguage;
        }

        public static string GetCodeFromSapValue(BoSuppLangs language)
        {
            // Returns null for a language value that is not in the list.
            var result = GetSupportedLanguages().FirstOrDefault(x => x.SuppLanguage == language);
            if (result != null)
            {
                return result.Code;
            }
            return null;
        }

        public static Language GetLangaugeFromCode(string language)
        {
            // Matching ignores case; unlike GetSapValueFromCode, this returns null when no code
            // matches.
            var result = GetSupportedLanguages().FirstOrDefault(x => x.Code.ToUpperInvariant() == language.ToUpperInvariant());
            return result;
        }
    }
}
