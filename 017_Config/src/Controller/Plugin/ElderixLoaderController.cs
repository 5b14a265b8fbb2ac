/*
 * Decides for each plugin in the database whether it runs inside the add-on or as a separate
 * program, and starts it that way. Both public entry points read the full plugin list and keep
 * only plugins that the company has assigned, that apply to the current user, that are flagged as
 * Elderix and that exist on disk. The compatibility check then splits them. Compatible plugins
 * have their DLL files loaded into the process and scanned by reflection for a module type, which
 * becomes an activated sub-module. Incompatible ones have the first executable in their folder
 * started with the application id. The two calls share no state and can run in either order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Config.LRF;
using Config.Model;
using SBO.QuariFen;
using SBO.UI;
using Shared.Control;

namespace Config.Controller.Plugin
{
    public class ElderixLoaderController
    {
        /// <summary>
        /// Loads in process only plugins that are assigned to the company, compatible, relevant to
        /// the current user, marked as Elderix and present on disk. Each assembly adds at most one
        /// sub-module.
        /// </summary>
        public static List<SubModule> InitializeElderixPlugins(AddonData addonData, List<CompanyPlugin> companyPlugins)
        {
            var pluginSubModules = new List<SubModule>();

            var allPlugins = VelreVikDatabaseController.GetAllPlugins();

            foreach (var plugin in allPlugins)
            {
                var companyPlugin = companyPlugins.FirstOrDefault(x => x.PluginIdentifier == plugin.Identifier);
                // The compatibility check is the one condition that is inverted in
                // StartUnsupportedElderixPlugins, so each plugin goes down only one of the two
                // paths.
                if (companyPlugin != null && PluginHelperController.IsPluginCompatiable(plugin) &&
                    ShouldRunForThisUser(companyPlugin) && ShouldRunPlugin(plugin))
                {
                    // Every file is loaded before any is scanned. A LoadFrom failure here is not
                    // caught and ends the whole call, unlike errors in the instance lookup below.
                    var pluginFiles = LoaderHelperController.GetPluginsToLoad(plugin);
                    var assemblies = new List<Assembly>();

                    foreach (var pluginFile in pluginFiles)
                    {
                        var filename = PluginHelperController.GetDllPath(plugin, pluginFile);
                        assemblies.Add(Assembly.LoadFrom(filename));
                    }

                    // Each assembly yields at most one module, so a plugin split over three DLLs
                    // that each hold a module type gives three sub-modules sharing
                    // plugin.Identifier.
                    foreach (Assembly assembly in assemblies)
                    {
                        var elderixPluginInstance = GetElderixPluginInstance(addonData, assembly);

                        if (elderixPluginInstance != null)
                        {
                            var pluginSubModule = new SubModule(plugin.Identifier, elderixPluginInstance)
                                                  {
                                                      IsPlugin = true,
                                                      Activated = true
                                                  };

                            pluginSubModules.Add(pluginSubModule);
                        }
                    }
                }
            }

            return pluginSubModules;
        }

        /// <summary>
        /// Handles plugins that fail the compatibility check: instead of loading them in process,
        /// it starts each one's executable. It returns one list entry for each plugin that passes
        /// the filters.
        /// </summary>
        public static List<Process> StartUnsupportedElderixPlugins(AddonData addonData, List<CompanyPlugin> companyPlugins)
        {
            List<Process> startedExeProcesses = new List<Process>();
            var allPlugins = VelreVikDatabaseController.GetAllPlugins();

            foreach (var plugin in allPlugins)
            {
                var companyPlugin = companyPlugins.FirstOrDefault(x => x.PluginIdentifier == plugin.Identifier);
                if (companyPlugin != null && !PluginHelperController.IsPluginCompatiable(plugin) &&
                    ShouldRunForThisUser(companyPlugin) && ShouldRunPlugin(plugin))
                {

                    startedExeProcesses.Add(LaunchElderixPlugin(plugin));
                }
            }

            return startedExeProcesses;
        }

        private static bool ShouldRunPlugin(DatabasePlugin plugin)
        {
            // The && short-circuits, so the disk check only runs for plugins flagged as Elderix.
            return plugin.IsElderixPlugin && LoaderHelperController.CheckPluginExist(plugin);
        }

        private static bool ShouldRunForThisUser(CompanyPlugin plugin)
        {
            // Relevance is decided for the signed-in user's name against the company plugin's user
            // list and user settings.
            return UserController.IsRelevantForUser(SBO.Enviroment.UserInformation.CurrentUser.Username, plugin.Users,
                                                   plugin.UserSettings);
        }

        private static Process LaunchElderixPlugin(DatabasePlugin plugin)
        {
            var pluginFolder = PluginHelperController.GetPluginFolder(plugin);

            // Only the folder itself is searched, not subfolders. When several executables are
            // present, the first one returned by Directory.GetFiles is started.
            var exeFiles = Directory.GetFiles(pluginFolder, "*.exe", SearchOption.TopDirectoryOnly);

            if (exeFiles.Count() != 0)
            {
                var exeFile = exeFiles[0];

                // The argument string is a fixed prefix followed by the running application's id,
                // so the started program receives the id of this session.
                var process = Process.Start(exeFile, "0030002C0030002C00530041005000420044005F00440061007400650076002C0050004 AppID:" + Connection.SboApplication.AppId);

                return process;
            }

            // With no executable, the user sees a status bar error naming the plugin and null is
            // returned in place of a process.
            Notification.StatusbarError(Translation.CouldNotStartExeFileForIncompatiblePluginAsNoExFileWhereFound, plugin.Name);

            return null;
        }

        /// <summary>
        /// Returns an instance of the first type, in GetTypes order, that either derives directly
        /// from ModuleAdapter or is a concrete type implementing IModule. It is built through a
        /// constructor taking the AddonData, and types are matched by full name rather than type
        /// identity. For types [Helper, abstract Base implementing IModule, Impl : ModuleAdapter],
        /// Helper and Base are skipped and Impl is created.
        /// </summary>
        private static IModule GetElderixPluginInstance(AddonData addonData, Assembly assembly)
        {
            IModule elderixPluginInstance;

            try
            {
                var assemblyTypes = assembly.GetTypes();

                foreach (var type in assemblyTypes)
                {
                    // Only the direct base type is compared, and this check does not exclude
                    // abstract classes.
                    if (type.BaseType != null && type.BaseType.FullName == "SBO.QuariFen.ModuleAdapter")
                    {
                        elderixPluginInstance = (IModule)Activator.CreateInstance(type, addonData);
                        return elderixPluginInstance;
                    }

                    if (!type.IsAbstract)
                    {
                        var typeInterfaces = type.GetInterfaces();

                        if (typeInterfaces.Any(@interface => @interface.FullName == "SBO.QuariFen.IModule"))
                        {
                            elderixPluginInstance = (IModule)Activator.CreateInstance(type, addonData);
                            return elderixPluginInstance;
                        }
                    }
                }
            }
            catch
            {
                //Part of standard flow.
            }

            // Reached when no type matches or when any step throws, such as a type that cannot be
            // loaded, a missing constructor or a failed cast. A throw stops the scan of the
            // remaining types.
            return null;
        }
    }
}
