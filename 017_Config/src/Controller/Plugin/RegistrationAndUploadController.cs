using System;
using System.IO;
using Config.Model;
using Elderix.Zip.Control;

namespace Config.Controller.Plugin
{
    /// <summary>
    /// Registers a plugin package (a zip holding the plugin's DLLs and its Reg.xml) in the plugin
    /// database.
    /// </summary>
    public static class RegistrationAndUploadController
    {
        public static PluginRegistrationXml GetRegistrationXml(string path)
        {
            return ConfigurationPackageController.Read<PluginRegistrationXml>(path);
        }

        /// <summary>
        /// Reads Reg.xml from the package and stores the package under the plugin's identifier.
        /// </summary>
        public static void RegisterPlugin(string zipFile)
        {
            var binary = File.ReadAllBytes(zipFile);
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            try
            {
                ZipController.UnzipToFolder(binary, folder);
                var registration = GetRegistrationXml(Path.Combine(folder, "Reg.xml"));
                VelreVikDatabaseController.SavePlugin(registration, binary);
            }
            finally
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }
    }
}
