// Stands in for ScintillaNet's editor settings (styles, margins, indentation, snippets, auto-complete, undo,
// lexing, configuration); the editor does not draw them, so most are kept as values.
using System.Collections.Generic;
using System.Drawing;

namespace ScintillaNet
{
    public enum SmartIndent
    {
        None,
        CPP
    }

    public class Style
    {
        public Style()
        {
            BackColor = SystemColors.Window;
            ForeColor = SystemColors.WindowText;
        }

        public string FontName { get; set; }
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
    }

    public class StyleCollection
    {
        private readonly Dictionary<int, Style> _styles = new Dictionary<int, Style>();

        public Style this[int index]
        {
            get
            {
                if (!_styles.ContainsKey(index))
                    _styles[index] = new Style();
                return _styles[index];
            }
        }

        /// <summary>
        /// Each named style is an object of its own, apart from the indexed ones, so this[32] is
        /// not Default as it is in ScintillaNet, where named styles are fixed indexes such as 32
        /// for Default.
        /// </summary>
        public Style BraceBad { get; } = new Style();
        public Style BraceLight { get; } = new Style();
        public Style ControlChar { get; } = new Style();
        public Style Default { get; } = new Style();
        public Style IndentGuide { get; } = new Style();
        public Style LastPredefined { get; } = new Style();
        public Style LineNumber { get; } = new Style();
        public Style Max { get; } = new Style();
    }

    public class Margin
    {
        public int Width { get; set; }
    }

    public class MarginCollection
    {
        private readonly Dictionary<int, Margin> _margins = new Dictionary<int, Margin>();

        public Margin this[int index]
        {
            get
            {
                if (!_margins.ContainsKey(index))
                    _margins[index] = new Margin();
                return _margins[index];
            }
        }
    }

    public class Indentation
    {
        public int TabWidth { get; set; }
        public SmartIndent SmartIndentType { get; set; }
    }

    public class SnippetManager
    {
        public bool IsEnabled { get; set; }
        public List<string> List { get; } = new List<string>();
    }

    public class AutoComplete
    {
        public bool IsCaseSensitive { get; set; }
        public int MaxHeight { get; set; }
        public int MaxWidth { get; set; }
        public bool AutoHide { get; set; }
        public bool SingleLineAccept { get; set; }
    }

    /// <summary>The editor keeps no undo steps, so its buffer is always empty.</summary>
    public class UndoRedo
    {
        public void EmptyUndoBuffer()
        {
        }
    }

    public class Lexing
    {
        public string LineCommentPrefix { get; set; }
    }

    public class ConfigurationManager
    {
        public string CustomLocation { get; set; }
        public string Language { get; set; }
    }
}
