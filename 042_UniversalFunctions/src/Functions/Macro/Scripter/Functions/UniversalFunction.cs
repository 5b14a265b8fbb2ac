/*
 * Runs a script line's universal function command: it pauses the debugger, rewrites @STORE
 * references, logs the text and passes it to Function.ActivateMacro. For commands starting with
 * "Transfer", the only rewrite is dropping the @ from each matched reference; all other commands
 * get DataStore values.
 */
namespace UniversalFunctions.Functions.Macro.Scripter.Functions
{
	using System.Text.RegularExpressions;
	using Control;

	public class UniversalFunction : Root
	{
		internal const string ScriptName = "UniversalFunction";
		private const string StoreRegex = @"[^\@](?<store>@STORE[\d]+)";

		public UniversalFunction(NodeRoot node) : base(node)
		{
		}

		public override bool WantToDoSomething()
		{
			return true;
		}

		public override void DoWork()
		{
			Debugging.Pause(Node.Line);
			string arguments = Node.UniversalFunction;

			if (arguments.ToUpperInvariant().StartsWith("Transfer".ToUpperInvariant()))
			{
				arguments = ReplaceStoreTransfer(arguments);
			}
			else
			{
				arguments = ReplaceStoreWithValue(arguments);
			}

			Debugging.Log("Executing: " + arguments);

			Function.ActivateMacro(this.Node.ActivationsArguments, arguments);
		}

		private string ReplaceStoreTransfer(string valueToCheck)
		{
			var ReStore = new Regex(StoreRegex, RegexOptions.IgnoreCase);

			MatchCollection matchs = ReStore.Matches(valueToCheck);

			if (matchs.Count > 0)
			{
				for (int i = 0; i < matchs.Count; i++)
				{
					Match m = matchs[i];
					string g = m.Groups["store"].Value;

					valueToCheck = valueToCheck.Replace(g, g.Replace("@", string.Empty));
				}
			}

			valueToCheck = valueToCheck.Replace("@@STORE", "@STORE");

			return valueToCheck;
		}

		private static string ReplaceStoreWithValue(string valueToCheck)
		{
			var ReStore = new Regex(StoreRegex, RegexOptions.IgnoreCase);

			MatchCollection matchs = ReStore.Matches(valueToCheck);

			if (matchs.Count > 0)
			{
				// Matches are replaced from last to first, so earlier Index values stay valid
				// after a substituted value changes the length.
				for (int i = matchs.Count - 1; i >= 0; i--)
				{
					Match m = matchs[i];
					Group grp = m.Groups["store"];

					// The lookup key drops the @ and is upper-cased, so "@store3" becomes
					// "STORE3".
					valueToCheck = valueToCheck.Substring(0, grp.Index) + DataStore.GetValue(grp.Value.Replace("@", string.Empty).ToUpperInvariant()) + valueToCheck.Substring(grp.Index + grp.Length);
				}
			}

			valueToCheck = valueToCheck.Replace("@@STORE", "@STORE");

			return valueToCheck;
		}

		public override string ToString()
		{
			return "UniversalFunction Line: " + this.Node.Line;
		}
	}
}
