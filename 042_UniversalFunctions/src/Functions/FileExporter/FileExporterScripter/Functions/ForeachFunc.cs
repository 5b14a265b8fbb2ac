namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Functions
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Text.RegularExpressions;

    using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;

    /// <summary>
    /// Represents a 'Foreach' function in the Scripter.
    /// </summary>
    public class ForeachFunc : Root
    {
        /// <summary>
        /// The script name.
        /// </summary>
        internal const string ScriptName = "foreach";

        /// <summary>
        /// The regex used to identify the definition of a foreach construct.
        /// </summary>
        private const string DefiniationRegex = @"\(@(?<variablename>[\w]*) in @(?<fieldToAccess>[\w]*)\)";

        /// <summary>
        /// The regex used to identify the definition of a foreach construct using extended syntax (DataRows and DataRow name).
        /// </summary>
        private const string DefiniationRegexExtended = @"\(@(?<variablename>[\w]*) in @(?<parentName>[\w]*)\.(?<fieldToAccess>[\w]*)\)";

        /// <summary>
        /// The temporary field to access, to fetch data from.
        /// </summary>
        private string _fieldToAccess; // Used temporarily, to fetch data from

        /// <summary>
        /// The variable name of the foreach construct.
        /// </summary>
        private string _variableName;

        /// <summary>
        /// The name of the parent (source).
        /// </summary>
        private string _parentName;

        /// <summary>
        /// Initializes a new instance of the <see cref="ForeachFunc"/> class.
        /// </summary>
        /// <param name="parent">
        /// The parent element.
        /// </param>
        /// <param name="node">
        /// The node containing the foreach definition and any childs.
        /// </param>
        /// <param name="writer">
        /// The logger to add output to.
        /// </param>
        public ForeachFunc(Root parent, NodeRoot node, StringBuilder writer)
            : base(parent, node, writer)
        {
            // The definition is first tried in the plain "(@item in @list)" form; only if that
            // leaves the variable or field empty is the dotted "(@item in @parent.list)" form
            // tried.
            var foreachDefinition = node.ForeachDefinition;

            // The plain regex cannot match a dotted source, because "\w" does not match the dot
            // after the parent name, so the two forms never both match.
            this.LoadDirectField(foreachDefinition, DefiniationRegex);

            if (string.IsNullOrEmpty(this._fieldToAccess) || string.IsNullOrEmpty(this._variableName))
            {
                this.LoadFieldWithParent(foreachDefinition, DefiniationRegexExtended);
            }

            // A definition that neither form can parse fails here at construction, so an
            // unparsable foreach never reaches WantToDoSomething or DoWork.
            if (string.IsNullOrEmpty(this._fieldToAccess) || string.IsNullOrEmpty(this._variableName))
            {
                throw new Exception(string.Format("Could not parse the foreach definition: {0}", foreachDefinition));
            }
        }

        /// <summary>
        /// Try to use a regex to load the foreach definition without using a parent.
        /// </summary>
        /// <param name="foreachDefinition">
        /// The foreach definition.
        /// </param>
        /// <param name="regex">
        /// The regex to search after the definition with.
        /// </param>
        private void LoadDirectField(string foreachDefinition, string regex)
        {
            // IgnoreCase only makes the "in" keyword case-insensitive; the captured names are
            // upper-cased below so that later lookups can compare them directly.
            var matchRegex = new Regex(regex, RegexOptions.IgnoreCase);

            var matches = matchRegex.Matches(foreachDefinition);
            if (matches.Count > 0)
            {
                // When the definition holds several matches, each pass overwrites the fields, so
                // only the last match takes effect.
                for (int i = 0; i < matches.Count; i++)
                {
                    var currentMatch = matches[i];

                    this._variableName = currentMatch.Groups["variablename"].Value.ToUpperInvariant();
                    this._fieldToAccess = currentMatch.Groups["fieldToAccess"].Value.ToUpperInvariant();
                }
            }
        }

        /// <summary>
        /// Try to use a regex to load the foreach definition when specifying a parent.
        /// The parent defines the source of the object, and can be a DataRows object.
        /// </summary>
        /// <param name="foreachDefinition">
        /// The foreach definition.
        /// </param>
        /// <param name="regex">
        /// The regex to search after the definition with.
        /// </param>
        private void LoadFieldWithParent(string foreachDefinition, string regex)
        {
            var matchRegex = new Regex(regex, RegexOptions.IgnoreCase);

            var matches = matchRegex.Matches(foreachDefinition);
            if (matches.Count > 0)
            {
                for (int i = 0; i < matches.Count; i++)
                {
                    var currentMatch = matches[i];

                    this._variableName = currentMatch.Groups["variablename"].Value.ToUpperInvariant();
                    this._fieldToAccess = currentMatch.Groups["fieldToAccess"].Value.ToUpperInvariant();
                    // The parent name is only set by this form; with the plain form it stays null,
                    // and that null is what WantToDoSomething and GetValueFromVariableName pass
                    // upwards.
                    this._parentName = currentMatch.Groups["parentName"].Value.ToUpperInvariant();
                }
            }
        }

        /// <summary>
        /// The work that the function has to perform (the variable @nameoflist has something in it?).
        /// This is checked by seeing if the variable list inside the parent exists and is not empty.
        /// </summary>
        /// <returns>
        /// True if there is work available, else false.
        /// </returns>
        public override bool WantToDoSomething()
        {
            // Find an item in the list
            var resultFromGetValue = this.GetParent().GetValueFromVariableName(this._parentName, this._fieldToAccess);
            // Only an exact List<Dictionary<string, object>> counts as work; a subclass or any
            // other collection type returns false. This call throws if the parent lookup returns
            // null.
            if (resultFromGetValue.GetType() == typeof(List<Dictionary<string, object>>))
            {
                var castedToList = resultFromGetValue as List<Dictionary<string, object>>;
                if (castedToList != null && castedToList.Count != 0)
                {
                    // The list is cached here and DoWork iterates this field, so WantToDoSomething
                    // must run before DoWork.
                    this._listToWorkWith = castedToList;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The field to store the current iteration in. 
        /// </summary>
        private Dictionary<string, object> _currentItemInList;

        /// <summary>
        /// The list that contains the current iteration.
        /// </summary>
        private List<Dictionary<string, object>> _listToWorkWith;

        /// <summary>
        /// Performs the actual work of the script.
        /// </summary>
        public override void DoWork()
        {
            // Each child is asked again for every item, so a child's decision can depend on the
            // current row exposed through GetValueFromVariableName.
            foreach (var currentItem in this._listToWorkWith)
            {
                // Iterate over the items, and put each one in a local variable (overriding the previous)
                this._currentItemInList = currentItem;

                // Allow all children the chance to check if they want to do work
                foreach (var rootFunction in this.Childs)
                {
                    // Children run in their declared order for each item; all children finish one
                    // item before the next item starts.
                    if (rootFunction.WantToDoSomething())
                    {
                        // And if they do, call DoWork
                        rootFunction.DoWork();
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value from a variable name.
        /// </summary>
        /// <param name="variableName">
        /// The name of the variable, which may be a field in the parent list.
        /// </param>
        /// <param name="nameOfKeyToGet">
        /// The name of the key in the dictionary to get. 
        /// </param>
        /// <returns>
        /// The value of the object if found, else null.
        /// </returns>
        public override object GetValueFromVariableName(string variableName, string nameOfKeyToGet)
        {
            // Variablename is not case-sensitive
            if (variableName != null && variableName.ToUpperInvariant() == this._variableName.ToUpperInvariant() && 
                this._currentItemInList.ContainsKey(nameOfKeyToGet.ToUpperInvariant()))
            {
                // Set the value, upper-cased.
                return this._currentItemInList[nameOfKeyToGet.ToUpperInvariant()];
            }
            
            // Continue upwards in the list
            return this.GetParent().GetValueFromVariableName(variableName, nameOfKeyToGet);
        }
    }
}
