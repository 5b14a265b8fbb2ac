/*
 * Holds one category row: code, folder name, description and root type, set by the constructor and
 * read-only afterwards.
 */
namespace B1DocumentManager.Model
{
    public class Category
    {
        public string Code { get; private set; }
        public string FolderName { get; private set; }
        public string Description { get; private set; }
        public RootType Type { get; private set; }

        public Category(string code, string folderName, string description, RootType type)
        {
            Code = code;
            FolderName = folderName;
            Description = description;
            Type = type;
        }
    }
}
