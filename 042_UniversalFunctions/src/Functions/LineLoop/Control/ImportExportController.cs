/*
 * Converts a line-loop configuration between four forms: the header data source of an SBO form
 * with its two line tables (@BOY_41_FUNC_L04 holds one SQL-condition action per row,
 * @BOY_41_FUNC_L05 one final result per row), an XML element tree, and a DI user-defined object.
 * GetFormData and SetFormData read and write the form, GetXmlData and SetXmlData read and write
 * XML using the tag names kept in XmlStructure, and AddUdoObject copies a configuration into a
 * UDO. Each reader starts from ConfigurationLineLoop.CreateEmptyInstance, so a value that is
 * absent keeps that instance's default. Enums travel as integers, and the readers treat only an
 * exact "Y" as a true flag. The action and final-result lists keep their order, so item i lines up
 * with row or entry i.
 */
using System;
using System.Xml;
using SBO.UI;
using SBO.UI.FormItems;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.LineLoop.Control
{
    public static class ImportExportController
    {
        /// <summary>
        /// Fills a fresh configuration from the header data source, then appends one action per row
        /// of the L04 line table and one final result per row of L05, in row order. A line table
        /// with no rows leaves its list empty.
        /// </summary>
        public static ConfigurationLineLoop GetFormData(B1Form eventForm, B1DBDatasource dbds)
        {
            var lineLoop = ConfigurationLineLoop.CreateEmptyInstance();
            // The integer column is cast straight to the enum, so a stored number that matches no
            // member still yields an enum value carrying that number.
            lineLoop.ConditionType = (ConfigurationLineLoopConditionType)dbds.GetValueAsInteger("U_BOY_LL_CT");
            // Only the exact string "Y" gives true; "N", an empty field or any other text gives
            // false.
            lineLoop.IgnoreLastLine = dbds.GetValueAsString("U_BOY_LL_ILL") == "Y";
            lineLoop.IgnoreTextLinesAndSubTotals = dbds.GetValueAsString("U_BOY_LL_ITLST") == "Y";
            lineLoop.Direction = (ConfigurationLineLoopDirection)dbds.GetValueAsInteger("U_BOY_LL_DIR");
            lineLoop.LineItemUid = dbds.GetValueAsString("U_BOY_LL_IUID");
            lineLoop.NoCondition.LineLoopAction.FinalResult.Type = (ConfigurationLineLoopActionFinalResultType)dbds.GetValueAsInteger("U_BOY_LL_NCFRT");
            lineLoop.NoCondition.LineLoopAction.FinalResult.Value = dbds.GetValueAsString("U_BOY_LL_NCFRV");
            lineLoop.NoCondition.LineLoopAction.UniversalFunctions.FirstPassUniversalFunction = dbds.GetValueAsString("U_BOY_LL_NCFPUF");
            lineLoop.NoCondition.LineLoopAction.UniversalFunctions.LinePassUniversalFunction = dbds.GetValueAsString("U_BOY_LL_NCLUF");
            lineLoop.SqlCondition.Sql = dbds.GetValueAsString("U_BOY_LL_SCSQL");
            lineLoop.FreezeDuringLineLoop = dbds.GetValueAsString("U_BOY_LL_FDLL") == "Y";
            // This is the same table SetFormData clears and refills, and AddUdoObject reaches it
            // as the UDO child "BOY_41_FUNC_L04" without the leading "@".
            var dbdsLine = eventForm.DBDatasources["@BOY_41_FUNC_L04"];
            for (int i = 0; i < dbdsLine.Size; i++)
            {
                var lineLoopAction = ConfigurationLineLoopAction.CreateEmptyInstance();
                // Every column is read at row i, so each new action takes the values of that one
                // row only.
                lineLoopAction.BreakLoop = dbdsLine.GetValueAsString("U_BOY_LL_BL", i) == "Y";
                lineLoopAction.FinalResult.Type = (ConfigurationLineLoopActionFinalResultType)dbdsLine.GetValueAsInteger("U_BOY_LL_FRT", i);
                lineLoopAction.FinalResult.Value = dbdsLine.GetValueAsString("U_BOY_LL_FRV", i);
                lineLoopAction.UniversalFunctions.FirstPassUniversalFunction = dbdsLine.GetValueAsString("U_BOY_LL_FPUF", i);
                lineLoopAction.UniversalFunctions.LinePassUniversalFunction = dbdsLine.GetValueAsString("U_BOY_LL_LUF", i);
                lineLoopAction.Result = dbdsLine.GetValueAsString("U_BOY_LL_RES", i);
                lineLoop.SqlCondition.LineActions.Add(lineLoopAction);
            }
            // The L05 table holds one final result per row; its columns are read by name, so their
            // order in the table does not matter.
            dbdsLine = eventForm.DBDatasources["@BOY_41_FUNC_L05"];
            for (int i = 0; i < dbdsLine.Size; i++)
            {
                var lineLoopFinalResult = ConfigurationLineLoopFinalResult.CreateEmptyInstance();
                lineLoopFinalResult.ConditionCompareType = (ConfigurationLineLoopFinalResultCompareType)dbdsLine.GetValueAsInteger("U_BOY_LL_FRCT", i);
                lineLoopFinalResult.ConditionCompareValue = dbdsLine.GetValueAsString("U_BOY_LL_FRCCV", i);
                lineLoopFinalResult.Condition = (ConfigurationLineLoopFinalResultCondition)dbdsLine.GetValueAsInteger("U_BOY_LL_FRC", i);
                lineLoopFinalResult.UniversalFunctionToExecute = dbdsLine.GetValueAsString("U_BOY_LL_FRUF", i);
                lineLoopFinalResult.ConditionCompareValueType = (ConfigurationLineLoopFinalResultCompareValueType)dbdsLine.GetValueAsInteger("U_BOY_LL_FRCVT", i);
                lineLoop.FinalResults.Add(lineLoopFinalResult);
            }
            return lineLoop;
        }

        /// <summary>
        /// Writes the configuration back into the form: header fields go into dbds, then each line
        /// table is emptied and rebuilt with one row per list item. Only after both tables are
        /// filled are the two matrices, named by the UIDs passed in, reloaded. They are reloaded
        /// last because they take their rows from these data sources.
        /// </summary>
        public static void SetFormData(B1Form eventForm, B1DBDatasource dbds, string matrixLineLoopSqlUid, string matrixLineLoopFinalResultUid, ConfigurationLineLoop lineLoop)
        {
            dbds.SetValue("U_BOY_LL_CT", Convert.ToInt32(lineLoop.ConditionType));
            // Flags are handed to SetValue as bool, while GetFormData reads these columns back
            // expecting "Y" for true.
            dbds.SetValue("U_BOY_LL_ILL",  lineLoop.IgnoreLastLine);
            dbds.SetValue("U_BOY_LL_ITLST", lineLoop.IgnoreTextLinesAndSubTotals);
            dbds.SetValue("U_BOY_LL_DIR", Convert.ToInt32(lineLoop.Direction));
            dbds.SetValue("U_BOY_LL_IUID", lineLoop.LineItemUid);
            dbds.SetValue("U_BOY_LL_NCFRT", Convert.ToInt32(lineLoop.NoCondition.LineLoopAction.FinalResult.Type));
            dbds.SetValue("U_BOY_LL_NCFRV", lineLoop.NoCondition.LineLoopAction.FinalResult.Value);
            dbds.SetValue("U_BOY_LL_NCFPUF", lineLoop.NoCondition.LineLoopAction.UniversalFunctions.FirstPassUniversalFunction);
            dbds.SetValue("U_BOY_LL_NCLUF", lineLoop.NoCondition.LineLoopAction.UniversalFunctions.LinePassUniversalFunction);
            dbds.SetValue("U_BOY_LL_SCSQL", lineLoop.SqlCondition.Sql);
            dbds.SetValue("U_BOY_LL_FDLL", lineLoop.FreezeDuringLineLoop);
            var dbdsLine = eventForm.DBDatasources["@BOY_41_FUNC_L04"];
            // Clearing first means the table holds only the rows inserted below. For example,
            // replacing a 5-action list with a 2-action list leaves just rows 0 and 1.
            dbdsLine.Clear();
            for (int i = 0; i < lineLoop.SqlCondition.LineActions.Count; i++)
            {
                // The row is inserted at index i before its columns are set at the same index, so
                // row i mirrors LineActions[i].
                dbdsLine.InsertRecord(i);
                var lineLoopAction = lineLoop.SqlCondition.LineActions[i];
                dbdsLine.SetValue("U_BOY_LL_BL", i, lineLoopAction.BreakLoop);
                dbdsLine.SetValue("U_BOY_LL_FRT", i, Convert.ToInt32(lineLoopAction.FinalResult.Type));
                dbdsLine.SetValue("U_BOY_LL_FRV", i, lineLoopAction.FinalResult.Value);
                dbdsLine.SetValue("U_BOY_LL_FPUF", i, lineLoopAction.UniversalFunctions.FirstPassUniversalFunction);
                dbdsLine.SetValue("U_BOY_LL_LUF", i, lineLoopAction.UniversalFunctions.LinePassUniversalFunction);
                dbdsLine.SetValue("U_BOY_LL_RES", i, lineLoopAction.Result);
            }
            dbdsLine = eventForm.DBDatasources["@BOY_41_FUNC_L05"];
            dbdsLine.Clear();
            for (int i = 0; i < lineLoop.FinalResults.Count; i++)
            {
                dbdsLine.InsertRecord(i);
                var lineLoopFinalResult = lineLoop.FinalResults[i];
                dbdsLine.SetValue("U_BOY_LL_FRCT", i, Convert.ToInt32(lineLoopFinalResult.ConditionCompareType));
                // Columns are written in a different order than GetFormData reads them, which has
                // no effect because each is addressed by name.
                dbdsLine.SetValue("U_BOY_LL_FRCVT", i, Convert.ToInt32(lineLoopFinalResult.ConditionCompareValueType));
                dbdsLine.SetValue("U_BOY_LL_FRC", i, Convert.ToInt32(lineLoopFinalResult.Condition));
                dbdsLine.SetValue("U_BOY_LL_FRCCV", i, lineLoopFinalResult.ConditionCompareValue);
                dbdsLine.SetValue("U_BOY_LL_FRUF", i, lineLoopFinalResult.UniversalFunctionToExecute);
            }
            // Each matrix is reloaded from its data source, and its row headers are then
            // renumbered with the Load reason.
            var matrix = eventForm.Matrixes[matrixLineLoopSqlUid];
            matrix.LoadFromDataSource();
            matrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Load);
            matrix = eventForm.Matrixes[matrixLineLoopFinalResultUid];
            matrix.LoadFromDataSource();
            matrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Load);
        }

        /// <summary>
        /// Parses the first "LineLoop" element of the document by walking its direct children and
        /// matching each by element name. Unknown names are skipped, and missing ones keep the
        /// empty instance's defaults. With no such element, the empty instance is returned
        /// unchanged.
        /// </summary>
        public static ConfigurationLineLoop GetXmlData(XmlDataDocument dd)
        {
            var lineLoop = ConfigurationLineLoop.CreateEmptyInstance();
            // GetElementsByTagName searches the whole document, so if several LineLoop elements
            // exist, only the first is read.
            var lineLoopNodeList = dd.GetElementsByTagName(XmlStructure.Uid);
            if (lineLoopNodeList.Count > 0)
            {
                for (var i = 0; i < lineLoopNodeList[0].ChildNodes.Count; i++)
                {
                    // InnerText is the child's concatenated text, so an element such as
                    // <LineLoopDirection>1</LineLoopDirection> yields "1".
                    string tempValue = lineLoopNodeList[0].ChildNodes[i].InnerText;
                    XmlNodeList lineLoopXmlNodeList;
                    int j;
                    ConfigurationLineLoopAction lineLoopAction;
                    XmlNode lineLoopXmlNode;
                    int k;
                    XmlNodeList lineLoopXmlNodeListX;
                    int m;
                    ConfigurationLineLoopFinalResult lineLoopFinalResult;
                    XmlNode lineLoopXmlNodeX;
                    int n;
                    string tempValueName = lineLoopNodeList[0].ChildNodes[i].Name;
                    switch (tempValueName)
                    {
                        case XmlStructure.ConditionType:
                            // Convert.ToInt32 throws FormatException on empty or non-numeric text,
                            // and nothing in this method catches it, so a blank type element ends
                            // the import with that exception.
                            lineLoop.ConditionType = (ConfigurationLineLoopConditionType)Convert.ToInt32(tempValue);
                            break;
                        case XmlStructure.IgnoreLastLine:
                            lineLoop.IgnoreLastLine = tempValue == "Y";
                            break;
                        case XmlStructure.IgnoreTextLinesAndSubTotal:
                            lineLoop.IgnoreTextLinesAndSubTotals = tempValue == "Y";
                            break;
                        case XmlStructure.Direction:
                            lineLoop.Direction = (ConfigurationLineLoopDirection)Convert.ToInt32(tempValue);
                            break;
                        case XmlStructure.LineItemUid:
                            lineLoop.LineItemUid = tempValue;
                            break;
                        case XmlStructure.NoConditionFinalResultType:
                            lineLoop.NoCondition.LineLoopAction.FinalResult.Type = (ConfigurationLineLoopActionFinalResultType)Convert.ToInt32(tempValue);
                            break;
                        case XmlStructure.NoConditionFinalResultValue:
                            lineLoop.NoCondition.LineLoopAction.FinalResult.Value = tempValue;
                            break;
                        case XmlStructure.NoConditionFirstPassUf:
                            lineLoop.NoCondition.LineLoopAction.UniversalFunctions.FirstPassUniversalFunction = tempValue;
                            break;
                        case XmlStructure.NoConditionLinePassUf:
                            lineLoop.NoCondition.LineLoopAction.UniversalFunctions.LinePassUniversalFunction = tempValue;
                            break;
                        case XmlStructure.SqlConditionSql:
                            lineLoop.SqlCondition.Sql = tempValue;
                            break;
                        case XmlStructure.FreezeDuringLoop:
                            lineLoop.FreezeDuringLineLoop = tempValue == "Y";
                            break;
                        case XmlStructure.SqlConditionLines:
                            // Entries are searched for across the whole document by tag name
                            // rather than under the current child. Every
                            // LineLoopSqlConditionLinesEntry in the document therefore becomes an
                            // action, in document order.
                            lineLoopXmlNodeList = dd.GetElementsByTagName(XmlStructure.SqlConditionLinesEntry);
                            for (j = 0; j < lineLoopXmlNodeList.Count; j++)
                            {
                                lineLoopAction = ConfigurationLineLoopAction.CreateEmptyInstance();
                                lineLoopXmlNode = lineLoopXmlNodeList[j];
                                // An entry's children are matched by name in any order; an entry
                                // that lacks a child keeps the default for that field.
                                for (k = 0; k < lineLoopXmlNode.ChildNodes.Count; k++)
                                {
                                    switch (lineLoopXmlNode.ChildNodes[k].Name)
                                    {
                                        case XmlStructure.SqlConditionLinesBreakLoop:
                                            lineLoopAction.BreakLoop = lineLoopXmlNode.ChildNodes[k].InnerText == "Y";
                                            break;
                                        case XmlStructure.SqlConditionLinesFinalResultType:
                                            lineLoopAction.FinalResult.Type = (ConfigurationLineLoopActionFinalResultType)Convert.ToInt32(lineLoopXmlNode.ChildNodes[k].InnerText);
                                            break;
                                        case XmlStructure.SqlConditionLinesFinalResultValue:
                                            lineLoopAction.FinalResult.Value = lineLoopXmlNode.ChildNodes[k].InnerText;
                                            break;
                                        case XmlStructure.SqlConditionLinesFirstPassUf:
                                            lineLoopAction.UniversalFunctions.FirstPassUniversalFunction = lineLoopXmlNode.ChildNodes[k].InnerText;
                                            break;
                                        case XmlStructure.SqlConditionLinesLinePassUf:
                                            lineLoopAction.UniversalFunctions.LinePassUniversalFunction = lineLoopXmlNode.ChildNodes[k].InnerText;
                                            break;
                                        case XmlStructure.SqlConditionLinesResult:
                                            lineLoopAction.Result = lineLoopXmlNode.ChildNodes[k].InnerText;
                                            break;
                                    }
                                }
                                // The action is added even when none of its children matched,
                                // which gives an action with all defaults.
                                lineLoop.SqlCondition.LineActions.Add(lineLoopAction);
                            }
                            break;
                        case XmlStructure.FinalResultLines:
                            // This follows the same pattern as the SQL-condition lines: every
                            // LineLoopFinalResultLinesEntry in the document becomes a final
                            // result, in document order.
                            lineLoopXmlNodeListX = dd.GetElementsByTagName(XmlStructure.FinalResultLinesEntry);
                            for (m = 0; m < lineLoopXmlNodeListX.Count; m++)
                            {
                                lineLoopFinalResult = ConfigurationLineLoopFinalResult.CreateEmptyInstance();
                                lineLoopXmlNodeX = lineLoopXmlNodeListX[m];
                                for (n = 0; n < lineLoopXmlNodeX.ChildNodes.Count; n++)
                                {
                                    switch (lineLoopXmlNodeX.ChildNodes[n].Name)
                                    {
                                        case XmlStructure.FinalResultLinesCompareType:
                                            lineLoopFinalResult.ConditionCompareType = (ConfigurationLineLoopFinalResultCompareType)Convert.ToInt32(lineLoopXmlNodeX.ChildNodes[n].InnerText);
                                            break;
                                        case XmlStructure.FinalResultLinesCompareValue:
                                            lineLoopFinalResult.ConditionCompareValue = lineLoopXmlNodeX.ChildNodes[n].InnerText;
                                            break;
                                        case XmlStructure.FinalResultLinesCompareValueType:
                                            lineLoopFinalResult.ConditionCompareValueType = (ConfigurationLineLoopFinalResultCompareValueType)Convert.ToInt32(lineLoopXmlNodeX.ChildNodes[n].InnerText);
                                            break;
                                        case XmlStructure.FinalResultLinesCondition:
                                            lineLoopFinalResult.Condition = (ConfigurationLineLoopFinalResultCondition)Convert.ToInt32(lineLoopXmlNodeX.ChildNodes[n].InnerText);
                                            break;
                                        case XmlStructure.FinalResultLinesUniversalFunction:
                                            lineLoopFinalResult.UniversalFunctionToExecute = lineLoopXmlNodeX.ChildNodes[n].InnerText;
                                            break;
                                    }
                                }
                                lineLoop.FinalResults.Add(lineLoopFinalResult);
                            }
                            break;
                    }
                }
            }
            return lineLoop;
        }

        /// <summary>
        /// Writes the configuration as one LineLoop element into a writer the caller owns. Scalar
        /// children come first, then a SqlConditionLines wrapper with one entry per action, then a
        /// FinalResultLines wrapper with one entry per final result. Every start element here is
        /// matched by an end element, so the caller's document stays balanced. Tag names and value
        /// encodings are the ones GetXmlData parses.
        /// </summary>
        public static void SetXmlData(XmlTextWriter tw, ConfigurationLineLoop lineLoop)
        {
            tw.WriteStartElement(XmlStructure.Uid);
            // Enums are written as their integer value in text, so a member with value 2 becomes
            // "2", which GetXmlData turns back with Convert.ToInt32.
            tw.WriteElementString(XmlStructure.ConditionType, Convert.ToInt32(lineLoop.ConditionType).ToString());
            // Flags become "Y" or "N", and GetXmlData treats only "Y" as true.
            tw.WriteElementString(XmlStructure.IgnoreLastLine, lineLoop.IgnoreLastLine ? "Y" : "N");
            tw.WriteElementString(XmlStructure.IgnoreTextLinesAndSubTotal, lineLoop.IgnoreTextLinesAndSubTotals ? "Y" : "N");
            tw.WriteElementString(XmlStructure.Direction, Convert.ToInt32(lineLoop.Direction).ToString());
            tw.WriteElementString(XmlStructure.LineItemUid, lineLoop.LineItemUid);
            tw.WriteElementString(XmlStructure.NoConditionFinalResultType, Convert.ToInt32(lineLoop.NoCondition.LineLoopAction.FinalResult.Type).ToString());
            tw.WriteElementString(XmlStructure.NoConditionFinalResultValue, lineLoop.NoCondition.LineLoopAction.FinalResult.Value);
            tw.WriteElementString(XmlStructure.NoConditionFirstPassUf, lineLoop.NoCondition.LineLoopAction.UniversalFunctions.FirstPassUniversalFunction);
            tw.WriteElementString(XmlStructure.NoConditionLinePassUf, lineLoop.NoCondition.LineLoopAction.UniversalFunctions.LinePassUniversalFunction);
            tw.WriteElementString(XmlStructure.SqlConditionSql, lineLoop.SqlCondition.Sql);
            tw.WriteElementString(XmlStructure.FreezeDuringLoop, lineLoop.FreezeDuringLineLoop ? "Y" : "N");
            tw.WriteStartElement(XmlStructure.SqlConditionLines);
            foreach (var lineLoopAction in lineLoop.SqlCondition.LineActions)
            {
                tw.WriteStartElement(XmlStructure.SqlConditionLinesEntry);
                tw.WriteElementString(XmlStructure.SqlConditionLinesBreakLoop, lineLoopAction.BreakLoop ? "Y" : "N");
                tw.WriteElementString(XmlStructure.SqlConditionLinesFinalResultType, Convert.ToInt32(lineLoopAction.FinalResult.Type).ToString());
                tw.WriteElementString(XmlStructure.SqlConditionLinesFinalResultValue, lineLoopAction.FinalResult.Value);
                tw.WriteElementString(XmlStructure.SqlConditionLinesFirstPassUf, lineLoopAction.UniversalFunctions.FirstPassUniversalFunction);
                tw.WriteElementString(XmlStructure.SqlConditionLinesLinePassUf, lineLoopAction.UniversalFunctions.LinePassUniversalFunction);
                tw.WriteElementString(XmlStructure.SqlConditionLinesResult, lineLoopAction.Result);
                // Closing this entry before the next one opens keeps the entries as siblings under
                // the wrapper.
                tw.WriteEndElement();
            }
            // Closes the SqlConditionLines wrapper.
            tw.WriteEndElement();
            tw.WriteStartElement(XmlStructure.FinalResultLines);
            foreach (var lineLoopFinalResult in lineLoop.FinalResults)
            {
                tw.WriteStartElement(XmlStructure.FinalResultLinesEntry);
                tw.WriteElementString(XmlStructure.FinalResultLinesCompareType, Convert.ToInt32(lineLoopFinalResult.ConditionCompareType).ToString());
                tw.WriteElementString(XmlStructure.FinalResultLinesCompareValue, lineLoopFinalResult.ConditionCompareValue);
                tw.WriteElementString(XmlStructure.FinalResultLinesCompareValueType, Convert.ToInt32(lineLoopFinalResult.ConditionCompareValueType).ToString());
                tw.WriteElementString(XmlStructure.FinalResultLinesCondition, Convert.ToInt32(lineLoopFinalResult.Condition).ToString());
                tw.WriteElementString(XmlStructure.FinalResultLinesUniversalFunction, lineLoopFinalResult.UniversalFunctionToExecute);
                tw.WriteEndElement();
            }
            tw.WriteEndElement();
            // This last end element closes the LineLoop element opened at the top.
            tw.WriteEndElement();
        }

        /// <summary>
        /// Copies the line-loop part of a configuration into a DI user-defined object. Header
        /// fields are set by column name, then one child line is added per action in
        /// BOY_41_FUNC_L04 and one per final result in BOY_41_FUNC_L05, in list order. The method
        /// only adds lines and removes none itself. Enums are stored as integers and flags as
        /// "Y"/"N", the column encoding that GetFormData reads.
        /// </summary>
        public static void AddUdoObject(SBO.DI.B1UserObjectMasterData udo, Configuration configuration)
        {
            udo["U_BOY_LL_CT"].ValueAsInteger = Convert.ToInt32(configuration.LineLoop.ConditionType);
            udo["U_BOY_LL_DIR"].ValueAsInteger = Convert.ToInt32(configuration.LineLoop.Direction);
            udo["U_BOY_LL_ILL"].ValueAsString = configuration.LineLoop.IgnoreLastLine ? "Y" : "N";
            udo["U_BOY_LL_ITLST"].ValueAsString = configuration.LineLoop.IgnoreTextLinesAndSubTotals ? "Y" : "N";
            udo["U_BOY_LL_IUID"].ValueAsString = configuration.LineLoop.LineItemUid;
            udo["U_BOY_LL_NCFRT"].ValueAsInteger = Convert.ToInt32(configuration.LineLoop.NoCondition.LineLoopAction.FinalResult.Type);
            udo["U_BOY_LL_NCFRV"].ValueAsString = configuration.LineLoop.NoCondition.LineLoopAction.FinalResult.Value;
            udo["U_BOY_LL_NCFPUF"].ValueAsString = configuration.LineLoop.NoCondition.LineLoopAction.UniversalFunctions.FirstPassUniversalFunction;
            udo["U_BOY_LL_NCLUF"].ValueAsString = configuration.LineLoop.NoCondition.LineLoopAction.UniversalFunctions.LinePassUniversalFunction;
            udo["U_BOY_LL_SCSQL"].ValueAsString = configuration.LineLoop.SqlCondition.Sql;
            udo["U_BOY_LL_FDLL"].ValueAsString = configuration.LineLoop.FreezeDuringLineLoop ? "Y" : "N";
            // Child names match the form's line tables without the leading "@".
            var udoChild = udo.Childs["BOY_41_FUNC_L04"];
            foreach (var lineLoopAction in configuration.LineLoop.SqlCondition.LineActions)
            {
                // A fresh line is taken for each list item, and all of its columns are set before
                // the next Add.
                var udoLine = udoChild.Lines.Add();
                udoLine["U_BOY_LL_BL"].ValueAsString = lineLoopAction.BreakLoop ? "Y" : "N";
                udoLine["U_BOY_LL_FRT"].ValueAsInteger = Convert.ToInt32(lineLoopAction.FinalResult.Type);
                udoLine["U_BOY_LL_FRV"].ValueAsString = lineLoopAction.FinalResult.Value;
                udoLine["U_BOY_LL_FPUF"].ValueAsString = lineLoopAction.UniversalFunctions.FirstPassUniversalFunction;
                udoLine["U_BOY_LL_LUF"].ValueAsString = lineLoopAction.UniversalFunctions.LinePassUniversalFunction;
                udoLine["U_BOY_LL_RES"].ValueAsString = lineLoopAction.Result;
            }
            udoChild = udo.Childs["BOY_41_FUNC_L05"];
            foreach (var finalResult in configuration.LineLoop.FinalResults)
            {
                var udoLine = udoChild.Lines.Add();
                udoLine["U_BOY_LL_FRCT"].ValueAsInteger = Convert.ToInt32(finalResult.ConditionCompareType);
                udoLine["U_BOY_LL_FRCVT"].ValueAsInteger = Convert.ToInt32(finalResult.ConditionCompareValueType);
                udoLine["U_BOY_LL_FRC"].ValueAsInteger = Convert.ToInt32(finalResult.Condition);
                udoLine["U_BOY_LL_FRCCV"].ValueAsString = finalResult.ConditionCompareValue;
                udoLine["U_BOY_LL_FRUF"].ValueAsString = finalResult.UniversalFunctionToExecute;
            }
        }

        #region Nested type: XmlStructure

        /// <summary>
        /// Holds the XML element names shared by SetXmlData and GetXmlData. GetXmlData matches them
        /// by exact, case-sensitive name, so changing any value, including its spelling, stops
        /// previously exported files from filling that field.
        /// </summary>
        private                                             struct XmlStructure
        {
            /// <summary>
            /// Name of the element that wraps the whole line-loop configuration.
            /// </summary>
            public const string Uid = "LineLoop";
            public const string LineItemUid = "LineLoopLineItemUid";
            public const string IgnoreLastLine = "LineLoopIgnorLastLine";
            public const string IgnoreTextLinesAndSubTotal = "LineLoopIgnorTextLineAndSubTotal";
            public const string Direction = "LineLoopDirection";
            public const string ConditionType = "LineLoopConditionType";
            public const string FreezeDuringLoop = "LineLoopConditionFreezeDurning";
            public const string NoConditionFirstPassUf = "LineLoopNoConditionFirstPassUf";
            public const string NoConditionLinePassUf = "LineLoopNoConditionLinePassUf";
            public const string NoConditionFinalResultValue = "LineLoopNoConditionFinalResultValue";
            public const string NoConditionFinalResultType = "LineLoopNoConditionFinalResultType";
            public const string SqlConditionSql = "LineLoopSqlConditionSql";
            public const string SqlConditionLines = "LineLoopSqlConditionLines";
            /// <summary>
            /// GetXmlData finds entry names anywhere in the document, so these tags must not be
            /// reused elsewhere in the same document.
            /// </summary>
            public const string SqlConditionLinesEntry = "LineLoopSqlConditionLinesEntry";
            public const string SqlConditionLinesResult = "LineLoopSqlConditionLinesResult";
            public const string SqlConditionLinesFirstPassUf = "LineLoopSqlConditionLinesFirstPassUf";
            public const string SqlConditionLinesLinePassUf = "LineLoopSqlConditionLinesLinePassUf";
            public const string SqlConditionLinesFinalResultValue = "LineLoopSqlConditionLinesFinalResultValue";
            public const string SqlConditionLinesFinalResultType = "LineLoopSqlConditionLinesFinalResultType";
            public const string SqlConditionLinesBreakLoop = "LineLoopSqlConditionLinesBreakLoop";
            public const string FinalResultLines = "LineLoopFinalResultLines";
            public const string FinalResultLinesEntry = "LineLoopFinalResultLinesEntry";
            public const string FinalResultLinesCondition = "LineLoopFinalResultLinesCondition";
            public const string FinalResultLinesCompareValueType = "LineLoopFinalResultLinesValueType";
            public const string FinalResultLinesCompareType = "LineLoopFinalResultLinesCompareType";
            public const string FinalResultLinesCompareValue = "LineLoopFinalResultLinesCompareValue";
            public const string FinalResultLinesUniversalFunction = "LineLoopFinalResultLinesUniversalFunction";
        }

        #endregion
    }
}
