namespace B1DocumentManager.Model
{
    /// <summary>
    /// The first entry of a category list: Root (no category folder) where a file is filed, All
    /// where files are searched.
    /// </summary>
    public enum CategoryValidValueType
    {
        Root,
        All
    }
}
