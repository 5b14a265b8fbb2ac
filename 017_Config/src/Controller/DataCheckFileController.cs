/*
 * Manages a marker file in the user's cached data folder, whose text says it controls the metadata
 * check for the current database. The file name combines the database name, with path-unsafe
 * characters replaced by underscores, and the add-on's assembly version, so another database or
 * another version finds no file. Creation and removal catch every exception and log it, and a
 * failure while logging is ignored as well.
 */
using System;
using System.IO;
using SBO.QuariFen;
using SBO.Logging;
using SBO.UI;

namespace Config.Controller
{
    public abstract class DataCheckFileController
    {
        public static bool ExistDataCheckFile(AddonData addonData)
        {
            // Only whether the file exists matters here; its content is not read.
            return File.Exists(GetFileName(addonData.GetUserCachedDataFolder()));
        }

        public static void RemoveDataCheckFile(AddonData addonData)
        {
            try
            {
                string fileName = GetFileName(addonData.GetUserCachedDataFolder());
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
            }
            catch (Exception e)
            {
                try
                {
                    // Logging sits in its own try block so that a failure while logging cannot
                    // escape from the removal.
                    Log.WriteDefaultLogEntry("Problem removing datacheck file: " + e.Message, LogEntryType.Error);
                }
                catch
                { }
            }
        }

        public static void CreateDataCheckFile(AddonData addonData)
        {
            try
            {
                // File.Create overwrites an existing file, and it throws if the folder is missing,
                // which ends up in the log.
                FileStream fs = File.Create(GetFileName(addonData.GetUserCachedDataFolder()));
                StreamWriter sw = new StreamWriter(fs);
                sw.WriteLine("This file controls the metadata check of B1UP for database " + Connection.SboApplication.Company.DatabaseName);
                sw.WriteLine("- If you have any problems with missing data try deleting this file");
                sw.Flush();
                sw.Close();
            }
            catch (Exception e)
            {
                try
                {
                    Log.WriteDefaultLogEntry("Problem creating datacheck file: " + e.Message, LogEntryType.Error);
                }
                catch
                { }
            }
        }

        private static string GetFileName(string path)
        {
            return string.Format("{0}\\Datacheck {1}_{2}.ini", path, GetFileSafeDatabaseName(Connection.SboApplication.Company.DatabaseName), Addon.AddonData.AssemblyVersion);
        }

        private static string GetFileSafeDatabaseName(string orgDatabaseName)
        {
            // Only these nine characters are replaced, and every other character passes through
            // unchanged.
            orgDatabaseName = orgDatabaseName.Replace("\\", "_");
            orgDatabaseName = orgDatabaseName.Replace("/", "_");
            orgDatabaseName = orgDatabaseName.Replace(":", "_");
            orgDatabaseName = orgDatabaseName.Replace("*", "_");
            orgDatabaseName = orgDatabaseName.Replace("?", "_");
            orgDatabaseName = orgDatabaseName.Replace("\"", "_");
            orgDatabaseName = orgDatabaseName.Replace("<", "_");
            orgDatabaseName = orgDatabaseName.Replace(">", "_");
            orgDatabaseName = orgDatabaseName.Replace("|", "_");

            return orgDatabaseName;
        }
    }
}
