/*
 * Holds the character and word rules the script tokenizer uses. These include the BEGIN/END and
 * Script/foreach words, the end-of-line markers, which characters form identifiers, variables and
 * operators, and whether a word parses as a number or boolean. All word comparisons are
 * case-insensitive because both sides are upper-cased with the invariant culture.
 */
using System;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers
{
    internal static class TokenizerHelper
    {
        public const string FunctionBegin = "BEGIN";
        public const string FunctionEnd = "END";
        /// <summary>
        /// Kept as a string, so callers convert it with Convert.ToChar before comparing it with a
        /// character.
        /// </summary>
        public const string ValidEndOfLineCharButNotRequired = ";";
        /// <summary>
        /// Only carriage return counts as a line break; '\n' is treated as ordinary whitespace.
        /// </summary>
        public const Char NewLineConstant = '\r';

        public static bool IsFunctionStartOrEnd(string str)
        {
            return str.ToUpperInvariant() == FunctionBegin || str.ToUpperInvariant() == FunctionEnd;
        }

        public static bool IsClassFunction(string name)
        {
            if (("Script").ToUpperInvariant() == name.ToUpperInvariant())
                return true;

            if (("foreach").ToUpperInvariant() == name.ToUpperInvariant())
                return true;
            
            return false;
        }

        public static bool IsIdChar(char c)
        {
            // '&' is included, but because IsKeyChar also lists it, a leading '&' is routed to
            // operator handling before a literal is read.
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '.' || c == '_' || c == '&';
        }

        public static bool IsVariableChar(char c)
        {
            // Parentheses and single quotes are accepted so that a variable can carry an argument
            // list, such as "foo('x')".
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || (c == '.' || c == ')' || c == '\'' || c == '(');
        }

        /// <summary>
        /// Takes an int so the value returned by TextReader.Peek, including -1, can be tested
        /// without a cast.
        /// </summary>
        public static bool IsKeyChar(int c)
        {
            if (c == '+')
                return true;
            if (c == '-')
                return true;
            if (c == '*')
                return true;
            if (c == '/')
                return true;
            if (c == '%')
                return true;
            if(c == '>')
                return true;
            if(c == '=')
                return true;
            if(c == '!')
                return true;
            if(c == '<')
                return true;
            if (c == ':')
                return true;
            if (c == ';')
                return true;
            if (c == '(')
                return true;
            if (c == ')')
                return true;
            if (c == ',')
                return true;
            if (c == '&')
                return true;
            if (c == '@')
                return true;
            if (c == '|')
                return true;
            return false;
        }

        public static bool IsNumeric(string value)
        {
            if (String.IsNullOrEmpty(value))
                return false;

            try
            {
                // double.Parse uses the current culture's number format, so whether a value like
                // "1,5" counts as numeric depends on that culture.
                double.Parse(value);
                return true;
            }
            catch (Exception)
            {
                //it probably wasn't numeric!
            }

            return false;
        }

        public static bool IsBoolean(string value)
        {
            if (String.IsNullOrEmpty(value))
                return false;

            try
            {
                // bool.Parse accepts "true" and "false" in any letter case; anything else throws
                // and yields false.
                bool.Parse(value);
                return true;
            }
            catch (Exception)
            {
                //it probably wasn't boolean!
            }
            return false;
        }

        public static bool ClassIsForEach(string name)
        {
            if (("foreach").ToUpperInvariant() == name.ToUpperInvariant())
                return true;

            return false;
        }
    }
}
