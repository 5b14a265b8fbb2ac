/*
 * Shows a Windows Forms print dialog on its own single-threaded-apartment thread and returns the
 * chosen printer settings. ChoosePrinter starts a thread that runs PrinterDialogThread.ShowDialog,
 * waits for it with Join, and then reads the result and settings the helper stored.
 */
using System.Drawing.Printing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PrintDialog=System.Windows.Forms.PrintDialog;

namespace SBO.UI.Dialogs
{
    public class PrinterDialog
    {
        public static PrinterSettings ChoosePrinter()
        {
            return ChoosePrinter(new PrintDialog());
        }

        public static PrinterSettings ChoosePrinter(PrintDialog printDialog)
        {
            var diagramThread = new PrinterDialogThread(printDialog);
            var thread = new Thread(new ThreadStart(diagramThread.ShowDialog));
            // Windows Forms dialogs need an STA thread, and the apartment must be set before
            // Start.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            // Any result other than OK, Cancel included, gives null, so callers must check for
            // null before using the settings.
            return diagramThread.DialogResult != DialogResult.OK ? null : diagramThread.Printer;
        }

        private class PrinterDialogThread
        {
            private readonly PrintDialog _printerDialog;

            public PrinterSettings Printer { get; private set; }

            public DialogResult DialogResult { get; private set; }

            public PrinterDialogThread(PrintDialog printerDialog)
            {
                _printerDialog = printerDialog;
            }

            public void ShowDialog()
            {
                // A minimized, topmost form with no taskbar button exists on the dialog thread
                // while the dialog is shown, and it is closed after the dialog returns.
                var invisibleForm = new Form
                                        {
                                            TopMost = true,
                                            WindowState = FormWindowState.Minimized,
                                            Visible = true,
                                            ShowInTaskbar = false  
                                        };
                DialogResult = _printerDialog.ShowDialog();
                // The settings are stored even after a cancel; ChoosePrinter throws them away in
                // that case.
                Printer = _printerDialog.PrinterSettings;
                invisibleForm.Close();
            }
        }
    }
}
