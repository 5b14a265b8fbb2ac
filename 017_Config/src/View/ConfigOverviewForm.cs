/*
 * Shows a read-only grid of configuration entries filtered by form type, category and user.
 * OpenForm gets the form from DesignForm, fills the combo boxes, sets the three user data sources
 * and calls RefreshView. RefreshView reads those data sources, fetches matching results from
 * ConfigOverviewDataController and rewrites the data table. EventItem calls RefreshView again
 * whenever a filter changes. A link click opens the configuration window for the hidden object
 * type and key of that row.
 */
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;
using System;
using Config.Controller;
using Config.LRF;
using Config.Model;
using Shared.Control;

namespace Config.View
{
  public class ConfigOverviewForm : ModuleFormAdapter
  {
    /// <summary>
    /// This FormType is used by DesignForm to load or save the form XML and by EventItem to filter
    /// events.
    /// </summary>
    public const string FormType = "BOY_B1UP_CONFIGOVER";

    private struct StaticText
    {
      public const string FormTypes = "BOY_S2";
      public const string Category = "BOY_S3";
      public const string Users = "BOY_S4";
    }
    private struct EditText
    {
      public const string FormTypes = "BOY_E1";
    }
    private struct Combobox
    {
      public const string Category = "BOY_CB1";
      public const string Users = "BOY_CB2";
    }
    private struct Grid
    {
      /// <summary>
      /// The result grid is bound to the data table described below.
      /// </summary>
      public const string Result = "BOY_G1";
    }
    private struct UserDataSources
    {
      public const string FormTypes = "BOY_U1";
      public const string Categories = "BOY_U2";
      public const string User = "BOY_U3";
    }
    private struct Buttons
    {
      public const string Ok = "BOY_B1";
      public const string Expand = "BOY_B2";
      public const string Collapse = "BOY_B3";
    }

    private struct Datatable
    {
      public struct Result
      {
        public const string Uid = "BOY_D1";
        public struct Columns
        {
          public const string Type = "BOY_D1a";
          public const string Result = "BOY_D1b";
          public const string ObjectType = "BOY_D1c";
          /// <summary>
          /// The ObjectType and Key columns are hidden in DesignForm and are read only when a link
          /// is clicked.
          /// </summary>
          public const string Key = "BOY_D1d";
        }
      }
    }


    public ConfigOverviewForm(AddonData addonData)
      : base(addonData)
    {
    }

    public static void OpenForm(string categoryCode, string formType)
    {
      // DesignForm may return a form loaded from saved XML. For that reason the column titles,
      // valid values and filter values are set here on every open, not only when the form is
      // designed.
      var form = DesignForm();
      try
      {
        form.Freeze();

        var grid = form.Grids[Grid.Result];
        grid.Columns[Datatable.Result.Columns.Type].Title = SboTranslation.Type;
        grid.Columns[Datatable.Result.Columns.Result].Title = string.Empty;
        // Setting a linked object type turns the Result cells into links. EventItem cancels the
        // standard link action and opens the row's own target instead.
        grid.EditTextColumns[Datatable.Result.Columns.Result].LinkedObjectType = "1";

        var categories = ConfigurationCategoriesController.GetCategoriesAsValidValues();
        form.ComboBoxes[Combobox.Category].SetValidValues(categories);

        var users = ValidValuesHelper.Common.Users;
        // Puts an All entry with key -1 in front of the user list.
        ValidValuesHelper.AddFixedValidValueInFront(new System.Collections.Generic.KeyValuePair<string, string>("-1", SboTranslation.All), ref users);
        form.ComboBoxes[Combobox.Users].SetValidValues(users);

        // A null or empty category is stored as an empty string.
        form.UserDatasources[UserDataSources.Categories].ValueAsString = string.IsNullOrEmpty(categoryCode) ? string.Empty : categoryCode;
        // Each open starts the user filter on the All entry added above.
        form.UserDatasources[UserDataSources.User].ValueAsString = "-1";
        form.UserDatasources[UserDataSources.FormTypes].ValueAsString = formType;
        RefreshView(form);

        form.AddEnviromentInformationToTitle();
      }
      finally { form.UnFreeze(); }      
    }

    private static void CollapseGridOn(B1Form searchForm)
    {
      searchForm.Grids[Grid.Result].Rows.CollapseAll();
    }

    private static void ExpandGridOn(B1Form searchForm)
    {
      searchForm.Grids[Grid.Result].Rows.ExpandAll();
    }

    public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
    {
      base.EventMenu(pVal, eventForm);

      switch (pVal.MenuUID)
      {
        case "BOY_B1UP_RCCOV":
          // After the action, the overview opens filtered to the type of the form that is active
          // at that moment. The category is passed as null, so it is stored as empty.
          if (pVal.BeforeAction == false)
            OpenForm(null, B1Form.ActiveForm.TypeEx);
          break;
      }
    }

    public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
    {
      base.EventItem(pVal, eventForm);
      // This runs for every item event, before the form-type check. It receives this form's type
      // and the result grid id.
      pVal.DisableGridColumnSelect(FormType, "BOY_G1");
      if (pVal.FormTypeEx == FormType)
      {
        if (pVal.EventType == BoEventTypes.et_MATRIX_LINK_PRESSED)
        {
          var dt = eventForm.DataTables[Datatable.Result.Uid];
          var grid = eventForm.Grids[Grid.Result];

          // The grid is grouped, so its rows include group rows. The clicked grid row must
          // therefore be mapped to its data table row before any values are read.
          var currentrow = grid.GetDataTableRowIndex(pVal.Row);
          // Setting BubbleEvent to false stops the standard link handling, so only the call below
          // opens a window.
          pVal.BubbleEvent = false;
          var objectType = dt.GetValueAsString(Datatable.Result.Columns.ObjectType, currentrow);

          var key = dt.GetValueAsString(Datatable.Result.Columns.Key, currentrow);

          ConfigOverviewDataController.OpenConfigurationWindowFromObjectTypeAndKey(objectType, key);
        }
        else if (pVal.IsItemPressed(Buttons.Expand))
        {
          ExpandGridOn(eventForm);
        }
        else if (pVal.IsItemPressed(Buttons.Collapse))
        {
          CollapseGridOn(eventForm);
        }
        else if (pVal.IsValidate(EditText.FormTypes))
        {
          // Leaving the form type field, or choosing a category or a user, triggers a reload with
          // the new filters.
          RefreshView(eventForm);
        }
        else if (pVal.IsComboSelect(Combobox.Category))
        {
          RefreshView(eventForm);
        }
        else if (pVal.IsComboSelect(Combobox.Users))
        {
          RefreshView(eventForm);
        }
      }
    }

    private static void RefreshView(B1Form eventForm)
    {
      try
      {
        eventForm.Freeze();

        var formType = eventForm.UserDatasources[UserDataSources.FormTypes].ValueAsString;
        var categoryCode = eventForm.UserDatasources[UserDataSources.Categories].ValueAsString;
        var user = eventForm.UserDatasources[UserDataSources.User].ValueAsString;
        
        var grid = eventForm.Grids[Grid.Result];
        // Grouping is turned off while the rows are cleared and refilled, and turned back on
        // afterwards.
        grid.CollapseLevel = 0;

        var dt = grid.DataTable;
        dt.Rows.Clear();

        var results = ConfigOverviewDataController.GetConfigOverviewData(new ConfigOverviewSearchModel(formType, categoryCode, user));
        // All rows are added in one call and then filled by index, from 0 to Count - 1, in the
        // order the results come back.
        dt.Rows.Add(results.Count);
        var nr = 0;
        foreach (var result in results)
        {
          dt.SetValue(Datatable.Result.Columns.Key, nr, result.ObjectKey);
          dt.SetValue(Datatable.Result.Columns.ObjectType, nr, result.ObjectType);
          dt.SetValue(Datatable.Result.Columns.Result, nr, result.ResultString);
          dt.SetValue(Datatable.Result.Columns.Type, nr, result.TypeString);
          nr++;
        }

        //static 'Table' does not always show up...
        //so we need 1 level of collapse to show it
        grid.CollapseLevel = 1;

        grid.AutoResizeColumns();

        // The grid is disabled so it stays read-only. It is then expanded so every row in every
        // group is visible.
        grid.Enabled = false;
        ExpandGridOn(eventForm);
      }
      finally
      {
        // The form is unfrozen even when the query or a SetValue call throws.
        eventForm.UnFreeze();
      }
    }

    private static B1Form DesignForm()
    {
      // The design branch ends with SaveToXML, and each call tries GetFromXml first.
      var form = B1Form.GetFromXml(FormType);
      if (form == null)
      {
        form = new B1Form(Translation.ConfigurationOverview, FormType, BoFormBorderStyle.fbs_Fixed, 550, 460, false);

        form.AddUniversalLinkButton();

        // These lengths limit the form type to 254 characters, the category to 30 and the user to
        // 8.
        form.UserDatasources.Add(UserDataSources.FormTypes, BoDataType.dt_SHORT_TEXT, 254);
        form.UserDatasources.Add(UserDataSources.Categories, BoDataType.dt_SHORT_TEXT, 30);
        form.UserDatasources.Add(UserDataSources.User, BoDataType.dt_SHORT_TEXT, 8);

        var stFormTypes = form.StaticTexts.Add(StaticText.FormTypes, SboTranslation.Formtype, 70);
        var stCategory = form.StaticTexts.Add(StaticText.Category, SboTranslation.Category, 70);
        var stUser = form.StaticTexts.Add(StaticText.Users, SboTranslation.User, 50);

        var etFormTypes = form.EditTexts.Add(EditText.FormTypes, SboTranslation.Formtype,
          UserDataSources.FormTypes, 70);

        var cbCategories = form.ComboBoxes.Add(Combobox.Category, true, UserDataSources.Categories, 70);
        var cbUsers = form.ComboBoxes.Add(Combobox.Users, true, UserDataSources.User, 104);

        var dt = form.DataTables.Add(Datatable.Result.Uid);
        dt.Columns.Add(Datatable.Result.Columns.Type, BoFieldsType.ft_AlphaNumeric, 100);
        dt.Columns.Add(Datatable.Result.Columns.Result, BoFieldsType.ft_Text, -1);
        dt.Columns.Add(Datatable.Result.Columns.ObjectType, BoFieldsType.ft_AlphaNumeric, 100);
        dt.Columns.Add(Datatable.Result.Columns.Key, BoFieldsType.ft_Text, 254);

        var grid = form.Grids.Add(Grid.Result, dt, 525, 370, BoMatrixSelect.ms_None);
        grid.Enabled = false;
        // The Key and ObjectType columns stay hidden; EventItem reads them to route a link click.
        grid.Columns[Datatable.Result.Columns.Key].Visible = false;
        grid.Columns[Datatable.Result.Columns.ObjectType].Visible = false;

        form.Buttons.AddBottomRight(Buttons.Collapse, SboTranslation.Collapse);
        var expand = form.Buttons.Add(Buttons.Expand, SboTranslation.Expand);
        expand.PlaceLeftTo(Buttons.Collapse);

        // The filter row starts at position 5,5, each control is placed to the right of the one
        // before it, and the grid goes below the first label.
        stFormTypes.Move(5, 5);
        etFormTypes.PlaceRightTo(stFormTypes);
        stCategory.PlaceRightTo(etFormTypes);
        cbCategories.PlaceRightTo(stCategory);
        stUser.PlaceRightTo(cbCategories);
        cbUsers.PlaceRightTo(stUser);

        grid.PlaceBelow(stFormTypes);
        
        form.Buttons.AddOk(Buttons.Ok, SboTranslation.Ok);
        form.Buttons.AddCancel();

        form.AddSupportForHebrewLanguage();

        form.SaveToXML();
      }

      return form;
    }
  }
}
