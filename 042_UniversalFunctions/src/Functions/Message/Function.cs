/*
 * Runs a message-type universal function when the activation manager fires it. The configured text
 * goes through keyword replacement, SQL evaluation and form-data substitution. It is then shown as
 * a message box, a status bar message or a yes/no prompt. The prompt's answer or the BlockEvent
 * setting can stop the triggering event by clearing BubbleEvent.
 */
namespace UniversalFunctions.Functions.Message
{
    using System;

    using UniversalFunctions.Control;
    using UniversalFunctions.Model;

    using SBO.QuariFen.Model;
    using SBO.UI;


    public class Function : IFunction
    {
        /// <summary>
        /// Codes compared with the configured MessageType; any other value shows nothing.
        /// </summary>
        private const string MessagetypePrompt = "PR";
        private const string MessagetypeStatusbarError = "SE";
        private const string MessagetypeStatusbarWarning = "SW";
        private const string MessagetypeStatusbarSuccess = "SS";
        private const string MessagetypeMessagebox = "MSG";

        /// <summary>
        /// Funcion Activation by the activation manager.
        /// </summary>
        /// <param name="activationsArguments"></param>
        public void ActivateFunction(IFunctionActivationArguments activationsArguments)
        {
            Configuration configuration = ConfigurationController.GetConfiguration(activationsArguments.Code);
            if (configuration != null && configuration.Message != null)
            {
                Model.ConfigurationMessage message = configuration.Message.Clone();

                // Both the event and the form are required, since the text draws its values from
                // the current form and target row.
                if (activationsArguments.CommonEvent != null && activationsArguments.CurrentForm != null)
                {
                    string messageSqlString = message.Message;

                    // A case-insensitive "SQL:" prefix marks the text as a query, which changes
                    // how special keywords are replaced.
                    if (messageSqlString.ToUpperInvariant().StartsWith("SQL:"))
                    {
                        messageSqlString = Module.ReplaceSpecialKeywords(messageSqlString, true);
                    }
                    else
                    {
                        messageSqlString = Module.ReplaceSpecialKeywords(messageSqlString, false);
                    }

                    try
                    {
                        messageSqlString = UniversalFunctionController.GetSqlValuesToSet(activationsArguments.CurrentForm, activationsArguments.CommonEvent.TargetRow, messageSqlString, activationsArguments);
                    }
                    catch (Exception exc)
                    {
                        // The reported SQL drops the first four characters, the length of the
                        // "SQL:" prefix. Text of four characters or fewer rethrows the original
                        // error.
                        if (messageSqlString.Length > 4)
                            throw new SqlErrorException("Error executing SQL in Message", messageSqlString.Substring(4), exc);
                        else
                            throw;
                    }

                    messageSqlString = SBO.Businesslogic.DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.TargetRow, activationsArguments.CurrentForm, messageSqlString, SBO.Businesslogic.DynamicItemDataOutputStyle.SqlStyle, activationsArguments.CommonEvent.FormDataObjectKey);

                    switch (message.MessageType)
                    {
                        case MessagetypeMessagebox:
                            // Carriage returns become Environment.NewLine before the text is shown
                            // in the dialog.
                            messageSqlString = messageSqlString.Replace("\r", Environment.NewLine);
                            Notification.MessageBox(messageSqlString);
                            break;
                        case MessagetypeStatusbarSuccess:
                            Notification.StatusbarSuccess(messageSqlString);
                            break;
                        case MessagetypeStatusbarWarning:
                            Notification.StatusbarWarning(messageSqlString);
                            break;
                        case MessagetypeStatusbarError:
                            Notification.StatusbarError(messageSqlString);
                            break;
                        case MessagetypePrompt:
                            {
                                messageSqlString = messageSqlString.Replace("\r", Environment.NewLine);
                                bool continueExecution = Notification.Prompt(messageSqlString);
                                if (!continueExecution)
                                {
                                    // Answering no stops the event that triggered the function.
                                    activationsArguments.CommonEvent.BubbleEvent = false;
                                }
                                break;
                            }
                    }

                    // For prompts only the user's answer decides, so BlockEvent is ignored. For
                    // every other type, unrecognised ones included, BlockEvent stops the event.
                    if (message.BlockEvent && message.MessageType != MessagetypePrompt)
                    {
                        activationsArguments.CommonEvent.BubbleEvent = false;
                    }
                }
                else
                {
                    throw new Exception(LRF.Translation.InOrderToActivateAMessageFunction);
                }
            }
            else
            {
                // A missing configuration or missing message part is reported to the user rather
                // than thrown.
                Notification.MessageBox(LRF.Translation.TheWantedUniversalFunctionCode + " '" + activationsArguments.Code + "' " + LRF.Translation.WasNotFound);
            }
        }
    }
}
