#region

using System;
using System.IO;
using SBO.UI;
using Elderix.Zip.Control;
using Config.LRF;

#endregion

namespace Config.Controller.Plugin
{
    /// <summary>
    /// Unpacks plugin archives into the per-plugin user folder.
    /// </summary>
    public static class PluginZipController
    {
        /// <summary>
        ///     This method extracts the plugin data to the plugin's user folder
        /// </summary>
        /// <remarks>An existing plugin folder is deleted before all files are extracted</remarks>
        public static void ExtractPluginToUserFolder(string pluginIdentifier, byte[] data)
        {
            try
            {
                // Each plugin gets its own folder, so deleting it cannot touch other plugins.
                string pluginUserFolder = PluginHelperController.GetPluginFolder(pluginIdentifier);

                // The old folder is wiped first so files dropped from a newer package do not
                // survive the update.
                if (Directory.Exists(pluginUserFolder))
                    Directory.Delete(pluginUserFolder, true);
                Directory.CreateDirectory(pluginUserFolder);
                ZipController.UnzipToFolder(data, pluginUserFolder);
            }
            catch (Exception ex)
            {
                // Failures are shown to the user instead of thrown, so the caller continues with
                // the next plugin.
                Notification.MessageBox(Translation.CouldNotExtractPlugin, pluginIdentifier, ex.Message);
            }
        }
    }
}
