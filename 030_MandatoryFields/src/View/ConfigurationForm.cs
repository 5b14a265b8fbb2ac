/*
 * Builds and drives the SAP Business One form where mandatory-field configurations are kept: a
 * header record in @BOY_MANDATORY with its lines in @BOY_MANDATORY_LINES. DesignForm builds the
 * bound layout only when no saved XML design exists. OpenForm loads that design, sets which items
 * are enabled in each mode and can load a record by code. The overridden event handlers send item,
 * menu, right-click and form-data events to private helpers for validation, new codes, line
 * editing, import/export and duplication. A second path, started from a menu on another form,
 * reads the item and column UIDs held in RightClickOnTheFlyController and writes a line for that
 * field into a new or an existing configuration.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Elderix.Utilities;
using MandatoryFields.Control;
using MandatoryFields.LRF;
using MandatoryFields.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.Businesslogic.FormInfo;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Collections;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared;
using Shared.Control;

namespace MandatoryFields.View
{
  /// <summary>
  /// Several menu branches run without checking the form type. The menu handler therefore also acts
  /// for other forms, such as the form whose field is being made mandatory on the fly.
  /// </summary>
  public class ConfigurationForm : ModuleFormAdapter
  {
    /// <summary>
    /// Used as the type of the XML design and as a menu UID; EventMenu opens this form when a menu
    /// with this UID fires.
    /// </summary>
    public const string FormType = "BOY_MANDATORY_CONFIG";

    public ConfigurationForm(AddonData addonData) : base(addonData)
    {
    }

    /// <summary>
    /// Item UIDs of the form's own buttons. DesignForm creates the items under these UIDs, and the
    /// event handlers find them by the same strings.
    /// </summary>
    private struct Button
    {
      public const string AddLine = "BOY_5";
      public const string RemoveLine = "BOY_6";
      public const string Import = "BOY_12";
      public const string Export = "BOY_13";
      public const string SelectUsers = "BOY_61";
    }

    private struct Checkbox
    {
      public const string CheckAdd = "BOY_3";
      public const string CheckUpdate = "BOY_4";
      public const string WarningOnly = "BOY_14";
      public const string Active = "BOY_56";
    }

    private struct Combobox
    {
      public const string MarkWithColor = "BOY_60";
      public const string Category = "BOY_CB1";
    }

    /// <summary>
    /// Public, unlike the other UID groups, so these edit text UIDs can be used outside this class.
    /// </summary>
    public struct EditText
    {
      public const string Code = "BOY_9";
      public const string Description = "BOY_10";
      public const string AddUpdateUid = "BOY_16";
      public const string Users = "BOY_54";
      public const string FormType = "BOY_55";
    }

    private struct Matrix
    {
      public struct Lines
      {
        public const string Uid = "BOY_11";
        public struct Columns
        {
          public const string Hash = "BOY_11a";
          public const string ItemUid = "BOY_11b";
          public const string Description = "BOY_11c";
          public const string EmptyValue = "BOY_11d";
          public const string ColumnUid = "BOY_11e";
          public const string IgnoreLastRow = "BOY_11f";
          public const string Category = "BOY_11g";
        }
      }
    }

    // The OK and Cancel buttons the form gets from B1Form (ButtonCollection.AddOk/AddCancel).
    private struct BtnOk { public const string Uid = "1"; }
    private struct BtnCancel { public const string Uid = "2"; }

    /// <summary>
    /// Both buttons are bound to the same field, U_BOY_USRS. Include stores "0" and exclude stores
    /// "1".
    /// </summary>
    private struct RadioButton
    {
      public const string UserInclude = "BOY_52";
      public const string UserExclude = "BOY_53";
    }

    private struct StaticText
    {
      public const string Code = "BOY_1";
      public const string Description = "BOY_2";
      public const string AddUpdateUid = "BOY_15";
      public const string FormType = "BOY_50";
      public const string Users = "BOY_51";
      public const string Tip1 = "BOY_57";
      public const string Tip2 = "BOY_58";
      public const string MarkWithColor = "BOY_59";
      public const string Category = "BOY_S1";
    }

    /// <summary>
    /// Builds the form only when GetFromXml finds no saved design for FormType. Otherwise the saved
    /// XML is returned, so edits to the layout below take effect only when no design has been saved
    /// yet.
    /// </summary>
    private static B1Form DesignForm()
    {
      var a_Form = B1Form.GetFromXml(FormType);

      if (a_Form == null)
      {
        a_Form = new B1Form(Translation.MandatoryFieldsConfiguration, FormType, BoFormBorderStyle.fbs_Fixed, 730, 344, "BOY_MANDATORY", true);

        // Static texts
        B1StaticText l_SttCode = a_Form.StaticTexts.Add(StaticText.Code, SboTranslation.Code, 100);
        B1StaticText l_SttDescription = a_Form.StaticTexts.Add(StaticText.Description, SboTranslation.Description, 100);
        B1StaticText l_SttCategory = a_Form.StaticTexts.Add(StaticText.Category, SboTranslation.Category, 100);
        B1StaticText l_SttAddUpdateUid = a_Form.StaticTexts.Add(StaticText.AddUpdateUid, Translation.AddUpdateUid, 100);
        B1StaticText l_SttFormtype = a_Form.StaticTexts.Add(StaticText.FormType, SboTranslation.Formtype, 100);
        B1StaticText l_SttUsers = a_Form.StaticTexts.Add(StaticText.Users, SboTranslation.UsersEmptyAll, 105);
        B1StaticText l_SttTip1 = a_Form.StaticTexts.Add(StaticText.Tip1, Translation.TipIfYouWantToMakeAUdfMandatoryYouMustFirst, 350);
        B1StaticText l_SttTip2 = a_Form.StaticTexts.Add(StaticText.Tip2, Translation.MoveItOntoTheRelevantFormUsingItemPlacementTool, 350);
        B1StaticText l_SttMarkWithColor = a_Form.StaticTexts.Add(StaticText.MarkWithColor, Translation.MarkMandatoryFieldsWithColor, 160);

        // Database specific edit texts
        B1EditText l_EtxCode = a_Form.EditTexts.Add(EditText.Code, SboTranslation.Code, "@BOY_MANDATORY", "Code", 150);
        B1EditText l_EtxFormtype = a_Form.EditTexts.Add(EditText.FormType, SboTranslation.Formtype, "@BOY_MANDATORY", "U_BOY_FTEX", 150);
        B1EditText l_EtxDescription = a_Form.EditTexts.Add(EditText.Description, SboTranslation.Description, "@BOY_MANDATORY", "U_BOY_DESC", 150);
        B1EditText l_EtxAddUpdateUid = a_Form.EditTexts.Add(EditText.AddUpdateUid, Translation.AddUpdateUid, "@BOY_MANDATORY", "U_BOY_AUID", 150);
        B1EditText l_EtxUsers = a_Form.EditTexts.Add(EditText.Users, SboTranslation.UsersEmptyAll, "@BOY_MANDATORY", "U_BOY_USR", 280);

        // The category combo gets no values here. OpenForm fills it from
        // ConfigurationCategoriesController each time the form opens, so categories are never
        // stored in the XML design.
        B1ComboBox l_CobCategory = a_Form.ComboBoxes.Add(Combobox.Category, true, "@BOY_MANDATORY", "U_BOY_CATE", 150);

        // Database specific combo boxes
        SBO.UI.Collections.ValidValues l_Vvs = new SBO.UI.Collections.ValidValues();
        // The empty key means no color. Every other key is the BoColors value as integer text, and
        // the chosen key is stored in U_BOY_COL.
        l_Vvs.Add(string.Empty, Translation.NoColor);
        l_Vvs.Add(((int)BoColors.c_Red).ToString(), Translation.Red);
        l_Vvs.Add(((int)BoColors.c_Blue).ToString(), Translation.Blue);
        l_Vvs.Add(((int)BoColors.c_Green).ToString(), Translation.Green);
        l_Vvs.Add(((int)BoColors.c_Orange).ToString(), Translation.Orange);
        l_Vvs.Add(((int)BoColors.c_Highlight).ToString(), Translation.HightlightColor);

        // Database specific combo boxes
        B1ComboBox l_CobMarkWithColor = a_Form.ComboBoxes.Add(Combobox.MarkWithColor, l_Vvs, true, "@BOY_MANDATORY", "U_BOY_COL", 100);


        // Database specific radio buttons
        B1OptionBtn l_OtbIncludeUsers = a_Form.OptionBtns.Add(RadioButton.UserInclude, SboTranslation.IncludeUsers, "@BOY_MANDATORY", "U_BOY_USRS", string.Empty);
        // The last argument puts this button in the include button's group, so only one of the two
        // can be on for U_BOY_USRS.
        B1OptionBtn l_OtbExcludeUsers = a_Form.OptionBtns.Add(RadioButton.UserExclude, SboTranslation.ExcludeUsers, "@BOY_MANDATORY", "U_BOY_USRS", l_OtbIncludeUsers.UniqueID);
        l_OtbIncludeUsers.Width = 90;
        l_OtbExcludeUsers.Width = 110;
        l_OtbIncludeUsers.ValOn = 0.ToString();
        l_OtbIncludeUsers.ValOff = "X";
        l_OtbExcludeUsers.ValOn = 1.ToString();
        l_OtbExcludeUsers.ValOff = "X";


        // Database specific check boxes
        B1CheckBox l_ChbCheckAdd = a_Form.CheckBoxes.Add(Checkbox.CheckAdd, Translation.CheckDuringAdd, "@BOY_MANDATORY", "U_BOY_ADD", 160);
        B1CheckBox l_ChbCheckUpdate = a_Form.CheckBoxes.Add(Checkbox.CheckUpdate, Translation.CheckDuringUpdate, "@BOY_MANDATORY", "U_BOY_UPD", 160);
        B1CheckBox l_ChbWarningOnly = a_Form.CheckBoxes.Add(Checkbox.WarningOnly, Translation.WarningOnly, "@BOY_MANDATORY", "U_BOY_WAR", 200);
        B1CheckBox l_ChbActive = a_Form.CheckBoxes.Add(Checkbox.Active, SboTranslation.Active, "@BOY_MANDATORY", "U_BOY_ISAC", 50);

        // Database specific matrix
        B1Matrix l_MtxLines = a_Form.Matrixes.Add(Matrix.Lines.Uid, 635, 155, BoMatrixSelect.ms_Single);
        l_MtxLines.Columns.AddEditText(Matrix.Lines.Columns.Hash, "#", 20, false, true, "@BOY_MANDATORY_LINES", "LineId");
        l_MtxLines.Columns.AddEditText(Matrix.Lines.Columns.ItemUid, SboTranslation.GuiItemUid, 50, true, true, "@BOY_MANDATORY_LINES", "U_BOY_UID");
        l_MtxLines.Columns.AddEditText(Matrix.Lines.Columns.Description, SboTranslation.Description, 295, true, true, "@BOY_MANDATORY_LINES", "U_BOY_DESC");
        l_MtxLines.Columns.AddEditText(Matrix.Lines.Columns.EmptyValue, Translation.EmptyValue, 75, true, true, "@BOY_MANDATORY_LINES", "U_BOY_EMPT");
        l_MtxLines.Columns.AddEditText(Matrix.Lines.Columns.ColumnUid, SboTranslation.Column, 75, true, true, "@BOY_MANDATORY_LINES", "U_BOY_COL");
        l_MtxLines.Columns.AddCheckBox(Matrix.Lines.Columns.IgnoreLastRow, SboTranslation.IgnoreLastLine, 100, true, true, "@BOY_MANDATORY_LINES", "U_BOY_ILR");
        // Like the header combo, this column gets its category values in OpenForm.
        l_MtxLines.Columns.AddComboBox(Matrix.Lines.Columns.Category, SboTranslation.Category, 80, true, true, "@BOY_MANDATORY_LINES", "U_BOY_CATE");

        // Database specific buttons
        B1Button l_BtnAdd = a_Form.Buttons.Add(Button.AddLine, SboTranslation.Add);
        B1Button l_BtnRemove = a_Form.Buttons.Add(Button.RemoveLine, SboTranslation.Remove);
        B1Button l_BtnImport = a_Form.Buttons.Add(Button.Import, SboTranslation.Import);
        // Export is pinned to the bottom right, and Import is later placed to its left.
        B1Button l_BtnExport = a_Form.Buttons.AddBottomRight(Button.Export, SboTranslation.Export);
        B1Button l_BtnSelectUsers = a_Form.Buttons.Add(Button.SelectUsers, "...", 20, 14);

        // Seup layout
        l_SttCode.Move(5, 5);
        l_SttFormtype.PlaceBelow(l_SttCode);
        l_EtxFormtype.PlaceRightTo(l_SttFormtype);

        l_SttDescription.PlaceBelow(l_SttFormtype);
        l_EtxDescription.PlaceRightTo(l_SttDescription);

        l_SttCategory.PlaceBelow(l_SttDescription);
        l_CobCategory.PlaceRightTo(l_SttCategory);

        l_EtxCode.PlaceRightTo(l_SttCode);
        l_SttAddUpdateUid.PlaceBelow(l_SttCategory);
        l_EtxAddUpdateUid.PlaceRightTo(l_SttAddUpdateUid);

        l_MtxLines.PlaceBelow(l_SttAddUpdateUid, 5);
        l_BtnAdd.PlaceRightTo(l_MtxLines, 5);
        l_BtnRemove.PlaceBelow(l_BtnAdd);

        l_ChbCheckAdd.PlaceRightTo(l_EtxFormtype);
        l_ChbCheckUpdate.PlaceRightTo(l_EtxDescription);
        l_BtnImport.PlaceLeftTo(l_BtnExport);
        l_ChbWarningOnly.PlaceBelow(l_MtxLines);
        l_SttUsers.PlaceRightTo(l_EtxCode);
        l_EtxUsers.PlaceRightTo(l_SttUsers);
        l_OtbIncludeUsers.PlaceBelow(l_EtxUsers);
        // Move shifts relative to the current position, as the negative offset for Tip1 also
        // shows. The include button starts under the users field and moves 110 to the right, and
        // the exclude button then goes beside it.
        l_OtbIncludeUsers.Move(110, 0);
        l_OtbExcludeUsers.PlaceRightTo(l_OtbIncludeUsers);

        // Link statics with edit texts
        l_SttDescription.LinkTo(l_EtxDescription);
        l_SttCode.LinkTo(l_EtxCode);
        l_SttAddUpdateUid.LinkTo(l_EtxAddUpdateUid);
        // BtnOk and BtnCancel are the form's standard buttons, so items can be placed against them
        // by UID.
        l_ChbActive.PlaceAboveEx(BtnOk.Uid, 5);
        l_SttTip1.PlaceRightTo(BtnCancel.Uid);
        // Raises the first tip 8 above its place beside Cancel, so that Tip2 can sit below it.
        l_SttTip1.Move(0, -8);
        l_SttTip2.PlaceBelow(l_SttTip1);
        l_SttMarkWithColor.PlaceBelow(l_ChbCheckUpdate);
        l_CobMarkWithColor.PlaceRightTo(l_SttMarkWithColor);

        // Setup styles
        l_SttTip1.ForeColorEx = Color.Maroon;
        l_SttTip2.ForeColorEx = Color.Maroon;

        l_BtnSelectUsers.PlaceRightTo(l_EtxUsers, 1);
        // Record browsing and Find mode go by Code, which is how OpenForm and
        // AddOnTheFlyToExistingConfiguration load a record.
        a_Form.BrowseBy = l_EtxCode.UniqueID;
        a_Form.Buttons.AddHelpButton(l_EtxAddUpdateUid.UniqueID, true);

        a_Form.AddSupportForHebrewLanguage();
        // Saves the built design so that later calls take the GetFromXml path.
        a_Form.SaveToXML();
      }
      return a_Form;
    }

    /// <summary>
    /// The form is frozen while it is set up. UnFreeze sits in finally, so the form is unfrozen
    /// even if a setup step throws.
    /// </summary>
    public static B1Form OpenForm(string code)
    {
      B1Form l_Form = DesignForm();
      try
      {
        l_Form.Freeze();
        l_Form.AddEnviromentInformationToTitle();

        // Adding or removing lines and choosing users are disabled in Find mode, where no record
        // is being edited.
        l_Form.Buttons[Button.AddLine].SetEnabledStatus(BoAutoFormMode.afm_Find, false);
        l_Form.Buttons[Button.RemoveLine].SetEnabledStatus(BoAutoFormMode.afm_Find, false);
        l_Form.Buttons[Button.SelectUsers].SetEnabledStatus(BoAutoFormMode.afm_Find, false);
        // Categories are read on every open, so categories added after the design was saved still
        // appear. The header combo and the matrix column get the same list.
        l_Form.ComboBoxes[Combobox.Category].SetValidValues(ConfigurationCategoriesController.GetCategoriesAsValidValues());
        // Shows only the description, such as the translated "Red", not the stored integer key.
        l_Form.ComboBoxes[Combobox.MarkWithColor].ExpandType = BoExpandType.et_DescriptionOnly;
        l_Form.Matrixes[Matrix.Lines.Uid].Columns[Matrix.Lines.Columns.Category].SetValidValues(ConfigurationCategoriesController.GetCategoriesAsValidValues());

        
        B1Item l_ItmCode = l_Form.Items[EditText.Code];
        // Code is read-only in OK and Add modes because SetNewCode writes it. It can still be
        // typed in Find mode.
        l_ItmCode.SetEnabledStatus(BoAutoFormMode.afm_Ok, false);
        l_ItmCode.SetEnabledStatus(BoAutoFormMode.afm_Add, false);
        l_Form.EditTexts[EditText.FormType].Focus();

        // With a null or empty code the form opens as it is. Otherwise it switches to Find, fills
        // Code and clicks OK, which loads that record.
        if (!string.IsNullOrEmpty(code))
        {
          l_Form.SwitchToFind();
          l_Form.EditTexts[EditText.Code].Value = code;
          l_Form.Buttons[BtnOk.Uid].Click();
        }
      }
      finally
      {
        l_Form.UnFreeze();
      }
      return l_Form;
    }

    /// <summary>
    /// The order of the else-if chain matters. Each event runs at most one branch, so a broader
    /// condition placed earlier would hide a narrower one further down.
    /// </summary>
    public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
    {
      base.EventItem(pVal, eventForm);
      // Runs before the form-type check below and passes FormType itself.
      pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Lines.Uid, Matrix.Lines.Columns.Hash);

      if (pVal.FormTypeEx != FormType) return;

      // Fires before OK takes effect, and only in add mode. ValidateConfiguration can cancel the
      // save through BubbleEvent.
      if (pVal.IsItemPressed(BtnOk.Uid, BoFormMode.fm_ADD_MODE, EventState.BeforeAction))
      {
        ValidateConfiguration(pVal, eventForm);
      }
      else if (pVal.IsItemPressed(BtnOk.Uid, EventState.AfterAction))
      {
        UpdateConfiguration(pVal, eventForm);
      }
      else if (pVal.IsMatrixLoad(Matrix.Lines.Uid))
      {
        LoadConfigurationMatrixData(eventForm);
      }
      else if (pVal.IsItemPressed(Button.AddLine))
      {
        AddLineToConfiguration(pVal, eventForm);
      }
      else if (pVal.IsItemPressed(Button.RemoveLine))
      {
        RemoveLine(pVal, eventForm);
      }
      else if (pVal.BeforeAction
        && (pVal.IsFormModeAdd || pVal.IsFormModeUpdate)
        && pVal.ItemUID == EditText.FormType && pVal.EventType == BoEventTypes.et_VALIDATE
        && !pVal.InnerEvent && pVal.ItemChanged)
      {
        DisplayFormInfo(eventForm);
      }
      else if (pVal.IsItemPressed(Button.Export))
      {
        Export(eventForm);
      }
      else if (pVal.IsItemPressed(Button.Import, EventState.BeforeAction))
      {
        if (eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
        {
          Notification.StatusbarError(Translation.YouCantImportWhileBeingInUpdateMode);
          pVal.BubbleEvent = false;
        }
      }
      else if (pVal.IsItemPressed(Button.Import))
      {
        Import(eventForm);
      }
      else if (pVal.IsItemPressed(Button.SelectUsers))
      {
        SelectUsers.OpenForm(eventForm, SAPbouiCOM.BoFormItemTypes.it_EDIT, EditText.Users);
      }

    }

    public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
    {
      base.EventMenu(pVal, eventForm);
      pVal.SetupFocusControl(eventForm, FormType, EditText.FormType);

      // When SetupDeleteControl handles the event, it returns true and no other menu handling
      // runs.
      if (pVal.SetupDeleteControl(eventForm, FormType, SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
        return;

      SelectUsers.HandleMenuEvent(pVal, eventForm, FormType, SAPbouiCOM.BoFormItemTypes.it_EDIT, EditText.Users);

      switch (pVal.MenuUID)
      {
        case "BOY_MANDATORY_ADD":
          // Only the before phase starts the on-the-fly flow. eventForm here is the other form the
          // menu was raised on, not this configuration form.
          if (pVal.BeforeAction) MakeMandatoryOnTheFly(eventForm);
          break;
        case FormType:
          if (pVal.BeforeAction) OpenForm(string.Empty);
          break;
        // After add mode is entered, the new record gets a fresh code and one empty line.
        // Duplicate is disabled because there is nothing saved to copy yet.
        case MenuItems.Add:
          if (!pVal.BeforeAction && eventForm.TypeEx == FormType)
          {
            SetNewCode(eventForm);
            AddUdfLine(eventForm);
            eventForm.EnableMenu(MenuItems.Duplicate, false);
          }
          break;
        case MenuItems.Find:
          if (!pVal.BeforeAction && eventForm.TypeEx == FormType)
          {
            eventForm.EnableMenu(MenuItems.Duplicate, false);
          }
          break;
        case "1283":
          // No form-type check here. The flag is true between the before and after phases of this
          // menu on any form, and false once the after phase runs.
          MandatoryFieldCheckController.TriggerWarningHaveTakenCareOfBusiness = pVal.BeforeAction;
          break;
        case MenuItems.Duplicate:
          if (!pVal.BeforeAction && eventForm.TypeEx == FormType)
          {
            DuplicateConfiguration(eventForm);
          }
          break;
        case "5907":
        case "1286":
        case "1284":
          // Before the menu action, the mandatory check may cancel it. After the action, the flag
          // set by a passing check is cleared again.
          if (pVal.BeforeAction)
          {
            DoCheckOnMenuClick(pVal, eventForm);
          }
          else
          {
            MandatoryFieldCheckController.TriggerWarningHaveTakenCareOfBusiness = false;
          }
          break;
        case "BOY_MANDATORY_EXALL":
          // The export-all menu item is temporary, so it is removed once chosen, then the multiple
          // export opens.
          if (!pVal.BeforeAction)
          {
            B1MenuItem.RemoveMenuItem("BOY_MANDATORY_EXALL");
            ExportMultiple();
          }
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Refreshes the cached configurations first so the export list includes records saved in this
    /// session. The export path passes 2, while Import's multiple branch passes 1.
    /// </summary>
    private static void ExportMultiple()
    {
      ConfigurationController.Refresh();
      ImportExportForm.OpenForm(2);
    }

    /// <summary>
    /// On this form the export-all item is added only in the before phase of a right click in OK
    /// mode. In every other phase or mode it is removed.
    /// </summary>
    public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
    {
      base.EventRightClick(pVal, eventForm);

      if (eventForm.TypeEx == FormType)
      {
        if (pVal.BeforeAction && eventForm.Mode == BoFormMode.fm_OK_MODE)
        {
          B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_MANDATORY_EXALL", SboTranslation.ExportAll);
        }
        else
        {
          B1MenuItem.RemoveMenuItem("BOY_MANDATORY_EXALL");
        }
      }

      SelectUsers.HandleRightClickEvent(pVal, eventForm, FormType, EditText.Users);
    }

    /// <summary>
    /// Successful load: Duplicate is enabled and row header numbers are rebuilt. A successful add,
    /// update or delete refreshes the cached configurations and resets the event filter, so the
    /// checks on other forms use the new settings.
    /// </summary>
    public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
    {
      base.EventFormData(pVal, eventForm);

      switch (pVal.FormTypeEx)
      {
        case FormType:
          if (pVal.IsDataLoad() && pVal.ActionSuccess)
          {
            eventForm.EnableMenu(MenuItems.Duplicate, true);
            eventForm.Matrixes[Matrix.Lines.Uid].UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Remove);
          }
          else if (pVal.IsDataAdd() || pVal.IsDataUpdate() || pVal.IsDataDelete())
          {
            // BeforeAction do not happen on Update when doing xxx_DATA_UPDATE, so handle refresh on after DataEvent and not Item/Menuevent.
            if (pVal.ActionSuccess)
            {
              ConfigurationController.Refresh();
              Addon.SetupEventFilter();
            }
          }
          break;
        default:
          break;
      }
    }

    private static void LoadConfigurationMatrixData(B1Form eventForm)
    {
      eventForm.Matrixes[Matrix.Lines.Uid].LoadFromDataSource();
    }

    /// <summary>
    /// Reads the data-source values, not the screen text. An empty form type blocks the save. When
    /// Users is empty and another configuration already exists for the same form type, for example
    /// one, the user is asked to confirm; answering no sets BubbleEvent false and nothing is added.
    /// On every path that lets the save go on, a fresh code is assigned just before the add.
    /// </summary>
    private static void ValidateConfiguration(B1ItemEvent pVal, B1Form eventForm)
    {
      string l_TypeToAddConfigFor = eventForm.EditTexts[EditText.FormType].GetDataSourceValueAsString();
      if (l_TypeToAddConfigFor == string.Empty)
      {
        Notification.StatusbarError(Translation.NoFormtypeWasProvidedInTheConfiguration);
        pVal.BubbleEvent = false;
        return;
      }

      string l_Users = eventForm.EditTexts[EditText.Users].GetDataSourceValueAsString();
      if (l_Users == string.Empty)
      {
        int l_Count = ConfigurationController.GetNumberOfSameConfigurations(l_TypeToAddConfigFor);
        if (l_Count > 0)
        {
          if (Notification.Prompt(Translation.SameConfigWarning))
          {
            SetNewCode(eventForm);
          }
          else
          {
            pVal.BubbleEvent = false;
          }
        }
        else
        {
          SetNewCode(eventForm);
        }
      }
      else
      {
        SetNewCode(eventForm);
      }
    }

    /// <summary>
    /// After a successful OK in add mode, the form is made ready for the next entry: a new code,
    /// focus on FormType, one empty line, and Update to redraw.
    /// </summary>
    private static void UpdateConfiguration(B1ItemEvent pVal, B1Form eventForm)
    {
      if (pVal.IsFormModeAdd)
      {
        SetNewCode(eventForm);
        eventForm.Items[EditText.FormType].Focus();
        AddUdfLine(eventForm);

        eventForm.Update();
      }
    }

    /// <summary>
    /// Adds the row through the lines data source, so the new row is part of what gets saved.
    /// </summary>
    private static void AddLineToConfiguration(B1ItemEvent pVal, B1Form eventForm)
    {
      eventForm.Matrixes[Matrix.Lines.Uid].Data.Add(pVal, eventForm.DBDatasources["@BOY_MANDATORY_LINES"], true, Matrix.Lines.Columns.ItemUid);
    }

    /// <summary>
    /// Adds one line to the lines data source. UnFreeze is in finally, so it runs whether the add
    /// succeeds or throws.
    /// </summary>
    private static void AddUdfLine(B1Form eventForm)
    {
      try
      {
        eventForm.Matrixes[Matrix.Lines.Uid].Data.Add(false, eventForm.DBDatasources["@BOY_MANDATORY_LINES"], false, true);
      }
      finally
      {
        eventForm.UnFreeze();
      }
    }

    /// <summary>
    /// Nothing is removed unless the user confirms. RemoveSelected gets the NoLineSelected text for
    /// the case where no row is selected.
    /// </summary>
    private static void RemoveLine(B1ItemEvent pVal, B1Form eventForm)
    {
      if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
      {
        eventForm.Matrixes[Matrix.Lines.Uid].Data.RemoveSelected(pVal, eventForm.DBDatasources["@BOY_MANDATORY_LINES"], true, SboTranslation.NoLineSelected);
      }
    }

    /// <summary>
    /// Uses the item's current value, because this runs in the before phase of the validate event.
    /// The description is always overwritten. The add/update UID is written only when the form info
    /// has a default button, so a value already there is kept otherwise.
    /// </summary>
    private static void DisplayFormInfo(B1Form eventForm)
    {
      string l_FormType = eventForm.Items[EditText.FormType].ItemValue;
      if (l_FormType != string.Empty)
      {
        TypeAndDescription l_FormInfo = new TypeAndDescription(l_FormType);
        eventForm.DBDatasources["@BOY_MANDATORY"].SetValue("U_BOY_DESC", l_FormInfo.Description);

        if (l_FormInfo.DefaultButton != null)
        {
          eventForm.DBDatasources["@BOY_MANDATORY"].SetValue("U_BOY_AUID", l_FormInfo.DefaultButton);
        }
        eventForm.Update();
      }
    }

    /// <summary>
    /// One: an XML file is chosen; an empty path means the dialog was cancelled. The form is
    /// switched to add mode if needed, then the file is imported into the header and the lines
    /// matrix only if it is a mandatory-field configuration file. Multiple: opens the import/export
    /// form.
    /// </summary>
    private static void Import(B1Form eventForm)
    {
      MessageBoxButton l_MsgBoxButton = Notification.Prompt(SboTranslation.ImportOneOrMultipleConfigurations, SboTranslation.One, SboTranslation.Multiple, SboTranslation.Cancel, MessageBoxButton.First);
      switch (l_MsgBoxButton)
      {
        case MessageBoxButton.First:
          string l_FilePath = SBO.UI.Dialogs.OpenFileDialog.ChooseFile(SBO.UI.Dialogs.CommonDialogFilterTypes.Xml);
          if (!string.IsNullOrEmpty(l_FilePath))
          {
            if (eventForm.Mode != BoFormMode.fm_ADD_MODE)
            {
              B1MenuItem.ActivateMenuItem(MenuItems.Add);
            }

            if (MandatoryFields.Control.ImportExportController.IsMandatoryFieldConfigFile(l_FilePath))
            {
              MandatoryFields.Control.ImportExportController.ImportFromXml(l_FilePath, eventForm, Matrix.Lines.Uid);
            }
            else
            {
              Notification.MessageBox(string.Format(SboTranslation.TheFileYouHaveSelectedIsNotValid, Translation.MandatoryFieldsConfiguration));
            }
          }
          break;
        case MessageBoxButton.Second:
          // Multiple
          ImportExportForm.OpenForm(1);
          break;
        case MessageBoxButton.Third:
          // Cancel
          break;
      }
    }

    /// <summary>
    /// Flushes the matrix first so that unsaved row edits are included in the export. "This" is
    /// offered only in OK or update mode, where a record is loaded.
    /// </summary>
    private static void Export(B1Form eventForm)
    {
      eventForm.Matrixes[Matrix.Lines.Uid].FlushToDataSource();
      if (eventForm.Mode == BoFormMode.fm_OK_MODE || eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
      {
        MessageBoxButton l_MsgBoxButton = Notification.Prompt(SboTranslation.ExportThisOrMultipleConfigurations, SboTranslation.This, SboTranslation.Multiple, SboTranslation.Cancel, MessageBoxButton.First);
        switch (l_MsgBoxButton)
        {
          case MessageBoxButton.First:
            // This
            string l_FileName = eventForm.EditTexts[EditText.FormType].ValueAsString + " - " + eventForm.EditTexts[EditText.Description].ValueAsString;
            // Makes form type and description safe to use as a file name. For example, description
            // "Sales/Orders" becomes "Sales_Orders", giving "<form type> - Sales_Orders" as the
            // suggested name.
            foreach (char c in Path.GetInvalidFileNameChars())
            {
              l_FileName = l_FileName.Replace(c, '_');
            }
            var l_SaveFileDialog = new SaveFileDialog { RestoreDirectory = true, Filter = SBO.UI.Dialogs.CommonDialogFunctions.GetFilter(SBO.UI.Dialogs.CommonDialogFilterTypes.Xml), FileName = l_FileName };
            string l_FilePath = SBO.UI.Dialogs.SaveFileDialog.ChooseFile(l_SaveFileDialog);
            if (!string.IsNullOrEmpty(l_FilePath))
            {
              MandatoryFields.Control.ImportExportController.ExportToXml(eventForm, l_FilePath);
              Notification.StatusbarSuccess(SboTranslation.ExportComplete);
            }
            break;
          case MessageBoxButton.Second:
            // Multiple
            ExportMultiple();
            break;
          case MessageBoxButton.Third:
            // Cancel
            break;
        }
      }
      else
      {
        // In Add or Find mode - always proceed with multiple
        ExportMultiple();
      }
    }

    /// <summary>
    /// Looks up the configuration for the raising form's type and the current user. The check runs
    /// only if one exists and has CheckInAddMode set, using a copy whose seventh constructor
    /// argument is forced to true. BubbleEvent takes the check result, so missing data cancels the
    /// menu action.
    /// </summary>
    private static void DoCheckOnMenuClick(B1MenuEvent pVal, B1Form eventForm)
    {
      string l_FormType = eventForm.TypeEx;
      MandatoryFieldConfiguration l_MandatoryFieldConfiguration = ConfigurationController.GetConfigurations().GetConfigByFromType(l_FormType, UserInformation.CurrentUser.Username);

      if (l_MandatoryFieldConfiguration != null && l_MandatoryFieldConfiguration.CheckInAddMode)
      {
        MandatoryFieldConfiguration l_ForcedOkConfiguration = new MandatoryFieldConfiguration(
            l_MandatoryFieldConfiguration.Code,
            l_MandatoryFieldConfiguration.FormType,
            l_MandatoryFieldConfiguration.Description,
            l_MandatoryFieldConfiguration.AddUpdateItemUid,
            l_MandatoryFieldConfiguration.CheckInAddMode,
            l_MandatoryFieldConfiguration.CheckInUpdateMode,
            true,
            l_MandatoryFieldConfiguration.Users,
            l_MandatoryFieldConfiguration.UserSetting,
            l_MandatoryFieldConfiguration.MarkWithColor,
            l_MandatoryFieldConfiguration.Active,
            l_MandatoryFieldConfiguration.Category,
            l_MandatoryFieldConfiguration.MandatoryFields);

        pVal.BubbleEvent = MandatoryFieldCheckController.CheckForMissingData(l_FormType, eventForm, l_ForcedOkConfiguration);
        if (pVal.BubbleEvent)
        {
          // A passing check sets the flag. EventMenu clears it again in the after phase of the
          // same menu.
          MandatoryFieldCheckController.TriggerWarningHaveTakenCareOfBusiness = true;
        }
      }
    }

    /// <summary>
    /// Copies the loaded record into a new one with a fresh code, then disables Duplicate again.
    /// Any exception is shown in a message box and is not rethrown.
    /// </summary>
    private static void DuplicateConfiguration(B1Form eventForm)
    {
      try
      {
        MandatoryFields.Control.ImportExportController.Duplicate(eventForm, Matrix.Lines.Uid);
        SetNewCode(eventForm);
        eventForm.EnableMenu(MenuItems.Duplicate, false);
      }
      catch (System.Exception ex)
      {
        Notification.MessageBox("Error while duplicating data" + " (" + ex.Message + ")");
        return;
      }
    }

    /// <summary>
    /// Writes the next code into the data source, not only the screen, so the saved record carries
    /// it. It is called on entering add mode, on validation, after an add and after a duplicate.
    /// </summary>
    private static void SetNewCode(B1Form eventForm)
    {
      string l_Code = ConfigurationController.GetNextCode();
      eventForm.EditTexts[EditText.Code].SetDatasourceValue(l_Code);
    }

    /// <summary>
    /// Removes the one-shot menu item, then works out the description and the empty value for the
    /// stored item UID. An empty column UID means a single item: a combo box gives its selected
    /// value as the empty value, and the caption of a linked static text replaces the placeholder
    /// description. Otherwise the column title becomes the description.
    /// </summary>
    private static void MakeMandatoryOnTheFly(B1Form parentForm)
    {
      B1MenuItem.RemoveMenuItem("BOY_MANDATORY_ADD");
      Notification.StatusbarWarning(Translation.PreparingDataPleaseWait);

      string l_EmptyValue = string.Empty; 
      string l_Description = string.Format("<{0}>", Translation.PleaseProvideADescription);
      if (RightClickOnTheFlyController.MakeMandatoryOntheFlyColUid == string.Empty)
      {
        B1Item l_MarkedForMandatory = parentForm.Items[RightClickOnTheFlyController.MakeMandatoryOntheFlyItemUid]; 
        if (l_MarkedForMandatory.Type == BoFormItemTypes.it_COMBO_BOX)
        {
          l_EmptyValue = parentForm.ComboBoxes[RightClickOnTheFlyController.MakeMandatoryOntheFlyItemUid].SelectedValue;
        }
        l_Description = OnTheFlyFindDescriptionForItem(parentForm, l_Description);
      }
      else
      {
        B1Grid l_GridObject;
        B1Matrix l_MatrixObject;
        B1Item l_MarkedForMandatory = parentForm.Items[RightClickOnTheFlyController.MakeMandatoryOntheFlyItemUid];

        // Any item type other than a grid or a matrix keeps the placeholder description and an
        // empty empty-value.
        switch (l_MarkedForMandatory.Type)
        {
          case BoFormItemTypes.it_GRID:
            l_GridObject = parentForm.Grids[RightClickOnTheFlyController.MakeMandatoryOntheFlyItemUid];
            l_Description = l_GridObject.Columns[RightClickOnTheFlyController.MakeMandatoryOntheFlyColUid].TitleObject.Caption;

            if (l_GridObject.Columns[RightClickOnTheFlyController.MakeMandatoryOntheFlyColUid].Type == BoGridColumnType.gct_ComboBox)
            {
              // For a combo column the selected value of grid row 0, or the value of matrix row 1,
              // becomes the empty value.
              l_EmptyValue = l_GridObject.ComboBoxColumns[RightClickOnTheFlyController.MakeMandatoryOntheFlyColUid].GetSelectedValue(0).Value;
            }
            break;
          case BoFormItemTypes.it_MATRIX:
            l_MatrixObject = parentForm.Matrixes[RightClickOnTheFlyController.MakeMandatoryOntheFlyItemUid];
            l_Description = l_MatrixObject.Columns[RightClickOnTheFlyController.MakeMandatoryOntheFlyColUid].TitleObject.Caption;

            if (l_MatrixObject.Columns[RightClickOnTheFlyController.MakeMandatoryOntheFlyColUid].Type == BoFormItemTypes.it_COMBO_BOX)
            {
              l_EmptyValue = l_MatrixObject.Columns[RightClickOnTheFlyController.MakeMandatoryOntheFlyColUid].GetValueAsString(1);
            }
            break;
        }
      }

      AddOnTheFlyToConfiguration(parentForm, l_EmptyValue, l_Description);

      Notification.StatusbarSuccess(Translation.MandatoryFieldsConfigurationReadyToBeSaved);

      // Clears the stored UIDs so a later request cannot reuse this field.
      RightClickOnTheFlyController.MakeMandatoryOntheFlyItemUid = string.Empty;
      RightClickOnTheFlyController.MakeMandatoryOntheFlyColUid = string.Empty;
    }

    /// <summary>
    /// Takes the parent form's type and looks up its configuration before opening the configuration
    /// form. An existing code means the field is appended to that record; otherwise a new record is
    /// filled.
    /// </summary>
    private static void AddOnTheFlyToConfiguration(B1Form parentForm, string emptyValue, string description)
    {
      string l_PreviousCode = string.Empty;
      string l_FormType = parentForm.TypeEx;
      MandatoryFieldConfiguration l_Config = ConfigurationController.GetConfigurations().GetConfigByFromType(l_FormType, UserInformation.CurrentUser.Username);
      if (l_Config != null)
      {
        l_PreviousCode = l_Config.Code;
      }

      B1Form l_Form = OpenForm(string.Empty);

      if (l_PreviousCode != string.Empty)
      {
        AddOnTheFlyToExistingConfiguration(emptyValue, description, l_Form, l_PreviousCode, l_FormType);
      }
      else
      {
        AddOnTheFlyToNewConfiguration(parentForm, emptyValue, description, l_Form, l_FormType);
      }
    }

    /// <summary>
    /// Returns the caption of a static text linked to the target item. No break, so when several
    /// are linked the last one wins; with none, the placeholder comes back unchanged.
    /// </summary>
    private static string OnTheFlyFindDescriptionForItem(B1Form parentForm, string description)
    {
      for (int i = 0; i < parentForm.Items.Count; i++)
      {
        B1Item l_Item = parentForm.Items[i];
        if (l_Item.Type == BoFormItemTypes.it_STATIC && l_Item.InnerItem.LinkTo == RightClickOnTheFlyController.MakeMandatoryOntheFlyItemUid)
        {
          description = parentForm.StaticTexts[l_Item.UniqueID].Caption;
        }
      }
      return description;
    }

    /// <summary>
    /// Switches the newly opened form to add mode and fills the header from the parent form. A
    /// system form uses its form info, with the description shortened to 50 and the button falling
    /// back to OK's UID. Any other form uses its title and default button.
    /// </summary>
    private static void AddOnTheFlyToNewConfiguration(B1Form parentForm, string emptyValue, string description, B1Form f, string formTypeToMakeMandatory)
    {
      B1MenuItem.ActivateMenuItem(MenuItems.Add);

      TypeAndDescription l_FormInfo = new TypeAndDescription(parentForm.TypeEx);
      f.EditTexts[EditText.FormType].ValueAsString = parentForm.TypeEx;
      if (parentForm.IsSystem)
      {
        f.EditTexts[EditText.Description].ValueAsString = l_FormInfo.Description.ShortenString(50);
        f.EditTexts[EditText.AddUpdateUid].ValueAsString = l_FormInfo.DefaultButton ?? BtnOk.Uid;
      }
      else
      {
        f.EditTexts[EditText.Description].ValueAsString = parentForm.Title.ShortenString(50);
        f.EditTexts[EditText.AddUpdateUid].ValueAsString = parentForm.DefButton;
      }

      B1DBDatasource l_Source = f.DBDatasources["@BOY_MANDATORY_LINES"];
      // A new record starts with one empty row. If row 0 already has a UID, a record is inserted,
      // and the last row, Size - 1, is written. With one empty row Size is 1 and row 0 is reused;
      // with row 0 filled an insert gives Size 2 and row 1 is used.
      if (l_Source.GetValueAsString("U_BOY_UID", 0) != string.Empty)
      {
        l_Source.InsertRecord();
      }

      int l_LineToUse = l_Source.Size - 1;
      l_Source.SetValue("U_BOY_UID", l_LineToUse, RightClickOnTheFlyController.MakeMandatoryOntheFlyItemUid);
      l_Source.SetValue("U_BOY_COL", l_LineToUse, RightClickOnTheFlyController.MakeMandatoryOntheFlyColUid);
      l_Source.SetValue("U_BOY_DESC", l_LineToUse, description);
      l_Source.SetValue("U_BOY_EMPT", l_LineToUse, emptyValue);

      // The ignore-last-row flag depends on the parent form type and the item, see
      // ShouldIgnoreLastLine.
      bool l_IgnoreLastLine = ShouldIgnoreLastLine(formTypeToMakeMandatory, RightClickOnTheFlyController.MakeMandatoryOntheFlyItemUid);
      l_Source.SetValue("U_BOY_ILR", l_LineToUse, l_IgnoreLastLine);
      f.Matrixes[Matrix.Lines.Uid].LoadFromDataSource();
    }

    /// <summary>
    /// After loading the record, the lines are scanned until one has the same item UID and column
    /// UID. An empty column UID matches only rows with an empty column. The first match stops the
    /// loop.
    /// </summary>
    private static void AddOnTheFlyToExistingConfiguration(string emptyValue, string description, B1Form f, string codeToUse, string formTypeToMakeMandatory)
    {
      int l_LineToUse = 0;

      // Switches to find mode, sets the code and presses OK.
      // This loads the existing configuration into the data sources before the lines are inspected
      // below.
      f.SwitchToFind();
      f.EditTexts[EditText.Code].ValueAsString = codeToUse;
      f.Buttons[BtnOk.Uid].Click();

      B1DBDatasource l_Source = f.DBDatasources["@BOY_MANDATORY_LINES"];
      // Check if already exists
      bool l_Exists = false;
      int l_Z = 0;
      while (!l_Exists && l_Z < l_Source.Size)
      {
        string l_ItemUidLine = l_Source.GetValueAsString("U_BOY_UID", l_Z);
        string l_ColumnUidLine = l_Source.GetValueAsString("U_BOY_COL", l_Z);
        if (l_ItemUidLine == RightClickOnTheFlyController.MakeMandatoryOntheFlyItemUid && l_ColumnUidLine == RightClickOnTheFlyController.MakeMandatoryOntheFlyColUid)
        {
          l_Exists = true;
        }
        l_Z++;
      }

      // A new line is added the same way as for a new configuration. The form is then put into
      // update mode so the user has to save the change.
      if (!l_Exists)
      {
        if (l_Source.GetValueAsString("U_BOY_UID", 0) != string.Empty)
        {
          l_Source.InsertRecord();
        }
        l_LineToUse = l_Source.Size - 1;

        l_Source.SetValue("U_BOY_UID", l_LineToUse, RightClickOnTheFlyController.MakeMandatoryOntheFlyItemUid);
        l_Source.SetValue("U_BOY_COL", l_LineToUse, RightClickOnTheFlyController.MakeMandatoryOntheFlyColUid);
        l_Source.SetValue("U_BOY_DESC", l_LineToUse, description);
        l_Source.SetValue("U_BOY_EMPT", l_LineToUse, emptyValue);

        bool l_IgnoreLastLine = ShouldIgnoreLastLine(formTypeToMakeMandatory, RightClickOnTheFlyController.MakeMandatoryOntheFlyItemUid);
        l_Source.SetValue("U_BOY_ILR", l_LineToUse, l_IgnoreLastLine);

        f.Matrixes[Matrix.Lines.Uid].LoadFromDataSource();
        f.SwitchToUpdate();
      }
      else
      {
        // The message depends on whether a column or a whole item was chosen.
        Notification.MessageBox(RightClickOnTheFlyController.MakeMandatoryOntheFlyColUid != string.Empty ? Translation.TheChosenColumnWasAllreadyMandatorySoNoActionWasTaken :
          Translation.TheChosenItemWasAllreadyMandatorySoNoActionWasTaken);
      }
    }

    /// <summary>
    /// Returns true by default. It returns false only for form type "134" together with item "178"
    /// or "107": for example ("134", "178") gives false, and any other item on that form gives
    /// true.
    /// </summary>
    private static bool ShouldIgnoreLastLine(string formTypeToMakeMandatory, string itemUidToMakeMandatory)
    {
      bool l_IgnoreLastLine = true;

      // On these forms it we can expect userdata also at the last line, so we shouldnt ignore.
      switch (formTypeToMakeMandatory)
      {
        case "134": // dbd
          switch (itemUidToMakeMandatory)
          {
            case "178": // account
            case "107": // name
              l_IgnoreLastLine = false;
              break;
          }
          break;
      }
      return l_IgnoreLastLine;
    }
  }
}
