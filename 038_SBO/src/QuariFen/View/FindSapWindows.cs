using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SBO.QuariFen.View
{
    /// <summary>
    /// Finds a native window of the client by its title; the client's forms are child windows of
    /// its main window.
    /// </summary>
    internal static class FindSapWindows
    {
        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool EnumWindows(EnumWindowsProc callback, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool EnumChildWindows(IntPtr hWndParent, EnumWindowsProc callback, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int maxCount);

        /// <summary>
        /// Handle of the first top-level or child window titled title; IntPtr.Zero when there is
        /// none.
        /// </summary>
        internal static IntPtr FindWindow(string title)
        {
            var found = IntPtr.Zero;
            EnumWindowsProc check = (hWnd, lParam) =>
            {
                var text = new StringBuilder(256);
                GetWindowText(hWnd, text, text.Capacity);
                if (text.ToString() == title) found = hWnd;
                return found == IntPtr.Zero;
            };
            EnumWindows((hWnd, lParam) =>
            {
                if (check(hWnd, lParam)) EnumChildWindows(hWnd, check, IntPtr.Zero);
                return found == IntPtr.Zero;
            }, IntPtr.Zero);
            return found;
        }
    }
}
