/*
 * Wraps an SAP Business One UI combo box item and handles its selection, its list of valid values
 * and the data source it is bound to. Most members forward to the COM ComboBox taken from the
 * item's Specific, which InnerComboBox caches on first use. Valid values are added in one batch:
 * each key and description is escaped for XML and each description is cut to 50 characters. The
 * whole list then goes out as a single XML update through the application's LoadBatchActions, and
 * the batch result is checked for error elements. Data source access reads the combo's DataBind
 * and uses a DB data source when a table name is set, and otherwise a user data source keyed by
 * the alias.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using SAPbouiCOM;
using ComboBox = SAPbouiCOM.ComboBox;

namespace SBO.UI.FormItems
{
    public class B1ComboBox : B1Item
    {
        /// <summary>
        /// Filled on the first read of InnerComboBox and kept after that. The SelectBy, DataBind
        /// and data source members do not use it; they cast InnerItem.Specific again on each call.
        /// </summary>
        private ComboBox _cachedInnerSpecific;

        public B1ComboBox(Item innerItem, B1Form innerB1Form)
            : base(innerItem, innerB1Form)
        {
        }

        public ComboBox InnerComboBox
        {
            // If the cast throws, nothing is cached and the next read tries again.
            get { return _cachedInnerSpecific ?? (_cachedInnerSpecific = (ComboBox)InnerItem.Specific); }
        }
        public bool Active
        {
            get { return InnerComboBox.Active; }
            set { InnerComboBox.Active = value; }
        }

        public int TabOrder
        {
            get { return InnerComboBox.TabOrder; }
            set { InnerComboBox.TabOrder = value; }
        }

        public string Value { get { return InnerComboBox.Value; } }

        public BoExpandType ExpandType
        {
            get { return InnerComboBox.ExpandType; }
            set { InnerComboBox.ExpandType = value; }
        }

        /// <summary>
        /// Any exception while reading the selection gives an empty string. This includes the
        /// NullReferenceException raised when Selected is null, so no selection and a COM failure
        /// both return "".
        /// </summary>
        public string SelectedValue
        {
            get
            {
                try
                {
                    return InnerComboBox.Selected.Value;
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Same fallback as SelectedValue: any failure gives an empty string.
        /// </summary>
        public string SelectedDescription
        {
            get
            {
                try
                {
                    return InnerComboBox.Selected.Description;
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Unlike SelectedValue, a null selection gives null here, and an exception from the COM
        /// call is not caught.
        /// </summary>
        public B1ValidValue Selected
        {
            get
            {
                var validValue = InnerComboBox.Selected;
                return validValue == null ? null : new B1ValidValue(validValue);
            }
        }

        /// <summary>
        /// Each read wraps the live COM collection in a new B1ValidValues object.
        /// </summary>
        public B1ValidValues ValidValues
        {
            get
            {
                return new B1ValidValues(InnerComboBox.ValidValues);
            }
        }

        public void Clear()
        {
            // Count is read once, before the loop. With three entries, three Remove(0) calls empty
            // the list. Testing the live Count instead would stop after two removals, because the
            // index rises while the count falls.
            int valuescount = InnerComboBox.ValidValues.Count;

            for (var index = 0; index < valuescount; index++)
            {
                // Removing index 0 every time works because the remaining entries shift down by
                // one.
                InnerComboBox.ValidValues.Remove(0, BoSearchKey.psk_Index);
            }
        }

        public void SelectByValue(string valueToSelect)
        {
            try
            {
                var comboBox = ((ComboBox)(InnerItem.Specific));
                comboBox.Select(valueToSelect, BoSearchKey.psk_ByValue);
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception that names the value, the search
                // mode and the item's UniqueID. Only the original message is carried over, not the
                // original exception.
                throw new Exception(String.Format("Error selecting {0} (Value) from combobox {1}: {2}", valueToSelect,
                                                       InnerItem.UniqueID, ex.Message));
            }
        }

        public void SelectByValue(int valueToSelect)
        {
            // The number is turned into text with ToString, so 42 selects the entry whose value is
            // "42".
            SelectByValue(valueToSelect.ToString());
        }

        /// <summary>
        /// Indexes count from 0, the same numbering Clear relies on when it removes index 0.
        /// </summary>
        public void SelectByIndex(int indexToSelect)
        {
            try
            {
                var comboBox = ((ComboBox)(InnerItem.Specific));
                comboBox.Select(indexToSelect, BoSearchKey.psk_Index);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("Error selecting {0} (Index) from combobox {1}: {2}", indexToSelect, InnerItem.UniqueID, ex.Message));
            }
        }

        /// <summary>
        /// Matches on the description rather than the stored value. Errors are rewrapped as in
        /// SelectByValue.
        /// </summary>
        public void SelectByDescription(string descriptionToSelect)
        {
            try
            {
                var comboBox = ((ComboBox) (InnerItem.Specific));
                comboBox.Select(descriptionToSelect, BoSearchKey.psk_ByDescription);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("Error selecting {0} (Description) from combobox {1}: {2}", descriptionToSelect, InnerItem.UniqueID, ex.Message));
            }
        }

        public void SetValidValues(Dictionary<string, string> validValues)
        {
            // Existing entries are kept and the new ones are appended.
            SetValidValues(validValues, false);
        }

        public void SetValidValues(Dictionary<string, string> validValues, bool clearPreviousValidValues)
        {
            if (clearPreviousValidValues)
            {
                // Clearing goes straight through the COM collection before the batch runs, so the
                // batch itself only ever adds.
                InnerComboBox.ValidValues.Clear();
            }
            AddValidValuesFromXml(InnerForm,this, validValues);
        }

        /// <summary>
        /// Sends all entries in one LoadBatchActions call instead of one COM call per entry, and an
        /// empty dictionary still sends an add action with no children. COM exceptions and errors
        /// listed in the batch result both leave as an ApplicationException; other exceptions pass
        /// through unchanged.
        /// </summary>
        private static void AddValidValuesFromXml(
            B1Form eventForm,
            B1Item item,
            Dictionary<string, string> validValues)
        {
            try
            {
                var validValueList = new StringBuilder();
                // Entries appear in the XML in the dictionary's enumeration order.
                foreach (var key in validValues.Keys)
                {
                    // Keys are escaped but never shortened; only descriptions are cut.
                    var keyString = TransformIllegalXmlChars(key);
                    var valueString = TransformIllegalXmlChars(validValues[key]);
                    // The description is cut to 50 characters after escaping, so the count
                    // includes entity text. Example: "&quot;" uses six of the fifty.
                    if (valueString.Length > 50)
                    {
                        valueString = valueString.Substring(0, 50);
                        // Example: if "&amp;" starts at position 48, the cut leaves "&am" at the
                        // end, and this call drops it, giving 48 characters.
                        valueString = FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(valueString);
                    }
                    validValueList.AppendFormat(
                        "<ValidValue value=\"{0}\" description=\"{1}\"/>",
                        keyString,
                        valueString);
                }

                // Nests an update of the form, found by eventForm.UniqueID, around an update of
                // the item and an add action inside its ValidValues. The form and item ids are
                // inserted as they are.
                String xmlString = @"<?xml version=""1.0"" encoding=""utf-16""?>" +
                    @"<Application>" +
                    @"<forms>" +
                    @"<action type=""update"">" +
                        @"<form uid=""" + eventForm.UniqueID + @""">" +
                            @"<items>" +
                            @"   <action type=""update"">" +
                            @"       <item uid=""" + item.UniqueID + @""">" +
                            @"           <specific>" +
                            @"               <ValidValues>" +
                            @"                   <action type=""add"">" + validValueList +
                            @"                   </action>" +
                            @"               </ValidValues>" +
                            @"           </specific>" +
                            @"       </item>" +
                            @"   </action>" +
                            @"</items>" +
                        @"</form>" +
                    @"</action>" +
                    @"</forms>" +
                    @"</Application>";

                var application = Connection.SboApplication;

                // The COM method takes the XML by reference, which is why it is held in a local
                // variable.
                application.LoadBatchActions(ref xmlString);
                
                // Any error element in the result is treated as a failure, even when
                // LoadBatchActions itself returned normally.
                var message = application.GetLastBatchResults();

                var xmlDoc = new System.Xml.XmlDataDocument();
                // With no resolver, parsing the result fetches no external DTD or entity.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(message);
                System.Xml.XmlNodeList eNodeList = xmlDoc.GetElementsByTagName("error");

                // The OuterXml of every error element is joined, back to back, into one message.
                if (eNodeList.Count > 0)
                {
                    var errorXml = string.Empty;
                    for (var i = 0; i < eNodeList.Count; i++)
                    {
                        var node = eNodeList[i];
                        errorXml += node.OuterXml;
                    }
                    // Thrown inside the try, so the catch below turns it into an
                    // ApplicationException just like a COM failure.
                    throw new System.Runtime.InteropServices.COMException("Error working with xml: " + errorXml);
                }
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                // Lists the keys only, each in brackets, so keys A and B give "[A][B]". This list
                // goes into the inner exception, while the outer message holds the item uid and
                // the COM message.
                var keyTextBuilder = new StringBuilder();
                foreach(var item1 in validValues)
                {
                    keyTextBuilder.AppendFormat("[{0}]", item1.Key);
                }
                throw new ApplicationException(
                    string.Format(
                        "Error adding valid values to item with itemUid: {0} - {1}", 
                        item.UniqueID, 
                        e.Message), 
                    new ApplicationException("Values that was tried to be inserted: " + keyTextBuilder));
            }
        }

        private static string FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(string description)
        {
            const string stringToCost = "&";
            const string stringToFind = ";";

            // When the last "&" has no ";" after it, the text from that "&" onward is dropped. A
            // plain "&" cannot occur here because escaping already turned every one into "&amp;".
            // Example: "x&quo" becomes "x".
            var lastCost = description.LastIndexOf(stringToCost);
            if (lastCost != -1)
            {
                var lastSemicolon = description.LastIndexOf(stringToFind);
                // A -1 from LastIndexOf also counts as "before", so an "&" with no ";" anywhere is
                // dropped too. Example: "ab&lt" becomes "ab".
                if (lastSemicolon < lastCost)
                {
                    description = description.Substring(0, lastCost);
                }
            }
            return description;
        }

        /// <summary>
        /// A null string throws a NullReferenceException here. That is not a COMException, so it
        /// leaves AddValidValuesFromXml without being wrapped.
        /// </summary>
        private static string TransformIllegalXmlChars(string data)
        {
            // Each special character becomes an entity whose "&" is held as a "$AND$" marker, so
            // the "&" replacement in the middle never touches entities made earlier. Only the last
            // step turns the markers into "&". Example: "a<b&c" becomes "a&lt;b&amp;c". Moving the
            // "&" replacement to the front would give the same result, but one-by-one entities
            // with a literal "&" would be escaped twice.
            return data
                .Replace("<", "$AND$lt;")
                .Replace(">", "$AND$gt;")
                .Replace("\'", "$AND$apos;")
                .Replace("\"", "$AND$quot;")
                .Replace("&", "$AND$amp;")
                .Replace("$AND$", "&");
        }

        /// <summary>
        /// Reads and writes DisplayDesc on the item itself, not on the ComboBox specific.
        /// </summary>
        public bool DisplayDescription
        {
            get
            {
                return InnerItem.DisplayDesc;
            }
            set
            {
                InnerItem.DisplayDesc = value;
            }
        }

        public DataBind DataBind
        {
            get
            {
                var combo = (ComboBox)InnerItem.Specific;
                return combo.DataBind;
            }
        }

        /// <summary>
        /// With table name T and alias A, the value goes to DBDatasources[T].SetValue(A, value);
        /// with no table name it goes to UserDatasources[A]. An unbound combo throws
        /// SetDatasouceValueException.
        /// </summary>
        public void SetDatasourceValue(string value)
        {
            var combo = (ComboBox)InnerItem.Specific;
            var bind = (DataBind)combo.DataBind;
            if (!bind.DataBound)
                throw new SetDatasouceValueException(this);
            var tablename = bind.TableName;
            var alias = bind.Alias;
            // An empty table name, not only a null one, selects the user data source.
            if (!string.IsNullOrEmpty(tablename))
                InnerForm.DBDatasources[tablename].SetValue(alias, value);
            else
                InnerForm.UserDatasources[alias].ValueAsString = value;
        }

        /// <summary>
        /// The bool, DateTime, double and int overloads follow the same steps as the string one.
        /// They differ only in the typed property set on a user data source.
        /// </summary>
        public void SetDatasourceValue(bool value)
        {
            var combo = (ComboBox)InnerItem.Specific;
            var bind = (DataBind)combo.DataBind;
            if (!bind.DataBound)
                throw new SetDatasouceValueException(this);
            var tablename = bind.TableName;
            var alias = bind.Alias;
            if (!string.IsNullOrEmpty(tablename))
                InnerForm.DBDatasources[tablename].SetValue(alias, value);
            else
                InnerForm.UserDatasources[alias].ValueAsBoolean = value;
        }

        public void SetDatasourceValue(DateTime value)
        {
            var combo = (ComboBox)InnerItem.Specific;
            var bind = (DataBind)combo.DataBind;
            if (!bind.DataBound)
                throw new SetDatasouceValueException(this);
            var tablename = bind.TableName;
            var alias = bind.Alias;
            if (!string.IsNullOrEmpty(tablename))
                InnerForm.DBDatasources[tablename].SetValue(alias, value);
            else
                InnerForm.UserDatasources[alias].ValueAsDateTime = value;
        }

        public void SetDatasourceValue(double value)
        {
            var combo = (ComboBox)InnerItem.Specific;
            var bind = (DataBind)combo.DataBind;
            if (!bind.DataBound)
                throw new SetDatasouceValueException(this);
            var tablename = bind.TableName;
            var alias = bind.Alias;
            if (!string.IsNullOrEmpty(tablename))
                InnerForm.DBDatasources[tablename].SetValue(alias, value);
            else
                InnerForm.UserDatasources[alias].ValueAsDouble = value;
        }

        public void SetDatasourceValue(int value)
        {
            var combo = (ComboBox)InnerItem.Specific;
            var bind = (DataBind)combo.DataBind;
            if (!bind.DataBound)
                throw new SetDatasouceValueException(this);
            var tablename = bind.TableName;
            var alias = bind.Alias;
            if (!string.IsNullOrEmpty(tablename))
                InnerForm.DBDatasources[tablename].SetValue(alias, value);
            else
                InnerForm.UserDatasources[alias].ValueAsInteger = value;
        }

        /// <summary>
        /// Reads back through the same binding rules as SetDatasourceValue and throws
        /// GetDatasouceValueException when unbound. The getters below differ only in the typed
        /// accessor they call.
        /// </summary>
        public string GetDataSourceValueAsString()
        {
            var combo = (ComboBox) InnerItem.Specific;
            var bind = (DataBind)combo.DataBind;
            if (!bind.DataBound)
                throw new GetDatasouceValueException(this);
            var tablename = bind.TableName;
            var alias = bind.Alias;
            return string.IsNullOrEmpty(tablename) ? InnerForm.UserDatasources[alias].ValueAsString : InnerForm.DBDatasources[tablename].GetValueAsString(alias);
        }

        public bool GetDataSourceValueAsBoolean()
        {
            var combo = (ComboBox)InnerItem.Specific;
            var bind = (DataBind)combo.DataBind;
            if (!bind.DataBound)
                throw new GetDatasouceValueException(this);
            var tablename = bind.TableName;
            var alias = bind.Alias;
            return string.IsNullOrEmpty(tablename) ? InnerForm.UserDatasources[alias].ValueAsBoolean : InnerForm.DBDatasources[tablename].GetValueAsBoolean(alias);
        }

        public int GetDataSourceValueAsInteger()
        {
            var combo = (ComboBox)InnerItem.Specific;
            var bind = (DataBind)combo.DataBind;
            if (!bind.DataBound)
                throw new GetDatasouceValueException(this);
            var tablename = bind.TableName;
            var alias = bind.Alias;
            return string.IsNullOrEmpty(tablename) ? InnerForm.UserDatasources[alias].ValueAsInteger : InnerForm.DBDatasources[tablename].GetValueAsInteger(alias);
        }

        public double GetDataSourceValueAsDouble()
        {
            var combo = (ComboBox)InnerItem.Specific;
            var bind = (DataBind)combo.DataBind;
            if (!bind.DataBound)
                throw new GetDatasouceValueException(this);
            var tablename = bind.TableName;
            var alias = bind.Alias;
            return string.IsNullOrEmpty(tablename) ? InnerForm.UserDatasources[alias].ValueAsDouble : InnerForm.DBDatasources[tablename].GetValueAsDouble(alias);
        }

        public DateTime GetDataSourceValueAsDateTime()
        {
            var combo = (ComboBox)InnerItem.Specific;
            var bind = (DataBind)combo.DataBind;
            if (!bind.DataBound)
                throw new GetDatasouceValueException(this);
            var tablename = bind.TableName;
            var alias = bind.Alias;
            return string.IsNullOrEmpty(tablename) ? InnerForm.UserDatasources[alias].ValueAsDateTime : InnerForm.DBDatasources[tablename].GetValueAsDateTime(alias);
        }
    }
}
