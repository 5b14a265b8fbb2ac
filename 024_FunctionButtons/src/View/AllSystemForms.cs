/*
 * Hooks into form events to add configured function buttons to forms on the fly and to run the
 * functions behind them. When a non-UDO form finishes loading, or on every second visible event of
 * a UDO form, it looks up the configuration for the form type and current user. It then builds the
 * buttons through one XmlGuiGenerator pass, refocuses the form and sets each button's enabled
 * state from the form mode. System forms about to load, and addon forms reporting a load, are
 * resized from the same configuration. Presses on prefixed items are resolved to a function code
 * and dispatched, and right-clicks give superusers a menu entry to add or edit buttons.
 */
namespace FunctionButtons.View
{
    #region Using Directives

    using System;
    using System.Linq;

    using FunctionButtons.Control;
    using FunctionButtons.LRF;
    using FunctionButtons.Model;
    using FunctionButtons.View.FunctionExecution;

    using SAPbouiCOM;

    using SBO.Businesslogic.FormInfo;
    using SBO.Enviroment;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;
    using SBO.UI.FormItems.Xml;
    using SBO.Logging;
    using SBO.QuariFen;
    using SBO.QuariFen.Control;

    using Shared.Control;

    using UniversalFunctions;

    #endregion

    public class AllSystemForms : ModuleFormAdapter
    {
        /// <summary>
        /// Only presses and combo selections on item UIDs that start with this prefix are
        /// dispatched to PerformFunction. A configured ButtonUid without it never runs its
        /// function.
        /// </summary>
        private const string FunctionButtionUidPrefix = "BOY_99";

        /// <summary>
        /// Toggles across UDO visibility events. The first matching event only flips it to false
        /// and returns; the next one does the work and sets it back to true, so buttons are added
        /// on every second such event. The flag belongs to the instance and is shared by all UDO
        /// form types.
        /// </summary>
        private bool _firstEvent = true;

        public AllSystemForms(AddonData addonData) : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Form types "0", "169" and "198" skip all button handling here. The form "150" switch
            // at the end still runs for every type.
            if (pVal.FormTypeEx != "0"
                && pVal.FormTypeEx != "169"
                && pVal.FormTypeEx != "198")
            {
                // Non-UDO forms get their buttons after a successful load. lock(this) serialises
                // this with the other configuration lookups and form changes made through the same
                // instance.
                if (!pVal.FormTypeEx.StartsWith("UDO") && pVal.IsFormLoading(EventState.AfterSuccess))
                {
                    lock (this)
                    {
                        try
                        {
                            var configuration =
                                ConfigurationController.GetConfigByFromType(
                                    pVal.FormTypeEx,
                                    UserInformation.CurrentUser.Username);
                            // No configuration for this form type and user means the form is left
                            // unchanged.
                            if (configuration != null)
                            {
                                // Order matters: the buttons must exist before Refocus and
                                // ReEnableButtons touch the form. ReEnableButtons looks items up
                                // by ButtonUid. Passing the configuration spares it a second
                                // lookup.
                                AddButtonsToForm(eventForm, configuration);
                                Refocus.DoRefocus(eventForm);
                                ReEnableButtons(eventForm, pVal.FormTypeEx, configuration);
                            }
                        }
                        catch (Exception exception)
                        {
                            // Any failure ends as a status-bar warning followed by UnFreeze on the
                            // form. An empty Buttons list is one such failure.
                            Notification.StatusbarWarning(exception.Message);
                            eventForm.UnFreeze();
                        }
                    }
                }
                else if (!pVal.FormTypeEx.StartsWith("UDO")
                         && pVal.IsFormLoading(EventState.BeforeAction)
                         && B1Form.IsSystemForm(pVal.FormTypeEx, eventForm))
                {
                    // Before a system form loads, only its size is adjusted. The buttons come
                    // later from the AfterSuccess load branch above.
                    TestForNeededChangeFormWidthAndHeight(eventForm, pVal.FormTypeEx);
                }
                else
                {
                    // UDO forms never take the load branches above. They get their buttons when
                    // they become visible, and before-action and after-action visibility events
                    // both go through the same toggle.
                    if (pVal.FormTypeEx.StartsWith("UDO") &&
                        (pVal.IsUdoFormVisible(EventState.AfterAction) || pVal.IsUdoFormVisible(EventState.BeforeAction)))
                    {
                        if (_firstEvent)
                        {
                            _firstEvent = false;
                            // The first event of each pair is dropped without touching the form.
                            return;
                        }

                        _firstEvent = true;
                        lock (this)
                        {
                            try
                            {
                                var configuration =
                                    ConfigurationController.GetConfigByFromType(
                                        pVal.FormTypeEx,
                                        UserInformation.CurrentUser.Username);
                                if (configuration != null)
                                {
                                    AddButtonsToForm(eventForm, configuration);
                                    Refocus.DoRefocus(eventForm);
                                    ReEnableButtons(eventForm, pVal.FormTypeEx, configuration);
                                    // Unlike the non-UDO path, the resize runs after the buttons
                                    // are added, because UDO forms never reach the BeforeAction
                                    // load branch.
                                    TestForNeededChangeFormWidthAndHeight(eventForm, pVal.FormTypeEx);
                                }
                            }
                            catch (Exception exception)
                            {
                                Notification.StatusbarWarning(exception.Message);
                                eventForm.UnFreeze();
                            }
                        }
                    }
                    else
                    {
                        // Remaining events: only after-action presses and combo selections on
                        // prefixed items lead to a function. The companion edit text UID, the
                        // button UID plus "E", is passed as the formatted-search field.
                        if (!pVal.BeforeAction)
                        {
                            if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED || pVal.EventType == BoEventTypes.et_COMBO_SELECT)
                            {
                                if (pVal.ItemUID.StartsWith(FunctionButtionUidPrefix))
                                {
                                    // The button is resolved by item UID, form type and user. A
                                    // null result means the press is ignored.
                                    var configurationButton =
                                        ConfigurationController.GetButton(
                                            pVal.ItemUID,
                                            pVal.FormTypeEx,
                                            UserInformation.CurrentUser.Username);
                                    if (configurationButton != null)
                                    {
                                        PerformFunction(
                                            eventForm,
                                            configurationButton.Function,
                                            pVal.ItemUID + "E",
                                            configurationButton.FormattedSearchTarget,
                                            configurationButton.FormattedSearchTargetColumn,
                                            configurationButton.FormattedSearchTargetIdentifier,
                                            configurationButton.Arguments,
                                            configurationButton.UniversalFunction,
                                            pVal);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Runs after, and independently of, the branches above.
            switch (pVal.FormTypeEx)
            {
                //150 Items Master Data
                case "150":
                {
                    // When IsComboSelect reports item "24" on form "150", buttons are re-enabled.
                    // Passing null makes ReEnableButtons fetch the configuration itself.
                    if (pVal.IsComboSelect("24"))
                    {
                        ReEnableButtons(eventForm, pVal.FormTypeEx, null);
                    }
                }
                    break;
            }
        }

        /// <summary>
        /// Resizes the form only when a configuration exists for the form type and current user.
        /// Errors become a status-bar warning plus UnFreeze, as in the button-building paths of
        /// EventItem.
        /// </summary>
        private void TestForNeededChangeFormWidthAndHeight(B1Form eventForm, string formType)
        {
            lock (this)
            {
                try
                {
                    var config = ConfigurationController.GetConfigByFromType(
                        formType,
                        UserInformation.CurrentUser.Username);
                    if (config != null)
                    {
                        ChangeFormWidthAndHeight(eventForm, config);
                    }
                }
                catch (Exception exception)
                {
                    Notification.StatusbarWarning(exception.Message);
                    eventForm.UnFreeze();
                }
            }
        }

        public override void EventExternal(ExternalEvent pVal, B1Form eventForm)
        {
            base.EventExternal(pVal, eventForm);

            if (pVal.EventType == ExternalEventType.AddonFormLoaded)
            {
                // Addon forms that report loading through the external event get the same resize
                // as system forms. The next line then widens the form by one more unit on top of
                // the resized width.
                TestForNeededChangeFormWidthAndHeight(eventForm, eventForm.TypeEx);
                eventForm.Width = eventForm.Width + 1;
            }
        }

        /// <summary>
        /// Sets the form size from the configuration and widens the client area by one button
        /// column. The default button width scales with the client font size: at font 12 the factor
        /// is 12/10 = 1.2, so 100 becomes 120. A zero FormHeight or FormWidth leaves that dimension
        /// alone. The button width is added in every case, from ButtonWidth when nonzero, otherwise
        /// from the scaled default.
        /// </summary>
        private static void ChangeFormWidthAndHeight(B1Form eventForm, Configuration configuration)
        {
            int defaultButtonWidth = 100;
            int defaultFontSize = 10;
            int fontSize = ClientConfiguration.CurrentConfiguration.FontSize;
            if (fontSize != defaultFontSize)
            {
                double temp = Convert.ToDouble(fontSize)/Convert.ToDouble(defaultFontSize);
                defaultButtonWidth = Convert.ToInt32(defaultButtonWidth*temp);
            }

            // FormHeight is taken as the outer height, so the border (outer minus client) is
            // subtracted. For example, Height 500, ClientHeight 470 and FormHeight 600 give a
            // border of 30 and a ClientHeight of 570.
            int clientFormBorderHeight = eventForm.Height - eventForm.ClientHeight;
            if (configuration.FormHeight != 0)
            {
                eventForm.ClientHeight = configuration.FormHeight - clientFormBorderHeight;
            }

            if (configuration.FormWidth != 0)
            {
                // FormWidth minus 7 becomes the client width before the button column is added.
                // For example, FormWidth 600 at font 10 with no ButtonWidth gives 593 + 100 = 693.
                eventForm.ClientWidth = configuration.FormWidth - 7;
            }

            if (configuration.ButtonWidth != 0)
            {
                // The column is added to the current ClientWidth, so with FormWidth 0 each call
                // widens the form again by the button width.
                eventForm.ClientWidth = eventForm.ClientWidth + configuration.ButtonWidth;
            }
            else
            {
                eventForm.ClientWidth = eventForm.ClientWidth + defaultButtonWidth;
            }
        }

        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);
            // Every completed data load re-applies the per-mode enabled state. The configuration
            // is looked up afresh because null is passed.
            if (pVal.EventType == BoEventTypes.et_FORM_DATA_LOAD && pVal.BeforeAction == false)
            {
                ReEnableButtons(eventForm, pVal.FormTypeEx, null);
            }
        }

        /// <summary>
        /// Enables or disables each captioned button, and its companion "E" edit text, according to
        /// the form's current mode. When configuration is null it is fetched here; when none exists
        /// nothing changes. Buttons with an empty caption are skipped, matching AddNormalButton,
        /// which hides them. Any exception is written to the log as an error instead of being shown
        /// to the user.
        /// </summary>
        private static void ReEnableButtons(B1Form eventForm, string formType, Configuration configuration)
        {
            try
            {
                if (configuration == null)
                {
                    configuration = ConfigurationController.GetConfigByFromType(
                        formType,
                        UserInformation.CurrentUser.Username);
                }

                if (configuration != null)
                {
                    foreach (ConfigurationButton button in configuration.Buttons.Where(button => button.Caption != string.Empty))
                    {
                        bool activeInCurrentMode = true;
                        // Only OK, Add and Find modes have their own flags; every other mode
                        // leaves the buttons enabled.
                        switch (eventForm.Mode)
                        {
                            case BoFormMode.fm_OK_MODE:
                                if (button.ActiveInOkMode == false)
                                {
                                    activeInCurrentMode = false;
                                }

                                break;
                            case BoFormMode.fm_ADD_MODE:
                                if (button.ActiveInAddMode == false)
                                {
                                    activeInCurrentMode = false;
                                }

                                break;
                            case BoFormMode.fm_FIND_MODE:
                                if (button.ActiveInFindMode == false)
                                {
                                    activeInCurrentMode = false;
                                }

                                break;
                        }
                        // Button and companion edit text always end with the same enabled state.
                        eventForm.Items[button.ButtonUid].Enabled = activeInCurrentMode;
                        eventForm.Items[button.ButtonUid + "E"].Enabled = activeInCurrentMode;
                    }
                }
            }
            catch (Exception exception)
            {
                Log.WriteDefaultLogEntry("Unable to enable buttons of form: " + formType + " (" + exception.Message + ")", LogEntryType.Error);
            }
        }

        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            ShowAddButtonsOnTheFlyOption(pVal, eventForm);
        }

        /// <summary>
        /// Adds or removes the context-menu entry BOY_BUTTONS_ADD, for superusers only. Form types
        /// in the case list, and types starting with "-", get no entry. Any other form must be a
        /// system form or a type supported for external events. Before the right-click the entry is
        /// added, with the edit text and image when a configuration already exists and the add text
        /// and image when not. After the right-click it is removed, so the entry lives only between
        /// those two events.
        /// </summary>
        private void ShowAddButtonsOnTheFlyOption(B1RightClickEvent pVal, B1Form eventForm)
        {
            if (UserInformation.CurrentUser.IsSuperUser)
            {
                var formType = eventForm.TypeEx;
                switch (formType)
                {
                    case "40005":
                    case "198":
                    case "820":
                    case "BOY_63_01":
                    case "BOY_63_02":
                    case "60500":
                    case "60550":
                    case "60551":
                    case "60401":
                    case "169":
                        break;
                    default:
                    {
                        if (!formType.StartsWith("-"))
                        {
                            if (B1Form.IsSystemForm(formType, eventForm) ||
                                ExternalEventController.IsFormTypeSupportedForExternalEvents(formType))
                            {
                                if (pVal.BeforeAction)
                                {
                                    var configuration = ConfigurationController.GetConfigByFromType(
                                        formType,
                                        UserInformation.CurrentUser.Username);
                                    // Both images are bitmap files taken from the addon's resource
                                    // folder.
                                    var resourceFolder = AddonData.GetAddonResourceFolder();
                                    string text;
                                    string image;
                                    if (configuration != null)
                                    {
                                        text = Translation.EditFunctionButtonsOnThisWindow;
                                        image = string.Format("{0}\\edit_function_buttons.bmp", resourceFolder);
                                    }
                                    else
                                    {
                                        text = Translation.AddFunctionButtonsToThisWindow;
                                        image = string.Format("{0}\\add_function_buttons.bmp", resourceFolder);
                                    }

                                    var parent = RightClickController.GetRightClickMenuItemParent();
                                    parent.AddMenuItem("BOY_BUTTONS_ADD", text, image);
                                }
                                else
                                {
                                    B1MenuItem.RemoveMenuItem("BOY_BUTTONS_ADD");
                                }
                            }
                        }
                    }
                        break;
                }
            }
        }

        /// <summary>
        /// Queues all configured buttons in one XmlGuiGenerator pass, then links them and fills any
        /// comboboxes. Sizes scale with the client font as in ChangeFormWidthAndHeight: at font 12,
        /// 5 becomes 6, 19 becomes 23 (22.8 rounded) and 100 becomes 120. defaultButtonXPosition is
        /// passed as the helpers' ref y, so it sets each button's Top. Each helper advances it by
        /// the button height plus 5, stacking the buttons at 5, 29, 53 at font 10.
        /// </summary>
        private static void AddButtonsToForm(B1Form eventForm, Configuration configuration)
        {
            int defaultButtonWidth = 100;
            int defaultButtonXPosition = 5;
            int defaultButtonHeight = 19;
            int defaultFontSize = 10;
            int fontSize = ClientConfiguration.CurrentConfiguration.FontSize;
            if (fontSize != defaultFontSize)
            {
                double temp = Convert.ToDouble(fontSize)/Convert.ToDouble(defaultFontSize);
                defaultButtonXPosition = Convert.ToInt32(defaultButtonXPosition*temp);
                defaultButtonHeight = Convert.ToInt32(defaultButtonHeight*temp);
                defaultButtonWidth = Convert.ToInt32(defaultButtonWidth*temp);
            }

            // width is the right edge used to place buttons: FormWidth when configured, else the
            // current form width, plus the button width and 10. For example, width 500 with no
            // ButtonWidth at font 10 gives 500 + 100 + 10 = 610, so each button's Left is 610 - 20
            // - 100 = 490.
            int width = eventForm.Width;
            if (configuration.FormWidth != 0)
            {
                width = configuration.FormWidth;
            }

            if (configuration.ButtonWidth != 0)
            {
                width = width + configuration.ButtonWidth + 10;
            }
            else
            {
                width = width + defaultButtonWidth + 10;
            }

            // Add Buttons
            var guiGenerator = new XmlGuiGenerator();
            // The first button is the link target for all the others. An empty Buttons list throws
            // here, and every caller reports it as a status-bar warning.
            string firstButtonUid = configuration.Buttons[0].ButtonUid;
            foreach (var button in configuration.Buttons)
            {
                // Function "042" buttons become button comboboxes bound to a user datasource; all
                // other buttons become plain buttons.
                if (button.Function == "042")
                {
                    AddMultiButton(
                        configuration,
                        button,
                        defaultButtonWidth,
                        width,
                        ref defaultButtonXPosition,
                        defaultButtonHeight,
                        firstButtonUid,
                        guiGenerator);
                }
                else
                {
                    AddNormalButton(
                        configuration,
                        button,
                        defaultButtonWidth,
                        width,
                        ref defaultButtonXPosition,
                        defaultButtonHeight,
                        firstButtonUid,
                        guiGenerator);
                }
            }
            // Apply creates every queued item on the form at once. The linking and combobox
            // filling below look items up on the live form, so they must follow it.
            guiGenerator.Apply(eventForm.UniqueID);

            foreach (var button in configuration.Buttons)
            {
                // Every button except the first is linked to it on the live item as well, in
                // addition to the LinkTo already set in the XML.
                if (button.ButtonUid != firstButtonUid)
                {
                    var item = eventForm.Items[button.ButtonUid];
                    item.LinkTo(firstButtonUid);
                }

                if (button.Function == "042")
                {
                    // Multi-button choices come from the MultiButton configuration and show
                    // descriptions only. The first key is selected when any exist; an empty list
                    // leaves the datasource value unset.
                    var validValues = MultiButtonController.GetValidValuesForMultiButton(button.MultiButton);
                    var combobox = eventForm.ButtonComboboxes[button.ButtonUid];
                    combobox.InnerButtonCombo.ExpandType = BoExpandType.et_DescriptionOnly;
                    combobox.SetValidValues(validValues);
                    if (validValues.Count > 0)
                    {
                        combobox.SetDatasourceValue(validValues.Keys.First());
                    }
                }
            }
        }

        /// <summary>
        /// Queues one multi-button combobox and its companion edit text at the current y, then
        /// advances y by buttonHeight + 5. The combobox is bound to a new short-text user
        /// datasource of 30 characters, named button UID plus "U". AddButtonsToForm later sets its
        /// first value through SetDatasourceValue.
        /// </summary>
        private static void AddMultiButton(
            Configuration configuration,
            ConfigurationButton button,
            int defaultButtonWidth,
            int width,
            ref int y,
            int buttonHeight,
            string firstButtonUid,
            XmlGuiGenerator guiGenerator)
        {
            var buttonCombobox = new XmlButtonComboBox(button.ButtonUid, button.Caption);

            int usedButtonWidth = defaultButtonWidth;
            if (configuration.ButtonWidth != 0)
            {
                usedButtonWidth = configuration.ButtonWidth;
            }

            // Right-aligns the control 20 units inside width; see the worked example in
            // AddButtonsToForm.
            int x = width - 20 - usedButtonWidth;

            buttonCombobox.Left = x;
            buttonCombobox.Width = usedButtonWidth;
            buttonCombobox.Top = y;
            buttonCombobox.Height = buttonHeight;
            buttonCombobox.LinkTo = firstButtonUid;
            string datasourceUid = button.ButtonUid + "U";
            buttonCombobox.DatabindAlias = datasourceUid;
            buttonCombobox.EditableInFindMode = button.ActiveInFindMode;
            buttonCombobox.EditableInAddMode = button.ActiveInAddMode;
            buttonCombobox.EditableInOkMode = button.ActiveInOkMode;

            // The companion edit text is named button UID plus "E". It sits 250 beyond the
            // button's right edge, for example 490 + 100 + 250 = 840 when width is 610, and has
            // TabOrder -1. PerformFunction receives this UID as the formatted-search field.
            var functionButton = new XmlEditText(button.ButtonUid + "E")
            {
                Left = x + usedButtonWidth + 250,
                Width = 25,
                Top = y,
                Height = 14,
                TabOrder = -1
            };
            y = y + buttonHeight + 5;
            var datasourceMb = new XmlUserDatasource(datasourceUid, BoDataType.dt_SHORT_TEXT, 30);
            guiGenerator.AddUserDatasource(datasourceMb);

            guiGenerator.AddItem(buttonCombobox);
            guiGenerator.AddItem(functionButton);
        }

        /// <summary>
        /// Lays out a plain button the same way as AddMultiButton, but without a datasource. A
        /// button with an empty caption is still created and linked, just made invisible.
        /// </summary>
        private static void AddNormalButton(
            Configuration configuration,
            ConfigurationButton button,
            int defaultButtonWidth,
            int width,
            ref int y,
            int buttonHeight,
            string firstButtonUid,
            XmlGuiGenerator guiGenerator)
        {
            var buttonButton = new XmlButton(button.ButtonUid, button.Caption);
            if (button.Caption == string.Empty)
            {
                buttonButton.Visible = false;
            }

            int usedButtonWidth = defaultButtonWidth;
            if (configuration.ButtonWidth != 0)
            {
                usedButtonWidth = configuration.ButtonWidth;
            }

            int x = width - 20 - usedButtonWidth;

            buttonButton.Left = x;
            buttonButton.Width = usedButtonWidth;
            buttonButton.Top = y;
            buttonButton.Height = buttonHeight;
            buttonButton.LinkTo = firstButtonUid;
            buttonButton.EditableInFindMode = button.ActiveInFindMode;
            buttonButton.EditableInAddMode = button.ActiveInAddMode;
            buttonButton.EditableInOkMode = button.ActiveInOkMode;

            var functionButton = new XmlEditText(button.ButtonUid + "E")
            {
                Left = x + usedButtonWidth + 250,
                Width = 25,
                Top = y,
                Height = 14,
                TabOrder = -1
            };
            y = y + buttonHeight + 5;

            guiGenerator.AddItem(buttonButton);
            guiGenerator.AddItem(functionButton);
        }

        /// <summary>
        /// Runs the action behind a pressed function button. The function code selects the action,
        /// and codes not listed do nothing. Any exception is shown as a status-bar error prefixed
        /// with the translated activation-error text.
        /// </summary>
        private void PerformFunction(
            B1Form eventForm,
            string function,
            string formattedSearchField,
            string target,
            string targetColumn,
            string targetIdentifier,
            string targetMenuUidOrParam,
            string universalFunction,
            B1ItemEvent pVal)
        {
            try
            {
                // For a multi-button, the selected combobox value is split at '_' into a
                // configuration id and a button id: "3_7" gives 3 and 7. The matching line's
                // function and universal function replace the ones passed in.
                if (function == "042")
                {
                    var value = eventForm.ButtonComboboxes[pVal.ItemUID].SelectedValue;
                    var valueSplit = value.Split('_');
                    // A value without '_', or with non-numeric parts, throws and ends in the catch
                    // below.
                    int configId = System.Convert.ToInt32(valueSplit[0]);
                    int buttonId = System.Convert.ToInt32(valueSplit[1]);

                    var multiButtonLine = MultiButtonController.GetMultiButtonLine(configId, buttonId);

                    function = multiButtonLine.Function;
                    universalFunction = multiButtonLine.UniversalFunction;
                }

                switch (function)
                {
                    case "000":
                        // Only "000" uses the target, column and identifier arguments, with the
                        // companion edit text as the field.
                        FormattedSearch.Execute(target, formattedSearchField, targetColumn, targetIdentifier, eventForm);
                        break;
                    case "004":
                        // These four codes share one default-document helper and differ only in
                        // the id pair passed.
                        ActivateWindow.ExecuteDefaultDocument(eventForm, "2053", "2308");
                        break;
                    case "005":
                        ActivateWindow.ExecuteDefaultDocument(eventForm, "2055", "2309");
                        break;
                    case "003":
                        ActivateWindow.ExecuteDefaultDocument(eventForm, "2051", "2306");
                        break;
                    case "012":
                        ActivateWindow.ExecuteDefaultDocument(eventForm, "2052", "2307");
                        break;
                    case "001":
                        ActivateWindow.ExecuteQuotation(eventForm);
                        break;
                    case "002":
                        ActivateWindow.ExecuteOrder(eventForm);
                        break;
                    case "033":
                        ActivateWindow.ExecuteSalesOpportunity(eventForm);
                        break;
                    case "039":
                        ActivateWindow.ExecuteServiceCall(eventForm);
                        break;
                    case "006":
                        ActivateWindow.ExecuteBankIn(eventForm);
                        break;
                    case "007":
                        ActivateWindow.ExecuteBankOut(eventForm);
                        break;
                    case "009":
                        ActivateWindow.ExecutePostingPeriod();
                        break;
                    case "011":
                        ActivateWindow.ExecuteReconciliation(eventForm);
                        break;
                    case "018":
                        ActivateWindow.ExecuteGoodReceipt(eventForm);
                        break;
                    case "019":
                        ActivateWindow.ExecuteGoodsIssue(eventForm);
                        break;
                    case "040":
                        ActivateWindow.ExecuteInventoryTransfer(eventForm);
                        break;
                    case "024":
                        ActivateWindow.ExecuteLastPricesReport(eventForm);
                        break;
                    case "025":
                        // Codes "025", "038" and "035" take the button's configured argument.
                        // "035" also passes the event row, and "036" hands the press event and
                        // universal function name to the module.
                        UserDefinedMenu.Execute(targetMenuUidOrParam);
                        break;
                    case "038":
                        UserQuery.Execute(targetMenuUidOrParam);
                        break;
                    case "026":
                        ActivateWindow.ExecuteSpecialPrices(eventForm);
                        break;
                    case "027":
                        ActivateWindow.ExecuteDiscountGroups(eventForm);
                        break;
                    case "028":
                        ActivateWindow.ExecuteAgeing(eventForm);
                        break;
                    case "041":
                        ActivateWindow.ExecuteActivity(eventForm);
                        break;
                    case "034":
                        DataLauncher.Execute(eventForm);
                        break;
                    case "035":
                        ExternalLauncher.Execute(targetMenuUidOrParam, pVal.Row, eventForm);
                        break;
                    case "036":
                        Module.ActivateUniversalFunction(AddonData, pVal, eventForm, universalFunction);
                        break;
                }
            }
            catch (Exception exception)
            {
                Notification.StatusbarError(string.Format("{0}: {1}", Translation.ErrorDuringActivationOfButton, exception.Message));
            }
        }
    }
}
