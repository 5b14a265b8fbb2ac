/*
 * Scans the top level of a folder for DLLs by loading each one as an assembly and inspecting its
 * types. It returns the file names of DLLs with a type that directly derives from a named adapter
 * class or, if concrete, implements a named interface. Each file goes through two checks that
 * differ only in the type names they look for. Files that cannot be loaded as assemblies are
 * skipped.
 */
namespace NorbeTo.Controller {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    public static class DllController {
        /// <summary>
        /// The flag is set when any file passes the QuariFen check, and a file passing both checks
        /// is listed twice.
        /// </summary>
        public static List<string> FindDllFilesThatImplementsInterface(string folder, out bool isElderixPlugin) {
            isElderixPlugin = false;

            List<string> files = new List<string>();
            // Subfolders are not searched, and only bare file names are returned.
            string[] dllFiles = Directory.GetFiles(folder, "*.dll", SearchOption.TopDirectoryOnly);
            foreach (string file in dllFiles) {
                if(IsElderixDll(file)) {
                    isElderixPlugin = true;
                    files.Add(Path.GetFileName(file));
                }
                if (IsPartnerDll(file))
                    files.Add(Path.GetFileName(file));
            }
            return files;
        }

        private static bool IsPartnerDll(string file) {
            Type[] types;
            try {
                Assembly asm = Assembly.LoadFrom(file);
                types = asm.GetTypes();
            } catch (ReflectionTypeLoadException ex) {
                // Types that did load are kept, so a partly loadable assembly can still match.
                types = ex.Types.Where(t => t != null).ToArray();
            } catch (BadImageFormatException) {
                return false;
            } catch (FileLoadException) {
                return false;
            }

            foreach (Type type in types) {
                // Only the direct base type is compared, so a class two levels below the adapter
                // does not match here.
                if (type.BaseType != null && type.BaseType.FullName == "Elderix.Plugin.PluginAdapter")
                    return true;

                // Abstract types are skipped, and the returned interfaces include inherited ones.
                if (!type.IsAbstract) {
                    Type[] interfaces = type.GetInterfaces();
                    if (interfaces.Any(@interface => @interface.FullName == "Elderix.Plugin.IPlugin")) {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the same steps as IsPartnerDll, but matches the QuariFen adapter and interface
        /// names.
        /// </summary>
        private static bool IsElderixDll(string file) {
            Type[] types;
            try {
                Assembly asm = Assembly.LoadFrom(file);
                types = asm.GetTypes();
            } catch (ReflectionTypeLoadException ex) {
                types = ex.Types.Where(t => t != null).ToArray();
            } catch (BadImageFormatException) {
                return false;
            } catch (FileLoadException) {
                return false;
            }
            
            foreach (Type type in types) {
                if (type.BaseType != null && type.BaseType.FullName == "SBO.QuariFen.ModuleAdapter")
                    return true;

                if (!type.IsAbstract) {
                    Type[] interfaces = type.GetInterfaces();
                    if (interfaces.Any(@interface => @interface.FullName == "SBO.QuariFen.IModule")) {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
