/*
 * Exercises the entry points other modules use to run a stored universal function: the existence
 * check, activation on the active form (which returns what the client showed) and the module's
 * static execute call with hand-built arguments. Each test first opens a form through menu 2561,
 * so an active form exists.
 */
using SBO.UI;
using Tests.UniversalFunctions.Script;
using UniversalFunctions.Control;
using UniversalFunctions.Model;
using Xunit;
using UfModule = UniversalFunctions.Module;

namespace Tests.UniversalFunctions
{
    /// <summary>The run API other parts call (Function Buttons, B1 Validation, Add and Edit Menus, ...).</summary>
    [Collection("UF script")]
    public class PublicApiTests
    {
        private readonly ScriptFixture _addon;

        public PublicApiTests(ScriptFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void ActivateRunsTheStoredFunction()
        {
            var code = _addon.Add(2, c => c.Message = new ConfigurationMessage("Run from a button", "SS", false));
            _addon.Run("menu 2561");
            Assert.True(UniversalFunctionController.ExistUniversalFunction(code));
            Assert.Contains("[status Success] Run from a button", _addon.Activate(B1Form.ActiveForm, code));
        }

        [Fact]
        public void UnknownCodeIsReported()
        {
            _addon.Run("menu 2561");
            Assert.False(UniversalFunctionController.ExistUniversalFunction("NO-SUCH"));
            // An unknown code is not thrown as an error; activation returns a message that names
            // the code.
            Assert.Contains("Universal function with code: NO-SUCH Was either not found or had a unknown function type", _addon.Activate(B1Form.ActiveForm, "NO-SUCH"));
        }

        [Fact]
        public void MacroCommandUfRunsAnotherFunctionOnTheSameEvent()
        {
            var message = _addon.Add(2, c => c.Message = new ConfigurationMessage("Stop here", "SE", true));
            var macro = _addon.Add(6, c => c.Macro.Macro = "UF(" + message + ");");
            _addon.Run("menu 2561");
            var form = B1Form.ActiveForm;
            // BubbleEvent starts true. The macro calls the message function through UF(...), and
            // that message is stored with its third argument true. The event object passed here
            // must therefore come back with BubbleEvent false, which shows the nested function ran
            // on the same event.
            var args = new FunctionActivationArguments(macro)
            {
                AddOnData = _addon.AddonData,
                CommonEvent = new CommonEventObject(true, -1, -1, form.TypeEx, null),
                CurrentForm = form
            };
            UfModule.ExecuteUniversalFunction(macro, args);
            Assert.False(args.CommonEvent.BubbleEvent);
        }
    }
}
