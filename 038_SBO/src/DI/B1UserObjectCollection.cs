using SAPbobsCOM;

namespace SBO.DI
{
    /// <summary>
    /// Wraps the list of keys a user object's general service returns for its records.
    /// </summary>
    public class B1UserObjectCollection
    {
        private readonly GeneralCollectionParams _innerCollection;

        public B1UserObjectCollection(GeneralCollectionParams generalCollectionParams)
        {
            _innerCollection = generalCollectionParams;
        }
    }
}
