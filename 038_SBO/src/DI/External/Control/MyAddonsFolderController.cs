/*
 * Builds paths under a My Add-ons folder in the user's Personal folder and creates missing
 * directories on each call.
 */
namespace SBO.DI.External.Control
{
    #region

    using System;
    using System.IO;

    #endregion

    internal class MyAddonsFolderController
    {
        public static string GetFolderPath()
        {
            string folder =
                $"{Environment.GetFolderPath(Environment.SpecialFolder.Personal)}\\My Add-ons";
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            return folder;
        }

        /// <summary>
        /// Only returns the file path; the file itself is neither created nor checked.
        /// </summary>
        public static string GetLastLoginFile()
        {
            return GetFolderPath() + @"\Shared Login Information.xml";
        }

        /// <summary>
        /// GetFolderPath runs first, so the parent folder exists before the subfolder is created.
        /// </summary>
        public static string GetStoredConnectionFolder()
        {
            string path = GetFolderPath() + @"\StoredConnections";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }
    }
}
