/*
 * Collects top-level menu items in one list shared with the section helper classes. It then turns
 * them into a single Application/Menus XML document and hands it to the SAP Business One
 * application as one batch. Items must be built before Apply is called. Apply empties the list, so
 * each batch is sent once and a later Apply starts from nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using SBO.QuariFen;

namespace SBO.UI
{
    public class XmlMenuItemGenerator
    {
        public AddonData AddonData { get; private set; }

        private readonly List<XmlMenuItem> _menuItems;

        public XmlMenuItemGenerator(AddonData addonData)
        {
            this.AddonData = addonData;
            _menuItems = new List<XmlMenuItem>();

            this.MainMenuSections = new MainMenuSectionsClass(_menuItems);
            this.TopmenuSections = new TopmenuSectionsClass(_menuItems);
        }

        public MainMenuSectionsClass MainMenuSections { get; private set; }

        /// <summary>
        /// Looks up the item whose uid is the add-on's ProductIdentifier and adds an existing-menu
        /// placeholder for it on first read, so later reads return the same item.
        /// </summary>
        public XmlMenuItem AddonMenuItemHeader
        {
            get
            {
                var menuAddonItem = _menuItems.FirstOrDefault(x => x.UniqueUid == this.AddonData.ProductIdentifier);
                if (menuAddonItem == null)
                {
                    menuAddonItem = new XmlMenuItem(this.AddonData.ProductIdentifier, null, null, null, true);
                    _menuItems.Add(menuAddonItem);
                }
                return menuAddonItem;
            }
        }

        public TopmenuSectionsClass TopmenuSections { get; private set; }

        public void Apply()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat(@"<?xml version=""1.0"" encoding=""utf-16"" ?>");
            stringBuilder.AppendFormat(@"<Application>");
            stringBuilder.AppendFormat(@"<Menus>");

            foreach (var menuItem in _menuItems)
            {
                stringBuilder.AppendFormat(menuItem.GetAsXml(null));
            }

            stringBuilder.AppendFormat(@"</Menus>");
            stringBuilder.AppendFormat(@"</Application>");
            var innerString = stringBuilder.ToString();

            // The list is cleared before the batch is sent, so it is empty afterwards even when
            // loading throws.
            _menuItems.Clear();

            Connection.SboApplication.LoadBatchActions(ref innerString);
            var resultMessage = Connection.SboApplication.GetLastBatchResults();

            var xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(resultMessage);
            // Every error element in the batch results is joined as bracketed OuterXml; for
            // example, two errors give "[<error…/>][<error…/>]". Any error at all raises an
            // ApplicationException.
            var errorList = xmlDoc.GetElementsByTagName("error");
            if (errorList.Count > 0)
            {
                var errorText = errorList.Cast<XmlNode>()
                                         .Aggregate(string.Empty, (current, error) => current + $"[{error.OuterXml}]");
                throw new ApplicationException("Error for last batch result: " + errorText);
            }
        }

        /// <summary>
        /// Unlike the section properties, this adds a new placeholder on every call without looking
        /// for an existing one.
        /// </summary>
        public XmlMenuItem GetMenuItem(string menuUid)
        {
            var menuItem = new XmlMenuItem(menuUid, null, null, null) {ExistingMenuItem = true};
            _menuItems.Add(menuItem);
            return menuItem;
        }
    }
}
