using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using B1Search.Model;
using ItemPlacementTool.Model;
using MandatoryFields.Model;
using ValidationSystem.Model;

namespace Config.Model
{
    /// <summary>
    /// The content of a configuration package (*.bcp): its information header, the metadata it
    /// creates and the module configurations it imports.
    /// </summary>
    public class ConfigurationPackage
    {
        public ConfigurationPackage()
        {
            MetadataTables = new List<MetadataTable>();
            MetadataFields = new List<MetadataField>();
            MetadataUdos = new List<MetadataUdo>();
            MetadataKeys = new List<MetadataKey>();
            UniversalFunctions = new List<global::UniversalFunctions.Model.Configuration>();
            B1Validations = new List<ValidationConfig>();
            FunctionButtons = new List<global::FunctionButtons.Model.Configuration>();
            ItemPlacementTools = new List<IptConfiguration>();
            MandatoryFields = new List<MandatoryFieldConfiguration>();
            B1SearchCustomizations = new List<SearchCustomization>();
        }

        public ConfigurationPackageInformation ConfigurationPackageInformation { get; set; }
        public List<MetadataTable> MetadataTables { get; set; }
        public List<MetadataField> MetadataFields { get; set; }
        public List<MetadataUdo> MetadataUdos { get; set; }
        public List<MetadataKey> MetadataKeys { get; set; }
        public List<global::UniversalFunctions.Model.Configuration> UniversalFunctions { get; set; }
        public List<ValidationConfig> B1Validations { get; set; }
        public List<global::FunctionButtons.Model.Configuration> FunctionButtons { get; set; }
        public List<IptConfiguration> ItemPlacementTools { get; set; }
        public List<MandatoryFieldConfiguration> MandatoryFields { get; set; }
        public List<SearchCustomization> B1SearchCustomizations { get; set; }

        public bool ContainsMetadata()
        {
            return MetadataTables.Any() || MetadataFields.Any() || MetadataUdos.Any() || MetadataKeys.Any();
        }
    }

    /// <summary>
    /// The metadata part of a package (Metadata.xml).
    /// </summary>
    [XmlRoot("Metadata")]
    public class ConfigurationPackageMetadata
    {
        [XmlArray("Tables"), XmlArrayItem("Table")]
        public List<MetadataTable> Tables { get; set; }

        [XmlArray("Fields"), XmlArrayItem("Field")]
        public List<MetadataField> Fields { get; set; }

        [XmlArray("Udos"), XmlArrayItem("Udo")]
        public List<MetadataUdo> Udos { get; set; }

        [XmlArray("Keys"), XmlArrayItem("Key")]
        public List<MetadataKey> Keys { get; set; }
    }

    /// <summary>
    /// A user table; Type is the table type (bott_NoObject, bott_MasterData, ...).
    /// </summary>
    public class MetadataTable
    {
        public string TableName { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
    }

    /// <summary>
    /// A user field; Type is Alpha, Text, Numeric or Date.
    /// </summary>
    public class MetadataField
    {
        public string TableId { get; set; }
        public string AliasId { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
        public int Size { get; set; }
    }

    /// <summary>
    /// A user-defined object over a user table; Type is MasterData or Document.
    /// </summary>
    public class MetadataUdo
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string TableName { get; set; }
    }

    /// <summary>
    /// A key over the ";"-separated Columns of a user table.
    /// </summary>
    public class MetadataKey
    {
        public string TableName { get; set; }
        public string KeyName { get; set; }
        public string Columns { get; set; }
        public bool Unique { get; set; }
    }
}
