/*
 * Each method runs one SQL step of material planning, and all but one do it by naming a stored
 * procedure on the Command of a DI API Recordset. Parameters are set by position from the last
 * code of a user table (read through _calralorCommon.GetLastUdtCode), from ParamRec settings and,
 * for most methods, from a caller's warehouse list. ClearMatlPlanTables instead sends DELETE
 * statements that empty the same five tables the other methods read last codes from. Every method
 * reports any exception through HandleException and returns false rather than throwing, and
 * releases its Recordset in finally. The demand methods pass the last @LBSIPEGD code and the
 * supply methods the last @LBSIPEGS code.
 */
using System;
using SAPbobsCOM;
using BraleVex;

namespace LanroVo
{
    public partial class LanroVoGenerate
    {
        #region Subroutines
        /// <summary>
        /// Create supply & demand records to cover excess inventory before generating
        /// planned purchase and production orders.
        /// </summary>
        private bool CreateExcessSupDem()
        {
            // ret is set in both try and catch, so true means only that Execute returned without
            // an exception. A procedure that runs but changes nothing still gives true.
            bool ret;
            // Declared outside try so that finally can reach it. It is still null there if
            // GetBusinessObject throws.
            Recordset MyRecordset = null;
            try
            {
                // The Recordset is used only for its Command, which runs the stored procedure
                // named below instead of a text query.
                MyRecordset = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                Command MyCommand = MyRecordset.Command;
                MyCommand.Name = "LanroVoExcessSupDem";
                // Parameters are set by position, so each index must match the procedure's
                // parameter order. This procedure gets one value, the last code of @LBSIPEGR.
                MyCommand.Parameters.Item(1).Value = _calralorCommon.GetLastUdtCode("@LBSIPEGR");
                MyCommand.Execute();
                // Drops the local reference to the Command before the Recordset that owns it is
                // released in finally.
                MyCommand = null;
                ret = true;
            }
            catch (Exception ex)
            {
                // The error is reported here and not rethrown. Callers see only false, so a caller
                // that ignores the return value carries on after a failed procedure. The prefix is
                // the runtime class and method name, e.g. "LanroVoGenerate.CreateExcessSupDem".
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name,
                    System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                ret = false;
            }
            finally
            {
                // Copied into an object local because ReleaseComObject takes a ref object, and C#
                // will not pass a Recordset variable by ref as object.
                object comObject = MyRecordset;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
            return ret;
        }

        /// <summary>
        /// Runs LanroVoUpdPegMsgs with the expedite and delay windows and the message switches
        /// from ParamRec. Returns false after reporting if the procedure fails.
        /// </summary>
        private bool UpdatePeggingMsgs()
        {
            Recordset MyRecordset = null;
            bool ret;
            try
            {
                MyRecordset = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                Command MyCommand = MyRecordset.Command;
                MyCommand.Name = "LanroVoUpdPegMsgs";
                // Parameters 1 to 4 are day counts: purchase order expedite and delay first, then
                // production expedite and delay. Swapping two of them would give the procedure the
                // wrong window with no error here.
                MyCommand.Parameters.Item(1).Value = ParamRec.PoExpediteDays;
                MyCommand.Parameters.Item(2).Value = ParamRec.PoDelayDays;
                MyCommand.Parameters.Item(3).Value = ParamRec.ProdExpediteDays;
                MyCommand.Parameters.Item(4).Value = ParamRec.ProdDelayDays;
                // Parameters 5 to 8 are the four message switches. Their order must match the
                // procedure, or a setting lands in another switch's slot.
                MyCommand.Parameters.Item(5).Value = ParamRec.MsgDifWhs;
                MyCommand.Parameters.Item(6).Value = ParamRec.MsgEoq;
                MyCommand.Parameters.Item(7).Value = ParamRec.MsgOMin;
                MyCommand.Parameters.Item(8).Value = ParamRec.MsgMultSup;
                MyCommand.Execute();
                MyCommand = null;
                ret = true;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name,
                    System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                ret = false;
            }
            finally
            {
                object comObject = MyRecordset;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
            return ret;
        }

        private bool CreateOrderRec()
        {
            bool ret;
            Recordset MyRecordset = null;
            try
            {
                MyRecordset = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                Command MyCommand = MyRecordset.Command;
                MyCommand.Name = "LanroVoCreateOrdRec";
                MyCommand.Parameters.Item(1).Value = _calralorCommon.GetLastUdtCode("@LBSIPEGO");
                MyCommand.Parameters.Item(2).Value = ParamRec.PODaysSupply;
                MyCommand.Parameters.Item(3).Value = ParamRec.ProdDaysSupply;
                // DockToStockDays and the calendar switches are also sent by
                // CreateProdOrderBomDemand, so changing them in ParamRec affects both procedures.
                MyCommand.Parameters.Item(4).Value = ParamRec.DockToStockDays;
                MyCommand.Parameters.Item(5).Value = ParamRec.RndUpPlanSup;
                MyCommand.Parameters.Item(6).Value = ParamRec.PoUseCalendar;
                MyCommand.Parameters.Item(7).Value = ParamRec.ProdUseCalendar;
                MyCommand.Execute();
                MyCommand = null;
                ret = true;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name,
                    System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                ret = false;
            }
            finally
            {
                object comObject = MyRecordset;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
            return ret;
        }

        private bool CreateProjectedAvail(string whsList)
        {
            bool ret;
            Recordset MyRecordset = null;
            try
            {
                MyRecordset = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                Command MyCommand = MyRecordset.Command;
                MyCommand.Name = "LanroVoCreateProjAvail";
                MyCommand.Parameters.Item(1).Value = _calralorCommon.GetLastUdtCode("@LBSIMATLPA");
                MyCommand.Parameters.Item(2).Value = whsList;
                MyCommand.Parameters.Item(3).Value = ParamRec.PlanByWhs;
                MyCommand.Execute();
                MyCommand = null;
                ret = true;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name,
                    System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                ret = false;
            }
            finally
            {
                object comObject = MyRecordset;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
            return ret;
        }

        /// <summary>
        /// Empties all five tables whose last codes the other methods in this class read. It does
        /// this with a single DoQuery call and not through a stored procedure.
        /// </summary>
        private bool ClearMatlPlanTables()
        {
            // Clean up each of the planned materials tables
            bool ret;
            Recordset MyRecordset = null;
            try
            {
                MyRecordset = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                // The five DELETE statements go to the server as one batch, separated only by
                // spaces. with (rowlock) asks for row locks instead of table locks. No transaction
                // is started in this method.
                string tblNames = @"DELETE FROM [@LBSIPEGS] with (rowlock) DELETE FROM [@LBSIPEGD] with (rowlock) " +
                    @"DELETE FROM [@LBSIPEGR] with (rowlock) DELETE FROM [@LBSIPEGO] with (rowlock) " +
                    @"DELETE FROM [@LBSIMATLPA] with (rowlock) ";
                // DoQuery runs text directly, so the table names in the string must match the user
                // tables exactly, including the brackets needed for names that start with @.
                MyRecordset.DoQuery(tblNames);
                ret = true;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name,
                    System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                ret = false;
            }
            finally
            {
                object comObject = MyRecordset;
                // Passes true as the second argument, where every other method in this class
                // passes false.
                _calralorCommon.ReleaseComObject(ref comObject, true);
            }
            return ret;
        }

        private bool CreateSalesOrderDemand(string whsList, bool procSalesOrder)
        {
            bool ret;
            Recordset MyRecordset = null;
            try
            {
                MyRecordset = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                Command MyCommand = MyRecordset.Command;
                MyCommand.Name = "LanroVoCreateSoDem";
                MyCommand.Parameters.Item(1).Value = _calralorCommon.GetLastUdtCode("@LBSIPEGD");
                // Parameter 3 is set before parameter 2. Only the index decides which slot a value
                // fills, so the order of assignment does not matter.
                MyCommand.Parameters.Item(3).Value = whsList;
                // Example: with procSalesOrder true the procedure receives (last code, SoPri,
                // whsList, "Y"). With false it receives (last code, QuPri, whsList, "N").
                if (procSalesOrder)
                {
                    MyCommand.Parameters.Item(2).Value = ParamRec.SoPri;
                    MyCommand.Parameters.Item(4).Value = "Y";
                }
                else
                {
                    MyCommand.Parameters.Item(2).Value = ParamRec.QuPri;
                    MyCommand.Parameters.Item(4).Value = "N";
                }
                MyCommand.Execute();
                MyCommand = null;
                ret = true;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name,
                    System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                ret = false;
            }
            finally
            {
                object comObject = MyRecordset;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
            return ret;
        }

        private bool CreateForecastDemand(string whsList)
        {
            bool ret;
            Recordset MyRecordset = null;
            try
            {
                MyRecordset = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                Command MyCommand = MyRecordset.Command;
                MyCommand.Name = "LanroVoCreateFcstDem";
                MyCommand.Parameters.Item(1).Value = _calralorCommon.GetLastUdtCode("@LBSIPEGD");
                MyCommand.Parameters.Item(2).Value = ParamRec.FcstPri;
                MyCommand.Parameters.Item(3).Value = whsList;
                MyCommand.Execute();
                MyCommand = null;
                ret = true;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name,
                    System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                ret = false;
            }
            finally
            {
                object comObject = MyRecordset;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
            return ret;
        }

        /// <summary>
        /// Runs LanroVoCreatePrdOrdBomDem with seven positional values. ProdUseCalendar and
        /// DockToStockDays are the same settings CreateOrderRec sends, and PrdOrdSupType is also
        /// sent by CreateProdOrderSupply, so each of these ParamRec values reaches more than one
        /// procedure.
        /// </summary>
        private bool CreateProdOrderBomDemand(string whsList)
        {
            bool ret;
            Recordset MyRecordset = null;
            try
            {
                MyRecordset = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                // Generate Production Order BOM Demand
                Command MyCommand = MyRecordset.Command;
                MyCommand.Name = "LanroVoCreatePrdOrdBomDem";
                MyCommand.Parameters.Item(1).Value = _calralorCommon.GetLastUdtCode("@LBSIPEGD");
                MyCommand.Parameters.Item(2).Value = ParamRec.ProdCPri;
                MyCommand.Parameters.Item(3).Value = whsList;
                MyCommand.Parameters.Item(4).Value = ParamRec.ProdUseCalendar;
                // Parameters 5 and 6 are the two production order settings. Positions 4 to 7 must
                // keep this order to match the procedure.
                MyCommand.Parameters.Item(5).Value = ParamRec.PrdOrdCParDue;
                MyCommand.Parameters.Item(6).Value = ParamRec.PrdOrdSupType;
                MyCommand.Parameters.Item(7).Value = ParamRec.DockToStockDays;
                MyCommand.Execute();
                MyCommand = null;
                ret = true;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name,
                    System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                ret = false;
            }
            finally
            {
                object comObject = MyRecordset;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
            return ret;
        }

        private bool CreateSafetyStockDemand(string whsList)
        {
            bool ret;
            Recordset MyRecordset = null;
            try
            {
                MyRecordset = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                Command MyCommand = MyRecordset.Command;
                MyCommand.Name = "LanroVoCreateSafetyStkDem";
                MyCommand.Parameters.Item(1).Value = _calralorCommon.GetLastUdtCode("@LBSIPEGD");
                MyCommand.Parameters.Item(2).Value = ParamRec.SsPri;
                MyCommand.Parameters.Item(3).Value = whsList;
                MyCommand.Execute();
                MyCommand = null;
                ret = true;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name,
                    System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                ret = false;
            }
            finally
            {
                object comObject = MyRecordset;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
            return ret;
        }

        private bool CreateNegativePoDemand(string whsList)
        {
            bool ret;
            Recordset MyRecordset = null;
            try
            {
                MyRecordset = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                Command MyCommand = MyRecordset.Command;
                MyCommand.Name = "LanroVoCreateNegPoDem";
                MyCommand.Parameters.Item(1).Value = _calralorCommon.GetLastUdtCode("@LBSIPEGD");
                // Uses ParamRec.SoPri, the same value CreateSalesOrderDemand sends when
                // procSalesOrder is true, so changing that setting moves both priorities together.
                MyCommand.Parameters.Item(2).Value = ParamRec.SoPri;
                MyCommand.Parameters.Item(3).Value = whsList;
                MyCommand.Execute();
                MyCommand = null;
                ret = true;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name,
                    System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                ret = false;
            }
            finally
            {
                object comObject = MyRecordset;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
            return ret;
        }
        private bool ConsumeForecastDemand(string whsList)
        {
            bool ret;
            Recordset MyRecordset = null;
            try
            {
                MyRecordset = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                Command MyCommand = MyRecordset.Command;
                MyCommand.Name = "LanroVoConsumeForecast";
                MyCommand.Parameters.Item(1).Value = _calralorCommon.GetLastUdtCode("@LBSIPEGD");
                MyCommand.Parameters.Item(2).Value = whsList;
                // Slots 3 and 4 carry the before and after settings in that order. Exchanging them
                // would pass each value where the procedure expects the other.
                MyCommand.Parameters.Item(3).Value = ParamRec.FcstConBefore;
                MyCommand.Parameters.Item(4).Value = ParamRec.FcstConAfter;
                MyCommand.Execute();
                MyCommand = null;
                ret = true;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name,
                    System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                ret = false;
            }
            finally
            {
                object comObject = MyRecordset;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
            return ret;
        }

        private bool CreateProdOrderSupply(string whsList)
        {
            bool ret;
            Recordset MyRecordset = null;
            try
            {
                MyRecordset = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                Command MyCommand = MyRecordset.Command;
                MyCommand.Name = "LanroVoCreatePrdOrdSup";
                MyCommand.Parameters.Item(1).Value = _calralorCommon.GetLastUdtCode("@LBSIPEGS");
                MyCommand.Parameters.Item(2).Value = ParamRec.ProdOPri;
                MyCommand.Parameters.Item(3).Value = whsList;
                MyCommand.Parameters.Item(4).Value = ParamRec.PrdOrdSupType;
                MyCommand.Execute();
                MyCommand = null;
                ret = true;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name,
                    System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                ret = false;
            }
            finally
            {
                object comObject = MyRecordset;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
            return ret;
        }

        private bool CreatePurchaseOrderSupply(string whsList)
        {
            bool ret;
            Recordset MyRecordset = null;
            try
            {
                MyRecordset = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                Command MyCommand = MyRecordset.Command;
                MyCommand.Name = "LanroVoCreatePoSup";
                MyCommand.Parameters.Item(1).Value = _calralorCommon.GetLastUdtCode("@LBSIPEGS");
                MyCommand.Parameters.Item(2).Value = ParamRec.PoPri;
                MyCommand.Parameters.Item(3).Value = whsList;
                MyCommand.Execute();
                MyCommand = null;
                ret = true;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name,
                    System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                ret = false;
            }
            finally
            {
                object comObject = MyRecordset;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
            return ret;
        }

        private bool CreateQtyOnHandSupply(string whsList)
        {
            bool ret;
            Recordset MyRecordset = null;
            try
            {
                MyRecordset = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                Command MyCommand = MyRecordset.Command;
                MyCommand.Name = "LanroVoCreateOnHandSup";
                MyCommand.Parameters.Item(1).Value = _calralorCommon.GetLastUdtCode("@LBSIPEGS");
                // A literal 1 fills the slot where the other supply methods pass a ParamRec
                // priority, so this value does not follow any setting.
                MyCommand.Parameters.Item(2).Value = 1;
                MyCommand.Parameters.Item(3).Value = whsList;
                MyCommand.Execute();
                MyCommand = null;
                ret = true;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name,
                    System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                ret = false;
            }
            finally
            {
                object comObject = MyRecordset;
                // The same release path as the other procedure methods, with false as the second
                // argument. It runs whether Execute succeeded or threw.
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
            return ret;
        }
        #endregion
    }
}
