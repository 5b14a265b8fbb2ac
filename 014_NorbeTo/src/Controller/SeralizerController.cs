namespace NorbeTo.Controller {
    using System.IO;
    using System.Xml.Serialization;
    using NorbeTo.Model;
    /// <summary>
    /// Reads and writes a packer project (.bppf) as the XML that the attributes on Plugin describe.
    /// </summary>
    public static class SeralizerController {
        public static Plugin DeserializeFromXML(string fileName) {
            using (var reader = new StreamReader(fileName)) {
                return (Plugin) new XmlSerializer(typeof(Plugin)).Deserialize(reader);
            }
        }

        public static void SerializeToXML(Plugin plugin, string fileName) {
            using (var writer = new StreamWriter(fileName)) {
                new XmlSerializer(typeof(Plugin)).Serialize(writer, plugin);
            }
        }
    }
}
