/*
 * Queues requests to click an item on coming popup forms and uses up one request per form event.
 * HandleCommand parses "item|seconds", resolves the item keyword to an item uid and enqueues it.
 * HandleEvent dequeues in first-in, first-out order and clicks either the stored item or the
 * form's default button. ResetEventCounter empties the queue. The queue is static, so every form
 * event draws from the same pending list.
 */
using System.Collections.Generic;
using SBO.Businesslogic;
using SBO.UI;
using UniversalFunctions.Functions.Macro.Model;
using UniversalFunctions.LRF;

namespace UniversalFunctions.Functions.Macro.Control {
    public static class AutoPressNextPopupController {

        private static readonly Queue<AutoPressNextPopupInstance> Queue = new Queue<AutoPressNextPopupInstance>();

        public static void HandleCommand(string arguments) {
            // The wait defaults to "5". For example, "1|10" gives item "1" and wait "10", and "1"
            // alone keeps the 5. Three or more parts leave the item empty and the wait at 5.
            string secondsToWait = "5";
            string itemToPress = string.Empty;
            var splitArguments = arguments.Trim().Split('|');

            switch (splitArguments.Length) {
                case 1:
                    itemToPress = splitArguments[0];
                    break;
                case 2:
                    itemToPress = splitArguments[0];
                    secondsToWait = splitArguments[1];
                    break;
            }

            string itemUid;
            string formUid;
            string tableName;
            string type;
            string columnName;
            DynamicItemData.GetItemColumnAndTypeByKeyword(itemToPress, out type, out itemUid, out formUid, out tableName, out columnName);

            // A non-numeric wait makes Convert.ToInt32 throw, and then nothing is enqueued.
            var seconds = System.Convert.ToInt32(secondsToWait);

            Queue.Enqueue(new AutoPressNextPopupInstance(seconds, itemUid));
        }

        public static void HandleEvent(B1Form eventForm) {
            if (Queue.Count > 0) {
                var autoPressNextPopupInstance = Queue.Dequeue();
                // An entry that reports IsTimedOut is dropped, and the call recurses so the next
                // queued entry is tried against the same form.
                if (!autoPressNextPopupInstance.IsTimedOut) {
                    var itemUid = autoPressNextPopupInstance.ItemUidToPress;
                    // With no item configured, the form's default button is pressed instead.
                    if (string.IsNullOrEmpty(itemUid)) {
                        itemUid = eventForm.DefButton;
                    }
                    // The entry has already been dequeued at this point, so after this warning the
                    // request is gone.
                    if (string.IsNullOrEmpty(itemUid)) {
                        Notification.StatusbarWarning(Translation.CouldNotAutopressThisPopupSinceTheItemToPressWasNotDefinedAndThereIsNoDefaultItemPleaseProvideTheConfigurationWithTheItemUidYouWishToPress);
                        return;
                    }

                    eventForm.Items[itemUid].Click();
                }
                else {
                    HandleEvent(eventForm);
                }
            }
        }

        public static void ResetEventCounter() {
            Queue.Clear();
        }
    }
}
