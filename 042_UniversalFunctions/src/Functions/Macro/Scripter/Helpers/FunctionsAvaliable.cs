/*
 * Built-in functions for macro scripts; each takes the activation arguments and a params array of
 * Value and returns a Value. SQL replaces @STOREn references in its first argument with stored
 * values, prefixes "SQL:", and evaluates the query through UniversalFunctionController against the
 * current form and target row. LEN returns a string length, and GETDATE returns the local date.
 */
using System;
using System.Text.RegularExpressions;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.Macro.Scripter.Control;
using UniversalFunctions.Functions.Macro.Scripter.Model;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Scripter.Helpers
{
    internal static class FunctionsAvaliable
    {
        const string StoreRegex = "[^\\@](?<store>@STORE[\\d]+)";


        public static Value SQL(IFunctionActivationArguments activationArguments,params Value[] args)
        {
            if (args.Length == 0)
            {
                throw new ArgumentException("You need to provide the SQL(); command with a parameter");
            }//End

            // Only the first argument is used; any others are ignored.
            string query = "SQL:" + ReplaceStoreWithValue(args[0].GetStringValue());

            string sqlResult = UniversalFunctionController.GetSqlValuesToSet(activationArguments.CurrentForm, activationArguments.CommonEvent.TargetRow, query, activationArguments);

            return new Value(sqlResult);
        }//End

        private static string ReplaceStoreWithValue(string valueToCheck)
        {
            var regex = new Regex(StoreRegex, RegexOptions.IgnoreCase);
            var matchs = regex.Matches(valueToCheck);

            if (matchs.Count > 0)
            {
                for (int i = 0; i < matchs.Count; i++)
                {
                    var match = matchs[i];

                    string storeValue = match.Groups["store"].Value;

                    // The key is the name without '@' in upper case, for example "@store3" looks
                    // up "STORE3"; Replace swaps every occurrence of that whole reference that is
                    // not escaped with "@@".
                    string replacement = DataStore.GetValue(storeValue.Replace("@",string.Empty).ToUpperInvariant());
                    valueToCheck = Regex.Replace(valueToCheck, "(?<!@)" + Regex.Escape(storeValue) + "(?!\\d)", m => replacement);
                }//End for
            }//End

            // Turns an escaped "@@STORE" into a literal "@STORE" after substitution. This Replace
            // is case-sensitive, so "@@store" stays unchanged.
            valueToCheck = valueToCheck.Replace("@@STORE", "@STORE");

            return valueToCheck;
        }

        public static Value LEN(IFunctionActivationArguments activationArguments, params Value[] args)
        {
            if (args.Length == 0)
            {
                throw new ArgumentException("You need to provide the LEN(); command with a parameter");
            }//End

            string stringToTest = args[0].GetStringValue();

            // Length counts UTF-16 code units and is 0 for an empty string.
            return new Value(stringToTest.Length);
        }//End

        public static Value GETDATE(IFunctionActivationArguments activationArguments, params Value[] args)
        {
            // Formatted as yyyy-MM-dd; the arguments are ignored.
            return new Value(System.DateTime.Now.ToString("yyyy-MM-dd"));
        }//End
    }//End
}//End
