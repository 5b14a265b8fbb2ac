/*
 * Gives an SAP Business One add-in one shared helper built around a UI application connection and
 * a DI company connection. Most database helpers follow the same path: take a Recordset or
 * metadata object from the company, run a query or Add/Update, report any exception through
 * HandleException to the status bar, and release the COM object in a finally block. The setup
 * helpers build user tables, fields, keys, objects, parameter rows and stored procedures. They can
 * run again, since each checks for an existing entry first. The per-user session store needs an
 * order of calls: AddCalralorSessionTable, then AddCalralorSessionFields, then
 * CheckCalralorSessionEntry, before GetSessionVariable or UpdateSessionVariable.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.InteropServices;
using System.Xml;
using System.Reflection;
using System.IO;

namespace BraleVex
{
    public sealed class BraleVex
    {
        #region "Class Defined Objects/Structures/Variables/Enums"

        #region "Structures"

        /// <summary>
        /// Pairs a stored value with its display text. AddFieldToTable writes each pair in a list
        /// as one valid-value line of a user field.
        /// </summary>
        public struct CALRALOR_ValidValue
        {
            public string Value;
            public string Description;

            public CALRALOR_ValidValue(string value, string description)
            {
                this.Value = value;
                this.Description = description;
            }
        }

        #endregion
        #region "Variables"

        /// <summary>
        /// UI connection used for the status bar, open forms and menus.
        /// </summary>
        private SAPbouiCOM.Application _sboApplication;
        /// <summary>
        /// DI connection that supplies every Recordset and metadata object used here. Its UserName
        /// selects the current user's session row.
        /// </summary>
        private SAPbobsCOM.Company _sboCompany;
        /// <summary>
        /// Running counter behind GetNewFormUid. It is shared by every form type, so numbers keep
        /// rising across types.
        /// </summary>
        private int _formCount;

        #endregion
        #region "Enums"

        /// <summary>
        /// GetPermissionLevel passes the member's name, not its number, to GetSystemPermission,
        /// because an enum's ToString yields the name, for example "PriceLists".
        /// </summary>
        public enum CALRALOR_PermissionID
        {
            MaterialRevaluation = 531,
            PriceLists = 91,
            PriceListGroup1 = 129,
            PriceListGroup2 = 130,
            PriceListGroup3 = 196,
            PriceListGroup4 = 131,
            ManageUserFields = 261,
            UserDefinedObjReg = 500,
            SalesQuote = 53,
            CustEquipCard = 402,
            ServiceContract = 404
        }

        /// <summary>
        /// GetPermissionLevel casts the integer it reads into this type. When there is no row, or
        /// the text does not parse, it also yields 0, which is XX_ErrorEncountered.
        /// </summary>
        public enum CALRALOR_PermissionType : int
        {
            XX_ErrorEncountered = 0,
            RW_ReadWrite = 1,
            RO_ReadOnly = 2,
            NA_NoAuthorization = 3,
            VA_VariousAuthorizations = 4,
            ND_NotDefined = 6
        }

        /// <summary>
        /// Only the member names reach SQL; each name is used directly as a column of the session
        /// table.
        /// </summary>
        public enum CALRALOR_SessionVariable
        {
            U_ItemCode = 0
        }

        /// <summary>
        /// GetB1TableName maps these to document header tables. None and Quote map to no table, so
        /// GetDocNumber returns an empty string for them.
        /// </summary>
        public enum DocumentTypes
        {
            None,
            Quote,
            SalesOrder,
            Delivery,
            CreditMemo,
            Invoice,
            InvoicePayment,
            PurchaseOrder,
            Returns,
            ProductionOrder,
            PurchaseInvoice,
            StockTransfer
        }

        #endregion
        #region "Functions"

        /// <summary>
        /// SetLastError lets a failure code be read through Marshal.GetLastWin32Error. FlushMemory
        /// ignores the return value.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool SetProcessWorkingSetSize(IntPtr handle, IntPtr min, IntPtr max);
        
        #endregion
        #region "Properties"

        /// <summary>
        /// Public setter, so callers can reset or seed the sequence that GetNewFormUid continues
        /// from.
        /// </summary>
        public int FormCount
        {
            get { return _formCount; }
            set { _formCount = value; }
        }
        #endregion

        #endregion

        #region "Class Methods"

        /// <summary>
        /// Every other method depends on the two references stored here. The try block only wraps
        /// plain assignments, so nothing is reported if it fails.
        /// </summary>
        public BraleVex(ref SAPbouiCOM.Application sboApplication, ref SAPbobsCOM.Company sboCompany)
        {
            try
            {
                _sboApplication = sboApplication;
                _sboCompany = sboCompany;
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Reports the exception with an empty code. The surrounding catch keeps error reporting
        /// from throwing back into the caller's catch block.
        /// </summary>
        public void HandleException(string functionName, Exception appEx)
        {
            try 
	        {
                HandleException(functionName, appEx, "");	        
	        }
            catch (Exception ex)
            {
            	
            }
        }

        /// <summary>
        /// Builds "Exception &lt;code&gt;:&lt;function&gt;  Exception Detail :&lt;message&gt;" and
        /// shows it as an error. With the default empty code this begins "Exception :". Any failure
        /// while reporting is swallowed.
        /// </summary>
        public void HandleException(string functionName, Exception appEx, string exCode)
        {
            try
            {
                UpdateStatus("Exception " + exCode + ":" + functionName + "  Exception Detail :" + appEx.Message,SAPbouiCOM.BoStatusBarMessageType.smt_Error);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Error messages hold the calling thread for one second so they stay visible. Callers that
        /// also call Pause(1) after an error, such as AddUdo and AddFieldToTable, hold it for two
        /// seconds in total.
        /// </summary>
        public void UpdateStatus(string messageText, SAPbouiCOM.BoStatusBarMessageType sapStatus)
        {
            _sboApplication.StatusBar.SetText(messageText, SAPbouiCOM.BoMessageTime.bmt_Short, sapStatus);
            if (sapStatus == SAPbouiCOM.BoStatusBarMessageType.smt_Error)
            {
                Pause(1);
            }
        }

        /// <summary>
        /// Blocks the current thread. For example, 2 becomes 2000 ms; 0 returns at once.
        /// </summary>
        public void Pause(int nbrSec)
        {
            Thread.Sleep(nbrSec * 1000);
        }

        /// <summary>
        /// Callers pass a local object copy of their variable, so the null written back lands in
        /// that copy. Non-COM objects are only dropped.
        /// </summary>
        public void ReleaseComObject(ref object comObj, bool callGC)
        {
            try
            {
                if (comObj != null)
                {
                    // Sets the caller's reference to null after release, so the same wrapper
                    // cannot be released twice. Only COM wrappers hold a reference to release.
                    if (System.Runtime.InteropServices.Marshal.IsComObject(comObj))
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(comObj);
                    comObj = null;
                }

                // By this point comObj is null in every path, so callGC alone decides whether
                // FlushMemory runs, even when a null was passed in.
                if (comObj == null && callGC)
                {
                    FlushMemory();
                }
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex); ;
            }
        }

        /// <summary>
        /// Forces a full collection and waits for finalizers so that released COM wrappers are
        /// finalized before the working set is trimmed.
        /// </summary>
        public void FlushMemory()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();

            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // Passing -1 for both the minimum and the maximum asks Windows to remove as many
                // pages as it can from the process working set.
                SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle, (IntPtr)(-1), (IntPtr)(-1));
            }
        }

        /// <summary>
        /// Changes the document passed in, not a copy. Only the color attribute on elements named
        /// form is removed; on any exception an empty string is returned.
        /// </summary>
        public string LoadFormXML(XmlDocument xmlForm)
        {
            //This function returns the form template but also removes any color
            //attributes from the form nodes.

            try
            {
                // The // path selects form elements at any depth, so nested form definitions lose
                // their color too.
                XmlNodeList xnList = xmlForm.SelectNodes("//form");

                if (xnList != null)
                {
                    foreach (System.Xml.XmlNode form in xnList)
                    {
                        XmlNode colorNode = form.Attributes.GetNamedItem("color");
                        if (colorNode != null)
                        {
                            form.Attributes.Remove((XmlAttribute)colorNode);
                        }
                    }
                }

                return xmlForm.InnerXml;
            }
            catch (Exception ex)
            {
                return "";
            }
        }

        /// <summary>
        /// Increments the shared counter before building the id. For example, with FormCount at 2
        /// and FormType "MYFRM" the result is "MYFRM3". On failure it returns "MYFRM0".
        /// </summary>
        public string GetNewFormUid(string FormType)
        {
            try
            {
                // Goes through the property, so a value set from outside is continued from rather
                // than restarted.
                FormCount += 1;
                return FormType + Convert.ToString(FormCount);
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return FormType + Convert.ToString(0);
            }
        }

        /// <summary>
        /// Counts open forms whose UniqueID begins with FormType and is strictly longer. With
        /// "MYFRM", ids "MYFRM1" and "MYFRM12" count as 2, while "MYFRM" alone counts as 0. The
        /// prefix test is case-sensitive. After an error, the count reached so far is returned.
        /// </summary>
        public int CheckFormCount(string FormType)
        {
            int formCount = 0;
            try
            {
                for (int i = 0; i <= _sboApplication.Forms.Count - 1; i++)
                {
                    SAPbouiCOM.Form form = _sboApplication.Forms.Item(i);
                    // The length check stops Substring from throwing on shorter ids and leaves out
                    // an id equal to FormType.
                    if (form.UniqueID.Length > FormType.Length)
                    {
                        if (form.UniqueID.Substring(0, FormType.Length) == FormType) formCount += 1;
                    }
                    form = null;
                }
                return formCount;
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }
            return formCount;
        }

        /// <summary>
        /// Writes the form's current XML definition to sFileName, replacing an existing file. Load
        /// or write errors are reported, not thrown.
        /// </summary>
        public void SaveFormXml(SAPbouiCOM.Form oForm, string sFileName)
        {
            System.Xml.XmlDocument oXmlDoc = new System.Xml.XmlDocument();
            // With no resolver, external entities and DTDs are not fetched while the form XML is
            // parsed.
            oXmlDoc.XmlResolver = null;
            try
            {
                string sXmlString = oForm.GetAsXML();
                oXmlDoc.LoadXml(sXmlString);
                oXmlDoc.Save(sFileName);
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Reads the template from a resource embedded in the assembly that calls this method. If
        /// no resource matches, GetXMLResource returns null, SelectNodes throws, and the catch
        /// returns an empty string.
        /// </summary>
        public string LoadFormXML(string fileName)
        {
            //This function loads the form template but also removes any color
            //attributes from the form nodes.

            try
            {
                XmlDocument xmlForm = GetXMLResource(fileName, Assembly.GetCallingAssembly());
                XmlNodeList xnList = xmlForm.SelectNodes("//form");

                if (xnList != null)
                {
                    foreach (System.Xml.XmlNode form in xnList)
                    {
                        // RemoveNamedItem returns null when the attribute is absent, so forms
                        // without a color need no check.
                        form.Attributes.RemoveNamedItem("color");
                    }
                }

                return xmlForm.InnerXml;
            }
            catch (Exception ex)
            {
                return "";
            }
        }

        /// <summary>
        /// Switches the four record-navigation menu entries of one form together, so they cannot
        /// get out of step. Failures are reported and the form is left as far as the calls got.
        /// </summary>
        public void EnableRecordNavigationMenu(SAPbouiCOM.Form B1Form, bool enable)
        {
            try
            {
                B1Form.EnableMenu("1288", enable);  //Next Record  Ctrl Right
                B1Form.EnableMenu("1289", enable);  //Previous Record  Ctrl L
                B1Form.EnableMenu("1290", enable);  //First Record  Ctrl Home
                B1Form.EnableMenu("1291", enable);  //Last Record  Ctrl End
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Has three outcomes: the column value as text, null when the user has no session row, and
        /// an empty string when the query or read throws. Callers must tell null apart from empty.
        /// </summary>
        public string GetSessionVariable(CALRALOR_SessionVariable varType)
        {
            SAPbobsCOM.Recordset oRset = null;
            string sqlQuery = "";
            try
            {
                oRset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                // The column selected is the enum member's name, so every CALRALOR_SessionVariable
                // name must match a column of [@LBSISESSION]; for example, U_ItemCode. Rows are
                // matched by the current company user name.
                sqlQuery = "SELECT " + Enum.GetName(typeof(CALRALOR_SessionVariable), varType) + " FROM [@LBSISESSION] WITH (NOLOCK) WHERE U_USER_CODE = '" + _sboCompany.UserName.Replace("'", "''") + "'";
                oRset.DoQuery(sqlQuery);
                if (oRset.EoF) return null;
                // Fields.Item receives the enum value itself; the query selects only one column.
                return oRset.Fields.Item(varType).Value.ToString();
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return "";
            }
            finally
            {
                object comObj = oRset;
                ReleaseComObject(ref comObj, true);
            }
        }

        /// <summary>
        /// A null value throws at Replace and is reported through HandleException, so no row is
        /// changed.
        /// </summary>
        public void UpdateSessionVariable(CALRALOR_SessionVariable varType, string value)
        {
            SAPbobsCOM.Recordset oRset = null;
            try
            {
                // The column name again comes from the enum member name. An UPDATE on a user with
                // no session row changes nothing and raises no error; CheckCalralorSessionEntry
                // creates that row.
                string sqlQuery = "UPDATE [@LBSISESSION] WITH (ROWLOCK) SET " + Enum.GetName(typeof(CALRALOR_SessionVariable), varType) + " = '" + value.Replace("'", "''") + "' WHERE U_USER_CODE = '" + _sboCompany.UserName.Replace("'", "''") + "'";
                oRset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                oRset.DoQuery(sqlQuery);
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }
            finally
            {
                object comObj = oRset;
                ReleaseComObject(ref comObj, true);
            }
        }

        /// <summary>
        /// Adds every valid value recorded in UFD1 for the field, joined to its CUFD definition by
        /// TableID and FieldID. It appends to whatever the combo already holds; nothing is removed
        /// first. Both names are trimmed, so " OITM " matches "OITM".
        /// </summary>
        public void LoadCombo(SAPbouiCOM.ComboBox comboBox, string table, string field)
        {
            SAPbobsCOM.Recordset oRset = null;
            try
            {
                string sqlQuery = "SELECT U.fldValue, U.Descr FROM CUFD C (nolock) INNER JOIN UFD1 U (nolock) ON C.TableID = U.TableID AND C.FieldID = U.FieldID WHERE C.TableID = '" + EscapeSqlString(table.Trim()) + "' AND AliasID = '" + EscapeSqlString(field.Trim()) + "'";

                oRset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                oRset.DoQuery(sqlQuery);
                // Uses fldValue as the combo value and Descr as its shown text, row by row until
                // EoF.
                while (!oRset.EoF)
                {
                    comboBox.ValidValues.Add(oRset.Fields.Item("fldValue").Value.ToString(), oRset.Fields.Item("Descr").Value.ToString());
                    oRset.MoveNext();
                }
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }
            finally
            {
                object comObj = oRset;
                ReleaseComObject(ref comObj, true);
            }
        }

        /// <summary>
        /// Returns the Dflt column of the field's CUFD definition. An unknown field, an empty
        /// default and a query error all give an empty string.
        /// </summary>
        public string GetUdfDefault(string table, string field)
        {
            SAPbobsCOM.Recordset oRset;
            try
            {
                string sqlQuery = "SELECT Dflt FROM CUFD (nolock) WHERE TableID = '" + EscapeSqlString(table) + "' AND AliasId = '" + EscapeSqlString(field) + "' ";
                oRset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                oRset.DoQuery(sqlQuery);
                if (oRset.EoF)
                {
                    return "";
                }
                return oRset.Fields.Item("Dflt").Value.ToString();
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return "";
            }
            finally
            {
                oRset = null;
            }
        }

        /// <summary>
        /// Walks the company's user tables and compares each TableName exactly and
        /// case-sensitively. It returns at the first match; an error gives false.
        /// </summary>
        public bool CheckTableExists(string tableName)
        {
            try
            {
                for (int i = 0; i <= _sboCompany.UserTables.Count - 1; i++)
                {
                    if (_sboCompany.UserTables.Item(i).TableName.ToString() == tableName)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return false;
            }
        }

        /// <summary>
        /// Returns -1 when the lookup fails, for example for an unknown table, so a real count of 0
        /// can be told apart.
        /// </summary>
        public int GetTableUdfCount(string tableName)
        {
            try
            {
                return _sboCompany.UserTables.Item(tableName).UserFields.Fields.Count;
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return -1;
            }
        }

        public int CheckUdfExists(string tableName, string fieldName, int size)
        {
            SAPbobsCOM.Recordset oRset = null;
            string sqlQuery = "";
            try
            {
                oRset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                sqlQuery = "SELECT FieldId, TypeId, EditSize, isnull(EditType,'') 'EditType' FROM CUFD (nolock) WHERE TableID = '" + EscapeSqlString(tableName) + "' AND AliasID = '" + EscapeSqlString(fieldName) + "' ";
                oRset.DoQuery(sqlQuery);
                if (oRset.EoF) return -1;

                //if we find the field already exists but it is not at least as long as the one we're trying to add update it
                if (oRset.Fields.Item("TypeId").Value.ToString() == "A" && oRset.Fields.Item("EditType").Value.ToString() == "" && int.Parse(oRset.Fields.Item("EditSize").Value.ToString()) < size)
                {
                    // Example: an alphanumeric field stored with EditSize 10 and asked for at 20
                    // returns its FieldId. Asked for at 8, it falls through to -2.
                    return int.Parse(oRset.Fields.Item("FieldId").Value.ToString());
                }
                return -2;
            }
            catch (Exception ex)
            {
                // An exception also returns -1, which AddFieldToTable treats as an absent field
                // and tries to add.
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return -1;
            }
            finally
            {
                object comObj = oRset;
                ReleaseComObject(ref comObj, true);
            }
        }

        /// <summary>
        /// Looks up the code in OUDO. Absent and query failure both give false.
        /// </summary>
        public bool CheckUdoExists(string UdoCode)
        {
            SAPbobsCOM.Recordset oRset = null;
            try
            {
                oRset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                string sqlQuery = "SELECT Code FROM OUDO (nolock) WHERE Code = '" + EscapeSqlString(UdoCode) + "'";
                oRset.DoQuery(sqlQuery);
                if (oRset.EoF) return false;
                return true;
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return false;
            }
            finally
            {
                object comObj = oRset;
                ReleaseComObject(ref comObj, false);
            }
        }

        /// <summary>
        /// Turns one child table name into a list. An empty name gives an empty list, so the object
        /// is registered with no child tables.
        /// </summary>
        public bool AddUdo(string code, string name, SAPbobsCOM.BoUDOObjType objectType, string tableName, string childTable, bool canCancel, bool canClose, bool canCreateDfltForm, bool canDelete, bool canFind, bool canLog, bool canYearTransfer, string findColumnAlias, string findColumnDesc)
        {
            List<string> childTables = new List<string>();
            if (childTable != "") childTables.Add(childTable);
            return AddUdo(code, name, objectType, tableName, childTables, canCancel, canClose, canCreateDfltForm, canDelete, canFind, canLog, canYearTransfer, findColumnAlias, findColumnDesc);
        }

        /// <summary>
        /// Registers a user-defined object through the DI metadata object and reports the outcome
        /// on the status bar. It returns true only when Add returns 0, and false after a DI error
        /// or an exception.
        /// </summary>
        public bool AddUdo(string code, string name, SAPbobsCOM.BoUDOObjType objectType, string tableName, List<string> childTables, bool canCancel, bool canClose, bool canCreateDfltForm, bool canDelete, bool canFind, bool canLog, bool canYearTransfer, string findColumnAlias, string findColumnDesc)
        {
            SAPbobsCOM.UserObjectsMD oUdo = null;
            int userErrInt = 0;
            int retCode = 0;
            string userErrMsg = "";

            try
            {
                // oUdo is still null here, so this call only triggers FlushMemory before the
                // metadata object is created.
                object comObj = oUdo;
                ReleaseComObject(ref comObj, true);

                oUdo = (SAPbobsCOM.UserObjectsMD)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserObjectsMD);
                oUdo.Code = code;
                oUdo.Name = name;
                oUdo.ObjectType = objectType;
                oUdo.TableName = tableName;
                for (int i = 0; i <= childTables.Count - 1; i++)
                {
                    if (i > 0)
                    {
                        oUdo.ChildTables.Add();
                    }
                    oUdo.ChildTables.TableName = childTables[i].ToString();
                }
                // Document numbering series are turned off for every object registered here,
                // whatever the arguments.
                oUdo.ManageSeries = SAPbobsCOM.BoYesNoEnum.tNO;
                if (canCancel)
                {
                    oUdo.CanCancel = SAPbobsCOM.BoYesNoEnum.tYES;
                }
                else
                {
                    oUdo.CanCancel = SAPbobsCOM.BoYesNoEnum.tNO;
                }

                if (canClose)
                {
                    oUdo.CanClose = SAPbobsCOM.BoYesNoEnum.tYES;
                }
                else
                {
                    oUdo.CanClose = SAPbobsCOM.BoYesNoEnum.tNO;
                }

                if (canCreateDfltForm)
                {
                    oUdo.CanCreateDefaultForm = SAPbobsCOM.BoYesNoEnum.tYES;
                }
                else
                {
                    oUdo.CanCreateDefaultForm = SAPbobsCOM.BoYesNoEnum.tNO;
                }

                if (canDelete)
                {
                    oUdo.CanDelete = SAPbobsCOM.BoYesNoEnum.tYES;
                }
                else
                {
                    oUdo.CanDelete = SAPbobsCOM.BoYesNoEnum.tNO;
                }

                if (canLog)
                {
                    oUdo.CanLog = SAPbobsCOM.BoYesNoEnum.tYES;
                }
                else
                {
                    oUdo.CanLog = SAPbobsCOM.BoYesNoEnum.tNO;
                }

                if (canYearTransfer)
                {
                    oUdo.CanYearTransfer = SAPbobsCOM.BoYesNoEnum.tYES;
                }
                else
                {
                    oUdo.CanYearTransfer = SAPbobsCOM.BoYesNoEnum.tNO;
                }

                // The find column alias and description are set only when canFind is true.
                if (canFind)
                {
                    oUdo.CanFind = SAPbobsCOM.BoYesNoEnum.tYES;
                    oUdo.FindColumns.ColumnAlias = findColumnAlias;
                    oUdo.FindColumns.ColumnDescription = findColumnDesc;
                }
                else
                {
                    oUdo.CanFind = SAPbobsCOM.BoYesNoEnum.tNO;
                }

                oUdo.FindColumns.Add();

                // Add returns 0 on success; any other code is read back as the company's last
                // error number and text.
                retCode = oUdo.Add();
                if (retCode == 0)
                {
                    UpdateStatus(code + " UDO Added", SAPbouiCOM.BoStatusBarMessageType.smt_Success);
                    Pause(1);
                    return true;
                }
                else
                {
                    // GetLastError fills the number and message that go into the status text, for
                    // example "Error Adding XYZ UDO - <number>-<message>".
                    _sboCompany.GetLastError(out userErrInt, out userErrMsg);
                    UpdateStatus("Error Adding " + code + " UDO - " + userErrInt + "-" + userErrMsg, SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                    Pause(1);
                    return false;
                }
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return false;
            }
            finally
            {
                object comObj = oUdo;
                ReleaseComObject(ref comObj, false);
            }
        }

        /// <summary>
        /// Creates a user table unless one of the same name exists. An existing table counts as
        /// success and is not changed, even if its description or type differ.
        /// </summary>
        public bool AddTableToDB(string tableName, string tableDesc, SAPbobsCOM.BoUTBTableType tableType)
        {
            SAPbobsCOM.UserTablesMD oUTB = null;
            int userErrInt = 0;
            int retCode = 0;
            string userErrMsg = "";

            try
            {
                // The name is checked as passed, without an '@'. AddCalralorSessionTable passes
                // "LBSISESSION", while field calls use "@LBSISESSION".
                if (CheckTableExists(tableName)) return true;

                object comObj = oUTB;
                ReleaseComObject(ref comObj, true);

                // The earlier release call only ran FlushMemory, because oUTB was still null.
                oUTB = (SAPbobsCOM.UserTablesMD)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserTables);
                oUTB.TableName = tableName;
                oUTB.TableDescription = tableDesc;
                oUTB.TableType = tableType;

                retCode = oUTB.Add();

                if (retCode == 0)
                {
                    UpdateStatus(tableName + " Added", SAPbouiCOM.BoStatusBarMessageType.smt_Success);
                    Pause(1);
                    return true;
                }
                else
                {
                    _sboCompany.GetLastError(out userErrInt, out userErrMsg);
                    UpdateStatus("Error Adding " + tableName + " - " + userErrInt + "-" + userErrMsg, SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                    Pause(1);
                    return false;
                }
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return false;
            }
            finally
            {
                object comObj = oUTB;
                ReleaseComObject(ref comObj, false);
            }
        }

        /// <summary>
        /// Shortest overload: no subtype, no linked table, no valid values, no default.
        /// </summary>
        public bool AddFieldToTable(string tableName, string fieldName, string fieldDesc, SAPbobsCOM.BoFieldTypes fieldType, int fieldSize)
        {
            return AddFieldToTable(tableName, fieldName, fieldDesc, fieldType, fieldSize, SAPbobsCOM.BoFldSubTypes.st_None, "");
        }

        public bool AddFieldToTable(string tableName, string fieldName, string fieldDesc, SAPbobsCOM.BoFieldTypes fieldType, int fieldSize, SAPbobsCOM.BoFldSubTypes subType)
        {
            return AddFieldToTable(tableName, fieldName, fieldDesc, fieldType, fieldSize, subType, "");
        }

        public bool AddFieldToTable(string tablename, string fieldName, string fieldDesc, SAPbobsCOM.BoFieldTypes fieldType, int fieldSize, SAPbobsCOM.BoFldSubTypes subType, string linkedTable)
        {
            return AddFieldToTable(tablename, fieldName, fieldDesc, fieldType, fieldSize, subType, linkedTable, null, "");
        }

        /// <summary>
        /// Adds the field, updates a shorter alphanumeric field in place, or returns true for any
        /// other existing field. Each add or update writes a status message and waits at least one
        /// second, so long setup runs are slow by design of the pauses.
        /// </summary>
        public bool AddFieldToTable(string tableName, string fieldName, string fieldDesc, SAPbobsCOM.BoFieldTypes fieldType, int fieldSize, SAPbobsCOM.BoFldSubTypes subType, string linkedTable, List<CALRALOR_ValidValue> validValues, string defaultValue)
        {
            int userErrInt = 0;
            int retCode = 0;
            string userErrMsg = "";
            bool adding;
            int fldExist;
            SAPbobsCOM.UserFieldsMD oUDF = null;

            try
            {
                // CheckUdfExists returns -1 when the field is absent, so it is added. It returns -2
                // when the field exists and needs no change, so the method succeeds without
                // touching it. Any other value is the FieldId of an alphanumeric field shorter
                // than fieldSize, and that field is loaded and updated in place.
                fldExist = CheckUdfExists(tableName, fieldName, fieldSize);
                switch (fldExist)
                {
                    case -1:
                        adding = true;
                        break;
                    case -2:
                        return true;
                    default:
                        adding = false;
                        break;
                }

                object comObj = oUDF;
                ReleaseComObject(ref comObj, true);

                oUDF = (SAPbobsCOM.UserFieldsMD)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserFields);
                if (!adding)
                {
                    oUDF.GetByKey(tableName, fldExist);
                }

                // The metadata object takes the table name without its leading '@', so
                // "@LBSISESSION" becomes "LBSISESSION". An empty tableName throws here and returns
                // false.
                if (tableName.Substring(0, 1) == "@")
                {
                    oUDF.TableName = tableName.Substring(1);
                }
                else
                {
                    oUDF.TableName = tableName;
                }

                oUDF.Name = fieldName;
                oUDF.Description = fieldDesc;
                oUDF.Type = fieldType;
                oUDF.SubType = subType;
                oUDF.EditSize = fieldSize;

                // A valid-value list takes precedence: the linked table is used only when
                // validValues is null. Each pair fills the current line and then Add appends a new
                // one.
                if (validValues != null)
                {
                    for (int i = 0; i <= validValues.Count - 1; i++)
                    {
                        oUDF.ValidValues.Value = validValues[i].Value;
                        oUDF.ValidValues.Description = validValues[i].Description;
                        oUDF.ValidValues.Add();
                    }
                }
                else if (linkedTable.Trim() != "")
                {
                    oUDF.LinkedTable = linkedTable;
                }

                // Only a non-empty default is written, so an empty default leaves the field's
                // current default on update.
                if (defaultValue != "")
                {
                    oUDF.DefaultValue = defaultValue;
                }

                // The add and update paths share all the property settings above. For an update,
                // GetByKey first loaded the existing field by its FieldId.
                if (adding)
                {
                    retCode = oUDF.Add();
                }
                else
                {
                    retCode = oUDF.Update();
                }

                if (retCode == 0)
                {
                    if (adding)
                    {
                        UpdateStatus(tableName + "-" + fieldName + " Added", SAPbouiCOM.BoStatusBarMessageType.smt_Success);
                    }
                    else
                    {
                        UpdateStatus(tableName + "-" + fieldName + " Updated", SAPbouiCOM.BoStatusBarMessageType.smt_Success);
                    }
                    Pause(1);
                    return true;
                }
                else
                {
                    _sboCompany.GetLastError(out userErrInt, out userErrMsg);
                    if (adding)
                    {
                        UpdateStatus("Error Adding " + tableName + "-" + fieldName + " - " + userErrInt + "-" + userErrMsg, SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                    }
                    else
                    {
                        UpdateStatus("Error Updating " + tableName + "-" + fieldName + " - " + userErrInt + "-" + userErrMsg, SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                    }
                    Pause(1);
                    return false;
                }
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return false;
            }
            finally
            {
                object comObj = oUDF;
                ReleaseComObject(ref comObj, false);
            }
        }

        /// <summary>
        /// Inserts a parameter row only when no row has U_Name equal to paramId. An existing row
        /// counts as success and keeps its old name and value.
        /// </summary>
        public bool AddCALRALORParamRecord(string paramId, string paramName, string paramValue)
        {
            SAPbobsCOM.Recordset oRset = null;

            try
            {
                oRset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                // The lookup matches on U_Name, which holds paramId, not on the display Name.
                string sqlQuery = "SELECT 1 FROM [@LBSIPARAM] (nolock) WHERE U_Name = '" + EscapeSqlString(paramId) + "' ";
                oRset.DoQuery(sqlQuery);
                if (oRset.EoF)
                {
                    // The new parameter Code is the largest numeric Code plus one; non-numeric
                    // Codes are ignored. For example, existing Codes '7' and '12' give 13. On an
                    // empty table, max returns a NULL row rather than no row, which counts as 0,
                    // so the first Code is 1.
                    sqlQuery = "SELECT isnull(max(cast(code as numeric)), 0) Code FROM [@LBSIPARAM] (nolock) WHERE isnumeric(code) = 1 ";
                    oRset.DoQuery(sqlQuery);
                    if (oRset.EoF) return false; //something's wrong here - understand?
                    int newCode = int.Parse(oRset.Fields.Item("Code").Value.ToString()) + 1;
                    // Each text value has its single quotes doubled so it stays inside its SQL
                    // literal.
                    sqlQuery = string.Format("INSERT INTO [@LBSIPARAM] with (rowlock) (Code, U_Name, Name, U_Value) VALUES('{0}','{1}','{2}','{3}')", newCode.ToString(), paramId.Replace("'", "''"), paramName.Replace("'", "''"), paramValue.Replace("'", "''"));
                    oRset.DoQuery(sqlQuery);
                }
                return true;
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return false;
            }
            finally
            {
                object comObj = oRset;
                ReleaseComObject(ref comObj, false);
            }
        }

        /// <summary>
        /// Returns false both when the key already exists and on failure, unlike AddTableToDB,
        /// which treats an existing table as success. Success writes no status message.
        /// </summary>
        public bool AddUserKey(string keyName, string tableName, bool unique, ref List<string> columns)
        {
            int userErrInt = 0;
            int retCode = 0;
            string userErrMsg = "";
            SAPbobsCOM.UserKeysMD oUK = null;

            try
            {
                // The existence check accepts the table name with or without its '@'.
                if (CheckUserKeyExists(keyName, tableName))
                {
                    return false;
                }

                oUK = (SAPbobsCOM.UserKeysMD)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserKeys);
                oUK.TableName = tableName;
                oUK.KeyName = keyName;

                // Same line pattern as the child tables in AddUdo: the first alias fills the
                // current element, and Add comes before each later one.
                for (int i = 0; i <= columns.Count - 1; i++)
                {
                    if (i > 0)
                    {
                        oUK.Elements.Add();
                    }
                    oUK.Elements.ColumnAlias = columns[i].ToString();
                }
                if (unique)
                {
                    oUK.Unique = SAPbobsCOM.BoYesNoEnum.tYES;
                }
                else
                {
                    oUK.Unique = SAPbobsCOM.BoYesNoEnum.tNO;
                }

                retCode = oUK.Add();

                if (retCode != 0)
                {
                    _sboCompany.GetLastError(out userErrInt, out userErrMsg);
                    UpdateStatus("Error Adding Key " + tableName + "/" + keyName + " - " + userErrInt + "-" + userErrMsg, SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return false;
            }
            finally
            {
                object comObj = oUK;
                ReleaseComObject(ref comObj, true);
            }
        }

        private bool CheckUserKeyExists(string keyName, string tableName)
        {
            SAPbobsCOM.Recordset oRset = null;
            try
            {
                oRset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                string sqlQuery = "SELECT KeyName FROM OUKD (nolock) WHERE KeyName = '" + EscapeSqlString(keyName) + "' AND (TableName = '@' + '" + EscapeSqlString(tableName) + "' OR TableName = '" + EscapeSqlString(tableName) + "') ";
                oRset.DoQuery(sqlQuery);
                if (oRset.EoF) return false;
                return true;
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return false;
            }
            finally
            {
                object comObj = oRset;
                ReleaseComObject(ref comObj, true);
            }
        }

        /// <summary>
        /// Asks the bridge object for the user's permission on the named item and reads the first
        /// field of the first row.
        /// </summary>
        public CALRALOR_PermissionType GetPermissionLevel(string userCode, CALRALOR_PermissionID permissionID)
        {
            int retVal = 0;
            SAPbobsCOM.Recordset oRset = null;
            SAPbobsCOM.SBObob oSBObob = null;
            try
            {
                oSBObob = (SAPbobsCOM.SBObob)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoBridge);
                oRset = oSBObob.GetSystemPermission(userCode, permissionID.ToString());
                if (!oRset.EoF)
                {
                    // TryParse leaves retVal at 0 when the text is not an integer, so such a
                    // result comes back as XX_ErrorEncountered, the same as when no row is
                    // returned.
                    int.TryParse(oRset.Fields.Item(0).Value.ToString(), out retVal);
                    return (CALRALOR_PermissionType)retVal;
                }
                return (CALRALOR_PermissionType)retVal;
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return CALRALOR_PermissionType.XX_ErrorEncountered;
            }
            finally
            {
                object comObj = oSBObob;
                ReleaseComObject(ref comObj, false);
                comObj = oRset;
                ReleaseComObject(ref comObj, true);
            }
        }

        /// <summary>
        /// Creates the session table without its '@'. Success also covers a table that already
        /// exists.
        /// </summary>
        public bool AddCalralorSessionTable()
        {
            try
            {
                if (AddTableToDB("LBSISESSION", "CALRALOR CRYSTAL SESSION VARS", SAPbobsCOM.BoUTBTableType.bott_NoObject) == false) return false;
                return true;
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return false;
            }
        }

        /// <summary>
        /// Fields are added in order and the method stops at the first failure; fields added before
        /// it stay in place. The other queries refer to them with a U_ prefix, for example
        /// USER_CODE as U_USER_CODE. On a first run each of the 42 fields pauses at least one
        /// second. On later runs, fields that need no change return at once.
        /// </summary>
        public bool AddCalralorSessionFields()
        {
            try
            {
                // U_USER_CODE holds the company user name that the session queries match on. Names
                // longer than its 8 characters cannot be stored in full.
                if (!AddFieldToTable("@LBSISESSION", "USER_CODE", "User Code", SAPbobsCOM.BoFieldTypes.db_Alpha, 8, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "LOGINDATE", "Login Date", SAPbobsCOM.BoFieldTypes.db_Date, 20, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "LOGINTIME", "Login Time", SAPbobsCOM.BoFieldTypes.db_Date, 20, SAPbobsCOM.BoFldSubTypes.st_Time, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "ItemCode", "Item", SAPbobsCOM.BoFieldTypes.db_Alpha, 20, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "DocNum", "DocNum", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "DocEntry", "DocEntry", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "OrderNum", "OrderNum", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "CardType", "CardType", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "CardCode", "CardCode", SAPbobsCOM.BoFieldTypes.db_Alpha, 15, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "Address", "Address", SAPbobsCOM.BoFieldTypes.db_Alpha, 50, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "QuoteNum", "QuoteNum", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "DelvNum", "DelvNum", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "InvNum", "InvNum", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "CrNum", "CrNum", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "PONum", "PONum", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "RecvNum", "RecvNum", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "WONum", "WONum", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "WOLn", "WOLn", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "WarNum", "WarNum", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "NCNum", "NCNum", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "Fut1Num", "Fut1Num", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "Fut2Num", "Fut2Num", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "ReqNum", "Matl Req", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "ParReqNum", "ParReqNum", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "insId", "Equip Card Code", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "callId", "Svc Call Cid", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "3DFLoc", "From Loc", SAPbobsCOM.BoFieldTypes.db_Alpha, 15, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "3DFAppl", "From Appl", SAPbobsCOM.BoFieldTypes.db_Alpha, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "3DFArea", "From Area", SAPbobsCOM.BoFieldTypes.db_Alpha, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "3DTLoc", "To Loc", SAPbobsCOM.BoFieldTypes.db_Alpha, 15, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "3DTArea", "To Area", SAPbobsCOM.BoFieldTypes.db_Alpha, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "3DTAppl", "To Appl", SAPbobsCOM.BoFieldTypes.db_Alpha, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "3DCustJob", "Cust Job", SAPbobsCOM.BoFieldTypes.db_Alpha, 40, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "3DReqName", "Requestor", SAPbobsCOM.BoFieldTypes.db_Alpha, 30, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "ItemNum", "Item Number", SAPbobsCOM.BoFieldTypes.db_Numeric, 9, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "DocNum2", "DocNum #2", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "DocEntry2", "DocEntry #2", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "DocNum3", "DocNum #3", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "DocEntry3", "DocEntry #3", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "RenDocEntry", "Rental DocEntry", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "RenSysDocEntry", "Rental System DocEntry", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                if (!AddFieldToTable("@LBSISESSION", "RepDocEntry", "Repair DocEntry", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "")) return false;
                return true;
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }
            return false;
        }

        /// <summary>
        /// Looks up the current company user's row by U_USER_CODE, the same match
        /// GetSessionVariable and UpdateSessionVariable use.
        /// </summary>
        public bool CheckCalralorSessionEntry()
        {
            SAPbobsCOM.Recordset oRset = null;
            try
            {
                oRset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                // The session row is created on demand. The result of AddCalralorSessionEntry is
                // not checked, so true means only that the lookup query ran.
                string sqlQuery = "SELECT 1 FROM [@LBSISESSION] SESS (nolock) WHERE SESS.U_USER_CODE = '" + EscapeSqlString(_sboCompany.UserName) + "' ";
                oRset.DoQuery(sqlQuery);
                if (oRset.EoF)
                {
                    AddCalralorSessionEntry();
                }
                return true;
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return false;
            }
            finally
            {
                object comObj = oRset;
                ReleaseComObject(ref comObj, true);
            }
        }

        /// <summary>
        /// Inserts a row without checking for an existing one; CheckCalralorSessionEntry makes that
        /// check before calling it.
        /// </summary>
        public bool AddCalralorSessionEntry()
        {
            SAPbobsCOM.Recordset oRset = null;
            try
            {
                oRset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                // Takes the largest Code as an int, adds 1 and left-pads to eight digits. With a
                // largest Code of 41 this gives "00000042"; an empty table gives "00000001". Name
                // is set to the same code and U_LOGINDATE to the server's current date and time. A
                // non-numeric Code makes the cast fail, and false is returned.
                string sqlQuery = "declare @Code nvarchar(8) SELECT @Code = isnull(max(CAST(Code as int)),0) + 1 from [@LBSISESSION] with (nolock) SET @Code = RIGHT('00000000' + @Code, 8) INSERT INTO [@LBSISESSION] with (rowlock)  (Code,[Name],U_USER_CODE,U_LOGINDATE) VALUES(@Code,@Code,'" + EscapeSqlString(_sboCompany.UserName) + "',getdate()) ";
                oRset.DoQuery(sqlQuery);
                return true;
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return false;
            }
            finally
            {
                object comObj = oRset;
                ReleaseComObject(ref comObj, true);
            }
        }

        /// <summary>
        /// Returns the largest numeric-looking Code in the given table, padded to eight digits.
        /// Missing rows and errors both give "00000000".
        /// </summary>
        public string GetLastUdtCode(string tableName)
        {
            SAPbobsCOM.Recordset oRset = null;
            try
            {
                oRset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                // max compares Code as text, so the result is the numeric maximum only when all
                // codes have the same width, as eight-digit codes do; for example '9' sorts above
                // '10'. The table name is bracketed with any ']' doubled.
                string sqlQuery = "SELECT isnull(max(Code),'00000000') Code FROM [" + (tableName ?? "").Replace("]", "]]") + "] (nolock) WHERE isnumeric(Code) = 1 ";
                oRset.DoQuery(sqlQuery);
                if (oRset.EoF) return "00000000";
                // PadLeft widens a shorter code, for example "42" to "00000042", and never
                // shortens a longer one.
                return oRset.Fields.Item("Code").Value.ToString().PadLeft(8,'0');
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return "00000000";
            }
            finally
            {
                object comObj = oRset;
                ReleaseComObject(ref comObj, true);
            }
        }

        /// <summary>
        /// Example: a last code of "00000041" gives "00000042". Text that int.Parse rejects, or a
        /// value past the int range, returns "00000000".
        /// </summary>
        public string GetNextUdtCode(string tableName)
        {
            try
            {
                string lastCode = GetLastUdtCode(tableName);
                // Past 99999999 the result has nine digits, because PadLeft does not truncate.
                return (int.Parse(lastCode) + 1).ToString().PadLeft(8,'0');
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return "00000000";
            }
        }

        /// <summary>
        /// Reads DfltWhs from the first OADM row. No row or an error gives an empty string.
        /// </summary>
        public string GetCompDfltWhseCode()
        {
            SAPbobsCOM.Recordset oRset = null;
            try
            {
                oRset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                string sqlQuery = "SELECT DfltWhs from OADM (nolock) ";
                oRset.DoQuery(sqlQuery);
                if (oRset.EoF) return "";
                return oRset.Fields.Item("DfltWhs").Value.ToString();
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return "";
            }
            finally
            {
                object comObj = oRset;
                ReleaseComObject(ref comObj, true);
            }
        }

        /// <summary>
        /// Returns the business partner's ListNum. An unknown CardCode and an error both return 0.
        /// </summary>
        public int GetBPPriceList(string CardCode)
        {
            SAPbobsCOM.Recordset oRset = null;
            try
            {
                oRset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                string sqlQuery = "SELECT ListNum FROM OCRD (nolock) WHERE CardCode = '" + EscapeSqlString(CardCode) + "' ";
                oRset.DoQuery(sqlQuery);
                if (oRset.EoF)
                {
                    return 0;
                }
                return int.Parse(oRset.Fields.Item("ListNum").Value.ToString());
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return 0;
            }
            finally
            {
                object comObj = oRset;
                ReleaseComObject(ref comObj, true);
            }
        }

        /// <summary>
        /// Maps a user code to its numeric USERID. An unknown user and an error both give 0.
        /// </summary>
        public int GetUserID(string userCode)
        {
            SAPbobsCOM.Recordset oRset = null;
            try
            {
                oRset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                string sqlQuery = "SELECT USERID FROM OUSR (nolock) WHERE USER_CODE = '" + EscapeSqlString(userCode) + "'";
                oRset.DoQuery(sqlQuery);
                if (oRset.EoF) return 0;
                return int.Parse(oRset.Fields.Item("USERID").Value.ToString());
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return 0;
            }
            finally
            {
                object comObj = oRset;
                ReleaseComObject(ref comObj, true);
            }

        }

        /// <summary>
        /// Returns CardName for the given code. An unknown code and an error both give an empty
        /// string.
        /// </summary>
        public string GetBPName(string bpCode)
        {
            SAPbobsCOM.Recordset oRset = null;
            try
            {
                oRset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                string sqlQuery = "Select CardName FROM OCRD (NOLOCK) WHERE CardCode = '" + EscapeSqlString(bpCode) + "'";
                oRset.DoQuery(sqlQuery);
                if (oRset.EoF) return "";
                return oRset.Fields.Item("CardName").Value.ToString();
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return "";
            }
            finally
            {
                object comObj = oRset;
                ReleaseComObject(ref comObj, true);
            }
        }

        /// <summary>
        /// A null itemCode throws at Replace and is reported, giving an empty string like an
        /// unknown item.
        /// </summary>
        public string GetItemName(string itemCode)
        {
            SAPbobsCOM.Recordset oRset = null;
            try
            {
                oRset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                string sqlQuery = "Select ItemName from OITM (nolock) where ItemCode = '" + itemCode.Replace("'", "''") + "'";
                oRset.DoQuery(sqlQuery);
                if (!oRset.EoF)
                {
                    return oRset.Fields.Item("ItemName").Value.ToString();
                }
                return "";
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return "";
            }
            finally
            {
                object comObj = oRset;
                ReleaseComObject(ref comObj, true);
            }
        }

        /// <summary>
        /// Converts a document's DocEntry to its DocNum in the header table chosen by type. An
        /// empty entry, a type with no table, no matching row or an error all give an empty string.
        /// </summary>
        public string GetDocNumber(string EntryNum, DocumentTypes Type)
        {
            SAPbobsCOM.Recordset oRset = null;
            try
            {
                if (EntryNum != "")
                {
                    string tableName = "";
                    tableName = GetB1TableName(Type);
                    if (tableName != "")
                    {
                        oRset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                        // EntryNum goes through int.Parse and back to text, so only an integer
                        // reaches the query. "12a" throws and returns an empty string.
                        oRset.DoQuery("Select DocNum from " + tableName + " WITH (NOLOCK) where DocEntry = " + Convert.ToString(int.Parse(EntryNum)));
                        if (oRset.EoF) return "";
                        return oRset.Fields.Item("DocNum").Value.ToString();
                    }
                    return "";
                }
                return "";
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return "";
            }
            finally
            {
                object comObj = oRset;
                ReleaseComObject(ref comObj, true);
            }
        }

        /// <summary>
        /// Maps a document type to its header table. Types with no case here, including Quote,
        /// return an empty string, which GetDocNumber treats as "no lookup".
        /// </summary>
        private string GetB1TableName(DocumentTypes DocType)
        {
            try
            {
                switch (DocType)
                {
                    case DocumentTypes.PurchaseOrder:
                        return "OPOR";
                    case DocumentTypes.SalesOrder:
                        return "ORDR";
                    case DocumentTypes.Delivery:
                        return "ODLN";
                    case DocumentTypes.Invoice:
                    // InvoicePayment shares the invoice header table with Invoice.
                    case DocumentTypes.InvoicePayment:
                        return "OINV";
                    case DocumentTypes.CreditMemo:
                        return "ORIN";
                    case DocumentTypes.Returns:
                        return "ORDN";
                    case DocumentTypes.ProductionOrder:
                        return "OWOR";
                    case DocumentTypes.PurchaseInvoice:
                        return "OPCH";
                    case DocumentTypes.StockTransfer:
                        return "OWTR";
                    case DocumentTypes.None:
                        return "";
                    default:
                        return "";
                }
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return "";
            }
        }

        /// <summary>
        /// Replaces stored procedures from SQL files embedded in the given assembly, one resource
        /// per name in sqlScripts. A missing resource is reported and skipped, and the method still
        /// returns true. An exception stops the loop, so later scripts are not run.
        /// </summary>
        public bool LoadSQLScripts(Assembly resourceAssembly, List<string> sqlScripts)
        {
            Stream queryStream;
            SAPbobsCOM.Recordset redefinedRec = null;
            try
            {
                redefinedRec = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);

                string ns = resourceAssembly.GetName().Name.ToString();
                for (int i = 0; i <= sqlScripts.Count - 1; i++)
                {
                    // The resource name is the assembly's simple name, a dot, and the script name,
                    // for example "MyAddin.MyProc.sql".
                    queryStream = resourceAssembly.GetManifestResourceStream(ns + "." + sqlScripts[i].ToString());
                    if (queryStream == null)
                    {
                        UpdateStatus(sqlScripts[i].ToString() + ": resource not found.  Script not added/updated.", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                    }
                    else
                    {
                        // Drops the last four characters as an extension, so "MyProc.sql" gives
                        // procedure "MyProc". A name shorter than four characters throws here.
                        string procName = sqlScripts[i].Substring(0, sqlScripts[i].Length - 4);
                        // The drop runs first, so the script text that follows must create the
                        // procedure afresh rather than alter it.
                        string sqlStatement = "IF EXISTS (SELECT * FROM sys.objects WHERE type = 'P' AND name = '" + EscapeSqlString(procName) + "') DROP PROCEDURE [" + procName.Replace("]", "]]") + "]";

                        redefinedRec.DoQuery(sqlStatement);
                        StreamReader sr = new StreamReader(queryStream);
                        sqlStatement = sr.ReadToEnd();
                        // The whole file runs as one batch in one DoQuery call.
                        redefinedRec.DoQuery(sqlStatement);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return false;
            }
            finally
            {
                object comObj = redefinedRec;
                ReleaseComObject(ref comObj, true);
            }
        }

        /// <summary>
        /// Adds a menu under the parent unless the id already exists there, in which case it
        /// returns true and changes nothing. A parent id that is not found throws and returns
        /// false.
        /// </summary>
        public bool AddMenuItem(string uniqueId, string menuTitle, string parentUniqueId, int position, SAPbouiCOM.BoMenuType menuType)
        {
            SAPbouiCOM.MenuCreationParams menuCreationParams = null;
            SAPbouiCOM.Menus menus = null;
            try
            {
                menus = _sboApplication.Menus.Item(parentUniqueId).SubMenus;
                if (!menus.Exists(uniqueId))
                {
                    menuCreationParams = (SAPbouiCOM.MenuCreationParams)_sboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_MenuCreationParams);
                    menuCreationParams.String = menuTitle;
                    menuCreationParams.UniqueID = uniqueId;
                    // A negative position leaves Position unset, so the menu gets the default
                    // position under its parent.
                    if (position >= 0)
                    {
                        menuCreationParams.Position = position;
                    }
                    menuCreationParams.Type = menuType;
                    menus.AddEx(menuCreationParams);
                }
                return true;
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return false;
            }
            finally
            {
                object comObj = menuCreationParams;
                ReleaseComObject(ref comObj, false);
                comObj = menus;
                ReleaseComObject(ref comObj, false);
            }
        }

        /// <summary>
        /// Loads the first embedded resource whose name contains resourceName, compared without
        /// regard to case. It returns null when none matches or on error.
        /// </summary>
        public XmlDocument GetXMLResource(string resourceName, Assembly resourceAssembly = null)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                // Resources are searched in resourceAssembly when given (LoadFormXML passes its own
                // caller), else in the assembly that called this method. This is why form XML must
                // be embedded in the assembly that asks for it.
                System.Reflection.Assembly assembly = resourceAssembly ?? System.Reflection.Assembly.GetCallingAssembly();

                foreach (string resName in assembly.GetManifestResourceNames())
                {
                    // A partial match is enough, and the first name in enumeration order wins. For
                    // example, "Main.xml" matches both "App.Forms.Main.xml" and
                    // "App.Forms.SubMain.xml".
                    if (resName.ToLower().IndexOf(resourceName.ToLower()) != -1)
                    {
                        using (Stream stream = assembly.GetManifestResourceStream(resName))
                        {
                            if (stream != null)
                            {
                                xmlDoc.Load(stream);
                                return xmlDoc;
                            }
                        }
                        // Only the first match is tried; if its stream is null, the search stops
                        // and null is returned.
                        break;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return null;
            }
        }

        /// <summary>
        /// Opens a compiled help file in the Windows HTML Help viewer, at a topic when section is
        /// given. A path that does not exist does nothing and shows no message.
        /// </summary>
        public void LaunchHelp(string path, string section)
        {
            try
            {
                if (File.Exists(path))
                {
                    if (!string.IsNullOrEmpty(section))
                    {
                        // The "file::/topic" form tells hh.exe to open the named page inside the
                        // help file.
                        System.Diagnostics.Process.Start("hh.exe", path + "::/" + section);
                    }
                    else
                    {
                        System.Diagnostics.Process.Start("hh.exe", path);
                    }
                }
            }
            catch (Exception ex)
            {
                HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Null becomes an empty string, and each single quote is doubled so the value stays within
        /// a quoted SQL literal. For example, a'b becomes a''b.
        /// </summary>
        private static string EscapeSqlString(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        #endregion
    }
}
