// Stands in for the ScintillaNet code editor control: a plain text editor that draws its text and caret itself and
// scrolls to its caret by drawing again (a text box scrolls by copying its window and waits on the display for the
// copy's events, which the message loop of another thread can take first: 042 runs its editors on threads of their
// own). Styles colour the whole text or select a range; markers, margins, indentation, snippets, auto-complete and
// lexing are kept as settings.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ScintillaNet
{
    public class Scintilla : Control, ISupportInitialize
    {
        private readonly StringFormat Format =
            new StringFormat(StringFormat.GenericTypographic) { FormatFlags = StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap };

        // The selection runs from the anchor to the caret (character indexes); the view starts at a line and a pixel.
        private int _anchor;
        private int _caret;
        private int _firstLine;
        private int _viewX;

        public Scintilla()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
            BackColor = SystemColors.Window;
            Cursor = Cursors.IBeam;
            Styles = new StyleCollection();
            Margins = new MarginCollection();
            Lines = new LineCollection(this);
            Indentation = new Indentation();
            Snippets = new SnippetManager();
            AutoComplete = new AutoComplete();
            UndoRedo = new UndoRedo();
            Lexing = new Lexing();
            ConfigurationManager = new ConfigurationManager();
        }

        public StyleCollection Styles { get; private set; }
        public MarginCollection Margins { get; private set; }
        public LineCollection Lines { get; private set; }
        public Indentation Indentation { get; private set; }
        public SnippetManager Snippets { get; private set; }
        public AutoComplete AutoComplete { get; private set; }
        public UndoRedo UndoRedo { get; private set; }
        public Lexing Lexing { get; private set; }
        public ConfigurationManager ConfigurationManager { get; private set; }
        public bool IsReadOnly { get; set; }

        /// <summary>The code, its lines ended by "\n"; setting it puts the caret at its start.</summary>
        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = (value ?? string.Empty).Replace("\r\n", "\n");
                _anchor = _caret = _firstLine = _viewX = 0;
                Invalidate();
            }
        }

        /// <summary>The whole text as a range.</summary>
        public Range GetRange()
        {
            return new Range(this, 0, TextLength);
        }

        internal string[] TextLines
        {
            get { return Text.Split('\n'); }
        }

        internal int TextLength
        {
            get { return Text.Length; }
        }

        internal int SelectionStart
        {
            get { return Math.Min(_anchor, _caret); }
        }

        internal int GetLineFromCharIndex(int index)
        {
            return Text.Substring(0, Math.Min(index, TextLength)).Split('\n').Length - 1;
        }

        internal int GetFirstCharIndexFromLine(int line)
        {
            var lines = TextLines;
            int index = 0;
            for (int i = 0; i < line && i < lines.Length; i++)
                index += lines[i].Length + 1;
            return index;
        }

        internal void Select(int start, int length)
        {
            _anchor = start;
            MoveCaret(start + length, false);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Tab, Enter and the arrows go into the text or move the caret, as in any code editor.
            var keys = new[] { Keys.Tab, Keys.Enter, Keys.Left, Keys.Right, Keys.Up, Keys.Down };
            return (keyData & Keys.Alt) == 0 && Array.IndexOf(keys, keyData & Keys.KeyCode) >= 0 || base.IsInputKey(keyData);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (IsReadOnly)
                return;
            if (e.KeyChar == '\b')
            {
                if (_anchor == _caret)
                    _anchor = Math.Max(0, _caret - 1);
                Replace(string.Empty);
            }
            else if (e.KeyChar == '\r' || e.KeyChar == '\t' || !char.IsControl(e.KeyChar))
            {
                Replace(e.KeyChar == '\r' ? "\n" : e.KeyChar.ToString());
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            int line = GetLineFromCharIndex(_caret);
            int column = _caret - GetFirstCharIndexFromLine(line);
            switch (e.KeyCode)
            {
                case Keys.Left:
                    MoveCaret(_caret - 1, true);
                    break;
                case Keys.Right:
                    MoveCaret(_caret + 1, true);
                    break;
                case Keys.Up:
                case Keys.Down:
                    line = Math.Max(0, Math.Min(TextLines.Length - 1, line + (e.KeyCode == Keys.Up ? -1 : 1)));
                    MoveCaret(GetFirstCharIndexFromLine(line) + Math.Min(column, TextLines[line].Length), true);
                    break;
                case Keys.Home:
                    MoveCaret(_caret - column, true);
                    break;
                case Keys.End:
                    MoveCaret(_caret - column + TextLines[line].Length, true);
                    break;
                case Keys.Delete:
                    if (IsReadOnly)
                        break;
                    if (_anchor == _caret)
                        _caret = Math.Min(TextLength, _caret + 1);
                    Replace(string.Empty);
                    break;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            var lines = TextLines;
            int line = Math.Max(0, Math.Min(lines.Length - 1, _firstLine + e.Y / Font.Height));
            int column = 0;
            using (var graphics = CreateGraphics())
                while (column < lines[line].Length && Width(graphics, lines[line], column + 1) - _viewX < e.X)
                    column++;
            MoveCaret(GetFirstCharIndexFromLine(line) + column, true);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            _firstLine = Math.Max(0, Math.Min(TextLines.Length - 1, _firstLine - e.Delta / 40));
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var lines = TextLines;
            int first = GetFirstCharIndexFromLine(_firstLine);
            using (var brush = new SolidBrush(ForeColor))
            using (var pen = new Pen(ForeColor))
                for (int i = _firstLine, y = 0; i < lines.Length && y < ClientSize.Height; first += lines[i].Length + 1, i++, y += Font.Height)
                {
                    // where a character index falls on this line, as seen
                    var line = lines[i];
                    Func<int, float> x = index => Width(e.Graphics, line, Math.Max(0, Math.Min(index - first, line.Length))) - _viewX;
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, x(SelectionStart), y, x(Math.Max(_anchor, _caret)) - x(SelectionStart), Font.Height);
                    e.Graphics.DrawString(line.Replace("\t", "    "), Font, brush, -_viewX, y, Format);
                    if (!IsReadOnly && _caret >= first && _caret <= first + line.Length)
                        e.Graphics.DrawLine(pen, x(_caret), y, x(_caret), y + Font.Height - 1);
                }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>The selection replaced by the text, the caret after it.</summary>
        private void Replace(string text)
        {
            base.Text = Text.Remove(SelectionStart, Math.Abs(_caret - _anchor)).Insert(SelectionStart, text);
            MoveCaret(SelectionStart + text.Length, true);
        }

        /// <summary>The caret put at the index (ending the selection there too, if asked) and the view moved to show it.</summary>
        private void MoveCaret(int index, bool collapse)
        {
            _caret = Math.Max(0, Math.Min(TextLength, index));
            if (collapse)
                _anchor = _caret;
            int line = GetLineFromCharIndex(_caret);
            _firstLine = Math.Max(Math.Min(_firstLine, line), line - Math.Max(1, ClientSize.Height / Font.Height) + 1);
            if (IsHandleCreated)
                using (var graphics = CreateGraphics())
                {
                    int x = (int)Width(graphics, TextLines[line], _caret - GetFirstCharIndexFromLine(line));
                    if (x < _viewX || x >= _viewX + ClientSize.Width)
                        _viewX = Math.Max(0, x - ClientSize.Width * 2 / 3);
                }
            Invalidate();
        }

        private float Width(Graphics graphics, string line, int column)
        {
            return graphics.MeasureString(line.Substring(0, column).Replace("\t", "    "), Font, PointF.Empty, Format).Width;
        }
    }

    /// <summary>A stretch of the editor's text.</summary>
    public class Range
    {
        private readonly Scintilla _editor;
        private readonly int _start;
        private readonly int _length;

        internal Range(Scintilla editor, int start, int length)
        {
            _editor = editor;
            _start = start;
            _length = length;
        }

        /// <summary>Styling the whole text sets the editor's colours; styling a part selects it, so it stands out.</summary>
        public void SetStyle(int style)
        {
            if (_start == 0 && _length == _editor.TextLength)
            {
                _editor.BackColor = _editor.Styles[style].BackColor;
                _editor.ForeColor = _editor.Styles[style].ForeColor;
            }
            else
            {
                _editor.Select(_start, _length);
            }
        }
    }
}
