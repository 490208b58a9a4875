/*
 * Lets one process ask another to show its window by posting a registered Windows message.
 * Constructing this class creates a zero-size native window captioned with the server title;
 * SendMessageShowWindow finds a window with that title, registers the message name and posts the
 * message to it. On the receiving side WndProc compares each incoming message with the lazily
 * registered id and raises ShowWindowMessageReceived on a match.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using log4net;
using System.Reflection;

namespace Zalvelor.GuiComponents.WindowCommunication {
    public class WindowMessagingWindow : NativeWindow {
        private const string MesssageShowWindow = "Zalvelor_ShowWindow";
        private const string WindowTitleServer = "Zalvelor_MessageServer";

        private static readonly ILog commandLog = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

            private static readonly IntPtr zerro = new IntPtr(0);
            /// <summary>
            /// Zero means not yet registered; after a failed lookup it holds uint.MaxValue instead.
            /// </summary>
            private uint messageIdShowWindow;

        public event MessageEventHandler ShowWindowMessageReceived;

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m) {
            // RegisterWindowMessage yields the same id for the same name in every process of the
            // session, which is how sender and receiver agree on the id without sharing a
            // constant.
            if (m.Msg == GetMessageShowWindowId() &&
                ShowWindowMessageReceived != null) {
                ShowWindowMessageReceived();
            }

            // The message is passed on to default handling whether it matched or not.
            base.WndProc(ref m);
        }

        public static bool SendMessageShowWindow() {
            commandLog.Debug("Sending ShowWindow command");
            return SendMessage(MesssageShowWindow);
        }

        private static bool SendMessage(string messageName) {
            // Find the window
            IntPtr messageServer = NativeMethods.FindWindow(null, WindowTitleServer);

            if (IntPtr.Zero.Equals(messageServer)) {
                    commandLog.Debug("Target command window was not found. Exit.");
                    return false;
            }

            // Register Message
            uint messageId = NativeMethods.RegisterWindowMessage(messageName);

            // Send Message
            NativeMethods.PostMessage(messageServer, messageId, zerro, zerro);
            // True means only that the target window was found; the message is posted without
            // waiting for it to be handled.
            return true;
        }

        private uint GetMessageShowWindowId() {
            if (messageIdShowWindow == 0) {
                try {
                    messageIdShowWindow = NativeMethods.RegisterWindowMessage(MesssageShowWindow);
                }
                catch (EntryPointNotFoundException e) {
                    // No user32 here (Mono on Linux): no message can match, and the exception must
                    // not escape WndProc, where it leaves the main window hidden.
                    commandLog.Debug("RegisterWindowMessage is not available.", e);
                    messageIdShowWindow = uint.MaxValue;
                }
            }

            return messageIdShowWindow;
        }

        public WindowMessagingWindow() {
            CreateParams makeupParam = new CreateParams();
            makeupParam.Width = 0;
            makeupParam.Height = 0;
            makeupParam.X = 0;
            makeupParam.Y = 0;
            makeupParam.Caption = WindowTitleServer;
            // CreateHandle makes the window exist at once, so FindWindow in another process can
            // locate it by caption as soon as the constructor returns.
            CreateHandle(makeupParam);
        }
    }
}
