/*
 * Holds a package's creator details, description and required version string, read from and
 * written to an XML "Information" element, with the version parsed only when asked for.
 */
using System;
using System.Xml.Serialization;

namespace Config.Model
{
    [XmlRoot("Information")]
    public class ConfigurationPackageInformation
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the object before
        /// setting its properties.
        /// </summary>
        public ConfigurationPackageInformation()
        {
        }

        public ConfigurationPackageInformation(string creatorName, string creatorEmail, string creatorWeb, string description, string requiredB1UpVersionRaw)
        {
            CreatorName = creatorName;
            CreatorEmail = creatorEmail;
            CreatorWeb = creatorWeb;
            Description = description;
            RequiredB1UpVersionRaw = requiredB1UpVersionRaw;
        }

        [XmlElement("CreatorName")]
        public string CreatorName { get; set; }

        [XmlElement("CreatorEmail")]
        public string CreatorEmail { get; set; }

        [XmlElement("CreatorWeb")]
        public string CreatorWeb { get; set; }

        [XmlElement("Description")]
        public string Description { get; set; }

        [XmlElement("RequiredB1UpVersionRaw")]
        public string RequiredB1UpVersionRaw { get; set; }

        public Version GetRequiredVersion()
        {
            // Parsed on every call and not cached; "5.1" gives major 5 and minor 1, while null or
            // a single part such as "5" throws.
            return new Version(RequiredB1UpVersionRaw);
        }
    }
}
