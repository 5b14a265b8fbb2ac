/*
 * Registers this add-on's database objects, menus, event filter and help text with the
 * ModuleAdapter base. SetupTables, SetupFields and SetupUDO create the config master-data table,
 * the header and lines document tables, and user fields such as the partner's bank format and
 * transfer-cost fields that PortalBank reads as U_BOY_BAFO and U_BOY_OMK. The same ref flag is
 * threaded through every one of those calls. Menu IDs added in SetupMenuItems are the ones
 * RemoveMenuItems deletes, and SetupEventFilter decides which events reach the add-on's forms.
 */
using System.Collections.Generic;
using System.Text;
using BankOut.Control;
using BankOut.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.DI.Metadata;
using SBO.UI;
using SBO.UI.Events;

namespace BankOut
{
    /// <summary>
    /// Most overrides call their base implementation first and then add this add-on's own items.
    /// </summary>
    public class Module : ModuleAdapter
    {
        public Module(AddonData addonData)
            : base(addonData)
        {
        }

        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            // These table names are the ones the field definitions, UDOs and menu IDs below refer
            // to. Config is master data, the header a document and the lines its document-lines
            // child.
            UserDefinedTables.Add("BOY_BANKOUT_CONFIG", "Bank Out: Config", SAPbobsCOM.BoUTBTableType.bott_MasterData, ref metadataChanges);
            UserDefinedTables.Add("BOY_BANK_UD", "Bank Out: Header", SAPbobsCOM.BoUTBTableType.bott_Document, ref metadataChanges);
            UserDefinedTables.Add("BOY_BANK_UD_LINES", "Bank Out: Lines", SAPbobsCOM.BoUTBTableType.bott_DocumentLines, ref metadataChanges);
        }

        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            //Config
            UserDefinedFields.AddAlphaRegular("BOY_BANKOUT_CONFIG", "BOY_PATH", "Filepath", 254, ref metadataChanges);
            // Config fields go on the master-data table created in SetupTables, so that table must
            // be set up first.
            UserDefinedFields.AddAlphaRegular("BOY_BANKOUT_CONFIG", "BOY_TYPE", "File type",8,  ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BANKOUT_CONFIG", "BOY_NAVN", "File name", 254, ref metadataChanges);
            UserDefinedFields.AddText("BOY_BANKOUT_CONFIG", "BOY_COMM", "Comments", ref metadataChanges);
            // One-character field with "N" as its default value.
            UserDefinedFields.AddAlphaRegular("BOY_BANKOUT_CONFIG", "BOY_DEF", "Default Config", 1, "N", false, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BANKOUT_CONFIG", "BOY_ACCT", "Account Code", 15, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BANKOUT_CONFIG", "BOY_DAT", "InvoiceDate/CurrentDate", 1, "I", true, ref metadataChanges);
            // The default is DocumentDateOption.Today stored as its integer value in text form, so
            // renumbering that enum changes what new config records default to.
            UserDefinedFields.AddNumeric("BOY_BANKOUT_CONFIG", "BOY_DDATOPT", "DocumentDateOption", 11, System.Convert.ToInt32(DocumentDateOption.Today).ToString(), true, ref metadataChanges);

            //BP
            UserDefinedFields.AddAlphaRegular("OCRD", "BOY_BAFO", "Bank format", 10, ref metadataChanges);
            // Read as U_BOY_OMK on the partner. PortalBank maps its texts "Deles", "Afsender
            // betaler" and "Modtager betaler" to cost codes 1 to 3, and "Deles" is passed here as
            // the default.
            UserDefinedFields.AddAlphaRegular("OCRD", "BOY_OMK", "Cost forign transfer", 30, "Deles", true, ref metadataChanges);

            //Payment
            UserDefinedFields.AddAlphaRegular("OVPM", "BOY_BAFO", "Bank format", 10, ref metadataChanges);

            //Header
            UserDefinedFields.AddDate("BOY_BANK_UD", "BOY_DATE", "Date Created", ref metadataChanges);
            UserDefinedFields.AddDate("BOY_BANK_UD", "BOY_DAFR", "Date From", ref metadataChanges);
            // Defined as BOY_DATO. SAP Business One prefixes user fields with U_, which is the
            // name SetupUDO uses in its search fields.
            UserDefinedFields.AddDate("BOY_BANK_UD", "BOY_DATO", "Date To", ref metadataChanges);
            UserDefinedFields.AddText("BOY_BANK_UD", "BOY_REMA", "Remarks", ref metadataChanges);
            UserDefinedFields.AddPrice("BOY_BANK_UD", "BOY_TOTA", "Invoice total", ref metadataChanges);
            UserDefinedFields.AddPrice("BOY_BANK_UD", "BOY_BETO", "Payment total", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BANK_UD", "BOY_CONF", "Configuration Code", 8, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BANK_UD", "BOY_ACCT", "Account Code", 15, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BANK_UD", "BOY_SAB", "One transfer per BP", 1, ref metadataChanges);

            //Lines
            UserDefinedFields.AddNumeric("BOY_BANK_UD_LINES", "BOY_LNR", "Line Number", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BANK_UD_LINES", "BOY_MPAY", "Make payment", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BANK_UD_LINES", "BOY_DOCE", "DocEntry", 15, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BANK_UD_LINES", "BOY_FAK", "Invoice number", 15, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BANK_UD_LINES", "BOY_SUPP", "Supplier", 15, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BANK_UD_LINES", "BOY_SUNA", "Supplier name", 100, ref metadataChanges);
            UserDefinedFields.AddPrice("BOY_BANK_UD_LINES", "BOY_KONT", "Supplier balance", ref metadataChanges);
            UserDefinedFields.AddDate("BOY_BANK_UD_LINES", "BOY_DODA", "Document date", ref metadataChanges);
            UserDefinedFields.AddDate("BOY_BANK_UD_LINES", "BOY_DUDA", "Document due date", ref metadataChanges);
            UserDefinedFields.AddDate("BOY_BANK_UD_LINES", "BOY_TADA", "Tax date", ref metadataChanges);
            // The per-line bank format has the same width, 10, as the partner and payment fields,
            // so values such as KAS_OVU fit in all three.
            UserDefinedFields.AddAlphaRegular("BOY_BANK_UD_LINES", "BOY_FORM", "Bank format", 10, ref metadataChanges);
            // 35 characters, matching the widest reference field PortalBank writes (the K073
            // record).
            UserDefinedFields.AddAlphaRegular("BOY_BANK_UD_LINES", "BOY_PARE", "Payment reference", 35, ref metadataChanges);
            UserDefinedFields.AddPrice("BOY_BANK_UD_LINES", "BOY_AMOU", "Invoice amount", ref metadataChanges);
            UserDefinedFields.AddPrice("BOY_BANK_UD_LINES", "BOY_BEAM", "Payment amount", ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_BANK_UD_LINES", "BOY_REFB", "Reference: Bank", ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_BANK_UD_LINES", "BOY_REFJ", "Reference: Journal", ref metadataChanges);
            // Three characters, the length of an ISO currency code.
            UserDefinedFields.AddAlphaRegular("BOY_BANK_UD_LINES", "BOY_CUR", "Currency", 3, ref metadataChanges);

            //BankID
            UserDefinedFields.AddAlphaRegular("ODSC", "BOY_BKKO", "Bank code", 2, ref metadataChanges);
            UserDefinedFields.AddNumeric("ODSC", "BOY_BKID", "Bankid", 9, ref metadataChanges);
        }

        public override void SetupUDO(ref bool metadataChanges)
        {
            base.SetupUDO(ref metadataChanges);

            // The config UDO is searchable by Code and Name.
            UserDefinedObjectsSearchFields udoSearch = new UserDefinedObjectsSearchFields();
            udoSearch.Add("Code", "Code");
            udoSearch.Add("Name", "Name");
            UserDefinedObjects.AddMasterDataUdo("BOY_BANKOUT_CONFIG", "Bank Out: Config", "BOY_BANKOUT_CONFIG", false, true, false, udoSearch, ref metadataChanges);

            // Registering BOY_BANK_UD_LINES as the child table ties each line to its header
            // document. The document's search lists DocNum and U_BOY_DATO.
            UserDefinedObjectsSearchFields udoSearch2 = new UserDefinedObjectsSearchFields();
            udoSearch2.Add("DocNum", "Document Number");
            udoSearch2.Add("U_BOY_DATO", "Date");
            UserDefinedObjectsLines udoLine = new UserDefinedObjectsLines();
            udoLine.Add("BOY_BANK_UD_LINES", string.Empty);
            UserDefinedObjects.AddDocumentUdo("BOY_BANK_UD", "Bank Out", "BOY_BANK_UD", false, false, false, false, false, udoSearch2, udoLine, ref metadataChanges);
        }

        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            // The config entry sits under the add-on's own menu header. The export entry below is
            // inserted at position 1 under existing menu 43538.
            AddonData.AddonMenuItemHeader.AddMenuItem("BOY_BANKOUT_CONFIG", "Udgående Bank: Konfiguration");

            B1MenuItem menubank = B1MenuItem.GetMenuItem("43538");
            menubank.AddMenuItem("BOY_BANK_UD", "Bank Udlæsning", 1);
        }

        public override void RemoveMenuItems()
        {
            base.RemoveMenuItems();

            // Removal uses the same UIDs as SetupMenuItems, so a renamed menu ID must change in
            // both places.
            B1MenuItem.RemoveMenuItem("BOY_BANKOUT_CONFIG");
            B1MenuItem.RemoveMenuItem("BOY_BANK_UD");
        }

        public override AddonEventFilter SetupEventFilter()
        {
            // Menu clicks are filtered by event type only, with no form types listed.
            base.EventFilter.Add(BoEventTypes.et_MENU_CLICK);

            // Item presses pass for the two add-on forms and system forms 134 and 141. 141 is the
            // form type ApInvoiceForm checks, so its save-time validation depends on this entry.
            EventFilter.Add(BoEventTypes.et_ITEM_PRESSED, "BOY_BANKOUT_CONFIG", "BOY_BANK_UD", "134", "141");
            EventFilter.Add(BoEventTypes.et_CHOOSE_FROM_LIST, "BOY_BANKOUT_CONFIG", "BOY_BANK_UD");
            EventFilter.Add(BoEventTypes.et_DOUBLE_CLICK, "BOY_BANK_UD");
            // BOY_BANKOUT_FEJL receives only matrix-link and click events.
            EventFilter.Add(BoEventTypes.et_MATRIX_LINK_PRESSED, "BOY_BANK_UD", "BOY_BANKOUT_FEJL");
            EventFilter.Add(BoEventTypes.et_VALIDATE, "BOY_BANK_UD");
            EventFilter.Add(BoEventTypes.et_COMBO_SELECT, "BOY_BANKOUT_CONFIG", "BOY_BANK_UD");
            EventFilter.Add(BoEventTypes.et_CLICK, "BOY_BANKOUT_CONFIG", "BOY_BANKOUT_FEJL", "BOY_BANK_UD");
            EventFilter.Add(BoEventTypes.et_FORM_DATA_ADD, "BOY_BANK_UD");
            // A form type not listed for an event type does not receive that event, so a new form
            // needs entries here.
            EventFilter.Add(BoEventTypes.et_FORM_LOAD, "134");

            // EventFilter and base.EventFilter refer to the same inherited filter, so every Add
            // call above ends up in the returned object.
            return base.EventFilter;
        }

        /// <summary>
        /// Tilføj hjælp skærmbilleder her i metoden
        /// </summary>
        public override List<HelpButtonEntry> SetupHelpButtons()
        {
            // The text says grouping applies only to foreign transfers. That matches PortalBank,
            // where only KAS_OVU rows are collected and merged when samletBeløb is set.
            HelpButtonEntry bankUD = new HelpButtonEntry("BOY_BANK_UD");
            StringBuilder boy25text = new StringBuilder();
            boy25text.AppendLine("Med denne feature kan flere betalinger til samme kunde på samme forfaldsdato samles i en betaling-linje i banken.");
            boy25text.AppendLine("");
            boy25text.AppendLine("NB: Dette virker kun for overførsler til udlandet og kan kun bruges sammen med følgende banker:");
            boy25text.AppendLine("- Danske Bank");
            boy25text.AppendLine("- Handelsbanken");
            boy25text.AppendLine("- Sydbank");
            boy25text.AppendLine("- Portalbank");
            boy25text.AppendLine("");
            boy25text.AppendLine("Hvis muligheden aktiveres for banker der ikke er nævnt ovenfor eller hvis indlanske banker udlæses ignoreres dette.");
            // Item BOY_25 on form BOY_BANK_UD gets the title "Samlet Beløb" and the text above;
            // the two empty strings fill the remaining HelpButtonItem parameters.
            bankUD.HelpButtonItems.Add(new HelpButtonItem("BOY_25", "Samlet Beløb", boy25text.ToString(), string.Empty, string.Empty));

            List<HelpButtonEntry> items = new List<HelpButtonEntry>();
            items.Add(bankUD);
            return items;
        }
    }
}
