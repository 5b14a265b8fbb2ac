/*
 * Wraps a B1UserObjectLine and has an indexer that passes each lookup by string child id straight
 * to that line's Child method, keeping no state of its own.
 */
using SAPbobsCOM;

namespace SBO.DI
{
    public class B1UserObjectChildCollection
    {
        private readonly B1UserObjectLine _innerRecord;

        public B1UserObjectChildCollection(B1UserObjectLine record)
        {
            _innerRecord = record;
        }

        public B1UserObjectChild this[string childUid]
        {
            get
            {
                return _innerRecord.Child(childUid);
            }
        }
    }
}
