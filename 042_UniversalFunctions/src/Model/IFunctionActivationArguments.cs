/*
 * Exposes the code, event and add-on data read-only, makes the previous, current and stacked forms
 * settable, and offers a Clone that takes a new code.
 */
using System.Collections.Generic;
using SBO.QuariFen;
using SBO.UI;

namespace UniversalFunctions.Model
{
	public interface IFunctionActivationArguments
	{
		string Code { get; }

		B1Form PreviousForm { get; set; }
		B1Form CurrentForm { get; set; }
		Stack<B1Form> FormStack { get; set; }

		CommonEventObject CommonEvent { get;}
		AddonData AddOnData { get; }

	    IFunctionActivationArguments Clone(string newCode);
	}
}
