using System;
using SAPbobsCOM;

namespace LanroVo
{
    /// <summary>
    /// One row of @LBSIPEGW, the warehouses planning runs over: warehouse code, priority (lower
    /// first) and whether it is planned (Y/N). Written through the user table object.
    /// </summary>
    public class LBSIPEGW
    {
        private const string _TABLE_NAME = "LBSIPEGW";
        private BraleVex.BraleVex _calralorCommon;
        private SAPbobsCOM.Company _sboCompany;
        private SAPbouiCOM.Application _sboApplication;

        public LBSIPEGW(ref BraleVex.BraleVex calralorCommon, ref SAPbobsCOM.Company sboCompany, ref SAPbouiCOM.Application sboApplication)
        {
            _calralorCommon = calralorCommon;
            _sboCompany = sboCompany;
            _sboApplication = sboApplication;
        }

        #region Properties

        /// <summary>Empty for a row not stored yet; UpdateRecord then adds it under the next Code.</summary>
        public string Code { get; set; } = "";
        public string WhsCode { get; set; } = "";
        public int WhsPri { get; set; }
        public string WhsActive { get; set; } = "Y";

        #endregion

        #region Methods

        /// <summary>
        /// Stores the row: updates the record with this Code, or adds a new one when Code is empty.
        /// A row without a warehouse code is not stored.
        /// </summary>
        public bool UpdateRecord()
        {
            SAPbobsCOM.UserTable table = null;
            try
            {
                if (WhsCode == "")
                {
                    return false;
                }

                table = _sboCompany.UserTables.Item(_TABLE_NAME);
                bool adding = Code == "" || !table.GetByKey(Code);
                if (adding)
                {
                    if (Code == "")
                    {
                        Code = _calralorCommon.GetNextUdtCode("@" + _TABLE_NAME);
                    }
                    table.Code = Code;
                    table.Name = Code;
                }
                table.UserFields.Fields.Item("U_WhsCode").Value = WhsCode;
                table.UserFields.Fields.Item("U_WhsPri").Value = WhsPri;
                table.UserFields.Fields.Item("U_Active").Value = WhsActive;

                int retCode = adding ? table.Add() : table.Update();
                if (retCode != 0)
                {
                    int errCode;
                    string errMsg;
                    _sboCompany.GetLastError(out errCode, out errMsg);
                    _calralorCommon.UpdateStatus("Error Updating @" + _TABLE_NAME + " " + WhsCode + " - " + errCode + "-" + errMsg, SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                return false;
            }
            finally
            {
                object comObj = table;
                _calralorCommon.ReleaseComObject(ref comObj, false);
            }
        }

        /// <summary>
        /// Seeds one active row per warehouse of the company, the company's default warehouse
        /// first, the others by code.
        /// </summary>
        public bool AddInitialRecords()
        {
            SAPbobsCOM.Recordset oRset = null;
            try
            {
                oRset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                oRset.DoQuery("SELECT OWHS.WhsCode FROM OWHS (nolock) LEFT JOIN OADM (nolock) ON OADM.DfltWhs = OWHS.WhsCode ORDER BY (CASE WHEN OADM.DfltWhs IS NULL THEN 1 ELSE 0 END), OWHS.WhsCode");
                int priority = 1;
                bool added = true;
                while (!oRset.EoF)
                {
                    Code = "";
                    WhsCode = oRset.Fields.Item("WhsCode").Value.ToString();
                    WhsPri = priority++;
                    WhsActive = "Y";
                    added &= UpdateRecord();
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
                object comObj = oRset;
                _calralorCommon.ReleaseComObject(ref comObj, true);
            }
        }

        #endregion
    }
}
