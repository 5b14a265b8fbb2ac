/*
 * Holds the settings of one plugin as public fields that XmlSerializer reads from and writes to a
 * Plugin root element, one child element per field. The full constructor fills every field in one
 * call, while the empty one lets the serializer create the object and then set the fields from the
 * XML.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorbeTo.Model
{
    [XmlRoot("Plugin")]
    public class Plugin
    {
        [XmlElement("PluginFolder")]
        public string PluginFolder;

        [XmlElement("OutputFolder")]
        public string OutputFolder;

        /// <summary>
        /// Version parts are kept as strings, so the XML text passes through unchanged, with no
        /// numeric check; for example "01" stays "01".
        /// </summary>
        [XmlElement("PluginMajor")]
        public string PluginMajor;

        [XmlElement("PluginMinor")]
        public string PluginMinor;

        [XmlElement("PluginBuild")]
        public string PluginBuild;

        [XmlElement("PluginRevision")]
        public string PluginRevision;

        [XmlElement("B1UPMajor")]
        public string B1UPMajor;

        [XmlElement("B1UPMinor")]
        public string B1UPMinor;

        [XmlElement("B1UPBuild")]
        public string B1UPBuild;

        [XmlElement("B1UPRevision")]
        public string B1UPRevision;
        
        [XmlElement("PluginIdentifier")]
        public string PluginIdentifier;
        
        [XmlElement("PluginName")]
        public string PluginName;
        
        [XmlElement("PluginDescription")]
        public string PluginDescription;
        
        [XmlElement("PluginMoreInformation")]
        public string PluginMoreInformation;
        
        [XmlElement("PartnerName")]
        public string PartnerName;
        
        [XmlElement("PartnerEmail")]
        public string PartnerEmail;

        /// <summary>
        /// Booleans are read as XML boolean text, and if the element is absent the field keeps its
        /// default of false.
        /// </summary>
        [XmlElement("PluginRequireLicense")]
        public bool PluginRequireLicense;

        [XmlElement("Is64BitPlugin")]
        public bool Is64BitPlugin;

        /// <summary>
        /// With XmlElement on a list, each entry is written as its own Dlls element directly under
        /// Plugin, with no wrapping element, and is read back in document order.
        /// </summary>
        [XmlElement("Dlls")]
        public List<string> Dlls;

        public Plugin(string pluginFolder, string pluginIdentifier, string pluginName, string pluginDescription, string pluginMoreInformation, string partnerName, string partnerEmail, string outputFolder, string pluginMajor, string pluginMinor, string pluginBuild, string pluginRevision, string b1UPMajor, string b1UPMinor, string b1UPBuild, string b1UPRevision, List<string> dlls, bool pluginRequireLicense, bool is64BitPlugin)
        {
            PluginFolder = pluginFolder;
            PluginIdentifier = pluginIdentifier;
            PluginName = pluginName;
            PluginDescription = pluginDescription;
            PluginMoreInformation = pluginMoreInformation;
            PartnerName = partnerName;
            PartnerEmail = partnerEmail;
            OutputFolder = outputFolder;
            PluginMajor = pluginMajor;
            PluginMinor = pluginMinor;
            PluginBuild = pluginBuild;
            PluginRevision = pluginRevision;
            B1UPMajor = b1UPMajor;
            B1UPMinor = b1UPMinor;
            B1UPBuild = b1UPBuild;
            B1UPRevision = b1UPRevision;
            PluginRequireLicense = pluginRequireLicense;
            // The caller's list reference is stored, not copied, so later changes to that list
            // show up in this object.
            Dlls = dlls;
            Is64BitPlugin = is64BitPlugin;
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor, so without this one the type
        /// cannot be serialized.
        /// </summary>
        public Plugin()
        {
        }
    }
}
