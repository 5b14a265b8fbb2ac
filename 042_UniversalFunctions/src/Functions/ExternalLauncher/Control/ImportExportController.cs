/*
 * Moves the external launcher settings among three stores: the form's database data source, an XML
 * import/export stream and a UDO master data record. GetFormData and GetXmlData each build a
 * ConfigurationExternalLauncher from a store, and SetFormData, SetXmlData and AddUdoObject write
 * one back, so a setting read from one store can be passed to another unchanged. The form and UDO
 * sides use the same U_BOY_ field names, while the XML side uses the element names held in
 * XmlStructure.
 */
using System.Xml;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.ExternalLauncher.Control
{
    /// <summary>
    /// Maps the external launcher settings between the form's data source, the import/export XML
    /// and the UDO record, using the U_BOY_FILE, U_BOY_ARGSEX, U_BOY_WDIR and U_BOY_STY fields.
    /// </summary>
    public static class ImportExportController
    {
        /// <summary>
        /// Starts from an empty instance, so only the four fields read here carry form values and
        /// anything else keeps its empty default.
        /// </summary>
        public static ConfigurationExternalLauncher GetFormData(SBO.UI.FormItems.B1DBDatasource dbds)
        {
            var externalLauncher = ConfigurationExternalLauncher.CreateEmptyInstance();
            externalLauncher.File = dbds.GetValueAsString("U_BOY_FILE");
            externalLauncher.Arguments = dbds.GetValueAsString("U_BOY_ARGSEX");
            externalLauncher.WorkDir = dbds.GetValueAsString("U_BOY_WDIR");
            externalLauncher.Style = dbds.GetValueAsString("U_BOY_STY");

            return externalLauncher;
        }

        /// <summary>
        /// Writes all four fields unconditionally, so an empty setting in externalLauncher
        /// overwrites whatever the form held.
        /// </summary>
        public static void SetFormData(SBO.UI.FormItems.B1DBDatasource dbds, ConfigurationExternalLauncher externalLauncher)
        {
            dbds.SetValue("U_BOY_FILE", externalLauncher.File);
            dbds.SetValue("U_BOY_ARGSEX", externalLauncher.Arguments);
            dbds.SetValue("U_BOY_WDIR", externalLauncher.WorkDir);
            dbds.SetValue("U_BOY_STY", externalLauncher.Style);
        }

        public static ConfigurationExternalLauncher GetXmlData(XmlDataDocument dd)
        {
            var externalLauncher = ConfigurationExternalLauncher.CreateEmptyInstance();
            // Only the first root element is read; without one the empty instance is returned.
            var elements = dd.GetElementsByTagName(XmlStructure.Uid);
            if (elements.Count > 0)
            {
                foreach (XmlNode node in elements[0].ChildNodes)
                {
                    // Child elements with other names are skipped, and a repeated name leaves the
                    // last one's text. A missing element leaves that setting at its empty default.
                    switch (node.Name)
                    {
                        case XmlStructure.File:
                            externalLauncher.File = node.InnerText;
                            break;
                        case XmlStructure.Arguments:
                            externalLauncher.Arguments = node.InnerText;
                            break;
                        case XmlStructure.WorkDir:
                            externalLauncher.WorkDir = node.InnerText;
                            break;
                        case XmlStructure.Style:
                            externalLauncher.Style = node.InnerText;
                            break;
                    }
                }
            }

            return externalLauncher;
        }

        public static void SetXmlData(XmlTextWriter tw, ConfigurationExternalLauncher externalLauncher)
        {
            // Writes one root element with a child per setting. GetXmlData finds that block by
            // XmlStructure.Uid and matches children by name, not by position.
            tw.WriteStartElement(XmlStructure.Uid);
            tw.WriteElementString(XmlStructure.File, externalLauncher.File);
            tw.WriteElementString(XmlStructure.Arguments, externalLauncher.Arguments);
            tw.WriteElementString(XmlStructure.WorkDir, externalLauncher.WorkDir);
            tw.WriteElementString(XmlStructure.Style, externalLauncher.Style);
            tw.WriteEndElement();
        }

        /// <summary>
        /// Takes the whole Configuration but reads only its ExternalLauncher part, which must be
        /// set. An instance from Configuration.CreateEmptyInstance always has one.
        /// </summary>
        public static void AddUdoObject(SBO.DI.B1UserObjectMasterData udo, Configuration configuration)
        {
            udo["U_BOY_FILE"].ValueAsString = configuration.ExternalLauncher.File;
            udo["U_BOY_ARGSEX"].ValueAsString = configuration.ExternalLauncher.Arguments;
            udo["U_BOY_WDIR"].ValueAsString = configuration.ExternalLauncher.WorkDir;
            udo["U_BOY_STY"].ValueAsString = configuration.ExternalLauncher.Style;
        }

        /// <summary>
        /// Element names of the XML block. GetXmlData matches them exactly, so renaming one stops
        /// XML written with the old name from being read back.
        /// </summary>
        private struct XmlStructure
        {
            public const string Uid = "ExternalLauncherRoot";
            public const string File = "ExternalLauncherFile";
            public const string Arguments = "ExternalLauncherArguments";
            public const string WorkDir = "ExternalLauncherWorkDir";
            public const string Style = "ExternalLauncherStyle";
        }
    }
}
