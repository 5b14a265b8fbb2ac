/*
 * Copies form column preferences from either a folder of XML files or one user's saved settings to
 * either a folder or a list of users. Execute checks every option first and gathers all problems
 * into one bracketed message. Only after the user confirms does it get a single
 * FormPreferencesService from the connected company, pass it to GetSourceCols and then to
 * SetTarget. GetSourceCols returns a dictionary keyed by form ID, and that dictionary is the only
 * data SetTarget reads. ValidateXmlFile narrows the folder source to files whose root element is a
 * columns-preferences document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MasterDataManager.Model;
using SAPbobsCOM;
using System.IO;
using SBO.DataAccess;
using SBO.UI;
using MasterDataManager.LRF;
using SBO.QuariFen.LRF;
using System.Xml;

namespace MasterDataManager.Control
{
    public static class FormSettingsManagerController
    {
        /// <summary>
        /// Execute the form setting manager.
        /// </summary>
        public static void Execute(FormSettingSource sourceOption, FormSettingTarget targetOption, string sourcePath, string sourceUser,
            string targetFolder, List<User> targetUsers, List<string> dataFormTypes)
        {
            //Validate
            string errorMsg = string.Empty;

            // Folder to folder is rejected here, but validation carries on so that any other
            // misconfigured options appear in the same message.
            if (sourceOption == FormSettingSource.Folder && targetOption == FormSettingTarget.Folder)
            {
                errorMsg += "[" + Translation.FilesAsBothSourceAndTargetIsNotAnOption + "] ";
            }


            FormPreferencesService service;
            Dictionary<string, ColumnsPreferences> sourceCols;

            switch (sourceOption)
            {
                // The usage counters go up during validation, so they also count runs that fail
                // validation or are cancelled at the prompt.
                case FormSettingSource.Folder:
                    //Feedback on userbase
                    Module.FeedbackUsageOfFormFromFolder++;
                    // Only an exact empty string gives the "no folder" message; a null path falls
                    // through to Directory.Exists, which returns false for null, so a missing
                    // folder is reported instead.
                    if (sourcePath == string.Empty)
                    {
                        errorMsg += "[" + Translation.NoSourceFolderSelected + "] ";
                    }
                    else if (!Directory.Exists(sourcePath))
                    {
                        errorMsg += "[" + Translation.SourceFolderDoesNotExist + "] ";
                    }
                    break;
                case FormSettingSource.User:
                    //Feedback on userbase
                    Module.FeedbackUsageOfFormFromUser++;
                    if (sourceUser == string.Empty)
                    {
                        errorMsg += "[" + Translation.NoSourceUserSelected + "] ";
                    }
                    break;
                default:
                    throw new Exception("Unknown source");
            }

            switch (targetOption)
            {
                case FormSettingTarget.Folder:
                    //Feedback on userbase
                    Module.FeedbackUsageOfFormToFolder++;
                    if (targetFolder == string.Empty)
                    {
                        errorMsg += "[" + Translation.NoTargetFolderSelected + "] ";
                    }
                    else if (!Directory.Exists(targetFolder))
                    {
                        errorMsg += "[" + Translation.TargetFolderDoesNotExist + "] ";
                    }
                    break;
                case FormSettingTarget.Users:
                    //Feedback on userbase
                    Module.FeedbackUsageOfFormToUser++;
                    if (targetUsers.Count == 0)
                    {
                        errorMsg += "[" + Translation.NoTargetUsersSelected + "] ";
                    }
                    break;
                default:
                    throw new Exception("Unknown source");
            }

            // The form type list is required for every source, but only the user source reads it
            // in GetSourceCols; the folder source copies every valid file it finds.
            if (dataFormTypes.Count == 0)
            {
                errorMsg += "[" + Translation.NoFormtypesSelected + "] ";
            }


            //No error
            if (errorMsg == string.Empty)
            {
                // Nothing is read or written until the user confirms; declining leaves all
                // preferences untouched.
                if (Notification.Prompt(Translation.AreYouSureYouWishToContinueThisCanTakeSeveralMinutes))
                {
                    //Inititate
                    service = (FormPreferencesService)SBO.DI.Connection.SboCompany.GetCompanyService().GetBusinessService(ServiceTypes.FormPreferencesService);

                    //Get source
                    sourceCols = GetSourceCols(service, sourceOption, sourcePath, sourceUser, dataFormTypes);

                    //Set target from source:
                    SetTarget(service, targetOption, targetFolder, targetUsers, sourceCols);

                    Notification.StatusbarClear();

                    Notification.MessageBox(Translation.CopyComplete);
                }
            }
            else
            {
                // The messages appear in check order, e.g. no source user and no form types give
                // the NoSourceUserSelected text and then the NoFormtypesSelected text, each in
                // brackets.
                Notification.StatusbarError(Translation.OneOrMoreOptionsAreNotConfiguredCorrectly + ": " + errorMsg);
            }
        }

        private static void SetTarget(FormPreferencesService service, FormSettingTarget targetOption, string targetFolder, List<User> targetUsers, Dictionary<string, ColumnsPreferences> sourceCols)
        {
            switch (targetOption)
            {
                case FormSettingTarget.Folder:
                    // Execute already requires the folder to exist, so this matters only if the
                    // folder disappears between validation and writing.
                    if (!Directory.Exists(targetFolder))
                    {
                        Directory.CreateDirectory(targetFolder);
                    }

                    int rowCounter = 1;

                    foreach (string formType in sourceCols.Keys)
                    {
                        // Progress is shown for every file, e.g. three form types show (1/3),
                        // (2/3) and (3/3).
                        Notification.StatusbarWarning(Translation.SavingFormType + " " + formType + " (" + rowCounter + "/" + sourceCols.Keys.Count + ")");
                        rowCounter++;

                        // The file is named after the form ID, but a folder source later keys on
                        // the FormID stored inside the file, not on the file name.
                        sourceCols[formType].ToXMLFile(targetFolder + "\\" + formType + ".xml");
                    }
                    break;
                case FormSettingTarget.Users:
                    for (int i = 0; i < targetUsers.Count; i++)
                    {
                        // One params object per user is reused for all of that user's form IDs;
                        // only FormID changes in the inner loop.
                        ColumnsPreferencesParams param = (ColumnsPreferencesParams)service.GetDataInterface(FormPreferencesServiceDataInterfaces.fpsdiColumnsPreferencesParams);
                        param.User = targetUsers[i].Id;

                        int rowCounterFormIds = 1;
                        foreach (string formId in sourceCols.Keys)
                        {
                            // The counter is 1-based and goes up after this check, so with 12 form
                            // types the message appears at the 5th and the 10th.
                            if (rowCounterFormIds % 5 == 0) //Every 5th time, so that the UI does not freeze
                            {
                                Notification.StatusbarWarning(Translation.SettingDataForUser + " " + targetUsers[i].Username + 
                                    " (" + (i + 1) + "/" + targetUsers.Count + ") - " + SboTranslation.Formtype + " (" + (rowCounterFormIds) + "/" + sourceCols.Keys.Count + ")");
                            }

                            rowCounterFormIds++;

                            param.FormID = formId;
                            // Each call writes one form for one user, so there are users times
                            // form IDs calls, e.g. 3 users and 20 forms make 60 calls.
                            service.UpdateColumnsPreferences(param, sourceCols[formId]);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Entries with no columns are left out, so the result can be empty, and SetTarget then
        /// writes nothing.
        /// </summary>
        private static Dictionary<string, ColumnsPreferences> GetSourceCols(FormPreferencesService service, FormSettingSource sourceOption,
            string sourcePath, string sourceUser, List<string> dataFormTypes)
        {
            Dictionary<string, ColumnsPreferences> sourceCols = new Dictionary<string, ColumnsPreferences>();

            switch (sourceOption)
            {
                case FormSettingSource.Folder:
                    string[] filePaths = Directory.GetFiles(sourcePath, "*.xml");

                    for (int rowCounter = 0; rowCounter < filePaths.Length; rowCounter++)
                    {
                        Notification.StatusbarWarning(Translation.GettingDataFromSourcefile + " (" + (rowCounter + 1) + "/" +
                            filePaths.Length + ")");

                        // Files with another root element are skipped without a message; malformed
                        // XML throws from Load and ends the whole run.
                        if (ValidateXmlFile(filePaths[rowCounter]))
                        {
                            ColumnsPreferences cols =
                                (ColumnsPreferences)service.GetDataInterfaceFromXMLFile(filePaths[rowCounter]);

                            if (cols.Count != 0)
                            {
                                // When two files hold the same form ID, the one that
                                // Directory.GetFiles lists first is kept and later ones are
                                // ignored.
                                string formId = cols.Item(0).FormID;

                                if (!sourceCols.ContainsKey(formId))
                                {
                                    sourceCols.Add(formId, cols);
                                }
                            }
                        }
                    }

                    break;
                case FormSettingSource.User:
                    // The user code goes in as a parameter of length 254 and is mapped to the
                    // internal user key that the preferences service expects.
                    DataLayerCommand command = new DataLayerCommand("SELECT INTERNAL_K FROM OUSR WHERE USER_CODE = @UserCode");
                    command.AddParameter("@UserCode", sourceUser, 254);

                    int userId = DataLayer.GetValueAsInteger(command);

                    ColumnsPreferencesParams param = (ColumnsPreferencesParams)service.GetDataInterface(FormPreferencesServiceDataInterfaces.fpsdiColumnsPreferencesParams);
                    param.User = userId;
                    //Get formTypes

                    for (int rowCounter = 0; rowCounter < dataFormTypes.Count; rowCounter++)
                    {
                        Notification.StatusbarWarning(Translation.GettingDataFromSource + " (" + (rowCounter + 1) + "/" +
                            dataFormTypes.Count + ")");

                        string formType = dataFormTypes[rowCounter];
                        param.FormID = formType;

                        // A form type listed twice is fetched only once.
                        if (!sourceCols.ContainsKey(formType))
                        {
                            ColumnsPreferences cols  = service.GetColumnsPreferences(param);

                            if (cols.Count != 0)
                            {
                                sourceCols.Add(formType, cols);
                            }
                        }
                    }

                    break;
            }

            return sourceCols;
        }

        private static bool ValidateXmlFile(string filePath)
        {
            //Verify file
            XmlDataDocument xmldoc = new XmlDataDocument();
            // With no resolver, Load does not fetch any external DTD or entity that the file
            // refers to.
            xmldoc.XmlResolver = null;
            xmldoc.Load(filePath);
            // LocalName drops any namespace prefix and ToLowerInvariant makes the match
            // case-insensitive, so ColumnsPreferences passes as well.
            string elementName = xmldoc.DocumentElement.LocalName.ToLowerInvariant();

            if (elementName == "columnspreferences")
            {
                return true;
            }

            return false;
        }
    }
}
