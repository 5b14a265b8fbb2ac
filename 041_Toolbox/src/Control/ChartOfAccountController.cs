/*
 * Reads every row of the account table, in the query's level-then-group-line order, and turns each
 * row into an Account model. When asked, it swaps the raw account code for its segmented form. The
 * whole list is built and the reader closed before anything is returned.
 */
using System.Collections.Generic;
using SBO.DataAccess;
using SBO.DI;
using Toolbox.Model;

namespace Toolbox.Control
{
    internal static class ChartOfAccountController
    {
        private const string SQL_GET_ACCOUNTS = @"SELECT AcctCode, AcctName, PostAble, FatherNum, ActCurr, OverCode, Project,DfltVat, LocManTran, Finanse, ActType
                                                  FROM OACT
                                                  ORDER BY Levels, GrpLine";

        public static IEnumerable<Account> GetAccounts(bool segmentedCoA)
        {
            var data = new List<Account>();

            IDataLayerReader dr = DataLayer.GetRecords(SQL_GET_ACCOUNTS);
            try
            {
                foreach (IDataLayerReaderRow row in dr.Rows)
                {
                    string code = row.GetValueAsString("AcctCode");
                    string name = row.GetValueAsString("AcctName");
                    // The flags come from single-letter columns. PostAble "N" marks a title
                    // account, and LocManTran "Y" and Finanse "Y" mark control and cash accounts;
                    // any other value, including empty, gives false.
                    bool isTitle = row.GetValueAsString("PostAble") == "N";
                    string parent = row.GetValueAsString("FatherNum");
                    string currency = row.GetValueAsString("ActCurr");
                    string profitCenter = row.GetValueAsString("OverCode");
                    string project = row.GetValueAsString("Project");
                    string defaultVat = row.GetValueAsString("DfltVat");
                    bool controlAccount = row.GetValueAsString("LocManTran") == "Y";
                    bool cashAccount = row.GetValueAsString("Finanse") == "Y";
                    string type = row.GetValueAsString("ActType");

                    if (segmentedCoA)
                    {
                        string segments = new B1BOB().GetAccountSegmentsByCode(code, true);
                        // An empty segment string leaves the plain AcctCode in place, so a lookup
                        // that finds nothing still yields a code.
                        if (segments != string.Empty)
                            code = segments;
                    }

                    data.Add(new Account(code, name, isTitle, parent, currency, profitCenter, project, defaultVat, cashAccount, controlAccount, type));
                }
            }
            finally
            {
                // Runs even if a row read or a segment lookup throws, so the reader is released on
                // every path.
                dr.Close();
            }
            return data;
        }
    }
}
