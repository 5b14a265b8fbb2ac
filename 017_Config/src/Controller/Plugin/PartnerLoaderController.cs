/*
 * Builds the list of partner plugin objects to run for the current company and user. It reads
 * every registered plugin and drops those whose bitness differs from the running process. It also
 * drops plugins of the Elderix kind, those not activated for the company, those not meant for the
 * current user and those whose files are missing. For each remaining, compatible plugin it loads
 * all of its assemblies first, then scans each one for a plugin type. Each instance it finds gets
 * the plugin folder and the live UI and DI connections. An incompatible plugin produces a message
 * box instead of an instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Elderix.Plugin;
using Config.LRF;
using Config.Model;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;

namespace Config.Controller.Plugin
{
    public class PartnerLoaderController
    {
        /// <summary>
        /// Returns pairs keyed by plugin identifier; one plugin can contribute several pairs, one
        /// per assembly that holds a plugin type, so the key is not unique. An empty companyPlugins
        /// list makes every plugin count as inactive and gives an empty result.
        /// </summary>
        public static List<KeyValuePair<string, IPlugin>> InitializePartnerPlugins(List<CompanyPlugin> companyPlugins)
        {
            var pluginInstances = new List<KeyValuePair<string, IPlugin>>();
            var allPlugins = VelreVikDatabaseController.GetAllPlugins();

            foreach (var plugin in allPlugins)
            {
                // Both bitness checks log and skip, so a mismatched plugin never reaches assembly
                // loading in either direction.
                if (AddonProcess.Is64BitProcess && !plugin.Is64BitPlugin)
                {
                    Log.WriteDefaultLogEntry("Not starting: " + plugin.Identifier + " as it is a 32bit plugin and we are running in 64bit");
                    continue;
                }
                if (!AddonProcess.Is64BitProcess && plugin.Is64BitPlugin)
                {
                    Log.WriteDefaultLogEntry("Not starting: " + plugin.Identifier + " as it is a 64bit plugin and we are running in 32bit");
                    continue;
                }

                // Copied into a local so the lambda below captures this iteration's plugin rather
                // than the loop variable.
                var currentPlugin = plugin;
                var relevantCompanyPlugin = companyPlugins.FirstOrDefault(x => x.PluginIdentifier == currentPlugin.Identifier); //null if it is not active
                // Checks run in order and stop at the first failure, so the user and
                // file-existence checks only happen for plugins activated for the company.
                if (plugin.IsElderixPlugin || relevantCompanyPlugin == null || !ShouldRunForThisUser(relevantCompanyPlugin) || !LoaderHelperController.CheckPluginExist(plugin))
                {
                    continue;
                }

                //The following is only done with integration plugins:
                if (PluginHelperController.IsPluginCompatiable(plugin))
                {
                    var assemblyNames = LoaderHelperController.GetPluginsToLoad(plugin);

                    var assemblies = new List<Assembly>(); //Maintain a list of all assemblie

                    foreach (var assemblyName in assemblyNames)
                    {
                        var dll = PluginHelperController.GetDllPath(plugin, assemblyName);
                        assemblies.Add(Assembly.LoadFrom(dll)); //Load all dlls, we need to handle interface inheritance
                    }

                    // Scanned only after every assembly of the plugin is loaded, in the order
                    // GetPluginsToLoad returned them; an exception from Assembly.LoadFrom leaves
                    // this method and ends the whole loop.
                    foreach (var assembly in assemblies)
                    {
                        var pluginInstance = GetPartnerPluginInstance(assembly);
                        if (pluginInstance != null)
                        {
                            // These properties are assigned after construction, so the plugin's
                            // constructor cannot rely on them being set.
                            pluginInstance.PluginPath = PluginHelperController.GetPluginFolder(plugin);
                            pluginInstance.SboApplication = SBO.UI.Connection.SboApplication;
                            pluginInstance.SboCompany = SBO.DI.Connection.SboCompany;
                            pluginInstances.Add(new KeyValuePair<string, IPlugin>(plugin.Identifier, pluginInstance));
                        }
                    }
                }
                else
                {
                    // The message shows the plugin name, its ParentMinVersion, the current
                    // configuration version and the add-on's display name.
                    Notification.MessageBox(String.Format(Translation.CouldNotStartAsItIsNotCompatiableWitThisVersionOfVersionRequiredVersion, plugin.Name, plugin.ParentMinVersion, ConfigurationController.GetConfiguration().Version, SBO.QuariFen.Addon.AddonData.AddonHumanName));
                }
            }

            return pluginInstances;
        }

        /// <summary>
        /// Delegates the decision to the shared user controller, passing the current user's name
        /// together with the plugin's user list and user settings.
        /// </summary>
        private static bool ShouldRunForThisUser(CompanyPlugin plugin)
        {
            return Shared.Control.UserController.IsRelevantForUser(UserInformation.CurrentUser.Username, plugin.Users, plugin.UserSettings);
        }

        /// <summary>
        /// Returns at most one instance per assembly: the first type, in GetTypes order, that
        /// either derives directly from PluginAdapter or is non-abstract and implements an
        /// interface with IPlugin's full name. It returns null when neither is found. Both checks
        /// compare type names rather than type identity, and only the immediate base type is
        /// examined. CreateInstance uses the type's public parameterless constructor.
        /// </summary>
        private static IPlugin GetPartnerPluginInstance(Assembly assembly)
        {
            foreach (Type type in assembly.GetTypes())
            {
                if (type.BaseType != null && type.BaseType.FullName == "Elderix.Plugin.PluginAdapter")
                {
                    return (IPlugin)assembly.CreateInstance(type.FullName);
                }
                if (!type.IsAbstract)
                {
                    var interfaces = type.GetInterfaces();
                    if (interfaces.Any(@interface => @interface.FullName == typeof (IPlugin).FullName))
                    {
                        return (IPlugin) assembly.CreateInstance(type.FullName);
                    }
                }
            }

            return null;
        }
    }
}
