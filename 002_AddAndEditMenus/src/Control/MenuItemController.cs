/*
 * Rebuilds the add-on's own menu entries in the client from the stored add-menu rows, and renames
 * existing menus from the stored edit-menu rows. CreateNewMenus first removes every stored menu
 * UID, then adds back only the rows that apply to the current user and whose parent is a popup.
 * SetNewMenuTitles works on its own and logs each failed rename rather than stopping.
 */
namespace AddAndEditMenus.Control
{
    using System;
    using System.IO;
    using System.Linq;

    using AddAndEditMenus.Model;

    using SBO;
    using SBO.Enviroment;
    using SBO.Logging;
    using SBO.UI;

    public static class MenuItemController
    {
        public static void CreateNewMenus()
        {
            // Every stored row is read here, whichever user it applies to; the user filter is
            // applied per row in the second loop.
            var addMenuCollection = AddMenuController.GetAddMenus();

            addMenuCollection.SortRows();

            // The list is copied once and both loops walk this same copy.
            var allAddedMenus = addMenuCollection.GetInternalList().ToList();

            // All stored UIDs are removed before any is added. Entries for rows that no longer
            // match the current user are therefore gone after a rebuild.
            foreach (var addMenu in allAddedMenus)
            {
                B1MenuItem.RemoveMenuItem(addMenu.MenuUid);
            }

            foreach (var addMenu in allAddedMenus)
            {
                // A null result means the row does not apply to the current user, and it is
                // skipped. The row's values are still read from addMenu.
                var myAddMenu = addMenuCollection.IsPartOfCollection(addMenu.MenuUid, UserInformation.CurrentUser.Username);

                if (myAddMenu != null)
                {
                    B1MenuItem parent = null;

                    // A parent that cannot be found is logged and this row is skipped. The loop
                    // goes on with the next row.
                    try
                    {
                        parent = B1MenuItem.GetMenuItem(addMenu.ParentMenuUid);
                    }
                    catch (Exception)
                    {
                        Log.WriteDefaultLogEntry(string.Format("Could not find parent {0} for menuuid {1} in the Add and Edit Menus module", addMenu.ParentMenuUid, addMenu.MenuUid), LogEntryType.Information);
                    }

                    if (parent != null)
                    {
                        if (parent.Type == SAPbouiCOM.BoMenuType.mt_POPUP)
                        {
                            var finishedImagePath = string.Empty;

                            // A missing or empty image path, or one that points to no file, leaves
                            // the image as an empty string.
                            if (!string.IsNullOrEmpty(addMenu.ImagePath))
                            {
                                if (File.Exists(addMenu.ImagePath))
                                {
                                    finishedImagePath = addMenu.ImagePath;
                                }
                            }

                            // Rows that other rows name as their parent are added as headers, so
                            // that their children can be placed under them. All other rows are
                            // added as plain items.
                            if (addMenuCollection.IsParent(addMenu.MenuUid))
                            {
                                parent.AddMenuHeader(addMenu.MenuUid, addMenu.Title, addMenu.Position, finishedImagePath);
                            }
                            else
                            {
                                var menuItem = parent.AddMenuItem(addMenu.MenuUid, addMenu.Title, addMenu.Position);
                                menuItem.Image = finishedImagePath;
                            }
                        }
                    }
                }
            }
        }

        public static void SetNewMenuTitles()
        {
            // A menu that cannot be found is logged and skipped, so later renames in the list are
            // still applied.
            try
            {
                var editMenus = EditMenuController.GetEditMenus();

                foreach (var editMenu in editMenus)
                {
                    try
                    {
                        // Each rename looks the menu up by UID and overwrites its displayed string
                        // with the stored new title.
                        B1MenuItem.GetMenuItem(editMenu.MenuUid).String = editMenu.NewTitle;
                    }
                    catch (MenuItemNotFoundException ex)
                    {
                        Log.WriteDefaultLogEntry(string.Format("Unable to rename menu ({0})", ex.Message), LogEntryType.Information);
                    }
                }
            }
            catch (MenuItemNotFoundException ex)
            {
                Log.WriteDefaultLogEntry(string.Format("Unable to rename menu ({0})", ex.Message), LogEntryType.Information);
            }
        }
    }
}
