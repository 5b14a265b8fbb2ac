/*
 * Wraps one child table's general data collection and exposes its rows as a line collection,
 * building a new wrapper on each Lines access.
 */
using SAPbobsCOM;

namespace SBO.DI
{
    public class B1UserObjectChild
    {
        private readonly GeneralDataCollection _innerCollection;

        public B1UserObjectChild(GeneralDataCollection innerCollection)
        {
            _innerCollection = innerCollection;
        }

        public B1UserObjectLineCollection Lines
        {
            get
            {
                return new B1UserObjectLineCollection(_innerCollection);
            }
        }
    }
}
