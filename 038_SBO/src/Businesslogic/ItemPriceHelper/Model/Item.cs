/*
 * Holds an item's code, group, manufacturer, property flags keyed by int and prices keyed by int,
 * all fixed at construction.
 */
using System.Collections.Generic;

namespace SBO.Businesslogic.ItemPriceHelper.Model {
    public class Item {
        private readonly string _itemCode;
        private readonly int _itemGroup;
        private readonly Dictionary<int, ItemPrice> _itemPrices;
        private readonly int _manufacturer;
        private readonly Dictionary<int, bool> _properties;

        public Item(string itemCode, int itemGroup, int manufacturer, Dictionary<int, bool> properties,
            Dictionary<int, ItemPrice> itemPrices) {
            _itemCode = itemCode;
            _itemGroup = itemGroup;
            _manufacturer = manufacturer;
            // The dictionaries are stored as given, not copied, so later changes made by the
            // caller or through the ItemPrices and Properties getters show up in this item, and a
            // null argument stays null.
            _properties = properties;
            _itemPrices = itemPrices;
        }

        public Dictionary<int, ItemPrice> ItemPrices {
            get { return _itemPrices; }
        }

        public string ItemCode {
            get { return _itemCode; }
        }

        public int ItemGroup {
            get { return _itemGroup; }
        }

        public int Manufacturer {
            get { return _manufacturer; }
        }

        public Dictionary<int, bool> Properties {
            get { return _properties; }
        }
    }
}
