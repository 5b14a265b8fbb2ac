/*
 * Wraps SAP Business One UI menu COM objects that are looked up by UID through
 * Connection.SboApplication.Menus. The nested structs are named shortcuts that build a fresh
 * wrapper on every read. The instance Add methods read the wrapper's own submenu collection and
 * pass it to CreateMenuItem. CreateMenuItem reuses an existing UID or fills one shared
 * MenuCreationParams object and adds a new entry. Static helpers activate or remove menus by UID,
 * map object and form types to fixed menu UIDs, scan submenus by caption prefix, and locate a user
 * query's menu entry by parsing submenu XML. Several COM reads are retried up to three times with
 * 10 ms pauses.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml;
using SBO.DI;
using SBO.Logging;
using COMException = System.Runtime.InteropServices.COMException;
using SAPbobsCOM;
using SAPbouiCOM;

namespace SBO.UI
{
    /// <summary>
    /// An instance always holds a non-null InnerMenuItem, because both constructors throw instead
    /// of leaving it null.
    /// </summary>
    public class B1MenuItem
    {
        /// <summary>
        /// Main menu = built in menu that starts with data, modules and other.
        /// </summary>
        public struct MainMenuSections
        {
            public static B1MenuItem Adminstration
            {
                // Every read of one of these properties queries the application menus again. It
                // throws MenuItemNotFoundException when the UID is absent.
                get { return new B1MenuItem("3328"); }
            }
            public static B1MenuItem Financials
            {
                get { return new B1MenuItem("1536"); }
            }
            public static B1MenuItem SalesOpportunities
            {
                get { return new B1MenuItem("2560"); }
            }
            public static B1MenuItem Sales
            {
                get { return new B1MenuItem("2048"); }
            }
            public static B1MenuItem Purchasing
            {
                get { return new B1MenuItem("2304"); }
            }
            public static B1MenuItem BusinessPartners
            {
                get { return new B1MenuItem("43535"); }
            }
            public static B1MenuItem Banking
            {
                get { return new B1MenuItem("43537"); }
            }
            public static B1MenuItem Inventory
            {
                get { return new B1MenuItem("3072"); }
            }
            public static B1MenuItem Production
            {
                get { return new B1MenuItem("4352"); }
            }
            public static B1MenuItem Mrp
            {
                get { return new B1MenuItem("43543"); }
            }
            public static B1MenuItem Service
            {
                get { return new B1MenuItem("3584"); }
            }
            public static B1MenuItem HumanResources
            {
                get { return new B1MenuItem("43544"); }
            }
            public static B1MenuItem Reports
            {
                get { return new B1MenuItem("43545"); }
            }
        }

        /// <summary>
        /// Top menu = file, edit, view, etc.
        /// </summary>
        public struct TopmenuSections
        {
            public static B1MenuItem Files
            {
                get { return new B1MenuItem("512"); }
            }
            public static B1MenuItem Edit
            {
                get { return new B1MenuItem("768"); }
            }
            public static B1MenuItem View
            {
                get { return new B1MenuItem("40960"); }
            }
            public static B1MenuItem Data
            {
                get { return new B1MenuItem("1280"); }
            }
            public static B1MenuItem Goto
            {
                get { return new B1MenuItem("5888"); }
            }
            public static B1MenuItem Modules
            {
                get { return new B1MenuItem("43520"); }
            }
            public static B1MenuItem Tools
            {
                get { return new B1MenuItem("4864"); }
            }
            public static B1MenuItem Window
            {
                get { return new B1MenuItem("1024"); }
            }
            public static B1MenuItem Help
            {
                get { return new B1MenuItem("43564"); }
            }
            public static B1MenuItem PrintLayoutDesigner
            {
                get { return new B1MenuItem("129"); }
            }
        }
        /// <summary>
        /// Favoritst menu = special menu for customers
        /// </summary>
        public struct Favorits
        {
            public static B1MenuItem Addons
            {
                get { return new B1MenuItem("43523"); }
            }
            public static B1MenuItem ExchangeRatesAndIndexes
            {
                get { return new B1MenuItem("3333"); }
            }
        }

        // This Menu Management is shared between the add-ons.. so using one is ok
        static MenuCreationParams _menuCreationParams;
        /// <summary>
        /// This flag tells GetMenuCreationParams to clear the image on the shared parameters.
        /// Without it, the next item created without an image would inherit the previous item's
        /// image.
        /// </summary>
        private static bool _imageWasSetInLastMenuItem = false;

        /// <summary>
        /// Existence is checked first, so a missing UID gives MenuItemNotFoundException. A null
        /// result from Item gives MenuNullException instead.
        /// </summary>
        public B1MenuItem(string menuUid)
        {
            var menus = Connection.SboApplication.Menus;
            if (!menus.Exists(menuUid))
            {
                throw new MenuItemNotFoundException(menuUid);
            }
            InnerMenuItem = menus.Item(menuUid);
            if (InnerMenuItem == null)
            {
                throw new MenuNullException();
            }
        }
        
        /// <summary>
        /// CreateMenuItem relies on this constructor throwing MenuNullException when AddEx returns
        /// null.
        /// </summary>
        public B1MenuItem(MenuItem menuItem)
        {
            if (menuItem != null)
                InnerMenuItem = menuItem;
            else
                throw new MenuNullException();
        }

        public MenuItem InnerMenuItem { get; private set; }
        public static B1MenuItem MainMenu
        {
            // Each read builds a new wrapper on the same UID that TopmenuSections.Modules uses.
            get { return new B1MenuItem("43520"); }
        }
        public string Image
        {
            get { return InnerMenuItem.Image; }
            set { InnerMenuItem.Image = value; }
        }
        public string String
        {
            get { return InnerMenuItem.String; }
            set { InnerMenuItem.String = value; }
        }
        public string Uid
        {
            get { return InnerMenuItem.UID; }
        }
        public Menus SubMenus
        {
            get
            {
                // The read is tried up to three times with 10 ms sleeps in between. An exception
                // from the third attempt propagates to the caller.
                try
                {
                    return InnerMenuItem.SubMenus;
                }
                catch
                {
                    try
                    {
                        Thread.Sleep(10);
                        return InnerMenuItem.SubMenus;
                    }
                    catch
                    {
                        Thread.Sleep(10);
                        return InnerMenuItem.SubMenus;
                    }
                }
            }
        }
        public bool Enabled
        {
            get { return InnerMenuItem.Enabled; }
            set { InnerMenuItem.Enabled = value; }
        }
        public bool Checked
        {
            get { return InnerMenuItem.Checked; }
            set { InnerMenuItem.Checked = value; }
        }
        public BoMenuType Type { get { return InnerMenuItem.Type; } }


        /// <summary>
        /// The finalizer drops the COM reference and forces a full garbage collection.
        /// </summary>
        ~B1MenuItem()
        {
            InnerMenuItem = null;

            // No matter if we are done or not.. try to close down the COM object.
            GC.Collect();
        }

        /// <summary>
        /// This returns the wrapped item's submenus. If they come back null, it fetches the menu
        /// again by UID to get a new COM object and tries once more. A second null raises
        /// SubMenusNullException.
        /// </summary>
        Menus GetInnerSubMenus()
        {
            var subMenusItem = SubMenus;
            if (subMenusItem != null)
            {
                return subMenusItem;
            }

            // Because the COM object has disapeared (it is null), I need to reread
            // it. This leads to a new COM object
            var tempMenu = GetMenuItem(InnerMenuItem.UID);
            subMenusItem = tempMenu.SubMenus;
            if (subMenusItem == null)
            {
                throw new SubMenusNullException();
            }
            return subMenusItem;
        }

        /// <summary>
        /// Existing UIDs are returned as they are, with no change to title, image or position, so
        /// repeated calls with the same UID are idempotent. A null title becomes empty. An image is
        /// applied only when the path is non-empty and the file exists. Position -1 appends at the
        /// end: with 5 existing children the position becomes 5. The parameters object is shared,
        /// so each call overwrites Type, UniqueID, String and Position on it.
        /// </summary>
        internal static B1MenuItem CreateMenuItem(string menuUid, string title, string image, int position,
                                                 BoMenuType type, Menus menus)
        {
            lock (new object())
            {
                var app = Connection.SboApplication;
                var applicationmenus = app.Menus;
                // The existence check covers the whole application menu set, not only the target
                // submenus. A UID used anywhere in the menus is therefore reused.
                if (ExistsMenuitem(applicationmenus, menuUid))
                    return new B1MenuItem(menuUid);

                var menuCreationParams = GetMenuCreationParams(app);
                var submenus = menus;

                menuCreationParams.Type = type;
                menuCreationParams.UniqueID = menuUid;
                menuCreationParams.String = title ?? string.Empty;
                if (string.IsNullOrEmpty(image) == false && File.Exists(image))
                {
                    _imageWasSetInLastMenuItem = true;
                    menuCreationParams.Image = image;
                }
                menuCreationParams.Position = position != -1 ? position : submenus.Count;
                try
                {
                    // If AddEx returns null, the wrapper constructor throws MenuNullException,
                    // which is handled below.
                    return new B1MenuItem(submenus.AddEx(menuCreationParams));
                }
                catch (MenuNullException expionception)
                {
                    // When the menu exists despite the null result, the existing item is returned
                    // and a warning is logged. Otherwise a general Exception carrying the UID is
                    // thrown.
                    if (ExistsMenuitem(applicationmenus, menuUid) == false)
                    {
                        throw new Exception("Error adding menuitem with uid " + menuUid + " (" + expionception + ")");
                    }
                    // We could create.. but the menuitem already existed?!
                    Log.WriteDefaultLogEntry("Recovered from B1Menuitem " + menuUid + " Add error (" + expionception.Message + ")", LogEntryType.Warning);
                    return new B1MenuItem(menuUid);
                }
                catch (COMException exception)
                {
                    // COM failures are rethrown as COMException with the UID in the message and
                    // the original exception as the inner exception.
                    throw new COMException(string.Format("Error adding menuitem with uid: {0} ({1})", menuUid, exception.Message), exception);
                }
            }
        }

        /// <summary>
        /// The parameters object is created once, on first use, and then reused for every later
        /// item. Only Image is reset here, and only when the previous call set it.
        /// </summary>
        private static MenuCreationParams GetMenuCreationParams(Application application)
        {
            if (_menuCreationParams == null)
            {
                _menuCreationParams = (MenuCreationParams)application.CreateObject(BoCreatableObjectType.cot_MenuCreationParams);
            }

            if (_imageWasSetInLastMenuItem)
            {
                _menuCreationParams.Image = string.Empty;
                _imageWasSetInLastMenuItem = false;
            }
            return _menuCreationParams;
        }

        private static bool ExistsMenuitem(Menus applicationMenus, string menuUid)
        {
            // This follows the same three-attempt pattern with 10 ms pauses as SubMenus. The last
            // failure propagates.
            try
            {
                return applicationMenus.Exists(menuUid);
            }
            catch
            {
                try
                {
                    Thread.Sleep(10);
                    return applicationMenus.Exists(menuUid);
                }
                catch
                {
                    Thread.Sleep(10);
                    return applicationMenus.Exists(menuUid);
                }
            }
        }

        public B1MenuItem AddMenuHeader(string menuUid, string title, int position, string image)
        {
            var submenus = GetInnerSubMenus();
            // A popup entry is created, one that can hold further items. The overloads below pass
            // -1 to append at the end and an empty string for no image.
            return CreateMenuItem(menuUid, title, image, position, BoMenuType.mt_POPUP, submenus);
        }

        public B1MenuItem AddMenuHeader(string menuUid, string title, string image)
        {
            return AddMenuHeader(menuUid, title, -1, image);
        }

        public B1MenuItem AddMenuHeader(string menuUid, string title, int position)
        {
            return AddMenuHeader(menuUid, title, position, string.Empty);
        }

        public B1MenuItem AddMenuHeader(string menuUid, string title)
        {
            return AddMenuHeader(menuUid, title, -1, string.Empty);
        }

        public B1MenuItem AddMenuItem(string menuUid, string title, int position, string image)
        {
            var submenus = GetInnerSubMenus();
            return CreateMenuItem(menuUid, title, image, position, BoMenuType.mt_STRING, submenus);
        }
        public B1MenuItem AddMenuItem(string menuUid, string title, string image)
        {
            var submenus = GetInnerSubMenus();
            return CreateMenuItem(menuUid, title, image, -1, BoMenuType.mt_STRING, submenus);
        }
        public B1MenuItem AddMenuItem(string menuUid, string title, int position)
        {
            var submenus = GetInnerSubMenus();
            // A null image is treated by CreateMenuItem the same as an empty one, so no image is
            // set.
            return CreateMenuItem(menuUid, title, null, position, BoMenuType.mt_STRING, submenus);
        }
        public B1MenuItem AddMenuItem(string menuUid, string title)
        {
            return AddMenuItem(menuUid, title, -1);
        }

        public B1MenuItem AddSeperator(string menuUid, int position)
        {
            var submenus = GetInnerSubMenus();
            // A separator gets no title (null becomes empty) and no image.
            return CreateMenuItem(menuUid, null, null, position, BoMenuType.mt_SEPERATOR, submenus);
        }

        public B1MenuItem AddSeperator(string menuUid)
        {
            return AddSeperator(menuUid, -1);
        }

        public static void ActivateMenuItem(string menuUid)
        {
            Application app = Connection.SboApplication;
            var menus = app.Menus;            
            // The menu is activated only when the UID exists; otherwise MenuItemNotFoundException
            // is thrown and nothing is activated.
            if (menus.Exists(menuUid))
            {
                app.ActivateMenuItem(menuUid);
            }
            else
            { 
                throw new MenuItemNotFoundException(menuUid);
            }
        }

        public static void ActivateToolbar(string menuUid)
        {
            Application app = Connection.SboApplication;
            var menus = app.Menus;
            if (menus.Exists(menuUid))
            {
                app.ActivateToolbar(menuUid);
            }
            else
            {
                throw new MenuItemNotFoundException(menuUid);
            }
        }

        /// <summary>
        /// An absent UID is ignored silently, so removing twice is harmless.
        /// </summary>
        public static void RemoveMenuItem(string menuUid)
        {
            Menus SBOmenus = Connection.SboApplication.Menus;
            if (SBOmenus.Exists(menuUid))
                SBOmenus.RemoveEx(menuUid);
        }

        /// <summary>
        /// Simply fetches a menu with a given UID
        /// </summary>
        /// <param name="menuUid"></param>
        /// <returns></returns>
        public static B1MenuItem GetMenuItem(string menuUid)
        {
            return new B1MenuItem(menuUid);
        }

        public void Activate()
        {
            InnerMenuItem.Activate();
        }

        /// <summary>
        /// Returns null when no row matches or when the menu is not found. The query reads the name
        /// and category name of the user query with the given internal key, excluding category -2,
        /// with the key bound as a parameter. It then parses the submenus of menu "53248" as XML.
        /// It looks for a Menu element whose caption equals the category and whose Type is "2".
        /// Inside that element it looks for a Menu whose caption equals the query name and whose
        /// Type is "1". The first such match is returned.
        /// </summary>
        public static B1MenuItem GetMenuItemForUserQuery(int queryId)
        {
            var q = new StringBuilder();
            q.AppendFormat(" SELECT");
            q.AppendFormat(" T0.QName,");
            q.AppendFormat(" T1.CatName");
            q.AppendFormat(" FROM OUQR T0");
            q.AppendFormat(" JOIN OQCN T1 ON T0.QCategory = T1.CategoryId");
            q.AppendFormat(" WHERE T0.QCategory!=-2 AND T0.IntrnalKey = @QueryId");

            var comm = new B1RecordsetCommand(q);
            comm.AddParameter("@QueryId", queryId);
            var recordset = comm.Execute();

            // No matching row, or a query in category -2, ends the lookup before any menu access.
            if (recordset.RecordCount == 0)
                return null;

            var queryname = recordset.GetValueAsString("QName");
            var category = recordset.GetValueAsString("CatName");

            var reports = B1MenuItem.GetMenuItem("53248");
            try
            {
                var doc = new XmlDataDocument();
                doc.LoadXml(reports.SubMenus.GetAsXML());

                // GetElementsByTagName returns all descendant Menu elements, not only direct
                // children. Nested entries are therefore compared as candidate categories too.
                var parentmenus = doc.GetElementsByTagName("Menu");
                for (var i = 0; i < parentmenus.Count; i++)
                {
                    var parentmenu = parentmenus[i];
                    // Menu names in the XML are compared after undoing &amp;, &gt; and &lt;.
                    var parentmenuname = FixXmlSpecialChars(parentmenu.Attributes["String"].Value);
                    var parentmenuType = parentmenu.Attributes["Type"].Value;
                    if (parentmenuname == category && parentmenuType == "2")
                    {
                        var childmenus = ((XmlElement) parentmenu).GetElementsByTagName("Menu");
                        for (var j = 0; j < childmenus.Count; j++)
                        {
                            var childmenu = childmenus[j];
                            var childmenuname = FixXmlSpecialChars(childmenu.Attributes["String"].Value);
                            var childmenuType = childmenu.Attributes["Type"].Value;
                            if (childmenuname == queryname && childmenuType == "1")
                            {
                                var childmenuUid = childmenu.Attributes["UniqueID"].Value;
                                // The UniqueID attribute of the first matching child becomes the
                                // returned menu.
                                return new B1MenuItem(childmenuUid);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception during parsing or lookup is logged, and the method falls through
                // to return null.
                Log.WriteDefaultLogEntry(string.Format("Error getting menu: ({0})", e.Message));
            }
            return null;
        }

        private static string FixXmlSpecialChars(string p)
        {
            // "&amp;" is undone first, then "&gt;" and "&lt;". For example, "R&amp;D" becomes
            // "R&D".
            return p.Replace("&amp;", "&").Replace("&gt;", ">").Replace("&lt;", "<");
        }

        public static string GetMenuUidFromObjectType(BoObjectTypes objectType)
        {
            // Only the listed document, partner and item types are mapped. Any other type throws
            // ArgumentException.
            switch (objectType)
            {
                case BoObjectTypes.oInvoices:
                    return "2053";
                case BoObjectTypes.oCreditNotes:
                    return "2055";
                case BoObjectTypes.oDeliveryNotes:
                    return "2051";
                case BoObjectTypes.oReturns:
                    return "2052";
                case BoObjectTypes.oOrders:
                    return "2050";
                case BoObjectTypes.oQuotations:
                    return "2049";
                case BoObjectTypes.oPurchaseInvoices:
                    return "2308";
                case BoObjectTypes.oPurchaseCreditNotes:
                    return "2309";
                case BoObjectTypes.oPurchaseDeliveryNotes:
                    return "2306";
                case BoObjectTypes.oPurchaseReturns:
                    return "2307";
                case BoObjectTypes.oPurchaseOrders:
                    return "2305";
                case BoObjectTypes.oBusinessPartners:
                    return "2561";
                case BoObjectTypes.oItems:
                    return "3073";
                default:
                    throw new ArgumentException("Object type is not yet implemented", "objectType");
            }
        }

        public static string GetMenuUidFromFormType(string formtype)
        {
            // The two form types "60090" and "179" map to the same menu UID. Any form type not
            // listed throws ArgumentException.
            switch (formtype)
            {
                case "133":
                    return "2053";
                case "60090":
                case "179":
                    return "2055";
                case "140":
                    return "2051";
                case "180":
                    return "2052";
                case "139":
                    return "2050";
                case "149":
                    return "2049";
                case "141":
                    return "2308";
                case "181":
                    return "2309";
                case "143":
                    return "2306";
                case "182":
                    return "2307";
                case "142":
                    return "2305";
                case "540000988":
                    return "39698";
                case "134":
                    return "2561";
                case "150":
                    return "3073";
                default:
                    throw new ArgumentException("Object type is not yet implemented", "formtype");
            }
        }

        /// <summary>
        /// Returns null when no entry matches. Submenus of menu "51200" are scanned with a
        /// case-insensitive prefix match of the caption against tableUid. The loop does not stop
        /// early, so with several matches the last one wins. A full collection is forced before
        /// returning.
        /// </summary>
        public static string GetMenuUidFromUserdefinedTable(string tableUid)
        {
            string menuUid = null;
            var menuModules = GetMenuItem("51200");
            var modules = menuModules.SubMenus;
            for (var i = 0; i < modules.Count; i++)
            {
                var module = modules.Item(i);
                if (module.String.ToUpperInvariant().StartsWith(tableUid.ToUpperInvariant()))
                {
                    menuUid = module.UID;
                }
            }
            System.GC.Collect();
            return menuUid;
        }

        /// <summary>
        /// This uses the same last-match, case-insensitive prefix scan as the method above, over
        /// the submenus of menu "47616".
        /// </summary>
        public static string GetMenuUidFromDefaultForm(string formUid)
        {
            string menuUid = null;
            var modulesRoot = GetMenuItem("47616");
            var userDefaultForms = modulesRoot.SubMenus;
            for (var i = 0; i < userDefaultForms.Count; i++)
            {
                var form = userDefaultForms.Item(i);
                if (form.String.ToUpperInvariant().StartsWith(formUid.ToUpperInvariant()))
                {
                    menuUid = form.UID;
                }
            }
            System.GC.Collect();
            return menuUid;
        }

        /// <summary>
        /// return a normalized name of the menuitem (e.g, without the '&' character)
        /// </summary>
        public static string GetNameOfMenuitem(string menuUid)
        {
            // Every '&' is removed, not only the first. For example, "&File" becomes "File".
            return GetMenuItem(menuUid).String.Replace("&", string.Empty);
        }
    }
}
