/*
 * Converts a content creator configuration, which is a render mode plus an ordered list of item
 * lines, between four places: the form's header data source, the form's line data source
 * "@BOY_41_FUNC_L02", an XML document, and the child table of a user-defined object. GetFormData
 * and SetFormData read and write the form. GetXmlData and SetXmlData read and write XML using the
 * element names in XmlStructure. AddUdoObject copies a Configuration's content creator onto a UDO.
 * Enums always travel as integers. On the XML and UDO paths, booleans are written as "Y"/"N" and
 * read back by comparing to "Y". The class holds no state, so the methods can be called in any
 * order.
 */
using System;
using System.Xml;
using SBO.UI;
using SBO.UI.FormItems;
using UniversalFunctions.Model;
using UniversalFunctions.Functions.ContentCreator.Model;
using SAPbouiCOM;
using SBO.DI;

namespace UniversalFunctions.Functions.ContentCreator.Control
{
    /// <summary>
    /// All members are static, and the only shared data is the XmlStructure constants, so each call
    /// depends only on its arguments.
    /// </summary>
    public static class ImportExportController
    {
        public static ConfigurationContentCreator GetFormData(B1Form eventForm, B1DBDatasource dbds)
        {
            var configurationContentCreator = ConfigurationContentCreator.CreateEmptyInstance();
            // The stored integer is cast straight to RenderMode with no range check, so a number
            // with no matching enum member still becomes a RenderMode value.
            configurationContentCreator.RenderMode = (RenderMode)dbds.GetValueAsInteger("U_BOY_CCRENMODE");
            var datasource = eventForm.DBDatasources["@BOY_41_FUNC_L02"];
            for (var i = 0; i < datasource.Size; i++)
            {
                var line = ConfigurationContentCreatorLine.CreateEmptyInstance();
                // Only the exact string "Y" gives true; "N", an empty value, or lower-case "y" all
                // give false. The same rule applies to every boolean column below.
                line.Active = datasource.GetValueAsString("U_BOY_ACT", i) == "Y";
                line.AffectsFormMode = datasource.GetValueAsString("U_BOY_AFM", i) == "Y";
                line.BackColor = datasource.GetValueAsInteger("U_BOY_BC", i);
                line.BindingField = datasource.GetValueAsString("U_BOY_BFLD", i);
                line.BindingTable = datasource.GetValueAsString("U_BOY_BTBL", i);
                line.DescriptionAndCaption = datasource.GetValueAsString("U_BOY_DESC", i);
                line.EditAbleInAdd = datasource.GetValueAsString("U_BOY_EAD", i) == "Y";
                line.EditAbleInFind = datasource.GetValueAsString("U_BOY_EFI", i) == "Y";
                line.EditableInOk = datasource.GetValueAsString("U_BOY_EOK", i) == "Y";
                line.FontSize = datasource.GetValueAsInteger("U_BOY_FS", i);
                line.ForeColor = datasource.GetValueAsInteger("U_BOY_FC", i);
                line.FromPane = datasource.GetValueAsInteger("U_BOY_FPN", i);
                line.GroupWith = datasource.GetValueAsString("U_BOY_GW", i);
                line.Height = datasource.GetValueAsInteger("U_BOY_HGT", i);
                line.ItemUid = datasource.GetValueAsString("U_BOY_UID", i);
                line.Left = datasource.GetValueAsInteger("U_BOY_LFT", i);
                // Type, LinkedObject and TextStyle are also unchecked integer casts, so whatever
                // number the column holds is kept even if the enum has no member for it.
                line.Type = (ItemType)datasource.GetValueAsInteger("U_BOY_TYP", i);
                line.LinkedObject = (BoLinkedObject)datasource.GetValueAsInteger("U_BOY_LO", i);
                line.LinkTo = datasource.GetValueAsString("U_BOY_LT", i);
                line.RightJustified = datasource.GetValueAsString("U_BOY_RJ", i) == "Y";
                line.SuppressZeroes = datasource.GetValueAsString("U_BOY_SZ", i) == "Y";
                line.TextStyle = (BoTextStyle)datasource.GetValueAsInteger("U_BOY_TS", i);
                line.Top = datasource.GetValueAsInteger("U_BOY_TOP", i);
                line.ToPane = datasource.GetValueAsInteger("U_BOY_TPN", i);
                line.ValidValues = datasource.GetValueAsString("U_BOY_VV", i);
                line.ValOff = datasource.GetValueAsString("U_BOY_VOFF", i);
                line.ValOn = datasource.GetValueAsString("U_BOY_VON", i);
                line.Width = datasource.GetValueAsInteger("U_BOY_WDT", i);
                line.IsPassword = datasource.GetValueAsString("U_BOY_ISPASS", i) == "Y";
                // One line is added per data source row, so a source with zero rows yields a
                // configuration whose Lines list is whatever CreateEmptyInstance starts with.
                configurationContentCreator.Lines.Add(line);
            }
            return configurationContentCreator;
        }

        /// <summary>
        /// Replaces the form's line rows with the given configuration and writes its render mode
        /// into the header source. The matrix named by matrixContentCreatorUid must exist on the
        /// form, because the matrix is reloaded at the end so the screen shows the rewritten rows.
        /// </summary>
        public static void SetFormData(B1Form eventForm, B1DBDatasource dbds, string matrixContentCreatorUid, ConfigurationContentCreator contentCreator)
        {
            dbds.SetValue("U_BOY_CCRENMODE", Convert.ToInt32(contentCreator.RenderMode));
            var datasource = eventForm.DBDatasources["@BOY_41_FUNC_L02"];
            // Clearing first stops old rows from staying behind next to the new ones. With an
            // empty Lines list, the source and the matrix end up with no rows.
            datasource.Clear();
            for (var i = 0; i < contentCreator.Lines.Count; i++)
            {
                // A record has to exist at index i before SetValue can address it. Inserting at i
                // for i = 0, 1, 2 keeps the rows in list order.
                datasource.InsertRecord(i);
                var line = contentCreator.Lines[i];
                datasource.SetValue("U_BOY_ACT", i, line.Active);
                datasource.SetValue("U_BOY_AFM", i, line.AffectsFormMode);
                // A value of 0 is skipped for BackColor, FontSize, ForeColor, Height, Left, Top
                // and Width, so that column keeps whatever the newly inserted record holds.
                // FromPane and ToPane are written even when they are 0.
                if (line.BackColor != 0) datasource.SetValue("U_BOY_BC", i, line.BackColor);
                datasource.SetValue("U_BOY_BFLD", i, line.BindingField);
                datasource.SetValue("U_BOY_BTBL", i, line.BindingTable);
                datasource.SetValue("U_BOY_DESC", i, line.DescriptionAndCaption);
                datasource.SetValue("U_BOY_EAD", i, line.EditAbleInAdd);
                datasource.SetValue("U_BOY_EFI", i, line.EditAbleInFind);
                datasource.SetValue("U_BOY_EOK", i, line.EditableInOk);
                if (line.FontSize != 0) datasource.SetValue("U_BOY_FS", i, line.FontSize);
                if (line.ForeColor != 0) datasource.SetValue("U_BOY_FC", i, line.ForeColor);
                datasource.SetValue("U_BOY_FPN", i, line.FromPane);
                datasource.SetValue("U_BOY_GW", i, line.GroupWith);
                if (line.Height != 0) datasource.SetValue("U_BOY_HGT", i, line.Height);
                datasource.SetValue("U_BOY_UID", i, line.ItemUid);
                if (line.Left != 0) datasource.SetValue("U_BOY_LFT", i, line.Left);
                // Enums are stored as their integer value, and GetFormData casts them back the
                // same way.
                datasource.SetValue("U_BOY_TYP", i, Convert.ToInt32(line.Type));
                datasource.SetValue("U_BOY_LO", i, Convert.ToInt32(line.LinkedObject));
                datasource.SetValue("U_BOY_LT", i, line.LinkTo);
                datasource.SetValue("U_BOY_RJ", i, line.RightJustified);
                datasource.SetValue("U_BOY_SZ", i, line.SuppressZeroes);
                datasource.SetValue("U_BOY_TS", i, Convert.ToInt32(line.TextStyle));
                if (line.Top != 0) datasource.SetValue("U_BOY_TOP", i, line.Top);
                datasource.SetValue("U_BOY_TPN", i, line.ToPane);
                datasource.SetValue("U_BOY_VV", i, line.ValidValues);
                datasource.SetValue("U_BOY_VOFF", i, line.ValOff);
                datasource.SetValue("U_BOY_VON", i, line.ValOn);
                if (line.Width != 0) datasource.SetValue("U_BOY_WDT", i, line.Width);
                datasource.SetValue("U_BOY_ISPASS", i, line.IsPassword);
            }
            // Without this reload, the matrix keeps showing its previous rows even though the data
            // source has changed.
            var matrix = eventForm.Matrixes[matrixContentCreatorUid];
            matrix.LoadFromDataSource();
            // Renumbers the row headers after the load so they match the new row count.
            matrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Load);
        }

        /// <summary>
        /// Reads a configuration from XML written in the SetXmlData layout. Only the first
        /// "ContentCreatorRoot" element is used. If there is none, the empty instance is returned
        /// unchanged. Direct children of the root are matched by name, and any other child is
        /// ignored. A missing field keeps the default from CreateEmptyInstance.
        /// </summary>
        public static ConfigurationContentCreator GetXmlData(XmlDataDocument dd)
        {
            var configurationContenctCreator = ConfigurationContentCreator.CreateEmptyInstance();
            // The root is looked up by the literal name, which must stay equal to XmlStructure.Uid
            // for files written by SetXmlData to be found.
            var childNodes = dd.GetElementsByTagName("ContentCreatorRoot");
            if (childNodes.Count > 0)
            {
                for (var j = 0; j < childNodes[0].ChildNodes.Count; j++)
                {
                    switch (childNodes[0].ChildNodes[j].Name)
                    {
                        case XmlStructure.ContentCreatorRenderMode:
                            // Convert.ToInt32 on the inner text throws a FormatException if the
                            // render mode element is empty or not a number. There is no
                            // empty-to-zero guard here, unlike some line fields.
                            configurationContenctCreator.RenderMode = (RenderMode)Convert.ToInt32(childNodes[0].ChildNodes[j].InnerText);
                            break;
                        case XmlStructure.ContentCreatorLines:
                            // Entry elements are gathered by tag name across the whole document,
                            // not only under this lines element. If a document has two lines
                            // elements under the root, every entry is added once for each of them.
                            var contentCreatorNodes = dd.GetElementsByTagName(XmlStructure.ContentCreatorLinesEntry);
                            for (var i = 0; i < contentCreatorNodes.Count; i++)
                            {
                                var line = ConfigurationContentCreatorLine.CreateEmptyInstance();
                                var itemNode = contentCreatorNodes[i];
                                // Jetzt die einzelnen Elemente der Formularideklaration durchlaufen
                                for (var k = 0; k < itemNode.ChildNodes.Count; k++)
                                {
                                    // Unknown child names match no case and are skipped. If a name
                                    // appears twice in one entry, the later value wins.
                                    var itemValue = itemNode.ChildNodes[k].InnerText;
                                    switch (itemNode.ChildNodes[k].Name)
                                    {
                                        // As on the form path, only "Y" counts as true.
                                        case XmlStructure.ContentCreatorLinesActive: line.Active = itemValue == "Y"; break;
                                        case XmlStructure.ContentCreatorLinesAffectsFormMode: line.AffectsFormMode = itemValue == "Y"; break;
                                        // Empty text is mapped to "0" before conversion. An empty
                                        // BackColor element gives 0, and "12" gives 12. The other
                                        // numeric fields that use this pattern behave the same
                                        // way.
                                        case XmlStructure.ContentCreatorLinesBackColor: line.BackColor = Convert.ToInt32(itemValue == string.Empty ? "0" : itemValue); break;
                                        case XmlStructure.ContentCreatorLinesDbdsField: line.BindingField = itemValue; break;
                                        case XmlStructure.ContentCreatorLinesDbdsTable: line.BindingTable = itemValue; break;
                                        case XmlStructure.ContentCreatorLinesDescription: line.DescriptionAndCaption = itemValue; break;
                                        case XmlStructure.ContentCreatorLinesEditAdd: line.EditAbleInAdd = itemValue == "Y"; break;
                                        case XmlStructure.ContentCreatorLinesEditFind: line.EditAbleInFind = itemValue == "Y"; break;
                                        case XmlStructure.ContentCreatorLinesEditOk: line.EditableInOk = itemValue == "Y"; break;
                                        case XmlStructure.ContentCreatorLinesFontSize: line.FontSize = Convert.ToInt32(itemValue == string.Empty ? "0" : itemValue); break;
                                        case XmlStructure.ContentCreatorLinesForeColor: line.ForeColor = Convert.ToInt32(itemValue == string.Empty ? "0" : itemValue); break;
                                        case XmlStructure.ContentCreatorLinesFromPane: line.FromPane = Convert.ToInt32(itemValue == string.Empty ? "0" : itemValue); break;
                                        case XmlStructure.ContentCreatorLinesGroupWith: line.GroupWith = itemValue; break;
                                        case XmlStructure.ContentCreatorLinesHeight: line.Height = Convert.ToInt32(itemValue == string.Empty ? "0" : itemValue); break;
                                        case XmlStructure.ContentCreatorLinesItemUid: line.ItemUid = itemValue; break;
                                        case XmlStructure.ContentCreatorLinesLeft: line.Left = Convert.ToInt32(itemValue == string.Empty ? "0" : itemValue); break;
                                        // LinkedObject, TextStyle and Type have no empty-to-zero
                                        // guard. An empty or non-numeric value throws a
                                        // FormatException and aborts the whole read.
                                        case XmlStructure.ContentCreatorLinesLinkedObject: line.LinkedObject = (BoLinkedObject)Convert.ToInt32(itemValue); break;
                                        case XmlStructure.ContentCreatorLinesLinkTo: line.LinkTo = itemValue; break;
                                        case XmlStructure.ContentCreatorLinesRightJustified: line.RightJustified = itemValue == "Y"; break;
                                        case XmlStructure.ContentCreatorLinesSuppressZeroes: line.SuppressZeroes = itemValue == "Y"; break;
                                        case XmlStructure.ContentCreatorLinesTextStyle: line.TextStyle = (BoTextStyle)Convert.ToInt32(itemValue); break;
                                        case XmlStructure.ContentCreatorLinesTop: line.Top = Convert.ToInt32(itemValue == string.Empty ? "0" : itemValue); break;
                                        case XmlStructure.ContentCreatorLinesToPane: line.ToPane = Convert.ToInt32(itemValue == string.Empty ? "0" : itemValue); break;
                                        case XmlStructure.ContentCreatorLinesType: line.Type = (ItemType)Convert.ToInt32(itemValue); break;
                                        case XmlStructure.ContentCreatorLinesValidValues: line.ValidValues = itemValue; break;
                                        case XmlStructure.ContentCreatorLinesValOff: line.ValOff = itemValue; break;
                                        case XmlStructure.ContentCreatorLinesValOn: line.ValOn = itemValue; break;
                                        case XmlStructure.ContentCreatorLinesWidth: line.Width = Convert.ToInt32(itemValue == string.Empty ? "0" : itemValue); break;
                                        case XmlStructure.ContentCreatorLinesIsPassword: line.IsPassword = itemValue == "Y"; break;
                                    }
                                }
                                // Each entry becomes one line in document order, even if it
                                // contained no recognised fields.
                                configurationContenctCreator.Lines.Add(line);
                            }
                            break;
                    }
                }
            }
            return configurationContenctCreator;
        }

        /// <summary>
        /// Writes the configuration as one root element holding the render mode and a lines element
        /// with one entry per line. Every field of every line is written, so zero values appear as
        /// "0", unlike the form and UDO paths. The caller owns the writer and the surrounding
        /// document. This method closes every element it opens, so nesting stays balanced. The
        /// names come from XmlStructure, which GetXmlData matches.
        /// </summary>
        public static void SetXmlData(XmlTextWriter tw, ConfigurationContentCreator configurationContentCreator)
        {
            tw.WriteStartElement(XmlStructure.Uid);
            // The render mode is written as its integer text, which GetXmlData parses back with
            // Convert.ToInt32.
            tw.WriteElementString(XmlStructure.ContentCreatorRenderMode, Convert.ToInt32(configurationContentCreator.RenderMode).ToString());
            tw.WriteStartElement(XmlStructure.ContentCreatorLines);
            foreach (var line in configurationContentCreator.Lines)
            {
                // One entry element per line, in list order. GetXmlData rebuilds Lines in this
                // same order.
                tw.WriteStartElement(XmlStructure.ContentCreatorLinesEntry);
                // Booleans become "Y" or "N". On reading, "Y" gives true and "N" gives false.
                tw.WriteElementString(XmlStructure.ContentCreatorLinesActive, line.Active ? "Y" : "N");
                tw.WriteElementString(XmlStructure.ContentCreatorLinesAffectsFormMode, line.AffectsFormMode ? "Y" : "N");
                tw.WriteElementString(XmlStructure.ContentCreatorLinesBackColor, line.BackColor.ToString());
                // String properties are written as they are, and GetXmlData reads them back from
                // the element's inner text.
                tw.WriteElementString(XmlStructure.ContentCreatorLinesDbdsField, line.BindingField);
                tw.WriteElementString(XmlStructure.ContentCreatorLinesDbdsTable, line.BindingTable);
                tw.WriteElementString(XmlStructure.ContentCreatorLinesDescription, line.DescriptionAndCaption);
                tw.WriteElementString(XmlStructure.ContentCreatorLinesEditAdd, line.EditAbleInAdd ? "Y" : "N");
                tw.WriteElementString(XmlStructure.ContentCreatorLinesEditFind, line.EditAbleInFind ? "Y" : "N");
                tw.WriteElementString(XmlStructure.ContentCreatorLinesEditOk, line.EditableInOk ? "Y" : "N");
                tw.WriteElementString(XmlStructure.ContentCreatorLinesFontSize, line.FontSize.ToString());
                tw.WriteElementString(XmlStructure.ContentCreatorLinesForeColor, line.ForeColor.ToString());
                tw.WriteElementString(XmlStructure.ContentCreatorLinesFromPane, line.FromPane.ToString());
                tw.WriteElementString(XmlStructure.ContentCreatorLinesGroupWith, line.GroupWith);
                tw.WriteElementString(XmlStructure.ContentCreatorLinesHeight, line.Height.ToString());
                tw.WriteElementString(XmlStructure.ContentCreatorLinesItemUid, line.ItemUid);
                tw.WriteElementString(XmlStructure.ContentCreatorLinesLeft, line.Left.ToString());
                // Enums are written as integers. On reading, these three fields must be numeric or
                // the read throws.
                tw.WriteElementString(XmlStructure.ContentCreatorLinesLinkedObject, Convert.ToInt32(line.LinkedObject).ToString());
                tw.WriteElementString(XmlStructure.ContentCreatorLinesLinkTo, line.LinkTo);
                tw.WriteElementString(XmlStructure.ContentCreatorLinesRightJustified, line.RightJustified ? "Y" : "N");
                tw.WriteElementString(XmlStructure.ContentCreatorLinesSuppressZeroes, line.SuppressZeroes ? "Y" : "N");
                tw.WriteElementString(XmlStructure.ContentCreatorLinesTextStyle, Convert.ToInt32(line.TextStyle).ToString());
                tw.WriteElementString(XmlStructure.ContentCreatorLinesTop, line.Top.ToString());
                tw.WriteElementString(XmlStructure.ContentCreatorLinesToPane, line.ToPane.ToString());
                tw.WriteElementString(XmlStructure.ContentCreatorLinesType, Convert.ToInt32(line.Type).ToString());
                tw.WriteElementString(XmlStructure.ContentCreatorLinesValidValues, line.ValidValues);
                tw.WriteElementString(XmlStructure.ContentCreatorLinesValOff, line.ValOff);
                tw.WriteElementString(XmlStructure.ContentCreatorLinesValOn, line.ValOn);
                tw.WriteElementString(XmlStructure.ContentCreatorLinesWidth, line.Width.ToString());
                tw.WriteElementString(XmlStructure.ContentCreatorLinesIsPassword, line.IsPassword ? "Y" : "N");
                // Closes the entry opened for this line.
                tw.WriteEndElement();
            }
            // Closes the lines element.
            tw.WriteEndElement();
            // Closes the root element, so the writer is back at the depth it had on entry.
            tw.WriteEndElement();
        }

        /// <summary>
        /// Copies configuration.ContentCreator onto a user-defined object. The render mode goes
        /// into the header field, and one new line per content creator line goes into the child
        /// table "BOY_41_FUNC_L02". Lines are only appended; existing child lines are not removed
        /// here. Nothing in this method persists the object.
        /// </summary>
        public static void AddUdoObject(B1UserObjectMasterData udo, Configuration configuration)
        {
            // The render mode is stored as an integer, matching how GetFormData reads
            // U_BOY_CCRENMODE.
            udo["U_BOY_CCRENMODE"].ValueAsInteger = Convert.ToInt32(configuration.ContentCreator.RenderMode);
            var udoChild = udo.Childs["BOY_41_FUNC_L02"];
            foreach (var line in configuration.ContentCreator.Lines)
            {
                // Add appends a fresh child line, and the fields below are set on that line only.
                var udol = udoChild.Lines.Add();
                udol["U_BOY_ACT"].ValueAsString = line.Active ? "Y" : "N";
                udol["U_BOY_AFM"].ValueAsString = line.AffectsFormMode ? "Y" : "N";
                // As in SetFormData, zero values for BackColor, FontSize, ForeColor, Height, Left,
                // Top and Width are skipped and left at the new line's initial value. FromPane and
                // ToPane are always set.
                if (line.BackColor != 0) udol["U_BOY_BC"].ValueAsInteger = line.BackColor;
                udol["U_BOY_BFLD"].ValueAsString = line.BindingField;
                udol["U_BOY_BTBL"].ValueAsString = line.BindingTable;
                udol["U_BOY_DESC"].ValueAsString = line.DescriptionAndCaption;
                udol["U_BOY_EAD"].ValueAsString = line.EditAbleInAdd ? "Y" : "N";
                udol["U_BOY_EFI"].ValueAsString = line.EditAbleInFind ? "Y" : "N";
                udol["U_BOY_EOK"].ValueAsString = line.EditableInOk ? "Y" : "N";
                if (line.FontSize != 0) udol["U_BOY_FS"].ValueAsInteger = line.FontSize;
                if (line.ForeColor != 0) udol["U_BOY_FC"].ValueAsInteger = line.ForeColor;
                udol["U_BOY_FPN"].ValueAsInteger = line.FromPane;
                udol["U_BOY_GW"].ValueAsString = line.GroupWith;
                if (line.Height != 0) udol["U_BOY_HGT"].ValueAsInteger = line.Height;
                udol["U_BOY_ISPASS"].ValueAsString = line.IsPassword ? "Y" : "N";
                udol["U_BOY_UID"].ValueAsString = line.ItemUid;
                if (line.Left != 0) udol["U_BOY_LFT"].ValueAsInteger = line.Left;
                // LinkedObject, TextStyle and Type are set as integer text through ValueAsString,
                // so a value of 2 is stored as "2". The form path writes the same columns as
                // integers.
                udol["U_BOY_LO"].ValueAsString = Convert.ToInt32(line.LinkedObject).ToString();
                udol["U_BOY_LT"].ValueAsString = line.LinkTo;
                udol["U_BOY_RJ"].ValueAsString = line.RightJustified ? "Y" : "N";
                udol["U_BOY_SZ"].ValueAsString = line.SuppressZeroes ? "Y" : "N";
                udol["U_BOY_TS"].ValueAsString = Convert.ToInt32(line.TextStyle).ToString();
                if (line.Top != 0) udol["U_BOY_TOP"].ValueAsInteger = line.Top;
                udol["U_BOY_TPN"].ValueAsInteger = line.ToPane;
                udol["U_BOY_TYP"].ValueAsString = Convert.ToInt32(line.Type).ToString();
                udol["U_BOY_VV"].ValueAsString = line.ValidValues;
                udol["U_BOY_VOFF"].ValueAsString = line.ValOff;
                udol["U_BOY_VON"].ValueAsString = line.ValOn;
                if (line.Width != 0) udol["U_BOY_WDT"].ValueAsInteger = line.Width;
            }
        }

        /// <summary>
        /// Element names shared by SetXmlData and GetXmlData. Renaming a constant changes both
        /// directions at once, so XML written with the previous name no longer matches the reader
        /// and those fields are silently skipped.
        /// </summary>
        private struct XmlStructure
        {
            /// <summary>
            /// The root element name. GetXmlData searches for this same text as a literal, so the
            /// two must stay identical.
            /// </summary>
            public const string Uid = "ContentCreatorRoot";
            public const string ContentCreatorRenderMode = "ContentCreatorRenderMode";
            public const string ContentCreatorLines = "ContentCreatorLines";
            public const string ContentCreatorLinesActive = "ContentCreatorLinesActive";
            public const string ContentCreatorLinesAffectsFormMode = "ContentCreatorLinesAffectsFormMode";
            public const string ContentCreatorLinesBackColor = "ContentCreatorLinesBackColor";
            public const string ContentCreatorLinesDbdsField = "ContentCreatorLinesDbdsField";
            public const string ContentCreatorLinesDbdsTable = "ContentCreatorLinesDbdsTable";
            public const string ContentCreatorLinesDescription = "ContentCreatorLinesDescription";
            public const string ContentCreatorLinesEditAdd = "ContentCreatorLinesEditAdd";
            public const string ContentCreatorLinesEditFind = "ContentCreatorLinesEditFind";
            public const string ContentCreatorLinesEditOk = "ContentCreatorLinesEditOk";
            /// <summary>
            /// The element wrapping one line. GetXmlData finds these by tag name anywhere in the
            /// document, not only under the lines element.
            /// </summary>
            public const string ContentCreatorLinesEntry = "ContentCreatorLinesEntry";
            public const string ContentCreatorLinesFontSize = "ContentCreatorLinesFontSize";
            public const string ContentCreatorLinesForeColor = "ContentCreatorLinesForeColor";
            public const string ContentCreatorLinesFromPane = "ContentCreatorLinesFromPane";
            public const string ContentCreatorLinesGroupWith = "ContentCreatorLinesGroupWith";
            public const string ContentCreatorLinesHeight = "ContentCreatorLinesHeight";
            public const string ContentCreatorLinesItemUid = "ContentCreatorLinesItemUid";
            public const string ContentCreatorLinesLeft = "ContentCreatorLinesLeft";
            public const string ContentCreatorLinesLinkedObject = "ContentCreatorLinesLinkedObject";
            public const string ContentCreatorLinesLinkTo = "ContentCreatorLinesLinkTo";
            public const string ContentCreatorLinesRightJustified = "ContentCreatorLinesRightJustified";
            public const string ContentCreatorLinesSuppressZeroes = "ContentCreatorLinesSuppressZeroes";
            public const string ContentCreatorLinesTextStyle = "ContentCreatorLinesTextStyle";
            public const string ContentCreatorLinesTop = "ContentCreatorLinesTop";
            public const string ContentCreatorLinesToPane = "ContentCreatorLinesToPane";
            public const string ContentCreatorLinesType = "ContentCreatorLinesType";
            public const string ContentCreatorLinesValidValues = "ContentCreatorLinesValidValues";
            public const string ContentCreatorLinesValOff = "ContentCreatorLinesValOff";
            public const string ContentCreatorLinesValOn = "ContentCreatorLinesValOn";
            public const string ContentCreatorLinesWidth = "ContentCreatorLinesWidth";
            public const string ContentCreatorLinesIsPassword = "ContentCreatorLinesIsPassword";
        }
    }
}
