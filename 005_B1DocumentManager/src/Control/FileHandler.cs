/*
 * Places document files in a folder tree built from a root folder, a key optionally followed by a
 * name, and a category subfolder, and lists the files under such folders. SaveFile asks
 * GetFileNameToSave for the target path, which creates the destination folder and encodes the
 * keywords into the file name. CreateUniqueFilename then adds a numeric suffix if that path is
 * taken, and only after that is the source moved or copied. GetFiles walks the key folders below a
 * root and collects their files at any depth.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using B1DocumentManager.Model;

namespace B1DocumentManager.Control
{
    public static class FileHandler
    {
        #region Public methods

        /// <summary>
        /// Save file using the specified save file params.
        /// </summary>
        /// <param name="saveFileParams"> </param>
        /// <returns> </returns>
        public static string SaveFile(SaveFileParams saveFileParams)
        {
            var fileNameToSave = GetFileNameToSave(saveFileParams);
            fileNameToSave = CreateUniqueFilename(fileNameToSave);

            // The destination folder already exists at this point, so an unknown operation type
            // throws after the folder was created.
            switch (saveFileParams.OperationType)
            {
                case FileOperationType.Move:
                    File.Move(saveFileParams.FileName, fileNameToSave);
                    break;
                case FileOperationType.Copy:
                    File.Copy(saveFileParams.FileName, fileNameToSave);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return fileNameToSave;
        }

        private static string CreateUniqueFilename(string fileNameToSave)
        {
            var fileNameWithNumber = fileNameToSave;
            var counter = 1;

            // The counter is applied to the original name each time rather than stacked: if a.pdf
            // and a-1.pdf exist, the loop tries a-1.pdf and then returns a-2.pdf.
            while (File.Exists(fileNameWithNumber))
            {
                fileNameWithNumber = Path.GetDirectoryName(fileNameToSave) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(fileNameToSave) + "-" + counter + Path.GetExtension(fileNameToSave);
                counter++;
            }

            fileNameToSave = fileNameWithNumber;
            return fileNameToSave;
        }

        /// <summary>
        /// The get file name to save.
        /// </summary>
        /// <param name="saveFileParams"> </param>
        /// <returns> </returns>
        public static string GetFileNameToSave(SaveFileParams saveFileParams)
        {
            var destinationFolder = GetDestinationFolder(saveFileParams.RootFolder, saveFileParams.CategoryFolder, saveFileParams.Key, saveFileParams.Name);
            return GetFileName(destinationFolder, saveFileParams.FileName, saveFileParams.KeyWords);
        }

        public static string[] GetFiles(string rootFolder, string key)
        {
            var files = new List<string>();

            // With a key, only subfolders named "<key> - <anything>" match; without a key, every
            // direct subfolder of the root is searched.
            var directories = String.IsNullOrEmpty(key) ? Directory.GetDirectories(rootFolder) : Directory.GetDirectories(rootFolder, key + " - *");
            foreach (var directory in directories.Select(directory => Directory.GetFiles(directory, "*", SearchOption.AllDirectories)))
            {
                files.AddRange(directory);
            }

            return files.ToArray();
        }

        #endregion

        #region Private methods

        private static string GetDestinationFolder(string rootFolder, string categoryFolder, string key, string name)
        {
            // The key is the first part of every folder name, so a missing key throws
            // ArgumentNullException, even when the value is an empty string.
            if (String.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key", "Key cannot be empty.");
            }

            string folderName;

            if (!String.IsNullOrEmpty(name))
            {
                // Separators in the name are replaced as well, so a name such as "Firma A/S" stays
                // one folder.
                folderName = key + " - " + Path.GetInvalidFileNameChars().Aggregate(name, (current, illegalChar) => current.Replace(illegalChar, '-'));
            }
            else
            {
                folderName = key;
            }

            folderName = CleanUpDirectoryName(folderName);
            // categoryFolder is appended with no separator, so it has to start with one or be
            // empty. Example: root D:\BP, key C100, name Acme and category \Invoices give
            // D:\BP\C100 - Acme\Invoices.
            var destination = String.Format("{0}\\{1}{2}", rootFolder, folderName, categoryFolder);
            if (!Directory.Exists(destination))
            {
                // CreateDirectory also creates any missing parent folders.
                Directory.CreateDirectory(destination);
            }

            return destination;
        }

        private static string CleanUpDirectoryName(string destination)
        {
            var illegal = Path.GetInvalidPathChars();
            // Each invalid path character becomes a hyphen; this also covers the key, which was
            // not cleaned of invalid file-name characters.
            destination = illegal.Aggregate(destination, (current, illegalChar) => current.Replace(illegalChar, '-'));
            return destination;
        }

        public static bool IsValidFolderName(string name)
        {
            // True when name holds none of the invalid path characters; characters that are
            // invalid only in file names, such as the path separators, pass this check.
            return Path.GetInvalidPathChars().All(ch => !name.Contains(ch));
        }


        private static string GetFileName(string rootFolder, string fileName, Dictionary<string, string> keyWords)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat(@"{0}\", rootFolder);
            var file = new FileInfo(fileName);
            // Removes the extension text to get the base name, e.g. scan_01.pdf gives scan_01.
            var nameWithoutExtensison = !String.IsNullOrEmpty(file.Extension) ? file.Name.Replace(file.Extension, String.Empty) : file.Name;

            // Underscores serve as separators between keyword parts, so they become hyphens in the
            // base name and in each value, while keys are left unchanged. Example: base scan_01
            // with keyword Ref = A_7 gives scan-01_Ref_A-7.pdf.
            nameWithoutExtensison = nameWithoutExtensison.Replace("_", "-");
            stringBuilder.AppendFormat("{0}", nameWithoutExtensison);
            foreach (var keyWord in keyWords)
            {
                stringBuilder.AppendFormat("_{0}_{1}", keyWord.Key, keyWord.Value.Replace("_", "-"));
            }

            stringBuilder.Append(file.Extension);
            return stringBuilder.ToString();
        }

        #endregion
    }
}
