/*
 * Maintains SAP Business One user permission tree entries described by an XML document.
 * AddUserAuthorizations reads a root entry and its modules from the XML and passes each to
 * CreateUserAuthorization. CreateUserAuthorization acts only when IsSuperUser confirms the
 * connected company user is a superuser, and it replaces any entry with the same ID.
 * RemoveCALRALORUserAuthorizations deletes only the root entry by its ID. Apart from the
 * constructor, each method catches exceptions and hands them to the shared HandleException instead
 * of rethrowing, and methods that obtain a COM business object pass it to ReleaseComObject in a
 * finally block.
 */
using Microsoft.VisualBasic;
using SAPbobsCOM;
using System;
using System.Collections.Generic;
using System.Xml;

namespace BraleVex
{
    public class CALRALOR_Security
    {
        /// <summary>
        /// Shared helper that supplies HandleException and ReleaseComObject to every method here.
        /// </summary>
        private BraleVex _calralorCommon;

        /// <summary>
        /// Company connection that creates each permission tree object and the recordset used by
        /// IsSuperUser.
        /// </summary>
        private SAPbobsCOM.Company _sboCompany;

        private SAPbouiCOM.Application _sboApplication;

        public CALRALOR_Security(
            ref BraleVex calralorCommon, ref SAPbobsCOM.Company sboCompany, ref SAPbouiCOM.Application sboApplication)
        {
            _calralorCommon = calralorCommon;
            _sboCompany = sboCompany;
            _sboApplication = sboApplication;
        }

        /// <summary>
        /// Returns without any change for non-superusers. An existing entry with the same ID is
        /// removed first, so a call recreates the entry rather than editing it. An empty
        /// parentPermissionID makes a top-level entry, and ItemLevels.None leaves IsItem unset.
        /// </summary>
        public void CreateUserAuthorization(
            string permissionID,
            string permissionName,
            string parentPermissionID,
            ItemLevels ItemLevel,
            List<string> ItemList)
        {
            int lErrCode = 0;
            string sErrMsg = "";
            int errCode;
            UserPermissionTree oPermission = null;

            try
            {
                if (!IsSuperUser(_sboCompany.UserName))
                {
                    return;
                }

                oPermission = (UserPermissionTree)(_sboCompany.GetBusinessObject(BoObjectTypes.oUserPermissionTree));

                if (oPermission.GetByKey(permissionID))
                {
                    oPermission.Remove();
                }

                oPermission.PermissionID = permissionID;

                oPermission.Name = permissionName;

                oPermission.Options = BoUPTOptions.bou_FullNone;

                if (parentPermissionID != "")
                {
                    oPermission.ParentID = parentPermissionID;
                }

                switch (ItemLevel)
                {
                    case ItemLevels.Form:
                        oPermission.IsItem = BoYesNoEnum.tNO;
                        break;
                    case ItemLevels.Item:
                        oPermission.IsItem = BoYesNoEnum.tYES;
                        break;
                }

                // The object already holds one form line, so the first form type fills it and each
                // later one first calls Add to append a line. For the list A, B, C: A goes on line
                // one, then Add and B, then Add and C.
                if (ItemList != null && ItemList.Count > 0)
                {
                    int cnt = 1;
                    foreach (var item in ItemList)
                    {
                        if (cnt != 1)
                        {
                            oPermission.UserPermissionForms.Add();
                        }
                        oPermission.UserPermissionForms.FormType = item;
                        cnt += 1;
                    }
                }

                // A nonzero result means failure. The code and message from GetLastError are
                // thrown as "code:message" and caught just below, so callers never receive the
                // exception.
                errCode = oPermission.Add();

                if (errCode != 0)
                {
                    _sboCompany.GetLastError(out lErrCode, out sErrMsg);
                    throw new ApplicationException(lErrCode.ToString() + ":" + sErrMsg);
                }
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
            finally
            {
                // oPermission is still null here when the superuser check returned early or
                // GetBusinessObject threw.
                object comObject = oPermission;
                _calralorCommon.ReleaseComObject(ref comObject, true);
            }
        }

        /// <summary>
        /// Missing IDs are ignored. Unlike CreateUserAuthorization, this does not check for a
        /// superuser.
        /// </summary>
        public void RemoveUserAuthorization(string PermissionID)
        {
            UserPermissionTree oPermission = null;

            try
            {
                oPermission = (UserPermissionTree)(_sboCompany.GetBusinessObject(BoObjectTypes.oUserPermissionTree));

                if (oPermission.GetByKey(PermissionID))
                {
                    oPermission.Remove();
                }
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
            finally
            {
                object comObject = oPermission;
                _calralorCommon.ReleaseComObject(ref comObject, true);
            }
        }

        /// <summary>
        /// Returns false both when the ID is not found and when an exception was handled.
        /// </summary>
        public bool IsUserAuthorizationExists(string PermissionID)
        {
            UserPermissionTree oPermission = null;

            try
            {
                oPermission = (UserPermissionTree)(_sboCompany.GetBusinessObject(BoObjectTypes.oUserPermissionTree));
                return oPermission.GetByKey(PermissionID);
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                return false;
            }
            finally
            {
                object comObject = oPermission;
                _calralorCommon.ReleaseComObject(ref comObject, true);
            }
        }

        /// <summary>
        /// Expects Security/Root under the document element, with Name and Id attributes. Below it,
        /// Modules/Module elements carry Name, Id and ParentId, plus an optional Items element with
        /// an IsForm attribute and Item children that each have an Id. A missing attribute throws,
        /// and the catch ends processing of all remaining modules.
        /// </summary>
        public void AddUserAuthorizations(ref XmlDocument securityXml)
        {
            ItemLevels ItemLevel = ItemLevels.None;
            XmlNodeList NodeList;
            XmlNode Node;
            List<string> ItemList = new List<string>();

            try
            {
                var secNode = securityXml.DocumentElement.SelectSingleNode("Security/Root");
                var name = secNode.Attributes["Name"].InnerText;
                var id = secNode.Attributes["Id"].InnerText;
                // The root is created with no parent and no form types.
                CreateUserAuthorization(id, name, "", ItemLevels.None, null);

                var moduleNode = secNode.SelectNodes("Modules/Module");
                foreach (XmlNode mNode in moduleNode)
                {
                    var mName = mNode.Attributes["Name"].InnerText;
                    var mId = mNode.Attributes["Id"].InnerText;
                    var mParentId = mNode.Attributes["ParentId"].InnerText;
                    // A fresh list per module keeps one module's form types out of the next.
                    ItemList = new List<string>();
                    NodeList = mNode.SelectNodes("Items/Item");
                    Node = mNode.SelectSingleNode("Items");
                    if (Node != null)
                    {
                        // bool.Parse accepts only "true" or "false" in any letter case. Any other
                        // value throws FormatException, and the remaining modules are skipped.
                        if (bool.Parse(Node.Attributes["IsForm"].InnerText))
                        {
                            ItemLevel = ItemLevels.Form;
                        }
                        else
                        {
                            ItemLevel = ItemLevels.Item;
                        }
                    }
                    foreach (XmlNode itmNode in NodeList)
                    {
                        ItemList.Add(itmNode.Attributes["Id"].InnerText);
                    }
                    CreateUserAuthorization(mId, mName, mParentId, ItemLevel, ItemList);
                }
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Only the root entry's Id is removed here.
        /// </summary>
        public void RemoveCALRALORUserAuthorizations(ref XmlDocument securityXML)
        {
            string id, name;
            try
            {
                var secNode = securityXML.DocumentElement.SelectSingleNode("Security/Root");
                name = secNode.Attributes["Name"].InnerText;
                id = secNode.Attributes["Id"].InnerText;
                RemoveUserAuthorization(id);
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        public bool IsSuperUser(string userCode)
        {
            Recordset recSet= null;
            try
            {
                recSet = (Recordset)(_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset));
                // Single quotes are doubled so a user code cannot close the SQL literal, and a
                // null code becomes empty. For example, ab'c becomes 'ab''c'. The nolock hint
                // reads without waiting on locks.
                string oStrSql = "SELECT SUPERUSER FROM OUSR (nolock) WHERE USER_CODE = '" + (userCode ?? "").Replace("'", "''") + "' ";
                recSet.DoQuery(oStrSql);
                // No row means the user code is unknown, which counts as not a superuser.
                if (recSet.EoF)
                {
                    return false;
                }
                // ToUpper makes "y" count as well as "Y".
                if (recSet.Fields.Item("SUPERUSER").Value.ToString().ToUpper() == "Y")
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                return false;
            }
            finally
            {
                object comObject = recSet;
                _calralorCommon.ReleaseComObject(ref comObject, true);
            }
        }

        /// <summary>
        /// CreateUserAuthorization maps Form to IsItem tNO and Item to tYES, and leaves IsItem
        /// unset for None.
        /// </summary>
        public enum ItemLevels
        {
            None,
            Item,
            Form
        }
    }
}
