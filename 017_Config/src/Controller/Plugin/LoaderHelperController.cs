/*
 * Prepares plugin DLLs on disk and checks that they are present. PreparePluginLoadingAndDoCleanup
 * reads every plugin from the plugin database and first deletes user-data folders that match no
 * plugin. It then passes each plugin that the company has active and that matches the process
 * bitness to ExtractionController.CheckPlugin. CheckPluginExist reads the semicolon-separated DLL
 * list and repairs a plugin once when a DLL is missing.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Config.Model;
using static SBO.QuariFen.Addon;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using Config.LRF;

#endregion

namespace Config.Controller.Plugin
{
    public class LoaderHelperController
    {
        public static void PreparePluginLoadingAndDoCleanup(List<CompanyPlugin> companyPlugins)
        {
            List<DatabasePlugin> allPlugins = VelreVikDatabaseController.GetAllPlugins();

            // Cleanup gets the full database list, not the company's list, so folders of
            // registered but inactive plugins are kept.
            CleanupDeativatedPluginFolders(allPlugins);

            foreach (DatabasePlugin plugin in allPlugins)
            {
                if (companyPlugins.Any(x => x.PluginIdentifier == plugin.Identifier))
                {
                    // A plugin whose Is64BitPlugin flag differs from the process bitness is logged
                    // and skipped.
                    if (AddonProcess.Is64BitProcess && plugin.Is64BitPlugin == false)
                    {
                        Log.WriteDefaultLogEntry("Not extracting: " + plugin.Identifier +
                                                 " as it is a 32bit plugin and we are running in 64bit");
                        continue;
                    }

                    if (!AddonProcess.Is64BitProcess && plugin.Is64BitPlugin == true)
                    {
                        Log.WriteDefaultLogEntry("Not extracting: " + plugin.Identifier +
                                                 " as it is a 64bit plugin and we are running in 32bit");
                        continue;
                    }

                    ExtractionController.CheckPlugin(plugin);
                }
            }
        }

        public static IEnumerable<string> GetPluginsToLoad(DatabasePlugin plugin)
        {
            // Empty segments are dropped, so "a.dll;;b.dll;" yields "a.dll" and "b.dll", and an
            // empty list yields nothing.
            return plugin.Dlls.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries);
        }

        public static bool CheckPluginExist(DatabasePlugin plugin)
        {
            string[] dlls = plugin.Dlls.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries);

            foreach (string dllString in dlls)
            {
                if (!(File.Exists(PluginHelperController.GetDllPath(plugin, dllString))))
                {
                    // The plugin is repaired and the same path is checked again; the first DLL
                    // still missing ends the check with false, and later DLLs go unchecked.
                    ExtractionController.FixCorruptPlugin(plugin);

                    if (!(File.Exists(PluginHelperController.GetDllPath(plugin, dllString))))
                    {
                        Notification.MessageBox(string.Format(Translation.CouldNotFindCannotStartPlugin, dllString, plugin.Name));
                        return false;
                    }
                }
            }
            // Also reached when no DLLs are listed.
            return true;
        }

        /// <summary>
        ///     This method enables us to remove plugin after they are deactivated
        /// </summary>
        public static void CleanupDeativatedPluginFolders(List<DatabasePlugin> databasePlugins)
        {
            // Each direct subfolder of "<user folder>\Plugins\" counts as one plugin, and its name
            // is compared with identifiers by exact string equality.
            string plugiFolderInUserData =
                string.Format("{0}\\Plugins\\", AddonData.GetUserFolder());

            if (Directory.Exists(plugiFolderInUserData))
            {
                string[] directories = Directory.GetDirectories(plugiFolderInUserData, "*",
                    SearchOption.TopDirectoryOnly);

                foreach (string directory in directories)
                {
                    string directoryName = Path.GetFileName(directory);

                    if (
                        databasePlugins.Any(
                            x => x.Identifier == directoryName))
                        continue;

                    // A failed delete is ignored and the loop goes on, so that folder stays until
                    // a later run.
                    try
                    {
                        Directory.Delete(directory, true);
                    }

                        // Always safe as plugin was detected as disabled
                    catch
                    {
                    }
                }
            }
        }
    }
}
