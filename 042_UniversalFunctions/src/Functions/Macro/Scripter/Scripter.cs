/*
 * Runs a macro script either directly or in a debugger window. The direct path wraps the script in
 * SCRIPT, BEGIN and END lines, parses it with ScriptParser, turns the root node into runnable
 * objects through LoadClasses and calls DoWork. The debug path counts the session in
 * Module.MacroDebugSessionsStarted and hands the script to a DebuggerForm on its own thread.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using UniversalFunctions.Functions.Macro.Scripter.Control;
using UniversalFunctions.Functions.Macro.Scripter.Helpers;
using UniversalFunctions.Functions.Macro.Scripter.View;
using UniversalFunctions.Model;
using Notification = SBO.UI.Notification;

namespace UniversalFunctions.Functions.Macro.Scripter
{
    internal class Scripter
    {
        public void ExecuteScript(IFunctionActivationArguments activationsArguments, string script, bool openDebugger)
        {
            if (openDebugger)
            {
                Module.MacroDebugSessionsStarted++;

                var openNewDebugWindowInThread = new OpenDebugWindowInThread(activationsArguments, script);
                Thread thread                  = new Thread(openNewDebugWindowInThread.Open);
                // Windows Forms dialogs need a single-threaded apartment. As a background thread
                // it does not keep the process alive, and ExecuteScript returns without waiting
                // for the dialog.
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground=true;
                thread.Start();
            }
            else
            {
                try
                {
                    // Lines are split with carriage returns. The text is encoded as UTF-16 and
                    // read back with the same encoding, so the two Encoding.Unicode uses must stay
                    // in step.
                    string mertext = "SCRIPT\rBEGIN\r" + script + "\rEND";
                    Stream readStream = new MemoryStream(Encoding.Unicode.GetBytes(mertext));
                    var reader = new StreamReader(readStream, Encoding.Unicode);
                    var debugging = new Debugging(null);
                    ScriptParser scriptParser = new ScriptParser(reader, activationsArguments, debugging);
                    NodeRoot node = scriptParser.StartParsing();
                    reader.Close();
                    if (scriptParser.Sucess)
                    {

                        Functions.Root myClass = LoadClasses.CreateClassFromNode(node);

                        try
                        {
                            // If CreateClassFromNode returned null, this throws
                            // NullReferenceException, which the catch below reports as a macro
                            // error.
                            myClass.DoWork();

                        }
                        catch (Exception ex)
                        {
                            Notification.StatusbarError(string.Format("Macro error in {0}: {1}", activationsArguments.Code, ex));
                        }
                    }
                    else
                    {
                        Notification.StatusbarError(string.Format("Error compiling macro {0}", activationsArguments.Code));
                    }
                }
                catch (Exception stupidTryCatch)
                {
                    // Failures outside DoWork, such as those while parsing or while building the
                    // node objects, are all reported as compile errors.
                    Notification.StatusbarError(string.Format("Error compiling macro {0}: {1}", activationsArguments.Code, stupidTryCatch));                                  
                }
            }
        }

        private class OpenDebugWindowInThread
        {
            private readonly IFunctionActivationArguments _activationsArguments;
            private readonly string _script;

            public OpenDebugWindowInThread(IFunctionActivationArguments activationsArguments, string script)
            {
                _activationsArguments = activationsArguments;
                _script               = script;
            }

            public void Open()
            {
                var debuggerForm    = new DebuggerForm(_script, _activationsArguments) { TopMost = true };
                debuggerForm.ShowDialog();
            }
        }
    }
}
