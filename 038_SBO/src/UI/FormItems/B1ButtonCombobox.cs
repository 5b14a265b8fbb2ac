/*
 * Wraps a button-combo item: selecting entries by value, index or description, reading the
 * selection, filling or clearing its valid values, and reading or writing the bound data source.
 * The COM ButtonCombo is fetched once and cached. Selection errors are rethrown with the item's
 * UniqueID in the message. Valid values go through one XML batch update on newer client versions
 * and through direct Add calls on older ones, with descriptions cut to 50 characters in both
 * paths.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using SBO.Enviroment;
using SAPbouiCOM;
namespace SBO.UI.FormItems
{
    public class B1ButtonCombobox : B1Item
    {
        #region Cache

        /// <summary>
        /// Typed Specific object, null until InnerButtonCombo is first read.
        /// </summary>
        private ButtonCombo _cachedInnerSpecific;

        #endregion

        #region Needed for extension

        public B1ButtonCombobox(Item innerItem, B1Form innerForm)
            : base(innerItem, innerForm)
        {
        }
        #endregion

        #region Properties
        public ButtonCombo InnerButtonCombo
        {
            get
            {
                // The ??= pattern casts InnerItem.Specific only once; later reads return the same
                // object. If the item's Specific is not a ButtonCombo the first read throws
                // InvalidCastException.
                return _cachedInnerSpecific ?? (_cachedInnerSpecific = (ButtonCombo)InnerItem.Specific);
            }
        }

        /// <summary>
        /// Reads and writes DisplayDesc on the generic item, not on the ButtonCombo.
        /// </summary>
        public bool DisplayDescription
        {
            get { return InnerItem.DisplayDesc; }
            set { InnerItem.DisplayDesc = value; }

        }
        #endregion

        #region Methods

        /// <summary>
        /// Selects the entry whose value equals valueToSelect. Any failure is rethrown as a plain
        /// Exception whose message names the value and the item UniqueID; only the original message
        /// is kept, not the original exception.
        /// </summary>
        public void SelectByValue(string valueToSelect)
        {
            try
            {
                InnerButtonCombo.Select(valueToSelect, BoSearchKey.psk_ByValue);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(string.Format("Error selecting {0} (Value) from buttoncombo {1}: {2}", valueToSelect, InnerItem.UniqueID, ex.Message));
            }
        }

        /// <summary>
        /// The integer goes through ToString, so 12 is selected as the value "12".
        /// </summary>
        public void SelectByValue(int valueToSelect)
        {
            this.SelectByValue(valueToSelect.ToString());
        }

        /// <summary>
        /// Selects by position in the list; failures are rewrapped as in SelectByValue.
        /// </summary>
        public void SelectByIndex(int indexToSelect)
        {
            try
            {
                InnerButtonCombo.Select(indexToSelect, BoSearchKey.psk_Index);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(string.Format("Error selecting {0} (Index) from buttoncombo {1}: {2}", indexToSelect, InnerItem.UniqueID, ex.Message));
            }
        }

        /// <summary>
        /// Matches on the description text instead of the value.
        /// </summary>
        public void SelectByDescription(string descriptionToSelect)
        {
            try
            {
                InnerButtonCombo.Select(descriptionToSelect, BoSearchKey.psk_ByDescription);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(string.Format("Error selecting {0} (Description) from buttoncombo {1}: {2}", descriptionToSelect, InnerItem.UniqueID, ex.Message));
            }
        }

        /// <summary>
        /// Same as SelectByValue but through SelectExclusive; the error message reads the same as
        /// SelectByValue's, so it does not tell which of the two failed.
        /// </summary>
        public void SelectExclusiveByValue(string valueToSelect)
        {
            try
            {
                InnerButtonCombo.SelectExclusive(valueToSelect, BoSearchKey.psk_ByValue);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(string.Format("Error selecting {0} (Value) from buttoncombo {1}: {2}", valueToSelect, InnerItem.UniqueID, ex.Message));
            }
        }

        public void SelectExclusiveByValue(int valueToSelect)
        {
            this.SelectExclusiveByValue(valueToSelect.ToString());
        }

        /// <summary>
        /// Exclusive selection by position, with the same error wrapping.
        /// </summary>
        public void SelectExclusiveByIndex(int indexToSelect)
        {
            try
            {
                InnerButtonCombo.SelectExclusive(indexToSelect, BoSearchKey.psk_Index);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(string.Format("Error selecting {0} (Index) from buttoncombo {1}: {2}", indexToSelect, InnerItem.UniqueID, ex.Message));
            }
        }

        /// <summary>
        /// Exclusive selection by description, with the same error wrapping.
        /// </summary>
        public void SelectExclusiveByDescription(string descriptionToSelect)
        {
            try
            {
                InnerButtonCombo.SelectExclusive(descriptionToSelect, BoSearchKey.psk_ByDescription);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(string.Format("Error selecting {0} (Description) from buttoncombo {1}: {2}", descriptionToSelect, InnerItem.UniqueID, ex.Message));
            }
        }

        /// <summary>
        /// Every read wraps the current COM ValidValues in a new B1ValidValues object.
        /// </summary>
        public B1ValidValues ValidValues
        {
            get
            {
                ValidValues validValues = InnerButtonCombo.ValidValues;
                return new B1ValidValues(validValues);
            }
        }

        /// <summary>
        /// Empties the list by deleting index 0 repeatedly. The count is read once before the loop,
        /// so with three entries Remove(0) runs three times while the rest shift down.
        /// </summary>
        public void Clear()
        {
            ValidValues validValues = InnerButtonCombo.ValidValues;
            for (int i = validValues.Count, s = 0; s < i; s++)
            {
                validValues.Remove(0, BoSearchKey.psk_Index);
            }
        }

        /// <summary>
        /// Return the Value of selected valid value
        /// </summary>
        public string SelectedValue
        {
            // If Selected is null or the read throws, string.Empty is returned instead of an
            // exception.
            get
            {
                try
                {
                    return InnerButtonCombo.Selected.Value;
                }
                catch
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Return the Description of selected valid value
        /// </summary>
        public string SelectedDescription
        {
            // Same fallback as SelectedValue: null selection or any failure gives string.Empty.
            get
            {
                try
                {
                    return InnerButtonCombo.Selected.Description;
                }
                catch
                {

                    return string.Empty;
                }
            }
        }

        public B1ValidValue Selected
        {
            get
            {
                // Unlike SelectedValue, a missing selection gives null here and COM errors
                // propagate.
                ValidValue validValue = InnerButtonCombo.Selected;
                if (validValue != null)
                {
                    return new B1ValidValue(validValue);
                }
                return null;
            }
        }

        /// <summary>
        /// The binding returned here is what the data source methods below route on.
        /// </summary>
        public DataBind DataBind
        {
            get {
                return InnerButtonCombo.DataBind;
            }
        }

        public string Caption
        {
            get {
                return InnerButtonCombo.Caption; 
            }
            set {
                InnerButtonCombo.Caption = value; 
            }
        }

        public BoExpandType ExpandType
        {
            get {
                return InnerButtonCombo.ExpandType; 
            }
            set { 
                InnerButtonCombo.ExpandType = value; 
            }
        }

        /// <summary>
        /// Writes value to whatever the combo is bound to. A non-empty TableName means the Alias is
        /// a column of that DB data source; an empty TableName means the Alias is the UID of a user
        /// data source. Unbound items throw SetDatasouceValueException.
        /// </summary>
        public void SetDatasourceValue(string value)
        {
            DataBind dataBind = InnerButtonCombo.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            string tableOrDbDatasourceName = dataBind.TableName;
            string dbDatasourceColumnOrUserDataSource = dataBind.Alias;
            if (!string.IsNullOrEmpty(tableOrDbDatasourceName))
            {
                InnerForm.DBDatasources[tableOrDbDatasourceName].SetValue(dbDatasourceColumnOrUserDataSource, value);
                // Returning here keeps the write from also reaching a user data source with the
                // same alias.
                return;
            }

            // With no table name the value is written through the user data source's
            // ValueAsString.
            InnerForm.UserDatasources[dbDatasourceColumnOrUserDataSource].ValueAsString = value;
        }

        /// <summary>
        /// Same routing as the string overload; a user data source is written through
        /// ValueAsBoolean.
        /// </summary>
        public void SetDatasourceValue(bool value)
        {

            DataBind dataBind = InnerButtonCombo.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            string tableOrDbDatasourceName = dataBind.TableName;
            string dbDatasourceColumnOrUserDataSource = dataBind.Alias;
            if (!string.IsNullOrEmpty(tableOrDbDatasourceName))
            {
                InnerForm.DBDatasources[tableOrDbDatasourceName].SetValue(dbDatasourceColumnOrUserDataSource, value);
                return;
            }

            InnerForm.UserDatasources[dbDatasourceColumnOrUserDataSource].ValueAsBoolean = value;
        }

        /// <summary>
        /// Same routing; a user data source is written through ValueAsDateTime.
        /// </summary>
        public void SetDatasourceValue(System.DateTime value)
        {
            DataBind dataBind = InnerButtonCombo.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            string tableOrDbDatasourceName = dataBind.TableName;
            string dbDatasourceColumnOrUserDataSource = dataBind.Alias;
            if (!string.IsNullOrEmpty(tableOrDbDatasourceName))
            {
                InnerForm.DBDatasources[tableOrDbDatasourceName].SetValue(dbDatasourceColumnOrUserDataSource, value);
                return;
            }

            InnerForm.UserDatasources[dbDatasourceColumnOrUserDataSource].ValueAsDateTime = value;
        }

        /// <summary>
        /// Same routing; a user data source is written through ValueAsDouble.
        /// </summary>
        public void SetDatasourceValue(double value)
        {
            DataBind dataBind = InnerButtonCombo.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            string tableOrDbDatasourceName = dataBind.TableName;
            string dbDatasourceColumnOrUserDataSource = dataBind.Alias;
            if (!string.IsNullOrEmpty(tableOrDbDatasourceName))
            {
                InnerForm.DBDatasources[tableOrDbDatasourceName].SetValue(dbDatasourceColumnOrUserDataSource, value);
                return;
            }

            InnerForm.UserDatasources[dbDatasourceColumnOrUserDataSource].ValueAsDouble = value;
        }

        /// <summary>
        /// Same routing; a user data source is written through ValueAsInteger.
        /// </summary>
        public void SetDatasourceValue(int value)
        {
            DataBind dataBind = InnerButtonCombo.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            string tableOrDbDatasourceName = dataBind.TableName;
            string dbDatasourceColumnOrUserDataSource = dataBind.Alias;
            if (!string.IsNullOrEmpty(tableOrDbDatasourceName))
            {
                InnerForm.DBDatasources[tableOrDbDatasourceName].SetValue(dbDatasourceColumnOrUserDataSource, value);
                return;
            }

            InnerForm.UserDatasources[dbDatasourceColumnOrUserDataSource].ValueAsInteger = value;
        }

        /// <summary>
        /// Reverses the routing of SetDatasourceValue: an empty TableName reads the user data
        /// source named by Alias, otherwise the Alias column of the DB data source. Unbound items
        /// throw GetDatasouceValueException.
        /// </summary>
        public string GetDataSourceValueAsString()
        {
            DataBind dataBind = InnerButtonCombo.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            string tableOrDbDatasourceName = dataBind.TableName;
            string dbDatasourceColumnOrUserDataSource = dataBind.Alias;

            if (string.IsNullOrEmpty(tableOrDbDatasourceName))
            {
                return InnerForm.UserDatasources[dbDatasourceColumnOrUserDataSource].ValueAsString;
            }
            else
            {
                return InnerForm.DBDatasources[tableOrDbDatasourceName].GetValueAsString(dbDatasourceColumnOrUserDataSource);
            }

        }

        /// <summary>
        /// Boolean read with the same routing and unbound check.
        /// </summary>
        public bool GetDataSourceValueAsBoolean()
        {
            DataBind dataBind = InnerButtonCombo.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            string tableOrDbDatasourceName = dataBind.TableName;
            string dbDatasourceColumnOrUserDataSource = dataBind.Alias;
            if (string.IsNullOrEmpty(tableOrDbDatasourceName))
            {
                return InnerForm.UserDatasources[dbDatasourceColumnOrUserDataSource].ValueAsBoolean;
            }
            else
            {
                return InnerForm.DBDatasources[tableOrDbDatasourceName].GetValueAsBoolean(dbDatasourceColumnOrUserDataSource);
            }
        }

        /// <summary>
        /// Integer read with the same routing and unbound check.
        /// </summary>
        public int GetDataSourceValueAsInteger()
        {
            DataBind dataBind = InnerButtonCombo.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            string tableOrDbDatasourceName = dataBind.TableName;
            string dbDatasourceColumnOrUserDataSource = dataBind.Alias;
            if (string.IsNullOrEmpty(tableOrDbDatasourceName))
            {
                return InnerForm.UserDatasources[dbDatasourceColumnOrUserDataSource].ValueAsInteger;
            }
            else
            {
                return InnerForm.DBDatasources[tableOrDbDatasourceName].GetValueAsInteger(dbDatasourceColumnOrUserDataSource);
            }
        }

        /// <summary>
        /// Double read with the same routing and unbound check.
        /// </summary>
        public double GetDataSourceValueAsDouble()
        {
            DataBind dataBind = InnerButtonCombo.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            string tableOrDbDatasourceName = dataBind.TableName;
            string dbDatasourceColumnOrUserDataSource = dataBind.Alias;
            if (string.IsNullOrEmpty(tableOrDbDatasourceName))
            {
                return InnerForm.UserDatasources[dbDatasourceColumnOrUserDataSource].ValueAsDouble;
            }
            else
            {
                return InnerForm.DBDatasources[tableOrDbDatasourceName].GetValueAsDouble(dbDatasourceColumnOrUserDataSource);
            }
        }

        /// <summary>
        /// DateTime read with the same routing and unbound check.
        /// </summary>
        public System.DateTime GetDataSourceValueAsDateTime()
        {
            DataBind dataBind = InnerButtonCombo.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            string tableOrDbDatasourceName = dataBind.TableName;
            string dbDatasourceColumnOrUserDataSource = dataBind.Alias;
            if (string.IsNullOrEmpty(tableOrDbDatasourceName))
            {
                return InnerForm.UserDatasources[dbDatasourceColumnOrUserDataSource].ValueAsDateTime;
            }
            else
            {
                return InnerForm.DBDatasources[tableOrDbDatasourceName].GetValueAsDateTime(dbDatasourceColumnOrUserDataSource);
            }
        }

        /// <summary>
        /// Appends the entries and keeps any that already exist.
        /// </summary>
        public void SetValidValues(Dictionary<string, string> validValues)
        {
            SetValidValues(validValues, false);
        }

        /// <summary>
        /// Dictionary keys become values and dictionary values become descriptions. Only the XML
        /// path escapes special characters before cutting descriptions to 50 characters; the older
        /// path cuts the raw text.
        /// </summary>
        public void SetValidValues(Dictionary<string, string> validValues, bool clearPreviousValidValues)
        {
            // The enum member is converted to its integer value, so any raw version at or above it
            // takes the XML path.
            if (SboVersion.Raw >= System.Convert.ToInt32(SboVersionRaw.Sbo88Sp00Pl17))
            {
                if (clearPreviousValidValues)
                    InnerButtonCombo.ValidValues.Clear();

                // Returning here means the Add loop below only runs for older versions.
                B1ButtonCombobox.AddValidValuesFromXml(InnerForm, this, validValues);
                return;
            }

            ButtonCombo innerButtonCombo = InnerButtonCombo;
            ValidValues validValuesInner = innerButtonCombo.ValidValues;
            if (clearPreviousValidValues)
            {
                validValuesInner.Clear();
            }

            foreach (KeyValuePair<string, string> keyValuePair in validValues)
            {
                string value = keyValuePair.Value;
                // Here the description is raw text, so the trim after the cut drops everything
                // from the last '&' when no ';' follows it: a cut "Salt & Pepp" becomes "Salt ".
                if (value.Length > 50)
                {
                    value = value.Substring(0, 50);
                    value = FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(value);
                }
                validValuesInner.Add(keyValuePair.Key, value);
            }
        }


        /// <summary>
        /// Builds one update action for the item, adding a ValidValue element per pair, and loads
        /// it with LoadBatchActions. The batch result XML is then searched for error elements, and
        /// any found are joined into the message of a thrown Exception. COM failures are rethrown
        /// as ApplicationException whose inner exception lists every key tried.
        /// </summary>
        private static void AddValidValuesFromXml(B1Form eventForm, B1Item item, Dictionary<string, string> validValues)
        {
            try
            {
                StringBuilder xmlValidValues = new StringBuilder();
                foreach (string key in validValues.Keys)
                {
                    // Keys are escaped like descriptions but never shortened.
                    string transformedKey = B1ButtonCombobox.TransformIllegalXmlChars(key);
                    string transformedValue = B1ButtonCombobox.TransformIllegalXmlChars(validValues[key]);
                    // The 50-character limit here counts escaped characters. For example, one
                    // quote becomes the six characters of &quot;, so less of the original text
                    // fits. The cut can split an entity, which the following call removes.
                    if (transformedValue.Length > 50)
                    {
                        transformedValue = transformedValue.Substring(0, 50);
                        transformedValue = FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(transformedValue);
                    }
                    // Both attribute values are already escaped, so a quote in the text cannot end
                    // the attribute early.
                    xmlValidValues.AppendFormat("<ValidValue value=\"{0}\" description=\"{1}\"/>", transformedKey, transformedValue);
                }

                // The outer action updates the form named by eventForm.UniqueID, the inner one
                // updates the item, and the add action appends the ValidValue elements to its
                // valid values.
                string xmlString = "<?xml version=\"1.0\" encoding=\"utf-16\"?><Application><forms><action type=\"update\"><form uid=\"" + eventForm.UniqueID + "\"><items>" +
                                   "   <action type=\"update\">" + "       <item uid=\"" +
                                   item.UniqueID + "\">" +
                                   "           <specific>" +
                                   "               <ValidValues>" +
                                   "                   <action type=\"add\">" + xmlValidValues +
                                   "                   </action>" +
                                   "               </ValidValues>" +
                                   "           </specific>" +
                                   "       </item>" +
                                   "   </action>" +
                                   "</items></form></action></forms></Application>";

                Application sboApplication = Connection.SboApplication;
                sboApplication.LoadBatchActions(ref xmlString);
                string xmlResult = sboApplication.GetLastBatchResults();

                XmlDataDocument doc = new XmlDataDocument();
                // A null resolver stops the parser from loading any external resource the result
                // text refers to.
                doc.XmlResolver = null;
                doc.LoadXml(xmlResult);
                // GetElementsByTagName searches the whole tree, so error elements at any depth are
                // collected.
                XmlNodeList errorNodes = doc.GetElementsByTagName("error");

                if (errorNodes.Count != 0)
                {
                    string errors = string.Empty;

                    for (int i = 0; i < errorNodes.Count; i++)
                    {
                        XmlNode xmlNode = errorNodes[i];
                        // Each error element's full markup, tags included, is concatenated with no
                        // separator.
                        errors += xmlNode.OuterXml;
                    }

                    // This is not a COMException, so the catch below lets it pass unchanged.
                    throw new System.Exception("Error working with xml: " + errors);

                }
            }
            catch (COMException comException)
            {
                // Show the keys that was added so that is simpler to debug for the developer
                StringBuilder keyValuesRecived = new StringBuilder();
                // Only keys are listed, each in brackets such as [A][B]; they form the inner
                // exception's message while the outer message carries the item uid and the COM
                // message.
                foreach (var pair in validValues)
                {
                    keyValuesRecived.AppendFormat("[{0}]", pair.Key);
                }
                throw new System.ApplicationException(
                    string.Format("Error adding valid values to item with itemUid: {0} - {1}", item.UniqueID,
                                  comException.Message),
                    new System.ApplicationException("Values that was tried to be inserted: " + keyValuesRecived));
            }
        }

        /// <summary>
        /// Removes a character entity cut in half by a 50-character Substring. If the last '&amp;'
        /// has no ';' after it, everything from that '&amp;' on is dropped: "ab&amp;quo" becomes
        /// "ab", while "ab&amp;amp;c" is kept. A string without '&amp;' is returned unchanged.
        /// </summary>
        private static string FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(string description)
        {
            var andPos = description.LastIndexOf("&");
            if (andPos != -1)
            {
                var andSemiColonPos = description.LastIndexOf(";");
                if (andSemiColonPos < andPos)
                {
                    description = description.Substring(0, andPos);
                }
            }

            return description;
        }

        /// <summary>
        /// Escapes the five XML special characters in two stages. The four other characters first
        /// become entities spelled with the $AND$ placeholder, so the following '&amp;' replacement
        /// cannot escape them again; the placeholder then becomes '&amp;'. For example a&lt;b&amp;c
        /// turns into a$AND$lt;b&amp;c, then a$AND$lt;b$AND$amp;c, then a&amp;lt;b&amp;amp;c.
        /// </summary>
        private static string TransformIllegalXmlChars(string data)
        {
            return data.Replace("<", "$AND$lt;")
                .Replace(">", "$AND$gt;")
                .Replace("'", "$AND$apos;")
                .Replace("\"", "$AND$quot;")
                .Replace("&", "$AND$amp;")
                .Replace("$AND$", "&");
        }

        #endregion
    }
}
