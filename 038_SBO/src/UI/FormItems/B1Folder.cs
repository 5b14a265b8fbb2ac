/*
 * Wraps a folder (tab) item of the SAP Business One UI API, fetching and caching its typed Folder
 * object on first use and passing the caption, selection, ValOn/ValOff and grouping calls straight
 * through to it. Its typed SetDatasourceValue and GetDataSourceValueAs methods all follow one
 * path. Each reads the folder's DataBind, throws if the folder is not bound, and then uses the
 * bind's TableName to choose the storage. A non-empty table name means the form's database
 * datasource for that table, with the bind's Alias as the field. An empty one means the user
 * datasource named by the Alias.
 */
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1Folder : B1Item
    {
        public B1Folder(SAPbouiCOM.Item innerItem, B1Form innerB1Form)
            : base(innerItem,innerB1Form)
        {
        }

        #region Item Specific

        /// <summary>
        /// Holds the Folder cast from InnerItem.Specific after the first InnerFolder access, so
        /// later calls reuse it instead of casting again.
        /// </summary>
        private SAPbouiCOM.Folder _cachedInnerSpecific;
        /// <summary>
        /// The inner Folder.
        /// </summary>
        public SAPbouiCOM.Folder InnerFolder
        {
            // The ?? assignment casts only while the field is still null, so every later call
            // returns the same Folder object.
            get { return _cachedInnerSpecific ?? (_cachedInnerSpecific = (SAPbouiCOM.Folder)InnerItem.Specific); }
        }

        /// <summary>
        /// Specifies the item which the folder should belong to
        /// To be used with folders of a settings type
        /// </summary>
        /// <param name="targetItemUid"></param>
        public void GroupWith(string targetItemUid)
        {
            // Passes the target uid unchanged to the folder; the target must be an item uid on the
            // same form.
            InnerFolder.GroupWith(targetItemUid);
        }

        public void Select()
        {
            InnerFolder.Select();
        }

        public string Caption
        {
            get { return InnerFolder.Caption; }
            set { InnerFolder.Caption = value; }
        }

        /// <summary>
        /// Read-only here; to change the selection, call Select instead.
        /// </summary>
        public bool Selected
        {
            get { return InnerFolder.Selected; }
        }

        public string ValOff
        {
            get { return InnerFolder.ValOff; }
            set { InnerFolder.ValOff = value; }
        }

        public string ValOn
        {
            get { return InnerFolder.ValOn; }
            set { InnerFolder.ValOn = value; }
        }

        public SAPbouiCOM.DataBind DataBind
        {
            get { return InnerFolder.DataBind; }
        }

        /// <summary>
        /// Writes a string to whatever the folder is bound to, going to either the form's database
        /// datasource or a user datasource.
        /// </summary>
        public void SetDatasourceValue(string value)
        {
            var datBind = InnerFolder.DataBind;
            // An unbound folder has no table or alias to write to, so the call fails with
            // SetDatasouceValueException before anything is touched.
            if (!datBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            var tableName = datBind.TableName;
            var alias = datBind.Alias;
            // The table name alone picks the target: bound to table "OITM" with alias "ItemCode"
            // writes the ItemCode field of that table's datasource, while an empty table name with
            // alias "UD_1" writes user datasource "UD_1".
            if (!string.IsNullOrEmpty(tableName))
            {
                //database datasource
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else
            {
                // Only user datasources need the typed ValueAs property; each typed overload below
                // sets the one matching its value.
                InnerForm.UserDatasources[alias].ValueAsString = value;
            }
        }

        /// <summary>
        /// Sets the datasource value of this item.
        /// </summary>
        public void SetDatasourceValue(bool value)
        {
            // Same steps as the string overload; only the user-datasource branch differs, setting
            // ValueAsBoolean.
            var datBind = InnerFolder.DataBind;

            if (!datBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            var tableName = datBind.TableName;
            var alias = datBind.Alias;

            if (!string.IsNullOrEmpty(tableName))
            {
                //database datasource
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else
            {
                InnerForm.UserDatasources[alias].ValueAsBoolean = value;
            }
        }

        public void SetDatasourceValue(System.DateTime value)
        {
            // Same routing as the other setters, with ValueAsDateTime for a user datasource.
            var datBind = InnerFolder.DataBind;

            if (!datBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            var tableName = datBind.TableName;
            var alias = datBind.Alias;

            if (!string.IsNullOrEmpty(tableName))
            {
                //database datasource
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else
            {
                InnerForm.UserDatasources[alias].ValueAsDateTime = value;
            }
        }

        public void SetDatasourceValue(double value)
        {
            // Same routing, with ValueAsDouble for a user datasource.
            var datBind = InnerFolder.DataBind;

            if (!datBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            var tableName = datBind.TableName;
            var alias = datBind.Alias;

            if (!string.IsNullOrEmpty(tableName))
            {
                //database datasource
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else
            {
                InnerForm.UserDatasources[alias].ValueAsDouble = value;
            }
        }

        public void SetDatasourceValue(int value)
        {
            // Same routing, with ValueAsInteger for a user datasource.
            var datBind = InnerFolder.DataBind;

            if (!datBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            var tableName = datBind.TableName;
            var alias = datBind.Alias;

            if (!string.IsNullOrEmpty(tableName))
            {
                //database datasource
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else
            {
                InnerForm.UserDatasources[alias].ValueAsInteger = value;
            }
        }

        /// <summary>
        /// Gets the datasource value of this item.
        /// </summary>
        public string GetDataSourceValueAsString()
        {
            // Reads mirror the setters, but an unbound folder raises GetDatasouceValueException
            // instead.
            var datBind = InnerFolder.DataBind;

            if (!datBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }
            var tableName = datBind.TableName;
            var alias = datBind.Alias;

            // The test is the reverse of the setters' (empty first) yet picks the same target: an
            // empty table name reads the user datasource named by the alias.
            if (string.IsNullOrEmpty(tableName))
            {
                //userdatabase datasource
                return InnerForm.UserDatasources[alias].ValueAsString;
            }
            else
            {
                // A non-empty table name reads the alias field from that table's database
                // datasource as text.
                return InnerForm.DBDatasources[tableName].GetValueAsString(alias);
            }
        }

        /// <summary>
        /// Gets the datasource value of this item.
        /// </summary>
        public bool GetDataSourceValueAsBoolean()
        {
            // Same lookup as the string reader, returning the value as a bool.
            var datBind = InnerFolder.DataBind;

            if (!datBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }
            var tableName = datBind.TableName;
            var alias = datBind.Alias;

            if (string.IsNullOrEmpty(tableName))
            {
                //userdatabase datasource
                return InnerForm.UserDatasources[alias].ValueAsBoolean;
            }
            else
            {
                return InnerForm.DBDatasources[tableName].GetValueAsBoolean(alias);
            }
        }

        /// <summary>
        /// Gets the datasource value of this item.
        /// </summary>
        public int GetDataSourceValueAsInteger()
        {
            // Same lookup, returning the value as an int.
            var datBind = InnerFolder.DataBind;

            if (!datBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }
            var tableName = datBind.TableName;
            var alias = datBind.Alias;

            if (string.IsNullOrEmpty(tableName))
            {
                //userdatabase datasource
                return InnerForm.UserDatasources[alias].ValueAsInteger;
            }
            else
            {
                return InnerForm.DBDatasources[tableName].GetValueAsInteger(alias);
            }
        }

        /// <summary>
        /// Gets the datasource value of this item.
        /// </summary>
        public double GetDataSourceValueAsDouble()
        {
            // Same lookup, returning the value as a double.
            var datBind = InnerFolder.DataBind;

            if (!datBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }
            var tableName = datBind.TableName;
            var alias = datBind.Alias;

            if (string.IsNullOrEmpty(tableName))
            {
                //userdatabase datasource
                return InnerForm.UserDatasources[alias].ValueAsDouble;
            }
            else
            {
                return InnerForm.DBDatasources[tableName].GetValueAsDouble(alias);
            }
        }

        /// <summary>
        /// Gets the datasource value of this item.
        /// </summary>
        public System.DateTime GetDataSourceValueAsDateTime()
        {
            // Same lookup, returning the value as a DateTime.
            var datBind = InnerFolder.DataBind;

            if (!datBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }
            var tableName = datBind.TableName;
            var alias = datBind.Alias;

            if (string.IsNullOrEmpty(tableName))
            {
                //userdatabase datasource
                return InnerForm.UserDatasources[alias].ValueAsDateTime;
            }
            else
            {
                return InnerForm.DBDatasources[tableName].GetValueAsDateTime(alias);
            }
        }

        #endregion
    }
}
