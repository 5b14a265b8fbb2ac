/*
 * Static character and word tests for the macro script tokenizer. Keyword checks compare
 * upper-invariant forms, so "while", "While" and "WHILE" all match. The number and boolean tests
 * try a parse and treat any exception as a no. No method keeps state, so they can be called in any
 * order.
 */
namespace UniversalFunctions.Functions.Macro.Scripter.Helpers
{
    internal static class TokenizerHelper
    {
        public const string FunctionBegin = "BEGIN";
        public const string FunctionEnd = "END";

        public const string ValidEndOfLineCharButNotRequired = ";";
        /// <summary>
        /// The carriage-return character, not '\n'.
        /// </summary>
        public const char NewLineConstant = '\r';

        /// <summary>
        /// Matches BEGIN or END in any letter case; str must not be null because ToUpperInvariant
        /// is called on it.
        /// </summary>
        public static bool IsFunctionStartOrEnd(string str)
        {
            return str.ToUpperInvariant() == FunctionBegin || str.ToUpperInvariant() == FunctionEnd;
        }

        /// <summary>
        /// Recognises the five block keywords If, ElseIf, Else, While and Script in any case; any
        /// other name, including an empty string, gives false.
        /// </summary>
        public static bool IsClassFunction(string name)
        {
            if ("If".ToUpperInvariant() == name.ToUpperInvariant())
            {
                return true;
            }

            if ("ElseIf".ToUpperInvariant() == name.ToUpperInvariant())
            {
                return true;
            }

            if ("Else".ToUpperInvariant() == name.ToUpperInvariant())
            {
                return true;
            }

            if ("While".ToUpperInvariant() == name.ToUpperInvariant())
            {
                return true;
            }

            if ("Script".ToUpperInvariant() == name.ToUpperInvariant())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only While, If and ElseIf require a condition expression; Else and Script pass
        /// IsClassFunction but return false here.
        /// </summary>
        public static bool ClassShouldHaveExpression(string name)
        {
            if ("While".ToUpperInvariant() == name.ToUpperInvariant())
            {
                return true;
            }

            if ("If".ToUpperInvariant() == name.ToUpperInvariant())
            {
                return true;
            }

            if ("ElseIf".ToUpperInvariant() == name.ToUpperInvariant())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Identifier characters are ASCII letters and digits plus '.', '_' and '&amp;'; letters
        /// outside ASCII, such as 'é', return false. '&amp;' is also accepted by IsKeyChar, so both
        /// tests say yes to it.
        /// </summary>
        public static bool IsIdChar(char c)
        {
            if ((c >= 'a') && (c <= 'z'))
            {
                return true;
            }

            if ((c >= 'A') && (c <= 'Z'))
            {
                return true;
            }

            if ((c >= '0') && (c <= '9'))
            {
                return true;
            }

            switch (c)
            {
                case '.':
                case '_':
                case '&':
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Takes the character as an int, so a negative value such as -1 matches none of the cases
        /// and returns false. The seventeen accepted symbols cover arithmetic, comparison,
        /// separators, parentheses and '&amp;', '@' and '|'.
        /// </summary>
        public static bool IsKeyChar(int c)
        {
            if (c == (int)'+')
            {
                return true;
            }

            if (c == (int)'-')
            {
                return true;
            }

            if (c == (int)'*')
            {
                return true;
            }

            if (c == (int)'/')
            {
                return true;
            }

            if (c == (int)'%')
            {
                return true;
            }

            if (c == (int)'>')
            {
                return true;
            }

            if (c == (int)'=')
            {
                return true;
            }

            if (c == (int)'!')
            {
                return true;
            }

            if (c == (int)'<')
            {
                return true;
            }

            if (c == (int)':')
            {
                return true;
            }

            if (c == (int)';')
            {
                return true;
            }

            if (c == (int)'(')
            {
                return true;
            }

            if (c == (int)')')
            {
                return true;
            }

            if (c == (int)',')
            {
                return true;
            }

            if (c == (int)'&')
            {
                return true;
            }

            if (c == (int)'@')
            {
                return true;
            }

            if (c == (int)'|')
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Null or empty returns false before parsing. double.Parse uses the current culture, so
        /// whether "1,5" counts depends on the thread's number format. Any parse exception, for
        /// example from "abc", is swallowed and yields false.
        /// </summary>
        public static bool IsNumeric(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            try
            {
                double.Parse(value);
                return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Convert.ToBoolean(string) accepts only "True" or "False" in any case, ignoring
        /// surrounding whitespace. Input such as "1" or "yes" throws, the exception is caught and
        /// false is returned; null or empty is rejected before the call.
        /// </summary>
        public static bool IsBoolean(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            try
            {
                System.Convert.ToBoolean(value);
                return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Treats OR and AND, in any case, as the boolean joining words; value must not be null.
        /// </summary>
        public static bool IsBoolExpression(string value)
        {
            if (value.ToUpperInvariant() == "OR")
            {
                return true;
            }

            if (value.ToUpperInvariant() == "AND")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only for the word DECLARE in any case; value must not be null.
        /// </summary>
        public static bool IsDeclare(string value)
        {
            if (value.ToUpperInvariant() == "DECLARE")
            {
                return true;
            }

            return false;
        }
    }
}
