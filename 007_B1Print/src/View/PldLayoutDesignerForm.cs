/*
 * Intercepts menu 5895 before it runs on any form that has a report configuration, and prompts for
 * which layout designer to open. Choosing the second button lets the menu continue unchanged.
 * Choosing the first opens ReportConfigurationForm for the configuration matching the form type.
 * Any other answer cancels the menu.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using B1Print.Control;
using B1Print.LRF;
using B1Print.Model;
using CrystalDecisions.Shared;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1Print.View
{
    public class PldLayoutDesignerForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_85_PLD";

        public PldLayoutDesignerForm(AddonData addonData)
            : base(addonData)
        {
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            if (pVal.BeforeAction && pVal.MenuUID == "5895" &&
                ReportConfigurationController.HasConfiguration(eventForm.TypeEx))
            {
                var confirmation = Notification.Prompt(Translation.WhichLayoutDesignerWouldYouLikeToOpen, Translation.B1Print, Translation.PLD, SboTranslation.Cancel, MessageBoxButton.First);
                switch (confirmation)
                {
                    case MessageBoxButton.Second:
                        return;

                    case MessageBoxButton.First:
                        var configurationsCollection = ReportConfigurationController.GetConfigurations();
                        // Takes the first configuration whose type's FormType equals this form's
                        // TypeEx; the Value check below skips opening when that entry's Value is
                        // null.
                        var configuration =
                            configurationsCollection.Where(x => x.Value.Type.FormType == eventForm.TypeEx)
                                .FirstOrDefault();

                        if (configuration.Value != null)
                        {
                            ReportConfigurationForm.OpenForm(configuration.Value.DocEntry);
                        }

                        // The menu is cancelled even when no configuration was opened.
                        pVal.BubbleEvent = false;

                        return;
                }

                // Reached for any answer other than First or Second, such as the Cancel button; it
                // stops the menu so nothing opens.
                pVal.BubbleEvent = false;
            }
        }
    }
}
