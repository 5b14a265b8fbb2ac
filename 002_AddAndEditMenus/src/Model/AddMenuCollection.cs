namespace AddAndEditMenus.Model
{
    using System.Collections.Generic;
    using System.Linq;

    using Shared.Control;

    /// <summary>
    /// The added-menu rows of the BOY_60_ANM user table, with the lookups the menu building and
    /// the menu event need.
    /// </summary>
    public class AddMenuCollection
    {
        private List<AddMenu> _addMenus = new List<AddMenu>();

        public void AddRange(IEnumerable<AddMenu> addMenus)
        {
            _addMenus.AddRange(addMenus);
        }

        public IEnumerable<AddMenu> GetInternalList()
        {
            return _addMenus;
        }

        /// <summary>
        /// The entry with the menu uid, if it is shown for the user (Users together with
        /// UserSetting); otherwise null.
        /// </summary>
        public AddMenu IsPartOfCollection(string menuUid, string user)
        {
            return _addMenus.FirstOrDefault(addMenu => addMenu.MenuUid == menuUid && UserController.IsRelevantForUser(user, addMenu.Users ?? string.Empty, addMenu.UserSetting));
        }

        /// <summary>
        /// True when another entry names the menu uid as its parent.
        /// </summary>
        public bool IsParent(string menuUid)
        {
            return _addMenus.Any(addMenu => addMenu.ParentMenuUid == menuUid);
        }

        /// <summary>
        /// Orders the entries so that an entry comes after the added entry it is placed under, and
        /// entries on the same level by position.
        /// </summary>
        public void SortRows()
        {
            _addMenus = _addMenus.OrderBy(GetLevel).ThenBy(addMenu => addMenu.Position).ToList();
        }

        private int GetLevel(AddMenu addMenu)
        {
            int level = 0;
            var parents = new List<AddMenu> { addMenu };
            AddMenu parent = _addMenus.FirstOrDefault(p => p.MenuUid == addMenu.ParentMenuUid);
            // a parent already met ends the walk, so entries that name each other do not loop
            while (parent != null && !parents.Contains(parent))
            {
                level++;
                parents.Add(parent);
                parent = _addMenus.FirstOrDefault(p => p.MenuUid == parent.ParentMenuUid);
            }
            return level;
        }
    }
}
