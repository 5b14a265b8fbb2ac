using System.Collections.Generic;
using System.IO;
using System.Linq;
using Config.Model;
using SBO.QuariFen;

namespace Config.Controller.Plugin
{
    public class PluginHelperController
    {
        /// <summary>
        /// Every plugin lives in its own folder named by its identifier under the user folder's
        /// Plugins folder. The path is joined with the system's separator: the runtime looks for the
        /// libraries a loaded plugin library references in the folder the path names.
        /// </summary>
        public static string GetDllPath(DatabasePlugin databasePlugin, string dllName)
        {
            return Path.Combine(Addon.AddonData.GetUserFolder(), "Plugins", databasePlugin.Identifier, dllName);
        }

        public static List<string> GetDllsPath(DatabasePlugin databasePlugin)
        {
            // Dlls is a semicolon list; empty entries are dropped, so "a.dll;;b.dll;" yields two
            // paths and an empty string yields none.
            var dllNames = databasePlugin.Dlls.Split(new[] {';'}, System.StringSplitOptions.RemoveEmptyEntries);
            
            return dllNames.Select(dllName => GetDllPath(databasePlugin, dllName)).ToList(); 
        }
        
        public static string GetPluginFolder(DatabasePlugin databasePlugin)
        {
            return string.Format("{0}\\Plugins\\{1}", Addon.AddonData.GetUserFolder(), databasePlugin.Identifier);
        }

        public static string GetPluginFolder(string pluginIdentifier)
        {
            return string.Format("{0}\\Plugins\\{1}", Addon.AddonData.GetUserFolder(), pluginIdentifier);
        }

        public static string GetRegistrationXmlPath(DatabasePlugin databasePlugin)
        {
            return string.Format("{0}\\{1}", GetPluginFolder(databasePlugin), "Reg.xml");
        }

        public static PluginRegistrationXml GetRegistrationXml(DatabasePlugin databasePlugin)
        {
            // Reads the same Reg.xml file that GetRegistrationXmlPath returns.
            return RegistrationAndUploadController.GetRegistrationXml(string.Format("{0}\\{1}", GetPluginFolder(databasePlugin), "Reg.xml"));
        }

        public static bool IsPluginCompatiable(DatabasePlugin databasePlugin)
        {
            // The configured version must be a valid version string, or the Version constructor
            // throws.
            var parentVersion = new System.Version(Controller.ConfigurationController.GetConfiguration().Version);

            // Only a minimum is checked: any host at or above ParentMinVersion counts as
            // compatible.
            if (parentVersion >= databasePlugin.ParentMinVersion)
            {
                return true;
            }

            return false;
        }
    }
}
