/*
 * Seeds the planner user table from the company's users. The constructor only stores the shared
 * helper, company and application references. AddInitialRecords reads every user whose code has at
 * most 8 characters and adds each code that is not yet in the table, named after the user. A
 * failed add is reported on the status bar and the loop goes on with the next user. The method
 * returns false when any add failed or an exception was caught. Both COM objects it uses are
 * released in finally.
 */
using System;
using SAPbobsCOM;

namespace LanroVo
{
    /// <summary>
    /// The planners (@LBSIMATLPL: Code and Name). An item's planner (OITM.U_CALRALORPlanner) is a
    /// Code of this table; the order recommendations filter by it.
    /// </summary>
    public class LBSIMATLPL
    {
        private const string _TABLE_NAME = "LBSIMATLPL";
        private BraleVex.BraleVex _calralorCommon;
        private SAPbobsCOM.Company _sboCompany;
        private SAPbouiCOM.Application _sboApplication;

        public LBSIMATLPL(ref BraleVex.BraleVex calralorCommon, ref SAPbobsCOM.Company sboCompany, ref SAPbouiCOM.Application sboApplication)
        {
            _calralorCommon = calralorCommon;
            _sboCompany = sboCompany;
            _sboApplication = sboApplication;
        }

        /// <summary>
        /// Seeds one planner per company user whose user code fits a planner code (8 characters),
        /// named after the user. Users already listed are skipped.
        /// </summary>
        public bool AddInitialRecords()
        {
            SAPbobsCOM.Recordset oRset = null;
            SAPbobsCOM.UserTable table = null;
            try
            {
                oRset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                // Only user codes of at most 8 characters are read, so every seeded Code fits a
                // planner code. They are read in code order.
                oRset.DoQuery("SELECT USER_CODE, U_NAME FROM OUSR (nolock) WHERE LEN(USER_CODE) <= 8 ORDER BY USER_CODE");
                table = _sboCompany.UserTables.Item(_TABLE_NAME);
                bool added = true;
                while (!oRset.EoF)
                {
                    string code = oRset.Fields.Item("USER_CODE").Value.ToString();
                    // A user already in the table is left untouched, and its name is not
                    // refreshed.
                    if (!table.GetByKey(code))
                    {
                        table.Code = code;
                        table.Name = oRset.Fields.Item("U_NAME").Value.ToString();
                        // A failure is recorded but does not stop the loop, so the remaining users
                        // are still seeded.
                        if (table.Add() != 0)
                        {
                            int errCode;
                            string errMsg;
                            _sboCompany.GetLastError(out errCode, out errMsg);
                            _calralorCommon.UpdateStatus("Error Adding @" + _TABLE_NAME + " " + code + " - " + errCode + "-" + errMsg, SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                            added = false;
                        }
                    }
                    // The cursor advances for every row, whether it was added, skipped or failed.
                    oRset.MoveNext();
                }
                return added;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                return false;
            }
            finally
            {
                // The table and the recordset are released on every path, including after an
                // exception.
                object comObj = table;
                _calralorCommon.ReleaseComObject(ref comObj, false);
                comObj = oRset;
                _calralorCommon.ReleaseComObject(ref comObj, true);
            }
        }
    }
}
