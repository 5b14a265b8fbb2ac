/*
 * Gives typed access to a checkbox item on a SAP UI form and to whatever data source it is bound
 * to. The COM checkbox object is fetched from the base item's Specific once and cached; Caption,
 * Checked, ValOn and ValOff pass straight through to it. The SetDatasourceValue overloads and the
 * GetDataSourceValueAs methods all follow one routine: read the current DataBind, fail if unbound,
 * then use the form's database data source named by TableName, or, when TableName is null or
 * empty, the user data source named by Alias.
 */
using System;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1CheckBox: B1Item
    {
        /// <summary>
        /// Only forwards to B1Item, which supplies InnerItem and InnerForm used by every member
        /// here.
        /// </summary>
        public B1CheckBox(Item innerItem, B1Form innerB1Form)
            :base(innerItem, innerB1Form)
        {}

        private CheckBox _cachedInnerSpecific;
        public CheckBox InnerCheckBox
        {
            get
            {
                // Casts InnerItem.Specific to CheckBox on first access and stores it; a Specific
                // of another type throws InvalidCastException here.
                return _cachedInnerSpecific ?? (_cachedInnerSpecific = (CheckBox)InnerItem.Specific);
            }
        }

        public String Caption
        {
            get { return InnerCheckBox.Caption; }
            set { InnerCheckBox.Caption = value; }
        }

        public Boolean Checked
        {
            get { return InnerCheckBox.Checked; }
            set { InnerCheckBox.Checked = value; }
        }

        /// <summary>
        /// The value written to the bound data source when the box is unchecked; ValOn below is its
        /// checked counterpart.
        /// </summary>
        public String ValOff
        {
            get { return InnerCheckBox.ValOff; }
            set { InnerCheckBox.ValOff = value; }
        }

        public String ValOn
        {
            get { return InnerCheckBox.ValOn; }
            set { InnerCheckBox.ValOn = value; }
        }

        /// <summary>
        /// Exposes the raw binding; the data-source methods below read TableName, Alias and
        /// DataBound from it.
        /// </summary>
        public DataBind DataBind
        {
            get { return InnerCheckBox.DataBind; }
        }

        public void SetDatasourceValue(string value)
        {
            // DataBind is read fresh on each call rather than cached, so a binding changed after
            // construction is honoured.
            DataBind dataBind = InnerCheckBox.DataBind;
            if (!dataBind.DataBound)
            {
                // An unbound checkbox has no data source to write, so the call fails with this
                // exception instead of silently doing nothing.
                throw new SetDatasouceValueException(this);
            }
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;
            // The database branch passes the value to SetValue unconverted, while the user branch
            // below picks the ValueAs property matching the overload's type.
            if (!string.IsNullOrEmpty(tableName))
            {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else
            {
                InnerForm.UserDatasources[alias].ValueAsString = value;
            }
        }

        public void SetDatasourceValue(bool value)
        {
            DataBind dataBind = InnerCheckBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;
            if (!string.IsNullOrEmpty(tableName))
            {
                // Same dispatch as the string overload; only the type handed to SetValue and the
                // ValueAsBoolean property differ.
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else
            {
                InnerForm.UserDatasources[alias].ValueAsBoolean = value;
            }
        }

        public void SetDatasourceValue(DateTime value)
        {
            DataBind dataBind = InnerCheckBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;
            if (!string.IsNullOrEmpty(tableName))
            {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else
            {
                InnerForm.UserDatasources[alias].ValueAsDateTime = value;
            }
        }

        public void SetDatasourceValue(double value)
        {
            DataBind dataBind = InnerCheckBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;
            if (!string.IsNullOrEmpty(tableName))
            {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else
            {
                InnerForm.UserDatasources[alias].ValueAsDouble = value;
            }
        }

        public void SetDatasourceValue(int value)
        {
            DataBind dataBind = InnerCheckBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;
            if (!string.IsNullOrEmpty(tableName))
            {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else
            {
                InnerForm.UserDatasources[alias].ValueAsInteger = value;
            }
        }

        public string GetDataSourceValueAsString()
        {
            DataBind dataBind = InnerCheckBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            // The test is inverted compared with the setters: empty TableName is checked first and
            // takes the user data source branch.
            return string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsString : InnerForm.DBDatasources[tableName].GetValueAsString(alias);
        }

        public bool GetDataSourceValueAsBoolean()
        {
            DataBind dataBind = InnerCheckBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            // For a user data source the value comes from ValueAsBoolean; for a table it comes
            // from the wrapper's GetValueAsBoolean for column Alias.
            return string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsBoolean : InnerForm.DBDatasources[tableName].GetValueAsBoolean(alias);
        }

        public int GetDataSourceValueAsInteger()
        {
            DataBind dataBind = InnerCheckBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            // Mirrors GetDataSourceValueAsBoolean with integer accessors; an unbound checkbox
            // throws before any data source is touched.
            return string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsInteger : InnerForm.DBDatasources[tableName].GetValueAsInteger(alias);
        }

        public double GetDataSourceValueAsDouble()
        {
            DataBind dataBind = InnerCheckBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            return string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsDouble : InnerForm.DBDatasources[tableName].GetValueAsDouble(alias);
        }

        public DateTime GetDataSourceValueAsDateTime()
        {
            DataBind dataBind = InnerCheckBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            // Same pattern as the other getters; the conversion to DateTime is left to
            // ValueAsDateTime or GetValueAsDateTime.
            return string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsDateTime : InnerForm.DBDatasources[tableName].GetValueAsDateTime(alias);
        }
    }
}
