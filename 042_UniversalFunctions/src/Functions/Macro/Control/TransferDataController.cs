/*
 * Copies a value into a form item or a named store for macro commands. TransferCommand reads from
 * a store, or from text evaluated against the previous form, and writes into the current form.
 * TransferBackCommand does the same in the opposite direction. Form writes go through
 * SetDataController.SetCommand as "target|value" text. Store writes add or update through
 * DataStore.
 */
using SBO.Businesslogic;
using SBO.UI;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.Macro.Scripter.Control;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control {
    public static class TransferDataController {

        public static void TransferCommand(IFunctionActivationArguments activationArguments, string arguments) {
            // The "$" prefix is checked case-sensitively, while STORE and SQL: are checked
            // ignoring case. Anything else, such as "4|38|1", takes the item-to-item format.
            if (!arguments.StartsWith("$") && !arguments.ToUpperInvariant().StartsWith("STORE") && !arguments.ToUpperInvariant().StartsWith("SQL:")) {
                TransferCommandOldStyle(activationArguments, activationArguments.CurrentForm, activationArguments.PreviousForm, arguments);
                return;
            }

            //For backwards compatibility - in case we get no previousform, we just use currentform as both.
            if (activationArguments.PreviousForm == null) { activationArguments.PreviousForm = activationArguments.CurrentForm; }
            // Only two-part "source|target" arguments are handled, and any other count does
            // nothing. For example, "STORE1|$ItemCode" reads STORE1 and writes to the keyword
            // $ItemCode.
            string[] values = arguments.Split('|');

            //STORE1|$itemUid
            if (values.Length == 2) {
                string from;
                var storeName = values[0];
                // If the source names an existing store, its value is used. Otherwise the source
                // text is passed to GetSqlValuesToSet for the previous form and source row, and
                // dynamic keywords in the result are then replaced in raw style.
                if (DataStore.Contains(storeName.ToUpperInvariant())) {
                    from = DataStore.GetValue(storeName.ToUpperInvariant());
                }
                else {
                    from = UniversalFunctionController.GetSqlValuesToSet(activationArguments.PreviousForm, activationArguments.CommonEvent.SourceRow, storeName, activationArguments);
                    from = DynamicItemData.ReplaceDynamicKeywordsWithData(activationArguments.CommonEvent.SourceRow, activationArguments.PreviousForm, from, DynamicItemDataOutputStyle.RawStyle, activationArguments.CommonEvent.FormDataObjectKey);
                }
                // The target is trimmed but the source is not.
                var dataonside = values[1].Trim();
                var dataonsideupper = dataonside.ToUpperInvariant();
                // A target starting with STORE in any case writes to a store. A new name such as
                // "STORE11" is added rather than rejected.
                if (dataonsideupper.StartsWith("STORE")) {
                    if (DataStore.Contains(dataonsideupper)) {
                        DataStore.Update(dataonsideupper, from);
                    }
                    else {
                        DataStore.Add(dataonsideupper, from);
                    }
                }
                else {
                    // The value goes to the current form as "target|value". For example, STORE1
                    // holding "A100" gives "$ItemCode|A100".
                    SetDataController.SetCommand(activationArguments, activationArguments.CurrentForm, dataonside + "|" + from);
                }
            }
        }

        /// <summary>
        /// Mirrors TransferCommand. The source is evaluated against the current form and the target
        /// is written on the previous form. There is no fallback to the item-to-item format here.
        /// </summary>
        public static void TransferBackCommand(IFunctionActivationArguments activationArguments, string arguments) {
            //For backwards compatibility - in case we get no previousform, we just use currentform as both.
            if (activationArguments.PreviousForm == null) { activationArguments.PreviousForm = activationArguments.CurrentForm; }
            string[] values = arguments.Split('|');
            if (values.Length == 2) {
                string from;
                var storeName = values[0];
                if (DataStore.Contains(storeName.ToUpperInvariant())) {
                    from = DataStore.GetValue(storeName.ToUpperInvariant());
                }
                else {
                    from = UniversalFunctionController.GetSqlValuesToSet(activationArguments.CurrentForm, activationArguments.CommonEvent.SourceRow, storeName, activationArguments);
                    from = DynamicItemData.ReplaceDynamicKeywordsWithData(activationArguments.CommonEvent.SourceRow, activationArguments.CurrentForm, from, DynamicItemDataOutputStyle.RawStyle, activationArguments.CommonEvent.FormDataObjectKey);
                }
                var touside = values[1].Trim();
                var tousideupper = touside.ToUpperInvariant();
                if (tousideupper.StartsWith("STORE")) {
                    if (DataStore.Contains(tousideupper)) {
                        DataStore.Update(tousideupper, from);
                    }
                    else {
                        DataStore.Add(tousideupper, from);
                    }
                }
                else {
                    SetDataController.SetCommand(activationArguments, activationArguments.PreviousForm, touside + "|" + from);
                }
            }
        }

        /// <summary>
        /// Handles "sourceItemUid|target" or "sourceItemUid|target|column", with the column
        /// defaulting to "0". For example, "4|38|1" reads item 4 on the parent form and sends
        /// "38|&lt;value&gt;|1" to SetCommand on the current form.
        /// </summary>
        private static void TransferCommandOldStyle(IFunctionActivationArguments activationArguments, B1Form currentForm, B1Form parentForm, string arguments) {
            //For backwards compatibility - in case we get no previousform, we just use currentform as both.
            if (parentForm == null) { parentForm = currentForm; }
            string[] values = arguments.Split('|');

            if (values.Length == 3 || values.Length == 2) {
                var column = "0";
                var sourceItemUid = values[0].Trim();
                var pos = values[1].Trim();

                if (values.Length == 3)
                    column = values[2].Trim();

                var from = parentForm.Items[sourceItemUid].ItemValue;
                SetDataController.SetCommand(activationArguments, activationArguments.CurrentForm, pos + "|" + from + "|" + column);
            }
        }
    }
}
