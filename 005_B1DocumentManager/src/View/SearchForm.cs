/*
 * Runs a search window over stored files, activity attachments and SAP records for one business
 * partner or item. OpenForm checks the folder configuration, builds or reloads the form through
 * DesignForm and fills in defaults; EventItem then routes button presses, choose-from-list picks
 * and result links. The keyword filter and the object types to search in live in hidden data
 * tables on the form. UpdateSelectedKeywords and UpdateSelectedObjectTypes write them when their
 * dialogs return, and they are read back when a dialog is reopened or Search runs. Search gathers
 * every field into SearchOptions, validates it, runs SearchController and copies the hits into the
 * grid's data table, from which OpenResult launches a file or record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1DocumentManager.Control;
using B1DocumentManager.LRF;
using B1DocumentManager.Model;
using SAPbouiCOM;
using SBO.Businesslogic;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1DocumentManager.View
{
    /// <summary>
    /// Searches the stored files, activity attachments and SAP records of a business partner or
    /// item (right-click entry BOY_95_03). The keyword filter and the object types to search in
    /// come back from their dialogs and are kept in hidden data tables; favourite keywords are
    /// filled in on the form itself. A result's link opens its file or record.
    /// </summary>
    public class SearchForm : ModuleFormAdapter
    {
        /// <summary>
        /// Serves two purposes: it is the key for loading and saving the form's XML in DesignForm,
        /// and the filter EventItem uses to pick this form's events.
        /// </summary>
        public const string FormType = "BOY_95_SEARCH";

        public SearchForm(AddonData addonData) : base(addonData)
        {
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            // The base adapter handles the event first, so its work is done before this form is
            // opened.
            base.EventMenu(pVal, eventForm);

            // Only the before-action pass opens the form, so one click on the menu entry opens one
            // form and not two.
            if (pVal.MenuUID == "BOY_95_03" && pVal.BeforeAction)
            {
                // The root type and key come from the form the menu was chosen on, so the new form
                // starts on that business partner or item.
                OpenForm(FormDataController.GetRootTypeAndKeyFromString(eventForm));
            }
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handling runs before anything below, whatever form the event belongs to.
            base.EventItem(pVal, eventForm);

            // Sits before the form-type check, so it sees every item event that reaches this
            // adapter and not only those of this form.
            DynamicKeywordItemController.HandleEvents(FormType, pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.Search))
                {
                    Search(eventForm);
                }
                else if (pVal.IsItemPressed(Button.BusinessPartnerKeywords))
                {
                    // The dialog gets this form's UniqueID and the business partner filter already
                    // kept here, so it opens with the earlier choice; the new filter comes back
                    // through UpdateSelectedKeywords.
                    KeywordFilterForm.OpenForm(RootType.BusinessPartner, eventForm.UniqueID, GetSelectedKeywords(eventForm, RootType.BusinessPartner));
                }
                else if (pVal.IsItemPressed(Button.ItemKeywords))
                {
                    // Same as the business partner button, but it passes only the rows kept for
                    // the item root type.
                    KeywordFilterForm.OpenForm(RootType.Items, eventForm.UniqueID, GetSelectedKeywords(eventForm, RootType.Items));
                }
                else if (pVal.IsItemPressed(Button.ObjectTypes))
                {
                    // Passes the object types currently kept in the hidden table; the dialog's
                    // choice returns through UpdateSelectedObjectTypes.
                    SearchInSapFilterForm.OpenForm(eventForm.UniqueID, GetSelectedObjectTypes(eventForm));
                }
                else if (pVal.IsChooseFromList(EditText.BusinessPartner, ChooseFromList.BusinessPartner))
                {
                    // Only row 0 of the selection is used, so if several partners are picked, only
                    // the first one's CardCode is kept.
                    eventForm.EditTexts[EditText.BusinessPartner].SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("CardCode", 0));
                }
                else if (pVal.IsChooseFromList(EditText.Item, ChooseFromList.Item))
                {
                    // As with the business partner, only the first selected row's ItemCode is
                    // written to the datasource.
                    eventForm.EditTexts[EditText.Item].SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("ItemCode", 0));
                }
                else if (pVal.IsColumnLinkedButtonPressed(Grid.Results, DataTable.Results.Columns.Id))
                {
                    // Only presses on the Id column's link arrow open a result; the other columns
                    // have no link.
                    OpenResult(pVal, eventForm);
                }
            }
        }

        /// <summary>
        /// Keeps the keyword filter chosen in the keyword filter form for one root type, replacing
        /// the one chosen before, and shows it on the form.
        /// </summary>
        public static void UpdateSelectedKeywords(B1Form form, RootType rootType, Dictionary<int, KeyValuePair<string, string>> keywordValuesWithIndex)
        {
            // Rows hold the filters of both root types side by side; the root-type column tells
            // them apart.
            var keywords = form.DataTables[DataTable.Keywords.Uid];
            // Rows are removed from the end backwards so the indexes still to be visited do not
            // shift. With rows 0 BP, 1 Item, 2 BP, row 2 then row 0 are removed and the Item row
            // survives; a forward loop would skip the row that slides into a removed slot.
            for (var i = keywords.Rows.Count - 1; i >= 0; i--)
            {
                if (keywords.GetValueAsInteger(DataTable.Keywords.Columns.RootType, i) == (int)rootType)
                {
                    keywords.Rows.Remove(i);
                }
            }
            // Each entry's key is the keyword's index and its value is the keyword-and-value pair;
            // an empty dictionary only clears this root type's rows and the caption.
            foreach (var keywordValue in keywordValuesWithIndex)
            {
                keywords.Rows.Add();
                // Rows.Add appends at the end, so the new row is always at Count - 1.
                var row = keywords.Rows.Count - 1;
                keywords.SetValue(DataTable.Keywords.Columns.RootType, row, (int)rootType);
                keywords.SetValue(DataTable.Keywords.Columns.Index, row, keywordValue.Key);
                keywords.SetValue(DataTable.Keywords.Columns.Keyword, row, keywordValue.Value.Key);
                keywords.SetValue(DataTable.Keywords.Columns.Value, row, keywordValue.Value.Value);
            }

            // Builds the label text from the pairs in dictionary order, e.g. {0: (Colour, Red), 1:
            // (Size, L)} gives "Colour: Red; Size: L"; no pairs gives an empty caption.
            var caption = string.Join("; ", keywordValuesWithIndex.Values.Select(keywordValue => keywordValue.Key + ": " + keywordValue.Value).ToArray());
            // Any root type other than BusinessPartner writes to the item label.
            form.StaticTexts[rootType == RootType.BusinessPartner ? StaticText.BusinessPartnerKeywords : StaticText.ItemKeywords].Caption = caption;
        }

        /// <summary>
        /// Keeps the object types chosen in the search-in-SAP filter form.
        /// </summary>
        public static void UpdateSelectedObjectTypes(B1Form form, List<string> selectedObjectTypes)
        {
            var objectTypes = form.DataTables[DataTable.ObjectTypes.Uid];
            // The whole table is replaced on each call; an empty list leaves nothing to search in.
            objectTypes.Rows.Clear();
            foreach (var objectType in selectedObjectTypes)
            {
                objectTypes.Rows.Add();
                // Each type goes into the row just appended, so the table keeps the list's order.
                objectTypes.SetValue(DataTable.ObjectTypes.Columns.ObjectType, objectTypes.Rows.Count - 1, objectType);
            }
        }

        private static Dictionary<int, KeyValuePair<string, string>> GetSelectedKeywords(B1Form form, RootType rootType)
        {
            // Keyed by the stored index, so the dialog gets back the same index-to-pair map that
            // UpdateSelectedKeywords stored.
            var selected = new Dictionary<int, KeyValuePair<string, string>>();
            var keywords = form.DataTables[DataTable.Keywords.Uid];
            for (var i = 0; i < keywords.Rows.Count; i++)
            {
                if (keywords.GetValueAsInteger(DataTable.Keywords.Columns.RootType, i) == (int)rootType)
                {
                    // Dictionary.Add throws on a repeated key. UpdateSelectedKeywords writes each
                    // root type's indexes from one dictionary, so they stay unique as long as rows
                    // are only written there.
                    selected.Add(keywords.GetValueAsInteger(DataTable.Keywords.Columns.Index, i),
                                 new KeyValuePair<string, string>(keywords.GetValueAsString(DataTable.Keywords.Columns.Keyword, i), keywords.GetValueAsString(DataTable.Keywords.Columns.Value, i)));
                }
            }
            return selected;
        }

        private static List<string> GetSelectedObjectTypes(B1Form form)
        {
            // Reads every row in table order. OpenForm fills this table from the user's searchable
            // objects, and the filter dialog replaces it.
            var objectTypes = form.DataTables[DataTable.ObjectTypes.Uid];
            var selected = new List<string>();
            for (var i = 0; i < objectTypes.Rows.Count; i++)
            {
                selected.Add(objectTypes.GetValueAsString(DataTable.ObjectTypes.Columns.ObjectType, i));
            }
            return selected;
        }

        /// <summary>
        /// The keyword filter of one root type: the favourite keywords filled in on the form and
        /// the keywords chosen in the keyword filter form.
        /// </summary>
        private static KeywordCollection GetKeywordFilter(B1Form form, RootType rootType)
        {
            var filter = new KeywordCollection();
            // Only the count of favourites is used; position i matches the dynamic keyword item
            // OpenForm created with index i for this root type, so the favourites must still be
            // the ones the form was built with.
            var favorites = KeywordController.GetFavoriteKeywords(rootType);
            for (var i = 0; i < favorites.Count; i++)
            {
                var keywordValue = DynamicKeywordItemController.GetDynamicKeywordValue(form, rootType, i);
                // Favourite fields left blank are skipped, so an empty field adds no condition.
                if (!string.IsNullOrEmpty(keywordValue.Value))
                {
                    filter.Add(keywordValue);
                }
            }
            // The keywords chosen in the dialog follow the filled-in favourites.
            filter.AddRange(GetSelectedKeywords(form, rootType).Values);
            return filter;
        }

        /// <summary>
        /// The folder name of the chosen category, or empty for all categories.
        /// </summary>
        private static string GetCategoryFolder(B1Form form, string comboBoxUid)
        {
            // The combo box holds a category code; a code with no matching category, such as an
            // empty selection, gives the empty string.
            var category = CategoryController.GetCategoryByCode(form.ComboBoxes[comboBoxUid].GetDataSourceValueAsString());
            return category == null ? string.Empty : category.FolderName;
        }

        private static void Search(B1Form form)
        {
            // The business partner wins over the item for the files searched.
            var formData = FormDataController.GetRootTypeAndKeyFromString(form);
            // The arguments are positional and must follow the SearchOptions constructor; note
            // that the item category folder comes before the business partner one.
            var searchOptions = new SearchOptions(formData.RootType,
                                                  form.EditTexts[EditText.SearchTerm].GetDataSourceValueAsString(),
                                                  form.UserDatasources[Userdatasource.FromDate].ValueAsDateTime,
                                                  form.UserDatasources[Userdatasource.ToDate].ValueAsDateTime,
                                                  form.EditTexts[EditText.BusinessPartner].GetDataSourceValueAsString(),
                                                  GetKeywordFilter(form, RootType.BusinessPartner),
                                                  form.EditTexts[EditText.Item].GetDataSourceValueAsString(),
                                                  GetKeywordFilter(form, RootType.Items),
                                                  form.UserDatasources[Userdatasource.SearchInFiles].ValueAsBoolean,
                                                  GetSelectedObjectTypes(form),
                                                  form.UserDatasources[Userdatasource.SearchInSap].ValueAsBoolean,
                                                  GetCategoryFolder(form, ComboBox.ItemCategory),
                                                  GetCategoryFolder(form, ComboBox.BusinessPartnerCategory),
                                                  form.UserDatasources[Userdatasource.CurrentUserDataOnly].ValueAsBoolean,
                                                  form.UserDatasources[Userdatasource.IncludeClosedData].ValueAsBoolean);
            string errors;
            // On failure the validator's text goes to the status bar and the grid keeps its
            // previous results.
            if (!SearchOptionValidator.Validate(searchOptions, out errors))
            {
                Notification.StatusbarError(errors);
                return;
            }

            List<SearchResult> searchResults;
            try
            {
                var searchController = new SearchController(searchOptions);
                // The handler is attached before Search runs so messages raised during the search
                // reach the module.
                searchController.Notify += Module.HandleNotification;
                searchResults = searchController.Search();
            }
            catch (Exception exception)
            {
                // Any failure while creating or running the search only shows its message; the
                // previous results stay in the grid.
                Notification.StatusbarError(exception.Message);
                return;
            }

            var results = form.DataTables[DataTable.Results.Uid];
            try
            {
                // Freezing stops the grid from redrawing for every cell written below.
                form.Freeze();
                results.Rows.Clear();
                // All rows are added in one call and then filled by index; with 3 results, rows 0
                // to 2 are written, and with none the grid ends up empty.
                results.Rows.Add(searchResults.Count);
                for (var i = 0; i < searchResults.Count; i++)
                {
                    results.SetValue(DataTable.Results.Columns.ObjectType, i, searchResults[i].ObjectType);
                    results.SetValue(DataTable.Results.Columns.Id, i, searchResults[i].Id);
                    results.SetValue(DataTable.Results.Columns.Details, i, searchResults[i].Details);
                    results.SetValue(DataTable.Results.Columns.Date, i, searchResults[i].Date);
                    results.SetValue(DataTable.Results.Columns.FilePath, i, searchResults[i].FilePath);
                    // FilePath and ObjectKey are hidden in the grid but kept here because
                    // OpenResult reads them to open the hit.
                    results.SetValue(DataTable.Results.Columns.ObjectKey, i, searchResults[i].ObjectKey);
                }
            }
            finally
            {
                // In finally so the form is never left frozen if writing a cell throws.
                form.UnFreeze();
            }
            // Reached only after the grid is filled, clearing any notices left from the search.
            Notification.StatusbarClear();
        }

        /// <summary>
        /// A file (or activity attachment) opens in its program; a record opens in its form.
        /// </summary>
        private static void OpenResult(B1ItemEvent pVal, B1Form eventForm)
        {
            // The column's link shows one object type while the rows hold many.
            pVal.BubbleEvent = false;

            var grid = eventForm.Grids[Grid.Results];
            // The grid's row number is mapped to its data table row, because the two need not
            // agree once the grid's rows are reordered.
            var row = grid.GetDataTableRowIndex(pVal.Row);
            var objectType = grid.DataTable.GetValueAsString(DataTable.Results.Columns.ObjectType, row);
            // Rows marked with the controller's file object type open by path; every other type is
            // treated as an SAP record.
            if (objectType == SearchController.FileObjectType)
            {
                ExternalLauncher.Run(grid.DataTable.GetValueAsString(DataTable.Results.Columns.FilePath, row));
            }
            else
            {
                // The row's own object type and key pick the record, instead of the single type
                // fixed on the column.
                eventForm.ActivateUniversalLinkButton(objectType, grid.DataTable.GetValueAsString(DataTable.Results.Columns.ObjectKey, row));
            }
        }

        /// <summary>
        /// Opens the form for the business partner or item of the source form, with the defaults
        /// and the user's own object types to search in. The folder configuration must be valid.
        /// </summary>
        public static void OpenForm(FormData formData)
        {
            // The configuration is checked before any form is built, so an invalid one shows its
            // error and opens nothing.
            var validationResult = FolderConfigurationController.IsConfigurationValid(FolderConfigurationController.GetConfiguration());
            if (!validationResult.Success)
            {
                Notification.StatusbarError(validationResult.ErrorMessage);
                return;
            }

            var defaults = DefaultConfigurationController.GetDefaultConfig();
            // Either reloads the saved form or builds it anew; both paths return an unfrozen form
            // that is frozen here.
            var form = DesignForm();
            try
            {
                form.Freeze();
                form.AddEnviromentInformationToTitle();

                // The source key goes into the business partner field or the item field, depending
                // on its root type.
                form.EditTexts[formData.RootType == RootType.BusinessPartner ? EditText.BusinessPartner : EditText.Item].SetDatasourceValue(formData.Key);
                form.UserDatasources[Userdatasource.SearchInFiles].ValueAsBoolean = defaults.SearchInFiles;
                form.UserDatasources[Userdatasource.SearchInSap].ValueAsBoolean = defaults.SearchInDocuments;
                form.UserDatasources[Userdatasource.IncludeClosedData].ValueAsBoolean = defaults.IncludeClosedAndFrozenData;
                form.UserDatasources[Userdatasource.CurrentUserDataOnly].ValueAsBoolean = defaults.CurrentUseDataOnly;

                // The two category combo boxes are filled the same way, each with its own root
                // type's categories.
                foreach (var comboBox in new[] { new { Uid = ComboBox.BusinessPartnerCategory, Type = RootType.BusinessPartner }, new { Uid = ComboBox.ItemCategory, Type = RootType.Items } })
                {
                    // Shows both value and description in the combo box list.
                    form.ComboBoxes[comboBox.Uid].ExpandType = BoExpandType.et_ValueDescription;
                    form.ComboBoxes[comboBox.Uid].SetValidValues(CategoryController.GetAllCategorysAsValidValues(comboBox.Type, CategoryValidValueType.All));
                }

                // Starts the object-type table from the user's searchable objects, which the
                // filter dialog can narrow afterwards.
                UpdateSelectedObjectTypes(form, SearchableBusinessObjectController.GetObjects());

                // The favourite keywords of each root type stand in a row below its fields.
                foreach (var favorites in new[] { new { Type = RootType.BusinessPartner, Top = 65 }, new { Type = RootType.Items, Top = 120 } })
                {
                    // The first favourite of each root type begins at the left margin.
                    var left = 5;
                    var keywordConfigurations = KeywordController.GetFavoriteKeywords(favorites.Type);
                    for (var i = 0; i < keywordConfigurations.Count; i++)
                    {
                        // Created with position i for this root type; GetKeywordFilter reads the
                        // value back by the same root type and position.
                        var dynamicKeywordItem = DynamicKeywordItemController.Create(form, i, keywordConfigurations[i]);
                        // The business partner row sits at 65, below its keyword label at 47; the
                        // item row sits at 120, below its label at 102.
                        dynamicKeywordItem.StaticText.Top = favorites.Top;
                        dynamicKeywordItem.StaticText.Left = left;
                        dynamicKeywordItem.StaticText.Width = 100;
                        B1Item lastItem = dynamicKeywordItem.StaticText;
                        // Not every favourite has a document type combo box; when it does, it goes
                        // between the label and the field.
                        if (dynamicKeywordItem.DocumentTypeCombobox != null)
                        {
                            dynamicKeywordItem.DocumentTypeCombobox.PlaceRightTo(lastItem);
                            lastItem = dynamicKeywordItem.DocumentTypeCombobox;
                        }
                        // The data field always follows the last placed item, which is the combo
                        // box if there is one and the label otherwise.
                        dynamicKeywordItem.DataItem.PlaceRightTo(lastItem);
                        dynamicKeywordItem.DataItem.Width = 100;
                        // Linking the label to its field ties the two together on the form.
                        dynamicKeywordItem.StaticText.LinkTo(dynamicKeywordItem.DataItem);
                        left = 300;
                    }
                }
            }
            finally
            {
                // In finally so the form is unfrozen and redrawn even if building the favourites
                // throws.
                form.UnFreeze();
                form.Update();
            }
        }

        private static B1Form DesignForm()
        {
            // A non-null result means the form was saved before, and all the design below is
            // skipped; changes here only take effect when GetFromXml returns null.
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                // A sizable 640 by 480 window, which the grid's 620 width and the 165 top offset
                // are laid out for.
                form = new B1Form(Translation.SearchDocuments, FormType, BoFormBorderStyle.fbs_Sizable, 640, 480, false);

                form.UserDatasources.Add(Userdatasource.SearchTerm, BoDataType.dt_SHORT_TEXT, 100);
                form.UserDatasources.Add(Userdatasource.FromDate, BoDataType.dt_DATE);
                form.UserDatasources.Add(Userdatasource.ToDate, BoDataType.dt_DATE);
                form.UserDatasources.Add(Userdatasource.BusinessPartner, BoDataType.dt_SHORT_TEXT, 50);
                form.UserDatasources.Add(Userdatasource.Item, BoDataType.dt_SHORT_TEXT, 50);
                form.UserDatasources.Add(Userdatasource.BusinessPartnerCategory, BoDataType.dt_SHORT_TEXT, 8);
                form.UserDatasources.Add(Userdatasource.ItemCategory, BoDataType.dt_SHORT_TEXT, 8);
                // The four check boxes are bound to one-character text sources and read through
                // ValueAsBoolean.
                form.UserDatasources.Add(Userdatasource.SearchInFiles, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasource.SearchInSap, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasource.IncludeClosedData, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasource.CurrentUserDataOnly, BoDataType.dt_SHORT_TEXT, 1);

                // The business partner and item fields pick their values through these lists;
                // EventItem writes the chosen code back.
                form.ChooseFromLists.Add(ChooseFromList.BusinessPartner, "2");
                form.ChooseFromLists.Add(ChooseFromList.Item, "4");

                // Keywords and ObjectTypes are never shown; they only carry the dialog choices
                // between calls. Keyword is limited to 30 characters and Value to 254.
                var keywords = form.DataTables.Add(DataTable.Keywords.Uid);
                keywords.Columns.Add(DataTable.Keywords.Columns.RootType, BoFieldsType.ft_Integer);
                keywords.Columns.Add(DataTable.Keywords.Columns.Index, BoFieldsType.ft_Integer);
                keywords.Columns.Add(DataTable.Keywords.Columns.Keyword, BoFieldsType.ft_AlphaNumeric, 30);
                keywords.Columns.Add(DataTable.Keywords.Columns.Value, BoFieldsType.ft_AlphaNumeric, 254);
                var objectTypes = form.DataTables.Add(DataTable.ObjectTypes.Uid);
                objectTypes.Columns.Add(DataTable.ObjectTypes.Columns.ObjectType, BoFieldsType.ft_AlphaNumeric, 20);
                // Results is bound to the grid below, so filling it in Search fills the grid.
                var results = form.DataTables.Add(DataTable.Results.Uid);
                results.Columns.Add(DataTable.Results.Columns.ObjectType, BoFieldsType.ft_AlphaNumeric, 20);
                results.Columns.Add(DataTable.Results.Columns.Id, BoFieldsType.ft_AlphaNumeric, 254);
                results.Columns.Add(DataTable.Results.Columns.Details, BoFieldsType.ft_AlphaNumeric, 254);
                results.Columns.Add(DataTable.Results.Columns.Date, BoFieldsType.ft_Date);
                results.Columns.Add(DataTable.Results.Columns.FilePath, BoFieldsType.ft_AlphaNumeric, 254);
                results.Columns.Add(DataTable.Results.Columns.ObjectKey, BoFieldsType.ft_AlphaNumeric, 50);

                var searchTermLabel = form.StaticTexts.Add(StaticText.SearchTerm, Translation.SearchFor, 100);
                var searchTerm = form.EditTexts.Add(EditText.SearchTerm, Translation.SearchFor, Userdatasource.SearchTerm, 150);
                var fromDateLabel = form.StaticTexts.Add(StaticText.FromDate, SboTranslation.From, 80);
                var fromDate = form.EditTexts.Add(EditText.FromDate, SboTranslation.From, Userdatasource.FromDate, 80);
                var toDateLabel = form.StaticTexts.Add(StaticText.ToDate, SboTranslation.To, 40);
                var toDate = form.EditTexts.Add(EditText.ToDate, SboTranslation.To, Userdatasource.ToDate, 80);

                var businessPartnerLabel = form.StaticTexts.Add(StaticText.BusinessPartner, SboTranslation.BusinessPartner, 100);
                var businessPartner = form.EditTexts.Add(EditText.BusinessPartner, SboTranslation.BusinessPartner, Userdatasource.BusinessPartner, 150);
                var businessPartnerCategoryLabel = form.StaticTexts.Add(StaticText.BusinessPartnerCategory, SboTranslation.Category, 80);
                var businessPartnerCategory = form.ComboBoxes.Add(ComboBox.BusinessPartnerCategory, true, Userdatasource.BusinessPartnerCategory, 120);
                var businessPartnerKeywords = form.Buttons.Add(Button.BusinessPartnerKeywords, Translation.KeywordFilter, 100);
                var businessPartnerKeywordsText = form.StaticTexts.Add(StaticText.BusinessPartnerKeywords, string.Empty, 600);

                var itemLabel = form.StaticTexts.Add(StaticText.Item, SboTranslation.Item, 100);
                var item = form.EditTexts.Add(EditText.Item, SboTranslation.Item, Userdatasource.Item, 150);
                var itemCategoryLabel = form.StaticTexts.Add(StaticText.ItemCategory, SboTranslation.Category, 80);
                var itemCategory = form.ComboBoxes.Add(ComboBox.ItemCategory, true, Userdatasource.ItemCategory, 120);
                var itemKeywords = form.Buttons.Add(Button.ItemKeywords, Translation.KeywordFilter, 100);
                var itemKeywordsText = form.StaticTexts.Add(StaticText.ItemKeywords, string.Empty, 600);

                var searchInFiles = form.CheckBoxes.Add(CheckBox.SearchInFiles, Translation.SearchInFiles, Userdatasource.SearchInFiles, 120);
                var searchInSap = form.CheckBoxes.Add(CheckBox.SearchInSap, Translation.SearchInSap, Userdatasource.SearchInSap, 100);
                var chooseObjectTypes = form.Buttons.Add(Button.ObjectTypes, Translation.SearchInSapFilter, 120);
                var includeClosedData = form.CheckBoxes.Add(CheckBox.IncludeClosedData, Translation.IncludeClosedData, Userdatasource.IncludeClosedData, 120);
                var currentUserDataOnly = form.CheckBoxes.Add(CheckBox.CurrentUserDataOnly, Translation.OnlyCurrentUsersData, Userdatasource.CurrentUserDataOnly, 150);

                // Single selection: one result row is selected at a time.
                var grid = form.Grids.Add(Grid.Results, results, 620, 240, BoMatrixSelect.ms_Single);
                form.Buttons.AddOk(Button.Search, SboTranslation.Search);
                form.Buttons.AddCancel();

                // Each call places a row of items to the right of its first item, which is moved
                // by hand: y 5 for the search term, 30 and 85 for the partner and item rows, 140
                // for the check boxes.
                searchTermLabel.Move(5, 5);
                form.PlaceItems(6, false, searchTermLabel, searchTerm, fromDateLabel, fromDate, toDateLabel, toDate);
                businessPartnerLabel.Move(5, 30);
                form.PlaceItems(5, false, businessPartnerLabel, businessPartner, businessPartnerCategoryLabel, businessPartnerCategory, businessPartnerKeywords);
                // The keyword caption labels sit just under their own rows, at 47 and 102, with
                // 600 width for long filters.
                businessPartnerKeywordsText.Move(5, 47);
                itemLabel.Move(5, 85);
                form.PlaceItems(5, false, itemLabel, item, itemCategoryLabel, itemCategory, itemKeywords);
                itemKeywordsText.Move(5, 102);
                searchInFiles.Move(5, 140);
                form.PlaceItems(5, false, searchInFiles, searchInSap, chooseObjectTypes, includeClosedData, currentUserDataOnly);
                grid.Move(5, 165);
                searchTermLabel.LinkTo(searchTerm);
                businessPartnerLabel.LinkTo(businessPartner);
                itemLabel.LinkTo(item);

                // The CFL is bound to CardCode and ItemCode, the same fields EventItem reads from
                // the selection.
                businessPartner.SetChooseFromList(ChooseFromList.BusinessPartner, "CardCode");
                item.SetChooseFromList(ChooseFromList.Item, "ItemCode");

                grid.EditTextColumns[DataTable.Results.Columns.ObjectType].TitleObject.Caption = SboTranslation.Type;
                grid.EditTextColumns[DataTable.Results.Columns.Id].TitleObject.Caption = SboTranslation.Number;
                // The link arrow; the rows are opened by their own object type.
                grid.EditTextColumns[DataTable.Results.Columns.Id].LinkedObjectType = "2";
                grid.EditTextColumns[DataTable.Results.Columns.Details].TitleObject.Caption = SboTranslation.Details;
                grid.EditTextColumns[DataTable.Results.Columns.Date].TitleObject.Caption = SboTranslation.Date;
                // Kept only for OpenResult, so the user never sees these columns.
                grid.EditTextColumns[DataTable.Results.Columns.FilePath].Visible = false;
                grid.EditTextColumns[DataTable.Results.Columns.ObjectKey].Visible = false;
                // The visible result columns are read-only; the grid only shows hits and opens
                // them by link.
                foreach (var column in new[] { DataTable.Results.Columns.ObjectType, DataTable.Results.Columns.Id, DataTable.Results.Columns.Details, DataTable.Results.Columns.Date })
                {
                    grid.EditTextColumns[column].Editable = false;
                }

                form.AddSupportForHebrewLanguage();

                // Saves the built form, so the next OpenForm gets it from GetFromXml instead of
                // building it again.
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Each struct below maps one kind of form element to its UID; the UIDs are all distinct,
        /// and DesignForm and the event handlers must use the same constants.
        /// </summary>
        private struct Button
        {
            /// <summary>
            /// Added with AddOk, so the form's OK button starts the search.
            /// </summary>
            public const string Search = "BOY_34";
            public const string BusinessPartnerKeywords = "BOY_16";
            public const string ItemKeywords = "BOY_24";
            public const string ObjectTypes = "BOY_29";
        }

        private struct CheckBox
        {
            public const string SearchInFiles = "BOY_25";
            public const string SearchInSap = "BOY_27";
            public const string IncludeClosedData = "BOY_30";
            public const string CurrentUserDataOnly = "BOY_32";
        }

        private struct ChooseFromList
        {
            public const string BusinessPartner = "BOY_20";
            public const string Item = "BOY_21";
        }

        private struct ComboBox
        {
            public const string BusinessPartnerCategory = "BOY_14";
            public const string ItemCategory = "BOY_22";
        }

        /// <summary>
        /// Each table's column UIDs are its own UID with a letter added, so the columns of one
        /// table can be told apart from those of another at a glance.
        /// </summary>
        private struct DataTable
        {
            public struct Keywords
            {
                public const string Uid = "BOY_38";

                public struct Columns
                {
                    public const string RootType = "BOY_38a";
                    public const string Index = "BOY_38b";
                    public const string Keyword = "BOY_38c";
                    public const string Value = "BOY_38d";
                }
            }

            public struct ObjectTypes
            {
                public const string Uid = "BOY_37";

                public struct Columns
                {
                    public const string ObjectType = "BOY_37a";
                }
            }

            public struct Results
            {
                public const string Uid = "BOY_36";

                public struct Columns
                {
                    public const string ObjectType = "BOY_36a";
                    public const string Id = "BOY_36b";
                    public const string Details = "BOY_36c";
                    public const string Date = "BOY_36d";
                    public const string FilePath = "BOY_36e";
                    public const string ObjectKey = "BOY_36f";
                }
            }
        }

        // Item "BOY_10" (business partner) and "BOY_12" (item) are read by FormDataController.
        private struct EditText
        {
            public const string SearchTerm = "BOY_2";
            public const string FromDate = "BOY_5";
            public const string ToDate = "BOY_8";
            public const string BusinessPartner = "BOY_10";
            public const string Item = "BOY_12";
        }

        /// <summary>
        /// The UID EventItem checks for link presses and OpenResult uses to find the grid.
        /// </summary>
        private struct Grid
        {
            public const string Results = "BOY_35";
        }

        private struct StaticText
        {
            public const string SearchTerm = "BOY_1";
            public const string FromDate = "BOY_4";
            public const string ToDate = "BOY_7";
            public const string BusinessPartner = "BOY_13";
            public const string BusinessPartnerCategory = "BOY_19";
            public const string BusinessPartnerKeywords = "BOY_39";
            public const string Item = "BOY_17";
            public const string ItemCategory = "BOY_26";
            public const string ItemKeywords = "BOY_40";
        }

        /// <summary>
        /// The sources the fields and check boxes are bound to; Search and OpenForm read and write
        /// values through them, not through the items.
        /// </summary>
        private struct Userdatasource
        {
            public const string SearchTerm = "BOY_3";
            public const string FromDate = "BOY_6";
            public const string ToDate = "BOY_9";
            public const string BusinessPartner = "BOY_11";
            public const string Item = "BOY_18";
            public const string BusinessPartnerCategory = "BOY_15";
            public const string ItemCategory = "BOY_23";
            public const string SearchInFiles = "BOY_28";
            public const string SearchInSap = "BOY_31";
            public const string IncludeClosedData = "BOY_33";
            public const string CurrentUserDataOnly = "BOY_41";
        }
    }
}
