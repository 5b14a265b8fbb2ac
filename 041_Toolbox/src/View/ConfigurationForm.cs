/*
 * Builds, opens and handles the add-on's settings window, whose controls are bound to fields of
 * the "@BOY_TOOLBOX_CONFIG" table and spread over seven folder panes. DesignForm takes the layout
 * from saved XML, or builds every control in code when none is returned and then saves it.
 * OpenForm loads the row whose Code is "Setup", fills the journal series list and shows the
 * requested pane. EventItem switches panes, copies choose-from-list picks into the data source,
 * opens sub-forms and runs import or export. When item "1" is pressed in update mode,
 * UpdateConfiguration validates the input and passes a Config built from the controls to
 * ConfigurationController.
 */
using System;
using System.Collections.Generic;
using SBO.UI;
using SBO.UI.Collections;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.QuariFen;
using Toolbox.Control;
using Toolbox.LRF;
using Toolbox.Model;

namespace Toolbox.View
{
	/// <summary>
	/// Form adapter for the configuration window. Apart from the constructor and the two event
	/// overrides, every member is static or const, so no per-instance state is carried between
	/// events.
	/// </summary>
	public class ConfigurationForm : ModuleFormAdapter
	{
		#region Constants

		#region Folders

		/// <summary>
		/// Pane levels of the seven folders. Each value is used three ways: as a key given to
		/// AddRangeEx, as the suffix of the folder item ID ("BOY_13_" plus the value), and as the
		/// PaneLevel that EventItem sets when that folder is clicked. All three must stay in step.
		/// </summary>
		public struct Panelevels
		{
			public const int BusinessPartners = 1;
			public const int Items = 2;
			public const int Documents = 3;
			public const int Finacials = 4;
			public const int Banking = 5;
			public const int HumanRessources = 6;
			public const int Usablity = 7;
		}

		#endregion

		#region Struct: ChooseFromList

		/// <summary>
		/// IDs of the two choose-from-list objects for G/L accounts. DesignForm attaches each one
		/// to its account edit text, and EventItem matches the edit text ID and the list ID
		/// together.
		/// </summary>
		private struct ChooseFromList
		{
			public const string DefaultPaymentAccountIn = "BOY_31";
			public const string DefaultPaymentAccountOut = "BOY_32";		
		}

		#endregion

		#region Struct: Checkbox

		private struct Checkbox
		{
			public const string UseAutoZipCode = "BOY_3";
			public const string UseUpdateOpenItems = "BOY_4";
			public const string UsePaymentMeansConfigIn = "BOY_5";
			public const string UsePaymentMeansConfigOut = "BOY_21";
			public const string UseGoToNewArtikel = "BOY_6";
			public const string UseCtrlToTriggerGoToNewItem = "BOY_7";
			public const string UseGoToNewBp = "BOY_8";
			public const string UseCtrlToTriggerGoToNewFp = "BOY_9";
			public const string UseGoToNewMedarbejder = "BOY_10";
			public const string UseCtrlToTriggerGoToNewMedarbejder = "BOY_11";
			public const string UseAutoBpCodes = "BOY_14";
			public const string UseAutoArtikelCodes = "BOY_15";
			public const string UseOpenWebsites = "BOY_19";
			public const string UseSalesToPurchaseDimensions = "BOY_22";
			public const string UsePwGenerator = "BOY_23";
			public const string UseAlternativeEnter = "BOY_24";
			public const string UseAlternativeEnterOnJournal = "BOY_33";
			public const string ShowPwButton = "BOY_28";
			public const string ShowWebsiteButton = "BOY_29";
			public const string UseLineSearch = "BOY_34";
			public const string UseDefaultJournalSeries = "BOY_35";
			public const string UseBpFlags = "BOY_41";
			public const string UseDocFlags = "BOY_42";
			public const string UseJournalRemarkSystem = "BOY_43";
			public const string UseAddressCopySystem = "BOY_46";
		    public const string UseChartOfAccountPrint = "BOY_47";
            public const string UseEmailButton = "BOY_48";
            public const string UseUpdatePaymentTerms = "BOY_49";
            public const string UseValidFederalTaxIdCheck = "BOY_50";
		    public const string UseStartInNameDoc = "BOY_51";
            public const string UseStartInNameBp = "BOY_52";
            public const string UseStartInDescriptionItm = "BOY_53";
            public const string UseStartInNameBank = "BOY_54";
		 	public const string UseHideFromListBp = "BOY_55";
		 	public const string UseShowOnlyCurrentUserBps = "BOY_67";
            public const string UseHideFromListItem = "BOY_56";
            public const string UseHideFromListEmployee = "BOY_57";
            public const string UseAutomaticTransferSumIn = "BOY_58";
            public const string UseAutomaticTransferSumOut = "BOY_59";
            public const string UseGoToNewPurchase = "BOY_68";
            public const string UseGotoNewSales = "BOY_69";
            public const string UseQueryEnchancer = "BOY_70";
            public const string UseMandatoryContactPerson = "BOY_73";
            public const string UseMandatoryBill = "BOY_75";
            public const string UseMandatoryShip = "BOY_76";
            public const string UseOpenCloseRemarks = "BOY_79";
            public const string UseAdvancedEditor = "BOY_82";
		}

		#endregion

		#region Struct: Combobox

		/// <summary>
		/// Item IDs of the combo boxes. OpenForm sets all eight to show descriptions only.
		/// JournalSeries is the only one that gets its values at open time rather than in
		/// DesignForm.
		/// </summary>
		private struct Combobox
		{
			public const string DefaultPaymentTabIn = "BOY_17";
			public const string DefaultPaymentTabOut = "BOY_20";
			public const string JournalSeries = "BOY_36";
			public const string DefaultMainMenuFolder = "BOY_39";
			public const string DefaultFormSettingFolder = "BOY_40";
			public const string MandatoryContactPerson = "BOY_74";
            public const string MandatoryBillType = "BOY_77";
            public const string MandatoryShipType = "BOY_78";
		}

		#endregion

		#region Struct: Edittext

		/// <summary>
		/// Item IDs of the edit texts. UpdateConfiguration checks the two account fields against
		/// the chart of accounts. It requires PwLenght to hold a number from 1 to 32, but only when
		/// the password generator is ticked.
		/// </summary>
		public struct EditText
		{
			public const string DefaultPaymentAccountIn = "BOY_18";
			public const string DefaultPaymentAccountOut = "BOY_25";
			public const string PwLenght = "BOY_30";
		    public const string JournalRemarkTemplate = "BOY_45";
		}

		#endregion

		#region Struct: LinkedButton

		/// <summary>
		/// Item IDs of the linked buttons placed next to the two account edit texts. They are
		/// created with lf_GLAccounts as their linked object.
		/// </summary>
		private struct LinkedButton
		{
			public const string KontoIn = "BOY_2";
			public const string KontoOut = "BOY_27";		
		}

		#endregion

		#region Struct: StaticText

		/// <summary>
		/// Item IDs of the labels. DesignForm links each label to the control it describes.
		/// </summary>
		private struct StaticText
		{
            public const string AccountIn = "BOY_1";
            public const string AccountOut = "BOY_26";
            public const string PwLenght = "BOY_31";
            public const string DefaultMainMenuFolder = "BOY_37";
            public const string DefaultFormSettingFolder = "BOY_38";
			public const string JournalRemarkTemplate = "BOY_44";
		}

	    #endregion

	    #region Struct: Button

	    /// <summary>
	    /// Item IDs of the plain buttons. Import and Export sit at the bottom right of the form.
	    /// The other four show "..." and open sub-forms from EventItem.
	    /// </summary>
	    private struct Button
	    {
	        public const string Import = "BOY_65";
	        public const string Export = "BOY_66";
            public const string SalesDocuments = "BOY_71";
            public const string PurchaseDocuments = "BOY_72";
            public const string AutoBpCodeAdvanced = "BOY_80";
            public const string AutoItemCodeAdvanced = "BOY_81";
	    }

	    #endregion

        #region Struct: Folders

	    /// <summary>
	    /// Prefix handed to AddRangeEx. Folder items are then addressed as the prefix, an
	    /// underscore and the pane level, for example "BOY_13_3" for the Documents pane.
	    /// </summary>
	    private struct Folders
	    {
	        public const string FolderPrefix = "BOY_13";
	    }

	    #endregion

	    /// <summary>
	    /// Used in three places: as the key of the saved XML layout, to filter item events by
	    /// FormTypeEx, and as the menu UID that EventMenu reacts to.
	    /// </summary>
	    public const string FormType = "BOY_TOOLBOX_CONFIG";

		#endregion

		#region Constructor

		/// <summary>
		/// Passes the add-on data to the base adapter only. The form itself is created by the
		/// static OpenForm, not here.
		/// </summary>
		public ConfigurationForm(AddonData addonData) : base(addonData)
		{

		}

		#endregion

		#region Private Methods

		#region Design

		/// <summary>
		/// Returns the form. The layout comes from GetFromXml when that returns one. Otherwise
		/// every folder, control, data binding and position is built in code and the result is
		/// handed to SaveToXML. No values are loaded here; the bound controls are filled only when
		/// OpenForm queries the data source.
		/// </summary>
		private static B1Form DesignForm()
		{
			var form = B1Form.GetFromXml(FormType);

			// Everything down to SaveToXML runs only on this branch. Layout changes made below
			// therefore appear only when GetFromXml returns null.
			if (form == null)
			{
				// Fixed-border form of 620 by 460 with a single data source. Every bound control
				// below names this same table.
				form = new B1Form(Translation.ToolboxConfiguration, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 620, 460, true);
				form.DBDatasources.Add("@BOY_TOOLBOX_CONFIG");

				// Both lists use the Accounts condition. They are paired with the account edit
				// texts further down through SetChooseFromList on the AcctCode column.
				form.ChooseFromLists.Add(ChooseFromList.DefaultPaymentAccountIn, "1", false, B1Conditions.CommonConditions.Accounts);
				form.ChooseFromLists.Add(ChooseFromList.DefaultPaymentAccountOut, "1", false, B1Conditions.CommonConditions.Accounts);

                // Maps each pane level to its translated folder caption. The keys become the
                // folder ID suffixes and the pane levels used by AddToPane.
                var folderValidValues = new Dictionary<int, string>
				{
					{ Panelevels.BusinessPartners, Translation.BusinessPartnersWithShortcut },
					{ Panelevels.Items, Translation.ItemsWithShortcut },
					{ Panelevels.Documents, Translation.DocumentsWithShortcut },
					{ Panelevels.Banking, Translation.BankingWithShortcut },
					{ Panelevels.Finacials, Translation.FinancialsWithShortcut },
					{ Panelevels.HumanRessources, Translation.HumanResourcesWithShortcut },
					{ Panelevels.Usablity, Translation.UsabilityWithShortcut }
				};

				// Creates one folder per dictionary entry under the shared prefix. Every AddToPane
				// call below puts its item on the pane given as its first argument.
				form.Folders.AddRangeEx(Folders.FolderPrefix, folderValidValues, 595, 365, 5, 5);

				// Labels are created now but positioned further down, after the controls they sit
				// beside have been placed.
				var stBpAccountIn = form.StaticTexts.AddToPane(Panelevels.Banking, StaticText.AccountIn, Translation.TransferAccount, 100);
				var stBpAccountOut = form.StaticTexts.AddToPane(Panelevels.Banking, StaticText.AccountOut, Translation.CashAccount, 100);
                
				var stPwLenght = form.StaticTexts.AddToPane(Panelevels.BusinessPartners, StaticText.PwLenght, Translation.PasswordLenght, 110);
				var stDefaultMainMenu = form.StaticTexts.AddToPane(Panelevels.Usablity, StaticText.DefaultMainMenuFolder, Translation.DefaultMainmenuFolder, 150);
				var stDefaultFormsettingsMenu = form.StaticTexts.AddToPane(Panelevels.Usablity, StaticText.DefaultFormSettingFolder, Translation.DefaultFormsettingsFolder, 150);
				var stJournalRemarksTemplate = form.StaticTexts.AddToPane(Panelevels.Documents, StaticText.JournalRemarkTemplate, SboTranslation.Template, 70);

				// The last argument differs between checkboxes. Each checkbox given 190 later gets
				// a button or combo box placed to its right.
				var cbUseAutoCode = form.CheckBoxes.AddToPane(Panelevels.Items, Checkbox.UseAutoArtikelCodes, Translation.AutomaticNumbers, "@BOY_TOOLBOX_CONFIG", "U_BOY_AART", 190);
				var cbUseAutoBpCode = form.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseAutoBpCodes, Translation.AutomaticNumbers, "@BOY_TOOLBOX_CONFIG", "U_BOY_AFP", 190);
				var cbUseAutoZipCode = form.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseAutoZipCode, Translation.AutoCityNames + " [DK, NO, FI, CZ, SK]", "@BOY_TOOLBOX_CONFIG", "U_BOY_ZIP", 260);
		        var cbGoToNewArtikelActivate = form.CheckBoxes.AddToPane(Panelevels.Items, Checkbox.UseCtrlToTriggerGoToNewItem, Translation.CtrlToActivate, "@BOY_TOOLBOX_CONFIG", "U_BOY_GTAC", 110);
				var cbGoToNewBpActivate = form.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseCtrlToTriggerGoToNewFp, Translation.CtrlToActivate, "@BOY_TOOLBOX_CONFIG", "U_BOY_GTFC", 110);
				var cbGoToNewMedarbejderActivate = form.CheckBoxes.AddToPane(Panelevels.HumanRessources, Checkbox.UseCtrlToTriggerGoToNewMedarbejder, Translation.CtrlToActivate, "@BOY_TOOLBOX_CONFIG", "U_BOY_GTEC", 110);
				var cbGoToNewArtikel = form.CheckBoxes.AddToPane(Panelevels.Items, Checkbox.UseGoToNewArtikel, Translation.GoToNew, "@BOY_TOOLBOX_CONFIG", "U_BOY_GTA", 260);
				var cbGoToNewBp = form.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseGoToNewBp, Translation.GoToNew, "@BOY_TOOLBOX_CONFIG", "U_BOY_GTF", 260);
				var cbGoToNewMedarbejder = form.CheckBoxes.AddToPane(Panelevels.HumanRessources, Checkbox.UseGoToNewMedarbejder, Translation.GoToNew, "@BOY_TOOLBOX_CONFIG", "U_BOY_GTE", 260);
				var cbUsePaymentMeansConfigIn = form.CheckBoxes.AddToPane(Panelevels.Banking, Checkbox.UsePaymentMeansConfigIn, Translation.PaymentMeansConfigIn, "@BOY_TOOLBOX_CONFIG", "U_BOY_BETM", 260);
		        var cbUsePaymentMeansConfigOut = form.CheckBoxes.AddToPane(Panelevels.Banking, Checkbox.UsePaymentMeansConfigOut, Translation.PaymentMeansConfigOut, "@BOY_TOOLBOX_CONFIG", "U_BOY_UBET", 260);
		        var cbUpdateOpen = form.CheckBoxes.AddToPane(Panelevels.Documents, Checkbox.UseUpdateOpenItems, Translation.OpenItemsUpdateButton, "@BOY_TOOLBOX_CONFIG", "U_BOY_OPEN", 260);
		    	var cbActivateWeb = form.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseOpenWebsites, Translation.ActivationOfWebsiteCtrlDblClick, "@BOY_TOOLBOX_CONFIG", "U_BOY_WEB", 260);
				var cbCopyItemDimensionsToPurchase = form.CheckBoxes.AddToPane(Panelevels.Items, Checkbox.UseSalesToPurchaseDimensions, Translation.TransferItemDimensions, "@BOY_TOOLBOX_CONFIG", "U_BOY_STP", 260);
		        var cbUsePwGenerator = form.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UsePwGenerator, Translation.UsePasswordGenerator, "@BOY_TOOLBOX_CONFIG", "U_BOY_PW", 260);
		        var cbAlternativeEnter = form.CheckBoxes.AddToPane(Panelevels.Documents, Checkbox.UseAlternativeEnter, Translation.EnterLastLineCtrlEnterAdd, "@BOY_TOOLBOX_CONFIG", "U_BOY_ENT", 260);
                var cbAlternativeEnterOnJournal = form.CheckBoxes.AddToPane(Panelevels.Finacials, Checkbox.UseAlternativeEnterOnJournal, Translation.EnterLastLineCtrlEnterAdd, "@BOY_TOOLBOX_CONFIG", "U_BOY_ENTJ", 270);
		        var cbShowPwButton = form.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.ShowPwButton, Translation.ShowButton, "@BOY_TOOLBOX_CONFIG", "U_BOY_PWB", 90);
		        var cbShowWebButton = form.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.ShowWebsiteButton, Translation.ShowButton, "@BOY_TOOLBOX_CONFIG", "U_BOY_WEBB", 90);
		        var cbUseMatchCode = form.CheckBoxes.AddToPane(Panelevels.Documents, Checkbox.UseLineSearch, Translation.UseLineSearch, "@BOY_TOOLBOX_CONFIG", "U_BOY_LINE", 260);
		        var cbUseDefaultJournalSeries = form.CheckBoxes.AddToPane(Panelevels.Finacials, Checkbox.UseDefaultJournalSeries, Translation.UseDefaultJournalEntrySeries, "@BOY_TOOLBOX_CONFIG", "U_BOY_DJES", 260);
		        var cbUseBpFlags = form.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseBpFlags, Translation.UseFlags, "@BOY_TOOLBOX_CONFIG", "U_BOY_BPFL", 260);
                var cbUseDocFlags = form.CheckBoxes.AddToPane(Panelevels.Documents, Checkbox.UseDocFlags, Translation.UseFlags, "@BOY_TOOLBOX_CONFIG", "U_BOY_DOFL", 260);
		        var cbUseMandatoryContactPerson = form.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseMandatoryContactPerson, Translation.UseMandatoryContactPerson, "@BOY_TOOLBOX_CONFIG", "U_BOY_UMCP", 190);
                var cbUseMandatoryBill = form.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseMandatoryBill, Translation.UseMandatoryBillTo, "@BOY_TOOLBOX_CONFIG", "U_BOY_UMBT", 190);
                var cbUseMandatoryShip = form.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseMandatoryShip, Translation.UseMandatoryShipTo, "@BOY_TOOLBOX_CONFIG", "U_BOY_UMST", 190);
                var cbUseJournalRemarks = form.CheckBoxes.AddToPane(Panelevels.Documents, Checkbox.UseJournalRemarkSystem, Translation.UseJournalRemarkSystem, "@BOY_TOOLBOX_CONFIG", "U_BOY_JR", 260);
		        var cbAddressCopySystem = form.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseAddressCopySystem, Translation.UseAddressCopySystem, "@BOY_TOOLBOX_CONFIG", "U_BOY_AD", 260);
		        var cbUseChartOfAccountPrint = form.CheckBoxes.AddToPane(Panelevels.Finacials, Checkbox.UseChartOfAccountPrint, Translation.UseChartOfAccountPrint, "@BOY_TOOLBOX_CONFIG", "U_BOY_COAP", 260);
                var cbUseEmailButton = form.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseEmailButton, Translation.UseEmailButton, "@BOY_TOOLBOX_CONFIG", "U_BOY_EMB", 260);
                var cbUpdatePaymentTerms = form.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseUpdatePaymentTerms, Translation.UseOptionToUpdatePaymentTermsOnSalesOrders, "@BOY_TOOLBOX_CONFIG", "U_BOY_UPT", 260);
                var cbValidFedTaxIdCheck = form.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseValidFederalTaxIdCheck, Translation.UseValidFederalTaxIdCheckEuOnly, "@BOY_TOOLBOX_CONFIG", "U_BOY_VFC", 260);
		        var cbStartInNameBp = form.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseStartInNameBp, Translation.StartInName, "@BOY_TOOLBOX_CONFIG", "U_BOY_SINB", 260);
                var cbStartInNameDoc = form.CheckBoxes.AddToPane(Panelevels.Documents, Checkbox.UseStartInNameDoc, Translation.StartInName, "@BOY_TOOLBOX_CONFIG", "U_BOY_SIND", 260);
                var cbStartInNameItm = form.CheckBoxes.AddToPane(Panelevels.Items, Checkbox.UseStartInDescriptionItm, Translation.StartInDescription, "@BOY_TOOLBOX_CONFIG", "U_BOY_SIDI", 260);
                var cbStartInNameBnk = form.CheckBoxes.AddToPane(Panelevels.Banking, Checkbox.UseStartInNameBank, Translation.StartInName, "@BOY_TOOLBOX_CONFIG", "U_BOY_SINK", 260);
		        var cbUseHideFromBpLisBpt = form.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseHideFromListBp, Translation.UseHideFromListSystem, "@BOY_TOOLBOX_CONFIG", "U_BOY_HIDB", 260);
		        var cbUseShowOnlyCurrentUserBps = form.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseShowOnlyCurrentUserBps, Translation.UseShowOnlyCurrentUserBpsSystem, "@BOY_TOOLBOX_CONFIG", "U_BOY_SOBP", 260);
                var cbUseHideFromBpLisItm = form.CheckBoxes.AddToPane(Panelevels.Items, Checkbox.UseHideFromListItem, Translation.UseHideFromListSystem, "@BOY_TOOLBOX_CONFIG", "U_BOY_HIDI", 260);
                var cbUseHideFromBpLisEmp = form.CheckBoxes.AddToPane(Panelevels.HumanRessources, Checkbox.UseHideFromListEmployee, Translation.UseHideFromListSystem, "@BOY_TOOLBOX_CONFIG", "U_BOY_HIDE", 260);
                var cbUseAutomaticTransferSumIn = form.CheckBoxes.AddToPane(Panelevels.Banking, Checkbox.UseAutomaticTransferSumIn, Translation.UseAutomaticTransferSum, "@BOY_TOOLBOX_CONFIG", "U_BOY_ATSI", 260);
                var cbUseAutomaticTransferSumOut = form.CheckBoxes.AddToPane(Panelevels.Banking, Checkbox.UseAutomaticTransferSumOut, Translation.UseAutomaticTransferSum, "@BOY_TOOLBOX_CONFIG", "U_BOY_ATSO", 260);
                var cbUseGotoNewSales = form.CheckBoxes.AddToPane(Panelevels.Documents, Checkbox.UseGotoNewSales, Translation.GoToNewSalesDocuments, "@BOY_TOOLBOX_CONFIG", "U_BOY_GTNS", 190);
                var cbUseGoToNewPurchase = form.CheckBoxes.AddToPane(Panelevels.Documents, Checkbox.UseGoToNewPurchase, Translation.GoToNewPurchaseDocuments, "@BOY_TOOLBOX_CONFIG", "U_BOY_GTNP", 190);
                var cbUserQueryEnchancer = form.CheckBoxes.AddToPane(Panelevels.Usablity, Checkbox.UseQueryEnchancer, Translation.UseQueryEnhancer, "@BOY_TOOLBOX_CONFIG", "U_BOY_UQE", 260);
                var cbUseOpenCloceRemarks = form.CheckBoxes.AddToPane(Panelevels.Documents, Checkbox.UseOpenCloseRemarks, Translation.UseOpeningAndClosingRemarksIcon, "@BOY_TOOLBOX_CONFIG", "U_BOY_UOCR", 260);
                var cbUseAdvancedEditor = form.CheckBoxes.AddToPane(Panelevels.Usablity, Checkbox.UseAdvancedEditor, Translation.UseAdvancedEditor, "@BOY_TOOLBOX_CONFIG", "U_BOY_UAE", 260);

                // The two account edit texts are bound to U_BOY_BACT and U_BOY_OACT. The
                // choose-from-list handlers write a picked AcctCode straight into these same
                // fields.
                var txtBpAccountIn = form.EditTexts.AddToPane(Panelevels.Banking, EditText.DefaultPaymentAccountIn, SboTranslation.Account, "@BOY_TOOLBOX_CONFIG", "U_BOY_BACT");
				txtBpAccountIn.SetChooseFromList(ChooseFromList.DefaultPaymentAccountIn, "AcctCode");

				var txtBpAccountOut = form.EditTexts.AddToPane(Panelevels.Banking, EditText.DefaultPaymentAccountOut, SboTranslation.Account, "@BOY_TOOLBOX_CONFIG", "U_BOY_OACT");
				txtBpAccountOut.SetChooseFromList(ChooseFromList.DefaultPaymentAccountOut, "AcctCode");
                
                // Bound to U_BOY_PWL. UpdateConfiguration parses this text only while the
                // generator checkbox is ticked.
                var txtPwLenght = form.EditTexts.AddToPane(Panelevels.BusinessPartners, EditText.PwLenght, Translation.PasswordLenght, "@BOY_TOOLBOX_CONFIG", "U_BOY_PWL", 30);
		        var txtJournalTemplate = form.EditTexts.AddToPane(Panelevels.Documents, EditText.JournalRemarkTemplate, SboTranslation.Template, "@BOY_TOOLBOX_CONFIG", "U_BOY_JRS", 250);

				// Each linked button refers to its edit text by item ID. The edit text is later
				// tied back to the button through LinkToLinkButton.
				var cbBpAccountIn = form.LinkedButtons.AddToPane(Panelevels.Banking, LinkedButton.KontoIn, EditText.DefaultPaymentAccountIn, SAPbouiCOM.BoLinkedObject.lf_GLAccounts);
				var cbBpAccountOut = form.LinkedButtons.AddToPane(Panelevels.Banking, LinkedButton.KontoOut, EditText.DefaultPaymentAccountOut, SAPbouiCOM.BoLinkedObject.lf_GLAccounts);
                
                // These four buttons are not bound to data. EventItem opens a sub-form for each,
                // passing it values read from the data source.
                var buttonSo = form.Buttons.AddToPane(Panelevels.Documents, Button.SalesDocuments, "...", 20, 14);
	            var buttonPo = form.Buttons.AddToPane(Panelevels.Documents, Button.PurchaseDocuments, "...", 20, 14);
                var buttonAutoBp = form.Buttons.AddToPane(Panelevels.BusinessPartners, Button.AutoBpCodeAdvanced, "...", 20, 14);
                var buttonAutoItem = form.Buttons.AddToPane(Panelevels.Items, Button.AutoItemCodeAdvanced, "...", 20, 14);

				// One ValidValues set feeds both payment tab combos, so incoming and outgoing
				// offer the same four keys, "3" to "6", each with a translated caption.
				var validValues = new ValidValues();
				validValues.Add("3", Translation.Check);
				validValues.Add("4", Translation.Transfer);
				validValues.Add("5", Translation.Creditcard);
				validValues.Add("6", Translation.Cash);

				var cbCIn = form.ComboBoxes.AddToPane(Panelevels.Banking, Combobox.DefaultPaymentTabIn, validValues, true, "@BOY_TOOLBOX_CONFIG", "U_BOY_BTAB");
				var cbCOut = form.ComboBoxes.AddToPane(Panelevels.Banking, Combobox.DefaultPaymentTabOut, validValues, true, "@BOY_TOOLBOX_CONFIG", "U_BOY_UTAB");
				// Created without valid values. OpenForm fills it with the journal entry series
				// each time the form opens.
				var cbFinancials = form.ComboBoxes.AddToPane(Panelevels.Finacials, Combobox.JournalSeries, true, "@BOY_TOOLBOX_CONFIG", "U_BOY_JES");

                // The keys are single letters stored in U_BOY_DMF. Three captions are translated
                // and three are fixed text.
                var mainMenuValidValues = new ValidValues();
                mainMenuValidValues.Add("M", Translation.Modules);
                mainMenuValidValues.Add("D", Translation.DragAndRelate);
                mainMenuValidValues.Add("U", Translation.UserMenu);
                mainMenuValidValues.Add("C", "Cockpit > My Cockpit");
                mainMenuValidValues.Add("O", "Cockpit > Modules");
                mainMenuValidValues.Add("R", "Cockpit > Drag & Relate");
                var cbMainMenuFolder = form.ComboBoxes.AddToPane(Panelevels.Usablity, Combobox.DefaultMainMenuFolder, mainMenuValidValues, true, "@BOY_TOOLBOX_CONFIG", "U_BOY_DMF", 150);

                // The keys D, R and T are stored in U_BOY_DFF.
                var formSettingValidValues = new ValidValues();
                formSettingValidValues.Add("D", SboTranslation.Document);
                formSettingValidValues.Add("R", Translation.RowFormat);
                formSettingValidValues.Add("T", Translation.TableFormat);
                var cbFormsettingsMenu = form.ComboBoxes.AddToPane(Panelevels.Usablity, Combobox.DefaultFormSettingFolder, formSettingValidValues, true, "@BOY_TOOLBOX_CONFIG", "U_BOY_DFF", 150);

                // Each of the three mandatory-field combos gets its own set holding the same two
                // keys, W and E, and is bound to its own field.
                var contactPersonValidValues = new ValidValues();
                contactPersonValidValues.Add("W", SboTranslation.Warning);
                contactPersonValidValues.Add("E", SboTranslation.Error);
		        var cbMandatoryContactPerson = form.ComboBoxes.AddToPane(Panelevels.BusinessPartners, Combobox.MandatoryContactPerson, contactPersonValidValues, true, "@BOY_TOOLBOX_CONFIG", "U_BOY_MCPT", 100);

                var billValidValues = new ValidValues();
                billValidValues.Add("W", SboTranslation.Warning);
                billValidValues.Add("E", SboTranslation.Error);
                var cbMandatoryBill = form.ComboBoxes.AddToPane(Panelevels.BusinessPartners, Combobox.MandatoryBillType, billValidValues, true, "@BOY_TOOLBOX_CONFIG", "U_BOY_MBTT", 100);

                var shipValidValues = new ValidValues();
                shipValidValues.Add("W", SboTranslation.Warning);
                shipValidValues.Add("E", SboTranslation.Error);
                var cbMandatoryShip = form.ComboBoxes.AddToPane(Panelevels.BusinessPartners, Combobox.MandatoryShipType, shipValidValues, true, "@BOY_TOOLBOX_CONFIG", "U_BOY_MBST", 100);

				// Business Partners pane. The first checkbox is moved to the starting point and
				// PlaceItems arranges the listed checkboxes from it. The go-to-new, website and
				// password group then continues below cbUseBpFlags.
				cbUseAutoBpCode.Move(15, 35);
				form.PlaceItems(1, false, 1, 5, cbUseAutoBpCode, cbUseAutoZipCode, cbAddressCopySystem, cbUseEmailButton, cbUpdatePaymentTerms, cbValidFedTaxIdCheck, cbStartInNameBp, cbUseHideFromBpLisBpt, cbUseShowOnlyCurrentUserBps, cbUseMandatoryContactPerson, cbUseMandatoryBill, cbUseMandatoryShip, cbUseBpFlags);
				// An item is always placed below or beside an anchor that has already been
				// positioned. Dependents therefore follow their parent in this sequence, and
				// reordering these calls would place items from a stale position.
				cbGoToNewBp.PlaceBelow(cbUseBpFlags, 5);
				form.PlaceItems(1, false, 1, 20, cbGoToNewBp, cbActivateWeb, cbUsePwGenerator);

				buttonAutoBp.PlaceRightTo(cbUseAutoBpCode);

                // Options that depend on another checkbox sit under it and are shifted sideways
                // with Move(20, 0).
                cbShowWebButton.PlaceBelow(cbActivateWeb);
			    cbShowWebButton.Move(20, 0);

			    cbShowPwButton.PlaceBelow(cbUsePwGenerator);
			    cbShowPwButton.Move(20, 0);
				// The label and the length text go to the right of the show-button checkbox, so
				// cbShowPwButton must be placed first.
				stPwLenght.PlaceRightTo(cbShowPwButton);
                txtPwLenght.PlaceRightTo(stPwLenght);
				stPwLenght.LinkTo(txtPwLenght);

				cbGoToNewBpActivate.PlaceBelow(cbGoToNewBp);
				cbGoToNewBpActivate.Move(20, 0);

				// Each warning/error combo goes to the right of its mandatory checkbox. The LinkTo
				// calls below tie the checkboxes to those combos and to the advanced code button.
				cbMandatoryContactPerson.PlaceRightTo(cbUseMandatoryContactPerson);
				cbMandatoryBill.PlaceRightTo(cbUseMandatoryBill);
				cbMandatoryShip.PlaceRightTo(cbUseMandatoryShip);

				cbUseAutoBpCode.LinkTo(buttonAutoBp);
				cbUseMandatoryShip.LinkTo(cbMandatoryShip);
				cbUseMandatoryBill.LinkTo(cbMandatoryBill);
				cbUseMandatoryContactPerson.LinkTo(cbMandatoryContactPerson);

				// Items pane follows the same pattern: a moved first checkbox, PlaceItems for the
				// list, then the go-to-new group below.
				cbUseAutoCode.Move(15, 35);
				form.PlaceItems(1, false, 1, 5, cbUseAutoCode, cbStartInNameItm, cbUseHideFromBpLisItm, cbCopyItemDimensionsToPurchase);
				cbGoToNewArtikel.PlaceBelow(cbCopyItemDimensionsToPurchase, 5);
				form.PlaceItems(1, false, 1, 20, cbGoToNewArtikel);

				buttonAutoItem.PlaceRightTo(cbUseAutoCode);

				cbGoToNewArtikelActivate.PlaceBelow(cbGoToNewArtikel);
				cbGoToNewArtikelActivate.Move(20, 0);

				cbUseAutoCode.LinkTo(buttonAutoItem);

				// Documents pane. The journal remark label sits under cbUseJournalRemarks, and the
				// template text sits to the right of the label.
				cbUseMatchCode.Move(15, 35);
                form.PlaceItems(1, false, 1, 5, cbUseMatchCode, cbAlternativeEnter, cbUpdateOpen, cbStartInNameDoc, cbUseOpenCloceRemarks, cbUseDocFlags, cbUseGotoNewSales, cbUseGoToNewPurchase);
				cbUseJournalRemarks.PlaceBelow(cbUseGoToNewPurchase, 5);

				stJournalRemarksTemplate.PlaceBelow(cbUseJournalRemarks);
				stJournalRemarksTemplate.Move(20, 0);
				txtJournalTemplate.PlaceRightTo(stJournalRemarksTemplate);

                // The two "..." buttons sit to the right of the go-to-new sales and purchase
                // checkboxes, which were created narrower to leave room for them.
                buttonSo.PlaceRightTo(cbUseGotoNewSales);
                buttonPo.PlaceRightTo(cbUseGoToNewPurchase);
	            cbUseGoToNewPurchase.LinkTo(buttonPo);
	            cbUseGotoNewSales.LinkTo(buttonSo);

			    // Financials pane. The journal series combo sits under the default series checkbox
			    // and is shifted like the other dependents.
			    cbAlternativeEnterOnJournal.Move(15, 35);
                form.PlaceItems(1, false, 1, 5, cbAlternativeEnterOnJournal, cbUseChartOfAccountPrint);
				cbUseDefaultJournalSeries.PlaceBelow(cbUseChartOfAccountPrint, 5);
                form.PlaceItems(1, false, 1, 20, cbUseDefaultJournalSeries);

			    cbFinancials.PlaceBelow(cbUseDefaultJournalSeries);
			    cbFinancials.Move(20, 0);

                // Banking pane. Each payment means checkbox gets its tab combo below it, and then
                // a label, the account text and the transfer-sum checkbox to the right in a row.
                // Each of those steps uses the item placed just before it as its anchor.
                cbUsePaymentMeansConfigIn.Move(15, 35);
                form.PlaceItems(1, false, 1, 20, cbUsePaymentMeansConfigIn, cbUsePaymentMeansConfigOut);

                cbCIn.PlaceBelow(cbUsePaymentMeansConfigIn);
				cbCIn.Move(20, 0);

				stBpAccountIn.PlaceRightTo(cbCIn, 5);
			    txtBpAccountIn.PlaceRightTo(stBpAccountIn);

				cbCOut.PlaceBelow(cbUsePaymentMeansConfigOut);
				cbCOut.Move(20, 0);

				stBpAccountOut.PlaceRightTo(cbCOut, 5);
			    txtBpAccountOut.PlaceRightTo(stBpAccountOut);

                cbUseAutomaticTransferSumIn.PlaceRightTo(txtBpAccountIn);
                cbUseAutomaticTransferSumOut.PlaceRightTo(txtBpAccountOut);

                // The start-in-name checkbox is placed below the outgoing checkbox, using a gap of
                // 20.
                cbStartInNameBnk.PlaceBelow(cbUsePaymentMeansConfigOut, 20);

				// Each label is linked to its account text, and each account text to its linked
				// button, for both directions.
				stBpAccountIn.LinkTo(txtBpAccountIn);
				txtBpAccountIn.LinkToLinkButton(cbBpAccountIn);

				stBpAccountOut.LinkTo(txtBpAccountOut);
			    txtBpAccountOut.LinkToLinkButton(cbBpAccountOut);

				stJournalRemarksTemplate.LinkTo(txtJournalTemplate);

			    // Human Resources pane. It uses the PlaceItems overload without the two extra
			    // numbers.
			    cbUseHideFromBpLisEmp.Move(15, 35);
			    form.PlaceItems(1, false, cbUseHideFromBpLisEmp, cbGoToNewMedarbejder);

			    cbGoToNewMedarbejderActivate.PlaceBelow(cbGoToNewMedarbejder);
			    cbGoToNewMedarbejderActivate.Move(20, 0);

			    // Usability pane. The two folder labels are laid out with the checkboxes, and
			    // their combos are placed to the right of each label.
			    cbUserQueryEnchancer.Move(15, 35);
                form.PlaceItems(1, false, 1, 5, cbUserQueryEnchancer, cbUseAdvancedEditor, stDefaultMainMenu, stDefaultFormsettingsMenu);

                cbMainMenuFolder.PlaceRightTo(stDefaultMainMenu);
                cbFormsettingsMenu.PlaceRightTo(stDefaultFormsettingsMenu);

                stDefaultFormsettingsMenu.LinkTo(cbFormsettingsMenu);
                stDefaultMainMenu.LinkTo(cbMainMenuFolder);

				//Right buttons
				var buttonImport = form.Buttons.Add(Button.Import, SboTranslation.Import);
				// Export is added first at the bottom right so that Import can be placed to its
				// left by its ID.
				form.Buttons.AddBottomRight(Button.Export, SboTranslation.Export);

                buttonImport.PlaceLeftTo(Button.Export);    

				// Help button for the journal remark template text on the Documents pane.
				form.Buttons.AddHelpButtonToPane(Panelevels.Documents, EditText.JournalRemarkTemplate);
				form.AddSupportForHebrewLanguage();
				// Only a form built on this branch reaches SaveToXML.
				form.SaveToXML();
			}

			return form;
		}

		#endregion

		#region Open Form

		/// <summary>
		/// Opens the window on the given pane level. It defaults to 1, Business Partners, and the
		/// value selects the folder "BOY_13_" plus the level, which is then clicked. DesignForm
		/// runs outside the try block, so the form is frozen only once it exists.
		/// </summary>
		internal static void OpenForm(int startingPanelevel = 1)
		{
			var form = DesignForm();

			try
			{
				// Freezing holds back redraws while data and lists are loaded. The finally block
				// unfreezes the form even if one of these steps throws.
				form.Freeze();

				form.AddEnviromentInformationToTitle();
				// Loads the config row whose Code is "Setup" into the data source, and all bound
				// controls read their values from it.
				form.DBDatasources["@BOY_TOOLBOX_CONFIG"].Query(new B1Conditions("Code", "Setup"));

				// The series list is read every time the form opens. A "-1" entry with an empty
				// description is added in front before the list is set on the combo.
				var validValuesJournalSeries = ValidValuesHelper.Common.JournalEntrySeries;
				ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", String.Empty), ref validValuesJournalSeries);
				var fi = form.ComboBoxes[Combobox.JournalSeries];
				// With description-only expansion the combo shows the captions rather than the
				// stored keys, and the same setting is applied to the other seven combos below.
				fi.ExpandType = SAPbouiCOM.BoExpandType.et_DescriptionOnly;
				fi.SetValidValues(validValuesJournalSeries);

                form.ComboBoxes[Combobox.MandatoryBillType].ExpandType = SAPbouiCOM.BoExpandType.et_DescriptionOnly;
                form.ComboBoxes[Combobox.MandatoryContactPerson].ExpandType = SAPbouiCOM.BoExpandType.et_DescriptionOnly;
                form.ComboBoxes[Combobox.MandatoryShipType].ExpandType = SAPbouiCOM.BoExpandType.et_DescriptionOnly;
				form.ComboBoxes[Combobox.DefaultFormSettingFolder].ExpandType = SAPbouiCOM.BoExpandType.et_DescriptionOnly;
                form.ComboBoxes[Combobox.DefaultMainMenuFolder].ExpandType = SAPbouiCOM.BoExpandType.et_DescriptionOnly;
				form.ComboBoxes[Combobox.DefaultPaymentTabIn].ExpandType = SAPbouiCOM.BoExpandType.et_DescriptionOnly;
				form.ComboBoxes[Combobox.DefaultPaymentTabOut].ExpandType = SAPbouiCOM.BoExpandType.et_DescriptionOnly;

				// Update runs before the folder click, and the click then brings up the requested
				// pane.
				form.Update();
				form.Folders["BOY_13_" + startingPanelevel].Click();
			}
			finally
			{
				form.UnFreeze();
			}
		}

		#endregion

		#region SetConfigurationAccount

		/// <summary>
		/// Handles a pick from the outgoing account list. It takes AcctCode from the first selected
		/// row and writes it into U_BOY_OACT, where the bound edit text shows it. An empty code
		/// changes neither data nor mode. From OK mode the form switches to update mode, because
		/// EventItem saves only when item "1" is pressed in update mode.
		/// </summary>
		private static void SetConfigurationAccountOutValue(B1ItemEvent pVal, B1Form eventForm)
		{
			var glAccount = pVal.SelectedObjects.GetValueAsString("AcctCode", 0);

			if (glAccount != String.Empty)
			{
                eventForm.DBDatasources["@BOY_TOOLBOX_CONFIG"].SetValue("U_BOY_OACT", glAccount);

				if (eventForm.Mode == SAPbouiCOM.BoFormMode.fm_OK_MODE)
				{
					eventForm.SwitchToUpdate();
				}
			}
		}

		/// <summary>
		/// Same flow as the outgoing handler, writing the picked account into U_BOY_BACT instead.
		/// </summary>
		private static void SetConfigurationAccountInValue(B1ItemEvent pVal, B1Form eventForm)
		{
			var glAccount = pVal.SelectedObjects.GetValueAsString("AcctCode", 0);

			if (glAccount != String.Empty)
			{
			    eventForm.DBDatasources["@BOY_TOOLBOX_CONFIG"].SetValue("U_BOY_BACT", glAccount);

				if (eventForm.Mode == SAPbouiCOM.BoFormMode.fm_OK_MODE)
				{
					eventForm.SwitchToUpdate();
				}
			}
		}

		#endregion

        #region UpdateConfiguration

        /// <summary>
        /// Validates the form and, only if every check passes, builds one config object per pane
        /// from the controls and hands the combined Config to ConfigurationController. Each failed
        /// check posts its own status bar error and clears BubbleEvent, so one press can report
        /// several errors. Any failure ends with the general update error instead of a save.
        /// </summary>
        private static void UpdateConfiguration(B1ItemEvent pVal, B1Form eventForm)
        {
            var pwLenght = eventForm.EditTexts[EditText.PwLenght].Value;
            var usePwGenerator = eventForm.CheckBoxes[Checkbox.UsePwGenerator].Checked;
            var bpAccountIn = eventForm.EditTexts[EditText.DefaultPaymentAccountIn].Value;
            var bpAccountOut = eventForm.EditTexts[EditText.DefaultPaymentAccountOut].Value;
            // The password length passed on when the generator is off. In that case the field text
            // is not parsed at all.
            var tmpPwLenght = 6;
            var valid = true;

            // An empty account is accepted. A filled-in one must exist in the chart of accounts.
            if (bpAccountIn != String.Empty && !SBO.DI.B1BusinessObjects.ChartOfAccounts.Exist(bpAccountIn))
            {
                Notification.StatusbarError(Translation.GlAccountDefinedForIncomingPaymentTransfersWasNotFound);
                pVal.BubbleEvent = false;
                valid = false;
            }

            if (bpAccountOut != String.Empty && !SBO.DI.B1BusinessObjects.ChartOfAccounts.Exist(bpAccountOut))
            {
                Notification.StatusbarError(Translation.GlAccountDefinedForOutgoingPaymentCashWasNotFound);
                pVal.BubbleEvent = false;
                valid = false;
            }

            // Worked cases: with the generator on, "12" gives a length of 12, while "0" or "40"
            // fails the 1 to 32 range and an empty field also fails. With the generator off,
            // tmpPwLenght stays 6 whatever the field holds.
            if (usePwGenerator)
            {
                if (pwLenght != String.Empty)
                {
                    tmpPwLenght = Convert.ToInt32(pwLenght);

                    if (tmpPwLenght < 1 || tmpPwLenght > 32)
                    {
                        Notification.StatusbarError(Translation.TheDefinedLenghtOfPasswordsIsInvalidChars);
                        pVal.BubbleEvent = false;
                        valid = false;
                    }
                }
                else
                {
                    Notification.StatusbarError(Translation.TheDefinedLenghtOfPasswordsIsInvalidChars);
                    pVal.BubbleEvent = false;
                    valid = false;
                }
            }

            if (valid)
            {
                // U_BOY_SBPL, SBPC, SBPS, SIM, GTNSS and GTNPS have no control on this form. They
                // are read from the loaded data source row, the same fields EventItem hands to the
                // sub-forms.
                var dbDataSource = eventForm.DBDatasources["@BOY_TOOLBOX_CONFIG"];
                // Uses the already checked usePwGenerator and tmpPwLenght rather than reading
                // those controls again.
                var configBp = new ConfigBusinessPartner(eventForm.CheckBoxes[Checkbox.UseAutoZipCode].Checked, eventForm.CheckBoxes[Checkbox.UseOpenWebsites].Checked, eventForm.CheckBoxes[Checkbox.UseGoToNewBp].Checked, eventForm.CheckBoxes[Checkbox.UseCtrlToTriggerGoToNewFp].Checked, eventForm.CheckBoxes[Checkbox.UseAutoBpCodes].Checked, usePwGenerator, eventForm.CheckBoxes[Checkbox.ShowPwButton].Checked, eventForm.CheckBoxes[Checkbox.ShowWebsiteButton].Checked, tmpPwLenght, eventForm.CheckBoxes[Checkbox.UseBpFlags].Checked, eventForm.CheckBoxes[Checkbox.UseAddressCopySystem].Checked, eventForm.CheckBoxes[Checkbox.UseEmailButton].Checked, eventForm.CheckBoxes[Checkbox.UseUpdatePaymentTerms].Checked, eventForm.CheckBoxes[Checkbox.UseValidFederalTaxIdCheck].Checked, eventForm.CheckBoxes[Checkbox.UseStartInNameBp].Checked, eventForm.CheckBoxes[Checkbox.UseShowOnlyCurrentUserBps].Checked, eventForm.CheckBoxes[Checkbox.UseHideFromListBp].Checked, eventForm.CheckBoxes[Checkbox.UseMandatoryContactPerson].Checked, eventForm.ComboBoxes[Combobox.MandatoryContactPerson].SelectedValue, eventForm.CheckBoxes[Checkbox.UseMandatoryBill].Checked, eventForm.ComboBoxes[Combobox.MandatoryBillType].SelectedValue, eventForm.CheckBoxes[Checkbox.UseMandatoryShip].Checked, eventForm.ComboBoxes[Combobox.MandatoryShipType].SelectedValue, dbDataSource.GetValueAsString("U_BOY_SBPL"), dbDataSource.GetValueAsString("U_BOY_SBPC"), dbDataSource.GetValueAsString("U_BOY_SBPS"));
                var configItem = new ConfigItems(eventForm.CheckBoxes[Checkbox.UseGoToNewArtikel].Checked, eventForm.CheckBoxes[Checkbox.UseCtrlToTriggerGoToNewItem].Checked, eventForm.CheckBoxes[Checkbox.UseAutoArtikelCodes].Checked, eventForm.CheckBoxes[Checkbox.UseSalesToPurchaseDimensions].Checked, eventForm.CheckBoxes[Checkbox.UseStartInDescriptionItm].Checked, eventForm.CheckBoxes[Checkbox.UseHideFromListItem].Checked, dbDataSource.GetValueAsString("U_BOY_SIM"));
                var configDocument = new ConfigDocuments(eventForm.CheckBoxes[Checkbox.UseUpdateOpenItems].Checked, eventForm.CheckBoxes[Checkbox.UseAlternativeEnter].Checked, eventForm.CheckBoxes[Checkbox.UseLineSearch].Checked, eventForm.CheckBoxes[Checkbox.UseDocFlags].Checked, eventForm.CheckBoxes[Checkbox.UseJournalRemarkSystem].Checked, eventForm.CheckBoxes[Checkbox.UseStartInNameDoc].Checked, eventForm.CheckBoxes[Checkbox.UseGoToNewPurchase].Checked, eventForm.CheckBoxes[Checkbox.UseGotoNewSales].Checked, eventForm.EditTexts[EditText.JournalRemarkTemplate].Value, dbDataSource.GetValueAsString("U_BOY_GTNSS"), dbDataSource.GetValueAsString("U_BOY_GTNPS"), eventForm.CheckBoxes[Checkbox.UseOpenCloseRemarks].Checked);
                // The account codes passed here are the ones just checked against the chart of
                // accounts, or empty.
                var configBanking = new ConfigBanking(eventForm.CheckBoxes[Checkbox.UsePaymentMeansConfigIn].Checked, eventForm.CheckBoxes[Checkbox.UsePaymentMeansConfigOut].Checked, eventForm.ComboBoxes[Combobox.DefaultPaymentTabIn].SelectedValue, eventForm.ComboBoxes[Combobox.DefaultPaymentTabOut].SelectedValue, bpAccountIn, bpAccountOut,eventForm.CheckBoxes[Checkbox.UseStartInNameBank].Checked , eventForm.CheckBoxes[Checkbox.UseAutomaticTransferSumIn].Checked, eventForm.CheckBoxes[Checkbox.UseAutomaticTransferSumOut].Checked);
                var configFinancials = new ConfigFinancials(eventForm.CheckBoxes[Checkbox.UseAlternativeEnterOnJournal].Checked, eventForm.CheckBoxes[Checkbox.UseDefaultJournalSeries].Checked, eventForm.ComboBoxes[Combobox.JournalSeries].SelectedValue, eventForm.CheckBoxes[Checkbox.UseChartOfAccountPrint].Checked);
                var configHumanResources = new ConfigHumanResources(eventForm.CheckBoxes[Checkbox.UseGoToNewMedarbejder].Checked, eventForm.CheckBoxes[Checkbox.UseCtrlToTriggerGoToNewMedarbejder].Checked, eventForm.CheckBoxes[Checkbox.UseHideFromListEmployee].Checked);
                var configUsability = new ConfigUsability(eventForm.ComboBoxes[Combobox.DefaultMainMenuFolder].SelectedValue, eventForm.ComboBoxes[Combobox.DefaultFormSettingFolder].SelectedValue, eventForm.CheckBoxes[Checkbox.UseQueryEnchancer].Checked, eventForm.CheckBoxes[Checkbox.UseAdvancedEditor].Checked);
                var configuration = new Config(configBp, configItem, configDocument, configBanking, configFinancials, configHumanResources, configUsability);
                ConfigurationController.UpdateConfiguration(configuration);
            }
            else
            {
                // The %s in the translated message is replaced with the form type.
                Notification.StatusbarError(Translation.ErrorDuringUpdateOfConfiguration.Replace("%s", FormType));
            }
        }

        #endregion

		#endregion

		#region Event Methods

		#region EventItem

		/// <summary>
		/// Runs the base handling first, then acts only on events whose FormTypeEx is this form's
		/// type. A before-action press on item "1" in update mode leads to the save path. Every
		/// other event goes through an else-if chain, so only the first matching branch runs.
		/// </summary>
		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			base.EventItem(pVal, eventForm);

			if (pVal.FormTypeEx == FormType)
			{
				// This is the only path that reaches UpdateConfiguration.
				if (pVal.IsItemPressed("1", SAPbouiCOM.BoFormMode.fm_UPDATE_MODE, EventState.Before))
				{
				    var remarkTemplate = eventForm.EditTexts[EditText.JournalRemarkTemplate].ValueAsString;
				    var useJournalRemarks = eventForm.CheckBoxes[Checkbox.UseJournalRemarkSystem].Checked;

                    // With the remark system on and no template, the user is asked to confirm.
                    // Declining clears BubbleEvent, and that skips UpdateConfiguration.
                    if (remarkTemplate == String.Empty)
                    {
                        if (useJournalRemarks)
                        {
                            var pressed = Notification.Prompt(Translation.NoJournalRemarkWasFilledOutAreYouSureYouWantToContinue);

                            if (!pressed)
                            {
                                pVal.BubbleEvent = false;
                            }
                        }
                    }

				    // UpdateConfiguration may clear BubbleEvent again if validation fails.
				    if (pVal.BubbleEvent)
				    {
				        UpdateConfiguration(pVal, eventForm);
				    }
				}
				else
				{
					//activate panel
					if (pVal.IsItemPressed("BOY_13_7", EventState.Before))
					{
						// The folder ID suffix equals the pane level, as created by AddRangeEx in
						// DesignForm.
						eventForm.PaneLevel = 7;
					}
					else if (pVal.IsItemPressed("BOY_13_1", EventState.Before))
					{
						eventForm.PaneLevel = 1;
					}
					else if (pVal.IsItemPressed("BOY_13_6", EventState.Before))
					{
						eventForm.PaneLevel = 6;
					}
					else if (pVal.IsItemPressed("BOY_13_4", EventState.Before))
					{
						eventForm.PaneLevel = 4;
					}
					else if (pVal.IsItemPressed("BOY_13_5", EventState.Before))
					{
						eventForm.PaneLevel = 5;
					}
					else if (pVal.IsItemPressed("BOY_13_3", EventState.Before))
					{
						eventForm.PaneLevel = 3;
					}
					else if (pVal.IsItemPressed("BOY_13_2", EventState.Before))
					{
						eventForm.PaneLevel = 2;
					}
					else if (pVal.IsChooseFromList(EditText.DefaultPaymentAccountIn, ChooseFromList.DefaultPaymentAccountIn))
					{
						// Only reached when both the edit text ID and its own list ID match the
						// event.
						SetConfigurationAccountInValue(pVal, eventForm);
					}
					else if (pVal.IsChooseFromList(EditText.DefaultPaymentAccountOut, ChooseFromList.DefaultPaymentAccountOut))
					{
						SetConfigurationAccountOutValue(pVal, eventForm);
					}
                    else if (pVal.IsItemPressed(Button.AutoBpCodeAdvanced) || pVal.IsItemPressed(Button.AutoItemCodeAdvanced))
                    {
                        // Both advanced buttons share this branch. All four setup fields are read
                        // from the data source and passed, with this form's UniqueID, to
                        // AutoCodeConfigurationForm.
                        var autoBpCodeSetup = eventForm.DBDatasources["@BOY_TOOLBOX_CONFIG"].GetValueAsString("U_BOY_SBPC");
                        var autoBpNameSetup = eventForm.DBDatasources["@BOY_TOOLBOX_CONFIG"].GetValueAsString("U_BOY_SBPL");
                        var autoBpNameSort = eventForm.DBDatasources["@BOY_TOOLBOX_CONFIG"].GetValueAsString("U_BOY_SBPS");
                        var autoItemCodeSetup = eventForm.DBDatasources["@BOY_TOOLBOX_CONFIG"].GetValueAsString("U_BOY_SIM");
						// The pressed button decides the type: the business partner button gives
						// BusinessPartner, and the item button gives Items.
						AutoCodeConfigurationForm.OpenForm(eventForm.UniqueID, pVal.IsItemPressed(Button.AutoBpCodeAdvanced) ? AutoCodeConfigTypes.BusinessPartner : AutoCodeConfigTypes.Items, autoBpCodeSetup, autoBpNameSetup, autoBpNameSort, autoItemCodeSetup);
                    }
                    else if (pVal.IsItemPressed(Button.Export))
                    {
                        try
                        {
                            // An empty or null path means no file was chosen, so nothing is
                            // exported. An exception from the dialog or the export is shown in a
                            // message box.
                            var outgoingXmlPath = SaveFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);
                            if (!String.IsNullOrEmpty(outgoingXmlPath))
                            {
                                var exportController = new ImportExportController();
                                exportController.ExportToXml(eventForm, outgoingXmlPath);
                                Notification.StatusbarSuccess("Export complete");
                            }
                        }
                        catch (Exception ex)
                        {
                            Notification.MessageBox("Error during export (" + ex.Message + ")");
                        }
                    }
                    else if (pVal.IsItemPressed(Button.Import))
                    {
                        try
                        {
                            var incomingXmlPath = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);
                            if (!String.IsNullOrEmpty(incomingXmlPath))
                            {
                                // Import writes into this form. Switching from OK to update mode
                                // lets the imported values be saved through item "1", which runs
                                // the same validation.
                                new ImportExportController().ImportFromXml(incomingXmlPath, eventForm);
                                Notification.StatusbarSuccess("Import complete");

                                if (eventForm.Mode == SAPbouiCOM.BoFormMode.fm_OK_MODE)
                                {
                                    eventForm.SwitchToUpdate();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Notification.MessageBox("Error during import (" + ex.Message + ")");
                        }
                    }
                    else if (pVal.IsItemPressed(Button.SalesDocuments))
                    {
                        // Passes the current sales document selection from U_BOY_GTNSS together
                        // with this form's UniqueID.
                        SelectTypesForm.OpenForm(eventForm.UniqueID, DisplayTypeEnum.SalesDocuments, eventForm.DBDatasources["@BOY_TOOLBOX_CONFIG"].GetValueAsString("U_BOY_GTNSS"));
                    }
                    else if (pVal.IsItemPressed(Button.PurchaseDocuments))
                    {
                        // Same as the sales button, passing the purchase selection from
                        // U_BOY_GTNPS.
                        SelectTypesForm.OpenForm(eventForm.UniqueID, DisplayTypeEnum.PurchaseDocument, eventForm.DBDatasources["@BOY_TOOLBOX_CONFIG"].GetValueAsString("U_BOY_GTNPS"));
                    }
                }
			}
		}

		#endregion

		#region EventMenu

		/// <summary>
		/// Opens the form when the menu entry whose UID equals FormType is chosen, acting in the
		/// before phase. Other menu events get only the base handling.
		/// </summary>
		public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
		{
			base.EventMenu(pVal, eventForm);

			if (pVal.MenuUID == FormType)
			{
				if (pVal.BeforeAction)
				{
					OpenForm();
				}
			}
		}

		#endregion

		#endregion
	}
}
