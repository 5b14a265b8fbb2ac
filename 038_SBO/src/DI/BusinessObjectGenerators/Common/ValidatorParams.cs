/*
 * Holds the collection of business objects that a validator works on, set once in the constructor.
 */
using System.Collections.Generic;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    internal class ValidatorParams
    {
        public IEnumerable<IB1BusinessObject> BusinessObjects { get; private set; }

        public ValidatorParams(IEnumerable<IB1BusinessObject> businessObjects)
        {
            BusinessObjects = businessObjects;
        }
    }
}
