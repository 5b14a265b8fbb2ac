/*
 * Runs the MailChimp-to-SAP synchronisation on a background worker so that it never overlaps
 * itself. A static flag is set before the worker starts and is cleared only in its completion
 * handler. A call made while a run is active only shows a status bar error, and only when a UI is
 * connected.
 */
using System.ComponentModel;
using SBO.QuariFen;
using SBO.UI;
using B1MailChimp.LRF;

namespace B1MailChimp.Control
{
    public class SyncController
    {
        static readonly BackgroundWorker MailChimpToSapBackgroundWorker = new BackgroundWorker();
        static bool _mailChimpToSapDoingSync = false;

        public static void SyncMailChimpToSap()
        {
            if (!_mailChimpToSapDoingSync)
            {
                _mailChimpToSapDoingSync = true;
                // The handlers are removed before they are added, so repeated calls leave exactly
                // one subscription each instead of one per call.
                MailChimpToSapBackgroundWorker.DoWork -= MailChimpToSapDoWork;
                MailChimpToSapBackgroundWorker.RunWorkerCompleted -= MailChimpToSapWorkerComplete;
                MailChimpToSapBackgroundWorker.DoWork += MailChimpToSapDoWork;
                MailChimpToSapBackgroundWorker.RunWorkerCompleted += MailChimpToSapWorkerComplete;
                MailChimpToSapBackgroundWorker.RunWorkerAsync();
            }
            else
            {
                if (Addon.AddonData.ConnectedToUi) Notification.StatusbarError(Translation.AlreadyDoingSyncronization);
            }
        }

        static void MailChimpToSapDoWork(object sender, DoWorkEventArgs e)
        {
            SharedSync.DoSync();
        }

        static void MailChimpToSapWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            _mailChimpToSapDoingSync = false;
            if (Addon.AddonData.ConnectedToUi)
            {
                // An exception thrown by SharedSync.DoSync arrives here as e.Error and is shown in
                // place of the success message.
                if (e.Error != null) Notification.StatusbarError(e.Error.Message);
                else Notification.StatusbarSuccess(Translation.MailChimpSynchronizationComplete);
            }
        }
    }
}
