namespace B1DocumentManager.Model
{
    /// <summary>
    /// Whether an attached file is moved into the record's folder or a copy is placed there.
    /// </summary>
    public enum FileOperationType
    {
        Move,
        Copy
    }
}
