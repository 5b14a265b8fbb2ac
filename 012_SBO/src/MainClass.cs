/*
 * Starts the add-on by building its settings and a module list holding a config module and a
 * shared module, then passing both to Addon.Start; any startup exception is reported and the
 * process ends.
 */
using System;
using SBO.QuariFen;
using System.Windows.Forms;

namespace SBO
{
        /// <summary>
        /// Entry of the Add-On
        /// </summary>
        public static class MainClass
        {
            private const string ADDON_NAME = "TORLAVIK";
            private const string ADDON_TITLE = "B1 Usability Package";
            private const bool HandlesFlickering = true;
            private const bool MaximizeAfterCreation = true;

            private static AddonModules modules;

            [STAThread]
            static void Main()
            {
                InitializeAddon();
            }

            private static void InitializeAddon()
            {
                try
                {
                    AddonData addonData = new AddonData(ADDON_NAME, ADDON_TITLE, HandlesFlickering, MaximizeAfterCreation);

                    modules = new AddonModules();
                    modules.Add(new Config.Module(addonData));
                    modules.Add(new Shared.Module(addonData));

                    Addon.Start(addonData, modules);
                }
                catch (Exception ex)
                {
                    ShowError(ex);
                }
            }

            private static void ShowError(Exception ex)
            {
                try
                {
                    // If the add-on's own error reporting throws, the fallback shows only the
                    // exception message in a plain Windows Forms message box.
                    Addon.ShowError(ex, SBO.QuariFen.Model.ErrorSource.Startup, SBO.Feedback.Control.SendErrorCategory.Unknown);
                }
                catch
                {
                    MessageBox.Show(ex.Message);
                }

                // The process exits with code 0 whether the report or the fallback ran, so a
                // failed startup ends the process.
                Environment.Exit(0);
            }
        }
}
