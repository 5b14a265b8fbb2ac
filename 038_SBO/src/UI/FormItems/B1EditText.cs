/*
 * Wraps an SAP Business One UI edit-text item, adding typed reads and writes over its text and
 * over the data source it is bound to. Text is turned into prices, times, doubles, integers and
 * dates with fixed formats, and empty text reads as zero or a minimum value. The data-source
 * methods go through the item's DataBind instead: an unbound item throws, a binding with a table
 * name targets that table's DB data source, and one without targets the user data source named by
 * the alias. Most text setters rethrow failures as a plain Exception naming the value and the
 * item.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1EditText : B1Item
    {
        /// <summary>
        /// The typed view of InnerItem.Specific is filled on first use of InnerEditText and reused
        /// afterwards, so the cast runs once per wrapper.
        /// </summary>
        private EditText _cachedInnerSpecific;

        public B1EditText(Item innerItem, B1Form innerB1Form) : base(innerItem, innerB1Form)
        {
        }

        /// <summary>
        /// Every member below goes through this property, so the first access of any of them
        /// performs the cast.
        /// </summary>
        public EditText InnerEditText
        {
            get { return _cachedInnerSpecific ?? (_cachedInnerSpecific = (EditText) InnerItem.Specific); }
        }

        /// <summary>
        /// Reads and writes the control's Active flag directly.
        /// </summary>
        public bool Active
        {
            get { return InnerEditText.Active; }
            set { InnerEditText.Active = value; }
        }

        public int TabOrder
        {
            get { return InnerEditText.TabOrder; }
            set { InnerEditText.TabOrder = value; }
        }

        /// <summary>
        /// Sets the UID first and then the alias. A failure in either is rethrown with both
        /// arguments in the message and without the original exception attached.
        /// </summary>
        public void SetChooseFromList(string chooseFromListUid, string fieldName)
        {
            try
            {
                InnerEditText.ChooseFromListUID = chooseFromListUid;
                InnerEditText.ChooseFromListAlias = fieldName;
            }
            catch (Exception ex)
            {
                throw new Exception("Error setting Choose From List: " + chooseFromListUid + " (FieldName: " + fieldName + ") - " + ex.Message);
            }
        }

        /// <summary>
        /// Reads back the UID set by SetChooseFromList.
        /// </summary>
        public string GetChooseFromListUID()
        {
            return InnerEditText.ChooseFromListUID;
        }

        public string GetChooseFromListAlias()
        {
            return InnerEditText.ChooseFromListAlias;
        }

        public bool SuppressZeros
        {
            get { return InnerEditText.SuppressZeros; }
            set { InnerEditText.SuppressZeros = value; }
        }

        /// <summary>
        /// Value and ValueAsString read and write the same control property and wrap write failures
        /// the same way.
        /// </summary>
        public string Value
        {
            get
            {
                return InnerEditText.Value;
            }
            set
            {
                try
                {
                    InnerEditText.Value = value;
                }
                catch (Exception ex)
                {
                    // The message carries the rejected value and the item's UniqueID, but only the
                    // original message, not its exception object.
                    throw new Exception("Error setting value " + value + " on item " + InnerItem.UniqueID + ": " + ex.Message);
                }
            }
        }

        public string ValueAsString
        {
            get
            {
                return InnerEditText.Value;
            }
            set
            {
                try
                {
                    InnerEditText.Value = value;
                }
                catch (Exception ex)
                {
                    throw new Exception("Error setting value " + value + " on item " + InnerItem.UniqueID + ": " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Converts between control text and B1Price. The company's decimal and thousands
        /// separators are fetched from B1CompanyInfo on every read and write.
        /// </summary>
        public Businesslogic.B1Price ValueAsB1Price
        {
            get
            {
                Businesslogic.B1CompanyInfo companyInfo = Businesslogic.B1CompanyInfo.GetCompanyInfo();
                NumberFormatInfo numberFormatInfo = new NumberFormatInfo();
                numberFormatInfo.NumberDecimalSeparator = companyInfo.DecimalAndSeparators.DecimalSeperator;
                numberFormatInfo.NumberGroupSeparator = companyInfo.DecimalAndSeparators.ThousandsSeparator;

                string value = ValueAsString;
                // Empty text gives a price with no currency and an amount of zero rather than a
                // parse error.
                if (string.IsNullOrEmpty(value))
                {
                    return new Businesslogic.B1Price(null, 0);
                }
                else
                {
                    // The currency code is stripped from the text, and parentheses are removed
                    // before parsing and negate the amount, so "(12.50)" reads as -12.5.
                    Businesslogic.B1Currency currency = Businesslogic.Currencies.GetCurrencyFromString(value);
                    value = value.Replace(currency.CurrencyCode, string.Empty);
                    // The sign is taken from an opening parenthesis before the parentheses are
                    // removed; a leading minus sign is left to the number parser.
                    bool negative = value.Contains("(");
                    value = value.Replace("(", string.Empty);
                    value = value.Replace(")", string.Empty);
                    double d;
                    try
                    {
                        d = Convert.ToDouble(value.Trim(), numberFormatInfo);
                    }
                    catch (FormatException)
                    {
						// Only a FormatException is translated; an OverflowException from the
						// conversion passes through unchanged.
						throw new ApplicationException(string.Format("Error while converting {0}to a number", value));
                    }
                    return new Businesslogic.B1Price(currency, negative ? -d : d);
                }
            }
            set
            {
                // A null price clears the control by writing an empty string.
                string stringValue = string.Empty;
                if (value != null)
                {
                	Businesslogic.B1CompanyInfo companyInfo = Businesslogic.B1CompanyInfo.GetCompanyInfo();
					NumberFormatInfo numberFormatInfo = new NumberFormatInfo();
					numberFormatInfo.NumberDecimalSeparator = companyInfo.DecimalAndSeparators.DecimalSeperator;
					numberFormatInfo.NumberGroupSeparator = companyInfo.DecimalAndSeparators.ThousandsSeparator;
	                if (value.Currency != null)
	                {
	                	string format;
	                	// The company setting decides the order: with the currency on the right
	                	// the text is the amount then the currency, otherwise the currency then
	                	// the amount, with one space between.
	                	if (companyInfo.DecimalAndSeparators.DisplayCurrencyOnTheRight)
	                	{
	                		format = "{1} {0}";
	                	}
	                	else
	                	{
	                		format = "{0} {1}";
	                	}
	                    // The currency is formatted by its own ToString. The amount uses the
	                    // default numeric format, which applies the decimal separator but no group
	                    // separator, so 1234.5 with a ',' decimal becomes '1234,5'. A negative
	                    // amount gets a minus sign, not parentheses.
	                    stringValue = string.Format(format, value.Currency, value.Price.ToString(numberFormatInfo));
	                }
	                else
	                {
	                    stringValue = value.Price.ToString(numberFormatInfo);
	                }
                }
                // Unlike the other typed setters, a failure here is not wrapped in a message
                // naming the item.
                InnerEditText.Value = stringValue;
            }
        }

        public Businesslogic.B1Time ValueAsB1Time
        {
            get
            {
                // The raw text goes to the B1Time constructor unchanged, so that constructor
                // decides how empty or malformed text is handled.
                var strTime = InnerEditText.Value;
                return new Businesslogic.B1Time(
                                strTime);
            }
            set
            {
                try
                {
                    // Hour and minute are zero-padded to two digits each and joined with no
                    // separator, so 9:05 is written as '0905'.
                    string strTime = value.Hour.ToString().PadLeft(2, '0') + value.Minute.ToString().PadLeft(2, '0');
                    InnerEditText.Value = strTime;
                }
                catch (Exception ex)
                {
                    throw new Exception("Error setting value " + value + " on item " + InnerItem.UniqueID + ": " + ex.Message);
                }
                
            }
        }

        public double ValueAsDouble
        {
            get
            {
                var str = InnerEditText.Value;
                // Empty text reads as 0. The invariant culture treats '.' as the decimal separator
                // and ',' as a group separator, so '1,5' reads as 15, not one and a half.
                return string.IsNullOrEmpty(str) ? 0 : 
                                                Convert.ToDouble(
                                                    str,
                                                    CultureInfo.InvariantCulture);
            }
            set
            {
                try
                {
                    // Written with the invariant culture so the getter reads it back the same way;
                    // 2.5 becomes '2.5'.
                    InnerEditText.Value = value.ToString(
                                                    CultureInfo.InvariantCulture);
                }
                catch (Exception ex)
                {

                    throw new Exception("Error setting value " + value + " on item " + InnerItem.UniqueID + ": " + ex.Message);
                }
                

            }
        }

        public int ValueAsInteger
        {
            get
            {
                var str = InnerEditText.Value;
                // Empty text reads as 0; text that is not a whole number, such as '1.5', makes
                // Convert.ToInt32 throw a FormatException.
                return string.IsNullOrEmpty(str) ? 0 : 
                                                Convert.ToInt32(
                                                    str,
                                                    CultureInfo.InvariantCulture);
            }
            set
            {
                try
                {
                    InnerEditText.Value = value.ToString();
                }
                catch (Exception ex)
                {

                    throw new Exception("Error setting value " + value + " on item " + InnerItem.UniqueID + ": " + ex.Message);
                }
                
            }
        }


        public DateTime ValueAsDateTime
        {
            get
            {
                string strDateString = InnerEditText.Value;
                // Only an exactly empty string counts as no date and gives DateTime.MinValue; any
                // other text must be eight digits in year, month, day order, or ParseExact throws.
                if (strDateString != string.Empty)
                {
                    return DateTime.ParseExact(strDateString, "yyyyMMdd", CultureInfo.InvariantCulture);
                }
                else
                {
                    return DateTime.MinValue;
                }
            }
            set
            {
                try
                {
                    // Formatted with the invariant culture's Gregorian calendar; e.g. 2nd March
                    // becomes "yyyy0302".
                    InnerEditText.Value = value.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                }
                catch (Exception ex)
                {
                    throw new Exception("Error setting value " + value + " on item " + InnerItem.UniqueID + ": " + ex.Message);
                }
                

            }
        }

        /// <summary>
        /// Reads and writes the control's String property, separate from Value, with the same error
        /// wrapping on writes.
        /// </summary>
        public string String
        {
            get
            {
                return InnerEditText.String;
            }
            set
            {
                try
                {
                    InnerEditText.String = value;
                }
                catch (Exception ex)
                {

                    throw new Exception("Error setting value " + value + " on item " + InnerItem.UniqueID + ": " + ex.Message);
                }
                
            }
        }

        /// <summary>
        /// Read-only access to the binding that every data-source method below inspects.
        /// </summary>
        public DataBind DataBind
        {
            get
            {
                return InnerEditText.DataBind;
            }
        }

        /// <summary>
        /// Writes to the bound data source, not to the control text. A non-empty TableName sets the
        /// column named by Alias in that DB data source; an empty TableName sets the user data
        /// source keyed by Alias.
        /// </summary>
        public void SetDatasourceValue(string value)
        {
            var dataBind = InnerEditText.DataBind;
            if (!dataBind.DataBound)
            {
                // Thrown before any data source is touched when the item has no binding.
                throw new SetDatasouceValueException(this);
            }
            var tableName = dataBind.TableName;
            var aliasName = dataBind.Alias;
            if (!string.IsNullOrEmpty(tableName))
            {
                
                    InnerForm.DBDatasources[tableName].SetValue(aliasName, value);
                
            }
            else
            {
                InnerForm.UserDatasources[aliasName].ValueAsString = value;
            }
            
            
        }

        /// <summary>
        /// Same binding check and dispatch as the string overload, storing a boolean.
        /// </summary>
        public void SetDatasourceValue(bool value)
        {
            var dataBind = InnerEditText.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            var tableName = dataBind.TableName;
            var aliasName = dataBind.Alias;
            if (!string.IsNullOrEmpty(tableName))
            {
                
                    InnerForm.DBDatasources[tableName].SetValue(aliasName, value);
                
            }
            else
            {
                InnerForm.UserDatasources[aliasName].ValueAsBoolean = value;
            }
        }

        /// <summary>
        /// Same dispatch, storing a DateTime.
        /// </summary>
        public void SetDatasourceValue(DateTime value)
        {
            var dataBind = InnerEditText.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            var tableName = dataBind.TableName;
            var aliasName = dataBind.Alias;
            if (!string.IsNullOrEmpty(tableName))
            {
                
                    InnerForm.DBDatasources[tableName].SetValue(aliasName, value);
                
            }
            else
            {
                InnerForm.UserDatasources[aliasName].ValueAsDateTime = value;
            }
        }

        /// <summary>
        /// Same dispatch, storing a double.
        /// </summary>
        public void SetDatasourceValue(double value)
        {
            var dataBind = InnerEditText.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            var tableName = dataBind.TableName;
            var aliasName = dataBind.Alias;
            if (!string.IsNullOrEmpty(tableName))
            {
                
                    InnerForm.DBDatasources[tableName].SetValue(aliasName, value);
                
            }
            else
            {
                InnerForm.UserDatasources[aliasName].ValueAsDouble = value;
            }
        }

        /// <summary>
        /// Same dispatch, storing an integer.
        /// </summary>
        public void SetDatasourceValue(int value)
        {
            var dataBind = InnerEditText.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            var tableName = dataBind.TableName;
            var aliasName = dataBind.Alias;
            if (!string.IsNullOrEmpty(tableName))
            {
                
                    InnerForm.DBDatasources[tableName].SetValue(aliasName, value);
                
            }
            else
            {
                InnerForm.UserDatasources[aliasName].ValueAsInteger = value;
            }
        }

        /// <summary>
        /// The binding check runs before the time is converted, so an unbound item throws the
        /// data-source exception even for an odd time value.
        /// </summary>
        public void SetDatasourceValue(Businesslogic.B1Time value)
        {
            var dataBind = InnerEditText.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            // The time is stored as an HHmm integer: 9:05 gives '0905', which converts to 905.
            int intTime = Convert.ToInt32(value.Hour.ToString().PadLeft(2, '0') + value.Minute.ToString().PadLeft(2, '0'));
            var tableName = dataBind.TableName;
            var aliasName = dataBind.Alias;
            if (!string.IsNullOrEmpty(tableName))
            {
                
                    InnerForm.DBDatasources[tableName].SetValue(aliasName, intTime);
                
            }
            else
            {
                InnerForm.UserDatasources[aliasName].ValueAsInteger = intTime;
            }
        }


        /// <summary>
        /// Reads mirror the writes: an unbound item throws, an empty TableName reads the user data
        /// source by Alias, and otherwise the DB data source for TableName is read at Alias.
        /// </summary>
        public string GetDataSourceValueAsString()
        {
            var dataBind = InnerEditText.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }
            var tableName = dataBind.TableName;
            var aliasName = dataBind.Alias;
            if (string.IsNullOrEmpty(tableName))
            {
                return InnerForm.UserDatasources[aliasName].ValueAsString;
            }
            return InnerForm.DBDatasources[tableName].GetValueAsString(aliasName);
        }

        /// <summary>
        /// Same dispatch as GetDataSourceValueAsString, but the text is turned into a B1Time.
        /// </summary>
        public Businesslogic.B1Time GetDataSourceValueAsB1Time()
        {
            var dataBind = InnerEditText.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }
            var tableName = dataBind.TableName;
            var aliasName = dataBind.Alias;
            if (string.IsNullOrEmpty(tableName))
            {
                // Integer times lose their leading zeros, so 905 comes back as '905' and is padded
                // to '0905' before B1Time reads it; text of four or more characters is left as it
                // is.
                return new Businesslogic.B1Time(InnerForm.UserDatasources[aliasName].ValueAsString.PadLeft(4, '0'));
            }
            return new Businesslogic.B1Time(InnerForm.DBDatasources[tableName].GetValueAsString(aliasName).PadLeft(4, '0'));
        }


        /// <summary>
        /// Same dispatch, returning the boolean each data source reports.
        /// </summary>
        public bool GetDataSourceValueAsBoolean()
        {
            var dataBind = InnerEditText.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }
            var tableName = dataBind.TableName;
            var aliasName = dataBind.Alias;
            if (string.IsNullOrEmpty(tableName))
            {
                return InnerForm.UserDatasources[aliasName].ValueAsBoolean;
            }
            return InnerForm.DBDatasources[tableName].GetValueAsBoolean(aliasName);
        }

        /// <summary>
        /// Same dispatch, returning an integer.
        /// </summary>
        public int GetDataSourceValueAsInteger()
        {
            var dataBind = InnerEditText.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }
            var tableName = dataBind.TableName;
            var aliasName = dataBind.Alias;
            if (string.IsNullOrEmpty(tableName))
            {
                return InnerForm.UserDatasources[aliasName].ValueAsInteger;
            }
            return InnerForm.DBDatasources[tableName].GetValueAsInteger(aliasName);
        }

        /// <summary>
        /// Same dispatch, returning a double.
        /// </summary>
        public double GetDataSourceValueAsDouble()
        {
            var dataBind = InnerEditText.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }
            var tableName = dataBind.TableName;
            var aliasName = dataBind.Alias;
            if (string.IsNullOrEmpty(tableName))
            {
                return InnerForm.UserDatasources[aliasName].ValueAsDouble;
            }
            return InnerForm.DBDatasources[tableName].GetValueAsDouble(aliasName);
        }

        /// <summary>
        /// Same dispatch, returning a DateTime.
        /// </summary>
        public DateTime GetDataSourceValueAsDateTime()
        {
            var dataBind = InnerEditText.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }
            var tableName = dataBind.TableName;
            var aliasName = dataBind.Alias;
            if (string.IsNullOrEmpty(tableName))
            {
                return InnerForm.UserDatasources[aliasName].ValueAsDateTime;
            }
            return InnerForm.DBDatasources[tableName].GetValueAsDateTime(aliasName);
        }

        /// <summary>
        /// Forwards to the control's ClickPicker; PickerType reports which picker the control uses.
        /// </summary>
        public void ClickPicker()
        {
            InnerEditText.ClickPicker();
        }

        /// <summary>
        /// Read-only here; the picker type cannot be changed through this wrapper.
        /// </summary>
        public BoPickerType PickerType
        {
            get
            {
                return InnerEditText.PickerType;
            }
        }

        /// <summary>
        /// Reads and writes the control's scroll bar setting directly.
        /// </summary>
        public BoScrollBars ScrollBars
        {
            get
            {
                return InnerEditText.ScrollBars;
            }
            set
            {
                InnerEditText.ScrollBars = value;
            }
        }

        /// <summary>
        /// Reads and writes whether the control masks its text as a password.
        /// </summary>
        public bool IsPassword
        {
            get
            {
                return InnerEditText.IsPassword;
            }
            set
            {
                InnerEditText.IsPassword = value;
            }
        }

        /// <summary>
        /// Returns the same value as GetChooseFromListUID.
        /// </summary>
        public string ChooseFromListUid
        {
            get
            {
                return InnerEditText.ChooseFromListUID;
            }
        }
    }
}
