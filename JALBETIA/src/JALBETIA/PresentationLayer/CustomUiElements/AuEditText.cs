/*
 * A text box that shows a grey placeholder text while it is empty, set through a Win32 message.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.CustomUiElements
{
    internal class AuEditText : TextBox
    {
        private const int EM_SETCUEBANNER = 0x1501;

        public AuEditText()
        {
            // Reading Handle creates the native window so the message can be sent. A wParam of 1
            // keeps the placeholder visible while the box has focus.
            SendMessage(this.Handle, EM_SETCUEBANNER, 1, "no set2");
        }

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int Msg,
           int wParam, [MarshalAs(UnmanagedType.LPWStr)] string lParam);
    }
}
