using System.Collections.Generic;
using SBO.QuariFen;
using SBO.UI;

namespace UniversalFunctions.Model
{
    /// <summary>
    /// The arguments one function runs with: its code, the add-on, the triggering event and the
    /// forms it works on (the form stack holds the forms left by earlier form switches).
    /// </summary>
    public class FunctionActivationArguments : IFunctionActivationArguments
    {
        public FunctionActivationArguments(string code)
        {
            Code = code;
            FormStack = new Stack<B1Form>();
        }

        public string Code { get; private set; }

        public B1Form PreviousForm { get; set; }
        public B1Form CurrentForm { get; set; }
        public Stack<B1Form> FormStack { get; set; }

        public CommonEventObject CommonEvent { get; set; }
        public AddonData AddOnData { get; set; }

        /// <summary>
        /// The copy shares the event object, so a function started from it can still cancel the
        /// triggering event.
        /// </summary>
        public IFunctionActivationArguments Clone(string newCode)
        {
            return new FunctionActivationArguments(newCode)
                       {
                           AddOnData = AddOnData,
                           CommonEvent = CommonEvent,
                           PreviousForm = PreviousForm,
                           CurrentForm = CurrentForm,
                           FormStack = FormStack
                       };
        }
    }
}
