/*
 * Runs three macro commands that talk to the user: a message box, a status bar message and a
 * prompt whose answer can start another universal function. Each command first replaces SQL
 * placeholders in its text through UniversalFunctionController.GetSqlValuesToSet, then replaces
 * dynamic keywords from the current form and target row, in that order. Message box and prompt
 * text also turn <NEWLINE> into a real line break. PromptCommand maps the chosen button to a
 * command string and runs it through Module.ExecuteUniversalFunction with a clone of the
 * activation arguments.
 */
using System;
using SAPbouiCOM;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.Businesslogic;
using UniversalFunctions.Model;
using UniversalFunctions.Control;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class NotificationController
    {
        /// <summary>
        /// <para>Root:macro</para>
        /// <para>Type:method</para>
        /// <para>Function:messageBox</para>
        /// <para>Parameters:valueToDisplay||||||<size=10>Possibility to use dynamic keywords,such as &lt;CURRENTITEM>,&lt;CURRENTFORM>,&lt;NEWLINE>,&lt;NEWLINESIMPLE>&lt;/size></para>
        /// </summary>
        public static void MessageBoxCommand(IFunctionActivationArguments activationsArguments, string arguments)
        {
            // The whole argument string is the message: it is not split on '|', so pipes stay in
            // the displayed text.
            string value = arguments;

            value = UniversalFunctionController.GetSqlValuesToSet(activationsArguments.CurrentForm,
                                                                activationsArguments.CommonEvent.TargetRow, value,
                                                                activationsArguments);
            value = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.TargetRow,
                                                                     activationsArguments.CurrentForm, value,
                                                                     DynamicItemDataOutputStyle.RawStyle,
                                                                     activationsArguments.CommonEvent.FormDataObjectKey);

            // The line-break keyword is swapped only after the SQL and keyword steps, so it can
            // also come from their output.
            value = value.Replace("<NEWLINE>", Environment.NewLine);

            Notification.MessageBox(value);
        }

        /// <summary>
        /// <para>Root:macro</para>
        /// <para>Type:method</para>
        /// <para>Function:statusbar</para>
        /// <para>Parameters:valueToDisplay|#B1 Statusbar message type(E/W/S/N)</para>
        /// <para><size=10>Possibility to use dynamic keywords,such as &lt;CURRENTITEM>,&lt;CURRENTFORM>&lt;/size></para>
        /// <para>E = Error</para>
        /// <para>W = Warning</para>
        /// <para>S = Success</para>
        /// <para>N = None</para>
        /// </summary>
        public static void StatusbarCommand(IFunctionActivationArguments activationArguments, string arguments)
        {
            // Expects "message" or "message|type". Any other number of parts, for example a
            // message that itself contains a pipe, shows nothing.
            string[] argumentParts = arguments.Split('|');

            if (argumentParts.Length == 1 || argumentParts.Length == 2)
            {
                // Success is the default. It is used when no type is given and also when the type
                // code is not one of the listed letters or words; for example "Saved|X" still
                // shows as success.
                BoStatusBarMessageType statusBarMessageType = BoStatusBarMessageType.smt_Success;
                if (argumentParts.Length == 2)
                {
                    // The type is trimmed and upper-cased first, so " w " and "Warning" both give
                    // a warning.
                    switch (argumentParts[1].ToUpperInvariant().Trim())
                    {
                        case "E":
                        case "ERROR":
                            statusBarMessageType = BoStatusBarMessageType.smt_Error;
                            break;
                        case "W":
                        case "WARNING":
                            statusBarMessageType = BoStatusBarMessageType.smt_Warning;
                            break;
                        case "S":
                        case "SUCCESS":
                            statusBarMessageType = BoStatusBarMessageType.smt_Success;
                            break;
                        case "N":
                        case "NONE":
                            statusBarMessageType = BoStatusBarMessageType.smt_None;
                            break;
                    }
                }
                // Only the message is trimmed. Unlike the message box and prompt, <NEWLINE> is not
                // replaced here.
                string value = argumentParts[0].Trim();
                value = UniversalFunctionController.GetSqlValuesToSet(activationArguments.CurrentForm,
                                                                activationArguments.CommonEvent.TargetRow, value,
                                                                activationArguments);
                value = DynamicItemData.ReplaceDynamicKeywordsWithData(activationArguments.CommonEvent.TargetRow,
                                                                     activationArguments.CurrentForm, value,
                                                                     DynamicItemDataOutputStyle.RawStyle,
                                                                     activationArguments.CommonEvent.FormDataObjectKey);

                Notification.Statusbar(value, statusBarMessageType);
            }
        }

        /// <summary>
        /// Parses 2 to 7 pipe-separated parts into the message, button captions and commands for
        /// each button; the count decides what each position means. The Yes and No captions default
        /// to the translated Yes and No. The cancel caption stays empty unless 6 or 7 parts are
        /// given. For example, "Delete?|DelCmd|KeepCmd" has 3 parts: Yes runs DelCmd and No runs
        /// KeepCmd.
        /// </summary>
        public static void PromptCommand(IFunctionActivationArguments activationsArguments, string arguments)
        {
            var argumentParts = arguments.Split('|');
            var argumentsCount = argumentParts.Length;

            var message = string.Empty;
            var yesCaption = SboTranslation.Yes;
            var noCaption = SboTranslation.No;
            var cancelCaption = string.Empty;
            var yesCommand = string.Empty;
            var noCommand = string.Empty;
            var cancelCommand = string.Empty;

            // The 2- and 3-part forms give commands right after the message, while the 4- and
            // 5-part forms put captions there. So position 1 is a command or a caption depending
            // on the count.
            switch (argumentsCount)
            {
                case 7:
                    //7 arguments supplied, messageToShow | yesCaption | noCaption | cancelCaption | yesCommand | noCommand | cancelCommand
                    message = argumentParts[0];
                    yesCaption = argumentParts[1];
                    noCaption = argumentParts[2];
                    cancelCaption = argumentParts[3];
                    yesCommand = argumentParts[4];
                    noCommand = argumentParts[5];
                    cancelCommand = argumentParts[6];
                    break;
                case 6:
                    //6 arguments supplied, messageToShow | yesCaption | noCaption | cancelCaption | yesCommand | noCommand
                    message = argumentParts[0];
                    yesCaption = argumentParts[1];
                    noCaption = argumentParts[2];
                    cancelCaption = argumentParts[3];
                    yesCommand = argumentParts[4];
                    noCommand = argumentParts[5];
                    break;
                case 5:
                    //5 arguments supplied, messageToShow | yesCaption | noCaption | yesCommand | noCommand
                    message = argumentParts[0];
                    yesCaption = argumentParts[1];
                    noCaption = argumentParts[2];
                    yesCommand = argumentParts[3];
                    noCommand = argumentParts[4];
                    break;
                case 4:
                    //4 arguments supplied, messageToShow | yesCaption | noCaption | yesCommand 
                    message = argumentParts[0];
                    yesCaption = argumentParts[1];
                    noCaption = argumentParts[2];
                    yesCommand = argumentParts[3];
                    break;
                case 3:
                    //3 arguments supplied, messageToShow | yesCommand | noCommand
                    message = argumentParts[0];
                    yesCommand = argumentParts[1];
                    noCommand = argumentParts[2];
                    break;
                case 2:
                    //2 arguments supplied, messageToShow | yesCommand
                    message = argumentParts[0];
                    yesCommand = argumentParts[1];
                    break;
                default:
                    // On a wrong count only the error box appears: message stays empty, so the
                    // prompt below is skipped.
                    Notification.MessageBox(
                        $"Error. You should have 2 to 7 parameters to use this function. Received {argumentsCount}");
                    break;
            }

            // An empty message, for example "|SomeCommand", shows no prompt and runs no command.
            if (!string.IsNullOrEmpty(message))
            {
                message = UniversalFunctionController.GetSqlValuesToSet(activationsArguments.CurrentForm,
                                                                        activationsArguments.CommonEvent.TargetRow,
                                                                        message, activationsArguments);
                message = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.TargetRow,
                                                                         activationsArguments.CurrentForm, message,
                                                                         DynamicItemDataOutputStyle
                                                                             .RawStyle,
                                                                         activationsArguments.CommonEvent
                                                                             .FormDataObjectKey);

                message = message.Replace("<NEWLINE>", Environment.NewLine);
                // The first button is passed as the default choice. The cancel caption is empty
                // unless 6 or 7 parts were given.
                var selectedOption = Notification.Prompt(message, yesCaption, noCaption, cancelCaption, MessageBoxButton.First);

                // A button with no command configured just closes the prompt. Any result other
                // than the three buttons throws.
                switch (selectedOption)
                {
                    case MessageBoxButton.First:
                        if (!string.IsNullOrEmpty(yesCommand))
                            Module.ExecuteUniversalFunction(yesCommand,
                                                     activationsArguments.Clone(yesCommand));
                        break;
                    case MessageBoxButton.Second:
                        if (!string.IsNullOrEmpty(noCommand))
                            Module.ExecuteUniversalFunction(noCommand,
                                                     activationsArguments.Clone(noCommand));
                        break;
                    case MessageBoxButton.Third:
                        if (!string.IsNullOrEmpty(cancelCommand))
                            Module.ExecuteUniversalFunction(cancelCommand,
                                                     activationsArguments.Clone(cancelCommand));
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
