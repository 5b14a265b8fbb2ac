/*
 * Describes when a rule fires: form types, event type, item, column, row, menu, form mode, key
 * press, and five three-state flags about the event. CreateEmptyInstance sets up an item-press
 * trigger with BeforeAction True, the other flags Ignore, mode All and no modifier.
 */
using SAPbouiCOM;
namespace ValidationSystem.Model
{
    public class ValidationConfigTrigger
    {
        /// <summary>
        /// Parameter order differs from property order: menuUid comes before formMode, bubbleEvent
        /// follows innerEvent, and the key-press pair is last. Callers that pass arguments by
        /// position must follow this list.
        /// </summary>
        public ValidationConfigTrigger(string formType, string itemUid, string columnUid, int rowIndex, string menuUid, ValidationFormMode formMode, BoEventTypes eventType, Validation3State beforeAction, Validation3State actionSuccess, Validation3State itemChanged, Validation3State innerEvent, Validation3State bubbleEvent, int charPressed, BoModifiersEnum charPressedModifiers)
        {
            FormType = formType;
            EventType = eventType;
            BeforeAction = beforeAction;
            ActionSuccess = actionSuccess;
            ItemChanged = itemChanged;
            InnerEvent = innerEvent;
            ItemUid = itemUid;
            ColumnUid = columnUid;
            BubbleEvent = bubbleEvent;
            RowIndex = rowIndex;
            FormMode = formMode;
            CharPressed = charPressed;
            CharPressedModifiers = charPressedModifiers;
            MenuUid = menuUid;
        }

        /// <summary>
        /// A semicolon-separated list of form types. ValidationConfigCollection trims each entry
        /// and treats a whole value of exactly "-1" as matching any form.
        /// </summary>
        public string FormType { get; set; }
        public BoEventTypes EventType { get; set; }
        public Validation3State BeforeAction { get; set; }
        public Validation3State ActionSuccess { get; set; }
        public Validation3State BubbleEvent { get; set; }
        public Validation3State ItemChanged { get; set; }
        public Validation3State InnerEvent { get; set; }
        public string ItemUid { get; set; }
        public string ColumnUid { get; set; }
        public int RowIndex { get; set; }
        public ValidationFormMode FormMode { get; set; }
        public int CharPressed { get; set; }
        public BoModifiersEnum CharPressedModifiers { get; set; }
        public string MenuUid { get; set; }

        public static ValidationConfigTrigger CreateEmptyInstance()
        {
            return new ValidationConfigTrigger(string.Empty, string.Empty, string.Empty, 0, string.Empty, ValidationFormMode.All, BoEventTypes.et_ITEM_PRESSED, Validation3State.True, Validation3State.Ignore, Validation3State.Ignore, Validation3State.Ignore, Validation3State.Ignore, 0, BoModifiersEnum.mt_None);
        }
    }
}
