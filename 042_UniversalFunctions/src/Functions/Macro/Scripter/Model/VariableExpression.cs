/*
 * Expression node whose value is looked up by id through the owning NodeRoot's GetValueOfId each
 * time it is evaluated, rather than being captured at construction.
 */
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    public class VariableExpression : RootExpression
    {
        private string Id { get; set; }

        public VariableExpression(NodeRoot nodeRoot, string id)
            : base(nodeRoot)
        {
            Id = id;
        }//End

        public override Value GetValue()
        {
            return NodeRoot.GetValueOfId(Id);
        }//End
    }//End
}//End
