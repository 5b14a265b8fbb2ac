/*
 * Applies item manager settings to a list of item codes, or deletes those items, and returns one
 * ResultEntry per code. Both methods follow the same pattern: optionally open a transaction, then
 * process each item in order while reporting progress. At the end they commit only if no entry
 * failed; otherwise they mark the successful entries as rolled back and roll everything back. Any
 * exception leads to a rollback and is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MasterDataManager.Model;
using SAPbobsCOM;
using SBO.DI;
using MasterDataManager.LRF;
using SBO.UI;
using MasterDataManager.Control.OptionSetter;

namespace MasterDataManager.Control
{
    public static class ItemManagerController
    {
        public static ResultEntryCollection Execute(List<string> selectedItems, ItemManagerSettings settings)
        {
            ResultEntryCollection results = new ResultEntryCollection();

            // With transactions on, all items form one unit, so a single failure undoes every
            // change in the run.
            if (settings.UseTransActions)
            {
                Transactions.Start();
            }

            

            try
            {
                // One setter built from the settings is reused for every item.
                ItemOptionSetter itemOptionSetter = new ItemOptionSetter(settings);

                for (int rowCounter = 0; rowCounter < selectedItems.Count; rowCounter++)
                {
                    Notification.StatusbarWarning(string.Format(Translation.UpdatingItemPleaseWait, rowCounter + 1,
                        selectedItems.Count));

                    string selectedItem = selectedItems[rowCounter];

                    // A null result is recorded as not found, using the requested code, since no
                    // item name is known.
                    Items item = B1BusinessObjects.Items.GetByKey(selectedItem);

                    if (item != null)
                    {
                        // The settings change only the in-memory object; nothing is saved until
                        // Update.
                        itemOptionSetter.SetData(item);

                        //Update:
                        if (item.Update() != 0)
                        {
                            // The error text is read straight after the failed Update so that it
                            // belongs to this item.
                            results.Add(new ResultEntry(false, GetLastError.ErrorNumberAndDescription, item.ItemCode, item.ItemName));

                            //Recreate transaction if there is an error
                            if (settings.UseTransActions)
                            {
                                Transactions.Start();
                            }
                        }
                        else
                        {
                            results.Add(new ResultEntry(true, Translation.ExecutedSuccessful, item.ItemCode, item.ItemName));
                        }

                    }
                    else
                    {
                        results.Add(new ResultEntry(false, Translation.ItemNotFound, selectedItem, string.Empty));
                    }
                }

                if (settings.UseTransActions)
                {
                    // Example: five items where the third fails give one error and four successes;
                    // the four notes get the rollback suffix and none of the changes is kept.
                    if (results.CountError == 0)
                    {
                        Transactions.EndAndCommit();
                    }
                    else
                    {
                        // Note is the only settable property of ResultEntry, which lets this loop
                        // append the suffix after the fact.
                        foreach (ResultEntry result in results.Where(result => result.Success))
                        {
                            result.Note = result.Note + " (" + Translation.RollbackDueToTransaction + ")";
                        }

                        Transactions.EndAndRollback();
                    }
                }

                return results;

            }
            catch
            {
                // An exception from any item stops the loop, and the results gathered so far are
                // not returned because the exception is rethrown.
                Transactions.EndAndRollback();
                throw;
            }
        }

        /// <summary>
        /// Same flow as Execute, but it calls Remove on each item instead of applying settings; the
        /// progress text reuses the updating message.
        /// </summary>
        public static ResultEntryCollection DeleteSelectedItems(List<string> selectedItems, bool useTransactions)
        {
            ResultEntryCollection results = new ResultEntryCollection();

            if (useTransactions)
            {
                Transactions.Start();
            }

            try
            {
                for (int rowCounter = 0; rowCounter < selectedItems.Count; rowCounter++)
                {
                    Notification.StatusbarWarning(string.Format(Translation.UpdatingItemPleaseWait, rowCounter + 1,
                        selectedItems.Count));

                    string selectedItem = selectedItems[rowCounter];

                    Items item = B1BusinessObjects.Items.GetByKey(selectedItem);

                    if (item != null)
                    {
                        //Remove:
                        if (item.Remove() != 0)
                        {
                            results.Add(new ResultEntry(false, GetLastError.ErrorNumberAndDescription, item.ItemCode, item.ItemName));

                            //Recreate transaction if there is an error
                            if (useTransactions)
                            {
                                Transactions.Start();
                            }
                        }
                        else
                        {
                            results.Add(new ResultEntry(true, Translation.ExecutedSuccessful, item.ItemCode, item.ItemName));
                        }
                    }
                    else
                    {
                        results.Add(new ResultEntry(false, Translation.ItemNotFound, selectedItem, string.Empty));
                    }
                }

                if (useTransactions)
                {
                    // The commit happens only when every item was removed; otherwise the
                    // successful removals are marked and undone.
                    if (results.CountError == 0)
                    {
                        Transactions.EndAndCommit();
                    }
                    else
                    {
                        foreach (ResultEntry result in results.Where(result => result.Success))
                        {
                            result.Note = result.Note + " (" + Translation.RollbackDueToTransaction + ")";
                        }

                        Transactions.EndAndRollback();
                    }
                }

                return results;

            }
            catch
            {
                Transactions.EndAndRollback();
                throw;
            }
        }
    }
}
