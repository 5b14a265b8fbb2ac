/*
 * Runs configured macros: a function code's stored macro text has its .NET snippets resolved and
 * is then handed to the scripter, while a separate static entry point splits raw macro text into
 * commands and sends each to the controller that handles it. Commands are separated by semicolons
 * or carriage returns, and each has the shape NAME(arguments). Forms frozen by FREEZE are tracked
 * in a static list shared across calls. When any command throws, that list and the
 * auto-press-next-popup counter are reset before the error is rethrown with the command text and a
 * summary of the form and event state attached.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using SBO.UI;
using Shared.Control;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.Macro.Control;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;
using Elderix.Utilities;
using Control = UniversalFunctions.Functions.Macro.Control;
using Model = UniversalFunctions.Functions.Macro.Model;
using Scripter = UniversalFunctions.Functions.Macro.Scripter;
using M = Shared.Model;
#endregion

namespace UniversalFunctions.Functions.Macro
{
    /// <summary>
    /// Implements IFunction for macros, and also offers static helpers to recognise and run macro
    /// command names.
    /// </summary>
    public class Function : IFunction
    {
        /// <summary>
        /// Forms frozen by a FREEZE command and not unfrozen yet. The scripter runs each command
        /// in a call of its own, so this outlives one call; a failing command unfreezes them.
        /// </summary>
        private static readonly List<B1Form> FrozenForms = new List<B1Form>();

        #region IFunction Members

        /// <summary>
        /// The method that activates the Universal Function
        /// </summary>
        /// <param name="activationsArguments"></param>
        public void ActivateFunction(IFunctionActivationArguments activationsArguments)
        {
            // Looks the configuration up by the activation code; a missing configuration or one
            // without a macro section ends in a status bar error instead of running anything.
            Configuration configuration = ConfigurationController.GetConfiguration(activationsArguments.Code);
            if (configuration != null && configuration.Macro != null)
            {
                //First we have to change the macro so it has actual values in it
                ConfigurationMacro macro = configuration.Macro.Clone();
                // The macro text is read from the clone, but the debug flag passed to the scripter
                // below is read from the configuration's own macro section.
                string actualMacro = macro.Macro;
                CommonEventObject commonEvent = activationsArguments.CommonEvent;

                //Data Resolution
                actualMacro = DotNetCodeExecutorController.ReplaceDotNotSnippetIfExist(actualMacro,activationsArguments.CurrentForm,activationsArguments.AddOnData, new M.DotNetEventObject(commonEvent.TargetRow, commonEvent.FormDataObjectKey));
                Scripter.Scripter scripter = new Scripter.Scripter();
                scripter.ExecuteScript(activationsArguments, actualMacro, configuration.Macro.Debug);
            }
            else
            {
                //We send a fitting message if there were no macro in the configuration
                Notification.StatusbarError(Translation.WantedFunctionNotFoundInConfiguration);
            }
        }

        #endregion

        #region Activation 

        /// <summary>
        /// Case-insensitive check that a name is one of the command names that ActivateMacro's
        /// switch dispatches; any other name, including unknown ones that the switch would only
        /// report, returns false. A null value throws on ToUpperInvariant.
        /// </summary>
        internal static bool IsUniversalFunction(string value)
        {
            // Upper-casing first means "set", "Set" and "SET" all match the same case label.
            switch (value.ToUpperInvariant())
            {
                case "ACTIVATE":
                case "SENDKEYS":
                case "PANELEVEL":
                case "CLICK":
                case "FOCUS":
                case "DOUBLECLICK":
                case "TRANSFER":
                case "TRANSFERBACK":
                case "SET":
                case "SLEEP":
                case "MESSAGEBOX":
                case "STATUSBAR":
                case "UPPERCASE":
                case "LOWERCASE":
                case "FIRSTCASE":
                case "BLOCK":
                case "CLOSE":
                case "CLOSEPARENT":
                case "DISABLE":
                case "MASSDISABLE":
                case "ENABLE":
                case "MASSENABLE":
                case "HIDE":
                case "MASSHIDE":
                case "SHOW":
                case "MASSSHOW":
                case "UF":
                case "UNIVERSALFUNCTION":
                case "USERQUERY":
                case "BLANK":
                case "SETFORMTITLE":
                case "FORECOLOR":
                case "FORECOLOUR":
                case "BACKCOLOR":
                case "BACKCOLOUR":
                case "FREEZE":
                case "UNFREEZE":
                case "PROMPT":
                case "AUTOPRESSNEXTPOPUP":
                case "EXECUTESQL":
                case "B1P&D":
                case "POPFORMSTACK":
                case "WRITETOEVENTLOG":
                    {
                        // Every listed label falls through to this single return, so adding a
                        // command to the dispatch switch also needs its name added here for the
                        // two to stay in step.
                        return true;
                    }
            }
            return false;
        }

        /// <summary>
        /// Executes macro text one command at a time, in order, on the form and event carried by
        /// activationsArguments. An empty macro only shows a message naming the function code.
        /// </summary>
        internal static void ActivateMacro(IFunctionActivationArguments activationsArguments, string macro)
        {
            if (macro == String.Empty)
            {
                Notification.MessageBox(String.Format("{0} {1}", Translation.NoMacroToRunForUniversalFunction, activationsArguments.Code));
                return;
            }

            // Turning carriage returns into semicolons makes every line a command of its own; the
            // remaining "\n" is removed by Trim below. A semicolon inside arguments therefore also
            // splits the command.
            macro = macro.Replace("\r", ";");
            string[] commands = macro.Split(';');
            foreach (var command in commands)
            {
                string commandRow = command.Trim();
                // Blank entries and lines starting with "//" are skipped before any keyword
                // replacement or parsing takes place.
                if (commandRow == String.Empty || commandRow.StartsWith("//"))
                {
                    continue;
                }
                try
                {
                    // Replace special keywords first so all macro commands can use this feature
                    commandRow = Module.ReplaceSpecialKeywords(commandRow, true);

                    // A command with no "(" gives -1 here, so Substring throws; the catch below
                    // then reports it together with the command text.
                    int indexOfParenthesis = commandRow.IndexOf("(");
                    string universalFunction = commandRow.Substring(0, indexOfParenthesis).ToUpperInvariant();
                    // Example: "SET(a=b)" has length 8 and its "(" at index 3, so
                    // universalFunction is "SET" (length 3) and arguments is Substring(4, 8 - 3 -
                    // 2 = 3), which is "a=b". The formula assumes the command ends with ")".
                    string arguments = commandRow.Substring(indexOfParenthesis + 1, commandRow.Length - universalFunction.Length - 2); //-2 because of the '(' and the last ')'
                    // Trimming happens only after the length above is taken, so spaces before "("
                    // stay out of the name used by the switch.
                    universalFunction = universalFunction.Trim();

                    // This is a comment, so just skip the command
                    if (universalFunction.StartsWith("//") || universalFunction.StartsWith("--") ||
                        universalFunction.StartsWith("'"))
                    {
                        // Checked on the text before the first "(", so "--" and "'" comments are
                        // recognised only once the line has been parsed; "//" lines were already
                        // skipped above.
                        continue;
                    }

                    //Activation
                    switch (universalFunction)
                    {
                        case "ACTIVATE":
                            {
                                ActivateController.ActivateCommand(activationsArguments, arguments);
                                break;
                            }
                        case "SENDKEYS":
                            {
                                SendKeysController.SendKeysCommand(activationsArguments, arguments);
                                break;
                            }
                        case "PANELEVEL":
                            {
                                PanelevelController.PanelevelCommand(activationsArguments, arguments);
                                break;
                            }
                        case "CLICK":
                            {
                                ClickController.ClickCommand(activationsArguments, arguments, false);
                                break;
                            }
                        case "FOCUS":
                            {
                                // FOCUS has no controller of its own; it takes the same
                                // single-click path as CLICK.
                                ClickController.ClickCommand(activationsArguments, arguments, false);
                                break;
                            }
                        case "DOUBLECLICK":
                            {
                                ClickController.ClickCommand(activationsArguments, arguments, true);
                                break;
                            }
                        case "TRANSFER":
                            {
                                TransferDataController.TransferCommand(activationsArguments, arguments);
                                break;
                            }
                        case "TRANSFERBACK":
                            {
                                TransferDataController.TransferBackCommand(activationsArguments, arguments);
                                break;
                            }
                        case "SET":
                            {
                                // SET is the only command that receives trimmed arguments, and it
                                // gets the current form passed explicitly as well.
                                SetDataController.SetCommand(activationsArguments, activationsArguments.CurrentForm, arguments.Trim());
                                break;
                            }
                        case "SLEEP":
                            {
                                SleepController.SleepCommand(arguments);
                                break;
                            }
                        case "MESSAGEBOX":
                            {
                                NotificationController.MessageBoxCommand(activationsArguments, arguments);
                                break;
                            }
                        case "STATUSBAR":
                            {
                                NotificationController.StatusbarCommand(activationsArguments, arguments);
                                break;
                            }
                        case "UPPERCASE":
                            {
                                CasingController.CasingCommand(activationsArguments, arguments, Model.Case.Uppercase);
                                break;
                            }
                        case "LOWERCASE":
                            {
                                CasingController.CasingCommand(activationsArguments, arguments, Model.Case.Lowercase);
                                break;
                            }
                        case "FIRSTCASE":
                            {
                                CasingController.CasingCommand(activationsArguments, arguments, Model.Case.FirstCase);
                                break;
                            }
                        case "BLOCK":
                            {
                                BlockController.BlockCommand(activationsArguments);
                                break;
                            }
                        case "CLOSE":
                            {
                                FormController.CloseCommand(activationsArguments);
                                break;
                            }
                        case "CLOSEPARENT":
                            {
                                FormController.CloseParentCommand(activationsArguments);
                                break;
                            }
                        case "DISABLE":
                            {
                                ItemController.EnableDisableCommand(activationsArguments, arguments, false);
                                break;
                            }
                        case "ENABLE":
                            {
                                ItemController.EnableDisableCommand(activationsArguments, arguments, true);
                                break;
                            }
                        case "MASSDISABLE":
                            {
                                ItemController.MassEnableDisableCommand(activationsArguments, arguments, false);
                                break;
                            }
                        case "MASSENABLE":
                            {
                                ItemController.MassEnableDisableCommand(activationsArguments, arguments, true);
                                break;
                            }
                        case "HIDE":
                            {
                                // The show and hide commands take just the current form and the
                                // arguments, not the whole activation context.
                                ItemController.ShowHideCommand(activationsArguments.CurrentForm, arguments, false);
                                break;
                            }
                        case "SHOW":
                            {
                                ItemController.ShowHideCommand(activationsArguments.CurrentForm, arguments, true);
                                break;
                            }
                        case "MASSHIDE":
                            {
                                ItemController.MassShowHideCommand(activationsArguments.CurrentForm, arguments, false);
                                break;
                            }
                        case "MASSSHOW":
                            {
                                ItemController.MassShowHideCommand(activationsArguments.CurrentForm, arguments, true);
                                break;
                            }
                        case "UF":
                        // "UF" is a short alias; both names run another universal function with
                        // the given arguments.
                        case "UNIVERSALFUNCTION":
                            {
                                UniversalFunctionController.UniversalFunctionCommand(activationsArguments, arguments);
                                break;
                            }
                        case "USERQUERY":
                            {
                                UserQueryController.UserQueryCommand(arguments);
                                break;
                            }
                        case "BLANK":
                            {
                                SetDataController.BlankCommand(activationsArguments, arguments);
                                break;
                            }
                        case "SETFORMTITLE":
                            {
                                FormController.SetFormTitleCommand(activationsArguments, arguments);
                                break;
                            }
                        case "FORECOLOR":
                        case "FORECOLOUR":
                            {
                                ColorController.ColorCommand(activationsArguments, arguments, Model.ColorType.ForeColor);
                                break;
                            }
                        case "BACKCOLOR":
                        case "BACKCOLOUR":
                            {
                                ColorController.ColorCommand(activationsArguments, arguments, Model.ColorType.BackColor);
                                break;
                            }
                        case "FREEZE":
                            {
                                // The freeze stays on the current form until an UNFREEZE command
                                // runs later in the same macro, or until a later command fails.
                                activationsArguments.CurrentForm.Freeze();
                                // Freezing the same form twice adds two entries; the UNFREEZE
                                // below removes every entry with that form's UniqueID at once.
                                FrozenForms.Add(activationsArguments.CurrentForm);
                                break;
                            }
                        case "UNFREEZE":
                            {
                                activationsArguments.CurrentForm.UnFreeze();
                                // Entries are matched by UniqueID rather than by reference, so an
                                // entry for the same form is removed even when it is held through
                                // a different B1Form object.
                                FrozenForms.RemoveAll(form => form.UniqueID == activationsArguments.CurrentForm.UniqueID);
                                break;
                            }
                        case "PROMPT":
                            {
                                NotificationController.PromptCommand(activationsArguments, arguments);
                                break;
                            }
                        case "AUTOPRESSNEXTPOPUP":
                            {
                                AutoPressNextPopupController.HandleCommand(arguments);
                                break;
                            }
                        case "EXECUTESQL":
                            {
                                ExecuteSqlController.ExecuteSql(activationsArguments, arguments);
                                break;
                            }
                        case "B1P&D":
                            {
                                B1PrintAndDeliveryLaunchController.B1PrintAndDeliveryCommand(activationsArguments, arguments);
                                break;
                            }
                        case "POPFORMSTACK":
                            {
                                FormStackController.PopFormStack(activationsArguments);
                                break;
                            }
                        case "WRITETOEVENTLOG":
                            {
                                WriteToEventLogController.WriteToEventlog(activationsArguments, arguments);
                                break;
                            }
                        default:
                            {
                                //Show notification that command could not be handled
                                Notification.MessageBox(String.Format("{0}: {1}. {2}", Translation.UfMacroUnknownCommand, universalFunction, Translation.PleaseCheckYourConfiguration));
                                // An unknown name does not throw: the user is told, and the loop
                                // goes on with the next command.
                                break;
                            }
                    }
                }
                catch (Exception e)
                {
                    // On failure, the pending auto-press state is reset first so that it cannot
                    // act on a popup raised after the macro has stopped.
                    AutoPressNextPopupController.ResetEventCounter();
                    // Iterating over a snapshot and giving each UnFreeze its own try means one
                    // form that fails to unfreeze, for example because it is already closed, does
                    // not keep the rest frozen.
                    foreach (var frozenForm in FrozenForms.ToArray())
                    {
                        try
                        {
                            frozenForm.UnFreeze();
                        }
                        catch { }
                    }
                    // After the cleanup no form is tracked any more, even one whose UnFreeze
                    // threw.
                    FrozenForms.Clear();
                    // Rethrowing stops the loop, so the commands after the failing one never run.
                    // The message holds the original error, the command cut to 254 characters with
                    // "...", and the environment text.
                    throw new Exception(String.Format("{0}{1} [Macro Command: {2}]{1}{1}Macro Enviroment parameters: {1}{3}"
                                                         , e.Message
                                                         , Environment.NewLine
                                                         , commandRow.ShortenString(254, "...")
                                                         , GetEnviromentParameters(activationsArguments)));
                }
            }
        }

        /// <summary>
        /// Builds the diagnostic text appended to a failed command's error message, describing the
        /// current and parent forms and the event that started the macro.
        /// </summary>
        private static string GetEnviromentParameters(IFunctionActivationArguments activationsArguments)
        {
            string returnValue = String.Empty;

            try
            {
                // Reading form properties can throw, and each form line has its own try so that
                // such a failure drops only that line rather than replacing the original error.
                if (activationsArguments.CurrentForm != null)
                {
                    returnValue += String.Format("[Current Form: {0} - {1}]{2}", activationsArguments.CurrentForm.TypeEx, activationsArguments.CurrentForm.Title, Environment.NewLine);
                }
            }
            catch { }

            try
            {
                if (activationsArguments.PreviousForm != null)
                {
                    returnValue += String.Format("[Parent Form: {0} - {1}]{2}", activationsArguments.PreviousForm.TypeEx, activationsArguments.PreviousForm.Title, Environment.NewLine);
                }
            }
            catch { }
            
            // Example of the event line: source row 3, target row 3 and BubbleEvent true give
            // "[Source Row: 3] [Target Row: 3] [Break: False] " followed by the form type and the
            // add-on version.
            returnValue += String.Format("[Source Row: {0}] ", activationsArguments.CommonEvent.SourceRow);
            returnValue += String.Format("[Target Row: {0}] ", activationsArguments.CommonEvent.TargetRow);
            // Break is reported as the inverse of BubbleEvent, so True means the event was set not
            // to bubble.
            returnValue += String.Format("[Break: {0}] ", !activationsArguments.CommonEvent.BubbleEvent);
            returnValue += String.Format("[Initial FormType: {0}] ", activationsArguments.CommonEvent.FormTypeEx);
            returnValue += String.Format("[B1UP Version: {0}] ", activationsArguments.AddOnData.AddOnVersion);
            // The closing newline ends the block, since the event fields share one line separated
            // by spaces.
            returnValue += Environment.NewLine;

            return returnValue;
        }
        #endregion

    }
}
