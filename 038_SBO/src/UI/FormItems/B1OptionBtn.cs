using System;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// Represents an SAP Business One Optionbutton Item
    /// </summary>
    public class B1OptionBtn : B1Item
    {
        /// <summary>
        /// Holds the Cached value of the innnerSpecific Getter
        /// </summary>
        private SAPbouiCOM.OptionBtn _cachedInnerSpecific;

        /// <summary>
        /// B1OptionBtn Constructor
        /// </summary>
        /// <param name="innerItem">Original InnerItem</param>
        /// <param name="innerB1Form">B1Form in which the item resides</param>
        public B1OptionBtn(SAPbouiCOM.Item innerItem, B1Form innerB1Form) : base(innerItem, innerB1Form) {
            //do nothing
        }

        /// <summary>
        /// Short cut for the inner Item wrapped by this class cast to the correct
        /// B1 Framework type.
        /// </summary>
        public OptionBtn InnerOptionBtn {
            // The COM specific object is fetched once and reused for the lifetime of this wrapper.
            get { return _cachedInnerSpecific ?? (_cachedInnerSpecific = (OptionBtn)InnerItem.Specific); }
        }

        /// <summary>
        /// See SAP B1 SDK For more details
        /// </summary>
        public string Caption {
            get {
                return InnerOptionBtn.Caption;
            
            }
            set {
                 InnerOptionBtn.Caption =  value;
            }
        }


        /// <summary>
        /// See SAP B1 SDK For more details
        /// </summary>
        public bool Selected {
            get {
                return InnerOptionBtn.Selected;
            }
            set {
                InnerOptionBtn.Selected = value;
            }
        }

        /// <summary>
        /// See SAP B1 SDK For more details
        /// </summary>
        public string ValOff {
            get { return InnerOptionBtn.ValOff; }
            set { InnerOptionBtn.ValOff = value; }
        }

        /// <summary>
        /// See SAP B1 SDK For more details
        /// </summary>
        /// <param name="targetUid">Uid of target</param>
        public void GroupWith(string targetUid) {
            InnerOptionBtn.GroupWith(targetUid);
        }

        /// <summary>
        /// See SAP B1 SDK For more details
        /// </summary>
        public string ValOn {
            get {
                return InnerOptionBtn.ValOn;

            }
            set {
                 InnerOptionBtn.ValOn =  value;
            }
        }


        /// <summary>
        /// See SAP B1 SDK For more details
        /// </summary>
        public DataBind DataBind {
            get { return InnerOptionBtn.DataBind; }
        }

        #region DataSource

        /// <summary>
        /// Allows to set the underlying DataSource value regardless of it's scope
        /// (analog to InnerEditBox.Value som return / get_Value)
        /// </summary>
        /// <param name="value">Value to Set</param>
        public void SetDatasourceValue(string value) {
            // Every setter and getter first checks that a binding exists and throws instead of
            // guessing a target.
            DataBind db = InnerOptionBtn.DataBind;
            if (!db.DataBound) {
                throw new SetDatasouceValueException(this);
            }
            String tableName = db.TableName;
            String alias = db.Alias;

            // An empty TableName means the button is bound to a user data source, which is looked
            // up by the alias. Otherwise the alias is a column of the named DB data source.
            if (!String.IsNullOrEmpty(tableName)) {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else {
                InnerForm.UserDatasources[alias].ValueAsString = value;
            }
        }

        /// <summary>
        /// Allows to set the underlying DataSource value regardless of it's scope
        /// (analog to InnerEditBox.Value as return)
        /// </summary>
        /// <param name="value">Value to Set</param>
        public void SetDatasourceValue(bool value) {
            DataBind db = InnerOptionBtn.DataBind;
            if (!db.DataBound) {
                throw new SetDatasouceValueException(this);
            }
            String tableName = db.TableName;
            String alias = db.Alias;

            if (!String.IsNullOrEmpty(tableName)) {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else {
                // For user data sources the typed property is used, so the value is not converted
                // to a string first.
                InnerForm.UserDatasources[alias].ValueAsBoolean = value;
            }
        }

        /// <summary>
        /// Allows to set the underlying DataSource value regardless of it's scope
        /// (analog to InnerEditBox.Value as return)
        /// </summary>
        /// <param name="value">Value to Set</param>
        public void SetDatasourceValue(DateTime value) {
            DataBind db = InnerOptionBtn.DataBind;
            if (!db.DataBound) {
                throw new SetDatasouceValueException(this);
            }
            String tableName = db.TableName;
            String alias = db.Alias;

            if (!String.IsNullOrEmpty(tableName)) {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else {
                InnerForm.UserDatasources[alias].ValueAsDateTime = value;
            }
        }

        /// <summary>
        /// Allows to set the underlying DataSource value regardless of it's scope
        /// (analog to InnerEditBox.Value as return)
        /// </summary>
        /// <param name="value">Value to Set</param>
        public void SetDatasourceValue(double value) {
            DataBind db = InnerOptionBtn.DataBind;
            if (!db.DataBound) {
                throw new SetDatasouceValueException(this);
            }
            String tableName = db.TableName;
            String alias = db.Alias;

            if (!String.IsNullOrEmpty(tableName)) {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else {
                InnerForm.UserDatasources[alias].ValueAsDouble = value;
            }
        }

        /// <summary>
        /// Allows to set the underlying DataSource value regardless of it's scope
        /// (analog to InnerEditBox.Value as return)
        /// </summary>
        /// <param name="value">Value to Set</param>
        public void SetDatasourceValue(int value) {
            DataBind db = InnerOptionBtn.DataBind;
            if (!db.DataBound) {
                throw new SetDatasouceValueException(this);
            }
            String tableName = db.TableName;
            String alias = db.Alias;

            if (!String.IsNullOrEmpty(tableName)) {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else {
                InnerForm.UserDatasources[alias].ValueAsInteger = value;
            }
        }


        /// <summary>
        /// Allows to get the underlying DataSource value regardless of it's scope 
        /// (analog to InnerEditBox.Value_as_Return)
        /// </summary>
        /// <returns>Value to Get</returns>
        public String GetDataSourceValueAsString() {
            DataBind db = InnerOptionBtn.DataBind;
            if (!db.DataBound) {
                throw new GetDatasouceValueException(this);
            }
            String tableName = db.TableName;
            String alias = db.Alias;

            // The same rule as the setters applies: with no table name the value is read from the
            // user data source named by the alias.
            return String.IsNullOrEmpty(tableName)
                           ? InnerForm.UserDatasources[alias].ValueAsString
                           : InnerForm.DBDatasources[tableName].GetValueAsString(alias);
        }

        /// <summary>
        /// Allows to get the underlying DataSource value regardless of it's scope 
        /// (analog to InnerEditBox.Value_as_Return)
        /// </summary>
        /// <returns>Value to Get</returns>
        public bool GetDataSourceValueAsBoolean() {
            DataBind db = InnerOptionBtn.DataBind;
            if (!db.DataBound) {
                throw new GetDatasouceValueException(this);
            }
            String tableName = db.TableName;
            String alias = db.Alias;

            return String.IsNullOrEmpty(tableName)
                           ? InnerForm.UserDatasources[alias].ValueAsBoolean
                           : InnerForm.DBDatasources[tableName].GetValueAsBoolean(alias);
        }

        /// <summary>
        /// Allows to get the underlying DataSource value regardless of it's scope 
        /// (analog to InnerEditBox.Value_as_Return)
        /// </summary>
        /// <returns>Value to Get</returns>
        public int GetDataSourceValueAsInteger() {
            DataBind db = InnerOptionBtn.DataBind;
            if (!db.DataBound) {
                throw new GetDatasouceValueException(this);
            }
            String tableName = db.TableName;
            String alias = db.Alias;

            return String.IsNullOrEmpty(tableName)
                           ? InnerForm.UserDatasources[alias].ValueAsInteger
                           : InnerForm.DBDatasources[tableName].GetValueAsInteger(alias);
        }

        /// <summary>
        /// Allows to get the underlying DataSource value regardless of it's scope 
        /// (analog to InnerEditBox.Value_as_Return)
        /// </summary>
        /// <returns>Value to Get</returns>
        public double GetDataSourceValueAsDouble() {
            DataBind db = InnerOptionBtn.DataBind;
            if (!db.DataBound) {
                throw new GetDatasouceValueException(this);
            }
            String tableName = db.TableName;
            String alias = db.Alias;

            return String.IsNullOrEmpty(tableName)
                           ? InnerForm.UserDatasources[alias].ValueAsDouble
                           : InnerForm.DBDatasources[tableName].GetValueAsDouble(alias);
        }

        /// <summary>
        /// Allows to get the underlying DataSource value regardless of it's scope 
        /// (analog to InnerEditBox.Value_as_Return)
        /// </summary>
        /// <returns>Value to Get</returns>
        public DateTime GetDataSourceValueAsDateTime() {
            DataBind db = InnerOptionBtn.DataBind;
            if (!db.DataBound) {
                throw new GetDatasouceValueException(this);
            }
            String tableName = db.TableName;
            String alias = db.Alias;

            return String.IsNullOrEmpty(tableName)
                           ? InnerForm.UserDatasources[alias].ValueAsDateTime
                           : InnerForm.DBDatasources[tableName].GetValueAsDateTime(alias);
        }

        #endregion
    }
}
