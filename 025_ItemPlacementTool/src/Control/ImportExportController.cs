/*
 * Moves Item Placement Tool configurations between an open B1Form, XML files on disk and the
 * user-defined object store. Export and Duplicate read the form through GetFormData. Import and
 * GetConfigurationsFromFolder parse files through GetXmlData. SetFormData writes a configuration
 * back into the form's header and line data sources and reloads both matrices. ImportAll and
 * AddUdoObject add parsed configurations as new records, then refresh ConfigurationController and
 * the add-on event filter. The reader and writer share the tag names in XmlStructure. Reading
 * matches fields by element name rather than position, so the two sides must agree only on names,
 * not on element order.
 */
namespace ItemPlacementTool.Control
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using ItemPlacementTool.LRF;
    using ItemPlacementTool.Model;
    using Model;
    using SBO;
    using SBO.QuariFen;
    using SBO.DI;
    using SBO.UI;
    using SBO.UI.FormItems;
    using Shared.Model;
    using UniversalFunctions.Control;
    using System.Xml;

    /// <summary>
    /// Controller Class for Importing/Exporting Configuration from xml files
    /// </summary>
    public static class ImportExportController
    {
        /// <summary>
        /// Holds the element names used by both SetXmlData and GetXmlData. Changing a value breaks
        /// round-tripping with files already written, because the reader silently ignores names it
        /// does not know. Within each switch in GetXmlData the case values must stay distinct
        /// strings, or the code no longer compiles.
        /// </summary>
        private struct XmlStructure
        {
            /// <summary>
            /// GetXmlData and IsItemPlacementTool accept a document only if at least one element
            /// with this name exists anywhere in it. The element does not have to be the document
            /// root.
            /// </summary>
            public const string Root = "BOY_IPT_CONFIG";
            public const string Form = "Form";
            public const string Description = "Description";
            public const string Category = "Category";
            public const string DevelopmentMode = "DevelopmentMode";
            public const string UseDescriptionAsFormTitle = "UseDescriptionAsFormTitle";
            public const string FormWidth = "FormWidth";
            public const string FormHeight = "FormHeight";
            public const string UniversalFunction = "UniversalFunction";
            public const string Active = "Active";
            public const string Users = "Users";
            public const string UserSettings = "UserSettings";
            public const string RenderMode = "RenderMode";
            public const string SystemLines = "SystemLines";
            /// <summary>
            /// Both line sections use the same entry name. The reader does not check the entry
            /// name: every child of the section becomes one line.
            /// </summary>
            public const string SystemLinesEntry = "Line";
            public const string SystemLinesActive = "Active";
            public const string SystemLinesItemUid = "ItemUID";
            public const string SystemLinesDescription = "Description";
            public const string SystemLinesOverrideDescription = "OverrideDescription";
            public const string SystemLinesLeft = "Left";
            public const string SystemLinesTop = "Top";
            public const string SystemLinesWidth = "Width";
            public const string SystemLinesHeight = "Height";
            public const string SystemLinesPanelevel = "Panelevel";
            public const string SystemLinesPanelevel2 = "Panelevel2";
            public const string SystemLinesHide = "Hide";
            public const string SystemLinesLinkTo = "LinkTo";
            public const string SystemLinesForeColor = "ForeColor";
            public const string SystemLinesBackColor = "BackColor";
            public const string SystemLinesSupressZeroes = "SuppressZeroes";
            public const string SystemLinesRightJustified = "RightJustified";
            public const string SystemLinesTextStyle = "TextStyle";
            public const string SystemLinesFontSize = "FontSize";
            /// <summary>
            /// The category tags differ per section, while Description and Active are shared with
            /// the header. This matters because the header lookups search the whole document by tag
            /// name.
            /// </summary>
            public const string SystemLinesCategory = "SystemLineCategory";
            public const string UdfLines = "UdfLines";
            public const string UdfLinesCategory = "UdfLineCategory";
            public const string UdfLinesEntry = "Line";
            public const string UdfLinesActive = "Active";
            public const string UdfLinesItemUid = "ItemUID";
            public const string UdfLinesDescription = "Description";
            public const string UdfLinesTable = "Table";
            public const string UdfLinesType = "Type";
            public const string UdfLinesLeft = "Left";
            public const string UdfLinesTop = "Top";
            public const string UdfLinesWidth = "Width";
            public const string UdfLinesHeight = "Height";
            public const string UdfLinesPanelevel = "Panelevel";
            public const string UdfLinesPanelevel2 = "Panelevel2";
            public const string UdfLinesLabel = "Label";
            public const string UdfLinesLabelWidht = "LabelWidht";
            public const string UdfLinesField = "Field";
            public const string UdfLinesLinkTo = "LinkTo";
            public const string UdfLinesEditAdd = "EditAdd";
            public const string UdfLinesEditOk = "EditOk";
            public const string UdfLinesEditFind = "EditFind";
            public const string UdfLinesPassword = "Password";
            public const string UdfLinesLinkedButton = "LinkedButton";
            public const string UdfLinesForeColor = "ForeColor";
            public const string UdfLinesBackColor = "BackColor";
            public const string UdfLinesSupressZeroes = "SuppressZeroes";
            public const string UdfLinesRightJustified = "RightJustified";
            public const string UdfLinesTextStyle = "TextStyle";
            public const string UdfLinesFontSize = "FontSize";
            public const string UdfLinesAffectFormMode = "AffectFormMode";
            public const string UdfLinesValidValues = "ValidValues";
            public const string UdfLinesValOn = "ValOn";
            public const string UdfLinesValOff = "ValOff";
        }

        /// <summary>
        /// Get the configuration from the screen.
        /// </summary>
        /// <param name="eventForm">The instance of the B1Form.</param>
        /// <returns>Returns an Instance of the configuration on the screen</returns>
        private static IptConfiguration GetFormData(B1Form eventForm)
        {
            // Builds the header object from the form's current record. The next two lines replace
            // its line lists with every row of the line data sources.
            var configuration = B1DBDatasource.ObjectGenerator<IptConfiguration>.GetCurrentRecord(eventForm);
            // Assigning here overwrites whatever line lists GetCurrentRecord may have set, so the
            // result always mirrors the rows held in the form.
            configuration.UdfLines = B1DBDatasource.ObjectGenerator<UdfLine>.GetRecords(eventForm);
            configuration.SystemLines = B1DBDatasource.ObjectGenerator<SystemLine>.GetRecords(eventForm);

            return configuration;
        }

        /// <summary>
        /// Set the given configuration to the screen
        /// </summary>
        /// <param name="eventForm">The instance of the B1Form.</param>
        /// <param name="matrixSystemLineUid">The unique identifier of the system line matrix</param>
        /// <param name="matrixUdfLineUid">The unique identifier of the udf line matrix</param>
        /// <param name="iptConfiguration">The given configuration</param>
        private static void SetFormData(B1Form eventForm, string matrixSystemLineUid, string matrixUdfLineUid, IptConfiguration iptConfiguration)
        {
            try
            {
                // Freezing the form wraps all data-source and matrix changes. The finally block
                // undoes it and refreshes the form, even when a step throws.
                eventForm.Freeze();

                // A missing universal function only produces a warning message; the configuration
                // is still loaded into the form with the name unchanged.
                if (!string.IsNullOrEmpty(iptConfiguration.UniversalFunction) && !UniversalFunctionController.ExistUniversalFunction(iptConfiguration.UniversalFunction))
                    Notification.MessageBox(string.Format(Translation.UniversalFunctionDoesNotExist, iptConfiguration.UniversalFunction));
                
                // The header, system-line and UDF-line data are filled first because the later
                // LoadFromDataSource calls copy from these sources into the matrices. Reversing
                // the order would show stale rows.
                eventForm.DBDatasources["@BOY_IPT"].FillFromObject(iptConfiguration);
                var systemLinesDatasource = eventForm.DBDatasources["@BOY_IPT_SYS"];
                // Clear runs before FillFromObjects so that rows from the previously shown record
                // do not remain alongside the new lines. The same applies to the UDF source below.
                systemLinesDatasource.Clear();
                systemLinesDatasource.FillFromObjects(iptConfiguration.SystemLines.Cast<IB1Object>());
                var udfLinesDatasource = eventForm.DBDatasources["@BOY_IPT_UDF"];
                udfLinesDatasource.Clear();
                udfLinesDatasource.FillFromObjects(iptConfiguration.UdfLines.Cast<IB1Object>());
                var systemLinesMatrix = eventForm.Matrixes[matrixSystemLineUid];
                // Pulls the freshly filled system-line rows into the matrix named by
                // matrixSystemLineUid. An unknown UID fails here and ends in the wrapped exception
                // below.
                systemLinesMatrix.LoadFromDataSource();
                // Renumbers the row headers so they follow the newly loaded rows.
                systemLinesMatrix.UpdateRowHeaderNumbers();
                var udfLinesMatrix = eventForm.Matrixes[matrixUdfLineUid];
                udfLinesMatrix.LoadFromDataSource();
                udfLinesMatrix.UpdateRowHeaderNumbers();
                // Forces a garbage collection after the data sources and matrices have been
                // reloaded.
                GC.Collect();
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception that carries only the original
                // message. The original type and stack trace are not attached as an inner
                // exception.
                throw new Exception("Error setting data (" + ex.Message + ")");
            }
            finally
            {
                // UnFreeze and Update run on success and on failure alike, so the form is never
                // left frozen by this method.
                eventForm.UnFreeze();
                eventForm.Update();
            }
        }

        /// <summary>
        ///  Checks if a given file is an Item Placement Tool configuration
        /// </summary>
        /// <param name="path">The path of the file being checked.</param>
        /// <returns>Returns true if it's a Item Placement Tool configuration, otherwise false.</returns>
        public static bool IsItemPlacementTool(string path)
        {
            // Only the presence of the root tag is checked. A file passing this test can still
            // fail in GetXmlData, for example when the SystemLines or UdfLines section is absent.
            XmlDataDocument xmldoc = new XmlDataDocument();
            // With a null resolver, external DTDs and entities referenced by the file are not
            // fetched while loading.
            xmldoc.XmlResolver = null;

            try
            {
                xmldoc.Load(path);
                // The tag may occur at any depth. For example, a document whose root is some other
                // element but that contains BOY_IPT_CONFIG below it still returns true.
                return xmldoc.GetElementsByTagName(XmlStructure.Root).Count != 0;
            }
            catch
            {
                // Every load failure maps to false, including a missing file, a locked file or
                // malformed XML. This lets a folder scan skip such files instead of stopping.
                return false;
            }
        }

        /// <summary>
        /// Reads a given file and returns a IptConfiguration
        /// </summary>
        /// <param name="path">The path of the configuration file</param>
        /// <returns>Returns the configuration set into the xml file</returns>
        public static IptConfiguration GetXmlData(string path)
        {
            // Starts from an empty configuration, so header elements absent from the file keep
            // whatever defaults CreateEmptyConfiguration sets. Lines are appended to its lists.
            IptConfiguration configuration = IptConfiguration.CreateEmptyConfiguration();

            try
            {
                XmlDataDocument xmldoc;

                try
                {
                    xmldoc = new XmlDataDocument();
                    xmldoc.XmlResolver = null;
                    xmldoc.Load(path);
                }
                catch
                {
                    // The inner catch turns any load failure into a message naming the path. The
                    // outer catch then wraps that message again, so the caller sees it inside
                    // "Error parsing XML File (...)".
                    throw new Exception(string.Format("The file {0} is not a valid xml file", path));
                }

                // Same root test as IsItemPlacementTool; repeating it here rejects unrelated XML
                // when this method is called directly, as Import does.
                if (xmldoc.GetElementsByTagName(XmlStructure.Root).Count == 0)
                {
                    throw new Exception("XML File does not appear to be a valid Item Placement Tool configuration");
                }

                // FormType is taken only when exactly one Form element exists. With zero, or with
                // two or more, the empty configuration's value is kept.
                if (xmldoc.GetElementsByTagName(XmlStructure.Form).Count == 1)
                {
                    configuration.FormType = xmldoc.GetElementsByTagName(XmlStructure.Form)[0].InnerText;
                }

                // GetElementsByTagName searches the whole document, and line entries also use
                // Description and Active. The first match in document order is taken. SetXmlData
                // writes the header elements before any line, so its files yield the header value
                // here.
                if (xmldoc.GetElementsByTagName(XmlStructure.Description).Count != 0)
                {
                    configuration.Description = xmldoc.GetElementsByTagName(XmlStructure.Description)[0].InnerText;
                }

                if (xmldoc.GetElementsByTagName(XmlStructure.Category).Count != 0)
                {
                    configuration.Category = xmldoc.GetElementsByTagName(XmlStructure.Category)[0].InnerText;
                }

                if (xmldoc.GetElementsByTagName(XmlStructure.DevelopmentMode).Count != 0)
                {
                    // Flags are stored as "Y" or "N". Any other text, including lowercase "y" or
                    // an empty element, reads as false.
                    configuration.DevelopmentMode = xmldoc.GetElementsByTagName(XmlStructure.DevelopmentMode)[0].InnerText == "Y";
                }

                if (xmldoc.GetElementsByTagName(XmlStructure.UseDescriptionAsFormTitle).Count != 0)
                {
                    configuration.UseDescriptionAsFormTitle = xmldoc.GetElementsByTagName(XmlStructure.UseDescriptionAsFormTitle)[0].InnerText == "Y";
                }

                if (xmldoc.GetElementsByTagName(XmlStructure.FormWidth).Count != 0)
                {
                    var width = xmldoc.GetElementsByTagName(XmlStructure.FormWidth)[0].InnerText;
                    // An empty element becomes 0. For example, "<FormWidth></FormWidth>" gives
                    // Width 0 and "640" gives 640, while non-numeric text such as "640px" makes
                    // Convert.ToInt32 throw, which ends as the parse error.
                    configuration.Width = Convert.ToInt32(width == string.Empty ? "0" : width);
                }

                if (xmldoc.GetElementsByTagName(XmlStructure.FormHeight).Count != 0)
                {
                    var height = xmldoc.GetElementsByTagName(XmlStructure.FormHeight)[0].InnerText;
                    configuration.Height = Convert.ToInt32(height == string.Empty ? "0" : height);
                }

                if (xmldoc.GetElementsByTagName(XmlStructure.Users).Count != 0)
                {
                    configuration.Users = xmldoc.GetElementsByTagName(XmlStructure.Users)[0].InnerText;
                }

                if (xmldoc.GetElementsByTagName(XmlStructure.UniversalFunction).Count != 0)
                {
                    configuration.UniversalFunction = xmldoc.GetElementsByTagName(XmlStructure.UniversalFunction)[0].InnerText;
                }

                if (xmldoc.GetElementsByTagName(XmlStructure.UserSettings).Count != 0)
                {
                    // The stored integer is cast straight to the enum without a range check.
                    // Unlike the width fields there is no empty-text default, so an empty element
                    // throws a FormatException that surfaces as the parse error.
                    configuration.UserSetting = (UserSetting)Convert.ToInt32(xmldoc.GetElementsByTagName(XmlStructure.UserSettings)[0].InnerText);
                }

                if (xmldoc.GetElementsByTagName(XmlStructure.RenderMode).Count != 0)
                {
                    configuration.RenderMode = (RenderMode)Convert.ToInt32(xmldoc.GetElementsByTagName(XmlStructure.RenderMode)[0].InnerText);
                }

                // The header Active shares its tag with the line-level Active. As with
                // Description, the first occurrence in the document is read, which is the header
                // value in files written by SetXmlData.
                if (xmldoc.GetElementsByTagName(XmlStructure.Active).Count != 0)
                {
                    configuration.Active = xmldoc.GetElementsByTagName(XmlStructure.Active)[0].InnerText == "Y";
                }

                // The section is located by tag name and its first match is used. If the file has
                // no SystemLines element, this yields null, the loop below throws, and the failure
                // surfaces as the parse error.
                XmlNode systemLinesNode = xmldoc.GetElementsByTagName(XmlStructure.SystemLines)[0];

                // Each child of the section becomes one SystemLine, whatever the child's name.
                // Fields are matched by name inside the line, so their order in the file does not
                // matter.
                for (int lineIndex = 0; lineIndex < systemLinesNode.ChildNodes.Count; lineIndex++)
                {
                    SystemLine systemLine = SystemLine.CreateEmptySystemLine();
                    XmlNode lineNode = systemLinesNode.ChildNodes[lineIndex];

                    // A field element that appears twice in one line is applied twice, so the
                    // later value wins.
                    for (int fieldIndex = 0; fieldIndex < lineNode.ChildNodes.Count; fieldIndex++)
                    {
                        string value = lineNode.ChildNodes[fieldIndex].InnerText;

                        // Names without a matching case are skipped, so extra or unknown elements
                        // leave the empty line's defaults in place.
                        switch (lineNode.ChildNodes[fieldIndex].Name)
                        {
                            case XmlStructure.SystemLinesActive:
                                systemLine.Active = value == "Y";
                                break;
                            case XmlStructure.SystemLinesItemUid:
                                systemLine.ItemUid = value;
                                break;
                            case XmlStructure.SystemLinesCategory:
                                systemLine.Category = value;
                                break;
                            case XmlStructure.SystemLinesDescription:
                                systemLine.Description = value;
                                break;
                            case XmlStructure.SystemLinesOverrideDescription:
                                systemLine.OverrideDescription = value == "Y";
                                break;
                            case XmlStructure.SystemLinesLeft:
                                systemLine.Left = value;
                                break;
                            case XmlStructure.SystemLinesTop:
                                systemLine.Top = value;
                                break;
                            case XmlStructure.SystemLinesWidth:
                                systemLine.Width = Convert.ToInt32(value == string.Empty ? "0" : value);
                                break;
                            case XmlStructure.SystemLinesHeight:
                                systemLine.Height = Convert.ToInt32(value == string.Empty ? "0" : value);
                                break;
                            case XmlStructure.SystemLinesPanelevel:
                                // Pane levels default to -1 when empty, unlike the other numeric
                                // fields which default to 0. For example, "<Panelevel/>" gives
                                // FromPane -1 and "<Panelevel>2</Panelevel>" gives FromPane 2.
                                systemLine.FromPane = Convert.ToInt32(value == string.Empty ? "-1" : value);
                                break;
                            case XmlStructure.SystemLinesPanelevel2:
                                systemLine.ToPane = Convert.ToInt32(value == string.Empty ? "-1" : value);
                                break;
                            case XmlStructure.SystemLinesHide:
                                systemLine.Hide = value == "Y";
                                break;
                            case XmlStructure.SystemLinesLinkTo:
                                systemLine.LinkTo = value;
                                break;
                            case XmlStructure.SystemLinesForeColor:
                                systemLine.ForeColor = Convert.ToInt32(value == string.Empty ? "0" : value);
                                break;
                            case XmlStructure.SystemLinesBackColor:
                                systemLine.BackColor = Convert.ToInt32(value == string.Empty ? "0" : value);
                                break;
                            case XmlStructure.SystemLinesFontSize:
                                systemLine.FontSize = Convert.ToInt32(value == string.Empty ? "0" : value);
                                break;
                            case XmlStructure.SystemLinesTextStyle:
                                // The stored integer is cast to SAPbouiCOM.BoTextStyle as written
                                // by SetXmlData with (int)TextStyle. An empty value becomes 0.
                                systemLine.TextStyle = (SAPbouiCOM.BoTextStyle)Convert.ToInt32(value == string.Empty ? "0" : value);
                                break;
                            case XmlStructure.SystemLinesRightJustified:
                                systemLine.RightJustified = value == "Y";
                                break;
                            case XmlStructure.SystemLinesSupressZeroes:
                                systemLine.SuppressZeroes = value == "Y";
                                break;
                        }
                    }

                    // Lines are added in file order, which becomes their row order once
                    // SetFormData loads them into the matrix.
                    configuration.SystemLines.Add(systemLine);
                }

                // Same lookup as for system lines; a file without a UdfLines element also fails at
                // this point with the parse error.
                XmlNode udfLinesNode = xmldoc.GetElementsByTagName(XmlStructure.UdfLines)[0];

                for (int lineIndex = 0; lineIndex < udfLinesNode.ChildNodes.Count; lineIndex++)
                {
                    UdfLine udfLine = UdfLine.CreateEmptyUdfLine();
                    XmlNode lineNode = udfLinesNode.ChildNodes[lineIndex];

                    for (int fieldIndex = 0; fieldIndex < lineNode.ChildNodes.Count; fieldIndex++)
                    {
                        string value = lineNode.ChildNodes[fieldIndex].InnerText;

                        switch (lineNode.ChildNodes[fieldIndex].Name)
                        {
                            case XmlStructure.UdfLinesActive:
                                udfLine.Active = value == "Y";
                                break;
                            case XmlStructure.UdfLinesItemUid:
                                udfLine.ItemUid = value;
                                break;
                            case XmlStructure.UdfLinesCategory:
                                udfLine.Category = value;
                                break;
                            case XmlStructure.UdfLinesDescription:
                                udfLine.Description = value;
                                break;
                            case XmlStructure.UdfLinesTable:
                                udfLine.Table = value;
                                break;
                            case XmlStructure.UdfLinesField:
                                udfLine.Field = value;
                                break;
                            case XmlStructure.UdfLinesType:
                                udfLine.Type = value;
                                break;
                            case XmlStructure.UdfLinesLeft:
                                // Unlike SystemLine, whose Left and Top are kept as text, the UDF
                                // line converts its position to integers. Empty text becomes 0 and
                                // non-numeric text throws.
                                udfLine.Left = Convert.ToInt32(value == string.Empty ? "0" : value);
                                break;
                            case XmlStructure.UdfLinesTop:
                                udfLine.Top = Convert.ToInt32(value == string.Empty ? "0" : value);
                                break;
                            case XmlStructure.UdfLinesWidth:
                                udfLine.Width = Convert.ToInt32(value == string.Empty ? "0" : value);
                                break;
                            case XmlStructure.UdfLinesHeight:
                                udfLine.Height = Convert.ToInt32(value == string.Empty ? "0" : value);
                                break;
                            case XmlStructure.UdfLinesPanelevel:
                                udfLine.FromPane = Convert.ToInt32(value == string.Empty ? "-1" : value);
                                break;
                            case XmlStructure.UdfLinesPanelevel2:
                                udfLine.ToPane = Convert.ToInt32(value == string.Empty ? "-1" : value);
                                break;
                            case XmlStructure.UdfLinesLabel:
                                udfLine.Label = value == "Y";
                                break;
                            case XmlStructure.UdfLinesLabelWidht:
                                // The element name here is the LabelWidht constant, so files must
                                // use that exact spelling for the label width to be read.
                                udfLine.LabelWidth = Convert.ToInt32(value == string.Empty ? "0" : value);
                                break;
                            case XmlStructure.UdfLinesLinkTo:
                                udfLine.LinkTo = value;
                                break;
                            case XmlStructure.UdfLinesEditAdd:
                                udfLine.EditAdd = value == "Y";
                                break;
                            case XmlStructure.UdfLinesEditOk:
                                udfLine.EditOk = value == "Y";
                                break;
                            case XmlStructure.UdfLinesEditFind:
                                udfLine.EditFind = value == "Y";
                                break;
                            case XmlStructure.UdfLinesPassword:
                                udfLine.Password = value == "Y";
                                break;
                            case XmlStructure.UdfLinesLinkedButton:
                                udfLine.LinkedButton = value;
                                break;
                            case XmlStructure.UdfLinesValidValues:
                                udfLine.ValidValues = value;
                                break;
                            case XmlStructure.UdfLinesValOff:
                                udfLine.ValOff = value;
                                break;
                            case XmlStructure.UdfLinesValOn:
                                udfLine.ValOn = value;
                                break;
                            case XmlStructure.UdfLinesRightJustified:
                                udfLine.RightJustified = value == "Y";
                                break;
                            case XmlStructure.UdfLinesSupressZeroes:
                                udfLine.SuppressZeroes = value == "Y";
                                break;
                            case XmlStructure.UdfLinesAffectFormMode:
                                udfLine.AffectsFormMode = value == "Y";
                                break;
                            case XmlStructure.UdfLinesForeColor:
                                udfLine.ForeColor = Convert.ToInt32(value == string.Empty ? "0" : value);
                                break;
                            case XmlStructure.UdfLinesBackColor:
                                udfLine.BackColor = Convert.ToInt32(value == string.Empty ? "0" : value);
                                break;
                            case XmlStructure.UdfLinesFontSize:
                                udfLine.FontSize = Convert.ToInt32(value == string.Empty ? "0" : value);
                                break;
                            case XmlStructure.UdfLinesTextStyle:
                                udfLine.TextStyle = (SAPbouiCOM.BoTextStyle)Convert.ToInt32(value == string.Empty ? "0" : value);
                                break;
                        }
                    }

                    // Code is never read from the file, so a parsed configuration carries whatever
                    // Code the empty configuration has. AddUdoObject assigns a fresh code before
                    // saving.
                    configuration.UdfLines.Add(udfLine);
                }

                return configuration;
            }
            catch (Exception ex)
            {
                // The message of any failure above is kept, but the original exception type and
                // stack trace are not passed on as an inner exception.
                throw new Exception("Error parsing XML File (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Writes the given configuration into a xml file
        /// </summary>
        /// <param name="path">The path of the configuration file</param>
        /// <param name="iptConfiguration">The given configuration</param>
        private static void SetXmlData(string path, IptConfiguration iptConfiguration)
        {
            // Uses the system's default ANSI encoding on .NET Framework, and the XML declaration
            // names that encoding. XmlTextWriter opens the path with create mode, so an existing
            // file at the path is overwritten.
            var writer = new XmlTextWriter(path, Encoding.Default) { Formatting = Formatting.Indented };
            writer.WriteStartDocument();
            writer.WriteStartElement(XmlStructure.Root);
            // Header elements are written before any line section. This ordering is what lets
            // GetXmlData's whole-document lookups for Description and Active find the header
            // values first.
            writer.WriteElementString(XmlStructure.Form, iptConfiguration.FormType);
            writer.WriteElementString(XmlStructure.Description, iptConfiguration.Description);
            writer.WriteElementString(XmlStructure.Category, iptConfiguration.Category);
            writer.WriteElementString(XmlStructure.DevelopmentMode, iptConfiguration.DevelopmentMode ? "Y" : "N");
            writer.WriteElementString(XmlStructure.UseDescriptionAsFormTitle, iptConfiguration.UseDescriptionAsFormTitle ? "Y" : "N");
            writer.WriteElementString(XmlStructure.FormWidth, iptConfiguration.Width.ToString());
            writer.WriteElementString(XmlStructure.FormHeight, iptConfiguration.Height.ToString());
            writer.WriteElementString(XmlStructure.Users, iptConfiguration.Users);
            // Enums are written as their integer values and GetXmlData casts them back. For
            // example, an enum member whose value is 2 is stored as "2".
            writer.WriteElementString(XmlStructure.UserSettings, Convert.ToInt32(iptConfiguration.UserSetting).ToString());
            writer.WriteElementString(XmlStructure.UniversalFunction, iptConfiguration.UniversalFunction);
            writer.WriteElementString(XmlStructure.Active, iptConfiguration.Active ? "Y" : "N");
            writer.WriteElementString(XmlStructure.RenderMode, Convert.ToInt32(iptConfiguration.RenderMode).ToString());

            // Each system line becomes one Line element whose child names match the cases in
            // GetXmlData's system-line switch. The child order differs from the reader's case
            // order, which is harmless because matching is by name.
            writer.WriteStartElement(XmlStructure.SystemLines);
            foreach (SystemLine systemLine in iptConfiguration.SystemLines)
            {
                writer.WriteStartElement(XmlStructure.SystemLinesEntry);
                writer.WriteElementString(XmlStructure.SystemLinesActive, systemLine.Active ? "Y" : "N");
                writer.WriteElementString(XmlStructure.SystemLinesItemUid, systemLine.ItemUid);
                writer.WriteElementString(XmlStructure.SystemLinesDescription, systemLine.Description);
                writer.WriteElementString(XmlStructure.SystemLinesCategory, systemLine.Category);
                writer.WriteElementString(XmlStructure.SystemLinesOverrideDescription, systemLine.OverrideDescription ? "Y" : "N");
                writer.WriteElementString(XmlStructure.SystemLinesLeft, systemLine.Left);
                writer.WriteElementString(XmlStructure.SystemLinesTop, systemLine.Top);
                writer.WriteElementString(XmlStructure.SystemLinesWidth, systemLine.Width.ToString());
                writer.WriteElementString(XmlStructure.SystemLinesHeight, systemLine.Height.ToString());
                writer.WriteElementString(XmlStructure.SystemLinesPanelevel, systemLine.FromPane.ToString());
                writer.WriteElementString(XmlStructure.SystemLinesPanelevel2, systemLine.ToPane.ToString());
                writer.WriteElementString(XmlStructure.SystemLinesHide, systemLine.Hide ? "Y" : "N");
                writer.WriteElementString(XmlStructure.SystemLinesLinkTo, systemLine.LinkTo);
                writer.WriteElementString(XmlStructure.SystemLinesForeColor, systemLine.ForeColor.ToString());
                writer.WriteElementString(XmlStructure.SystemLinesBackColor, systemLine.BackColor.ToString());
                writer.WriteElementString(XmlStructure.SystemLinesRightJustified, systemLine.RightJustified ? "Y" : "N");
                writer.WriteElementString(XmlStructure.SystemLinesFontSize, systemLine.FontSize.ToString());
                writer.WriteElementString(XmlStructure.SystemLinesTextStyle, ((int)systemLine.TextStyle).ToString());
                writer.WriteElementString(XmlStructure.SystemLinesSupressZeroes, systemLine.SuppressZeroes ? "Y" : "N");
                writer.WriteEndElement();
            }
            // Closes the SystemLines section. The UdfLines section that follows is left open and
            // closed later by WriteEndDocument.
            writer.WriteEndElement();

            writer.WriteStartElement(XmlStructure.UdfLines);
            foreach (UdfLine udfLine in iptConfiguration.UdfLines)
            {
                writer.WriteStartElement(XmlStructure.UdfLinesEntry);
                writer.WriteElementString(XmlStructure.UdfLinesActive, udfLine.Active ? "Y" : "N");
                writer.WriteElementString(XmlStructure.UdfLinesItemUid, udfLine.ItemUid);
                writer.WriteElementString(XmlStructure.UdfLinesDescription, udfLine.Description);
                writer.WriteElementString(XmlStructure.UdfLinesCategory, udfLine.Category);
                writer.WriteElementString(XmlStructure.UdfLinesTable, udfLine.Table);
                writer.WriteElementString(XmlStructure.UdfLinesType, udfLine.Type);
                writer.WriteElementString(XmlStructure.UdfLinesLeft, udfLine.Left.ToString());
                writer.WriteElementString(XmlStructure.UdfLinesTop, udfLine.Top.ToString());
                writer.WriteElementString(XmlStructure.UdfLinesWidth, udfLine.Width.ToString());
                writer.WriteElementString(XmlStructure.UdfLinesHeight, udfLine.Height.ToString());
                writer.WriteElementString(XmlStructure.UdfLinesPanelevel, udfLine.FromPane.ToString());
                writer.WriteElementString(XmlStructure.UdfLinesPanelevel2, udfLine.ToPane.ToString());
                writer.WriteElementString(XmlStructure.UdfLinesLabel, udfLine.Label ? "Y" : "N");
                writer.WriteElementString(XmlStructure.UdfLinesLabelWidht, udfLine.LabelWidth.ToString());
                writer.WriteElementString(XmlStructure.UdfLinesField, udfLine.Field);
                writer.WriteElementString(XmlStructure.UdfLinesLinkTo, udfLine.LinkTo);
                writer.WriteElementString(XmlStructure.UdfLinesEditAdd, udfLine.EditAdd ? "Y" : "N");
                writer.WriteElementString(XmlStructure.UdfLinesEditOk, udfLine.EditOk ? "Y" : "N");
                writer.WriteElementString(XmlStructure.UdfLinesEditFind, udfLine.EditFind ? "Y" : "N");
                writer.WriteElementString(XmlStructure.UdfLinesPassword, udfLine.Password ? "Y" : "N");
                writer.WriteElementString(XmlStructure.UdfLinesLinkedButton, udfLine.LinkedButton);
                writer.WriteElementString(XmlStructure.UdfLinesForeColor, udfLine.ForeColor.ToString());
                writer.WriteElementString(XmlStructure.UdfLinesBackColor, udfLine.BackColor.ToString());
                writer.WriteElementString(XmlStructure.UdfLinesAffectFormMode, udfLine.AffectsFormMode ? "Y" : "N");
                writer.WriteElementString(XmlStructure.UdfLinesValidValues, udfLine.ValidValues);
                writer.WriteElementString(XmlStructure.UdfLinesValOff, udfLine.ValOff);
                writer.WriteElementString(XmlStructure.UdfLinesValOn, udfLine.ValOn);
                writer.WriteElementString(XmlStructure.UdfLinesTextStyle, ((int)udfLine.TextStyle).ToString());
                writer.WriteElementString(XmlStructure.UdfLinesFontSize, udfLine.FontSize.ToString());
                writer.WriteElementString(XmlStructure.UdfLinesRightJustified, udfLine.RightJustified ? "Y" : "N");
                writer.WriteElementString(XmlStructure.UdfLinesSupressZeroes, udfLine.SuppressZeroes ? "Y" : "N");
                writer.WriteEndElement();
            }

            // WriteEndDocument closes every element still open, here UdfLines and the root
            // element, so no explicit end calls are needed for them.
            writer.WriteEndDocument();
            writer.Flush();
            // Closing releases the file. Until Close runs, the path stays open by this writer.
            writer.Close();
        }

        /// <summary>
        /// Exports the configuration on the screen into a xml file
        /// </summary>
        /// <param name="eventForm">The instance of the B1Form.</param>
        /// <param name="path">The path of the configuration file</param>
        public static void Export(B1Form eventForm, string path)
        {
            // The file reflects whatever is currently in the form's data sources, including
            // unsaved edits, because GetFormData reads them directly.
            var configuration = GetFormData(eventForm);
            SetXmlData(path, configuration);
        }

        /// <summary>
        /// Exports the given configurations into xml files in the given folder
        /// </summary>
        /// <param name="folder">The target folder</param>
        /// <param name="configFormTypes">The configurations to export</param>
        public static void ExportAll(string folder, IEnumerable<IptConfiguration> configFormTypes)
        {
            // Creates the target folder, including missing parent folders, so the export works for
            // a path that does not yet exist.
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            foreach (var configuration in configFormTypes)
            {
                // Builds a name from code, description and form type. For example, Code "5",
                // Description "Sales: Header" and FormType "139" give "ItemPlacementTool - 5 -
                // Sales: Header (139).xml".
                var fileName = string.Format("ItemPlacementTool - {0} - {1} ({2}).xml", configuration.Code, configuration.Description, configuration.FormType);
                // Replaces each character from Path.GetInvalidFileNameChars with an underscore.
                // The example above becomes "ItemPlacementTool - 5 - Sales_ Header (139).xml"
                // because the colon is not allowed in Windows file names.
                fileName = MakeNameFileSafe(fileName);
                // The folder and name are joined with a backslash. If two configurations yield the
                // same file name, the later one overwrites the earlier file.
                SetXmlData(string.Format("{0}\\{1}", folder, fileName), configuration);
            }
        }

        /// <summary>
        /// Adds the given configurations to the database
        /// </summary>
        /// <param name="configurations">The configurations to import</param>
        /// <returns>Returns true if the import was cancelled by the user, otherwise false.</returns>
        public static bool ImportAll(IEnumerable<IptConfiguration> configurations)
        {
            bool cancelled;

            try
            {
                // The flag is checked at the top of each iteration. A cancel therefore stops
                // before the next configuration, while configurations already added remain in the
                // database.
                cancelled = false;

                foreach (var configuration in configurations)
                {
                    // Once the user declines to continue, the remaining configurations are skipped
                    // rather than attempted.
                    if (cancelled)
                    {
                        break;
                    }

                    try
                    {
                        AddUdoObject(configuration);
                    }
                    catch (Exception ex)
                    {
                        // A failed configuration is not added. Answering yes continues with the
                        // next one. Answering no sets the flag so the loop stops, and the method
                        // later returns true.
                        if (!Notification.Prompt(string.Format(Translation.ErrorDuringImportOfIptContinueImport, configuration.Description, ex.Message, Environment.NewLine)))
                        {
                            cancelled = true;
                        }
                    }
                }
            }
            finally
            {
                // Runs even if an exception escapes the loop, for example from the prompt. This
                // keeps the cached configurations and the event filter in step with whatever was
                // added before the failure.
                ConfigurationController.Refresh();
                Addon.SetupEventFilter();
            }

            // True only when the user chose to stop after an error. Individual failures that the
            // user chose to skip still give false.
            return cancelled;
        }

        /// <summary>
        /// Adds the given configuration as a new entry
        /// </summary>
        /// <param name="iptConfiguration">The given configuration</param>
        private static void AddUdoObject(IptConfiguration iptConfiguration)
        {
            // As in SetFormData, a missing universal function triggers only a message. The
            // configuration is still added and keeps the unknown function name.
            if (!string.IsNullOrEmpty(iptConfiguration.UniversalFunction) && !UniversalFunctionController.ExistUniversalFunction(iptConfiguration.UniversalFunction))
                Notification.MessageBox(string.Format(Translation.UniversalFunctionDoesNotExist, iptConfiguration.UniversalFunction));

            // Any code already on the object, including one from an exported file, is replaced
            // with the next code from ConfigurationController. The caller's object is modified in
            // place.
            iptConfiguration.Code = ConfigurationController.GetNextCode();
            B1UserObject.AddUdoEntry(iptConfiguration);
        }

        /// <summary>
        /// Replaces all characters that are not allowed in file names
        /// </summary>
        /// <param name="filename">The file name</param>
        /// <returns>Returns the safe file name</returns>
        private static string MakeNameFileSafe(string filename)
        {
            // Folds over the invalid characters, replacing each one throughout the running string.
            // For example, "a/b:c" becomes "a_b_c". Only single characters are replaced, so names
            // that are valid as file names but reserved by the system are left as they are.
            return Path.GetInvalidFileNameChars().Aggregate(filename, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }

        /// <summary>
        /// Duplicates the configuration on the screen into a new one
        /// </summary>
        /// <param name="eventForm">The instance of the B1Form.</param>
        /// <param name="matrixSystemLineUid">The unique identifier of the system line matrix</param>
        /// <param name="matrixUdfLineUid">The unique identifier of the udf line matrix</param>
        public static void Duplicate(B1Form eventForm, string matrixSystemLineUid, string matrixUdfLineUid)
        {
            // The configuration is captured before SwitchToAdd, so the copy holds the record as it
            // was shown before the mode change. SetFormData then writes it back into the form in
            // add mode.
            var configuration = GetFormData(eventForm);
            // After the switch the same data is filled in as a new, unsaved entry. Any Code field
            // read from the form is written back unchanged by SetFormData.
            eventForm.SwitchToAdd();
            SetFormData(eventForm, matrixSystemLineUid, matrixUdfLineUid, configuration);
        }

        /// <summary>
        /// Imports a configuration file onto the screen
        /// </summary>
        /// <param name="path">The path of the configuration file</param>
        /// <param name="eventForm">The instance of the B1Form.</param>
        /// <param name="matrixSystemLineUid">The unique identifier of the system line matrix</param>
        /// <param name="matrixUdfLineUid">The unique identifier of the udf line matrix</param>
        public static void Import(string path, B1Form eventForm, string matrixSystemLineUid, string matrixUdfLineUid)
        {
            // Parsing finishes before the form is touched. A malformed file therefore throws here
            // and leaves the form unchanged, while a failure inside SetFormData occurs after
            // freezing and is wrapped there.
            var configuration = GetXmlData(path);
            SetFormData(eventForm, matrixSystemLineUid, matrixUdfLineUid, configuration);
        }

        /// <summary>
        /// Reads all configuration files of the given folder
        /// </summary>
        /// <param name="folderPath">The folder to read</param>
        /// <returns>Returns the configurations found in the folder</returns>
        public static List<IptConfiguration> GetConfigurationsFromFolder(string folderPath)
        {
            // Only files directly in the folder are scanned, not subfolders. Each candidate file
            // is loaded twice, once by the check and once by the parse. ToList forces every parse
            // immediately, so a single file that passes the root check but fails to parse makes
            // the whole call throw.
            return Directory.GetFiles(folderPath).Where(IsItemPlacementTool).Select(GetXmlData).ToList();
        }
    }
}
