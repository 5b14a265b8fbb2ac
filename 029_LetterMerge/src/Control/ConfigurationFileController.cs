/*
 * Reads configuration-file rows from the user table BOY_20_BFCFG, caches them in a static
 * collection and writes edits back. GetConfigurations loads the table only on its first call and
 * returns the same collection after that, while RefreshCache reloads it every time.
 * UpdateConfiguration removes the listed codes first, then updates or adds rows, with both steps
 * using one B1UserTable handle, and finally reloads the cache.
 */
using LetterMerge.Model;
using SBO.DataAccess;
using SBO.DI;
using System;
using System.Collections.Generic;
using System.Text;
using LetterMerge.IXVONIX;

namespace LetterMerge.Control
{
    public static class ConfigurationFileController
    {
        /// <summary>
        /// Null until the first load; IsCached tests this. An empty table gives an empty list
        /// rather than null, so it still counts as cached.
        /// </summary>
        private static IEnumerable<ConfigurationFile> _configurationFile;

        private static IEnumerable<ConfigurationFile> GetFromDatabase() 
        {

            // Produces "SELECT Code, [U_BOY_DEFA], [U_BOY_DESC], [U_BOY_PATH] FROM
            // [@BOY_20_BFCFG]", so the column names read below must match these.
            StringBuilder query = new StringBuilder();
            query.AppendFormat("SELECT ");
            query.AppendFormat("Code, ");
            query.AppendFormat("[U_{0}], ", "BOY_DEFA");
            query.AppendFormat("[U_{0}], ", "BOY_DESC");
            query.AppendFormat("[U_{0}] ", "BOY_PATH");
            query.AppendFormat("FROM [@{0}]", "BOY_20_BFCFG");

            IDataLayerReader reader = DataLayer.GetRecords(query.ToString());
            List<ConfigurationFile> col = new List<ConfigurationFile>();
            try
            {
                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    // The default flag is true only for the exact string "Y"; "N", an empty value
                    // or any other text gives false.
                    col.Add(new ConfigurationFile(
                                        row.GetValueAsString("Code")
                                      , row.GetValueAsString("U_BOY_DEFA") == "Y"
                                      , row.GetValueAsString("U_BOY_DESC")
                                      , row.GetValueAsString("U_BOY_PATH")));

                }
            }
            finally
            {
                // Runs even when building a row throws, so the reader is closed on every path.
                reader.Close();
            }

            return col;
        }


        #region Public
        public static bool IsCached { get { return _configurationFile != null; } }

        public static IEnumerable<ConfigurationFile> GetConfigurations()
        {
            if (_configurationFile == null)
            {
                _configurationFile = GetFromDatabase();
            }
            return _configurationFile;
        }

        public static void RefreshCache()
        {
            _configurationFile = GetFromDatabase();
        }

        public static void UpdateConfiguration(IEnumerable<ConfigurationFile> configurationFileCollection, IEnumerable<string> configurationFileCodesToRemove)
        {
            B1UserTable ut = new B1UserTable("BOY_20_BFCFG");
            // Deletions run before updates and additions on the same table handle. Each helper
            // also reloads the cache, so one call reads the table three times.
            RemoveConfigurationFilesForDeletion(ut, configurationFileCodesToRemove);
            UpdateConfigurationFiles(ut, configurationFileCollection);

            
            GC.Collect();
            
            RefreshCache();
            
        }


        #endregion

        #region Private

        private static void UpdateConfigurationFiles(B1UserTable ut, IEnumerable<ConfigurationFile> configurationFileCollection)
        {
            string autocode;
            foreach (ConfigurationFile configurationFile in configurationFileCollection)
            {
                // A non-empty Code means an existing row to overwrite; codes that no longer exist
                // are skipped.
                if (configurationFile.Code != string.Empty)
                {
                    // GetByKey positions the handle on the row that Update then writes; codes that
                    // are not found are skipped without error.
                    if (!ut.GetByKey(configurationFile.Code))
                    {
                        continue;
                    }
                    ut["U_BOY_DESC"].ValueAsString = configurationFile.Description;
                    ut["U_BOY_PATH"].ValueAsString = configurationFile.Path;
                    ut["U_BOY_DEFA"].ValueAsString = configurationFile.Default ? "Y" : "N";
                    // A failed update throws with the last DI error and stops the loop, but rows
                    // already written stay changed.
                    if (ut.Update() == false)
                    {
                        throw new Exception(GetLastError.ErrorDescription);
                    }
                }
                else if (configurationFile.Path != string.Empty)
                {
                    // Only items with an empty Code and a non-empty Path are added; items with
                    // both empty are ignored.
                    ut["U_BOY_DESC"].ValueAsString = configurationFile.Description;
                    ut["U_BOY_PATH"].ValueAsString = configurationFile.Path;
                    ut["U_BOY_DEFA"].ValueAsString = configurationFile.Default ? "Y" : "N";
                    ut.AddWithAutoCode(true, out autocode);
                    // The generated key is written back into the caller's object, so that instance
                    // now refers to the new row.
                    configurationFile.Code = autocode;
                }
            }
            RefreshCache();
        }

        private static void RemoveConfigurationFilesForDeletion(B1UserTable ut, IEnumerable<string> configurationFileCodesToRemove)
        {
            foreach (string configurationFileCode in configurationFileCodesToRemove)
            {
                // A code with no matching row is skipped, so repeated or stale codes cause no
                // error.
                if (ut.GetByKey(configurationFileCode))
                {
                    if (ut.Remove() == false)
                    {
                        // The message joins the translated text and the DI error, for example
                        // "<text>: <error>".
                        throw new Exception(Translation.CouldNotDeleteFile + ": " + GetLastError.ErrorDescription);
                    }
                }
            }
            RefreshCache();
        }

        #endregion
    }
}
