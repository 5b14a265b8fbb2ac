/*
 * Reads and writes the single planning parameter record of @LBSIPEGP. GetRecord first runs
 * FirstCode, which finds the lowest Code by SQL and reads the last generation statistics. It then
 * loads every setting through the user table object into the properties. UpdateRecord writes the
 * properties back to the record named by Code, so Code must first be set by GetRecord or
 * AddInitialRecord. AddInitialRecord creates the default record only when the table is empty. Text
 * and Number convert field values, and Result turns a DI return code into true or a status bar
 * error.
 */
using System;
using System.Globalization;
using SAPbobsCOM;

namespace LanroVo
{
    /// <summary>
    /// The planning parameter record: the one row of @LBSIPEGP (priorities, lead, expedite and
    /// delay days, forecast settings, option switches and the last generation statistics). It is
    /// read and written through the user table object, so no value is placed in SQL text.
    /// </summary>
    public class LBSIPEGP
    {
        private const string _TABLE_NAME = "LBSIPEGP";
        private BraleVex.BraleVex _calralorCommon;
        private SAPbobsCOM.Company _sboCompany;
        private SAPbouiCOM.Application _sboApplication;

        public LBSIPEGP(ref BraleVex.BraleVex calralorCommon, ref SAPbobsCOM.Company sboCompany, ref SAPbouiCOM.Application sboApplication)
        {
            _calralorCommon = calralorCommon;
            _sboCompany = sboCompany;
            _sboApplication = sboApplication;
        }

        #region Properties

        /// <summary>
        /// Set by GetRecord or AddInitialRecord. UpdateRecord finds the record to change by this
        /// value.
        /// </summary>
        public string Code { get; set; } = "";
        public string FcstCode { get; set; } = "";
        /// <summary>
        /// The numeric settings start at 0 on a new object, which is what AddInitialRecord writes
        /// for those it does not set.
        /// </summary>
        public int PoPri { get; set; }
        public int SoPri { get; set; }
        public int QuPri { get; set; }
        public int ProdOPri { get; set; }
        public int ProdCPri { get; set; }
        public int FcstPri { get; set; }
        public int PODaysSupply { get; set; }
        public int ProdDaysSupply { get; set; }
        public int PoExpediteDays { get; set; }
        public int PoDelayDays { get; set; }
        public int ProdExpediteDays { get; set; }
        public int ProdDelayDays { get; set; }
        public int FcstConBefore { get; set; }
        public int FcstConAfter { get; set; }
        public int SsPri { get; set; }
        public int AllocInvThruDays { get; set; }
        public int DockToStockDays { get; set; }
        /// <summary>
        /// These flag defaults ("N", and "A" for PrdOrdSupType) are the values a newly added record
        /// receives, because AddInitialRecord does not set them.
        /// </summary>
        public string PlanByWhs { get; set; } = "N";
        public string CmbPoQtyForDisc { get; set; } = "N";
        public string RndUpPlanSup { get; set; } = "N";
        public string PrdOrdSupType { get; set; } = "A";
        public string PrdOrdCParDue { get; set; } = "N";
        public string PoUseCalendar { get; set; } = "N";
        public string ProdUseCalendar { get; set; } = "N";
        public string ProjAvail { get; set; } = "N";
        public string MsgDifWhs { get; set; } = "N";
        public string MsgEoq { get; set; } = "N";
        public string MsgOMin { get; set; } = "N";
        public string MsgMultSup { get; set; } = "N";
        /// <summary>
        /// Stored in U_NumMthsAvg, a field name that differs from this property's name.
        /// </summary>
        public int MthsAvg { get; set; }

        /// <summary>Last generation start and end dates as yyyyMMdd, times as HHmm, user as user code.</summary>
        public string LastGenStDate { get; private set; } = "";
        public string LastGenStTime { get; private set; } = "";
        public string LastGenEndDate { get; private set; } = "";
        public string LastGenEndTime { get; private set; } = "";
        public string LastGenUser { get; private set; } = "";

        #endregion

        #region Methods

        /// <summary>
        /// Loads the parameter record (the lowest Code). Returns false when the table holds none.
        /// </summary>
        public bool GetRecord()
        {
            SAPbobsCOM.UserTable table = null;
            try
            {
                // FirstCode runs before the table is opened and fills the generation statistics
                // even when the load below fails.
                string code = FirstCode();
                table = _sboCompany.UserTables.Item(_TABLE_NAME);
                // With no record, false is returned and the setting properties keep whatever they
                // held before.
                if (code == "" || !table.GetByKey(code))
                {
                    return false;
                }

                Code = table.Code;
                // Text gives the invariant text of a field, and Number turns text that is not an
                // integer into 0.
                FcstCode = Text(table, "U_FcstCode");
                PoPri = Number(table, "U_POPri");
                SoPri = Number(table, "U_SOPri");
                QuPri = Number(table, "U_QUPri");
                ProdOPri = Number(table, "U_ProdOPri");
                ProdCPri = Number(table, "U_ProdCPri");
                FcstPri = Number(table, "U_FcstPri");
                PODaysSupply = Number(table, "U_PODaysSupply");
                ProdDaysSupply = Number(table, "U_ProdDaysSupply");
                PoExpediteDays = Number(table, "U_POExpediteDays");
                PoDelayDays = Number(table, "U_PODelayDays");
                ProdExpediteDays = Number(table, "U_ProdExpediteDays");
                ProdDelayDays = Number(table, "U_ProdDelayDays");
                FcstConBefore = Number(table, "U_FcstConBefore");
                FcstConAfter = Number(table, "U_FcstConAfter");
                SsPri = Number(table, "U_SSPri");
                AllocInvThruDays = Number(table, "U_AllocInvThruDays");
                DockToStockDays = Number(table, "U_DockToStockDays");
                PlanByWhs = Text(table, "U_PlanByWhs");
                CmbPoQtyForDisc = Text(table, "U_CmbPoQtyForDisc");
                RndUpPlanSup = Text(table, "U_RndUpPlanSup");
                PrdOrdSupType = Text(table, "U_PrdOrdSupType");
                PrdOrdCParDue = Text(table, "U_PrdOrdCParDue");
                PoUseCalendar = Text(table, "U_PoUseCalendar");
                ProdUseCalendar = Text(table, "U_ProdUseCalendar");
                ProjAvail = Text(table, "U_ProjAvail");
                MsgDifWhs = Text(table, "U_MsgDifWhs");
                MsgEoq = Text(table, "U_MsgEOQ");
                MsgOMin = Text(table, "U_MsgOMIN");
                MsgMultSup = Text(table, "U_MsgMultSup");
                MthsAvg = Number(table, "U_NumMthsAvg");
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions from FirstCode also end here, since FirstCode catches nothing.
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
        /// Writes the settings back to the record with this Code. The generation statistics are
        /// left as they are.
        /// </summary>
        public bool UpdateRecord()
        {
            SAPbobsCOM.UserTable table = null;
            try
            {
                table = _sboCompany.UserTables.Item(_TABLE_NAME);
                // If the record with this Code no longer exists, false is returned without a
                // status message.
                if (!table.GetByKey(Code))
                {
                    return false;
                }
                // WriteSettings covers only the settings, so the last generation fields stay as
                // stored.
                WriteSettings(table);
                // A non-zero return code is reported on the status bar by Result.
                return Result(table.Update());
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
        /// Adds the default parameter record when the table has none. True only when it was added
        /// now, so the callers seed the warehouse and planner defaults once, together with it.
        /// </summary>
        public bool AddInitialRecord()
        {
            SAPbobsCOM.UserTable table = null;
            try
            {
                if (_calralorCommon.GetLastUdtCode("@" + _TABLE_NAME) != "00000000")
                {
                    return false;
                }

                // Sales orders and production components come first, then forecasts and safety
                // stock; quotes are not planned. Supplies: on hand, then purchase and production
                // orders.
                Code = "00000001";
                SoPri = 1;
                ProdCPri = 1;
                FcstPri = 2;
                SsPri = 3;
                QuPri = 0;
                PoPri = 2;
                ProdOPri = 2;
                // Besides the priorities, only the two forecast windows (30 and 30) and MthsAvg
                // (3) are set. Every other setting keeps this object's current value.
                FcstConBefore = 30;
                FcstConAfter = 30;
                MthsAvg = 3;

                table = _sboCompany.UserTables.Item(_TABLE_NAME);
                // The Code doubles as the record's Name.
                table.Code = Code;
                table.Name = Code;
                WriteSettings(table);
                // Add fails if a record with this Code exists. Result reports the error, and the
                // method returns false.
                return Result(table.Add());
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
        /// Writes the same fields GetRecord reads, under the same names. A new setting has to be
        /// added in both places.
        /// </summary>
        private void WriteSettings(SAPbobsCOM.UserTable table)
        {
            // The field collection is fetched once and reused for every assignment.
            SAPbobsCOM.Fields fields = table.UserFields.Fields;
            fields.Item("U_FcstCode").Value = FcstCode;
            fields.Item("U_POPri").Value = PoPri;
            fields.Item("U_SOPri").Value = SoPri;
            fields.Item("U_QUPri").Value = QuPri;
            fields.Item("U_ProdOPri").Value = ProdOPri;
            fields.Item("U_ProdCPri").Value = ProdCPri;
            fields.Item("U_FcstPri").Value = FcstPri;
            fields.Item("U_PODaysSupply").Value = PODaysSupply;
            fields.Item("U_ProdDaysSupply").Value = ProdDaysSupply;
            fields.Item("U_POExpediteDays").Value = PoExpediteDays;
            fields.Item("U_PODelayDays").Value = PoDelayDays;
            fields.Item("U_ProdExpediteDays").Value = ProdExpediteDays;
            fields.Item("U_ProdDelayDays").Value = ProdDelayDays;
            fields.Item("U_FcstConBefore").Value = FcstConBefore;
            fields.Item("U_FcstConAfter").Value = FcstConAfter;
            fields.Item("U_SSPri").Value = SsPri;
            fields.Item("U_AllocInvThruDays").Value = AllocInvThruDays;
            fields.Item("U_DockToStockDays").Value = DockToStockDays;
            fields.Item("U_PlanByWhs").Value = PlanByWhs;
            fields.Item("U_CmbPoQtyForDisc").Value = CmbPoQtyForDisc;
            fields.Item("U_RndUpPlanSup").Value = RndUpPlanSup;
            fields.Item("U_PrdOrdSupType").Value = PrdOrdSupType;
            fields.Item("U_PrdOrdCParDue").Value = PrdOrdCParDue;
            fields.Item("U_PoUseCalendar").Value = PoUseCalendar;
            fields.Item("U_ProdUseCalendar").Value = ProdUseCalendar;
            fields.Item("U_ProjAvail").Value = ProjAvail;
            fields.Item("U_MsgDifWhs").Value = MsgDifWhs;
            fields.Item("U_MsgEOQ").Value = MsgEoq;
            fields.Item("U_MsgOMIN").Value = MsgOMin;
            fields.Item("U_MsgMultSup").Value = MsgMultSup;
            fields.Item("U_NumMthsAvg").Value = MthsAvg;
        }

        /// <summary>
        /// The lowest Code of the table, or "" when it is empty. The generation statistics of that
        /// record are read here as the generation writes them (times as HHmm text), with the code
        /// of the user of the last generation.
        /// </summary>
        private string FirstCode()
        {
            SAPbobsCOM.Recordset oRset = null;
            try
            {
                oRset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                // TOP 1 with ORDER BY Code picks the lowest code. U_LastGenUser holds a user id,
                // and the LEFT JOIN maps it to a user code. An id with no matching user gives ''
                // through isnull instead of losing the row.
                oRset.DoQuery("SELECT TOP 1 PEGP.Code, PEGP.U_LastGenStDate, PEGP.U_LastGenStTime, PEGP.U_LastGenEndDate, PEGP.U_LastGenEndTime, isnull(OUSR.USER_CODE,'') USER_CODE "
                    + "FROM [@LBSIPEGP] PEGP (nolock) LEFT JOIN OUSR (nolock) ON OUSR.USERID = PEGP.U_LastGenUser ORDER BY PEGP.Code");
                // An empty table yields "" and leaves the generation statistics as they were.
                if (oRset.EoF)
                {
                    return "";
                }
                // Dates become yyyyMMdd and times become four-digit HHmm text. Unset values become
                // empty.
                LastGenStDate = Date(oRset.Fields.Item("U_LastGenStDate").Value);
                LastGenStTime = Time(oRset.Fields.Item("U_LastGenStTime").Value);
                LastGenEndDate = Date(oRset.Fields.Item("U_LastGenEndDate").Value);
                LastGenEndTime = Time(oRset.Fields.Item("U_LastGenEndTime").Value);
                LastGenUser = oRset.Fields.Item("USER_CODE").Value.ToString();
                return oRset.Fields.Item("Code").Value.ToString();
            }
            finally
            {
                // The recordset is released even when the query throws, and the exception still
                // reaches the caller.
                object comObj = oRset;
                _calralorCommon.ReleaseComObject(ref comObj, false);
            }
        }

        private bool Result(int retCode)
        {
            // 0 from Add or Update means success. Any other value takes the last DI error for the
            // status message.
            if (retCode == 0)
            {
                return true;
            }
            int errCode;
            string errMsg;
            _sboCompany.GetLastError(out errCode, out errMsg);
            _calralorCommon.UpdateStatus("Error Updating @" + _TABLE_NAME + " - " + errCode + "-" + errMsg, SAPbouiCOM.BoStatusBarMessageType.smt_Error);
            return false;
        }

        private static string Text(SAPbobsCOM.UserTable table, string field)
        {
            return Convert.ToString(table.UserFields.Fields.Item(field).Value, CultureInfo.InvariantCulture);
        }

        private static int Number(SAPbobsCOM.UserTable table, string field)
        {
            int value;
            // When parsing fails, the out value is 0, so empty or non-integer text yields 0. For
            // example, "12" gives 12, while "" and "1.5" both give 0.
            int.TryParse(Text(table, field), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            return value;
        }

        /// <summary>A date as the form's date data sources take it (yyyyMMdd); empty when unset.</summary>
        private static string Date(object value)
        {
            DateTime date;
            // The DI API may already return a DateTime. Any other value is parsed as invariant
            // text, and text that does not parse gives "".
            if (value is DateTime)
            {
                date = (DateTime)value;
            }
            else if (!DateTime.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return "";
            }
            // A year before 1900 counts as unset and gives "".
            return date.Year < 1900 ? "" : date.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }

        /// <summary>A time field (HHmm as the generation writes it); empty when unset.</summary>
        private static string Time(object value)
        {
            // A DateTime is cut down to hours and minutes. A year before 1900 is treated as unset.
            if (value is DateTime)
            {
                DateTime time = (DateTime)value;
                return time.Year < 1900 ? "" : time.ToString("HHmm", CultureInfo.InvariantCulture);
            }
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            // "0" and "" count as unset. Other text is left-padded to four digits, so "930"
            // becomes "0930" and "5" becomes "0005".
            return text == "0" || text == "" ? "" : text.PadLeft(4, '0');
        }

        #endregion
    }
}
