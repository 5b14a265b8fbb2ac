using System;
using Microsoft.Win32;

namespace SBO.Enviroment
{
    /// <summary>
    /// Reads the installed .NET Framework versions from the registry.
    /// </summary>
    public static class DotNetFrameworkVersion
    {
        private const string SetupKey = @"SOFTWARE\Microsoft\NET Framework Setup\NDP";

        /// <summary>
        /// Highest installed version as "v" plus its number (e.g. "v4.8.04084"); null when none is
        /// registered.
        /// </summary>
        public static string GetHighestInstalledVersion()
        {
            Version highest = null;
            using (var setupKey = Registry.LocalMachine.OpenSubKey(SetupKey))
            {
                if (setupKey == null) return null;

                foreach (var name in setupKey.GetSubKeyNames())
                {
                    if (!name.StartsWith("v")) continue;

                    using (var versionKey = setupKey.OpenSubKey(name))
                    using (var fullKey = versionKey.OpenSubKey("Full"))
                    {
                        // Version 4 keeps its number in the "Full" subkey.
                        var value = (versionKey.GetValue("Version") ?? (fullKey != null ? fullKey.GetValue("Version") : null)) as string;
                        Version version;
                        if (value != null && Version.TryParse(value, out version) && (highest == null || version > highest))
                        {
                            highest = version;
                        }
                    }
                }
            }
            return highest == null ? null : "v" + highest;
        }
    }
}
