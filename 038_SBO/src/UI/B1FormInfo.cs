/*
 * Keeps the title and type of the form description that Connection.SboApplication.ResourceData
 * returns for a form type. Item lookups do not reuse that description but fetch it again by the
 * stored Type on every call.
 */
using SAPbouiCOM;

namespace SBO.UI
{
    public class B1FormInfo
    {
        public B1FormInfo(string formType)
        {
            FormInfo formInfo = Connection.SboApplication.ResourceData.GetFormInfo(formType);
            Title = formInfo.Title;
            Type = formInfo.Type;
        }

        public string Title {
            get;
            private set;
        }

        public string Type {
            get;
            private set;
        }

        public ItemInfo GetItemInfo(string itemUid, string columnUid)
        {
            return Connection.SboApplication.ResourceData.GetFormInfo(this.Type).GetItemInfo(itemUid, columnUid);
        }

        public ItemInfo GetItemInfo(string itemUid)
        {
            return GetItemInfo(itemUid, "-1");
        }
    }
}
