// Stands in for Word's selection: a stretch [Start, End) of the active document's text that is moved, copied,
// pasted over and searched.
using System;

namespace Microsoft.Office.Interop.Word
{
    public class Selection
    {
        private static readonly char[] LineEnds = { '\n', '\f' };
        private readonly Document _document;

        internal Selection(Document document)
        {
            _document = document;
            Find = new Find(this);
        }

        internal int Start { get; set; }
        internal int End { get; set; }
        public Find Find { get; private set; }

        internal Document Document
        {
            get { return _document; }
        }

        public Characters Characters
        {
            get { return new Characters(End - Start); }
        }

        public void Copy()
        {
            _document.Application.Clipboard = _document.Text.ToString(Start, End - Start);
        }

        public void Paste()
        {
            Replace(_document.Application.Clipboard ?? string.Empty);
        }

        public void InsertBreak(ref object Type)
        {
            Replace("\f");
        }

        /// <summary>Goes to the first or the last line (What = wdGoToLine), leaving an empty selection at its start.</summary>
        public void GoTo(ref object What, ref object Which, ref object Count, ref object Name)
        {
            int position = 0;
            if ((WdGoToDirection)Which == WdGoToDirection.wdGoToLast)
            {
                position = _document.Text.ToString().LastIndexOfAny(LineEnds) + 1;
            }
            Start = End = position;
        }

        /// <summary>Moves the end of the selection by Count characters or lines.</summary>
        public int MoveEnd(ref object Unit, ref object Count)
        {
            End = Step(End, (WdUnits)Unit, Convert.ToInt32(Count));
            return End;
        }

        /// <summary>Collapses the selection (to its end when moving forward, else to its start) and moves it by Count characters or lines.</summary>
        public int Move(ref object Unit, ref object Count)
        {
            int count = Convert.ToInt32(Count);
            Start = End = Step(count > 0 ? End : Start, (WdUnits)Unit, count);
            return Start;
        }

        /// <summary>Replaces the selected text with text; the selection ends empty after it.</summary>
        internal void Replace(string text)
        {
            _document.Text.Remove(Start, End - Start).Insert(Start, text);
            Start = End = Start + text.Length;
        }

        private int Step(int position, WdUnits unit, int count)
        {
            string text = _document.Text.ToString();
            if (unit == WdUnits.wdCharacter)
                return Math.Max(0, Math.Min(text.Length, position + count));
            // Forward: past the end of the line; back: to the start of the line before.
            for (int i = 0; i < count; i++)
            {
                int lineEnd = text.IndexOfAny(LineEnds, position);
                position = lineEnd < 0 ? text.Length : lineEnd + 1;
            }
            for (int i = 0; i > count; i--)
                position = position <= 1 ? 0 : text.LastIndexOfAny(LineEnds, position - 2) + 1;
            return position;
        }
    }

    public class Characters
    {
        internal Characters(int count)
        {
            Count = count;
        }

        public int Count { get; private set; }
    }
}
