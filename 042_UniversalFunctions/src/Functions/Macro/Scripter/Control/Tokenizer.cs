/*
 * Reads tokens from a TextReader with one token of lookahead: Peek stores the next token, and Next
 * hands that one out before reading more. Newline tokens are never returned; each one is skipped
 * and counted in Line, which every new Token receives.
 */
using System.IO;

namespace UniversalFunctions.Functions.Macro.Scripter.Control
{
    internal class Tokenizer
    {
        public int Line;
        public TextReader Reader;
        private Token _current;

        public Tokenizer(TextReader reader)
        {
            Reader = reader;
            Line = -2;
        }

        public Token Peek()
        {
            return _current ?? (_current = Next());
        }

        public Token Next()
        {
            if (_current != null)
            {
                Token tmp = _current;
                _current = null;
                return tmp;
            }
            Token retVal = new Token(Reader, Line);
            while (retVal.Type == Token.TokenType.Newline)
            {
                if (retVal.Type != Token.TokenType.EndOfLine)
                {
                    Line++;
                }
                retVal = new Token(Reader, Line);                
            }
            return retVal;
        }
    }
}
