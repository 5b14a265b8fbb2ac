/*
 * Models a tree of menu entries and renders it as the XML action format used by the SAP Business
 * One UI API batch loader. Each item is either a placeholder for a menu already in the
 * application, which emits only its children's XML, or a new menu, which emits an add action with
 * its children nested inside. Callers build the tree with AddMenuItem, which returns the new child
 * so further levels can hang off it. They then call GetAsXml, which recurses down from the root.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SAPbouiCOM;

namespace SBO.UI
{
    public class XmlMenuItem
    {
        /// <summary>
        /// True for placeholders of menus that already exist; such items are never emitted
        /// themselves, only their children are.
        /// </summary>
        internal Boolean ExistingMenuItem { get; set; }
        public Boolean Checked { get; set; }
        public Boolean Enabled { get; set; }
        public String Title { get; private set; }
        public String UniqueUid { get; private set; }
        public String Image { get; set; }
        public Int32? Position { get; set; }

        public XmlMenuItem(String uniqueUid, String title, Int32? position, String image)
            : this(uniqueUid, title, position, image, false)
        { }

        /// <summary>
        /// New items start unchecked and enabled, with an empty submenu list.
        /// </summary>
        public XmlMenuItem(String uniqueUid, String title, Int32? position, String image, Boolean existingMenuItem)
        {
            this.UniqueUid = uniqueUid;
            this.Title = title;
            this.SubMenus = new List<XmlMenuItem>();
            this.Checked = false;
            this.Enabled = true;
            this.Position = position;
            this.Image = image;
            this.ExistingMenuItem = existingMenuItem;
        }

        /// <summary>
        /// For a new item, fatherUid is written as its FatherUID. An existing item ignores
        /// fatherUid and passes its own uid down, so the children of a placeholder attach to that
        /// menu.
        /// </summary>
        public String GetAsXml(String fatherUid)
        {
            if (this.ExistingMenuItem)
            {
                var stringBuilder = new StringBuilder();
                if (this.SubMenus.Count > 0)
                {
                    foreach (var subXmlMenuItem in this.SubMenus)
                    {
                        stringBuilder.AppendFormat(subXmlMenuItem.GetAsXml(this.UniqueUid));
                    }
                }
                return stringBuilder.ToString();
            }
            else
            {
                var stringBuilder = new StringBuilder();
                // A new item whose uid is already reported by Menus.Exists yields an empty string,
                // and its submenus are skipped along with it.
                if (!Connection.SboApplication.Menus.Exists(this.UniqueUid))
                {
                    stringBuilder.AppendFormat(@"<action type=""add"">");
                    // A null Position is formatted as an empty string. Type is popup when there
                    // are submenus and plain string otherwise; for example, an item with two
                    // children gets the integer value of mt_POPUP.
                    stringBuilder.AppendFormat(@"<Menu Checked=""{0}"" Enabled=""{1}"" FatherUID=""{2}"" Position=""{3}"" String=""{4}"" Type=""{5}"" UniqueID=""{6}"">",
                        this.Checked ? "1" : "0",
                        this.Enabled ? "1" : "0",
                        fatherUid,
                        this.Position,
                        System.Security.SecurityElement.Escape(this.Title),
                        this.SubMenus.Count == 0 ? Convert.ToInt32(BoMenuType.mt_STRING) : Convert.ToInt32(BoMenuType.mt_POPUP),
                        this.UniqueUid);

                    if (this.SubMenus.Count > 0)
                    {
                        stringBuilder.AppendFormat(@"<Menus>");
                        foreach (var subXmlMenuItem in this.SubMenus)
                        {
                            stringBuilder.AppendFormat(subXmlMenuItem.GetAsXml(this.UniqueUid));
                        }
                        stringBuilder.AppendFormat(@"</Menus>");
                    }

                    stringBuilder.AppendFormat(@"</Menu>");
                    stringBuilder.AppendFormat(@"</action>");
                }
                return stringBuilder.ToString();
            }
        }

        private List<XmlMenuItem> SubMenus { get; set; }

        public XmlMenuItem AddMenuItem(String menuUid, String title)
        {
            return AddMenuItem(menuUid, title, null, null);
        }

        public XmlMenuItem AddMenuItem(String menuUid, String title, Int32? position)
        {
            return AddMenuItem(menuUid, title, position, null);
        }

        public XmlMenuItem AddMenuItem(String menuUid, String title, String image)
        {
            return AddMenuItem(menuUid, title, null, image);
        }

        /// <summary>
        /// The child is created as a new, non-existing item and appended after any earlier
        /// children, so call order becomes XML order.
        /// </summary>
        public XmlMenuItem AddMenuItem(String menuUid, String title, Int32? position, String image)
        {
            var submenuItem = new XmlMenuItem(menuUid, title, position, image);
            SubMenus.Add(submenuItem);
            return submenuItem;
        }

        public override string ToString()
        {
            return string.Format("Uid: {0} - Title {1} - [Existing Menu: {2}] ", UniqueUid, Title, ExistingMenuItem);
        }
    }
}
