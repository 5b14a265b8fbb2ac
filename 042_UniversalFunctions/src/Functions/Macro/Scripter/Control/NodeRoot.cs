/*
 * One node of a parsed macro script tree, holding its definitions in order, its child nodes, a
 * parent link, the activation arguments and the debugger. Variable and declare lookups search
 * DataStore.GetDefinitions case-insensitively for a declared name and repeat on the parent when
 * nothing matches; at the root they log and return null. The UpdateExpressions methods evaluate
 * assignments and replace the matching declare's expression with a literal of the result.
 * Condition results are cached, and the sibling helpers walk earlier children.
 */
namespace UniversalFunctions.Functions.Macro.Scripter.Control
{
	using System.Collections.Generic;
	using System.Linq;
	using Helpers;
	using Model;
	using UniversalFunctions.Model;

	public class NodeRoot
	{
		private readonly List<RootDefinition> _expressions = new List<RootDefinition>();

		public readonly List<NodeRoot> ChildFunctions = new List<NodeRoot>();

		public NodeRoot Parent;
		public string Name;

		public IFunctionActivationArguments ActivationsArguments { get; set; }

		public Debugging Debugging { get; private set; }

		private bool _lastConditionResult;
		public string UniversalFunction;
		public int Line;

		public NodeRoot(NodeRoot parent, IFunctionActivationArguments activationsArguments, Debugging debugging)
		{
			this.ActivationsArguments = activationsArguments;
			this.Debugging = debugging;
			this.Parent = parent;
		}

		public void Log(string err)
		{
			this.Debugging.Log(err);
		}

		public IEnumerable<RootDefinition> Expressions
		{
			get { return _expressions; }
		}

		public bool HasExpressions
		{
			get { return !(_expressions.Count == 0); }
		}

		public void AddDefinition(RootDefinition def)
		{
			_expressions.Add(def);
		}

		/// <summary>
		/// A null root is ignored. A non-null one gets this node as its Parent, replacing the
		/// parent it was built with.
		/// </summary>
		public void AddFunction(NodeRoot root)
		{
			if (root != null)
			{
				ChildFunctions.Add(root);
				root.Parent = this;
			}
		}

		public Value GetValueOfId(string def)
		{
			foreach (var d in DataStore.GetDefinitions)
			{
				if (d.Name.ToUpperInvariant().Equals(def.ToUpperInvariant()) && d.IsDeclare)
				{
					var expr = d.Expression;
					var result = expr.GetValue();
					return result;
				}
			}

			if (Parent != null)
				return Parent.GetValueOfId(def);

			Log("No definition of variable " + def);
			return null;
		}

		public bool GetValueOfCondition()
		{
			// The query is lazy, so only the first definition named exactly "Condition"
			// (case-sensitive) is evaluated. With none, the method returns true and the cached
			// value stays unchanged.
			var expressions = this._expressions.Where(d => d.Name.Equals("Condition"))
				.Select(d => d.Expression).Select(e => e.GetValue());

			foreach (var result in expressions)
			{
				this._lastConditionResult = result.GetBoolValue();
				return result.GetBoolValue();
			}

			return true;
		}

		public bool LastConditionResult()
		{
			return this._lastConditionResult;
		}

		public void UpdateExpressions(Debugging debugging)
		{
			// Declarations and conditions are skipped. Each assignment must resolve to a declare
			// up the parent chain, or it is logged and skipped.
			var expr = this._expressions.Where(e => !e.IsDeclare && !e.IsCondition);
			foreach (var e in expr)
			{
				var declare = this.GetDeclareById(e.Name);
				if (declare != null)
				{
					var merge = UpdateNodeExpression(this, declare.Name, e, debugging);
					declare.UpdateExpression(merge);
				}
				else
				{
					Log("Could not find a declare for: " + e.Name);
				}
			}
		}

		public void UpdateExpressions(int start, int end, Debugging debugging)
		{
			var expr = this._expressions.Where(e => !e.IsDeclare && !e.IsCondition && e.Line >= start && (e.Line < end));
			foreach (var e in expr)
			{
				var declare = this.GetDeclareById(e.Name);
				if (declare != null)
				{
					var merge = UpdateNodeExpression(this, declare.Name, e, debugging);
					declare.UpdateExpression(merge);
				}
				else
				{
					Log("Could not find a declare for: " + e.Name);
				}
			}
		}

		public void UpdateLastExpressions(int end, Debugging debugging)
		{
			// Only lines strictly after end are taken, so a definition on line end itself is
			// applied by neither this method nor the ranged overload with that end.
			var expr = this._expressions.Where(e => !e.IsDeclare && !e.IsCondition && e.Line > end);
			foreach (var e in expr)
			{
				var declare = this.GetDeclareById(e.Name);
				if (declare != null)
				{
					var merge = UpdateNodeExpression(this, declare.Name, e, debugging);
					declare.UpdateExpression(merge);
				}
				else
				{
					Log("Could not find a declare for: " + e.Name);
				}
			}
		}

		/// <summary>
		/// Pauses the debugger at the assignment's line, evaluates its expression once and wraps
		/// the Value in a LiteralExpression owned by nodeRoot.
		/// </summary>
		private RootExpression UpdateNodeExpression(NodeRoot nodeRoot, string name, RootDefinition merge, Debugging debugging)
		{
			debugging.Pause(merge.Line);

			var value = merge.Expression.GetValue();
			var result = new LiteralExpression(nodeRoot, value);

			return result;
		}

		private RootDefinition GetDeclareById(string def)
		{
			foreach (var d in DataStore.GetDefinitions.Where(d => d.Name.ToUpperInvariant().Equals(def.ToUpperInvariant()) && d.IsDeclare))
			{
				return d;
			}

			if (Parent != null)
				return Parent.GetDeclareById(def);

			Log("No definition of declare " + def);
			return null;
		}

		public Value GetValueOfFcall(string def, List<Value> parms)
		{
			return FunctionCaller.GetValueOfFcall(this.ActivationsArguments, def, parms);
		}

		public NodeRoot GetRightSibling(NodeRoot node)
		{
			// Returns the child at index i - 1, or null when node is the first child or not a
			// child of this node.
			for (int i = 0; i < ChildFunctions.Count; i++)
				if (this.ChildFunctions[i] == node)
					return i > 0 ? ChildFunctions[i - 1] : null;
			return null;
		}

		/// <summary>
		/// Walks backward from node, collecting consecutive ElseIf children and ending at the first
		/// If. With children If, ElseIf, ElseIf, Else and node Else, the result is second ElseIf,
		/// first ElseIf, If. Any other sibling in between, or no earlier child, gives null.
		/// </summary>
		public List<NodeRoot> GetAllIfAndElseRightSiblings(NodeRoot node)
		{
			var result = new List<NodeRoot>();

			for (int i = 0; i < ChildFunctions.Count; i++)
			{
				var child = ChildFunctions[i];
				if (child == node)
				{
					for (int j = i - 1; j >= 0; j--)
					{
						var other = ChildFunctions[j];
						if (other.Name.ToUpperInvariant() == "ElseIf".ToUpperInvariant())
						{
							result.Add(other);
							continue;
						}

						if (other.Name.ToUpperInvariant() == "If".ToUpperInvariant())
						{
							result.Add(other);
							return result;
						}

						return null;
					}
				}
			}

			return null;
		}
	}
}
