/*
 * Runs a script in a step-through debugger window: the read-only editor shows the script, and a
 * background thread parses and runs it while the window highlights the current line and lists
 * stored values. StartDebug resets the shared Debugging object, copies the editor text into
 * _script and starts the worker. The worker wraps the text, parses it with that Debugging object,
 * builds the function tree and runs it, then calls Stop. Next line clears Pause and waits until
 * Pause is set again. Helpers marshal control updates because both threads call them.
 */
using UniversalFunctions.Functions.Macro.Scripter.Control;
using UniversalFunctions.Functions.Macro.Scripter.Functions;
using UniversalFunctions.Functions.Macro.Scripter.Helpers;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Scripter.View
{
    using System;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;



    public partial class DebuggerForm : Form
    {
        /// <summary>
        /// Passed to the parser on each run.
        /// </summary>
        private readonly IFunctionActivationArguments _activationsArguments;
        private Root _rootFunction;
        /// <summary>
        /// Copy of the editor text taken in StartDebug; the worker thread reads this field, not the
        /// control.
        /// </summary>
        private string _script;
        private Thread _runThread;
        /// <summary>
        /// Handed to each parser; its Line property selects the editor line that UpdateScriptView
        /// highlights.
        /// </summary>
        private readonly Debugging _debugging;
        private DateTime _logDateTime;
        /// <summary>
        /// Set on closing so the wait loop in UpdateUi ends.
        /// </summary>
        private bool _shouldClose;

        /// <summary>
        /// Cleared by Next line and Run to end; UpdateUi waits until it becomes true again.
        /// </summary>
        public bool Pause { get; set; }

        /// <summary>
        /// Set true when a run starts and false by Run to end.
        /// </summary>
        public bool ShouldDebug { get; private set; }

        public bool FirstLine = true;

        public DebuggerForm(string script, IFunctionActivationArguments activationsArguments)
        {
            _activationsArguments = activationsArguments;
            InitializeComponent();

            DebugScript.Text = script;
            DebugScript.IsReadOnly = true;
            ShouldDebug = true;

            _debugging = new Debugging(this);
            // Style 1 is the plain text style and style 2 the current-line highlight applied in
            // UpdateScriptView.
            DebugScript.Styles[1].BackColor = System.Drawing.Color.White;
            DebugScript.Styles[1].ForeColor = System.Drawing.Color.Black;

            DebugScript.Styles[2].BackColor = System.Drawing.Color.Maroon;
            DebugScript.Styles[2].ForeColor = System.Drawing.Color.White;
        }

        private void DebuggerFormLoad(object sender, EventArgs e)
        {
            DebugScript.Margins[0].Width = 20;
            // Topmost only until shown: DebuggerFormShown turns it off, so the window opens in
            // front without staying there.
            TopMost = true;
            StartDebug();
        }

        private void BtnResume(object sender, EventArgs e)
        {   
            // While a run is alive, this lets it continue to the end without stepping; only a
            // finished or stopped run is restarted.
            if (_runThread != null && (_runThread.IsAlive))
            {
                Pause = false;
                ShouldDebug = false;      
                BtnStart.Enabled = false;
                VariablesView.Enabled = false;

                return;
            }
            
            VariablesView.Enabled = true;
            StartDebug();
        }

        private void StartDebug()
        {
            _debugging.Reset();
            ShouldDebug = true;
            UpdateButton(true);

            // Must be copied before the thread starts, since the worker reads _script.
            _script = DebugScript.Text;

            LogWindow.Clear();
            VariablesView.Clear();

            // A background thread does not keep the process alive after the window is gone.
            _runThread = new Thread(ScriptWorkerDoWork) {IsBackground = true};
            _runThread.Start();

            UpdateScriptView();
            UpdateVariables();
        }

        /// <summary>
        /// true enables Stop and Next line. false enables Run and disables Stop and Next line.
        /// </summary>
        private void UpdateButton(bool start)
        {
            if (start)
            {
                UpdateButtonStatus(BtnStop, true);
                UpdateButtonStatus(BtnContinue, true);

                return;
            }
            else
            {
                UpdateButtonStatus(BtnStart, true);
                UpdateButtonStatus(BtnStop, false);
                UpdateButtonStatus(BtnContinue, false);
            }
        }

        private delegate void DelegateUpdateToolstrip(ToolStripButton button, bool enabled);
        private void UpdateButtonStatus(ToolStripButton button, bool enabled)
        {
            try
            {
                // Stop and the worker thread call this off the UI thread, so the change is sent
                // through Invoke.
                if (toolStrip1.InvokeRequired)
                {
                    toolStrip1.Invoke(new DelegateUpdateToolstrip(UpdateButtonStatus), button, enabled);
                }
                else
                {
                    button.Enabled = enabled;
                }
            }
            catch
            {
                //All will pass if we are missing a button for any reason, we are only setting enabled/disabled status
            }
        }

        private delegate void DelegateClearTextbox(RichTextBox item);
        private void ClearTextboxStatus(RichTextBox item)
        {
            if (item.InvokeRequired)
            {
                item.Invoke(new DelegateClearTextbox(ClearTextboxStatus), item);
            }
            else
            {
                item.Clear();
            }
        }

        private void BtnStopClick(object sender, EventArgs e)
        {
            Stop();
        }

        private void Stop()
        {
            Log("Macro completed");
            UpdateButton(false);

            ClearTextboxStatus(VariablesView);
            _rootFunction = null;
            // Setting this to null also ends the wait loop in UpdateUi.
            if ((_runThread != null))
            {
                _runThread.Abort();
                _runThread = null;
            }
        }

        private void BtnContinueClick(object sender, EventArgs e)
        {
            Pause = false;
            UpdateUi();
        }

        private void UpdateUi()
        {
            // Sleeps 10 ms and pumps messages so the window stays responsive until Pause turns
            // true, the window closes, or Stop clears the thread.
            while (!_shouldClose && !Pause && (_runThread != null))
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }

            if ((_runThread != null))
            {
                UpdateScriptView();
                UpdateVariables();
            }
        }

        private void ScriptWorkerDoWork()
        {
            try
            {
                // Wraps the editor text in SCRIPT and BEGIN lines and an END line, separated by
                // carriage returns; a one-line script x becomes four lines.
                var body = "SCRIPT\rBEGIN\r" + _script + "\rEND";
                // Encoded and read back with the same UTF-16 encoding, so the parser gets a
                // StreamReader over the text.
                Stream inStream = new MemoryStream(Encoding.Unicode.GetBytes(body));
                var scriptFile = new StreamReader(inStream, Encoding.Unicode);

                Log("Starting parser");

                var parserFactory = new ScriptParser(scriptFile, _activationsArguments, _debugging);
                var root = parserFactory.StartParsing();
                scriptFile.Close();

                // A parse that fails without an exception runs nothing and logs nothing here
                // before Stop.
                if (parserFactory.Sucess)
                {
                    _rootFunction = LoadClasses.CreateClassFromNode(root);

                    Log("Parsing done, macro ready to run");

                    try
                    {
                        // An abort from Stop or closing is not reported as a macro exception by
                        // this block.
                        _rootFunction.DoWork();
                    }
                    catch (ThreadAbortException)
                    {
                    }
                    catch (Exception ex)
                    {
                        Log("Exception in macro: " + ex);
                    }
                }

            }
            catch (Exception ex)
            {
                Log("Could not compile the macro, please check your macro for errors");
                Log(ex.Message);
            }

            // Reached after both success and failure, so the buttons reset and the variables view
            // clears.
            Stop();
        }

        private void UpdateScriptView()
        {
            // Markers on every line are removed first, so only the current line keeps one.
            foreach (var line in DebugScript.Lines)
            {
                line.DeleteAllMarkers();
            }

            DebugScript.Lines[_debugging.Line].AddMarker(23);
            // The whole text is restyled plain before the current line gets style 2, so earlier
            // highlights disappear.
            DebugScript.GetRange().SetStyle(1);
            DebugScript.Lines[_debugging.Line].Range.SetStyle(2);

        }

        private void UpdateVariables()
        {
            ClearTextboxStatus(VariablesView);
            // Each stored definition becomes one line; for example, a definition x with value 5
            // shows as "@x = 5".
            foreach (var item in DataStore.GetDefinitions)
            {
                VariablesView.AppendText(string.Format("@{0} = {1}{2}", item.Name, item.Expression.GetValue(), Environment.NewLine));

            }
        }

        private delegate void WriteDelegate(string message);
        public void Log(string message)
        {
            // Errors, for example once the window is gone, are swallowed, so a logging failure
            // does not reach the caller.
            try
            {
                if (!LogWindow.InvokeRequired)
                {
                    // The whole log is cleared once it grows past MaxLength rather than trimmed.
                    if (LogWindow.TextLength > LogWindow.MaxLength)
                        LogWindow.Clear();

                    _logDateTime = DateTime.Now;
                    // The time prefix uses a two-digit hour, minute and second; at 9:05:03,
                    // "Parsing done" becomes "09:05:03  Parsing done".
                    message = string.Format("{0:00}:{1:00}:{2:00}  {3}{4}", _logDateTime.Hour, _logDateTime.Minute, _logDateTime.Second, message, Environment.NewLine);

                    LogWindow.AppendText(message);
                    LogWindow.ScrollToCaret();
                }
                else
                {
                    // BeginInvoke returns at once, so the worker thread does not wait for the UI
                    // to write the line.
                    BeginInvoke(new WriteDelegate(Log), message);
                }
            }
            catch
            {
            }
        }

        private void DebuggerFormFormClosing(object sender, FormClosingEventArgs e)
        {
            // Lets the wait loop in UpdateUi end before the thread is aborted.
            _shouldClose = true;
            if ((_runThread != null))
            {
                _runThread.Abort();
            }
        }

        private void DebuggerFormShown(object sender, EventArgs e)
        {
            TopMost = false;

            DebugScript.Indentation.TabWidth = 4;
            DebugScript.Indentation.SmartIndentType = ScintillaNet.SmartIndent.CPP;

            // Remove all uses of our default Snippets like If
            DebugScript.Snippets.IsEnabled = false;
            DebugScript.Snippets.List.Clear();

            // Configure the AutoComplete
            DebugScript.AutoComplete.IsCaseSensitive = false;
            DebugScript.AutoComplete.MaxHeight = 300;
            DebugScript.AutoComplete.MaxWidth = 300;
            DebugScript.AutoComplete.AutoHide = false;
            DebugScript.AutoComplete.SingleLineAccept = true;
        }
    }
}
