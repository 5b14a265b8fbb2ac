/*
 * Holds the search result limit, set only by the constructor.
 */
namespace B1Search.Model
{
    class Config
    {
        public int SearchResultLimit { get; private set; }

        public Config(int searchResultLimit)
        {
            SearchResultLimit = searchResultLimit;
        }
    }
}
