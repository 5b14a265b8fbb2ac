/*
 * Carries one VAT code record as a flat set of settable properties, filled positionally by a
 * single constructor. Nothing in the class computes or checks anything; it only copies each of its
 * 37 arguments into the property of the matching name, so it serves as a plain data carrier.
 */
using System;

namespace SBO.Businesslogic.VatHelper.Model
{
    public class VatLine
    {
        public string Code { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Rate, NonDedct, EquVatPr and FixedAmnt are the only double values, and they hold
        /// whatever scale the caller supplied.
        /// </summary>
        public double Rate { get; set; }
        /// <summary>
        /// EffectDate and UpdateDate are DateTime values, so they cannot hold null and always carry
        /// the date the caller passed.
        /// </summary>
        public DateTime EffectDate { get; set; }
        public string Category { get; set; }
        public string Account { get; set; }
        /// <summary>
        /// Locked and most other members are strings, stored exactly as passed, including null or
        /// empty.
        /// </summary>
        public string Locked { get; set; }
        public string DataSource { get; set; }
        /// <summary>
        /// UserSign, RepType, LogInstanc and UserSign2 are the only int values.
        /// </summary>
        public int UserSign { get; set; }
        public string IsEc { get; set; }
        public string Indicator { get; set; }
        public string AcqstnRvrs { get; set; }
        public double NonDedct { get; set; }
        public string AcqsTax { get; set; }
        public string GoddsShip { get; set; }
        public string NonDedAcc { get; set; }
        public string DeferrAcc { get; set; }
        public double EquVatPr { get; set; }
        public string ReportCode { get; set; }
        public string FixdAssts { get; set; }
        public string CalcMethod { get; set; }
        public string TaxType { get; set; }
        public double FixedAmnt { get; set; }
        public string ExtCode { get; set; }
        public string Correction { get; set; }
        public string VatCrctn { get; set; }
        public string RetVatCode { get; set; }
        public int RepType { get; set; }
        public int LogInstanc { get; set; }
        public DateTime UpdateDate { get; set; }
        public string TaxCtgr { get; set; }
        public string ServSupply { get; set; }
        public string EquAccount { get; set; }
        public string IsIgic { get; set; }
        public int UserSign2 { get; set; }
        public string Inactive { get; set; }
        public string TaxCtgrBl { get; set; }

        /// <summary>
        /// All 37 parameters are positional and follow the property order; long runs of same-typed
        /// strings, such as acqsTax through deferrAcc, mean a shifted argument still compiles and
        /// lands in the wrong property.
        /// </summary>
        public VatLine(string code, string name, double rate, DateTime effectDate, string category, string account,
            string locked, string dataSource, int userSign, string isEc, string indicator, string acqstnRvrs,
            double nonDedct, string acqsTax, string goddsShip, string nonDedAcc, string deferrAcc,
            double equVatPr, string reportCode, string fixdAssts, string calcMethod, string taxType, double fixedAmnt,
            string extCode, string correction, string vatCrctn, string retVatCode, int repType, int logInstanc,
            DateTime updateDate, string taxCtgr, string servSupply, string equAccount, string isIgic, int userSign2,
            string inactive, string taxCtgrBl)
        {
            // Each assignment goes through the public setter, so the object is fully populated
            // only once this block ends, and later code can still overwrite any value.
            Code = code;
            Name = name;
            Rate = rate;
            EffectDate = effectDate;
            Category = category;
            Account = account;
            Locked = locked;
            DataSource = dataSource;
            UserSign = userSign;
            IsEc = isEc;
            Indicator = indicator;
            AcqstnRvrs = acqstnRvrs;
            NonDedct = nonDedct;
            AcqsTax = acqsTax;
            GoddsShip = goddsShip;
            NonDedAcc = nonDedAcc;
            DeferrAcc = deferrAcc;
            EquVatPr = equVatPr;
            ReportCode = reportCode;
            FixdAssts = fixdAssts;
            CalcMethod = calcMethod;
            TaxType = taxType;
            FixedAmnt = fixedAmnt;
            ExtCode = extCode;
            Correction = correction;
            VatCrctn = vatCrctn;
            RetVatCode = retVatCode;
            RepType = repType;
            LogInstanc = logInstanc;
            UpdateDate = updateDate;
            TaxCtgr = taxCtgr;
            ServSupply = servSupply;
            EquAccount = equAccount;
            IsIgic = isIgic;
            UserSign2 = userSign2;
            Inactive = inactive;
            TaxCtgrBl = taxCtgrBl;
        }
    }
}
