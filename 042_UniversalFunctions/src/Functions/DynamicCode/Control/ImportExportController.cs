/*
 * Moves a dynamic-code configuration (code text, language, references, using imports) between
 * three stores: the form's DB datasource columns, an XML element for import and export, and a UDO
 * master-data object. Each store has a Get/Set or Add pair that maps the same four values. The
 * language enum always travels as its integer value. Reading starts from
 * ConfigurationDynamicCode.CreateEmptyInstance, so any value the source lacks keeps that
 * instance's default.
 */
#region Using Directives

using System;
using System.Xml;
using SAPbouiCOM;
using SBO.DI;
using UniversalFunctions.Model;
using B1DBDatasource = SBO.UI.FormItems.B1DBDatasource;

#endregion
namespace UniversalFunctions.Functions.DynamicCode.Control
{
    public static class ImportExportController
    {
        /// <summary>
        /// Element names for XML export and import: the outer element plus one child element per
        /// value.
        /// </summary>
        private struct XmlStructure
        {
            public const string Uid = "DynamicCode";
            public const string Code = "Code";
            public const string References = "References";
            public const string UsingImports = "UsingImports";
            public const string Language = "Language";
        }

        /// <summary>
        /// Column names used both in the form's DB datasource and in the UDO fields.
        /// </summary>
        private struct ColumnsUid
        {
            public const string Code = "U_BOY_DYCO";
            public const string Language = "U_BOY_DYCOL";
            public const string References = "U_BOY_DYCOR";
            public const string UsingImports = "U_BOY_DYCOU";
        }


        public static ConfigurationDynamicCode GetFormData(B1DBDatasource dbds)
        {
            ConfigurationDynamicCode dynamicCode = ConfigurationDynamicCode.CreateEmptyInstance();
            dynamicCode.Code = dbds.GetValueAsString(ColumnsUid.Code);
            // The stored integer is cast to the enum without a range check. A column value of 1
            // becomes the member whose value is 1, and a value with no matching member is still
            // accepted.
            dynamicCode.Language = (Functions.DynamicCode.Model.ProgrammingLanguage)dbds.GetValueAsInteger(ColumnsUid.Language);
            dynamicCode.References = dbds.GetValueAsString(ColumnsUid.References);
            dynamicCode.UsingImports = dbds.GetValueAsString(ColumnsUid.UsingImports);
            return dynamicCode;
        }

        public static void SetFormData(B1DBDatasource dbds, ConfigurationDynamicCode dynamicCode)
        {
            dbds.SetValue(ColumnsUid.Code, dynamicCode.Code);
            dbds.SetValue(ColumnsUid.Language, Convert.ToInt32(dynamicCode.Language));
            dbds.SetValue(ColumnsUid.References, dynamicCode.References);
            dbds.SetValue(ColumnsUid.UsingImports, dynamicCode.UsingImports);
        }

        public static ConfigurationDynamicCode GetXmlData(XmlDataDocument dd)
        {
            ConfigurationDynamicCode dynamicCode = ConfigurationDynamicCode.CreateEmptyInstance();
            // GetElementsByTagName searches the whole document at any depth. Only the first
            // DynamicCode element found is read.
            XmlNodeList nodesSettings = dd.GetElementsByTagName(XmlStructure.Uid);

            // If no DynamicCode element exists, the empty instance is returned unchanged.
            if (nodesSettings.Count > 0)
            {
                // for each setting collect its value
                for (int i = 0; i < nodesSettings[0].ChildNodes.Count; i++)
                {
                    string value = nodesSettings[0].ChildNodes[i].InnerText;

                    // Children are matched by element name, so their order does not matter.
                    // Unknown names are skipped, and any missing child leaves its default value in
                    // place.
                    switch (nodesSettings[0].ChildNodes[i].Name)
                    {
                        case XmlStructure.Code:
                            dynamicCode.Code = value;
                            break;
                        case XmlStructure.Language:
                            // Convert.ToInt32 throws a FormatException when the Language text is
                            // empty or not numeric, which aborts the whole read.
                            dynamicCode.Language = (Functions.DynamicCode.Model.ProgrammingLanguage)Convert.ToInt32(value);
                            break;
                        case XmlStructure.References:
                            dynamicCode.References = value;
                            break;
                        case XmlStructure.UsingImports:
                            dynamicCode.UsingImports = value;
                            break;
                    }
                }
            }
            return dynamicCode;
        }



        /// <summary>
        /// Writes one DynamicCode element whose four children GetXmlData can read back. The
        /// language is written as integer text, for example "1".
        /// </summary>
        public static void SetXmlData(XmlTextWriter tw, ConfigurationDynamicCode dynamicCode)
        {
            tw.WriteStartElement(XmlStructure.Uid);
            tw.WriteElementString(XmlStructure.Code, dynamicCode.Code);
            tw.WriteElementString(XmlStructure.Language, Convert.ToInt32(dynamicCode.Language).ToString());
            tw.WriteElementString(XmlStructure.References, dynamicCode.References);
            tw.WriteElementString(XmlStructure.UsingImports, dynamicCode.UsingImports);
            tw.WriteEndElement();
        }

        public static void AddUdoObject(B1UserObjectMasterData udo, Configuration configuration)
        {
            udo[ColumnsUid.Code].ValueAsString = configuration.DynamicCode.Code;
            // UDO fields are assigned as strings only, so the language is turned into its integer
            // text first, just as in the XML.
            udo[ColumnsUid.Language].ValueAsString = Convert.ToInt32(configuration.DynamicCode.Language).ToString();
            udo[ColumnsUid.References].ValueAsString = configuration.DynamicCode.References;
            udo[ColumnsUid.UsingImports].ValueAsString = configuration.DynamicCode.UsingImports;
        }
    }
}
