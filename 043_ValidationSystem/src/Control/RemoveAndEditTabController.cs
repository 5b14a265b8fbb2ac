/*
 * Handles the right-click actions for tabs made on the fly: it decides whether the menu applies,
 * removes a tab together with its records, and opens a tab for editing. Each method derives a
 * universal function code from an item UID by taking the first six characters and turning
 * underscores into hyphens. For example, "UF_001abc" becomes "UF-001".
 */
using System.Linq;
using SBO.UI.FormItems;
using UniversalFunctions.View;
using ValidationSystem.LRF;
using ValidationSystem.Model;
using UniversalFunctions.Control;
using SBO.UI;

namespace ValidationSystem.Control
{
    public static class RemoveAndEditTabController
    {
        /// <summary>
        /// Returns true only when the derived universal function exists and some configuration's
        /// trigger item equals the full code. The caller must pass at least six characters, or
        /// Substring throws.
        /// </summary>
        private static bool ValidTab(string code)
        {
            var udfToCheck = code.Substring(0, 6);
            udfToCheck = udfToCheck.Replace('_', '-');

            if (!UniversalFunctionController.ExistUniversalFunction(udfToCheck)) return false;
            if (ConfigurationController.GetConfigurations().FirstOrDefault(configuration => configuration.Trigger.ItemUid == code) == null) return false;
            return true;
        }

        public static bool ShouldDisplayRightClick(string formType, B1Item item)
        {
            // The length check runs before ValidTab, and && stops at the first false test, so the
            // Substring in ValidTab never gets a shorter UID.
            if (WindowDataController.IsActiveForForm(formType) && item.UniqueID.Length >= 6 && item.UniqueID.Substring(0, 3) == "UF_" && ValidTab(item.UniqueID)) return true;
            return false;
        }

        public static void RemoveTab(string onTheFlyItem)
        {
            if (Notification.Prompt(Translation.TheTabWillGetDELETEDThisCANNOTBeUNDONEContinueRemovingTheTab))
            {
                var udfToRemove = onTheFlyItem.Substring(0, 6);
                udfToRemove = udfToRemove.Replace('_', '-');

                var udfConfiguration = UniversalFunctionController.GetConfiguration(udfToRemove);
                // Looks up two configurations: the one whose no-condition function is the tab's
                // own function, and the one triggered by the tab item, along with that second
                // configuration's function.
                var contentCreateToRemove = ConfigurationController.GetConfigurations().FirstOrDefault(configuration => configuration.NoCondition.UniversalFunction == udfConfiguration.Code);
                var oldValidation = ConfigurationController.GetConfigurations().FirstOrDefault(configuration => configuration.Trigger.ItemUid == onTheFlyItem);
                var oldValidationUdfConfiguration = UniversalFunctionController.GetConfiguration(oldValidation.NoCondition.UniversalFunction);

                var udoCodesToRemove = new System.Collections.Generic.List<int> { contentCreateToRemove.DocEntry, oldValidation.DocEntry };
                // The UDO documents are removed by DocEntry before the two universal functions are
                // removed by code. Both stores are refreshed only after all the removals.
                UdoController.RemoveUdo(udoCodesToRemove);

                var udfCodesToRemove = new System.Collections.Generic.List<string> { udfConfiguration.Code, oldValidationUdfConfiguration.Code };
                UniversalFunctions.Control.UdoController.RemoveUdo(udfCodesToRemove);

                UniversalFunctions.Control.ConfigurationController.Refresh();
                ConfigurationController.Refresh();

                Notification.StatusbarSuccess(Translation.TabRemoved);
            }
        }

        public static void EditTab(string onTheFlyItem)
        {
            var udfToEdit = onTheFlyItem.Substring(0, 6);
            udfToEdit = udfToEdit.Replace('_', '-');
            ConfigurationForm.OpenForm(udfToEdit);
        }
    }
}
