/*
 * Adds configured items to an open SAP Business One form when a universal function is activated.
 * ActivateFunction loads the configuration by its code, clones the content-creator section and
 * picks a path by render mode. In code mode, AddContent calls DisplayItem, which creates each item
 * on the form at once. In XML mode, AddContentViaXml calls DisplayItemViaXml to build item
 * descriptions, and a single XmlGuiGenerator applies them together. Both paths skip lines that are
 * inactive or have an empty ItemUid, apply the same layout, pane, edit-mode, colour and size
 * settings, and fill combo boxes from a semicolon list, an SQL query or UDF linked-table values.
 * An error on one line is shown in a message box, and the remaining lines are still processed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SAPbouiCOM;
using SBO.Businesslogic;
using SBO.Businesslogic.FormInfo;
using SBO.DataAccess;
using SBO.Logging;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.UI.FormItems.Xml;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.ContentCreator.Model;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;
using Item = SAPbouiCOM.Item;


namespace UniversalFunctions.Functions.ContentCreator
{
    /// <summary>
    /// Has no fields, so nothing carries over from one activation to the next.
    /// </summary>
    public class Function : IFunction
    {
        /// <summary>
        /// A missing form throws, while a missing configuration or content-creator section only
        /// shows a message. A render mode other than Xml or Code throws ArgumentOutOfRangeException
        /// before any item is added.
        /// </summary>
        public void ActivateFunction(IFunctionActivationArguments activationsArguments)
        {
            if (activationsArguments.CurrentForm != null)
            {
                var configuration = ConfigurationController.GetConfiguration(activationsArguments.Code);
                if (configuration != null && configuration.ContentCreator != null)
                {
                    var contentCreator = configuration.ContentCreator.Clone();
                    switch (contentCreator.RenderMode)
                    {
                        case Functions.ContentCreator.Model.RenderMode.Xml:
                            AddContentViaXml(activationsArguments, contentCreator.Lines);
                            break;
                        case Functions.ContentCreator.Model.RenderMode.Code:
                            AddContent(activationsArguments, contentCreator.Lines);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    // Runs only after one of the two render paths has finished; it does not run on
                    // the not-found branch.
                    Refocus.DoRefocus(activationsArguments.CurrentForm);
                }
                else
                {
                    Notification.MessageBox(String.Format("{0} '{1}' {2}", Translation.TheWantedUniversalFunctionCode, activationsArguments.Code, Translation.WasNotFound));
                }
            }
            else
            {
                throw new Exception(Translation.InOrderToActivateAcontentCreator);
            }
        }

        /// <summary>
        /// Each line is handled on its own. If an exception happens after Items.Add succeeded, the
        /// item stays on the form with only the properties set before the failure, and the loop
        /// moves on to the next line.
        /// </summary>
        private static void AddContent(IFunctionActivationArguments activationsArguments, IEnumerable<ConfigurationContentCreatorLine> lines)
        {
            foreach (var line in lines)
            {
                try
                {
                    DisplayItem(activationsArguments, line);
                }
                catch (Exception ex)
                {
                    // The message names the function code and the line's ItemUid, so the failing
                    // configuration row can be found.
                    Notification.MessageBox(Translation.ErrorIfUniversalFunctionConfig + ": " + activationsArguments.Code + " - " + Translation.RowWithUID + ": " + line.ItemUid + " (" + ex.Message + ")");
                }
            }
        }

        /// <summary>
        /// No item exists on the form until Apply has run. That is why LinkTo is set again on the
        /// live items afterwards: Items[...] can only find items that Apply has created.
        /// </summary>
        private static void AddContentViaXml(IFunctionActivationArguments activationsArguments, IEnumerable<ConfigurationContentCreatorLine> lines)
        {
            // The pane level is saved so it can be put back at the end. Every exception below is
            // caught, so the restore always runs.
            var originalPane = activationsArguments.CurrentForm.PaneLevel;
            var xmlGuiGenerator = new XmlGuiGenerator();
            foreach (var line in lines)
            {
                try
                {
                    // Returns null for inactive lines and lines without a UID; such lines are not
                    // added to the generator.
                    var xmlItem = DisplayItemViaXml(activationsArguments, line);
                    if (xmlItem != null)
                    {
                        xmlGuiGenerator.AddItem(xmlItem);    
                    }
                }
                catch (Exception ex)
                {
                    Notification.MessageBox(String.Format("{0}: {1} - {2}: {3} ({4})", Translation.ErrorIfUniversalFunctionConfig, activationsArguments.Code, Translation.RowWithUID, line.ItemUid, ex.Message));
                }
            }
            try
            {
                // All collected items are applied to the form in one call. If Apply or the LinkTo
                // loop fails, one message covers the whole batch and the loop stops.
                xmlGuiGenerator.Apply(activationsArguments.CurrentForm.UniqueID);
                // Uses the same active and non-empty UID filter as DisplayItemViaXml, so it looks
                // up the items that Apply was given.
                foreach (var udfLine in lines.Where(udfLine => udfLine.Active && udfLine.ItemUid != String.Empty))
                {
                    if (!String.IsNullOrEmpty(udfLine.LinkTo))
                    {
                        var dataItem = activationsArguments.CurrentForm.Items[udfLine.ItemUid].InnerItem;
                        SetLinkToItem(dataItem, udfLine.LinkTo);
                    }
                }
            }
            catch (Exception ex)
            {
                Notification.MessageBox(String.Format("{0}: {1} ({2})", Translation.ErrorIfUniversalFunctionConfig, activationsArguments.Code, ex.Message));
            }    
          
            activationsArguments.CurrentForm.PaneLevel = originalPane;
        }

        /// <summary>
        /// Assigns LinkTo only when linkTo is non-empty, so an empty value leaves the item's
        /// current link as it is.
        /// </summary>
        private static void SetLinkToItem(Item dataItem, string linkTo)
        {
            if (linkTo != String.Empty)
            {
                dataItem.LinkTo = linkTo;
            }
        }

        /// <summary>
        /// Creates the item on the live form straight away, either with InnerForm.Items.Add or with
        /// the wrapper collections such as Buttons and Folders. It then wraps the item in a B1Item
        /// and applies the settings that all types share. Nothing happens for inactive lines or
        /// lines with an empty ItemUid.
        /// </summary>
        private static void DisplayItem(IFunctionActivationArguments activationsArguments, ConfigurationContentCreatorLine line)
        {
            if (line.Active && line.ItemUid != String.Empty)
            {
                B1Item b1Item;

                switch (line.Type)
                {
                    case ItemType.EditText:
                        // SuppressZeros is always copied, but IsPassword is only ever switched on
                        // here and never set to false.
                        var dataItem = activationsArguments.CurrentForm.InnerForm.Items.Add(line.ItemUid, BoFormItemTypes.it_EDIT);
                        var editText = (EditText)dataItem.Specific;
                        editText.SuppressZeros = line.SuppressZeroes;
                        if (line.IsPassword)
                        {
                            editText.IsPassword = true;
                        }
                        // Binding needs both a table and a field; if either one is empty, the item
                        // is left unbound. Every item type below follows the same rule.
                        if (line.BindingField != String.Empty && line.BindingTable != String.Empty)
                        {
                            editText.DataBind.SetBound(true, line.BindingTable, line.BindingField);
                        }

                        b1Item = new B1Item(dataItem, activationsArguments.CurrentForm);
                        break;

                    case ItemType.EditTextArea:
                        var dataItemArea = activationsArguments.CurrentForm.InnerForm.Items.Add(line.ItemUid, BoFormItemTypes.it_EXTEDIT);
                        var editTextArea = (EditText)dataItemArea.Specific;
                        editTextArea.SuppressZeros = line.SuppressZeroes;
                        // Text areas always get a vertical scroll bar, whatever the configuration
                        // says.
                        editTextArea.ScrollBars = BoScrollBars.sb_Vertical;

                        if (line.BindingField != String.Empty && line.BindingTable != String.Empty)
                        {
                            editTextArea.DataBind.SetBound(true, line.BindingTable, line.BindingField);
                        }

                        b1Item = new B1Item(dataItemArea, activationsArguments.CurrentForm);
                        break;


                    case ItemType.CheckBox:
                        var dataItemChB = activationsArguments.CurrentForm.InnerForm.Items.Add(line.ItemUid, BoFormItemTypes.it_CHECK_BOX);
                        var checkBox = (CheckBox)dataItemChB.Specific;
                        checkBox.Caption = line.DescriptionAndCaption;
                        // ValOff and ValOn are only overwritten when configured, so empty values
                        // keep the check box defaults.
                        if (line.ValOff != String.Empty)
                        {
                            checkBox.ValOff = line.ValOff;
                        }
                        if (line.ValOn != String.Empty)
                        {
                            checkBox.ValOn = line.ValOn;
                        }

                        if (line.BindingField != String.Empty && line.BindingTable != String.Empty)
                        {
                            checkBox.DataBind.SetBound(true, line.BindingTable, line.BindingField);
                        }

                        b1Item = new B1Item(dataItemChB, activationsArguments.CurrentForm);
                        break;


                    case ItemType.Combobox:
                        var dataItemCbo = activationsArguments.CurrentForm.InnerForm.Items.Add(line.ItemUid, BoFormItemTypes.it_COMBO_BOX);
                        // DisplayDesc makes the combo show each entry's description instead of its
                        // value.
                        dataItemCbo.DisplayDesc = true;
                        var comboBox = (ComboBox)dataItemCbo.Specific;
                        // An "SQL:" value is a query. Keywords are first filled in from the
                        // event's source row and the form, then every occurrence of "SQL:" is
                        // removed, so "SQL:SELECT Code, Name FROM T" runs as "SELECT Code, Name
                        // FROM T".
                        if (line.ValidValues.StartsWith("SQL:"))
                        {
                            var b1Combo = new B1ComboBox(dataItemCbo, activationsArguments.CurrentForm);
                            var sql = line.ValidValues;
                            sql = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.SourceRow, activationsArguments.CurrentForm, sql, DynamicItemDataOutputStyle.SqlStyle);
                            b1Combo.SetValidValues(GetValidValuesFromSql(sql.Replace("SQL:", String.Empty)));
                        }
                        else
                        {
                            // Example: "A,Alpha;B,Beta;C;x,y,z" adds A/Alpha and B/Beta. "C"
                            // splits into one part and "x,y,z" into three, so both are dropped. An
                            // empty string adds nothing.
                            var validValues = line.ValidValues.Split(';');
                            var validValuesToAdd = from validValuePair in validValues
                                                   select validValuePair.Split(',')
                                                       into validValueData
                                                       where validValueData.Length == 2
                                                       select validValueData;
                            foreach (var validValueDataToAdd in validValuesToAdd)
                            {
                                comboBox.ValidValues.Add(validValueDataToAdd[0], validValueDataToAdd[1]);
                            }
                        }



                        if (line.BindingField != String.Empty && line.BindingTable != String.Empty)
                        {
                            comboBox.DataBind.SetBound(true, line.BindingTable, line.BindingField);
                            try
                            {
                                // Falls back to UDF values only when the bound field starts with
                                // U_, no valid values were configured and the combo is still
                                // empty. Only values that come from a linked table are used.
                                if (line.BindingField.StartsWith("U_") && line.ValidValues == String.Empty && comboBox.ValidValues.Count == 0)
                                {
                                    UdfValidValuesSource validValuesSource;
                                    var validValuesList = UdfHelper.GetValidValuesFromUdf(line.BindingTable, line.BindingField, out validValuesSource);
                                    if (validValuesSource == UdfValidValuesSource.LinkedTable)
                                    {
                                        var columnTableCombo = new B1ComboBox(dataItemCbo, activationsArguments.CurrentForm);
                                        // An empty key and description are put first, so a blank
                                        // entry can be selected.
                                        ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<String, String>(string.Empty, String.Empty), ref validValuesList);
                                        columnTableCombo.SetValidValues(validValuesList);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure here is logged as a warning rather than shown. The
                                // combo stays bound and is still laid out below.
                                Log.WriteDefaultLogEntry("Unable to show valid values from Linked Table (" + ex.Message + ")", LogEntryType.Warning);
                            }


                        }

                        b1Item = new B1Item(dataItemCbo, activationsArguments.CurrentForm);
                        break;

                    case ItemType.Button:
                        // The wrapper collections return objects whose InnerItem is the UI API
                        // item. That InnerItem is wrapped in a B1Item so the shared settings below
                        // apply to every type.
                        var b1Button = activationsArguments.CurrentForm.Buttons.Add(line.ItemUid, line.DescriptionAndCaption);
                        b1Item = new B1Item(b1Button.InnerItem, activationsArguments.CurrentForm);
                        break;
                    case ItemType.Picture:
                        // The picture gets an empty path plus the configured width and height.
                        var picture = activationsArguments.CurrentForm.PictureBoxes.Add(line.ItemUid, string.Empty, line.Width, line.Height);
                        if (line.BindingField != String.Empty && line.BindingTable != String.Empty)
                        {
                            picture.DataBind.SetBound(true, line.BindingTable, line.BindingField);
                        }
                        b1Item = new B1Item(picture.InnerItem, activationsArguments.CurrentForm);
                        break;
                    case ItemType.Rectangle:
                        var rectangle = activationsArguments.CurrentForm.Rectangles.Add(line.ItemUid, line.Width, line.Height);
                        b1Item = new B1Item(rectangle.InnerItem, activationsArguments.CurrentForm);
                        break;
                    case ItemType.Folder: 
                        // GroupWith is passed on so the new folder joins an existing tab group.
                        var folder = activationsArguments.CurrentForm.Folders.Add(line.ItemUid, line.DescriptionAndCaption, line.GroupWith);
                        b1Item = new B1Item(folder.InnerItem, activationsArguments.CurrentForm);
                        break;
                    case ItemType.LinkedButton:
                        var linkedButton = activationsArguments.CurrentForm.LinkedButtons.Add(line.ItemUid, line.LinkTo, line.LinkedObject);
                        b1Item = new B1Item(linkedButton.InnerItem, activationsArguments.CurrentForm);
                        break;
                    // Any type not listed above becomes a static text that shows
                    // DescriptionAndCaption.
                    default:
                        var b1StaticText = activationsArguments.CurrentForm.StaticTexts.Add(line.ItemUid, line.DescriptionAndCaption);
                        b1Item = new B1Item(b1StaticText.InnerItem, activationsArguments.CurrentForm);
                        break;

                }

                b1Item.Left = line.Left;
                b1Item.Top = line.Top;

                b1Item.ToPane = line.ToPane;
                b1Item.FromPane = line.FromPane;

                b1Item.Description = line.DescriptionAndCaption;
                // Per-mode editability is only set on auto-managed forms; on other forms the three
                // line flags are ignored.
                if (activationsArguments.CurrentForm.AutoManaged)
                {
                    b1Item.SetEnabledStatus(BoAutoFormMode.afm_Add, line.EditAbleInAdd);
                    b1Item.SetEnabledStatus(BoAutoFormMode.afm_Find, line.EditAbleInFind);
                    b1Item.SetEnabledStatus(BoAutoFormMode.afm_Ok, line.EditableInOk);
                }

                b1Item.AffectsFormMode = line.AffectsFormMode;

                b1Item.RightJustified = line.RightJustified;

                b1Item.TextStyle = line.TextStyle;

                if (line.LinkTo != String.Empty)
                {
                    b1Item.LinkTo(line.LinkTo);
                }
                // Zero means "not configured" for the colours, font size, height and width, so a
                // line holding 0 leaves the item's default value in place.
                if (line.ForeColor != 0)
                {
                    b1Item.ForeColor = line.ForeColor;
                }
                if (line.BackColor != 0)
                {
                    b1Item.BackColor = line.BackColor;
                }
                if (line.FontSize != 0)
                {
                    b1Item.FontSize = line.FontSize;
                }
                if (line.Height != 0)
                {
                    b1Item.Height = line.Height;
                }
                if (line.Width != 0)
                {
                    b1Item.Width = line.Width;
                }
                // Buttons and folders are enabled at the end, after the mode settings, so they
                // stay usable whatever those settings were.
                if (b1Item.Type == BoFormItemTypes.it_BUTTON || b1Item.Type == BoFormItemTypes.it_FOLDER)
                {
                    b1Item.Enabled = true;
                }

            }
        }

        /// <summary>
        /// Builds an XML description of the item without touching the form, and returns null for
        /// inactive lines or lines with an empty UID. It maps the same settings as DisplayItem,
        /// with some differences: colours are converted from OLE values, editability is set as
        /// properties, LinkedObject is turned into numeric text, and SQL values are read inline.
        /// </summary>
        private static XmlItem DisplayItemViaXml(IFunctionActivationArguments activationsArguments, ConfigurationContentCreatorLine line)
        {
            XmlItem xmlItem = null;
            if (line.Active && line.ItemUid != String.Empty)
            {

                switch (line.Type)
                {
                    case ItemType.EditText:
                        // IsPassword is copied directly here, so false is set explicitly, unlike
                        // in DisplayItem.
                        var editText = new XmlEditText(line.ItemUid)
                        {
                            SuppressZeros = line.SuppressZeroes, IsPassword = line.IsPassword
                        };
                        if (line.BindingField != String.Empty && line.BindingTable != String.Empty)
                        {
                            editText.DataBindTable = line.BindingTable;
                            editText.DatabindAlias = line.BindingField;
                        }

                        xmlItem = editText;
                        break;
                    case ItemType.EditTextArea:
                        var textArea = new XmlTextArea(line.ItemUid)
                        {
                            ScrollBars = BoScrollBars.sb_Vertical
                        };
                        if (line.BindingField != String.Empty && line.BindingTable != String.Empty)
                        {
                            textArea.DataBindTable = line.BindingTable;
                            textArea.DatabindAlias = line.BindingField;
                        }
                        xmlItem = textArea;
                        break;
                    case ItemType.CheckBox:
                        var checkBox = new XmlCheckBox(line.ItemUid, line.DescriptionAndCaption);
                        if (line.ValOff != String.Empty)
                        {
                            checkBox.ValOff = line.ValOff;
                        }
                        if (line.ValOn != String.Empty)
                        {
                            checkBox.ValOn = line.ValOn;
                        }

                        if (line.BindingField != String.Empty && line.BindingTable != String.Empty)
                        {
                            checkBox.DataBindTable = line.BindingTable;
                            checkBox.DatabindAlias = line.BindingField;
                        }
                        xmlItem = checkBox;
                        break;
                    case ItemType.Combobox:
                        var comboBox = new XmlComboBox(line.ItemUid)
                        {
                            DisplayDesc = true
                        };
                        if (line.ValidValues.StartsWith("SQL:"))
                        {
                            var validValues = new Dictionary<string, string>();
                            var sql = line.ValidValues;
                            sql = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.SourceRow, activationsArguments.CurrentForm, sql, DynamicItemDataOutputStyle.SqlStyle);
                            var sqlRecords = DataLayer.GetRecords(sql.Replace("SQL:", String.Empty));
                            // The records are closed in finally even when Add throws. A repeated
                            // value in the first column makes Dictionary.Add throw, and
                            // AddContentViaXml then reports the line.
                            try
                            {
                                // ReSharper disable once LoopCanBeConvertedToQuery
                                foreach (var valueComb in sqlRecords.Rows)
                                {
                                    validValues.Add(valueComb.GetValueAsString(0), valueComb.GetValueAsString(1));
                                }
                            }
                            finally
                            {
                                sqlRecords.Close();
                            }
                            comboBox.ValidValues = validValues;
                        }
                        else
                        {
                            // Splits the list the same way as DisplayItem: pairs are separated by
                            // ";" and each pair is split on ",", keeping only entries with exactly
                            // two parts.
                            var validValues = line.ValidValues.Split(';');
                            var validValuesToAdd = from validValuePair in validValues
                                                   select validValuePair.Split(',')
                                                       into validValueData
                                                       where validValueData.Length == 2
                                                       select validValueData;
                            foreach (var validValueDataToAdd in validValuesToAdd)
                            {
                                comboBox.ValidValues.Add(validValueDataToAdd[0], validValueDataToAdd[1]);
                            }
                        }

                        if (line.BindingField != String.Empty && line.BindingTable != String.Empty)
                        {
                            comboBox.DataBindTable = line.BindingTable;
                            comboBox.DatabindAlias = line.BindingField;
                            try
                            {
                                // Same UDF fallback as in DisplayItem, except that the list
                                // replaces ValidValues instead of being pushed to a live combo.
                                if (line.BindingField.StartsWith("U_") && line.ValidValues == String.Empty && comboBox.ValidValues.Count == 0)
                                {
                                    UdfValidValuesSource validValuesSource;
                                    var validValuesList = UdfHelper.GetValidValuesFromUdf(line.BindingTable, line.BindingField, out validValuesSource);
                                    if (validValuesSource == UdfValidValuesSource.LinkedTable)
                                    {
                                        ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<String, String>(string.Empty, String.Empty), ref validValuesList);
                                        comboBox.ValidValues = validValuesList;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.WriteDefaultLogEntry(String.Format("Unable to show valid values from Linked Table ({0})", ex.Message), LogEntryType.Warning);
                            }
                        }

                        xmlItem = comboBox;
                        break;

                    case ItemType.Button:
                        xmlItem = new XmlButton(line.ItemUid, line.DescriptionAndCaption);
                        break;
                    case ItemType.Picture:
                        var picture = new XmlPicture(line.ItemUid);
                        if (line.BindingField != String.Empty && line.BindingTable != String.Empty)
                        {
                            picture.DataBindTable = line.BindingTable;
                            picture.DatabindAlias = line.BindingField;
                        }
                        xmlItem = picture;
                        break;
                    case ItemType.Rectangle:
                        xmlItem = new XmlRectangle(line.ItemUid);
                        break;
                    case ItemType.Folder:
                        xmlItem = new XmlFolder(line.ItemUid, line.DescriptionAndCaption, line.GroupWith);
                        break;
                    case ItemType.LinkedButton:
                        var linkedButton = new XmlLinkedButton(line.ItemUid)
                        {
                            LinkTo = line.LinkTo, LinkedObjectType = Convert.ToInt32(line.LinkedObject).ToString()
                        };
                        xmlItem = linkedButton;
                        break;
                    default:
                        xmlItem = new XmlStaticText(line.ItemUid, line.DescriptionAndCaption);
                        break;

                }

                xmlItem.Left = line.Left;
                xmlItem.Top = line.Top;

                xmlItem.ToPane = line.ToPane;
                xmlItem.FromPane = line.FromPane;

                xmlItem.Description = line.DescriptionAndCaption;
                // As in DisplayItem, editability is only taken from the line on auto-managed
                // forms.
                if (activationsArguments.CurrentForm.AutoManaged)
                {
                    xmlItem.EditableInAddMode = line.EditAbleInAdd;
                    xmlItem.EditableInFindMode = line.EditAbleInFind;
                    xmlItem.EditableInOkMode = line.EditableInOk;
                }

                xmlItem.AffectsFormMode = line.AffectsFormMode;

                xmlItem.RightJustified = line.RightJustified;

                xmlItem.TextStyle = line.TextStyle;

                if (line.LinkTo != String.Empty)
                {
                    xmlItem.LinkTo = line.LinkTo;
                }
                if (line.ForeColor != 0)
                {
                    // ColorTranslator.FromOle reads the stored integer as 0x00BBGGRR, so 255
                    // becomes pure red and 16711680 becomes pure blue.
                    xmlItem.ForeColor = ColorTranslator.FromOle(line.ForeColor);
                }
                if (line.BackColor != 0)
                {
                    xmlItem.BackColor = ColorTranslator.FromOle(line.BackColor);
                }
                if (line.FontSize != 0)
                {
                    xmlItem.FontSize = line.FontSize;
                }
                if (line.Height != 0)
                {
                    xmlItem.Height = line.Height;
                }
                if (line.Width != 0)
                {
                    xmlItem.Width = line.Width;
                }
                // Buttons and folders are always marked enabled in the XML, whatever the mode
                // settings.
                if (xmlItem.Type == BoFormItemTypes.it_BUTTON || xmlItem.Type == BoFormItemTypes.it_FOLDER)
                {
                    xmlItem.Enabled = true;
                }

               
            }

            // Null here means the line was skipped, and AddContentViaXml checks for that before
            // adding the item.
            return xmlItem;
        }


        /// <summary>
        /// The first column becomes the key and the second becomes the description. An empty result
        /// gives an empty dictionary, and a repeated key throws ArgumentException. The record set
        /// is closed in finally either way.
        /// </summary>
        private static Dictionary<string, string> GetValidValuesFromSql(string sql)
        {
            var validValues = new Dictionary<string, string>();
            var sqlRecords = DataLayer.GetRecords(sql);
            try
            {
                // ReSharper disable once LoopCanBeConvertedToQuery
                foreach (var valueComb in sqlRecords.Rows)
                {
                    validValues.Add(valueComb.GetValueAsString(0), valueComb.GetValueAsString(1));
                }
            }
            finally
            {
                sqlRecords.Close();
            }
            return validValues;
        }
    }
}
