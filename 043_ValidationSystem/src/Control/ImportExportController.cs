/*
 * Moves validation configurations between the configuration form's database data sources, XML
 * files on disk and the UDO layer. Export reads the form with GetFormData and writes a file with
 * SetXmlData, while Import parses a file with GetXmlData and pushes it into the form with
 * SetFormData. Duplicate runs the same form read and write around a switch to add mode. ExportAll
 * and GetConfigurationsFromFolder work on whole folders, and ImportAll adds each configuration
 * through UdoController and then refreshes the configuration list and event filter. The
 * XmlStructure names and the U_BOY_ field codes are each used by a matching reader and writer, so
 * both sides of a pair must change together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using SBO.UI;
using SBO.UI.FormItems;
using UniversalFunctions.Control;
using ValidationSystem.LRF;
using ValidationSystem.Model;
using ValidationSystem.Control;

namespace ValidationSystem.Control {
  /// <summary>
  /// Holds no fields, so its methods share no state and can be called in any order; they are
  /// coupled only through the matching element names and field codes used by each read and write
  /// pair.
  /// </summary>
  public static class ImportExportController {
    #region Support Fields

    /// <summary>
    /// Element names used by both SetXmlData and GetXmlData; changing a value changes the file
    /// format, and files written with the old name would have that element silently skipped by the
    /// reader's default case.
    /// </summary>
    private struct XmlStructure {
      public const string Root = "BOY_B1_VALIDATION_SYSTEM";
      public const string Name = "Name";
      public const string Sort = "Sort";
      public const string Users = "Users";
      public const string UserSetting = "UserSetting";
      public const string Comments = "Comments";
      public const string Category = "Category";
      public const string TriggerFormType = "TriggerFormType";
      public const string TriggerItem = "TriggerItem";
      public const string TriggerColumn = "TriggerColumn";
      public const string TriggerRow = "TriggerRow";
      public const string TriggerFormMode = "TriggerFormMode";
      public const string TriggerEvent = "TriggerEvent";
      public const string TriggerBeforeAction = "TriggerBeforeAction";
      public const string TriggerActionSucess = "TriggerActionSucess";
      public const string TriggerItemChanged = "TriggerItemChanged";
      public const string TriggerInnerEvent = "TriggerInnerEvent";
      public const string TriggerBubbleEvent = "TriggerBubbleEvent";
      public const string TriggerCharPressed = "TriggerCharPressed";
      public const string TriggerCharPressedModifier = "TriggerCharPressedModifier";
      public const string TriggerMenuUid = "TriggerMenuUid";
      public const string Active = "Active";
      public const string ConditionType = "ConditionType";
      public const string ConditionNoConditionUniversalFunction = "ConditionNoConditionUniversalFunction";
      public const string ConditionSimpleItem = "ConditionSimpleItem";
      public const string ConditionSimpleColumn = "ConditionSimpleColumn";
      public const string ConditionSimpleCompareType = "ConditionSimpleCompareType";
      public const string ConditionSimpleValue = "ConditionSimpleValue";
      public const string ConditionSimpleValueType = "ConditionSimpleValueType";
      public const string ConditionSimpleUniversalFunction = "ConditionSimpleUniversalFunction";
      public const string ConditionAdvancedSql = "ConditionAdvancedSql";
      public const string ConditionAdvancedResults = "ConditionAdvancedResults";
      /// <summary>
      /// The three line-level names are short and generic; GetXmlData searches for Entry across the
      /// whole document, not only inside the ConditionAdvancedResults element.
      /// </summary>
      public const string ConditionAdvancedResultsEntry = "Entry";
      public const string ConditionAdvancedResultsEntryResult = "Result";
      public const string ConditionAdvancedResultsEntryUniversalFunction = "UniversalFunction";
    }

    #endregion

    #region Form Functions

    private static ValidationConfig GetFormData(B1Form eventForm) {
      var returnValue = ValidationConfig.CreateEmptyConfiguration();

      var dataSource = eventForm.DBDatasources["@BOY_40_CONFIG"];

      // Stored integers are cast straight to their enums with no range check, so an unexpected
      // number becomes an unnamed enum value rather than an error.
      returnValue.Trigger.ActionSuccess = (Validation3State) dataSource.GetValueAsInteger("U_BOY_ACS");
      returnValue.Trigger.BeforeAction = (Validation3State) dataSource.GetValueAsInteger("U_BOY_BEA");
      returnValue.Trigger.CharPressed = dataSource.GetValueAsInteger("U_BOY_CHP");
      returnValue.Trigger.CharPressedModifiers = (SAPbouiCOM.BoModifiersEnum) dataSource.GetValueAsInteger("U_BOY_MODI");
      returnValue.Trigger.ColumnUid = dataSource.GetValueAsString("U_BOY_COL");
      returnValue.Comments = dataSource.GetValueAsString("U_BOY_COMM");
      returnValue.Category = dataSource.GetValueAsString("U_BOY_CATE");
      returnValue.SqlCondition.Sql = dataSource.GetValueAsString("U_BOY_ASQL");
      returnValue.NoCondition.UniversalFunction = dataSource.GetValueAsString("U_BOY_NUP");
      returnValue.SimpleCondition.ColumnUid = dataSource.GetValueAsString("U_BOY_SCOL");
      returnValue.SimpleCondition.ConditionComparer = (ValidationComparer) dataSource.GetValueAsInteger("U_BOY_SCOM");
      returnValue.SimpleCondition.ItemUid = dataSource.GetValueAsString("U_BOY_SITM");
      returnValue.SimpleCondition.UniversalFunction = dataSource.GetValueAsString("U_BOY_SUF");
      returnValue.SimpleCondition.Value = dataSource.GetValueAsString("U_BOY_SVAL");
      returnValue.SimpleCondition.ValueType = (SBO.Businesslogic.DynamicItemDataFormatType) dataSource.GetValueAsInteger("U_BOY_STYP");
      returnValue.ConditionType = (ValidationConditionType) dataSource.GetValueAsInteger("U_BOY_TYPE");
      returnValue.Trigger.EventType = (SAPbouiCOM.BoEventTypes) dataSource.GetValueAsInteger("U_BOY_EVT");
      returnValue.Trigger.FormMode = (ValidationFormMode) dataSource.GetValueAsInteger("U_BOY_MODE");
      returnValue.Trigger.FormType = dataSource.GetValueAsString("U_BOY_FORM");
      returnValue.Trigger.MenuUid = dataSource.GetValueAsString("U_BOY_MENU");
      returnValue.Trigger.InnerEvent = (Validation3State) dataSource.GetValueAsInteger("U_BOY_INE");
      returnValue.Trigger.ItemChanged = (Validation3State) dataSource.GetValueAsInteger("U_BOY_ITC");
      returnValue.Trigger.BubbleEvent = (Validation3State) dataSource.GetValueAsInteger("U_BOY_BBE");
      returnValue.Trigger.ItemUid = dataSource.GetValueAsString("U_BOY_ITM");
      returnValue.Name = dataSource.GetValueAsString("U_BOY_NAME");
      returnValue.Trigger.RowIndex = dataSource.GetValueAsInteger("U_BOY_ROW");
      returnValue.Sort = dataSource.GetValueAsInteger("U_BOY_SORT");
      returnValue.Users = dataSource.GetValueAsString("U_BOY_USR");
      returnValue.UserSetting = (Shared.Model.UserSetting) dataSource.GetValueAsInteger("U_BOY_USRS");
      // Only the exact string "Y" counts as active; "N", an empty value or any other text gives
      // false.
      returnValue.Active = dataSource.GetValueAsString("U_BOY_AKT") == "Y";

      var lineSource = eventForm.DBDatasources["@BOY_40_CONFIGLINES"];

      // Walks every record the line data source holds, Size records in total, reading the result
      // and function by record index.
      for (int i = 0; i < lineSource.Size; i++) {
        var tempResult = lineSource.GetValueAsString("U_BOY_RES", i);
        var tempUniversalFunction = lineSource.GetValueAsString("U_BOY_UF", i);

        // A line is kept only when both its result and its universal function are non-empty, so
        // blank matrix rows and half-filled rows are dropped; GetXmlData applies the same rule to
        // imported lines.
        if (tempResult != string.Empty && tempUniversalFunction != string.Empty) {
          var config = ValidationConfigLine.CreateEmptyLine();

          config.ConditionResult = tempResult;
          config.UniversalFunction = tempUniversalFunction;

          returnValue.SqlCondition.ConditionResults.Add(config);
        }
      }

      GC.Collect();

      return returnValue;
    }

    /// <summary>
    /// Writes a configuration into the form's header and line data sources, then reloads the matrix
    /// named by matrixUid so the lines show. Missing categories or universal functions raise a
    /// message box but do not stop the write.
    /// </summary>
    private static void SetFormData(B1Form eventForm, string matrixUid, ValidationConfig validationConfig) {
      try {
        // Freeze is paired with UnFreeze in the finally block, so the form is unfrozen even when a
        // write fails.
        eventForm.Freeze();

        var dataSource = eventForm.DBDatasources["@BOY_40_CONFIG"];
        dataSource.SetValue("U_BOY_ACS", Convert.ToInt32(validationConfig.Trigger.ActionSuccess));
        dataSource.SetValue("U_BOY_BEA", Convert.ToInt32(validationConfig.Trigger.BeforeAction));

        // A zero CharPressed is not written, so the field keeps whatever value the data source
        // already had; GetXmlData turns an empty element into this same zero.
        if (validationConfig.Trigger.CharPressed != 0) {
          dataSource.SetValue("U_BOY_CHP", validationConfig.Trigger.CharPressed);
        }

        dataSource.SetValue("U_BOY_MODI", Convert.ToInt32(validationConfig.Trigger.CharPressedModifiers));
        dataSource.SetValue("U_BOY_COL", validationConfig.Trigger.ColumnUid);
        dataSource.SetValue("U_BOY_COMM", validationConfig.Comments);

        dataSource.SetValue("U_BOY_CATE", validationConfig.Category);

        // Runs after the category was already written, so an unknown code only shows a warning and
        // stays in the form.
        if (!string.IsNullOrEmpty(validationConfig.Category)) {
          if (!Shared.Control.ConfigurationCategoriesController.DoesCategoryWithCodeExist(validationConfig.Category)) {
            Notification.MessageBox(string.Format(Translation.CategoryWithCodeDoesNotExistInThisDatabase, validationConfig.Category));
          }
        }

        dataSource.SetValue("U_BOY_ASQL", validationConfig.SqlCondition.Sql);

        // The universal function is checked before it is written, but it is written whatever the
        // result; the check is skipped for an empty name.
        if (!string.IsNullOrEmpty(validationConfig.NoCondition.UniversalFunction)) {
          if (!UniversalFunctionController.ExistUniversalFunction(validationConfig.NoCondition.UniversalFunction)) {
            Notification.MessageBox(string.Format(Translation.UniversalFunctionForNoConditionDoesNotExist, validationConfig.NoCondition.UniversalFunction));
          }
        }

        dataSource.SetValue("U_BOY_NUP", validationConfig.NoCondition.UniversalFunction);

        dataSource.SetValue("U_BOY_SCOL", validationConfig.SimpleCondition.ColumnUid);
        dataSource.SetValue("U_BOY_SCOM", Convert.ToInt32(validationConfig.SimpleCondition.ConditionComparer));
        dataSource.SetValue("U_BOY_SITM", validationConfig.SimpleCondition.ItemUid);

        if (!string.IsNullOrEmpty(validationConfig.SimpleCondition.UniversalFunction)) {
          if (!UniversalFunctionController.ExistUniversalFunction(validationConfig.SimpleCondition.UniversalFunction)) {
            Notification.MessageBox(string.Format(Translation.UniversalFunctionForSimpleConditionDoesNotExist, validationConfig.SimpleCondition.UniversalFunction));
          }
        }

        dataSource.SetValue("U_BOY_SUF", validationConfig.SimpleCondition.UniversalFunction);
        dataSource.SetValue("U_BOY_SVAL", validationConfig.SimpleCondition.Value);
        dataSource.SetValue("U_BOY_STYP", Convert.ToInt32(validationConfig.SimpleCondition.ValueType));
        dataSource.SetValue("U_BOY_TYPE", Convert.ToInt32(validationConfig.ConditionType));
        dataSource.SetValue("U_BOY_EVT", Convert.ToInt32(validationConfig.Trigger.EventType));
        dataSource.SetValue("U_BOY_MODE", Convert.ToInt32(validationConfig.Trigger.FormMode));
        dataSource.SetValue("U_BOY_FORM", validationConfig.Trigger.FormType);
        dataSource.SetValue("U_BOY_INE", Convert.ToInt32(validationConfig.Trigger.InnerEvent));
        dataSource.SetValue("U_BOY_ITC", Convert.ToInt32(validationConfig.Trigger.ItemChanged));
        dataSource.SetValue("U_BOY_BBE", Convert.ToInt32(validationConfig.Trigger.BubbleEvent));
        dataSource.SetValue("U_BOY_ITM", validationConfig.Trigger.ItemUid);
        dataSource.SetValue("U_BOY_NAME", validationConfig.Name);

        // Like CharPressed, a zero row index leaves the existing field value untouched instead of
        // writing 0.
        if (validationConfig.Trigger.RowIndex != 0) {
          dataSource.SetValue("U_BOY_ROW", validationConfig.Trigger.RowIndex);
        }

        dataSource.SetValue("U_BOY_SORT", validationConfig.Sort);
        dataSource.SetValue("U_BOY_MENU", validationConfig.Trigger.MenuUid);
        dataSource.SetValue("U_BOY_USR", validationConfig.Users);
        dataSource.SetValue("U_BOY_USRS", Convert.ToInt32(validationConfig.UserSetting));
        // Active is passed as a bool here, while GetFormData reads the same field back as the
        // string "Y".
        dataSource.SetValue("U_BOY_AKT", validationConfig.Active);

        var lineSource = eventForm.DBDatasources["@BOY_40_CONFIGLINES"];
        // Clearing first makes the record count equal the configuration's line count; without it,
        // lines from the previous form content would remain after the new ones.
        lineSource.Clear();

        for (int i = 0; i < validationConfig.SqlCondition.ConditionResults.Count; i++) {
          // With i rising from 0, each record is inserted at the end, so lines keep their order;
          // three results give records 0, 1 and 2.
          lineSource.InsertRecord(i);
          lineSource.SetValue("U_BOY_RES", i, validationConfig.SqlCondition.ConditionResults[i].ConditionResult);

          var tempUniversalFunction = validationConfig.SqlCondition.ConditionResults[i].UniversalFunction;
          // Empty function names skip the existence check; the line is still written with an empty
          // function, though GetFormData will later drop such a line.
          if (!string.IsNullOrEmpty(tempUniversalFunction)) {
            if (!UniversalFunctionController.ExistUniversalFunction(tempUniversalFunction)) {
              Notification.MessageBox(string.Format(Translation.UniversalFunctionOnLinelevelDoesNotExist, tempUniversalFunction));
            }
          }

          lineSource.SetValue("U_BOY_UF", i, tempUniversalFunction);
        }

        // The matrix only shows what is in the line data source after LoadFromDataSource, so this
        // must follow the line loop.
        var matrix = eventForm.Matrixes[matrixUid];
        matrix.LoadFromDataSource();
        matrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Load);
        eventForm.Update();

        GC.Collect();
      } catch (Exception ex) {
        // Any failure is rethrown as a plain Exception whose text carries only the original
        // message.
        throw new Exception("Error setting data (" + ex.Message + ")");
      } finally {
        eventForm.UnFreeze();
      }
    }

    #endregion

    #region XML Functions

    /// <summary>
    /// Returns true when the file loads as XML and contains at least one BOY_B1_VALIDATION_SYSTEM
    /// element; a missing file, unreadable file or malformed XML all give false instead of
    /// throwing.
    /// </summary>
    public static bool IsB1ValidationConfig(string path) {
      var reader = new XmlDataDocument();
      // With no resolver, the document loads without fetching external resources such as a
      // referenced DTD.
      reader.XmlResolver = null;

      try {
        reader.Load(path);

        // GetElementsByTagName searches every depth, so the marker element need not be the
        // document root for the file to pass.
        return reader.GetElementsByTagName(XmlStructure.Root).Count > 0;
      } catch {
        return false;
      }
    }

    /// <summary>
    /// Parses one exported file into a configuration; every failure, including the marker check
    /// below, surfaces as a single Exception whose text starts "Error parsing XML File".
    /// </summary>
    public static ValidationConfig GetXmlData(string path) {
      var returnValue = ValidationConfig.CreateEmptyConfiguration();

      try {
        var reader = new XmlDataDocument();
        reader.XmlResolver = null;
        reader.Load(path);

        if (reader.GetElementsByTagName(XmlStructure.Root).Count == 0) {
          throw new Exception("XML File does not appear to be a valid B1 Validation Configuration");
        }

        // If several marker elements exist, only the first one in document order supplies the
        // header fields.
        var rootNode = reader.GetElementsByTagName(XmlStructure.Root)[0];

        // Only direct children of the marker are examined. Unknown names fall to the default case,
        // a repeated element overwrites the earlier value, and a missing element leaves the
        // empty-configuration default.
        for (int i = 0; i < rootNode.ChildNodes.Count; i++) {
          var child = rootNode.ChildNodes[i];

          switch (child.Name) {
            case XmlStructure.Comments:
              returnValue.Comments = child.InnerText;
              break;
            case XmlStructure.Category:
              returnValue.Category = child.InnerText;
              break;
            case XmlStructure.ConditionAdvancedSql:
              returnValue.SqlCondition.Sql = child.InnerText;
              break;
            case XmlStructure.ConditionNoConditionUniversalFunction:
              returnValue.NoCondition.UniversalFunction = child.InnerText;
              break;
            case XmlStructure.ConditionSimpleColumn:
              returnValue.SimpleCondition.ColumnUid = child.InnerText;
              break;
            case XmlStructure.ConditionSimpleCompareType:
              // Convert.ToInt32 throws on empty or non-numeric text, so a blank numeric element
              // fails the whole import; only CharPressed and the row index map empty text to 0.
              returnValue.SimpleCondition.ConditionComparer = (ValidationComparer) Convert.ToInt32(child.InnerText);
              break;
            case XmlStructure.ConditionSimpleItem:
              returnValue.SimpleCondition.ItemUid = child.InnerText;
              break;
            case XmlStructure.ConditionSimpleUniversalFunction:
              returnValue.SimpleCondition.UniversalFunction = child.InnerText;
              break;
            case XmlStructure.ConditionSimpleValue:
              returnValue.SimpleCondition.Value = child.InnerText;
              break;
            case XmlStructure.ConditionSimpleValueType:
              returnValue.SimpleCondition.ValueType = (SBO.Businesslogic.DynamicItemDataFormatType) Convert.ToInt32(child.InnerText);
              break;
            case XmlStructure.ConditionType:
              returnValue.ConditionType = (ValidationConditionType) Convert.ToInt32(child.InnerText);
              break;
            case XmlStructure.Name:
              returnValue.Name = child.InnerText;
              break;
            case XmlStructure.Sort:
              returnValue.Sort = Convert.ToInt32(child.InnerText);
              break;
            case XmlStructure.TriggerActionSucess:
              returnValue.Trigger.ActionSuccess = (Validation3State) Convert.ToInt32(child.InnerText);
              break;
            case XmlStructure.TriggerBeforeAction:
              returnValue.Trigger.BeforeAction = (Validation3State) Convert.ToInt32(child.InnerText);
              break;
            case XmlStructure.TriggerCharPressed:
              // Empty text is replaced by "0" before conversion; "65" gives 65, "" gives 0, and
              // "abc" still throws.
              returnValue.Trigger.CharPressed = Convert.ToInt32(child.InnerText == string.Empty ? "0" : child.InnerText);
              break;
            case XmlStructure.TriggerCharPressedModifier:
              returnValue.Trigger.CharPressedModifiers = (SAPbouiCOM.BoModifiersEnum) Convert.ToInt32(child.InnerText);
              break;
            case XmlStructure.TriggerColumn:
              returnValue.Trigger.ColumnUid = child.InnerText;
              break;
            case XmlStructure.TriggerMenuUid:
              returnValue.Trigger.MenuUid = child.InnerText;
              break;
            case XmlStructure.TriggerEvent:
              returnValue.Trigger.EventType = (SAPbouiCOM.BoEventTypes) Convert.ToInt32(child.InnerText);
              break;
            case XmlStructure.TriggerFormMode:
              returnValue.Trigger.FormMode = (ValidationFormMode) Convert.ToInt32(child.InnerText);
              break;
            case XmlStructure.TriggerFormType:
              returnValue.Trigger.FormType = child.InnerText;
              break;
            case XmlStructure.TriggerInnerEvent:
              returnValue.Trigger.InnerEvent = (Validation3State) Convert.ToInt32(child.InnerText);
              break;
            case XmlStructure.TriggerItem:
              returnValue.Trigger.ItemUid = child.InnerText;
              break;
            case XmlStructure.TriggerItemChanged:
              returnValue.Trigger.ItemChanged = (Validation3State) Convert.ToInt32(child.InnerText);
              break;
            case XmlStructure.TriggerBubbleEvent:
              returnValue.Trigger.BubbleEvent = (Validation3State) Convert.ToInt32(child.InnerText);
              break;
            case XmlStructure.TriggerRow:
              returnValue.Trigger.RowIndex = Convert.ToInt32(child.InnerText == string.Empty ? "0" : child.InnerText);
              break;
            case XmlStructure.Users:
              returnValue.Users = child.InnerText;
              break;
            case XmlStructure.UserSetting:
              returnValue.UserSetting = (Shared.Model.UserSetting) Convert.ToInt32(child.InnerText);
              break;
            case XmlStructure.Active:
              // Reads back the "Y"/"N" text written by SetXmlData; any other text, including
              // lowercase "y", gives false.
              returnValue.Active = child.InnerText == "Y";
              break;
            default:
              break;
          }
        }

        // Collects every Entry element in the whole document regardless of parent, in document
        // order.
        var lines = reader.GetElementsByTagName(XmlStructure.ConditionAdvancedResultsEntry);

        for (int i = 0; i < lines.Count; i++) {
          var line = lines[i];

          var tempResult = string.Empty;
          var tempUniversalFunction = string.Empty;

          // Within one Entry, a repeated Result or UniversalFunction child replaces the earlier
          // one, and other children are ignored.
          for (int j = 0; j < line.ChildNodes.Count; j++) {
            switch (line.ChildNodes[j].Name) {
              case XmlStructure.ConditionAdvancedResultsEntryResult:
                tempResult = line.ChildNodes[j].InnerText;
                break;
              case XmlStructure.ConditionAdvancedResultsEntryUniversalFunction:
                tempUniversalFunction = line.ChildNodes[j].InnerText;
                break;
              default:
                break;
            }
          }

          // Entries missing either part are dropped; an Entry with Result "1" and no
          // UniversalFunction child adds nothing.
          if (tempResult != string.Empty && tempUniversalFunction != string.Empty) {
            var config = ValidationConfigLine.CreateEmptyLine();

            config.ConditionResult = tempResult;
            config.UniversalFunction = tempUniversalFunction;

            returnValue.SqlCondition.ConditionResults.Add(config);
          }
        }
      } catch (Exception ex) {
        // Also wraps the marker check above, so a valid XML file without the marker reports "Error
        // parsing XML File (XML File does not appear to be a valid B1 Validation Configuration)".
        throw new Exception("Error parsing XML File (" + ex.Message + ")");
      }

      return returnValue;
    }

    /// <summary>
    /// Writes one configuration as an indented XML document at path, producing the elements
    /// GetXmlData reads back.
    /// </summary>
    private static void SetXmlData(string path, ValidationConfig validationConfig) {
      // The writer creates the file or overwrites an existing file at path, using the system's
      // default text encoding.
      var xmlTextWriter = new XmlTextWriter(path, Encoding.Default) {
        Formatting = Formatting.Indented
      };

      xmlTextWriter.WriteStartDocument();
      xmlTextWriter.WriteStartElement(XmlStructure.Root);
      xmlTextWriter.WriteElementString(XmlStructure.Comments, validationConfig.Comments);
      xmlTextWriter.WriteElementString(XmlStructure.Category, validationConfig.Category);
      xmlTextWriter.WriteElementString(XmlStructure.ConditionAdvancedSql, validationConfig.SqlCondition.Sql);
      xmlTextWriter.WriteElementString(XmlStructure.ConditionNoConditionUniversalFunction, validationConfig.NoCondition.UniversalFunction);
      xmlTextWriter.WriteElementString(XmlStructure.ConditionSimpleColumn, validationConfig.SimpleCondition.ColumnUid);
      // Enum fields are written as their integer values, which is the form GetXmlData converts
      // back with Convert.ToInt32.
      xmlTextWriter.WriteElementString(XmlStructure.ConditionSimpleCompareType, Convert.ToInt32(validationConfig.SimpleCondition.ConditionComparer).ToString());
      xmlTextWriter.WriteElementString(XmlStructure.ConditionSimpleItem, validationConfig.SimpleCondition.ItemUid);
      xmlTextWriter.WriteElementString(XmlStructure.ConditionSimpleUniversalFunction, validationConfig.SimpleCondition.UniversalFunction);
      xmlTextWriter.WriteElementString(XmlStructure.ConditionSimpleValue, validationConfig.SimpleCondition.Value);
      xmlTextWriter.WriteElementString(XmlStructure.ConditionSimpleValueType, Convert.ToInt32(validationConfig.SimpleCondition.ValueType).ToString());
      xmlTextWriter.WriteElementString(XmlStructure.ConditionType, Convert.ToInt32(validationConfig.ConditionType).ToString());
      xmlTextWriter.WriteElementString(XmlStructure.Name, validationConfig.Name);
      xmlTextWriter.WriteElementString(XmlStructure.Sort, validationConfig.Sort.ToString());
      xmlTextWriter.WriteElementString(XmlStructure.TriggerActionSucess, Convert.ToInt32(validationConfig.Trigger.ActionSuccess).ToString());
      xmlTextWriter.WriteElementString(XmlStructure.TriggerBeforeAction, Convert.ToInt32(validationConfig.Trigger.BeforeAction).ToString());
      // A zero CharPressed is written as "0", not as an empty element; the row index below is
      // handled the same way.
      xmlTextWriter.WriteElementString(XmlStructure.TriggerCharPressed, validationConfig.Trigger.CharPressed.ToString());
      xmlTextWriter.WriteElementString(XmlStructure.TriggerCharPressedModifier, Convert.ToInt32(validationConfig.Trigger.CharPressedModifiers).ToString());
      xmlTextWriter.WriteElementString(XmlStructure.TriggerColumn, validationConfig.Trigger.ColumnUid);
      xmlTextWriter.WriteElementString(XmlStructure.TriggerEvent, Convert.ToInt32(validationConfig.Trigger.EventType).ToString());
      xmlTextWriter.WriteElementString(XmlStructure.TriggerFormMode, Convert.ToInt32(validationConfig.Trigger.FormMode).ToString());
      xmlTextWriter.WriteElementString(XmlStructure.TriggerFormType, validationConfig.Trigger.FormType);
      xmlTextWriter.WriteElementString(XmlStructure.TriggerInnerEvent, Convert.ToInt32(validationConfig.Trigger.InnerEvent).ToString());
      xmlTextWriter.WriteElementString(XmlStructure.TriggerItem, validationConfig.Trigger.ItemUid);
      xmlTextWriter.WriteElementString(XmlStructure.TriggerItemChanged, Convert.ToInt32(validationConfig.Trigger.ItemChanged).ToString());
      xmlTextWriter.WriteElementString(XmlStructure.TriggerBubbleEvent, Convert.ToInt32(validationConfig.Trigger.BubbleEvent).ToString());
      xmlTextWriter.WriteElementString(XmlStructure.TriggerRow, validationConfig.Trigger.RowIndex.ToString());
      xmlTextWriter.WriteElementString(XmlStructure.TriggerMenuUid, validationConfig.Trigger.MenuUid);
      xmlTextWriter.WriteElementString(XmlStructure.Users, validationConfig.Users);
      xmlTextWriter.WriteElementString(XmlStructure.UserSetting, Convert.ToInt32(validationConfig.UserSetting).ToString());
      // Written as "Y" or "N" to match the single-letter check in GetXmlData.
      xmlTextWriter.WriteElementString(XmlStructure.Active, validationConfig.Active ? "Y" : "N");

      // The results wrapper is left open here and closed, with the root, by WriteEndDocument.
      xmlTextWriter.WriteStartElement(XmlStructure.ConditionAdvancedResults);

      // All lines are written, including any with an empty result or function; GetXmlData drops
      // those on import, so they do not survive a round trip.
      foreach (var line in validationConfig.SqlCondition.ConditionResults) {
        xmlTextWriter.WriteStartElement(XmlStructure.ConditionAdvancedResultsEntry);
        xmlTextWriter.WriteElementString(XmlStructure.ConditionAdvancedResultsEntryResult, line.ConditionResult);
        xmlTextWriter.WriteElementString(XmlStructure.ConditionAdvancedResultsEntryUniversalFunction, line.UniversalFunction);
        xmlTextWriter.WriteEndElement();
      }

      // WriteEndDocument closes every element still open, here ConditionAdvancedResults and the
      // root, before the flush and close.
      xmlTextWriter.WriteEndDocument();
      xmlTextWriter.Flush();
      xmlTextWriter.Close();
    }

    /// <summary>
    /// Replaces each character that Path.GetInvalidFileNameChars reports as invalid with '_'; for
    /// example "B1Validation - 7 - A/B (139).xml" becomes "B1Validation - 7 - A_B (139).xml".
    /// </summary>
    private static string MakeNameFileSafe(string filename) {
      return Path.GetInvalidFileNameChars().Aggregate(filename, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
    }

    #endregion

    #region Export

    /// <summary>
    /// Exports what is currently in the form's data sources, so unsaved edits are included and
    /// incomplete matrix lines are already dropped by GetFormData.
    /// </summary>
    public static void Export(B1Form eventForm, string path) {
      var config = GetFormData(eventForm);
      SetXmlData(path, config);
    }

    /// <summary>
    /// Writes one file per configuration into folder, creating the folder first if it does not
    /// exist.
    /// </summary>
    public static void ExportAll(string folder, IEnumerable<ValidationConfig> configurations) {
      if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);

      foreach (var configuration in configurations) {
        // The name combines entry number, name and form type; DocEntry 12, Name "Check" and
        // FormType "139" give "B1Validation - 12 - Check (139).xml", and an existing file with
        // that name is overwritten.
        string fileName = string.Format("B1Validation - {0} - {1} ({2}).xml"
                              , configuration.DocEntry
                              , configuration.Name
                              , configuration.Trigger.FormType
                            );

        fileName = MakeNameFileSafe(fileName);

        SetXmlData(Path.Combine(folder, fileName), configuration);
      }
    }

    #endregion

    #region Import

    /// <summary>
    /// Adds each configuration through UdoController. On a failure the user is asked whether to go
    /// on, and the method returns true only when the user chose to stop.
    /// </summary>
    public static bool ImportAll(IEnumerable<ValidationConfig> configurations) {
      bool stop = false;

      try {
        foreach (var configuration in configurations) {
          // Checked at the top of the loop, so after the user declines, the loop leaves before the
          // next configuration instead of adding it.
          if (stop) break;

          try {
            UdoController.AddUdoObject(configuration);
          } catch (Exception ex) {
            // The prompt receives the configuration name, the error message and a newline for its
            // format string; declining sets stop, accepting moves on to the next configuration.
            if (!Notification.Prompt(string.Format(Translation.ErrorDuringImportOfB1ValidationContinueImport
                                                   , configuration.Name
                                                   , ex.Message
                                                   , Environment.NewLine))) {
              stop = true;
            }
          }
        }

        // Configurations that failed but were accepted by the user to continue do not affect the
        // result; only a declined prompt gives true.
        return stop;
      } finally {
        // Runs even when an exception escapes the loop, so the configuration list is refreshed and
        // the event filter set up again after any partial import.
        ConfigurationController.Refresh();
        SBO.QuariFen.Addon.SetupEventFilter();
      }
    }

    /// <summary>
    /// Captures the current form data before switching to add mode, then writes the captured values
    /// back so the form shows a copy ready to be added.
    /// </summary>
    public static void Duplicate(B1Form eventForm, string matrixUid) {
      var config = GetFormData(eventForm);
      eventForm.SwitchToAdd();
      SetFormData(eventForm, matrixUid, config);
    }

    /// <summary>
    /// Parses the file first; if parsing throws, the form is left unchanged because SetFormData is
    /// never reached.
    /// </summary>
    public static void Import(string path, B1Form eventForm, string matrixUid) {
      var config = GetXmlData(path);
      SetFormData(eventForm, matrixUid, config);
    }

    #endregion

    /// <summary>
    /// Reads only the files directly in folderPath, skipping those without the marker element; a
    /// file that passes the marker check but fails parsing makes the whole call throw.
    /// </summary>
    public static List<ValidationConfig> GetConfigurationsFromFolder(string folderPath) {
      return Directory.GetFiles(folderPath)
        .Where(IsB1ValidationConfig)
        .Select(GetXmlData)
        .ToList();
    }
  }
}
