/*
 * Applies bulk changes to, or deletes, a list of business partners by code, and returns one result
 * entry per code in input order. Each code is loaded through B1BusinessObjects. Execute passes
 * each partner to a single BpOptionSetter built from the settings and then calls Update, while
 * DeleteSelectedBusinessPartners calls Remove. When transactions are enabled, all of the work runs
 * in one transaction that is committed only if no entry failed; otherwise it is rolled back and
 * the successful entries are marked as undone. An exception thrown anywhere in the loop causes a
 * rollback and is rethrown.
 */
using System.Collections.Generic;
using System.Linq;
using MasterDataManager.LRF;
using MasterDataManager.Model;
using SBO.DI;
using SBO.UI;

namespace MasterDataManager.Control
{
    public static class BusinessPartnerManagerController
    {
        public static ResultEntryCollection Execute(List<string> selectedBusinessPartners, BusinessPartnerManagerSettings settings)
        {
            ResultEntryCollection businessPartnerResult = new ResultEntryCollection();

            if (settings.UseTransActions)
            {
                Transactions.Start();
            }

            try
            {
                // One setter instance is reused for every partner, so the same settings are
                // applied to each of them.
                OptionSetter.BpOptionSetter bpSetter = new OptionSetter.BpOptionSetter(settings);
                for (int i = 0; i < selectedBusinessPartners.Count; i++)
                {
                    // The progress count is one-based: the third of five partners shows 3 and 5.
                    Notification.StatusbarWarning(string.Format(Translation.UpdatingBusinesspartnerPleaseWait, i + 1, selectedBusinessPartners.Count));
                    string bpCode = selectedBusinessPartners[i];
                    SAPbobsCOM.BusinessPartners bp = B1BusinessObjects.BusinessPartners.GetByKey(bpCode);
                    if (bp != null)
                    {
                        bpSetter.SetData(bp);
                        // A non-zero return from Update means failure, and the DI API's last error
                        // is read before any further call is made.
                        if (bp.Update() != 0)
                        {
                            businessPartnerResult.Add(new ResultEntry(false, GetLastError.ErrorNumberAndDescription, bp.CardCode, bp.CardName));

                            // Transaction was rolled back - We need to start a new
                            if (settings.UseTransActions)
                            {
                                // An error is now recorded, so the final step will roll back this
                                // new transaction as well; restarting only keeps the remaining
                                // partners running inside a transaction.
                                Transactions.Start();
                            }
                        }
                        else
                        {
                            businessPartnerResult.Add(new ResultEntry(true, Translation.ExecutedSuccessful, bp.CardCode, bp.CardName));
                        }
                    }
                    else
                    {
                        // An unknown code counts as an error, so with transactions enabled a
                        // single missing code rolls back the whole batch.
                        businessPartnerResult.Add(new ResultEntry(false, Translation.BusinessPartnerNotFound, bpCode, string.Empty));
                    }
                }

                if (settings.UseTransActions)
                {
                    // All or nothing: a commit happens only when every entry succeeded.
                    if (businessPartnerResult.CountError == 0)
                    {
                        Transactions.EndAndCommit();
                    }
                    else
                    {
                        // Example: with five partners and one failure, the four successful entries
                        // keep Success true but get the rollback note appended, because the
                        // rollback below undoes their changes.
                        foreach (ResultEntry resultEntry in businessPartnerResult.Where(t => t.Success))
                        {
                            resultEntry.Note = resultEntry.Note + " (" + Translation.RollbackDueToTransaction + ")";
                        }

                        Transactions.EndAndRollback();
                    }
                }
            }
            catch
            {
                // The rollback runs before rethrowing, and throw keeps the original exception and
                // its stack trace for the caller.
                Transactions.EndAndRollback();
                throw;
            }

            return businessPartnerResult;
        }

        public static ResultEntryCollection DeleteSelectedBusinessPartners(List<string> selectedBusinessPartners, bool useTransactions)
        {
            ResultEntryCollection businessPartnerResult = new ResultEntryCollection();

            if (useTransactions)
            {
                Transactions.Start();
            }

            try
            {
                for (int i = 0; i < selectedBusinessPartners.Count; i++)
                {
                    // Progress is shown only on every tenth partner: i = 0, 10 and 20 display 1,
                    // 11 and 21.
                    if (i % 10 == 0)
                    {
                        Notification.StatusbarWarning(string.Format(Translation.UpdatingBusinesspartnerPleaseWait, i + 1, selectedBusinessPartners.Count));
                    }
                    string bpCode = selectedBusinessPartners[i];
                    SAPbobsCOM.BusinessPartners bp = B1BusinessObjects.BusinessPartners.GetByKey(bpCode);

                    if (bp != null)
                    {
                        if (bp.Remove() != 0)
                        {
                            businessPartnerResult.Add(new ResultEntry(false, GetLastError.ErrorNumberAndDescription, bp.CardCode, bp.CardName));

                            // Transaction was rolled back - We need to start a new
                            if (useTransactions)
                            {
                                Transactions.Start();
                            }
                        }
                        else
                        {
                            businessPartnerResult.Add(new ResultEntry(true, Translation.ExecutedSuccessful, bp.CardCode, bp.CardName));
                        }
                    }
                    else
                    {
                        businessPartnerResult.Add(new ResultEntry(false, Translation.BusinessPartnerNotFound, bpCode, string.Empty));
                    }
                }

                // Removes the last progress message once the loop is done.
                Notification.StatusbarClear();

                if (useTransactions)
                {
                    if (businessPartnerResult.CountError == 0)
                    {
                        Transactions.EndAndCommit();
                    }
                    else
                    {
                        // Same annotation as in Execute: the deletions reported as successful are
                        // undone by the rollback that follows.
                        foreach (ResultEntry result in businessPartnerResult.Where(result => result.Success))
                        {
                            result.Note = result.Note + " (" + Translation.RollbackDueToTransaction + ")";
                        }

                        Transactions.EndAndRollback();
                    }
                }
            }
            catch
            {
                Transactions.EndAndRollback();
                throw;
            }

            return businessPartnerResult;
        }
    }
}
