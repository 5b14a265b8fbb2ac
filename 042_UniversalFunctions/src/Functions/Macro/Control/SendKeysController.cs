/*
 * Sends keystrokes to the SAP Business One client for a macro step after filling in placeholders.
 * First the trimmed argument text gets SQL-derived values for the current form and target row.
 * Next its dynamic keywords are replaced with raw item data. The result is passed to SendKeys, so
 * this substitution order decides what is typed.
 */
using SBO.Businesslogic;
using SBO.UI;
using UniversalFunctions.Control;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class SendKeysController
    {
        public static void SendKeysCommand(IFunctionActivationArguments activationArguments, string arguments)
        {
            var sendKeys = arguments.Trim();
            sendKeys = UniversalFunctionController.GetSqlValuesToSet(activationArguments.CurrentForm, 
                                                                     activationArguments.CommonEvent.TargetRow,
                                                                     sendKeys, activationArguments);

            sendKeys = DynamicItemData.ReplaceDynamicKeywordsWithData(activationArguments.CommonEvent.TargetRow,
                                                                      activationArguments.CurrentForm,
                                                                      sendKeys,
                                                                      DynamicItemDataOutputStyle.RawStyle, 
                                                                      activationArguments.CommonEvent.FormDataObjectKey);

            Connection.SboApplication.SendKeys(sendKeys);
        }
    }
}
