/*
 * Declares the add-on's database tables, their columns and seed rows, its menu entries and the UI
 * events it listens to, and reports usage counts. Each override calls its base version first and
 * then adds its own entries. The fields in SetupFields and the rows in SetupData go into tables
 * created in SetupTables, so tables must be set up before fields and data. Two static counters are
 * kept across calls and read when ReportFeedback builds its report.
 */
using System;

using SBO.QuariFen;
using SBO.DI.Metadata;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.UI;

using LetterMerge.Control;
using LetterMerge.Model;

namespace LetterMerge
{
    /// <summary>
    /// Connects Letter Merge to the ModuleAdapter lifecycle by overriding its setup, event-filter
    /// and feedback hooks.
    /// </summary>
    public class Module : ModuleAdapter
    {
      #region Declaration
      #endregion

      #region Constructor
        /// <summary>
        /// Holds no state of its own; addonData is passed straight to the base adapter.
        /// </summary>
        public Module(AddonData addonData)
            : base(addonData)
        {
        }
      #endregion

      #region Setup

        /// <summary>
        /// The same ref flag is passed through the base call and every Add, so the caller gets one
        /// combined flag for all four tables.
        /// </summary>
        public override void SetupTables(ref bool metadataChanges)
        {
            // Base tables are declared first; the four below add to them.
            base.SetupTables(ref metadataChanges);
            // Header
            UserDefinedTables.Add("BOY_20_BFCFG", "Letter Merge Config", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
            // File Table Contents
            UserDefinedTables.Add("BOY_20_BFMT", "Letter Merge table", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
            // Sqi Template
            UserDefinedTables.Add("BOY_20_SKA", "Letter Merge Template", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
            // BP Defaults
            UserDefinedTables.Add("BOY_20_BFCFGD", "Letter Merge Defaults", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
        }

        /// <summary>
        /// The table names here must match those created in SetupTables.
        /// </summary>
        public override void SetupFields(ref  bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);
            // Header fields

            UserDefinedFields.AddAlphaRegular("BOY_20_BFCFG", "BOY_PATH", "Absolute path to doc file", 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_20_BFCFG", "BOY_DESC", "Description of doc file", 254, ref metadataChanges);
            // One-character flag that defaults to "N".
            UserDefinedFields.AddAlphaRegular("BOY_20_BFCFG", "BOY_DEFA", "Default file", 1, "N", true, ref metadataChanges);

            // File Table Fields
            UserDefinedFields.AddAlphaRegular("BOY_20_BFMT", "BOY_DOCV", "Document value", 50, "<<Value>>", true, ref metadataChanges);

            // This field and BOY_POSV are the only columns in this table that pass false and an
            // empty default. BOY_DOCV and BOY_BPVA default to "<<Value>>" and "CardCode".
            UserDefinedFields.AddAlphaRegular("BOY_20_BFMT", "BOY_PREV", "Pre BP value", 100, String.Empty, false, ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("BOY_20_BFMT", "BOY_BPVA", "BP Value", 50, "CardCode", true, ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("BOY_20_BFMT", "BOY_POSV", "Post BP value", 100, String.Empty, false, ref metadataChanges);

            // Limits BOY_TMET to the codes AL and NE. The field size of 2 fits either code.
            UserDefinedFieldsValidValues replaceMethodValueValid = new UserDefinedFieldsValidValues{
                            { "AL", "Always" },
                            { "NE", "Leave blank if BP value is empty" }
            };
            // Defaults to "AL", so a row with no method chosen is treated as "Always".
            UserDefinedFields.AddAlphaRegular("BOY_20_BFMT", "BOY_TMET", "Replace method", 2,
                                              replaceMethodValueValid, "AL",
                                              true, ref metadataChanges);

            // Sqi template fields
            UserDefinedFields.AddText("BOY_20_SKA", "BOY_20_SQLB", "SqlBox", ref metadataChanges);
            // Column names in this table carry the BOY_20_ prefix, unlike the other three tables.
            // Sizes set the longest value each column can hold, such as 2 for a country code.
            UserDefinedFields.AddAlphaRegular("BOY_20_SKA", "BOY_20_EGEN", "Properties", 64, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_20_SKA", "BOY_20_OPBT", "SimpleAdvanced", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_20_SKA", "BOY_20_GRUP", "BpGroup", 20, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_20_SKA", "BOY_20_LAND", "Country", 2, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_20_SKA", "BOY_20_FPTY", "BpType", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_20_SKA", "BOY_20_PROJ", "Project", 8, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_20_SKA", "BOY_20_SAMB", "Sales Employee", 32, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_20_SKA", "BOY_20_OGEL", "AndOr", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_20_SKA", "BOY_20_IGPR", "IgnoreProperties", 1, ref metadataChanges);
            UserDefinedFields.AddText("BOY_20_SKA", "BOY_20_SKSQ", "Template SQL", ref metadataChanges);

            // BP Default fields
            UserDefinedFields.AddAlphaRegular("BOY_20_BFCFGD", "BOY_A", "Default Activity", 1, "T", true, ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("BOY_20_BFCFGD", "BOY_AMF", "Attach Merge File", 1, "N", true, ref metadataChanges);

            // The default is the enum value converted to an int and then to text, so the column
            // stores the numeric code of AttachmentType.Template. Size 11 holds any Int32 in
            // decimal, including -2147483648, which is 11 characters.
            UserDefinedFields.AddNumeric("BOY_20_BFCFGD", "BOY_AMFT", "Attach Merge Type", 11,
                                         Convert.ToInt32(AttachmentType.Template).ToString(), true,
                                         ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("BOY_20_BFCFGD", "BOY_CLO", "Closed", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_20_BFCFGD", "BOY_IN", "Inactive", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_20_BFCFGD", "BOY_PER", "Personal", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_20_BFCFGD", "BOY_REM", "Reminder", 1, "N", true, ref metadataChanges);
            // A quantity field added without a default value.
            UserDefinedFields.AddQuantity("BOY_20_BFCFGD", "BOY_REMP", "Reminder Period", ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_20_BFCFGD", "BOY_REMT", "Reminder Type", 11, "0", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_20_BFCFGD", "BOY_SAA", "Save As Activity", 1, "N", true, ref metadataChanges);
        }

        /// <summary>
        /// The seed rows go into tables from SetupTables, so this must run after the schema exists.
        /// Merge-table defaults are added before the business-partner selection defaults.
        /// </summary>
        public override void SetupData()
        {
            base.SetupData();
            MergeTableController.AddDefaultEntries();
            BusinessPartnerSelectionController.AddDefaultBusinessPartnerSelections();
        }

        public override void SetupMenuItems()
        {
            base.SetupMenuItems();
            // The configuration entry goes under the add-on's own menu header. The mass merge
            // entry is placed in the Business Partners section at position 2.
            this.AddonData.AddonMenuItemHeader.AddMenuItem("BOY_20_01", LetterMerge.IXVONIX.Translation.LetterMergeConfiguration);

            // Letter Merge
            B1MenuItem.MainMenuSections.BusinessPartners.AddMenuItem("BOY_20_02", LetterMerge.IXVONIX.Translation.MassLetterMerge, 2);
        }

      #region SetupEventFilter

        /// <summary>
        /// Only the listed event types reach the add-on, and only for the listed form types. An
        /// event raised by any other form is filtered out.
        /// </summary>
        public override SBO.QuariFen.AddonEventFilter SetupEventFilter()
        {
            this.EventFilter.Add(SAPbouiCOM.BoEventTypes.et_MENU_CLICK);
            // Clicks are received only from the configuration form and the main SQL form.
            this.EventFilter.Add(SAPbouiCOM.BoEventTypes.et_CLICK, "BOY_20_LMC", // Configuration
                                                                   "BOY_20_FSK");
            // Form-load events are taken only from form type 134, which the comment at the next
            // filter marks as BP Master.
            this.EventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_LOAD, "134");

            this.EventFilter.Add(SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED, "134", // BP Master
                                                                          "BOY_20_LMC", // Configuration.
                                                                          "BOY_20_LM", // Letter Merge
                                                                          "BOY_20_MLM", // Mass Letter Merge
                                                                          "BOY_20_FSK"); // Main SQL

            // Double-clicks are received only from the mass letter merge form.
            this.EventFilter.Add(SAPbouiCOM.BoEventTypes.et_DOUBLE_CLICK, "BOY_20_MLM");

            this.EventFilter.Add(SAPbouiCOM.BoEventTypes.et_COMBO_SELECT, "BOY_20_FSK", // Main SQL
                                                                          "BOY_20_MLM", // Mass Letter Merge
                                                                          "BOY_20_LM", // Letter Merge
                                                                          "BOY_20_LMC");  // Configuration

            // Resize events come only from the mass merge form.
            this.EventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_RESIZE, "BOY_20_MLM");

            this.EventFilter.Add(SAPbouiCOM.BoEventTypes.et_VALIDATE, "BOY_20_MLM", // Mass Letter Merge
                                                                      "BOY_20_LM", // Letter Merge
                                                                      "BOY_20_LMC");   // Configuration
            // Data-load events on the BP master form are subscribed separately from the form-load
            // event above.
            this.EventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_DATA_LOAD, "134"); // BP Master

            return this.EventFilter;
        }

      #endregion

      #endregion

      #region ReportFeedback

        /// <summary>
        /// Static, so the counts are shared by every instance. Both are reported with
        /// Operation.Sum.
        /// </summary>
        internal static int FeedbackNumberOfMerges;
        internal static int FeedbackNumberOfMergesWithActivity;

        public override FeedbackModule ReportFeedback()
        {
            FeedbackModule feedbackModule = new FeedbackModule("BOY_20", "Letter Merge");
            feedbackModule.AddEntry(new ModuleEntry("Number Of Merges", FeedbackNumberOfMerges, Operation.Sum));
            feedbackModule.AddEntry(new ModuleEntry("Number Of Merges With Activity", FeedbackNumberOfMergesWithActivity, Operation.Sum));
            // The template count is added only when ConfigurationFileController.IsCached is true;
            // otherwise the report has two entries. The format yields "SELECT COUNT(*) FROM
            // [@BOY_20_BFCFG]", and this entry uses Operation.Count instead of Sum.
            if (LetterMerge.Control.ConfigurationFileController.IsCached)
                feedbackModule.AddEntry(new ModuleEntry("Number Of Template", SBO.DataAccess.DataLayer.GetValueAsInteger(String.Format("SELECT COUNT(*) FROM [@{0}]", "BOY_20_BFCFG")), Operation.Count));

            // Returns the report with two or three entries, depending on the cache check above.
            return feedbackModule;
        }

      #endregion
    }
}
