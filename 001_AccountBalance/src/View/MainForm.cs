/*
 * Builds and runs the account balance report dialog. DesignForm either loads the form from saved
 * XML or builds every item once. OpenForm then fills the form from the stored configuration, and
 * the two event overrides react to menu picks, clicks, validations and choose-from-list
 * selections. Controls and data sources are reached through the string UIDs in the nested structs,
 * but EventItem also matches several of these as literals, so both must stay in step. The
 * customer/supplier choice, the Fik checkbox and the bank-module flag decide which dependent
 * checkboxes are shown. Pressing the report button reads every data source and passes the values,
 * by position, to ReportGenerator.GenerateReport.
 */
namespace AccountBalance.View
{
    using AccountBalance.Control;
    using AccountBalance.Model;
    using SAPbobsCOM;
    using SAPbouiCOM;
    using SBO.QuariFen;
    using SBO.Businesslogic;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;
    using System;

    /// <summary>
    /// Adapter for the report form that turns menu and item events into building the form, updating
    /// fields and calling the report. Apart from the two overrides, every method is static and
    /// takes the B1Form it acts on, so the instance keeps no state of its own.
    /// </summary>
    public class MainForm : ModuleFormAdapter
    {
        #region Fields

        /// <summary>
        /// FormType for this form
        /// </summary>
        public const string FormType = "BOY_10_KONTOUDTOG";

        #endregion Fields

        /// <summary>
        /// Only forwards addonData to the base adapter; the form's values live in the SBO form
        /// objects.
        /// </summary>
        public MainForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Acts only for forms whose FormTypeEx is FormType. Each check is a separate if rather
        /// than else-if, so one event is tested against every handler. The UIDs are literals that
        /// mirror the nested constants (BOY_30 and BOY_31 are the option buttons, BOY_23 is
        /// Buttons.Ok, BOY_43 is Buttons.Properties, BOY_24 is CheckBox.Fik, BOY_9 is
        /// EditText.PeriodTo), so renaming a constant means changing its literal here too.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs before any of the form-specific reactions below.
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == MainForm.FormType)
            {
                if (pVal.IsValidate("BOY_37"))  // AntalLinierPrSide number of lines in editText field
                {
                    // Passes 1 and 55 as the bounds for the lines-per-page field; that value
                    // reaches the report through the AntalLinierPrSide data source.
                    Module.ValidateNumericValue(pVal, eventForm, 1, 55);
                }

                if (pVal.IsItemPressed("BOY_30") || pVal.IsItemPressed("BOY_31"))
                {
                    // Both option buttons share one handler, which tells them apart by ItemUID.
                    ChooseBpTypeInMain(pVal, eventForm);
                }

                // The pair passed here is the edit text BOY_10 (EditText.BpBegin) and its list
                // BOY_28; the picked CardCode is written into the BpBegin data source bound to
                // that edit text.
                if (pVal.IsChooseFromList("BOY_10", "BOY_28"))    // BusinessPartnerStart
                {
                    ChooseFromListBp(pVal, eventForm, MainForm.Userdatasource.BpBegin);
                }

                // Same pairing for the end of the range: edit text BOY_11 with list BOY_29,
                // written into the BpEnd data source.
                if (pVal.IsChooseFromList("BOY_11", "BOY_29"))    // BusinessPartnerFinish
                {
                    ChooseFromListBp(pVal, eventForm, MainForm.Userdatasource.BpEnd);
                }

                // Toggling the Fik checkbox shows or hides the checkboxes that depend on it and
                // resets them.
                if (pVal.IsItemPressed("BOY_24"))  // indbetalingskort Checkbox
                {
                    EnableDisableFikDataOnMain(eventForm);
                }

                if (pVal.IsValidate("BOY_9"))  // Period To
                {
                    // Each time the period end is validated, the due date is overwritten with it,
                    // so a due date typed earlier is lost.
                    SetDueDateToTheSameAsPeriodTo(eventForm);
                }

                //Produce report clicked
                if (pVal.IsItemPressed("BOY_23"))
                {
                    // Counts every report run, and separately the runs with Fik checked.
                    // skalGenerereKID is read once so that the counter and the report argument
                    // always agree.
                    Module.FeedbackUsage++;
                    var skalGenerereKID = eventForm.CheckBoxes[MainForm.CheckBox.Fik].Checked;
                    if (skalGenerereKID) Module.FeedbackUsageGotCode++;

                    // The arguments are positional, so their order must match GenerateReport's
                    // parameter list. Text flags are compared with "Y", while AddToInvoiceTable is
                    // compared with that checkbox's ValOn. The card type is cCustomer only when
                    // the Customer option is selected and cSupplier otherwise. BpGroup arrives as
                    // an integer, -1 when the All row is chosen.
                    ReportGenerator.GenerateReport(

                        eventForm.UserDatasources[MainForm.Userdatasource.PeriodeStart].ValueAsDateTime,
                        eventForm.UserDatasources[MainForm.Userdatasource.PeriodeStart].ValueAsString,
                        eventForm.UserDatasources[MainForm.Userdatasource.PeriodeEnd].ValueAsDateTime,
                        eventForm.UserDatasources[MainForm.Userdatasource.PeriodeEnd].ValueAsString,
                        eventForm.UserDatasources[MainForm.Userdatasource.BpBegin].ValueAsString,
                        eventForm.UserDatasources[MainForm.Userdatasource.BpEnd].ValueAsString,
                        eventForm.UserDatasources[MainForm.Userdatasource.DueDate].ValueAsDateTime,
                        eventForm.UserDatasources[MainForm.Userdatasource.ShowBpWithNoTransactionsButPrimo].ValueAsString == "Y",
                        eventForm.UserDatasources[MainForm.Userdatasource.ExcludeDocumentsNotDue].ValueAsString == "Y",
                        eventForm.UserDatasources[MainForm.Userdatasource.BpGroup].ValueAsInteger,
                        eventForm.UserDatasources[MainForm.Userdatasource.AddToInvoiceTable].ValueAsString == eventForm.CheckBoxes[MainForm.CheckBox.AddToInvoiceTable].ValOn,
                        eventForm.UserDatasources[MainForm.Userdatasource.Properties].ValueAsString,
                        eventForm.UserDatasources[MainForm.Userdatasource.AndOr].ValueAsString,
                        eventForm.UserDatasources[MainForm.Userdatasource.IgnoreProperties].ValueAsString,

                        eventForm.OptionBtns[MainForm.RadioButton.Customer].Selected ? BoCardTypes.cCustomer : BoCardTypes.cSupplier,

                        eventForm.CheckBoxes[MainForm.CheckBox.OnlyOpenTransactions].Checked,
                        skalGenerereKID,
                        eventForm.UserDatasources[MainForm.Userdatasource.AntalLinierPrSide].ValueAsInteger,
                        eventForm.CheckBoxes[MainForm.CheckBox.Forfaldsbeløb].Checked,
                        eventForm.CheckBoxes[MainForm.CheckBox.OnlyFikNumber].Checked,
                        eventForm.CheckBoxes[MainForm.CheckBox.ShowDueSum].Checked);
                }

                if (pVal.IsItemPressed("BOY_43"))
                {
                    // The properties dialog gets this form as its parent; UpdateProperties below
                    // writes choices onto this form after looking it up by UID.
                    PropertiesForm.OpenForm(eventForm);
                }
            }
        }

        /// <summary>
        /// Responds to the two menu entries whose UIDs are FormType followed by "1" or "2", e.g.
        /// "BOY_10_KONTOUDTOG1"; any other menu UID falls through the switch.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case MainForm.FormType + "1":
                case MainForm.FormType + "2":
                    // The form is opened only in the before-action pass, so one menu click opens
                    // it once, not once per pass.
                    if (pVal.BeforeAction)
                    {
                        OpenForm();
                    }
                    break;
            }
        }

        #region Private Methods

        /// <summary>
        /// Returns the report form, loaded from its saved XML definition when one exists, or else
        /// built item by item with data sources, choose-from-lists, controls, layout, label links
        /// and tab order.
        /// </summary>
        private static SBO.UI.B1Form DesignForm()
        {
            //Defines the form name and design
            var form = B1Form.GetFromXml(MainForm.FormType);
            // The form is built here only when GetFromXml finds nothing. Because the branch ends
            // with SaveToXML, later calls take the GetFromXml path, and edits to this branch take
            // effect only when that call returns null.
            if (form == null)
            {
                form = new B1Form(AccountBalance.IXVONIX.Translation.AccountBalanceReport,
                MainForm.FormType,
                BoFormBorderStyle.fbs_FixedNoTitle, 400, 300, false);
                // Data sources are added before the items bound to them. Flag sources are
                // one-character text holding values such as "Y" or "N"; the text lengths limit
                // what fits (50 for card codes, 64 for the properties string, 30 for the summary).
                form.UserDatasources.Add(MainForm.Userdatasource.PeriodeStart, BoDataType.dt_DATE);
                form.UserDatasources.Add(MainForm.Userdatasource.PeriodeEnd, BoDataType.dt_DATE);
                form.UserDatasources.Add(MainForm.Userdatasource.BpBegin, BoDataType.dt_SHORT_TEXT, 50);
                form.UserDatasources.Add(MainForm.Userdatasource.BpEnd, BoDataType.dt_SHORT_TEXT, 50);
                form.UserDatasources.Add(MainForm.Userdatasource.BpGroup, BoDataType.dt_LONG_NUMBER);
                form.UserDatasources.Add(MainForm.Userdatasource.DueDate, BoDataType.dt_DATE);
                form.UserDatasources.Add(MainForm.Userdatasource.Fikort, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(MainForm.Userdatasource.KunÅbne, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(MainForm.Userdatasource.Forfaldsbeløb, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(MainForm.Userdatasource.VisbeløbDato, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(MainForm.Userdatasource.KunderLeverandoerer, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(MainForm.Userdatasource.InternEksternPdf, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(MainForm.Userdatasource.AntalLinierPrSide, BoDataType.dt_LONG_NUMBER, 3);
                form.UserDatasources.Add(MainForm.Userdatasource.AddToInvoiceTable, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(MainForm.Userdatasource.OnlyFikNumber, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(MainForm.Userdatasource.ShowBpWithNoTransactionsButPrimo, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(MainForm.Userdatasource.Properties, BoDataType.dt_SHORT_TEXT, 64);
                form.UserDatasources.Add(MainForm.Userdatasource.IgnoreProperties, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(MainForm.Userdatasource.AndOr, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(MainForm.Userdatasource.PropertiesSummeryText, BoDataType.dt_SHORT_TEXT, 30);
                form.UserDatasources.Add(MainForm.Userdatasource.ExcludeDocumentsNotDue, BoDataType.dt_SHORT_TEXT, 1);

                //Valid values for a combobox will be set at formLoad

                //Valid values very dependent on what is selected on the Radiobuttons
                form.ChooseFromLists.Add(MainForm.ChooseFromList.BpBegin, "2", false, B1Conditions.CommonConditions.BpOnlyCustomers);
                // Both lists start limited to customers; ChooseBpTypeInMain swaps the conditions
                // when an option button is pressed. Both receive "2" as the same second argument.
                form.ChooseFromLists.Add(MainForm.ChooseFromList.BpEnd, "2", false, B1Conditions.CommonConditions.BpOnlyCustomers);

                // Both options bind to the shared KunderLeverandoerer source. The Supplier option
                // gets the Customer UID as its last argument, where the Customer option gets an
                // empty string; UpdateFormMainBpGroupComboBox later compares this source with the
                // Customer option's ValOn.
                form.OptionBtns.Add(MainForm.RadioButton.Customer, SBO.QuariFen.LRF.SboTranslation.Customers, MainForm.Userdatasource.KunderLeverandoerer, string.Empty);
                form.OptionBtns.Add(MainForm.RadioButton.Supplier, SBO.QuariFen.LRF.SboTranslation.Suppliers, MainForm.Userdatasource.KunderLeverandoerer, MainForm.RadioButton.Customer);

                form.StaticTexts.Add(MainForm.StaticText.BpCardCode, SBO.QuariFen.LRF.SboTranslation.BpCode);
                form.StaticTexts.Add(MainForm.StaticText.PeriodeFra, SBO.QuariFen.LRF.SboTranslation.From, 30);
                form.StaticTexts.Add(MainForm.StaticText.Periode, AccountBalance.IXVONIX.Translation.Period);
                form.StaticTexts.Add(MainForm.StaticText.PeriodeTil, SBO.QuariFen.LRF.SboTranslation.To, 30);
                form.StaticTexts.Add(MainForm.StaticText.BpFrom, SBO.QuariFen.LRF.SboTranslation.From, 30);
                form.StaticTexts.Add(MainForm.StaticText.BpTo, SBO.QuariFen.LRF.SboTranslation.To, 30);
                form.StaticTexts.Add(MainForm.StaticText.BpGroup, SBO.QuariFen.LRF.SboTranslation.BpGroup);
                form.StaticTexts.Add(MainForm.StaticText.Forfaldsdato, SBO.QuariFen.LRF.SboTranslation.DueDate, 115);

                // Edit texts are bound to their data sources here, and the rest of the class reads
                // and writes values through those sources rather than through the items.
                form.EditTexts.Add(MainForm.EditText.PeriodeStart, AccountBalance.IXVONIX.Translation.TermStartDate, MainForm.Userdatasource.PeriodeStart);
                form.EditTexts.Add(MainForm.EditText.PeriodTo, AccountBalance.IXVONIX.Translation.TermFinishDate, MainForm.Userdatasource.PeriodeEnd);
                // The BP edit texts are tied to their lists through the CardCode alias, the same
                // field ChooseFromListBp reads from the selection.
                var bpStart = form.EditTexts.Add(MainForm.EditText.BpBegin, AccountBalance.IXVONIX.Translation.BusinessPartnerStart, MainForm.Userdatasource.BpBegin);
                bpStart.SetChooseFromList(MainForm.ChooseFromList.BpBegin, "CardCode");
                var bpEnd = form.EditTexts.Add(MainForm.EditText.BpEnd, AccountBalance.IXVONIX.Translation.BusinessPartnerFinish, MainForm.Userdatasource.BpEnd);
                bpEnd.SetChooseFromList(MainForm.ChooseFromList.BpEnd, "CardCode");
                // The combo box gets its valid values at open time in
                // UpdateFormMainBpGroupComboBox, because they depend on the selected option.
                form.ComboBoxes.Add(MainForm.ComboBox.BpGroup, true, MainForm.Userdatasource.BpGroup, 220);
                form.EditTexts.Add(MainForm.EditText.DueDate, SBO.QuariFen.LRF.SboTranslation.DueDate, MainForm.Userdatasource.DueDate);

                form.Buttons.AddCancel();
                form.Buttons.AddOk(MainForm.Buttons.Ok, SBO.QuariFen.LRF.SboTranslation.Ok);

                // Each checkbox is bound to one of the one-character flag sources declared above;
                // OpenForm and the event handlers set visibility and checks later.
                form.CheckBoxes.Add(MainForm.CheckBox.OnlyOpenTransactions, AccountBalance.IXVONIX.Translation.ShowOpenTransactionsOnly, MainForm.Userdatasource.KunÅbne, 125);
                form.CheckBoxes.Add(MainForm.CheckBox.Forfaldsbeløb, AccountBalance.IXVONIX.Translation.ShowDueAmounts, MainForm.Userdatasource.Forfaldsbeløb, 200);
                form.CheckBoxes.Add(MainForm.CheckBox.Fik, AccountBalance.IXVONIX.Translation.PayInForm, MainForm.Userdatasource.Fikort, 200);
                var visbalanceDate = form.CheckBoxes.Add(MainForm.CheckBox.ShowDueSum, AccountBalance.IXVONIX.Translation.ShowAmountAndDueDate, MainForm.Userdatasource.VisbeløbDato, 200);
                var addToInvoiceTable = form.CheckBoxes.Add(MainForm.CheckBox.AddToInvoiceTable, AccountBalance.IXVONIX.Translation.AddToInvoiceTable, MainForm.Userdatasource.AddToInvoiceTable, 200);
                var onlyFikNumber = form.CheckBoxes.Add(MainForm.CheckBox.OnlyFikNumber, AccountBalance.IXVONIX.Translation.PayInFormOnlyFIKNo, MainForm.Userdatasource.OnlyFikNumber, 200);


                var ShowBpWithNoTransactionsButPrimo = form.CheckBoxes.Add(MainForm.CheckBox.ShowBpWithNoTransactionsButPrimo, AccountBalance.IXVONIX.Translation.ShowBpWithNoTransactionsButPrimo, MainForm.Userdatasource.ShowBpWithNoTransactionsButPrimo, 400);
                var excludeDocument = form.CheckBoxes.Add(MainForm.CheckBox.ExcludeDocThatAreNotYetDue, AccountBalance.IXVONIX.Translation.ExcludeDocThatAreNotYetDue, MainForm.Userdatasource.ExcludeDocumentsNotDue, 270);
                //PROPRETIES
                B1Button properties = form.Buttons.Add(MainForm.Buttons.Properties, SBO.QuariFen.LRF.SboTranslation.Properties);
                // The summary edit text is bound to PropertiesSummeryText, not Properties.
                // OpenForm disables it, so it only shows what UpdateProperties writes.
                B1EditText propertiesSummery = form.EditTexts.Add(MainForm.EditText.Properties, SBO.QuariFen.LRF.SboTranslation.Properties, MainForm.Userdatasource.PropertiesSummeryText);
                B1StaticText propertiesStatic = form.StaticTexts.Add(MainForm.StaticText.Properties, SBO.QuariFen.LRF.SboTranslation.Properties);
                form.StaticTexts.Add(MainForm.StaticText.AntalLinierPrSide, AccountBalance.IXVONIX.Translation.NumberOfLinesPerPage + ":", 115);
                form.EditTexts.Add(MainForm.EditText.NumberOfPagesPerPage, AccountBalance.IXVONIX.Translation.NumberOfLinesPerPage, MainForm.Userdatasource.AntalLinierPrSide, 20);
                // Layout starts after every item exists. Each item is placed relative to one
                // already positioned, beginning with the Customer option moved to (10, 15), so the
                // order of these calls matters.
                form.OptionBtns[MainForm.RadioButton.Customer].Move(10, 15);
                form.OptionBtns[MainForm.RadioButton.Supplier].PlaceRightTo(
                MainForm.RadioButton.Customer);
                form.StaticTexts[MainForm.StaticText.BpCardCode].PlaceBelow(
                MainForm.RadioButton.Customer);
                form.StaticTexts[MainForm.StaticText.BpFrom].
                PlaceRightTo(MainForm.StaticText.BpCardCode);
                form.StaticTexts[MainForm.EditText.BpBegin].
                PlaceRightTo(MainForm.StaticText.BpFrom);
                form.StaticTexts[MainForm.StaticText.BpTo].
                PlaceRightTo(MainForm.EditText.BpBegin);
                form.StaticTexts[MainForm.EditText.BpEnd].
                PlaceRightTo(MainForm.StaticText.BpTo);
                form.StaticTexts[MainForm.StaticText.BpGroup].PlaceBelow(MainForm.StaticText.BpCardCode);
                form.ComboBoxes[MainForm.ComboBox.BpGroup].PlaceBelow(MainForm.EditText.BpBegin);
                form.StaticTexts[MainForm.StaticText.Periode].PlaceBelow(MainForm.StaticText.BpGroup);
                form.StaticTexts[MainForm.StaticText.PeriodeFra].
                PlaceRightTo(MainForm.StaticText.Periode);
                form.StaticTexts[MainForm.EditText.PeriodeStart].
                PlaceRightTo(MainForm.StaticText.PeriodeFra);
                form.StaticTexts[MainForm.StaticText.PeriodeTil].
                PlaceRightTo(MainForm.EditText.PeriodeStart);
                form.StaticTexts[MainForm.EditText.PeriodTo].
                PlaceRightTo(MainForm.StaticText.PeriodeTil);
                form.StaticTexts[MainForm.StaticText.Forfaldsdato].PlaceBelow(
                    MainForm.StaticText.Periode);
                form.StaticTexts[MainForm.EditText.DueDate].PlaceRightTo(
               MainForm.StaticText.Forfaldsdato, 25);
                form.StaticTexts[MainForm.StaticText.AntalLinierPrSide].PlaceBelow(
                    MainForm.StaticText.Forfaldsdato);
                form.EditTexts[MainForm.EditText.NumberOfPagesPerPage].PlaceRightTo(
                    MainForm.StaticText.AntalLinierPrSide, 25);
                form.CheckBoxes[MainForm.CheckBox.OnlyOpenTransactions].PlaceBelow(
                    MainForm.StaticText.AntalLinierPrSide);
                excludeDocument.PlaceBelow(MainForm.CheckBox.OnlyOpenTransactions);
                //Show due sum
                form.CheckBoxes[MainForm.CheckBox.Forfaldsbeløb].PlaceBelow(MainForm.CheckBox.ExcludeDocThatAreNotYetDue);
                ShowBpWithNoTransactionsButPrimo.PlaceBelow(MainForm.CheckBox.Forfaldsbeløb);
                form.CheckBoxes[MainForm.CheckBox.Fik].PlaceBelow(
                    ShowBpWithNoTransactionsButPrimo);

                // ShowDueSum is placed 15 to the right of and 15 below the Fik checkbox's top-left
                // corner, so it appears indented under Fik. The next two checkboxes stack below
                // it.
                visbalanceDate.Move(form.CheckBoxes[MainForm.CheckBox.Fik].Left + 15, form.CheckBoxes[MainForm.CheckBox.Fik].Top + 15);

                addToInvoiceTable.PlaceBelow(visbalanceDate);
                onlyFikNumber.PlaceBelow(addToInvoiceTable);

                // The properties button, its label and the summary field form a separate column
                // anchored under the period-end field.
                properties.PlaceBelow(MainForm.EditText.PeriodTo);
                propertiesStatic.PlaceBelow(properties);
                propertiesSummery.PlaceBelow(propertiesStatic);

                //Link staticTexts to controls
                form.StaticTexts[MainForm.StaticText.Periode].LinkTo(
                    MainForm.EditText.PeriodeStart);
                form.StaticTexts[MainForm.StaticText.PeriodeTil].LinkTo(
                    MainForm.EditText.PeriodTo);
                form.StaticTexts[MainForm.StaticText.BpCardCode].LinkTo(
                    MainForm.StaticText.BpFrom);
                form.StaticTexts[MainForm.StaticText.BpFrom].LinkTo(
                    MainForm.EditText.BpBegin);
                form.StaticTexts[MainForm.StaticText.BpTo].LinkTo(
                    MainForm.EditText.BpEnd);
                form.StaticTexts[MainForm.StaticText.BpGroup].LinkTo(
                    MainForm.ComboBox.BpGroup);
                form.StaticTexts[MainForm.StaticText.Forfaldsdato].LinkTo(
                    MainForm.EditText.DueDate);

                // The tab order covers only the edit texts and the combo box, running from the BP
                // range through the dates to lines per page; the checkboxes are not part of it.
                form.SetTabOrder(MainForm.EditText.BpBegin, MainForm.EditText.BpEnd,
                    MainForm.ComboBox.BpGroup, MainForm.EditText.PeriodeStart,
                    MainForm.EditText.PeriodTo, MainForm.EditText.DueDate,
                    MainForm.EditText.NumberOfPagesPerPage);
                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }
            return form;
        }

        /// <summary>
        /// Gets the designed form and fills it from ConfigurationController.GetConfig(): the
        /// customer/supplier option, the group list, the period and due dates, lines per page, and
        /// the checkboxes with their visibility. Focus ends on the start of the BP range.
        /// </summary>
        private static void OpenForm()
        {
            var form = DesignForm();

            try
            {
                // Freezing holds back redraws while many items change; the finally block unfreezes
                // the form even when reading the configuration or setting a value throws.
                form.Freeze();
                Config config;
                config = ConfigurationController.GetConfig();
                //Disable the "Properties" EditText field as this should never be changed by the user
                form.EditTexts[MainForm.EditText.Properties].Enabled = false;

                // Customer / Supplier
                if (config.KundeLeverandør == "C")
                {
                    // A value other than "C" or "S" selects neither option here.
                    form.OptionBtns[MainForm.RadioButton.Customer].Selected = true;
                }
                if (config.KundeLeverandør == "S")
                {
                    form.OptionBtns[MainForm.RadioButton.Supplier].Selected = true;
                }

                // This must follow the option selection, because the group list is chosen by
                // reading the customer/supplier data source that was just set.
                UpdateFormMainBpGroupComboBox(form);

                // Dates - PeriodStart
                var periodTo = form.EditTexts[MainForm.EditText.PeriodeStart];
                // The variable periodTo holds the period-start field. "FD" takes the configured
                // fixed date, "FM" the first day of the current month (any day in March gives the
                // 1st of March) and "FA" the 1st of January of the current year; any other value
                // leaves the field as it is.
                if (config.RdoDatoFra == "FD")
                {
                    periodTo.SetDatasourceValue(config.EdiFastDatoFra);
                }
                if (config.RdoDatoFra == "FM")
                {
                    periodTo.SetDatasourceValue(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1));
                }
                if (config.RdoDatoFra == "FA")
                {
                    int year = DateTime.Now.Year;

                    periodTo.SetDatasourceValue(new DateTime(year, 1, 1));
                }

                // Dates - PeriodEnd

                var periodEnd = form.EditTexts[MainForm.EditText.PeriodTo];
                var dueDate = form.EditTexts[MainForm.EditText.DueDate];
                // Period end and due date always get the same date here. "SM" uses DaysInMonth for
                // the last day of the current month, so February gives the 28th, or the 29th in a
                // leap year. "SA" gives the 31st of December. Any other value leaves both fields
                // as they are.
                if (config.RdoDatoTil == "FD")
                {
                    periodEnd.SetDatasourceValue(config.EdiFastDatoTil);
                    dueDate.SetDatasourceValue(config.EdiFastDatoTil);
                }
                if (config.RdoDatoTil == "SM")
                {
                    var month = DateTime.Today.Month;
                    var year = DateTime.Today.Year;
                    var lastDayOfthisMoneth = DateTime.DaysInMonth(year, month);
                    periodEnd.SetDatasourceValue(new DateTime(year, month, lastDayOfthisMoneth));
                    dueDate.SetDatasourceValue(new DateTime(year, month, lastDayOfthisMoneth));
                }
                if (config.RdoDatoTil == "SA")
                {
                    int year = DateTime.Today.Year;
                    var lastDayOfthisMoneth = DateTime.DaysInMonth(year, 12);
                    var date = new DateTime(year, 12, lastDayOfthisMoneth);
                    periodEnd.SetDatasourceValue(date);
                    dueDate.SetDatasourceValue(date);
                }

                // Antal Linier Pr Side
                form.EditTexts[MainForm.EditText.NumberOfPagesPerPage].SetDatasourceValue(config.EdiAntalLinierPrSide);

                // Vis kun åbne transaktioner
                form.CheckBoxes[MainForm.CheckBox.OnlyOpenTransactions].SetDatasourceValue(config.ChkVisKunÅbneTransaktioner);
                // Forfaldsbeløb is filled from ChkVisIkkeForfalsbeløb, as the configuration names
                // it.
                form.CheckBoxes[MainForm.CheckBox.Forfaldsbeløb].SetDatasourceValue(config.ChkVisIkkeForfalsbeløb);

                // indbetalingskort is checked so "Vis balance og forfaldsdato" is shown
                if (config.ChkIndbetalingskort && config.KundeLeverandør == "C")
                {
                    // These two branches run only for customers, so with "S" the Fik and
                    // ShowDueSum checkboxes keep their designed state. With Fik set, ShowDueSum is
                    // shown with its stored value, and form.Update refreshes the items from the
                    // data sources just written.
                    var fik = form.CheckBoxes[MainForm.CheckBox.Fik];
                    fik.SetDatasourceValue(true);
                    fik.Visible = true;

                    var visRestDato = form.CheckBoxes[MainForm.CheckBox.ShowDueSum];
                    visRestDato.SetDatasourceValue(config.ChkVisBeløbOgForfaldsdato);
                    visRestDato.Visible = true;
                    form.Update();
                }

                // indbetalingskort is unchecked so "Vis balance og forfaldsdato" is hidden
                if (!config.ChkIndbetalingskort && config.KundeLeverandør == "C")
                {
                    // ShowDueSum still gets its stored value but is hidden;
                    // EnableDisableFikDataOnMain unchecks it again when Fik is later checked.
                    form.CheckBoxes[MainForm.CheckBox.Fik].SetDatasourceValue(false);
                    var visRestDato = form.CheckBoxes[MainForm.CheckBox.ShowDueSum];
                    visRestDato.SetDatasourceValue(config.ChkVisBeløbOgForfaldsdato);
                    visRestDato.Visible = false;

                    form.Update();
                }

                var addToInvoiceTable = form.CheckBoxes[MainForm.CheckBox.AddToInvoiceTable];

                // AddToInvoiceTable is visible only when the bank module is on and Fik is
                // configured, and then its check follows ChkAddToInvoiceTable. In every other case
                // it is hidden and unchecked.
                if (!Module.UseBankModule)
                {
                    addToInvoiceTable.Visible = false;
                    addToInvoiceTable.Checked = false;
                }
                else if (config.ChkIndbetalingskort)
                {
                    if (config.ChkAddToInvoiceTable)
                    {
                        addToInvoiceTable.Checked = true;
                        addToInvoiceTable.Visible = true; ;
                    }
                    else
                    {
                        addToInvoiceTable.Checked = false;
                        addToInvoiceTable.Visible = true; ;
                    }
                }
                else
                {
                    addToInvoiceTable.Checked = false;
                    addToInvoiceTable.Visible = false;
                }

                // OnlyFikNumber is shown whenever Fik is configured, whatever the
                // customer/supplier setting, and its check follows ChkOnlyFikNumber; otherwise it
                // is hidden and unchecked.
                if (config.ChkIndbetalingskort)
                {
                    if (config.ChkOnlyFikNumber)
                    {
                        form.CheckBoxes[MainForm.CheckBox.OnlyFikNumber].Checked = true;
                        form.CheckBoxes[MainForm.CheckBox.OnlyFikNumber].Visible = true;
                    }
                    else
                    {
                        form.CheckBoxes[MainForm.CheckBox.OnlyFikNumber].Checked = false;
                        form.CheckBoxes[MainForm.CheckBox.OnlyFikNumber].Visible = true;
                    }
                }
                else
                {
                    form.CheckBoxes[MainForm.CheckBox.OnlyFikNumber].Checked = false;
                    form.CheckBoxes[MainForm.CheckBox.OnlyFikNumber].Visible = false;
                }

                // Focus starts on the start of the BP range, the first stop in the tab order.
                form.EditTexts[MainForm.EditText.BpBegin].Focus();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Copies the period end to the due date as a DateTime, working directly on the two data
        /// sources.
        /// </summary>
        private static void SetDueDateToTheSameAsPeriodTo(B1Form eventForm)
        {
            eventForm.UserDatasources[MainForm.Userdatasource.DueDate].ValueAsDateTime = eventForm.UserDatasources[MainForm.Userdatasource.PeriodeEnd].ValueAsDateTime;
        }

        /// <summary>
        /// Keeps the checkboxes that depend on Fik in step with it. Checking Fik shows ShowDueSum
        /// and OnlyFikNumber, and shows AddToInvoiceTable only when the bank module is on, all
        /// reset to unchecked. Unchecking Fik hides all three and clears them, so no hidden box
        /// stays checked and reaches the report.
        /// </summary>
        private static void EnableDisableFikDataOnMain(B1Form eventForm)
        {
            if (eventForm.CheckBoxes[MainForm.CheckBox.Fik].Checked)
            {
                ((B1Item)eventForm.CheckBoxes[MainForm.CheckBox.ShowDueSum]).Visible = true;
                eventForm.CheckBoxes[MainForm.CheckBox.ShowDueSum].Checked = false;

                ((B1Item)eventForm.CheckBoxes[MainForm.CheckBox.OnlyFikNumber]).Visible = true;
                eventForm.CheckBoxes[MainForm.CheckBox.OnlyFikNumber].Checked = false;
                if (Module.UseBankModule)
                {
                    ((B1Item)eventForm.CheckBoxes[MainForm.CheckBox.AddToInvoiceTable]).Visible = true;
                    eventForm.CheckBoxes[MainForm.CheckBox.AddToInvoiceTable].Checked = false;
                }
                else
                {
                    ((B1Item)eventForm.CheckBoxes[MainForm.CheckBox.AddToInvoiceTable]).Visible = false;
                    eventForm.CheckBoxes[MainForm.CheckBox.AddToInvoiceTable].Checked = false;                    
                }
            }
            else
            {
                eventForm.CheckBoxes[MainForm.CheckBox.ShowDueSum].Checked = false;
                ((B1Item)eventForm.CheckBoxes[MainForm.CheckBox.ShowDueSum]).Visible = false;
                ((B1Item)eventForm.CheckBoxes[MainForm.CheckBox.AddToInvoiceTable]).Visible = false;
                eventForm.CheckBoxes[MainForm.CheckBox.AddToInvoiceTable].Checked = false;
                ((B1Item)eventForm.CheckBoxes[MainForm.CheckBox.OnlyFikNumber]).Visible = false;
                eventForm.CheckBoxes[MainForm.CheckBox.OnlyFikNumber].Checked = false;
            }
        }

        /// <summary>
        /// Takes the CardCode of the first selected row (index 0), writes it into the given data
        /// source (BpBegin or BpEnd), and calls Update so the edit text shows it.
        /// </summary>
        private static void ChooseFromListBp(B1ItemEvent pVal, B1Form eventForm, string userdatasourceToSet)
        {
            var CardCode = pVal.SelectedObjects.GetValueAsString("CardCode", 0);
            eventForm.UserDatasources[userdatasourceToSet].ValueAsString = CardCode;
            eventForm.Update();
        }

        /// <summary>
        /// For the Customer option, sets the lists to customer conditions and shows Fik. For the
        /// Supplier option, sets supplier conditions, hides ShowDueSum and AddToInvoiceTable and
        /// sets Fik, ShowDueSum and AddToInvoiceTable to "N". In both cases the two BP range fields
        /// are emptied, since a code picked for the other type no longer matches the list
        /// conditions, and the group combo box is rebuilt for the new type.
        /// </summary>
        private static void ChooseBpTypeInMain(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Conditions conditions = null;
            bool showFik = false;
            switch (pVal.ItemUID)
            {
                case "BOY_30":
                    conditions = B1Conditions.CommonConditions.BpOnlyCustomers;
                    showFik = true;
                    break;

                case "BOY_31":
                    conditions = B1Conditions.CommonConditions.BpOnlySuppliers;
                    ((B1Item)eventForm.CheckBoxes[MainForm.CheckBox.ShowDueSum]).Visible = false;
                    eventForm.CheckBoxes[MainForm.CheckBox.Fik].SetDatasourceValue("N");
                    eventForm.CheckBoxes[MainForm.CheckBox.ShowDueSum].SetDatasourceValue("N");
                    eventForm.CheckBoxes[MainForm.CheckBox.AddToInvoiceTable].SetDatasourceValue("N");
                    ((B1Item)eventForm.CheckBoxes[MainForm.CheckBox.AddToInvoiceTable]).Visible = false;
                    break;
            }

            eventForm.ChooseFromLists[MainForm.ChooseFromList.BpBegin].SetConditions(conditions);
            eventForm.ChooseFromLists[MainForm.ChooseFromList.BpEnd].SetConditions(conditions);
            eventForm.EditTexts[MainForm.EditText.BpBegin].SetDatasourceValue(string.Empty);
            eventForm.EditTexts[MainForm.EditText.BpEnd].SetDatasourceValue(string.Empty);
            //Hide the payment cards stuff
            ((B1Item)eventForm.CheckBoxes[MainForm.CheckBox.Fik]).Visible = showFik;
            //Hide the FIK No stuff
            ((B1Item)eventForm.CheckBoxes[MainForm.CheckBox.OnlyFikNumber]).Visible = showFik;
            UpdateFormMainBpGroupComboBox(eventForm);
            eventForm.Update();
        }

        /// <summary>
        /// Rebuilds the group combo box for the current choice: it clears the list, adds the "-1"
        /// row labelled All, then adds the customer or supplier groups. An empty BpGroup becomes
        /// "-1", so the report gets -1 rather than an empty value; a non-empty value is kept as it
        /// is.
        /// </summary>
        private static void UpdateFormMainBpGroupComboBox(B1Form f)
        {
            // Any value other than the Customer option's ValOn, including an empty one, is treated
            // as supplier.
            bool isCustomer = f.UserDatasources[Userdatasource.KunderLeverandoerer].ValueAsString == f.OptionBtns[RadioButton.Customer].ValOn;
            var cb = f.ComboBoxes[ComboBox.BpGroup];

            cb.Clear();
            var emptyRow = new System.Collections.Generic.Dictionary<string, string>() { { "-1", SBO.QuariFen.LRF.SboTranslation.All } };
            cb.SetValidValues(emptyRow);
            var validValues = isCustomer ? ValidValuesHelper.Common.BpCustomerGroups : ValidValuesHelper.Common.BpSupplierGroups;
            cb.SetValidValues(validValues);

            if (f.UserDatasources[Userdatasource.BpGroup].ValueAsString == string.Empty)
            {
                f.UserDatasources[Userdatasource.BpGroup].ValueAsString = "-1";
            }
        }

        #endregion Private Methods

        #region Public Methods

        ///<summary>
        ///Update the form with account balance report's properties
        ///</summary>
        ///<param name="eventForm">this is the properties form</param>
        ///<param name="properties">the summery text of the properties</param>
        ///<param name="numOfCheckedProperties">how many properties have been checked</param>
        ///<param name="partenUid">a reference to the parent form - that is the account balance form</param>
        public static void UpdateProperties(B1Form eventForm, string properties, int numOfCheckedProperties, string partenUid, string ignoreProperties, string andOr)
        {
            //Get a referece to the form
            var mainForm = B1Form.GetForm(partenUid);
            // Datasources on the form is updated with the right value
            mainForm.UserDatasources[MainForm.Userdatasource.Properties].ValueAsString = properties;
            mainForm.UserDatasources[MainForm.Userdatasource.IgnoreProperties].ValueAsString = ignoreProperties;
            mainForm.UserDatasources[MainForm.Userdatasource.AndOr].ValueAsString = andOr;
            //Create summery text
            var propertiesSummeryText = GetPropertiesSummeryText(numOfCheckedProperties, andOr, ignoreProperties);
            // Only this text feeds the disabled summary field; the three raw values written above
            // are the ones GenerateReport reads.
            mainForm.UserDatasources[MainForm.Userdatasource.PropertiesSummeryText].ValueAsString = propertiesSummeryText;

            // The main form is selected before the dialog closes, so focus goes back to it.
            mainForm.Select();
            //Close the properties form
            eventForm.Close();
        }

        /// <summary>
        /// Builds the summary text. Any ignoreProperties other than "N" gives "Ignore". With "N",
        /// zero checked properties gives "None of the properties"; for example, 3 with andOr "A"
        /// gives "3 Properties ]AND[", and any other andOr gives "]OR[".
        /// </summary>
        private static string GetPropertiesSummeryText(int numOfCheckedProperties, String andOr, String ignoreProperties)
        {
            //Get text
            var summText = "Ignore";

            if (ignoreProperties == "N")
            {
                summText = "None of the properties";
                if (numOfCheckedProperties > 0)
                {

                    var sqlAndOr = andOr == "A" ? "AND" : "OR";
                    summText = numOfCheckedProperties + " Properties " + "]" + sqlAndOr + "[";
                }
            }
            return summText;
        }

        #endregion Public Methods

        #region Nested Types

        /// <summary>
        /// Button UIDs; Ok (BOY_23) is the item EventItem treats as the report trigger.
        /// </summary>
        private struct Buttons
        {
            public const string Ok = "BOY_23";
            public const string Properties = "BOY_43";
        }

        /// <summary>
        /// Checkbox UIDs; DesignForm binds each one to a flag source in Userdatasource.
        /// </summary>
        private struct CheckBox
        {
            public const string Fik = "BOY_24";
            public const string OnlyOpenTransactions = "BOY_25";
            public const string Forfaldsbeløb = "BOY_26";
            public const string ShowDueSum = "BOY_27";
            public const string AddToInvoiceTable = "BOY_38";
            public const string OnlyFikNumber = "BOY_50";
            public const string ShowBpWithNoTransactionsButPrimo = "BOY_41";
            public const string ExcludeDocThatAreNotYetDue = "BOY_51";

        }

        /// <summary>
        /// Choose-from-list UIDs; EventItem pairs each one with its BP edit text.
        /// </summary>
        private struct ChooseFromList
        {
            public const string BpBegin = "BOY_28";
            public const string BpEnd = "BOY_29";
        }

        /// <summary>
        /// The group combo box, whose BpGroup data source holds "-1" for the All row.
        /// </summary>
        private struct ComboBox
        {
            public const string BpGroup = "BOY_39";
        }

        /// <summary>
        /// Edit text UIDs. NumberOfPagesPerPage is bound to the AntalLinierPrSide data source and
        /// is the field EventItem validates between 1 and 55.
        /// </summary>
        private struct EditText
        {
            public const string PeriodeStart = "BOY_8";
            public const string PeriodTo = "BOY_9";
            public const string BpBegin = "BOY_10";
            public const string BpEnd = "BOY_11";
            public const string DueDate = "BOY_12";
            public const string NumberOfPagesPerPage = "BOY_37";
            public const string Properties = "BOY_44";
        }

        /// <summary>
        /// Option button UIDs; EventItem and ChooseBpTypeInMain test the same values as literals.
        /// </summary>
        private struct RadioButton
        {
            public const string Customer = "BOY_30";
            public const string Supplier = "BOY_31";
        }

        /// <summary>
        /// Label UIDs; DesignForm links several of them to the controls they stand beside.
        /// </summary>
        private struct StaticText
        {
            public const string Periode = "BOY_1";
            public const string PeriodeFra = "BOY_2";
            public const string PeriodeTil = "BOY_3";
            public const string BpCardCode = "BOY_4";
            public const string BpFrom = "BOY_5";
            public const string BpTo = "BOY_6";
            public const string BpGroup = "BOY_40";
            public const string Forfaldsdato = "BOY_7";
            public const string AntalLinierPrSide = "BOY_36";
            public const string Properties = "BOY_45";
        }

        /// <summary>
        /// Data source UIDs used by DesignForm, OpenForm, the event handlers and UpdateProperties;
        /// values move through these sources, while the item UIDs above address the controls that
        /// display them.
        /// </summary>
        private struct Userdatasource
        {
            public const string PeriodeStart = "BOY_13U";
            public const string PeriodeEnd = "BOY_14U";
            public const string BpBegin = "BOY_15U";
            public const string BpEnd = "BOY_16U";
            public const string BpGroup = "BOY_39U";
            public const string Fikort = "BOY_17U";
            public const string KunÅbne = "BOY_19U";
            public const string DueDate = "BOY_20U";
            public const string Forfaldsbeløb = "BOY_21U";
            public const string VisbeløbDato = "BOY_22U";
            public const string KunderLeverandoerer = "BOY_32U";
            public const string InternEksternPdf = "BOY_34U";
            public const string AntalLinierPrSide = "BOY_37U";
            public const string AddToInvoiceTable = "BOY_38U";
            public const string OnlyFikNumber = "BOY_50U";
            public const string ShowBpWithNoTransactionsButPrimo = "BOY_42";
            public const string Properties = "BOY_46U";
            public const string AndOr = "BOY_47U";
            public const string IgnoreProperties = "BOY_48U";
            public const string PropertiesSummeryText = "BOY_49U";
            public const string ExcludeDocumentsNotDue = "BOY_51U";
        }
        #endregion Nested Types
    }
}
