/*
 * Removes the maximize and minimize buttons from a WPF window by editing its Win32 style; the
 * windows call it from their Loaded handlers.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace ActKey
{
    public class MAXIMIZE_MINIMIZE
    {
        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x10000;
        private const int WS_MINIMIZEBOX = 0x20000;
        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);
        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int value);
        public void ToolWindowLoaded(Window window)
        {
            IntPtr hwnd = new WindowInteropHelper(window).Handle;
            var style = GetWindowLong(hwnd, GWL_STYLE);
            // Reads the style, clears the two button bits and writes it back, so all other style
            // bits stay as they were.
            SetWindowLong(hwnd, GWL_STYLE, (style & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX));
        }
    }
}
