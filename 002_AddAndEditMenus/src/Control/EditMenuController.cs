/*
 * Caches the edit-menu records read from the BOY_60_EEM user table and writes changes back to it.
 * GetEditMenus loads the list once and then returns the same instance. InsertAndUpdateEditMenus
 * saves each record and reloads the cache. RemoveEditMenus restores each menu's stored original
 * title before it deletes that menu's row.
 */
using System;
using System.Collections.Generic;
using AddAndEditMenus.LRF;
using AddAndEditMenus.Model;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using static SBO.DataAccess.DataLayer;
using SBO.DI;
using SBO.UI.Events;

namespace AddAndEditMenus.Control
{
    public static class EditMenuController
    {
        #region Attributes
        private static List<EditMenu> _cachedExistingMenuRows;
        #endregion

        #region Methoden

        #region GetEditMenus

        public static List<EditMenu> GetEditMenus()
        {
            return _cachedExistingMenuRows ?? (_cachedExistingMenuRows = GetFromDatabase());
        }

        #endregion

        #region GetFromDatabase

        private static List<EditMenu> GetFromDatabase()
        {
            List<EditMenu> results = ObjectGenerator<EditMenu>.GetRecords();
            return results;
        }

        #endregion

        #region Refresh

        public static void Refresh()
        {
            _cachedExistingMenuRows = GetFromDatabase();
        }

        #endregion methode

        #region RemoveEditMenus

        public static void RemoveEditMenus(List<string> editMenusToBeDeleted)
        {
            B1UserTable table = new B1UserTable("BOY_60_EEM");
            foreach (string c in editMenusToBeDeleted)
            {
                table.GetByKey(c);
                string menuUid = table["U_BOY_60_MU2"].ValueAsString;
                string originalText = table["U_BOY_60_OT"].ValueAsString;
                // A failure to restore the title is only logged, so the row is still removed and
                // the menu keeps its edited text.
                try
                {
                    SBO.UI.B1MenuItem mi = B1MenuItem.GetMenuItem(menuUid);
                    mi.String = originalText;
                }
                catch
                {
                    Log.WriteDefaultLogEntry(string.Format("Could not revert menuUid: {0} to original description: {1}", menuUid, originalText), LogEntryType.Error);
                }
                if (false == table.Remove())
                {
                    throw new CouldNotDeleteTableRowException(GetLastError.ErrorDescription);
                }
            }
            // Clear runs only after every row is removed; a failed Remove throws first, which
            // leaves the list intact while earlier rows are already gone.
            editMenusToBeDeleted.Clear();
        }

        #endregion

        #region InsertAndUpdateEditMenus

        public static void InsertAndUpdateEditMenus(IEnumerable<EditMenu> editMenus)
        {
            // Every record is written, with no check for empty fields, unlike the add-menu save.
            foreach (EditMenu editMenu in editMenus)
            {
                B1UserTable.AddOrUpdateRecord(editMenu);
            }
            Refresh();
        }

        #endregion

        #endregion methode
    }
}
