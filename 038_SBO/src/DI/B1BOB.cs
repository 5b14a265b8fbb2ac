using System;
using SAPbobsCOM;

namespace SBO.DI {
    public class B1BOB {
        /// <summary>
        /// Constructor initiates the SBObob object
        /// </summary>
        public B1BOB() {
            // The bridge object is fetched once, from the company connection that exists when the
            // constructor runs. The connection must be open before any B1BOB is created.
            InnerSboBob = (SBObob) Connection.SboCompany.GetBusinessObject(BoObjectTypes.BoBridge);
        }

        /// <summary>
        /// Destructor deletes the SBObob object
        /// </summary>
        ~B1BOB() {
            InnerSboBob = null;
            GC.Collect();
        }

        /// <summary>
        /// Property contains the bob instance object of Service
        /// </summary>
        public SBObob InnerSboBob { get; private set; }

        /// <summary>
        /// Format date string to datetime.
        /// </summary>
        /// <param name="dateAsString">String which is based on sap date convention (like 20080101 for the 01.01.2008)</param>
        /// <returns>Date Time object which represents input string correctly.</returns>
        public DateTime FormatStringToDate(string dateAsString) {
            DateTime returnValue;
            // Every call locks on this same instance, so only one thread at a time uses the shared
            // SBObob. A caller that locks on a B1BOB object from outside competes for this same
            // monitor.
            lock (this) {
                // The helper returns a Recordset, and the converted value is read from its first
                // field, index 0.
                returnValue = Convert.ToDateTime(
                    ((Recordset) InnerSboBob.Format_StringToDate(dateAsString)).Fields.Item(0).Value);
            }
            return returnValue;
        }

        /// <summary>
        /// Format date object to string.
        /// </summary>
        /// <param name="date">Date time object.</param>
        /// <returns>String formatted date based on the sap date string convention.</returns>
        public string FormatDateToString(DateTime date) {
            string returnValue;
            lock (this) {
                returnValue = (((Recordset) InnerSboBob.Format_DateToString(date)).Fields.Item(0).Value).ToString();
            }
            return returnValue;
        }

        /// <summary>
        /// Get the local currency of the company.
        /// </summary>
        /// <returns>A string containing the local currency.</returns>
        public string GetLocalCurrency() {
            string returnValue;
            lock (this) {
                returnValue = ((Recordset) InnerSboBob.GetLocalCurrency()).Fields.Item(0).Value.ToString();
            }
            return returnValue;
        }

        /// <summary>
        /// Get a list of all users.
        /// </summary>
        /// <returns>A recordset containing all users of the company's database. The fields and column names are: Code, Name, Password, Branch, UserSign, E_Mail, Department, and Position.</returns>
        public B1Recordset GetUserList() {
            B1Recordset returnValue;
            lock (this) {
                // The raw recordset is wrapped inside the lock. What a B1Recordset does with it is
                // defined in that class.
                returnValue = new B1Recordset(InnerSboBob.GetUserList());
            }
            return returnValue;
        }

        /// <summary>
        /// Get Business Partners.
        /// </summary>
        /// <param name="cardType">Type of business partner (Customer, Vendor, Lead)</param>
        /// <returns>Recordset containing the business partners filtered through cardType</returns>
        public B1Recordset GetBpList(BoCardTypes cardType) {
            B1Recordset returnValue;
            lock (this) {
                returnValue = new B1Recordset(InnerSboBob.GetBPList(cardType));
            }
            return returnValue;
        }

        /// <summary>
        /// Set a currency rate based on a currency and a date.
        /// </summary>
        /// <param name="currency">Currency</param>
        /// <param name="date">Date to set rate for</param>
        /// <param name="value">Currency rate to set</param>
        /// <param name="update">Flag whether to update the rate if it exists or not</param>
        public void SetCurrencyRate(string currency, DateTime date, double value, bool update) {
            lock (this) {
                InnerSboBob.SetCurrencyRate(currency, date, value, update);
            }
        }

        /// <summary>
        /// Get the valid values of a certain field.
        /// </summary>
        /// <param name="tableName">Name of the table containing the field in question.</param>
        /// <param name="fieldName">Name of the field to look up its valid values.</param>
        /// <returns>A recordset containing the valid values of the given table and field. The column names are: ValueKey and ValueDescription.</returns>
        public B1Recordset GetFieldValidValues(string tableName, string fieldName) {
            B1Recordset returnValue;
            lock (this) {
                returnValue = new B1Recordset(InnerSboBob.GetFieldValidValues(tableName, fieldName));
            }
            return returnValue;
        }

        /// <summary>
        /// Get Chart of Accounts data by code in the form /ChartOfAccountsByCodeResult/row/YourRowYouAreAskingFor.
        /// </summary>
        /// <param name="accountCode">Chart of accounts (GL account) code</param>
        /// <param name="addSeperator">add a separator (.) after every 4 levels.</param>
        public string GetAccountSegmentsByCode(string accountCode, bool addSeperator) {
            string returnValue;
            lock (this) {
                returnValue =
                    ((((Recordset) InnerSboBob.GetAccountSegmentsByCode(accountCode, addSeperator)).Fields.Item(0).Value).
                     ToString());
            }
            return returnValue;
        }

        /// <summary>
        /// Get the index value for a given date and index type.
        /// </summary>
        /// <param name="index">Index type.</param>
        /// <param name="date">Date</param>
        /// <returns>Index value</returns>
        public double GetIndexRate(string index, DateTime date) {
            double returnValue;
            lock (this) {
                returnValue =
                    Convert.ToDouble(((Recordset) InnerSboBob.GetIndexRate(index, date)).Fields.Item(0).Value,
                                     System.Globalization.CultureInfo.InvariantCulture);
            }
            return returnValue;
        }

        /// <summary>
        /// Get table names.
        /// </summary>
        /// <returns>Reacordset containing the table names of the company's database. The column's name of the table is TableName.</returns>
        public B1Recordset GetTableList() {
            B1Recordset returnValue;
            lock (this) {
                returnValue = new B1Recordset(InnerSboBob.GetTableList());
            }
            return returnValue;
        }

        #region GetItemPriceObject

        /// <summary>
        /// This is an immutable snapshot of one price row. It reads the columns named "Price" and
        /// "Currency" from the recordset's current row.
        /// </summary>
        public class ItemPriceObject {
            private readonly double _price;
            private readonly string _currency;

            public ItemPriceObject(IRecordset recordset) {
                // The two locks here are taken on the new ItemPriceObject, which no other thread
                // can yet reach. Concurrent access to the bridge is already serialized by the lock
                // in GetItemPrice.
                lock (this) {
                    // Price goes through InvariantCulture, for the same reason as the index and
                    // currency rates.
                    _price = Convert.ToDouble(recordset.Fields.Item("Price").Value, System.Globalization.CultureInfo.InvariantCulture);
                }
                lock (this) {
                    _currency = recordset.Fields.Item("Currency").Value.ToString();
                }
            }

            public string Currency {
                get {
                    return _currency;
                }
            }

            public double Price {
                get {
                    return _price;
                }
            }
        }

        #endregion GetItemPriceObject

        /// <summary>
        /// Gets an Item's price and currency for a given business partner.
        /// </summary>
        /// <param name="cardCode">Business Partner's code</param>
        /// <param name="itemCode">Item's code</param>
        /// <param name="amount">amount</param>
        /// <param name="date">date</param>
        /// <returns>object containing a property "Price" of type double and a property "Currency" of type string</returns>
        public ItemPriceObject GetItemPrice(string cardCode, string itemCode, double amount, DateTime date) {
            ItemPriceObject returnValue;
            lock (this) {
                // The recordset is wrapped while the bridge lock is still held, so both fields are
                // read before another call can reuse the bridge.
                returnValue = new ItemPriceObject(InnerSboBob.GetItemPrice(cardCode, itemCode, amount, date));
            }
            return returnValue;
        }

        /// <summary>
        /// This method will compute the due date for a certain date and a business partner.
        /// </summary>
        /// <param name="cardCode">Business partner's code</param>
        /// <param name="refDate">Date for which you wish to get the due date</param>
        /// <returns>The due date, or DateTime.MinValue if none was returned</returns>
        public DateTime GetDueDate(string cardCode, DateTime refDate) {
            DateTime returnValue;
            lock (this) {
                Recordset recordset = InnerSboBob.GetDueDate(cardCode, refDate);
                // An empty recordset is not an error here. It yields DateTime.MinValue, so callers
                // must test for that value instead of catching an exception.
                returnValue = recordset.RecordCount > 0
                                  ? Convert.ToDateTime(recordset.Fields.Item(0).Value)
                                  : DateTime.MinValue;
            }
            return returnValue;
        }

        /// <summary>
        /// Get the system currency of the company.
        /// </summary>
        /// <returns>A string containing the system currency.</returns>
        public string GetSystemCurrency() {
            string returnValue;
            lock (this) {
                // As with GetLocalCurrency, only the first field of the result is returned.
                returnValue = ((Recordset) InnerSboBob.GetSystemCurrency()).Fields.Item(0).Value.ToString();
            }
            return returnValue;
        }

        /// <summary>
        /// Get table's fields list.
        /// </summary>
        /// <param name="tableName">Table name.</param>
        /// <returns>Recordset containing the fields names, their types, and their sizes.The fields and columns names are: AliasID, TableName, Description, TypeInNumber, TypeInNAme, Size, EditSize, MappedType, SubType, LinkedTable, LinkedUDO, DefaultValue, RTable, RField, RDescription, and FldValue.</returns>
        public B1Recordset GetTableFieldList(string tableName) {
            B1Recordset returnValue;
            lock (this) {
                returnValue = new B1Recordset(InnerSboBob.GetTableFieldList(tableName));
            }
            return returnValue;
        }

        /// <summary>
        /// Get an object key by a certain value.
        /// </summary>
        /// <param name="obj">Object type of boObjectTypes</param>
        /// <param name="propertyName">Property name</param>
        /// <param name="value">object's value</param>
        /// <param name="conditions">Condition for the query BoQueryConditions</param>
        /// <returns>Recordset containing the object's key for a given property name and its value. The column's name is ObjKey.</returns>
        public B1Recordset GetObjectKeyBySingleValue(BoObjectTypes obj, string propertyName, string value,
                                                     BoQueryConditions conditions) {
            B1Recordset returnValue;
            lock (this) {
                returnValue = new B1Recordset(InnerSboBob.GetObjectKeyBySingleValue(obj, propertyName, value, conditions));
            }
            return returnValue;
        }

        /// <summary>
        /// Get the description of a valid value of an enum.
        /// </summary>
        /// <param name="obj">Object type of boObjectTypes</param>
        /// <param name="objName">Object Name</param>
        /// <param name="propertyName">Property Name</param>
        /// <param name="enumValue">Valid value</param>
        /// <returns>The value's description.</returns>
        public string GetValidValueDescription(BoObjectTypes obj, string objName, string propertyName, int enumValue) {
            string returnValue;
            lock (this) {
                returnValue = InnerSboBob.GetValidValueDescription(obj, objName, propertyName, enumValue);
            }
            return returnValue;
        }

        /// <summary>Sets permission for SAP Business One menu items.
        /// If a user doesn't have access permission to an item neither to its sub-items (sub-menus, windows and actions) the item will appear disabled in the menu. If a user has access permission to a sub-item, the item and the sub-items will appear enabled in the menu.
        /// </summary>
        /// <param name="userName">The name of the employee in the user definition that opens the SAP Business One application</param>
        /// <param name="permissionId">Menu ID</param>
        /// <param name="permission">Permission status. Menu status can be no-auth., read-only, all-auth., ok_Cancel.None</param>
        public void SetSystemPermission(string userName, string permissionId, BoPermission permission) {
            lock (this) {
                // Values passed to the DI call: FullWrite 1, ReadOnly 2, None 3, Ok_Cancel 4, NA
                // 6. The value 5 is never sent. Any BoPermission member not listed in the switch
                // keeps this default of 6, so it is written as NA.
                int permissionInt = 6;
                switch (permission) {
                    case BoPermission.boper_FullWrite:
                        permissionInt = 1;
                        break;
                    case BoPermission.boper_ReadOnly:
                        permissionInt = 2;
                        break;
                    case BoPermission.boper_None:
                        permissionInt = 3;
                        break;
                    case BoPermission.boper_Ok_Cancel:
                        permissionInt = 4;
                        break;
                    case BoPermission.boper_NA:
                        permissionInt = 6;
                        break;
                }
                InnerSboBob.SetSystemPermission(userName, permissionId, permissionInt);
            }
        }

        /// <summary>Gets permission for SAP Business One menu items.
        /// If a user doesn't have access permission to an item neither to its sub-items (sub-menus, windows and actions) the item will appear disabled in the menu. If a user has access permission to a sub-item, the item and the sub-items will appear enabled in the menu.
        /// </summary>        
        /// <param name="username">The name of the employee in the user definition that opens the SAP Business One application</param>
        /// <param name="permissionId">Menu ID</param>
        /// <returns>Permission status. Menu status can be no-auth., read-only, all-auth., ok_Cancel.None</returns>
        public BoPermission GetSystemPermission(string username, string permissionId) {
            // The return statements sit inside the lock, so the permission is decoded before the
            // lock is released.
            lock (this) {
                int permissionInt = Convert.ToInt32(
                    ((Recordset) InnerSboBob.GetSystemPermission(username, permissionId)).Fields.Item(0).Value,
                    System.Globalization.CultureInfo.InvariantCulture);
                // This is the reverse of the mapping in SetSystemPermission, and the two switches
                // must be kept in step. A stored value of 1 reads back as FullWrite. Any unlisted
                // value, 5 among them, falls through and comes back as NA.
                switch (permissionInt) {
                    case 1:
                        return BoPermission.boper_FullWrite;
                    case 2:
                        return BoPermission.boper_ReadOnly;
                    case 3:
                        return BoPermission.boper_None;
                    case 4:
                        return BoPermission.boper_Ok_Cancel;
                    case 6:
                        return BoPermission.boper_NA;
                }
                // This fallback makes the method always return a value. Because of it, an unknown
                // code cannot be told apart from a real NA.
                return BoPermission.boper_NA;
            }
        }

        /// <summary>
        /// Retrieve a currency rate based on date and currency.
        /// </summary>
        /// <param name="currency">Currency</param>
        /// <param name="date">Date</param>
        /// <returns>The currency rate</returns>
        public double GetCurrencyRate(string currency, DateTime date) {
            double returnValue;
            lock (this) {
                try {
                    returnValue =
                        Convert.ToDouble(((Recordset) InnerSboBob.GetCurrencyRate(currency, date)).Fields.Item(0).Value,
                                         System.Globalization.CultureInfo.InvariantCulture);
                } catch (InvalidCastException icEx) {
                    throw new InvalidCastException(String.Format("Error converting Currency Rate '{0}' for date: '{1}': {2}",
                                                                 currency, date.ToShortDateString(), icEx));
                } catch (System.Runtime.InteropServices.COMException comEx) {
                    throw new System.Runtime.InteropServices.COMException(
                        String.Format("Error getting Currency Rate '{0}' for date: '{1}': {2}", currency,
                                      date.ToShortDateString(), comEx));
                } catch (Exception ex) {
                    throw new Exception(String.Format("Error getting Currency Rate '{0}' for date: '{1}': {2}", currency,
                                                      date.ToShortDateString(), ex));
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Check a user's permission for a given object type.
        /// </summary>
        /// <param name="obj">Object type</param>
        /// <returns>A string containing the user's permission. Has the form: rX...Y, where X...Y are digits out of the range 1-6, map the user's permissions for the following operations: READ, ADD, EDIT, REMOVE, LEGACY DESIGN MODE, and INTERNAL USE OPERATION.</returns>
        public string GetObjectPermission(BoObjectTypes obj) {
            string returnValue;
            lock (this) {
                // The result is the raw permission string. Callers parse the digits themselves.
                returnValue = ((Recordset) InnerSboBob.GetObjectPermission(obj)).Fields.Item(0).Value.ToString();
            }
            return returnValue;
        }

        /// <summary>
        /// Get a customer's employees list.
        /// </summary>
        /// <param name="cardCode">Customer's code</param>
        /// <returns>Recordset containing the customer's employees. The column's names are: username, position, department, e_Mail, mobile, firstName, middleName, lastName, fax, active, homePhone, title, address, street, block, zipCode, city, county, state, and country.</returns>
        public B1Recordset GetContactEmployees(string cardCode) {
            B1Recordset returnValue;
            lock (this) {
                returnValue = new B1Recordset(InnerSboBob.GetContactEmployees(cardCode));
            }
            return returnValue;
        }

        /// <summary>
        /// Convert an enum's valid value to its enum value.
        /// </summary>
        /// <param name="enumName">Enum type</param>
        /// <param name="validValue">valid Value</param>
        /// <returns>The value's enum value.</returns>
        public int ConvertValidValueToEnumValue(string enumName, string validValue) {
            int returnValue;
            lock (this) {
                returnValue = InnerSboBob.ConvertValidValueToEnumValue(enumName, validValue);
            }
            return returnValue;
        }

        /// <summary>
        /// Convert an enum's enum value to its valid value.
        /// </summary>
        /// <param name="enumName">Enum type</param>
        /// <param name="enumValue">Enum Value</param>
        /// <returns>The valid value's description.</returns>
        public string ConvertEnumValueToValidValue(string enumName, int enumValue) {
            string returnValue;
            lock (this) {
                returnValue = InnerSboBob.ConvertEnumValueToValidValue(enumName, enumValue);
            }
            return returnValue;
        }

        /// <summary>
        /// Get a list of all Warehouses.
        /// </summary>
        /// <returns>The result recordset contains the list of all Warehouses in the system. The column's names are: WhsCode, WhsName, Active, Branch, EnableBin, DftBinAbs, Locked, Inactive, StreetNo, Block, ZipCode, City, County, Country, and State1.</returns>
        public B1Recordset GetWareHouseList() {
            B1Recordset returnValue;
            lock (this) {
                returnValue = new B1Recordset(InnerSboBob.GetWareHouseList());
            }
            return returnValue;
        }

        /// <summary>
        /// Formatting a amount of money (inMoney) into a string with the amount in System's currency base on the Additional Currency Precision in Administration -> System Initialization -> General Settings -> Additional Currency Settings.
        /// </summary>
        /// <param name="inMoney">The amount of the money to be formatted.</param>
        /// <param name="inPrecision">Formatting types. For amount: None, Price Precision. For rate: None, Rate Precision. For Percentage: None, Percentage Precision. For Quantity: None, Quantity Precision.</param>
        public string FormatMoneyToString(double inMoney, BoMoneyPrecisionTypes inPrecision) {
            string returnValue;
            lock (this) {
                // The formatting follows the company's precision settings rather than the .NET
                // culture, so the same amount can format differently on another database.
                returnValue = ((Recordset) InnerSboBob.Format_MoneyToString(inMoney, inPrecision)).Fields.Item(0).Value.ToString();
            }
            return returnValue;
        }

        /// <summary>
        /// Get Elecktronic Web Access parameters - username and password.
        /// </summary>
        /// <param name="key">String that specifies the table and ID of the row in the CINF table to receive the password</param>
        /// <param name="username">String. After the success method call the parameter receives EWA user's name.</param>
        /// <param name="password">String. After the success method call the parameter receives the encrypted EWA password.</param>
        public void GetEwaParameters(string key, out string username, out string password) {
            lock (this) {
                // The out parameters are filled directly by the DI call. The password that comes
                // back is the encrypted value, not plain text.
                InnerSboBob.GetEwaParameters(key, out username, out password);
            }
        }

        /// <summary>
        /// Save EWA paramaters (username and password) in database.
        /// </summary>
        /// <param name="key">String that specifies the table and ID of the row in the CINF table to save the password</param>
        /// <param name="username">String that contains EWA user's name</param>
        /// <param name="paswsword">String containing the EWA password</param>
        public void PutEwaParameters(string key, string username, string paswsword) {
            lock (this) {
                // This writes to the database through the shared bridge. The lock only serializes
                // calls made on this instance.
                InnerSboBob.PutEwaParameters(key, username, paswsword);
            }
        }

        

        /// <summary>
        /// Retrieve a list of all items in this company
        /// </summary>
        public B1Recordset GetItemList() {
            B1Recordset returnValue;
            lock (this) {
                returnValue = new B1Recordset(InnerSboBob.GetItemList());
            }
            return returnValue;
        }



    }
}
