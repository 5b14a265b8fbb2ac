using System;
using System.Collections.Generic;
using System.Linq;
using SAPbobsCOM;

namespace SBO.DI.Metadata
{
    /// <summary>
    /// Carries the table, field and description of a field that has just been added, as passed in
    /// by the caller.
    /// </summary>
    internal class FieldAddedEventArgs : EventArgs
    {
        public string Table { get; private set; }
        public string Field { get; private set; }
        public string Description { get; private set; }

        public FieldAddedEventArgs(string table, string field, string description)
        {
            Table = table;
            Field = field;
            Description = description;
        }
    }

    /// <summary>
    /// Methods for adding and removing user defined fields ("udf") to and from SAP. 
    /// </summary>
    public abstract class UserDefinedFields
    {
        #region Events

        /// <summary>
        /// This event is internal, so only code in this assembly can subscribe to it.
        /// </summary>
        internal delegate void FieldAddedDelegate(FieldAddedEventArgs e);
        /// <summary>
        /// The event is raised only after a field is added successfully, and never when the field
        /// already exists.
        /// </summary>
        internal static event FieldAddedDelegate FieldAdded;

        #endregion

        #region AddMethods

        /// <summary>
        /// Adds alpha field with regular behavier.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="size">The size.</param>
        /// <param name="validValues">The valid values.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="mandatory">if set to <c>true</c> [mandatory].</param>
        /// <param name="linkedTable">The link to.</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        [Obsolete("Please contact PNV if you use this method (Candicate for deletion)")]
        public static void AddAlphaRegular(string tableName, string uid, string description, int size, UserDefinedFieldsValidValues validValues, string defaultValue, bool mandatory, string linkedTable, ref bool metadataChanges)
        {
            // The field type is alphanumeric with no subtype; the other arguments are passed on
            // unchanged.
            Add(tableName, uid, description, size, BoFieldTypes.db_Alpha, BoFldSubTypes.st_None, defaultValue, mandatory, linkedTable, validValues, ref metadataChanges);
        }

        /// <summary>
        /// Adds alpha field with regular behavier.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="size">The size.</param>
        /// <param name="linkedTable">The link to what other udt.</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddAlphaRegular(string tableName, string uid, string description, int size, string linkedTable, ref bool metadataChanges)
        {
            // Uses an empty default value, makes the field optional and gives it no valid values.
            Add(tableName, uid, description, size, BoFieldTypes.db_Alpha, BoFldSubTypes.st_None, string.Empty, false, linkedTable, null, ref metadataChanges);
        }
        /// <summary>
        /// Adds alpha field with regular behavier.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="size">The size.</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddAlphaRegular(string tableName, string uid, string description, int size, ref bool metadataChanges)
        {
            // Uses no linked table, no default value and no valid values, and makes the field
            // optional.
            Add(tableName, uid, description, size, BoFieldTypes.db_Alpha, BoFldSubTypes.st_None, string.Empty, false, string.Empty, null, ref metadataChanges);
        }

        /// <summary>
        /// Adds alpha field with regular behavier.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="validValues">The valid values. If validValues == null - a textbox will be shown - else the new udf will be shown as a "dropdown box"</param>
        /// <param name="size">The size.</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddAlphaRegular(string tableName, string uid, string description, int size, UserDefinedFieldsValidValues validValues, ref bool metadataChanges)
        {
            // With a non-null validValues the field gets a fixed list of allowed values.
            Add(tableName, uid, description, size, BoFieldTypes.db_Alpha, BoFldSubTypes.st_None, string.Empty, false, string.Empty, validValues, ref metadataChanges);
        }

        /// <summary>
        /// Adds alpha field with regular behavier.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="size">The size.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="mandatory">if set to <c>true</c> [mandatory].</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddAlphaRegular(string tableName, string uid, string description, int size, string defaultValue, bool mandatory, ref bool metadataChanges)
        {
            // A mandatory field needs a non-empty defaultValue, or CheckInput throws.
            Add(tableName, uid, description, size, BoFieldTypes.db_Alpha, BoFldSubTypes.st_None, defaultValue, mandatory, string.Empty, null, ref metadataChanges);
        }

        /// <summary>
        /// Adds alpha field with regular behavier.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="validValues">The valid values. If validValues == null - a textbox will be shown - else the new udf will be shown as a "dropdown box"</param>
        /// <param name="size">The size.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="mandatory">if set to <c>true</c> [mandatory].</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddAlphaRegular(string tableName, string uid, string description, int size, UserDefinedFieldsValidValues validValues, string defaultValue, bool mandatory, ref bool metadataChanges)
        {
            // This is the same as the overload above, with no linked table.
            Add(tableName, uid, description, size, BoFieldTypes.db_Alpha, BoFldSubTypes.st_None, defaultValue, mandatory, string.Empty, validValues, ref metadataChanges);
        }

        /// <summary>
        /// Adds a address udf.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddAddress(string tableName, string uid, string description, ref bool metadataChanges)
        {
            // A size of -1 is passed for address, phone, memo, date, float and image fields.
            Add(tableName, uid, description, -1, BoFieldTypes.db_Alpha, BoFldSubTypes.st_Address, string.Empty, false, string.Empty, null, ref metadataChanges);
        }

        /// <summary>
        /// Adds an address udf.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="validValues">The valid values. If validValues == null - a textbox will be shown - else the new udf will be shown as a "dropdown box"</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddAddress(string tableName, string uid, string description, UserDefinedFieldsValidValues validValues, ref bool metadataChanges)
        {
            Add(tableName, uid, description, -1, BoFieldTypes.db_Alpha, BoFldSubTypes.st_Address, string.Empty, false, string.Empty, validValues, ref metadataChanges);
        }

        /// <summary>
        /// Adds an address udf.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="mandatory">if set to <c>true</c> [mandatory].</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddAddress(string tableName, string uid, string description, string defaultValue, bool mandatory, ref bool metadataChanges)
        {
            // A mandatory field needs a non-empty defaultValue.
            Add(tableName, uid, description, -1, BoFieldTypes.db_Alpha, BoFldSubTypes.st_Address, defaultValue, mandatory, string.Empty, null, ref metadataChanges);
        }

        /// <summary>
        /// Adds a phone udf.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="validValues">The valid values. If validValues == null - a textbox will be shown - else the new udf will be shown as a "dropdown box"</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="mandatory">if set to <c>true</c> [mandatory].</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddPhone(string tableName, string uid, string description, UserDefinedFieldsValidValues validValues, string defaultValue, bool mandatory, ref bool metadataChanges)
        {
            // Phone is a subtype of alphanumeric fields, as SetType allows.
            Add(tableName, uid, description, -1, BoFieldTypes.db_Alpha, BoFldSubTypes.st_Phone, defaultValue, mandatory, string.Empty, validValues, ref metadataChanges);
        }

        /// <summary>
        /// Adds a phone udf.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddPhone(string tableName, string uid, string description, ref bool metadataChanges)
        {
            Add(tableName, uid, description, -1, BoFieldTypes.db_Alpha, BoFldSubTypes.st_Phone, string.Empty, false, string.Empty, null, ref metadataChanges);
        }

        /// <summary>
        /// Adds a phone udf.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="validValues">The valid values. If validValues == null - a textbox will be shown - else the new udf will be shown as a "dropdown box"</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddPhone(string tableName, string uid, string description, UserDefinedFieldsValidValues validValues, ref bool metadataChanges)
        {
            Add(tableName, uid, description, -1, BoFieldTypes.db_Alpha, BoFldSubTypes.st_Phone, string.Empty, false, string.Empty, validValues, ref metadataChanges);
        }

        /// <summary>
        /// Adds a phone udf.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="mandatory">if set to <c>true</c> [mandatory].</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddPhone(string tableName, string uid, string description, string defaultValue, bool mandatory, ref bool metadataChanges)
        {
            Add(tableName, uid, description, -1, BoFieldTypes.db_Alpha, BoFldSubTypes.st_Phone, defaultValue, mandatory, string.Empty, null, ref metadataChanges);
        }

        /// <summary>
        /// Adds a text udf. (database field = memo)
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddText(string tableName, string uid, string description, ref bool metadataChanges)
        {
            // A memo field takes the size of -1 used for the other types that do not set their own
            // size.
            Add(tableName, uid, description, -1, BoFieldTypes.db_Memo, BoFldSubTypes.st_None, string.Empty, false, string.Empty, null, ref metadataChanges);
        }


        /// <summary>
        /// Adds a numeric udf.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="size">The size.</param>
        /// <param name="validValues">The valid values. If validValues == null - a textbox will be shown - else the new udf will be shown as a "dropdown box"</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="mandatory">if set to <c>true</c> [mandatory].</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddNumeric(string tableName, string uid, string description, int size, UserDefinedFieldsValidValues validValues, string defaultValue, bool mandatory, ref bool metadataChanges)
        {
            Add(tableName, uid, description, size, BoFieldTypes.db_Numeric, BoFldSubTypes.st_None, defaultValue, mandatory, string.Empty, validValues, ref metadataChanges);
        }

        /// <summary>
        /// Adds a numeric udf.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddNumeric(string tableName, string uid, string description, ref bool metadataChanges)
        {
            // Without a size, numeric fields get 11.
            Add(tableName, uid, description, 11, BoFieldTypes.db_Numeric, BoFldSubTypes.st_None, string.Empty, false, string.Empty, null, ref metadataChanges);
        }

        /// <summary>
        /// Adds a numeric udf.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="size">The size.</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddNumeric(string tableName, string uid, string description, int size, ref bool metadataChanges)
        {
            Add(tableName, uid, description, size, BoFieldTypes.db_Numeric, BoFldSubTypes.st_None, string.Empty, false, string.Empty, null, ref metadataChanges);
        }

        /// <summary>
        /// Adds a numeric udf.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="size">The size.</param>
        /// <param name="validValues">The valid values.</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddNumeric(string tableName, string uid, string description, int size, UserDefinedFieldsValidValues validValues, ref bool metadataChanges)
        {
            Add(tableName, uid, description, size, BoFieldTypes.db_Numeric, BoFldSubTypes.st_None, string.Empty, false, string.Empty, validValues, ref metadataChanges);
        }

        /// <summary>
        /// Adds a numeric udf.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="size">The size.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="mandatory">if set to <c>true</c> [mandatory].</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddNumeric(string tableName, string uid, string description, int size, string defaultValue, bool mandatory, ref bool metadataChanges)
        {
            Add(tableName, uid, description, size, BoFieldTypes.db_Numeric, BoFldSubTypes.st_None, defaultValue, mandatory, string.Empty, null, ref metadataChanges);
        }

        /// <summary>
        /// Adds a date udf.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddDate(string tableName, string uid, string description, ref bool metadataChanges)
        {
            // A date field has no subtype; AddTime below gives it the time subtype.
            Add(tableName, uid, description, -1, BoFieldTypes.db_Date, BoFldSubTypes.st_None, string.Empty, false, string.Empty, null, ref metadataChanges);
        }


        /// <summary>
        /// Adds a time udf.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddTime(string tableName, string uid, string description, ref bool metadataChanges)
        {
            Add(tableName, uid, description, -1, BoFieldTypes.db_Date, BoFldSubTypes.st_Time, string.Empty, false, string.Empty, null, ref metadataChanges);
        }


        /// <summary>
        /// Adds a rate udf.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddRate(string tableName, string uid, string description, ref bool metadataChanges)
        {
            // All float fields need one of the float subtypes; st_None is rejected by SetType.
            Add(tableName, uid, description, -1, BoFieldTypes.db_Float, BoFldSubTypes.st_Rate, string.Empty, false, string.Empty, null, ref metadataChanges);
        }


        /// <summary>
        /// Adds a sum udf.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddSum(string tableName, string uid, string description, ref bool metadataChanges)
        {
            Add(tableName, uid, description, -1, BoFieldTypes.db_Float, BoFldSubTypes.st_Sum, string.Empty, false, string.Empty, null, ref metadataChanges);
        }


        /// <summary>
        /// Adds a price udf.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddPrice(string tableName, string uid, string description, ref bool metadataChanges)
        {
            Add(tableName, uid, description, -1, BoFieldTypes.db_Float, BoFldSubTypes.st_Price, string.Empty, false, string.Empty, null, ref metadataChanges);
        }


        /// <summary>
        /// Adds a quantity udf.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddQuantity(string tableName, string uid, string description, ref bool metadataChanges)
        {
            Add(tableName, uid, description, -1, BoFieldTypes.db_Float, BoFldSubTypes.st_Quantity, string.Empty, false, string.Empty, null, ref metadataChanges);
        }


        /// <summary>
        /// Adds a percentage udf.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddPercentage(string tableName, string uid, string description, ref bool metadataChanges)
        {
            Add(tableName, uid, description, -1, BoFieldTypes.db_Float, BoFldSubTypes.st_Percentage, string.Empty, false, string.Empty, null, ref metadataChanges);
        }


        /// <summary>
        /// Adds a measure udf.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddMeasure(string tableName, string uid, string description, ref bool metadataChanges)
        {
            Add(tableName, uid, description, -1, BoFieldTypes.db_Float, BoFldSubTypes.st_Measurement, string.Empty, false, string.Empty, null, ref metadataChanges);
        }


        /// <summary>
        /// Adds a link udf.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddLink(string tableName, string uid, string description, ref bool metadataChanges)
        {
            // A link field is stored as memo with the link subtype.
            Add(tableName, uid, description, -1, BoFieldTypes.db_Memo, BoFldSubTypes.st_Link, string.Empty, false, string.Empty, null, ref metadataChanges);
        }


        /// <summary>
        /// Adds a image udf.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        public static void AddImage(string tableName, string uid, string description, ref bool metadataChanges)
        {
            // An image field is stored as alphanumeric with the image subtype.
            Add(tableName, uid, description, -1, BoFieldTypes.db_Alpha, BoFldSubTypes.st_Image, string.Empty, false, string.Empty, null, ref metadataChanges);
        }

        #endregion

        #region GeneralAddUdf

        /// <summary>
        /// Adds a udf.
        /// </summary>
        /// <param name="tableName">Name of the table (without @).</param>
        /// <param name="uid">The uid (id) of the udf.</param>
        /// <param name="description">The description.</param>
        /// <param name="size">The size.</param>
        /// <param name="type">The type.</param>
        /// <param name="subType">Type of the sub.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="mandatory">if set to <c>true</c> [mandatory].</param>
        /// <param name="linkedTable">The link to.</param>
        /// <param name="validValues">The valid values.</param>
        /// <param name="metadataChanges">if set to <c>true</c> metadata has been changed.</param>
        /// <remarks>Only use this call if you know what you are doing! User the wrappers for normal operations...</remarks>
        public static void Add(string tableName, string uid, string description, int size, BoFieldTypes type, BoFldSubTypes subType,
                               string defaultValue, bool mandatory, string linkedTable, UserDefinedFieldsValidValues validValues, ref bool metadataChanges)
        {
            #region NotLinq2SapCode
            // A field that already exists is skipped quietly: no check, no event and
            // metadataChanges stays as it was. The check uses the cache, which may be stale.
            if (ExistField(tableName, uid))
            {
                return;
            }
            #endregion

            // some sanity checks of the send-in values
            CheckInput(tableName, uid, description, linkedTable, defaultValue, mandatory);
            // Input is checked before the business object is fetched, so bad input throws without
            // touching the company.
            UserFieldsMD ufMd = (UserFieldsMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserFields);

            // The finally block below runs on both success and failure, so the object is released
            // either way.
            try
            {
                // set table, uid and description to field
                ufMd.TableName = tableName;
                // uid is passed as given; the cache compares it in upper case.
                ufMd.Name = uid;
                ufMd.Description = description;
                ufMd.LinkedTable = linkedTable;

                // defaultvalue
                ufMd.DefaultValue = defaultValue;

                // mandatory? 
                ufMd.Mandatory = mandatory ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

                // edit size == size... at this point... no use of this value is seen.
                ufMd.Size = size;
                // The edit size is always set equal to the size.
                ufMd.EditSize = size;

                // setting type and subtype
                SetType(tableName, uid, ufMd, type, subType);

                // validValues
                SetValidValues(ufMd, validValues);

                // Add!
                int lRetCode = ufMd.Add();
                // Add returns 0 when it succeeds; any other code is turned into an exception
                // below.
                if (lRetCode == 0)
                {
                    #region NotLinq2SapCode
                    // update the cache
                    if (!GetAllUserDefinedFields().Any(userDefinedField => userDefinedField.TableId.EndsWith(tableName.ToUpperInvariant()) && userDefinedField.FieldAlias == uid.ToUpperInvariant()))
                    {
                        // The entry is stored in upper case to match what is loaded from the
                        // database. The Any check above also loads the cache first if it has not
                        // been loaded yet.
                        _cachedUserDefinedFields.Add(new FieldEntry(tableName.ToUpperInvariant(), uid.ToUpperInvariant()));
                    }
                    #endregion

                    // This is set only after a successful add. The caller uses it to know that the
                    // metadata has changed.
                    metadataChanges = true;

                    // The event is raised only when somebody has subscribed to it.
                    if (FieldAdded != null)
                    {
                        FieldAdded(new FieldAddedEventArgs(tableName, uid, description));
                    }
                }
                else
                {
                    // The error number and text are read right after the failed Add, before any
                    // other call can replace them.
                    throw new UdfException(uid, tableName, GetLastError.ErrorNumberAndDescription, "Error adding UDF");
                }
            }
            finally
            {
                // The reference is dropped and a collection is forced so that the COM object is
                // released soon.
                ufMd = null;
                // This full collection runs on every call, whether the add worked or threw.
                GC.Collect();
            }
        }

        /// <summary>
        /// Sets the valid values.
        /// </summary>
        /// <param name="ufMd">The uf md.</param>
        /// <param name="validValues">The valid values.</param>
        static void SetValidValues(IUserFieldsMD ufMd, UserDefinedFieldsValidValues validValues)
        {
            // A null list means a plain text field with no values.
            if (validValues == null)
            {
                return;
            }

            // Each pair goes on its own line, starting at 0. SetCurrentLine is called before the
            // values are written, so each pair fills the line that was selected.
            int line = 0;

            ValidValuesMD oValidValues = ufMd.ValidValues;

            foreach (var pair in validValues)
            {
                oValidValues.SetCurrentLine(line);
                oValidValues.Value = pair.Key;
                oValidValues.Description = pair.Value;
                // Add adds a new empty line after the current one, so the next pair has a line to
                // go to.
                oValidValues.Add();
                line++;
            }
        }

        /// <summary>
        /// Sets the type.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="uid">The uid.</param>
        /// <param name="ufMd">The uf md.</param>
        /// <param name="type">The type.</param>
        /// <param name="subType">Type of the sub.</param>
        /// <exception cref="UdfTypeMatchException">In case of wrong setup.</exception>
        private static void SetType(string tableName, string uid, IUserFieldsMD ufMd, BoFieldTypes type, BoFldSubTypes subType)
        {
            // see http://service.sap.com/sap/support/content/(s(svtwui1hmzdmcyz051ejfe00))/~sdk/documentation/DI7500/Help/html/87c1d67c-e479-4a20-b3d5-a93d91c714c2.htm for list of valid valid typematchings
            switch (type)
            {
                // Only these pairs of type and subtype are allowed; any other pair throws before
                // Add is called.
                case BoFieldTypes.db_Alpha:

                    // subtypes
                    switch (subType)
                    {
                        case BoFldSubTypes.st_None:
                        case BoFldSubTypes.st_Address:
                        case BoFldSubTypes.st_Phone:
                        case BoFldSubTypes.st_Image:
                            ufMd.SubType = subType;
                            break;
                        default:
                            // This throws before the type is set, so ufMd keeps the type it had
                            // before.
                            throw new UdfTypeMatchException(uid, tableName, type, subType);

                    }
                    break;
                case BoFieldTypes.db_Date:

                    // subtypes
                    switch (subType)
                    {
                        case BoFldSubTypes.st_None:
                        case BoFldSubTypes.st_Time:
                            ufMd.SubType = subType;
                            break;
                        default:
                            throw new UdfTypeMatchException(uid, tableName, type, subType);

                    }
                    break;
                // A float field must always have a subtype; st_None throws here.
                case BoFieldTypes.db_Float:

                    // subtypes
                    switch (subType)
                    {
                        case BoFldSubTypes.st_Rate:
                        case BoFldSubTypes.st_Sum:
                        case BoFldSubTypes.st_Price:
                        case BoFldSubTypes.st_Quantity:
                        case BoFldSubTypes.st_Percentage:
                        case BoFldSubTypes.st_Measurement:
                            ufMd.SubType = subType;
                            break;
                        default:
                            throw new UdfTypeMatchException(uid, tableName, type, subType);

                    }
                    break;
                case BoFieldTypes.db_Memo:

                    // subtypes
                    switch (subType)
                    {
                        case BoFldSubTypes.st_None:
                        case BoFldSubTypes.st_Link:
                            ufMd.SubType = subType;
                            break;
                        default:
                            throw new UdfTypeMatchException(uid, tableName, type, subType);

                    }
                    break;
                // Numeric fields accept only st_None.
                case BoFieldTypes.db_Numeric:

                    switch (subType)
                    {
                        case BoFldSubTypes.st_None:
                            ufMd.SubType = subType;
                            break;
                        default:
                            throw new UdfTypeMatchException(uid, tableName, type, subType);
                    }
                    // A type that is not listed skips all checks, keeps the subtype already on the
                    // object and is still set below.
                    break;

            }

            // The type is set after the subtype, and only if the subtype check passed.
            ufMd.Type = type;
        }

        /// <summary>
        /// Checks the input.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="uid">The uid.</param>
        /// <param name="description">The description.</param>
        /// <param name="linkedTable">The linked table.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="mandatory">if set to <c>true</c> [mandatory].</param>
        /// <exception cref="UdfException">In case of error.</exception>
        private static void CheckInput(string tableName, string uid, string description, string linkedTable, string defaultValue, bool mandatory)
        {
            // These are the largest lengths allowed: description 30, uid 18, table name 19, linked
            // table 19. A null argument throws a NullReferenceException here.
            if (description.Length > 30)
            {
                throw new UdfDecriptionToLongException(uid, tableName, description, 30);
            }

            if (uid.Length > 18)
            {
                throw new UdfUidToLongException(uid, tableName, 18);
            }

            if (tableName.Length > 19)
            {
                throw new UdfTableNameToLongException(uid, tableName, 19);
            }

            if (linkedTable.Length > 19)
            {
                throw new UdfLinkTableNameToLongException(uid, tableName, linkedTable, 19);
            }

            // Only a mandatory field with an empty default value is rejected. An optional field
            // may have no default value.
            if (defaultValue == (String.Empty))
            {
                if (mandatory)
                {
                    throw new UdfMandatoryException(uid, tableName);
                }
            }
        }

        /// <summary>
        /// Does the field already exist?
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="uid">The uid.</param>
        /// <returns><c>true</c> if the field already exists; otherwise, <c>false</c>.</returns>
        public static bool ExistField(string tableName, string uid)
        {
            // The table is matched by its end, so "OCRD" matches stored ids such as "OCRD" or
            // "@OCRD", but also any other id that ends with the same letters. Both sides are
            // compared in upper case.
            return GetAllUserDefinedFields().Any(userDefinedField => userDefinedField.TableId.EndsWith(tableName.ToUpperInvariant()) && userDefinedField.FieldAlias == uid.ToUpperInvariant());
        }

        /// <summary>
        /// We cache all user defined fields...
        /// </summary>
        private static List<FieldEntry> _cachedUserDefinedFields;
        
        /// <summary>
        /// Internal class used for caching existing udf's
        /// </summary>
        private class FieldEntry
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="FieldEntry"/> class.
            /// </summary>
            /// <param name="tableId">The table ID.</param>
            /// <param name="fieldAlias">The field alias.</param>
            public FieldEntry(string tableId, string fieldAlias)
            {
                TableId = tableId;
                FieldAlias = fieldAlias;
            }

            /// <summary>
            /// Gets the table ID.
            /// </summary>
            /// <value>The table ID.</value>
            public string TableId { get; private set; }
            /// <summary>
            /// Gets the field alias.
            /// </summary>
            /// <value>The field alias.</value>
            public string FieldAlias { get; private set; }
        }

        /// <summary>
        /// Gets all user defined fields.
        /// </summary>
        /// <returns></returns>
        private static IEnumerable<FieldEntry> GetAllUserDefinedFields()
        {
            // The database is read only on first use, or after ClearCache. Changes made elsewhere
            // are not seen until then.
            return _cachedUserDefinedFields ?? (_cachedUserDefinedFields = GetAllUserDefinedFieldsFromDatabase());
        }

        /// <summary>
        /// Gets all user defined fields from the database.
        /// </summary>
        private static List<FieldEntry> GetAllUserDefinedFieldsFromDatabase()
        {
            var resultList = new List<FieldEntry>();

            // This reads every field of the company, one row per field.
            var rs = new B1Recordset("SELECT TableID, AliasID FROM CUFD");
            while (!rs.EoF)
            {
                // Both columns are stored in upper case so that the comparisons made with
                // ToUpperInvariant match.
                resultList.Add(new FieldEntry(rs.GetValueAsString("TableID").ToUpperInvariant(),
                    rs.GetValueAsString("AliasID").ToUpperInvariant()));
                rs.MoveNext();
            }
            // The recordset is dropped and a collection is forced to release the COM object.
            rs = null;
            GC.Collect();

            return resultList;
        }

        /// <summary>
        /// Removes the specified table name.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="uid">The uid.</param>
        /// <param name="metadataChanges">if set to <c>true</c> [metadata changes].</param>
        /// <exception cref="UdfException">In case of error</exception>
        public static void Remove(string tableName, string uid, ref bool metadataChanges)
        {
            try
            {
                // The id is looked up in the database and not in the cache, so fields missing from
                // the cache can still be removed.
                int? fieldId = GetFieldId(tableName, uid);
                // When the field does not exist, nothing is removed, nothing throws and
                // metadataChanges stays unchanged.
                if (fieldId.HasValue)
                {
                    var usFildsMd = (UserFieldsMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserFields);
                    // When GetByKey fails, the method does nothing and does not throw.
                    if (usFildsMd.GetByKey(tableName, fieldId.Value) || usFildsMd.GetByKey("@" + tableName, fieldId.Value))
                    {
                        // A return code other than 0 means failure; it throws before the cache and
                        // the flag are changed.
                        if (usFildsMd.Remove() != 0)
                        {
                            throw new UdfException(uid, tableName, "Error removing udf: " + GetLastError.ErrorNumberAndDescription);
                        }

                        #region NotLinq2SapCode
                        // A cache that has not been loaded yet is left alone; it will be read
                        // fresh from the database.
                        if (_cachedUserDefinedFields != null)
                        {
                            var found = _cachedUserDefinedFields.FirstOrDefault(userDefinedField => userDefinedField.TableId.EndsWith(tableName.ToUpperInvariant()) && userDefinedField.FieldAlias == uid.ToUpperInvariant());
                            if (found != null)
                            {
                                // Only the first matching entry is removed.
                                _cachedUserDefinedFields.Remove(found);
                            }
                        }
                        #endregion

                        // This is set only after the removal in the database worked.
                        metadataChanges = true;
                    }
                }
            }
            finally
            {
                GC.Collect();
            }
        }

        /// <summary>
        /// The next existence check reloads all fields from the database.
        /// </summary>
        public static void ClearCache()
        {
            _cachedUserDefinedFields = null;
        }

        /// <summary>
        /// Gets the field id.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="uid">The uid.</param>
        /// <returns>The field id of the requested field</returns>
        private static int? GetFieldId(string tableName, string uid)
        {
            lock (new object())
            {
                string result;
                const string SQL = "SELECT FieldID FROM CUFD WHERE (TableID = '{0}' OR TableID = '@{0}') and AliasID = '{1}'";
                // Quotes are doubled before the values go into the SQL. tableName is compared
                // as given or with the @ prefix, not by its end as in the cache.
                result = B1Recordset.GetStringValueFromSQL(String.Format(SQL, EscapeSqlLiteral(tableName), EscapeSqlLiteral(uid)));
                GC.Collect();
                // An empty result means there is no such field and gives null. Any other result
                // must be numeric, or Convert throws.
                return string.IsNullOrEmpty(result) ? (int?)null : Convert.ToInt32(result);
            }
        }

        /// <summary>
        /// Escapes a value for use inside a quoted SQL string literal.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The escaped value.</returns>
        private static string EscapeSqlLiteral(string value)
        {
            // Each single quote becomes two, so O'Brien becomes O''Brien inside the quotes. Null
            // stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion
    }
}
