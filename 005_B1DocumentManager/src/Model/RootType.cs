namespace B1DocumentManager.Model
{
    /// <summary>
    /// The two kinds of record that documents are filed under, each with its own root folder. The
    /// numbers are stored in the keyword, category and template tables.
    /// </summary>
    public enum RootType
    {
        BusinessPartner = 1,
        Items = 2
    }
}
