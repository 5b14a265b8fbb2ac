/*
 * Wraps the company connection's transaction calls so that starting an already open transaction,
 * or ending one that is not open, does nothing; repeated Start calls therefore share one
 * transaction, and the first EndAndCommit or EndAndRollback closes it.
 */
namespace SBO.DI
{
    public abstract class Transactions
    {
        public static void Start()
        {
            if (!InTransAction)
                Connection.SboCompany.StartTransaction();
        }

        public static void EndAndCommit()
        {
            if (InTransAction)
                Connection.SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
        }

        public static void EndAndRollback()
        {
            if (InTransAction)
                Connection.SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
        }

        #region properties

        public static bool InTransAction
        {
            get
            {
                return Connection.SboCompany.InTransaction;
            }
        }

        #endregion
    }
}
