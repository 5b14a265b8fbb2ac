/*
 * Reads the per-user XML settings file of the Business One client into a
 * ClientConfigurationObject. CurrentConfiguration builds a fresh object on each access and looks
 * for the file in two application-data folders. It then walks every "leaf" element for the
 * FontSize, Use_Proxy, Proxy Address and Proxy Port entries. If reading throws, a warning is
 * logged and the object is returned as it stands.
 */
using System;
using System.IO;
using System.Xml;
using SBO.Logging;

namespace SBO.Enviroment
{
    public class ClientConfiguration
    {
        public const int DefaultFontSize = 10;

        public static ClientConfigurationObject CurrentConfiguration
        {
            get
            {
                // A new object on every get means the file is read again each time. Settings that
                // are absent keep the object's own defaults. After an exception, values already
                // set before the failure stay in place.
                ClientConfigurationObject configToReturn = new ClientConfigurationObject();
                try
                {
                    GetDataFromConfigurationFile(configToReturn);
                }
                catch
                {
                    Log.WriteDefaultLogEntry("Unable to read current configuration. Using default instead", LogEntryType.Warning);
                }

                return configToReturn;
            }
        }

        private static string GetClientConfigurationFilePathForCurrentWindowsUser()
        {
            // Two candidate paths are tried in order: HOMEDRIVE plus HOMEPATH under "Local
            // Settings\Application Data", then the LocalApplicationData folder. The first file
            // that exists wins, and if neither exists the empty string is returned.
            string homeDrive = Environment.GetEnvironmentVariable("HOMEDRIVE");
            string homePath = Environment.GetEnvironmentVariable("HOMEPATH");

            string localAppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            string localSettingsPathFormat = homeDrive + homePath + "\\Local Settings\\Application Data";

            string pathToReturn = localSettingsPathFormat + "\\SAP\\SAP Business One\\b1-current-user.xml";

            if (!File.Exists(pathToReturn))
            {
                pathToReturn = localAppDataFolder + "\\SAP\\SAP Business One\\b1-current-user.xml";

                if (!File.Exists(pathToReturn))
                {
                    pathToReturn = string.Empty;
                }
            }

            return pathToReturn;
        }

        private static void GetDataFromConfigurationFile(ClientConfigurationObject configToReturn)
        {
            string xmlPath = GetClientConfigurationFilePathForCurrentWindowsUser();

            // An empty path means no file was found, and every default is kept.
            if (xmlPath != string.Empty)
            {

                var doc = new XmlDataDocument();
                // With no resolver, Load does not fetch external DTDs or entities referenced by
                // the file.
                doc.XmlResolver = null;
                doc.Load(xmlPath);

                // Matches "leaf" elements at any depth. Example: a leaf with name="FontSize" and a
                // child value element holding "12" sets FontSize to 12.
                XmlNodeList xmlNodeList = doc.GetElementsByTagName("leaf");

                for (var nodesIndex = 0; nodesIndex < xmlNodeList.Count; nodesIndex++)
                {
                    XmlNode currentNode = xmlNodeList[nodesIndex];
                    for (int currentAttributeIndex = 0; currentAttributeIndex < currentNode.Attributes.Count; currentAttributeIndex++)
                    {
                        XmlAttribute currentAttribute = currentNode.Attributes[currentAttributeIndex];
                        // Only the "name" attribute selects a setting. The four checks compare
                        // against different names, so at most one of them matches per leaf.
                        if (currentAttribute.Name == "name")
                        {
                            string foundValue;

                            if (GetAttributeInnerTagValue(currentNode, currentAttribute.Value, "FontSize", out foundValue))
                            {
                                int foundFontSize;
                                // A value that is not numeric leaves the font size as it was. A
                                // later leaf with the same name overwrites an earlier one.
                                if (int.TryParse(foundValue, out foundFontSize))
                                {
                                    configToReturn.FontSize = foundFontSize;
                                }
                            }

                            if (GetAttributeInnerTagValue(currentNode, currentAttribute.Value, "Use_Proxy", out foundValue))
                            {
                                // Only exactly "Y" or "N" changes UseProxy; any other text,
                                // lowercase included, keeps the current value.
                                if (foundValue == "Y") configToReturn.UseProxy = true;
                                if (foundValue == "N") configToReturn.UseProxy = false;
                            }

                            if (GetAttributeInnerTagValue(currentNode, currentAttribute.Value, "Proxy Address", out foundValue))
                            {
                                configToReturn.ProxyAddress = foundValue;
                            }

                            if (GetAttributeInnerTagValue(currentNode, currentAttribute.Value, "Proxy Port", out foundValue))
                            {
                                int foundPort;
                                if (int.TryParse(foundValue, out foundPort))
                                {
                                    configToReturn.ProxyPort = foundPort;
                                }
                            }
                        }
                    }
                }
            }
        }

        private static bool GetAttributeInnerTagValue(XmlNode currentNode, string currentAttribute, string attribute, out string value)
        {
            // Returns the text of the first child named "value". If the name matches but no such
            // child exists, it returns false with an empty string, and the caller leaves that
            // setting unchanged.
            if (currentAttribute == attribute)
            {
                XmlNodeList innerNodeList = currentNode.ChildNodes;
                for (int innerNodesIndex = 0; innerNodesIndex < innerNodeList.Count; innerNodesIndex++)
                {
                    XmlNode currentInnerNode = innerNodeList[innerNodesIndex];
                    if (currentInnerNode.Name == "value")
                    {
                        value = currentInnerNode.InnerText;
                        return true;
                    }
                }
            }

            value = string.Empty;
            return false;
        }
    }
}
