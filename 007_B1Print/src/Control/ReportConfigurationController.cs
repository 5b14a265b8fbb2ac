/*
 * Loads report configurations and their lines from user tables into a static in-memory cache. In
 * the same pass it resolves each line's Crystal report and action codes against lookup
 * dictionaries, and it writes new configurations back through the user-defined object.
 * GetConfigurations fills the cache lazily on first call and RefreshCachedConfigurations reloads
 * it; CrystalReportDefinitions and ReportActions only hold values after GetFromDatabase has run,
 * because it sets them. HasConfigurations, HasConfiguration and GetCustomReportConfigurations all
 * read through the cache. Unknown configuration types are reported through
 * NotifyConfigurationProblems and replaced with a placeholder type rather than stopping the load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using B1Print.Model;
using SBO.QuariFen.LRF;
using SBO.DataAccess;
using SBO.DI;

namespace B1Print.Control
{
  public static class ReportConfigurationController
  {
    #region Static Member Variables
    /// <summary>
    /// Null until the first load; GetConfigurations and IsCached test it for null to decide whether
    /// the database has been read.
    /// </summary>
    private static ReportConfigurationCollection _cachedConfigurations;
    /// <summary>
    /// Keyed by type code and rebuilt on every load; GetFromDatabase resolves each header's
    /// U_BOY_TYPE against it.
    /// </summary>
    private static Dictionary<string, ReportConfigurationType> _configurationTypes;
    /// <summary>
    /// Category lookup loaded before the types, because GetConfigurationTypes takes it as input.
    /// </summary>
    private static Dictionary<string, ReportConfigurationCategory> _configurationCategories;
    #endregion

    #region Static Events
    /// <summary>
    /// Raised by CreateNotification for data problems found while loading; with no subscribers the
    /// message is dropped.
    /// </summary>
    public static event NotificationDelegate NotifyConfigurationProblems;
    public delegate void NotificationDelegate(NotificationEventArgs e);
    #endregion

    #region Static Properties
    /// <summary>
    /// Set only inside GetFromDatabase, so it is null until the first load or refresh; keyed by
    /// Crystal report code.
    /// </summary>
    internal static Dictionary<string, CrystalReportDefinition> CrystalReportDefinitions { get; private set; }
    /// <summary>
    /// Keyed by action code and replaced together with the cache on every load.
    /// </summary>
    internal static Dictionary<string, ReportAction> ReportActions { get; private set; }
    #endregion

    #region Static Public Functions
    /// <summary>
    /// Returns the shared cached collection, so every caller gets the same instance until
    /// RefreshCachedConfigurations replaces the reference.
    /// </summary>
    public static ReportConfigurationCollection GetConfigurations()
    {
      if (_cachedConfigurations == null)
      {
        _cachedConfigurations = GetFromDatabase();
      }

      return _cachedConfigurations;
    }

    public static bool IsCached { get { return _cachedConfigurations != null; } }
    /// <summary>
    /// Reloads unconditionally, replacing the cache and all lookup dictionaries with new objects; a
    /// collection obtained earlier still references the old object.
    /// </summary>
    public static void RefreshCachedConfigurations()
    {
      _cachedConfigurations = GetFromDatabase();
    }

    /// <summary>
    /// Writes a header and its lines as one new UDO record, but only when no record with this
    /// DocEntry exists; an existing record is neither written nor updated. Booleans are stored as
    /// 'Y'/'N' and referenced objects by their Code.
    /// </summary>
    public static void AddReportConfigurationToUdo(ReportConfiguration reportConfiguration)
    {
      SBO.DI.B1UserObjectDocument reportConfigurationUdo = new B1UserObjectDocument("BOY_85_REPORTCONFIG");

      if (!reportConfigurationUdo.ExistRecord(reportConfiguration.DocEntry))
      {
        reportConfigurationUdo["U_BOY_ACTIVE"].ValueAsString = reportConfiguration.Active ? "Y" : "N";
        reportConfigurationUdo["U_BOY_CATEGORY"].ValueAsString = reportConfiguration.Type.Category.Code;
        reportConfigurationUdo["U_BOY_DEFAULT"].ValueAsString = reportConfiguration.Default ? "Y" : "N";
        reportConfigurationUdo["U_BOY_DESC"].ValueAsString = reportConfiguration.Description;
        reportConfigurationUdo["U_BOY_TYPE"].ValueAsString = reportConfiguration.Type.Code;
        reportConfigurationUdo["U_BOY_SHOW"].ValueAsString = reportConfiguration.ShowOnRightClick ? "Y" : "N";

        // Each configuration line becomes a row of the child table; a null action leaves its
        // column unassigned instead of writing an empty code.
        B1UserObjectLineCollection lines = reportConfigurationUdo.Childs["BOY_85_REP_CONFIGL"].Lines;
        
        B1UserObjectLine lineToAdd;
        
        foreach (ReportConfigurationLine line in reportConfiguration.Lines)
        {
          lineToAdd = lines.Add();
          // CrystalReportDefinition is read without a null check, so every line must carry one.
          lineToAdd["U_BOY_CRYSTAL"].ValueAsString = line.CrystalReportDefinition.Code;
          
          if (line.AddAction != null) { lineToAdd["U_BOY_ADD"].ValueAsString = line.AddAction.Code; }
          if (line.DocumentPrintingAction != null) { lineToAdd["U_BOY_DOCPRINT"].ValueAsString = line.DocumentPrintingAction.Code; }
          if (line.EmailAction != null) { lineToAdd["U_BOY_EMAIL"].ValueAsString = line.EmailAction.Code; }
          if (line.PdfAction != null) { lineToAdd["U_BOY_PDF"].ValueAsString = line.PdfAction.Code; }
          if (line.PreviewAction != null) { lineToAdd["U_BOY_PREVIEW"].ValueAsString = line.PreviewAction.Code; }
          if (line.PrintAction != null) { lineToAdd["U_BOY_PRINT"].ValueAsString = line.PrintAction.Code; }
        }

        // Nothing is persisted until Add is called, after the header and all lines are filled.
        reportConfigurationUdo.Add();
      }
    }

    /// <summary>
    /// Same write path as AddReportConfigurationToUdo, but the caller supplies raw code strings
    /// instead of model objects, and this method stores category and type exactly as given.
    /// </summary>
    public static void AddReportConfigurationToUdoWizard(int docEntry, bool active, bool @default, bool showOnRightClick, string description,
                                                         string category, string type, IEnumerable<ReportConfigurationWizardLine> lines)
    {
      B1UserObjectDocument reportConfigurationUdo = new B1UserObjectDocument("BOY_85_REPORTCONFIG");

      if (!reportConfigurationUdo.ExistRecord(docEntry))
      {
        reportConfigurationUdo["U_BOY_ACTIVE"].ValueAsString = active ? "Y" : "N";
        reportConfigurationUdo["U_BOY_CATEGORY"].ValueAsString = category;
        reportConfigurationUdo["U_BOY_DEFAULT"].ValueAsString = @default ? "Y" : "N";
        reportConfigurationUdo["U_BOY_DESC"].ValueAsString = description;
        reportConfigurationUdo["U_BOY_TYPE"].ValueAsString = type;
        reportConfigurationUdo["U_BOY_SHOW"].ValueAsString = showOnRightClick ? "Y" : "N";

        B1UserObjectLineCollection udoLines = reportConfigurationUdo.Childs["BOY_85_REP_CONFIGL"].Lines;

        B1UserObjectLine lineToAdd;

        foreach (ReportConfigurationWizardLine line in lines)
        {
          lineToAdd = udoLines.Add();
          lineToAdd["U_BOY_CRYSTAL"].ValueAsString = line.CrystalReportDefinition;

          if (line.AddAction != null) { lineToAdd["U_BOY_ADD"].ValueAsString = line.AddAction; }
          if (line.DocumentPrintingAction != null) { lineToAdd["U_BOY_DOCPRINT"].ValueAsString = line.DocumentPrintingAction; }
          if (line.EmailAction != null) { lineToAdd["U_BOY_EMAIL"].ValueAsString = line.EmailAction; }
          if (line.PdfAction != null) { lineToAdd["U_BOY_PDF"].ValueAsString = line.PdfAction; }
          if (line.PreviewAction != null) { lineToAdd["U_BOY_PREVIEW"].ValueAsString = line.PreviewAction; }
          if (line.PrintAction != null) { lineToAdd["U_BOY_PRINT"].ValueAsString = line.PrintAction; }
        }

        reportConfigurationUdo.Add();
      }
    }

    /// <summary>
    /// Rebuilds the lookups first, in the order categories, types, actions, Crystal definitions. It
    /// then reads headers sorted by description and finally attaches the lines. Only rows with
    /// U_BOY_ACTIVE='Y' are loaded, so inactive configurations never reach the cache.
    /// </summary>
    private static ReportConfigurationCollection GetFromDatabase()
    {
      //Prepping result
      var result = new ReportConfigurationCollection();

      //Fetching Configuration Categories
      _configurationCategories = CategoryAndTypeController.GetConfigurationCategories();

      //Fetching Configuration types
      _configurationTypes = CategoryAndTypeController.GetConfigurationTypes(_configurationCategories);

      //Fetching Report Actions
      ReportActions = ReportActionController.GetReportActions();

      //Fetching Crystal reports
      CrystalReportDefinitions = CrystalReportDefinitionController.GetCrystalReportDefinitions();

      //Fetching ReportConfigurations
      StringBuilder sb = new StringBuilder();

      sb.AppendFormat("SELECT ");
      sb.AppendFormat("DocEntry, ");
      sb.AppendFormat("U_{0}, ", "BOY_TYPE");
      sb.AppendFormat("U_{0}, ", "BOY_DESC");
      sb.AppendFormat("U_{0}, ", "BOY_DEFAULT");
      sb.AppendFormat("U_{0}, ", "BOY_ACTIVE");
      sb.AppendFormat("U_{0} ", "BOY_SHOW");
      sb.AppendFormat("FROM [@{0}] ", "BOY_85_REP_CONFIG");
      sb.AppendFormat("WHERE U_{0}='Y' ", "BOY_ACTIVE");
      sb.AppendFormat("ORDER BY U_{0} ", "BOY_DESC");

      IDataLayerReader r = DataLayer.GetRecords(sb.ToString());

      // The reader is closed in finally, so an exception while converting a row does not leave it
      // open.
      try
      {
        foreach (IDataLayerReaderRow row in r.Rows)
        {
          var code = row.GetValueAsInteger("DocEntry");
          var typeCode = row.GetValueAsString("U_BOY_TYPE");
          var description = row.GetValueAsString("U_BOY_DESC");
          var @default = row.GetValueAsString("U_BOY_DEFAULT") == "Y";
          var active = row.GetValueAsString("U_BOY_ACTIVE") == "Y";
          var showOnRighClick = row.GetValueAsString("U_BOY_SHOW") == "Y";

          ReportConfigurationType type;
          // For example, a U_BOY_TYPE of 'X' with no entry in _configurationTypes raises an Error
          // notification. The configuration still loads with the '-999' placeholder type, so one
          // bad row does not drop the others.
          if (!_configurationTypes.ContainsKey(typeCode))
          {
            //Add Notification of warning/error
            CreateNotification(string.Format("Configurationtype with code: {0} was not found for report-configuration {1}. Please correct this", typeCode, code), NotificationType.Error);

            type = GetDummyConfigurationType();
          }
          else
          {
            type = _configurationTypes[typeCode];
          }

          // Lines are passed as null here and assigned afterwards by AddLineData.
          result.Add(code, new ReportConfiguration(code, type, description, null, @default, active, showOnRighClick));
        }
      }
      finally
      {
        r.Close();
      }

      AddLineData(result, CrystalReportDefinitions, ReportActions);

      return result;
    }

    /// <summary>
    /// Placeholder for unresolved type codes; its category code '-999' never equals 'CUSTOM', so
    /// such configurations are left out of GetCustomReportConfigurations.
    /// </summary>
    private static ReportConfigurationType GetDummyConfigurationType()
    {
      return new ReportConfigurationType("-999", new ReportConfigurationCategory("-999", "Dummy"), "-999", "Dummy", false, null);
    }

    /// <summary>
    /// Reads every line row in one unfiltered query, then gives each loaded configuration the lines
    /// whose DocEntry matches its key; a configuration without line rows gets an empty list, not
    /// null.
    /// </summary>
    private static void AddLineData(IDictionary<int, ReportConfiguration> result, IDictionary<string, CrystalReportDefinition> crystalReportDefinitions, IDictionary<string, ReportAction> reportActions)
    {
      var lines = new List<ReportConfigurationLine>();

      //Fetching Configuration Lines
      StringBuilder sb = new StringBuilder();

      sb.AppendFormat("SELECT ");
      sb.AppendFormat("DocEntry, ");
      sb.AppendFormat("U_{0}, ", "BOY_CRYSTAL");
      sb.AppendFormat("U_{0}, ", "BOY_PRINT");
      sb.AppendFormat("U_{0}, ", "BOY_PREVIEW");
      sb.AppendFormat("U_{0}, ", "BOY_EMAIL");
      sb.AppendFormat("U_{0}, ", "BOY_ADD");
      sb.AppendFormat("U_{0}, ", "BOY_PDF");
      sb.AppendFormat("U_{0}, ", "BOY_WORD");
      sb.AppendFormat("U_{0}, ", "BOY_EXCEL");
      sb.AppendFormat("U_{0} ", "BOY_DOCPRINT");
      sb.AppendFormat("FROM [@{0}] ", "BOY_85_REP_CONFIGL");

      IDataLayerReader r = DataLayer.GetRecords(sb.ToString());

      try
      {
        foreach (IDataLayerReaderRow row in r.Rows)
        {
          var code = row.GetValueAsInteger("DocEntry");
          var crystalReportCode = row.GetValueAsString("U_BOY_CRYSTAL");
          var printReportActionCode = row.GetValueAsString("U_BOY_PRINT");
          var previewReportActionCode = row.GetValueAsString("U_BOY_PREVIEW");
          var emailReportActionCode = row.GetValueAsString("U_BOY_EMAIL");
          var addReportActionCode = row.GetValueAsString("U_BOY_ADD");
          var pdfReportActionCode = row.GetValueAsString("U_BOY_PDF");
          var wordReportActionCode = row.GetValueAsString("U_BOY_WORD");
          var excelReportActionCode = row.GetValueAsString("U_BOY_EXCEL");
          var docPrintingReportActionCode = row.GetValueAsString("U_BOY_DOCPRINT");

          // Each code goes through the lookup helpers, so an empty or unknown code yields null
          // instead of an exception.
          lines.Add(new ReportConfigurationLine(code
                                                , GetCrystalReportDefinitionFromCode(crystalReportDefinitions, crystalReportCode)
                                                , GetReportActionFromCode(reportActions, printReportActionCode)
                                                , GetReportActionFromCode(reportActions, previewReportActionCode)
                                                , GetReportActionFromCode(reportActions, emailReportActionCode)
                                                , GetReportActionFromCode(reportActions, addReportActionCode)
                                                , GetReportActionFromCode(reportActions, pdfReportActionCode)
                                                , GetReportActionFromCode(reportActions, wordReportActionCode)
                                                , GetReportActionFromCode(reportActions, excelReportActionCode)
                                                , GetReportActionFromCode(reportActions, docPrintingReportActionCode)));
        }
      }
      finally
      {
        r.Close();
      }

      //Add Lines
      foreach (KeyValuePair<int, ReportConfiguration> pair in result)
      {
        var docEntry = pair.Key;

        if (result.ContainsKey(docEntry))
        {
          // For example, with line rows for DocEntry 4, 4 and 7 and cached configurations 4 and 9,
          // configuration 4 gets two lines, 9 gets an empty list and the line for 7 is discarded.
          result[docEntry].Lines = lines.Where(x => x.DocEntry == docEntry).ToList();
        }
      }
    }

    /// <summary>
    /// Returns null both for an empty code and for a code absent from the dictionary.
    /// </summary>
    private static CrystalReportDefinition GetCrystalReportDefinitionFromCode(IDictionary<string, CrystalReportDefinition> crystalReportDefinitions, string crystalDefinitionCode)
    {
      return !string.IsNullOrEmpty(crystalDefinitionCode)
             && crystalReportDefinitions.ContainsKey(crystalDefinitionCode) ? crystalReportDefinitions[crystalDefinitionCode] : null;
    }

    private static ReportAction GetReportActionFromCode(IDictionary<string, ReportAction> reportActions, string code)
    {
      return !string.IsNullOrEmpty(code)
             && reportActions.ContainsKey(code) ? reportActions[code] : null;
    }

    /// <summary>
    /// Looks only at lines of configurations matching the form type and returns true at the first
    /// line whose action for the given event is set; an event value not handled by the switch
    /// always yields false.
    /// </summary>
    public static bool HasConfigurations(string formType, ReportEvent reportEvent)
    {
      ReportConfigurationCollection configurations = ReportConfigurationController.GetConfigurations().GetConfigurationsFromFormType(formType);

      //Check if any configuration has an action defined for the given event
      foreach (var configurationLine in configurations.SelectMany(pair => pair.Value.Lines))
      {
        switch (reportEvent)
        {
          case ReportEvent.PrintButton:
            if (configurationLine.PrintAction != null) return true;
            break;
          case ReportEvent.PrintPreviewButton:
            if (configurationLine.PreviewAction != null) return true;
            break;
          case ReportEvent.AddDocument:
            if (configurationLine.AddAction != null) return true;
            break;
          case ReportEvent.EmailButton:
            if (configurationLine.EmailAction != null) return true;
            break;
          case ReportEvent.PdfButton:
            if (configurationLine.PdfAction != null) return true;
            break;
          case ReportEvent.WordButton:
            if (configurationLine.WordAction != null) return true;
            break;
          case ReportEvent.ExcelButton:
            if (configurationLine.ExcelAction != null) return true;
            break;
          case ReportEvent.DocumentPrinting:
            if (configurationLine.DocumentPrintingAction != null) return true;
            break;
        }
      }

      return false;
    }

    /// <summary>
    /// True when at least one cached configuration matches the form type, whatever its lines or
    /// actions.
    /// </summary>
    public static bool HasConfiguration(string formType)
    {
      var configurations = GetConfigurations().GetConfigurationsFromFormType(formType);

      return configurations.Count != 0;
    }

    /// <summary>
    /// Sets the default flag to 'N' on every configuration of the given type, and does not set any
    /// record to 'Y'. In update mode the record being edited is excluded: type 'A', docEntry 5
    /// leaves DocEntry 5 untouched and sets all other type 'A' rows to 'N'. Quotes in the type are
    /// doubled before it goes into the SQL literal, and a null type matches rows whose type is
    /// empty. The cache is not refreshed here.
    /// </summary>
    public static void SetConfigurationAsDefault(int docEntry, string type, bool isInUpdateMode)
    {
      //First update all other, to be updated config types to 'N'
      var query = string.Format("UPDATE [@{0}] SET U_{1}='N' WHERE U_{2} = '{3}' ",
                                "BOY_85_REP_CONFIG",
                                "BOY_DEFAULT",
                                "BOY_TYPE",
                                (type ?? string.Empty).Replace("'", "''"));

      if (isInUpdateMode)
      {
        // docEntry is an int, so it is appended without quoting.
        query += " AND DocEntry != " + docEntry;
      }

      DataLayer.ExecuteCommand(query);
    }

    /// <summary>
    /// Counts every row of the configuration header table, active or not.
    /// </summary>
    public static int GetNumberOfReportActions()
    {
      return DataLayer.GetValueAsInteger(string.Format("SELECT COUNT(*) FROM [@{0}]", 
                                                       "BOY_85_REP_CONFIG"));
    }
    #endregion

    #region Static Private Functions
    private static void CreateNotification(string message, NotificationType type)
    {
      //Broadcast the notification
      if (NotifyConfigurationProblems != null)
      {
        NotifyConfigurationProblems(new NotificationEventArgs(message, type));
      }
    }
    #endregion

    #region Custom Configuration Methods
    /// <summary>
    /// Filters the cached configurations on category code 'CUSTOM' with a case-sensitive string
    /// comparison.
    /// </summary>
    public static List<ReportConfiguration> GetCustomReportConfigurations()
    {
      return GetConfigurations().Where(x => x.Value.Type.Category.Code == "CUSTOM").Select(x => x.Value).ToList();
    }
    #endregion
  }
}
