namespace BusinessObjectSearch.Model
{
    /// <summary>
    /// Values start at 1, so a default (zero) SearchOperation is neither Equal nor Like.
    /// </summary>
    public enum SearchOperation
    {
        Equal = 1,
        Like = 2,
        // The names the document manager's search builders use for the same two operations.
        Equals = Equal,
        Contains = Like
    }
}
