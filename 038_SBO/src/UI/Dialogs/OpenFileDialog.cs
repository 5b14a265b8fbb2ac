/*
 * Shows a Windows Forms open-file dialog on its own single-threaded-apartment thread and returns
 * the chosen paths. Each ChooseFile overload returns the first element of the matching ChooseFiles
 * result. The ChooseFiles overloads that build their own dialog turn on RestoreDirectory and turn
 * off multi-selection, then pass it to the overload that takes a dialog. That overload runs
 * OpenFileDialogThread.ShowDialog on a new thread, waits for it with Join, and then reads the
 * result and file names the helper stored. If the dialog does not end with OK, the answer is a
 * one-element array holding an empty string, so ChooseFile returns an empty string.
 */
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace SBO.UI.Dialogs
{
    public abstract class OpenFileDialog
    {
        public static string ChooseFile()
        {
            return ChooseFiles()[0];
        }

        public static string ChooseFile(CommonDialogFilterTypes filterType)
        {
            return ChooseFiles(filterType)[0];
        }

        public static string ChooseFile(System.Windows.Forms.OpenFileDialog openFileDialog)
        {
            return ChooseFiles(openFileDialog)[0];
        }

        public static string[] ChooseFiles()
        {
            var dialog = new System.Windows.Forms.OpenFileDialog { RestoreDirectory = true, Multiselect = false };
            return ChooseFiles(dialog);
        }

        public static string[] ChooseFiles(CommonDialogFilterTypes filterType)
        {
            var dialog = new System.Windows.Forms.OpenFileDialog
                {RestoreDirectory = true, Multiselect = false, Filter = CommonDialogFunctions.GetFilter(filterType)};
            return ChooseFiles(dialog);
        }

        public static string[] ChooseFiles(System.Windows.Forms.OpenFileDialog openFileDialog)
        {
            // The default holds one empty entry, so indexing [0] in ChooseFile still works after a
            // cancel.
            var fileNames = new[] {string.Empty};
            var openFileDialogThread = new OpenFileDialogThread(openFileDialog);
            var thread = new Thread(openFileDialogThread.ShowDialog);
            // Windows Forms common dialogs need an STA thread, and the apartment state must be set
            // before Start.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Join makes the call blocking, so the helper's DialogResult and Filenames are read
            // only after the dialog thread has written them.
            thread.Join();
            if (openFileDialogThread.DialogResult == DialogResult.OK)
            {
                fileNames = openFileDialogThread.Filenames;
            }

            return fileNames;
        }

        private class OpenFileDialogThread
        {
            private readonly System.Windows.Forms.OpenFileDialog _openFileDialog;

            public OpenFileDialogThread(System.Windows.Forms.OpenFileDialog openFileDialog)
            {
                _openFileDialog = openFileDialog;
            }

            public DialogResult DialogResult { get; private set; }

            public string[] Filenames { get; private set; }

            public void ShowDialog()
            {
                // A minimized, topmost form with no taskbar button exists on the dialog thread
                // while the dialog is open, and it is closed once ShowDialog returns.
                var invisibleForm = new Form
                            {
                                TopMost = true,
                                WindowState = FormWindowState.Minimized,
                                Visible = true,
                                ShowInTaskbar = false  
                            };

                DialogResult = _openFileDialog.ShowDialog();
                // This runs on the dialog thread right after the dialog closes, whatever the
                // result; ChooseFiles ignores it unless the result is OK.
                Filenames = _openFileDialog.FileNames;
                invisibleForm.Close();
            }
        }
    }
}
