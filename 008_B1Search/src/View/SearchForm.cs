/*
 * Drives the add-on's search window. It builds the form once and caches it as XML, loads saved
 * search options into the criteria, and runs each search on a background thread that writes the
 * results into a grid grouped by type. Item events handle buttons, the drop-down, folders, link
 * arrows and resizing. Right-click events store the clicked result and add context menu entries
 * for its object type, and EventMenu turns a picked entry into an opened or new window prefilled
 * from that result. OpenForm is the entry point: its call to ExecuteSearch with saved values
 * loaded creates the custom-search checkboxes that later lookups by UID expect, and the static
 * SearchController.SearchCanceled flag lets the cancel button stop a running worker.
 */
namespace B1Search.View
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading;

    using B1Search.Control;
    using B1Search.LRF;
    using B1Search.Model;

    using Elderix.Utilities;

    using SAPbobsCOM;

    using SAPbouiCOM;

    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.QuariFen.Model;
    using SBO.QuariFen.View;
    using SBO.Enviroment;
    using SBO.Logging;
    using SBO.UI;
    using SBO.UI.Collections;
    using SBO.UI.Events;
    using SBO.UI.FormItems;

    using Shared.Control;

    using BoDataType = SAPbouiCOM.BoDataType;
    using BoFieldsType = SAPbouiCOM.BoFieldsType;
    using BoFormBorderStyle = SAPbouiCOM.BoFormBorderStyle;
    using BoFormStateEnum = SAPbouiCOM.BoFormStateEnum;
    using BoFormMode = SAPbouiCOM.BoFormMode;
    using BoLanguages = SAPbouiCOM.BoLanguages;
    using BoMatrixSelect = SAPbouiCOM.BoMatrixSelect;
    using BoTextStyle = SAPbouiCOM.BoTextStyle;

    using UniversalFunctions;

    /// <summary>
    /// Handles events only for forms whose TypeEx equals FormType. Instance state is just the
    /// add-on data and the last right-clicked result; the usage counters are static and shared by
    /// all instances.
    /// </summary>
    public class SearchForm : ModuleFormAdapter
    {
        #region Constants and Fields

        /// <summary>
        /// Form type of the search window. The same string is also used as the UID of the business
        /// partners checkbox (it equals Checkbox.BusinessPartners) and as the menu UID of the New
        /// Activity entry for business partner results.
        /// </summary>
        public const string FormType = "BOY_63_02";
        
        /// <summary>
        /// Prefix for the folder items. EventItem reacts to FolderPrefix + "_0" and "_1", and
        /// ResizeComponentsOnSearchForm looks up the folder frame rectangle under the bare prefix.
        /// </summary>
        private const string FolderPrefix = "BOY_63P";

        /// <summary>
        /// Marks results that come from a custom search. Its three characters are removed with
        /// Remove(0, 3) to get the custom search code, so an object type "CS-ABC" yields the code
        /// "ABC".
        /// </summary>
        public const string CustomSearchObjectType = "CS-";
        
        /// <summary>
        /// Set on the before pass of a grid right-click. EventMenu and the open/new helpers read
        /// its ObjectType and ObjectKey, so a menu pick only makes sense after EventRightClick has
        /// stored a result.
        /// </summary>
        private SearchResultLine _rightClickedSearchResult;

        /// <summary>
        /// Kept so universal functions can be launched from the link arrow of custom search
        /// results.
        /// </summary>
        private readonly AddonData _addonData;

        /// <summary>
        /// Usage counters: one per started search with a non-empty term, one per link-arrow press,
        /// and one per handled context menu pick. Because they are static, every SearchForm
        /// instance adds to the same totals.
        /// </summary>
        public static int FeedbackSearches;
        public static int FeedbackLinkButtonClicks;
        public static int FeedbackRightClicks;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Passes the add-on data to the base adapter and keeps a copy for universal functions. No
        /// right-click result exists until the first right-click on the grid.
        /// </summary>
        public SearchForm(AddonData addonData)
            : base(addonData)
        {
            _addonData = addonData;

            _rightClickedSearchResult = null;
        }

        #endregion

        #region Overrides of QuariFen

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // Base handling and the grid column-select suppression run for every form type, before
            // the FormType check filters events for this window.
            base.EventItem(pVal, eventForm);
            pVal.DisableGridColumnSelect(FormType, "BOY_5");

            if (pVal.FormTypeEx == FormType)
            {
                // Cancel pressed, before its action. A disabled Search button means a worker
                // thread is running, because EnableDisableData disabled it. In that case the
                // shared cancel flag is set and BubbleEvent is cleared so the window stays open.
                // When no search is running, the event bubbles and the form closes as usual.
                if (pVal.IsItemPressed("2", EventState.Before))
                {
                    if (eventForm.ButtonComboboxes[Buttons.Search].Enabled == false)
                    {
                        SearchController.SearchCanceled = true;
                        pVal.BubbleEvent = false;
                    }
                    return;
                }

                // Expand and Collapse open or fold every group of the result grid, which is
                // grouped at collapse level 1 after each search.
                if (pVal.IsItemPressed(Buttons.Expand))
                {
                    ExpandGridOn(eventForm);
                    return;
                }

                if (pVal.IsItemPressed(Buttons.Collapse))
                {
                    CollapseGridOn(eventForm);
                    return;
                }

                // A plain click on Search runs a normal search with the criteria currently on
                // screen and does not reload any saved options.
                if (pVal.IsItemPressed(Buttons.Search))
                {
                    ExecuteSearch(eventForm, SearchType.Normal, false);
                    return;
                }

                // Picking an entry from the Search button's drop-down runs that particular search,
                // and its saved options are loaded into the criteria first.
                if (pVal.IsComboSelect(Buttons.Search))
                {
                    var datasource = eventForm.UserDatasources[Userdatasource.SearchType];
                    string selectedValueAsString = datasource.ValueAsString;
                    SearchType searchType;
                    // A value prefixed with "999_" is a custom search. The four-character prefix
                    // is removed and the rest is stored as the custom search code, so "999_ABC"
                    // stores "ABC" and selects SearchType.Custom. Any other value must parse as an
                    // integer, which is cast to SearchType; a non-numeric value makes
                    // Convert.ToInt32 throw.
                    if (selectedValueAsString.StartsWith("999_"))
                    {
                        eventForm.UserDatasources[Userdatasource.CustomSearchCode].ValueAsString = selectedValueAsString.Remove(0, 4);
                        searchType = SearchType.Custom;
                    }
                    else
                    {
                        searchType = (SearchType)Convert.ToInt32(selectedValueAsString);    
                    }
                    ExecuteSearch(eventForm, searchType, true);


                    // Puts the drop-down's bound value back to the Normal entry once the chosen
                    // search has started, so the selection does not stay on that entry.
                    datasource.ValueAsString = Convert.ToInt32(SearchType.Normal).ToString();
                    return;
                }

                // Link arrow in the result grid. The grid row is mapped to its data table row,
                // because grouping makes the two differ. BubbleEvent is cleared so the default
                // link handling does not run and this handler opens the target itself.
                if (pVal.EventType == BoEventTypes.et_MATRIX_LINK_PRESSED)
                {
                    FeedbackLinkButtonClicks++;
                    var datatable = eventForm.DataTables[Datatable.Result.Uid];
                    int row = eventForm.Grids[Grid.Result].GetDataTableRowIndex(pVal.Row);
                    pVal.BubbleEvent = false;

                    var objectType = datatable.GetValueAsString(Datatable.Result.Columns.ObjectType, row);
                    var objectKey = datatable.GetValueAsString(Datatable.Result.Columns.Key, row);

                    // Custom search results have no standard object type. The key is handed over
                    // through Module.B1SearchLoopResultAsString, and the search's configured
                    // universal function runs if one is set. A failure only shows a status bar
                    // error, so the event handler does not throw.
                    if (objectType.StartsWith(CustomSearchObjectType))
                    {
                        Module.B1SearchLoopResultAsString = objectKey;

                        var searchCode = objectType.Remove(0, 3);
                        // The configuration is looked up by the code taken from the object type,
                        // so "CS-ABC" reads the configuration of "ABC".
                        var configuration = SearchCustomizationController.GetConfiguration(searchCode);
                        if (string.IsNullOrEmpty(configuration.UniversalFunction) == false)
                        {
                            try
                            {
                                Module.ActivateUniversalFunction(_addonData, pVal, eventForm, configuration.UniversalFunction);
                            }
                            catch (Exception goldenArrowException)
                            {
                                Notification.StatusbarError("Error executing universal funcion on golden arrow press: {0}",
                                                      goldenArrowException.Message);
                            }
                        }
                        return;
                    }
                    // Types 203 and 204 go to dedicated openers that choose between two menus
                    // depending on whether the document is still open. Every other type is opened
                    // through the form's universal link button, using its type and key.
                    switch (objectType)
                    {
                        case "203":
                            OpenSalesDownPayment(objectKey);
                            return;
                        case "204":
                            OpenPurchaseDownPayment(objectKey);
                            return;
                    }
                    eventForm.ActivateUniversalLinkButton(objectType, objectKey);
                    return;
                }

                // Saves the criteria currently on screen as the user's default. An
                // ApplicationException is logged and reported in a message box; any other
                // exception propagates to the caller.
                if (pVal.IsItemPressed(Buttons.SaveAsDefault))
                {
                    try
                    {
                        SearchOptions searchOptions = GetSearchOptions(eventForm);
                        SearchOptionsController.SaveAsDefault(searchOptions);
                        Notification.StatusbarSuccess(SboTranslation.OperationCompletedSuccessfully);
                    }
                    catch (System.ApplicationException applicationException)
                    {
                        Log.WriteDefaultLogEntry(applicationException.ToString(), LogEntryType.Error);
                        Notification.MessageBox(B1Search.LRF.Translation.CouldNotSaveCurrentSearchCriteriaAsDefault);
                    }
                    return;
                }

                // check if one of the folders have been pressed
                if (pVal.IsItemPressed(FolderPrefix + "_1", EventState.Before))
                {
                    // The "_1" folder shows pane 1 and the "_0" folder shows pane 2. Both react to
                    // the before event.
                    eventForm.PaneLevel = 1;
                    return;
                }
                if (pVal.IsItemPressed(FolderPrefix + "_0", EventState.Before))
                {
                    eventForm.PaneLevel = 2;
                    return;
                }

                // The layout is derived from the form's current width and height, so it is only
                // recomputed after a successful resize of a window that is visible and not
                // minimized.
                if (pVal.EventType == BoEventTypes.et_FORM_RESIZE && pVal.ActionSuccess && eventForm.Visible && eventForm.State != BoFormStateEnum.fs_Minimized)
                {
                    ResizeComponentsOnSearchForm(eventForm);
                }
            }
        }

        /// <summary>
        /// Handles the context menu entries that EventRightClick added, only on the before-action
        /// pass, and returns after the first match. Each case increments FeedbackRightClicks and
        /// works from _rightClickedSearchResult. Its key is either used directly or first resolved
        /// to a card code, item code or document number through the controllers.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            if (pVal.BeforeAction == false)
            {
                return;
            }

            switch (pVal.MenuUID)
            {
                // Entries offered for results of object type "33". Open Activity searches by the
                // key itself, while Open Business Partner first resolves the activity's card code.
                case "BOY_63_18":
                    FeedbackRightClicks++;
                    OpenCustomWindow("2563", true, "5", _rightClickedSearchResult.ObjectKey, "1");
                    return;

                case "BOY_63_17":
                    FeedbackRightClicks++;
                    OpenCustomWindow("2561", false, "5", BusinessPartnerController.GetCardCodeFromActivity(_rightClickedSearchResult.ObjectKey), "1");
                    return;

                // FormType doubles as the UID of the New Activity entry for business partner
                // results. It opens a new window with the key written into field "9" and no
                // secondary focus field.
                case FormType:
                    FeedbackRightClicks++;
                    NewCustomWindow("2563", "9", _rightClickedSearchResult.ObjectKey, null);
                    return;

                // The new-document entries all go through
                // NewDocumentWithProvidedRightClickCardCode, which opens the menu and writes the
                // right-clicked key into field "4". Only the menu UID differs from entry to entry.
                case "BOY_63_12":
                    FeedbackRightClicks++;
                    NewDocumentWithProvidedRightClickCardCode("2309");
                    return;

                case "BOY_63_05":
                    FeedbackRightClicks++;
                    NewDocumentWithProvidedRightClickCardCode("2308");
                    return;

                case "BOY_63_11":
                    FeedbackRightClicks++;
                    NewDocumentWithProvidedRightClickCardCode("2055");
                    return;

                case "BOY_63_04":
                    FeedbackRightClicks++;
                    NewDocumentWithProvidedRightClickCardCode("2053");
                    return;

                case "BOY_63_09":
                    FeedbackRightClicks++;
                    NewDocumentWithProvidedRightClickCardCode("2051");
                    return;

                case "BOY_63_10":
                    FeedbackRightClicks++;
                    NewDocumentWithProvidedRightClickCardCode("2306");
                    return;

                // New Incoming Payment and New Outgoing Payment write the key into field "5" and
                // pass field "32" as the item to focus briefly after filling.
                case "BOY_63_14":
                    FeedbackRightClicks++;
                    NewCustomWindow("2817", "5", _rightClickedSearchResult.ObjectKey, "32");
                    return;

                case "BOY_63_13":
                    FeedbackRightClicks++;
                    NewCustomWindow("2818", "5", _rightClickedSearchResult.ObjectKey, "32");
                    return;

                case "BOY_63_08":
                    FeedbackRightClicks++;
                    NewDocumentWithProvidedRightClickCardCode("2305");
                    return;

                case "BOY_63_33":
                    FeedbackRightClicks++;
                    NewDocumentWithProvidedRightClickCardCode("39698");
                    return;

                // New Sales Opportunity and New Service Call also prefill through NewCustomWindow,
                // each with its own target field and focus field.
                case "BOY_63_15":
                    FeedbackRightClicks++;
                    NewCustomWindow("2566", "9", _rightClickedSearchResult.ObjectKey, "11");
                    return;

                case "BOY_63_07":
                    FeedbackRightClicks++;
                    NewDocumentWithProvidedRightClickCardCode("2050");
                    return;

                case "BOY_63_06":
                    FeedbackRightClicks++;
                    NewDocumentWithProvidedRightClickCardCode("2049");
                    return;

                case "BOY_63_03":
                    FeedbackRightClicks++;
                    NewCustomWindow("3587", "14", _rightClickedSearchResult.ObjectKey, "79");
                    return;

                case "BOY_63_16":
                    FeedbackRightClicks++;
                    OpenCustomWindow("2561", false, "5", _rightClickedSearchResult.ObjectKey, "1");
                    return;

                // Open Business Partner and Open Document for document results work out their
                // target from the result's own object type; see OpenBusinessPartnerForm and
                // OpenDocument.
                case "BOY_63_32":
                    FeedbackRightClicks++;
                    OpenBusinessPartnerForm();
                    return;

                case "BOY_63_31":
                    FeedbackRightClicks++;
                    OpenDocument();
                    return;

                case "BOY_63_30":
                    FeedbackRightClicks++;
                    OpenCustomWindow("3590", false, "33", _rightClickedSearchResult.ObjectKey, "2");
                    return;

                // The payment, production, sales opportunity and service call entries resolve a
                // related key first. The business partner entries use a card code, the payment and
                // production entries a document number, and the production Open Item entry an item
                // code.
                case "BOY_63_23":
                    FeedbackRightClicks++;
                    OpenCustomWindow("2561", false, "5", BusinessPartnerController.GetCardCodeFromIncomingPayment(_rightClickedSearchResult.ObjectKey), "1");
                    return;
                case "BOY_63_22":
                    FeedbackRightClicks++;
                    OpenCustomWindow("2817", true, "3", DocumentController.GetDocNumFromIncomingPayment(_rightClickedSearchResult.ObjectKey), "1");
                    return;

                case "BOY_63_19":
                    FeedbackRightClicks++;
                    OpenCustomWindow("3073", false, "5", _rightClickedSearchResult.ObjectKey, "1");
                    return;

                case "BOY_63_25":
                    FeedbackRightClicks++;
                    OpenCustomWindow("2561", false, "5", BusinessPartnerController.GetCardCodeFromOutgoingPayment(_rightClickedSearchResult.ObjectKey), "1");
                    return;

                case "BOY_63_24":
                    FeedbackRightClicks++;
                    OpenCustomWindow("2818", true, "3", DocumentController.GetDocNumFromOutgoingPayment(_rightClickedSearchResult.ObjectKey), "1");
                    return;

                case "BOY_63_27":
                    FeedbackRightClicks++;
                    OpenCustomWindow("3073", false, "5", ItemController.GetItemCodeFromProduction(_rightClickedSearchResult.ObjectKey), "1");
                    return;
                case "BOY_63_26":
                    FeedbackRightClicks++;
                    OpenCustomWindow("4369", true, "18", DocumentController.GetDocNumFromProduction(_rightClickedSearchResult.ObjectKey), "1");
                    return;

                case "BOY_63_21":
                    FeedbackRightClicks++;
                    OpenCustomWindow("2561", false, "5", BusinessPartnerController.GetCardCodeFromSalesOpportunity(_rightClickedSearchResult.ObjectKey), "1");
                    return;
                case "BOY_63_20":
                    FeedbackRightClicks++;
                    OpenCustomWindow("2566", true, "74", _rightClickedSearchResult.ObjectKey, "1");
                    return;

                case "BOY_63_29":
                    FeedbackRightClicks++;
                    OpenCustomWindow("2561", false, "5", BusinessPartnerController.GetCardCodeFromServiceCall(_rightClickedSearchResult.ObjectKey), "1");
                    return;
                case "BOY_63_28":
                    FeedbackRightClicks++;
                    OpenCustomWindow("3587", true, "12", _rightClickedSearchResult.ObjectKey, "9");
                    return;
            }
        }

        /// <summary>
        /// Opens the right-clicked document by its document number. Types 204 and 203 use their own
        /// lookups and fixed menus. Any other type is converted to BoObjectTypes to find its menu,
        /// so the type string must be numeric or Convert.ToInt32 throws.
        /// </summary>
        private void OpenDocument()
        {
            string docNum;
            string menuUid;
            switch (_rightClickedSearchResult.ObjectType)
            {
                case "204":
                    docNum = DocumentController.GetDocNumFromPurchaseDownPayment(_rightClickedSearchResult.ObjectKey);
                    menuUid = "2330";
                    break;
                case "203":
                    docNum = DocumentController.GetDocNumFromSalesDownPayment(_rightClickedSearchResult.ObjectKey);
                    menuUid = "2079";
                    break;
                default:
                    docNum = DocumentController.GetDocNumFromDocument(_rightClickedSearchResult.ObjectType, _rightClickedSearchResult.ObjectKey);
                    menuUid = B1MenuItem.GetMenuUidFromObjectType((BoObjectTypes)Convert.ToInt32(_rightClickedSearchResult.ObjectType));
                    break;
            }
            OpenCustomWindow(menuUid, true, "8", docNum, "1");
        }

        /// <summary>
        /// Finds the card code of the right-clicked document, using separate lookups for types 204
        /// and 203, and opens window "2561" searching field "5" for that code.
        /// </summary>
        private void OpenBusinessPartnerForm()
        {
            string cardCode;
            switch (_rightClickedSearchResult.ObjectType)
            {
                case "204":
                    cardCode = BusinessPartnerController.GetCardCodeFromPurchaseDownPayment(_rightClickedSearchResult.ObjectKey);
                    break;
                case "203":
                    cardCode = BusinessPartnerController.GetCardCodeFromSalesDownPayment(_rightClickedSearchResult.ObjectKey);
                    break;
                default:
                    cardCode = DocumentController.GetCardCodeFromDocument(_rightClickedSearchResult.ObjectType, _rightClickedSearchResult.ObjectKey);
                    break;
            }
            OpenCustomWindow("2561", false, "5", cardCode, "1");
        }

        /// <summary>
        /// Opens the window behind menuUid and searches it for objectKey. It expects the menu to
        /// leave the new window as the active form. It optionally switches that window to find
        /// mode, writes the key into objectKeyTarget and presses findButtonUid.
        /// </summary>
        private static void OpenCustomWindow(string menuUid, bool needSwitchToFind, string objectKeyTarget, string objectKey, string findButtonUid)
        {
            B1MenuItem.ActivateMenuItem(menuUid);
            var form = B1Form.ActiveForm;
            // The mode switch comes before the key is written, so the key is entered as a find
            // criterion.
            if (needSwitchToFind)
            {
                form.Mode = BoFormMode.fm_FIND_MODE;
            }
            form.EditTexts[objectKeyTarget].ValueAsString = objectKey;
            form.Buttons[findButtonUid].Click();
        }

        /// <summary>
        /// Opens a new window through menuUid and prefills objectKeyTargetUid with objectKey. The
        /// item that was active when the window opened is captured first and restored at the end.
        /// </summary>
        private static void NewCustomWindow(string menuUid, string objectKeyTargetUid, string objectKey, string secondaryField)
        {
            B1MenuItem.ActivateMenuItem(menuUid);
            var form = B1Form.ActiveForm;
            var activeItemName = form.ActiveItem;
            form.EditTexts[objectKeyTargetUid].ValueAsString = objectKey;
            
            // When a secondaryField is given, focus passes through it before being restored, so
            // focus leaves the prefilled field and then comes back.
            if (secondaryField != null)
            {
                form.ActiveItem = secondaryField;
            }
            form.ActiveItem = activeItemName;
        }

        /// <summary>
        /// The isOpen flag returned by the lookup chooses the menu: "2071" when the down payment is
        /// open, "2079" otherwise. The window is then switched to find mode, the number goes into
        /// field "8" as an integer, and button "1" is pressed.
        /// </summary>
        private static void OpenSalesDownPayment(string objectKey)
        {
            bool isOpen;
            int docNum = DocumentController.GetDocNumFromSalesDownPayment(objectKey, out isOpen);
            B1MenuItem.ActivateMenuItem(isOpen ? "2071" : "2079");
            B1Form form = B1Form.ActiveForm;
            form.SwitchToFind();
            form.EditTexts["8"].ValueAsInteger = docNum;
            form.Buttons["1"].Click();
        }

        /// <summary>
        /// Same steps as OpenSalesDownPayment, using the purchase menus "2317" for open documents
        /// and "2330" otherwise.
        /// </summary>
        private static void OpenPurchaseDownPayment(string objectKey)
        {
            bool isOpen;
            int docNum = DocumentController.GetDocNumFromPurchaseDownPayment(objectKey, out isOpen);
            B1MenuItem.ActivateMenuItem(isOpen ? "2317" : "2330");
            B1Form form = B1Form.ActiveForm;
            form.SwitchToFind();
            form.EditTexts["8"].ValueAsInteger = docNum;
            form.Buttons["1"].Click();
        }

        #endregion

        #region Methods

        // Designer
        private static B1Form DesignForm()
        {
            // Reuses the form stored as XML when GetFromXml finds one. Only when it returns null
            // is the layout built item by item and saved with SaveToXML, so later opens skip this
            // block. Custom search checkboxes are not created here; FillWithValuesFrom adds them.
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form("B1 Search", FormType, BoFormBorderStyle.fbs_Fixed, 500, 500, false);

                // Captions for the two folders that Folders.AddRange creates further down.
                TabNames folderNames = new TabNames { SboTranslation.Advanced, SboTranslation.General };

                form.AddUniversalLinkButton();

                // User datasources
                form.UserDatasources.Add(Userdatasource.Search, BoDataType.dt_LONG_TEXT);
                form.UserDatasources.Add(Userdatasource.CustomSearchCode, BoDataType.dt_LONG_TEXT);
                form.UserDatasources.Add(Userdatasource.SearchType, BoDataType.dt_LONG_TEXT);
                // Flag that records whether FillWithValuesFrom has already created the custom
                // search datasources and checkboxes, so refilling the criteria does not add them
                // twice.
                form.UserDatasources.Add(Userdatasource.HasLoadedCustomSearches, BoDataType.dt_SHORT_TEXT, 1);


                // Main pane
                B1StaticText searchLabel = form.StaticTexts.AddToPane(1, StaticText.Search, SboTranslation.Search, 60);
                B1EditText searchValue = form.EditTexts.AddToPane(1, EditText.Search, SboTranslation.Search, Userdatasource.Search);
                B1StaticText tipLabel = form.StaticTexts.AddToPane(1, StaticText.Tip, Translation.TipRightClickResultsForMoreOptions, 200);
                tipLabel.ForeColorEx = Color.Maroon;
                
                // Advanced pane
                form.UserDatasources.Add(Userdatasource.AlsoSearchClosedData, BoDataType.dt_SHORT_TEXT, 1);
                // Every checkbox datasource is a one-character short text that is read and written
                // as a boolean through ValueAsBoolean.
                B1CheckBox alsoSearchClosedData = form.CheckBoxes.AddToPane(1, Checkbox.AlsoSearchClosedData, Translation.AlsoClosedData, Userdatasource.AlsoSearchClosedData, 110);

                form.UserDatasources.Add(Userdatasource.OnlySearchMyData, BoDataType.dt_SHORT_TEXT, 1);
                B1CheckBox onlySearchMyData = form.CheckBoxes.AddToPane(1, Checkbox.OnlySearchMyData, Translation.OnlySearchMyData, Userdatasource.OnlySearchMyData, 125);

                var dateFromLbl = form.StaticTexts.AddToPane(1, StaticText.DateFrom, SboTranslation.From, 45);
                var dateToLbl = form.StaticTexts.AddToPane(1, StaticText.DateTo, SboTranslation.To, 45);

                form.UserDatasources.Add(Userdatasource.DateFrom, BoDataType.dt_DATE);
                form.UserDatasources.Add(Userdatasource.DateTo, BoDataType.dt_DATE);
                var dateFrom = form.EditTexts.AddToPane(1, EditText.DateFrom, SboTranslation.From, Userdatasource.DateFrom, 60);
                var dateTo = form.EditTexts.AddToPane(1, EditText.DateTo, SboTranslation.To, Userdatasource.DateTo, 60);
                // The date labels and fields get FromPane 999. They are positioned at the end of
                // this block, right-aligned with the search field.
                dateFromLbl.FromPane = 999;
                dateToLbl.FromPane = 999;
                dateFrom.FromPane = 999;
                dateTo.FromPane = 999;


                // Result table. Type and Result are shown in the grid. ObjectType and Key are
                // hidden columns that are read back on link presses and right-clicks to decide
                // what to open and with which key.
                var resultDataTable = form.DataTables.Add(Datatable.Result.Uid);
                resultDataTable.Columns.Add(Datatable.Result.Columns.Type, BoFieldsType.ft_AlphaNumeric, 100);
                resultDataTable.Columns.Add(Datatable.Result.Columns.Result, BoFieldsType.ft_Text, -1);
                resultDataTable.Columns.Add(Datatable.Result.Columns.ObjectType, BoFieldsType.ft_AlphaNumeric, 20);
                resultDataTable.Columns.Add(Datatable.Result.Columns.Key, BoFieldsType.ft_Text, 254);

                // A read-only grid bound to the result table. Type comes first, and the worker's
                // CollapseLevel 1 groups the rows by that column.
                var grid = form.Grids.Add(Grid.Result, resultDataTable, 0, 0, BoMatrixSelect.ms_Auto);
                grid.Enabled = false;
                grid.Panelevel(1);
                grid.Columns[Datatable.Result.Columns.Key].Visible = false;
                grid.Columns[Datatable.Result.Columns.ObjectType].Visible = false;

                // Collapse and Expand live on pane 1 next to the grid and are placed under its
                // bottom-right corner after the resize.
                B1Button collapse = form.Buttons.Add(Buttons.Collapse, SboTranslation.Collapse);
                collapse.Panelevel(1);
                B1Button expand = form.Buttons.Add(Buttons.Expand, SboTranslation.Expand);
                expand.Panelevel(1);
                form.Buttons.AddBottomRight(Buttons.SaveAsDefault, Translation.SaveAsDefaultSearch, 250);


                // Extra panes
                form.UserDatasources.Add(Userdatasource.BusinessPartners, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasource.Activities, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasource.ApDocuments, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasource.ArDocuments, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasource.ApDocumentLines, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasource.ArDocumentLines, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasource.Employees, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasource.IncomingPayments, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasource.Items, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasource.OutgoingPayments, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasource.Production, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasource.SalesOpportunities, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasource.ServiceCalls, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasource.ServiceContract, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasource.CustomerEquipmentCard, BoDataType.dt_SHORT_TEXT, 1);


                // Checkbox UIDs match the Checkbox constants that EnableDisableData and
                // FillWithValuesFrom use to find them. The business partners box uses FormType,
                // whose value is Checkbox.BusinessPartners.
                B1CheckBox businessPartners = form.CheckBoxes.AddToPane(2, FormType, SboTranslation.BusinessPartners, Userdatasource.BusinessPartners);
                var normalSearches = new List<B1CheckBox>
                                         {
                                             businessPartners,
                                             form.CheckBoxes.AddToPane(2, "BOY_63_03", SboTranslation.Items, Userdatasource.Items),
                                             form.CheckBoxes.AddToPane(2, "BOY_63_10", SboTranslation.Activities, Userdatasource.Activities),
                                             form.CheckBoxes.AddToPane(2, "BOY_63_08", SboTranslation.SalesOpportunities, Userdatasource.SalesOpportunities),
                                             form.CheckBoxes.AddToPane(2, "BOY_63_06", SboTranslation.ArDocuments, Userdatasource.ArDocuments),
                                             form.CheckBoxes.AddToPane(2, "BOY_63_37", Translation.ArDocumentLines, Userdatasource.ArDocumentLines),
                                             form.CheckBoxes.AddToPane(2, "BOY_63_07", SboTranslation.ApDocuments, Userdatasource.ApDocuments),
                                             form.CheckBoxes.AddToPane(2, "BOY_63_38", Translation.ApDocumentLines, Userdatasource.ApDocumentLines),
                                             form.CheckBoxes.AddToPane(2, "BOY_63_05", SboTranslation.Production, Userdatasource.Production),
                                             form.CheckBoxes.AddToPane(2, "BOY_63_11", SboTranslation.IncomingPayments, Userdatasource.IncomingPayments),
                                             form.CheckBoxes.AddToPane(2, "BOY_63_12", SboTranslation.OutgoingPayments, Userdatasource.OutgoingPayments),
                                             form.CheckBoxes.AddToPane(2, "BOY_63_09", SboTranslation.ServiceCalls, Userdatasource.ServiceCalls),
                                             form.CheckBoxes.AddToPane(2, "BOY_63_42", SboTranslation.ServiceContract, Userdatasource.ServiceContract),
                                             form.CheckBoxes.AddToPane(2, "BOY_63_43", SboTranslation.CustomerEquipmentCard, Userdatasource.CustomerEquipmentCard),
                                             form.CheckBoxes.AddToPane(2, "BOY_63_04", SboTranslation.Employees, Userdatasource.Employees),
                                         };

                // Each built-in checkbox starts 150 wide and parked at (-50, -50).
                // FillWithValuesFrom later stacks only the ones that GetDefaultSearches lists, so
                // any others stay outside the visible area.
                foreach (var searchCheckbox in normalSearches)
                {
                    searchCheckbox.Width = 150;
                    searchCheckbox.Move(-50, -50);
                }

                // Criteria
                B1StaticText criteria = form.StaticTexts.AddToPane(2, StaticText.SearchCriteria, Translation.SearchCriteria);
                criteria.TextStyle = BoTextStyle.ts_UNDERLINE;

                // Position elements on folders
                form.ButtonComboboxes.AddOk(Buttons.Search, true, Userdatasource.SearchType);
                form.Buttons.AddCancel();
                // Creates the two folders, whose items EventItem and ResizeComponentsOnSearchForm
                // look up by FolderPrefix.
                form.Folders.AddRange(FolderPrefix, folderNames, 400, 0, 5, 5);

                // Chained placement: the label comes first and the search field to its right. The
                // two option checkboxes sit below the label, and the grid sits below them.
                searchLabel.Move(15, 35);
                searchValue.PlaceRightTo(searchLabel);
                searchLabel.LinkTo(searchValue);

                onlySearchMyData.PlaceBelow(searchLabel, 5);
                alsoSearchClosedData.PlaceRightTo(onlySearchMyData);

                grid.PlaceBelow(onlySearchMyData, 5);

                // The tip is placed 17 above the Search button and shifted 10 to the right.
                tipLabel.PlaceAboveEx(Buttons.Search, 17);
                tipLabel.Move(10, 0);
                criteria.Move(15, 35);

                // Finished smoothing the user interface
                ResizeComponentsOnSearchForm(form);

                // Collapse is placed under the grid's bottom-right corner, so this step must
                // follow the resize that sets the grid's size. With a grid at left 10, width 460,
                // top 60 and height 330, and a button width of 65, Collapse lands at (400, 395),
                // and Expand sits to its left.
                collapse.Move((grid.Left + grid.Width) - collapse.Width - 5, grid.Top + grid.Height + 5);
                expand.PlaceLeftTo(collapse);
                
                // The date-to field is right-aligned with the search field's right edge on the
                // checkbox row. The date-to label, date-from field and date-from label are chained
                // leftwards from it.
                dateTo.Move(searchValue.Left + searchValue.Width - dateTo.Width, alsoSearchClosedData.Top);
                dateToLbl.PlaceLeftTo(dateTo);
                dateFrom.PlaceLeftTo(dateToLbl);
                dateFromLbl.PlaceLeftTo(dateFrom);
                dateFromLbl.LinkTo(dateFrom);
                dateToLbl.LinkTo(dateTo);

                form.AddSupportForHebrewLanguage();
                // The layout is saved as XML only once it is complete, so the next GetFromXml
                // returns the finished form.
                form.SaveToXML();
            }
            return form;
        }

        /// <summary>
        /// Gets or builds the form, fills the Search drop-down, sets the search type to Normal and
        /// stores code as the custom search code. Then, under Freeze, it lays out the grid, selects
        /// pane 1, writes searchString and runs ExecuteSearch with saved options loaded. UnFreeze
        /// sits in finally so a failing search does not leave the window frozen.
        /// </summary>
        public static void OpenForm(string searchString, SearchType searchType, string code)
        {
            B1Form form = DesignForm();
            form.ButtonComboboxes[Buttons.Search].ExpandType = BoExpandType.et_ValueDescription;
            form.ButtonComboboxes[Buttons.Search].SetValidValues(SearchOptionsController.GetSingleSearchValidValues());
            // The type is stored as integer text, the same format EventItem parses back from the
            // drop-down.
            form.UserDatasources[Userdatasource.SearchType].ValueAsString = Convert.ToInt32(SearchType.Normal).ToString();
            form.UserDatasources[Userdatasource.CustomSearchCode].ValueAsString = code;
            
            try
            {
                form.Freeze();
                ResizeComponentsOnSearchForm(form);
                
                var grid = form.Grids[Grid.Result];
                // The Result column is linked to object type "1" so the grid shows link arrows.
                // Their presses arrive as et_MATRIX_LINK_PRESSED and are routed by the row's
                // hidden ObjectType, not by this linked type.
                grid.Columns[Datatable.Result.Columns.Type].Title = SboTranslation.Type;
                grid.Columns[Datatable.Result.Columns.Result].Title = string.Empty;
                grid.EditTextColumns[Datatable.Result.Columns.Result].LinkedObjectType = "1"; 
                
                
                // Clicking folder "_1" selects pane 1 before the search runs.
                form.Folders[string.Format("{0}_{1}", FolderPrefix, 1)].Click();
                
                grid.AutoResizeColumns();
                form.UserDatasources[Userdatasource.Search].ValueAsString = searchString;
                ExecuteSearch(form, searchType, true);
            }
            finally
            {
                form.UnFreeze();
            }

            // We need to set focus on the search word edittext because sometimes the search will not be executed. If we don't do this in this method,
            // then the form will focus on the search button even if it cannot be pressed.
            form.EditTexts[EditText.Search].Focus();
        }

        private struct PaneLevel
        {
            public const int Main = 1;
            public const int Advanced = 2;
        }

        /// <summary>
        /// Runs one search from the form's current state. Web search types hand the term to
        /// WebSearchController and stop there. Otherwise, when fillWithValues is set, the criteria
        /// are first overwritten with saved options. Pane 1 is then brought up, and a worker thread
        /// starts only for a non-empty term.
        /// </summary>
        private static void ExecuteSearch(B1Form eventForm, SearchType searchType, bool fillWithValues)
        {
            // The term goes through StringHelper.PrepareAsSqlValue first, and the web search
            // receives this same prepared string.
            string searchString = StringHelper.PrepareAsSqlValue(eventForm.EditTexts[EditText.Search].GetDataSourceValueAsString());
            if (WebSearchController.IsWebSearch(searchType))
            {
                WebSearchController.DoWebSearch(searchType, searchString);
                return;
            }

            // The custom search code is read only for SearchType.Custom. Other types pass an empty
            // code to GetSingleSearchOption.
            var customSearchCode = string.Empty;
            if (searchType == SearchType.Custom)
            {
                customSearchCode = eventForm.UserDatasources[Userdatasource.CustomSearchCode].ValueAsString;
            }

            // Normal loads the user's default options; any other type loads the saved options for
            // that type or custom code.
            if (fillWithValues)
            {
                FillWithValuesFrom(eventForm, searchType == SearchType.Normal ? SearchOptionsController.GetUserDefault() : SearchOptionsController.GetSingleSearchOption(searchType, customSearchCode));
            }
            
            if (eventForm.PaneLevel != 1)
            {
                eventForm.Folders[string.Format("{0}_{1}", FolderPrefix, 1)].Click();
            }

            // An empty term starts nothing and is not counted. The options are read from the form
            // here, on the calling thread, and handed to the worker, so the thread does not read
            // the criteria itself.
            if (string.IsNullOrEmpty(searchString) == false)
            {
                FeedbackSearches++;
                /* Kicking off thead, so the searchwindow is not frozen. */
                WorkerClass workerClass = new WorkerClass(eventForm, GetSearchOptions(eventForm), searchString);
                var searchThread = new Thread(workerClass.Search);
                searchThread.Start();
            }
        }

        /// <summary>
        /// Carries one search to a background thread. The options and term are fixed at
        /// construction. The form is kept both as an object and as a UID, so the thread can check
        /// that the window is still open before touching it.
        /// </summary>
        private class WorkerClass
        {
            private readonly string _formUid;
            private readonly B1Form _eventForm;
            private readonly SearchOptions _searchOptions; 
            private readonly string _searchTerm;

            public WorkerClass(B1Form eventForm, SearchOptions searchOptions, string searchTerm)
            {
                _eventForm = eventForm;
                _formUid = eventForm.UniqueID;
                _eventForm = eventForm;
                _searchOptions = searchOptions; 
                _searchTerm = searchTerm;
            }

            /// <summary>
            /// Disables the criteria, runs the search, and writes results only if the window is
            /// still open and no cancel was requested; otherwise it clears the status bar and warns
            /// when the search was cancelled. The outer finally resets SearchCanceled and
            /// re-enables the controls, so a cancel or an error affects only this search. SQL
            /// errors open SqlErrorForm, and other errors show a message box.
            /// </summary>
            public void Search()
            {
                try
                {
                    try
                    {
                        EnableDisableData(false);
                        var searchController = new SearchController(_searchOptions, _searchTerm);
                        // Progress messages that the controller raises during DoSearch appear on
                        // the status bar through DisplayNotification.
                        searchController.Notify += DisplayNotification;
                        IEnumerable<SearchResultLine> searchResult = searchController.DoSearch();
                        // SearchCanceled is checked after DoSearch returns, so a cancelled search
                        // still finishes its query but its results are not shown.
                        if (B1Form.IsFormOpen(_formUid, false) && SearchController.SearchCanceled == false)
                        {
                            try
                            {
                                _eventForm.Freeze();

                                var grid = _eventForm.Grids[Grid.Result];
                                var datatable = grid.DataTable;
                                // Grouping is switched off before the rows are replaced and set
                                // back to level 1 afterwards, which groups the rows by the Type
                                // column.
                                grid.CollapseLevel = 0;
                                datatable.Rows.Clear();

                                /* Runs through all the results returned in the searchResult and 
                                adds them to the datatable, which is the result datatable.*/
                                datatable.Rows.Add(searchResult.Count());
                                // All rows are added in one call and then filled by index. For
                                // example, three results give rows 0, 1 and 2, each receiving key,
                                // object type, result text and type text.
                                var rowIndex = 0;
                                foreach (var finding in searchResult)
                                {
                                    datatable.SetValue(Datatable.Result.Columns.Key, rowIndex, finding.ObjectKey);
                                    datatable.SetValue(Datatable.Result.Columns.ObjectType, rowIndex, finding.ObjectType);
                                    datatable.SetValue(Datatable.Result.Columns.Result, rowIndex, finding.ResultString);
                                    datatable.SetValue(Datatable.Result.Columns.Type, rowIndex, finding.TypeString);

                                    rowIndex++;
                                }

                                // After filling, the status bar is cleared, the groups are
                                // expanded and the form is unfrozen, and only then is the success
                                // message shown.
                                Notification.StatusbarClear();
                                grid.CollapseLevel = 1;
                                grid.AutoResizeColumns();
                                ExpandGridOn(_eventForm);

                                _eventForm.UnFreeze();
                                Notification.StatusbarSuccess(Translation.ExecutingSearch + " " + Translation.OkBoxed);
                            }
                            catch (Exception displayDataException)
                            {
                                Log.WriteDefaultLogEntry(String.Format("Error displaying B1 Search data: {0}", displayDataException));
                                Notification.MessageBox(Translation.ErrorDisplayingSearchResult);
                            }
                        }
                        else
                        {
                            // Reached when the window was closed or the search was cancelled. The
                            // status bar is cleared either way, and a warning appears only for a
                            // cancel.
                            Notification.StatusbarClear();
                            if (SearchController.SearchCanceled)
                            {
                                Notification.StatusbarWarning(Translation.SearchCanceled);
                            }
                        }
                    }
                    catch (SqlErrorException sqlErrorException)
                    {
                        SqlErrorForm.OpenForm(sqlErrorException);
                    }
                    catch (Exception unexpectedDisplayException)
                    {
                        Notification.MessageBox(string.Format("Error executing search: {0}", unexpectedDisplayException.Message));
                    }
                }
                finally
                {
                    // Runs whether the search succeeded, failed or was cancelled, so the next
                    // search starts uncancelled and with its controls usable.
                    SearchController.SearchCanceled = false;
                    EnableDisableData(true);
                }
            }
            
            /// <summary>
            /// Toggles every criteria control and button while a search runs. The disabled Search
            /// button is also what EventItem checks to treat a cancel press as cancelling the
            /// search. Nothing happens if the window has been closed.
            /// </summary>
            private void EnableDisableData(bool enabled)
            {
                if (B1Form.IsFormOpen(_formUid, false))
                {
                    // Enable edittext
                    _eventForm.EditTexts[EditText.DateFrom].Enabled = enabled;
                    _eventForm.EditTexts[EditText.DateTo].Enabled = enabled;
                    
                    // Enable checkboxes
                    _eventForm.CheckBoxes[Checkbox.Activities].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.AlsoSearchClosedData].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.ApDocumentLines].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.ApDocuments].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.ArDocuments].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.ArDocumentLines].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.BusinessPartners].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.Employees].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.IncomingPayments].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.Items].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.OnlySearchMyData].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.OutgoingPayments].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.Production].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.SalesOpportunities].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.ServiceCalls].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.ServiceContract].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.CustomerEquipmentCard].Enabled = enabled;

                    // Enable Buttons
                    _eventForm.Buttons[Buttons.Collapse].Enabled = enabled;
                    _eventForm.Buttons[Buttons.Expand].Enabled = enabled;
                    _eventForm.Buttons[Buttons.SaveAsDefault].Enabled = enabled;
                    _eventForm.Buttons[Buttons.Search].Enabled = enabled;

                    // Custom search checkboxes are found by the "C" + code UID that
                    // FillWithValuesFrom gives them, so code "ABC" toggles checkbox "CABC".
                    foreach (var customSearch in SearchOptionsController.GetCustomSearches())
                    {
                        _eventForm.CheckBoxes[string.Format("C{0}", customSearch.Code)].Enabled = enabled;
                    }

                }
            }
         
            /// <summary>
            /// The display notification.
            /// </summary>
            /// <param name="sender">
            /// The sender.
            /// </param>
            /// <param name="e">
            /// The e.
            /// </param>
            /// <exception cref="ArgumentOutOfRangeException">
            /// </exception>
            private static void DisplayNotification(object sender, NotificationEventArgs e)
            {
                // Maps each notification type to the matching status bar call. An unknown type
                // throws on the thread that raised the event; during DoSearch that is the worker
                // thread, and Search catches it and shows it in a message box.
                switch (e.Type)
                {
                    case NotificationType.Success:
                        Notification.StatusbarSuccess(e.Message);
                        break;
                    case NotificationType.Warning:
                        Notification.StatusbarWarning(e.Message);
                        break;
                    case NotificationType.Error:
                        Notification.StatusbarError(e.Message);
                        break;
                    case NotificationType.Clear:
                        Notification.StatusbarClear();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        private static void CollapseGridOn(B1Form searchForm)
        {
            searchForm.Grids[Grid.Result].Rows.CollapseAll();
        }

        /// <summary>
        /// Opens every group; Search calls it after each search so the results are visible
        /// immediately.
        /// </summary>
        private static void ExpandGridOn(B1Form searchForm)
        {
            searchForm.Grids[Grid.Result].Rows.ExpandAll();
        }

        /// <summary>
        /// Derives the sizes from the form. The search field is form width - 120 wide at left 80,
        /// the grid is width - 40 by height - 170, and the folder frame is width - 25 by height -
        /// 90. A 500 x 500 form gives a 380-wide field, a 460 x 330 grid and a 475 x 410 frame, and
        /// the column widths are recomputed after the grid is resized.
        /// </summary>
        private static void ResizeComponentsOnSearchForm(B1Form searchForm)
        {
            searchForm.Freeze();
            searchForm.StaticTexts[StaticText.Search].Left = 15;
            var searchEditText = searchForm.EditTexts[EditText.Search];
            searchEditText.Width = searchForm.Width - 120;
            searchEditText.Left = 80;

            var resultGrid = searchForm.Grids[Grid.Result];
            resultGrid.Width = searchForm.Width - 40;
            resultGrid.Height = searchForm.Height - 170;
            resultGrid.AutoResizeColumns();

            var folder = searchForm.Rectangles[FolderPrefix];
            folder.Left = 5;
            folder.Width = searchForm.Width - 25;
            folder.Height = searchForm.Height - 90;

            searchForm.UnFreeze();
        }

        /// <summary>
        /// Opens a new document through menuUid and writes the right-clicked key into field "4".
        /// The menu entries that call this are only added for business partner results. Focus moves
        /// to field "4" before the value is written, then to item "54", then back to the item that
        /// was active at opening, so the field is left after it is filled.
        /// </summary>
        private void NewDocumentWithProvidedRightClickCardCode(string menuUid)
        {
            B1MenuItem.ActivateMenuItem(menuUid);
            var form = B1Form.ActiveForm;
            var activeItemName = form.ActiveItem;
            form.EditTexts["4"].Focus();
            form.EditTexts["4"].ValueAsString = _rightClickedSearchResult.ObjectKey;
            form.ActiveItem = "54";
            form.ActiveItem = activeItemName;
        }

        /// <summary>
        /// Runs on both passes of a right-click. The before pass stores the clicked result and adds
        /// context menu entries, and the after pass runs the same switch to remove those entries
        /// again.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);
            int rowIndex = -1;
            if (eventForm.TypeEx == FormType && pVal.ItemUid == Grid.Result)
            {
                try
                {
                    // A row whose index cannot be resolved throws COMException. It is swallowed
                    // and rowIndex stays -1, so no result is stored and no entries are added.
                    rowIndex = eventForm.Grids[Grid.Result].GetDataTableRowIndex(pVal.Row);
                }
                catch (COMException) { }
                if (rowIndex != -1)
                {
                    var datatable = eventForm.DataTables[Datatable.Result.Uid];
                    string objectType = datatable.GetValueAsString(Datatable.Result.Columns.ObjectType, rowIndex);
                    string objectKey = datatable.GetValueAsString(Datatable.Result.Columns.Key, rowIndex);
                    // The result is captured only on the before pass, which is the pass EventMenu
                    // acts on; the after pass leaves it in place.
                    if (pVal.BeforeAction)
                    {
                        _rightClickedSearchResult = new SearchResultLine(null, null, objectType, objectKey);
                    }
                    // The entries depend on the clicked row's hidden object type; types not listed
                    // here get no entries.
                    switch (objectType)
                    {
                        case "33":
                            AddOrRemoveRightClickMenuItem("BOY_63_18", SboTranslation.Open + " " + SboTranslation.Activity, pVal.BeforeAction);
                            AddOrRemoveRightClickMenuItem("BOY_63_17", SboTranslation.Open + " " + SboTranslation.BusinessPartner, pVal.BeforeAction);
                            break;
                        case "2":
                            AddOrRemoveRightClickMenuItem("BOY_63_16", SboTranslation.Open + " " + SboTranslation.BusinessPartner, pVal.BeforeAction);
                            AddOrRemoveRightClickMenuItem(FormType, SboTranslation.New + " " + SboTranslation.Activity, pVal.BeforeAction);

                            // Business partner results get sales entries unless IsSupplier is
                            // true, customer entries when IsCustomer is true, and purchase entries
                            // when IsSupplier is true. The purchase quotation entry also needs
                            // SboVersion support.
                            if (BusinessPartnerController.IsSupplier(objectKey) == false)
                            {
                                AddOrRemoveRightClickMenuItem("BOY_63_15", SboTranslation.New + " " + SboTranslation.SalesOpportunity, pVal.BeforeAction);
                                AddOrRemoveRightClickMenuItem("BOY_63_06", SboTranslation.New + " " + SboTranslation.SalesQuotation, pVal.BeforeAction);
                                AddOrRemoveRightClickMenuItem("BOY_63_07", SboTranslation.New + " " + SboTranslation.SalesOrder, pVal.BeforeAction);
                            }
                            if (BusinessPartnerController.IsCustomer(objectKey))
                            {
                                AddOrRemoveRightClickMenuItem("BOY_63_09", SboTranslation.New + " " + SboTranslation.Delivery, pVal.BeforeAction);
                                AddOrRemoveRightClickMenuItem("BOY_63_04", SboTranslation.New + " " + SboTranslation.ArInvoice, pVal.BeforeAction);
                                AddOrRemoveRightClickMenuItem("BOY_63_11", SboTranslation.New + " " + SboTranslation.ArCreditMemo, pVal.BeforeAction);
                                AddOrRemoveRightClickMenuItem("BOY_63_14", SboTranslation.New + " " + SboTranslation.IncomingPayment, pVal.BeforeAction);
                                AddOrRemoveRightClickMenuItem("BOY_63_03", SboTranslation.New + " " + SboTranslation.ServiceCall, pVal.BeforeAction);
                            }
                            if (BusinessPartnerController.IsSupplier(objectKey))
                            {
                                if (SboVersion.IsPurchaseQuotationSupported())
                                {
                                    AddOrRemoveRightClickMenuItem("BOY_63_33", SboTranslation.New + " " + SboTranslation.PurchaseQuotation, pVal.BeforeAction);                                        
                                }
                                AddOrRemoveRightClickMenuItem("BOY_63_08", SboTranslation.New + " " + SboTranslation.PurchaseOrder, pVal.BeforeAction);
                                AddOrRemoveRightClickMenuItem("BOY_63_10", SboTranslation.New + " " + SboTranslation.GoodsReceiptPo, pVal.BeforeAction);
                                AddOrRemoveRightClickMenuItem("BOY_63_05", SboTranslation.New + " " + SboTranslation.ApInvoice, pVal.BeforeAction);
                                AddOrRemoveRightClickMenuItem("BOY_63_12", SboTranslation.New + " " + SboTranslation.ApCreditMemo, pVal.BeforeAction);
                                AddOrRemoveRightClickMenuItem("BOY_63_13", SboTranslation.New + " " + SboTranslation.OutgoingPayment, pVal.BeforeAction);
                            }
                            break;
                        case "4":
                            AddOrRemoveRightClickMenuItem("BOY_63_19", SboTranslation.Open + " " + SboTranslation.Item, pVal.BeforeAction);
                            break;

                        case "97":
                            AddOrRemoveRightClickMenuItem("BOY_63_20", SboTranslation.Open + " " + SboTranslation.SalesOpportunity, pVal.BeforeAction);
                            AddOrRemoveRightClickMenuItem("BOY_63_21", SboTranslation.Open + " " + SboTranslation.BusinessPartner, pVal.BeforeAction);
                            break;
                        case "171":
                            AddOrRemoveRightClickMenuItem("BOY_63_30", SboTranslation.Open + " " + SboTranslation.Employee, pVal.BeforeAction);
                            break;
                        // These types, including 203 and 204, share the Open Document and Open
                        // Business Partner entries. OpenDocument and OpenBusinessPartnerForm then
                        // resolve the target by type.
                        case "13":
                        case "23":
                        case "17":
                        case "15":
                        case "16":
                        case "14":
                        case "22":
                        case "20":
                        case "21":
                        case "18":
                        case "19":
                        case "203":
                        case "204":
                            AddOrRemoveRightClickMenuItem("BOY_63_31", SboTranslation.Open + " " + SboTranslation.Document, pVal.BeforeAction);
                            AddOrRemoveRightClickMenuItem("BOY_63_32", SboTranslation.Open + " " + SboTranslation.BusinessPartner, pVal.BeforeAction);
                            break;
                        case "24":
                            AddOrRemoveRightClickMenuItem("BOY_63_22", SboTranslation.Open + " " + SboTranslation.IncomingPayment, pVal.BeforeAction);
                            AddOrRemoveRightClickMenuItem("BOY_63_23", SboTranslation.Open + " " + SboTranslation.BusinessPartner, pVal.BeforeAction);
                            break;
                        case "46":
                            AddOrRemoveRightClickMenuItem("BOY_63_24", SboTranslation.Open + " " + SboTranslation.OutgoingPayment, pVal.BeforeAction);
                            AddOrRemoveRightClickMenuItem("BOY_63_25", SboTranslation.Open + " " + SboTranslation.BusinessPartner, pVal.BeforeAction);
                            break;
                        case "202":
                            AddOrRemoveRightClickMenuItem("BOY_63_26", SboTranslation.Open + " " + SboTranslation.ProductionOrder, pVal.BeforeAction);
                            AddOrRemoveRightClickMenuItem("BOY_63_27", SboTranslation.Open + " " + SboTranslation.Item, pVal.BeforeAction);
                            break;
                        case "191":
                            AddOrRemoveRightClickMenuItem("BOY_63_28", SboTranslation.Open + " " + SboTranslation.ServiceCall, pVal.BeforeAction);
                            AddOrRemoveRightClickMenuItem("BOY_63_29", SboTranslation.Open + " " + SboTranslation.BusinessPartner, pVal.BeforeAction);
                            break;
                    }
                }
            }
            else if (eventForm.TypeEx == FormType)
            {
                // Right-click elsewhere on the search form. Super users get a configuration entry
                // on the before pass, and the after pass removes that entry for every user.
                if (pVal.BeforeAction)
                {
                    if (UserInformation.CurrentUser.IsSuperUser)
                    {
                        RightClickController.GetRightClickMenuItemParent().AddMenuItem("BOY_63_CONFIGR", Translation.B1SearchConfiguration, AddonData.GetAddonResourceFolder() + @"\search_configuration.bmp");
                    }
                }
                else
                {
                    B1MenuItem.RemoveMenuItem("BOY_63_CONFIGR");
                }
            }
        }
        
        /// <summary>
        /// Adds the entry to the Data top menu section when addMenuItem is true, otherwise removes
        /// it by UID.
        /// </summary>
        private static void AddOrRemoveRightClickMenuItem(string menuUid, string title, bool addMenuItem)
        {
            if (addMenuItem)
            {
                B1MenuItem.TopmenuSections.Data.AddMenuItem(menuUid, title);
            }
            else
            {
                B1MenuItem.RemoveMenuItem(menuUid);
            }
        }

        #region Fillers
        

        /// <summary>
        /// The get search options.
        /// </summary>
        /// <param name="eventForm">
        /// The event form.
        /// </param>
        /// <returns>
        /// </returns>
        private static SearchOptions GetSearchOptions(B1Form eventForm)
        {
            DateTime dateFrom = eventForm.UserDatasources[Userdatasource.DateFrom].ValueAsDateTime;
            DateTime dateTo = eventForm.UserDatasources[Userdatasource.DateTo].ValueAsDateTime;
            // An empty To date reads as DateTime.MinValue and is widened to DateTime.MaxValue, so
            // no upper bound applies; an empty From date stays MinValue. FillWithValuesFrom
            // reverses this by showing both extremes as empty fields.
            if (dateTo == DateTime.MinValue)
            {
                dateTo = DateTime.MaxValue;
            }

            // The arguments are positional and must keep the order of the SearchOptions
            // constructor's parameters.
            return new SearchOptions(
                IsChecked(eventForm, Userdatasource.Activities),
                IsChecked(eventForm, Userdatasource.ServiceCalls),
                IsChecked(eventForm, Userdatasource.ServiceContract),
                IsChecked(eventForm, Userdatasource.CustomerEquipmentCard),
                IsChecked(eventForm, Userdatasource.SalesOpportunities),
                IsChecked(eventForm, Userdatasource.OutgoingPayments),
                IsChecked(eventForm, Userdatasource.ApDocuments),
                IsChecked(eventForm, Userdatasource.ArDocuments),
                IsChecked(eventForm, Userdatasource.ApDocumentLines),
                IsChecked(eventForm, Userdatasource.ArDocumentLines),
                IsChecked(eventForm, Userdatasource.Production),
                IsChecked(eventForm, Userdatasource.IncomingPayments),
                IsChecked(eventForm, Userdatasource.Employees),
                IsChecked(eventForm, Userdatasource.Items),
                IsChecked(eventForm, Userdatasource.BusinessPartners),
                IsChecked(eventForm, Userdatasource.AlsoSearchClosedData),
                IsChecked(eventForm, Userdatasource.OnlySearchMyData),
                new DateRange(dateFrom, dateTo),
                GetCustomSearches(eventForm));
        }

        private static List<string> GetCustomSearches(B1Form f)
        {
            // Each custom search has a boolean datasource whose UID is its code, and the codes
            // whose box is ticked are returned. Those datasources exist only after
            // FillWithValuesFrom has added them.
            return SearchOptionsController.GetCustomSearches().Where(customSearch => f.UserDatasources[customSearch.Code].ValueAsBoolean).Select(customSearch => customSearch.Code).ToList();
        }

        /// <summary>
        /// The is checked.
        /// </summary>
        /// <param name="eventForm">
        /// The event form.
        /// </param>
        /// <param name="userdataSourceUid">
        /// The userdata source uid.
        /// </param>
        /// <returns>
        /// The is checked.
        /// </returns>
        private static bool IsChecked(B1Form eventForm, string userdataSourceUid)
        {
            // The check state is the boolean value of the bound datasource, not a property of the
            // checkbox item.
            return eventForm.UserDatasources[userdataSourceUid].ValueAsBoolean;
        }

        /// <summary>
        /// The set check box value.
        /// </summary>
        /// <param name="evenForm">
        /// The even form.
        /// </param>
        /// <param name="userdatasourceUid">
        /// The userdatasource uid.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        private static void SetCheckBoxValue(B1Form evenForm, string userdatasourceUid, bool value)
        {
            // Writing the datasource updates the checkbox bound to it.
            evenForm.UserDatasources[userdatasourceUid].ValueAsBoolean = value;
        }

        /// <summary>
        /// The fill with values from.
        /// </summary>
        /// <param name="eventForm">
        /// The event form.
        /// </param>
        /// <param name="search">
        /// The search.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// </exception>
        private static void FillWithValuesFrom(B1Form eventForm, SearchOptions search)
        {
            // Writes search into the form's criteria under Freeze. It sets the two option
            // checkboxes, each built-in search listed by GetDefaultSearches (renamed to its
            // configured name) and every custom search, creating those on the first call. It then
            // stacks these checkboxes into columns and converts the date range. A null search
            // throws before anything is changed.
            if (search == null)
            {
                throw new ArgumentNullException("search");
            }
            try
            {
                eventForm.Freeze();
                SetCheckBoxValue(eventForm, Userdatasource.AlsoSearchClosedData, search.AlsoClosedData);
                SetCheckBoxValue(eventForm, Userdatasource.OnlySearchMyData, search.OnlyMyData);

                var checkboxes = new List<B1CheckBox>();
                // Only built-in searches returned with the codes "SD-001" to "SD-015" are set and
                // laid out. A checkbox whose code is not returned keeps its datasource value and
                // stays where DesignForm parked it.
                foreach (SearchCustomization searchCustomization in SearchOptionsController.GetDefaultSearches())
                {
                    B1CheckBox checkbox = null;
                    switch (searchCustomization.Code)
                    {
                        case "SD-001":
                            checkbox = eventForm.CheckBoxes[Checkbox.Activities];
                            SetCheckBoxValue(eventForm, Userdatasource.Activities, search.Activities);
                            break;
                        case "SD-002":
                            checkbox = eventForm.CheckBoxes[Checkbox.ApDocuments];
                            SetCheckBoxValue(eventForm, Userdatasource.ApDocuments, search.ApDocuments);
                            break;
                        case "SD-003":
                            checkbox = eventForm.CheckBoxes[Checkbox.ApDocumentLines];
                            SetCheckBoxValue(eventForm, Userdatasource.ApDocumentLines, search.ApDocumentLines);
                            break;
                        case "SD-004":
                            checkbox = eventForm.CheckBoxes[Checkbox.ArDocuments];
                            SetCheckBoxValue(eventForm, Userdatasource.ArDocuments, search.ArDocuments);
                            break;
                        case "SD-005":
                            checkbox = eventForm.CheckBoxes[Checkbox.ArDocumentLines];
                            SetCheckBoxValue(eventForm, Userdatasource.ArDocumentLines, search.ArDocumentLines);
                            break;
                        case "SD-006":
                            checkbox = eventForm.CheckBoxes[Checkbox.BusinessPartners];
                            SetCheckBoxValue(eventForm, Userdatasource.BusinessPartners, search.BusinessPartners);
                            break;
                        case "SD-007":
                            checkbox = eventForm.CheckBoxes[Checkbox.Employees];
                            SetCheckBoxValue(eventForm, Userdatasource.Employees, search.Employees);
                            break;
                        case "SD-008":
                            checkbox = eventForm.CheckBoxes[Checkbox.IncomingPayments];
                            SetCheckBoxValue(eventForm, Userdatasource.IncomingPayments, search.IncomingPayments);
                            break;
                        case "SD-009":
                            checkbox = eventForm.CheckBoxes[Checkbox.Items];
                            SetCheckBoxValue(eventForm, Userdatasource.Items, search.Items);
                            break;
                        case "SD-010":
                            checkbox = eventForm.CheckBoxes[Checkbox.OutgoingPayments];
                            SetCheckBoxValue(eventForm, Userdatasource.OutgoingPayments, search.OutgoingPayments);
                            break;
                        case "SD-011":
                            checkbox = eventForm.CheckBoxes[Checkbox.Production];
                            SetCheckBoxValue(eventForm, Userdatasource.Production, search.Production);
                            break;
                        case "SD-012":
                            checkbox = eventForm.CheckBoxes[Checkbox.SalesOpportunities];
                            SetCheckBoxValue(eventForm, Userdatasource.SalesOpportunities, search.SalesOpportunities);
                            break;
                        case "SD-013":
                            checkbox = eventForm.CheckBoxes[Checkbox.ServiceCalls];
                            SetCheckBoxValue(eventForm, Userdatasource.ServiceCalls, search.ServiceCalls);
                            break;
                        case "SD-014":
                            checkbox = eventForm.CheckBoxes[Checkbox.ServiceContract];
                            SetCheckBoxValue(eventForm, Userdatasource.ServiceContract, search.ServiceContract);
                            break;
                        case "SD-015":
                            checkbox = eventForm.CheckBoxes[Checkbox.CustomerEquipmentCard];
                            SetCheckBoxValue(eventForm, Userdatasource.CustomerEquipmentCard, search.CustomerEquipmentCard);
                            break;
                    }
                    // A matched checkbox takes the configured caption and joins the layout list in
                    // the order the default searches are returned.
                    if (checkbox != null)
                    {
                        checkbox.Caption = searchCustomization.Name;
                        checkboxes.Add(checkbox);
                    }
                }

                // The flag, read once before the loop, decides whether each custom search's
                // datasource and "C" + code checkbox are created now or looked up from an earlier
                // call; creating them again would add duplicates.
                bool customSearchesLoaded = eventForm.UserDatasources[Userdatasource.HasLoadedCustomSearches].ValueAsBoolean;
                foreach (var customSearchCode in SearchOptionsController.GetCustomSearches())
                {
                    var code = customSearchCode.Code;
                    
                    B1UserDatasource userDatasource;
                    B1CheckBox cbx;
                    if (customSearchesLoaded == false)
                    {
                        userDatasource = eventForm.UserDatasources.Add(code, BoDataType.dt_SHORT_TEXT, 1);
                        cbx = eventForm.CheckBoxes.AddToPane(2, string.Format("C{0}", code), customSearchCode.Name, code, 150);    
                    }
                    else
                    {
                        userDatasource = eventForm.UserDatasources[code];
                        cbx = eventForm.CheckBoxes[string.Format("C{0}", code)];
                    }
                    
                    // A custom search is ticked when its code is contained in
                    // search.CustomSearches.
                    userDatasource.ValueAsBoolean = search.CustomSearches.Contains(code);
                    checkboxes.Add(cbx);
                }

                // Set only after the loop, so every custom search has been created before later
                // calls take the lookup path.
                if (customSearchesLoaded == false)
                {
                    eventForm.UserDatasources[Userdatasource.HasLoadedCustomSearches].ValueAsBoolean = true;
                }

                // Checkboxes are stacked below the criteria label ("BOY_63_00",
                // StaticText.SearchCriteria) in list order. The 26th one (i == 25) starts a second
                // column to the right of that label at offset 125, and the rest stack below it, so
                // 30 boxes give 25 in the first column and 5 in the second.
                B1Item last = eventForm.Items["BOY_63_00"];
                var i = 0;
                foreach (var checkBox in checkboxes)
                {
                    if (i == 25)
                    {
                        /* start new pane! */
                        checkBox.PlaceRightTo(eventForm.Items["BOY_63_00"], 125);
                        last = checkBox;
                    }
                    else
                    {
                        checkBox.PlaceBelow(last);
                        last = checkBox;    
                    }
                
                    i++;
                }

                // In Hebrew, every laid-out checkbox is moved 70 to the left after stacking.
                if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
                {
                    foreach(var checkBox in checkboxes)
                    {
                        checkBox.Left -= 70;
                    }
                }

                // DateTime.MinValue as From and DateTime.MaxValue as To mean an open bound and are
                // shown as empty fields, which GetSearchOptions turns back into these extremes.
                if (search.DateRange.From == DateTime.MinValue)
                {
                    eventForm.UserDatasources[Userdatasource.DateFrom].ValueAsString = string.Empty;
                }
                else
                {
                    eventForm.UserDatasources[Userdatasource.DateFrom].ValueAsDateTime = search.DateRange.From;
                }
                
                if (search.DateRange.To == DateTime.MaxValue)
                {
                    eventForm.UserDatasources[Userdatasource.DateTo].ValueAsString = string.Empty;
                }
                else
                {
                    eventForm.UserDatasources[Userdatasource.DateTo].ValueAsDateTime = search.DateRange.To;
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        #endregion

        #endregion

        #region Nested type: Buttons

        /// <summary>
        /// Item UIDs of the buttons. Search is the button-combo whose enabled state tells EventItem
        /// that a search is running.
        /// </summary>
        private struct Buttons
        {
            #region Constants and Fields

            public const string Search = "BOY_3";

            public const string Expand = "BOY_7";

            public const string Collapse = "BOY_8";

            public const string SaveAsDefault = "BOY_63_32";

            #endregion
        }

        #endregion

        #region Nested type: CheckBoxes
        /* Should be the same as the UIDs on
         * the checkboxes on the form. */
        private struct Checkbox
        {
            #region Constants and Fields

            public const string BusinessPartners = "BOY_63_02";

            public const string Items = "BOY_63_03";

            public const string Employees = "BOY_63_04";

            public const string Production = "BOY_63_05";

            public const string ArDocuments = "BOY_63_06";

            public const string ApDocuments = "BOY_63_07";

            public const string SalesOpportunities = "BOY_63_08";

            public const string ServiceCalls = "BOY_63_09";

            public const string Activities = "BOY_63_10";

            public const string IncomingPayments = "BOY_63_11";

            public const string OutgoingPayments = "BOY_63_12";

            public const string AlsoSearchClosedData = "BOY_63_24";

            public const string OnlySearchMyData = "BOY_63_25";

            public const string ArDocumentLines = "BOY_63_37";

            public const string ApDocumentLines = "BOY_63_38";

            public const string ServiceContract = "BOY_63_42";

            public const string CustomerEquipmentCard = "BOY_63_43";
            #endregion
        }

        #endregion

        #region Nested type: Datatable

        /// <summary>
        /// UIDs of the result data table and its columns. ObjectType and Key are hidden in the grid
        /// but drive the link and right-click handling.
        /// </summary>
        private struct Datatable
        {
            #region Nested type: Result

            public struct Result
            {
                #region Constants and Fields

                public const string Uid = "BOY_6";

                #endregion

                #region Nested type: Columns

                public struct Columns
                {
                    #region Constants and Fields

                    public const string Type = "BOY_6a";

                    public const string Result = "BOY_6b";

                    public const string ObjectType = "BOY_6c";

                    public const string Key = "BOY_6d";

                    #endregion
                }

                #endregion
            }

            #endregion
        }

        #endregion

        #region Nested type: EditText

        /// <summary>
        /// UIDs of the search field and the two date fields; EnableDisableData toggles only the
        /// date fields.
        /// </summary>
        private struct EditText
        {
            #region Constants and Fields

            public const string Search = "BOY_2";

            public const string DateFrom = "BOY_63_30";

            public const string DateTo = "BOY_63_31";

            #endregion
        }

        #endregion

        #region Nested type: Grid

        /// <summary>
        /// UID of the result grid; EventItem also disables column selection for it through the
        /// literal "BOY_5".
        /// </summary>
        private struct Grid
        {
            #region Constants and Fields

            public const string Result = "BOY_5";

            #endregion
        }

        #endregion

        #region Nested type: StaticTexts
        /// <summary>
        /// FillWithValuesFrom also looks up SearchCriteria by its literal UID as the anchor for the
        /// checkbox columns.
        /// </summary>
        private struct StaticText
        {
            #region Constants and Fields

            public const string Search = "BOY_1";

            public const string SearchCriteria = "BOY_63_00";

            public const string DateFrom = "BOY_63_28";

            public const string DateTo = "BOY_63_29";

            public const string Tip = "BOY_63_46";

            #endregion
        }

        #endregion

        #region Nested type: Userdatasources

        /// <summary>
        /// UIDs of the form's user datasources. The checkbox-backed ones hold one-character
        /// booleans and DateFrom/DateTo hold dates. Each custom search adds one more datasource at
        /// run time, named by its code.
        /// </summary>
        private struct Userdatasource
        {
            #region Constants and Fields

            public const string Search = "BOY_4";

            public const string BusinessPartners = "BOY_63_13";

            public const string Items = "BOY_63_14";

            public const string Employees = "BOY_63_15";

            public const string Production = "BOY_63_16";

            public const string ArDocuments = "BOY_63_17";

            public const string ApDocuments = "BOY_63_18";

            public const string SalesOpportunities = "BOY_63_19";

            public const string ServiceCalls = "BOY_63_20";

            public const string Activities = "BOY_63_21";

            public const string IncomingPayments = "BOY_63_22";

            public const string OutgoingPayments = "BOY_63_23";

            public const string AlsoSearchClosedData = "BOY_63_26";

            public const string OnlySearchMyData = "BOY_63_27";

            public const string DateFrom = "BOY_63_33";

            public const string DateTo = "BOY_63_34";

            public const string ArDocumentLines = "BOY_63_35";

            public const string ApDocumentLines = "BOY_63_36";

            public const string SearchType = "BOY_63_39";

            public const string ServiceContract = "BOY_63_40";

            public const string CustomerEquipmentCard = "BOY_63_41";

            public const string CustomSearchCode = "BOY_63_44";

            public const string HasLoadedCustomSearches = "BOY_63_45";

            #endregion
        }

        #endregion
    }
}
