using System.Threading;
using System.Windows.Forms;

namespace Elderix.HtmlEditor
{
    /// <summary>
    /// Opens the HTML editor on its own thread, so the call returns at once while the editor stays open.
    /// </summary>
    public static class OpenEditor
    {
        public static void OpenEditorInThread(string text, string formUniqueId, string item, int left, int top, int width, int height)
        {
            var thread = new Thread(() =>
            {
                var editor = new HtmlEditor(text, formUniqueId, item)
                {
                    StartPosition = FormStartPosition.Manual,
                    Left = left,
                    Top = top,
                    Width = width,
                    Height = height,
                    TopMost = true
                };
                editor.ShowDialog();
                editor.Dispose();
            });
            // Windows Forms windows need a single-threaded apartment thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }
    }
}
