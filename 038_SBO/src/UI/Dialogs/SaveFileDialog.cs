/*
 * Shows a Windows Forms save dialog on a new single-threaded-apartment thread and blocks the
 * caller until the dialog closes, then returns the chosen path. The two short overloads build a
 * dialog with RestoreDirectory set, one of them adding a filter from CommonDialogFunctions, and
 * both pass it on to the overload that takes a dialog. That overload runs the nested helper on its
 * own thread and reads the helper's result after Join.
 */
using System.Threading;
using System.Windows.Forms;

namespace SBO.UI.Dialogs
{
    /// <summary>
    /// Save-file picker run on a separate STA thread. When cancelled it returns an empty string.
    /// </summary>
    public abstract class SaveFileDialog
    {
        public static string ChooseFile()
        {
            return ChooseFile(new System.Windows.Forms.SaveFileDialog { RestoreDirectory = true });
        }

        public static string ChooseFile(CommonDialogFilterTypes filterType)
        {
            return ChooseFile(new System.Windows.Forms.SaveFileDialog
                {RestoreDirectory = true, Filter = CommonDialogFunctions.GetFilter(filterType)});
        }

        public static string ChooseFile(System.Windows.Forms.SaveFileDialog saveFileDialog)
        {
            var fileName = string.Empty;
            var saveFileDialogThread = new SaveFileDialogThread(saveFileDialog);
            var thread = new Thread(saveFileDialogThread.ShowDialog);
            // Windows Forms file dialogs need an STA thread, and the apartment state must be set
            // before Start.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Join blocks the caller until ShowDialog returns, so the helper's properties are read
            // only after the thread has written them.
            thread.Join();
            // Any result other than OK, such as Cancel, leaves fileName as the empty string set
            // above.
            if (saveFileDialogThread.DialogResult == DialogResult.OK)
            {
                fileName = saveFileDialogThread.FileName;
            }

            return fileName;
        }

        /// <summary>
        /// Carries the dialog into the worker thread and its result back out, because the thread's
        /// start method returns nothing.
        /// </summary>
        private class SaveFileDialogThread
        {
            private readonly System.Windows.Forms.SaveFileDialog _saveFileDialog;

            public SaveFileDialogThread(System.Windows.Forms.SaveFileDialog saveFileDialog)
            {
                _saveFileDialog = saveFileDialog;
            }

            public DialogResult DialogResult { get; private set; }

            public string FileName { get; private set; }

            public void ShowDialog()
            {
                // The topmost minimized form keeps the dialog in front of other windows.
                var invisibleForm = new Form
                            {
                                TopMost = true,
                                WindowState = FormWindowState.Minimized,
                                Visible = true,
                                ShowInTaskbar = false
                            };

                DialogResult = _saveFileDialog.ShowDialog();
                FileName = _saveFileDialog.FileName;
                // The helper form is closed on the same thread that created it, after the dialog
                // result and file name have been stored.
                invisibleForm.Close();
            }
        }
    }
}
