// Stand-in for the ERP client's UI API (SAPbouiCOM): the client's own link to the company
// database. It connects a company of the DI API stand-in (same COMPANY_DB setting) through a
// connection context, as an add-on does, and runs the queries of DB data sources and data tables
// with Recordset.DoQuery.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SAPbouiCOM
{
    internal static class DiLink
    {
        private static SAPbobsCOM.Company _company;

        internal class QueryColumn
        {
            public string Name;
            public BoFieldsType Type;
        }

        internal class QueryResult
        {
            public readonly List<QueryColumn> Columns = new List<QueryColumn>();
            public readonly List<object[]> Rows = new List<object[]>();
        }

        /// <summary>The company database's name: its file name without extension.</summary>
        public static string DatabaseName => Path.GetFileNameWithoutExtension(DatabasePath);

        public static string CompanyName => Company.CompanyName;

        public static string UserName => Company.UserName;

        private static string DatabasePath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("COMPANY_DB");
                return string.IsNullOrEmpty(path) ? Path.GetFullPath("company.db") : path;
            }
        }

        /// <summary>The context a DI company's SetSboLoginContext takes: the add-on's cookie with the
        /// client's database and user.</summary>
        public static string GetConnectionContext(string cookie)
        {
            if (string.IsNullOrEmpty(cookie)) throw new ClientException("Connection context: cookie is empty");
            return Context(cookie, Company.UserName);
        }

        private static string Context(string cookie, string user)
        {
            return "cookie=" + cookie + ";database=" + DatabasePath + ";user=" + user;
        }

        internal static SAPbobsCOM.Company Company
        {
            get
            {
                if (_company != null) return _company;
                SAPbobsCOM.Company company = new SAPbobsCOM.CompanyClass();
                company.SetSboLoginContext(Context(company.GetContextCookie(), ""));
                if (company.Connect() != 0) throw new ClientException("Company database: " + company.GetLastErrorDescription());
                return _company = company;
            }
        }

        /// <summary>Runs a query (the add-on's SQL dialect) with its values as the parameters @p0, @p1, … and returns its
        /// columns and rows.</summary>
        public static QueryResult Query(string sql, params object[] args)
        {
            var recordset = (SAPbobsCOM.RecordsetClass)Company.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
            recordset.DoQuery(sql, args);
            var result = new QueryResult();
            var fields = recordset.Fields;
            for (int i = 0; i < fields.Count; i++)
                result.Columns.Add(new QueryColumn { Name = fields.Item(i).Name, Type = TypeOf(fields.Item(i).Type) });
            while (!recordset.EoF)
            {
                var row = new object[fields.Count];
                for (int i = 0; i < row.Length; i++) row[i] = recordset.Fields.Item(i).Value;
                result.Rows.Add(row);
                recordset.MoveNext();
            }
            return result;
        }

        /// <summary>Runs a statement that returns no rows, with its values as the parameters @p0, @p1, ….</summary>
        public static void Execute(string sql, params object[] args)
        {
            var recordset = (SAPbobsCOM.RecordsetClass)Company.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
            recordset.DoQuery(sql, args);
        }

        /// <summary>The columns of a table of the company database.</summary>
        public static IEnumerable<Field> TableColumns(string tableName)
        {
            var result = Query("SELECT TOP 0 * FROM [" + tableName.Replace("]", "]]") + "]");
            return result.Columns.Select(c => new Field(c.Name, c.Type, c.Type == BoFieldsType.ft_AlphaNumeric ? 254 : 0)).ToList();
        }

        private static BoFieldsType TypeOf(SAPbobsCOM.BoFieldTypes type)
        {
            switch (type)
            {
                case SAPbobsCOM.BoFieldTypes.db_Numeric: return BoFieldsType.ft_Integer;
                case SAPbobsCOM.BoFieldTypes.db_Float: return BoFieldsType.ft_Float;
                case SAPbobsCOM.BoFieldTypes.db_Date: return BoFieldsType.ft_Date;
                case SAPbobsCOM.BoFieldTypes.db_Memo: return BoFieldsType.ft_Text;
                default: return BoFieldsType.ft_AlphaNumeric;
            }
        }
    }
}
