/*
 * Creates and looks up linked-button items on a form. Each new button is tied to another item by
 * UID, given height 9 and a linked object type, which defaults to none. It is then wrapped in
 * B1LinkedButton.
 */
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    public class LinkedButtonCollection : ItemCollection
    {
        public LinkedButtonCollection(B1Form innerB1Form) : base(innerB1Form) { }

        /// <summary>
        /// Any failure is rethrown as a plain Exception naming both UIDs; only the original message
        /// is kept, not the original exception as an inner exception.
        /// </summary>
        public B1LinkedButton Add(string itemUid, string itemUidForLinkedItem, BoLinkedObject linkedObject = BoLinkedObject.lf_None)
        {
            try
            {
                Item newItem = CreateItem(itemUid, BoFormItemTypes.it_LINKED_BUTTON); 
                newItem.LinkTo = itemUidForLinkedItem;
                newItem.Height = 9;
                var linkedButton = (LinkedButton)newItem.Specific;
                linkedButton.LinkedObject = linkedObject;
                return new B1LinkedButton(newItem, InnerB1Form);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Error adding LinkedButton " + itemUid + " (tied to " + itemUidForLinkedItem + "): " + ex.Message);
            }
        }

        /// <summary>
        /// Same as Add, except the item is created on the given pane level.
        /// </summary>
        public B1LinkedButton AddToPane(int panelevel, string itemUid, string itemUidForLinkedItem, BoLinkedObject linkedObject = BoLinkedObject.lf_None)
        {
            try
            {
                Item newItem = CreateItem(itemUid, BoFormItemTypes.it_LINKED_BUTTON, panelevel);
                newItem.LinkTo = itemUidForLinkedItem;
                newItem.Height = 9;
                var linkedButton = (LinkedButton)newItem.Specific;
                linkedButton.LinkedObject = linkedObject;
                return new B1LinkedButton(newItem, InnerB1Form);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Error adding LinkedButton " + itemUid + " (tied to " + itemUidForLinkedItem + "): " + ex.Message);
            }
        }

        /// <summary>
        /// Builds a new B1LinkedButton wrapper over the existing item on every read, so two reads
        /// return different wrapper objects for the same item.
        /// </summary>
        public B1LinkedButton this[string uid]
        {
            get
            {
                Item item = GetItem(uid);
                return new B1LinkedButton(item, InnerB1Form);
            }
        }
    }
}
