/*
 * Keeps a lazily loaded cache of the added-menu records and writes changes through to the
 * BOY_60_ANM user table. GetAddMenus fills the cache from the database on first use and returns
 * the same collection to every caller after that. InsertAndUpdateAddMenus saves rows and then
 * reloads the cache. RemoveAddMenu deletes menu items and rows without reloading, so a caller that
 * needs a current view must call Refresh afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AddAndEditMenus.LRF;
using AddAndEditMenus.Model;
using static SBO.DataAccess.DataLayer;
using SBO.DI;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;

namespace AddAndEditMenus.Control
{
    public static class AddMenuController
    {
        #region Attribute

        /// <summary>
        /// Null until the first GetAddMenus or Refresh call; each reload replaces it as a whole
        /// rather than editing it in place.
        /// </summary>
        private static AddMenuCollection _cachedAddMenuCollection;

        #endregion

        #region Methoden

        #region GetNewMenus

        public static AddMenuCollection GetAddMenus()
        {
            return _cachedAddMenuCollection ?? (_cachedAddMenuCollection = GetFromDatabase());
        }

        #endregion GetNewMenus

        #region GetFromDatabase

        private static AddMenuCollection GetFromDatabase()
        {
            AddMenuCollection result = new AddMenuCollection();
            result.AddRange(ObjectGenerator<AddMenu>.GetRecords());
            return result;
        }

        #endregion

        #region Refresh

        public static void Refresh()
        {
            _cachedAddMenuCollection = GetFromDatabase();
        }

        #endregion methode

        #region InsertAndUpdateAddMenus

        public static void InsertAndUpdateAddMenus(IEnumerable<AddMenu> addMenus)
        {
            // A row is saved when any one of menu uid, title or parent menu uid is non-empty, so
            // only rows with all three blank are skipped.
            foreach (AddMenu addMenu in addMenus.Where(addMenu => string.IsNullOrEmpty(addMenu.MenuUid) == false || string.IsNullOrEmpty(addMenu.Title) == false || string.IsNullOrEmpty(addMenu.ParentMenuUid) == false))
            {
                B1UserTable.AddOrUpdateRecord(addMenu);
            }
            Refresh();
        }

        #endregion

        #region RemoveAddMenu

        public static void RemoveAddMenu(List<string> addMenuCodesToBeDeleted)
        {
            B1UserTable table = new B1UserTable("BOY_60_ANM");
            foreach (string code in addMenuCodesToBeDeleted)
            {
                table.GetByKey(code);
                string menuUid = table["U_BOY_60_MU"].ValueAsString;
                B1MenuItem.RemoveMenuItem(menuUid);
                if (false == table.Remove())
                {
                    throw new CouldNotDeleteTableRowException(GetLastError.ErrorDescription);
                }
            }
            // Clear runs only after every row is gone; if Remove fails, the exception leaves the
            // list as it is, while rows and menu items handled before it stay deleted.
            addMenuCodesToBeDeleted.Clear();
        }

        #endregion

        #endregion methode
    }
}
