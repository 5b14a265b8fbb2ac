// Stands in for Word's find and replace on the selection.
using System;
using System.Reflection;

namespace Microsoft.Office.Interop.Word
{
    public class Find
    {
        private readonly Selection _selection;

        internal Find(Selection selection)
        {
            _selection = selection;
        }

        /// <summary>
        /// Looks for FindText in the selection (or, when it is empty, from it to the end of the document).
        /// Replace 2 replaces every match with ReplaceWith and 1 the first; otherwise the first match is
        /// selected. Returns whether FindText was found.
        /// </summary>
        public bool Execute(ref object FindText, ref object MatchCase, ref object MatchWholeWord, ref object MatchWildcards,
            ref object MatchSoundsLike, ref object MatchAllWordForms, ref object Forward, ref object Wrap, ref object Format,
            ref object ReplaceWith, ref object Replace, ref object MatchKashida, ref object MatchDiacritics, ref object MatchAlefHamza,
            ref object MatchControl)
        {
            var find = Convert.ToString(FindText);
            var replaceWith = ReplaceWith == Missing.Value ? string.Empty : Convert.ToString(ReplaceWith);
            int replace = Replace == Missing.Value ? 0 : Convert.ToInt32(Replace);
            var comparison = MatchCase is bool && (bool)MatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            var text = _selection.Document.Text;
            bool wholeSelection = _selection.End > _selection.Start;
            int end = wholeSelection ? _selection.End : text.Length;

            bool found = false;
            int position = _selection.Start;
            while (find.Length > 0)
            {
                int match = text.ToString(0, end).IndexOf(find, position, comparison);
                if (match < 0)
                    break;
                found = true;
                if (replace == 0)
                {
                    _selection.Start = match;
                    _selection.End = match + find.Length;
                    return true;
                }
                text.Remove(match, find.Length).Insert(match, replaceWith);
                end += replaceWith.Length - find.Length;
                position = match + replaceWith.Length;
                if (replace == 1)
                    break;
            }
            if (wholeSelection)
                _selection.End = end;
            return found;
        }
    }
}
