/*
 * Copies the material-planning settings shown on the form into the stored parameter record, saves
 * each row of the warehouse matrix, and deletes a single warehouse row from both the matrix and
 * the database. The parameter and warehouse saves read values through the form's user data
 * sources. Each matrix row is first loaded into those data sources, which is why the warehouse
 * save reads data sources rather than cells. After the warehouse rows are saved, the matrix is
 * cleared and reloaded. Every method reports errors through _calralorCommon and releases its COM
 * objects in a finally block.
 */
using System; 
using System.Data;
using System.Linq;

using BraleVex;
using SAPbouiCOM;
using SAPbobsCOM;

namespace LanroVo
{
    public partial class LanroVoGenerate
    {
        /// <summary>
        /// Sets every field of ParamRec from the form, then calls ParamRec.UpdateRecord. A failed
        /// UpdateRecord only shows an error on the status bar, and the method still returns true;
        /// it returns false only when an exception is passed to HandleException.
        /// </summary>
        private bool UpdateMatlPlanParams()
        {
            bool returnvalue;

            try
            {
                // Update Status information
                _calralorCommon.UpdateStatus("MatlPlanGenerate Form - Updating Matl Plan Parameters record...", SAPbouiCOM.BoStatusBarMessageType.smt_Warning);


                // Point a datasource references
                SAPbouiCOM.UserDataSources oDS = _form.DataSources.UserDataSources;


                ParamRec.FcstCode = oDS.Item("U_FcstCd").ValueEx;

                // When the text is empty or not a whole number, int.TryParse leaves the out value
                // at 0. So "" or "3.5" is stored as 0 without an error, and the same holds for
                // every numeric field below.
                int.TryParse(oDS.Item("U_POPri").ValueEx, out int tmpPOPri);
                ParamRec.PoPri = tmpPOPri;

                int.TryParse(oDS.Item("U_SOPri").ValueEx, out int tmpSOPri);
                ParamRec.SoPri = tmpSOPri;


                int.TryParse(oDS.Item("U_QUPri").ValueEx, out int tmpQUPri);
                ParamRec.QuPri = tmpQUPri;


                int.TryParse(oDS.Item("U_PrdOPri").ValueEx, out int tmpProdOPri);
                ParamRec.ProdOPri = tmpProdOPri;


                int.TryParse(oDS.Item("U_PrdCPri").ValueEx, out int tmpProdCPri);
                ParamRec.ProdCPri = tmpProdCPri;


                int.TryParse(oDS.Item("U_FcstPri").ValueEx, out int tmpFcstPri);
                ParamRec.FcstPri = tmpFcstPri;


                int.TryParse(oDS.Item("U_PODSup").ValueEx, out int tmpPODSup);
                ParamRec.PODaysSupply = tmpPODSup;


                int.TryParse(oDS.Item("U_PrdDSup").ValueEx, out int tmpPrdDSup);
                ParamRec.ProdDaysSupply = tmpPrdDSup;


                int.TryParse(oDS.Item("U_POExD").ValueEx, out int tmpPOExD);
                ParamRec.PoExpediteDays = tmpPOExD;


                int.TryParse(oDS.Item("U_PODelD").ValueEx, out int tmpPODelD);
                ParamRec.PoDelayDays = tmpPODelD;


                int.TryParse(oDS.Item("U_PrdExD").ValueEx, out int tmpPrdExD);
                ParamRec.ProdExpediteDays = tmpPrdExD;


                int.TryParse(oDS.Item("U_PrdDelD").ValueEx, out int tmpPrdDelD);
                ParamRec.ProdDelayDays = tmpPrdDelD;


                int.TryParse(oDS.Item("U_FcstCB").ValueEx, out int tmpFCB);
                ParamRec.FcstConBefore = tmpFCB;


                int.TryParse(oDS.Item("U_FcstCA").ValueEx, out int tmpFCA);
                ParamRec.FcstConAfter = tmpFCA;


                int.TryParse(oDS.Item("U_SSPri").ValueEx, out int tmpSSPri);
                ParamRec.SsPri = tmpSSPri;


                int.TryParse(oDS.Item("U_AlcInvD").ValueEx, out int tmpAlcInvD);
                ParamRec.AllocInvThruDays = tmpAlcInvD;


                int.TryParse(oDS.Item("U_Dck2Stk").ValueEx, out int tmpDckToStk);
                ParamRec.DockToStockDays = tmpDckToStk;


                // These settings are copied as the raw ValueEx strings, with no parsing or
                // checking.
                ParamRec.PlanByWhs = oDS.Item("U_PByWhs").ValueEx;
                ParamRec.CmbPoQtyForDisc = oDS.Item("U_CmbPoQ").ValueEx;
                ParamRec.RndUpPlanSup = oDS.Item("U_RndPSup").ValueEx;
                ParamRec.PrdOrdSupType = oDS.Item("U_POrdSTy").ValueEx;
                ParamRec.PrdOrdCParDue = oDS.Item("U_POrdSD").ValueEx;
                ParamRec.PoUseCalendar = oDS.Item("U_PoCal").ValueEx;
                ParamRec.ProdUseCalendar = oDS.Item("U_PrdCal").ValueEx;
                ParamRec.ProjAvail = oDS.Item("U_PAvail").ValueEx;
                ParamRec.MsgDifWhs = oDS.Item("U_MsgDWhs").ValueEx;
                ParamRec.MsgEoq = oDS.Item("U_MsgEOQ").ValueEx;
                ParamRec.MsgOMin = oDS.Item("U_MsgOMin").ValueEx;
                ParamRec.MsgMultSup = oDS.Item("U_MsgMSup").ValueEx;

                int.TryParse(oDS.Item("U_MthsAvg").ValueEx, out int tmpMthsAvg);
                ParamRec.MthsAvg = tmpMthsAvg;


                oDS = null;


                if (!ParamRec.UpdateRecord())
                {
                    _calralorCommon.UpdateStatus("Error Updating Matl Plan Parameters Record", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                }
                else
                {
                    _calralorCommon.UpdateStatus("MatlPlanGenerate Form - Matl Plan Parameters Record Updated Successfully.", SAPbouiCOM.BoStatusBarMessageType.smt_Success);
                }

                // Reached whether or not UpdateRecord succeeded.
                returnvalue = true;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);

                returnvalue = false;
            }


            return returnvalue;
        }

        /// <summary>
        /// Saves one new LBSIPEGW object per visible matrix row. At the first row whose save fails,
        /// it shows an error and returns false at once, so earlier rows stay saved and the matrix
        /// is not reloaded. When every row succeeds, it reloads the matrix and puts the form in OK
        /// mode.
        /// </summary>
        private bool UpdateMatlPlanWhse()
        {
            bool returnvalue;
            SAPbouiCOM.Matrix oMatirx = default(SAPbouiCOM.Matrix);
            LBSIPEGW oMatlPlanWhse;

            try
            {


                // Freezing stops the form from redrawing while rows are read. The finally block
                // unfreezes it on every exit path, including the early return inside the loop.
                _form.Freeze(true);

                oMatirx = (SAPbouiCOM.Matrix)(_form.Items.Item("mtxWhs").Specific);

                // Matrix rows are numbered from 1, so the loop runs from 1 to VisualRowCount
                // inclusive. With zero rows nothing is saved, but the matrix is still cleared and
                // reloaded.
                for (int i = 1; (i <= oMatirx.VisualRowCount); i++)
                {
                    // GetLineData loads row i's cell values into the data sources bound to its
                    // columns, and the lines below read them from there.
                    oMatirx.GetLineData(i);

                    oMatlPlanWhse = new LBSIPEGW(ref _calralorCommon, ref _sboCompany, ref _sboApplication);
                    SAPbouiCOM.UserDataSources oSrcMatrix = _form.DataSources.UserDataSources;

                    oMatlPlanWhse.Code = oSrcMatrix.Item("U_Code2").ValueEx;
                    oMatlPlanWhse.WhsCode = oSrcMatrix.Item("U_cWhsCode").ValueEx;
                    oMatlPlanWhse.WhsActive = oSrcMatrix.Item("U_cWhsAct").ValueEx;

                    int.TryParse(oSrcMatrix.Item("U_cWhsPri").ValueEx, out int tmpPri);
                    oMatlPlanWhse.WhsPri = tmpPri;

                    oSrcMatrix = null;

                    // A row without a warehouse (an added row left empty) has nothing to save.
                    if (oMatlPlanWhse.WhsCode != "" && !oMatlPlanWhse.UpdateRecord())
                    {
                        _calralorCommon.UpdateStatus("Error Updating Matl Plan Warehouse Record", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                        return false;
                    }
                }

                _form.Freeze(true);

                // The matrix is rebuilt after saving so that it shows the stored rows rather than
                // the edited ones.
                ClearDataSourceMatrix();

                LoadMatrixDetails();

                // OK mode marks the form as having no unsaved changes once the save and reload are
                // done.
                _form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;

                _form.Freeze(false);

                returnvalue = true;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);

                returnvalue = false;
            }
            finally
            {
                _form.Freeze(false);
                object oMatrixObj = oMatirx;
                // The matrix COM object is released here so that it is freed after success, an
                // exception or the early return.
                _calralorCommon.ReleaseComObject(ref oMatrixObj, false);
            }

            return returnvalue;
        }


        private void DeleteWhsRow()
        {
            SAPbouiCOM.Matrix oMatrix = default(SAPbouiCOM.Matrix);
            SAPbobsCOM.Recordset oRecordSet = default(SAPbobsCOM.Recordset);

            try
            {


                oMatrix = (SAPbouiCOM.Matrix)(_form.Items.Item("mtxWhs").Specific);

                oRecordSet = (Recordset)(_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset));

                // If the Row was not a New Row, Then delete the row from the DB
                if (((EditText)(((Column)(oMatrix.Columns.Item("Code2"))).Cells.Item(_rtClickDelPosRow).Specific)).Value != "")
                {
                    // Each single quote in the code is doubled so it stays inside the SQL string
                    // literal; for example, A'1 becomes 'A''1'.
                    string strCode = ((EditText)(((Column)(oMatrix.Columns.Item("Code2"))).Cells.Item(_rtClickDelPosRow).Specific)).Value.ToString();

                    // Format the SQL to clear the details
                    string strSQL = "DELETE FROM [@LBSIPEGW] with (rowlock) WHERE Code = '" + strCode.Replace("'", "''") + "'";
                    oRecordSet.DoQuery(strSQL);

                    _calralorCommon.UpdateStatus("MatlPlanGenerate Form - Row deleted successfully.", SAPbouiCOM.BoStatusBarMessageType.smt_Success);

                    // The matrix row is removed only after DoQuery returns. If the query throws,
                    // the catch block skips this line and the row stays visible.
                    oMatrix.DeleteRow(_rtClickDelPosRow);
                }
                // If the Row did not exist in the DB then just Delete the Row
                else
                {
                    oMatrix.DeleteRow(_rtClickDelPosRow);
                }

                // Both branches end in OK mode, so the removal is not left as a pending edit for
                // the form to save.
                _form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
            finally
            {
                // Both COM objects are released even if the matrix lookup or the query throws. The
                // variable oComObj is reused to pass each of them by reference.
                object oComObj = oMatrix;
                _calralorCommon.ReleaseComObject(ref oComObj, false);
                oComObj = oRecordSet;
                _calralorCommon.ReleaseComObject(ref oComObj, true);
            }
        }



    }
}
