/*
 * Moves the macro settings of a configuration, the macro text and the debug flag, between a form
 * data source, an XML export and a user-defined object. The form and the object both use the
 * fields U_BOY_MCRO and U_BOY_MCRODEBUG. The XML uses a MacroRoot element holding MacroMacro and
 * MacroDebug children.
 */
using System.Xml;
using SBO.UI.FormItems;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class ImportExportController
    {
        #region STRUCTURE
        private struct XmlStructure
        {
            public const string Uid = "MacroRoot";
            public const string MacroMacro = "MacroMacro";
            public const string MacroDebug = "MacroDebug";
        }
        #endregion STRUCTURE

        #region FORM

        public static ConfigurationMacro GetFormData(B1DBDatasource dbds)
        {
            var configurationMacro    = ConfigurationMacro.CreateEmptyInstance();

            configurationMacro.Macro        = dbds.GetValueAsString("U_BOY_MCRO");
            configurationMacro.Debug      = dbds.GetValueAsBoolean("U_BOY_MCRODEBUG");

            return configurationMacro;
        }

        public static void SetFormData(B1DBDatasource dbds, ConfigurationMacro macro)
        {
            dbds.SetValue("U_BOY_MCRO",         macro.Macro);
            dbds.SetValue("U_BOY_MCRODEBUG",    macro.Debug);
        }

        #endregion FORM

        #region XML

        public static ConfigurationMacro GetXmlData(XmlDataDocument dd)
        {
            var configurationMacro            = ConfigurationMacro.CreateEmptyInstance();

            // Only the first MacroRoot element in the document is read; if there is none, or a
            // child is missing or unknown, the empty instance's values stay.
            XmlNodeList rootNodes = dd.GetElementsByTagName(XmlStructure.Uid);

            if (rootNodes.Count > 0)
            {
                for (var i = 0; i < rootNodes[0].ChildNodes.Count; i++)
                {
                    switch (rootNodes[0].ChildNodes[i].Name)
                    {
                        case XmlStructure.MacroMacro:
                            configurationMacro.Macro = rootNodes[0].ChildNodes[i].InnerText;
                            break;
                        case XmlStructure.MacroDebug:
                            // Only the exact text "Y" means true, matching what SetXmlData writes,
                            // so "y" or "true" read as false.
                            configurationMacro.Debug = rootNodes[0].ChildNodes[i].InnerText == "Y";
                            break;
                    }
                }
            }

            return configurationMacro;
        }

        /// <summary>
        /// The caller owns the writer and the surrounding document; this writes one complete
        /// MacroRoot element at the writer's current position.
        /// </summary>
        public static void SetXmlData(XmlTextWriter tw, ConfigurationMacro macro)
        {
            tw.WriteStartElement(XmlStructure.Uid);
            tw.WriteElementString(XmlStructure.MacroMacro, macro.Macro);
            tw.WriteElementString(XmlStructure.MacroDebug, macro.Debug ? "Y" : "N");
            tw.WriteEndElement();
        }

        #endregion XML

        #region B1UserObject

        public static void AddUdoObject(SBO.DI.B1UserObjectMasterData udo, UniversalFunctions.Model.Configuration configuration)
        {
            // configuration.Macro must be set, or this line throws NullReferenceException.
            udo["U_BOY_MCRO"].ValueAsString    = configuration.Macro.Macro;
            udo["U_BOY_MCRODEBUG"].ValueAsBoolean = configuration.Macro.Debug;
        }

        #endregion B1UserObject
    }
}
