/*
 * Stops the current event from continuing by setting BubbleEvent to false on the activation's
 * common event.
 */
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control {
    public static class BlockController {

        public static void BlockCommand(IFunctionActivationArguments activationsArguments) {
            activationsArguments.CommonEvent.BubbleEvent = false;
        }
    }
}
