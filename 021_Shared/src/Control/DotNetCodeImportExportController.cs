/*
 * Moves dot NET code records between XML files, the record form's data source and the user-defined
 * object table. Export takes values from the form or from given models and writes one element per
 * field under a DOTNET_CODE root. Import parses such a file with GetXmlData and then either fills
 * the form or adds a record through AddUdoObject. ImportAll handles many files, lets the user stop
 * after a failed add, and always ends by refreshing DotNetCodeController.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using SBO.DataAccess;
using SBO.DI;
using SBO.UI;
using SBO.UI.FormItems;

namespace Shared.Control
{
    internal class DotNetCodeImportExportController
    {
        /// <summary>
        /// Element names of the file format. The reader matches the root's child elements against
        /// these exact names, so renaming one makes existing files lose that field on import.
        /// </summary>
        private struct XmlStructure
        {
            public const string Root = "DOTNET_CODE";
            public const string Code = "Code";
            public const string Description = "Description";
            public const string CodeToRun = "CodeToRun";
            public const string Language = "Language";
            public const string References = "References";
            public const string UsingImports = "UsingImports";
        }

        #region Public Methods

        /// <summary>
        /// Keys are file paths; a true value gives the record a fresh key from GetNextCode instead
        /// of the file's code. Returns true when the user chose to stop after a failed add. A file
        /// that fails to parse is not prompted for: the exception from GetXmlData leaves the method
        /// after the finally block has run.
        /// </summary>
        public static bool ImportAll(Dictionary<string, bool> configs)
        {
            var cancel = false;

            try
            {
                foreach (var config in configs)
                {
                    if (cancel) break;
                    var configuration = GetXmlData(config.Key);

                    try
                    {
                        AddUdoObject(configuration, config.Value);
                    }
                    catch (Exception exc)
                    {
                        // When the prompt returns false, cancel is set and the loop ends before
                        // the next file is read.
                        if (!Notification.Prompt(string.Format(Shared.LRF.Translation.ErrorDuringImportOf, configuration.Code,exc.Message,Environment.NewLine)))
                        {
                            cancel = true;
                        }
                    }

                  
                }
            }
            finally
            {
                // Runs on success, on cancel and when an exception escapes, so records added
                // before a stop are still picked up.
                DotNetCodeController.Refresh();
            }
            return cancel;
        }

        /// <summary>
        /// Fills only the open form from the file; unlike ImportAll, no record is added here.
        /// </summary>
        public static void ImportFromXml(string path, B1Form eventForm)
        {
            var configuration = GetXmlData(path);
            SetFormData(eventForm, configuration);
        }
        /// <summary>
        /// Writes the values the form's data source holds at this moment, which may differ from the
        /// stored record.
        /// </summary>
        public static void Export(B1Form eventForm, string path)
        {
            var data = GetFormData(eventForm);
            SetXmlData(path, data);
        }
        /// <summary>
        /// Creates the folder when it is missing and writes one file per model, named after its
        /// code. Two codes that give the same name after MakeNameFileSafe write to one file, and
        /// the later model's content is what remains.
        /// </summary>
        public static void ExportAll(string folder, List<Shared.Model.DotNetCode> configurationsToExport, bool multiLanguageSupport)
        {
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            foreach (var dotnetcodeconfig in configurationsToExport)
            {
                string name = MakeNameFileSafe(string.Format("dot NET code - {0}.xml", dotnetcodeconfig.Code));
                SetXmlData(System.IO.Path.Combine(folder, name), dotnetcodeconfig);
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Language is written as its integer, e.g. VbNet becomes "1", which GetXmlData converts
        /// back. The code to run is wrapped in literal CDATA markers that the reader removes.
        /// WriteEndDocument closes the open root element before the flush.
        /// </summary>
        private static void SetXmlData(string path, Model.DotNetCode dotNetcode)
        {
            var xmlWriter = new XmlTextWriter(path, Encoding.Default) { Formatting = Formatting.Indented };
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement(XmlStructure.Root);
            xmlWriter.WriteElementString(XmlStructure.Code, dotNetcode.Code);
            xmlWriter.WriteElementString(XmlStructure.Description, dotNetcode.Description);
            xmlWriter.WriteElementString(XmlStructure.CodeToRun, "<![CDATA[" + dotNetcode.CodeToRun + "]]>");
            xmlWriter.WriteElementString(XmlStructure.Language, Convert.ToInt32(dotNetcode.Language).ToString());
            xmlWriter.WriteElementString(XmlStructure.References, dotNetcode.References);
            xmlWriter.WriteElementString(XmlStructure.UsingImports, dotNetcode.UsingImports);

            xmlWriter.WriteEndDocument();
            xmlWriter.Flush();
            xmlWriter.Close();
        }
        /// <summary>
        /// A missing file or malformed XML yields false instead of an exception; otherwise a
        /// DOTNET_CODE element anywhere in the document counts.
        /// </summary>
        public static bool IsDotNetCode(string path)
        {
            // With XmlResolver set to null, Load does not fetch external DTDs or entities that the
            // file refers to.
            var xmlDoc = new XmlDataDocument { XmlResolver = null };
            try
            {
                xmlDoc.Load(path);
                return xmlDoc.GetElementsByTagName(XmlStructure.Root).Count > 0;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Fields missing from the file keep the values the model's constructor gives them, and
        /// unknown elements are ignored. Only the first DOTNET_CODE element is read. Every failure,
        /// including the missing-root check, reaches the caller as a new Exception that carries
        /// only the original message.
        /// </summary>
        public static Model.DotNetCode GetXmlData(string path)
        {
            var result = new Model.DotNetCode();
            try
            {
                var xmlDoc = new XmlDataDocument { XmlResolver = null };
                xmlDoc.Load(path);

                if (xmlDoc.GetElementsByTagName(XmlStructure.Root).Count == 0)
                {
                    throw new Exception("XML File does not appear to be a valid .NET code configuration");
                }
                var nodes = xmlDoc.GetElementsByTagName(XmlStructure.Root)[0];

                foreach (XmlNode node in nodes.ChildNodes)
                {
                    switch (node.Name)
                    {
                        case XmlStructure.Code:
                            result.Code = node.InnerText;
                            break;
                        case XmlStructure.Description:
                            result.Description = node.InnerText;
                            break;
                        case XmlStructure.CodeToRun:
                            result.CodeToRun = node.InnerText.Replace("<![CDATA[", string.Empty).Replace("]]>", string.Empty);
                            break;
                        case XmlStructure.Language:
                            // Text that is negative or not a number makes Convert.ToUInt32 throw,
                            // which ends in the catch below.
                            result.Language = (Model.DotNetProgrammingLanauge)Convert.ToUInt32(node.InnerText);
                            break;
                        case XmlStructure.References:
                            result.References = node.InnerText;
                            break;
                        case XmlStructure.UsingImports:
                            result.UsingImports = node.InnerText;
                            break;

                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception("Error parsing XML File (" + ex.Message + ")");
            }
        }
        /// <summary>
        /// Code and Name are the table's key and name columns. The other values come from user
        /// fields, named by Tables.DotNetCode.Fields with a U_ prefix.
        /// </summary>
        private static Model.DotNetCode GetFormData(B1Form eventForm)
        {
            var dbDatasource = eventForm.DBDatasources["@" + Shared.Udo.DotNetCode];
            var code = dbDatasource.GetValueAsString("Code");
            var description = dbDatasource.GetValueAsString("Name");
            var codeToRun = dbDatasource.GetValueAsString("U_" + Tables.DotNetCode.Fields.Code);
            var language = (Shared.Model.DotNetProgrammingLanauge)dbDatasource.GetValueAsInteger("U_" + Tables.DotNetCode.Fields.Language);
            var references = dbDatasource.GetValueAsString("U_" + Tables.DotNetCode.Fields.References);
            var usings = dbDatasource.GetValueAsString("U_" + Tables.DotNetCode.Fields.Usings);
            return new Model.DotNetCode(code,description, codeToRun, language , references , usings );
        }
        /// <summary>
        /// Freeze holds back redrawing while the six values are set. UnFreeze runs on both the
        /// success path and the error path, and Update runs only after every value has been set.
        /// </summary>
        private static void SetFormData(B1Form eventForm, Model.DotNetCode config)
        {
            try
            {


                eventForm.Freeze();
                var dbDatasource = eventForm.DBDatasources["@" + Shared.Udo.DotNetCode];
                dbDatasource.SetValue("Code", config.Code);
                dbDatasource.SetValue("Name", config.Description);
                dbDatasource.SetValue("U_" + Tables.DotNetCode.Fields.Code, config.CodeToRun);
                dbDatasource.SetValue("U_" + Tables.DotNetCode.Fields.Language, Convert.ToInt32(config.Language));
                dbDatasource.SetValue("U_" + Tables.DotNetCode.Fields.References, config.References );
                dbDatasource.SetValue("U_" + Tables.DotNetCode.Fields.Usings , config.UsingImports );
                
                eventForm.UnFreeze();
                eventForm.Update();


            }
            catch (Exception ex)
            {
                eventForm.UnFreeze();
                throw new Exception("Error setting data (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Creates a new record. addNewCode chooses between a key from GetNextCode and the code
        /// stored in the file. The file's description goes into Name, and the language is stored as
        /// its integer text.
        /// </summary>
        private static void AddUdoObject(Model.DotNetCode configuration , bool addNewCode)
        {
            var userobject = new B1UserObjectMasterData(Shared.Udo.DotNetCode);
            if(addNewCode)
            {
                userobject["Code"].ValueAsString =GetNextCode();
            }
            else
            {
                userobject["Code"].ValueAsString = configuration.Code;
            }
            
            userobject["Name"].ValueAsString = configuration.Description;
            userobject["U_" + Tables.DotNetCode.Fields.Code].ValueAsString = configuration.CodeToRun;
            userobject["U_" + Tables.DotNetCode.Fields.Language].ValueAsString = Convert.ToInt32(configuration.Language).ToString();
            userobject["U_" + Tables.DotNetCode.Fields.References].ValueAsString  = configuration.References ;
            userobject["U_" + Tables.DotNetCode.Fields.Usings].ValueAsString  = configuration.UsingImports;
            userobject.Add();
        }

        /// <summary>
        /// Replaces each character the platform forbids in file names with an underscore; on
        /// Windows a code of A/B gives "dot NET code - A_B.xml".
        /// </summary>
        private static string MakeNameFileSafe(string filename)
        {
            return Path.GetInvalidFileNameChars().Aggregate(filename, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }

        /// <summary>
        /// Returns the first Snippet-NNN key not yet in the table, counting up from 001. With
        /// Snippet-001 and Snippet-002 present, the loop runs twice and the query returns
        /// Snippet-003.
        /// </summary>
        public static string GetNextCode()
        {
            var query = new StringBuilder();
            query.AppendFormat("DECLARE @counter AS INTEGER; ");
            query.AppendFormat("DECLARE @counterPadded AS NVARCHAR(3); ");
            query.AppendFormat("DECLARE @prefix AS NVARCHAR(8); ");
            query.AppendFormat("SET @counter = 1; ");
            query.AppendFormat("SET @counterPadded = '001'; ");
            query.AppendFormat("SET @prefix = 'Snippet-'; ");
            query.AppendFormat("WHILE (SELECT COUNT(*) FROM [@{0}] WHERE Code = @prefix + @counterPadded) >0 ", Udo.DotNetCode);
            query.AppendFormat("BEGIN ");
            query.AppendFormat("SET @counter = @counter+1; ");
            // Pads the counter to three digits: 12 becomes '00012', and RIGHT keeps '012'.
            query.AppendFormat("SET @counterPadded = (SELECT RIGHT('000'+CAST(@counter AS NVARCHAR(3)),3)) ");
            query.AppendFormat("END ");
            query.AppendFormat("SELECT @prefix + @counterPadded AS NewCode ");
            return DataLayer.GetValueAsString(query.ToString()); 
        }
        #endregion
    }
}
