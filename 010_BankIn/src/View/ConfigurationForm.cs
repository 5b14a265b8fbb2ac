/*
 * Shows and edits bank import configuration records bound to the "@BOY_BANK_CONFIG" data source.
 * OpenForm builds the form through DesignForm, which loads a saved XML layout or designs one and
 * saves it. OpenForm then sets per-mode enabling and the file-type choices. EventItem routes
 * presses of button 1, browse, set-as-default and test, plus the account choose-from-list, to
 * their handlers. Handlers that change a value write the data source, refresh the form and move an
 * OK-mode form to update mode so that button 1 saves the change. EventMenu opens the form from its
 * menu and refuses to delete a configuration any import header already uses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SBO.QuariFen;
using SBO.DI.Metadata;
using SBO.UI;
using static SBO.UI.B1Conditions;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;

using SAPbouiCOM;

using BankIn.Control;
using BankIn.View;
using BankIn.Model;

namespace BankIn.View
{
	public class ConfigurationForm : ModuleFormAdapter
	{
        #region Register

        /// <summary>
        /// Serves as form type, XML layout key, configuration menu UID and configuration UDO code,
        /// so one string ties the menu click, form and object together.
        /// </summary>
        public const string FormType = "BOY_BANK_CONFIG";

		public ConfigurationForm(AddonData addonData) : base(addonData)
		{
		}

        #endregion

        #region PublicEventMethods

        /// <summary>
        /// Branches are tried in order and only the first match runs; button 1's before-action
        /// branch is checked ahead of its after-action branch.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            
            if (pVal.FormTypeEx == FormType)
            {
                // Validation runs before the add or update is committed and blocks it by clearing
                // BubbleEvent; find mode is excluded because its fields are search criteria, not a
                // record.
                if (pVal.IsItemPressed("1", EventState.Before) && !pVal.IsFormModeFind)
                {
                    ValidateData(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Button.SætSomStandard))
                {
                    SetAsDefault(pVal, eventForm);
                }
                else if (pVal.IsItemPressed("1", EventState.After) && !pVal.IsFormModeAdd)
                {
                    UpdateSetAsStandard(eventForm);
                }
                else if (pVal.IsItemPressed(Button.Browse))
                {
                    ChooseFile(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.Konto, ChooseFromLists.Konto))
                {
                    ChooseGlAccount(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Button.Test))
                {
                    TestConfiguration(eventForm);
                }
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            // When the delete control applies to this form with the given confirmation question,
            // the code in the code field is counted against import headers; a count above zero
            // cancels the delete by clearing BubbleEvent.
            if (pVal.SetupDeleteControl(eventForm, FormType, "Er du sikker på du vil slette denne konfiguration?"))
            {
                string code;

                code = eventForm.EditTexts[EditText.Kode].Value;
                if (InputRecordController.GetNumberOfRecordsConfigurationIsUsedIn(code) > 0)
                {
                    Notification.StatusbarError("Denne konfiguration kan ikke slettes da den har været brugt");
                    pVal.BubbleEvent = false;
                }
            }


            // MenuItems.Config equals FormType, so the configuration menu click opens an empty
            // form in its before-action phase.
            switch (pVal.MenuUID)
            {
                case FormType:
                    if (pVal.BeforeAction)
                    {
                        OpenForm();
                    }
                    break;
            }
        }

        #endregion

        #region EventMethods

        /// <summary>
        /// Reads the bank file for the record's saved Code through FileHandler and shows the
        /// resulting lines in ConfigurationTestForm. Any exception from building the handler,
        /// reading lines or opening the form is caught, and its message is shown only if the user
        /// asks for it.
        /// </summary>
        private static void TestConfiguration(B1Form eventForm)
        {
            try
            {
                FileHandler fileHandler = new FileHandler(eventForm.DBDatasources["@BOY_BANK_CONFIG"].GetValueAsString("Code"));
                ConfigurationTestForm.OpenForm(fileHandler.GetBankLines());
                // Reached only when reading the lines and opening the test form both succeeded.
                Notification.StatusbarSuccess("Indlæsning komplet");
            }
            catch (Exception ex)
            {
                if (Notification.Prompt("Fejl under læsning af bankfil. Kontroller opsætning og fil. Vil du se en detaljeret fejlbesked?"))
                {
                    Notification.MessageBox(ex.Message);
                }
            }
        }


        /// <summary>
        /// Takes AcctCode from the first selected row of the choose-from-list result and stores it
        /// in the account column through the data source.
        /// </summary>
        private static void ChooseGlAccount(B1ItemEvent pVal, B1Form eventForm)
        {
            string account;

            account = pVal.SelectedObjects.GetValueAsString("AcctCode", 0);
            eventForm.DBDatasources["@BOY_BANK_CONFIG"].SetValue("U_BOY_ACCT", account);
            eventForm.Update();

            // An OK-mode form is switched to update mode so that button 1 saves the value written
            // into the data source.
            if (pVal.IsFormModeOK)
            {
                eventForm.SwitchToUpdate();
            }
        }

        private static void ChooseFile(B1ItemEvent pVal, B1Form eventForm)
        {
            string filepath;

            // An empty or null path, as from a cancelled dialog, leaves the stored path and the
            // form mode unchanged.
            filepath = OpenFileDialog.ChooseFile();
            if (!string.IsNullOrEmpty(filepath))
            {
                eventForm.DBDatasources["@BOY_BANK_CONFIG"].SetValue("U_BOY_FILE", filepath);
                eventForm.Update();

                if (pVal.IsFormModeOK)
                {
                    eventForm.SwitchToUpdate();
                }
            }
        }

        
        /// <summary>
        /// Reads the default flag and code after a save; only a record marked default reaches
        /// ConfigurationController.UpdateDefault.
        /// </summary>
        private static void UpdateSetAsStandard(B1Form eventForm)
        {
            bool defaultConfig;
            string code;

            defaultConfig = eventForm.DBDatasources["@BOY_BANK_CONFIG"].GetValueAsBoolean("U_BOY_DEF");
            code = eventForm.DBDatasources["@BOY_BANK_CONFIG"].GetValueAsString("Code");
            if (defaultConfig)
            {
                ConfigurationController.UpdateDefault(code);
            }
        }

        /// <summary>
        /// The Standard checkbox is disabled in every mode, so this button sets the flag by writing
        /// "Y" into the data source after the user confirms. The change is stored when button 1 is
        /// pressed. A record that is already default only gets a warning, and the flag is never
        /// cleared here.
        /// </summary>
        private static void SetAsDefault(B1ItemEvent pVal, B1Form eventForm)
        {
            bool defaultConfig;

            defaultConfig = eventForm.DBDatasources["@BOY_BANK_CONFIG"].GetValueAsBoolean("U_BOY_DEF");
            if (!defaultConfig)
            {
                if (Notification.Prompt("Sæt som standard?", "Ja", "Nej"))
                {
                    eventForm.DBDatasources["@BOY_BANK_CONFIG"].SetValue("U_BOY_DEF", "Y");
                    eventForm.Update();

                    if (pVal.IsFormModeOK)
                    {
                        eventForm.SwitchToUpdate();
                    }
                }
            }
            else
            {
                Notification.StatusbarWarning("Allerede standard");
            }
        }

        /// <summary>
        /// Collects the label of every missing or invalid field into one comma-separated message
        /// and cancels the save if any were found. Business-partner position and minimum length
        /// accept -1 or any value of at least 1. Invoice position and length must be at least 1,
        /// and zero fails both pairs. The file path must exist as seen from the process running
        /// this form.
        /// </summary>
        private static void ValidateData(B1ItemEvent pVal, B1Form eventForm)
        {
            B1DBDatasource datasource;
            string
                code, 
                filepath, 
                account, 
                filetype, 
                missingFields = string.Empty;
            int 
                fakturaOffset,
                fakturaLengde,
                bpOffset, 
                bpMinLenght;

            datasource = eventForm.DBDatasources["@BOY_BANK_CONFIG"];
            code = datasource.GetValueAsString("Code");
            filepath = datasource.GetValueAsString("U_BOY_FILE");

            fakturaOffset = datasource.GetValueAsInteger("U_BOY_INS");
            fakturaLengde = datasource.GetValueAsInteger("U_BOY_INML");

            bpOffset = datasource.GetValueAsInteger("U_BOY_CCS");
            bpMinLenght = datasource.GetValueAsInteger("U_BOY_CCML");

            account = datasource.GetValueAsString("U_BOY_ACCT");
            filetype = datasource.GetValueAsString("U_BOY_TYPE");

            // Each failed check appends "label, "; an empty code and an empty account give "Navn,
            // Konto, ".
            if (code == string.Empty) missingFields += "Navn, ";
            if (filepath == string.Empty)
                missingFields += "Fil, ";
            else if (!File.Exists(filepath))
                missingFields += "Fil (Ikke fundet), ";

            if (bpOffset != -1 && bpOffset < 1) missingFields += "Forretningspartner: Position, ";
            if (bpMinLenght != -1 && bpMinLenght < 1) missingFields += "Forretningspartner: Min. længde, ";
            
            if (fakturaOffset < 1) missingFields += "Faktura: Position, ";
            if (fakturaLengde < 1) missingFields += "Faktura: længde, ";
            if (account == string.Empty) missingFields += "Konto, ";
            if (filetype == string.Empty) missingFields += "Filtype, ";

            if (missingFields != string.Empty)
            {
                // Drops the trailing ", ", turning "Navn, Konto, " into "Navn, Konto".
                missingFields = missingFields.Substring(0, missingFields.Length - 2);
                Notification.StatusbarError("Følgende felter var ikke udfyldt: " + missingFields);

                // Clearing BubbleEvent stops B1 from adding or updating the record.
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Menu entry point, which opens the form with no code preselected.
        /// </summary>
        private static void OpenForm()
        {
            OpenForm(string.Empty);
        }

        /// <summary>
        /// Opens the configuration form, optionally on a given code. Freeze and UnFreeze bracket
        /// the setup, and UnFreeze sits in finally so the form is unfrozen even if a step throws.
        /// </summary>
        public static void OpenForm(string code)
        {
            B1Form form;
            B1ComboBox bankType;
            Dictionary<string, string> customValidValue;

            form = DesignForm();

            try
            {
                form.Freeze();
                form.AddEnviromentInformationToTitle();

                // Each call disables the listed items in the given mode: the Standard checkbox in
                // every mode, so it changes only through the set-as-default button; the code field
                // in OK mode; browse in find mode; and the test and set-as-default buttons in both
                // find and update modes.
                form.MassSetEnabledStatus(SAPbouiCOM.BoAutoFormMode.afm_All, false, Checkbox.Standard);
                form.MassSetEnabledStatus(BoAutoFormMode.afm_Find, false, Button.SætSomStandard, Button.Browse, Button.Test);
                form.MassSetEnabledStatus(BoAutoFormMode.afm_Ok, false, EditText.Kode);
                form.MassSetEnabledStatus(BoAutoFormMode.afm_Update, false, Button.Test, Button.SætSomStandard);

                bankType = form.ComboBoxes[ComboBox.FilType];
                bankType.ExpandType = BoExpandType.et_ValueDescription;
                customValidValue = new Dictionary<string, string>();
                // The keys are what the bound U_BOY_TYPE column stores, within its 8 characters;
                // the descriptions are the readable text shown for each key.
                customValidValue.Add("EDI4", "EDI4");
                customValidValue.Add("DB_CSV", "Danske Bank (CSV)");
                customValidValue.Add("DB_XML", "Danske Bank (XML)");
                customValidValue.Add("PGSE", "Plus Girot [SE]");

                bankType.SetValidValues(customValidValue);


                // With no code, the user starts on the code field; otherwise the code is written
                // into that field and button 1 is clicked to act on it.
                if (code == string.Empty)
                {
                    form.ActiveItem = EditText.Kode;
                }
                else
                {
                    form.EditTexts[EditText.Kode].Value = code;
                    form.Buttons["1"].Click();
                }
            }
            finally
            {
                form.UnFreeze();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the saved layout when GetFromXml finds one for FormType. Only otherwise is the
        /// form built in code and saved with SaveToXML, so changes to the layout code take effect
        /// only when no saved XML is found.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form;

            form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                // A fixed-border form, 380 wide and 300 high.
                form = new B1Form("Indgående Bank - Konfiguration", FormType, BoFormBorderStyle.fbs_Fixed, 380, 300, FormType, true);
                // The account choose-from-list is filtered by CommonConditions.Accounts and fills
                // the account field through AcctCode.
                form.ChooseFromLists.Add(ChooseFromLists.Konto, "1", false, CommonConditions.Accounts);

                #region StaticText

                B1StaticText lblFakturaNumberLength = form.StaticTexts.Add(StaticText.FakturaMinLængde, "Faktura: Længde", 180);
                B1StaticText lblInvoicePosition = form.StaticTexts.Add(StaticText.FakturaPosition, "Faktura: Position", 180);
                B1StaticText lblFilepath = form.StaticTexts.Add(StaticText.Fil, "Fil", 180);
                B1StaticText lblFiletype = form.StaticTexts.Add(StaticText.FilType, "Filtype", 180);
                B1StaticText lblCardCodeMinLength = form.StaticTexts.Add(StaticText.FpMinLængde, "Forretningspartner: Min. Længde", 180);
                B1StaticText lblCardCodePosition = form.StaticTexts.Add(StaticText.FpPosition, "Forretningspartner: Position", 180);
                B1StaticText lblCode = form.StaticTexts.Add(StaticText.Kode, "Navn", 180);
                B1StaticText lblComments = form.StaticTexts.Add(StaticText.Kommentar, "Kommentar", 180);
                B1StaticText lblAccount = form.StaticTexts.Add(StaticText.Konto, "Konto", 180);
                #endregion

                #region B1Buttons

                // Browse is 20 wide and the file field is 155 minus that, so the pair matches the
                // other 155-wide fields once the button sits flush right of the field.
                B1Button cmdBrowse = form.Buttons.Add(Button.Browse, "...", 20, 14);
                B1Button cmdSetAsDefault = form.Buttons.Add(Button.SætSomStandard, "Sæt som standard", 100);
                B1Button cmdTest = form.Buttons.AddBottomRight(Button.Test, "Test konfiguration", 100);

                #endregion

                #region EditText

                // Each field is bound to its @BOY_BANK_CONFIG column, so values pass through the
                // same data source that the handlers read and write.
                B1EditText txtFakturaNumberLength = form.EditTexts.Add(EditText.FakturaMinLængde, "Faktura: Længde", "@BOY_BANK_CONFIG", "U_BOY_INML", 155);
                B1EditText txtInvoicePosition = form.EditTexts.Add(EditText.FakturaPosition, "Faktura: Position", "@BOY_BANK_CONFIG", "U_BOY_INS", 155);
                B1EditText txtFilepath = form.EditTexts.Add(EditText.Fil, "Fil", "@BOY_BANK_CONFIG", "U_BOY_FILE", 155 - cmdBrowse.Width);
                B1EditText txtCardCodeMinLength = form.EditTexts.Add(EditText.FpMinLængde, "Forretningspartner: Min. Længde", "@BOY_BANK_CONFIG", "U_BOY_CCML", 155);
                B1EditText txtCardCodePosition = form.EditTexts.Add(EditText.FpPosition, "Forretningspartner: Position", "@BOY_BANK_CONFIG", "U_BOY_CCS", 155);
                B1EditText txtCode = form.EditTexts.Add(EditText.Kode, "Kode", "@BOY_BANK_CONFIG", "Code", 155);
                B1EditText txtComments = form.EditTexts.AddTextArea(EditText.Kommentar, "Kommentar", "@BOY_BANK_CONFIG", "U_BOY_COMM", 350, 70, true);
                B1EditText txtAccount = form.EditTexts.Add(EditText.Konto, "Konto", "@BOY_BANK_CONFIG", "U_BOY_ACCT", 155);
                txtAccount.SetChooseFromList(ChooseFromLists.Konto, "AcctCode");
                #endregion

                #region Combobox
                B1ComboBox cboFileType = form.ComboBoxes.Add(ComboBox.FilType, true, "@BOY_BANK_CONFIG", "U_BOY_TYPE", 155);
                #endregion

                #region Checkbox

                B1CheckBox chkStandard = form.CheckBoxes.Add(Checkbox.Standard, "Standard", "@BOY_BANK_CONFIG", "U_BOY_DEF", 100);

                #endregion

                #region LinkedButtons

                // Linked button for the G/L account shown in the account field.
                B1LinkedButton lnkKonto = form.LinkedButtons.Add(LinkedButtons.Konto, EditText.Konto, BoLinkedObject.lf_GLAccounts);

                #endregion

                #region Placement

                // The code label is anchored at 5,5 before PlaceItems lays out the listed items in
                // order.
                lblCode.Move(5, 5);

                form.PlaceItems(2, true, lblCode, txtCode, lblFilepath, txtFilepath, lblCardCodePosition, txtCardCodePosition, lblCardCodeMinLength, txtCardCodeMinLength, lblInvoicePosition, txtInvoicePosition, lblFakturaNumberLength, txtFakturaNumberLength, lblAccount, txtAccount, lblFiletype, cboFileType);
                lblComments.PlaceBelow(lblFiletype);
                txtComments.PlaceBelow(lblComments);
                // Browse sits flush right of the file field; set-as-default sits left of the
                // bottom-right test button, with the Standard checkbox above it.
                cmdBrowse.PlaceRightTo(txtFilepath, 0);
                cmdSetAsDefault.PlaceLeftTo(cmdTest);
                chkStandard.PlaceAboveEx(cmdSetAsDefault, 5);
                txtAccount.LinkToLinkButton(lnkKonto);
                #endregion

                #region Variables
                // Record browsing goes by the code field.
                form.BrowseBy = EditText.Kode;
                #endregion Variables

                #region TabOrders

                // Tab order follows the on-screen order of the editable fields.
                txtCode.TabOrder = 1;
                txtFilepath.TabOrder = 2;
                txtCardCodePosition.TabOrder = 3;
                txtCardCodeMinLength.TabOrder = 4;
                txtInvoicePosition.TabOrder = 5;
                txtFakturaNumberLength.TabOrder = 6;
                txtAccount.TabOrder = 7;
                cboFileType.TabOrder = 8;
                txtComments.TabOrder = 9;

                #endregion

                // Saves the built layout under FormType so later opens load it from XML.
                form.SaveToXML();
            }

            return form;
        }

        #endregion

        #region Structs

        /// <summary>
        /// Item UIDs; the account choose-from-list's UID is the account field's UID with a C
        /// suffix.
        /// </summary>
        private struct ChooseFromLists
        {
            public const string Konto = "BOY_22C";
        }

        private struct LinkedButtons
        {
            public const string Konto = "BOY_23";
        }

        /// <summary>
        /// Buttons handled by EventItem; B1's own add/update button "1" has no constant here.
        /// </summary>
        private struct Button
        {
            public const string Browse = "BOY_10";
            public const string SætSomStandard = "BOY_12";
            public const string Test = "BOY_11";
        }
        private struct Checkbox
        {
            public const string Standard = "BOY_14";
        }

        private struct ComboBox
        {
            public const string FilType = "BOY_13";
        }

        /// <summary>
        /// Edit text UIDs; Kode is also the BrowseBy field and is disabled in OK mode.
        /// </summary>
        private struct EditText
        {
            public const string Kode = "BOY_15";
            public const string Fil = "BOY_16";
            public const string Kommentar = "BOY_17";
            public const string FpPosition = "BOY_18";
            public const string FpMinLængde = "BOY_19";
            public const string FakturaPosition = "BOY_20";
            public const string FakturaMinLængde = "BOY_21";
            public const string Konto = "BOY_22";
        }

        private struct StaticText
        {
            public const string Kode = "BOY_1";
            public const string Fil = "BOY_2";
            public const string Kommentar = "BOY_3";
            public const string FpPosition = "BOY_4";
            public const string FpMinLængde = "BOY_5";
            public const string FakturaPosition = "BOY_6";
            public const string FakturaMinLængde = "BOY_7";
            public const string Konto = "BOY_8";
            public const string FilType = "BOY_9";
        }
        #endregion

    }
}
