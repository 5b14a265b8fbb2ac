namespace BraleVex
{
    /// <summary>
    /// The company's holiday calendar for planning screens. The planning scripts read the
    /// holidays themselves (CALRALOR_CalcDateStartSapHol); a screen keeps this instance beside its
    /// other shared objects.
    /// </summary>
    public class CALRALOR_Holiday
    {
        private BraleVex _calralorCommon;
        private SAPbobsCOM.Company _sboCompany;
        private SAPbouiCOM.Application _sboApplication;

        public CALRALOR_Holiday(ref BraleVex calralorCommon, ref SAPbobsCOM.Company sboCompany, ref SAPbouiCOM.Application sboApplication)
        {
            _calralorCommon = calralorCommon;
            _sboCompany = sboCompany;
            _sboApplication = sboApplication;
        }
    }
}
