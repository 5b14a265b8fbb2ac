/*
 * Wraps one SAPbouiCOM matrix column and the B1Matrix that holds it, so callers can read and write
 * cells, valid values, datasource fields and display settings through typed methods. Cell reads
 * and writes go through the matrix's GetCellSpecific or SetCellWithoutValidation, and the column's
 * Type picks which cell control to cast to. Datasource access follows the column's DataBind. A set
 * TableName leads to a DB datasource on the matrix's form, and an empty one leads to a user
 * datasource keyed by Alias. Values cross the UI as strings: dates as yyyyMMdd, plain numbers in
 * invariant culture, and prices with the company's decimal and thousands separators from
 * B1CompanyInfo. Column sums walk the matrix rows from 1 to VisualRowCount and load each line
 * before reading the bound datasource.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using SAPbouiCOM;
using SBO.Businesslogic;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// Keeps no state beyond the two references set at construction, and every property reads or
    /// writes the live column, so no value is cached here.
    /// </summary>
    public class B1Column
    {
        /// <summary>
        /// The wrapped column. Nearly every property delegates straight to it.
        /// </summary>
        private readonly Column _innerColumn;
        /// <summary>
        /// Owning matrix wrapper. It is used for cell access by UniqueID and row, for writing cells
        /// without validation, and for reaching the form's datasources through InnerForm.
        /// </summary>
        private readonly B1Matrix _innerMatrix;

        /// <summary>
        /// Stores both references as given with no null check, so a null column fails only when a
        /// member is first used.
        /// </summary>
        public B1Column(Column innerColumn, B1Matrix innerMatrix)
        {
            _innerColumn = innerColumn;
            _innerMatrix = innerMatrix;
        }

        public Column InnerColumn
        {
            get { return _innerColumn; }
        }

        public B1Matrix InnerMatrix
        {
            get { return _innerMatrix; }
        }

        /// <summary>
        /// Assigns the choose-from-list UID first, then its alias, both on the same column.
        /// </summary>
        public void SetChooseFromList(string uid, string alias)
        {
            _innerColumn.ChooseFromListUID = uid;
            _innerColumn.ChooseFromListAlias = alias;
        }

        public string GetChooseFromListUID()
        {
            return _innerColumn.ChooseFromListUID;
        }

        public string GetChooseFromListAlias()
        {
            return _innerColumn.ChooseFromListAlias;
        }

        /// <summary>
        /// Builds a new B1ValidValues wrapper on every read, around the column's current
        /// ValidValues collection.
        /// </summary>
        public B1ValidValues ValidValues
        {
            get { return new B1ValidValues(_innerColumn.ValidValues); }
        }

        public Boolean Visible
        {
            get { return _innerColumn.Visible; }
            set { _innerColumn.Visible = value; }
        }

        public string UniqueID
        {
            get { return _innerColumn.UniqueID; }
        }

        public bool Editable
        {
            get { return _innerColumn.Editable; }
            set { _innerColumn.Editable = value; }
        }

        public void SetValidValues(Dictionary<string, string> validValues)
        {
            SetValidValues(validValues, false);
        }

        /// <summary>
        /// When clearPreviousValidValues is false, the new entries go after whatever values the
        /// column already holds. Descriptions longer than 50 characters are cut to 50 and then
        /// passed through the trailing-entity trim below.
        /// </summary>
        public void SetValidValues(Dictionary<string, string> validValues, bool clearPreviousValidValues)
        {
            ValidValues currentValidValues = _innerColumn.ValidValues;

            if (clearPreviousValidValues)
                currentValidValues.Clear();

            foreach (KeyValuePair<string, string> validValue in validValues)
            {
                string description = validValue.Value;

                // Only descriptions over 50 characters are shortened. One of exactly 50 is added
                // unchanged.
                if (description.Length > 50)
                {
                    description = description.Substring(0, 50);
                    description = FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(description);
                }

                currentValidValues.Add(validValue.Key, description);
            }
        }

        /// <summary>
        /// Drops a dangling '&amp;' sequence left by truncation: if the last '&amp;' has no ';'
        /// after it, everything from that '&amp;' onward is removed. Example: a 50-character text
        /// ending "...x&amp;am" with '&amp;' at index 47 becomes its first 47 characters. Text with
        /// no '&amp;', or whose last '&amp;' is followed by a ';', is returned unchanged.
        /// </summary>
        private static string FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(string description)
        {
            int lastOpenChar = description.LastIndexOf("&");

            if (lastOpenChar != -1)
            {
                // When the text has no ';' at all, LastIndexOf returns -1. That is below any found
                // '&' index, so the text is cut there as well.
                int lastCloseChar = description.LastIndexOf(";");

                if (lastCloseChar < lastOpenChar)
                    description = description.Substring(0, lastOpenChar);
            }
            return description;
        }

        /// <summary>
        /// Reads and writes the caption on the column's TitleObject, which is the same object the
        /// TitleObject property exposes.
        /// </summary>
        public string Title
        {
            get { return _innerColumn.TitleObject.Caption; }
            set { _innerColumn.TitleObject.Caption = value; }
        }

        /// <summary>
        /// Moves focus by clicking the cell, so any click handling on the form runs.
        /// FocusWithoutInteraction sets focus without that click.
        /// </summary>
        public void Focus(int rowIndex)
        {
            InnerColumn.Cells.Item(rowIndex).Click();
        }

        /// <summary>
        /// Reads through the column's own Cells collection, whereas the GetValueAsXXX methods use
        /// InnerMatrix.GetCellSpecific. Edit, extended-edit and linked-button cells return their
        /// text, and picture cells return their Picture string. Check boxes return ValOn or ValOff
        /// according to their state, and any other type throws.
        /// </summary>
        [Obsolete("Use GetValueAsXXX (Faster and more correct)")]
        public string GetValue(int rowIndex)
        {
            switch (_innerColumn.Type)
            {
                case BoFormItemTypes.it_EDIT:
                    return ((EditText)_innerColumn.Cells.Item(rowIndex).Specific).Value;
                case BoFormItemTypes.it_EXTEDIT:
                    return ((EditText)_innerColumn.Cells.Item(rowIndex).Specific).Value;
                case BoFormItemTypes.it_LINKED_BUTTON:
                    return ((EditText)_innerColumn.Cells.Item(rowIndex).Specific).Value;
                case BoFormItemTypes.it_PICTURE:
                    return ((PictureBox)_innerColumn.Cells.Item(rowIndex).Specific).Picture;
                case BoFormItemTypes.it_COMBO_BOX:
                    // Any exception while reading the combo box's selection is swallowed and
                    // reported as an empty string.
                    try
                    {
                        return ((ComboBox)_innerColumn.Cells.Item(rowIndex).Specific).Selected.Value;
                    }
                    catch { return string.Empty; }
                case BoFormItemTypes.it_CHECK_BOX:
                    CheckBox cb = (CheckBox)_innerColumn.Cells.Item(rowIndex).Specific;
                    if (!cb.Checked)
                        return cb.ValOff;
                    else
                        return cb.ValOn;

                default:
                    throw new Exception("The Item you get/set can't return/receive a string value");
            }
        }

        /// <summary>
        /// Set a value in a given row in a given column.
        /// </summary>
        /// <param name="rowIndex">The index of the row.</param>
        /// <param name="value">The value you wish to set.</param>
        public void SetValue(int rowIndex, string value)
        {
            // Only a COMException is rewrapped, with the matrix ID, column ID, row and value added
            // to its message. The plain Exception from the default case passes out unchanged.
            try
            {
                switch (_innerColumn.Type)
                {
                    case BoFormItemTypes.it_EDIT:
                    case BoFormItemTypes.it_LINKED_BUTTON:
                    case BoFormItemTypes.it_EXTEDIT:
                        ((EditText)InnerMatrix.GetCellSpecific(UniqueID, rowIndex)).Value = value;
                        break;
                    case BoFormItemTypes.it_PICTURE:
                        ((PictureBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex)).Picture = value;
                        break;
                    // The combo box is searched by value, not by description, so value must equal
                    // the value part of one of the column's valid values, such as a key passed to
                    // SetValidValues.
                    case BoFormItemTypes.it_COMBO_BOX:
                        ((ComboBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex)).Select(value, BoSearchKey.psk_ByValue);
                        break;
                    // Checks the box only when value equals ValOn exactly. Any other text,
                    // including ValOff or an empty string, leaves it unchecked.
                    case BoFormItemTypes.it_CHECK_BOX:
                        CheckBox c = (CheckBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                        c.Checked = value == c.ValOn;
                        break;
                    default:
                        throw new Exception("The Item you get/set can't return/receive a string value");
                }
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                throw new System.Runtime.InteropServices.COMException(
                    string.Format("Error setting Matrix '{0}' - Column '{1}' - Row '{2}' with value '{3}' [Check that it is visible and active] ({4})",
                        InnerMatrix.UniqueID, UniqueID, rowIndex, value, e.Message));
            }
        }

        /// <summary>
        /// Formats a price with the company's separators and writes it through the string SetValue,
        /// so the same COM error wrapping applies. Columns other than edit columns are rejected
        /// before any formatting.
        /// </summary>
        public void SetValue(int rowIndex, B1Price value)
        {
            if (_innerColumn.Type != BoFormItemTypes.it_EDIT)
                throw new ApplicationException("Column is not of type EditText.");

            string strValue = string.Empty;

            // A null price skips formatting and leaves strValue empty, so the cell is written as
            // empty text.
            if (value != null)
            {
                B1CompanyInfo companyInfo = B1CompanyInfo.GetCompanyInfo();

                NumberFormatInfo numberFormat = new NumberFormatInfo
                {
                    NumberDecimalSeparator = companyInfo.DecimalAndSeparators.DecimalSeperator,
                    NumberGroupSeparator = companyInfo.DecimalAndSeparators.ThousandsSeparator
                };

                // With a currency, the result is the currency's string form and the number joined
                // by a space; without one, it is the number alone. Example: price 12.5 with "," as
                // decimal separator and currency on the right gives "12,5", a space, then the
                // currency.
                if (value.Currency != null)
                {
                    string prefixFormat =
                        companyInfo.DecimalAndSeparators.DisplayCurrencyOnTheRight
                            ? "{1} {0}"
                            : "{0} {1}";
                    strValue = string.Format(prefixFormat, value.Currency, value.Price.ToString(numberFormat));
                }
                else
                {
                    strValue = value.Price.ToString(numberFormat);
                }
            }

            // Because only it_EDIT gets past the check above, the string overload always takes its
            // EditText branch here.
            SetValue(rowIndex, strValue);
        }

        /// <summary>
        /// Writes the date as eight digits, year then two-digit month and day, whatever the current
        /// culture. GetValueAsDateTime parses the same pattern back.
        /// </summary>
        public void SetValue(int rowIndex, DateTime value)
        {
            SetValue(rowIndex, value.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Invariant culture always uses '.' as the decimal separator, so 1234.5 is written as
        /// "1234.5" regardless of company or thread settings.
        /// </summary>
        public void SetValue(int rowIndex, double value)
        {
            SetValue(rowIndex, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Plain invariant digits, with a leading '-' for negatives: -42 becomes "-42".
        /// </summary>
        public void SetValue(int rowIndex, int value)
        {
            SetValue(rowIndex, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Skips the cell control and writes the text straight through the inner matrix's
        /// SetCellWithoutValidation, passing the row first and the column ID second. No column-type
        /// check or COM error wrapping happens on this path.
        /// </summary>
        public void SetValueWithoutValidation(int rowIndex, string value)
        {
            InnerMatrix.InnerMatrix.SetCellWithoutValidation(rowIndex, UniqueID, value);
        }

        /// <summary>
        /// Formats the same way as the validating price overload. Here value must not be null,
        /// because Currency is read without a check.
        /// </summary>
        public void SetValueWithoutValidation(int rowIndex, B1Price value)
        {
            string strValue = string.Empty;

            B1CompanyInfo companyInfo = B1CompanyInfo.GetCompanyInfo();

            NumberFormatInfo numberFormat = new NumberFormatInfo
            {
                NumberDecimalSeparator = companyInfo.DecimalAndSeparators.DecimalSeperator,
                NumberGroupSeparator = companyInfo.DecimalAndSeparators.ThousandsSeparator
            };

            if (value.Currency != null)
            {
                string prefixFormat =
                    companyInfo.DecimalAndSeparators.DisplayCurrencyOnTheRight
                        ? "{1} {0}"
                        : "{0} {1}";
                strValue = string.Format(prefixFormat, value.Currency,
                    value.Price.ToString(numberFormat));
            }
            else
            {
                strValue = value.Price.ToString(numberFormat);
            }
            // The EditText check comes after formatting, so the company-info lookup still runs for
            // a column that is then rejected.
            if (_innerColumn.Type != BoFormItemTypes.it_EDIT)
                throw new ApplicationException("Column is not of type EditText.");
            InnerMatrix.InnerMatrix.SetCellWithoutValidation(rowIndex, UniqueID, strValue);
        }

        /// <summary>
        /// Uses the same yyyyMMdd pattern as SetValue(DateTime), so both paths produce identical
        /// text for a given date.
        /// </summary>
        public void SetValueWithoutValidation(int rowIndex, DateTime value)
        {
            InnerMatrix.InnerMatrix.SetCellWithoutValidation(rowIndex, UniqueID, value.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Invariant text, as in SetValue(double), so the decimal separator is always '.'.
        /// </summary>
        public void SetValueWithoutValidation(int rowIndex, double value)
        {
            InnerMatrix.InnerMatrix.SetCellWithoutValidation(rowIndex, UniqueID, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetValueWithoutValidation(int rowIndex, int value)
        {
            InnerMatrix.InnerMatrix.SetCellWithoutValidation(rowIndex, UniqueID, value.ToString(CultureInfo.InvariantCulture));
        }

        public Boolean RightJustified
        {
            get { return _innerColumn.RightJustified; }
            set { _innerColumn.RightJustified = value; }
        }

        public int FontSize
        {
            get { return _innerColumn.FontSize; }
            set { _innerColumn.FontSize = value; }
        }

        /// <summary>
        /// Reads and writes through ColumnSetting, as SumType and SumValueAsString also do.
        /// </summary>
        public BoColumnDisplayType DisplayType
        {
            get { return InnerColumn.ColumnSetting.DisplayType; }
            set { InnerColumn.ColumnSetting.DisplayType = value; }
        }

        public BoColumnSumType SumType
        {
            get
            {
                return InnerColumn.ColumnSetting.SumType;
            }
            set
            {
                InnerColumn.ColumnSetting.SumType = value;
            }
        }

        /// <summary>
        /// Exposes ColumnSetting.SumValue as raw text. GetSumAsDouble and GetSumAsInteger compute
        /// their sums from the datasource instead of reading this value.
        /// </summary>
        public string SumValueAsString
        {
            get { return InnerColumn.ColumnSetting.SumValue; }
            set { InnerColumn.ColumnSetting.SumValue = value; }
        }

        public BoExpandType ExpandType
        {
            get { return InnerColumn.ExpandType; }
            set { InnerColumn.ExpandType = value; }
        }

        public string ValOff
        {
            get { return _innerColumn.ValOff; }
            set { _innerColumn.ValOff = value; }
        }

        public int Width
        {
            get { return _innerColumn.Width; }
            set { _innerColumn.Width = value; }
        }

        /// <summary>
        /// Raw OLE color integer. BackColorEx converts it to and from System.Drawing.Color.
        /// </summary>
        public int BackColor
        {
            get { return _innerColumn.BackColor; }
            set { _innerColumn.BackColor = value; }
        }

        /// <summary>
        /// Gets or sets the back color as a System.Drawing.Color.
        /// </summary>
        public Color BackColorEx
        {
            // OLE colors keep red in the low byte and blue in the high byte, so Color.Red converts
            // to 255 and Color.Blue to 16711680.
            get { return ColorTranslator.FromOle(_innerColumn.BackColor); }
            set { _innerColumn.BackColor = ColorTranslator.ToOle(value); }
        }

        /// <summary>
        /// Same raw OLE encoding as BackColor.
        /// </summary>
        public int ForeColor
        {
            get { return _innerColumn.ForeColor; }
            set { _innerColumn.ForeColor = value; }
        }

        /// <summary>
        /// Gets or sets the fore color as a System.Drawing.Color.
        /// </summary>
        public Color ForeColorEx
        {
            // Same conversion as BackColorEx: setting Color.Lime stores 65280.
            get { return ColorTranslator.FromOle(_innerColumn.ForeColor); }
            set { _innerColumn.ForeColor = ColorTranslator.ToOle(value); }
        }

        public string ValOn
        {
            get { return _innerColumn.ValOn; }
            set { _innerColumn.ValOn = value; }
        }

        public string Description
        {
            get { return _innerColumn.Description; }
            set { _innerColumn.Description = value; }
        }

        public int TextStyle
        {
            get { return _innerColumn.TextStyle; }
            set { _innerColumn.TextStyle = value; }
        }

        public Boolean Selected
        {
            get { return _innerColumn.Selected; }
        }

        public DataBind DataBind
        {
            get { return _innerColumn.DataBind; }
        }

        public Boolean DisplayDesc
        {
            get { return _innerColumn.DisplayDesc; }
            set { _innerColumn.DisplayDesc = value; }
        }

        public ColumnTitle TitleObject
        {
            get { return _innerColumn.TitleObject; }
        }

        public BoFormItemTypes Type
        {
            get { return _innerColumn.Type; }
        }

        public object ExtendedObject
        {
            get { return _innerColumn.ExtendedObject; }
        }

        public Boolean AffectsFormMode
        {
            get { return _innerColumn.AffectsFormMode; }
            set { _innerColumn.AffectsFormMode = value; }
        }

        public Cells Cells
        {
            get { return _innerColumn.Cells; }
        }

        /// <summary>
        /// Requires a data-bound column and otherwise throws SetDatasouceValueException carrying
        /// this column. A non-empty DataBind.TableName selects the form's DB datasource of that
        /// name and writes its field Alias. An empty or null TableName means the value goes to the
        /// user datasource keyed by Alias.
        /// </summary>
        public void SetDatasourceValue(string value)
        {
            if (!InnerColumn.DataBind.DataBound)
                throw new SetDatasouceValueException(this);

            string tablename = InnerColumn.DataBind.TableName;
            string alias = InnerColumn.DataBind.Alias;

            // TableName alone decides the target, and an empty string and null are treated alike.
            if (!String.IsNullOrEmpty(tablename))
                InnerMatrix.InnerForm.DBDatasources[tablename].SetValue(alias, value);
            else
                InnerMatrix.InnerForm.UserDatasources[alias].ValueAsString = value;
        }

        /// <summary>
        /// Same routing as the string overload. The user-datasource branch uses the typed
        /// ValueAsBoolean setter.
        /// </summary>
        public void SetDatasourceValue(Boolean value)
        {
            if (!InnerColumn.DataBind.DataBound)
                throw new SetDatasouceValueException(this);

            string tablename = InnerColumn.DataBind.TableName;
            string alias = InnerColumn.DataBind.Alias;

            if (!String.IsNullOrEmpty(tablename))
                InnerMatrix.InnerForm.DBDatasources[tablename].SetValue(alias, value);
            else
                InnerMatrix.InnerForm.UserDatasources[alias].ValueAsBoolean = value;
        }

        /// <summary>
        /// Same routing as the string overload, passing the DateTime itself rather than formatted
        /// text.
        /// </summary>
        public void SetDatasourceValue(DateTime value)
        {
            if (!InnerColumn.DataBind.DataBound)
                throw new SetDatasouceValueException(this);

            string tablename = InnerColumn.DataBind.TableName;
            string alias = InnerColumn.DataBind.Alias;

            if (!String.IsNullOrEmpty(tablename))
                InnerMatrix.InnerForm.DBDatasources[tablename].SetValue(alias, value);
            else
                InnerMatrix.InnerForm.UserDatasources[alias].ValueAsDateTime = value;
        }

        /// <summary>
        /// Same routing, with the user-datasource branch going through ValueAsDouble.
        /// </summary>
        public void SetDatasourceValue(double value)
        {
            if (!InnerColumn.DataBind.DataBound)
                throw new SetDatasouceValueException(this);

            string tablename = InnerColumn.DataBind.TableName;
            string alias = InnerColumn.DataBind.Alias;

            if (!String.IsNullOrEmpty(tablename))
                InnerMatrix.InnerForm.DBDatasources[tablename].SetValue(alias, value);
            else
                InnerMatrix.InnerForm.UserDatasources[alias].ValueAsDouble = value;
        }

        /// <summary>
        /// Same routing, with the user-datasource branch going through ValueAsInteger.
        /// </summary>
        public void SetDatasourceValue(int value)
        {
            if (!InnerColumn.DataBind.DataBound)
                throw new SetDatasouceValueException(this);

            string tablename = InnerColumn.DataBind.TableName;
            string alias = InnerColumn.DataBind.Alias;

            if (!String.IsNullOrEmpty(tablename))
                InnerMatrix.InnerForm.DBDatasources[tablename].SetValue(alias, value);
            else
                InnerMatrix.InnerForm.UserDatasources[alias].ValueAsInteger = value;
        }

        /// <summary>
        /// Mirrors SetDatasourceValue: throws GetDatasouceValueException when the column is not
        /// bound. It then reads the user datasource keyed by Alias when TableName is empty, and
        /// otherwise reads field Alias of the DB datasource named TableName.
        /// </summary>
        public string GetDataSourceValueAsString()
        {
            if (!InnerColumn.DataBind.DataBound)
                throw new GetDatasouceValueException(this);

            string tablename = InnerColumn.DataBind.TableName;
            string alias = InnerColumn.DataBind.Alias;

            return String.IsNullOrEmpty(tablename)
                    ? InnerMatrix.InnerForm.UserDatasources[alias].ValueAsString
                    : InnerMatrix.InnerForm.DBDatasources[tablename].GetValueAsString(alias);
        }

        /// <summary>
        /// Same routing as GetDataSourceValueAsString, read through the Boolean accessors.
        /// </summary>
        public Boolean GetDataSourceValueAsBoolean()
        {
            if (!InnerColumn.DataBind.DataBound)
                throw new GetDatasouceValueException(this);

            string tablename = InnerColumn.DataBind.TableName;
            string alias = InnerColumn.DataBind.Alias;

            return String.IsNullOrEmpty(tablename)
                   ? InnerMatrix.InnerForm.UserDatasources[alias].ValueAsBoolean
                   : InnerMatrix.InnerForm.DBDatasources[tablename].GetValueAsBoolean(alias);
        }

        /// <summary>
        /// Same routing, read through the integer accessors.
        /// </summary>
        public int GetDataSourceValueAsInteger()
        {
            if (!InnerColumn.DataBind.DataBound)
                throw new GetDatasouceValueException(this);

            string tablename = InnerColumn.DataBind.TableName;
            string alias = InnerColumn.DataBind.Alias;

            return String.IsNullOrEmpty(tablename)
                   ? InnerMatrix.InnerForm.UserDatasources[alias].ValueAsInteger
                   : InnerMatrix.InnerForm.DBDatasources[tablename].GetValueAsInteger(alias);
        }

        /// <summary>
        /// Same routing, read through the double accessors.
        /// </summary>
        public double GetDataSourceValueAsDouble()
        {
            if (!InnerColumn.DataBind.DataBound)
                throw new GetDatasouceValueException(this);

            string tablename = InnerColumn.DataBind.TableName;
            string alias = InnerColumn.DataBind.Alias;

            return String.IsNullOrEmpty(tablename)
                    ? InnerMatrix.InnerForm.UserDatasources[alias].ValueAsDouble
                    : InnerMatrix.InnerForm.DBDatasources[tablename].GetValueAsDouble(alias);
        }

        /// <summary>
        /// Same routing, read through the DateTime accessors.
        /// </summary>
        public DateTime GetDataSourceValueAsDateTime()
        {
            if (!InnerColumn.DataBind.DataBound)
                throw new GetDatasouceValueException(this);

            string tablename = InnerColumn.DataBind.TableName;
            string alias = InnerColumn.DataBind.Alias;

            return String.IsNullOrEmpty(tablename)
                    ? InnerMatrix.InnerForm.UserDatasources[alias].ValueAsDateTime
                    : InnerMatrix.InnerForm.DBDatasources[tablename].GetValueAsDateTime(alias);
        }

        /// <summary>
        /// Adds the bound field over rows 1 to VisualRowCount, so a matrix with no rows sums to 0.
        /// Every exception reaches the caller as a plain Exception with a prefixed message,
        /// including the unbound-column GetDatasouceValueException thrown inside the try. Callers
        /// therefore cannot catch the specific type.
        /// </summary>
        public double GetSumAsDouble()
        {
            try
            {
                double sum = 0d;
                // Reads the DataBind values once, before the row loop, rather than on each row.
                DataBind innerColumnDataBind = InnerColumn.DataBind;
                bool isDatabound = innerColumnDataBind.DataBound;
                string tableName = innerColumnDataBind.TableName;
                string alias = innerColumnDataBind.Alias;

                if (isDatabound)
                {
                    if (!String.IsNullOrEmpty(tableName))
                    {
                        //DBDataSource is in collection of matrix for bound columns
                        B1DBDatasource B1DBDatasource = InnerMatrix.InnerForm.DBDatasources[tableName];
                        // Rows are 1-based here. Each pass reads the same datasource object, so
                        // the loop depends on GetLineData(i) to bring row i's values into it.
                        // Without that call, every row would add the same value. Example: rows
                        // holding 2.5, 1 and 4 sum to 7.5.
                        for (int i = 1; i <= InnerMatrix.VisualRowCount; i++)
                        {
                            InnerMatrix.GetLineData(i);
                            sum += B1DBDatasource.GetValueAsDouble(alias);
                        }
                    }
                    else
                    {
                        // User-datasource branch: the same per-row GetLineData call comes before
                        // each read.
                        B1UserDatasource B1UserDatasource = InnerMatrix.InnerForm.UserDatasources[alias];
                        for (int i = 1; i <= InnerMatrix.VisualRowCount; i++)
                        {
                            InnerMatrix.GetLineData(i);
                            sum += B1UserDatasource.ValueAsDouble;
                        }
                    }
                }
                else
                    throw new GetDatasouceValueException(this);

                return sum;
            }
            catch (Exception ex)
            {
                throw new Exception("Error getting column sum as double: " + ex.Message);
            }
        }

        /// <summary>
        /// Same walk as GetSumAsDouble, reading each row as an integer. For example, rows holding
        /// 3, 0 and 7 sum to 10.
        /// </summary>
        public int GetSumAsInteger()
        {
            try
            {
                int sum = 0;
                DataBind innerColumnDataBind = InnerColumn.DataBind;
                bool isDatabound = innerColumnDataBind.DataBound;
                string tableName = innerColumnDataBind.TableName;
                string alias = innerColumnDataBind.Alias;

                if (isDatabound)
                {
                    if (!String.IsNullOrEmpty(tableName))
                    {
                        //DBDataSource is in collection of matrix for bound columns
                        B1DBDatasource B1DBDatasource = InnerMatrix.InnerForm.DBDatasources[tableName];
                        for (int i = 1; i <= InnerMatrix.VisualRowCount; i++)
                        {
                            InnerMatrix.GetLineData(i);
                            sum += B1DBDatasource.GetValueAsInteger(alias);
                        }
                    }
                    else
                    {
                        B1UserDatasource B1UserDatasource = InnerMatrix.InnerForm.UserDatasources[alias];
                        for (int i = 1; i <= InnerMatrix.VisualRowCount; i++)
                        {
                            InnerMatrix.GetLineData(i);
                            sum += B1UserDatasource.ValueAsInteger;
                        }
                    }
                }
                else
                    throw new GetDatasouceValueException(this);

                return sum;
            }
            catch (Exception ex)
            {
                throw new Exception("Error getting column sum as integer: " + ex.Message);
            }
        }

        /// <summary>
        /// Removes the entry at index 0 once per original entry, since index 0 always names the
        /// current first entry. The count is read once before the loop because it shrinks with each
        /// removal. With four values, four removals at index 0 empty the collection.
        /// </summary>
        public void ClearValidValues()
        {
            ValidValues validValues = InnerColumn.ValidValues;
            int validValuesCount = validValues.Count;

            for (int i = 0; i < validValuesCount; i++)
                validValues.Remove(0, BoSearchKey.psk_Index);
        }

        /// <summary>
        /// Unlike the obsolete GetValue, this reads cells through InnerMatrix.GetCellSpecific and
        /// returns the combo box's Value directly instead of its selection. Unsupported types throw
        /// ArgumentOutOfRangeException. Check boxes map to ValOn or ValOff, which is what
        /// SetValue(string) expects back.
        /// </summary>
        public string GetValueAsString(int rowIndex)
        {
            switch (Type)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_LINKED_BUTTON:
                case BoFormItemTypes.it_EXTEDIT:
                    EditText edit = (EditText)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                    return edit.Value;
                case BoFormItemTypes.it_COMBO_BOX:
                    ComboBox comboBox = (ComboBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                    return comboBox.Value;
                case BoFormItemTypes.it_PICTURE:
                    PictureBox pictureBox = (PictureBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                    return pictureBox.Picture;
                case BoFormItemTypes.it_CHECK_BOX:
                    CheckBox checkBox = (CheckBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                    return checkBox.Checked ? checkBox.ValOn : checkBox.ValOff;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Text and combo cells count as true only for "Y" in either case, so "y" is true, while
        /// "N", "Yes" and empty text are false. Check boxes use Checked directly and ignore ValOn
        /// and ValOff.
        /// </summary>
        public Boolean GetValueAsBoolean(int rowIndex)
        {
            switch (Type)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_LINKED_BUTTON:
                case BoFormItemTypes.it_EXTEDIT:
                    EditText edit = (EditText)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                    return edit.Value.ToUpperInvariant() == "Y";
                case BoFormItemTypes.it_COMBO_BOX:
                    ComboBox comboBox = (ComboBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                    return comboBox.Value.ToUpperInvariant() == "Y";
                case BoFormItemTypes.it_PICTURE:
                    throw new ArgumentException("A picturebox column can't get its value as an bool");
                case BoFormItemTypes.it_CHECK_BOX:
                    CheckBox checkBox = (CheckBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                    return checkBox.Checked;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// An empty edit cell reads as 0, but combo values are converted without that guard.
        /// Parsing uses invariant culture, so "42" gives 42, while text with a fractional part
        /// throws.
        /// </summary>
        public int GetValueAsInteger(int rowIndex)
        {
            switch (Type)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_LINKED_BUTTON:
                case BoFormItemTypes.it_EXTEDIT:
                    EditText edit = (EditText)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                    string text = edit.Value;
                    return !String.IsNullOrEmpty(text) ? Convert.ToInt32(text, CultureInfo.InvariantCulture) : 0;
                case BoFormItemTypes.it_COMBO_BOX:
                    ComboBox comboBox = (ComboBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                    return Convert.ToInt32(comboBox.Value, CultureInfo.InvariantCulture);
                case BoFormItemTypes.it_PICTURE:
                    throw new ArgumentException("A picturebox column can't get its value as an integer");
                case BoFormItemTypes.it_CHECK_BOX:
                    throw new ArgumentException("A checkbox column can't get its value as an integer");
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// An empty edit cell reads as 0. Other text is parsed with '.' as the decimal separator,
        /// so "3.75" gives 3.75. Combo values are converted without the empty-text guard.
        /// </summary>
        public double GetValueAsDouble(int rowIndex)
        {
            switch (Type)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_LINKED_BUTTON:
                case BoFormItemTypes.it_EXTEDIT:
                    EditText edit = (EditText)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                    string text = edit.Value;
                    return !String.IsNullOrEmpty(text) ? Convert.ToDouble(text, CultureInfo.InvariantCulture) : 0;
                case BoFormItemTypes.it_COMBO_BOX:
                    ComboBox comboBox = (ComboBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                    return Convert.ToDouble(comboBox.Value, CultureInfo.InvariantCulture);
                case BoFormItemTypes.it_PICTURE:
                    throw new ArgumentException("A picturebox column can't get its value as a double");
                case BoFormItemTypes.it_CHECK_BOX:
                    throw new ArgumentException("A checkbox column can't get its value as a double");
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Parses the eight-digit yyyyMMdd text written by SetValue(DateTime). An empty cell
        /// returns DateTime.MinValue, and any other text not in that exact pattern makes ParseExact
        /// throw.
        /// </summary>
        public DateTime GetValueAsDateTime(int rowIndex)
        {
            switch (Type)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_LINKED_BUTTON:
                case BoFormItemTypes.it_EXTEDIT:
                    EditText edit = (EditText) InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                    string text = edit.Value;
                    return (text != string.Empty)
                        ? DateTime.ParseExact(text, "yyyyMMdd", CultureInfo.InvariantCulture)
                        : DateTime.MinValue;
                case BoFormItemTypes.it_COMBO_BOX:
                    throw new ArgumentException("A picturebox column can't get its value as a datetime");
                case BoFormItemTypes.it_PICTURE:
                    throw new ArgumentException("A picturebox column can't get its value as a datetime");
                case BoFormItemTypes.it_CHECK_BOX:
                    throw new ArgumentException("A checkbox column can't get its value as a datetime");
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Reverses the price formatting of SetValue, for edit columns only. An empty cell yields a
        /// price with no currency and 0. Otherwise, the currency that
        /// Currencies.GetCurrencyFromString finds in the text has its CurrencyCode removed.
        /// Parentheses are then dropped, and the rest is trimmed and parsed with the company
        /// separators.
        /// </summary>
        public B1Price GetValueAsB1Price(int rowIndex)
        {
            if (_innerColumn.Type != BoFormItemTypes.it_EDIT)
                throw new ApplicationException("Column is not of type EditText.");

            B1CompanyInfo companyInfo = B1CompanyInfo.GetCompanyInfo();

            NumberFormatInfo numberFormat = new NumberFormatInfo
            {
                NumberDecimalSeparator = companyInfo.DecimalAndSeparators.DecimalSeperator,
                NumberGroupSeparator = companyInfo.DecimalAndSeparators.ThousandsSeparator
            };

            string cellValue = ((EditText)InnerMatrix.GetCellSpecific(UniqueID, rowIndex)).Value;
            // Null and empty text both return the zero price without reaching the currency lookup.
            if (string.IsNullOrEmpty(cellValue))
                return new B1Price(null, 0d);

            B1Currency currency = Currencies.GetCurrencyFromString(cellValue);
            // Example with CurrencyCode "EUR" and "," as decimal separator: "EUR 12,50" loses the
            // code, leaving " 12,50", which trims and parses to 12.5. "(12,50) EUR" also gives
            // 12.5 once the code and parentheses are removed.
            cellValue = cellValue.Replace(currency.CurrencyCode, string.Empty);
            cellValue = cellValue.Replace("(", string.Empty);
            cellValue = cellValue.Replace(")", string.Empty);
            double price;
            // Only a FormatException is turned into an ApplicationException naming the text. Other
            // conversion failures, such as overflow, pass out unchanged.
            try
            {
                  // Uses the company's separators, so with "," as the decimal separator "12,5"
                  // parses to 12.5.
                  price = Convert.ToDouble(cellValue.Trim(), numberFormat);
            }
            catch (FormatException)
            {
                throw new ApplicationException("Error while converting " + cellValue + "to a number");
            }
            return new B1Price(currency, price);
        }

        /// <summary>
        /// Sets focus through the matrix's SetCellFocus, passing the row first and the column ID
        /// second. Unlike Focus, it does not click the cell.
        /// </summary>
        public void FocusWithoutInteraction(int rowIndex)
        {
            InnerMatrix.SetCellFocus(rowIndex, UniqueID);
        }
    }
}
