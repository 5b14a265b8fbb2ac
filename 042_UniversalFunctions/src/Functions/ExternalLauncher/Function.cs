namespace UniversalFunctions.Functions.ExternalLauncher
{
    using System;
    using System.Diagnostics;

    using UniversalFunctions.Control;
    using UniversalFunctions.Model;

    using SBO.Businesslogic;
    using SBO.UI;

    /// <summary>
    /// Starts the configured program or file with its arguments, working directory and window
    /// style. File, arguments and directory may hold dynamic keywords ($[...]) of the triggering
    /// form, or be a "SQL:" query whose first value is used.
    /// </summary>
    public class Function : IFunction
    {
        public void ActivateFunction(IFunctionActivationArguments activationsArguments)
        {
            Configuration configuration = ConfigurationController.GetConfiguration(activationsArguments.Code);
            if (configuration == null || configuration.ExternalLauncher == null)
            {
                Notification.MessageBox(LRF.Translation.TheWantedUniversalFunctionCode + " '" + activationsArguments.Code + "' " + LRF.Translation.WasNotFound);
                return;
            }

            ConfigurationExternalLauncher externalLauncher = configuration.ExternalLauncher.Clone();
            var startInfo = new ProcessStartInfo(ResolveValue(activationsArguments, externalLauncher.File))
            {
                Arguments = ResolveValue(activationsArguments, externalLauncher.Arguments),
                WorkingDirectory = ResolveValue(activationsArguments, externalLauncher.WorkDir),
                WindowStyle = GetWindowStyle(externalLauncher.Style)
            };

            bool timeout;
            SBO.Businesslogic.ExternalLauncher.Run(startInfo, false, 30000, out timeout);
        }

        /// <summary>
        /// Without a form, the value is used as written.
        /// </summary>
        private static string ResolveValue(IFunctionActivationArguments activationsArguments, string value)
        {
            value = Module.ReplaceSpecialKeywords(value ?? string.Empty, false);
            if (activationsArguments.CurrentForm == null || activationsArguments.CommonEvent == null)
            {
                return value;
            }

            value = UniversalFunctionController.GetSqlValuesToSet(activationsArguments.CurrentForm, activationsArguments.CommonEvent.TargetRow, value, activationsArguments);
            return DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.TargetRow, activationsArguments.CurrentForm, value, DynamicItemDataOutputStyle.RawStyle, activationsArguments.CommonEvent.FormDataObjectKey);
        }

        /// <summary>
        /// The styles stored in U_BOY_STY: NOR, MIN, MAX and HID; anything else starts normal.
        /// </summary>
        private static ProcessWindowStyle GetWindowStyle(string style)
        {
            switch (style)
            {
                case "MIN":
                    return ProcessWindowStyle.Minimized;
                case "MAX":
                    return ProcessWindowStyle.Maximized;
                case "HID":
                    return ProcessWindowStyle.Hidden;
                default:
                    return ProcessWindowStyle.Normal;
            }
        }
    }
}
