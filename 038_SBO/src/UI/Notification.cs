/*
 * Static helpers for message boxes, yes/no prompts and status bar text through
 * Connection.SboApplication. Every overload ends in CreateMessageboxRetry or CreateStatusbarRetry,
 * which try the UI call up to three times with 10 ms pauses and let the third failure propagate.
 * Text goes through string.Format only when format parameters are passed, so braces in a message
 * with no parameters are shown as written. The status bar object is fetched once and reused from
 * _cachedStatusBar by all later calls.
 */
using System;
using System.Threading;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;

namespace SBO.UI
{
    public abstract class Notification
    {
        /// <summary>
        /// Filled on first status bar use by InitiateCachedStatusbar and reused from then on.
        /// </summary>
        private static StatusBar _cachedStatusBar;

        /// <summary>
        /// Shows a message with a single default button; when parameters are given, they are
        /// formatted into the message.
        /// </summary>
        public static void MessageBox(string message, params object[] parameters)
        {
            CreateMessagebox(message, MessageBoxButton.Button1, string.Empty, string.Empty, string.Empty, parameters);
        }

        /// <summary>
        /// Because this overload takes a plain string, MessageBox(text, "x") uses "x" as the button
        /// caption rather than as a format argument.
        /// </summary>
        public static void MessageBox(string message, string buttonCaption)
        {
            CreateMessagebox(message, MessageBoxButton.Button1, buttonCaption, string.Empty, string.Empty);
        }
        
        /// <summary>
        /// Formats the question, then shows translated Yes and No with Yes as the default; true
        /// means Yes was chosen.
        /// </summary>
        public static bool Prompt(string question, params object[] parameters)
        {
            return Prompt(parameters.Length == 0 ? question : string.Format(question, parameters), true);
        }

        public static bool Prompt(string question, bool yesIsDefault, params object[] parameters)
        {
            string yesCaption = LanguageHandler.PrepareCaption("&" + SboTranslation.Yes);
            string noCaption = LanguageHandler.PrepareCaption("&" + SboTranslation.No);
            return Prompt(parameters.Length == 0 ? question : string.Format(question, parameters), yesCaption, noCaption, yesIsDefault);
        }

        /// <summary>
        /// Button 1 is the default, and the result is true only when button 1, the true caption, is
        /// pressed.
        /// </summary>
        public static bool Prompt(string question, string buttonTrueCaption, string buttonFalseCaption)
        {
            return Prompt(question, buttonTrueCaption, buttonFalseCaption, string.Empty, MessageBoxButton.Button1) == MessageBoxButton.Button1;
        }

        /// <summary>
        /// With buttonTrueIsDefault false, button 2 becomes the default, but only a press of button
        /// 1 still returns true.
        /// </summary>
        public static bool Prompt(string question, string buttonTrueCaption, string buttonFalseCaption, bool buttonTrueIsDefault)
        {
            var defaultButton = buttonTrueIsDefault ? MessageBoxButton.Button1 : MessageBoxButton.Button2;
            return Prompt(question, buttonTrueCaption, buttonFalseCaption, string.Empty, defaultButton) == MessageBoxButton.Button1;
        }

        /// <summary>
        /// Returns which of the three buttons was pressed, cast from the number the platform's
        /// MessageBox returns.
        /// </summary>
        public static MessageBoxButton Prompt(string question, string button1Caption, string button2Caption, string button3Caption, MessageBoxButton defaultButton)
        {
            return CreateMessagebox(question, defaultButton, button1Caption, button2Caption, button3Caption);
        }

        private static MessageBoxButton CreateMessagebox(string message, MessageBoxButton defaultButton, string btn1Caption, string btn2Caption, string btn3Caption, params object[] parameters)
        {
            Application sboApplication = Connection.SboApplication;
            if (parameters.Length != 0) message = string.Format(message, parameters);
            return CreateMessageboxRetry(message, sboApplication, defaultButton, btn1Caption, btn2Caption, btn3Caption);
        }

        /// <summary>
        /// Makes up to three attempts, 10 ms apart; an exception from the third attempt is not
        /// caught.
        /// </summary>
        private static MessageBoxButton CreateMessageboxRetry(string message, Application sboApplication, MessageBoxButton defaultButton, string btn1Caption, string btn2Caption, string btn3Caption)
        {
            var messageBoxButton = MessageBoxButton.Button3;
            try
            {
                messageBoxButton = (MessageBoxButton) sboApplication.MessageBox(message, Convert.ToInt32(defaultButton), btn1Caption, btn2Caption, btn3Caption);
            }
            catch
            {
                try
                {
                    Thread.Sleep(10);
                    messageBoxButton = (MessageBoxButton)sboApplication.MessageBox(message, Convert.ToInt32(defaultButton), btn1Caption, btn2Caption, btn3Caption);
                }
                catch
                {
                    Thread.Sleep(10);
                    messageBoxButton = (MessageBoxButton)sboApplication.MessageBox(message, Convert.ToInt32(defaultButton), btn1Caption, btn2Caption, btn3Caption);
                }
            }
            return messageBoxButton;
        }

        /// <summary>
        /// Uses the medium display time; the overloads taking a BoMessageTime let the caller choose
        /// it.
        /// </summary>
        public static void Statusbar(string message, SAPbouiCOM.BoStatusBarMessageType type, params object[] parameters)
        {
            CreateStatusbarRetry(parameters, message, type, BoMessageTime.bmt_Medium);
        }

        /// <summary>
        /// Follows the same three-try pattern as message boxes. The text is formatted again on each
        /// attempt, so a format error in the message repeats on all three tries and then
        /// propagates.
        /// </summary>
        private static void CreateStatusbarRetry(object[] parameters, string message, BoStatusBarMessageType type, BoMessageTime time)
        {
            InitiateCachedStatusbar();
            try
            {
                _cachedStatusBar.SetText(parameters.Length != 0 ? string.Format(message, parameters) : message, time, type);
            }
            catch
            {
                try
                {
                    Thread.Sleep(10);
                    _cachedStatusBar.SetText(parameters.Length != 0 ? string.Format(message, parameters) : message, time, type);
                }
                catch
                {
                    Thread.Sleep(10);
                    _cachedStatusBar.SetText(parameters.Length != 0 ? string.Format(message, parameters) : message, time, type);
                }
            }
        }

        public static void Statusbar(string message, SAPbouiCOM.BoStatusBarMessageType type, BoMessageTime time, params object[] parameters)
        {
            CreateStatusbarRetry(parameters, message, type, time);
        }

        /// <summary>
        /// Does nothing once the cache is set. If all three reads fail, the exception propagates
        /// and the field stays null, so the next call tries again.
        /// </summary>
        private static void InitiateCachedStatusbar()
        {
            if (_cachedStatusBar == null)
            {
                try
                {
                    _cachedStatusBar = Connection.SboApplication.StatusBar;
                }
                catch
                {
                    try
                    {
                        Thread.Sleep(10);
                        _cachedStatusBar = Connection.SboApplication.StatusBar;
                    }
                    catch (Exception)
                    {
                        Thread.Sleep(10);
                        _cachedStatusBar = Connection.SboApplication.StatusBar;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the bar by writing empty text with no message type.
        /// </summary>
        public static void StatusbarClear()
        {
            Statusbar(string.Empty, BoStatusBarMessageType.smt_None);
        }

        public static void StatusbarError(string message, params object[] parameters)
        {
            Statusbar(message, BoStatusBarMessageType.smt_Error, parameters);
        }

        public static void StatusbarError(string message, BoMessageTime time, params object[] parameters)
        {
            Statusbar(message, BoStatusBarMessageType.smt_Error, time, parameters);
        }

        public static void StatusbarWarning(string message, params object[] parameters)
        {
            Statusbar(message, BoStatusBarMessageType.smt_Warning, parameters);
        }

        public static void StatusbarWarning(string message, BoMessageTime time, params object[] parameters)
        {
            Statusbar(message, BoStatusBarMessageType.smt_Warning, time, parameters);
        }

        public static void StatusbarSuccess(string message, params object[] parameters)
        {
            Statusbar(message, BoStatusBarMessageType.smt_Success, parameters);
        }

        public static void StatusbarSuccess(string message, BoMessageTime time, params object[] parameters)
        {
            Statusbar(message, BoStatusBarMessageType.smt_Success, time, parameters);
        }
    }
}
