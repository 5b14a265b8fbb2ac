/*
 * Writes an exported template to a temporary file, checks that the target folder can be written
 * to, and moves the temporary file to its configured location. Callers pass the path returned by
 * SaveFileAndReturnTempPath to MoveFileToCorrectLocationAndOpen. TestForWriteAccess is a
 * standalone check that creates the folder if needed and probes it with a short-lived file.
 */
using System;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.FileExporter.Control
{
    class SaveController
    {
        public static string SaveFileAndReturnTempPath(string createdTemplate, ConfigurationFileExporter configurationFileExporter)
        {
            // The temporary name comes from GetRandomFileName, so each call gets its own file
            // under the system temp folder.
            var tempPath = System.IO.Path.GetTempPath() + System.IO.Path.GetRandomFileName() ;
            switch (configurationFileExporter.SaveFileType)
            {
                // Xml and Custom are written the same way, as plain text in the configured
                // encoding; any other save type throws.
                case ConfigurationFileExporterFileType.Xml:
                case ConfigurationFileExporterFileType.Custom:
                    System.IO.File.WriteAllText(tempPath, createdTemplate, System.Text.Encoding.GetEncoding(configurationFileExporter.FileEncoding));
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return tempPath;
        }

        public static void TestForWriteAccess(ConfigurationFileExporter configurationFileExporter, UniversalFunctions.Public.Log.LogController logController)
        {
            // The probe name is appended by plain string concatenation. For example, "C:\out\"
            // gives "C:\out\test.b1uptemp" and folder "C:\out", while "C:\out\report.xml" gives
            // "C:\out\report.xmltest.b1uptemp" and still folder "C:\out".
            var tempPath = configurationFileExporter.SaveFilePath + "test.b1uptemp";
            var folderPath = System.IO.Path.GetDirectoryName(tempPath);
            try
            {
                if (string.IsNullOrEmpty(folderPath))
                    throw new Exception("Invalid save path. Could not extract folder from the path");

                if (!System.IO.Directory.Exists(folderPath))
                    System.IO.Directory.CreateDirectory(folderPath);

                // Creating and immediately disposing the probe file proves write access without
                // leaving a handle open, so the following Delete can succeed.
                using ((System.IO.File.Create(tempPath)))
                    {

                    }

                System.IO.File.Delete(tempPath);

            }
            catch (Exception e)
            {
                // Every failure, including the invalid-folder case, is logged and then rethrown as
                // a plain Exception carrying the original exception text.
                var error =
                    string.Format(
                        "Could not write a file to the defined path: {0}. Please make sure that the folder exist and that you have access to it. {1}"
                        ,folderPath, e);
                logController.WriteLogEntry(error);
                throw new Exception(error);
            }
        }

        public static void MoveFileToCorrectLocationAndOpen(ConfigurationFileExporter configurationFileExporter, string saveFileAndReturnTempPath)
        {
            var path = configurationFileExporter.SaveFilePath;
            // File.Move fails if the destination already exists, so an earlier export at the same
            // path is deleted first.
            if (System.IO.File.Exists(path))
                System.IO.File.Delete(path);
            
            System.IO.File.Move(saveFileAndReturnTempPath, path);

            if (configurationFileExporter.OpenAfterGenerating)
                SBO.Businesslogic.ExternalLauncher.Run(path);
        }
    }
}
