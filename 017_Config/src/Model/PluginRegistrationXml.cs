/*
 * Describes the Plugin root element for XmlSerializer. Each public field binds to the child
 * element of the same name. An element that is missing leaves the field at its default, null for
 * strings and false for the three booleans. The boolean elements must contain text that
 * XmlSerializer accepts as a boolean.
 */
using System.Xml.Serialization;

namespace Config.Model
{
  [XmlRoot("Plugin")]
  public class PluginRegistrationXml
  {
    [XmlElement("PluginIdentifier")]
    public string PluginIdentifier;
    [XmlElement("PluginName")]
    public string PluginName;
    [XmlElement("PluginDescription")]
    public string PluginDescription;
    [XmlElement("PluginMoreInformation")]
    public string PluginMoreInformation;
    [XmlElement("PluginVersion")]
    public string PluginVersion;
    [XmlElement("PluginDlls")]
    public string PluginDlls;
    [XmlElement("PartnerName")]
    public string PartnerName;
    [XmlElement("PartnerEmail")]
    public string PartnerEmail;
    [XmlElement("ParentMinVersion")]
    public string ParentMinVersion;
    [XmlElement("IsElderixPlugin")]
    public bool IsElderixPlugin;
    [XmlElement("PluginRequireLicense")]
    public bool PluginRequireLicense;
    [XmlElement("Is64BitPlugin")]
    public bool Is64BitPlugin;
  }
}
