/*
 * Wraps a form's user data sources: it adds them with or without a length, fetches them by UID or
 * index, and reports the count. Every access goes through the B1Form's InnerFormUserDataSources.
 * Any failure is turned into a UserDatasouceException that carries the UID or index and the form.
 */
using SAPbouiCOM;
using SBO.UI.FormItems;

// ReSharper disable once CheckNamespace

namespace SBO.UI.FormItemCollections
{
    #region UserDatasourceCollection

    public class UserDatasourceCollection
    {
        private readonly B1Form _b1Form;

        public UserDatasourceCollection(B1Form b1Form)
        {
            _b1Form = b1Form;
        }

        /// <summary>
        /// The catch has no filter, so any error from Add, such as a duplicate UID, becomes a
        /// UserDatasouceException.
        /// </summary>
        public B1UserDatasource Add(string uid, BoDataType type, int length)
        {
            try
            {
                return new B1UserDatasource(_b1Form.InnerFormUserDataSources.Add(uid, type, length));
            }
            catch
            {
                throw new UserDatasouceException(uid, _b1Form.InnerForm);
            }
        }

        public B1UserDatasource Add(string uid, BoDataType type)
        {
            // Short text must go through the overload with a length, so this overload rejects it
            // before touching the form.
            if (type == BoDataType.dt_SHORT_TEXT)
                throw new UserDatasourceShortTextException(uid);

            try
            {
                // -1 is passed as the length for every other data type.
                return new B1UserDatasource(_b1Form.InnerFormUserDataSources.Add(uid, type, -1));
            }
            catch
            {
                throw new UserDatasouceException(uid, _b1Form.InnerForm);
            }
        }


        /// <summary>
        /// A new B1UserDatasource wrapper is created on each access; an unknown UID raises
        /// UserDatasouceException.
        /// </summary>
        public B1UserDatasource this[string uid]
        {
            get
            {
                try
                {
                    return new B1UserDatasource(_b1Form.InnerFormUserDataSources.Item(uid));
                }
                catch
                {
                    throw new UserDatasouceException(uid, _b1Form.InnerForm);
                }
            }
        }

        /// <summary>
        /// Same as the UID indexer, but by position; an out-of-range index raises
        /// UserDatasouceException with that index.
        /// </summary>
        public B1UserDatasource this[int index]
        {
            get
            {
                try
                {
                    return new B1UserDatasource(_b1Form.InnerFormUserDataSources.Item(index));
                }
                catch
                {
                    throw new UserDatasouceException(index, _b1Form.InnerForm);
                }
            }
        }

        /// <summary>
        /// Read live from the form on each call, so it includes data sources added by any code.
        /// </summary>
        public int Count
        {
            get { return _b1Form.InnerFormUserDataSources.Count; }
        }
    }

    #endregion
}
