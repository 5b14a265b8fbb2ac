/*
 * Wraps a B1Form's item collection. The indexers look items up by UID or by position and wrap each
 * one in a new B1Item. CreateItem adds items after a UID length check and can assign a pane, and
 * Count passes straight through. Lookups try the underlying call up to three times, 10 ms apart,
 * before raising ItemException.
 */
using System;
using System.Threading;
using SAPbouiCOM;
using SBO.Logging;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    public class ItemCollection
    {
        protected readonly B1Form InnerB1Form;

        public ItemCollection(B1Form innerB1Form)
        {
            InnerB1Form = innerB1Form;
        }

        /// <summary>
        /// A fresh B1Item wrapper is built on every access, so two reads of the same UID give two
        /// distinct wrapper objects.
        /// </summary>
        public B1Item this[string itemUid]
        {
            get { return new B1Item(GetItem(itemUid), InnerB1Form); }
        }

        public B1Item this[int index]
        {
            get { return new B1Item(GetItem(index), InnerB1Form); }
        }

        protected Item CreateItem(string itemUid, BoFormItemTypes boFormItemType)
        {
            return CreateItem(itemUid, boFormItemType, null);
        }

        protected Item CreateItem(string itemUid, BoFormItemTypes boFormItemType, int? panelevel)
        {
            // A UID over ten characters is rejected before the form is touched, so nothing is
            // added; a six-character UID such as "BOY_43" passes.
            if (itemUid.Length > 10)
            {
                throw new UidToLongException(itemUid, 10, this);
            }
            var newItem = InnerB1Form.InnerFormItems.Add(itemUid, boFormItemType);
            // Null or -1 leaves the pane settings as the form creates them. Any other value sets
            // both FromPane and ToPane to it, tying the item to that one pane level; for example,
            // 2 gives a range of 2 to 2.
            if (panelevel.HasValue && panelevel.Value != -1)
            {
                newItem.FromPane = (int)panelevel;
                newItem.ToPane = (int)panelevel;
            }
            return newItem;
        }

        /// <summary>
        /// Makes up to three attempts with a 10 ms pause before each retry, so an unknown UID fails
        /// after about 20 ms of waiting. Only the third attempt's exception escapes the nested
        /// catches, and it is wrapped in ItemException with the UID and form.
        /// </summary>
        protected Item GetItem(string itemUid)
        {
            try
            {
                try
                {
                    return InnerB1Form.InnerFormItems.Item(itemUid);
                }
                catch
                {
                    //Excatly the same bahaviour as before, but it works, so what
                    try
                    {
                        Thread.Sleep(10);
                        return InnerB1Form.InnerFormItems.Item(itemUid);
                    }
                    catch
                    {
                        //no idea why one quick recall does not do the trick, but x 3 fixed it :)
                        Thread.Sleep(10);
                        return InnerB1Form.InnerFormItems.Item(itemUid);
                    }

                }
            }
            catch (Exception ex)
            {
                throw new ItemException(itemUid, InnerB1Form, ex);
            }
        }

        /// <summary>
        /// Makes the same three attempts as the UID lookup, with the index carried into
        /// ItemException instead.
        /// </summary>
        protected Item GetItem(int index)
        {
            try
            {
                try
                {
                    return InnerB1Form.InnerFormItems.Item(index);
                }
                catch
                {
                    try
                    {
                        Thread.Sleep(10);
                        return InnerB1Form.InnerFormItems.Item(index);
                    }
                    catch
                    {
                        //no idea why one quick recall does not do the trick, but x 3 fixed it :)
                        Thread.Sleep(10);
                        return InnerB1Form.InnerFormItems.Item(index);
                    }

                }
            }
            catch (Exception ex)
            {
                throw new ItemException(index, InnerB1Form, ex);
            }
        }

        public int Count
        {
            get
            {
                return InnerB1Form.InnerFormItems.Count;
            }
        }
    }
}
