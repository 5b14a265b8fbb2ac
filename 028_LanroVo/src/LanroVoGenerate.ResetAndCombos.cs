/*
 * Prepares the planning form and clears earlier planning results. RefreshScripts hands a fixed
 * list of SQL script names to the shared helper _calralorCommon. Four warehouse-scoped methods
 * delete or zero pegging rows in the user tables for a pipe-separated list of warehouse codes. The
 * FillCombo methods fill the form's combo boxes, either from SAP tables or through
 * _calralorCommon.LoadCombo. Every method catches its own exceptions, reports them through
 * _calralorCommon.HandleException tagged with "ClassName.MethodName", and releases in a finally
 * block the COM objects it obtained.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using SAPbouiCOM;
using SAPbobsCOM;

using BraleVex;

namespace LanroVo
{
    public partial class LanroVoGenerate
    {
        /// <summary>
        /// Builds the list of SQL script names and passes it to _calralorCommon.LoadSQLScripts.
        /// Returns true when loading completes, or false after any exception has been reported, so
        /// the caller must check the result.
        /// </summary>
        private bool RefreshScripts()
        {
            Assembly _assembly;
            List<String> list = new List<String>();
            _assembly = Assembly.GetExecutingAssembly();

            try
            {
                list.Add("CALRALOR_CalcDateStartSapHol.sql");
                list.Add("LanroVoCalcAvgUsage.sql");
                list.Add("LanroVoConsumeForecast.sql");
                list.Add("LanroVoCreateFcstDem.sql");
                list.Add("LanroVoCreateNegPoDem.sql");
                list.Add("LanroVoCreateOnHandSup.sql");
                list.Add("LanroVoCreateOrdRec.sql");
                list.Add("LanroVoCreatePlanSupDem.sql");
                list.Add("LanroVoCreatePoSup.sql");
                list.Add("LanroVoCreatePrdOrdBomDem.sql");
                list.Add("LanroVoCreatePrdOrdSup.sql");
                list.Add("LanroVoProjOH.sql");
                list.Add("LanroVoCreateProjAvail.sql");
                list.Add("LanroVoCreateSafetyStkDem.sql");
                list.Add("LanroVoCreateSoDem.sql");
                list.Add("LanroVoExcessSupDem.sql");
                list.Add("LanroVoPegging.sql");
                list.Add("LanroVoUpdPegMsgs.sql");
                list.Add("LBSIQ_B1MPlanBomPoDetails.sql");

                // The executing assembly is passed with the names, so LoadSQLScripts receives both
                // the script names and the assembly of this add-on. The names are plain strings; a
                // misspelt entry is only detected inside LoadSQLScripts.
                _calralorCommon.LoadSQLScripts(_assembly, list);

                return true;
            }
            catch (Exception ex)
            {
                // The method is reported as "LanroVoGenerate.RefreshScripts" (type name plus
                // current method name), the same tagging pattern every method in this file uses.
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                    this.GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
                return false;
            }
        }

        private Boolean RemoveResultsForWarehouse(String warehouses)
        {
            SAPbobsCOM.Recordset _recordset = null;

            try
            {
                _recordset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                // Single quotes are doubled first so a quote inside a code stays part of the SQL
                // literal, and then each pipe becomes a closing quote, comma and opening quote.
                // For example, "01|W'2" becomes "01','W''2", and the surrounding ('...') makes IN
                // ('01','W''2'). An empty string gives IN (''), which matches only blank codes.
                warehouses = warehouses.Replace("'", "''").Replace("|", "','");
                // The rowlock hint asks SQL Server to lock individual rows rather than larger
                // ranges while the rows are deleted.
                String SQL_String = " DELETE FROM [@LBSIPEGR] with (rowlock) " +
                                    " WHERE U_DemWhsCode IN ('" + warehouses + "') ";

                _recordset.DoQuery(SQL_String);

                return true;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                    this.GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
                return false;
            }
            finally
            {
                // The recordset is released in finally, so it is released whether the query
                // succeeded or threw. Recordsets are released with true and UI objects with false
                // throughout this file.
                object comObject = _recordset;
                _calralorCommon.ReleaseComObject(ref comObject, true);
            }
        }

        private Boolean RemovePlannedSuppliesForWarehouse(String warehouses)
        {
            SAPbobsCOM.Recordset _recordset = null;

            try
            {
                _recordset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                warehouses = warehouses.Replace("'", "''").Replace("|", "','");
                // The type filter is combined with AND, so a row must match both a listed
                // warehouse and one of these types to be deleted.
                String SQL_String = " DELETE FROM [@LBSIPEGS] with (rowlock) " +
                                    " WHERE U_SupWhsCode IN ('" + warehouses + "') " +
                                    "   AND U_SupType IN ('PPOREQ','PPO','PWO','PPRDORD') ";

                _recordset.DoQuery(SQL_String);

                return true;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                    this.GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
                return false;
            }
            finally
            {
                object comObject = _recordset;
                _calralorCommon.ReleaseComObject(ref comObject, true);
            }
        }

        private Boolean ResetDemandPeggingQty(String warehouses)
        {
            SAPbobsCOM.Recordset _recordset = null;

            try
            {
                _recordset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                warehouses = warehouses.Replace("'", "''").Replace("|", "','");
                // This UPDATE has no rowlock hint, unlike the two DELETE statements. It affects
                // all matching rows regardless of their other columns.
                String SQL_String = " UPDATE [@LBSIPEGD] " +
                                    "    SET U_DemQtyPeg = 0 " +
                                    " WHERE U_DemWhsCode IN ('" + warehouses + "') ";

                _recordset.DoQuery(SQL_String);

                return true;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                    this.GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
                return false;
            }
            finally
            {
                object comObject = _recordset;
                _calralorCommon.ReleaseComObject(ref comObject, true);
            }
        }             
        
        private Boolean ResetSuppliesPeggingQty(String warehouses)
        {
            SAPbobsCOM.Recordset _recordset = null;

            try
            {
                _recordset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                warehouses = warehouses.Replace("'", "''").Replace("|", "','");
                // The warehouse filter uses U_SupWhsCode, the same column as the delete of planned
                // supplies, so both methods act on the same warehouse set when given the same
                // list.
                String SQL_String = " UPDATE [@LBSIPEGS] " +
                                    "    SET U_SupQtyPeg = 0 " +
                                    " WHERE U_SupWhsCode IN ('" + warehouses + "') ";

                _recordset.DoQuery(SQL_String);

                return true;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                    this.GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
                return false;
            }
            finally
            {
                object comObject = _recordset;
                _calralorCommon.ReleaseComObject(ref comObject, true);
            }
        }  
        
        /// <summary>
        /// Fills each combo box on the form in turn. Every FillCombo... method catches and reports
        /// its own errors, so a failure in one combo does not stop the later ones from being
        /// filled. The outer catch only sees exceptions raised outside those methods.
        /// </summary>
        private void FillCombo()
        {
            try
            {
                // Only the forecast combo queries a table directly. The others are filled through
                // LoadCombo with [@LBSIPEGP] and a field name.
                FillComboForecast();
                FillComboPlanByWhs();

                FillComboCombinePOQty();
                FillComboRndUpPlannedSup();

                FillComboPrdOrdSupType();
                FillComboPrdOrdCParDue();
                FillComboPoUseSapCalendar();
                FillComboPrdOrdUseSapCalendar();
                FillComboProjAvail();

                FillComboMsgDWhs();
                FillComboMsgEoq();
                FillComboMsgOMin();
                FillComboMsgMultSup();
            }
            catch (Exception ex)
            {
                // Errors are reported but not rethrown, so form setup continues even if combo
                // filling fails.
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                    this.GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
        }

        /// <summary>
        /// Fills the cmbFcstCd combo with Code and Name pairs read from OFCT, after a leading blank
        /// entry. The combo and recordset are released in finally whether or not the query
        /// succeeds.
        /// </summary>
        private void FillComboForecast()
        {
            SAPbouiCOM.ComboBox _comboForecast = null;
            SAPbobsCOM.Recordset _recordset = null;

            try
            {
                _comboForecast = ((SAPbouiCOM.ComboBox)(_form.Items.Item("cmbFcstCd").Specific));
                _recordset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);

                // The nolock hint reads the table without taking shared locks, so the query does
                // not wait on concurrent writers.
                String SQL_String = "SELECT Code, Name FROM OFCT (nolock) ";

                _recordset.DoQuery(SQL_String);

                // An empty value with an empty description goes in before the rows, so the combo
                // always has a blank first entry even when OFCT has no rows.
                _comboForecast.ValidValues.Add("", "");

                // Standard recordset walk: read the current row while EoF is false, then MoveNext.
                // Without MoveNext the loop would never end. Each Code becomes a value and its
                // Name becomes the description.
                while (_recordset.EoF == false)
                {
                    _comboForecast.ValidValues.Add(_recordset.Fields.Item("Code").Value.ToString(),
                       _recordset.Fields.Item("Name").Value.ToString());

                    _recordset.MoveNext();
                }
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                    this.GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
            finally
            {
                // The ComboBox is released with false and the Recordset with true, matching how UI
                // objects and DI recordsets are released everywhere in this file.
                object comObject = _comboForecast;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = _recordset;
                _calralorCommon.ReleaseComObject(ref comObject, true);
            }
        }

        private void FillComboPlanByWhs()
        {
            SAPbouiCOM.ComboBox _comboPlanByWarehouse = null;

            try
            {
                _comboPlanByWarehouse = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbPByWhs").Specific;
                // The table and field names are passed as strings. What values appear depends
                // entirely on LoadCombo and that field's definition.
                _calralorCommon.LoadCombo(_comboPlanByWarehouse, "@LBSIPEGP", "PlanByWhs");
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                    this.GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
            finally
            {
                object comObject = _comboPlanByWarehouse;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
        }

        private void FillComboCombinePOQty()
        {
            SAPbouiCOM.ComboBox _comboQtyMin = null;

            try
            {
                _comboQtyMin = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbCmbPoQ").Specific;
                _calralorCommon.LoadCombo(_comboQtyMin, "@LBSIPEGP", "CmbPoQtyForDisc");
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                    this.GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
            finally
            {
                object comObject = _comboQtyMin;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
        }

        private void FillComboRndUpPlannedSup()
        {
            SAPbouiCOM.ComboBox _comboRoundUp = null;

            try
            {
                _comboRoundUp = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbRndPSup").Specific;
                _calralorCommon.LoadCombo(_comboRoundUp, "@LBSIPEGP", "RndUpPlanSup");
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                    this.GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
            finally
            {
                object comObject = _comboRoundUp;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
        }
        
        private void FillComboPrdOrdSupType()
        {
            SAPbouiCOM.ComboBox _comboProdOrdSupTy = null;

            try
            {
                _comboProdOrdSupTy = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbPOrdSTy").Specific;
                _calralorCommon.LoadCombo(_comboProdOrdSupTy, "@LBSIPEGP", "PrdOrdSupType");
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                    this.GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
            finally
            {
                object comObject = _comboProdOrdSupTy;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
        }                  

        private void FillComboPrdOrdCParDue()
        {
            SAPbouiCOM.ComboBox _comboProdOrdCParDue = null;

            try
            {
                _comboProdOrdCParDue = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbPOrdSD").Specific;
                _calralorCommon.LoadCombo(_comboProdOrdCParDue, "@LBSIPEGP", "PrdOrdCParDue");
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                    this.GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
            finally
            {
                object comObject = _comboProdOrdCParDue;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
        }

        private void FillComboPoUseSapCalendar()
        {
            SAPbouiCOM.ComboBox _cmbPOUseCal = null;

            try
            {
                _cmbPOUseCal = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbPoCal").Specific;
                _calralorCommon.LoadCombo(_cmbPOUseCal, "@LBSIPEGP", "PoUseCalendar");
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                    this.GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
            finally
            {
                object comObject = _cmbPOUseCal;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
        }

        private void FillComboPrdOrdUseSapCalendar()
        {
            SAPbouiCOM.ComboBox _cmbPrdUseCal = null;

            try
            {
                _cmbPrdUseCal = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbPrdCal").Specific;
                _calralorCommon.LoadCombo(_cmbPrdUseCal, "@LBSIPEGP", "ProdUseCalendar");
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                    this.GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
            finally
            {
                object comObject = _cmbPrdUseCal;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
        }

        private void FillComboProjAvail()
        {
            SAPbouiCOM.ComboBox _comboAvailToPromise = null;

            try
            {
                _comboAvailToPromise = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbPAvail").Specific;
                _calralorCommon.LoadCombo(_comboAvailToPromise, "@LBSIPEGP", "ProjAvail");
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                    this.GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
            finally
            {
                object comObject = _comboAvailToPromise;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
        }

        private void FillComboMsgDWhs()
        {
            SAPbouiCOM.ComboBox _comboWhsMsg = null;

            try
            {
                _comboWhsMsg = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbMsgDWhs").Specific;
                _calralorCommon.LoadCombo(_comboWhsMsg, "@LBSIPEGP", "MsgDifWhs");
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                    this.GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
            finally
            {
                object comObject = _comboWhsMsg;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
        }

        private void FillComboMsgEoq()
        {
            SAPbouiCOM.ComboBox _comboEoqMsg = null;

            try
            {
                _comboEoqMsg = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbMsgEOQ").Specific;
                _calralorCommon.LoadCombo(_comboEoqMsg, "@LBSIPEGP", "MsgEOQ");
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                    this.GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
            finally
            {
                object comObject = _comboEoqMsg;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
        }

        private void FillComboMsgOMin()
        {
            SAPbouiCOM.ComboBox _comboOMinMsg = null;

            try
            {
                _comboOMinMsg = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbMsgOMin").Specific;
                _calralorCommon.LoadCombo(_comboOMinMsg, "@LBSIPEGP", "MsgOMIN");
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                    this.GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
            finally
            {
                object comObject = _comboOMinMsg;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
        }

        private void FillComboMsgMultSup()
        {
            SAPbouiCOM.ComboBox _comboMultSupMsg = null;

            try
            {
                _comboMultSupMsg = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbMsgMSup").Specific;
                _calralorCommon.LoadCombo(_comboMultSupMsg, "@LBSIPEGP", "MsgMultSup");
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                    this.GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
            finally
            {
                object comObject = _comboMultSupMsg;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
        }

        /// <summary>
        /// Prepares the warehouse matrix mtxWhs by adding a row, then fills the combo cells in that
        /// row's warehouse code and active columns. The matrix is passed by ref to both helpers and
        /// released here, once, in finally.
        /// </summary>
        private void FillMatrixCombo()
        {
            SAPbouiCOM.Matrix _matrix = null;

            try
            {
                _matrix = ((SAPbouiCOM.Matrix)(_form.Items.Item("mtxWhs").Specific));
                // Both helpers read the combo from Cells.Item(1), so the matrix needs a first row
                // before they run. Without this AddRow an empty matrix would have no row 1 cell to
                // fetch.
                _matrix.AddRow();

                // The code combo is filled before the active combo. The two helpers do not depend
                // on each other's results, and each reports its own errors.
                FillMatrixComboWhsCode(ref _matrix);
                FillMatrixComboWhsActive(ref _matrix);
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                    this.GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
            finally
            {
                object comObject = _matrix;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
        }


        /// <summary>
        /// Fills the warehouse code combo in row 1 of clWhsCode with every WhsCode and WhsName pair
        /// from OWHS. No blank entry is added, unlike the forecast combo.
        /// </summary>
        private void FillMatrixComboWhsCode(ref SAPbouiCOM.Matrix matrix)
        {
            SAPbouiCOM.ComboBox _comboWhsCode = null;
            SAPbobsCOM.Recordset _recordset = null;

            try
            {
                _recordset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                // The recordset is created before the cell is fetched. If the column or cell
                // lookup throws, the finally block still releases the recordset.
                _comboWhsCode = ((SAPbouiCOM.ComboBox)(matrix.Columns.Item("clWhsCode").Cells.Item(1).Specific));

                String SQL_String = "SELECT WhsCode, WhsName FROM OWHS (nolock)";

                _recordset.DoQuery(SQL_String);

                // Each warehouse row adds one value (WhsCode) with its description (WhsName).
                // MoveNext advances until EoF, and an empty OWHS leaves the combo with no values.
                while (_recordset.EoF == false)
                {
                    _comboWhsCode.ValidValues.Add(_recordset.Fields.Item("WhsCode").Value.ToString(),
                                                 _recordset.Fields.Item("WhsName").Value.ToString());

                    _recordset.MoveNext();
                }
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                    this.GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
            finally
            {
                object comObject = _comboWhsCode;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = _recordset;
                _calralorCommon.ReleaseComObject(ref comObject, true);
            }
        }


        private void FillMatrixComboWhsActive(ref SAPbouiCOM.Matrix matrix)
        {
            SAPbouiCOM.ComboBox _comboWhActive = null;
            try
            {
                _comboWhActive = ((SAPbouiCOM.ComboBox)(matrix.Columns.Item("clWhsAct").Cells.Item(1).Specific));

                _calralorCommon.LoadCombo(_comboWhActive, "@LBSIPEGW", "Active");
                // The default is read after the combo is loaded. If LoadCombo throws,
                // _dfltWhseActive is not assigned and keeps whatever value it held before.
                _dfltWhseActive = _calralorCommon.GetUdfDefault("@LBSIPEGW", "Active");
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                    this.GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
            finally
            {
                object comObject = _comboWhActive;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
        }
    }

}
