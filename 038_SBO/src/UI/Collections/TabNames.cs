/*
 * Ordered list of tab name strings built on CollectionBase; Remove deletes the first equal name
 * and ignores a name that is not present.
 */
using System.Collections;

namespace SBO.UI.Collections
{
    public class TabNames : CollectionBase
    {
        public string this[int index]
        {
            get { return InnerList[index].ToString(); }
            set { InnerList[index] = value; }
        }

        public void Add(string tabName)
        {
            InnerList.Add(tabName);
        }

        public void Remove(string tabName)
        {
            InnerList.Remove(tabName);
        }
    }
}
