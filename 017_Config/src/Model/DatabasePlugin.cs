/*
 * Describes one plugin as read from the plugin database. It carries display text, partner details,
 * versions, the DLL list, and flags for licensing and bitness. The constructor sets every
 * property, but all of them stay publicly settable.
 */
#region

using System;

#endregion

namespace Config.Model
{
    public class DatabasePlugin
    {
        public string Identifier { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string MoreInformation { get; set; }
        /// <summary>
        /// DLL file names separated by semicolons, which LoaderHelperController splits with empty
        /// entries removed.
        /// </summary>
        public string Dlls { get; set; }
        /// <summary>
        /// PluginForm shows it in the grid through ToString, for example "1.2.3".
        /// </summary>
        public Version Version { get; set; }
        public Version ParentMinVersion { get; set; }
        public string PartnerName { get; set; }
        public string PartnerEmail { get; set; }
        public bool IsElderixPlugin { get; set; }
        /// <summary>
        /// When false, PluginForm shows the license as valid without querying the license.
        /// </summary>
        public bool RequireLicense { get; set; }
        /// <summary>
        ///     This Is more a feature than a real requirement, Enables us to detect that a plugin, should be loaded into a
        ///     32-bit process or a 64 bit process
        /// </summary>
        public bool Is64BitPlugin { get; set; }

        /// <summary>
        /// The last parameter, is64BitAddon, is stored in Is64BitPlugin.
        /// </summary>
        public DatabasePlugin(string identifier, string name, string description, string moreInformation, string dlls,
            Version version, Version parentMinVersion, string partnerName, string partnerEmail, bool isElderixPlugin,
            bool requireLicense, bool is64BitAddon)
        {
            Identifier = identifier;
            Name = name;
            Description = description;
            MoreInformation = moreInformation;
            Dlls = dlls;
            Version = version;
            ParentMinVersion = parentMinVersion;
            PartnerName = partnerName;
            PartnerEmail = partnerEmail;
            IsElderixPlugin = isElderixPlugin;
            RequireLicense = requireLicense;
            Is64BitPlugin = is64BitAddon;
        }
    }
}
