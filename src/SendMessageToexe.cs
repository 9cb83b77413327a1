using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace ActKey
{
    /// <summary>
    /// Tells the product's open window what happened, through WM_COPYDATA.
    /// </summary>
    public class SendMessageToexe
    {
        private const int WM_COPYDATA = 0x004A;

        [StructLayout(LayoutKind.Sequential)]
        private struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpData;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, ref COPYDATASTRUCT lParam);

        /// <summary>
        /// Sends text followed by type to the window that CNameandWNameofapp names for the OPID;
        /// nothing is sent when the OPID has no entry, both names are empty or no such window is open.
        /// </summary>
        public void SendMessagemio(string text, string OPID, string type)
        {
            _OPID_CName_WName_Data app = new CNameandWNameofapp().GetDetails().FirstOrDefault(x => x._OPID == OPID);
            if (app == null || (app.Class_Name == "" && app.Window_Name == ""))
            {
                return;
            }
            IntPtr hwnd = FindWindow(app.Class_Name == "" ? null : app.Class_Name, app.Window_Name == "" ? null : app.Window_Name);
            if (hwnd == IntPtr.Zero)
            {
                return;
            }
            string message = text + type;
            COPYDATASTRUCT data = new COPYDATASTRUCT
            {
                dwData = (IntPtr)app._Data,
                cbData = (message.Length + 1) * 2,
                lpData = message
            };
            SendMessage(hwnd, WM_COPYDATA, IntPtr.Zero, ref data);
        }
    }
}
