/*
 * Holds the item-related switches and the item SQL taken from configuration. The constructor fixes
 * every value, except that ItemSql also has a public setter.
 */
namespace Toolbox.Model
{
    public class ConfigItems
    {
        /// <summary>
        /// Each parameter maps one to one onto a property, with useHideFromListItem stored as
        /// UseHideFromList.
        /// </summary>
        public ConfigItems(bool useGoToNew, bool useGoToNewCtrlTrigger, bool useAutoCodes, bool useSaleToPurchaseDimensions, bool useStartInDescription, bool useHideFromListItem, string itemSql)
        {
            UseGoToNew = useGoToNew;
            UseGoToNewCtrlTrigger = useGoToNewCtrlTrigger;
            UseAutoCodes = useAutoCodes;
            UseSaleToPurchaseDimensions = useSaleToPurchaseDimensions;
            UseStartInDescription = useStartInDescription;
            UseHideFromList = useHideFromListItem;
            ItemSql = itemSql;
        }

        public bool UseGoToNew { get; private set; }

        /// <summary>
        /// GoToNew reads this to decide whether Ctrl+click or a plain click jumps to the newly
        /// added item.
        /// </summary>
        public bool UseGoToNewCtrlTrigger { get; private set; }

        public bool UseAutoCodes { get; private set; }

        public bool UseSaleToPurchaseDimensions { get; private set; }

        public bool UseStartInDescription { get; private set; }

        public bool UseHideFromList { get; private set; }

        public string ItemSql { get; set; }
    }
}
