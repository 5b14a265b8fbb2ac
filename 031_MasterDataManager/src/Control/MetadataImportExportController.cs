/*
 * Moves user-defined metadata between a company and a folder of four XML files. Export writes one
 * file per kind, each with a root element holding one child per item; scalar fields go into
 * attributes and collections into nested child elements. The Load methods and ImportUdfKeys read
 * the same files back into model objects, with missing attributes read as empty strings. Import
 * then adds each element through existence-checked calls, all sharing one metadataChanges flag by
 * ref, and returns one result per element. ValidateImportFolder checks that the files are present
 * before loading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using MasterDataManager.Model;
using SAPbobsCOM;
using SBO.DI.Metadata;

namespace MasterDataManager.Control
{
    /// <summary>
    /// Writes the chosen metadata to four XML files in a folder (UdfTables.xml, UdfFields.xml,
    /// Udos.xml and UdfKeys.xml), reads them back and creates what they describe in the company.
    /// </summary>
    public static class MetadataImportExportController
    {
        /// <summary>
        /// Export, ValidateImportFolder and the loaders all use these names, so a rename applies to
        /// both directions.
        /// </summary>
        private const string UdfTablesFile = "UdfTables.xml";
        private const string UdfFieldsFile = "UdfFields.xml";
        private const string UdosFile = "Udos.xml";
        private const string UdfKeysFile = "UdfKeys.xml";

        /// <summary>
        /// The keys are not part of the selection: the keys of the exported tables are written,
        /// leaving out the vendor's own tables unless includeElderix is set.
        /// </summary>
        public static void Export(Metadata metadata, string folder, bool includeElderix)
        {
            // Each WriteXml call creates or overwrites its file and writes the items in
            // enumeration order.
            WriteXml(Path.Combine(folder, UdfTablesFile), "UdfTables", metadata.UdfTables, (xtw, udfTable) =>
            {
                xtw.WriteStartElement("UdfTable");
                xtw.WriteAttributeString("TableName", udfTable.TableName);
                xtw.WriteAttributeString("Description", udfTable.Description);
                // The table type is written as its integer value, and LoadUdfTables casts it back
                // from that integer.
                xtw.WriteAttributeString("Type", Convert.ToInt32(udfTable.Type).ToString());
                xtw.WriteAttributeString("UsedInObj", udfTable.UsedInObj);
                xtw.WriteAttributeString("LogTable", udfTable.LogTable);
                xtw.WriteEndElement();
            });

            WriteXml(Path.Combine(folder, UdfFieldsFile), "UdfFields", metadata.UdfFields, (xtw, udfField) =>
            {
                xtw.WriteStartElement("UdfField");
                xtw.WriteAttributeString("TableId", udfField.TableId);
                // Numbers are written with ToString and read back with Convert.ToInt32.
                xtw.WriteAttributeString("FieldId", udfField.FieldId.ToString());
                xtw.WriteAttributeString("AliasId", udfField.AliasId);
                xtw.WriteAttributeString("Description", udfField.Description);
                xtw.WriteAttributeString("TypeId", udfField.TypeId);
                xtw.WriteAttributeString("EditType", udfField.EditType);
                xtw.WriteAttributeString("EditSize", udfField.EditSize.ToString());
                xtw.WriteAttributeString("Dflt", udfField.Dflt);
                xtw.WriteAttributeString("NotNull", udfField.NotNull);
                xtw.WriteAttributeString("RTable", udfField.RTable);
                // Each valid value becomes a child element. On load, ToDictionary throws when two
                // children share the same Value.
                foreach (var validValue in udfField.ValidValues)
                {
                    xtw.WriteStartElement("ValidValue");
                    xtw.WriteAttributeString("Value", validValue.Key);
                    xtw.WriteAttributeString("Description", validValue.Value);
                    xtw.WriteEndElement();
                }
                xtw.WriteEndElement();
            });

            WriteXml(Path.Combine(folder, UdosFile), "Udos", metadata.Udos, (xtw, udo) =>
            {
                xtw.WriteStartElement("Udo");
                xtw.WriteAttributeString("Code", udo.Code);
                xtw.WriteAttributeString("Name", udo.Name);
                xtw.WriteAttributeString("TableName", udo.TableName);
                xtw.WriteAttributeString("LogTable", udo.LogTable);
                xtw.WriteAttributeString("Type", Convert.ToInt32(udo.Type).ToString());
                xtw.WriteAttributeString("MngSeries", udo.MngSeries);
                xtw.WriteAttributeString("CanDelete", udo.CanDelete);
                xtw.WriteAttributeString("CanClose", udo.CanClose);
                xtw.WriteAttributeString("CanCancel", udo.CanCancel);
                xtw.WriteAttributeString("CanYrTrnsf", udo.CanYrTrnsf);
                // Search fields are written as Alias and Description pairs, in the order the
                // collection gives them.
                foreach (var searchField in udo.SearchFields)
                {
                    xtw.WriteStartElement("SearchField");
                    xtw.WriteAttributeString("Alias", searchField.Key);
                    xtw.WriteAttributeString("Description", searchField.Value);
                    xtw.WriteEndElement();
                }
                xtw.WriteEndElement();
            });

            // Names are upper-cased so that the Contains below matches regardless of case; a key
            // on "@ABC" matches the table "abc".
            var tableNames = metadata.UdfTables.Select(udfTable => udfTable.TableName.ToUpperInvariant()).ToList();
            // The query is lazy, so it runs only when WriteXml enumerates it.
            var udfKeys = MetadataManagerController.GetAllUdfKeys()
                .Where(udfKeys1 => tableNames.Contains(udfKeys1.TableName.TrimStart('@').ToUpperInvariant()))
                .Where(udfKeys1 => includeElderix || !udfKeys1.TableName.TrimStart('@').StartsWith("BOY_", StringComparison.OrdinalIgnoreCase));
            WriteXml(Path.Combine(folder, UdfKeysFile), "UdfKeys", udfKeys, (xtw, udfKey) =>
            {
                xtw.WriteStartElement("UdfKey");
                xtw.WriteAttributeString("TableName", udfKey.TableName);
                xtw.WriteAttributeString("KeyName", udfKey.KeyName);
                xtw.WriteAttributeString("UniqueKey", udfKey.UniqueKey);
                foreach (var colAlias in udfKey.ColAlias)
                {
                    // Each column alias is written as element text, in order, and ImportUdfKeys
                    // reads it back with InnerText.
                    xtw.WriteElementString("ColAlias", colAlias);
                }
                xtw.WriteEndElement();
            });
        }

        /// <summary>
        /// True only when all four files are in the folder.
        /// </summary>
        public static bool ValidateImportFolder(string folder)
        {
            // Only existence is checked; a file with bad content still passes.
            return new[] { UdfTablesFile, UdfFieldsFile, UdosFile, UdfKeysFile }.All(file => File.Exists(Path.Combine(folder, file)));
        }

        public static IEnumerable<UdfTable> LoadUdfTables(string folder)
        {
            // A missing Type attribute reads as an empty string, and Convert.ToInt32 throws a
            // FormatException on it.
            return ReadXml(Path.Combine(folder, UdfTablesFile), "UdfTable", node => new UdfTable(
                Attribute(node, "TableName"),
                Attribute(node, "Description"),
                (BoUTBTableType)Convert.ToInt32(Attribute(node, "Type")),
                Attribute(node, "UsedInObj"),
                Attribute(node, "LogTable")));
        }

        public static IEnumerable<UdfField> LoadUdfFields(string folder)
        {
            // FieldId and EditSize fail the same way as Type when they are absent.
            return ReadXml(Path.Combine(folder, UdfFieldsFile), "UdfField", node => new UdfField(
                Attribute(node, "TableId"),
                Convert.ToInt32(Attribute(node, "FieldId")),
                Attribute(node, "AliasId"),
                Attribute(node, "Description"),
                Attribute(node, "TypeId"),
                Attribute(node, "EditType"),
                Convert.ToInt32(Attribute(node, "EditSize")),
                Attribute(node, "Dflt"),
                Attribute(node, "NotNull"),
                Attribute(node, "RTable"),
                node.SelectNodes("ValidValue").Cast<XmlNode>().ToDictionary(value => Attribute(value, "Value"), value => Attribute(value, "Description"))));
        }

        public static IEnumerable<Udo> LoadUdos(string folder)
        {
            return ReadXml(Path.Combine(folder, UdosFile), "Udo", node =>
            {
                // The search fields are collected first because the Udo constructor takes them as
                // one collection.
                var searchFields = new UserDefinedObjectsSearchFields();
                foreach (XmlNode searchField in node.SelectNodes("SearchField"))
                {
                    searchFields.Add(Attribute(searchField, "Alias"), Attribute(searchField, "Description"));
                }

                return new Udo(
                    Attribute(node, "Code"),
                    Attribute(node, "Name"),
                    Attribute(node, "TableName"),
                    Attribute(node, "LogTable"),
                    (BoUTBTableType)Convert.ToInt32(Attribute(node, "Type")),
                    Attribute(node, "MngSeries"),
                    Attribute(node, "CanDelete"),
                    Attribute(node, "CanClose"),
                    Attribute(node, "CanCancel"),
                    Attribute(node, "CanYrTrnsf"),
                    searchFields);
            });
        }

        /// <summary>
        /// The keys are only read from the file here; they are added to the company in Import.
        /// </summary>
        public static IEnumerable<UdfKeys> ImportUdfKeys(string folder)
        {
            return ReadXml(Path.Combine(folder, UdfKeysFile), "UdfKey", node => new UdfKeys(
                Attribute(node, "TableName"),
                Attribute(node, "KeyName"),
                Attribute(node, "UniqueKey"),
                node.SelectNodes("ColAlias").Cast<XmlNode>().Select(colAlias => colAlias.InnerText).ToList()));
        }

        /// <summary>
        /// Creates tables first, then fields, objects and keys, as each needs the ones before it.
        /// Every element gets one result; an element that fails does not stop the others.
        /// </summary>
        public static List<MetadataImportResult> Import(IEnumerable<UdfTable> udfTables, IEnumerable<UdfField> udfFields, IEnumerable<Udo> udos, IEnumerable<UdfKeys> udfKeys)
        {
            // Results follow the order of the loops: tables, fields, objects, then keys.
            var results = new List<MetadataImportResult>();
            // The flag is passed by ref into every add call across all four loops.
            bool metadataChanges = false;

            foreach (var udfTable in udfTables)
            {
                // The label takes the form "name - description", for example "ABC - Orders".
                results.Add(Import("Table", udfTable.TableName + " - " + udfTable.Description,
                    () => UserDefinedTables.ExistTable(udfTable.TableName),
                    () => UserDefinedTables.Add(udfTable.TableName, udfTable.Description, udfTable.Type, ref metadataChanges)));
            }

            foreach (var udfField in udfFields)
            {
                // A leading '@' is removed for the existence check and the add, while the label
                // keeps it, for example "@ABC.U_Qty - Quantity".
                string tableName = udfField.TableId.TrimStart('@');
                // The field type is the position of TypeId in "AMNDB", so "N" gives 2 and a letter
                // not found gives -1. The subtype is the character code of the first EditType
                // letter.
                results.Add(Import("Field", udfField.TableId + ".U_" + udfField.AliasId + " - " + udfField.Description,
                    () => UserDefinedFields.ExistField(tableName, udfField.AliasId),
                    () => UserDefinedFields.Add(tableName, udfField.AliasId, udfField.Description, udfField.EditSize,
                        (BoFieldTypes)"AMNDB".IndexOf(udfField.TypeId, StringComparison.Ordinal),
                        string.IsNullOrWhiteSpace(udfField.EditType) ? BoFldSubTypes.st_None : (BoFldSubTypes)udfField.EditType[0],
                        udfField.Dflt, udfField.NotNull == "Y", udfField.RTable,
                        UserDefinedFieldsValidValues.CreateValidValuesCollection(udfField.ValidValues), ref metadataChanges)));
            }

            foreach (var udo in udos)
            {
                // Only a document UDO passes CanClose and MngSeries; a master-data UDO leaves them
                // out. Each flag is true only for "Y".
                results.Add(Import("Object", udo.Code + " - " + udo.Name,
                    () => UserDefinedObjects.ExistUserObject(udo.Code),
                    () =>
                    {
                        if (udo.Type == BoUTBTableType.bott_Document)
                        {
                            UserDefinedObjects.AddDocumentUdo(udo.Code, udo.Name, udo.TableName, udo.CanCancel == "Y", udo.CanClose == "Y", udo.CanDelete == "Y",
                                udo.CanYrTrnsf == "Y", udo.MngSeries == "Y", udo.SearchFields, udo.LogTable, ref metadataChanges);
                        }
                        else
                        {
                            UserDefinedObjects.AddMasterDataUdo(udo.Code, udo.Name, udo.TableName, udo.CanCancel == "Y", udo.CanDelete == "Y",
                                udo.CanYrTrnsf == "Y", udo.SearchFields, udo.LogTable, ref metadataChanges);
                        }
                    }));
            }

            foreach (var udfKey in udfKeys)
            {
                // The '@' is trimmed here as for fields, and the label lists the columns, for
                // example "@ABC.IDX1 (U_A, U_B)".
                string tableName = udfKey.TableName.TrimStart('@');
                results.Add(Import("Key", udfKey.TableName + "." + udfKey.KeyName + " (" + string.Join(", ", udfKey.ColAlias) + ")",
                    () => UserDefinedKeys.ExistKey(tableName, udfKey.KeyName),
                    () => UserDefinedKeys.Add(udfKey.KeyName, tableName, udfKey.ColAlias, udfKey.UniqueKey == "Y", ref metadataChanges)));
            }

            // The lists read for the export form are stale once anything was created.
            MetadataManagerController.ResetCache();
            return results;
        }

        /// <summary>
        /// An element that already exists is reported as AlreadyExist and left unchanged. An
        /// exception from either the check or the add becomes an Error result carrying its message.
        /// </summary>
        private static MetadataImportResult Import(string type, string description, Func<bool> exists, Action add)
        {
            try
            {
                if (exists())
                {
                    return new MetadataImportResult(ImportResult.AlreadyExist, type, description, string.Empty);
                }

                add();
                return new MetadataImportResult(ImportResult.Ok, type, description, string.Empty);
            }
            catch (Exception ex)
            {
                return new MetadataImportResult(ImportResult.Error, type, description, ex.Message);
            }
        }

        private static void WriteXml<T>(string path, string root, IEnumerable<T> items, Action<XmlTextWriter, T> writeItem)
        {
            // Encoding.UTF8 writes a byte order mark, and the indented formatting puts each
            // element on its own line.
            var xtw = new XmlTextWriter(path, Encoding.UTF8)
                          {
                              Formatting = Formatting.Indented
                          };
            try
            {
                xtw.WriteStartDocument();
                xtw.WriteStartElement(root);
                foreach (var item in items)
                {
                    writeItem(xtw, item);
                }
                // WriteEndDocument closes the root element that is still open.
                xtw.WriteEndDocument();
            }
            finally
            {
                // The writer is closed in finally, so the file handle is released even when
                // writeItem throws, and the file then stays partly written.
                xtw.Close();
            }
        }

        private static List<T> ReadXml<T>(string path, string element, Func<XmlNode, T> readItem)
        {
            // With a null XmlResolver, external references such as DTDs are not fetched while
            // loading.
            var doc = new XmlDocument { XmlResolver = null };
            doc.Load(path);
            // The XPath is relative to the root, so only direct children with that name are read.
            // The result is materialized, so the document is parsed once.
            return doc.DocumentElement.SelectNodes(element).Cast<XmlNode>().Select(readItem).ToList();
        }

        private static string Attribute(XmlNode node, string name)
        {
            // A missing attribute yields an empty string, never null.
            XmlAttribute attribute = node.Attributes[name];
            return attribute == null ? string.Empty : attribute.Value;
        }
    }
}
