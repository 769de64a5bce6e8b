using System;
using System.Runtime.InteropServices;

namespace WinCtls
{
    /// <summary>
    /// Windows calls that shape a window. Away from Windows, WinCtls.dll.config maps both to the
    /// stand-in in stubs/win32.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("gdi32.dll")]
        public static extern int CreateRoundRectRgn(int nLeftRect, int nTopRect, int nRightRect, int nBottomRect, int nWidthEllipse, int nHeightEllipse);

        [DllImport("user32.dll")]
        public static extern int SetWindowRgn(IntPtr hWnd, int hRgn, bool bRedraw);
    }
}
