using SBO.Businesslogic;
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    /// <summary>
    /// A dynamic keyword such as $[$4.0.0] or $[ORDR.CardCode], read from the current form at the
    /// event's row each time the value is needed.
    /// </summary>
    public class DynamicKeywordExpression : RootExpression
    {
        private readonly string _keyword;

        public DynamicKeywordExpression(NodeRoot nodeRoot, string keyword)
            : base(nodeRoot)
        {
            _keyword = keyword;
        }

        public override Value GetValue()
        {
            var arguments = NodeRoot.ActivationsArguments;
            return new Value(DynamicItemData.ReplaceDynamicKeywordsWithData(arguments.CommonEvent.TargetRow, arguments.CurrentForm, _keyword, DynamicItemDataOutputStyle.RawStyle, arguments.CommonEvent.FormDataObjectKey));
        }
    }
}
