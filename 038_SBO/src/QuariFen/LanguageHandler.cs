using System;
using System.Linq;
using System.Windows.Forms;

namespace SBO.QuariFen
{
    public static class LanguageHandler
    {

        /// <summary>
        /// Gets the localized caption. (Checks for accelerator chars and prepares the caption if neccessary.)
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <returns></returns>
        public static string PrepareCaption(string caption)
        {
            // Ampersand accelerators are removed only on a Hebrew UI; in every other language the
            // caption is returned unchanged. A null caption throws.
            if (caption.Contains("&") && (Addon.CurrentRunningLanguage == SAPbouiCOM.BoLanguages.ln_Hebrew))
                return caption.Replace("&", string.Empty);

            return caption;
        }
    }
}
