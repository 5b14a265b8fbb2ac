/*
 * Moves the add-menu and edit-menu rows of a form between the form's two DB data sources and an
 * XML settings file. Export reads the form into the shared Data buffer with GetFormData and then
 * writes the buffer out with SetXmlData. Import parses the file into the same buffer with
 * GetXmlData and then loads it into the data sources and matrices with SetFormData. Each reading
 * step resets the buffer first, so one controller instance can be reused, but the two steps of
 * each pair must run in that order. Rows missing their key fields are dropped while reading, not
 * while writing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using AddAndEditMenus.LRF;
using Shared.Control;
using Shared.Model;
using SBO.QuariFen;
using SBO.DI;
using SBO.UI;
using SBO.UI.FormItems;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace AddAndEditMenus.Control
{
    public class ImportExportController
    {
        /// <summary>
        /// Buffer handed from the reading step to the writing step of one export or import; every
        /// Reset replaces its lists.
        /// </summary>
        readonly Data _data;

        public ImportExportController()
        {
            _data = new Data();
        }

        private void GetFormData(B1Form addAndEditMenusForm)
        {
            // Starting from empty lists keeps rows from an earlier export or import from being
            // written again.
            _data.Reset();

            //Get Values from "Add menus"-tab
            B1DBDatasource addMenusDBDS = addAndEditMenusForm.DBDatasources["@BOY_60_ANM"];
            // Size counts every row of the data source, including rows the user left blank; the
            // check below filters those out.
            for (int i = 0; i < addMenusDBDS.Size; i++)
            {
                string menuUid = addMenusDBDS.GetValueAsString("U_BOY_60_MU", i);
                string title = addMenusDBDS.GetValueAsString("U_BOY_60_T", i);
                string parentMenuUid = addMenusDBDS.GetValueAsString("U_BOY_60_PMU", i);
                string position = addMenusDBDS.GetValueAsString("U_BOY_60_P", i);
                string users = addMenusDBDS.GetValueAsString("U_BOY_60_U", i);
                string usersettings = addMenusDBDS.GetValueAsString("U_BOY_60_US", i);
                string function = addMenusDBDS.GetValueAsString("U_BOY_60_F", i);
                string imagePath = addMenusDBDS.GetValueAsString("U_BOY_60_IP", i);
                string category = addMenusDBDS.GetValueAsString("U_BOY_60_CAT", i);

                // An add-menu row is kept only when menu uid, title and parent menu uid are all
                // non-empty. For example, a row with a uid and a title but no parent is not
                // exported. Position, users and the other columns may be empty.
                if (string.Empty != menuUid && string.Empty != title && string.Empty != parentMenuUid)
                {
                    DataLineAddMenus newEntry = new DataLineAddMenus {MenuUid = menuUid, Title = title, ParentMenuUid = parentMenuUid, Position = position, Users = users, UserSettings = usersettings, Function = function, ImagePath = imagePath, Category = category};
                    _data.AddMenusList.Add(newEntry);
                }
            }
            //Get Values from "Edit menues"-tab
            B1DBDatasource editMenuesDBDS = addAndEditMenusForm.DBDatasources["@BOY_60_EEM"];
            for (int i = 0; i < editMenuesDBDS.Size; i++)
            {
                string menuUid = editMenuesDBDS.GetValueAsString("U_BOY_60_MU2", i);
                string newTitle = editMenuesDBDS.GetValueAsString("U_BOY_60_NT", i);
                string category = editMenuesDBDS.GetValueAsString("U_BOY_60_CAT", i);

                // Edit rows need both a menu uid and a new title, while category may be empty. The
                // original-title column is not read, so it never reaches the file.
                if (string.Empty != menuUid && string.Empty != newTitle)
                {
                    DataLineEditMenus newEntry = new DataLineEditMenus { MenuUid = menuUid, NewTitle = newTitle, Category = category };
                    _data.EditMenusList.Add(newEntry);
                }
            }
        }

        /// <summary>
        /// Replaces the contents of both data sources with the buffered rows and reloads the two
        /// matrices whose uids are given, so rows the form held before the import are discarded,
        /// not merged.
        /// </summary>
        private void SetFormData(B1Form addAndEditMenusForm, string matrixAddUid, string matrixEditUid)
        {
            try
            {
                //Import Values to "Add menus"-tab (matrix)
                B1DBDatasource addMenusDBDS = addAndEditMenusForm.DBDatasources["@BOY_60_ANM"];
                // Clearing first makes the indexes used by InsertRecord and SetValue match the
                // buffer positions, so row i of the data source holds entry i of AddMenusList.
                addMenusDBDS.Clear();

                for (int i = 0; i < _data.AddMenusList.Count; i++)
                {
                    // A record is inserted for each entry even when the check below skips its
                    // values. Entries coming from GetXmlData have already passed the same check,
                    // so every inserted row gets filled.
                    addMenusDBDS.InsertRecord(i);
                    string menuUid = _data.AddMenusList[i].MenuUid;
                    string title = _data.AddMenusList[i].Title;
                    string parentMenuUid = _data.AddMenusList[i].ParentMenuUid;
                    if (string.Empty != menuUid && string.Empty != title && string.Empty != parentMenuUid)
                    { 
                        string function = _data.AddMenusList[i].Function;
                        string category = _data.AddMenusList[i].Category;

                        // An unknown category is reported but still written into the row below, so
                        // the user must correct it after the import.
                        if (string.IsNullOrEmpty(category) == false)
                        {
                            if (ConfigurationCategoriesController.DoesCategoryWithCodeExist(category) == false)
                            {
                                // Notify when importing a settings file that contains a category that doesn't exist in the target-database
                                Notification.MessageBox(SboTranslation.Category + ": " + category + " " + Translation.DoesNotExitsInThisDatabasePleaseCheckYourConfigurationAfterTheImport);
                            }
                        }

                        if (string.IsNullOrEmpty(function) == false)
                        {
                            // Unlike the category, a function that does not exist in this database
                            // is left out of the row and only reported.
                            if (UniversalFunctions.Control.UniversalFunctionController.ExistUniversalFunction(function))
                            {
                                addMenusDBDS.SetValue("U_BOY_60_F", i, function);
                            }
                            else
                            {
                                Notification.MessageBox(Translation.UniversalFunction + ": " + function + " " + Translation.DoesNotExitsInThisDatabasePleaseCheckYourConfigurationAfterTheImport);
                            }
                        }

                        addMenusDBDS.SetValue("U_BOY_60_MU", i, menuUid);
                        addMenusDBDS.SetValue("U_BOY_60_PMU", i, parentMenuUid);
                        addMenusDBDS.SetValue("U_BOY_60_P", i, _data.AddMenusList[i].Position);
                        addMenusDBDS.SetValue("U_BOY_60_T", i, title);
                        addMenusDBDS.SetValue("U_BOY_60_U", i, _data.AddMenusList[i].Users);
                        addMenusDBDS.SetValue("U_BOY_60_US", i, _data.AddMenusList[i].UserSettings);
                        addMenusDBDS.SetValue("U_BOY_60_IP", i, _data.AddMenusList[i].ImagePath);
                        addMenusDBDS.SetValue("U_BOY_60_CAT", i, category);
                    }
                }
                // The matrix shows the data source contents only after LoadFromDataSource, so the
                // imported rows appear only after this call.
                addAndEditMenusForm.Matrixes[matrixAddUid].LoadFromDataSource();
                addAndEditMenusForm.Update();

                //Import Values to "Edit menues"-tab (matrix)
                B1DBDatasource editMenuesDBDS = addAndEditMenusForm.DBDatasources["@BOY_60_EEM"];
                editMenuesDBDS.Clear();
                // Same clear-then-insert pattern as the add tab, with data source row i matching
                // EditMenusList entry i.
                for (int i = 0; i < _data.EditMenusList.Count; i++)
                {
                    editMenuesDBDS.InsertRecord(i);
                    string menuUid = _data.EditMenusList[i].MenuUid;
                    string newTitle = _data.EditMenusList[i].NewTitle;
                    string category = _data.EditMenusList[i].Category;
                    if (string.Empty != menuUid && string.Empty != newTitle)
                    {
                        if (string.IsNullOrEmpty(category) == false)
                        {
                            if (ConfigurationCategoriesController.DoesCategoryWithCodeExist(category) == false)
                            {
                                // Notify when importing a settings file that contains a category that doesn't exist in the target-database
                                Notification.MessageBox(SboTranslation.Category + ": " + category + " " + Translation.DoesNotExitsInThisDatabasePleaseCheckYourConfigurationAfterTheImport);
                            }
                        }

                        editMenuesDBDS.SetValue("U_BOY_60_MU2", i, menuUid);
                        editMenuesDBDS.SetValue("U_BOY_60_NT", i, newTitle);
                        editMenuesDBDS.SetValue("U_BOY_60_CAT", i, category);
                    }
                }

                addAndEditMenusForm.Matrixes[matrixEditUid].LoadFromDataSource();
                addAndEditMenusForm.Update();

                GC.Collect();
            }
            catch (Exception ex)
            {
                // Any failure here is rethrown as a plain Exception whose message is the
                // translated prefix followed by the original message in parentheses; the original
                // exception object is not attached.
                throw new Exception(string.Format("{0} ({1})", Translation.ErrorSettingData, ex.Message));
            }
        }

        /// <summary>
        /// Parses the file at path into the buffer. Any error, including a failed load or a wrong
        /// root element, leaves the method wrapped in a plain Exception prefixed with the
        /// parse-error text. A file that fails to load therefore yields a message nested twice,
        /// such as the prefix followed by "(The file … is not a valid xml file)".
        /// </summary>
        private void GetXmlData(string path)
        {
            _data.Reset();

            try
            {
                XmlDataDocument xmlDoc = new XmlDataDocument();
                // A null resolver keeps the document from fetching external DTDs or entities that
                // the file references while loading.
                xmlDoc.XmlResolver = null;
                try
                {
                    //Load the file
                    xmlDoc.Load(path);
                }
                catch
                {
                    // The load error's own text is dropped and replaced by this message naming the
                    // path.
                    throw new Exception(string.Format("The file {0} is not a valid xml file", path));
                }

                //Does the file contain the expected root element?
                if (xmlDoc.GetElementsByTagName(XmlStructure.Root.Uid).Count != 0)
                {
                    //Start with the Addmenus
                    XmlNodeList xmlAddMenusNodeLists = xmlDoc.GetElementsByTagName(XmlStructure.Root.AddMenus.AddMenusEntry);
                    // GetElementsByTagName searches the whole document, so entry elements are
                    // found at any depth, not only under their section element; names match
                    // case-sensitively.
                    for (int i = 0; i < xmlAddMenusNodeLists.Count; i++)
                    {
                        XmlNode thisNode = xmlAddMenusNodeLists[i];
                        string menuUid = string.Empty;
                        string title = string.Empty;
                        string parentMenuUid = string.Empty;
                        string position = string.Empty;
                        string users = string.Empty;
                        string userSettings = string.Empty;
                        string function = string.Empty;
                        string imagePath = string.Empty;
                        string category = string.Empty;

                        // Children are matched by name, so their order in the file does not
                        // matter. Unknown children are ignored, a repeated child overwrites the
                        // earlier value, and a missing one stays empty.
                        for (int j = 0; j < thisNode.ChildNodes.Count; j++)
                        {
                            switch (thisNode.ChildNodes[j].Name)
                            {
                                case XmlStructure.Root.AddMenus.MenuUid:
                                    menuUid = thisNode.ChildNodes[j].InnerText;
                                    break;
                                case XmlStructure.Root.AddMenus.Category:
                                    category = thisNode.ChildNodes[j].InnerText;
                                    break;
                                case XmlStructure.Root.AddMenus.Title:
                                    title = thisNode.ChildNodes[j].InnerText;
                                    break;
                                case XmlStructure.Root.AddMenus.ParentMenuUid:
                                    parentMenuUid = thisNode.ChildNodes[j].InnerText;
                                    break;
                                case XmlStructure.Root.AddMenus.Position:
                                    position = thisNode.ChildNodes[j].InnerText;
                                    break;
                                case XmlStructure.Root.AddMenus.Users:
                                    users = thisNode.ChildNodes[j].InnerText;
                                    break;
                                case XmlStructure.Root.AddMenus.UserSettings:
                                    userSettings = thisNode.ChildNodes[j].InnerText;
                                    break;
                                case XmlStructure.Root.AddMenus.Function:
                                    function = thisNode.ChildNodes[j].InnerText;
                                    break;
                                case XmlStructure.Root.AddMenus.ImagePath:
                                    imagePath = thisNode.ChildNodes[j].InnerText;
                                    break;
                            }
                        }

                        // Same key rule as when reading the form: for example, an entry with
                        // MenuUid and Title but no ParentMenuUid element is skipped without
                        // notice.
                        if (menuUid != string.Empty && title != string.Empty && parentMenuUid != string.Empty)
                        {
                            DataLineAddMenus newEntry = new DataLineAddMenus { MenuUid = menuUid, Title = title, ParentMenuUid = parentMenuUid, Position = position, Users = users, UserSettings = userSettings, Function = function, ImagePath = imagePath, Category = category };
                            _data.AddMenusList.Add(newEntry);
                        }
                    }

                    //Continue with the Editmenus
                    XmlNodeList xmlEditMenuesNodeLists = xmlDoc.GetElementsByTagName(XmlStructure.Root.EditMenus.EditMenusEntry);
                    for (int i = 0; i < xmlEditMenuesNodeLists.Count; i++)
                    {
                        XmlNode thisNode = xmlEditMenuesNodeLists[i];
                        string menuUid = string.Empty;
                        string newTitle = string.Empty;
                        string category = string.Empty;

                        for (int j = 0; j < thisNode.ChildNodes.Count; j++)
                        {
                            switch (thisNode.ChildNodes[j].Name)
                            {
                                case XmlStructure.Root.EditMenus.MenuUid:
                                    menuUid = thisNode.ChildNodes[j].InnerText;
                                    break;
                                case XmlStructure.Root.EditMenus.NewTitle:
                                    newTitle = thisNode.ChildNodes[j].InnerText;
                                    break;     
                                case XmlStructure.Root.EditMenus.Category:
                                    category = thisNode.ChildNodes[j].InnerText;
                                    break;   
                            }
                        }
                        // Entries that lack a menu uid or a new title are skipped without notice.
                        if (menuUid != string.Empty && newTitle != string.Empty)
                        {
                            DataLineEditMenus newEntry = new DataLineEditMenus { MenuUid = menuUid, NewTitle = newTitle, Category = category };
                            _data.EditMenusList.Add(newEntry);
                        }
                    }
                }
                else
                {
                    // A file with no root element anywhere is rejected here, before any entry is
                    // read, and this message is then wrapped by the catch below.
                    throw new Exception(Translation.XmlFileDoesNotAppearToBeAValidAddAndEditMenusConfiguration);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(Translation.ErrorParsingXmlFile + " (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Writes the buffer to path as an indented document: one root holds an AddMenus section
        /// and an EditMenus section, each with one entry element per buffered row. The text is
        /// encoded with Encoding.Default, and WriteStartDocument names that encoding in the
        /// declaration, which GetXmlData's loader follows when reading the file back.
        /// </summary>
        private void SetXmlData(string path)
        {
            //Create a xml-writer and configure it
            XmlTextWriter xmlOutput = new XmlTextWriter(path, Encoding.Default)
                                          {Formatting = Formatting.Indented};
            xmlOutput.WriteStartDocument();
            // Every element opened here is closed by a matching WriteEndElement further down, and
            // WriteEndDocument then closes anything still open.
            xmlOutput.WriteStartElement(XmlStructure.Root.Uid);

            xmlOutput.WriteStartElement(XmlStructure.Root.AddMenus.Uid);
            foreach (DataLineAddMenus x in _data.AddMenusList)
            {
                xmlOutput.WriteStartElement(XmlStructure.Root.AddMenus.AddMenusEntry);

                // The child order here need not match any reading order, since GetXmlData picks
                // children by name.
                xmlOutput.WriteElementString(XmlStructure.Root.AddMenus.Function, x.Function);
                xmlOutput.WriteElementString(XmlStructure.Root.AddMenus.MenuUid, x.MenuUid);
                xmlOutput.WriteElementString(XmlStructure.Root.AddMenus.ParentMenuUid, x.ParentMenuUid);
                xmlOutput.WriteElementString(XmlStructure.Root.AddMenus.Position, x.Position);
                xmlOutput.WriteElementString(XmlStructure.Root.AddMenus.Title, x.Title);
                xmlOutput.WriteElementString(XmlStructure.Root.AddMenus.Users, x.Users);
                xmlOutput.WriteElementString(XmlStructure.Root.AddMenus.UserSettings, x.UserSettings);
                xmlOutput.WriteElementString(XmlStructure.Root.AddMenus.ImagePath, x.ImagePath);
                xmlOutput.WriteElementString(XmlStructure.Root.AddMenus.Category, x.Category);

                //Close addMenusEntry
                xmlOutput.WriteEndElement();
            }
            xmlOutput.WriteEndElement();

            xmlOutput.WriteStartElement(XmlStructure.Root.EditMenus.Uid);
            foreach (DataLineEditMenus x in _data.EditMenusList)
            {
                xmlOutput.WriteStartElement(XmlStructure.Root.EditMenus.EditMenusEntry);

                xmlOutput.WriteElementString(XmlStructure.Root.EditMenus.MenuUid, x.MenuUid);
                xmlOutput.WriteElementString(XmlStructure.Root.EditMenus.NewTitle, x.NewTitle);
                xmlOutput.WriteElementString(XmlStructure.Root.EditMenus.Category, x.Category);

                //Close editMenusEntry
                xmlOutput.WriteEndElement();
            }
            xmlOutput.WriteEndElement();

            //Close and exit the writer
            xmlOutput.WriteEndDocument();
            xmlOutput.Flush();
            xmlOutput.Close();
        }
        #region Methods

        /// <summary>
        /// Export entry point: snapshots the form's data sources, then writes them to path,
        /// replacing any existing file there.
        /// </summary>
        public void ExportToXml(B1Form eventForm, string path)
        {
            GetFormData(eventForm);
            SetXmlData(path);
        }

        /// <summary>
        /// Import entry point: the file is fully parsed before the form is touched, so a parse
        /// error leaves the data sources unchanged.
        /// </summary>
        public void ImportFromXml(string path, B1Form eventForm, string matrixAddUid, string matrixEditUid)
        {
            GetXmlData(path);
            SetFormData(eventForm, matrixAddUid, matrixEditUid);
        }

        #endregion

        #region DataClasses

        /// <summary>
        /// Holds one snapshot of both tabs; instances are reused across calls through Reset.
        /// </summary>
        class Data
        {
            public List<DataLineAddMenus> AddMenusList;
            public List<DataLineEditMenus> EditMenusList;

            public Data()
            {
                AddMenusList = new List<DataLineAddMenus>();
                EditMenusList = new List<DataLineEditMenus>();
            }

            /// <summary>
            /// Assigns new lists instead of clearing the old ones, so any reference to the old
            /// lists keeps their contents.
            /// </summary>
            internal void Reset()
            {
                AddMenusList = new List<DataLineAddMenus>();
                EditMenusList = new List<DataLineEditMenus>();
            }
        }

        /// <summary>
        /// One add-menu row held as plain strings; Position stays text even though its table column
        /// is numeric.
        /// </summary>
        class DataLineAddMenus
        {
            public string MenuUid, Title, ParentMenuUid, Position, Users, UserSettings, Function, ImagePath, Category;
        }

        class DataLineEditMenus
        {
            public string MenuUid, NewTitle, Category;
        }

        #endregion

        #region Xml

        /// <summary>
        ///     Short description of the matchcode-specific structure of the file for the import or export
        ///     The structure is keyed by case-sensitive strings
        /// </summary>
        private struct XmlStructure
        {
            /// <summary>
            /// Element names of the file. MenuUid and Category are reused in both sections, so only
            /// the entry element names tell the two kinds of entry apart.
            /// </summary>
            public struct Root
            {
                public const string Uid = "BOY_ADD_AND_EDIT_MENUS";
                public struct AddMenus
                {
                    public const string Uid = "AddMenus";
                    public const string AddMenusEntry = "AddMenusEntry";
                    public const string MenuUid = "MenuUid";
                    public const string Title = "Title";
                    public const string ParentMenuUid = "ParentMenuUid";
                    public const string Position = "Position";
                    public const string Users = "Users";
                    public const string UserSettings = "UserSettings";
                    public const string Function = "Function";
                    public const string ImagePath = "ImagePath";
                    public const string Category = "Category";
                }
                public struct EditMenus
                {
                    public const string Uid = "EditMenus";
                    public const string EditMenusEntry = "EditMenusEntry";
                    public const string MenuUid = "MenuUid";
                    public const string NewTitle = "NewTitle";
                    public const string Category = "Category";
                }
            }
        }
        #endregion
    }
}
