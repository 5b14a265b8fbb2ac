/*
 * Holds how a report action saves its output: the export type, whether to open the file
 * afterwards, and a template file name that can be translated per language.
 */
using System;
using System.Collections.Generic;
using B1Print.Control;

namespace B1Print.Model
{
    public class ReportActionSave
    {
        private readonly string _code;
        private readonly string _templateFileName;
        public ReportExportType ReportExportType { get; private set; }
        public bool OpenAfterGeneration { get; private set; }

        readonly Dictionary<int?, string> _templateFileNameTranslations = new Dictionary<int?, string>();

        public ReportActionSave(string code, ReportExportType reportExportType, string templateFileName, bool openAfterGeneration)
        {
            _code = code;
            ReportExportType = reportExportType;
            _templateFileName = templateFileName;
            OpenAfterGeneration = openAfterGeneration;
        }

        /// <summary>
        /// With no language, the untranslated name is returned and nothing is cached. For a
        /// language, the first call asks LanguageController for the BOY_SAVE_FILE translation keyed
        /// by the action code. If that is empty, it falls back to the untranslated name, and it
        /// caches the result in this instance. Later calls for the same language return the cached
        /// value without a new lookup.
        /// </summary>
        public string GetTemplateFileName(int? lang = null)
        {
            if (lang == null)
            {
                return _templateFileName;
            }

            if (_templateFileNameTranslations.ContainsKey(lang))
            {
                return _templateFileNameTranslations[lang];
            }

            string translation = LanguageController.GetTranslation("BOY_SAVE_FILE", _code, (int)lang);
            if (String.IsNullOrEmpty(translation))
            {
                translation = _templateFileName;
            }
            _templateFileNameTranslations.Add(lang, translation);
            return translation;
        }
    }
}
