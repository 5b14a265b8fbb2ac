/*
 * Wraps a SAPbouiCOM progress bar on the application status bar. The constructor clears the status
 * bar text before creating the bar, and the properties forward value, maximum and text to it.
 */
using SAPbouiCOM;

namespace SBO.UI
{
    public class B1Progressbar
    {
        public B1Progressbar(string text, int maximum, bool stoppable)
        {
            Notification.StatusbarClear();
            InnerProgressBar = Connection.SboApplication.StatusBar.CreateProgressBar(text, maximum, stoppable);
        }

        public ProgressBar InnerProgressBar { get; private set; }

        /// <summary>
        /// Drops the wrapped bar reference and forces a garbage collection when the wrapper is
        /// finalized.
        /// </summary>
        ~B1Progressbar()
        {
            InnerProgressBar = null;
            System.GC.Collect();
        }

        public int Value
        {
            get { return InnerProgressBar.Value; }
            set { InnerProgressBar.Value = value; }
        }

        public int Maximum
        {
            get { return InnerProgressBar.Maximum; }
            set { InnerProgressBar.Maximum = value; }
        }

        public string Text
        {
            get { return InnerProgressBar.Text; }
            set { InnerProgressBar.Text = value; }
        }

        /// <summary>
        /// Returns the value before the step: with Value 4 it returns 4 and leaves the bar at 5.
        /// </summary>
        public int Increment()
        {
            return InnerProgressBar.Value++;
        }

        /// <summary>
        /// Returns the value after the step: with Value 4 and increment 3 it returns 7.
        /// </summary>
        public int Increment(int increment)
        {
            return InnerProgressBar.Value += increment;
        }

        public void Stop()
        {
            InnerProgressBar.Stop();
        }
    }
}
