using System.Collections.Generic;

namespace B1DocumentManager.Model
{
    /// <summary>
    /// Keyword filters of a search: each entry is a keyword (for document keywords "keyword-object
    /// type") with the value a file or record must carry.
    /// </summary>
    public class KeywordCollection : List<KeyValuePair<string, string>>
    {
    }
}
