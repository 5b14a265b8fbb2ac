/*
 * Holds one form type's layout entry: its tab item UIDs, table name and four layout numbers.
 * Setters are private and assigned only in the constructor, so an instance does not change after
 * creation.
 */
namespace ValidationSystem.Model
{
    public class WindowData
    {
        public string FormType { get; private set; }
        public string MainTabUid { get; private set; }
        public string LastTabUid { get; private set; }
        public string Table { get; private set; }
        public int StartLeft { get; private set; }
        public int StaticTextWidth { get; private set; }
        public int ItemWidth { get; private set; }
        public int HeightFromTopOfWindowToBottomOfTabArea { get; private set; }

        /// <summary>
        /// LastTabUid is the third parameter, even though it is assigned last. Positional calls
        /// must pass it before the table name.
        /// </summary>
        public WindowData(string formType, string mainTabUid, string lastTabUid, string table, int startLeft, int staticTextWidth, int itemWidth, int heightFromTopOfWindowToBottomOfTabArea)
        {
            FormType = formType;
            MainTabUid = mainTabUid;
            Table = table;
            StartLeft = startLeft;
            StaticTextWidth = staticTextWidth;
            ItemWidth = itemWidth;
            HeightFromTopOfWindowToBottomOfTabArea = heightFromTopOfWindowToBottomOfTabArea;
            LastTabUid = lastTabUid;
        }
    }
}
