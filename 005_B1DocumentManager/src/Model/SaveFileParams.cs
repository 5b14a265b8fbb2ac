/*
 * Bundles the inputs of one file save: file name, root and category folders, key and name, keyword
 * pairs and the operation type, all fixed at construction.
 */
using System.Collections.Generic;

namespace B1DocumentManager.Model
{
    public class SaveFileParams
    {
        public SaveFileParams(string fileName, string rootFolder, string category, string key, string name,
            Dictionary<string, string> keyWords, FileOperationType operationType)
        {
            FileName = fileName;
            RootFolder = rootFolder;
            // The category argument is stored as CategoryFolder.
            CategoryFolder = category;
            Key = key;
            Name = name;
            KeyWords = keyWords;
            OperationType = operationType;
        }

        public string FileName { get; private set; }
        public string RootFolder { get; private set; }
        public string Key { get; private set; }
        public string Name { get; private set; }
        public string CategoryFolder { get; private set; }
        /// <summary>
        /// The caller's dictionary is stored by reference, not copied.
        /// </summary>
        public Dictionary<string, string> KeyWords { get; private set; }
        public FileOperationType OperationType { get; private set; }
    }
}
