using SAPbobsCOM;

namespace SBO.DI
{
    /// <summary>
    /// Document user object whose primary key is the integer DocEntry.
    /// </summary>
    public class B1UserObjectDocument : B1UserObject
    {

        public B1UserObjectDocument(string uid)
            : base(uid)
        {
        }

        public void GetByKey(int docEntry)
        {
            // The key is passed as text because GetByKey sets a string property.
            GetByKey("DocEntry", docEntry.ToString());
        }

       public int Add()
        {
           // Returns the DocEntry the service assigned to the new document.
           return System.Convert.ToInt32(((GeneralDataParams)base.Add()).GetProperty("DocEntry"));
        }

        /// <summary>
        /// Determines whether a specific B1 user object document record is currently stored.
        /// </summary>
        /// <param name="docEntry">The primary document key to use to find the B1 user object document record.</param>
        /// <returns><c>true</c> if the B1 user object document record is currently stored, <c>false</c> otherwise.</returns>
        public bool ExistRecord(int docEntry)
        {
            // Any COM error counts as a missing record, including errors unrelated to the key.
            try
            {
                // A found record stays loaded, so a later Update or Remove acts on it.
                this.GetByKey(docEntry);
                return true;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return false;
            }
        }
    }
}
