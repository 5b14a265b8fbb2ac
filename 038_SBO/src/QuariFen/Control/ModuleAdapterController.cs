/*
 * Applies a UI language to the translation resources of the module passed in. It looks in the
 * assembly that defines that module's runtime type for a type whose full name ends in
 * "LRF.TRANSLATION". It maps Addon.CurrentRunningLanguage to a culture name. It then writes that
 * culture into the found type's static non-public property named Culture through reflection. If
 * the module's assembly has no such type, nothing changes. If the chosen non-English culture has
 * no resource set of its own, English is used instead.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Globalization;
using System.Resources;

namespace SBO.QuariFen.Control
{
    public static class ModuleAdapterController
    {
        internal static void FindAndApplyLanguages(IModule callingModule)
        {
            // The assembly comes from the runtime type, not the declared interface. A module class
            // defined in another assembly is therefore searched in its own assembly.
            var assembly = Assembly.GetAssembly(callingModule.GetType());
            // The name test is case-insensitive because both sides are upper-cased with the
            // invariant culture. Types with a null FullName are skipped. Only the first match in
            // GetTypes order is used.
            var translationType = assembly.GetTypes().FirstOrDefault(x => x.FullName != null && x.FullName.ToUpperInvariant().EndsWith("LRF.TRANSLATION"));
            if (translationType != null)
            {
                // Any language missing from the switch below keeps this default, so unlisted
                // languages end up in English.
                var lrfLanguage = "en";
                // Fix Culture
                switch (Addon.CurrentRunningLanguage)
                {
                    case SAPbouiCOM.BoLanguages.ln_Hebrew:
                        lrfLanguage = "he";
                        break;
                    case SAPbouiCOM.BoLanguages.ln_Spanish:
                    // All four Spanish variants collapse to the single neutral name "es".
                    case SAPbouiCOM.BoLanguages.ln_Spanish_Pa:
                    case SAPbouiCOM.BoLanguages.ln_Spanish_Ar:
                    case SAPbouiCOM.BoLanguages.ln_Spanish_La:
                        lrfLanguage = "es";
                        break;
                    case SAPbouiCOM.BoLanguages.ln_Polish:
                        lrfLanguage = "pl";
                        break;
                    case SAPbouiCOM.BoLanguages.ln_German:
                        lrfLanguage = "de";
                        break;
                    case SAPbouiCOM.BoLanguages.ln_Serbian:
                        lrfLanguage = "sr";
                        break;
                    case SAPbouiCOM.BoLanguages.ln_Danish:
                        lrfLanguage = "da";
                        break;
                    case SAPbouiCOM.BoLanguages.ln_Norwegian:
                        lrfLanguage = "no";
                        break;
                    case SAPbouiCOM.BoLanguages.ln_Italian:
                        lrfLanguage = "it";
                        break;
                    case SAPbouiCOM.BoLanguages.ln_Hungarian:
                        lrfLanguage = "hu";
                        break;
                    case SAPbouiCOM.BoLanguages.ln_TrdtnlChinese_Hk:
                        // Both Chinese entries use region-specific culture names, unlike most
                        // other entries, which use neutral ones.
                        lrfLanguage = "zh-HK";
                        break;
                    case SAPbouiCOM.BoLanguages.ln_Chinese:
                        lrfLanguage = "zh-CN";
                        break;
                    case SAPbouiCOM.BoLanguages.ln_Dutch:
                        lrfLanguage = "nl";
                        break;
                    case SAPbouiCOM.BoLanguages.ln_Finnish:
                        lrfLanguage = "fi";
                        break;
                    case SAPbouiCOM.BoLanguages.ln_Greek:
                        lrfLanguage = "el";
                        break;
                    case SAPbouiCOM.BoLanguages.ln_Portuguese:
                        lrfLanguage = "pt";
                        break;
                    case SAPbouiCOM.BoLanguages.ln_Portuguese_Br:
                        lrfLanguage = "pt-BR";
                        break;
                    case SAPbouiCOM.BoLanguages.ln_Swedish:
                        lrfLanguage = "sv";
                        break;
                    case SAPbouiCOM.BoLanguages.ln_French:
                        lrfLanguage = "fr";
                        break;
                    case SAPbouiCOM.BoLanguages.ln_Russian:
                        lrfLanguage = "ru";
                        break;
                    case SAPbouiCOM.BoLanguages.ln_Czech_Cz:
                    // Slovak shares the Czech culture name, so both load the same resource set.
                    case SAPbouiCOM.BoLanguages.ln_Slovak_Sk:
                        lrfLanguage = "cs";
                        break;
                    case SAPbouiCOM.BoLanguages.ln_Korean_Kr:
                        lrfLanguage = "ko";
                        break;
                    case SAPbouiCOM.BoLanguages.ln_Japanese_Jp:
                        lrfLanguage = "ja";
                        break;
                    case SAPbouiCOM.BoLanguages.ln_Turkish_Tr:
                        lrfLanguage = "tr";
                        break;
                }

                var myCurrentLanguage = new CultureInfo(lrfLanguage);
                // English skips the resource check and is applied as it is.
                if (lrfLanguage != "en")
                {
                    var resourceManager = new ResourceManager(translationType);
                    // The call is GetResourceSet(culture, createIfNotExists: true, tryParents:
                    // false). Because parents are not tried, a culture counts as present only if
                    // it has resources of its own. Example: "pt-BR" with only "pt" resources
                    // returns null and falls back to "en".
                    if (resourceManager.GetResourceSet(myCurrentLanguage, true, false) == null)
                    {
                        myCurrentLanguage = new CultureInfo("en");

                    }
                }
                var cultureInfo = translationType.GetProperty("Culture", BindingFlags.Static | BindingFlags.NonPublic);
                // The target is null because the property is static. Setting it changes the
                // culture for every later lookup made through that translation type.
                cultureInfo.SetValue(null, myCurrentLanguage, null);
            }
        }
    }
}
