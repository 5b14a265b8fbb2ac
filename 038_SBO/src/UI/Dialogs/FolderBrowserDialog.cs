/*
 * Shows a Windows Forms folder picker on its own single-threaded apartment thread and blocks the
 * caller until it closes, returning the chosen path on OK and an empty string otherwise. All the
 * overloads end in the one taking a configured dialog; a private helper runs the dialog on the
 * worker thread and stores its result and path for the caller to read after Join.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows.Forms;

namespace SBO.UI.Dialogs
{
    public abstract class FolderBrowserDialog
    {
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static string ChooseFolder()
        {
            return ChooseFolder(new System.Windows.Forms.FolderBrowserDialog());
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static string ChooseFolder(string description)
        {
            var folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog { Description = description };
            return ChooseFolder(folderBrowserDialog);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static string ChooseFolder(System.Windows.Forms.FolderBrowserDialog folderBrowserDialog)
        {
            var threadedFolderBrowserDialog = new FolderBrowserDialogThread(folderBrowserDialog);
            var thread = new Thread(threadedFolderBrowserDialog.ShowDialog);
            // Shell dialogs such as FolderBrowserDialog need an STA thread, so the calling
            // thread's own apartment state does not matter.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Join blocks until the dialog closes and makes the values written on the worker
            // thread visible here.
            thread.Join();

            // Cancel or any other result yields string.Empty, never null.
            return threadedFolderBrowserDialog.DialogResult == DialogResult.OK ? threadedFolderBrowserDialog.SelectedPath : string.Empty;
        }


        private class FolderBrowserDialogThread
        {
            readonly System.Windows.Forms.FolderBrowserDialog _folderBrowserDialog;

            public FolderBrowserDialogThread(System.Windows.Forms.FolderBrowserDialog folderBrowserDialog)
            {
                _folderBrowserDialog = folderBrowserDialog;
                // Starts empty so a dialog that never sets a path still yields an empty string.
                SelectedPath = string.Empty;
            }

            public DialogResult DialogResult { get; private set; }
            public string SelectedPath { get; private set; }

            public void ShowDialog()
            {

                // A minimized, top-most form with no taskbar button is shown before the dialog and
                // closed once it returns.
                var topForm = new Form
                                  {
                                      TopMost = true,
                                      WindowState = FormWindowState.Minimized,
                                      Visible = true,
                                      ShowInTaskbar = false
                                  };

                DialogResult = _folderBrowserDialog.ShowDialog();
                SelectedPath = _folderBrowserDialog.SelectedPath;
                topForm.Close();
            }
        }
    }
}
