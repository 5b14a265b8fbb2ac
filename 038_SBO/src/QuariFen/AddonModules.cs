/*
 * Keeps IModule objects in a CollectionBase list with typed add, remove and index access; the
 * indexer casts each stored entry back to IModule.
 */
using System.Collections;
using SBO.Feedback.Model;

namespace SBO.QuariFen
{
    public class AddonModules : CollectionBase
    {
        public new IModule this[int index]
        {
            get
            {
                return (IModule)InnerList[index];
            }
        }

        public void Add(IModule module)
        {
            InnerList.Add(module);
        }

        public void Remove(IModule module)
        {
            InnerList.Remove(module);
        }
    }
}
