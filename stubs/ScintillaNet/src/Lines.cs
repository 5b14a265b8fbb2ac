// Stands in for ScintillaNet's lines: the editor's text lines, the caret's line and markers set on lines.
using System.Collections;
using System.Collections.Generic;

namespace ScintillaNet
{
    public class LineCollection : IEnumerable<Line>
    {
        private readonly Scintilla _editor;
        /// <summary>
        /// Markers are kept here by line index only, unlike Scintilla, which draws them in a margin
        /// and moves them with their line when lines above are added or removed.
        /// </summary>
        internal readonly Dictionary<int, HashSet<int>> Markers = new Dictionary<int, HashSet<int>>();

        internal LineCollection(Scintilla editor)
        {
            _editor = editor;
        }

        internal int Count
        {
            get { return _editor.TextLines.Length; }
        }

        public Line this[int index]
        {
            get { return new Line(_editor, index); }
        }

        /// <summary>The line holding the caret.</summary>
        public Line Current
        {
            get { return this[_editor.GetLineFromCharIndex(_editor.SelectionStart)]; }
        }

        public IEnumerator<Line> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Line
    {
        private readonly Scintilla _editor;
        private readonly int _index;

        internal Line(Scintilla editor, int index)
        {
            _editor = editor;
            _index = index;
        }

        public string Text
        {
            get { return _index < _editor.TextLines.Length ? _editor.TextLines[_index] : string.Empty; }
        }

        public Range Range
        {
            get { return new Range(_editor, _editor.GetFirstCharIndexFromLine(_index), Text.Length); }
        }

        internal IEnumerable<int> Markers
        {
            get { return _editor.Lines.Markers.ContainsKey(_index) ? _editor.Lines.Markers[_index] : new HashSet<int>(); }
        }

        public void AddMarker(int marker)
        {
            if (!_editor.Lines.Markers.ContainsKey(_index))
                _editor.Lines.Markers[_index] = new HashSet<int>();
            _editor.Lines.Markers[_index].Add(marker);
        }

        public void DeleteAllMarkers()
        {
            _editor.Lines.Markers.Remove(_index);
        }
    }
}
