/*
 * Writes values into a form's combo boxes, edit texts and check boxes, found either by item uid or
 * by a wrapped item object. Each uid overload looks the item up and passes it to the matching
 * object overload. Before writing, every setter switches the form's PaneLevel to the item's
 * FromPane. The value and sentinel overloads return without switching panes or writing when the
 * value equals the sentinel.
 */
using System.Globalization;
using SBO.UI;
using SBO.UI.FormItems;

namespace DefaultData.Control
{
    public class FormItemSetter
    {
        private readonly B1Form _eventForm;
        public FormItemSetter(B1Form eventForm)
        {
            _eventForm = eventForm;
        }

        /// <summary>
        /// With the default null sentinel only a null value is skipped, so an empty string is still
        /// selected.
        /// </summary>
        public void SetComboBoxValue(string uid, string value, string noActionIfThisValue = null)
        {
            SetComboBoxValue(_eventForm.ComboBoxes[uid], value, noActionIfThisValue);
        }

        public void SetComboBoxValue(B1ComboBox combobox, string value, string noActionIfThisValue = null)
        {
            // The string == compares contents, so a value "" with the sentinel "" returns before
            // the pane changes.
            if (value == noActionIfThisValue) return;
            _eventForm.PaneLevel = combobox.FromPane;
            combobox.SelectByValue(value);
        }

        public void SetComboBoxValue(string uid, int value, int noActionIfThisValue)
        {
            SetComboBoxValue(_eventForm.ComboBoxes[uid], value, noActionIfThisValue);
        }

        private void SetComboBoxValue(B1ComboBox combobox, int value, int noActionIfThisValue)
        {
            if (value == noActionIfThisValue) return;
            _eventForm.PaneLevel = combobox.FromPane;
            // Invariant culture turns 12 into "12" whatever the current culture is.
            combobox.SelectByValue(value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetEditTextValue(string uid, string value, string noActionIfThisValue)
        {
            SetEditTextValue(_eventForm.EditTexts[uid], value, noActionIfThisValue);
        }

        public void SetEditTextValue(B1EditText editText, string value, string noActionIfThisValue)
        {
            if (value == noActionIfThisValue) return;
            _eventForm.PaneLevel = editText.FromPane;
            editText.ValueAsString = value;
        }

        public void SetEditTextValue(string uid, double value, double noActionIfThisValue)
        {
            SetEditTextValue(_eventForm.EditTexts[uid], value, noActionIfThisValue);
        }

        private void SetEditTextValue(B1EditText editText, double value, double noActionIfThisValue)
        {
            // Exact double equality: a configured 0.0 with sentinel 0 is skipped, while 0.0001 is
            // written.
            if (value == noActionIfThisValue) return;
            _eventForm.PaneLevel = editText.FromPane;
            editText.ValueAsDouble = value;
        }

        /// <summary>
        /// Check boxes have no sentinel, so the configured value is always written.
        /// </summary>
        public void SetCheckBoxValue(string uid, bool value)
        {
            var checkBox = _eventForm.CheckBoxes[uid];
            _eventForm.PaneLevel = checkBox.FromPane;
            checkBox.Checked = value;
        }
    }
}
