using System;
using System.Reflection;
using System.Windows.Forms;

namespace AppClient.Tests
{
    /// <summary>
    /// Hands a control the key messages that the window system sends to the focused control.
    /// </summary>
    internal static class Keyboard
    {
        public const int WM_KEYDOWN = 0x0100;
        public const int WM_KEYUP = 0x0101;
        public const int WM_CHAR = 0x0102;

        public static void Send(Control control, int msg, int wParam)
        {
            Message m = Message.Create(control.Handle, msg, (IntPtr)wParam, IntPtr.Zero);
            typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { m });
        }
    }
}
