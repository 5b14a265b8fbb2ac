/*
 * Opens the editor form as a modal dialog on a new thread, so ShowDialog blocks that thread
 * instead of the caller. The nested class carries the text, ids and window geometry into the
 * thread's start method.
 */
using UniversalFunctions.Functions.Macro.Scripter.View;

namespace UniversalFunctions.Functions.Macro.Scripter.Control
{
    public static class OpenEditor
    {
        public static void OpenEditorInThread(string text, string uniqueID, string item, int left, int top, int width, int height)
        {
            OpenEditorThread openEditorThread = new OpenEditorThread(text, uniqueID, item, left, top, width, height);
            System.Threading.Thread openEditorForm = new System.Threading.Thread(openEditorThread.Open);
            // Windows Forms dialogs need a single-threaded apartment, which must be set before
            // Start.
            openEditorForm.SetApartmentState(System.Threading.ApartmentState.STA);
            openEditorForm.Start();
        }

        private class OpenEditorThread
        {
            private readonly string _text;
            private readonly string _uniqueID;
            private readonly string _item;
            private readonly int _left;
            private readonly int _top;
            private readonly int _width;
            private readonly int _height;

            public OpenEditorThread(string text, string uniqueID, string item, int left, int top, int width, int height)
            {
                _text = text;
                _uniqueID = uniqueID;
                _item = item;
                _left = left;
                _top = top;
                _width = width;
                _height = height;
            }

            public void Open()
            {
                // Runs on the new thread and increments the shared counter before the form is
                // created.
                Module.MacroAdvancedEditorOpenCount++;
                EditorForm editor = new EditorForm(_text, _uniqueID, _item, _left, _top);
                // Left and top go through the constructor, while width and height are set
                // afterwards. TopMost keeps the dialog above other windows.
                editor.TopMost = true;
                editor.Width = _width;
                editor.Height = _height;
                editor.ShowDialog();
            }
        }
    }
}
