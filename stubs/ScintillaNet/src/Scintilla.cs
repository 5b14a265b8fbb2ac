// Stands in for the ScintillaNet code editor control: a multi-line TextBox that opens at the size its layout
// gives it, without scrolling. Styles colour the whole text or select a range; markers, margins, indentation,
// snippets, auto-complete and lexing are kept as settings.
using System.ComponentModel;
using System.Windows.Forms;

namespace ScintillaNet
{
    public class Scintilla : TextBox, ISupportInitialize
    {
        public Scintilla()
        {
            Multiline = true;
            AcceptsReturn = true;
            AcceptsTab = true;
            WordWrap = false;
            ScrollBars = ScrollBars.Both;
            HideSelection = false;
            Styles = new StyleCollection();
            Margins = new MarginCollection();
            Lines = new LineCollection(this);
            Indentation = new Indentation();
            Snippets = new SnippetManager();
            AutoComplete = new AutoComplete();
            UndoRedo = new UndoRedo(this);
            Lexing = new Lexing();
            ConfigurationManager = new ConfigurationManager();
        }

        public StyleCollection Styles { get; private set; }
        public MarginCollection Margins { get; private set; }
        public new LineCollection Lines { get; private set; }
        public Indentation Indentation { get; private set; }
        public SnippetManager Snippets { get; private set; }
        public AutoComplete AutoComplete { get; private set; }
        public UndoRedo UndoRedo { get; private set; }
        public Lexing Lexing { get; private set; }
        public ConfigurationManager ConfigurationManager { get; private set; }

        public bool IsReadOnly
        {
            get { return ReadOnly; }
            set { ReadOnly = value; }
        }

        /// <summary>The whole text as a range.</summary>
        public Range GetRange()
        {
            return new Range(this, 0, TextLength);
        }

        internal string[] TextLines
        {
            get { return base.Lines; }
        }

        /// <summary>
        /// Every size its layout gives it counts as asked for: the editor opens at that size without
        /// scrolling to its caret (a text box given no height of its own is cut to one line while its
        /// window is made, and scrolls that line to the caret then).
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            base.SetBoundsCore(x, y, width, height, specified | BoundsSpecified.Height);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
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
