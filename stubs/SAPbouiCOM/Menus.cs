// Stand-in for the ERP client's UI API (SAPbouiCOM): the client's menu tree (application menus
// and a form's own menu). Add-ons add, find and remove entries; activating an entry raises the
// menu event before and after its action.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SAPbouiCOM
{
    public class MenuCreationParams
    {
        public string UniqueID { get; set; } = "";
        public string String { get; set; } = "";
        public BoMenuType Type { get; set; } = BoMenuType.mt_STRING;
        public int Position { get; set; } = -1;
        public bool Enabled { get; set; } = true;
        public bool Checked { get; set; }
        public string Image { get; set; } = "";
        public bool OnTop { get; set; }
    }

    public class Menus : IEnumerable
    {
        private readonly Application _application;
        private readonly MenuItem _owner;
        private readonly List<MenuItem> _items = new List<MenuItem>();
        private readonly Dictionary<string, MenuItem> _registry;

        /// <summary>The root (owner null) keeps the registry of every entry of the tree.</summary>
        internal Menus(Application application, MenuItem owner, Dictionary<string, MenuItem> registry = null)
        {
            _application = application;
            _owner = owner;
            _registry = registry ?? new Dictionary<string, MenuItem>();
        }

        public int Count => _items.Count;

        public MenuItem Add(string uniqueId, string text, BoMenuType type, int position)
        {
            return AddEx(new MenuCreationParams { UniqueID = uniqueId, String = text, Type = type, Position = position });
        }

        public MenuItem AddEx(MenuCreationParams creationParams)
        {
            if (string.IsNullOrEmpty(creationParams.UniqueID)) throw new ClientException("Menu - Invalid unique ID");
            if (_registry.ContainsKey(creationParams.UniqueID)) throw new ClientException("Menu - Already exists [66000-68]: " + creationParams.UniqueID);
            var item = new MenuItem(_application, this, creationParams, _registry);
            int position = creationParams.Position;
            if (position < 0 || position > _items.Count) _items.Add(item);
            else _items.Insert(position, item);
            _registry[item.UID] = item;
            return item;
        }

        /// <summary>By unique ID anywhere in the tree (the client's own numeric menus exist on demand),
        /// or by zero-based index on this level.</summary>
        public MenuItem Item(object index)
        {
            if (index is string)
            {
                var uid = (string)index;
                MenuItem item;
                if (_registry.TryGetValue(uid, out item)) return item;
                // Any unregistered unique ID made only of digits goes to SystemMenus.OnDemand
                // instead of raising the not-found error. This stub therefore answers for numeric
                // IDs the client does not have, where the client fails.
                if (IsSystemUid(uid)) return SystemMenus.OnDemand(_application, uid);
                throw new ClientException("Menu - Not found [66000-67]: " + uid);
            }
            int i = Convert.ToInt32(index, CultureInfo.InvariantCulture);
            if (i < 0 || i >= _items.Count) throw new ClientException("Menu - Index out of range: " + i);
            return _items[i];
        }

        public bool Exists(string uniqueId)
        {
            // Any non-empty all-digit ID counts as present here, so Exists is true for numeric
            // menus the client would report as absent. A null ID gives false instead of reaching
            // the registry.
            return uniqueId != null && (_registry.ContainsKey(uniqueId) || IsSystemUid(uniqueId));
        }

        /// <summary>Removes the entry with its sub-entries from wherever it stands in the tree.</summary>
        public void RemoveEx(string uniqueId)
        {
            MenuItem item;
            if (!_registry.TryGetValue(uniqueId, out item)) throw new ClientException("Menu - Not found [66000-67]: " + uniqueId);
            item.Parent.Detach(item);
        }

        public void Remove(MenuItem item)
        {
            RemoveEx(item.UID);
        }

        public IEnumerator GetEnumerator()
        {
            return _items.ToList().GetEnumerator();
        }

        /// <summary>The entries of this level with their sub-entries, as the client's menu XML.</summary>
        public string GetAsXML()
        {
            return new System.Xml.Linq.XElement("Menus", _items.Select(MenuXml)).ToString(System.Xml.Linq.SaveOptions.DisableFormatting);
        }

        private static System.Xml.Linq.XElement MenuXml(MenuItem m)
        {
            var x = new System.Xml.Linq.XElement("Menu", new System.Xml.Linq.XAttribute("UniqueID", m.UID), new System.Xml.Linq.XAttribute("String", m.String),
                new System.Xml.Linq.XAttribute("Type", (int)m.Type + 1), new System.Xml.Linq.XAttribute("Enabled", m.Enabled ? 1 : 0),
                new System.Xml.Linq.XAttribute("Checked", m.Checked ? 1 : 0), new System.Xml.Linq.XAttribute("Image", m.Image));
            if (m.SubMenus.Count > 0) x.Add(new System.Xml.Linq.XElement("Menus", m.SubMenus.All.Select(MenuXml)));
            return x;
        }

        internal MenuItem Owner => _owner;
        internal IEnumerable<MenuItem> All => _items;

        internal void Detach(MenuItem item)
        {
            _items.Remove(item);
            foreach (var uid in item.UidsOfTree()) _registry.Remove(uid);
        }

        internal void Register(MenuItem item)
        {
            _registry[item.UID] = item;
        }

        internal bool Contains(string uid) => _registry.ContainsKey(uid);

        private static bool IsSystemUid(string uid)
        {
            return uid.Length > 0 && uid.All(char.IsDigit);
        }
    }

    public class MenuItem
    {
        private readonly Application _application;

        internal MenuItem(Application application, Menus parent, MenuCreationParams p, Dictionary<string, MenuItem> registry)
        {
            _application = application;
            Parent = parent;
            UID = p.UniqueID;
            String = p.String ?? "";
            Type = p.Type;
            Enabled = p.Enabled;
            Checked = p.Checked;
            Image = p.Image ?? "";
            SubMenus = new Menus(application, this, registry);
        }

        internal Menus Parent { get; }

        public string UID { get; }
        public string String { get; set; }
        public BoMenuType Type { get; }
        public bool Enabled { get; set; }
        public bool Checked { get; set; }
        public string Image { get; set; }
        public Menus SubMenus { get; }

        /// <summary>Selects the entry as the user would.</summary>
        public void Activate()
        {
            Actions.Menu(_application, UID);
        }

        public override string ToString()
        {
            return UID;
        }

        internal IEnumerable<string> UidsOfTree()
        {
            yield return UID;
            foreach (var sub in SubMenus.All)
            foreach (var uid in sub.UidsOfTree())
                yield return uid;
        }
    }
}
