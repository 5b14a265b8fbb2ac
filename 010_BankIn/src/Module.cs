/*
 * Registers the add-on's database metadata, menus and event filter through overrides of
 * ModuleAdapter. Fields and objects name the tables created in SetupTables, so those tables must
 * exist first. Every step passes the same ref flag, so any of them can report that metadata
 * changed. Configuration records are master data edited by the configuration form, while imports
 * are header/line documents. The configuration menu goes under the add-on's own menu header, and
 * the import menu goes under a B1 menu found by its UID.
 */
using System;

using SBO.QuariFen;
using SBO.UI;
using SBO.DI.Metadata;

using SAPbouiCOM;

using BankIn.View;
using BankIn.Model;

namespace BankIn
{
	public class Module : ModuleAdapter
	{
        public Module(AddonData addonData) : base(addonData) { }

		/// <summary>
		/// Header and lines form a document/document-lines pair for the import UDO; the
		/// configuration table is master data keyed by Code.
		/// </summary>
		public override void SetupTables(ref bool metadataChanges)
		{
			base.SetupTables(ref metadataChanges);

            UserDefinedTables.Add(Tables.IndlæsningHeader.Uid, "Bank In: Header", SAPbobsCOM.BoUTBTableType.bott_Document, ref metadataChanges);
            UserDefinedTables.Add(Tables.IndlæsningLines.Uid, "Bank In: Lines", SAPbobsCOM.BoUTBTableType.bott_DocumentLines, ref metadataChanges);
            UserDefinedTables.Add(Tables.Config.Uid, "Bank In: Config", SAPbobsCOM.BoUTBTableType.bott_MasterData, ref metadataChanges);
		}

		public override void SetupFields(ref bool metadataChanges)
		{
			base.SetupFields(ref metadataChanges);

            // The header's configuration code holds at most 8 characters.
            UserDefinedFields.AddAlphaRegular(Tables.IndlæsningHeader.Uid, Tables.IndlæsningHeader.Fields.Code, "Configuration Code", 8, ref metadataChanges);
            UserDefinedFields.AddDate(Tables.IndlæsningHeader.Uid, Tables.IndlæsningHeader.Fields.Date, "Date Created", ref metadataChanges);
            UserDefinedFields.AddText(Tables.IndlæsningHeader.Uid, Tables.IndlæsningHeader.Fields.Comments, "Comments", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Tables.IndlæsningHeader.Uid, Tables.IndlæsningHeader.Fields.Account, "Account Code", 15, ref metadataChanges);
            UserDefinedFields.AddPrice(Tables.IndlæsningHeader.Uid, Tables.IndlæsningHeader.Fields.Total, "Total", ref metadataChanges);
            // Indløbslinjer
            UserDefinedFields.AddDate(Tables.IndlæsningLines.Uid, Tables.IndlæsningLines.Fields.Date, "Bank Date", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Tables.IndlæsningLines.Uid, Tables.IndlæsningLines.Fields.Auto, "Automatic Registration", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Tables.IndlæsningLines.Uid, Tables.IndlæsningLines.Fields.Manual, "Manual Registration", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Tables.IndlæsningLines.Uid, Tables.IndlæsningLines.Fields.AccountBalanceregistration, "Account balance Registration", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Tables.IndlæsningLines.Uid, Tables.IndlæsningLines.Fields.Comments, "Comments", 254, ref metadataChanges);
            UserDefinedFields.AddPrice(Tables.IndlæsningLines.Uid, Tables.IndlæsningLines.Fields.BankAmount, "Bank Amount", ref metadataChanges);
            UserDefinedFields.AddPrice(Tables.IndlæsningLines.Uid, Tables.IndlæsningLines.Fields.DocAmount, "Inv. Amount", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Tables.IndlæsningLines.Uid, Tables.IndlæsningLines.Fields.CustomerCode, "Customer Code", 15, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Tables.IndlæsningLines.Uid, Tables.IndlæsningLines.Fields.CustomerName, "Customer Name", 100, ref metadataChanges);
            UserDefinedFields.AddNumeric(Tables.IndlæsningLines.Uid, Tables.IndlæsningLines.Fields.DocNum, "Invoice Number", ref metadataChanges);
            UserDefinedFields.AddNumeric(Tables.IndlæsningLines.Uid, Tables.IndlæsningLines.Fields.ReferenceBank, "Reference: Bank", ref metadataChanges);
            UserDefinedFields.AddNumeric(Tables.IndlæsningLines.Uid, Tables.IndlæsningLines.Fields.ReferenceJournal, "Reference: Journal", ref metadataChanges);
            UserDefinedFields.AddNumeric(Tables.IndlæsningLines.Uid, Tables.IndlæsningLines.Fields.LineNum, "Line Number", ref metadataChanges);
            // Line type is stored as a BankLineType number of width 1, with Invoice (1) as its
            // default value.
            UserDefinedFields.AddNumeric(Tables.IndlæsningLines.Uid, Tables.IndlæsningLines.Fields.BankLineType, "Bank Line Type", 1, Convert.ToInt32(BankLineType.Invoice).ToString(), true, ref metadataChanges);
	
			// Konfiguration
			UserDefinedFields.AddAlphaRegular(Tables.Config.Uid, Tables.Config.Fields.File, "Filepath and name", 254, ref metadataChanges);
			UserDefinedFields.AddText(Tables.Config.Uid, Tables.Config.Fields.Comments, "Comments", ref metadataChanges);
			// Position and length settings are numeric; the configuration form accepts -1 for the
			// card-code pair but requires at least 1 for the invoice pair.
			UserDefinedFields.AddNumeric(Tables.Config.Uid, Tables.Config.Fields.CardCodeStart, "CardCode Start", ref metadataChanges);
			UserDefinedFields.AddNumeric(Tables.Config.Uid, Tables.Config.Fields.CardCodeMinLenght, "CardCode Min Lenght", ref metadataChanges);
			UserDefinedFields.AddNumeric(Tables.Config.Uid, Tables.Config.Fields.InvoiceStart, "Invoice Start", ref metadataChanges);
			UserDefinedFields.AddNumeric(Tables.Config.Uid, Tables.Config.Fields.InvoiceMinLenght, "Invoice Lenght", ref metadataChanges);
			UserDefinedFields.AddAlphaRegular(Tables.Config.Uid, Tables.Config.Fields.Account, "Account Code", 15, ref metadataChanges);
			// Holds the key chosen in the configuration form's file-type combo, such as "DB_CSV",
			// within 8 characters.
			UserDefinedFields.AddAlphaRegular(Tables.Config.Uid, Tables.Config.Fields.Type, "File type", 8, ref metadataChanges);
			// The default flag starts as "N"; the configuration form sets "Y" through its
			// set-as-default button.
			UserDefinedFields.AddAlphaRegular(Tables.Config.Uid, Tables.Config.Fields.Default, "Default Config", 1, "N", false, ref metadataChanges);
		}

		public override void SetupUDO(ref bool metadataChanges)
		{
			base.SetupUDO(ref metadataChanges);

			#region Konfiguration

			// Configuration records are searched by Code and Name.
			UserDefinedObjectsSearchFields configurationSearchfields = new UserDefinedObjectsSearchFields()
			{
                {"Code", "Code"},
                {"Name", "Name"}
            };

			UserDefinedObjects.AddMasterDataUdo(Udo.Config, "Bank In: Config", Tables.Config.Uid, false, true, false, configurationSearchfields, ref metadataChanges);

			#endregion Konfiguration

			#region Indlæsning

			// Import documents are searched by document number and header date; the user field
			// needs the U_ prefix that the Tables constants omit.
			UserDefinedObjectsSearchFields indlæsningSearchfields = new UserDefinedObjectsSearchFields()
			{
                {"DocNum", "Document Number"},
                {"U_" + Tables.IndlæsningHeader.Fields.Date, "Date"}
			};

			// Attaches the lines table as the import document's child table.
			UserDefinedObjectsLines indlæsningLines = new UserDefinedObjectsLines()
			{
                {Tables.IndlæsningLines.Uid, string.Empty}
			};

			UserDefinedObjects.AddDocumentUdo(Udo.Indlæsning, "Bank In", Tables.IndlæsningHeader.Uid, false, false, false, false, false, indlæsningSearchfields, indlæsningLines, ref metadataChanges);

			#endregion Indlæsning
		}

		public override void SetupMenuItems()
		{
			base.SetupMenuItems();
			// This menu UID equals the configuration form type, which ConfigurationForm.EventMenu
			// matches to open the form.
			AddonData.AddonMenuItemHeader.AddMenuItem(MenuItems.Config, "Indgående Bank: Konfiguration");

			// Places the import menu item under an existing B1 menu identified by its UID, at
			// position 1.
			B1MenuItem.GetMenuItem("2816").AddMenuItem(MenuItems.Indlæsning, "Bank Indlæsning", 1);
		}

		public override void RemoveMenuItems()
		{
			base.RemoveMenuItems();
			// The import item was added under a B1 menu by SetupMenuItems and is removed here by
			// its UID.
			B1MenuItem.RemoveMenuItem(MenuItems.Indlæsning);
		}

		public override AddonEventFilter SetupEventFilter()
		{
            #region Menu events

            // Menu clicks are registered with no form filter, so the configuration menu click
            // reaches ConfigurationForm.EventMenu before any such form is open.
            EventFilter.Add(BoEventTypes.et_MENU_CLICK);

            #endregion Menu events

			#region Item events

            // Item presses and choose-from-list events are registered for the configuration form
            // type, which ConfigurationForm.EventItem needs for its buttons and account list; the
            // remaining item events name only "BOY_BANK_IN".
            EventFilter.Add(BoEventTypes.et_ITEM_PRESSED, ConfigurationForm.FormType, "BOY_BANK_IN");
            EventFilter.Add(BoEventTypes.et_CHOOSE_FROM_LIST, ConfigurationForm.FormType, "BOY_BANK_IN");
            EventFilter.Add(BoEventTypes.et_DOUBLE_CLICK, "BOY_BANK_IN");
            EventFilter.Add(BoEventTypes.et_MATRIX_LINK_PRESSED, "BOY_BANK_IN");
            EventFilter.Add(BoEventTypes.et_VALIDATE, "BOY_BANK_IN");
            EventFilter.Add(BoEventTypes.et_COMBO_SELECT, "BOY_BANK_IN");
            EventFilter.Add(BoEventTypes.et_CLICK, "BOY_BANK_IN");

			#endregion Item events

			return EventFilter;
		}
    }
}
