/*
 * Builds and runs a modal SAP Business One settings form for the account balance add-on, bound to
 * the "Setup" row of the @BOY_ACCT_CONFIG user table. A click on the menu entry calls
 * ConfigurationController.GetConfig and then OpenForm. OpenForm gets the form from DesignForm,
 * which loads it from saved XML or builds it in code, then loads the row and decides which fields
 * are visible. Item events on this form type then show or hide dependent fields and send numeric
 * fields to Module.ValidateNumericValue. Pressing OK in update mode copies every control into a
 * Config and passes it to ConfigurationController.UpdateConfig. The nested structs hold the item
 * UIDs that all these steps share.
 */
namespace AccountBalance.View
{
    using AccountBalance.Control;
    using AccountBalance.IXVONIX;
    using AccountBalance.Model;

    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.UI;
    using SAPbouiCOM;

    using Collections = SBO.UI.Collections;
    using Events = SBO.UI.Events;
    using FormItems = SBO.UI.FormItems;

    /// <summary>
    /// Hooks into the add-on's event routing through ModuleFormAdapter. Both overrides call the
    /// base handler first and then react to this form's menu and items. Every helper is static and
    /// works only on the B1Form it is given, so the class keeps no per-form state between events.
    /// </summary>
    public class ConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type ID, used in three places: it names the saved XML layout in DesignForm, it is
        /// the type given to a newly built form, and EventItem compares FormTypeEx against it.
        /// Keeping it in one constant keeps those three in step.
        /// </summary>
        public const string FormType = "BOY_10_KU_CONFIG";

        /// <summary>
        /// Only forwards the add-on data to the base adapter. No form exists until the menu entry
        /// is used.
        /// </summary>
        public ConfigurationForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Opens the settings form from its menu entry. OpenForm runs only on the before-action
        /// pass, so each click builds and shows the form once rather than on both the before and
        /// the after pass.
        /// </summary>
        public override void EventMenu(Events.B1MenuEvent pVal, B1Form eventForm)
        {
            // The base handler runs for every menu event before the switch, not only for this
            // form's menu UID.
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case "BOY_10_KONFIG":
                    {
                        if (pVal.BeforeAction)
                        {
                            OpenForm();
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Handles item events for this form type only; events from other forms stop after the base
        /// handler. The checks are separate ifs rather than an else-if chain. Each one is tied to
        /// one item UID or group of UIDs, so a new handler can be added as another block without
        /// touching the others.
        /// </summary>
        public override void EventItem(Events.B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // Item "1" is the form's standard OK button. It is matched only while the form is
                // in update mode, so pressing it in plain OK mode saves nothing.
                if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE))
                {
                    UpdateConfiguration(eventForm);
                }

                // Runs after the press, so EnableDisablePayinFormInConfiguration reads the
                // checkbox's new state and shows or hides the pay-in options to match.
                if (pVal.IsItemPressed(Checkbox.PayInForm))
                {
                    EnableDisablePayinFormInConfiguration(eventForm);
                }

                // The three period-start buttons share one group and the column U_BOY_FDA1.
                // Whichever one is pressed decides whether the fixed from-date field is shown.
                if (pVal.IsItemPressed(RadioButton.FixedDateFrom) ||
                    pVal.IsItemPressed(RadioButton.FirstInMonth) ||
                    pVal.IsItemPressed(RadioButton.FirstInYear))
                {
                    ChoosePeriodFromRadioButton(pVal, eventForm);
                }

                // The period-end buttons work the same way on U_BOY_FDA2 and the fixed to-date
                // field.
                if (pVal.IsItemPressed(RadioButton.FixedDateTo) ||
                    pVal.IsItemPressed(RadioButton.LastInMonth) ||
                    pVal.IsItemPressed(RadioButton.LastInYear))
                {
                    ChoosePeriodToRadioButton(pVal, eventForm);
                }

                // Changing the partner type resets the pay-in settings, because the pay-in
                // checkbox is offered only while Customer is chosen.
                if (pVal.IsItemPressed(RadioButton.Customer) ||
                    pVal.IsItemPressed(RadioButton.Supplier))
                {
                    ChooseBpTypeInConfig(pVal, eventForm);
                }

                // The address size and pay-in address size fields share the pair 5 and 18 passed
                // to Module.ValidateNumericValue. The later blocks give the other size groups
                // their own pairs, so changing one field's limits means moving its UID into
                // another block.
                if (pVal.IsValidate(EditText.AddressString) || pVal.IsValidate(EditText.PayInFormAddressSize))
                {
                    Module.ValidateNumericValue(pVal, eventForm, 5, 18);
                }

                if (pVal.IsValidate(EditText.HeaderSize)
                    || pVal.IsValidate(EditText.DueAmountsSize)
                    || pVal.IsValidate(EditText.PayInFormFikNoSize)
                    || pVal.IsValidate(EditText.TextSize))
                {
                    // The headline, due amounts, pay-in FIK number and free text sizes share the
                    // pair 5 and 15.
                    Module.ValidateNumericValue(pVal, eventForm, 5, 15);
                }

                if (pVal.IsValidate(EditText.HeaderInfoSize)
                    || pVal.IsValidate(EditText.LinieHeaderSize)
                    || pVal.IsValidate(EditText.LinesSize))
                {
                    // The header info, line header and line sizes share the pair 5 and 12.
                    Module.ValidateNumericValue(pVal, eventForm, 5, 12);
                }

                if (pVal.IsValidate(EditText.PayInFormCreditorNoSize)
                    || pVal.IsValidate(EditText.PayInFormAmountSize))
                {
                    // The pay-in creditor number and pay-in amount sizes use the pair 5 and 11.
                    Module.ValidateNumericValue(pVal, eventForm, 5, 11);
                }

                if (pVal.IsValidate(EditText.NumberOfLinesPerPage))
                {
                    // Lines per page is checked with 1 and 55, apart from the font-size groups.
                    Module.ValidateNumericValue(pVal, eventForm, 1, 55);
                }

                if (pVal.IsValidate(EditText.NumberOfLinesFromTop))
                {
                    // Lines from the top is checked with 1 and 99.
                    Module.ValidateNumericValue(pVal, eventForm, 1, 99);
                }
            }
        }

        /// <summary>
        /// Item UIDs of every checkbox on the form. DesignForm adds, places and binds these UIDs,
        /// and the event and save code look them up by the same values. All the structs here share
        /// the form's Items collection, so every UID must be unique across all of them.
        /// </summary>
        private struct Checkbox
        {
            public const string VisKunÅbneTransaktioner = "BOY_36";
            public const string VisIkkeForfaldsbeløb = "BOY_37";
            /// <summary>
            /// Controls whether ShowAmountAndDueDate, AddToInvoiceTable and OnlyFikNumber are
            /// visible, both in OpenForm and in EnableDisablePayinFormInConfiguration.
            /// </summary>
            public const string PayInForm = "BOY_38";
            public const string ShowAmountAndDueDate = "BOY_39";
            public const string AddToInvoiceTable = "BOY_77";
            public const string OnlyFikNumber = "BOY_94";
            public const string AdresseFed = "BOY_40";
            public const string OverskriftFed = "BOY_41";
            public const string HeaderInfoFed = "BOY_42";
            public const string LinieHeaderFed = "BOY_43";
            public const string LinierFed = "BOY_44";
            public const string ForfaldsbeløbFed = "BOY_45";
            public const string GiroKreditornrFed = "BOY_46";
            public const string GiroAdresserFed = "BOY_47";
            public const string GiroBeløbFed = "BOY_48";
            public const string GiroFikNumberFed = "BOY_49";
            public const string TekstFed = "BOY_83";
            public const string AdresseKursiv = "BOY_50";
            public const string OverskriftKursiv = "BOY_51";
            public const string HeaderInfoKursiv = "BOY_52";
            public const string LinieHeaderKursiv = "BOY_53";
            public const string LinierKursiv = "BOY_54";
            public const string ForfaldsbeløbKursiv = "BOY_55";
            public const string GiroKreditornrKursiv = "BOY_56";
            public const string GiroAdresserKursiv = "BOY_57";
            public const string PayInFormAmountItalic = "BOY_58";
            public const string PayInFormItalic = "BOY_59";
            public const string TextItalic = "BOY_84";
            public const string ShowCompanyAddress = "BOY_89";
            public const string ShowBankInformation = "BOY_90";
            public const string ShowHeaderText = "BOY_91";
            public const string ShowPayInAddress = "BOY_92";
        }

        /// <summary>
        /// UIDs of the font combo boxes, one for each printed text area. All of them are filled
        /// from the same three-font list built in DesignForm.
        /// </summary>
        private struct ComboBox
        {
            public const string Adresse = "BOY_18";
            public const string Overskrift = "BOY_19";
            public const string HeaderInfo = "BOY_20";
            public const string LinieHeader = "BOY_21";
            public const string Linier = "BOY_22";
            public const string Forfaldsbeløb = "BOY_23";
            public const string GiroKreditornr = "BOY_24";
            public const string GiroAdresser = "BOY_25";
            public const string GiroBeløb = "BOY_26";
            public const string GiroFikNumber = "BOY_27";
            public const string Tekst = "BOY_82";
        }

        /// <summary>
        /// UIDs of the edit texts: the two fixed dates, the per-area size fields, the two line
        /// counts and the free text area. EventItem range-checks the numeric fields. The two date
        /// fields are visible only while their fixed-date option is selected.
        /// </summary>
        private struct EditText
        {
            public const string FixedDateFrom = "BOY_60";
            public const string FixedDateTo = "BOY_61";
            public const string AddressString = "BOY_62";
            public const string HeaderSize = "BOY_63";
            public const string HeaderInfoSize = "BOY_64";
            public const string LinieHeaderSize = "BOY_65";
            public const string LinesSize = "BOY_66";
            public const string DueAmountsSize = "BOY_67";
            public const string PayInFormCreditorNoSize = "BOY_68";
            public const string PayInFormAddressSize = "BOY_69";
            public const string PayInFormAmountSize = "BOY_70";
            public const string PayInFormFikNoSize = "BOY_71";
            public const string NumberOfLinesPerPage = "BOY_76";
            public const string NumberOfLinesFromTop = "BOY_80";
            public const string Text = "BOY_81";
            public const string TextSize = "BOY_85";
        }

        /// <summary>
        /// UIDs of the option buttons, in three groups: partner type (U_BOY_FP), period start
        /// (U_BOY_FDA1) and period end (U_BOY_FDA2). The selected button in each group writes its
        /// ValOn code into that group's column.
        /// </summary>
        private struct RadioButton
        {
            public const string Customer = "BOY_28";
            public const string Supplier = "BOY_29";
            public const string FixedDateFrom = "BOY_30";
            public const string FirstInMonth = "BOY_31";
            public const string FirstInYear = "BOY_32";
            public const string FixedDateTo = "BOY_33";
            public const string LastInMonth = "BOY_34";
            public const string LastInYear = "BOY_35";
        }

        /// <summary>
        /// UIDs of the two frames, one drawn around the left options column and one around the
        /// right font column.
        /// </summary>
        private struct Rectangles
        {
            public const string BpAndDateOptions = "BOY_72";
            public const string FontAndTextOptions = "BOY_73";
        }

        /// <summary>
        /// UIDs of the labels. Several of them anchor PlaceBelow and PlaceRightTo chains in
        /// DesignForm, so removing one breaks the placement of every item positioned from it.
        /// </summary>
        private struct StaticText
        {
            public const string PeriodeFra = "BOY_1";
            public const string PeriodeTil = "BOY_2";
            public const string Skrift = "BOY_3";
            public const string Størrelse = "BOY_4";
            public const string Type = "BOY_5";
            public const string Fed = "BOY_6";
            public const string Kursiv = "BOY_7";
            public const string Adresse = "BOY_8_";
            public const string Overskrift = "BOY_9";
            public const string HeaderInfo = "BOY_10";
            public const string LinieHeader = "BOY_11";
            public const string Linier = "BOY_12";
            public const string Forfaldsbeløb = "BOY_13";
            public const string GiroKreditorNr = "BOY_14";
            public const string GiroAdresser = "BOY_15";
            public const string GiroBeløb = "BOY_16";
            public const string GiroFikNumber = "BOY_17";
            public const string Ekstra01 = "BOY_74";
            public const string Ekstra02 = "BOY_86";
            public const string AntalLinierPrSide = "BOY_75";
            public const string AntalLinierFraTop = "BOY_78";
            public const string Tekst = "BOY_79";
            public const string VisFirmaAdresse = "BOY_87";
            public const string VisBankOplysninger = "BOY_88";
            public const string Vis = "BOY_93";
        }

        /// <summary>
        /// Shows the form with the stored settings. GetConfig is called before the form exists. The
        /// form then comes from DesignForm, is loaded and adjusted inside a freeze so the user does
        /// not see the intermediate layout, and is unfrozen in the finally block even if a step
        /// throws.
        /// </summary>
        private static void OpenForm()
        {
            ConfigurationController.GetConfig();

            var form = DesignForm();

            try
            {
                // Loads only the row whose Code is "Setup", so the form edits a single settings
                // record. Every bound control reads its value from this data source.
                form.DBDatasources["@BOY_ACCT_CONFIG"].Query(new B1Conditions("Code", "Setup"));

                form.Freeze();

                // The title gets the environment information, and focus goes to lines per page so
                // the first keyboard entry lands there.
                form.AddEnviromentInformationToTitle();
                form.EditTexts[EditText.NumberOfLinesPerPage].Focus();

                // The fixed from-date field is shown only when the stored code equals "FD", the
                // FixedDateFrom button's ValOn. Any other value, including an empty column, keeps
                // it hidden.
                var dateFrom = form.DBDatasources["@BOY_ACCT_CONFIG"].GetValueAsString("U_BOY_FDA1");
                form.EditTexts[EditText.FixedDateFrom].Visible = dateFrom == "FD";

                // The same rule applies to the to-date, read from U_BOY_FDA2.
                var dateTo = form.DBDatasources["@BOY_ACCT_CONFIG"].GetValueAsString("U_BOY_FDA2");
                form.EditTexts[EditText.FixedDateTo].Visible = dateTo == "FD";

                // With pay-in off, all three dependent checkboxes are hidden. With pay-in on but
                // no bank module, only AddToInvoiceTable is hidden. With pay-in on and the bank
                // module in use, nothing changes here, so the layout's default visibility stays.
                var payInForm = form.DBDatasources["@BOY_ACCT_CONFIG"].GetValueAsBoolean("U_BOY_PAYI");
                if (!payInForm)
                {
                    form.CheckBoxes[Checkbox.ShowAmountAndDueDate].Visible = false;
                    form.CheckBoxes[Checkbox.AddToInvoiceTable].Visible = false;
                    form.CheckBoxes[Checkbox.OnlyFikNumber].Visible = false;
                }
                else if (!Module.UseBankModule)
                {
                    form.CheckBoxes[Checkbox.AddToInvoiceTable].Visible = false;
                }
            }
            finally
            {
                // Runs on every path through the try block, including a failed query, so the form
                // is never left frozen once it exists.
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Returns the form and builds its layout in code only when B1Form.GetFromXml returns null
        /// for FormType; that path ends with SaveToXML. The build block is skipped whenever
        /// GetFromXml returns a form, so changes to the layout below take effect only on the path
        /// where it returns null.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                // Creates a modal form sized 660 by 370. The frames added at the end start at top
                // 10 and the tip is moved to y 310, so those positions must stay within this size.
                form = new B1Form(Translation.AccountBalanceConfiguration, FormType, BoFormBorderStyle.fbs_Modal, 660, 370, true);
                // Added before any control, because every control below binds to a column of this
                // data source.
                form.DBDatasources.Add("@BOY_ACCT_CONFIG");

                // Row labels for the printed text areas and the column headers of the right side.
                // The size, font, bold and italic columns are later lined up against these labels.
                form.StaticTexts.Add(StaticText.Adresse, SboTranslation.Address, 110);
                form.StaticTexts.Add(StaticText.Fed, SboTranslation.Bold, 25);
                form.StaticTexts.Add(StaticText.Forfaldsbeløb, Translation.DueAmounts, 110);
                form.StaticTexts.Add(StaticText.GiroAdresser, Translation.PayInFormAddress, 110);
                form.StaticTexts.Add(StaticText.GiroBeløb, Translation.PayInFormAmounts, 110);
                form.StaticTexts.Add(StaticText.GiroFikNumber, Translation.PayInFormFikNo, 110);
                form.StaticTexts.Add(StaticText.GiroKreditorNr, Translation.PayInFormCreditorNo, 110);
                form.StaticTexts.Add(StaticText.HeaderInfo, Translation.HeaderInfo, 110);
                form.StaticTexts.Add(StaticText.Kursiv, SboTranslation.Italic, 35);
                form.StaticTexts.Add(StaticText.LinieHeader, Translation.LineHeader, 110);
                form.StaticTexts.Add(StaticText.Linier, Translation.Lines, 110);
                form.StaticTexts.Add(StaticText.Overskrift, Translation.Headline, 110);
                form.StaticTexts.Add(StaticText.PeriodeFra, Translation.PeriodFrom + ":");
                form.StaticTexts.Add(StaticText.PeriodeTil, Translation.PeriodTo + ":");
                // Kept in a variable because the right column starts from it, with an explicit
                // move to x 220, y 15.
                var textDisplay = form.StaticTexts.Add(StaticText.Skrift, Translation.TextDisplay + ":", 120);
                form.StaticTexts.Add(StaticText.Størrelse, Translation.Size, 25);
                form.StaticTexts.Add(StaticText.Type, SboTranslation.Type, 80);

                form.StaticTexts.Add(StaticText.AntalLinierPrSide, Translation.NumberOfLinesPerPage + ":", 120);
                form.StaticTexts.Add(StaticText.AntalLinierFraTop, Translation.NumberOfLinesFromTop + ":", 120);
                form.StaticTexts.Add(StaticText.Tekst, Translation.Text, 100);

                form.StaticTexts.Add(StaticText.VisBankOplysninger, Translation.ShowBankInfo, 100);
                form.StaticTexts.Add(StaticText.VisFirmaAdresse, Translation.ShowCompanyAddress, 100);
                form.StaticTexts.Add(StaticText.Vis, SboTranslation.Show, 100);
                // Kept in a variable so it can be moved below both frames once they are laid out.
                var tipIgnoredIfOcrInstalled = form.StaticTexts.Add(StaticText.Ekstra01, Translation.TipIgnoredIfOcrInstalled, 300);
                form.StaticTexts.Add(StaticText.Ekstra02, Translation.TipUnderscoreWillWorkAsWhiteSpace, 300);

                // The fixed dates bind to U_BOY_DAT1 and U_BOY_DAT2. Their visibility is set when
                // the form opens and when a period option changes, not here.
                form.EditTexts.Add(EditText.FixedDateFrom, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_DAT1", 50);
                form.EditTexts.Add(EditText.FixedDateTo, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_DAT2", 50);

                form.EditTexts.Add(EditText.NumberOfLinesPerPage, Translation.NumberOfLinesPerPage, "@BOY_ACCT_CONFIG", "U_BOY_ANTA", 20);
                form.EditTexts.Add(EditText.NumberOfLinesFromTop, Translation.NumberOfLinesFromTop, "@BOY_ACCT_CONFIG", "U_BOY_ALFT", 20);

                // One size field per text area, each bound to its own column. These are the fields
                // EventItem range-checks with the pairs of limits.
                form.EditTexts.Add(EditText.AddressString, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_ADRS", 25);
                form.EditTexts.Add(EditText.HeaderSize, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_OVSS", 25);
                form.EditTexts.Add(EditText.HeaderInfoSize, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_HIS", 25);
                form.EditTexts.Add(EditText.LinieHeaderSize, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_LHS", 25);
                form.EditTexts.Add(EditText.LinesSize, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_LINS", 25);
                form.EditTexts.Add(EditText.DueAmountsSize, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_FFBS", 25);
                form.EditTexts.Add(EditText.PayInFormCreditorNoSize, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_GKNS", 25);
                form.EditTexts.Add(EditText.PayInFormAddressSize, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_GAS", 25);
                form.EditTexts.Add(EditText.PayInFormAmountSize, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_GBS", 25);
                form.EditTexts.Add(EditText.PayInFormFikNoSize, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_GFNS", 25);
                form.EditTexts.Add(EditText.TextSize, Translation.Text, "@BOY_ACCT_CONFIG", "U_BOY_TXST", 25);
                // A multi-line area for the free text, bound to U_BOY_TEKS.
                form.EditTexts.AddTextArea(EditText.Text, Translation.Text, "@BOY_ACCT_CONFIG", "U_BOY_TEKS", 400, 50, true);

                // One list of three font names in which each key equals its description, so the
                // value stored in each font column is the font name itself. The same collection
                // instance is passed to all eleven font combo boxes.
                var fontValidValues = new Collections.ValidValues
                    {
                        { "Helvetica", "Helvetica" },
                        { "Times_Roman", "Times_Roman" },
                        { "Courier", "Courier" },
                    };

                form.ComboBoxes.Add(ComboBox.Adresse, fontValidValues, true, "@BOY_ACCT_CONFIG", "U_BOY_ADRT", 75);
                form.ComboBoxes.Add(ComboBox.Overskrift, fontValidValues, true, "@BOY_ACCT_CONFIG", "U_BOY_OVST", 75);
                form.ComboBoxes.Add(ComboBox.HeaderInfo, fontValidValues, true, "@BOY_ACCT_CONFIG", "U_BOY_HIT", 75);
                form.ComboBoxes.Add(ComboBox.LinieHeader, fontValidValues, true, "@BOY_ACCT_CONFIG", "U_BOY_LHT", 75);
                form.ComboBoxes.Add(ComboBox.Linier, fontValidValues, true, "@BOY_ACCT_CONFIG", "U_BOY_LINT", 75);
                form.ComboBoxes.Add(ComboBox.Forfaldsbeløb, fontValidValues, true, "@BOY_ACCT_CONFIG", "U_BOY_FFBT", 75);
                form.ComboBoxes.Add(ComboBox.GiroKreditornr, fontValidValues, true, "@BOY_ACCT_CONFIG", "U_BOY_GKNT", 75);
                form.ComboBoxes.Add(ComboBox.GiroAdresser, fontValidValues, true, "@BOY_ACCT_CONFIG", "U_BOY_GAT", 75);
                form.ComboBoxes.Add(ComboBox.GiroBeløb, fontValidValues, true, "@BOY_ACCT_CONFIG", "U_BOY_GBT", 75);
                form.ComboBoxes.Add(ComboBox.GiroFikNumber, fontValidValues, true, "@BOY_ACCT_CONFIG", "U_BOY_GFNT", 75);
                form.ComboBoxes.Add(ComboBox.Tekst, fontValidValues, true, "@BOY_ACCT_CONFIG", "U_BOY_TXT", 75);

                // Option buttons are grouped by naming the previous button in the last argument;
                // the first button of a group passes an empty string. Customer and Supplier both
                // write to U_BOY_FP.
                FormItems.B1OptionBtn customer = form.OptionBtns.Add(RadioButton.Customer, SboTranslation.Customers, "@BOY_ACCT_CONFIG", "U_BOY_FP", string.Empty);
                FormItems.B1OptionBtn supplier = form.OptionBtns.Add(RadioButton.Supplier, SboTranslation.Suppliers, "@BOY_ACCT_CONFIG", "U_BOY_FP", RadioButton.Customer);

                // The codes "C" and "S" are the same ones UpdateConfiguration writes for the
                // partner type, so changing them here means changing that expression too.
                customer.ValOn = "C";
                customer.ValOff = "S";
                supplier.ValOn = "S";
                supplier.ValOff = "C";

                FormItems.B1OptionBtn dateFrom = form.OptionBtns.Add(RadioButton.FixedDateFrom, SboTranslation.Date, "@BOY_ACCT_CONFIG", "U_BOY_FDA1", string.Empty);
                FormItems.B1OptionBtn dateFromOption02 = form.OptionBtns.Add(RadioButton.FirstInMonth, Translation.FirstInMonth, "@BOY_ACCT_CONFIG", "U_BOY_FDA1", RadioButton.FixedDateFrom);
                FormItems.B1OptionBtn dateFromOption03 = form.OptionBtns.Add(RadioButton.FirstInYear, Translation.FirstInYear, "@BOY_ACCT_CONFIG", "U_BOY_FDA1", RadioButton.FirstInMonth);

                // The start codes "FD", "FM" and "FA" must match what OpenForm compares against
                // and what UpdateConfiguration builds. Each option's ValOff is an empty string.
                dateFrom.ValOn = "FD";
                dateFrom.ValOff = string.Empty;

                dateFromOption02.ValOn = "FM";
                dateFromOption02.ValOff = string.Empty;

                dateFromOption03.ValOn = "FA";
                dateFromOption03.ValOff = string.Empty;

                // Widened to 150 so the longer month and year captions fit. The fixed-date button
                // keeps its default width because its edit text sits right next to it.
                dateFromOption02.Width = 150;
                dateFromOption03.Width = 150;

                FormItems.B1OptionBtn dateTo = form.OptionBtns.Add(RadioButton.FixedDateTo, SboTranslation.Date, "@BOY_ACCT_CONFIG", "U_BOY_FDA2", string.Empty);
                FormItems.B1OptionBtn dateToOption02 = form.OptionBtns.Add(RadioButton.LastInMonth, Translation.LastInMonth, "@BOY_ACCT_CONFIG", "U_BOY_FDA2", RadioButton.FixedDateTo);
                FormItems.B1OptionBtn dateToOption03 = form.OptionBtns.Add(RadioButton.LastInYear, Translation.LastInYear, "@BOY_ACCT_CONFIG", "U_BOY_FDA2", RadioButton.LastInMonth);

                dateTo.ValOn = "FD";
                dateTo.ValOff = string.Empty;

                // The end codes "SM" and "SA" match the strings UpdateConfiguration builds. "FD"
                // is the only code shared with the start group.
                dateToOption02.ValOn = "SM";
                dateToOption02.ValOff = string.Empty;

                dateToOption03.ValOn = "SA";
                dateToOption03.ValOff = string.Empty;

                dateToOption02.Width = 150;
                dateToOption03.Width = 150;

                // General option checkboxes, each bound to its own U_BOY_ column.
                form.CheckBoxes.Add(Checkbox.VisKunÅbneTransaktioner, Translation.ShowOpenTransactionsOnly, "@BOY_ACCT_CONFIG", "U_BOY_VKAT", 180);
                form.CheckBoxes.Add(Checkbox.VisIkkeForfaldsbeløb, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_VIFB", 180);
                form.CheckBoxes.Add(Checkbox.PayInForm, Translation.PayInForm, "@BOY_ACCT_CONFIG", "U_BOY_PAYI", 180);
                // Kept in variables because they are moved to fixed coordinates instead of being
                // chained with PlaceBelow.
                FormItems.B1CheckBox showAmountAndDueDate = form.CheckBoxes.Add(Checkbox.ShowAmountAndDueDate, Translation.ShowAmountAndDueDate, "@BOY_ACCT_CONFIG", "U_BOY_VBOF", 170);
                FormItems.B1CheckBox addToInvoiceTable = form.CheckBoxes.Add(Checkbox.AddToInvoiceTable, Translation.AddToInvoiceTable, "@BOY_ACCT_CONFIG", "U_BOY_TTFT", 180);
                form.CheckBoxes.Add(Checkbox.OnlyFikNumber, Translation.PayInFormOnlyFIKNo, "@BOY_ACCT_CONFIG", "U_BOY_OFIK", 180);

                form.CheckBoxes.Add(Checkbox.ShowBankInformation, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_BAOP", 180);
                form.CheckBoxes.Add(Checkbox.ShowCompanyAddress, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_FADR", 180);

                // A bold flag for each text area, one column each, in the same row order as the
                // labels.
                form.CheckBoxes.Add(Checkbox.AdresseFed, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_ADRB", 25);
                form.CheckBoxes.Add(Checkbox.OverskriftFed, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_OVSB", 25);
                form.CheckBoxes.Add(Checkbox.HeaderInfoFed, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_HIB", 25);
                form.CheckBoxes.Add(Checkbox.LinieHeaderFed, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_LHB", 25);
                form.CheckBoxes.Add(Checkbox.LinierFed, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_LINB", 25);
                form.CheckBoxes.Add(Checkbox.ForfaldsbeløbFed, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_FFBB", 25);
                form.CheckBoxes.Add(Checkbox.GiroKreditornrFed, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_GKNB", 25);
                form.CheckBoxes.Add(Checkbox.GiroAdresserFed, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_GAB", 25);
                form.CheckBoxes.Add(Checkbox.GiroBeløbFed, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_GBB", 25);
                form.CheckBoxes.Add(Checkbox.GiroFikNumberFed, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_GFNB", 25);
                form.CheckBoxes.Add(Checkbox.TekstFed, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_TXB", 25);

                // An italic flag for each text area, in the same row order.
                form.CheckBoxes.Add(Checkbox.AdresseKursiv, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_ADRI", 25);
                form.CheckBoxes.Add(Checkbox.OverskriftKursiv, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_OVSI", 25);
                form.CheckBoxes.Add(Checkbox.HeaderInfoKursiv, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_HII", 25);
                form.CheckBoxes.Add(Checkbox.LinieHeaderKursiv, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_LHI", 25);
                form.CheckBoxes.Add(Checkbox.LinierKursiv, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_LINI", 25);
                form.CheckBoxes.Add(Checkbox.ForfaldsbeløbKursiv, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_FFBI", 25);
                form.CheckBoxes.Add(Checkbox.GiroKreditornrKursiv, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_GKNI", 25);
                form.CheckBoxes.Add(Checkbox.GiroAdresserKursiv, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_GAI", 25);
                form.CheckBoxes.Add(Checkbox.PayInFormAmountItalic, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_GBI", 25);
                form.CheckBoxes.Add(Checkbox.PayInFormItalic, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_GFNI", 25);
                form.CheckBoxes.Add(Checkbox.TextItalic, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_TXI", 25);

                form.CheckBoxes.Add(Checkbox.ShowHeaderText, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_OVES", 25);
                form.CheckBoxes.Add(Checkbox.ShowPayInAddress, string.Empty, "@BOY_ACCT_CONFIG", "U_BOY_FIRS", 25);

                // The left column starts from the Customer button at 10, 15. Every later item is
                // placed relative to one placed earlier, so the order of these calls matters: an
                // anchor must be positioned before anything is placed from it.
                form.Items[RadioButton.Customer].Move(10, 15);
                form.Items[StaticText.PeriodeFra].PlaceBelow(RadioButton.Customer, 10);
                form.Items[RadioButton.Supplier].PlaceRightTo(RadioButton.Customer);

                form.Items[RadioButton.FixedDateFrom].PlaceBelow(StaticText.PeriodeFra);
                form.Items[EditText.FixedDateFrom].PlaceRightTo(RadioButton.FixedDateFrom);

                form.Items[RadioButton.FirstInMonth].PlaceBelow(RadioButton.FixedDateFrom);
                form.Items[RadioButton.FirstInYear].PlaceBelow(RadioButton.FirstInMonth);

                form.Items[StaticText.PeriodeTil].PlaceBelow(RadioButton.FirstInYear, 10);
                form.Items[RadioButton.FixedDateTo].PlaceBelow(StaticText.PeriodeTil);

                form.Items[EditText.FixedDateTo].PlaceRightTo(RadioButton.FixedDateTo);

                form.Items[RadioButton.LastInMonth].PlaceBelow(RadioButton.FixedDateTo);
                form.Items[RadioButton.LastInYear].PlaceBelow(RadioButton.LastInMonth);

                form.Items[StaticText.AntalLinierPrSide].PlaceBelow(RadioButton.LastInYear, 15);
                form.Items[EditText.NumberOfLinesPerPage].PlaceRightTo(StaticText.AntalLinierPrSide);

                form.Items[StaticText.AntalLinierFraTop].PlaceBelow(StaticText.AntalLinierPrSide);
                form.Items[EditText.NumberOfLinesFromTop].PlaceRightTo(StaticText.AntalLinierFraTop);

                form.Items[Checkbox.VisKunÅbneTransaktioner].PlaceBelow(StaticText.AntalLinierFraTop);
                form.Items[Checkbox.PayInForm].PlaceBelow(Checkbox.VisKunÅbneTransaktioner);
                // Indented to x 25 under the pay-in checkbox at fixed y positions 245 and 260,
                // instead of being chained.
                showAmountAndDueDate.Move(25, 245);
                addToInvoiceTable.Move(25, 260);

                // The right column works in rows. Labels run down from the text display header.
                // The size fields, font combos, bold and italic checkboxes each start to the right
                // of the previous column header and run down in the same order, so row N of every
                // column lines up with label N.
                textDisplay.Move(220, 15);
                form.Items[StaticText.Adresse].PlaceBelow(StaticText.Skrift);
                form.Items[StaticText.Overskrift].PlaceBelow(StaticText.Adresse);
                form.Items[StaticText.HeaderInfo].PlaceBelow(StaticText.Overskrift);
                form.Items[StaticText.LinieHeader].PlaceBelow(StaticText.HeaderInfo);
                form.Items[StaticText.Linier].PlaceBelow(StaticText.LinieHeader);
                form.Items[StaticText.Forfaldsbeløb].PlaceBelow(StaticText.Linier);
                form.Items[StaticText.GiroKreditorNr].PlaceBelow(StaticText.Forfaldsbeløb);
                form.Items[StaticText.GiroAdresser].PlaceBelow(StaticText.GiroKreditorNr);
                form.Items[StaticText.GiroBeløb].PlaceBelow(StaticText.GiroAdresser);
                form.Items[StaticText.GiroFikNumber].PlaceBelow(StaticText.GiroBeløb);
                form.Items[StaticText.Tekst].PlaceBelow(StaticText.GiroFikNumber);

                form.Items[StaticText.Størrelse].PlaceRightTo(StaticText.Skrift);
                form.Items[EditText.AddressString].PlaceBelow(StaticText.Størrelse);
                form.Items[EditText.HeaderSize].PlaceBelow(EditText.AddressString);
                form.Items[EditText.HeaderInfoSize].PlaceBelow(EditText.HeaderSize);
                form.Items[EditText.LinieHeaderSize].PlaceBelow(EditText.HeaderInfoSize);
                form.Items[EditText.LinesSize].PlaceBelow(EditText.LinieHeaderSize);
                form.Items[EditText.DueAmountsSize].PlaceBelow(EditText.LinesSize);
                form.Items[EditText.PayInFormCreditorNoSize].PlaceBelow(EditText.DueAmountsSize);
                form.Items[EditText.PayInFormAddressSize].PlaceBelow(EditText.PayInFormCreditorNoSize);
                form.Items[EditText.PayInFormAmountSize].PlaceBelow(EditText.PayInFormAddressSize);
                form.Items[EditText.PayInFormFikNoSize].PlaceBelow(EditText.PayInFormAmountSize);
                form.Items[EditText.TextSize].PlaceBelow(EditText.PayInFormFikNoSize);

                // The text area hangs below the Text label with a gap of 5, followed by the
                // underscore tip and the two show labels.
                form.Items[EditText.Text].PlaceBelow(StaticText.Tekst, 5);
                form.Items[StaticText.Ekstra02].PlaceBelow(EditText.Text);
                form.Items[StaticText.VisFirmaAdresse].PlaceBelow(StaticText.Ekstra02);
                form.Items[StaticText.VisBankOplysninger].PlaceBelow(StaticText.VisFirmaAdresse);

                form.Items[StaticText.Type].PlaceRightTo(StaticText.Størrelse);
                form.Items[ComboBox.Adresse].PlaceBelow(StaticText.Type);
                form.Items[ComboBox.Overskrift].PlaceBelow(ComboBox.Adresse);
                form.Items[ComboBox.HeaderInfo].PlaceBelow(ComboBox.Overskrift);
                form.Items[ComboBox.LinieHeader].PlaceBelow(ComboBox.HeaderInfo);
                form.Items[ComboBox.Linier].PlaceBelow(ComboBox.LinieHeader);
                form.Items[ComboBox.Forfaldsbeløb].PlaceBelow(ComboBox.Linier);
                form.Items[ComboBox.GiroKreditornr].PlaceBelow(ComboBox.Forfaldsbeløb);
                form.Items[ComboBox.GiroAdresser].PlaceBelow(ComboBox.GiroKreditornr);
                form.Items[ComboBox.GiroBeløb].PlaceBelow(ComboBox.GiroAdresser);
                form.Items[ComboBox.GiroFikNumber].PlaceBelow(ComboBox.GiroBeløb);
                form.Items[ComboBox.Tekst].PlaceBelow(ComboBox.GiroFikNumber);

                // Placed below AddToInvoiceTable, which was already moved to y 260 above, so the
                // two stay together.
                form.Items[Checkbox.OnlyFikNumber].PlaceBelow(Checkbox.AddToInvoiceTable, 2);

                form.Items[StaticText.Fed].PlaceRightTo(StaticText.Type);
                form.Items[Checkbox.AdresseFed].PlaceBelow(StaticText.Fed);
                form.Items[Checkbox.OverskriftFed].PlaceBelow(Checkbox.AdresseFed);
                form.Items[Checkbox.HeaderInfoFed].PlaceBelow(Checkbox.OverskriftFed);
                form.Items[Checkbox.LinieHeaderFed].PlaceBelow(Checkbox.HeaderInfoFed);
                form.Items[Checkbox.LinierFed].PlaceBelow(Checkbox.LinieHeaderFed);
                form.Items[Checkbox.ForfaldsbeløbFed].PlaceBelow(Checkbox.LinierFed);
                form.Items[Checkbox.GiroKreditornrFed].PlaceBelow(Checkbox.ForfaldsbeløbFed);
                form.Items[Checkbox.GiroAdresserFed].PlaceBelow(Checkbox.GiroKreditornrFed);
                form.Items[Checkbox.GiroBeløbFed].PlaceBelow(Checkbox.GiroAdresserFed);
                form.Items[Checkbox.GiroFikNumberFed].PlaceBelow(Checkbox.GiroBeløbFed);
                form.Items[Checkbox.TekstFed].PlaceBelow(Checkbox.GiroFikNumberFed);

                form.Items[StaticText.Kursiv].PlaceRightTo(StaticText.Fed);
                form.Items[Checkbox.AdresseKursiv].PlaceBelow(StaticText.Kursiv);
                form.Items[Checkbox.OverskriftKursiv].PlaceBelow(Checkbox.AdresseKursiv);
                form.Items[Checkbox.HeaderInfoKursiv].PlaceBelow(Checkbox.OverskriftKursiv);
                form.Items[Checkbox.LinieHeaderKursiv].PlaceBelow(Checkbox.HeaderInfoKursiv);
                form.Items[Checkbox.LinierKursiv].PlaceBelow(Checkbox.LinieHeaderKursiv);
                form.Items[Checkbox.ForfaldsbeløbKursiv].PlaceBelow(Checkbox.LinierKursiv);
                form.Items[Checkbox.GiroKreditornrKursiv].PlaceBelow(Checkbox.ForfaldsbeløbKursiv);
                form.Items[Checkbox.GiroAdresserKursiv].PlaceBelow(Checkbox.GiroKreditornrKursiv);
                form.Items[Checkbox.PayInFormAmountItalic].PlaceBelow(Checkbox.GiroAdresserKursiv);
                form.Items[Checkbox.PayInFormItalic].PlaceBelow(Checkbox.PayInFormAmountItalic);
                form.Items[Checkbox.TextItalic].PlaceBelow(Checkbox.PayInFormItalic);

                form.Items[StaticText.Vis].PlaceRightTo(StaticText.Kursiv);
                // The extra show checkboxes sit 25 to the right of the italic checkbox in their
                // row, under the Show header.
                form.Items[Checkbox.ShowPayInAddress].PlaceRightTo(Checkbox.GiroAdresserKursiv, 25);
                form.Items[Checkbox.VisIkkeForfaldsbeløb].PlaceRightTo(Checkbox.ForfaldsbeløbKursiv, 25);
                form.Items[Checkbox.ShowHeaderText].PlaceRightTo(Checkbox.OverskriftKursiv, 25);
                // The company address and bank information checkboxes sit 33 to the right of their
                // own labels below the text area.
                form.Items[Checkbox.ShowCompanyAddress].PlaceRightTo(StaticText.VisFirmaAdresse, 33);
                form.Items[Checkbox.ShowBankInformation].PlaceRightTo(StaticText.VisBankOplysninger, 33);

                // Moved below both frames, which run from top 10 down to 10 + 295 = 305.
                tipIgnoredIfOcrInstalled.Move(220, 310);

                // Each row label is linked to one checkbox in its row.
                form.StaticTexts[StaticText.Adresse].LinkTo(Checkbox.AdresseKursiv);
                form.StaticTexts[StaticText.Overskrift].LinkTo(Checkbox.ShowHeaderText);
                form.StaticTexts[StaticText.HeaderInfo].LinkTo(Checkbox.HeaderInfoKursiv);
                form.StaticTexts[StaticText.LinieHeader].LinkTo(Checkbox.LinieHeaderKursiv);
                form.StaticTexts[StaticText.Linier].LinkTo(Checkbox.LinierKursiv);
                form.StaticTexts[StaticText.Forfaldsbeløb].LinkTo(Checkbox.VisIkkeForfaldsbeløb);
                form.StaticTexts[StaticText.GiroKreditorNr].LinkTo(Checkbox.GiroKreditornrKursiv);
                form.StaticTexts[StaticText.GiroAdresser].LinkTo(Checkbox.ShowPayInAddress);
                form.StaticTexts[StaticText.GiroBeløb].LinkTo(Checkbox.PayInFormAmountItalic);
                form.StaticTexts[StaticText.GiroFikNumber].LinkTo(Checkbox.PayInFormItalic);
                form.StaticTexts[StaticText.Tekst].LinkTo(Checkbox.TextItalic);
                form.StaticTexts[StaticText.VisBankOplysninger].LinkTo(Checkbox.ShowBankInformation);
                form.StaticTexts[StaticText.VisFirmaAdresse].LinkTo(Checkbox.ShowCompanyAddress);
                // Sets the two frames side by side, both starting at top 10: the left one at left
                // 5, the right one at left 210.
                FormItems.B1Rectangle dateOptions = form.Rectangles.Add(Rectangles.BpAndDateOptions, 200, 295);
                dateOptions.Top = 10;
                dateOptions.Left = 5;
                FormItems.B1Rectangle fontOptions = form.Rectangles.Add(Rectangles.FontAndTextOptions, 420, 295);
                fontOptions.Top = 10;
                fontOptions.Left = 210;

                form.AddSupportForHebrewLanguage();
                // Saves the built layout; GetFromXml is checked for it at the top of the method.
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Resets the pay-in choices when the partner type changes. PayInForm and
        /// ShowAmountAndDueDate are cleared in the data source first, whichever button was pressed.
        /// The PayInForm checkbox is then shown for Customer and hidden for Supplier. Update
        /// refreshes the form at the end.
        /// </summary>
        private static void ChooseBpTypeInConfig(Events.B1ItemEvent pVal, B1Form eventForm)
        {
            eventForm.CheckBoxes[Checkbox.PayInForm].SetDatasourceValue(false);
            eventForm.CheckBoxes[Checkbox.ShowAmountAndDueDate].SetDatasourceValue(false);

            switch (pVal.ItemUID)
            {
                case RadioButton.Customer:
                    {
                        eventForm.CheckBoxes[Checkbox.PayInForm].Visible = true;
                        break;
                    }

                case RadioButton.Supplier:
                    {
                        eventForm.CheckBoxes[Checkbox.PayInForm].Visible = false;
                        break;
                    }
            }

            // Hidden whichever type was chosen, because PayInForm has just been cleared.
            eventForm.CheckBoxes[Checkbox.ShowAmountAndDueDate].Visible = false;
            eventForm.CheckBoxes[Checkbox.OnlyFikNumber].Visible = false;

            if (Module.UseBankModule)
            {
                eventForm.CheckBoxes["BOY_77"].Visible = false;
            }

            eventForm.Update();
        }

        /// <summary>
        /// Keeps the fixed to-date field in step with the chosen end option. Every case clears the
        /// stored date, so switching options never carries an old fixed date along. The field is
        /// then hidden for the month or year options, or shown and focused for a fixed date.
        /// </summary>
        private static void ChoosePeriodToRadioButton(Events.B1ItemEvent pVal, B1Form eventForm)
        {
            switch (pVal.ItemUID)
            {
                case RadioButton.LastInMonth:
                case RadioButton.LastInYear:
                    {
                        eventForm.EditTexts[EditText.FixedDateTo].SetDatasourceValue(string.Empty);
                        // Focus moves to the address size field before the date field is hidden,
                        // so the field being hidden is not the focused one. Swapping these two
                        // lines reverses that order.
                        eventForm.EditTexts[EditText.AddressString].Focus();
                        eventForm.EditTexts[EditText.FixedDateTo].Visible = false;
                        break;
                    }

                case RadioButton.FixedDateTo:
                    {
                        // Cleared even when the fixed date is chosen again, so each press of this
                        // button starts with an empty date.
                        eventForm.EditTexts[EditText.FixedDateTo].SetDatasourceValue(string.Empty);
                        eventForm.EditTexts[EditText.FixedDateTo].Visible = true;
                        eventForm.EditTexts[EditText.FixedDateTo].Focus();
                        break;
                    }
            }
        }

        /// <summary>
        /// The period-start counterpart of ChoosePeriodToRadioButton, acting on the fixed from-date
        /// field and the FirstInMonth and FirstInYear buttons.
        /// </summary>
        private static void ChoosePeriodFromRadioButton(Events.B1ItemEvent pVal, B1Form eventForm)
        {
            switch (pVal.ItemUID)
            {
                case RadioButton.FirstInMonth:
                case RadioButton.FirstInYear:
                    {
                        eventForm.EditTexts[EditText.FixedDateFrom].SetDatasourceValue(string.Empty);
                        // As in the end handler, focus leaves the date field before it is hidden.
                        eventForm.EditTexts[EditText.AddressString].Focus();
                        eventForm.EditTexts[EditText.FixedDateFrom].Visible = false;
                        break;
                    }

                case RadioButton.FixedDateFrom:
                    {
                        eventForm.EditTexts[EditText.FixedDateFrom].SetDatasourceValue(string.Empty);
                        eventForm.EditTexts[EditText.FixedDateFrom].Visible = true;
                        eventForm.EditTexts[EditText.FixedDateFrom].Focus();
                        break;
                    }
            }
        }

        /// <summary>
        /// Reacts to the pay-in checkbox after its press. When it is checked, the dependent options
        /// are shown and unchecked; when it is cleared, they are unchecked and hidden.
        /// AddToInvoiceTable takes part only while Module.UseBankModule is true, in line with
        /// OpenForm, which hides it otherwise. In every case the options end up unchecked, so a
        /// toggle never leaves a hidden option set.
        /// </summary>
        private static void EnableDisablePayinFormInConfiguration(B1Form eventForm)
        {
            if (eventForm.CheckBoxes[Checkbox.PayInForm].Checked)
            {
                eventForm.CheckBoxes[Checkbox.ShowAmountAndDueDate].Visible = true;
                eventForm.CheckBoxes[Checkbox.ShowAmountAndDueDate].Checked = false;
                eventForm.CheckBoxes[Checkbox.OnlyFikNumber].Visible = true;
                eventForm.CheckBoxes[Checkbox.OnlyFikNumber].Checked = false;

                if (Module.UseBankModule)
                {
                    eventForm.CheckBoxes[Checkbox.AddToInvoiceTable].Visible = true;
                    eventForm.CheckBoxes[Checkbox.AddToInvoiceTable].Checked = false;
                }

                eventForm.Update();
            }
            else
            {
                eventForm.CheckBoxes[Checkbox.ShowAmountAndDueDate].Checked = false;
                eventForm.CheckBoxes[Checkbox.ShowAmountAndDueDate].Visible = false;
                eventForm.CheckBoxes[Checkbox.OnlyFikNumber].Visible = false;
                eventForm.CheckBoxes[Checkbox.OnlyFikNumber].Checked = false;

                if (Module.UseBankModule)
                {
                    eventForm.CheckBoxes[Checkbox.AddToInvoiceTable].Checked = false;
                    eventForm.CheckBoxes[Checkbox.AddToInvoiceTable].Visible = false;
                }

                eventForm.Update();
            }
        }

        /// <summary>
        /// Builds a Config from the current control values and passes it to
        /// ConfigurationController.UpdateConfig; it runs on the OK press in update mode. Each
        /// option group is turned into the same code its buttons store, and the partner type
        /// becomes "C" or "S".
        /// </summary>
        private static void UpdateConfiguration(B1Form eventForm)
        {
            // Forced off before the values are read, so without the bank module the Config never
            // carries AddToInvoiceTable as true.
            if (!Module.UseBankModule)
            {
                eventForm.CheckBoxes[Checkbox.AddToInvoiceTable].Checked = false;
            }

            // Only the first two buttons of each group are read; the third is the fallback.
            var dateFromIsRelative = eventForm.OptionBtns[RadioButton.FixedDateFrom].Selected;
            var dateFromIsFirstInMonth = eventForm.OptionBtns[RadioButton.FirstInMonth].Selected;
            var dateToIsRelative = eventForm.OptionBtns[RadioButton.FixedDateTo].Selected;
            var dateToIsLastInMonth = eventForm.OptionBtns[RadioButton.LastInMonth].Selected;

            // Example: FixedDateFrom selected gives "FD", FirstInMonth gives "FM", and
            // FirstInYear, or no selection at all, falls through to "FA".
            string dateFrom;
            if (dateFromIsRelative)
            {
                dateFrom = "FD";
            }
            else if (dateFromIsFirstInMonth)
            {
                dateFrom = "FM";
            }
            else
            {
                dateFrom = "FA";
            }

            // For the end: FixedDateTo gives "FD", LastInMonth gives "SM", and anything else gives
            // "SA". These must stay equal to the ValOn values set in DesignForm, since OpenForm
            // compares the stored column with "FD".
            string dateTo;
            if (dateToIsRelative)
            {
                dateTo = "FD";
            }
            else if (dateToIsLastInMonth)
            {
                dateTo = "SM";
            }
            else
            {
                dateTo = "SA";
            }

            // The arguments are positional: all 32 checkbox flags, 11 font names, 13 sizes and
            // line counts, then the partner type, the two date codes, the text and the two fixed
            // dates. Many share a type, so a swapped pair still compiles and quietly saves a value
            // under the wrong setting. Any change here must follow the order of Config's
            // constructor.
            var config = new Config(
                eventForm.CheckBoxes[Checkbox.AddToInvoiceTable].Checked,
                eventForm.CheckBoxes[Checkbox.AdresseFed].Checked,
                eventForm.CheckBoxes[Checkbox.AdresseKursiv].Checked, 
                eventForm.CheckBoxes[Checkbox.ForfaldsbeløbFed].Checked,
                eventForm.CheckBoxes[Checkbox.ForfaldsbeløbKursiv].Checked,
                eventForm.CheckBoxes[Checkbox.GiroAdresserFed].Checked,
                eventForm.CheckBoxes[Checkbox.GiroAdresserKursiv].Checked,
                eventForm.CheckBoxes[Checkbox.GiroBeløbFed].Checked,
                eventForm.CheckBoxes[Checkbox.PayInFormAmountItalic].Checked,
                eventForm.CheckBoxes[Checkbox.GiroFikNumberFed].Checked,
                eventForm.CheckBoxes[Checkbox.PayInFormItalic].Checked,
                eventForm.CheckBoxes[Checkbox.GiroKreditornrFed].Checked,
                eventForm.CheckBoxes[Checkbox.GiroKreditornrKursiv].Checked,
                eventForm.CheckBoxes[Checkbox.HeaderInfoFed].Checked,
                eventForm.CheckBoxes[Checkbox.HeaderInfoKursiv].Checked,
                eventForm.CheckBoxes[Checkbox.PayInForm].Checked,
                eventForm.CheckBoxes[Checkbox.LinieHeaderFed].Checked,
                eventForm.CheckBoxes[Checkbox.LinieHeaderKursiv].Checked,
                eventForm.CheckBoxes[Checkbox.LinierFed].Checked,
                eventForm.CheckBoxes[Checkbox.LinierKursiv].Checked,
                eventForm.CheckBoxes[Checkbox.OnlyFikNumber].Checked,
                eventForm.CheckBoxes[Checkbox.OverskriftFed].Checked,
                eventForm.CheckBoxes[Checkbox.OverskriftKursiv].Checked,
                eventForm.CheckBoxes[Checkbox.TekstFed].Checked,
                eventForm.CheckBoxes[Checkbox.TextItalic].Checked,
                eventForm.CheckBoxes[Checkbox.ShowBankInformation].Checked,
                eventForm.CheckBoxes[Checkbox.ShowAmountAndDueDate].Checked,
                eventForm.CheckBoxes[Checkbox.ShowCompanyAddress].Checked,
                eventForm.CheckBoxes[Checkbox.ShowPayInAddress].Checked,
                eventForm.CheckBoxes[Checkbox.VisIkkeForfaldsbeløb].Checked,
                eventForm.CheckBoxes[Checkbox.VisKunÅbneTransaktioner].Checked,
                eventForm.CheckBoxes[Checkbox.ShowHeaderText].Checked,
                eventForm.ComboBoxes[ComboBox.Adresse].GetDataSourceValueAsString(),
                eventForm.ComboBoxes[ComboBox.Forfaldsbeløb].GetDataSourceValueAsString(),
                eventForm.ComboBoxes[ComboBox.GiroAdresser].GetDataSourceValueAsString(),
                eventForm.ComboBoxes[ComboBox.GiroBeløb].GetDataSourceValueAsString(),
                eventForm.ComboBoxes[ComboBox.GiroFikNumber].GetDataSourceValueAsString(),
                eventForm.ComboBoxes[ComboBox.GiroKreditornr].GetDataSourceValueAsString(),
                eventForm.ComboBoxes[ComboBox.HeaderInfo].GetDataSourceValueAsString(),
                eventForm.ComboBoxes[ComboBox.Linier].GetDataSourceValueAsString(),
                eventForm.ComboBoxes[ComboBox.LinieHeader].GetDataSourceValueAsString(),
                eventForm.ComboBoxes[ComboBox.Overskrift].GetDataSourceValueAsString(),
                eventForm.ComboBoxes[ComboBox.Tekst].GetDataSourceValueAsString(),
                eventForm.EditTexts[EditText.AddressString].GetDataSourceValueAsInteger(),
                eventForm.EditTexts[EditText.NumberOfLinesFromTop].GetDataSourceValueAsInteger(),
                eventForm.EditTexts[EditText.NumberOfLinesPerPage].GetDataSourceValueAsInteger(),
                eventForm.EditTexts[EditText.DueAmountsSize].GetDataSourceValueAsInteger(),
                eventForm.EditTexts[EditText.PayInFormAddressSize].GetDataSourceValueAsInteger(),
                eventForm.EditTexts[EditText.PayInFormAmountSize].GetDataSourceValueAsInteger(),
                eventForm.EditTexts[EditText.PayInFormFikNoSize].GetDataSourceValueAsInteger(),
                eventForm.EditTexts[EditText.PayInFormCreditorNoSize].GetDataSourceValueAsInteger(),
                eventForm.EditTexts[EditText.HeaderInfoSize].GetDataSourceValueAsInteger(),
                eventForm.EditTexts[EditText.LinieHeaderSize].GetDataSourceValueAsInteger(),
                eventForm.EditTexts[EditText.LinesSize].GetDataSourceValueAsInteger(),
                eventForm.EditTexts[EditText.HeaderSize].GetDataSourceValueAsInteger(),
                eventForm.EditTexts[EditText.TextSize].GetDataSourceValueAsInteger(),
                eventForm.OptionBtns[RadioButton.Customer].Selected ? "C" : "S",
                dateFrom,
                dateTo,
                eventForm.EditTexts[EditText.Text].GetDataSourceValueAsString(),
                eventForm.EditTexts[EditText.FixedDateFrom].GetDataSourceValueAsDateTime(),
                eventForm.EditTexts[EditText.FixedDateTo].GetDataSourceValueAsDateTime());

            // The last step; nothing on the form is changed after the call.
            ConfigurationController.UpdateConfig(config);
        }
    }
}
