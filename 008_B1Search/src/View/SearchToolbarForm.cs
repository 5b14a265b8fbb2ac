/*
 * Provides a search box with a button-combobox: either on its own small borderless toolbar form,
 * kept directly below the first form of type "169", or, for users with cockpit enabled, added onto
 * that "169" form itself. Both variants use the same item and user datasource ids, so the item
 * event handler serves both. Pressing the button, or choosing a combo entry, reads and clears the
 * typed text and routes it to WebSearchController or SearchForm. The combo's entries come from
 * SearchOptionsController, and its stored value is reset to Normal after each choice. OpenForm
 * builds or shows the search box, ReloadToolbarForm resynchronises the combo entries, and
 * CloseForm closes every toolbar form.
 */
using System;
using System.Drawing;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using B1Search.Control;
using B1Search.LRF;
using B1Search.Model;
using BoFormMode = SAPbouiCOM.BoFormMode;
using BoSearchKey = SAPbouiCOM.BoSearchKey;
using DataTable = System.Data.DataTable;

namespace B1Search.View
{
    public class SearchToolbarForm : ModuleFormAdapter
    {
        #region Struct containing validKeys for FormItems (to remove repeating of a magic string identifier)

        private struct Buttons
        {
            public const string Search = "BOY_3";
        }

        private struct EditText
        {
            public const string Search = "BOY_2";
        }

        private struct StaticText
        {
            public const string Search = "BOY_1";
        }

        /// <summary>
        /// Search is bound to the edit box and holds the typed text; SearchType is bound to the
        /// combobox and holds either a SearchType number as text or a custom entry of the form
        /// "&lt;Custom number&gt;_&lt;code&gt;".
        /// </summary>
        private struct Userdatasource
        {
            public const string Search = "BOY_4";
            public const string SearchType = "BOY_5";
        }

        #endregion Struct containing validKeys for FormItems (to remove repeating of a magic string identifier)

        /// <summary>
        /// Used both as the form type and as the name under which the designed form is loaded from
        /// and saved to XML.
        /// </summary>
        public const string FormType = "BOY_63_01";

        public SearchToolbarForm(AddonData addonData) : base(addonData) { }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Events are accepted from the "169" form as well, because in cockpit mode the search
            // items live on that form under the same ids.
            if (pVal.FormTypeEx == FormType //B1 Search Toolbar form in version <= MY 2007 B 
                || pVal.FormTypeEx == "169") //Main menu = toolbar / toolbar Light in version > MY 2007
            {
                // A plain press always runs a Normal search and ignores the combo's current value.
                if (pVal.IsItemPressed(Buttons.Search))
                    Search(eventForm, SearchType.Normal,string.Empty);
                else if (pVal.IsComboSelect(Buttons.Search))
                {
                    B1UserDatasource userDatasource = eventForm.UserDatasources[Userdatasource.SearchType];
                    string searchType = userDatasource.ValueAsString;

                    // Custom entries are recognised by their prefix; every other value must be a
                    // plain integer, or Convert.ToInt32 at the else branch throws a
                    // FormatException.
                    if (searchType.StartsWith(Convert.ToInt32(SearchType.Custom) + "_"))
                    {
                        // The text after the first four characters is passed on as the custom
                        // search code.
                        string code = searchType.Remove(0, 4);
                        // Resetting to Normal before searching returns the combo to its default,
                        // so the next plain press is not affected by this choice.
                        userDatasource.ValueAsInteger = Convert.ToInt32(SearchType.Normal);
                        Search(eventForm, SearchType.Custom, code);
                    }
                    else
                    {
                        SearchType type = (SearchType)Convert.ToInt32(searchType);
                        userDatasource.ValueAsInteger = Convert.ToInt32(SearchType.Normal);
                        Search(eventForm, type,string.Empty);   
                    }
                }
            }
        }

        /// <summary>
        /// Handled only on the stand-alone toolbar form, not on the cockpit host.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);
            if (eventForm.TypeEx == FormType)
            {
                // The configuration entry is added before the menu opens and only for super users,
                // and it is removed after the action for every user.
                if (pVal.BeforeAction)
                {
                    if (UserInformation.CurrentUser.IsSuperUser)
                    {
                        RightClickController.GetRightClickMenuItemParent().AddMenuItem("BOY_63_CONFIGR", Translation.B1SearchConfiguration, AddonData.GetAddonResourceFolder() + @"\search_configuration.bmp");
                    }
                }
                else
                    B1MenuItem.RemoveMenuItem("BOY_63_CONFIGR");
            }
        }

        /// <summary>
        /// The box is cleared before dispatch, so it ends up empty for both web and internal
        /// searches; code is only used by SearchForm.
        /// </summary>
        private static void Search(B1Form eventForm, SearchType searchType, string code)
        {
            string currentSearch = eventForm.UserDatasources[Userdatasource.Search].ValueAsString;
            eventForm.UserDatasources[Userdatasource.Search].ValueAsString = string.Empty;

            if (WebSearchController.IsWebSearch(searchType))
                WebSearchController.DoWebSearch(searchType, currentSearch);
            else
                SearchForm.OpenForm(currentSearch, searchType, code);
        }

        /// <summary>
        /// Loads the saved XML definition first and builds the form in code only when none exists,
        /// so the layout is built once and reused. Combo entries and the default selection are not
        /// stored here; OpenForm sets them on every open.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                // The 300 x 25 size is only a starting value;
                // ResizeAndAttachSmallSearchFormToMainMenu later sets size and position.
                form = new B1Form("B1 Search Toolbar", FormType, BoFormBorderStyle.fbs_FixedNoTitle, 300, 25, false);

                //Userdatasources
                form.UserDatasources.Add(Userdatasource.Search, BoDataType.dt_SHORT_TEXT, 100);
                // Long text, so that custom entries with their code suffix fit.
                form.UserDatasources.Add(Userdatasource.SearchType, BoDataType.dt_LONG_TEXT);

                //Search textbox label
                B1StaticText staticTextSearch = form.StaticTexts.Add(StaticText.Search, SboTranslation.Search, 50);
                staticTextSearch.TextStyle = BoTextStyle.ts_BOLD;

                //Search textbox
                B1EditText editTextSearch = form.EditTexts.Add(EditText.Search, SboTranslation.Search, Userdatasource.Search);

                //Select search type
                B1ButtonCombobox comboSearchType = form.ButtonComboboxes.Add(Buttons.Search, true, Userdatasource.SearchType, 60, 14);

                //Set location of items
                staticTextSearch.Move(5, 5);
                form.PlaceItems(99, true, staticTextSearch, editTextSearch, comboSearchType);

                //Activate search button
                form.DefButton = Buttons.Search;

                //Save form to xml
                form.AddSupportForHebrewLanguage();
                // Saved after the Hebrew support call, so the stored definition includes it.
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Refreshes any open toolbar first. Then, in cockpit mode, it adds the search items to the
        /// first "169" form; otherwise it opens the stand-alone toolbar only if none is open and
        /// the active form is not modal.
        /// </summary>
        public static void OpenForm()
        {
            ReloadToolbarForm();
            if (UserInformation.CurrentUser.HasCockpitEnabled)
            {
                bool HasCustomSearchForCockpitAlreadyBeenCreated = false;
                // Indexing with [0] throws if no form of type "169" is open.
                B1Form smallFormHost = B1Form.GetFormsOfType("169")[0];
                try
                {
                    // Adding an existing user datasource throws, and that failure is taken to mean
                    // the items were already added, so this call does nothing more.
                    smallFormHost.UserDatasources.Add(Userdatasource.Search, BoDataType.dt_SHORT_TEXT, 100);
                }
                catch
                {
                    HasCustomSearchForCockpitAlreadyBeenCreated = true;
                }

                if (!HasCustomSearchForCockpitAlreadyBeenCreated)
                {
                    smallFormHost.UserDatasources.Add(Userdatasource.SearchType, BoDataType.dt_LONG_TEXT);

                    //Search textbox label
                    B1StaticText staticTextSearch = smallFormHost.StaticTexts.Add(StaticText.Search, SboTranslation.Search, 50);
                    staticTextSearch.BackColorEx = Color.FromArgb(230, 235, 239);
                    staticTextSearch.TextStyle = BoTextStyle.ts_BOLD;

                    //Search textbox
                    B1EditText editTextSearch = smallFormHost.EditTexts.Add(EditText.Search, SboTranslation.Search, Userdatasource.Search);

                    //Select search type
                    B1ButtonCombobox comboSearchType = smallFormHost.ButtonComboboxes.Add(Buttons.Search, true, Userdatasource.SearchType, 60, 14);


                    staticTextSearch.Move(25, 5);
                    editTextSearch.PlaceRightTo(staticTextSearch, 5);
                    comboSearchType.PlaceRightTo(editTextSearch, 1);

                    B1ButtonCombobox comboBoxSearchType = smallFormHost.ButtonComboboxes[Buttons.Search];
                    comboBoxSearchType.ExpandType = BoExpandType.et_DescriptionOnly;

                    comboBoxSearchType.SetValidValues(SearchOptionsController.GetSingleSearchValidValues());
                    // The default selection is stored as the integer value of Normal in text form,
                    // the same form that EventItem parses.
                    smallFormHost.UserDatasources[Userdatasource.SearchType].ValueAsString = Convert.ToInt32(SearchType.Normal).ToString();

                    //Activate search button
                    smallFormHost.DefButton = Buttons.Search;

                    ResizeAndAttachSmallSearchFormToMainMenuForCockpit();
                    return;
                }
            }
            else if (!B1Form.IsAnyFormOfTypeOpen(FormType) && !ModalFormIsActive())
            {
                try
                {
                    B1Form form = DesignForm();
                    // Freezing stops redraws while the form is configured; UnFreeze in finally
                    // keeps a failure from leaving it frozen, and the outer catch turns that
                    // failure into a status bar warning.
                    try
                    {
                        form.Freeze();
                        B1ButtonCombobox comboBoxSearchType = form.ButtonComboboxes[Buttons.Search];
                        comboBoxSearchType.ExpandType = BoExpandType.et_DescriptionOnly;
                        comboBoxSearchType.SetValidValues(SearchOptionsController.GetSingleSearchValidValues());
                        form.UserDatasources[Userdatasource.SearchType].ValueAsString = Convert.ToInt32(SearchType.Normal).ToString();
                        ResizeAndAttachSmallSearchFormToMainMenu(form);
                    }
                    finally
                    {
                        form.UnFreeze();
                    }
                }
                catch (Exception ex)
                {
                    Notification.StatusbarWarning("Error in display of search-form: {0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Synchronises the combo's entries with the current options without clearing them all.
        /// Walking backwards keeps removal by index from shifting entries not yet visited. Entries
        /// still offered are kept and struck from the dictionary; entries no longer offered are
        /// removed; whatever stays in the dictionary is new and added. Example: combo A, B, C and
        /// options B, C, D keep C and B, remove A, and add D. Only the stand-alone toolbar is
        /// refreshed; any error goes to the status bar.
        /// </summary>
        public static void ReloadToolbarForm()
        {
            try
            {
                B1Form form = B1Form.GetFirstFormOfType(FormType);
                if (form != null)
                {
                    B1ButtonCombobox combo = form.ButtonComboboxes[Buttons.Search];
                    var singleValidValues = SearchOptionsController.GetSingleSearchValidValues();
                    B1ValidValues validValues = combo.ValidValues;
                    int count = validValues.Count;
                    for (int i = count - 1; i >= 0; i--)
                    {
                        string value = validValues[i].Value;

                        if (singleValidValues.ContainsKey(value))
                            singleValidValues.Remove(value);
                        else
                            validValues.Remove(i, BoSearchKey.psk_Index);
                    }

                    if (singleValidValues.Count > 0)
                    {
                        combo.SetValidValues(singleValidValues);
                    }

                    form.UserDatasources[Userdatasource.SearchType].ValueAsString = Convert.ToInt32(SearchType.Normal).ToString();
                }
            }
            catch (Exception ex)
            {
                Notification.StatusbarError($"Error reloading toolbar form: {ex}");
            }
        }

        /// <summary>
        /// A failure while reading the active form counts as modal, so OpenForm then skips opening
        /// the toolbar; the error is logged.
        /// </summary>
        private static bool ModalFormIsActive()
        {
            try
            {
                bool isModal = B1Form.ActiveForm.Modal;
                return isModal;
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry(@"Error checking for modal form in B1 Search (" + ex.Message + @")", LogEntryType.Error);
                return true;
            }
        }

        /// <summary>
        /// With no argument it uses the first open toolbar and returns if none is open. It places
        /// the toolbar directly below the first "169" form at the same left edge and width, and
        /// scales heights and widths by the client font factor.
        /// </summary>
        public static void ResizeAndAttachSmallSearchFormToMainMenu(B1Form smallSearchForm = null)
        {
            if (smallSearchForm == null)
                smallSearchForm = B1Form.GetFirstFormOfType(FormType);
            if (smallSearchForm == null)
                return;

            B1Form bigForm = B1Form.GetFormsOfType("169")[0];

            //Calculate font
            double fontSize = ClientConfiguration.CurrentConfiguration.FontSizeFactorFromFontSizeDefault;

            //Move and resize
            smallSearchForm.Left = bigForm.Left;
            smallSearchForm.Top = bigForm.Top + bigForm.Height;
            int newWidth = bigForm.Width;
            smallSearchForm.Width = newWidth;
            // Example with factor 1.2: the form becomes 30 high, the label 60 by 17 (16.8 rounds
            // to 17), the edit box form width minus 174, and the combo 72 wide.
            smallSearchForm.Height = Convert.ToInt32(25 * fontSize);
            //Label
            B1Item labelItem = smallSearchForm.Items[StaticText.Search]; //"Search"
            labelItem.Left = 5;
            labelItem.Top = 5;
            labelItem.Width = Convert.ToInt32(50 * fontSize);
            labelItem.Height = Convert.ToInt32(14 * fontSize);
            //Search
            B1Item searchItem = smallSearchForm.Items[EditText.Search]; //"Search"
            searchItem.PlaceRightTo(labelItem);
            searchItem.Width = newWidth - Convert.ToInt32(145 * fontSize);
            searchItem.Height = Convert.ToInt32(14 * fontSize);

            //Search type
            B1Item typeItem = smallSearchForm.Items[Buttons.Search]; //"Search"
            typeItem.PlaceRightTo(EditText.Search, 1);
            // Scales the combo's design width of 60 with the client font factor.
            typeItem.Width = Convert.ToInt32(60 * fontSize);
            typeItem.Height = Convert.ToInt32(14 * fontSize);

            //Focus search
            searchItem.Focus();
        }

        /// <summary>
        /// Only works on the "169" form when the cockpit items already exist. Reading and writing
        /// back the Search datasource's value only serves as a check for that: a missing datasource
        /// throws, and then nothing is moved. The edit box width is host width minus 200, not
        /// scaled by font size.
        /// </summary>
        public static void ResizeAndAttachSmallSearchFormToMainMenuForCockpit()
        {
            B1Form smallFormHost = B1Form.GetFormsOfType("169")[0];

            bool HasCustomSearchForCockpitAlreadyBeenCreated = true;
            try
            {
                B1UserDatasource userDataSource = smallFormHost.UserDatasources[Userdatasource.Search];
                userDataSource.ValueAsString = userDataSource.ValueAsString;
            }
            catch
            {
                HasCustomSearchForCockpitAlreadyBeenCreated = false;
            }

            if (HasCustomSearchForCockpitAlreadyBeenCreated)
            {
                B1EditText searchBox = smallFormHost.EditTexts[EditText.Search];
                searchBox.PlaceRightTo(StaticText.Search);
                searchBox.Width = smallFormHost.Width - 200;

                B1Item submitButton = smallFormHost.Items[Buttons.Search];
                submitButton.PlaceRightTo(EditText.Search, 1);

                smallFormHost.EditTexts[EditText.Search].Focus();
            }
        }
        /// <summary>
        /// Closes every stand-alone toolbar form, but not the items added to the "169" form. An
        /// exception stops the loop, so later forms stay open, and it is reported on the status
        /// bar.
        /// </summary>
        public static void CloseForm()
        {
            try
            {
                B1Form[] forms = B1Form.GetFormsOfType(FormType);
                foreach (B1Form form in forms)
                {
                    form.Close();
                }
            }
            catch (Exception ex)
            {
                Notification.StatusbarError($"Could not close search-toolbar: {ex.Message}");
            }
        }
    }
}
