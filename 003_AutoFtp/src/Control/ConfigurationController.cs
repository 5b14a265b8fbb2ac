/*
 * Reads FTP job settings from Config.xml in the application's startup folder and writes them back
 * in the same layout, so both directions share the element and attribute names kept in
 * XmlStructure. GetConfigurations loads the file, reads the Id, Logging and Type attributes of
 * each Configuration element, and hands Ftp-typed nodes to GetFtpConfiguration, which starts from
 * defaults and overrides them from the child elements. SaveConfigurations rewrites the whole file
 * from a list, encrypting non-empty passwords with the same key that loading uses to decrypt them.
 * GetNextConfigurationId gives a new entry an id one above the highest already in use.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Elderix.Utilities;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using AutoFtp.Model;

namespace AutoFtp.Control
{
    public class ConfigurationController
    {
        private const string ConfigXmlFile = "Config.xml";

        /// <summary>
        /// The same key goes to Decrypt in GetFtpConfiguration and to Encrypt in
        /// SaveConfigurations, so a password saved here is read back with the key it was written
        /// with.
        /// </summary>
        private const string PasswordForYourViewingAndNoItsNotObfuscated = "ENCRYPTION_KEY_PLACEHOLDER";

        // We need to know that this set is complete
        private struct XmlStructure
        {
            /// <summary>
            /// Root element written by SaveConfigurations; loading does not check for it, because
            /// it searches for Configuration elements by tag name.
            /// </summary>
            public const string RootTag = "Configurations";
            public const string ConfigurationTag = "Configuration";
            public const string IdAttribute = "Id";
            public const string TypeAttribute = "Type";
            public const string LogginAttribute = "Logging";
            public const string Name = "Name";

            public const string Server = "Server";
            public const string Port = "Port";
            public const string Username = "Username";
            public const string Password = "Password";
            public const string RemoteFolder = "RemoteFolder";
            public const string LocalFolder = "LocalFolder";
            public const string UploadArchiveFolder = "UploadArchiveFolder";
            public const string UploadErrorFolder = "UploadErrorFolder";
            public const string Filter = "Filter";
            public const string Operation = "Operation";
        }

        public static List<IConfiguration> GetConfigurations()
        {
            var doc = new XmlDocument();
            // With no resolver, Load does not fetch DTDs or external entities that the file refers
            // to.
            doc.XmlResolver = null;
            // A missing or malformed file makes Load throw, and the caller gets the exception
            // rather than an empty list.
            doc.Load(Path.Combine(Application.StartupPath, ConfigXmlFile));

            var configurations = new List<IConfiguration>();

            // GetElementsByTagName matches Configuration elements at any depth, not only direct
            // children of the root.
            var nodes = doc.GetElementsByTagName(XmlStructure.ConfigurationTag);
            foreach (XmlNode node in nodes)
            {
                // Every configuration should have these values
                var id = Convert.ToInt32(node.Attributes[XmlStructure.IdAttribute].Value);
                // Logging is optional: a missing attribute (null reference) or a value
                // Convert.ToBoolean cannot parse is caught here and leaves logging on.
                var logginEnabled = true;
                try
                {
                    logginEnabled = Convert.ToBoolean(node.Attributes[XmlStructure.LogginAttribute].Value);
                }
                catch{}
                // Id and Type are required: a missing attribute or a non-numeric value throws and
                // aborts the whole load. The cast to ConfigurationType does no range check, so an
                // unknown number simply matches no case below.
                var configurationType = (ConfigurationType)Convert.ToInt32(node.Attributes[XmlStructure.TypeAttribute].Value);

                // Only Ftp nodes produce an object. Nodes of any other type are left out of the
                // result, so they are also dropped the next time the list is saved.
                switch (configurationType)
                {
                    case ConfigurationType.Ftp:
                        configurations.Add(GetFtpConfiguration(id, logginEnabled, configurationType, node));
                        break;
                }
            }

            return configurations;
        }

        /// <summary>
        /// Ids are never reused: for existing ids 1, 4 and 2 the result is 4 + 1 = 5, leaving 3
        /// unused. An empty list gives 1.
        /// </summary>
        public static int GetNextConfigurationId(List<FtpConfiguration> existing)
        {
            if(existing.Count > 0)
            {
                var currentMax = existing.Max(x => x.Id);
                return currentMax + 1;
            }   
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Each value keeps its default unless a child element with a matching name is present.
        /// Unknown elements are ignored, and if a name repeats, the last element wins.
        /// </summary>
        private static IConfiguration GetFtpConfiguration(int id, bool logginEnabled, ConfigurationType type, XmlNode configuration)
        {
            var name = "New configuration";
            var server = string.Empty;
            var port = 21;
            var username = string.Empty;
            var password = string.Empty;
            var remoteFolder = string.Empty;
            var localFolder = string.Empty;
            var filter = string.Empty;
            var uploadArchiveFolder = string.Empty;
            var uploadErrorFolder = string.Empty;
            var operation = OperationType.Download;

            foreach (XmlNode node in configuration.ChildNodes)
            {
                switch (node.Name)
                {
                    case XmlStructure.Name:
                        name = node.InnerText;
                        break;
                    case XmlStructure.Server:
                        server = node.InnerText;
                        break;
                    case XmlStructure.Port:
                        // An empty or non-numeric Port element makes Convert.ToInt32 throw, which
                        // fails the whole load.
                        port = Convert.ToInt32(node.InnerText);
                        break;
                    case XmlStructure.Username:
                        username = node.InnerText;
                        break;
                    case XmlStructure.Password:
                        try
                        {
                            // An empty element leaves the password empty without calling Decrypt,
                            // matching SaveConfigurations, which writes an empty element for an
                            // empty password.
                            if (!string.IsNullOrEmpty(node.InnerText))
                                password = node.InnerText.Decrypt(PasswordForYourViewingAndNoItsNotObfuscated);
                        }
                        catch(Exception e)
                        {
                            // The original exception's text is folded into the message; it is not
                            // attached as the InnerException.
                            throw new Exception("Could not load password: " + e);
                        }
                        break;
                    case XmlStructure.RemoteFolder:
                        remoteFolder = node.InnerText;
                        break;
                    case XmlStructure.LocalFolder:
                        localFolder = node.InnerText;
                        break;
                    case XmlStructure.UploadArchiveFolder:
                        uploadArchiveFolder = node.InnerText;
                        break;
                    case XmlStructure.UploadErrorFolder:
                        uploadErrorFolder = node.InnerText;
                        break;
                    case XmlStructure.Filter:
                        filter = node.InnerText;
                        break;
                    case XmlStructure.Operation:
                        // The integer is cast without a range check; a value that is not one of
                        // the handled operations reaches the default branch in
                        // FtpController.Execute and throws there.
                        operation = (OperationType)Convert.ToInt32(node.InnerText);
                        break;
                }
            }

            return new FtpConfiguration(id, type, server, port, username, password, remoteFolder, localFolder, uploadArchiveFolder,
                                           uploadErrorFolder, filter, logginEnabled, operation, name);
        }

        public static void SaveConfigurations(List<FtpConfiguration> ftpConfigurations)
        {
            // The file is overwritten from scratch. A null encoding makes XmlTextWriter write
            // UTF-8, and no indentation is set, so the output is not laid out on separate lines.
            var xmlConfig = new XmlTextWriter(Path.Combine(Application.StartupPath, ConfigXmlFile), null);

            xmlConfig.WriteStartDocument();

            xmlConfig.WriteStartElement(XmlStructure.RootTag);

            // Configurations
            foreach (var ftpConfiguration in ftpConfigurations)
            {
                xmlConfig.WriteStartElement(XmlStructure.ConfigurationTag);

                // Configuration attributes
                xmlConfig.WriteAttributeString(XmlStructure.IdAttribute, ftpConfiguration.Id.ToString(CultureInfo.InvariantCulture));
                // Type and Operation are stored as their integer values, matching the
                // Convert.ToInt32 casts in the load path, so renumbering either enum changes how
                // existing files are read.
                xmlConfig.WriteAttributeString(XmlStructure.TypeAttribute, Convert.ToInt32(ftpConfiguration.Type).ToString(CultureInfo.InvariantCulture));
                // Lowercase true/false round-trips through Convert.ToBoolean on load.
                xmlConfig.WriteAttributeString(XmlStructure.LogginAttribute, ftpConfiguration.LogEnabled ? "true" : "false");

                // Configurations nodes
                xmlConfig.WriteElementString(XmlStructure.Name, ftpConfiguration.Name);
                xmlConfig.WriteElementString(XmlStructure.Server, ftpConfiguration.Server);
                xmlConfig.WriteElementString(XmlStructure.Port, ftpConfiguration.Port.ToString(CultureInfo.InvariantCulture));
                xmlConfig.WriteElementString(XmlStructure.Username, ftpConfiguration.Username);
                // Only non-empty passwords are encrypted; an empty one is written as an empty
                // element, which the load path skips.
                var pwd = string.Empty;
                if(!string.IsNullOrEmpty(ftpConfiguration.Password))
                    pwd = ftpConfiguration.Password.Encrypt(PasswordForYourViewingAndNoItsNotObfuscated);
                xmlConfig.WriteElementString(XmlStructure.Password, pwd);
                xmlConfig.WriteElementString(XmlStructure.RemoteFolder, ftpConfiguration.RemoteFolder);
                xmlConfig.WriteElementString(XmlStructure.LocalFolder, ftpConfiguration.LocalFolder);
                xmlConfig.WriteElementString(XmlStructure.UploadArchiveFolder, ftpConfiguration.UploadArchiveFolder);
                xmlConfig.WriteElementString(XmlStructure.UploadErrorFolder, ftpConfiguration.UploadErrorFolder);
                xmlConfig.WriteElementString(XmlStructure.Filter, ftpConfiguration.Filter);
                xmlConfig.WriteElementString(XmlStructure.Operation, Convert.ToInt32(ftpConfiguration.Operation).ToString(CultureInfo.InvariantCulture));

                // Closing configuration node
                xmlConfig.WriteEndElement();
            }

            // Closes the root element opened before the loop.
            xmlConfig.WriteEndElement();

            xmlConfig.WriteEndDocument();

            xmlConfig.Flush();
            // Flush and Close must both run before the file is complete on disk; until then a
            // reader may find a partial document.
            xmlConfig.Close();
        }
    }
}
