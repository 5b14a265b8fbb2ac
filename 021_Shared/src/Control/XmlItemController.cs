/*
 * Builds a flat list of item descriptions for a form (id, type, position, panes, caption and data
 * binding) by one of two routes. Forms whose TypeEx starts with "-" are read item by item through
 * the live form's item collection, and so is every form when the company localization is "BR".
 * Other forms are serialized with GetAsXml and parsed. Only item elements under an action element
 * of type "add" are kept, and their attributes, caption and databind child are copied.
 * Data-binding fields are filled only on the XML route.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using SBO;
using SBO.UI.FormItems;
using SBO.UI;
using Shared.Model;
using System.Xml;

namespace Shared.Control
{
    public static class XmlItemController
    {
        public static IEnumerable<XmlItemInfo> GetAllItems(B1Form eventForm)
        {
            var items = new List<XmlItemInfo>();
            // The "-" prefix and the "BR" localization both send the form down the live-item route
            // instead of the XML route.
            if (eventForm.TypeEx.StartsWith("-") || SBO.UI.Connection.SboApplication.Company.Localization == "BR")
            {
                //Built-in Sap Form
                var nativeItems = eventForm.Items;
                // Items are read by index. This route sets no data-binding fields, so DataBound,
                // DataAlias and DataTable keep their defaults.
                for (var i = 0; i < nativeItems.Count; i++)
                {
                    var item = nativeItems[i];
                    // Caption starts empty, so item types outside the switch below end with an
                    // empty caption; Description is overwritten just below.
                    var itemInfo = new XmlItemInfo { Description = string.Empty, Caption = string.Empty };
                    itemInfo.UniqueId = item.UniqueID;
                    // The item type is converted to int and then cast, so both routes produce the
                    // same BoFormItemTypes value.
                    itemInfo.Type = (BoFormItemTypes)Convert.ToInt32(item.Type);
                    itemInfo.Description = item.Description;
                    // LinkTo and ToPane are read through InnerItem, the other values through the
                    // wrapper.
                    itemInfo.LinkTo = item.InnerItem.LinkTo;
                    itemInfo.Enabled = item.Enabled;
                    itemInfo.Visible = item.Visible;
                    itemInfo.Left = item.Left;
                    itemInfo.Top = item.Top;
                    itemInfo.FromPane = item.FromPane;
                    itemInfo.ToPane = item.InnerItem.ToPane;
                    itemInfo.Width = item.Width;
                    itemInfo.Height = item.Height;
                    // Only these six types get a caption, and on this route it is the item's
                    // ItemValue.
                    switch (itemInfo.Type)
                    {
                        case BoFormItemTypes.it_BUTTON:
                        case BoFormItemTypes.it_STATIC:
                        case BoFormItemTypes.it_FOLDER:
                        case BoFormItemTypes.it_CHECK_BOX:
                        case BoFormItemTypes.it_OPTION_BUTTON:
                        case BoFormItemTypes.it_BUTTON_COMBO:
                            itemInfo.Caption = item.ItemValue;
                            break;
                    }
                    items.Add(itemInfo);
                }
            }
            else
            {
                //Userdefined Forms
                var inputDoc = new XmlDocument();
                var form = eventForm.GetAsXml();
                // LoadXml throws if the form XML is not well-formed.
                inputDoc.LoadXml(form);

                // GetElementsByTagName finds item elements at any depth; IsValidItemGroup then
                // filters them by their parent.
                var itemNodes = inputDoc.GetElementsByTagName("item");
                foreach (XmlNode itemNode in itemNodes)
                {
                    if (IsValidItemGroup(itemNode))
                    {
                        var itemInfo = new XmlItemInfo { Description = string.Empty, Caption = string.Empty };
                        if (itemNode.Attributes != null)
                        {
                            // Attribute names are matched case-sensitively. Unknown attributes are
                            // ignored, and missing ones leave the property at its default or
                            // initial value.
                            foreach (XmlAttribute atrib in itemNode.Attributes)
                            {
                                switch (atrib.Name)
                                {
                                    case "uid":
                                        itemInfo.UniqueId = atrib.InnerText;
                                        break;
                                    case "type":
                                        // Numeric attributes go through Convert.ToInt32, so "10"
                                        // gives 10 but non-numeric text such as "10px" throws.
                                        itemInfo.Type = (BoFormItemTypes)Convert.ToInt32(atrib.InnerText);
                                        break;
                                    case "description":
                                        // Ampersands are removed, e.g. "&Save" becomes "Save".
                                        itemInfo.Description = atrib.InnerText.Replace("&", string.Empty);
                                        break;
                                    case "linkto":
                                        itemInfo.LinkTo = atrib.InnerText;
                                        break;
                                    case "enabled":
                                        // Only the text "1" counts as true; "0", "true" or any
                                        // other value is false.
                                        itemInfo.Enabled = atrib.InnerText == "1";
                                        break;
                                    case "visible":
                                        itemInfo.Visible = atrib.InnerText == "1";
                                        break;
                                    case "left":
                                        itemInfo.Left = Convert.ToInt32(atrib.InnerText);
                                        break;
                                    case "top":
                                        itemInfo.Top = Convert.ToInt32(atrib.InnerText);
                                        break;
                                    case "from_pane":
                                        itemInfo.FromPane = Convert.ToInt32(atrib.InnerText);
                                        break;
                                    case "to_pane":
                                        itemInfo.ToPane = Convert.ToInt32(atrib.InnerText);
                                        break;
                                    case "width":
                                        itemInfo.Width = Convert.ToInt32(atrib.InnerText);
                                        break;
                                    case "height":
                                        itemInfo.Height = Convert.ToInt32(atrib.InnerText);
                                        break;
                                }
                            }
                        }
                        // ReadCaption is used only for captioned types; for the rest Caption stays
                        // empty.
                        switch (itemInfo.Type)
                        {
                            case BoFormItemTypes.it_BUTTON:
                            case BoFormItemTypes.it_STATIC:
                            case BoFormItemTypes.it_FOLDER:
                            case BoFormItemTypes.it_CHECK_BOX:
                            case BoFormItemTypes.it_OPTION_BUTTON:
                            case BoFormItemTypes.it_BUTTON_COMBO:
                                itemInfo.Caption = ReadCaption(itemNode);
                                break;
                        }
                        //Read data bind information
                        foreach (XmlNode child in itemNode.ChildNodes)
                        {
                            // Unlike the attribute switch above, names in this block are compared
                            // in upper case, so "specific", "Specific" and "DataBind" all match.
                            if (child.Name.ToUpperInvariant() == "SPECIFIC")
                            {
                                foreach (XmlNode specificChild in child.ChildNodes)
                                {
                                    if (specificChild.Name.ToUpperInvariant() == "DATABIND")
                                    {
                                        // Each databind element starts from empty values. If an
                                        // item has several, the last one overwrites the item's
                                        // data-binding fields, and a missing attribute leaves that
                                        // field empty.
                                        var alias = string.Empty;
                                        var table = string.Empty;
                                        var dataBounded = false;
                                        var attributes = specificChild.Attributes;
                                        if (attributes != null)
                                        {
                                            foreach (XmlAttribute atrib in attributes)
                                            {
                                                switch (atrib.Name.ToUpperInvariant())
                                                {
                                                    case "ALIAS":
                                                        alias = atrib.InnerText;
                                                        break;
                                                    case "TABLE":
                                                        table = atrib.InnerText;
                                                        break;
                                                    case "DATABOUND":
                                                        // Only "1" sets DataBound; any other text leaves it
                                                        // false.
                                                        dataBounded = atrib.InnerText == "1";
                                                        break;
                                                }
                                            }
                                        }
                                        itemInfo.DataBound = dataBounded;
                                        itemInfo.DataAlias = alias;
                                        itemInfo.DataTable = table;
                                    }
                                }
                            }
                        }
                        items.Add(itemInfo);
                    }
                }
            }
            return items;
        }

        private static bool IsValidItemGroup(XmlNode item)
        {
            // An item counts only when its direct parent is an action element with a type
            // attribute whose value is exactly "add". Items under other actions or anywhere else
            // are dropped.
            var parent = item.ParentNode;
            if (parent != null && parent.Name == "action" && parent.Attributes != null)
            {
                return parent.Attributes.Cast<XmlAttribute>().Where(attribute => attribute.Name == "type").Any(attribute => attribute.Value == "add");
            }
            return false;
        }

        private static string ReadCaption(XmlNode item)
        {
            var caption = string.Empty;
            // Only child elements named exactly "specific" in lower case are searched, unlike the
            // case-insensitive match in GetAllItems. If several carry a caption the last one wins,
            // and with none the result is an empty string.
            foreach (XmlNode child in item.ChildNodes.Cast<XmlNode>().Where(child => child.Name == "specific"))
            {
                if (child.Attributes != null)
                {
                    foreach (XmlAttribute atrib in child.Attributes)
                    {
                        switch (atrib.Name)
                        {
                            case "caption":
                                caption = atrib.InnerText.Replace("&", string.Empty);
                                break;
                        }
                    }
                }
            }
            return caption;
        }
    }
}
