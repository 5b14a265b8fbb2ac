using System.Collections.Generic;
using System.Linq;
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    /// <summary>
    /// A call of a script function such as SQL, LEN or GETDATE; the arguments are evaluated on
    /// each read and passed to the function.
    /// </summary>
    public class FunctionCallExpression : RootExpression
    {
        private readonly string _name;
        private readonly List<RootExpression> _arguments;

        public FunctionCallExpression(NodeRoot nodeRoot, string name, List<RootExpression> arguments)
            : base(nodeRoot)
        {
            _name = name;
            _arguments = arguments;
        }

        public override Value GetValue()
        {
            var result = NodeRoot.GetValueOfFcall(_name, _arguments.Select(argument => argument.GetValue()).ToList());
            if (result == null)
            {
                Log("Unknown function " + _name);
            }

            return result;
        }
    }
}
