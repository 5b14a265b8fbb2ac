using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using SBO.Businesslogic;
using SAPbouiCOM;
using DBDataSource = SAPbouiCOM.DBDataSource;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// Klasse zur Datenkapselung der DBDataSource
    /// </summary>
    public class B1DBDatasource
    {
        #region Konstruktuor Member
        
        /// <summary>
        /// All reads and writes go through this one data source, and the wrapper keeps no state of
        /// its own apart from this reference.
        /// </summary>
        private readonly DBDataSource _innerDbds;

        /// <param name="innerDbds">DBDataSource, die durch die Klasse gekapselt werden soll</param>
        public B1DBDatasource(DBDataSource innerDbds)
        {
            _innerDbds = innerDbds;
        }

        public DBDataSource InnerDbds {get { return _innerDbds; }}

        /// <summary>
        /// Offset der ObjectDbDatasource
        /// </summary>
        public int Offset
        {
            // Offset is the current record. Every overload without a recordNumber reads or writes
            // at this position, and GetRecords and FillFromObjects move it.
            get { return _innerDbds.Offset; }
            set { _innerDbds.Offset = value; }
        }

        /// <summary>
        /// Größe (Anzahl der logischen Datensätze) der ObjectDbDatasource;
        /// </summary>
        public int Size
        {
            get { return _innerDbds.Size; }
        }

        /// <summary>
        /// Eintrag an einem bestimmten Index aus der Tabelle löschen. Die Einträge hinter
        /// dem zu löschenden Index werden nach vorn gerückt.
        /// </summary>
        /// <param name="recordNumber">Position'-Index des zu löschenden Eintrags in der Tabelle.</param>
        public void RemoveRecord(int recordNumber)
        {
            _innerDbds.RemoveRecord(recordNumber);
        }

        /// <summary>
        /// Eintrag an der aktuellen Position aus der Tabelle löschen. Die Einträge hinter
        /// dem zu löschenden Index werden nach vorn gerückt.
        /// </summary>
        public void RemoveRecord()
        {
            // Removes the record at the current Offset. The following records move up, so the same
            // Offset now points to the next record.
            _innerDbds.RemoveRecord(_innerDbds.Offset);
        }


        /// <summary>
        /// Löschen aller Einträge der ObjectDbDatasource. Wird kein RecordSet per Query abgesetzt, 
        /// so müssen vor dem Eintrag irgend welcher Daten alle bestehenden Einträge gelöscht werden.
        /// </summary>
        public void Clear()
        {
            _innerDbds.Clear();
        }

        #endregion

        #region  Datensatz-Wert setzen

        #region  string 

        /// <summary>
        /// Setzen eines Eintrages an einer bestimmten Spalten- und Zeilenposition
        /// </summary>
        /// <param name="field">Feldname</param>
        /// <param name="recordNumber">Offset des zu setzenden Datensatzes</param>
        /// <param name="value">zu setzender Wert</param>
        public void SetValue(string field, int recordNumber, string value)
        {
            _innerDbds.SetValue(field, recordNumber, value);
        }

        /// <summary>
        /// Setzen eines Eintrages an einer bestimmten Spalten- und Zeilenposition
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="recordNumber">Offset des zu setzenden Datensatzes</param>
        /// <param name="value">zu setzender Wert</param>
        public void SetValue(int index, int recordNumber, string value)
        {
            _innerDbds.SetValue(index, recordNumber, value);
        }

        #endregion

        #region B1Time
        /// <summary>
        /// Setzen eines Eintrages an einer bestimmten Spalten- und Zeilenposition
        /// </summary>
        /// <param name="field">Feldname</param>
        /// <param name="recordNumber">Offest des zu setzenden Datensatzes</param>
        /// <param name="value">zu setzender Wert</param>
        public void SetValue(string field, int recordNumber, B1Time value)
        {
            // Time is stored as four digits, HHmm, with no separator. For example, hour 9 and
            // minute 5 become "0905" and hour 14 and minute 30 become "1430". Seconds are not
            // written.
            _innerDbds.SetValue(field, recordNumber, string.Format("{0}{1}", value.Hour.ToString().PadLeft(2, '0'), value.Minute.ToString().PadLeft(2, '0')));
        }

        /// <summary>
        /// Setzen eines Eintrages an einer bestimmten Spalten- und Zeilenposition
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="recordNumber">Offset des zu setzenden Datensatzes</param>
        /// <param name="value">zu setzender Wert</param>
        public void SetValue(int index, int recordNumber, B1Time value)
        {
            // Same HHmm format as the field-name overload.
            _innerDbds.SetValue(index, recordNumber, string.Format("{0}{1}", value.Hour.ToString().PadLeft(2, '0'), value.Minute.ToString().PadLeft(2, '0')));
        }

        /// <summary>
        /// Setzen eines Eintrages an einer bestimmten Spalten- und Zeilenposition
        /// (Position des aktuellen/Offset - Record wird verwendet)
        /// </summary>
        /// <param name="field">Feldname</param>
        /// <param name="value">zu setzender Wert</param>
        public void SetValue(string field, B1Time value)
        {
            // Delegates to the record-number overload so the HHmm formatting lives in one place
            // for named fields.
            SetValue(field, _innerDbds.Offset, value);
        }

        /// <summary>
        /// Setzen eines Eintrages an einer bestimmten Spalten- und Zeilenposition
        /// (Position des aktuellen/Offset - Record wird verwendet)
        /// </summary>
        /// <param name="field">Feldname</param>
        /// <param name="value">zu setzender Wert</param>
        public void SetValue(string field, string value)
        {
            _innerDbds.SetValue(field, _innerDbds.Offset, value);
        }

        /// <summary>
        /// Setzen eines Eintrages an einer bestimmten Spalten- und Zeilenposition
        /// (Position des aktuellen/Offset - Record wird verwendet)
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="value">zu setzender Wert</param>
        public void SetValue(int index, string value)
        {
            _innerDbds.SetValue(index, _innerDbds.Offset, value);
        }

        /// <summary>
        /// Setzen eines Eintrages an einer bestimmten Spalten- und Zeilenposition
        /// (Position des aktuellen/Offset - Record wird verwendet)
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="value">zu setzender Wert</param>
        public void SetValue(int index, B1Time value)
        {
            // Same HHmm format, written at the current Offset.
            _innerDbds.SetValue(index, _innerDbds.Offset, string.Format("{0}{1}", value.Hour.ToString().PadLeft(2, '0'), value.Minute.ToString().PadLeft(2, '0')));
        }
        #endregion

        #region double
        /// <summary>
        /// Setzen eines Eintrages an einer bestimmten Spalten- und Zeilenposition
        /// </summary>
        /// <param name="field">Feldname</param>
        /// <param name="recordNumber">Offset des zu setzenden Datensatzes</param>
        /// <param name="value">zu setzender Wert</param>
        public void SetValue(string field, int recordNumber, double value)
        {
            // The invariant culture always gives a point as the decimal separator, for example
            // 1234.5 becomes "1234.5" and not "1234,5". GetValueAsDouble parses with the same
            // culture, so the round trip does not depend on the user's regional settings.
            _innerDbds.SetValue(field, recordNumber, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Setzen eines Eintrages an einer bestimmten Spalten- und Zeilenposition
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="recordNumber">Offset des zu setzenden Datensatzes</param>
        /// <param name="value">zu setzender Wert</param>
        public void SetValue(int index, int recordNumber, double value)
        {
            _innerDbds.SetValue(index, recordNumber, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Setzen eines Eintrages an einer bestimmten Spalten- und Zeilenposition
        /// (Position des aktuellen/Offset - Record wird verwendet)
        /// </summary>
        /// <param name="field">Feldname</param>
        /// <param name="value">zu setzender Wert</param>
        public void SetValue(string field, double value)
        {
            _innerDbds.SetValue(field, _innerDbds.Offset, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Setzen eines Eintrages an einer bestimmten Spalten- und Zeilenposition
        /// (Position des aktuellen/Offset - Record wird verwendet)
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="value">zu setzender Wert</param>
        public void SetValue(int index, double value)
        {
            _innerDbds.SetValue(index, _innerDbds.Offset, value.ToString(CultureInfo.InvariantCulture));
        }
        #endregion

        #region Integer
        /// <summary>
        /// Setzen eines Eintrages an einer bestimmten Spalten- und Zeilenposition
        /// </summary>
        /// <param name="field">Feldname</param>
        /// <param name="recordNumber">Offset des zu setzenden Datensatzes</param>
        /// <param name="value">zu setzender Wert</param>
        public void SetValue(string field, int recordNumber, int value)
        {
            // Written with the invariant culture so that GetValueAsInteger, which parses
            // invariantly, reads it back unchanged.
            _innerDbds.SetValue(field, recordNumber, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Setzen eines Eintrages an einer bestimmten Spalten- und Zeilenposition
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="recordNumber">Offset des zu setzenden Datensatzes</param>
        /// <param name="value">zu setzender Wert</param>
        public void SetValue(int index, int recordNumber, int value)
        {
            _innerDbds.SetValue(index, recordNumber, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Setzen eines Eintrages an einer bestimmten Spalten- und Zeilenposition
        /// (Position des aktuellen/Offset - Record wird verwendet)
        /// </summary>
        /// <param name="field">Feldname</param>
        /// <param name="value">zu setzender Wert</param>
        public void SetValue(string field, int value)
        {
            _innerDbds.SetValue(field, _innerDbds.Offset, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Setzen eines Eintrages an einer bestimmten Spalten- und Zeilenposition
        /// (Position des aktuellen/Offset - Record wird verwendet)
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="value">zu setzender Wert</param>
        public void SetValue(int index, int value)
        {
            _innerDbds.SetValue(index, _innerDbds.Offset, value.ToString(CultureInfo.InvariantCulture));
        }
        #endregion

        #region bool
        /// <summary>
        /// Setzen eines Eintrages an einer bestimmten Spalten- und Zeilenposition
        /// </summary>
        /// <param name="field">Feldname</param>
        /// <param name="recordNumber">Offset des zu setzenden Datensatzes</param>
        /// <param name="value">zu setzender Wert</param>
        public void SetValue(string field, int recordNumber, bool value)
        {
            // Flags are stored as "Y" or "N". GetValueAsBoolean treats only "Y", in either case
            // and after trimming, as true.
            _innerDbds.SetValue(field, recordNumber, value ? "Y" : "N");
        }

        /// <summary>
        /// Setzen eines Eintrages an einer bestimmten Spalten- und Zeilenposition
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="recordNumber">Offset des zu setzenden Datensatzes</param>
        /// <param name="value">zu setzender Wert</param>
        public void SetValue(int index, int recordNumber, bool value)
        {
            _innerDbds.SetValue(index, recordNumber, value ? "Y" : "N");
        }

        /// <summary>
        /// Setzen eines Eintrages an einer bestimmten Spalten- und Zeilenposition
        /// (Position des aktuellen/Offset - Record wird verwendet)
        /// </summary>
        /// <param name="field">Feldname</param>
        /// <param name="value">zu setzender Wert</param>
        public void SetValue(string field, bool value)
        {
            _innerDbds.SetValue(field, _innerDbds.Offset, value ? "Y" : "N");
        }

        /// <summary>
        /// Setzen eines Eintrages an einer bestimmten Spalten- und Zeilenposition
        /// (Position des aktuellen/Offset - Record wird verwendet)
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="value">zu setzender Wert</param>
        public void SetValue(int index, bool value)
        {
            _innerDbds.SetValue(index, _innerDbds.Offset, value ? "Y" : "N");
        }
        #endregion
		
		#region DateTime
        /// <summary>
        /// Setzen eines Eintrages an einer bestimmten Spalten- und Zeilenposition
        /// </summary>
        /// <param name="field">Feldname</param>
        /// <param name="recordNumber">Offset des zu setzenden Datensatzes</param>
        /// <param name="value">zu setzender Wert</param>
        public void SetValue(string field, int recordNumber, DateTime value)
        {
            // Dates are stored as eight digits, a four-digit year, then two-digit month, then
            // two-digit day, with no separators. The time of day is dropped. This matches the
            // ParseExact pattern used by GetValueAsDateTime.
            _innerDbds.SetValue(field, recordNumber, value.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Setzen eines Eintrages an einer bestimmten Spalten- und Zeilenposition
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="recordNumber">Offset des zu setzenden Datensatzes</param>
        /// <param name="value">zu setzender Wert</param>
        public void SetValue(int index, int recordNumber, DateTime value)
        {
            _innerDbds.SetValue(index, recordNumber, value.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Setzen eines Eintrages an einer bestimmten Spalten- und Zeilenposition
        /// (Position des aktuellen/Offset - Record wird verwendet)
        /// </summary>
        /// <param name="field">Feldname</param>
        /// <param name="value">zu setzender Wert</param>
        public void SetValue(string field, DateTime value)
        {
            _innerDbds.SetValue(field, _innerDbds.Offset, value.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Setzen eines Eintrages an einer bestimmten Spalten- und Zeilenposition
        /// (Position des aktuellen/Offset - Record wird verwendet)
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="value">zu setzender Wert</param>
        public void SetValue(int index, DateTime value)
        {
            _innerDbds.SetValue(index, _innerDbds.Offset, value.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
        }
        #endregion
        #endregion


        #region  Datensatz-Wert holen

        /// <summary>
        /// IEnumerable Rows
        /// </summary>
        public B1DBDatasourceEnumearble Rows
        {
            // Each access creates a new enumerable over this wrapper, so separate enumerations do
            // not share a position.
            get { return new B1DBDatasourceEnumearble(this); }
        }
       

        #region  string

        /// <summary>
        /// Einen Spalten-Wert einer bestimmten Zeile aus der Tabelle lesen
        /// </summary>
        /// <param name="field">Feldname</param>
        /// <param name="recordNumber">Offset des zu holdenden Datensatzes</param>
        public string GetValueAsString(string field, int recordNumber)
        {
            try
            {
                // Values come back trimmed of surrounding whitespace, so a padded text field is
                // returned without its padding.
                return _innerDbds.GetValue(field, recordNumber).Trim();
            }
            catch (Exception ex)
            {
                // Only the message of the original exception is carried into the new one. The
                // original exception object and its stack trace are not kept as an inner
                // exception.
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}",
                                                  _innerDbds.TableName, field, recordNumber, ex.Message));
            }
        }

        /// <summary>
        /// Einen Spalten-Wert einer bestimmten Zeile aus der Tabelle lesen
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="recordNumber">Offset des zu holdenden Datensatzes</param>
        public string GetValueAsString(int index, int recordNumber)
        {
            try
            {
                return _innerDbds.GetValue(index, recordNumber).Trim();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}",
                                                  _innerDbds.TableName, index, recordNumber, ex.Message));
            }
        }

        /// <summary>
        /// Einen Spalten-Wert einer bestimmten Zeile aus der Tabelle lesen
        /// (Position des aktuellen/Offset - Record wird verwendet)
        /// </summary>
        /// <param name="field">Feldname</param>
        public string GetValueAsString(string field)
        {
            try
            {
                return _innerDbds.GetValue(field, _innerDbds.Offset).Trim();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}",
                                                  _innerDbds.TableName, field, _innerDbds.Offset, ex.Message));
            }
        }


        
        /// <summary>
        /// Einen Spalten-Wert einer bestimmten Zeile aus der Tabelle lesen
        /// (Position des aktuellen/Offset - Record wird verwendet)
        /// </summary>
        /// <param name="index">Index</param>
        public string GetValueAsString(int index)
        {
            try
            {
                return _innerDbds.GetValue(index, _innerDbds.Offset).Trim();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}",
                                                  _innerDbds.TableName, index, _innerDbds.Offset, ex.Message));
            }
        }

        #endregion

        #region  double

        /// <summary>
        /// Einen Spalten-Wert einer bestimmten Zeile aus der Tabelle lesen
        /// </summary>
        /// <param name="field">Feldname</param>
        /// <param name="recordNumber">Offset des zu holdenden Datensatzes</param>
        public double GetValueAsDouble(string field, int recordNumber)
        {
            try
            {
                return Convert.ToDouble(_innerDbds.GetValue(field, recordNumber).Trim(), CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}",
                                                  _innerDbds.TableName, field, recordNumber, ex.Message));
            }
        }

        /// <summary>
        /// Einen Spalten-Wert einer bestimmten Zeile aus der Tabelle lesen
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="recordNumber">Offset des zu holdenden Datensatzes</param>
        public double GetValueAsDouble(int index, int recordNumber)
        {
            try
            {
                return Convert.ToDouble(_innerDbds.GetValue(index, recordNumber).Trim(), CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}",
                                                  _innerDbds.TableName, index, recordNumber, ex.Message));
            }
        }

        /// <summary>
        /// Einen Spalten-Wert einer bestimmten Zeile aus der Tabelle lesen
        /// (Position des aktuellen/Offset - Record wird verwendet)
        /// </summary>
        /// <param name="field">Feldname</param>
        public double GetValueAsDouble(string field)
        {
            try
            {
                return Convert.ToDouble(_innerDbds.GetValue(field, _innerDbds.Offset).Trim(), CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}",
                                                  _innerDbds.TableName, field, _innerDbds.Offset, ex.Message));
            }
        }

        /// <summary>
        /// Einen Spalten-Wert einer bestimmten Zeile aus der Tabelle lesen
        /// (Position des aktuellen/Offset - Record wird verwendet)
        /// </summary>
        /// <param name="index">Index</param>
        public double GetValueAsDouble(int index)
        {
            try
            {
                return Convert.ToDouble(_innerDbds.GetValue(index, _innerDbds.Offset).Trim(), CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}",
                                                  _innerDbds.TableName, index, _innerDbds.Offset, ex.Message));
            }
        }
        #endregion

        #region  Integer

        /// <summary>
        /// Einen Spalten-Wert einer bestimmten Zeile aus der Tabelle lesen
        /// </summary>
        /// <param name="field">Feldname</param>
        /// <param name="recordNumber">Offset des zu holdenden Datensatzes</param>
        public int GetValueAsInteger(string field, int recordNumber)
        {
            try
            {
                string value = _innerDbds.GetValue(field, recordNumber).Trim();
                // An empty cell reads as 0, so an unset value cannot be told apart from a stored
                // zero. Non-numeric text or a value outside the Int32 range still throws.
                return (value != string.Empty) ? Convert.ToInt32(value, CultureInfo.InvariantCulture) : 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}",
                                                  _innerDbds.TableName, field, recordNumber, ex.Message));
            }
        }

        /// <summary>
        /// Einen Spalten-Wert einer bestimmten Zeile aus der Tabelle lesen
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="recordNumber">Offset des zu holdenden Datensatzes</param>
        public int GetValueAsInteger(int index, int recordNumber)
        {
            try
            {
                string value = _innerDbds.GetValue(index, recordNumber).Trim();
                return (value != string.Empty) ? Convert.ToInt32(value, CultureInfo.InvariantCulture) : 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}",
                                                  _innerDbds.TableName, index, recordNumber, ex.Message));
            }
        }

        /// <summary>
        /// Einen Spalten-Wert einer bestimmten Zeile aus der Tabelle lesen
        /// (Position des aktuellen/Offset - Record wird verwendet)
        /// </summary>
        /// <param name="field">Feldname</param>
        public int GetValueAsInteger(string field)
        {
            try
            {
                string value = _innerDbds.GetValue(field, _innerDbds.Offset).Trim();
                return (value != string.Empty) ? Convert.ToInt32(value, CultureInfo.InvariantCulture) : 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}",
                                                  _innerDbds.TableName, field, _innerDbds.Offset, ex.Message));
            }
        }

        /// <summary>
        /// Einen Spalten-Wert einer bestimmten Zeile aus der Tabelle lesen
        /// (Position des aktuellen/Offset - Record wird verwendet)
        /// </summary>
        /// <param name="index">Index</param>
        public int GetValueAsInteger(int index)
        {
            try
            {
                string value =  _innerDbds.GetValue(index, _innerDbds.Offset).Trim();
                return (value != string.Empty) ? Convert.ToInt32(value, CultureInfo.InvariantCulture) : 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}",
                                                  _innerDbds.TableName, index, _innerDbds.Offset, ex.Message));
            }
        }
        #endregion

        #region  bool
        /// <summary>
        /// Einen Spalten-Wert einer bestimmten Zeile aus der Tabelle lesen
        /// </summary>
        /// <param name="field">Feldname</param>
        /// <param name="recordNumber">Offset des zu holdenden Datensatzes</param>
        public bool GetValueAsBoolean(string field, int recordNumber)
        {
            try
            {
                string value = _innerDbds.GetValue(field, recordNumber).Trim();
                // Any value other than "Y", including an empty cell, "N" or unexpected text, reads
                // as false without throwing.
                return value.ToUpperInvariant() == "Y";
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}",
                                                  _innerDbds.TableName, field, recordNumber, ex.Message));
            }
        }

        /// <summary>
        /// Einen Spalten-Wert einer bestimmten Zeile aus der Tabelle lesen
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="recordNumber">Offset des zu holdenden Datensatzes</param>
        public bool GetValueAsBoolean(int index, int recordNumber)
        {
            try
            {
                string value = _innerDbds.GetValue(index, recordNumber).Trim();
                return value.ToUpperInvariant() == "Y";
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}",
                                                  _innerDbds.TableName, index, recordNumber, ex.Message));
            }
        }

        /// <summary>
        /// Einen Spalten-Wert einer bestimmten Zeile aus der Tabelle lesen
        /// (Position des aktuellen/Offset - Record wird verwendet)
        /// </summary>
        /// <param name="field">Feldname</param>
        public bool GetValueAsBoolean(string field)
        {
            try
            {
                string value = _innerDbds.GetValue(field, _innerDbds.Offset).Trim();
                return value.ToUpperInvariant() == "Y";
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}",
                                                  _innerDbds.TableName, field, _innerDbds.Offset, ex.Message));
            }
        }

        /// <summary>
        /// Einen Spalten-Wert einer bestimmten Zeile aus der Tabelle lesen
        /// (Position des aktuellen/Offset - Record wird verwendet)
        /// </summary>
        /// <param name="index">Index</param>
        public bool GetValueAsBoolean(int index)
        {
            try
            {
                string value = _innerDbds.GetValue(index,  _innerDbds.Offset).Trim();
                return value.ToUpperInvariant() == "Y";
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table{0} - field: {1} recordNumber: {2} - SBO-Error: {3}",
                                                  _innerDbds.TableName, index, _innerDbds.Offset, ex.Message));
            }
        }
        #endregion
		
		#region DateTime

        /// <summary>
        /// Einen Spalten-Wert einer bestimmten Zeile aus der Tabelle lesen
        /// </summary>
        /// <param name="field">Feldname</param>
        /// <param name="recordNumber">Offset des zu holdenden Datensatzes</param>
        public DateTime GetValueAsDateTime(string field, int recordNumber)
        {
            try
            {
                string value = _innerDbds.GetValue(field, recordNumber).Trim();
                // An empty cell becomes DateTime.MinValue. Any non-empty value must match yyyyMMdd
                // exactly, with eight digits, or the parse throws.
                return value != string.Empty
                           ? DateTime.ParseExact(value, "yyyyMMdd", NumberFormatInfo.InvariantInfo)
                           : DateTime.MinValue;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}",
                                                  _innerDbds.TableName, field, recordNumber, ex.Message));
            }
        }

        /// <summary>
        /// Einen Spalten-Wert einer bestimmten Zeile aus der Tabelle lesen
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="recordNumber">Offset des zu holdenden Datensatzes</param>
        public DateTime GetValueAsDateTime(int index, int recordNumber)
        {
            try
            {
                string value = _innerDbds.GetValue(index, recordNumber).Trim();
                return value != string.Empty
                           ? DateTime.ParseExact(value, "yyyyMMdd", NumberFormatInfo.InvariantInfo)
                           : DateTime.MinValue;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}",
                                                  _innerDbds.TableName, index, recordNumber, ex.Message));
            }
        }

        /// <summary>
        /// Einen Spalten-Wert einer bestimmten Zeile aus der Tabelle lesen
        /// (Position des aktuellen/Offset - Record wird verwendet)
        /// </summary>
        /// <param name="field">Feldname</param>
        public DateTime GetValueAsDateTime(string field)
        {
            try
            {
                string value = _innerDbds.GetValue(field, _innerDbds.Offset).Trim();
                return value != string.Empty
                           ? DateTime.ParseExact(value, "yyyyMMdd", NumberFormatInfo.InvariantInfo)
                           : DateTime.MinValue;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}",
                                                  _innerDbds.TableName, field, _innerDbds.Offset, ex.Message));
            }
        }

        /// <summary>
        /// Einen Spalten-Wert einer bestimmten Zeile aus der Tabelle lesen
        /// (Position des aktuellen/Offset - Record wird verwendet)
        /// </summary>
        /// <param name="index">Index</param>
        public DateTime GetValueAsDateTime(int index)
        {
            try
            {
                string value = _innerDbds.GetValue(index, _innerDbds.Offset).Trim();
                return value != string.Empty
                           ? DateTime.ParseExact(value, "yyyyMMdd", NumberFormatInfo.InvariantInfo)
                           : DateTime.MinValue;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}",
                                                  _innerDbds.TableName, index, _innerDbds.Offset, ex.Message));
            }
        }
        #endregion

        #region B1Time

        /// <summary>
        /// Einen Spalten-Wert einer bestimmten Zeile aus der Tabelle lesen
        /// </summary>
        /// <param name="field">Feldname</param>
        /// <param name="recordNumber">Offset des zu holdenden Datensatzes</param>
        public B1Time GetValueAsB1Time(string field, int recordNumber)
        {
            try
            {
                string timeString = _innerDbds.GetValue(field, recordNumber).Trim();
                // The trimmed text, which may be empty, is passed unchanged to the B1Time
                // constructor. How empty or malformed text is handled is decided there.
                return new B1Time(timeString);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}",
                                                  _innerDbds.TableName, field, recordNumber, ex.Message));
            }
        }

        /// <summary>
        /// Einen Spalten-Wert einer bestimmten Zeile aus der Tabelle lesen
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="recordNumber">Offset des zu holdenden Datensatzes</param>
        public B1Time GetValueAsB1Time(int index, int recordNumber)
        {
            try
            {
                string timeString = _innerDbds.GetValue(index, recordNumber).Trim();
                return new B1Time(timeString);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}",
                                                  _innerDbds.TableName, index, recordNumber, ex.Message));
            }
        }

        /// <summary>
        /// Einen Spalten-Wert einer bestimmten Zeile aus der Tabelle lesen
        /// (Position des aktuellen/Offset - Record wird verwendet)
        /// </summary>
        /// <param name="field">Feldname</param>
        public B1Time GetValueAsB1Time(string field)
        {
            try
            {
                string timeString = _innerDbds.GetValue(field, _innerDbds.Offset).Trim();
                return new B1Time(timeString);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}",
                                                  _innerDbds.TableName, field, _innerDbds.Offset, ex.Message));
            }
        }

        /// <summary>
        /// Einen Spalten-Wert einer bestimmten Zeile aus der Tabelle lesen
        /// (Position des aktuellen/Offset - Record wird verwendet)
        /// </summary>
        /// <param name="index">Index</param>
        public B1Time GetValueAsB1Time(int index)
        {
            try
            {
                string timeString = _innerDbds.GetValue(index, _innerDbds.Offset).Trim();
                return new B1Time(timeString);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}",
                                                  _innerDbds.TableName, index, _innerDbds.Offset, ex.Message));
            }
        }
        #endregion

        #endregion

        #region  Datensätze einfügen / löschen / leeren / query

        /// <summary>
        /// Fragt alle Datensätze der Tabelle ohne Bedingungen ab.
        /// </summary>
        public void Query()
        {
            // An empty condition set selects every record of the table and replaces the current
            // contents of the data source.
            _innerDbds.Query(new ConditionsClass());
               
        }

        /// <summary>
        /// Fragt die Datensätze der Tabelle anhand der übergebenen Bedingungen ab.
        /// </summary>
        /// <param name="conditions">B1Conditions</param>
        public void Query(B1Conditions conditions)
        {
            // Only the wrapped condition object is passed on, so conditions must not be null.
            _innerDbds.Query(conditions.InnerConditions);
        }

        /// <summary>
        /// Fügt einen Datensatz am Ende des RecordSets der ObjectDbDatasource ein.
        /// </summary>
        public void InsertRecord()
        {
            // Passing Size as the position appends after the last record. For example, with Size 3
            // the new record gets index 3.
            _innerDbds.InsertRecord(_innerDbds.Size);
        }

        /// <summary>
        /// Fügt einen Datensatz an einer bestimmten Position innerhalb des RecordSets der  ObjectDbDatasource ein.
        /// </summary>
        /// <param name="position">Index  des Datensatzes, an den der Eintrag eingefügt werden soll.</param>
        public void InsertRecord(int position)
        {
            _innerDbds.InsertRecord(position);
        }


        /// <summary>
        /// Leert einen Datensatz
        /// </summary>
        /// <param name="position">Index des zu leerenden Datensatzes.</param>
        public void BlankRecord(int position)
        {
            // Each field is set to an empty string in column order. The record at position is kept
            // in place, not removed, and Size does not change.
            for (int i = 0, i_ubound = _innerDbds.Fields.Count; i < i_ubound; i++)
            {
                _innerDbds.SetValue(i, position, string.Empty);
            }
        }

        /// <summary>
        /// Leert den Aktuellen Datensatz (Offset)
        /// </summary>
        public void BlankRecord()
        {
            // Same as BlankRecord(int), but for the record at the current Offset.
            for (int i = 0, i_ubound = _innerDbds.Fields.Count; i < i_ubound; i++)
            {
                _innerDbds.SetValue(i, _innerDbds.Offset, string.Empty);
            }
        }

        #endregion

        #region sonstiges
        
        /// <summary>
        /// Debug Funktion
        /// </summary>
        public string[] DebugFieldInformation()
        {
            SAPbouiCOM.Fields sboFields = InnerDbds.Fields;
            string[] outprint = new string[sboFields.Count];
            for (int i = 0; i < outprint.Length; i++)
            {
                // Each entry has the form "Name | Size | Type", one entry per field in column
                // order.
                outprint[i] = sboFields.Item(i).Name + " | " + sboFields.Item(i).Size + " | " + sboFields.Item(i).Type;
            }
            return outprint;
        }
        #endregion

        #region Helper
        public Fields Fields{ get { return _innerDbds.Fields; }}
        public string TableName { get { return _innerDbds.TableName; } }
        #endregion

        #region Setzen von B1-Objekten
        /// <summary>
        /// Befüllt die Dbds aus dem Übergebenen Objekt. 
        /// </summary>
        /// <param name="object">Objekt, dessen Properties (Felder) in die Dbds geschrieben werden.
        /// Die Feldzuordnung wird über Attributes ermittelt</param>
        public void FillFromObject(IB1Object @object)
        {
            SetValues(this, @object);
        }

        /// <summary>
        /// Holt sich die Werte des übergebenen Objektes und befüllt mit der aktuell 
        /// eingestellten Record-Position Datensatz der DBDS
        /// </summary>
        /// <param name="dbds">Zu befüllende Dbds</param>
        /// <param name="object">Objekt aus der aktuellen Properties-Zeile</param>
        private static void SetValues(B1DBDatasource dbds, IB1Object @object)
        {
            // The property map comes from the attributes on the runtime type of the object, not
            // the declared type, so properties added by a derived class are also written. Only
            // properties marked as fields are included.
            List<ObjectGeneratorHelper.PropertyMap> propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(@object.GetType(), B1PropertyIdentifierType.Field);

            foreach (var map in propertyMap)
            {
                B1PropertyIdentifier attr = map.PropertyIdentifier;
                switch (map.ValueType)
                {
                    case B1ValueType.String:
                        string stringValue =
                            (string)map.PropertyInfo.GetValue(@object, null) ?? string.Empty;
                        // A string property that is null is written as an empty string. The
                        // property is skipped only when its attribute sets DoNotSetIfThisValue and
                        // the value equals it exactly, using an ordinal, case-sensitive
                        // comparison. That lets a marker value such as an empty string leave the
                        // existing cell untouched.
                        if (!(attr.DoNotSetIfThisValue == null || stringValue != (string)attr.DoNotSetIfThisValue))
                            continue;

                        // This two-argument overload writes to the current Offset. The caller must
                        // position Offset on the target record before calling FillFromObject.
                        dbds.SetValue(attr.Uid, stringValue);
                        break;

                    case B1ValueType.Integer:
                        int intValue = (int)map.PropertyInfo.GetValue(@object, null);
                        if (!(attr.DoNotSetIfThisValue == null || intValue != (int)attr.DoNotSetIfThisValue))
                            continue;

                        dbds.SetValue(attr.Uid, intValue);
                        break;

                    case B1ValueType.Enum:
                        int enumValueInt = (int)map.PropertyInfo.GetValue(@object, null);
                        string enumString = enumValueInt.ToString();

                        // Enum values are compared as the text of their underlying integer, so
                        // DoNotSetIfThisValue must be given as an int or a value castable to int,
                        // not as text. For example, an enum member with value 2 is compared as
                        // "2".
                        if (!(attr.DoNotSetIfThisValue == null || enumString != ((int)attr.DoNotSetIfThisValue).ToString()))
                            continue;

                        // The enum is stored as its integer text, not its member name, and
                        // GetValues reads it back with GetValueAsInteger.
                        dbds.SetValue(attr.Uid, enumString);
                        break;

                    case B1ValueType.Double:
                        double doubleValue = (double)map.PropertyInfo.GetValue(@object, null);

                        if (!(attr.DoNotSetIfThisValue == null || doubleValue != (double)attr.DoNotSetIfThisValue))
                            continue;

                        dbds.SetValue(attr.Uid, doubleValue);
                        break;

                    case B1ValueType.DateTime:
                        DateTime dateTimeValue = (DateTime)map.PropertyInfo.GetValue(@object, null);

                        // The DateTime value is compared including its time part, but only
                        // yyyyMMdd is written, so the time of day is lost on storage.
                        if (!(attr.DoNotSetIfThisValue == null || dateTimeValue != (DateTime)attr.DoNotSetIfThisValue))
                            continue;

                        dbds.SetValue(attr.Uid, dateTimeValue);
                        break;

                    case B1ValueType.B1Time:
                        B1Time b1TimeValue = (B1Time)map.PropertyInfo.GetValue(@object, null);

                        if (!(attr.DoNotSetIfThisValue == null || b1TimeValue != (B1Time)attr.DoNotSetIfThisValue))
                            continue;

                        dbds.SetValue(attr.Uid, b1TimeValue);
                        break;

                    case B1ValueType.Boolean:
                        bool boolValue = (bool)map.PropertyInfo.GetValue(@object, null);

                        if (!(attr.DoNotSetIfThisValue == null || boolValue != (bool)attr.DoNotSetIfThisValue))
                            continue;

                        dbds.SetValue(attr.Uid, boolValue);
                        break;

                    case B1ValueType.Object:
                        var objectValue = map.PropertyInfo.GetValue(@object, null);
                        if (!(attr.DoNotSetIfThisValue == null || !object.Equals(objectValue, attr.DoNotSetIfThisValue)))
                            continue;
                        dbds.SetValue(attr.Uid, objectValue != null ? objectValue.ToString() : string.Empty);
                        break;

                    default:
                        // Any B1ValueType without a case here stops the whole fill. Properties
                        // already written before this point stay written.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
        #endregion

        #region FillFromObjects
        /// <summary>
        /// Befüllt die Dbds aus den übergebenen Objekten, ein Datensatz je Objekt. 
        /// </summary>
        /// <param name="b1Objects">Objekte, deren Properties (Felder) in die Dbds geschrieben werden.
        /// Die Feldzuordnung wird über Attributes ermittelt</param>
        public void FillFromObjects(IEnumerable<IB1Object> b1Objects)
        {
            // An empty sequence inserts nothing and leaves Offset unchanged.
            int position = 0;
            foreach (var b1Object in b1Objects)
            {
                // Each object is inserted at a growing position starting at 0, so records that
                // already exist are pushed behind the new ones. For example, with Size 1 and three
                // objects, rows 0 to 2 hold the objects and the old row ends up at index 3.
                InsertRecord(position);
                // Offset must follow the inserted row, because FillFromObject writes through the
                // offset-based overloads. Without this line every object would overwrite the same
                // record.
                Offset = position;
                FillFromObject(b1Object);
                position++;
            }
        }
        #endregion

        #region Generator<T>
        /// <summary>
        /// Generiert aus einer B1DBDatasource eine Liste mit Objekten
        /// </summary>
        /// <typeparam name="T">Objekttyp</typeparam>
        public static class ObjectGenerator<T> where T : new()
        {
            /// <summary>
            /// Generiert aus der zum objekt gehöten dbDatasource eine Liste mit Objekten
            /// </summary>
            /// <param name="eventForm">Formular, in der die zum objekt gehörende DBDatasource liegt</param>
            /// <returns>Liste von Objekten</returns>
            public static List<T> GetRecords(B1Form eventForm)
            {
                // The data source is found through the table attribute of T, so T must carry that
                // class attribute for the form lookup to work.
                B1DBDatasource dbds = GetDbdsFromObject(eventForm);
                return GetRecords(dbds);
            }
            /// <summary>
            /// Generiert aus einer B1DBDatasource eine Liste mit Objekten
            /// </summary>
            /// <param name="dbds">Die DBDatasource, die in objekte wandelt werden soll</param>
            /// <returns>Liste von Objektn</returns>
            public static List<T> GetRecords(B1DBDatasource dbds)
            {
                // A null data source is reported here rather than failing later on the first Size
                // or Offset access.
                if (dbds == null)
                    throw new Exception("DbDatasource was not found");

                // The list is filled in record order, one object per record.
                List<T> list = new List<T>();

                //Feld-Property-Informationen durch Reflection holen
                List<ObjectGeneratorHelper.PropertyMap> propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(typeof(T), B1PropertyIdentifierType.Field);

                // Rows are read in index order, so list position i matches record i.
                for (int recordOffset = 0; recordOffset <= dbds.Size - 1; recordOffset++)
                {
                    // GetValues reads through the offset-based getters, so Offset has to move
                    // before each object is filled. After the loop, Offset is left on the last
                    // record, Size - 1. When Size is 0, the loop body never runs, Offset is not
                    // touched and the list is empty.
                    dbds.Offset = recordOffset;
                    //Neues Objekt erstellen
                    var newObject = new T();

                    GetValues(dbds, newObject, propertyMap);
                    list.Add(newObject);
                }
                return list;
            }

            

            /// <summary>
            /// Erstellt und befüllt aus dem aktuellen Property-Datensatz eine neue Objekt
            /// </summary>
            /// <param name="eventForm">Formular, in der die zum objekt gehörende DBDatasource liegt</param>
            public static T GetCurrentRecord(B1Form eventForm)
            {
                B1DBDatasource dbds = GetDbdsFromObject(eventForm);
                return GetCurrentRecord(dbds);
            }

            /// <summary>
            /// Erstellt und befüllt aus dem aktuellen Property-Datensatz eine neue Objekt
            /// </summary>
            /// <param name="dbds">DBDS, aus der gelesen werden soll</param>
            public static T GetCurrentRecord(B1DBDatasource dbds)
            {
                //Neues Objekt erstellen
                var newObject = new T();
                // Same guard as in GetRecords.
                if (dbds == null)
                    throw new Exception("DbDatasource was not found");

                //Feld-Property-Informationen durch Reflection holen
                List<ObjectGeneratorHelper.PropertyMap> propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(typeof(T), B1PropertyIdentifierType.Field);

                // This reads the record at whatever Offset currently points to. It does not
                // reposition, so a caller iterating rows must set Offset first.
                GetValues(dbds, newObject, propertyMap);

                return newObject;
            }


            /// <summary>
            /// Liest die Werte aus der übergbenen DBDS aus
            /// </summary>
            /// <param name="dbds">DBDS, aus der gelesen werden soll</param>
            /// <param name="object">zu befüllendes Objekt</param>
            private static void GetValues(B1DBDatasource dbds, T @object, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap)
            {
                foreach (var map in propertyMap)
                {
                    switch (map.ValueType)
                    {
                        case B1ValueType.String:
                            // Every read is keyed by the attribute Uid as a field name. A Uid that
                            // is not a field of the table throws the wrapped exception from the
                            // getter and leaves the object partly filled.
                            map.PropertyInfo.SetValue(@object, dbds.GetValueAsString(map.PropertyIdentifier.Uid), null);
                            break;

                        case B1ValueType.Integer:
                            map.PropertyInfo.SetValue(@object, dbds.GetValueAsInteger(map.PropertyIdentifier.Uid), null);
                            break;

                        case B1ValueType.Enum:
                            map.PropertyInfo.SetValue(@object, dbds.GetValueAsInteger(map.PropertyIdentifier.Uid), null);
                            break;

                        case B1ValueType.Double:
                            map.PropertyInfo.SetValue(@object, dbds.GetValueAsDouble(map.PropertyIdentifier.Uid), null);
                            break;

                        case B1ValueType.DateTime:
                            map.PropertyInfo.SetValue(@object, dbds.GetValueAsDateTime(map.PropertyIdentifier.Uid), null);
                            break;

                        case B1ValueType.B1Time:
                            map.PropertyInfo.SetValue(@object, dbds.GetValueAsB1Time(map.PropertyIdentifier.Uid),  null);
                            break;

                        case B1ValueType.Boolean:
                            map.PropertyInfo.SetValue(@object, dbds.GetValueAsBoolean(map.PropertyIdentifier.Uid), null);
                            break;

                        case B1ValueType.Object:
                            // An Object-typed property always receives the trimmed string of the
                            // cell, so it must be able to accept a string value.
                            map.PropertyInfo.SetValue(@object, dbds.GetValueAsString(map.PropertyIdentifier.Uid), null);
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }

            /// <summary>
            /// Ermittelt die DBDS anhand des Tabellen-Attributes des Objekttyps aus dem Formular
            /// </summary>
            /// <param name="eventForm">Formular, zu dem die DBDS gehören soll</param>
            /// <returns>Die gefundene DBDS</returns>
            private static B1DBDatasource GetDbdsFromObject(B1Form eventForm)
            {
                //Neues Objekt erstellem
                var newObject = new T();

                // The new instance exists only to check the interface and to read the class
                // attribute of the type. T must implement IB1Object and have a public
                // parameterless constructor.
                if (!(newObject is IB1Object))
                    throw new Exception("T does not have the correct interface implementation");


                ObjectGeneratorHelper.B1ClassIdentiferInformation classInfo =
                    ObjectGeneratorHelper.GetInformationFromClassAttribute(newObject.GetType(), B1ClassIdentifierType.Table);

                // The table Uid from the class attribute of T selects which data source of the
                // form is used. GetRecords and GetCurrentRecord then raise their own exception if
                // this lookup yields null.
                B1DBDatasource dbds = eventForm.DBDatasources[classInfo.Uid];
                return dbds;
            }
        }

        #endregion
    }
}
