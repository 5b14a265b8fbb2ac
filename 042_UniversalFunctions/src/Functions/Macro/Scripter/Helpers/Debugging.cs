/*
 * Lets a running script step under a DebuggerForm. Pause records the current line, sets the form's
 * Pause flag and polls every 100 ms until the form clears that flag. Log forwards messages to the
 * form. A null form makes every call do nothing.
 */
using System.Threading;
using UniversalFunctions.Functions.Macro.Scripter.View;

namespace UniversalFunctions.Functions.Macro.Scripter.Helpers
{
    public class Debugging
    {
        private readonly DebuggerForm _debuggerForm;

        public int Line;

        public Debugging(DebuggerForm debuggerForm)
        {
            _debuggerForm = debuggerForm;
        }

        public void Pause(int line)
        {
            if (_debuggerForm != null)
            {
                if (_debuggerForm.ShouldDebug && !_debuggerForm.FirstLine)
                {
                    Line = line;

                    _debuggerForm.Pause = true;

                    while (_debuggerForm.Pause)
                    {
                        Thread.Sleep(100);
                    }
                }

                // The first Pause call passes without stopping while FirstLine is set. It then
                // clears FirstLine, so later calls stop whenever ShouldDebug is true.
                _debuggerForm.FirstLine = false;
            }
        }

        public void Log(string message)
        {
            if (_debuggerForm != null)
            {
                _debuggerForm.Log(message);
            }
        }

        public void Reset()
        {
            Line = 0;
        }
    }
}
