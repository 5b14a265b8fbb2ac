using SAPbobsCOM;

namespace SBO.DI
{
    /// <summary>
    /// Master-data user object whose primary key is the string Code.
    /// </summary>
    public class B1UserObjectMasterData : B1UserObject
    {

        public B1UserObjectMasterData(string uid)
            : base(uid)
        {
        }

        public void GetByKey(string code)
        {
            GetByKey("Code", code);
        }

        public string Add()
        {
            // Returns the Code of the created record from the parameters the service returns.
            return ((GeneralDataParams)base.Add()).GetProperty("Code").ToString();
        }

        /// <summary>
        /// Determines whether a specific B1 user object master record is currently stored.
        /// </summary>
        /// <param name="code">The primary document key to use to find the B1 user object master record.</param>
        /// <returns><c>true</c> if the B1 user object master record is currently stored, <c>false</c> otherwise.</returns>
        public bool ExistRecord(string code)
        {
            // Any COM error from the lookup is read as "not found", so connection faults also give
            // false.
            try
            {
                // On success this also loads the record into the wrapper.
                this.GetByKey(code);
                return true;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return false;
            }
        }
    }
}
