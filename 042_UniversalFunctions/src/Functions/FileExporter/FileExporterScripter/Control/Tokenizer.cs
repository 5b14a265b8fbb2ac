namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control
{
    using System.IO;

    /// <summary>
    /// The tokenizer.
    /// </summary>
    internal class Tokenizer
    {
        /// <summary>
        /// The current line.
        /// </summary>
        public int Line;

        /// <summary>
        /// The reader.
        /// </summary>
        public TextReader Reader;

        /// <summary>
        /// A value indicating whether the current instance is a tokenizer for expressions.
        /// </summary>
        private readonly bool _expresssionReader;

        /// <summary>
        /// The current token.
        /// </summary>
        private Token _current;

        /// <summary>
        /// Initializes a new instance of the <see cref="Tokenizer"/> class.
        /// </summary>
        /// <param name="reader">
        /// The reader containing the data.
        /// </param>
        /// <param name="expresssionReader">
        /// A value indicating whether the reader is an expression reader.
        /// </param>
        public Tokenizer(TextReader reader, bool expresssionReader)
        {
            // The line counter starts at -2 and is passed to every token that is created, so
            // reported line numbers are relative to this starting offset.
            this.Reader = reader;
            this._expresssionReader = expresssionReader;
            this.Line = -2;
        }

        /// <summary>
        /// Peeks the current token, does NOT move pointer to future elements.
        /// But will load the token and cache it in memory.
        /// </summary>
        /// <returns>
        /// The next token to be exercuted.
        /// </returns>
        public Token Peek()
        {
            // The token read here is cached, so repeated Peek calls return the same token until
            // Next consumes it.
            return this._current ?? (this._current = this.Next());
        }

        /// <summary>
        /// Gets and returns the next element, and advances the pointer for the enumerator.
        /// </summary>
        /// <returns>
        /// The next element to read.
        /// </returns>
        public Token Next()
        {
            // If we already have touched this before, return the cached value.
            if (this._current != null)
            {
                // A peeked token is returned once and the cache is then cleared, so the following
                // Next reads from the reader again.
                var result = this._current;
                this._current = null;
                return result;
            }

            // If not, read from the reader.
            var token = new Token(this.Reader, this.Line, this._expresssionReader);

            // Check if we want to ignore the newline (and update the line number)
            while (token.Type == Token.TokenType.Newline)
            {
                // Inside this loop the type is always Newline, so this check always passes and
                // every skipped newline advances the line counter.
                if (token.Type != Token.TokenType.EndOfLine)
                {
                    this.Line++;
                }

                // Newline tokens are never returned to callers; any run of them is skipped, and
                // only the first token that is not a newline comes back.
                token = new Token(this.Reader, this.Line, this._expresssionReader);
            }
            
            return token;
        }
    }
}
