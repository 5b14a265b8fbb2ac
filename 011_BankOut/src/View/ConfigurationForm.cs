/*
 * Builds and drives the SAP Business One form for bank export configurations stored in
 * @BOY_BANKOUT_CONFIG. The form is loaded from saved XML, or built once and saved, and on each
 * opening its per-mode edit rules and combo box values are set. Item events validate before item 1
 * saves, let the user mark a record as default, refresh the default after a successful save, and
 * copy a G/L account picked from the choose-from-list. Menu events open the form, refuse to delete
 * configurations already used by output records, and focus the code field after add and find.
 */
using BankOut.Control;
using BankOut.Model;
using SBO.QuariFen;
using SBO.UI;
using static SBO.UI.B1Conditions;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;
using System;
using System.Collections.Generic;

namespace BankOut.View
{
	public class ConfigurationForm : ModuleFormAdapter
	{
		public const string FormType = "BOY_BANKOUT_CONFIG";

		/// <summary>
		/// Item UIDs: DesignForm creates the controls under these IDs, and the event handlers
		/// recognise items by them.
		/// </summary>
		private struct StaticText
		{
			public const string Kode = "BOY_01";
			public const string Mappe = "BOY_02";
			public const string FilType = "BOY_03";
			public const string Filnavn = "BOY_04";
			public const string Konto = "BOY_05";
			public const string Kommentar = "BOY_06";
			public const string DocumentDateOption = "BOY_20";
		}

		private struct EditText
		{
			public const string Kode = "BOY_10";
			public const string Mappe = "BOY_11";
			public const string FilNavn = "BOY_13";
			public const string Konto = "BOY_14";
			public const string Kommentar = "BOY_15";
		}

		private struct Button
		{
			public const string SætSomStandard = "BOY_07";
		}

		private struct ComboBox
		{
			public const string FilType = "BOY_08";
			public const string DocumentDateOption = "BOY_21";
		}

		private struct ChooseFromLists
		{
			public const string Konto = "BOY_16";
		}

		private struct Checkbox
		{
			public const string Standard = "BOY_09";
		}

		private struct LinkedButtons
		{
			public const string Konto = "BOY_17";
		}

		private struct OptionButtons
		{
			public const string Forfalsdato = "BOY_18";
			public const string Dagsdato = "BOY_19";
		}

		public ConfigurationForm(AddonData addonData) : base(addonData)
		{
		}

		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			base.EventItem(pVal, eventForm);

			if (pVal.FormTypeEx == ConfigurationForm.FormType)
			{
				// The before phase is where BubbleEvent can still cancel the press; Find mode is
				// skipped because item 1 then searches rather than saves.
				if (pVal.IsItemPressed("1", EventState.Before) && pVal.IsFormModeFind == false)
				{
					ValidatorController.ValidateConfig(pVal, eventForm);
				}
				else if (pVal.IsItemPressed(Button.SætSomStandard))
				{
					SetCurrentConfigAsdefault(pVal, eventForm);
				}
				else if (pVal.IsItemPressed("1", EventState.AfterSuccess) && pVal.IsFormModeAdd == false)
				{
					UpdateStandardConfig(eventForm);
				}
				else if (pVal.IsChooseFromList(EditText.Konto, ChooseFromLists.Konto))
				{
					ChooseGlAccountOnConfig(pVal, eventForm);
				}
			}
		}

		public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
		{
			base.EventMenu(pVal, eventForm);

			// When SetupDeleteControl returns true for this form, deletion is still refused by
			// clearing BubbleEvent if any output record uses this configuration code.
			if (pVal.SetupDeleteControl(eventForm, FormType, "Er du sikker på du vil slette denne konfiguration?"))
            {
				var code = eventForm.EditTexts[EditText.Kode].Value;
				var noOfRecords = OutputRecordsController.GetNumberofRecordsWhereConfigIsUsed(code);
				if (noOfRecords > 0)
                {
					Notification.StatusbarError("Denne konfiguration kan ikke slettes da den har været brugt");
					pVal.BubbleEvent = false;
                }
            }

			switch (pVal.MenuUID)
			{
				// The form's own menu entry uses FormType as its UID, and the form is built in the
				// before phase.
				case FormType:
					if (pVal.BeforeAction)
					{
						OpenForm();
					}
					break;
				// Standard Add (1282) and Find (1281) menus: after the mode change, focus goes to
				// the code field, which is also the browse key.
				case "1282":
					if (!pVal.BeforeAction && eventForm.TypeEx == FormType)
					{
						eventForm.EditTexts[EditText.Kode].Focus();
					}
					break;
				case "1281":
					if (!pVal.BeforeAction && eventForm.TypeEx == FormType)
					{
						eventForm.EditTexts[EditText.Kode].Focus();
					}
					break;
			}
		}

		private static void OpenForm()
		{
			var form = DesignForm();

			try
			{
				// Freezing batches the item changes into one redraw; the finally block unfreezes
				// even if a setup step throws.
				form.Freeze();
				// The Standard checkbox is never directly editable and changes only through the
				// Sæt som standard button. The code, being the record key, is locked in OK mode,
				// and the button is off in Find and Add.
				form.MassSetEnabledStatus(BoAutoFormMode.afm_All, false, ConfigurationForm.Checkbox.Standard);
				form.MassSetEnabledStatus(BoAutoFormMode.afm_Find, false, ConfigurationForm.Button.SætSomStandard);
				form.MassSetEnabledStatus(BoAutoFormMode.afm_Ok, false, ConfigurationForm.EditText.Kode);
				form.MassSetEnabledStatus(BoAutoFormMode.afm_Add, false, ConfigurationForm.Button.SætSomStandard);

				B1ComboBox fileTypes = form.ComboBoxes[ComboBox.FilType];

				fileTypes.ExpandType = BoExpandType.et_ValueDescription;
				fileTypes.SetValidValues(BankFormatController.GetBankFormats());

				var documentDateOptions = new System.Collections.Generic.Dictionary<string, string>();
				// Combo values are DocumentDateOption enum numbers as strings, with Danish
				// descriptions shown to the user.
				documentDateOptions.Add(Convert.ToInt32(DocumentDateOption.Today).ToString(), "Dags Dato");
				documentDateOptions.Add(Convert.ToInt32(DocumentDateOption.AsPostingDate).ToString(), "Samme som bogføringsdato");
				B1ComboBox documentDateOption = form.ComboBoxes[ComboBox.DocumentDateOption];
				documentDateOption.ExpandType = BoExpandType.et_ValueDescription;
				documentDateOption.SetValidValues(documentDateOptions);

				form.ActiveItem = EditText.Kode;
			}
			finally
			{
				form.UnFreeze();
			}
		}

		public static void OpenForm(string code)
		{
			// Activating the menu raises this form's menu event, whose FormType case builds the
			// form; the next line then relies on it being the active form.
			B1MenuItem.ActivateMenuItem(FormType);

			var form = B1Form.ActiveForm;
			form.AddEnviromentInformationToTitle();
			form.EditTexts[EditText.Kode].Value = code;
			// The code is put in the key field and item 1 is clicked, so the form acts on that
			// code as if the user had pressed the button.
			form.Buttons["1"].Click();
		}

		private static B1Form DesignForm()
		{
			// A form saved by SaveToXML below is reused, and controls are built only when no saved
			// XML exists, so layout changes here apply only once the saved XML is gone.
			var form = B1Form.GetFromXml(FormType);

			if (form == null)
			{
				form = new B1Form("Bankintegration Udgående - Konfiguration", ConfigurationForm.FormType, BoFormBorderStyle.fbs_Fixed, 390, 320, ConfigurationForm.FormType, true);

				form.ChooseFromLists.Add(ChooseFromLists.Konto, "1", false, CommonConditions.Accounts);

				B1StaticText code = form.StaticTexts.Add(StaticText.Kode, "Navn", 100);
				B1StaticText folder = form.StaticTexts.Add(StaticText.Mappe, "Mappe", 100);
				B1StaticText fileType = form.StaticTexts.Add(StaticText.FilType, "Egen bank", 100);
				B1StaticText fileName = form.StaticTexts.Add(StaticText.Filnavn, "Fil navn", 100);
				B1StaticText comment = form.StaticTexts.Add(StaticText.Kommentar, "Kommentar", 100);
				B1StaticText account = form.StaticTexts.Add(StaticText.Konto, "Konto", 100);
				B1StaticText documentDate = form.StaticTexts.Add(StaticText.DocumentDateOption, "Standard bilagsdato", 100);

				B1Button btnSetDefault = form.Buttons.Add(ConfigurationForm.Button.SætSomStandard, "Sæt som standard", 100);

				B1EditText codeValue = form.EditTexts.Add(EditText.Kode, "Kode", "@BOY_BANKOUT_CONFIG", "Code", 235);
				B1EditText folderValue = form.EditTexts.Add(EditText.Mappe, "Sti", "@BOY_BANKOUT_CONFIG", "U_BOY_PATH", 235);
				B1EditText fileNameValue = form.EditTexts.Add(ConfigurationForm.EditText.FilNavn, "Fil navn", "@BOY_BANKOUT_CONFIG", "U_BOY_NAVN", 235);
				B1EditText commentValue = form.EditTexts.AddTextArea(EditText.Kommentar, "Kommentar", "@BOY_BANKOUT_CONFIG", "U_BOY_COMM", width: 350, height: 70, scrollbar: true);
				B1EditText accountValue = form.EditTexts.Add(ConfigurationForm.EditText.Konto, "Konto", "@BOY_BANKOUT_CONFIG", "U_BOY_ACCT", 235);
				accountValue.SetChooseFromList(ChooseFromLists.Konto, "AcctCode");
				
				// Both option buttons bind to U_BOY_DAT and form one group because the second
				// names the first; choosing the first stores I, the second D.
				B1OptionBtn forfaldsDato = form.OptionBtns.Add(OptionButtons.Forfalsdato, "Brug forfaldsdato fra faktura som bogføringsdato på udgående betaling", "@BOY_BANKOUT_CONFIG", "U_BOY_DAT", string.Empty);
				forfaldsDato.Width = 350;
				forfaldsDato.ValOn = "I";
				forfaldsDato.ValOff = "D";

				B1OptionBtn generatingDate = form.OptionBtns.Add(OptionButtons.Dagsdato, "Brug dags dato som bogføringsdato på udgående betaling", "@BOY_BANKOUT_CONFIG", "U_BOY_DAT", OptionButtons.Forfalsdato);
				generatingDate.Width = 350;
				generatingDate.ValOn = "D";
				generatingDate.ValOff = "I";

				B1ComboBox fileTypeValues = form.ComboBoxes.Add(ComboBox.FilType, true, "@BOY_BANKOUT_CONFIG", "U_BOY_TYPE", 235);
				B1ComboBox documentDateValue = form.ComboBoxes.Add(ConfigurationForm.ComboBox.DocumentDateOption, true, "@BOY_BANKOUT_CONFIG", "U_BOY_DDATOPT", 235);

				B1CheckBox defaultValue = form.CheckBoxes.Add(Checkbox.Standard, "Standard", "@BOY_BANKOUT_CONFIG", "U_BOY_DEF", 100);

				B1LinkedButton accountLinkedButton = form.LinkedButtons.Add(LinkedButtons.Konto, EditText.Konto, BoLinkedObject.lf_GLAccounts);

				code.Move(5, 5);
				form.PlaceItems(2, true, code, codeValue, folder, folderValue, fileName, fileNameValue, account, accountValue, fileType, fileTypeValues, documentDate, documentDateValue);

				comment.PlaceBelow(documentDate);
				commentValue.PlaceBelow(comment);
				btnSetDefault.PlaceRightTo("2");
				defaultValue.PlaceRightTo(btnSetDefault);
				forfaldsDato.PlaceBelow(commentValue, 10);
				generatingDate.PlaceBelow(forfaldsDato, 5);

				accountValue.LinkToLinkButton(accountLinkedButton);

				form.SetTabOrder(codeValue, folderValue, fileNameValue, accountValue, fileTypeValues, documentDateValue, commentValue);
				// BrowseBy on the code field lets record navigation and Find work on Code.
				form.BrowseBy = ConfigurationForm.EditText.Kode;

				// The option buttons are disabled in every mode first, then re-enabled only for
				// Add and OK modes.
				forfaldsDato.SetEnabledStatus(BoAutoFormMode.afm_All, false);
				forfaldsDato.SetEnabledStatus(BoAutoFormMode.afm_Add, true);
				forfaldsDato.SetEnabledStatus(BoAutoFormMode.afm_Ok, true);

				generatingDate.SetEnabledStatus(BoAutoFormMode.afm_All, false);
				generatingDate.SetEnabledStatus(BoAutoFormMode.afm_Add, true);
				generatingDate.SetEnabledStatus(BoAutoFormMode.afm_Ok, true);

				form.SaveToXML();
			}

			return form;
		}

		private static void ChooseGlAccountOnConfig(B1ItemEvent pVal, B1Form eventForm)
		{
			// Only the first selected row is used; its AcctCode goes straight into the data
			// source, not the edit text.
			var accountCode = pVal.SelectedObjects.GetValueAsString("AcctCode", 0);
			eventForm.DBDatasources["@BOY_BANKOUT_CONFIG"].SetValue("U_BOY_ACCT", accountCode);
			// Switching from OK to Update lets the new account be saved with item 1; Update then
			// redisplays the data source values.
			if (pVal.IsFormModeOK)
			{
				eventForm.SwitchToUpdate();
			}
			eventForm.Update();
		}

		private static void UpdateStandardConfig(B1Form eventForm)
		{
			var configDatasource = eventForm.DBDatasources["@BOY_BANKOUT_CONFIG"];
			var isDefault = configDatasource.GetValueAsBoolean("U_BOY_DEF");
			var code = configDatasource.GetValueAsString("Code");

			// Only a record whose U_BOY_DEF is true after the save is passed to
			// ConfigurationController.UpdateDefault.
			if (isDefault)
			{
				ConfigurationController.UpdateDefault(code);
			}
		}

		private static void SetCurrentConfigAsdefault(B1ItemEvent pVal, B1Form eventForm)
		{
			var configDatasource = eventForm.DBDatasources["@BOY_BANKOUT_CONFIG"];
			var isDefault = configDatasource.GetValueAsBoolean("U_BOY_DEF");

			if (isDefault)
			{
				Notification.StatusbarWarning("Allerede standard");
				return;
			}

			// On Ja the flag is set only in the form's data source. It reaches the database when
			// the user saves, and that successful save then runs UpdateStandardConfig.
			if (Notification.Prompt("Sæt som standard?", "Ja", "Nej"))
			{
				configDatasource.SetValue("U_BOY_DEF", "Y");
				eventForm.Update();

				if (pVal.IsFormModeOK)
				{
					eventForm.SwitchToUpdate();
				}
			}
		}
	}
}
