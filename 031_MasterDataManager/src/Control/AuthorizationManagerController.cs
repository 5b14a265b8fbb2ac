/*
 * Copies user authorizations in the SAP Business One company in one of three ways: from a source
 * user to an XML file, from a source user to other users, or from an XML file to users. Execute
 * checks the options, asks the user to confirm, and then picks one copy routine. Each routine
 * builds a list of AuthorizationPermission entries, either by probing and querying the source user
 * or by reading the XML. It then writes that list to XML, or applies it to each target user
 * through SetPermissions. SaveAsXml and GetFromXml share one element layout, so a file written by
 * one can be read back by the other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Elderix.Utilities;
using MasterDataManager.LRF;
using MasterDataManager.Model;
using SAPbobsCOM;
using SBO.DataAccess;
using SBO.DI;

namespace MasterDataManager.Control
{
    public static class AuthorizationManagerController
    {
        /// <summary>
        /// Each problem found is appended to errorsMessage as bracketed text, so all of them appear
        /// together in one status bar error. The user is prompted and the copy runs only when
        /// errorsMessage is still empty. A source or target value outside the two switches throws
        /// instead of being reported.
        /// </summary>
        public static void Execute(AuthorizationSource sourceOption, AuthorizationTarget targetOption, bool includeSystemPermissions, bool includeUserPermissions,
            string sourcePath, string sourceUser, 
            string targetFile, List<string> targetUsers)
        {
            var errorsMessage = string.Empty;

            // At least one include flag is required for every combination, even the XML-to-users
            // path, which ignores both flags and copies whatever the file holds.
            if (!includeSystemPermissions && !includeUserPermissions)
            {
                errorsMessage += string.Format("[{0}] ", Translation.NoIncludeOptionsSelected);
            }

            // File-to-file is turned into an error here, so the dispatch below never sees it. For
            // example, picking both with no include flag ticked gives "[no include text]
            // [file-to-file text] ".
            if (sourceOption == AuthorizationSource.File && targetOption == AuthorizationTarget.File)
            {
                errorsMessage += "[" + Translation.FilesAsBothSourceAndTargetIsNotAnOption + "] ";
            }

            switch (sourceOption)
            {
                case AuthorizationSource.File:
                    // Usage counters go up as soon as an option is seen, whether or not validation
                    // passes or the user confirms.
                    Module.FeedbackUsageOfAuthorizationFromFolder++;
                    if (sourcePath == string.Empty)
                    {
                        errorsMessage += "[" + Translation.NoSourceFileSelected + "] ";
                    }
                    else if (!File.Exists(sourcePath))
                    {
                        errorsMessage += "[" + Translation.SourceFileDoesNotExist + "] ";
                    }
                    break;
                case AuthorizationSource.User:
                    Module.FeedbackUsageOfAuthorizationFromUser++;
                    if (sourceUser == string.Empty)
                    {
                        errorsMessage += "[" + Translation.NoSourceUserSelected + "] ";
                    }
                    break;
                default:
                    throw new Exception("Unknown source");
            }

            switch (targetOption)
            {
                case AuthorizationTarget.File:
                    Module.FeedbackUsageOfAuthorizationToFolder++;
                    if (targetFile == string.Empty)
                    {
                        errorsMessage += "[" + Translation.NoTargetFileSelected + "] ";
                    }

                    // The extension check ignores case, so "perm.xml" and "PERM.XML" both pass. An
                    // empty name fails both this check and the one above, which adds two messages.
                    if (!targetFile.ToUpperInvariant().EndsWith(".XML"))
                    {
                        errorsMessage += "[" + Translation.TargetFileDoesNotHaveTheCorrectXmlExtension + "] ";
                    }

                    break;
                case AuthorizationTarget.Users:
                    Module.FeedbackUsageOfAuthorizationToUser++;
                    if (targetUsers.Count == 0)
                    {
                        errorsMessage += "[" + Translation.NoTargetUsersSelected + "] ";
                    }
                    break;
                default:
                    throw new Exception("Unknown source");
            }

            if (errorsMessage == String.Empty)
            {
                // If the user declines the prompt, the call ends with no copy and no message.
                if (
                    SBO.UI.Notification.Prompt(
                        Translation.AreYouSureYouWishToContinueThisCanTakeSeveralMinutes))
                {
                    // A file source reaches this point only with Users as target, because
                    // file-to-file was already rejected during validation.
                    if (sourceOption == AuthorizationSource.File)
                    {
                        if (targetOption == AuthorizationTarget.Users)
                        {
                            CopyFromXmlToUsers(sourcePath, targetUsers);
                        }
                    }
                    else //source == user
                    {
                        if (targetOption == AuthorizationTarget.File)
                        {
                            CopyFromUserToXml(sourceUser, includeSystemPermissions, includeUserPermissions, targetFile);
                        }
                        else //target == users
                        {
                            CopyFromUserToUsers(sourceUser, includeSystemPermissions, includeUserPermissions, targetUsers);
                        }
                    }

                    // These lines run after whichever copy ran. If a copy throws, neither of them
                    // is reached.
                    SBO.UI.Notification.StatusbarClear();
                    SBO.UI.Notification.MessageBox(Translation.CopyComplete);
                }
            }
            else
            {
                SBO.UI.Notification.StatusbarError(Translation.OneOrMoreOptionsAreNotConfiguredCorrectly + errorsMessage);
            }
        }

        /// <summary>
        /// The file is read once, and the same list is applied to each target user in turn.
        /// </summary>
        private static void CopyFromXmlToUsers(string sourcePath, IEnumerable<string> targetUsers)
        {
            var collection = GetFromXml(sourcePath);

            foreach (var targetUser in targetUsers)
            {
                SetPermissions(targetUser, collection);
            }
        }

        private static void CopyFromUserToUsers(string soureceUser, bool includeSystemPermissions, bool includeUserPermissions , IEnumerable<string> targetUsers)
        {
            var collection = new List<AuthorizationPermission>();
            // System permissions are added before user permissions, so the list is grouped by type
            // when it is applied or saved.
            if (includeSystemPermissions)
            {
                collection.AddRange(GetSystemPermissions(soureceUser));
            }

            if (includeUserPermissions)
            {
                collection.AddRange(GetUserPermissions(soureceUser));
            }

            foreach (var targetUser in targetUsers)
            {
                SetPermissions(targetUser, collection);
            }
        }

        /// <summary>
        /// Gathers the source user's permissions the same way as CopyFromUserToUsers, then writes
        /// them to targetPath instead of applying them.
        /// </summary>
        private static void CopyFromUserToXml(string soureceUser, bool includeSystemPermissions, bool includeUserPermissions, string targetPath)
        {
            var collection = new List<AuthorizationPermission>();
            if (includeSystemPermissions)
            {
                collection.AddRange(GetSystemPermissions(soureceUser));
            }

            if (includeUserPermissions)
            {
                collection.AddRange(GetUserPermissions(soureceUser));
            }

            SaveAsXml(collection, targetPath);

        }
        
        /// <summary>
        /// Asks the business object layer for each system permission id from "0" to "999", passed
        /// as text, and keeps only results other than boper_None. That is 1000 calls per source
        /// user.
        /// </summary>
        private static IEnumerable<AuthorizationPermission> GetSystemPermissions(string username)
        {
            var boc = new B1BOB();
            var collection = new List<AuthorizationPermission>();
            for (int i = 0; i < 1000; i++)
            {
                // Progress is shown every 25 ids (0, 25, ..., 975), which gives 40 updates against
                // a fixed total of 1000.
                if (i % 25 == 0)
                    SBO.UI.Notification.StatusbarWarning(Translation.GettingUserPermissionsFromUser + " '" + username + "' (" + i.ToString() + "/" + 1000.ToString() + ")");

                var permission = boc.GetSystemPermission(username, i.ToString());
                if (permission != SAPbobsCOM.BoPermission.boper_None)
                {
                    collection.Add(new AuthorizationPermission(PermissionType.SystemPermission, i.ToString(), permission));
                }
            }
            
            return collection;
        }

        /// <summary>
        /// Reads the source user's stored user permission rows by joining USR3 to OUSR on the
        /// internal key, filtered by user code, and maps each one-letter code to a BoPermission.
        /// The finally block closes the record set even when mapping throws.
        /// </summary>
        private static IEnumerable<AuthorizationPermission> GetUserPermissions(string username)
        {
            var collection = new List<AuthorizationPermission>();
            var sql = "SELECT T0.PermId, Permission FROM USR3 T0 JOIN OUSR T1 ON T0.UserLink = T1.INTERNAL_K WHERE T1.USER_CODE=N'" + StringHelper.PrepareAsSqlValue(username) + "'";
            var rs = DataLayer.GetRecords(sql);
            try
            {
                // The row count is not known in advance, so progress shows only the running count,
                // every 25 rows.
                var countTo = 0;
                foreach (var row in rs.Rows)
                {
                    if(countTo%25 == 0)
                        SBO.UI.Notification.StatusbarWarning(Translation.GettingUserPermissionsFromUser + " '" + username + "' (" + countTo.ToString() + ")");
                    countTo ++;

                    var permission = BoPermission.boper_None; //like in B1. this is default
                    // Any code other than these four keeps boper_None. Together with the check
                    // below, this means only "F", "R" and "N" rows end up in the list.
                    switch (row.GetValueAsString("Permission"))
                    {
                        case "V":
                            permission = BoPermission.boper_Write;
                            break;
                        case "F":
                            permission = BoPermission.boper_Full;
                            break;
                        case "R":
                            permission = BoPermission.boper_ReadOnly;
                            break;
                        case "N":
                            permission = BoPermission.boper_ReadAndAdd;
                            break;
                    }

                    if (permission != BoPermission.boper_None && permission != BoPermission.boper_Write) //boper_Write = No value - default - do not copy
                    {
                        collection.Add(new AuthorizationPermission(PermissionType.UserPermission, row.GetValueAsString("PermId"), permission));
                    }
                }
            }
            finally
            {
                rs.Close();
            }

            return collection;
        }

        /// <summary>
        /// Writes a Root element holding one SystemPermission or UserPermission element per entry,
        /// with the id in an Id attribute and the BoPermission as text. Entries keep the order of
        /// the collection.
        /// </summary>
        private static void SaveAsXml(IEnumerable<AuthorizationPermission> collection, string path)
        {
            // The file at path is created or overwritten, written as ASCII with indentation.
            var xtw = new XmlTextWriter(path, Encoding.ASCII)
                          {
                              Formatting = Formatting.Indented
                          };

            xtw.WriteStartDocument();
            xtw.WriteStartElement("Root");

            //write all items
            foreach (var item in collection)
            {
                xtw.WriteStartElement(item.Type == PermissionType.SystemPermission ? "SystemPermission" : "UserPermission");
                xtw.WriteAttributeString("Id", item.Id);
                // The enum is stored as its integer value, so GetFromXml can read it back with an
                // int parse and a cast.
                xtw.WriteValue(Convert.ToInt32(item.Permission).ToString());
                xtw.WriteEndElement();
            }

            xtw.WriteEndDocument();
            xtw.Flush();
            xtw.Close();
           
        }

        /// <summary>
        /// Rebuilds a permission list from the layout SaveAsXml writes. Elements are found by tag
        /// name at any depth. All SystemPermission entries come before all UserPermission entries,
        /// whatever their order in the file.
        /// </summary>
        private static List<AuthorizationPermission> GetFromXml(string path)
        {
            var collection = new List<AuthorizationPermission>();

            var doc = new XmlDataDocument();
            doc.XmlResolver = null;
            doc.Load(path);

            var systemPermissionsNodeList = doc.GetElementsByTagName("SystemPermission");
            for (var i = 0; i < systemPermissionsNodeList.Count; i++)
            {
                if (i % 25 == 0)
                    SBO.UI.Notification.StatusbarWarning(Translation.GettingSystemPermissionsFromXml + " (" + i.ToString() + "/" + systemPermissionsNodeList.Count.ToString() + ")");
             
                var id = systemPermissionsNodeList[i].Attributes["Id"].Value;
                int permissionInt;
                // An element whose text is not an integer is skipped without any message. The
                // parsed number is cast straight to BoPermission.
                if (int.TryParse(systemPermissionsNodeList[i].InnerText, out permissionInt))
                {
                    collection.Add(new AuthorizationPermission(PermissionType.SystemPermission, id, (BoPermission)permissionInt));
                }
            }

            var userPermissionsNodeList = doc.GetElementsByTagName("UserPermission");
            for (var i = 0; i < userPermissionsNodeList.Count; i++)
            {
                if (i % 25 == 0)
                    SBO.UI.Notification.StatusbarWarning(Translation.GettingUserPermissionsFromXml + " (" + i.ToString() + "/" + userPermissionsNodeList.Count.ToString() + ")");
                
                var id = userPermissionsNodeList[i].Attributes["Id"].Value;
                int permissionInt;
                if (int.TryParse(userPermissionsNodeList[i].InnerText, out permissionInt))
                {
                    collection.Add(new AuthorizationPermission(PermissionType.UserPermission , id, (BoPermission)permissionInt));
                }
            }

            return collection;
        }

        /// <summary>
        /// Every entry goes through SetSystemPermission, including the UserPermission entries. A
        /// failure for a single id stops the copy, which then does not report completion.
        /// </summary>
        private static void SetPermissions(string username, List<AuthorizationPermission> collection)
        {
            // One business object is reused for every entry. Progress is shown every 25 entries
            // against the list size, and an empty list runs no iterations.
            var boc = new B1BOB();
            for (var i = 0; i < collection.Count; i ++)
            {
                if(i%25 == 0)
                    SBO.UI.Notification.StatusbarWarning(Translation.SettingPermissionsForUser + " '" + username + "' (" + i.ToString() + "/" + collection.Count.ToString() + ")");
                
                try
                {
                    boc.SetSystemPermission(username, collection[i].Id, collection[i].Permission);
                }
                catch
                {
                    throw;
                }
            }

            GC.Collect();
        }
    }
}
