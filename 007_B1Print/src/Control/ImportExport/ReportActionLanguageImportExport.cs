/*
 * Exports and imports, as XML, the multi-language translations of a report action's text fields.
 * Export asks LanguageController for the translations of either the save file template or the
 * email body, subject and attachment template, groups them by TranslationTypes and writes a file
 * with the action code, the action type and one Translation element per entry. Import reads the
 * type back and rejects the file with a message when it differs from the expected action type.
 * Otherwise it sorts the translations into one language-to-text dictionary per field and adds each
 * dictionary to the @BOY_85_ACTION table through a MultiLanguageTranslations object.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using B1Print.LRF;
using B1Print.Model;
using SAPbobsCOM;
using SBO.DI;
using SBO.UI;

namespace B1Print.Control.ImportExport {
    internal static class ReportActionLanguageImportExport {
        #region Public Functions

        /// <summary>
        /// Import d'un fichier de langues
        /// </summary>
        /// <param name="code">Code d'action</param>
        /// <param name="path">Chemin du fichier</param>
        /// <param name="reportActionType">Type de l'action</param>
        public static void ImportReportActionLanguageFile(string code, string path, ReportActionType reportActionType) {
            // Load errors are not caught here and reach the caller. Any code stored in the file is
            // ignored, and translations go to the action given by code.
            var xmlDataDocument = new XmlDataDocument();
            xmlDataDocument.XmlResolver = null;
            xmlDataDocument.Load(path);
            // Stays NotDefined when the file has no Type element. That fails the comparison below
            // unless the caller also passed NotDefined, in which case neither case applies and
            // nothing is imported.
            var type = ReportActionType.NotDefined;

            if (xmlDataDocument.GetElementsByTagName(XmlStructure.Root).Count != 0) {
                var root = xmlDataDocument.GetElementsByTagName(XmlStructure.Root)[0];
                for (var iNode = 0; iNode < root.ChildNodes.Count; iNode++) {
                    var nodeName = root.ChildNodes[iNode].Name;
                    switch (nodeName) {
                        case XmlStructure.Type:
                            // A non-numeric Type makes Convert.ToInt32 throw.
                            type = (ReportActionType)Convert.ToInt32(root.ChildNodes[iNode].InnerText);
                            break;
                    }
                }
                // Translations are parsed before the type check, so a malformed entry throws even
                // for a file of the wrong type.
                var translations = GetTranslations(xmlDataDocument, root);
                if (reportActionType == type) {
                    switch (type) {
                        case ReportActionType.SaveReport:
                            AddSaveReportTranslation(code, translations);
                            break;
                        case ReportActionType.EmailReport:
                            AddEmailReportTranslation(code, translations);
                            break;
                    }
                }
                else {
                    // On a mismatch nothing is written; the message names the file's type and the
                    // expected one.
                    Notification.MessageBox(
                        string.Format(Translation.YouAreTryingToImportALanguageDataFileToAPleaseSelectAValidLanguageDataFileForthe,
                        ReportActionImportExportHelpers.GetTypeNameFromEnum(type),
                        ReportActionImportExportHelpers.GetTypeNameFromEnum(reportActionType)));
                }
            }
            else {
                Notification.MessageBox(Translation.TheLanguageDataFileYouSelectedForImportIsInvalid);
            }
        }

        /// <summary>
        /// Splits email translations into one dictionary per field, keyed by language code, and
        /// ignores entries of other types. A language that appears twice for the same field makes
        /// Dictionary.Add throw. Each non-empty field is added in its own call, so a failure on a
        /// later field leaves the earlier fields already stored.
        /// </summary>
        private static void AddEmailReportTranslation(string code, IEnumerable<LanguageTranslation> translations) {
            var body = new Dictionary<int, string>();
            var subject = new Dictionary<int, string>();
            var attachement = new Dictionary<int, string>();

            foreach (var translation in translations) {
                switch (translation.TranslationType) {
                    case TranslationTypes.ActionEmailBody:
                        body.Add(translation.Language, translation.Translation);
                        break;
                    case TranslationTypes.ActionEmailSubject:
                        subject.Add(translation.Language, translation.Translation);
                        break;
                    case TranslationTypes.ActionEmailAttachementFileTemplate:
                        attachement.Add(translation.Language, translation.Translation);
                        break;
                }
            }

            if (body.Count != 0) {
                AddTranslationToDatabase(code, "@BOY_85_ACTION", "U_BOY_MAIL_BODY", body);
            }

            if (subject.Count != 0) {
                AddTranslationToDatabase(code, "@BOY_85_ACTION", "U_BOY_MAIL_SUBJECT", subject);
            }

            if (attachement.Count != 0) {
                AddTranslationToDatabase(code, "@BOY_85_ACTION", "U_BOY_MAIL_ATTFILE", attachement);
            }
        }

        /// <summary>
        /// Works like the email case but for the single save file template field; if no entry has
        /// that type, nothing is added.
        /// </summary>
        private static void AddSaveReportTranslation(string code, IEnumerable<LanguageTranslation> translations) {
            var saveReport = new Dictionary<int, string>();

            foreach (var translation in translations) {
                switch (translation.TranslationType) {
                    case TranslationTypes.ActionSaveFileTemplate:
                        saveReport.Add(translation.Language, translation.Translation);
                        break;
                }
            }

            if (saveReport.Count != 0) {
                AddTranslationToDatabase(code, "@BOY_85_ACTION", "U_BOY_SAVE_FILE", saveReport);
            }
        }

        /// <summary>
        /// Fills one MultiLanguageTranslations object for one field of one record and adds it. The
        /// row collection is used as already holding a row, so the first language fills that row
        /// and Add is called only before each later one: three languages give two Add calls and
        /// three rows. A non-zero result from Add becomes an exception carrying the last error
        /// number and description.
        /// </summary>
        private static void AddTranslationToDatabase(string primaryKeyOfObject, string tableName, string fieldAlias, Dictionary<int, string> languageTranslation) {
            var translations = (MultiLanguageTranslations)B1BusinessObjects.MultiLanguageTranslations.TemplateObject;
            translations.FieldAlias = fieldAlias;
            translations.PrimaryKeyofobject = primaryKeyOfObject;
            translations.TableName = tableName;

            var first = true;
            foreach (var translation in languageTranslation) {
                if (!first) {
                    translations.TranslationsInUserLanguages.Add();
                }
                else {
                    first = false;
                }
                translations.TranslationsInUserLanguages.LanguageCodeOfUserLanguage = translation.Key;
                translations.TranslationsInUserLanguages.Translationscontent = translation.Value;
            }

            if (translations.Add() != 0) {
                throw new Exception("Error importing language data: " + GetLastError.ErrorNumberAndDescription);
            }
        }

        /// <summary>
        /// Each time a Translations child of root is found, this collects every Translation element
        /// in the document, not only those under that child. Fields missing from an entry keep
        /// Undefined, 0 and empty text, and non-numeric type or language values throw. Because
        /// SetXmlDataLanguage writes a real CDATA section, InnerText returns the text without its
        /// markers.
        /// </summary>
        private static IEnumerable<LanguageTranslation> GetTranslations(XmlDataDocument xmlDataDocument, XmlNode root) {
            var translations = new List<LanguageTranslation>();
            for (var iNode = 0; iNode < root.ChildNodes.Count; iNode++) {
                var nodeName = root.ChildNodes[iNode].Name;
                switch (nodeName) {
                    case XmlStructure.Translations:
                        var xmlNodeTranslations = xmlDataDocument.GetElementsByTagName(XmlStructure.Translation);
                        for (var iNodeTranslations = 0; iNodeTranslations < xmlNodeTranslations.Count; iNodeTranslations++) {
                            var tmpValue = xmlNodeTranslations[iNodeTranslations];
                            var xmlNodeTranslationType = TranslationTypes.Undefined;
                            var xmlNodeTranslationLanguage = 0;
                            var xmlNodeTranslationString = String.Empty;
                            for (var i = 0; i < tmpValue.ChildNodes.Count; i++) {
                                switch (tmpValue.ChildNodes[i].Name) {
                                    case XmlStructure.TranslationType:
                                        xmlNodeTranslationType = (TranslationTypes)Convert.ToInt32(tmpValue.ChildNodes[i].InnerText);
                                        break;

                                    case XmlStructure.TranslationLanguage:
                                        xmlNodeTranslationLanguage = Convert.ToInt32(tmpValue.ChildNodes[i].InnerText);
                                        break;

                                    case XmlStructure.TranslationValue:
                                        xmlNodeTranslationString = tmpValue.ChildNodes[i].InnerText;
                                        break;
                                }
                            }

                            translations.Add(new LanguageTranslation(xmlNodeTranslationLanguage, xmlNodeTranslationString, xmlNodeTranslationType));
                        }
                        break;
                }
            }
            return translations;
        }

        /// <summary>
        /// Export d'un fichier de langues (email)
        /// </summary>
        /// <param name="code">Code d'action</param>
        /// <param name="path">Chemin du fichier</param>
        public static void ExportReportActionEmailLanguageFile(string code, string path) {
            var fileName = ReportActionImportExportHelpers.GetLanguageFileName(path);
            var bodyTranslations = LanguageController.GetAllTranslation("BOY_MAIL_BODY", code);
            var subjectTranslations = LanguageController.GetAllTranslation("BOY_MAIL_SUBJECT", code);
            var attachementTranslations = LanguageController.GetAllTranslation("BOY_MAIL_ATTFILE", code);

            // No file is written when all three fields lack translations; an empty list for one
            // field just produces no Translation elements for it.
            if (bodyTranslations.Count != 0 || subjectTranslations.Count != 0 || attachementTranslations.Count != 0) {
                var dicTemp = new Dictionary<TranslationTypes, List<LanguageTranslation>> {
                    {TranslationTypes.ActionEmailBody, bodyTranslations},
                    {TranslationTypes.ActionEmailSubject, subjectTranslations},
                    {TranslationTypes.ActionEmailAttachementFileTemplate, attachementTranslations}
                };
                SetXmlData(dicTemp, ReportActionType.EmailReport, code, fileName);
            }
        }

        /// <summary>
        /// Export d'un fichier de langues (save)
        /// </summary>
        /// <param name="code">Code d'action</param>
        /// <param name="path">Chemin du fichier</param>
        public static void ExportReportActionSaveLanguageFile(string code, string path) {
            var fileName = ReportActionImportExportHelpers.GetLanguageFileName(path);
            var saveTranslations = LanguageController.GetAllTranslation("BOY_SAVE_FILE", code);
            // No file is created when the save file template has no translations.
            if (saveTranslations.Count != 0) {
                var dicTemp = new Dictionary<TranslationTypes, List<LanguageTranslation>> {
                    {TranslationTypes.ActionSaveFileTemplate, saveTranslations},
                };
                SetXmlData(dicTemp, ReportActionType.SaveReport, code, fileName);
            }
        }

        /// <summary>
        /// Writes the code, the type as an integer and a Translations element holding every list,
        /// creating or overwriting the file at path with the platform's default encoding. The Code
        /// element is not read back on import.
        /// </summary>
        private static void SetXmlData(Dictionary<TranslationTypes, List<LanguageTranslation>> translations, ReportActionType type, string code, string path) {
            // Ouverture du fichier
            var xmlTextWriter = new XmlTextWriter(path, System.Text.Encoding.Default) {
                Formatting = Formatting.Indented
            };

            // Démarage du document XML
            xmlTextWriter.WriteStartDocument();

            // Noeuds principal BOY_B1PRINT_REPORT_ACTION_LANGUAGE
            xmlTextWriter.WriteStartElement(XmlStructure.Root);

            // Noeud Code
            xmlTextWriter.WriteElementString(XmlStructure.Code, code);

            // Noeud Type
            xmlTextWriter.WriteElementString(XmlStructure.Type, Convert.ToInt32(type).ToString());

            // Noeud principal Translations
            xmlTextWriter.WriteStartElement(XmlStructure.Translations);

            // Set data
            foreach (var translation in translations) {
                // The dictionary key, not each entry's own TranslationType, sets the type written
                // for that list's entries.
                SetXmlDataLanguage(xmlTextWriter, translation.Key, translation.Value);
            }

            // Fin du noeud principal Translations
            xmlTextWriter.WriteEndElement();

            // Cloture du fichier XML
            xmlTextWriter.WriteEndDocument();
            xmlTextWriter.Flush();
            xmlTextWriter.Close();
        }

        private static void SetXmlDataLanguage(XmlTextWriter xmlTextWriter, TranslationTypes type, IEnumerable<LanguageTranslation> translations) {
            foreach (var language in translations) {
                // Noeud principal Translation
                xmlTextWriter.WriteStartElement(XmlStructure.Translation);

                // Noeud Type
                xmlTextWriter.WriteElementString(XmlStructure.TranslationType, Convert.ToInt32(type).ToString());

                // Noeud Language
                xmlTextWriter.WriteElementString(XmlStructure.TranslationLanguage, language.Language.ToString());

                // Noeud Value
                xmlTextWriter.WriteStartElement(XmlStructure.TranslationValue);
                // WriteCData emits a real CDATA section, so the text needs no escaping;
                // XmlTextWriter throws ArgumentException if the text contains "]]>".
                xmlTextWriter.WriteCData(language.Translation);

                // Fin du noeud Value
                xmlTextWriter.WriteEndElement();

                // Fin du noeud Translation
                xmlTextWriter.WriteEndElement();
            }
        }
        #endregion

        #region Private Structures

        /// <summary>
        /// Element names shared by the writer and the reader; Value and Language are the child
        /// names used inside each Translation element.
        /// </summary>
        private struct XmlStructure {
            public const string Root = "BOY_B1PRINT_REPORT_ACTION_LANGUAGE";
            public const string Code = "Code";
            public const string Type = "Type";
            public const string Translations = "Translations";
            public const string Translation = "Translation";
            public const string TranslationValue = "Value";
            public const string TranslationType = "TranslationType";
            public const string TranslationLanguage = "Language";
        }
        #endregion
    }
}
