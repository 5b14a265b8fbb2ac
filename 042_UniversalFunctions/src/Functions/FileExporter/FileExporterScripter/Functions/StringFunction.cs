/*
 * Writes one line of script text to the shared writer after replacing @-tokens with values looked
 * up through the parent function. DoWork runs three regex passes in a fixed order: for-each calls
 * such as @line.Func('Key',5), then key calls such as @Func('Key'), then plain @Key variables. It
 * finally turns each escaped @@ into a literal @. A token preceded by another @ is left alone by
 * the passes, and _ignoresPositions carries the end offsets of escaped for-each matches into the
 * second pass. A token whose key the parent cannot resolve throws an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Functions
{
    /// <summary>
    /// The function that writes out the string
    /// Usage
    /// &lt;StringFunction&gt;[string]&lt;/StringFunction&gt; 
    /// Inserts the string [string] into the exportfile.
    /// </summary>
    public class StringFunction : Root
    {
        internal const string ScriptName = "StringFunction";
        private const string SimpleVariableRegex = @"(?<value>@[\w]+)";
        private const string KeyWithFunction = @"@(?<functionName>[\w]*)\('(?<keyToFind>[\w]*)'(?<parameter>,[\d]+)?\)";
        private const string ForEachVariableRegex = @"(?<variableName>@[\w]*)\.(?<functionName>[\w]*)\('(?<keyToFind>[\w]*)'(?<parameter>,[\d]+)?\)";
        /// <summary>
        /// End offsets (Index + Length) of for-each matches skipped as escaped; cleared at the
        /// start of each DoWork.
        /// </summary>
        private List<int> _ignoresPositions = new List<int>(); 

        public StringFunction(Root parent, NodeRoot node, StringBuilder writer)
            : base(parent, node, writer)
        {
            node.FunctionConnectedTo = this;
        }

        public override bool WantToDoSomething()
        {
            // Always true, so the parent's DoWork runs every string function it holds.
            return true;
        }

        public override void DoWork()
        {
            Root parent = GetParent();
            string stringFunctionText = Node.StringFunctionText;
            _ignoresPositions.Clear();
            // Both call forms are replaced before the plain-variable pass, because
            // SimpleVariableRegex would otherwise match their @name prefix and try to look it up
            // as a key.
            stringFunctionText = FindForEachVariableRegex(parent, stringFunctionText);
            stringFunctionText = FindKeyWithFunction(parent, stringFunctionText);
            stringFunctionText = FindSimpleVariableRegex(parent, stringFunctionText);
            // Runs last so that @@ stays visible to the escape checks of all three passes; for
            // example, @@Name on its own reaches this step untouched and is written as @Name.
            stringFunctionText = ReplaceEscapedCharacters(stringFunctionText);
            Debugging.Log("Inserting text: " + stringFunctionText);
            Writer.AppendLine(stringFunctionText);
        }

        string ReplaceEscapedCharacters(string stringFunctionText)
        {
            return stringFunctionText.Replace("@@", "@");
        }

        /// <summary>
        /// For each for-each token, the variable name (without @) and the key go to the parent's
        /// GetValueFromVariableName. The result and the optional number become the argument list
        /// for Node.GetValueOfFcall. The text of the returned value then replaces the token.
        /// </summary>
        private string FindForEachVariableRegex(Root parent, string stringFunctionText)
        {
            var getKeysRegex = new Regex(ForEachVariableRegex, RegexOptions.IgnoreCase);
            MatchCollection matches = getKeysRegex.Matches(stringFunctionText);
            var stringsToReplace = new List<StringsToReplace>();
            if (matches.Count > 0)
            {
                for (int matchIndex = 0; matchIndex < matches.Count; matchIndex++)
                {
                    Match match = matches[matchIndex];
                    string variableName = match.Groups["variableName"].Value;
                    string functionName = match.Groups["functionName"].Value;
                    string keyToFind = match.Groups["keyToFind"].Value;
                    string parameter = match.Groups["parameter"].Value;
                    int positionIndex = match.Index;
                    // A preceding @ marks the token as escaped (@@...); the index 0 check keeps
                    // Substring from reading position -1.
                    if(positionIndex != 0 && stringFunctionText.Substring(positionIndex - 1, 1) == "@")
                    {
                        _ignoresPositions.Add(match.Index + match.Length);
                        continue;
                    }

                    // The as cast turns any non-FileExporterValue result into null, and so into
                    // the exception below. That includes the empty string the base lookup returns
                    // for a missing key.
                    var functionToCall = parent.GetValueFromVariableName(variableName.Replace("@", string.Empty), keyToFind) as FileExporterValue;
                    if (functionToCall != null)
                    {
                        var functionParamaters = new List<FileExporterValue> { functionToCall };
                        InsertExtraParamater(parameter, functionParamaters);
                        FileExporterValue returnValue = Node.GetValueOfFcall(functionName, functionParamaters);
                        stringsToReplace.Add(new StringsToReplace(match.Value, Node.GetValueOfFileExporterValue(returnValue)));
                    }
                    else
                    {
                        throw new Exception(string.Format("The key: {0} could not be found. If this is not a keyword prefix it with @", match));
                    }
                }
            }
            // Replacements are applied only after all matches are read, so match offsets stay
            // valid during the loop. string.Replace substitutes every occurrence of each matched
            // text, in match order.
            return stringsToReplace.Aggregate(stringFunctionText, (current, toReplace) => current.Replace(toReplace.Variable, toReplace.Value));
        }

        /// <summary>
        /// Appends the optional ,digits capture as an integer second argument, so ,10 becomes 10.
        /// The regex allows only digits, but a value beyond int range makes Convert.ToInt32 throw
        /// OverflowException.
        /// </summary>
        private static void InsertExtraParamater(string extraParamater, List<FileExporterValue> functionParamaters)
        {
            //A field value is searched for the close with comma. Add it to the functions paramater. I.e. the MaxLength paramater
            if (!string.IsNullOrEmpty(extraParamater))
            {
                extraParamater = extraParamater.Replace(",", string.Empty);
                functionParamaters.Add(new FileExporterValue(Convert.ToInt32(extraParamater)));
            }
        }
        
        private string FindKeyWithFunction(Root parent, string stringFunctionText)
        {
            var getKeysRegex = new Regex(KeyWithFunction, RegexOptions.IgnoreCase);
            MatchCollection matches = getKeysRegex.Matches(stringFunctionText);
            var stringsToReplace = new List<StringsToReplace>();
            if (matches.Count > 0)
            {
                for (int matchIndex = 0; matchIndex < matches.Count; matchIndex++)
                {
                    Match match = matches[matchIndex];
                    string functionName = match.Groups["functionName"].Value;
                    string keyToFind = match.Groups["keyToFind"].Value;
                    string parameter = match.Groups["parameter"].Value;
                    int positionIndex = match.Index;
                    if (positionIndex != 0 && stringFunctionText.Substring(positionIndex - 1, 1) == "@")
                    {
                        _ignoresPositions.Add(match.Index + match.Length);
                        continue;
                    }
                    // Skips a match that ends at an offset the for-each pass recorded for an
                    // escaped token. The offsets refer to the text as it was when that pass
                    // scanned it.
                    if (_ignoresPositions.Contains(match.Index + match.Length))
                    {
                        continue;
                    }

                    var functionToCall = parent.GetValueFromVariableName(string.Empty, keyToFind) as FileExporterValue;
                    if (functionToCall != null)
                    {
                        var functionParamaters = new List<FileExporterValue> { functionToCall };
                        InsertExtraParamater(parameter, functionParamaters);
                        FileExporterValue returnValue = Node.GetValueOfFcall(functionName, functionParamaters);
                        stringsToReplace.Add(new StringsToReplace(match.Value, Node.GetValueOfFileExporterValue(returnValue)));
                    }
                    else
                    {
                        throw new Exception(string.Format("The key: {0} could not be found. If this is not a keyword prefix it with @", match));
                    }
                }
            }
            return stringsToReplace.Aggregate(stringFunctionText, (current, toReplace) => current.Replace(toReplace.Variable, toReplace.Value));
        }

        private string FindSimpleVariableRegex(Root parent, string stringFunctionText)
        {
            var getKeysRegex = new Regex(SimpleVariableRegex, RegexOptions.IgnoreCase);
            MatchCollection matches = getKeysRegex.Matches(stringFunctionText);
            var stringsToReplace = new List<StringsToReplace>();
            if (matches.Count > 0)
            {
                for (int matchIndex = 0; matchIndex < matches.Count; matchIndex++)
                {
                    Match match = matches[matchIndex];
                    string keyToFind = match.Groups["value"].Value;
                    // Names that FunctionCaller recognises as functions are checked without their
                    // leading @ and skipped rather than looked up, so they raise no missing-key
                    // error here.
                    if (FunctionCaller.IsVariableAFunction(keyToFind.Remove(0, 1)))
                    {
                        continue;
                    }

                    int positionIndex = match.Index;
                    if(positionIndex != 0 && stringFunctionText.Substring(positionIndex - 1, 1) == "@")
                    {
                        continue;
                    }
                    var functionToCall = parent.GetValueFromVariableName(string.Empty, keyToFind.Replace("@", string.Empty)) as FileExporterValue;
                    if (functionToCall != null)
                    {
                        stringsToReplace.Add(new StringsToReplace(keyToFind, Node.GetValueOfFileExporterValue(functionToCall)));
                    }
                    else
                    {
                        throw new Exception(string.Format("The key: {0} could not be found. If this is not a keyword prefix it with @", match));
                    }
                }
            }
            return stringsToReplace.Aggregate(stringFunctionText, (current, toReplace) => current.Replace(toReplace.Variable, toReplace.Value));
        }

        /// <summary>
        /// A helper class to remember variables that needs to be replaced
        /// </summary>
        public class StringsToReplace
        {
            //The variable that needs to be replaced
            public string Variable { get; private set; }
            //The value that needs to replace the variable
            public string Value { get; private set; }

            public StringsToReplace(string variable, string value)
            {
                Variable = variable;
                Value = value;
            }
        }
    }
}
