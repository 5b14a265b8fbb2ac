/*
 * Applies a stored configuration to an SAP Business One form. It can set the title from the
 * description, add user-field items with optional labels and linked buttons, resize the form and
 * hand off to a configured universal function. The render mode decides how items are added. In
 * code mode each item is created directly through the form's item collections. In XML mode the
 * items are first collected in an XML generator, applied in one call, and then a second pass fills
 * in links and linked buttons, which need the live items. Both paths share the same per-line
 * rules: a zero size or position, or a pane of -1, leaves the default; labels sit beside their
 * data item; editability depends on form mode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ItemPlacementTool.LRF;
using ItemPlacementTool.Model;
using UniversalFunctions;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.UI.FormItems.Xml;

namespace ItemPlacementTool.Control
{
    public static partial class ItemPlacementToolController
    {
        #region Fields

        /// <summary>
        /// Key given to the last combo-box entry for linked no-object tables, after the table's own
        /// keys, so a selected value equal to this text marks the translated define-new entry
        /// rather than a table key.
        /// </summary>
        public const string DefineNewKeyword = "-DefNew-";

        #endregion

        #region Methods

        #region ApplyConfiguration

        /// <summary>
        /// Wraps all item creation in Freeze/UnFreeze so the form is not redrawn for each added
        /// item, and refocuses only after the form is unfrozen again.
        /// </summary>
        public static void ApplyConfiguration(B1Form eventForm, IptConfiguration configuration)
        {
            try
            {
                eventForm.Freeze();

                if (configuration.UseDescriptionAsFormTitle)
                {
                    eventForm.Title = configuration.Description;
                }

                // Both render modes place the UDF lines first and the system lines second; only
                // the way UDF items are built differs.
                switch (configuration.RenderMode)
                {
                    case RenderMode.Xml:
                        {
                            ApplyUdfLinesViaXml(eventForm, configuration.UdfLines);
                            ApplySystemLines(eventForm, configuration.SystemLines);
                            break;
                        }

                    case RenderMode.Code:
                        {
                            ApplyUdfLines(eventForm, configuration.UdfLines);
                            ApplySystemLines(eventForm, configuration.SystemLines);
                            break;
                        }

                    default:
                        {
                            // An unknown mode throws before any item is added, but the finally
                            // block still unfreezes the form; the refocus below is skipped because
                            // the exception leaves the method.
                            throw new ArgumentOutOfRangeException("configuration", "Invalid render mode");
                        }
                }
            }
            finally
            {
                // Runs on every exit, including exceptions thrown while adding items, such as a
                // non-numeric linked-button value, so the form is never left frozen.
                eventForm.UnFreeze();
            }

            SBO.Businesslogic.FormInfo.Refocus.DoRefocus(eventForm);
        }

        /// <summary>
        /// External-event overload: it delegates to the universal function module only when a
        /// function name is configured, and it passes no event data, unlike the item-event overload
        /// below, which forwards pVal.
        /// </summary>
        internal static void ActivateUniversalFunctionExternal(B1Form eventForm, IptConfiguration configuration, AddonData addonData, ExternalEvent pVal)
        {
            if (configuration.UniversalFunction != string.Empty)
            {
                UniversalFunctions.Module.ActivateUniversalFunction(addonData, eventForm, configuration.UniversalFunction);
            }
        }

        internal static void ActivateUniversalFunction(B1Form eventForm, IptConfiguration configuration, AddonData addonData, B1ItemEvent pVal)
        {
            if (configuration.UniversalFunction != string.Empty)
            {
                UniversalFunctions.Module.ActivateUniversalFunction(addonData, pVal, eventForm, configuration.UniversalFunction);
            }
        }

        /// <summary>
        /// Code-mode builder that creates one live item per active line with a UID. It applies
        /// type-specific settings, then label and position layout, then shared visual attributes,
        /// an optional linked button and finally the editability for each form mode.
        /// </summary>
        private static void ApplyUdfLines(B1Form eventForm, IEnumerable<UdfLine> udfLines)
        {
            foreach (UdfLine udfLine in udfLines)
            {
                // Inactive lines and lines without an ItemUid are skipped entirely, so they
                // produce no item, label or linked button.
                if (udfLine.Active && udfLine.ItemUid != string.Empty)
                {
                    string linkTo = udfLine.LinkTo;
                    string bindField = udfLine.ItemUid;

                    // The item binds to the column named by Field when one is given and otherwise
                    // to a column named like the item UID itself, the same rule GetBindField uses
                    // in XML mode.
                    if (udfLine.Field != string.Empty)
                    {
                        bindField = udfLine.Field;
                    }

                    // dataItem is set in every branch of the switch below; staticItem stays null
                    // unless a label is created, and that null later tells the linked-button step
                    // whether there is a label to narrow.
                    Item dataItem = null;
                    Item staticItem = null;

                    switch (udfLine.Type)
                    {
                        case "ET":
                            {
                                B1EditText edt = eventForm.EditTexts.Add(udfLine.ItemUid, udfLine.Description, udfLine.Table, bindField);
                                edt.TabOrder = 9999;
                                edt.SuppressZeros = udfLine.SuppressZeroes;
                                if (udfLine.Password)
                                {
                                    edt.IsPassword = true;
                                }
                                dataItem = edt.InnerItem;
                                break;
                            }

                        // A ValidValues text that starts with "SQL:" is run as a query; any other
                        // text is parsed as literal pairs. Every failure here, including duplicate
                        // keys, is caught below, so the combo is still placed, just with whatever
                        // values were already set.
                        case "CB":
                            {
                                B1ComboBox cb = eventForm.ComboBoxes.Add(udfLine.ItemUid, true, udfLine.Table, bindField);
                                cb.TabOrder = 9999;
                                dataItem = cb.InnerItem;
                                try
                                {
                                    if (udfLine.ValidValues.StartsWith("SQL:"))
                                    {
                                        string sql = udfLine.ValidValues;
                                        // Dynamic keywords are replaced in SQL style before the
                                        // query runs; the position argument passed is 0.
                                        sql = DynamicItemData.ReplaceDynamicKeywordsWithData(0, eventForm, sql, DynamicItemDataOutputStyle.SqlStyle);

                                        // Replace removes every occurrence of "SQL:" in the text,
                                        // not only the leading marker, before the query runs.
                                        cb.SetValidValues(GetValidValuesFromSql(sql.Replace("SQL:", string.Empty)));
                                    }
                                    else
                                    {
                                        // Example: "A,Alpha;B,Beta;C;D,x,y" gives {A: Alpha, B:
                                        // Beta}; "C" and "D,x,y" are dropped because they do not
                                        // split into exactly two parts, and an empty text yields
                                        // no values. A repeated key makes ToDictionary throw,
                                        // which the catch below logs.
                                        string[] validValuePairs = udfLine.ValidValues.Split(';');

                                        var valueDictionary =
                                            validValuePairs.Select(
                                                validValuePair => validValuePair.Split(','))
                                                .Where(validValueData => validValueData.Length == 2)
                                                .ToDictionary(validValueData => validValueData[0],
                                                              validValueData => validValueData[1]);

                                        cb.SetValidValues(valueDictionary);
                                    }

                                    // The UDF's own valid values are only consulted for user
                                    // fields (U_ prefix) when neither the SQL nor the literal list
                                    // produced any entries.
                                    if (bindField.StartsWith("U_") && cb.ValidValues.Count == 0)
                                    {
                                        var validValues = UdfHelper.GetValidValuesFromUdf(udfLine.Table, bindField, out var valueSource, out var linkedTable, out var tableType);

                                        // Only values that come from a linked table are applied;
                                        // any other source leaves the combo empty.
                                        if (valueSource == UdfValidValuesSource.LinkedTable)
                                        {
                                            // A blank entry is put in front only when no existing
                                            // key is already empty, so the user can clear the
                                            // field without getting two blank entries.
                                            if (validValues.All(x => x.Key != string.Empty))
                                            {
                                                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref validValues);
                                            }

                                            if (tableType == BoUTBTableType.bott_NoObject)
                                            {
                                                ValidValuesHelper.AddFixedValidValueInTheEnd(new KeyValuePair<string, string>(DefineNewKeyword, Translation.DefineNew), ref validValues);
                                            }

                                            cb.SetValidValues(validValues);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Logs the failure and leaves the combo with whatever values
                                    // were set before the exception; item placement continues
                                    // normally.
                                    Log.WriteDefaultLogEntry("Unable to show valid values from Linked Table (" + ex.Message + ")", LogEntryType.Error);
                                }
                                break;
                            }

                        // The check box keeps its default checked and unchecked values unless the
                        // line supplies non-empty ValOn or ValOff values.
                        case "CK":
                            {
                                B1CheckBox chk = eventForm.CheckBoxes.Add(udfLine.ItemUid, udfLine.Description, udfLine.Table, bindField);
                                if (udfLine.ValOff != string.Empty)
                                {
                                    chk.ValOff = udfLine.ValOff;
                                }
                                if (udfLine.ValOn != string.Empty)
                                {
                                    chk.ValOn = udfLine.ValOn;
                                }
                                dataItem = chk.InnerItem;
                                break;
                            }

                        // The text area gets its width and height at creation; the label branch
                        // below may set them again from the same line values.
                        case "TA":
                            {
                                B1EditText edt = eventForm.EditTexts.AddTextArea(udfLine.ItemUid, udfLine.Description, udfLine.Table, bindField, udfLine.Width, udfLine.Height, true);
                                dataItem = edt.InnerItem;
                                edt.SuppressZeros = udfLine.SuppressZeroes;
                                break;
                            }

                        // The picture box is created with an empty picture path, and its image
                        // comes from the bound field.
                        case "PI":
                            {
                                var picture = eventForm.PictureBoxes.Add(udfLine.ItemUid, string.Empty, udfLine.Width, udfLine.Height);
                                picture.DataBind.SetBound(true, udfLine.Table, bindField);
                                dataItem = picture.InnerItem;
                                break;
                            }

                        // Any unrecognised type code, including an empty one, becomes a plain
                        // bound edit text without the ET extras such as tab order, zero
                        // suppression or password.
                        default:
                            {
                                dataItem = eventForm.EditTexts.Add(udfLine.ItemUid, udfLine.Description, udfLine.Table, bindField).InnerItem;
                                break;
                            }
                    }

                    // Only ET, TA, CB and the empty type get a label. An unknown non-empty type
                    // code falls to the default edit text above but is laid out without a label,
                    // the same way CK and PI are.
                    if ((udfLine.Type == "ET" || udfLine.Type == "TA" || udfLine.Type == string.Empty || udfLine.Type == "CB") && udfLine.Label)
                    {
                        // The data item is sized before the label layout because the right-to-left
                        // position below subtracts dataItem.Width.
                        if (udfLine.Width != 0)
                        {
                            dataItem.Width = udfLine.Width;
                        }

                        if (udfLine.Height != 0)
                        {
                            dataItem.Height = udfLine.Height;
                        }

                        // The label UID is derived from the item UID with "L"; XML mode derives it
                        // the same way, so both modes produce the same label UIDs.
                        string staticItemUid = GenerateSecondaryItemUid(udfLine, "L");

                        staticItem = eventForm.StaticTexts.Add(staticItemUid, udfLine.Description).InnerItem;

                        if (udfLine.Height != 0)
                        {
                            staticItem.Height = udfLine.Height;
                        }

                        // The label width is set before the horizontal layout so the data item is
                        // placed after the final label width.
                        if (udfLine.LabelWidth != 0)
                        {
                            staticItem.Width = udfLine.LabelWidth;
                        }

                        // Left-to-right example: label at Left 100 with Width 80 puts the data
                        // item at 181. Hebrew example: label at Left 300 with a data item 120 wide
                        // puts the data item at 179, to the label's left. A zero Left leaves both
                        // items where they were created.
                        if (udfLine.Left != 0)
                        {
                            staticItem.Left = udfLine.Left;

                            //Done for languages except hebrew
                            if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
                            {
                                dataItem.Left = staticItem.Left + staticItem.Width + 1;
                            }
                            else
                            {
                                dataItem.Left = staticItem.Left - dataItem.Width - 1;
                            }
                        }

                        // The data item always shares the label's Top, so the pair stays on one
                        // row.
                        if (udfLine.Top != 0)
                        {
                            staticItem.Top = udfLine.Top;
                            dataItem.Top = staticItem.Top;
                        }

                        // -1 means no pane restriction is set; any other value is copied to both
                        // label and data item so they appear and hide together.
                        if (udfLine.FromPane != -1)
                        {
                            staticItem.FromPane = udfLine.FromPane;
                            dataItem.FromPane = udfLine.FromPane;
                        }

                        if (udfLine.ToPane != -1)
                        {
                            staticItem.ToPane = udfLine.ToPane;
                            dataItem.ToPane = udfLine.ToPane;
                        }

                        SetLinkToItem(dataItem, linkTo);

                        // Linking the label to its data item ties the two together on the form.
                        staticItem.LinkTo = udfLine.ItemUid;
                    }
                    else
                    {
                        // Unlabelled items take the same position, pane and size rules directly,
                        // with zero and -1 meaning keep the default.
                        if (udfLine.Left != 0)
                        {
                            dataItem.Left = udfLine.Left;
                        }
                        if (udfLine.Top != 0)
                        {
                            dataItem.Top = udfLine.Top;
                        }
                        if (udfLine.FromPane != -1)
                        {
                            dataItem.FromPane = udfLine.FromPane;
                        }
                        if (udfLine.ToPane != -1)
                        {
                            dataItem.ToPane = udfLine.ToPane;
                        }
                        if (udfLine.Width != 0)
                        {
                            dataItem.Width = udfLine.Width;
                        }
                        if (udfLine.Height != 0)
                        {
                            dataItem.Height = udfLine.Height;
                        }

                        SetLinkToItem(dataItem, linkTo);
                    }

                    // These attributes apply to every created item, labelled or not, and are set
                    // after layout.
                    dataItem.AffectsFormMode = udfLine.AffectsFormMode;

                    dataItem.RightJustified = udfLine.RightJustified;

                    dataItem.TextStyle = (int)udfLine.TextStyle;
                    // A zero colour or font size means keep the form default, so a zero value
                    // cannot be set explicitly through the configuration.
                    if (udfLine.ForeColor != 0)
                    {
                        dataItem.ForeColor = udfLine.ForeColor;
                    }
                    if (udfLine.BackColor != 0)
                    {
                        dataItem.BackColor = udfLine.BackColor;
                    }
                    if (udfLine.FontSize != 0)
                    {
                        dataItem.FontSize = udfLine.FontSize;
                    }

                    // A non-empty LinkedButton holds the numeric linked-object type as text.
                    if (!string.IsNullOrEmpty(udfLine.LinkedButton))
                    {
                        if (staticItem != null)
                        {
                            // The label is narrowed by 20 after the data item was already
                            // positioned, so the data item keeps its place while the label frees
                            // space for the button.
                            staticItem.Width = staticItem.Width - 20;
                        }

                        string linkedButtonUid = GenerateSecondaryItemUid(udfLine, "G");

                        // Convert.ToInt32 throws on non-numeric text. That exception is not caught
                        // in this method and escapes through ApplyConfiguration, after the form is
                        // unfrozen.
                        var linkedButton = eventForm.LinkedButtons.Add(linkedButtonUid, udfLine.ItemUid, (BoLinkedObject)Convert.ToInt32(udfLine.LinkedButton));

                        if (udfLine.FromPane != -1)
                        {
                            linkedButton.FromPane = udfLine.FromPane;
                        }
                        if (udfLine.ToPane != -1)
                        {
                            linkedButton.ToPane = udfLine.ToPane;
                        }

                        // Ties the data item to the new linked button through
                        // B1Item.LinkToLinkButton.
                        new B1Item(dataItem, eventForm).LinkToLinkButton(linkedButton);
                    }

                    // Runs last for every placed item and only ever turns editing off; a true flag
                    // leaves the default behaviour.
                    SetAddOkFindEnabledStatus(udfLine, dataItem);
                }
            }
        }

        /// <summary>
        /// Builds the combo values from a query: the first column is the key and the second is the
        /// description. A repeated key makes Dictionary.Add throw, which the caller's catch logs.
        /// </summary>
        private static Dictionary<string, string> GetValidValuesFromSql(string sql)
        {
            var valueDictionary = new Dictionary<string, string>();

            var result = DataLayer.GetRecords(sql);
            try
            {
                foreach (IDataLayerReaderRow row in result.Rows)
                {
                    valueDictionary.Add(row.GetValueAsString(0), row.GetValueAsString(1));
                }
            }
            finally
            {
                // The reader is closed in finally so it is released even when a row fails to add.
                result.Close();
            }

            return valueDictionary;
        }

        /// <summary>
        /// Derives a companion UID from the item UID and a one-letter marker. Examples with "L":
        /// "U_Fld" becomes "ULFld" (every underscore is replaced), "Field1" becomes "Field1L",
        /// "ABCDEFGHIJ" becomes "LBCDEFGHIJ", and "LBCDEFGHIJ" becomes "_BCDEFGHIJ" so it differs
        /// from its source. The result never grows past the source length, except that a UID under
        /// 10 characters grows to at most 10.
        /// </summary>
        private static string GenerateSecondaryItemUid(UdfLine udfLine, string identifier)
        {
            string staticItemUid;

            if (udfLine.ItemUid.Contains("_"))
            {
                staticItemUid = udfLine.ItemUid.Replace("_", identifier);
            }
            else if (udfLine.ItemUid.Length < 10)
            {
                staticItemUid = udfLine.ItemUid + identifier;
            }
            else
            {
                if (!udfLine.ItemUid.StartsWith(identifier))
                {
                    staticItemUid = identifier + udfLine.ItemUid.Substring(1);
                }
                else
                {
                    staticItemUid = "_" + udfLine.ItemUid.Substring(1);
                }
            }

            return staticItemUid;
        }

        /// <summary>
        /// An empty link target leaves the item's current LinkTo untouched rather than clearing it.
        /// </summary>
        private static void SetLinkToItem(Item dataItem, string linkTo)
        {
            if (linkTo != string.Empty)
            {
                dataItem.LinkTo = linkTo;
            }
        }

        /// <summary>
        /// Each false flag makes the item non-editable in one form mode; the code pairs mode value
        /// 2 with EditAdd, 4 with EditFind and 1 with EditOk.
        /// </summary>
        private static void SetAddOkFindEnabledStatus(UdfLine udfLine, Item dataItem)
        {
            if (!udfLine.EditAdd)
            {
                dataItem.SetAutoManagedAttribute(BoAutoManagedAttr.ama_Editable, 2, BoModeVisualBehavior.mvb_False);
            }

            if (!udfLine.EditFind)
            {
                dataItem.SetAutoManagedAttribute(BoAutoManagedAttr.ama_Editable, 4, BoModeVisualBehavior.mvb_False);
            }

            if (!udfLine.EditOk)
            {
                dataItem.SetAutoManagedAttribute(BoAutoManagedAttr.ama_Editable, 1, BoModeVisualBehavior.mvb_False);
            }
        }

        /// <summary>
        /// XML-mode builder with two passes. The first pass turns each active line into XML items
        /// (data item plus optional label) and applies them to the form in one call. The second
        /// pass works on the now-existing items, setting links, label links and linked buttons that
        /// need live objects.
        /// </summary>
        private static void ApplyUdfLinesViaXml(B1Form eventForm, IEnumerable<UdfLine> udfLines)
        {
            // The pane level is read before anything is added so it can be restored at the end,
            // whatever the additions do to it.
            int paneLevel = eventForm.PaneLevel;

            var guiGenerator = new XmlGuiGenerator();

            foreach (UdfLine udfLine in udfLines)
            {
                if (udfLine.Active && udfLine.ItemUid != string.Empty)
                {
                    string bindField = GetBindField(udfLine);
                    XmlItem labelXmlitem = null;

                    XmlItem item;

                    switch (udfLine.Type)
                    {
                        case "ET":
                            {
                                // This carries the same ET settings as code mode, set as
                                // properties of the XML item instead of on a live item.
                                var xmlEdt = new XmlEditText(udfLine.ItemUid) { Description = udfLine.Description, DataBindTable = udfLine.Table, DatabindAlias = bindField, TabOrder = 9999, SuppressZeros = udfLine.SuppressZeroes, IsPassword = udfLine.Password};

                                item = xmlEdt;
                                break;
                            }

                        case "CB":
                            {
                                var xmlCb = new XmlComboBox(udfLine.ItemUid) { DisplayDesc = true, DataBindTable = udfLine.Table, DatabindAlias = bindField, TabOrder = 9999};

                                item = xmlCb;

                                try
                                {
                                    if (udfLine.ValidValues.StartsWith("SQL:"))
                                    {
                                        // This repeats GetValidValuesFromSql inline: the first
                                        // column is the key, the second the description, a
                                        // duplicate key throws into the catch below, and the
                                        // reader is closed in finally.
                                        var valueDictionary = new Dictionary<string, string>();

                                        string sql = udfLine.ValidValues;
                                        sql = DynamicItemData.ReplaceDynamicKeywordsWithData(0, eventForm, sql, DynamicItemDataOutputStyle.SqlStyle);

                                        var result = DataLayer.GetRecords(sql.Replace("SQL:", string.Empty));
                                        try
                                        {
                                            foreach (IDataLayerReaderRow row in result.Rows)
                                            {
                                                valueDictionary.Add(row.GetValueAsString(0), row.GetValueAsString(1));
                                            }
                                        }
                                        finally
                                        {
                                            result.Close();
                                        }

                                        xmlCb.ValidValues = valueDictionary;
                                    }
                                    else
                                    {
                                        string[] validValuePairs = udfLine.ValidValues.Split(';');

                                        // Same literal format as code mode: only entries that
                                        // split into exactly two parts by comma are added.
                                        var validValues = validValuePairs.Select(validValuePair => validValuePair.Split(',')).Where(validValueData => validValueData.Length == 2);

                                        foreach (var validValueData in validValues)
                                        {
                                            xmlCb.ValidValues.Add(validValueData[0], validValueData[1]);
                                        }
                                    }

                                    // Unlike code mode, user-field values are added whenever the
                                    // field has the U_ prefix, after any SQL or literal values,
                                    // not only when the combo is still empty.
                                    if (bindField.StartsWith("U_"))
                                    {
                                        var validValues = UdfHelper.GetValidValuesFromUdf(udfLine.Table, bindField, out var valueSource, out var linkedTable, out var tableType);

                                        if (valueSource == UdfValidValuesSource.LinkedTable)
                                        {
                                            // A blank entry is only added when no linked-table key
                                            // is already empty.
                                            if (validValues.All(x => x.Key != string.Empty))
                                            {
                                                xmlCb.ValidValues.Add(string.Empty, string.Empty);
                                            }

                                            foreach (var validValue in validValues)
                                            {
                                                xmlCb.ValidValues.Add(validValue.Key, validValue.Value);
                                            }

                                            if (tableType == BoUTBTableType.bott_NoObject)
                                            {
                                                xmlCb.ValidValues.Add(ItemPlacementToolController.DefineNewKeyword, Translation.DefineNew);
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.WriteDefaultLogEntry(string.Format("Unable to show valid values from Linked Table ({0})", ex.Message), LogEntryType.Error);
                                }
                                break;
                            }

                        case "CK":
                            {
                                var xmlCk = new XmlCheckBox(udfLine.ItemUid, udfLine.Description) {DataBindTable = udfLine.Table, DatabindAlias = bindField};
                                if (udfLine.ValOff != string.Empty)
                                {
                                    xmlCk.ValOff = udfLine.ValOff;
                                }
                                if (udfLine.ValOn != string.Empty)
                                {
                                    xmlCk.ValOn = udfLine.ValOn;
                                }

                                item = xmlCk;
                                break;
                            }

                        case "TA":
                            {
                                // This text area gets vertical scroll bars and its size from the
                                // line at creation.
                                var xmlTa = new XmlTextArea(udfLine.ItemUid) { Description = udfLine.Description, DataBindTable = udfLine.Table, DatabindAlias = bindField, Width = udfLine.Width, Height = udfLine.Height, ScrollBars = BoScrollBars.sb_Vertical};

                                item = xmlTa;
                                break;
                            }

                        case "PI":
                            {
                                var xmlPi = new XmlPicture(udfLine.ItemUid) {Picture = string.Empty, Width = udfLine.Width, Height = udfLine.Height, DataBindTable = udfLine.Table, DatabindAlias = bindField};

                                item = xmlPi;
                                break;
                            }

                        default:
                            {
                                var xmlEdt = new XmlEditText(udfLine.ItemUid) { Description = udfLine.Description, DataBindTable = udfLine.Table, DatabindAlias = bindField};

                                item = xmlEdt;
                                break;
                            }
                    }

                    // Same label rule as code mode: only ET, TA, CB and the empty type get a
                    // label, and only when Label is set.
                    if ((udfLine.Type == "ET" || udfLine.Type == "TA" || udfLine.Type == string.Empty || udfLine.Type == "CB") && udfLine.Label)
                    {
                        string identifier = GenerateSecondaryItemUid(udfLine, "L");

                        var xmlLbl = new XmlStaticText(identifier, udfLine.Description);

                        // The data item width is set before the horizontal layout because the
                        // Hebrew branch below subtracts item.Width.
                        if (udfLine.Width != 0)
                        {
                            item.Width = udfLine.Width;
                        }
                        if (udfLine.LabelWidth != 0)
                        {
                            xmlLbl.Width = udfLine.LabelWidth;
                        }
                        if (udfLine.Height != 0)
                        {
                            item.Height = udfLine.Height;
                            xmlLbl.Height = udfLine.Height;
                        }

                        if (udfLine.Left != 0)
                        {
                            xmlLbl.Left = udfLine.Left;

                            //Done for languages except hebrew
                            if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
                            {
                                item.Left = xmlLbl.Left + xmlLbl.Width + 1;
                            }
                            else
                            {
                                // The Hebrew arithmetic matches code mode, but here the label is
                                // also right-justified.
                                item.Left = xmlLbl.Left - item.Width - 1;
                                xmlLbl.RightJustified = true;
                            }
                        }

                        if (udfLine.Top != 0)
                        {
                            xmlLbl.Top = udfLine.Top;
                            item.Top = xmlLbl.Top;
                        }

                        if (udfLine.FromPane != -1)
                        {
                            xmlLbl.FromPane = udfLine.FromPane;
                            item.FromPane = udfLine.FromPane;
                        }

                        if (udfLine.ToPane != -1)
                        {
                            xmlLbl.ToPane = udfLine.ToPane;
                            item.ToPane = udfLine.ToPane;
                        }

                        if (udfLine.LinkTo != string.Empty)
                        {
                            item.LinkTo = udfLine.LinkTo;
                        }

                        item.LinkTo = udfLine.ItemUid;
                        labelXmlitem = xmlLbl;
                    }
                    else
                    {
                        if (udfLine.Left != 0)
                        {
                            item.Left = udfLine.Left;
                        }
                        if (udfLine.Top != 0)
                        {
                            item.Top = udfLine.Top;
                        }
                        if (udfLine.FromPane != -1)
                        {
                            item.FromPane = udfLine.FromPane;
                        }
                        if (udfLine.ToPane != -1)
                        {
                            item.ToPane = udfLine.ToPane;
                        }
                        if (udfLine.Width != 0)
                        {
                            item.Width = udfLine.Width;
                        }
                        if (udfLine.Height != 0)
                        {
                            item.Height = udfLine.Height;
                        }
                        if (udfLine.LinkTo != string.Empty)
                        {
                            item.LinkTo = udfLine.LinkTo;
                        }
                    }

                    // Editability is expressed through XML properties per mode instead of
                    // SetAutoManagedAttribute calls.
                    if (!udfLine.EditAdd)
                    {
                        item.EditableInAddMode = false;
                    }

                    if (!udfLine.EditFind)
                    {
                        item.EditableInFindMode = false;
                    }

                    if (!udfLine.EditOk)
                    {
                        item.EditableInOkMode = false;
                    }

                    item.AffectsFormMode = udfLine.AffectsFormMode;

                    item.RightJustified = udfLine.RightJustified;

                    item.TextStyle = udfLine.TextStyle;
                    if (udfLine.ForeColor != 0)
                    {
                        // The line stores colours as OLE integers; the XML items take Color
                        // values, so each is converted with ColorTranslator.FromOle.
                        item.ForeColor = ColorTranslator.FromOle(udfLine.ForeColor);
                    }
                    if (udfLine.BackColor != 0)
                    {
                        item.BackColor = ColorTranslator.FromOle(udfLine.BackColor);
                    }

                    if (udfLine.FontSize != 0)
                    {
                        item.FontSize = udfLine.FontSize;
                    }

                    // The data item is added before its label; a label exists only when the label
                    // branch above ran.
                    guiGenerator.AddItem(item);

                    if (labelXmlitem != null)
                    {
                        guiGenerator.AddItem(labelXmlitem);
                    }
                }
            }

            // Every collected item is created on the form by this single call; the second pass
            // below depends on these items existing.
            guiGenerator.Apply(eventForm.UniqueID);

            // Uses the same filter as the first pass so each lookup by UID finds an item created
            // there.
            foreach (UdfLine udfLine in udfLines.Where(udfLine => udfLine.Active && udfLine.ItemUid != string.Empty))
            {
                Item dataItem = null;
                // LinkTo is applied again on the live item through SetLinkToItem when the line
                // gives one, so that target is the one that holds after Apply.
                if (!string.IsNullOrEmpty(udfLine.LinkTo))
                {
                    dataItem = eventForm.Items[udfLine.ItemUid].InnerItem;
                    SetLinkToItem(dataItem, udfLine.LinkTo);
                }

                Item labelItem = null;
                if (udfLine.Label)
                {
                    if (udfLine.Type == "ET" || udfLine.Type == "TA" || udfLine.Type == string.Empty || udfLine.Type == "CB")
                    {
                        string labelUid = GenerateSecondaryItemUid(udfLine, "L");
                        // This looks up the label by recomputing the same derived UID as the first
                        // pass; changing GenerateSecondaryItemUid would break this lookup for one
                        // mode but not the other.
                        labelItem = eventForm.StaticTexts[labelUid].InnerItem;
                        labelItem.LinkTo = udfLine.ItemUid;
                    }
                }

                if (!string.IsNullOrEmpty(udfLine.LinkedButton))
                {
                    if (labelItem != null)
                    {
                        // The label is narrowed by 20 to make room for the linked button, matching
                        // code mode.
                        labelItem.Width = labelItem.Width - 20;
                    }

                    string linkedButtonUid = GenerateSecondaryItemUid(udfLine, "G");

                    var linkedButton = eventForm.LinkedButtons.Add(linkedButtonUid, udfLine.ItemUid, (BoLinkedObject)Convert.ToInt32(udfLine.LinkedButton));

                    if (udfLine.FromPane != -1)
                    {
                        linkedButton.FromPane = udfLine.FromPane;
                    }
                    if (udfLine.ToPane != -1)
                    {
                        linkedButton.ToPane = udfLine.ToPane;
                    }

                    // The data item is fetched here only if the LinkTo step above did not already
                    // fetch it.
                    if (dataItem == null)
                    {
                        dataItem = eventForm.Items[udfLine.ItemUid].InnerItem;
                    }

                    new B1Item(dataItem, eventForm).LinkToLinkButton(linkedButton);
                }
            }

            // Restores the pane level captured at the start.
            eventForm.PaneLevel = paneLevel;
        }

        /// <summary>
        /// Returns Field when it is non-empty and otherwise the item UID, the same binding rule
        /// code mode applies inline.
        /// </summary>
        private static string GetBindField(UdfLine udfLine)
        {
            string bindField = udfLine.ItemUid;

            if (udfLine.Field != string.Empty)
            {
                bindField = udfLine.Field;
            }
            return bindField;
        }

        #endregion

        #region ResizeForm

        /// <summary>
        /// A zero configured width or height leaves that dimension unchanged.
        /// </summary>
        public static void ApplyNewWidthAndheight(B1Form eventForm, IptConfiguration configuration)
        {
            if (configuration.Width != 0)
            {
                // A fixed 17 is subtracted from the configured width; for example, 600 gives a
                // client width of 583.
                eventForm.ClientWidth = configuration.Width - 17;
            }

            if (configuration.Height != 0)
            {
                // The current frame size is measured so the outer height comes out at the
                // configured value. Example: Height 500 with ClientHeight 470 gives borders of 30,
                // so a configured 600 sets ClientHeight to 570.
                int borders = eventForm.Height - eventForm.ClientHeight;
                eventForm.ClientHeight = configuration.Height - borders;
            }
        }

        #endregion

        #endregion
    }
}
