/*
 * Finds every concrete type in the calling module's assembly that implements IModuleForm and
 * creates each one through a constructor that takes AddonData. Each new instance goes into the
 * shared collection unless one with the same full name is already there. If types fail to load,
 * the loader errors are gathered into one exception.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using SBO.QuariFen.Model;

namespace SBO.QuariFen.Control
{
    public static class ModuleFormAdapterController
    {
        internal static void FindAndRegisterIModuleForms(IModule callingModule, ModuleFormCollection moduleFormCollection, AddonData addonData)
        {
            try
            {
                var moduleAssembly = Assembly.GetAssembly(callingModule.GetType());
                var allTypesInAssembly = moduleAssembly.GetTypes();

                // Interfaces count as abstract, so this filter skips the IModuleForm interface
                // itself as well as abstract base classes.
                foreach (var type in allTypesInAssembly.Where(type => typeof(IModuleForm).IsAssignableFrom(type) && !type.IsAbstract))
                {
                    var typeName = type.FullName;

                    // The duplicate check uses the full type name, so calling this again for the
                    // same module adds nothing new.
                    if (!moduleFormCollection.Exist(typeName))
                    {
                        var instance = (IModuleForm)Activator.CreateInstance(type, new object[] { addonData });

                        moduleFormCollection.Add(instance);
                    }
                }
            }
            catch (ReflectionTypeLoadException ex)
            {
                // GetTypes fails as a whole when some types cannot load. Each loader message is
                // written here, followed by the fusion log when a missing file recorded one, with
                // a blank line after each entry. The result is rethrown with the original
                // exception kept as the inner exception.
                var sb = new StringBuilder();
                foreach (var exSub in ex.LoaderExceptions)
                {
                    sb.AppendLine(exSub.Message);
                    if (exSub is FileNotFoundException)
                    {
                        var exFileNotFound = exSub as FileNotFoundException;
                        if (!string.IsNullOrEmpty(exFileNotFound.FusionLog))
                        {
                            sb.AppendLine("Fusion Log:");
                            sb.AppendLine(exFileNotFound.FusionLog);
                        }
                    }
                    sb.AppendLine();
                }
                var errorMessage = sb.ToString();

                throw new Exception(errorMessage,ex);
            }

        }
    }
}
