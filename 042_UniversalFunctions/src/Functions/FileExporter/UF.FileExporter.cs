/*
 * Runs a configured file export, either for the document shown on a form or for a list of document
 * keys. ActivateFunction clones the configuration, substitutes form keywords into the SQL and C#
 * data texts, body lines and save path, then exports one key through ActivateFileExport.
 * ActivateFunctionForBatch either exports each key separately, collecting one status per key, or
 * builds one combined file of header, per-key bodies and footer inside a database transaction.
 * Every export fills templates from dictionaries merged from SQL and C# sources, writes a temp
 * file, marks keys as handled and only then moves the file to SaveFilePath.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SBO.Businesslogic;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.DataAccess;
using SBO.DI;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Functions;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers;
using UniversalFunctions.Functions.FileExporter.Model;
using UniversalFunctions.Public.Log;
using UniversalFunctions.Functions.FileExporter.Control;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;


namespace UniversalFunctions.Functions.FileExporter
{
    public class Function : IFunction
    {
        /// <summary>
        /// Month-first, 24-hour timestamp format used in the start and finish log entries.
        /// </summary>
        private const string LogTimePattern = "MM/dd/yyyy HH:mm:ss";
        /// <summary>
        /// Overwritten from the configuration's SaveFileType at the start of each activation,
        /// before any export work; being static, it reflects the most recent activation on any
        /// instance.
        /// </summary>
        internal static ConfigurationFileExporterFileType FileExportType;

        /// <summary>
        /// Entry point for one form-triggered export. The configuration is looked up by the
        /// activation code; when it or its FileExporter section is missing, the method ends by
        /// throwing WantedFunctionNotFoundInConfiguration. Keyword substitution is written into the
        /// clone's properties, and every text must be resolved before ActivateFileExport reads
        /// them.
        /// </summary>
        public void ActivateFunction(IFunctionActivationArguments activationsArguments)
        {
            string universalFunctionName = activationsArguments.Code;
            // The document key comes from the current form's Crystal Report key and is used both
            // in the save path and as the key handed to the SQL and C# data lookups.
            string docKey = (B1CrystalReportKeywords.GetCrystalReportDocKey(activationsArguments.CurrentForm)).ToString();
            Configuration universalFunctionConfiguration = ConfigurationController.GetConfiguration(universalFunctionName);
            if (universalFunctionConfiguration != null && universalFunctionConfiguration.FileExporter != null)
            {
                LogController logController = new LogController(universalFunctionConfiguration.FileExporter.LogFolder, true, null);
                logController.WriteLogEntry(String.Format(Translation.FoundConfigurationToRun, universalFunctionConfiguration.Code));
                ConfigurationFileExporter configurationFileExporter = universalFunctionConfiguration.FileExporter.Clone();

                FileExportType = configurationFileExporter.SaveFileType;

                // replace values in whatever is left
                configurationFileExporter.BodyDataCSharp = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.SourceRow, activationsArguments.CurrentForm, configurationFileExporter.BodyDataCSharp, DynamicItemDataOutputStyle.RawStyle);
                configurationFileExporter.HeaderDataCSharp = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.SourceRow, activationsArguments.CurrentForm, configurationFileExporter.HeaderDataCSharp, DynamicItemDataOutputStyle.RawStyle);
                configurationFileExporter.FooterDataCSharp = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.SourceRow, activationsArguments.CurrentForm, configurationFileExporter.FooterDataCSharp, DynamicItemDataOutputStyle.RawStyle);
                // The three SQL texts are substituted with SqlStyle, unlike the three C# texts
                // above which use RawStyle; all six share the same source row and form.
                configurationFileExporter.BodyDataSql = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.SourceRow, activationsArguments.CurrentForm, configurationFileExporter.BodyDataSql, DynamicItemDataOutputStyle.SqlStyle);
                configurationFileExporter.HeaderDataSql = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.SourceRow, activationsArguments.CurrentForm, configurationFileExporter.HeaderDataSql, DynamicItemDataOutputStyle.SqlStyle);
                configurationFileExporter.FooterDataSql = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.SourceRow, activationsArguments.CurrentForm, configurationFileExporter.FooterDataSql, DynamicItemDataOutputStyle.SqlStyle);

                // replace save file path values
                configurationFileExporter.SaveFilePath = DocKeyReplaceController.ReplaceDocKeyWithData(docKey, (DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.SourceRow, activationsArguments.CurrentForm, configurationFileExporter.SaveFilePath, DynamicItemDataOutputStyle.RawStyle)));
                // Resolution order for the path: form keywords first, then the document key, then
                // GetSqlValuesToSet on the result, so the SQL step sees a path in which keywords
                // and the key are already filled in.
                configurationFileExporter.SaveFilePath = UniversalFunctionController.GetSqlValuesToSet(activationsArguments.CurrentForm, activationsArguments.CommonEvent.SourceRow, configurationFileExporter.SaveFilePath, activationsArguments);
                // replace each of the BodyLines
                foreach (ConfigurationFileExporterBodyLines configurationFileExporterBodyLines in configurationFileExporter.BodyLines)
                {
                    // Body line data follows the same style rule as the data texts: SQL lines get
                    // SqlStyle, C# lines RawStyle. Any other LineDataType throws
                    // ArgumentOutOfRangeException here, before the export is logged as started and
                    // before any file is written.
                    switch (configurationFileExporterBodyLines.LineDataType)
                    {
                        case ConfigurationFileExporterDataTypes.SQL:
                            configurationFileExporterBodyLines.Data = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.SourceRow, activationsArguments.CurrentForm, configurationFileExporterBodyLines.Data, DynamicItemDataOutputStyle.SqlStyle);
                            break;
                        case ConfigurationFileExporterDataTypes.CSharp:
                            configurationFileExporterBodyLines.Data = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.SourceRow, activationsArguments.CurrentForm, configurationFileExporterBodyLines.Data, DynamicItemDataOutputStyle.RawStyle);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    
                }
                // A SqlErrorException is logged and shown in SqlErrorForm but not rethrown, so
                // execution continues and the export-done entry is still written even though the
                // export failed; any other exception is logged and rethrown with throw, keeping
                // its stack trace.
                try
                {
                    logController.WriteLogEntry(String.Format(Translation.StartingFileExportAt, universalFunctionConfiguration.Code, DateTime.Now.ToString(LogTimePattern)));
                    ActivateFileExport(configurationFileExporter, docKey, logController);
                }
                catch (SqlErrorException ex)
                {
                    logController.WriteLogEntry(String.Format(Translation.ErrorInSQLFor, universalFunctionConfiguration.Code, ex));
                    SqlErrorForm.OpenForm(ex);
                }
                catch (Exception ex)
                {
                    logController.WriteLogEntry("Exception during export of: " + universalFunctionConfiguration.Code + " : " + ex);

                    throw;
                }
                logController.WriteLogEntry(String.Format(Translation.ExportForDoneAt, universalFunctionConfiguration.Code, DateTime.Now.ToString(LogTimePattern)));
                return;
            }
            // Reached only when the configuration or its FileExporter section is missing, since
            // the successful path returns above.
            throw new Exception(Translation.WantedFunctionNotFoundInConfiguration);
        }

        /// <summary>
        /// Export entry point for a list of keys, with logging switched by doLogging. Unlike
        /// ActivateFunction, no form keywords are substituted; the save path only gets document key
        /// replacement and an optional SQL lookup. Single mode returns one status per key; Batch
        /// mode returns one status labelled Batch run. A missing configuration throws instead of
        /// returning a status, as does an unknown ExporterType.
        /// </summary>
        public List<UniversalFunctionGenerationStatus> ActivateFunctionForBatch(List<string> docKeys, string universalFunction, bool doLogging)
        {
            List<UniversalFunctionGenerationStatus> returnValue = new List<UniversalFunctionGenerationStatus>();
            Configuration universalFunctionConfiguration = ConfigurationController.GetConfiguration(universalFunction);
            if (universalFunctionConfiguration != null && universalFunctionConfiguration.FileExporter != null)
            {
                FileExportType = universalFunctionConfiguration.FileExporter.SaveFileType;
                LogController logController = new LogController(universalFunctionConfiguration.FileExporter.LogFolder, doLogging, null);
                logController.WriteLogEntry(String.Format(Translation.FoundConfigurationToRun, universalFunctionConfiguration.Code));
                ConfigurationFileExporter configurationFileExporter = universalFunctionConfiguration.FileExporter.Clone();

                // Keeps the path template before any key is substituted, so in Single mode each
                // key is resolved from the template and not from the previous key's finished path.
                var documentRecordPath = configurationFileExporter.SaveFilePath;

                switch (configurationFileExporter.ExporterType)
                {
                    case ConfigurationFileExporterType.Single:
                        logController.WriteLogEntry("Doing single export");
                        foreach (string docKey in docKeys)
                        {
                            try
                            {
                                configurationFileExporter.SaveFilePath = DocKeyReplaceController.ReplaceDocKeyWithData(docKey, documentRecordPath);
                                // A path starting with SQL: in any letter case is treated as a
                                // query: the four prefix characters are removed and the string
                                // returned by DataLayer becomes the path, so sql:SELECT ... runs
                                // SELECT ....
                                if (configurationFileExporter.SaveFilePath.ToUpperInvariant().StartsWith("SQL:"))
                                {
                                    configurationFileExporter.SaveFilePath = DataLayer.GetValueAsString(configurationFileExporter.SaveFilePath.Substring(4));
                                }
                                ActivateFileExport(configurationFileExporter, docKey, logController);
                                returnValue.Add(new UniversalFunctionGenerationStatus(docKey, true, string.Empty));
                            }
                            catch (Exception ex)
                            {
                                // A failed key is recorded with its message and stack trace and
                                // the loop moves on, so one bad document does not stop the
                                // remaining keys.
                                returnValue.Add(new UniversalFunctionGenerationStatus(
                                    docKey,
                                    false,
                                    "Could not execute docKey: " + docKey + ". Error: " + ex.Message + " : " + ex.StackTrace));
                            }
                        }
                        break;
                    case ConfigurationFileExporterType.Batch:
                        try
                        {
                            // Only the first key is substituted into the save path, so the whole
                            // batch file is named after that key. An empty key list makes First
                            // throw, which the catch below turns into a failed Batch run status.
                            configurationFileExporter.SaveFilePath = DocKeyReplaceController.ReplaceDocKeyWithData(docKeys.First(), configurationFileExporter.SaveFilePath);
                            if (configurationFileExporter.SaveFilePath.ToUpperInvariant().StartsWith("SQL:"))
                            {
                                configurationFileExporter.SaveFilePath = DataLayer.GetValueAsString(configurationFileExporter.SaveFilePath.Substring(4));
                            }
                            logController.WriteLogEntry("Doing batch export");
                            logController.WriteLogEntry(String.Format(Translation.StartingFileExportAt, universalFunctionConfiguration.Code, DateTime.Now.ToString(LogTimePattern)));
                            ActivateFileExportForBatch(configurationFileExporter, docKeys, logController);
                            logController.WriteLogEntry(String.Format(Translation.ExportForDoneAt, universalFunctionConfiguration.Code, DateTime.Now.ToString(LogTimePattern)));
                            // The success message carries the number of keys in the batch.
                            returnValue.Add(new UniversalFunctionGenerationStatus("Batch run", true, String.Format(Translation.DidABatchRunForKeys, docKeys.Count)));
                        }
                        catch (Exception ex)
                        {
                            // Any batch failure yields one failed status for the whole run; when
                            // the failure came from inside ActivateFileExportForBatch, its
                            // transaction has already been rolled back by this point.
                            returnValue.Add(new UniversalFunctionGenerationStatus(
                                "Batch run",
                                false,
                                "Could not execute batch run. Error: " + ex.Message + " : " + ex));
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }


            }
            else
            {
                throw new Exception(Translation.WantedFunctionNotFoundInConfiguration);
            }
            return returnValue;
        }

        /// <summary>
        /// Builds and saves the file for one key. Single mode fills only BodyTemplate; Batch mode
        /// fills header, body and footer with the same key and joins them in that order, so
        /// ActivateFunction on a Batch configuration still produces a complete file for one
        /// document. Every template gets the same value format. The result goes to SaveFile, which
        /// also marks the key as handled.
        /// </summary>
        private void ActivateFileExport(ConfigurationFileExporter configurationFileExporter, string key, LogController logging)
        {
            // Number separators, decimal digits and date format from the configuration, handed to
            // the template parser for writing values.
            FileExporterValueFormat fileExporterValueFormat = new FileExporterValueFormat(configurationFileExporter.NumberGroupSeparator, configurationFileExporter.NumberDecimalSeparator, configurationFileExporter.NumberDecimalDigits, configurationFileExporter.DateTimeFormat);
            string templateWithData;
            switch (configurationFileExporter.ExporterType)
            {
                case ConfigurationFileExporterType.Single:
                    templateWithData = ExecuteTemplate(configurationFileExporter.BodyTemplate, GetBodyExportDictionary(configurationFileExporter, key, logging), fileExporterValueFormat, logging);
                    break;
                case ConfigurationFileExporterType.Batch:
                    string possibleHeader = ExecuteTemplate(configurationFileExporter.HeaderTemplate, GetHeaderExportDictionary(configurationFileExporter, key, logging), fileExporterValueFormat, logging);
                    string possibleBody = ExecuteTemplate(configurationFileExporter.BodyTemplate, GetBodyExportDictionary(configurationFileExporter, key, logging), fileExporterValueFormat, logging);
                    string possibleFooter = ExecuteTemplate(configurationFileExporter.FooterTemplate, GetFooterExportDictionary(configurationFileExporter, key, logging), fileExporterValueFormat, logging);
                    templateWithData = possibleHeader + possibleBody + possibleFooter;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            logging.WriteLogEntry("Template and data collected");
            SaveFile(configurationFileExporter, key, logging, templateWithData);
        }

        /// <summary>
        /// Builds one file for all keys: the header and footer are filled once with an empty key,
        /// and the body template is filled per key and appended in list order, so the file reads
        /// header, body of the first key, body of the second key, and so on, then footer. All
        /// steps, including marking keys as handled, happen inside one database transaction.
        /// </summary>
        private void ActivateFileExportForBatch(ConfigurationFileExporter configurationFileExporter, List<string> keys, LogController logging)
        {
            bool fileMoved = false;
            try
            {
                // Started before any data is read and committed only after the file has reached
                // its destination, so it spans the mark-as-handled calls made while saving.
                Transactions.Start();

                FileExporterValueFormat fileExporterValueFormat = new FileExporterValueFormat(configurationFileExporter.NumberGroupSeparator, configurationFileExporter.NumberDecimalSeparator, configurationFileExporter.NumberDecimalDigits, configurationFileExporter.DateTimeFormat);
                string templateWithDataHeader = ExecuteTemplate(configurationFileExporter.HeaderTemplate, GetHeaderExportDictionary(configurationFileExporter, string.Empty, logging), fileExporterValueFormat, logging);
                StringBuilder templateBuilder = new StringBuilder();
                foreach (string key in keys)
                {
                    string possibleBody = ExecuteTemplate(configurationFileExporter.BodyTemplate, GetBodyExportDictionary(configurationFileExporter, key, logging), fileExporterValueFormat, logging);
                    templateBuilder.Append(possibleBody);
                }
                string templateWithDataFooter = ExecuteTemplate(configurationFileExporter.FooterTemplate, GetFooterExportDictionary(configurationFileExporter, string.Empty, logging), fileExporterValueFormat, logging);
                string templateWithData = templateWithDataHeader + templateBuilder + templateWithDataFooter;

                logging.WriteLogEntry("Template and data collected");
                SaveFileServerBatch(configurationFileExporter, keys, logging, templateWithData);
                // Set only once SaveFileServerBatch has returned, that is after the move; the
                // delete in the catch therefore runs only when the commit itself fails, and an
                // earlier failure skips the delete.
                fileMoved = true;

                Transactions.EndAndCommit();
            }
            catch (Exception ex)
            {
                // On any failure the transaction is rolled back and the file this run moved to
                // SaveFilePath is deleted, so the database and the destination do not disagree.
                // Both the rollback and the delete run before the wrapped rethrow.
                Transactions.EndAndRollback();
                
                if (fileMoved && System.IO.File.Exists(configurationFileExporter.SaveFilePath))
                {
                    System.IO.File.Delete(configurationFileExporter.SaveFilePath);
                }
                throw new Exception("Something went wrong during batch. Transaction was rolled back.", ex);
            }
        }

        /// <summary>
        /// Same sequence as SaveFile but marks every key as handled. Write access is checked first,
        /// the file goes to a temp path, all keys are marked, and only then is the file moved, so a
        /// failure while marking stops before the file reaches SaveFilePath.
        /// </summary>
        private static void SaveFileServerBatch(ConfigurationFileExporter configurationFileExporter, IEnumerable<string> keys, LogController logging, string createdTemplate)
        {
            logging.WriteLogEntry("Testing for write access");
            SaveController.TestForWriteAccess(configurationFileExporter, logging);
            
            logging.WriteLogEntry("Saving file to temp folder");
            var path = SaveController.SaveFileAndReturnTempPath(createdTemplate, configurationFileExporter);
            logging.WriteLogEntry("Saved file to: " + path);

            logging.WriteLogEntry("Running mark as handled");
            foreach (string key in keys) 
            {
                MarkAsHandledController.MarkAsHandled(configurationFileExporter, key, logging);
            }
            logging.WriteLogEntry("Mark as handled executed");
            
            logging.WriteLogEntry("Moving temp file to destination folder");
            SaveController.MoveFileToCorrectLocationAndOpen(configurationFileExporter, path);
            logging.WriteLogEntry("File saved to destination: " + configurationFileExporter.SaveFilePath);
        }        
        
        /// <summary>
        /// Saves the export for one key in the same order as SaveFileServerBatch: write access
        /// check, temp file, mark as handled, then move to SaveFilePath, so the destination only
        /// gets a file once marking has succeeded. No transaction is started here.
        /// </summary>
        private static void SaveFile(ConfigurationFileExporter configurationFileExporter, string key, LogController logging, string createdTemplate)
        {
            logging.WriteLogEntry("Testing for write access");
            SaveController.TestForWriteAccess(configurationFileExporter, logging);
            
            logging.WriteLogEntry("Saving file to temp folder");
            var path = SaveController.SaveFileAndReturnTempPath(createdTemplate, configurationFileExporter);
            logging.WriteLogEntry("Saved file to: " + path);

            logging.WriteLogEntry("Running mark as handled");
            MarkAsHandledController.MarkAsHandled(configurationFileExporter, key, logging);
            logging.WriteLogEntry("Mark as handled executed");
            
            logging.WriteLogEntry("Moving temp file to destination folder");
            SaveController.MoveFileToCorrectLocationAndOpen(configurationFileExporter, path);
            logging.WriteLogEntry("File saved to destination: " + configurationFileExporter.SaveFilePath);
        }

        /// <summary>
        /// Fills one template with the dictionary's values by wrapping it as a script, parsing it
        /// into a node tree, building functions from that tree and running them, which writes the
        /// output into a StringBuilder. Every failure, including the parse and run errors thrown
        /// inside, reaches the outer catch and is wrapped once more, so a parse error surfaces as
        /// Error starting executing template: Error parsing template.
        /// </summary>
        public string ExecuteTemplate(string template, Dictionary<string, object> dictionary, FileExporterValueFormat fileExporterValueFormat, LogController logging)
        {
            try
            {
                logging.WriteLogEntry("Parsing template");

                // Wraps the template in a SCRIPT, #BEGIN, #END frame separated by carriage
                // returns: a template X becomes four lines SCRIPT, #BEGIN, X, #END.
                var templateWithScript = "SCRIPT\r#BEGIN\r" + template + "\r#END";
                // Encoded and read back with Encoding.Unicode on both sides, so the reader decodes
                // exactly the characters of the template.
                System.IO.Stream stream = new System.IO.MemoryStream(Encoding.Unicode.GetBytes(templateWithScript));
                var reader = new System.IO.StreamReader(stream, Encoding.Unicode);

                ScriptParser parser = new ScriptParser(reader, dictionary, new Debugging(), fileExporterValueFormat);
                NodeRoot root = parser.StartParsing();
                reader.Close();
                StringBuilder outputBuilder = new StringBuilder();
                logging.WriteLogEntry("Template parsed");
                if (parser.Sucess)
                {
                    // The functions built from the parse tree are given outputBuilder; DoWork
                    // fills it, and an empty string is returned if the template writes nothing.
                    Root rootFunction = LoadClasses.CreateClassFromNode(null, root, outputBuilder);
                    logging.WriteLogEntry("Created functions");
                    try
                    {
                        rootFunction.DoWork();
                        logging.WriteLogEntry("Template filled with data");
                    }
                    catch (Exception ex)
                    {
                        logging.WriteLogEntry("Error executing template: " + ex);
                        throw new Exception("Error executing template: " + ex.Message, ex);
                    }
                }
                else
                {
                    logging.WriteLogEntry("Error parsing template");
                    throw new Exception("Error parsing template");
                }
                return outputBuilder.ToString();
            }
            catch (Exception ex)
            {
                logging.WriteLogEntry("Error starting executing template: " + ex);
                throw new Exception("Error starting executing template: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Starts from the dictionary returned by the SQL source and adds each entry from the C#
        /// source. A name produced by both sources throws instead of overwriting, so a template
        /// variable never silently takes one source's value over the other's.
        /// </summary>
        private static Dictionary<string, object> GetDictionaryFromSqlAndCSharp(string dataCShap, string dataSql, string key, string codeReferences, LogController logging)
        {
            var dictionary = SqlController.GetDictionaryFromSql(key, dataSql, logging);
            var dictionaryFromCShap = CShapController.GetHeaderLevelDictionaryFromCSharp(key, dataCShap, codeReferences, logging);
            foreach (var item in dictionaryFromCShap)
            {
                if (!dictionary.ContainsKey(item.Key))
                {
                    dictionary.Add(item.Key, item.Value);
                }
                else
                {
                    throw new Exception(String.Format("GetDictionaryFromSqlAndCSharp: Key already exist. Please use a different name for: {0}", item.Key));
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Header values come from the header SQL and C# texts only; body-line lists are added to
        /// the body dictionary alone.
        /// </summary>
        private static Dictionary<string, object> GetHeaderExportDictionary(ConfigurationFileExporter configurationFileExporter, string key, LogController logging)
        {
            string dataSql = configurationFileExporter.HeaderDataSql;
            string dataCShap = configurationFileExporter.HeaderDataCSharp;
            return GetDictionaryFromSqlAndCSharp (dataCShap, dataSql, key, configurationFileExporter.CodeReferences, logging);
        }
        /// <summary>
        /// Body values: the merged SQL and C# dictionary, plus one entry per body line holding that
        /// line's rows as a list of dictionaries. The entry name is the line's Key upper-cased, so
        /// a Key lines is stored as LINES; a name that already exists, from the data texts or an
        /// earlier line, is logged and throws.
        /// </summary>
        private static Dictionary<string, object> GetBodyExportDictionary(ConfigurationFileExporter configurationFileExporter, string key, LogController logging)
        {
            string dataSql = configurationFileExporter.BodyDataSql;
            string dataCShap = configurationFileExporter.BodyDataCSharp;

            var dictionary = GetDictionaryFromSqlAndCSharp(dataCShap,dataSql,key,configurationFileExporter.CodeReferences,logging);

            foreach (ConfigurationFileExporterBodyLines bodyLines in configurationFileExporter.BodyLines)
            {
                switch (bodyLines.LineDataType)
                {
                    case ConfigurationFileExporterDataTypes.SQL:
                        List<Dictionary<string, object>> sqlLine = SqlController.GetLineDictionaryFromSql(key, bodyLines.Data, logging);
                        if (!dictionary.ContainsKey(bodyLines.Key.ToUpperInvariant()))
                        {
                            dictionary.Add(bodyLines.Key.ToUpperInvariant(), sqlLine);
                        }
                        else
                        {
                            string error = String.Format("GetBodyExportDictionary (SQL): Key already exist. Please use a different name for: {0}", bodyLines.Key);
                            logging.WriteLogEntry(error);
                            throw new Exception(error);
                        }
                        break;
                    case ConfigurationFileExporterDataTypes.CSharp:
                        List<Dictionary<string, object>> cSharpLine = CShapController.GetLineDictionaryFromCSharp(key, bodyLines.Data, configurationFileExporter.CodeReferences, logging);
                        if (!dictionary.ContainsKey(bodyLines.Key.ToUpperInvariant()))
                        {
                            dictionary.Add(bodyLines.Key.ToUpperInvariant(), cSharpLine);
                        }
                        else
                        {
                            string error = String.Format("GetBodyExportDictionary (C#): Key already exist. Please use a different name for: {0}", bodyLines.Key);
                            logging.WriteLogEntry(error);
                            throw new Exception(error);
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            // Counts only top-level entries, so each body line's list counts as one regardless of
            // how many rows it has.
            logging.WriteLogEntry(String.Format("Done collecting data - size of dictionary: {0} (Not including sub lists)", dictionary.Count));
            return dictionary;
        }
        /// <summary>
        /// Footer values come from the footer SQL and C# texts, in the same way as the header.
        /// </summary>
        private static Dictionary<string, object> GetFooterExportDictionary(ConfigurationFileExporter configurationFileExporter, string key, LogController logging)
        {
            string dataSql = configurationFileExporter.FooterDataSql;
            string dataCShap = configurationFileExporter.FooterDataCSharp;
            return GetDictionaryFromSqlAndCSharp (dataCShap, dataSql, key, configurationFileExporter.CodeReferences, logging);
        }
    }
}
