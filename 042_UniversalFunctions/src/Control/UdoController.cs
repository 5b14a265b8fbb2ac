/*
 * Writes function configurations into the BOY_41_FUNCTIONS user object and deletes them again.
 * AddUdoObject fills the header fields and lets the import/export controller picked by the numeric
 * function code fill that function's child tables. It then adds one blank line to each other child
 * table left empty and saves the record. RemoveUdo loads and removes each listed key that exists.
 * Both methods build a fresh B1UserObjectMasterData, so no state is kept between calls.
 */
using SBO.DI;
using UniversalFunctions.Model;
using ContentCreatorImportExportController = UniversalFunctions.Functions.ContentCreator.Control.ImportExportController;
using CrystalReportImportExportController = UniversalFunctions.Functions.CrystalReport.Control.ImportExportController;
using FileExporterImportExportController = UniversalFunctions.Functions.FileExporter.Control.ImportExportController;
using FileImporterImportExportController = UniversalFunctions.Functions.FileImporter.Control.ImportExportController;
using DynamicCodeImportExportController = UniversalFunctions.Functions.DynamicCode.Control.ImportExportController;
using ExternalLauncherImportExportController = UniversalFunctions.Functions.ExternalLauncher.Control.ImportExportController;
using LineLoopImportExportController = UniversalFunctions.Functions.LineLoop.Control.ImportExportController;
using MacroImportExportController = UniversalFunctions.Functions.Macro.Control.ImportExportController;
using MessageImportExportController = UniversalFunctions.Functions.Message.Control.ImportExportController;
using MustHaveValueImportExportController = UniversalFunctions.Functions.MustHaveValue.Control.ImportExportController;
using SqlReportImportExportController = UniversalFunctions.Functions.SqlReport.Control.ImportExportController;
using System.Collections.Generic;

namespace UniversalFunctions.Control
{
    public static class UdoController
    {
        /// <summary>
        /// Adds one record built from configuration. When assignNewCode is true the code comes from
        /// ConfigurationController.GetNextCode; otherwise configuration.Code is kept as is.
        /// </summary>
        public static void AddUdoObject(Configuration configuration, bool assignNewCode)
        {
            var udoMasterData = new B1UserObjectMasterData("BOY_41_FUNCTIONS");
            udoMasterData["Code"].ValueAsString = assignNewCode ? ConfigurationController.GetNextCode() : configuration.Code;
            udoMasterData["Name"].ValueAsString = configuration.Name;
            udoMasterData["U_BOY_FUNC"].ValueAsString = configuration.Function;
            udoMasterData["U_BOY_RMKS"].ValueAsString = configuration.Remarks;

            // With an empty function code nothing is added: the header fields are filled but Add
            // is never called. A non-numeric code makes Convert.ToInt32 throw a FormatException.
            if (configuration.Function != string.Empty)
            {
                var function = System.Convert.ToInt32(configuration.Function);
                // Each case hands the same master data object to one function's controller, which
                // writes that function's fields and lines before the shared blank lines below are
                // added. A code outside 1 to 11 matches no case, so the record gets only the blank
                // lines.
                switch (function)
                {
                    //ContentCreator - 4
                    case 4:
                        ContentCreatorImportExportController.AddUdoObject(udoMasterData, configuration);
                        break;
                    //Crystal Report - 7
                    case 7:
                        CrystalReportImportExportController.AddUdoObject(udoMasterData, configuration);
                        break;
                    //Custom C# - 8
                    case 8:
                        DynamicCodeImportExportController.AddUdoObject(udoMasterData, configuration);
                        break;
                    //External Launcher - 5
                    case 5:
                        ExternalLauncherImportExportController.AddUdoObject(udoMasterData, configuration);
                        break;
                    //Line Loop - 9
                    case 9:
                        LineLoopImportExportController.AddUdoObject(udoMasterData, configuration);
                        break;
                    //Macro - 6
                    case 6:
                        MacroImportExportController.AddUdoObject(udoMasterData, configuration);
                        break;
                    //Message - 2
                    case 2:
                        MessageImportExportController.AddUdoObject(udoMasterData, configuration);
                        break;
                    //Must have value - 1
                    case 1:
                        MustHaveValueImportExportController.AddUdoObject(udoMasterData, configuration);
                        break;
                    //SQL Report - 3
                    case 3:
                        SqlReportImportExportController.AddUdoObject(udoMasterData, configuration);
                        break;
                    //File Exporter - 10
                    case 10:
                        FileExporterImportExportController.AddUdoObject(udoMasterData, configuration);
                        break;
                    //File Importer - 11
                    case 11:
                        FileImporterImportExportController.AddUdoObject(udoMasterData, configuration);
                        break;
                }

                // Child tables owned by the chosen function are skipped here because its
                // controller fills them. The others get one blank line when the configuration
                // holds no lines for them. For example, with function 4 and no Crystal Report
                // parameters, L02 is left to the content creator controller and L03 gets a blank
                // line.
                if (function != 4 && configuration.ContentCreator.Lines.Count == 0)
                {
                    udoMasterData.Childs["BOY_41_FUNC_L02"].Lines.Add();
                }

                if (function != 7 && configuration.CrystalReport.Parameters.Count == 0)
                {
                    udoMasterData.Childs["BOY_41_FUNC_L03"].Lines.Add();
                }

                // Line loop owns two child tables, L05 for final results and L04 for the SQL
                // condition's line actions, so both checks sit under one function test.
                if (function != 9)
                {
                    if (configuration.LineLoop.FinalResults.Count == 0)
                    {
                        udoMasterData.Childs["BOY_41_FUNC_L05"].Lines.Add();
                    }
                    if (configuration.LineLoop.SqlCondition.LineActions.Count == 0)
                    {
                        udoMasterData.Childs["BOY_41_FUNC_L04"].Lines.Add();
                    }
                }

                if (function != 1 && configuration.MustHaveSpecificValue.Lines.Count == 0)
                {
                    udoMasterData.Childs["BOY_41_FUNC_L01"].Lines.Add();
                }

                //By definition, always add a line to each of these child tables.
                udoMasterData.Childs["BOY_41_FUNC_L06"].Lines.Add();
                udoMasterData.Childs["BOY_41_FUNC_L07"].Lines.Add();
                udoMasterData.Childs["BOY_41_FUNC_L08"].Lines.Add();
                udoMasterData.Childs["BOY_41_FUNC_L09"].Lines.Add();
                udoMasterData.Childs["BOY_41_FUNC_L10"].Lines.Add();
                // The record is saved only after every child line has been added, so all child
                // table lines go in with this single Add.
                udoMasterData.Add();
            }
        }


        /// <summary>
        /// Removes every listed key that ExistRecord finds; keys with no record are skipped without
        /// error. Each record is loaded with GetByKey before Remove, so Remove acts on that record.
        /// </summary>
        public static void RemoveUdo(IEnumerable<string> docEntriesToRemove)
        {
            var udoMasterData = new B1UserObjectMasterData("BOY_41_FUNCTIONS");

            foreach (var docEntryToRemove in docEntriesToRemove)
            {
                if (udoMasterData.ExistRecord(docEntryToRemove))
                {
                    udoMasterData.GetByKey(docEntryToRemove);
                    udoMasterData.Remove();
                }
            }
        }

    }
}
