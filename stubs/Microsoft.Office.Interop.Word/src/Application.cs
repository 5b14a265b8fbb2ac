// Stands in for Microsoft Word (a host program): an in-process application holding documents as text, with one
// clipboard; nothing is shown.
namespace Microsoft.Office.Interop.Word
{
    public interface _Application
    {
        Documents Documents { get; }
        Selection Selection { get; }
        bool Visible { get; set; }
        void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public class Application : _Application
    {
        public Application()
        {
            Documents = new Documents(this);
        }

        public Documents Documents { get; private set; }
        public bool Visible { get; set; }
        internal string Clipboard { get; set; }
        internal Document ActiveDocument { get; set; }

        /// <summary>The selection of the active document.</summary>
        public Selection Selection
        {
            get { return ActiveDocument == null ? null : ActiveDocument.Selection; }
        }

        /// <summary>Closes every document without saving.</summary>
        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            Documents.Clear();
            ActiveDocument = null;
        }
    }

    public enum WdGoToItem
    {
        wdGoToLine = 3
    }

    public enum WdGoToDirection
    {
        wdGoToFirst = 1,
        wdGoToLast = -1
    }

    public enum WdUnits
    {
        wdCharacter = 1,
        wdLine = 5
    }

    public enum WdBreakType
    {
        wdPageBreak = 7
    }
}
