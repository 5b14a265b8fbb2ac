using SBO.QuariFen;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Toolbox.Control;
using Toolbox.Model;

namespace Toolbox.Functions
{
	/// <summary>
	/// Opens the configured start folder in the main menu and in the form settings form.
	/// </summary>
	public class DefaultFolders : IFunction, IFunctionItemEvent
	{
		#region Public methods
		public static void SetDefaultStartupFolder()
		{
			// Reads the configuration itself because it is static and receives no config argument.
			var config = ConfigurationController.GetConfiguration();

			//Check if user has cockpit enabled
			if (UserInformation.CurrentUser.HasCockpitEnabled)
			{
				// The cockpit and classic menus are different forms with different item IDs, so
				// each has its own handler.
				SetDefaultsForCockpitMenu(config);
			}
			else
			{
				SetDefaultsForClassicMenu(config);
			}
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Sets the default folder or menu for cockpit menu
		/// </summary>
		/// <param name="config">Configuration</param>
		private static void SetDefaultsForCockpitMenu(Config config)
		{
			if (config.Usability.DefaultMainmenuFolder != "C")
			{
				try
				{
				    // Takes the first form of this type. If there is none, the indexing throws and
				    // the empty catch ignores it.
				    var mainForm = (B1Form.GetFormsOfType("1211000000")[0]);

                    if (config.Usability.DefaultMainmenuFolder == "O")
				    {
                        mainForm.Items["1210000002"].Click();
				    }
				    else if (config.Usability.DefaultMainmenuFolder == "R")
				    {
                        mainForm.Items["1210000003"].Click();
				    }
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Sets the default folder or menu for classic menu
		/// </summary>
		/// <param name="config">Configuration</param>
		private static void SetDefaultsForClassicMenu(Config config)
		{
			// "M" leaves the classic menu unchanged, just as "C" does for the cockpit.
			if (config.Usability.DefaultMainmenuFolder != "M")
			{
				try
				{
				    var mainForm = (B1Form.GetFormsOfType("169")[0]);

                    // Check if user wants to "Mine Favoritter"
					if (config.Usability.DefaultMainmenuFolder == "D")
					{
						var folder = mainForm.Folders["4"]; // Defaults to "Mine Favoritter"
						// A folder is focused only when it is visible and enabled, because
						// focusing a hidden or disabled one would fail.
						if (folder.Visible && folder.Enabled)
						{
							folder.Focus();
						}
					}
					else if (config.Usability.DefaultMainmenuFolder == "U")
					{
						var folder = mainForm.Folders["5"];
						if (folder.Visible && folder.Enabled)
						{
							folder.Focus();
						}
					}
				}
				catch
				{
				}
			}
		}

        #endregion


        /// <summary>
        /// Selects the configured folder each time form type 998 loads. The folder IDs differ from
        /// those of the main menu.
        /// </summary>
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
		{
			//Check FormTypeEx
			switch (pVal.FormTypeEx)
			{
				case "998":
					if (pVal.IsFormLoading())
					{
                        try
						{
							// Check if general settings form 
							//  and if user wants to "Mine Favoritter" as default folder
                            switch (config.Usability.DefaultFormSettingsFolder)
                            {
                                case "D":
                                    var folder = eventForm.Folders["6"];
                                    if (folder.Visible && folder.Enabled)
                                    {
                                        folder.Focus();
                                    }
                                    break;
                                case "R":
                                    folder = eventForm.Folders["5"];// Set default to "Senest Anvendte"
                                    if (folder.Visible && folder.Enabled)
                                    {
                                        folder.Focus();
                                    }
                                    break;
                                case "T":  // default is registered folders
                                    folder = eventForm.Folders["4"];
                                    if (folder.Visible && folder.Enabled)
                                    {
                                        folder.Focus();
                                    }
                                    break;
                            }
                        }
                        catch // Don't report error if folder does not exist
						{
						}
					}
					break;
			}
		}

		public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
		{
			// Registered for every configuration, because the switch on the setting decides
			// whether anything happens.
			eventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_LOAD, "998");
		}
	}
}
