// Stand-in for the DI API's SBObob bridge (GetBusinessObject(BoBridge)): helper queries on the company
// database, each answered as a Recordset like the client does.
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

namespace SAPbobsCOM
{
    public interface ISBObob
    {
        Recordset Format_StringToDate(string Date);
        Recordset Format_DateToString(DateTime Date);
        Recordset Format_MoneyToString(double Money, BoMoneyPrecisionTypes Precision);
        Recordset GetLocalCurrency();
        Recordset GetSystemCurrency();
        Recordset GetUserList();
        Recordset GetBPList(BoCardTypes CardType);
        Recordset GetItemList();
        Recordset GetWareHouseList();
        Recordset GetContactEmployees(string CardCode);
        Recordset GetTableList();
        Recordset GetTableFieldList(string TableName);
        Recordset GetFieldValidValues(string TableName, string FieldName);
        Recordset GetAccountSegmentsByCode(string AccountCode, bool AddSeparator);
        Recordset GetCurrencyRate(string Currency, DateTime Date);
        void SetCurrencyRate(string Currency, DateTime Date, double Rate, bool UpdateIfExists);
        Recordset GetIndexRate(string Index, DateTime Date);
        Recordset GetItemPrice(string CardCode, string ItemCode, double Amount, DateTime Date);
        Recordset GetDueDate(string CardCode, DateTime RefDate);
        Recordset GetObjectKeyBySingleValue(BoObjectTypes Object, string PropertyName, string Value, BoQueryConditions Condition);
        string GetValidValueDescription(BoObjectTypes Object, string ObjectName, string PropertyName, int EnumValue);
        Recordset GetSystemPermission(string UserName, string PermissionID);
        void SetSystemPermission(string UserName, string PermissionID, int Permission);
        Recordset GetObjectPermission(BoObjectTypes Object);
        int ConvertValidValueToEnumValue(string EnumName, string ValidValue);
        string ConvertEnumValueToValidValue(string EnumName, int EnumValue);
        void GetEwaParameters(string Key, out string UserName, out string Password);
        void PutEwaParameters(string Key, string UserName, string Password);
    }

    public interface SBObob : ISBObob { }

    internal class SBObobObject : SBObob
    {
        readonly CompanyClass _company;

        public SBObobObject(CompanyClass company) { _company = company; }

        Recordset Query(string sql, params object[] args)
        {
            var rs = new RecordsetClass(_company);
            using (var cmd = _company.Command(sql, args)) rs.Load(cmd);
            return rs;
        }

        public Recordset Format_StringToDate(string Date)
        {
            // Date is parsed with the invariant culture, so the company's date format settings
            // play no part, unlike the DI API, which reads the string in the format set for the
            // company.
            return Query("SELECT @p0 AS Date", DateTime.Parse(Date, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Dates are always written as dd.MM.yy, whereas the DI API uses the date format and
        /// separator set for the company.
        /// </summary>
        public Recordset Format_DateToString(DateTime Date) { return Query("SELECT @p0 AS Date", Date.ToString("dd.MM.yy", CultureInfo.InvariantCulture)); }

        public Recordset Format_MoneyToString(double Money, BoMoneyPrecisionTypes Precision)
        {
            // Precision is ignored and two decimals with invariant separators are always used,
            // while the DI API takes the decimals and separators from the company's display
            // settings for the given precision type.
            return Query("SELECT @p0 AS Money", Money.ToString("N2", CultureInfo.InvariantCulture));
        }

        public Recordset GetLocalCurrency() { return Query("SELECT MainCurncy FROM OADM"); }
        public Recordset GetSystemCurrency() { return Query("SELECT SysCurrncy FROM OADM"); }
        public Recordset GetUserList() { return Query("SELECT USER_CODE, U_NAME FROM OUSR ORDER BY USER_CODE"); }
        public Recordset GetBPList(BoCardTypes CardType) { return Query("SELECT CardCode, CardName FROM OCRD WHERE CardType = @p0 ORDER BY CardCode", CardTypes.Code(CardType)); }
        public Recordset GetItemList() { return Query("SELECT ItemCode, ItemName FROM OITM ORDER BY ItemCode"); }
        public Recordset GetWareHouseList() { return Query("SELECT WhsCode, WhsName FROM OWHS ORDER BY WhsCode"); }
        public Recordset GetContactEmployees(string CardCode) { return Query("SELECT CntctCode, Name FROM OCPR WHERE CardCode = @p0", CardCode); }
        public Recordset GetTableList() { return Query("SELECT name AS TableName FROM sqlite_master WHERE type = 'table' ORDER BY name"); }
        public Recordset GetTableFieldList(string TableName) { return Query("SELECT name AS FieldName, type AS FieldType FROM pragma_table_info(@p0)", TableName); }

        public Recordset GetFieldValidValues(string TableName, string FieldName)
        {
            return Query("SELECT U.FldValue, U.Descr FROM CUFD C JOIN UFD1 U ON C.TableID = U.TableID AND C.FieldID = U.FieldID " +
                         "WHERE C.TableID = @p0 AND C.AliasID = @p1 ORDER BY U.IndexID", TableName, FieldName.StartsWith("U_") ? FieldName.Substring(2) : FieldName);
        }

        public Recordset GetAccountSegmentsByCode(string AccountCode, bool AddSeparator)
        {
            // AddSeparator is ignored here, while the DI API uses it to choose whether the
            // segments come back joined by the separator.
            return Query("SELECT IFNULL(NULLIF(FormatCode, ''), AcctCode) FROM OACT WHERE AcctCode = @p0", AccountCode);
        }

        public Recordset GetCurrencyRate(string Currency, DateTime Date)
        {
            var rs = Query("SELECT Rate FROM ORTT WHERE Currency = @p0 AND RateDate = @p1", Currency, Date.Date);
            if (rs.RecordCount == 0) throw new COMException("Exchange rate for " + Currency + " on " + Date.ToString("yyyy-MM-dd") + " is missing", -1);
            return rs;
        }

        public void SetCurrencyRate(string Currency, DateTime Date, double Rate, bool UpdateIfExists)
        {
            if (_company.Scalar("SELECT Rate FROM ORTT WHERE Currency = @p0 AND RateDate = @p1", Currency, Date.Date) != null)
            {
                if (!UpdateIfExists) throw new COMException("Exchange rate already exists", -2035);
                _company.Execute("UPDATE ORTT SET Rate = @p2 WHERE Currency = @p0 AND RateDate = @p1", Currency, Date.Date, Rate);
            }
            else _company.Execute("INSERT INTO ORTT (RateDate, Currency, Rate) VALUES (@p1, @p0, @p2)", Currency, Date.Date, Rate);
        }

        public Recordset GetIndexRate(string Index, DateTime Date)
        {
            // Always throws, as if no index existed, whereas the DI API returns the index's rate
            // for the date.
            throw new COMException("Index '" + Index + "' not found", -2028);
        }

        /// <summary>The business partner's special price, else its price list's price.</summary>
        public Recordset GetItemPrice(string CardCode, string ItemCode, double Amount, DateTime Date)
        {
            // Amount and Date are never read, so quantity and period prices play no part, unlike
            // the DI API's price determination, which takes both into account.
            var rs = Query("SELECT Price, Currency FROM OSPP WHERE CardCode = @p0 AND ItemCode = @p1", CardCode, ItemCode);
            if (rs.RecordCount > 0) return rs;
            return Query("SELECT T0.Price, T0.Currency FROM ITM1 T0 WHERE T0.ItemCode = @p1 AND T0.PriceList = " +
                         "IFNULL((SELECT ListNum FROM OCRD WHERE CardCode = @p0), 1)", CardCode, ItemCode);
        }

        /// <summary>The reference date moved by the partner's payment terms (extra months, then extra days).</summary>
        public Recordset GetDueDate(string CardCode, DateTime RefDate)
        {
            return Query("SELECT @p0 AS DueDate", DueDate(_company, CardCode, RefDate));
        }

        /// <summary>GetDueDate's date, which a document added without a due date gets.</summary>
        internal static DateTime DueDate(CompanyClass company, string cardCode, DateTime refDate)
        {
            var terms = Schema.Read(company, "SELECT T1.ExtraMonth, T1.ExtraDays FROM OCRD T0 JOIN OCTG T1 ON T0.GroupNum = T1.GroupNum WHERE T0.CardCode = @p0", cardCode).FirstOrDefault();
            return terms == null ? refDate : refDate.AddMonths(Convert.ToInt32(terms["ExtraMonth"] ?? 0)).AddDays(Convert.ToInt32(terms["ExtraDays"] ?? 0));
        }

        public Recordset GetObjectKeyBySingleValue(BoObjectTypes Object, string PropertyName, string Value, BoQueryConditions Condition)
        {
            var bo = BusinessObjects.Create(_company, Object) as BusinessObject;
            if (bo == null) throw new COMException("Object type not supported", -1);
            string op = Condition == BoQueryConditions.bqc_NotEqual ? "<>" : Condition == BoQueryConditions.bqc_Contain ? "LIKE" : "=";
            return Query("SELECT [" + bo.Keys[0] + "] FROM [" + bo.Table + "] WHERE [" + PropertyName + "] " + op + " @p0",
                         Condition == BoQueryConditions.bqc_Contain ? "%" + Value + "%" : Value);
        }

        public string GetValidValueDescription(BoObjectTypes Object, string ObjectName, string PropertyName, int EnumValue)
        {
            var type = typeof(SBObobObject).Assembly.GetType("SAPbobsCOM." + PropertyName);
            return type != null && type.IsEnum ? Enum.GetName(type, EnumValue) : EnumValue.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>Permissions in USR3 as F(ull)/R(ead only)/N(one): 1/2/3; a superuser without an entry has full.</summary>
        public Recordset GetSystemPermission(string UserName, string PermissionID)
        {
            return Query("SELECT IFNULL((SELECT CASE T0.Permission WHEN 'F' THEN 1 WHEN 'R' THEN 2 WHEN 'N' THEN 3 ELSE 6 END FROM USR3 T0 " +
                         "WHERE T0.UserLink = T1.INTERNAL_K AND T0.PermId = @p1), CASE T1.SUPERUSER WHEN 'Y' THEN 1 ELSE 3 END) AS Permission " +
                         "FROM OUSR T1 WHERE T1.USER_CODE = @p0", UserName, PermissionID);
        }

        public void SetSystemPermission(string UserName, string PermissionID, int Permission)
        {
            var user = _company.Scalar("SELECT INTERNAL_K FROM OUSR WHERE USER_CODE = @p0", UserName);
            if (user == null) throw new COMException("User '" + UserName + "' not found", -2028);
            string code = Permission == 1 ? "F" : Permission == 2 ? "R" : Permission == 3 ? "N" : "V";
            _company.Execute("DELETE FROM USR3 WHERE UserLink = @p0 AND PermId = @p1", user, PermissionID);
            _company.Execute("INSERT INTO USR3 (UserLink, PermId, Permission) VALUES (@p0, @p1, @p2)", user, PermissionID, code);
        }

        public Recordset GetObjectPermission(BoObjectTypes Object) { return GetSystemPermission(_company.UserName, ((int)Object).ToString(CultureInfo.InvariantCulture)); }

        /// <summary>Valid values are the one-letter codes the enums stand for (Y/N for yes/no).</summary>
        public int ConvertValidValueToEnumValue(string EnumName, string ValidValue)
        {
            if (EnumName == "BoYesNoEnum") return ValidValue == "Y" ? 1 : 0;
            return string.IsNullOrEmpty(ValidValue) ? 0 : ValidValue[0];
        }

        public string ConvertEnumValueToValidValue(string EnumName, int EnumValue)
        {
            if (EnumName == "BoYesNoEnum") return EnumValue == 1 ? "Y" : "N";
            return ((char)EnumValue).ToString();
        }

        public void GetEwaParameters(string Key, out string UserName, out string Password)
        {
            throw new COMException("No parameters stored for '" + Key + "'", -2028);
        }

        public void PutEwaParameters(string Key, string UserName, string Password)
        {
            throw new COMException("Parameters cannot be stored in this company database", -1);
        }
    }
}
