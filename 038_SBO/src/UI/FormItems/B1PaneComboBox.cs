/*
 * Wraps a pane combo box item and caches its PaneComboBox specific object. It offers selection by
 * value, index or description, clearing of all valid values, and typed reads and writes of the
 * data the combo is bound to. Each datasource method first requires the combo to be data bound,
 * then reads TableName and Alias from its binding. A non-empty table name routes to the form's DB
 * datasource for that table, with the alias as the field; otherwise the alias names a user
 * datasource on the form. The class is marked Obsolete, so any use of it produces a compiler
 * warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItems
{
    [Obsolete("Candidate for deletion - Use Combobox instead")]
    public class B1PaneComboBox : B1Item
    {
        public B1PaneComboBox(global::SAPbouiCOM.Item innerItem, global::SBO.UI.B1Form innerB1Form)
            : base(innerItem, innerB1Form)
        { }

        private PaneComboBox _cachedInnerSpecific;

        public PaneComboBox InnerPaneComboBox
        {
            get
            {
                // The Specific object is cast once and reused; an item of the wrong type throws
                // InvalidCastException on first access.
                return _cachedInnerSpecific == null ? (_cachedInnerSpecific = (PaneComboBox)InnerItem.Specific) : _cachedInnerSpecific;
            }
        }


        public new B1ValidValues ValidValues
        {
            get
            {
                // Each read creates a new B1ValidValues wrapper around the combo's current
                // collection.
                return new B1ValidValues(InnerPaneComboBox.ValidValues);
            }
        }

        public void SelectByValue(string valueToSelect)
        {
            PaneComboBox paneComboBox = InnerPaneComboBox;
            // The Select calls in these three methods differ only in the search key, which tells
            // the combo how to interpret the argument.
            paneComboBox.Select(valueToSelect, BoSearchKey.psk_ByValue);
        }

        public void SelectByIndex(int indexToSelect)
        {
            PaneComboBox paneComboBox = InnerPaneComboBox;
            paneComboBox.Select(indexToSelect, BoSearchKey.psk_Index);
        }

        public void SelectByDescription(string descriptionToSelect)
        {
            PaneComboBox paneComboBox = InnerPaneComboBox;
            paneComboBox.Select(descriptionToSelect, BoSearchKey.psk_ByDescription);
        }

        public void Clear()
        {
            PaneComboBox paneComboBox = InnerPaneComboBox;
            // The count is read once into i before any removal, because the count shrinks with
            // each removal. The loop then removes the entry at index 0 that many times: with 3
            // values it removes index 0 three times and leaves the list empty. An empty list gives
            // zero iterations.
            for (int i = paneComboBox.ValidValues.Count, j = 0; j < i; j++)
            {
                paneComboBox.ValidValues.Remove(0, BoSearchKey.psk_Index);
            }
        }

        public B1ValidValue Selected
        {
            get
            {
                // The selection is wrapped only when one exists; with nothing selected the
                // property returns null rather than an empty wrapper.
                ValidValue tmpSelected = InnerPaneComboBox.Selected;

                if (tmpSelected != null)
                {
                    return new B1ValidValue(tmpSelected);
                }

                return null;
            }
        }

        public Boolean Active
        {
            get
            {
                return InnerPaneComboBox.Active;
            }

            set
            {
                InnerPaneComboBox.Active = value;
            }
        }

        public BoExpandType ExpandType
        {
            get
            {
                return InnerPaneComboBox.ExpandType;
            }

            set
            {
                InnerPaneComboBox.ExpandType = value;
            }
        }

        public DataBind DataBind
        {
            get
            {
                return InnerPaneComboBox.DataBind;
            }
        }

        #region Item specific methods

        public void SetDatasourceValue(String value)
        {
            // An unbound combo has no datasource to write to, so the call fails at once with
            // SetDatasouceValueException carrying this item.
            if (!InnerPaneComboBox.DataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            String dbTableName = InnerPaneComboBox.DataBind.TableName;
            String bindingAlias = InnerPaneComboBox.DataBind.Alias;

            // Example: a binding with TableName "T1" and Alias "U_Status" writes field U_Status of
            // DB datasource T1. A binding with an empty TableName and Alias "UD_1" writes user
            // datasource UD_1 as a string.
            if (!String.IsNullOrEmpty(dbTableName))
            {
                InnerForm.DBDatasources[dbTableName].SetValue(bindingAlias, value);
            }
            else
            {
                InnerForm.UserDatasources[bindingAlias].ValueAsString = value;
            }
        }

        /// <summary>
        /// Uses the same routing as the string overload; only the user datasource branch changes,
        /// to the Boolean setter.
        /// </summary>
        public void SetDatasourceValue(Boolean value)
        {
            if (!InnerPaneComboBox.DataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            String dbTableName = InnerPaneComboBox.DataBind.TableName;
            String bindingAlias = InnerPaneComboBox.DataBind.Alias;

            if (!String.IsNullOrEmpty(dbTableName))
            {
                InnerForm.DBDatasources[dbTableName].SetValue(bindingAlias, value);
            }
            else
            {
                InnerForm.UserDatasources[bindingAlias].ValueAsBoolean = value;
            }
        }

        /// <summary>
        /// Uses the same routing; a user datasource receives the value through ValueAsDateTime.
        /// </summary>
        public void SetDatasourceValue(DateTime value)
        {
            if (!InnerPaneComboBox.DataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            String dbTableName = InnerPaneComboBox.DataBind.TableName;
            String bindingAlias = InnerPaneComboBox.DataBind.Alias;

            if (!String.IsNullOrEmpty(dbTableName))
            {
                InnerForm.DBDatasources[dbTableName].SetValue(bindingAlias, value);
            }
            else
            {
                InnerForm.UserDatasources[bindingAlias].ValueAsDateTime = value;
            }
        }

        /// <summary>
        /// Uses the same routing; a user datasource receives the value through ValueAsDouble.
        /// </summary>
        public void SetDatasourceValue(Double value)
        {
            if (!InnerPaneComboBox.DataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            String dbTableName = InnerPaneComboBox.DataBind.TableName;
            String bindingAlias = InnerPaneComboBox.DataBind.Alias;

            if (!String.IsNullOrEmpty(dbTableName))
            {
                InnerForm.DBDatasources[dbTableName].SetValue(bindingAlias, value);
            }
            else
            {
                InnerForm.UserDatasources[bindingAlias].ValueAsDouble = value;
            }
        }

        /// <summary>
        /// Uses the same routing; a user datasource receives the value through ValueAsInteger.
        /// </summary>
        public void SetDatasourceValue(Int32 value)
        {
            if (!InnerPaneComboBox.DataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            String dbTableName = InnerPaneComboBox.DataBind.TableName;
            String bindingAlias = InnerPaneComboBox.DataBind.Alias;

            if (!String.IsNullOrEmpty(dbTableName))
            {
                InnerForm.DBDatasources[dbTableName].SetValue(bindingAlias, value);
            }
            else
            {
                InnerForm.UserDatasources[bindingAlias].ValueAsInteger = value;
            }
        }

        /// <summary>
        /// Reads mirror the writes but test for an empty table name first. A user datasource is
        /// read through its typed property, and a DB datasource through the matching typed getter
        /// with the alias as the field.
        /// </summary>
        public String GetDataSourceValueAsString()
        {
            // An unbound combo throws GetDatasouceValueException, the read-side counterpart of the
            // setter's exception.
            if (!InnerPaneComboBox.DataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            String dbTableName = InnerPaneComboBox.DataBind.TableName;
            String bindingAlias = InnerPaneComboBox.DataBind.Alias;

            if (String.IsNullOrEmpty(dbTableName))
            {
                return InnerForm.UserDatasources[bindingAlias].ValueAsString;
            }

            return InnerForm.DBDatasources[dbTableName].GetValueAsString(bindingAlias);
        }

        public Boolean GetDataSourceValueAsBoolean()
        {
            if (!InnerPaneComboBox.DataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            String dbTableName = InnerPaneComboBox.DataBind.TableName;
            String bindingAlias = InnerPaneComboBox.DataBind.Alias;

            if (String.IsNullOrEmpty(dbTableName))
            {
                return InnerForm.UserDatasources[bindingAlias].ValueAsBoolean;
            }

            return InnerForm.DBDatasources[dbTableName].GetValueAsBoolean(bindingAlias);
        }


        public Int32 GetDataSourceValueAsInteger()
        {
            if (!InnerPaneComboBox.DataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            // Alias and TableName are read in the opposite order from the other getters; the
            // result does not depend on that order.
            String bindingAlias = InnerPaneComboBox.DataBind.Alias;
            String dbTableName = InnerPaneComboBox.DataBind.TableName;
            
            if (String.IsNullOrEmpty(dbTableName))
            {
                return InnerForm.UserDatasources[bindingAlias].ValueAsInteger;
            }

            return InnerForm.DBDatasources[dbTableName].GetValueAsInteger(bindingAlias);
        }


        public Double GetDataSourceValueAsDouble()
        {
            if (!InnerPaneComboBox.DataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            String dbTableName = InnerPaneComboBox.DataBind.TableName;
            String bindingAlias = InnerPaneComboBox.DataBind.Alias;

            if (String.IsNullOrEmpty(dbTableName))
            {
                return InnerForm.UserDatasources[bindingAlias].ValueAsDouble;
            }

            return InnerForm.DBDatasources[dbTableName].GetValueAsDouble(bindingAlias);
        }

        /// <summary>
        /// The DateTime read follows the same dispatch: a user datasource when no table is bound,
        /// otherwise the DB datasource's DateTime getter.
        /// </summary>
        public DateTime GetDataSourceValueAsDateTime()
        {
            if (!InnerPaneComboBox.DataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            String bindingAlias = InnerPaneComboBox.DataBind.Alias;
            String dbTableName = InnerPaneComboBox.DataBind.TableName;

            if (String.IsNullOrEmpty(dbTableName))
            {
                return InnerForm.UserDatasources[bindingAlias].ValueAsDateTime;
            }
            return InnerForm.DBDatasources[dbTableName].GetValueAsDateTime(bindingAlias);
        }
        #endregion
    }
}
