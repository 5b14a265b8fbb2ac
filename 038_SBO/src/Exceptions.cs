/*
 * Defines the exception types the SBO library throws for user datasources, form items,
 * user-defined fields, tables, keys and objects, data tables, form creation and object keys. Each
 * type derives directly from Exception and builds its whole message in the constructor with
 * String.Format, so callers pass only the identifiers involved and never compose text themselves.
 * Constructors that take a form read its TypeEx and Title while formatting, so the form must be
 * non-null and readable at the point of the throw. None of these types adds fields: all they carry
 * is Message and, where one is given, InnerException.
 */
using System;
using System.Runtime.Serialization;
using System.Security;
using SAPbouiCOM;

namespace SBO
{
    #region UserDataSource Exceptions
    /// <summary>
    /// Exception to indicate that a user datasource of type shortText was used without specifying a length.
    /// </summary>
    public class UserDatasourceShortTextException : Exception
    {
        /// <summary>
        /// The uid is inserted as is; a null uid formats as an empty string, because String.Format
        /// renders null arguments as empty text.
        /// </summary>
        public UserDatasourceShortTextException(string uid)
            : base(String.Format("A userdatasource: {0} of type shortText must use the overload version that also specifies a length too", uid))
        { }
    }


    /// <summary>
    /// Exception to indicate that the a user datasource was not found on a ceratin form
    /// </summary>
    public class UserDatasouceException : Exception
    {
        /// <summary>
        /// The message names the form type (TypeEx) followed by its title in parentheses. For
        /// example, uid "U_Qty" on a form of type "Orders" titled "Sales" yields
        /// "...userdatasource: U_Qty on form Orders (Sales) ...". A null form throws
        /// NullReferenceException while the message is being built, so this exception is never
        /// raised.
        /// </summary>
        public UserDatasouceException(string uid, IForm form)
            : base(String.Format("Error working with userdatasource: {0} on form {1} ({2}) [UID can max be up to 10 chars long], or userdatasource is missing", uid, form.TypeEx, form.Title))
        { }

        /// <summary>
        /// Used for index-based lookups; unlike the uid overload it carries no length hint, because
        /// an index cannot be too long.
        /// </summary>
        public UserDatasouceException(int index, IForm form)
            : base(String.Format("Error working with userdatasource with index: {0} on form {1} ({2})", index, form.TypeEx, form.Title))
        { }
    }
    #endregion UserDataSource Exceptions


    #region Item Exceptions
    /// <summary>
    /// Exception to indicate that an item could not be found by it's uid
    /// </summary>
    public class ItemException : Exception
    {
        /// <summary>
        /// The lookup failure is kept as the inner exception, so its stack trace stays reachable.
        /// The form here is the library's B1Form wrapper rather than the raw IForm taken by the
        /// datasource exceptions.
        /// </summary>
        public ItemException(string itemUid, global::SBO.UI.B1Form form, Exception inner)
            : base(String.Format("Could not find Item with UID: \"{0}\" on Form: {1} ({2})", itemUid, form.TypeEx, form.Title), inner) { }

        /// <summary>
        /// Has the same message shape as the uid overload, with the numeric index quoted in place
        /// of the uid.
        /// </summary>
        public ItemException(int index, global::SBO.UI.B1Form form, Exception inner)
            : base(String.Format("Could not find Item with Index: \"{0}\" on Form: {1} ({2})", index, form.TypeEx, form.Title), inner) { }
    }

    /// <summary>
    /// Exception to indicate that an item could not be cast to a certain item type
    /// </summary>
    public class InvalidItemException : Exception
    {
        /// <summary>
        /// Only the item uid and the form are reported; the type the cast was aimed at is not part
        /// of the message.
        /// </summary>
        public InvalidItemException(string itemUid, IForm form)
            : base(String.Format("Invalid Item : \"{0}\" on Form: {1} ({2})", itemUid, form.TypeEx, form.Title))
        { }
    }
    #endregion Item Exceptions

    #region HelperClasses
    /// <summary>
    /// Exception to indicate that the description of a user defined field is too long
    /// </summary>
    public class UdfDecriptionToLongException : Exception
    {
        /// <summary>
        /// maxLenght is only printed, and no length check happens here, so the caller decides when
        /// the limit has been exceeded.
        /// </summary>
        public UdfDecriptionToLongException(string fieldUid, string tableName, string description, int maxLenght)
            : base(String.Format("Error creating userdefined field: \"{0}\" to table: {1} (Description: \"{2}\" to long (Max. {3}))", fieldUid, tableName, description, maxLenght))
        { }
    }

    public class UdfUidToLongException : Exception
    {
        public UdfUidToLongException(string fieldUid, string tableName, int maxLenght)
            : base(String.Format("Error creating userdefined field: \"{0}\" to table: {1} (Field uid to long (Max. {2}))", fieldUid, tableName, maxLenght))
        { }
    }

    public class UdfTableNameToLongException : Exception
    {
        public UdfTableNameToLongException(string fieldUid, string tableName, int maxLenght)
            : base(String.Format("Error creating userdefined field: \"{0}\" to table: {1} (Tablename to long (Max. {2}))", fieldUid, tableName, maxLenght))
        { }
    }

    public class UdfLinkTableNameToLongException : Exception
    {
        /// <summary>
        /// The link table name is reported separately from the owning table, so the message shows
        /// which of the two names broke the limit.
        /// </summary>
        public UdfLinkTableNameToLongException(string fieldUid, string tableName, string linkTableName, int maxLenght)
            : base(String.Format("Error creating userdefined field: \"{0}\" to table: {1} (LinkTablename: \"{2}\" to long (Max. {3}))", fieldUid, tableName, linkTableName, maxLenght))
        { }
    }

    public class UdfMandatoryException : Exception
    {
        public UdfMandatoryException(string fieldUid, string tableName)
            : base(String.Format("Error creating userdefined field: \"{0}\" to table: {1} (A field can not be mandatory without a default value)", fieldUid, tableName))
        { }
    }

    public class UdfTypeMatchException : Exception
    {
        /// <summary>
        /// Both enum values are rendered with ToString, which gives the member name, so the message
        /// shows the names of the type and subtype that don't fit together rather than their
        /// numbers.
        /// </summary>
        public UdfTypeMatchException(string fieldUid, string tableName, SAPbobsCOM.BoFieldTypes type, SAPbobsCOM.BoFldSubTypes subType)
            : base(String.Format("Error creating field: {0} in table: {1} (type ({2}) and subType ({3}) does not fit)", fieldUid, tableName, type.ToString(), subType.ToString()))
        { }
    }

    public class UdfException : Exception
    {
        public UdfException(string fieldUid, string tableName, string error)
            : base(String.Format("Error creating field: {0} in table: {1} ({2})", fieldUid, tableName, error))
        { }

        /// <summary>
        /// The caller's initialMessage replaces the fixed "Error creating field" prefix, so the
        /// same type can report other operations. For example, ("U_X", "T1", "busy", "Error
        /// updating field") gives "Error updating field: U_X in table: T1 (busy)".
        /// </summary>
        public UdfException(string fieldUid, string tableName, string error, string initialMessage)
            : base(String.Format("{0}: {1} in table: {2} ({3})", initialMessage, fieldUid, tableName, error))
        { }
    }

    public class UdtException : Exception
    {
        public UdtException(string message, string tableName, string error)
            : base(String.Format("{0}: {1} ({2})", message, tableName, error))
        { }
    }

    public class UdkException : Exception
    {
        /// <summary>
        /// The parameters arrive as table, then key, but the message prints the key first. The
        /// second overload takes keyName before tableName, so the argument order differs between
        /// the two constructors.
        /// </summary>
        public UdkException(string message, string tableName, string keyName, string error)
            : base(String.Format("{0}: {1} in table: {2} ({3})", message, keyName, tableName, error))
        { }
        /// <summary>
        /// The unique flag is printed with Boolean.ToString, which appears in the message as, for
        /// example, "unique=[True]".
        /// </summary>
        public UdkException(string message, string keyName, string tableName, string field, bool unique, string error)
            : base(String.Format("{0}: {1} in table: {2} with field: {3} unique=[{4}] ({5})", message, keyName, tableName, field, unique, error))
        { }
    }

    public class UdoException : Exception
    {
        public UdoException(string message, string uid, string error)
            : base(String.Format("{0}: {1} ({2})", message, uid, error))
        { }
    }

    public class UdfRemoveException : Exception
    {
        public UdfRemoveException(string fieldUid, string tableName, string error)
            : base(String.Format("Error removing field: {0} in table: {1} ({2})", fieldUid, tableName, error))
        { }
    }

    public class DataTableNowFoundException : Exception
    {
        /// <summary>
        /// Takes the form type as a plain string rather than a form object, so it can be thrown
        /// without a form reference.
        /// </summary>
        public DataTableNowFoundException(string uid, string formtype)
            : base(String.Format("Error getting DataTable with uid: {0} on formtype: {1}", uid, formtype))
        { }

        public DataTableNowFoundException(int index, string formtype)
            : base(String.Format("Error getting DataTable with index: {0} on formtype: {1}", index, formtype))
        { }
    }

    /// <summary>
    /// Carries only the caller's message; there is no overload that takes an inner exception.
    /// </summary>
    [Serializable]
    public class FormCreationException : Exception
    {
        public FormCreationException(string message)
            : base(message)
        { }
    }
    #endregion HelperClasses

    #region ObjectKeyExceptions

    /// <summary>
    /// Provides the four conventional exception constructors, including the protected one the
    /// runtime uses to rebuild the exception from SerializationInfo during deserialization.
    /// </summary>
    [global::System.Serializable]
    public class ObjectKeyException : Exception
    {
        public ObjectKeyException() { }
        public ObjectKeyException(string message) : base(message) { }
        public ObjectKeyException(string message, Exception inner) : base(message, inner) { }
        protected ObjectKeyException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
    #endregion ObjectKeyExceptions
}
