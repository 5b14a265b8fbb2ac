/*
 * Deletes the files directly in the add-on's user cached-data folder and logs that a user
 * triggered the reset.
 */
#region

using System.IO;
using static SBO.QuariFen.Addon;
using SBO.Logging;

#endregion

namespace Config.Controller
{
    public static class ResetXmlController
    {
        public static void ResetXml()
        {
            // GetFiles lists top-level files only, so subfolders stay untouched.
            string[] xmlFiles = Directory.GetFiles(AddonData.GetUserCachedDataFolder());

            foreach (string xmlFile in xmlFiles)
                File.Delete(xmlFile);

            Log.WriteDefaultLogEntry("XML reset executed by user", LogEntryType.Information);
        }
    }
}
