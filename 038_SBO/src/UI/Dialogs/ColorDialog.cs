using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace SBO.UI.Dialogs
{
    /// <summary>
    /// Shows a Window's Forms Color Dialog which can be used to select a color
    /// </summary>
    public abstract class ColorDialog
    {
        /// <summary>
        /// Runs the WinForms colour dialog on its own STA thread and keeps the result for the
        /// calling thread to read after Join.
        /// </summary>
        private class ColorDialogThread
        {
            private readonly System.Windows.Forms.ColorDialog _colorDialog;

            /// <summary>
            /// Gets the dialog result.
            /// </summary>
            /// <value>The dialog result.</value>
            public DialogResult DialogResult { get; private set; }

            /// <summary>
            /// Gets the color.
            /// </summary>
            /// <value>The color.</value>
            public Color Color { get; private set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="ColorDialogThread" /> class.
            /// </summary>
            /// <param name="colorDialog">The color dialog.</param>
            public ColorDialogThread(System.Windows.Forms.ColorDialog colorDialog)
            {
                _colorDialog = colorDialog;
            }

            /// <summary>
            /// Shows the dialog.
            /// </summary>
            public void ShowDialog()
            {
                // A minimized, top-most owner form with no taskbar entry is created before the
                // dialog is shown.
                Form owner = new Form
                                 {
                                     TopMost = true,
                                     WindowState = FormWindowState.Minimized,
                                     Visible = true,
                                     ShowInTaskbar = false
                                 };

                DialogResult = _colorDialog.ShowDialog();
                Color = _colorDialog.Color;
                // The owner form is closed only after the dialog returns and the colour has been
                // read.
                owner.Close();
            }
        }

        /// <summary>
        /// Choeses the color.
        /// </summary>
        /// <returns>Choesen color</returns>
        public static Color ChooseColor()
        {
            return ChooseColor(new System.Windows.Forms.ColorDialog());
        }

        /// <summary>
        /// Choeses the color.
        /// </summary>
        /// <param name="initialColor">The initial color.</param>
        /// <returns>Choesen color</returns>
        public static Color ChooseColor(Color initialColor)
        {
            System.Windows.Forms.ColorDialog colorDialog = new System.Windows.Forms.ColorDialog { Color = initialColor };
            return ChooseColor(colorDialog);
        }

        /// <summary>
        /// Choeses the color.
        /// </summary>
        /// <param name="colorDialog">The color dialog.</param>
        /// <returns>Choesen color</returns>
        public static Color ChooseColor(System.Windows.Forms.ColorDialog colorDialog)
        {
            ColorDialogThread colorDialogThread = new ColorDialogThread(colorDialog);
            Thread showColorDialogThread = new Thread(colorDialogThread.ShowDialog);
            // The thread is set to STA before Start, because WinForms common dialogs need a
            // single-threaded apartment.
            showColorDialogThread.SetApartmentState(ApartmentState.STA);
            showColorDialogThread.Start();
            // Join blocks the caller until the user closes the dialog.
            showColorDialogThread.Join();

            // Color.Empty means the dialog was cancelled or closed without OK.
            return colorDialogThread.DialogResult == DialogResult.OK ? colorDialogThread.Color : Color.Empty;
        }
    }
}
