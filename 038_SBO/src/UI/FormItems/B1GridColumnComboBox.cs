/*
 * Wraps an SAP Business One UI combo box grid column, and almost every member forwards directly to
 * that column, so this class keeps no state of its own. Reads and writes take effect on the live
 * column at once. The class adds a few conveniences on top: setting several attributes at once,
 * and loading valid values from a dictionary. When loading, descriptions longer than 50 characters
 * are cut, and a cut that leaves a dangling '&' sequence at the end is trimmed back.
 */
#region USING_DIRECTIVES

using System.Collections.Generic;

#endregion

namespace SBO.UI.FormItems {
    public class B1GridColumnComboBox {
        /// <summary>
        /// The wrapped column. Every property and method reads or writes through it, so there is no
        /// caching here.
        /// </summary>
        private readonly SAPbouiCOM.ComboBoxColumn _innerColumn;
        public B1GridColumnComboBox(SAPbouiCOM.ComboBoxColumn innerColumn) {
            _innerColumn = innerColumn;
        }

        public int FontSize {
            get { return _innerColumn.FontSize; }
            set { _innerColumn.FontSize = value; }
        }

        public string UniqueID {
            get { return _innerColumn.UniqueID; }
        }

        public int Width {
            get { return _innerColumn.Width; }
            set { _innerColumn.Width = value; }
        }

        public int BackColor {
            get { return _innerColumn.BackColor; }
            set { _innerColumn.BackColor = value; }
        }

        public int ForeColor {
            get { return _innerColumn.ForeColor; }
            set { _innerColumn.ForeColor = value; }
        }

        public string Description {
            get { return _innerColumn.Description; }
            set { _innerColumn.Description = value; }
        }

        public bool Visible {
            get { return _innerColumn.Visible; }
            set { _innerColumn.Visible = value; }
        }

        public bool Editable {
            get { return _innerColumn.Editable; }
            set { _innerColumn.Editable = value; }
        }

        public bool RightJustified {
            get { return _innerColumn.RightJustified; }
            set { _innerColumn.RightJustified = value; }
        }

        public int TextStyle {
            get { return _innerColumn.TextStyle; }
            set { _innerColumn.TextStyle = value; }
        }

        public void Click(int rowIndex, bool doubleClick, int modifiersMask) {
            _innerColumn.Click(rowIndex, doubleClick, modifiersMask);
        }

        public string Title {
            // The title text lives on the column's TitleObject, so Title is a shortcut for its
            // Caption.
            get { return _innerColumn.TitleObject.Caption; }
            set { _innerColumn.TitleObject.Caption = value; }
        }

        public SAPbouiCOM.ColumnTitle TitleObject {
            get { return _innerColumn.TitleObject; }
        }

        public SAPbouiCOM.BoGridColumnType Type {
            get { return _innerColumn.Type; }
            set { _innerColumn.Type = value; }
        }

        public bool AffectsFormMode {
            get { return _innerColumn.AffectsFormMode; }
            set { _innerColumn.AffectsFormMode = value; }
        }

        public B1ValidValues ValidValues {
            // A new wrapper is built on each get, around the column's current ValidValues
            // collection.
            get { return new B1ValidValues(_innerColumn.ValidValues); }
        }

        public void SetSelectedValue(int rowIndex, B1ValidValue value) {
            // The column takes the underlying SAP valid value object, so it is unwrapped here.
            _innerColumn.SetSelectedValue(rowIndex, value.InnerValidValue);
        }

        public SAPbouiCOM.BoComboDisplayType DisplayType {
            get { return _innerColumn.DisplayType; }
            set { _innerColumn.DisplayType = value; }
        }

        public B1ValidValue GetSelectedValue(int rowIndex) {
            return new B1ValidValue(_innerColumn.GetSelectedValue(rowIndex));
        }

        /// <summary>
        /// Sets Width first and then Title. The overload below also sets Editable before both.
        /// </summary>
        public void SetInfo(int width, string title) {
            Width = width;
            Title = title;
        }
        public void SetInfo(bool editable, int width, string title) {
            Editable = editable;
            Width = width;
            Title = title;
        }

        public void SetValidValues(Dictionary<string, string> validValues) {
            // Keeps any values already on the column and appends the new ones.
            SetValidValues(validValues, false);
        }

        public void SetValidValues(Dictionary<string, string> validValues, bool clearPreviousValidValues) {
            SAPbouiCOM.ValidValues columnValidValues = _innerColumn.ValidValues;
            if(clearPreviousValidValues)
                columnValidValues.Clear();
            // Entries are added in the dictionary's enumeration order, keyed by the dictionary
            // key.
            foreach (KeyValuePair<string, string> validValue in validValues) {
                string innerValue = validValue.Key;
                string innerDescription = validValue.Value;
                // Only descriptions over 50 characters are touched. For example, a 60-character
                // description keeps its first 50 characters and then goes through the trailing '&'
                // check.
                if (innerDescription.Length > 50) {
                    innerDescription = innerDescription.Substring(0, 50);
                    innerDescription = FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(innerDescription);
                }
                columnValidValues.Add(innerValue, innerDescription);
            }
        }

        /// <summary>
        /// This will fix the description if there is a line that looks
        /// something like this:
        ///  &x2                         ADR
        /// 
        /// As you can see the '&' is the last char on the line which will
        /// result in the exception. This method trims off that little rascal...
        /// </summary>
        /// <param name="description"></param>
        /// <returns></returns>
        private static string FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(string description) {
            // Example: "Size &x2" has its last '&' at index 5 and no ';' (LastIndexOf gives -1,
            // which is less than 5), so it becomes "Size ". "A &amp;" has its ';' after the '&'
            // and is returned unchanged.
            var currentAmpersandIndex = description.LastIndexOf("&");
            if (currentAmpersandIndex != -1) {
                var currentColonIndex = description.LastIndexOf(";");
                if (currentColonIndex < currentAmpersandIndex) {
                    description = description.Substring(0, currentAmpersandIndex);
                }
            }

            return description;
        }

        /// <summary>
        /// This is the column setting's BoColumnDisplayType. It is separate from DisplayType above,
        /// which is the combo box's BoComboDisplayType.
        /// </summary>
        public SAPbouiCOM.BoColumnDisplayType DisplayType2 {
            get { return _innerColumn.ColumnSetting.DisplayType; }
            set { _innerColumn.ColumnSetting.DisplayType = value; }
        }

        public SAPbouiCOM.BoColumnSumType SumType {
            get { return _innerColumn.ColumnSetting.SumType; }
            set { _innerColumn.ColumnSetting.SumType = value; }
        }

        /// <summary>
        /// The column setting exposes the sum as a string, so no numeric conversion is done here.
        /// </summary>
        public string SumValueAsString {
            get { return _innerColumn.ColumnSetting.SumValue; }
            set { _innerColumn.ColumnSetting.SumValue = value; }
        }

        public SAPbouiCOM.BoExpandType ExpandType {
            get { return _innerColumn.ExpandType; }
            set { _innerColumn.ExpandType = value; }
        }
    }
}
