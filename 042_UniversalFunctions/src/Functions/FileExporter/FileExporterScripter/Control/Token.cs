/*
 * Splits script text into tokens one at a time. Each Token instance consumes characters from a
 * shared TextReader in its constructor, so callers build tokens one after another from the same
 * reader. Outside expression mode, only text after '#' is treated as script; any other line
 * content becomes a single String token. Inside expression mode every character is tokenized.
 * Single characters are classified and line boundaries detected through TokenizerHelper, with '\r'
 * ending a line and ';' marking an optional end of statement.
 */
using System;
using System.IO;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control
{
    internal class Token
    {
        public TokenType Type;
        public string Value;
        /// <summary>
        /// The line number is supplied by the caller and is not advanced here, even when a Newline
        /// token is produced.
        /// </summary>
        public Int32 Line { get; private set; }

        public Token(TextReader reader, Int32 line, bool expresssionReader)
        {
            // EndOfFile is the default, so a reader that is already exhausted or fails with an I/O
            // error yields an EndOfFile token.
            Type = TokenType.EndOfFile;
            Line = line;

            try
            {
                int c = 0;
                while (c != -1)
                {
                    c = reader.Peek();
                    if (c == -1)
                        break;


                    // Whitespace other than '\r' is skipped and the loop continues. With "\r\n"
                    // line endings, '\r' ends the line and the '\n' is skipped when the next token
                    // is read.
                    if (char.IsWhiteSpace((char)c))
                    {
                        reader.Read();

                        if(c == (ushort)TokenizerHelper.NewLineConstant)
                        {
                            Type = TokenType.Newline;
                            return;
                        }
                    }
                    else if (c == Convert.ToChar(TokenizerHelper.ValidEndOfLineCharButNotRequired) || c == TokenizerHelper.NewLineConstant)
                    {
                        Type = TokenType.EndOfLine;
                        Value = ((char)reader.Read()).ToString();
                        return;
                    }
                    else if (c == '#' || expresssionReader)
                    {
                        // In expression mode there may be no '#', so '#' is consumed only when
                        // present and the peeked character is refreshed.
                        if (c == '#')
                        {
                            reader.Read();
                            
                            //Get the ex. #$[
                            c = reader.Peek();
                        }

                        if (c == '\'')//start of a string 
                        {
                            // The opening quote is consumed here and the closing quote after
                            // ReadString. For example, 'abc' gives Value "abc". If the string
                            // stops at '\r' instead, that '\r' is consumed by the second Read.
                            reader.Read();
                            Value = ReadString(reader);
                            reader.Read();
                            Type = TokenType.String;
                            return;
                        }

                        if (c == '@')
                        {
                            reader.Read();
                            Value = ReadVariable(reader);
                            Type = TokenType.Variable;
                            return;
                        }

                        // '$' is not consumed before ReadDynamicValue, so it stays in the value.
                        // For example, "#$[abc]" gives Value "$[abc]": "]" is appended, and the
                        // real ']' is skipped by the next Read.
                        if (c == '$')
                        {
                            Value = ReadDynamicValue(reader) + "]";
                            //skip the end letter
                            reader.Read();
                            Type = TokenType.DynamicValue;
                            return;
                        }

                        if (TokenizerHelper.IsKeyChar(c))
                        {
                            // ReadKeyWord returns true only for "//" and "--" comments, whose rest
                            // of line it has already swallowed, so the token is reported as a
                            // Newline.
                            if (ReadKeyWord(reader))
                            {
                                Type = TokenType.Newline;
                            }
                            return;
                        }

                        // If the current character is not an identifier character, Value is empty,
                        // the character stays in the reader, and the token falls through to
                        // Literal.
                        Value = ReadLiteral(reader);

                        // Classification is tried in order: BEGIN/END, then Script/foreach, then
                        // number, then boolean. For example, "12.5" becomes Numeric, "true"
                        // becomes Boolean, and "Name" becomes Literal.
                        if (TokenizerHelper.IsFunctionStartOrEnd(Value))
                        {
                            Type = TokenType.Keyword;
                        }
                        else if (TokenizerHelper.IsClassFunction(Value))
                        {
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
                        return;
                    }
                    else
                    {
                        // Plain text runs up to, but not including, the '\r', so the next token
                        // sees it and produces a Newline.
                        Value = ReadToEndString(reader);
                        Type = TokenType.String;
                        return;
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                Type = TokenType.EndOfFile;
            }
            catch (IOException)
            {
                Type = TokenType.EndOfFile;
            }

            // Reached only when the loop stops at end of input or an exception was caught; every
            // token found earlier returns before this point.
            Type = TokenType.EndOfFile;
        }

        private string ReadVariable(TextReader reader)
        {
            string str = String.Empty;
            
            // Peek returns -1 at end of input, and its char cast is not a variable character, so
            // the loop stops. Parentheses and quotes are allowed, so "@foo('x')" reads "foo('x')".
            for (int c = reader.Peek(); (TokenizerHelper.IsVariableChar((char) c) && c != -1); c = reader.Peek())
            {
                c = reader.Read();
                str += (char)c;
            }
            return str;
        }

        private string ReadToEndString(TextReader reader)
        {
            string str = String.Empty;


            for (int c = reader.Peek(); (c != -1 && c != (ushort)TokenizerHelper.NewLineConstant); c = reader.Peek())
            {
                c = reader.Read();
                str += (char)c;
            }
            return str;
        }

        //Checks if this is a comment, if so it will ignore the comment
        private bool ReadKeyWord(TextReader reader)
        {
            // Type is set to Keyword up front; the caller replaces it with Newline when this
            // returns true.
            Type = TokenType.Keyword;

            // One character is consumed and the next is only peeked, so for two-character
            // operators a second Read is needed before returning.
            var first = (char)reader.Read();
            var son = (char)reader.Peek();

            if (first == '>' && son == '=')
            {
                reader.Read();
                Value = String.Concat(first, son);
                return false;
            }

            if (first == '<' && son == '=')
            {
                reader.Read();
                Value = String.Concat(first, son);
                return false;
            }

            if (first == '<' && son == '>')
            {
                reader.Read();
                Value = String.Concat(first, son);
                return false;
            }

            if (first == '!' && son == '=')
            {
                reader.Read();
                Value = String.Concat(first, son);
                return false;
            }

            if (first == '&' && son == '&')
            {
                reader.Read();
                Value = String.Concat(first, son);
                return false;
            }

            if (first == '|' && son == '|')
            {
                reader.Read();
                Value = String.Concat(first, son);
                return false;
            }

            if (first == '/' && son == '/')
            {
                // ReadLine discards the rest of the comment line together with its line
                // terminator.
                reader.ReadLine();
                return true;
            }

            if (first == '-' && son == '-')
            {
                reader.ReadLine();
                return true;
            }

            // Any other key character, such as '+', '(' or a lone '=', becomes a one-character
            // keyword.
            if (first == '=')
            {
                Value = first.ToString();
            }
            else
            {
                Value = first.ToString();
            }

            return false;
        }

        private static string ReadDynamicValue(TextReader reader)
        {
            string str = String.Empty;
            for (int c = reader.Peek(); (c != -1 && ((ushort)c != (ushort)TokenizerHelper.NewLineConstant) && c != ']'); c = reader.Peek())
            {
                c = reader.Read();
                str += (char)c;
            }
            return str;

        }

        public static string ReadToEnd(TextReader reader)
        {
            string str = String.Empty;
            // Stops before '\r' or ';' and leaves that character unread.
            for (int c = reader.Peek(); (c != -1 && ((ushort)c != (ushort)TokenizerHelper.NewLineConstant) && c != Convert.ToChar(TokenizerHelper.ValidEndOfLineCharButNotRequired)); c = reader.Peek())
            {
                c = reader.Read();
                str += (char)c;
            }
            return str;
        }

        private static string ReadString(TextReader reader)
        {
            string str = String.Empty;
            for (int c = reader.Peek(); (c != -1 && ((ushort)c != (ushort)TokenizerHelper.NewLineConstant) && c != '\''); c = reader.Peek())
            {
                c = reader.Read();
                str += (char)c;
            }
            return str;
        }

        private static string ReadLiteral(TextReader reader)
        {
            string str = String.Empty;
            for (int c = reader.Peek(); (TokenizerHelper.IsIdChar((char)c) && c != -1); c = reader.Peek())
            {
                c = reader.Read();
                str += (char)c;
            }
            return str;
        }

        private static string ReadDeclare(TextReader reader)
        {
            string str = String.Empty;
            for (int c = reader.Peek(); (TokenizerHelper.IsIdChar((char)c) && c != -1); c = reader.Peek())
            {
                c = reader.Read();
                str += (char)c;
            }
            return str;
        }

        /// <summary>
        /// Values 4 and 6 are not assigned: ClassFunction is fixed at 5 and String at 7, and the
        /// later members count up from 7 to 12.
        /// </summary>
        public enum TokenType
        {
            Variable, 
            Literal, 
            Newline, 
            Keyword, 
            ClassFunction = 5, 
            String = 7, 
            Numeric,
            Boolean, 
            DynamicValue,
            EndOfFile,
            EndOfLine
        };
    }
}
