/*
 * Opens the data launcher for the record shown on a form, but only in OK or view mode. The record
 * key is read from a fixed edit text for each of the supported form types.
 */
using FunctionButtons.LRF;
using SBO.UI;

namespace FunctionButtons.View.FunctionExecution
{
    public static class DataLauncher
    {
        public static void Execute(
            B1Form eventForm)
        {
            if (eventForm.Mode == SAPbouiCOM.BoFormMode.fm_OK_MODE ||
                eventForm.Mode == SAPbouiCOM.BoFormMode.fm_VIEW_MODE)
            {
                var key = string.Empty;
                // Get primary key
                switch (eventForm.TypeEx)
                {
                    // Each supported form type names the edit text whose datasource value is the
                    // record key. Any other type gets an error and returns.
                    case "134":
                        key = eventForm.EditTexts["5"].GetDataSourceValueAsString();
                        break;
                    case "150":
                        key = eventForm.EditTexts["5"].GetDataSourceValueAsString();
                        break;
                    case "60100":
                        key = eventForm.EditTexts["33"].GetDataSourceValueAsString();
                        break;
                    case "651":
                        key = eventForm.EditTexts["5"].GetDataSourceValueAsString();
                        break;

                    default:
                        Notification.StatusbarError(Translation.NotSupportedForTheSelectedDataType);
                        return;
                }

                // If the key is empty, the method does nothing and shows no message.
                if (key != string.Empty)
                {
                    DataLauncherForm.OpenForm(
                        eventForm,
                        key);
                }
            }
            else
            {
                Notification.StatusbarError(
                    Translation.TheFormNeedsToBeInOkModeInOrderForDatalauncherToBeActivated);
            }
        }
    }
}
