/*
 * Looks up an item, or a column within an item, on a form through B1FormInfo and keeps only its
 * alias. The two-argument overloads pass "-1" as column id; the formType overloads build a new
 * B1FormInfo on each call, whereas the others reuse the one passed in.
 */
using SAPbouiCOM;

namespace SBO.UI
{
    public class B1ItemInfo
    {
        public B1ItemInfo(B1FormInfo forminfo, string itemUid, string columnUid)
        {
            var itemInfo = forminfo.GetItemInfo(itemUid, columnUid);
            Alias = itemInfo.Alias;
        }

        public B1ItemInfo(string formType, string itemUid, string columnUid)
        {
            var itemInfo = new B1FormInfo(formType).GetItemInfo(itemUid, columnUid);
            Alias = itemInfo.Alias;
        }

        public B1ItemInfo(B1FormInfo formInfo, string itemUid)
        {
            var itemInfo = formInfo.GetItemInfo(itemUid, "-1");
            Alias = itemInfo.Alias;
        }

        public B1ItemInfo(string formType, string itemUid)
        {
            var itemInfo = new B1FormInfo(formType).GetItemInfo(itemUid, "-1");
            Alias = itemInfo.Alias;
        }

        public string Alias { get; private set; }
    }
}
