/*
 * Reads one macro script token from a TextReader inside the constructor, leaving the reader at the
 * start of the next token, so repeated construction on one reader yields successive tokens.
 * Whitespace is skipped, and the first significant character picks the kind: ';' ends a statement,
 * a quote starts a string, '@' a variable, '$' a dynamic value and operator characters a keyword.
 * Anything else is read as an identifier and classified through TokenizerHelper and
 * Function.IsUniversalFunction. Line is stored as given and not tracked here.
 */
using System;
using System.IO;
using UniversalFunctions.Functions.Macro.Scripter.Helpers;

namespace UniversalFunctions.Functions.Macro.Scripter.Control
{
    /// <summary>
    /// Token.
    /// </summary>
    internal class Token
    {
        /// <summary>
        /// Token type.
        /// </summary>
        public enum TokenType
        {
            Variable,
            Literal,
            /// <summary>
            /// Produced for a carriage return, and also after a comment has been skipped.
            /// </summary>
            Newline,
            Keyword,
            // Any keyword from the universal functions
            UniversalFunction,
            // Keywords inside the if/and/or syntax
            ClassFunction,
            Declare,
            String,
            Numeric,
            Boolean,
            /// <summary>
            /// A '$' reference, kept with its '$' and closing ']'.
            /// </summary>
            DynamicValue,
            /// <summary>
            /// Initial and fallback type, used when the reader is exhausted or throws an I/O or
            /// disposed error.
            /// </summary>
            EndOfFile,
            EndOfLine
        }//End

        public TokenType Type;
        public string Value;
        public int Line { get; private set; }

        /// <summary>
        /// Initialize a new instance of the <see cref="Token"/> class.
        /// </summary>
        public Token(TextReader reader,
            int line)
        {
            // Starting as EndOfFile means an empty reader yields that type, with Value left null.
            Type = TokenType.EndOfFile;
            Line = line;

            try
            {
                var v = 0;
                while (v != -1)
                {
                    v = reader.Peek();

                    if (v == -1)
                        break;

                    // Whitespace is consumed. Only '\r' ends the token as Newline, so "\r\n" gives
                    // Newline and the following '\n' is skipped by the next token.
                    if (char.IsWhiteSpace((char)v))
                    {
                        reader.Read();

                        if (v == '\r')
                        {
                            Type = TokenType.Newline;

                            return;
                        }
                        continue;
                    }

                    // Value holds the terminator character that was read.
                    if (v == Convert.ToChar(";") || v == '\r')
                    {
                        Type = TokenType.EndOfLine;
                        Value = ((char)reader.Read()).ToString();
                        return;
                    }

                    // The opening quote is consumed, the text up to the next quote is read, and
                    // the closing quote is consumed; 'abc' gives String "abc". There is no escape
                    // for a quote inside the text.
                    if (v == '\'')
                    {
                        reader.Read(); 
                        Value = ReadString(reader);
                        reader.Read(); // read ' token
                        Type = TokenType.String;

                        return;
                    }

                    // The '@' is dropped, so @total gives Variable "total".
                    if (v == '@')
                    {
                        reader.Read();
                        Value = ReadLiteral(reader);
                        Type = TokenType.Variable;

                        return;
                    }

                    if (v == '$')
                    {
                        // The '$' is not consumed first, so it stays in Value. Reading stops
                        // before ']', the bracket is appended and then consumed, so "$[X]" gives
                        // "$[X]". If the line ends first, the '\r' is consumed instead.
                        Value = ReadDynamicValue(reader) + "]";
                        reader.Read();
                        Type = TokenType.DynamicValue;
                        return;
                    }

                    if (TokenizerHelper.IsKeyChar(v))
                    {
                        // A comment marker makes ReadKeyWord discard the rest of the line, so the
                        // token is reported as Newline.
                        if (ReadKeyWord(reader))
                        {
                            Type = TokenType.Newline;
                        }

                        return;
                    }

                    // An identifier-like run of IsIdChar characters; the checks below run in order
                    // and the first match decides the type.
                    Value = ReadLiteral(reader);

                    if (TokenizerHelper.IsDeclare(Value))
                    {
                        // The two characters after the declare keyword are skipped without being
                        // examined, and the declared name becomes Value.
                        reader.Read();
                        reader.Read();

                        Value = ReadDeclare(reader);
                        Type = TokenType.Declare;
                    }
                    else if (TokenizerHelper.IsBoolExpression(Value))
                    {
                        Type = TokenType.Keyword;
                    }
                    else if (Function.IsUniversalFunction(Value))
                    {
                        Type = TokenType.UniversalFunction;
                        // A universal function takes the rest of the statement into Value.
                        // ReadToEnd leaves the ';' unread, so the next token is EndOfLine.
                        Value += ReadToEnd(reader);
                    }
                    else if (TokenizerHelper.IsFunctionStartOrEnd(Value))
                    {
                        Type = TokenType.Keyword;
                    }
                    else if (TokenizerHelper.IsClassFunction(Value))
                    {
                        // "Else" followed by a space and an 'i' in any case becomes ElseIf,
                        // consuming the space and two more characters; "Else If" gives ElseIf.
                        // With "Else x" the space is consumed but the value stays Else.
                        if ("Else".ToUpperInvariant() == Value.ToUpperInvariant())
                        {
                            string nextChar = ((char)reader.Peek()).ToString();
                            if (nextChar == " ")
                            {
                                reader.Read(); //it was the space

                                if (((char)reader.Peek()).ToString().ToUpperInvariant() == "i".ToUpperInvariant())
                                {
                                    reader.Read();
                                    reader.Read();
                                    Value = "ElseIf";
                                }
                            }
                        }

                        Type = TokenType.ClassFunction;
                    }
                    else if (TokenizerHelper.IsNumeric(Value))
                    {
                        Type = TokenType.Numeric;

                    }
                    else if (TokenizerHelper.IsBoolean(Value))
                    {
                        Type = TokenType.Boolean;
                    }
                    else
                    {
                        Type = TokenType.Literal;
                    }

                    // Every path after the first significant character returns, so one constructor
                    // call reads at most one token.
                    return;
                }//End while
            }
            catch (ObjectDisposedException)
            {
                Type = TokenType.EndOfFile;
            }//End
            catch (IOException)
            {
                Type = TokenType.EndOfFile;
            }//End
            // Reached only when the loop ends at the end of input or after a caught exception.
            Type = TokenType.EndOfFile;
        }//End

        /// <summary>
        /// Combines &gt;=, &lt;=, &lt;&gt;, !=, &amp;&amp; and || into two-character values. "//"
        /// and "--" skip to the end of the line and return true, leaving Value unset. Any other
        /// character, '=' included, becomes a one-character Value.
        /// </summary>
        private bool ReadKeyWord(TextReader reader)
        {
            Type = TokenType.Keyword;

            var c = (char)reader.Read();
            var n = (char)reader.Peek();

            if (c == '>' && n == '=')
            {
                reader.Read();
                Value = "" + c + n;
            }
            else if (c == '<' && n == '=')
            {
                reader.Read();
                Value = "" + c + n;
            }
            else if (c == '<' && n == '>')
            {
                reader.Read();
                Value = "" + c + n;
            }
            else if (c == '!' && n == '=')
            {
                reader.Read();
                Value = "" + c + n;
            }
            else if (c == '&' && n == '&')
            {
                reader.Read();
                Value = "" + c + n;
            }
            else if (c == '|' && n == '|')
            {
                reader.Read();
                Value = "" + c + n;
            }
            else if (c == '/' && n == '/')
            {
                reader.ReadLine();

                return true;
            }
            else if (c == '-' && n == '-')
            {
                reader.ReadLine();

                return true;
            }
            else if (c == '=')
            {
                Value = "" + c;
            }
            else
            {
                Value = "" + c;
            }

            return false;
        }//End

        /// <summary>
        /// Stops before ']', '\r' or the end of input, leaving the terminator for the caller.
        /// </summary>
        private static string ReadDynamicValue(TextReader reader)
        {
            var s = string.Empty;
            for (var i = reader.Peek(); i != -1 && i != '\r' && i != ']'; i = reader.Peek())
            {
                i = reader.Read();
                s = s + (char)i;
            }//End for

            return s;
        }//End

        /// <summary>
        /// Stops before ';' or '\r' without consuming it.
        /// </summary>
        public static string ReadToEnd(TextReader reader)
        {
            var s = string.Empty;
            for (var i = reader.Peek(); i != -1 && i != '\r' && i != Convert.ToChar(";"); i = reader.Peek())
            {
                i = reader.Read();
                s = s + (char)i;
            }//End for

            return s;
        }//End

        /// <summary>
        /// Reads up to the closing quote, a '\r' or the end of input; the caller's next Read
        /// consumes whichever of these stopped it.
        /// </summary>
        private static string ReadString(TextReader reader)
        {
            var s = string.Empty;

            for (var i = reader.Peek(); i != -1 && i != '\r' && i != '\''; i = reader.Peek())
            {
                i = reader.Read();
                s = s + (char)i;
            }//End for

            return s;
        }//End

        /// <summary>
        /// Reads while the next character is an identifier character; it can return an empty
        /// string.
        /// </summary>
        private static string ReadLiteral(TextReader reader)
        {
            var s = string.Empty;
            for (var i = reader.Peek(); TokenizerHelper.IsIdChar((char)i) && i != -1; i = reader.Peek())
            {
                i = reader.Read();
                s = s + (char)i;
            }//End for

            return s;
        }//End

        /// <summary>
        /// Same loop as ReadLiteral, used for the name after a declare keyword.
        /// </summary>
        private static string ReadDeclare(TextReader reader)
        {
            var s = string.Empty;
            for (var i = reader.Peek(); TokenizerHelper.IsIdChar((char)i) && i != -1; i = reader.Peek())
            {
                i = reader.Read();
                s = s + (char)i;
            }//End for

            return s;
        }//End
    }//End
}//End
