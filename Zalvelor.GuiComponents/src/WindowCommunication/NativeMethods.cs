/*
 * Declares P/Invoke entry points in user32.dll for messaging between windows: registering a named
 * window message, finding a window by class or title, and sending or posting a message to it. The
 * string functions use the Unicode character set. SendMessage blocks until the target window
 * handles the message, while PostMessage queues it and returns.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Zalvelor.GuiComponents.WindowCommunication
{
    public delegate void MessageEventHandler();

    public static class NativeMethods
    {
        [DllImport("user32.dll", CharSet=CharSet.Unicode)]
        internal static extern uint RegisterWindowMessage(string lpString);

        [DllImport("user32.dll", CharSet=CharSet.Unicode)]
        internal static extern System.IntPtr FindWindow(string lpClassName, string lpWindowName);

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode"), DllImport("user32.dll")]
        internal static extern System.IntPtr SendMessage(System.IntPtr hWnd, uint msg, System.IntPtr wParam, System.IntPtr lParam);

        [SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", MessageId = "return")]
        [DllImport("user32.dll")]
        internal static extern System.IntPtr PostMessage(System.IntPtr hWnd, uint msg, System.IntPtr wParam, System.IntPtr lParam);
    }
}
