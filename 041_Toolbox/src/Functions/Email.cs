/*
 * Adds a small button to the right of edit text "60" on the Business Partner Master Data form
 * (type "134") and opens a mailto link for the address it holds, while the business-partner email
 * option is enabled. SetupEventFilter subscribes to that form's load, data-load, press and
 * double-click events only under that option. HandleItemEvent creates the button on load and
 * reacts to presses and double-clicks. HandleFormDataEvent re-enables the button after each
 * successful data load.
 */
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Toolbox.Model;

namespace Toolbox.Functions
{
	public class Email : IFunction, IFunctionItemEvent, IFunctionFormDataEvent
	{
		#region Structs
		/// <summary>
		/// Item UID of the added button; HandleItemEvent and HandleFormDataEvent both look the
		/// button up by this id.
		/// </summary>
		private struct Button
		{
			public const string Email = "BOY_UP_3";
		}
		#endregion

		public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
		{
			switch (pVal.FormTypeEx)
			{
				case "134": //Business Partner Master Data
					if (config.BusinessPartner.UseEmailButton)
					{
						if (pVal.IsFormLoading())
						{
							AddEmailButton(eventForm);
						}
						else if (pVal.IsItemPressed(Button.Email))
						{
							var eMailAdress = eventForm.EditTexts["60"].Value;
							// An empty field gives a status-bar warning instead of launching an
							// empty mailto link.
							if (eMailAdress != string.Empty)
							{
								SBO.Businesslogic.ExternalLauncher.Run("mailto:" + eMailAdress);
							}
							else
							{
								Notification.StatusbarWarning(LRF.Translation.NoEmailEntered);
							}
						}
						// if user double-clicks on email-address column in contact-tab
						else if (pVal.IsDoubleClick("107", EventState.Before) && pVal.ColUID == "8" && (int)pVal.Modifiers == 4096 && pVal.Row != 0)
						{
							// fetch value as string from email adress
							var eMailAdress = eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row);

							//if not empty then start email
							if (eMailAdress != string.Empty)
							{
								SBO.Businesslogic.ExternalLauncher.Run("mailto:" + eMailAdress);
							}
							else
							{
								Notification.StatusbarWarning(LRF.Translation.NoEmailEntered);
							}
						}
					}
					break;
			}
		}

		private static void AddEmailButton(B1Form eventForm)
		{
			try
			{
				var buttonHeight = 14;
				var buttonWidth = 14;

				// adjust the button for fontsize not 10
				var fontSize = SBO.Enviroment.ClientConfiguration.CurrentConfiguration.FontSize;
				if (10 != fontSize)
				{
					// Width and height scale linearly with font size, and Convert.ToInt32 rounds
					// to the nearest integer with ties to even: font size 12 gives scale 1.2, so
					// 14 becomes 16.8 and then 17.
					var scale = System.Convert.ToDouble(fontSize) / System.Convert.ToDouble(10);
					buttonWidth = System.Convert.ToInt32(buttonWidth * scale);
					buttonHeight = System.Convert.ToInt32(buttonHeight * scale);
				}

				//Resize the textbox
				var tx = eventForm.EditTexts["60"];
				// Narrowing the field by the button width first leaves room for the button placed
				// to its right.
				tx.ResizeDynamic(-buttonWidth, 0);

				var bt = eventForm.Buttons.AddToPane(1, Button.Email, "<", buttonWidth, buttonHeight);
				bt.Description = LRF.Translation.WriteEMail;
				bt.PlaceRightTo(tx);
				bt.LinkTo("60");
			}
			catch (System.Exception ex)
			{
				// Any failure while building the button is only logged, so the form still opens
				// without it.
				SBO.Logging.Log.WriteDefaultLogEntry("Could not add flags: " + ex, SBO.Logging.LogEntryType.Error);
			}
		}

		public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
		{
			if (config.BusinessPartner.UseEmailButton)
			{
				eventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_LOAD, "134");
				eventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_DATA_LOAD, "134");
				eventFilter.Add(SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED, "134");
				eventFilter.Add(SAPbouiCOM.BoEventTypes.et_DOUBLE_CLICK, "134");
			}
		}

        public void HandleFormDataEvent(B1FormDataEvent pVal, B1Form eventForm, AddonData addonData, Config config)
	    {
            if (pVal.FormTypeEx == "134" && pVal.IsDataLoad() && pVal.ActionSuccess)
            {
                try
                {
                    eventForm.Buttons[Button.Email].Enabled = true;
                }
                catch
                {
                }
            }
	    }
	}
}
