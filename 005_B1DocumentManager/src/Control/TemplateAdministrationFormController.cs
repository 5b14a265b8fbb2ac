/*
 * Reads and maintains document templates in the BOY_95_TEMPL user table. GetTemplates loads the
 * templates of one root type. UpdateTemplates validates the whole set first and writes only on
 * success, adding rows with an empty Code and updating the others. RemoveTemplates deletes rows by
 * code. Both write methods collect database errors in a TemplateConfigurationValidationResult
 * instead of throwing. GetTemplateFromCode returns the stored file path of one template.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using B1DocumentManager.LRF;
using B1DocumentManager.Model;
using SBO.DataAccess;
using SBO.DI;

namespace B1DocumentManager.Control
{
    public static class TemplateAdministrationFormController
    {
        public static List<TemplateConfiguration> GetTemplates(RootType rootType)
        {
            var templateList = new List<TemplateConfiguration>();
            var sqlString = GetSqlForTemplates(rootType);
            var dataLayerReader = DataLayer.GetRecords(sqlString);
            // The finally block closes the reader even when reading a row throws.
            try
            {
                foreach (var row in dataLayerReader.Rows)
                {
                    // Only the exact text Y marks the default template.
                    var defaultTemplate = row.GetValueAsString("U_BOY_DEF") == "Y";
                    var templateName = row.GetValueAsString("U_BOY_NAME");
                    var filePath = row.GetValueAsString("U_BOY_PATH");
                    var code = row.GetValueAsString("Code");
                    var root = (RootType)row.GetValueAsInteger("U_BOY_ROOT");
                    var templateConfiguration = new TemplateConfiguration(code, defaultTemplate, templateName, filePath, root);
                    templateList.Add(templateConfiguration);
                }
            }
            finally
            {
                dataLayerReader.Close();
            }
            return templateList;
        }

        private static string GetSqlForTemplates(RootType rootType)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("SELECT Code, ");
            sb.AppendFormat("U_{0}, ", "BOY_DEF");
            sb.AppendFormat("U_{0}, ", "BOY_NAME");
            sb.AppendFormat("U_{0}, ", "BOY_ROOT");
            sb.AppendFormat("U_{0} ", "BOY_PATH");
            sb.AppendFormat("FROM [@{0}] ", "BOY_95_TEMPL");
            // The root type is embedded as its integer value, so filtering happens in the query.
            sb.AppendFormat("WHERE U_{0} = {1} ", "BOY_ROOT", (int)rootType);
            return sb.ToString();
        }

        public static TemplateConfigurationValidationResult UpdateTemplates(
            IEnumerable<TemplateConfiguration> configurations)
        {
            // The sequence is materialised once because both ValidateList and the write loop walk
            // it; an array passed in is used as it is.
            var configArray = configurations as TemplateConfiguration[] ?? configurations.ToArray();
            var validationResult = ValidateList(configArray);
            // Nothing is written unless the validation result reports Success.
            if (validationResult.Success)
            {
                var table = new B1UserTable("BOY_95_TEMPL");
                foreach (var configuration in configArray)
                {
                    // An empty Code marks a new template added with a generated code; otherwise
                    // the row with that code is loaded and overwritten.
                    var exists = false;
                    if (!string.IsNullOrEmpty(configuration.Code))
                    {
                        exists = true;
                        table.GetByKey(configuration.Code);
                    }
                    table["U_BOY_DEF"].ValueAsBool = configuration.IsDefaultTemplate;
                    table["U_BOY_NAME"].ValueAsString = configuration.TemplateName;
                    table["U_BOY_PATH"].ValueAsString = configuration.FilePath;
                    table["U_BOY_ROOT"].ValueAsInteger = (int)configuration.Root;
                    if (exists)
                    {
                        // A failed write adds the last database error to the result, and the loop
                        // goes on, so other templates in the set may still be saved.
                        if (!table.Update())
                            validationResult.AddErrorMessage(
                                GetLastError.ErrorNumberAndDescription);
                    }
                    else
                    {
                        if (!table.AddWithAutoCode(true))
                            validationResult.AddErrorMessage(
                                GetLastError.ErrorNumberAndDescription);
                    }
                }
            }
            return validationResult;
        }

        private static TemplateConfigurationValidationResult ValidateList(
            IEnumerable<TemplateConfiguration> configurations)
        {
            var validationResult = new TemplateConfigurationValidationResult();
            // Every entry is checked and all problems are collected rather than stopping at the
            // first. A set with no default passes, and two or more defaults add one message.
            int numberDefault = 0;
            foreach (var config in configurations)
            {
                if (String.IsNullOrEmpty(config.TemplateName))
                {
                    validationResult.AddErrorMessage(Translation.TemplateNameIsMissing);
                }
                // The file must exist on disk at save time. An empty path is reported without the
                // existence check.
                if (String.IsNullOrEmpty(config.FilePath))
                {
                    validationResult.AddErrorMessage(Translation.TemplateFilePathIsMissing);
                }
                else if(!File.Exists(config.FilePath))
                {
                    validationResult.AddErrorMessage(String.Format(Translation.FileDoesNotExist, config.FilePath));
                }
                if (config.IsDefaultTemplate)
                {
                    numberDefault++;
                }
            }
            if (numberDefault > 1)
                validationResult.AddErrorMessage(Translation.YouCanOnlySelectOneDefaultTemplate);

            return validationResult;
        }

        public static TemplateConfigurationValidationResult RemoveTemplates(IEnumerable<string> codesToDelete)
        {
            var validationResult = new TemplateConfigurationValidationResult();
            var table = new B1UserTable("BOY_95_TEMPL");
            foreach (var code in codesToDelete)
            {
                // Codes with no matching row are skipped without a message.
                if (table.GetByKey(code))
                {
                    if (!table.Remove())
                        validationResult.AddErrorMessage(
                            GetLastError.ErrorNumberAndDescription);
                }
            }
            return validationResult;
        }

        public static string GetTemplateFromCode(string selectedCode)
        {
            // Single quotes are doubled so the code stays inside the SQL literal, so O'B becomes
            // 'O''B'. A null code becomes an empty string.
            return
                DataLayer.GetValueAsString(String.Format("SELECT U_{0} FROM [@{1}] WHERE Code = '{2}'",
                    "BOY_PATH",
                    "BOY_95_TEMPL",
                    (selectedCode ?? String.Empty).Replace("'", "''")));
        }
    }
}
