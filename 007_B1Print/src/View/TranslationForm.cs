using B1Print.Control;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1Print.View {

    /// <summary>
    /// Hooks the system translation form so that cached action settings are refreshed after their
    /// texts are edited.
    /// </summary>
    public class TranslationForm : ModuleFormAdapter {
        
        public const string FormType = "60422";

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="addonData">Données de la gestion de version (ne pas toucher)</param>                                                                                          
        public TranslationForm(AddonData addonData)
            : base(addonData) {
        }
        
        /// <summary>
        /// Evénement formulaire (classe qui hérite de ModuleFormAdapter)
        /// </summary>
        /// <param name="pVal">données de l'événement</param>
        /// <param name="eventForm">formulaire</param>                                                             
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm) {
            // Routine d'origine
            base.EventItem(pVal, eventForm);

            // Traductions des actions 
            if (pVal.FormTypeEx == FormType && pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE) && eventForm.Items["4"].ItemValue == "@BOY_85_ACTION") {
                // Runs only when OK is pressed in update mode on translations for the
                // @BOY_85_ACTION table. Edits to texts of other tables leave the cache as it is.
                ReportConfigurationController.RefreshCachedConfigurations();
            }
            
        }
       
    }

}
