using System;
using System.IO;
using System.Linq;
using B1Print.LRF;
using B1Print.Model;

namespace B1Print.Control
{
    public static class FileMapper
    {
        #region Public Methods

        /// <summary>
        /// Replaces characters that are invalid in a file name or in a path with replaceChar,
        /// keeping backslashes as separators. Example: "C:\\out\\a:b" with "_" gives
        /// "C:\\out\\a_b".
        /// </summary>
        public static string MakeFileSafe(string wantedFileName, string replaceChar)
        {
            // Forward slashes are replaced first, so they never act as directory separators.
            wantedFileName = wantedFileName.Replace("/", "_");
            // A bare file name gives an empty directory, and the result then starts with "\\". The
            // split is done at the last backslash so that invalid characters reach the replacements below.
            int separatorIndex = wantedFileName.LastIndexOf('\\');
            string dir = separatorIndex >= 0 ? wantedFileName.Substring(0, separatorIndex) : string.Empty;
            string fileName = wantedFileName.Substring(separatorIndex + 1);

            fileName = Path.GetInvalidFileNameChars().Aggregate(fileName, (current, invalidFilenameChar) => current.Replace(invalidFilenameChar.ToString(), replaceChar));
            dir = Path.GetInvalidPathChars().Aggregate(dir, (current, invalidPathChar) => current.Replace(invalidPathChar.ToString(), replaceChar));

            // Prevents a doubled separator when the directory already ends with one.
            if (dir.EndsWith("\\"))
            {
                return dir + fileName;
            }
            
            return dir + "\\" + fileName;

        }
        #endregion
    }
}
