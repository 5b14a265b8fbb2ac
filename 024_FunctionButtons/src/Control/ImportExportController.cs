/*
 * Moves function button configurations between three places: the configuration form's data
 * sources, XML files on disk and stored user-defined object records. GetFormData and SetFormData
 * read and write the form, GetXmlData and SetXmlData read and write the XML, and AddUdoObject
 * saves a new record. All of them pass a Configuration with its Buttons list, so any pair can be
 * chained. Export, Import and Duplicate each chain one pair, and ExportAll, ImportAll and
 * GetConfigurationsFromFolder apply the same steps to many configurations. The form readers and
 * writers depend on the header data source "@BOY_BUTTONS_EX" and the line data source
 * "@BOY_BUTTONSL".
 */
namespace FunctionButtons.Control
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Xml;

  using FunctionButtons.LRF;
  using FunctionButtons.Model;

  using SBO.QuariFen;
  using SBO.DI;
  using SBO.UI;
  using SBO.UI.FormItems;

  using Shared.Control;
  using Shared.Model;

  using UniversalFunctions.Control;

  /// <summary>
  /// The class controls import and export of configurations
  /// </summary>
  public static class ImportExportController
  {
    /// <summary>
    /// Gets the form data.
    /// </summary>
    /// <param name="eventForm">
    /// The event form. 
    /// </param>
    /// <exception cref="Exception">
    /// Thrown if data is incorrect
    /// </exception>
    /// <returns>
    /// the Configuration 
    /// </returns>
    private static Configuration GetFormData(B1Form eventForm)
    {
      // Builds a snapshot of what is on the form now, including unsaved edits, because it reads
      // the data sources rather than the stored record.
      var configuration = Configuration.CreateEmptyConfiguration();

      var mainDataSource = eventForm.DBDatasources["@BOY_BUTTONS_EX"];
      configuration.FormType = mainDataSource.GetValueAsString("U_BOY_FTEX");
      configuration.Description = mainDataSource.GetValueAsString("U_BOY_DCR");
      configuration.Category = mainDataSource.GetValueAsString("U_BOY_CATEGORY");
      configuration.FormWidth = mainDataSource.GetValueAsInteger("U_BOY_WDT");
      configuration.FormHeight = mainDataSource.GetValueAsInteger("U_BOY_HGT");
      configuration.ButtonWidth = mainDataSource.GetValueAsInteger("U_BOY_BWDT");
      configuration.Users = mainDataSource.GetValueAsString("U_BOY_USR");
      // The stored integer is cast straight to UserSetting; a number with no matching enum member
      // is still accepted.
      configuration.UserSettings = (UserSetting)mainDataSource.GetValueAsInteger("U_BOY_USRS");
      configuration.Active = mainDataSource.GetValueAsString("U_BOY_ISAC") == "Y";
      // Every row of the line data source becomes one button, in row order, so an empty matrix
      // gives a configuration with an empty Buttons list.
      var linesDataSource = eventForm.DBDatasources["@BOY_BUTTONSL"];
      for (var lineIndex = 0; lineIndex < linesDataSource.Size; lineIndex++)
      {
        var buttonUid = linesDataSource.GetValueAsString("U_KUID", lineIndex);
        var caption = linesDataSource.GetValueAsString("U_BOY_K", lineIndex);
        // The three mode flags are read as booleans here, while the header's active flag is
        // compared with "Y" by hand.
        var activeInOkMode = linesDataSource.GetValueAsBoolean("U_BOY_KO", lineIndex);
        var activeInAddMode = linesDataSource.GetValueAsBoolean("U_BOY_KT", lineIndex);
        var activeInFindMode = linesDataSource.GetValueAsBoolean("U_BOY_KS", lineIndex);
        var function = linesDataSource.GetValueAsString("U_BOY_KF", lineIndex);
        var formattedSearchTarget = linesDataSource.GetValueAsString("U_BOY_KG", lineIndex);
        var formattedSearchTargetColumn = linesDataSource.GetValueAsString("U_BOY_KC", lineIndex);
        var formattedSearchTargetIdentifier = linesDataSource.GetValueAsString("U_BOY_KI", lineIndex);
        var arguments = linesDataSource.GetValueAsString("U_BOY_KM", lineIndex);
        var universalFunction = linesDataSource.GetValueAsString("U_BOY_KU", lineIndex);
        var multiButton = linesDataSource.GetValueAsString("U_BOY_MB", lineIndex);
        var category = linesDataSource.GetValueAsString("U_BOY_CATEGORY", lineIndex);
        var configurationButton = new ConfigurationButton(
          buttonUid, 
          caption, 
          activeInOkMode, 
          activeInAddMode, 
          activeInFindMode, 
          function, 
          formattedSearchTarget, 
          formattedSearchTargetColumn, 
          formattedSearchTargetIdentifier, 
          arguments, 
          universalFunction,
          multiButton,
          category
          );

        configuration.Buttons.Add(configurationButton);
      }

      return configuration;
    }

    /// <summary>
    /// Sets the form data.
    /// </summary>
    /// <param name="eventForm">
    /// The event form. 
    /// </param>
    /// <param name="configuration">
    /// The configuration to set. 
    /// </param>
    /// <param name="matrixLineUid">
    /// The matrix line uid.
    /// </param>
    /// <exception cref="Exception">
    /// Occurs if data input is incorrect
    /// </exception>
    private static void SetFormData
    (
      B1Form eventForm, 
      Configuration configuration,
      string matrixLineUid
    )
    {
      // Freezing stops the form repainting during the many SetValue calls; the catch block
      // unfreezes as well, so the form is never left frozen when a step throws.
      try
      {
        eventForm.Freeze();
        var mainDataSource = eventForm.DBDatasources["@BOY_BUTTONS_EX"];
        mainDataSource.SetValue("U_BOY_FTEX", configuration.FormType);
        mainDataSource.SetValue("U_BOY_DCR", configuration.Description);
        mainDataSource.SetValue("U_BOY_CATEGORY", configuration.Category);
        // A missing category only raises a message box: the code is still written to the form, and
        // the user can correct it before saving.
        if (!string.IsNullOrEmpty(configuration.Category) && 
          !ConfigurationCategoriesController.DoesCategoryWithCodeExist(configuration.Category))
        {
          Notification.MessageBox(string.Format(Translation.CategoryWithCodeDoesNotExistInThisDatabase, configuration.Category));
        }

        // A width, height or button width of zero counts as unset and leaves the form's existing
        // value alone. For example, an XML file with an empty Form_width element gives 0 and the
        // form keeps its current width.
        if (configuration.FormWidth != 0)
        {
          mainDataSource.SetValue("U_BOY_WDT", configuration.FormWidth);
        }

        if (configuration.FormHeight != 0)
        {
          mainDataSource.SetValue("U_BOY_HGT", configuration.FormHeight);
        }

        if (configuration.ButtonWidth != 0)
        {
          mainDataSource.SetValue("U_BOY_BWDT", configuration.ButtonWidth);
        }

        mainDataSource.SetValue("U_BOY_USR", configuration.Users);
        mainDataSource.SetValue("U_BOY_USRS", Convert.ToInt32(configuration.UserSettings));
        // A boolean is passed here, while GetFormData reads this field back by comparing it with
        // "Y".
        mainDataSource.SetValue("U_BOY_ISAC", configuration.Active);

        var linesDataSource = eventForm.DBDatasources["@BOY_BUTTONSL"];
        // The old rows are removed first so the imported buttons replace the lines rather than
        // being added after them; an empty Buttons list leaves the matrix empty.
        linesDataSource.Clear();
        var currentLineIndex = 0;
        foreach (var line in configuration.Buttons)
        {
          // A record is inserted at the running index before any column is set, so row n of the
          // data source holds Buttons[n] in list order.
          linesDataSource.InsertRecord(currentLineIndex);
          linesDataSource.SetValue("U_BOY_K", currentLineIndex, line.Caption);
          linesDataSource.SetValue("U_BOY_KS", currentLineIndex, line.ActiveInFindMode);
          linesDataSource.SetValue("U_BOY_KT", currentLineIndex, line.ActiveInAddMode);
          linesDataSource.SetValue("U_BOY_KO", currentLineIndex, line.ActiveInOkMode);
          linesDataSource.SetValue("U_BOY_KF", currentLineIndex, line.Function);
          linesDataSource.SetValue("U_BOY_KG", currentLineIndex, line.FormattedSearchTarget);
          linesDataSource.SetValue("U_BOY_KC", currentLineIndex, line.FormattedSearchTargetColumn);
          linesDataSource.SetValue("U_BOY_KI", currentLineIndex, line.FormattedSearchTargetIdentifier);
          linesDataSource.SetValue("U_BOY_KM", currentLineIndex, line.Arguments);
          linesDataSource.SetValue("U_KUID", currentLineIndex, line.ButtonUid);
          linesDataSource.SetValue("U_BOY_CATEGORY", currentLineIndex, line.Category);

          var multiButton = line.MultiButton;
          // Each line's references to a multi button, a category and a universal function are
          // checked one after another. Every missing one gives its own message box, but the value
          // is still written.
          if (!string.IsNullOrEmpty(multiButton) && !MultiButtonController.ExistMultiButton(multiButton))
          {
            Notification.MessageBox(string.Format(Translation.MissingMultiButton, multiButton));
          }

          linesDataSource.SetValue("U_BOY_MB", currentLineIndex, multiButton);
          if (!string.IsNullOrEmpty(line.Category) && !ConfigurationCategoriesController.DoesCategoryWithCodeExist(line.Category))
          {
            Notification.MessageBox(
              string.Format(Translation.CategoryWithCodeDoesNotExistInThisDatabase, line.Category));
          }

          var universalFunction = line.UniversalFunction;
          if (!string.IsNullOrEmpty(universalFunction) && !UniversalFunctionController.ExistUniversalFunction(universalFunction))
          {
            Notification.MessageBox(
              string.Format(Translation.UniversalFunctionOnLinelevelDoesNotExist, universalFunction));
          }

          linesDataSource.SetValue("U_BOY_KU", currentLineIndex, universalFunction);
          currentLineIndex += 1;
        }

        // The matrix only shows the new rows after it reloads from the data source, and the row
        // headers are renumbered to match the new row count.
        var matrix = eventForm.Matrixes[matrixLineUid];
        matrix.LoadFromDataSource();
        matrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Load);

        eventForm.UnFreeze();
        eventForm.Update();
      }
      catch (Exception e)
      {
        eventForm.UnFreeze();
        // The original exception is wrapped, so callers see only its message inside "Error setting
        // data (...)". The inner exception and stack trace are not kept.
        throw new Exception("Error setting data (" + e.Message + ")");
      }
    }

    /// <summary>
    /// Holds the XML element names shared by the reader and the writer. The Line constants have the
    /// same text as the header ones, so one name such as "Caption" means different things under the
    /// root and under a ButtonLine.
    /// </summary>
    private struct XmlStructure
    {
      public const string Root = "BOY_BUTTON_CONFIG";

      public const string FormType = "Form";

      public const string Description = "Description";

      public const string Category = "Category";

      public const string Users = "Users";

      public const string UserSettings = "UserSettings";

      public const string Active = "Active";

      public const string FormWidth = "Form_width";

      public const string FormHeight = "Form_height";

      public const string ButtonWidth = "Button_width";

      /// <summary>
      /// The reader does not use this constant; it builds the names "Knap1" to "Knap10" inline
      /// instead.
      /// </summary>
      public const string Button = "Knap";

      public const string Caption = "Caption";

      public const string Search = "Search";

      public const string Add = "Add";

      public const string Ok = "Ok";

      public const string Function = "Function";

      public const string TargetItem = "Target_item";

      public const string TargetColumn = "Target_column";
   
      public const string TargetIdentifier = "Target_identifier";

      /// <summary>
      /// A Target_menu_uid element carries the button's Arguments value, in both directions.
      /// </summary>
      public const string TargetMenuUid = "Target_menu_uid";

      public const string UniversalFunction = "UniversalFunction";

      public const string Lines = "ButtonLines";

      public const string ButtonLine = "ButtonLine";

      public const string LineCaption = "Caption";

      public const string LineSearch = "Search";

      public const string LineAdd = "Add";

      public const string LineOk = "Ok";

      public const string LineFunction = "Function";                        
                           
      public const string LineTargetItem = "Target_item";

      public const string LineTargetColumn = "Target_column";
   
      public const string LineTargetIdentifier = "Target_identifier";

      public const string LineTargetMenuUid = "Target_menu_uid";

      public const string LineUniversalFunction = "UniversalFunction";

      public const string LineMultiButton = "MultiButton";

      public const string LineButtonUid = "ButtonUid";

      public const string LineCategory = "LineCategory";
    }

    /// <summary>
    /// Gets the XML data.
    /// </summary>
    /// <param name="path">
    /// The path. 
    /// </param>
    /// <exception cref="Exception">
    /// Occurs if Xml is Incorrect
    /// </exception>
    /// <returns>
    /// the configuraiton
    /// </returns>
    public static Configuration GetXmlData(string path)
    {
      // Starts from an empty configuration, so any element missing from the file keeps the default
      // from CreateEmptyConfiguration.
      var configuration = Configuration.CreateEmptyConfiguration();
      try
      {
        var xmlDoc = new XmlDataDocument();
        // With no resolver set, loading does not fetch external DTDs or entities that the file
        // refers to.
        xmlDoc.XmlResolver = null;
        try
        {
          xmlDoc.Load(path);
        }
        catch
        {
          // Any load failure, such as a missing file or malformed XML, is replaced by this
          // message. The outer catch wraps it again in "Error parsing XML File (...)".
          throw new Exception(string.Format("The file {0} is not a valid xml file", path));
        }

        if (xmlDoc.GetElementsByTagName(XmlStructure.Root).Count == 0)
        {
          throw new Exception(string.Format("The file {0} is not a valid xml file", path));
        }

        // Only the first root element is read, and only its direct children are matched by name.
        // Unknown names, including the ButtonLines container, fall through the switch and are
        // ignored.
        var root = xmlDoc.GetElementsByTagName(XmlStructure.Root)[0];
        for (var i = 0; i < root.ChildNodes.Count; i++)
        {
          var value = root.ChildNodes[i].InnerText;
          switch (root.ChildNodes[i].Name)
          {
            case XmlStructure.ButtonWidth:
              // Empty text becomes "0" before conversion, so an empty width is read as 0.
              // SetFormData and AddUdoObject then treat that 0 as unset.
              configuration.ButtonWidth = Convert.ToInt32(value == string.Empty ? "0" : value);
              break;
            case XmlStructure.Description:
              configuration.Description = value;
              break;
            case XmlStructure.Category:
              configuration.Category = value;
              break;
            case XmlStructure.FormHeight:
              configuration.FormHeight = Convert.ToInt32(value == string.Empty ? "0" : value);
              break;
            case XmlStructure.FormType:
              configuration.FormType = value;
              break;
            case XmlStructure.FormWidth:
              configuration.FormWidth = Convert.ToInt32(value == string.Empty ? "0" : value);
              break;
            case XmlStructure.Users:
              configuration.Users = value;
              break;
            case XmlStructure.UserSettings:
              // Unlike the size fields, this value has no empty-text guard, so its text must parse
              // as an integer or the whole parse fails.
              configuration.UserSettings = (UserSetting)Convert.ToInt32(value);
              break;
            case XmlStructure.Active:
              // Only the exact text "Y" means active; "y", "N" or an empty element all give false.
              configuration.Active = value == "Y";
              break;
          }
        }

        // ButtonLine elements are searched in the whole document, not only under ButtonLines, and
        // become buttons in document order.
        var lines = xmlDoc.GetElementsByTagName(XmlStructure.ButtonLine);
        foreach (XmlNode line in lines.Cast<XmlNode>())
        {
          var configurationButton = ConfigurationButton.CreateEmptyButton();
          for (var i = 0; i < line.ChildNodes.Count; i++)
          {
            var value = line.ChildNodes[i].InnerText;
            switch (line.ChildNodes[i].Name)
            {
              case XmlStructure.LineAdd:
                configurationButton.ActiveInAddMode = value == "Y";
                break;
              case XmlStructure.LineCaption:
                configurationButton.Caption = value;
                break;
              case XmlStructure.LineCategory:
                configurationButton.Category = value;
                break;
              case XmlStructure.LineFunction:
                configurationButton.Function = value;
                break;
              case XmlStructure.LineOk:
                configurationButton.ActiveInOkMode = value == "Y";
                break;
              case XmlStructure.LineSearch:
                configurationButton.ActiveInFindMode = value == "Y";
                break;
              case XmlStructure.LineTargetColumn:
                configurationButton.FormattedSearchTargetColumn = value;
                break;
              case XmlStructure.LineTargetIdentifier:
                configurationButton.FormattedSearchTargetIdentifier = value;
                break;
              case XmlStructure.LineTargetItem:
                configurationButton.FormattedSearchTarget = value;
                break;
              case XmlStructure.LineTargetMenuUid:
                // The Target_menu_uid element fills Arguments, matching what SetXmlData writes
                // from Arguments.
                configurationButton.Arguments = value;
                break;
              case XmlStructure.LineUniversalFunction:
                configurationButton.UniversalFunction = value;
                break;
              case XmlStructure.LineMultiButton:
                configurationButton.MultiButton = value;
                break;
              case XmlStructure.LineButtonUid:
                configurationButton.ButtonUid = value;
                break;
            }
          }

          configuration.Buttons.Add(configurationButton);
        }

        // Also accepts elements named "Knap1" to "Knap10", only the first of each name, added
        // after all ButtonLine buttons. Each one gets ButtonUid "BOY_99_" plus its number; for
        // example, Knap3 gives "BOY_99_3". These elements have no MultiButton, ButtonUid or
        // LineCategory cases, so those fields keep the defaults from CreateEmptyButton, apart from
        // the generated uid.
        for (var i = 1; i <= 10; i++)
        {
          var button = xmlDoc.GetElementsByTagName("Knap" + i);
          if (button.Count > 0)
          {
            var buttonData = button[0];
            var configurationButton = ConfigurationButton.CreateEmptyButton();
            configurationButton.ButtonUid = "BOY_99_" + i;
            for (var j = 0; j < buttonData.ChildNodes.Count; j++)
            {
              var value = buttonData.ChildNodes[j].InnerText;
              switch (buttonData.ChildNodes[j].Name)
              {
                case XmlStructure.LineAdd:
                  configurationButton.ActiveInAddMode = value == "Y";
                  break;
                case XmlStructure.LineCaption:
                  configurationButton.Caption = value;
                  break;
                case XmlStructure.LineFunction:
                  configurationButton.Function = value;
                  break;
                case XmlStructure.LineOk:
                  configurationButton.ActiveInOkMode = value == "Y";
                  break;
                case XmlStructure.LineSearch:
                  configurationButton.ActiveInFindMode = value == "Y";
                  break;
                case XmlStructure.LineTargetColumn:
                  configurationButton.FormattedSearchTargetColumn = value;
                  break;
                case XmlStructure.LineTargetIdentifier:
                  configurationButton.FormattedSearchTargetIdentifier = value;
                  break;
                case XmlStructure.LineTargetItem:
                  configurationButton.FormattedSearchTarget = value;
                  break;
                case XmlStructure.LineTargetMenuUid:
                  configurationButton.Arguments = value;
                  break;
                case XmlStructure.LineUniversalFunction:
                  configurationButton.UniversalFunction = value;
                  break;
              }
            }

            configuration.Buttons.Add(configurationButton);
          }
        }

        return configuration;
      }
      catch (Exception e)
      {
        // Every failure inside the parse, including a bad number from Convert.ToInt32, is reported
        // through this one wrapped message.
        throw new Exception("Error parsing XML File (" + e.Message + ")");
      }
    }

    /// <summary>
    /// Sets the XML data.
    /// </summary>
    /// <param name="configuration">
    /// The configuration. 
    /// </param>
    /// <param name="path">
    /// The path to save to. 
    /// </param>
    private static void SetXmlData(string path, Configuration configuration)
    {
      // Writes in the system's default ANSI encoding, with indented output, and replaces any
      // existing file at the path.
      var xmlTextWriter = new XmlTextWriter(path, System.Text.Encoding.Default)
                            {
                              Formatting = Formatting.Indented
                            };

      xmlTextWriter.WriteStartDocument();

      // Uses the same element names that GetXmlData reads, so a file written here parses back into
      // an equal configuration. The only exception is a zero size, which is written as "0" and
      // read back as 0.
      xmlTextWriter.WriteStartElement("BOY_BUTTON_CONFIG");

      xmlTextWriter.WriteElementString("Form", configuration.FormType);
      xmlTextWriter.WriteElementString("Description", configuration.Description);
      xmlTextWriter.WriteElementString("Category", configuration.Category);
      xmlTextWriter.WriteElementString("Form_width", Convert.ToInt32(configuration.FormWidth).ToString());
      xmlTextWriter.WriteElementString("Form_height", Convert.ToInt32(configuration.FormHeight).ToString());
      xmlTextWriter.WriteElementString("Button_width", Convert.ToInt32(configuration.ButtonWidth).ToString());
      xmlTextWriter.WriteElementString("Users", configuration.Users);
      xmlTextWriter.WriteElementString("UserSettings", Convert.ToInt32(configuration.UserSettings).ToString());
      // Booleans are written as "Y" or "N"; the reader treats only "Y" as true.
      xmlTextWriter.WriteElementString("Active", configuration.Active ? "Y" : "N");

      xmlTextWriter.WriteStartElement("ButtonLines");

      foreach (var line in configuration.Buttons)
      {
        xmlTextWriter.WriteStartElement("ButtonLine");

        xmlTextWriter.WriteElementString("Caption", line.Caption);
        xmlTextWriter.WriteElementString("Search", line.ActiveInFindMode ? "Y" : "N");
        xmlTextWriter.WriteElementString("Add", line.ActiveInAddMode ? "Y" : "N");
        xmlTextWriter.WriteElementString("Ok", line.ActiveInOkMode ? "Y" : "N");
        xmlTextWriter.WriteElementString("Function", line.Function);
        xmlTextWriter.WriteElementString("Target_item", line.FormattedSearchTarget);
        xmlTextWriter.WriteElementString("Target_column", line.FormattedSearchTargetColumn);
        xmlTextWriter.WriteElementString("Target_identifier", line.FormattedSearchTargetIdentifier);
        xmlTextWriter.WriteElementString("Target_menu_uid", line.Arguments);
        xmlTextWriter.WriteElementString("UniversalFunction", line.UniversalFunction);
        xmlTextWriter.WriteElementString("MultiButton", line.MultiButton);
        xmlTextWriter.WriteElementString("ButtonUid", line.ButtonUid);
        xmlTextWriter.WriteElementString("LineCategory", line.Category);
        xmlTextWriter.WriteEndElement();
      }

      // Ending the document also closes the still open ButtonLines and root elements. Flush and
      // Close then write the file to disk and release it.
      xmlTextWriter.WriteEndDocument();
      xmlTextWriter.Flush();
      xmlTextWriter.Close();
    }

    /// <summary>
    /// Export Function Button
    /// </summary>
    /// <param name="eventForm">
    /// The parent form. 
    /// </param>
    /// <param name="path">
    /// The path to save. 
    /// </param>
    public static void Export(B1Form eventForm, string path)
    {
      // Exports what the form holds now, including unsaved changes.
      var configuration = GetFormData(eventForm);
      SetXmlData(path, configuration);
    }

    /// <summary>
    /// Export All
    /// </summary>
    /// <param name="folder">
    /// The folder.
    /// </param>
    /// <param name="configurationsToExport">
    /// The configurations to export.
    /// </param>
    public static void ExportAll(string folder, IEnumerable<Configuration> configurationsToExport)
    {
      // Creates the folder if it is missing, so a new export path works.
      if (!Directory.Exists(folder))
      {
        Directory.CreateDirectory(folder);
      }

      foreach (var configuration in configurationsToExport)
      {
        // Names each file from the configuration's code, description and form type, then makes the
        // name usable as a file name. For example, Code 12, Description "A/B" and FormType "139"
        // give "FunctionButton - 12 - A_B (139).xml".
        var fileName =
          MakeNameFileSafe(string.Format("FunctionButton - {0} - {1} ({2}).xml", configuration.Code, configuration.Description, configuration.FormType));
        SetXmlData(String.Format("{0}\\{1}", folder, fileName), configuration);
      }
    }

    /// <summary>
    /// Imports several configurations
    /// </summary>
    /// <param name="configurations">
    /// The list of configurations to import
    /// </param>
    /// <returns>
    /// True if the import was cancelled after an error
    /// </returns>
    public static bool ImportAll(IEnumerable<Configuration> configurations)
    {
      // The flag is set once the user declines to continue after a failure, and the loop stops
      // before the next configuration. Configurations already added stay saved.
      bool importFail;
      try
      {
        importFail = false;
        foreach (var importConfiguration in configurations)
        {
          if (importFail)
          {
            break;
          }

          try
          {
            // Each configuration is saved as a new record with a fresh code, so the codes in the
            // files are not reused. Reference warnings are shown for each line.
            AddUdoObject(importConfiguration, true);
          }
          catch (Exception ex)
          {
            if (!Notification.Prompt(string.Format(Translation.ErrorDuringImportOfFunctionButtonContinueImport, importConfiguration.Code, ex.Message, Environment.NewLine)))
              importFail = true;
          }
        }
      }
      finally
      {
        // Runs even when the loop throws, so the cached configurations and the add-on's event
        // filter always match what has been saved so far.
        ConfigurationController.Refresh();
        Addon.SetupEventFilter();
      }
      return importFail;
    }

    /// <summary>
    /// Adds the Udo object.
    /// </summary>
    /// <param name="configuration">
    /// The configuration for which to create one. 
    /// </param>
    /// <param name="warnForMissingConfigurations">
    /// Whether or not to warn for missing target configurations
    /// </param>
    public static void AddUdoObject(Configuration configuration, bool warnForMissingConfigurations)
    {
      // Fills a new record of the "BOY_BUTTON_UDO_EX" object and saves it with Add at the end. A
      // failure in Add reaches the caller, which ImportAll catches for each configuration.
      var udoObject = new B1UserObjectMasterData("BOY_BUTTON_UDO_EX");

      // The code always comes from GetNextCode rather than from the configuration, so importing
      // the same file twice gives two records.
      var code = ConfigurationController.GetNextCode();
      udoObject["Code"].ValueAsString = code;
      udoObject["U_BOY_ISAC"].ValueAsString = configuration.Active ? "Y" : "N";
      // As in SetFormData, a zero size leaves the field unset on the new record instead of storing
      // 0.
      if (configuration.ButtonWidth != 0)
      {
        udoObject["U_BOY_BWDT"].ValueAsInteger = configuration.ButtonWidth;
      }
      
      udoObject["U_BOY_DCR"].ValueAsString = configuration.Description;
      udoObject["U_BOY_CATEGORY"].ValueAsString = configuration.Category;
      // The header category is checked whether or not warnings were requested; only the line
      // checks below depend on the flag.
      if (!string.IsNullOrEmpty(configuration.Category) && !ConfigurationCategoriesController.DoesCategoryWithCodeExist(configuration.Category))
      {
        Notification.MessageBox(string.Format(Translation.CategoryWithCodeDoesNotExist, configuration.Category, code));
      }

      if (configuration.FormHeight != 0)
      {
        udoObject["U_BOY_HGT"].ValueAsInteger = configuration.FormHeight;
      }
      
      udoObject["U_BOY_FTEX"].ValueAsString = configuration.FormType;
      if (configuration.FormWidth != 0)
      {
        udoObject["U_BOY_WDT"].ValueAsInteger = configuration.FormWidth;
      }

      udoObject["U_BOY_USR"].ValueAsString = configuration.Users;
      udoObject["U_BOY_USRS"].ValueAsString = Convert.ToInt32(configuration.UserSettings).ToString();

      var child = udoObject.Childs["BOY_BUTTONSL"];

      foreach (var configurationButton in configuration.Buttons)
      {
        // Each button becomes one child line of "BOY_BUTTONSL", in list order.
        var line = child.Lines.Add();
        line["U_BOY_KT"].ValueAsBoolean = configurationButton.ActiveInAddMode;
        line["U_BOY_KS"].ValueAsBoolean = configurationButton.ActiveInFindMode;
        line["U_BOY_KO"].ValueAsBoolean = configurationButton.ActiveInOkMode;
        line["U_BOY_KM"].ValueAsString = configurationButton.Arguments;
        line["U_BOY_K"].ValueAsString = configurationButton.Caption;
        line["U_BOY_KG"].ValueAsString = configurationButton.FormattedSearchTarget;
        line["U_BOY_KC"].ValueAsString = configurationButton.FormattedSearchTargetColumn;
        line["U_BOY_KI"].ValueAsString = configurationButton.FormattedSearchTargetIdentifier;
        line["U_BOY_KF"].ValueAsString = configurationButton.Function;
        line["U_KUID"].ValueAsString = configurationButton.ButtonUid;
        line["U_BOY_CATEGORY"].ValueAsString = configurationButton.Category;
        // The checks only warn and never stop the save. The universal function and multi button
        // are written after them either way.
        if (warnForMissingConfigurations)
        {
          if (!string.IsNullOrEmpty(configurationButton.Category) && !ConfigurationCategoriesController.DoesCategoryWithCodeExist(configurationButton.Category))
          {
            Notification.MessageBox(string.Format(Translation.CategoryWithCodeDoesNotExist, configurationButton.Category, code));
          }

          if (!string.IsNullOrEmpty(configurationButton.MultiButton) && !MultiButtonController.ExistMultiButton(configurationButton.MultiButton))
          {
            Notification.MessageBox(string.Format(Translation.MissingMultiButton, configurationButton.MultiButton));
          }

          if (!string.IsNullOrEmpty(configurationButton.UniversalFunction) && !UniversalFunctionController.ExistUniversalFunction(configurationButton.UniversalFunction))
          {
            Notification.MessageBox(string.Format(Translation.UniversalFunctionForConfigurationDoesNotExist, code, configurationButton.UniversalFunction));
          }
        }

        line["U_BOY_KU"].ValueAsString = configurationButton.UniversalFunction;
        line["U_BOY_MB"].ValueAsString = configurationButton.MultiButton;
      }

      udoObject.Add();
    }

    private static string MakeNameFileSafe(string filename)
    {
      // Every character that is not allowed in a file name is replaced with '_', one invalid
      // character at a time, starting from the original name.
      return Path
        .GetInvalidFileNameChars()
        .Aggregate(
          filename,
          (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
    }

    /// <summary>
    /// Duplicates a configurationform
    /// </summary>
    /// <param name="eventForm">
    /// B1Form to duplicate
    /// </param>
    /// <param name="matrixLineUid">
    /// The matrix line uid.
    /// </param>
    public static void Duplicate(B1Form eventForm, string matrixLineUid)
    {
      // The form data is read before the form is put into add mode, and the form is then refilled
      // from that snapshot. Saving afterwards creates a new record instead of changing the one
      // that was copied.
      var configuration = GetFormData(eventForm);
      eventForm.SwitchToAdd();
      SetFormData(eventForm, configuration, matrixLineUid);
    }

    /// <summary>
    /// Imports xml data to a configuration form
    /// </summary>
    /// <param name="path">
    /// Path of file to import
    /// </param>
    /// <param name="eventForm">
    /// The parent form. 
    /// </param>
    /// <param name="matrixLineUid">
    /// The matrix line uid.
    /// </param>
    public static void Import(string path, B1Form eventForm, string matrixLineUid)
    {
      // Fills the form but does not save it. Warnings about missing references come from
      // SetFormData, and parse errors from GetXmlData reach the caller.
      var configuration = GetXmlData(path);
      SetFormData(eventForm, configuration, matrixLineUid);
    }
    
    /// <summary>
    /// Determines whether the XML file at path is a function button configuration file
    /// </summary>
    /// <param name="path">XML file path</param>
    /// <returns>
    /// true : if the file is a function button configuration file
    /// false : otherwise
    /// </returns>
    public static bool IsFunctionButtonConfiguration(string path)
    {
      // Any failure to load the file counts as "not a configuration" instead of throwing, so
      // unrelated or broken files in a folder are skipped.
      var xmlDoc = new XmlDataDocument();
      xmlDoc.XmlResolver = null;
      try
      {
        xmlDoc.Load(path);

        // The file only needs a "BOY_BUTTON_CONFIG" element somewhere in it; its content is not
        // checked here.
        return xmlDoc.GetElementsByTagName(XmlStructure.Root).Count != 0;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Fetches all configurations on disk based on the folderpath
    /// </summary>
    /// <param name="folderPath">Path of the folder to search in</param>
    /// <returns>List of legal configurations</returns>
    /// <exception cref="Exception">Thrown, when a legal configuration file cannot be parsed</exception>
    public static List<Configuration> GetConfigurationsFromFolder(string folderPath)
    {
      // Looks only at the folder's top-level files, and each matching file is loaded twice: once
      // by the check and once by the parse. If one file has the root element but fails to parse,
      // the whole call throws and no list is returned.
      return Directory.GetFiles(folderPath)
        .Where(IsFunctionButtonConfiguration)
        .Select(GetXmlData)
        .ToList();
    }
  }
}
