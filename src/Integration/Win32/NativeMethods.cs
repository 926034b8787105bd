/*
 * Wraps user32, kernel32, oleacc and shell32 calls for finding, reading and moving windows,
 * querying a process's image path and fetching shell icons. Most imports are public as they stand.
 * The private ones are reached through managed helpers that prepare the call: they size text
 * buffers by the reported length, set WINDOWPLACEMENT.length, choose the 32- or 64-bit
 * GetWindowLong export, and release native handles once the result has been copied.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;

namespace HandyOutliner.Integration.Win32
{
    /// <summary>
    /// Win32 calls used by the viewer adapters; Windows only.
    /// </summary>
    static class NativeMethods
    {
        /// <summary>
        /// The callback for EnumChildWindows; returning zero stops the enumeration.
        /// </summary>
        public delegate int EnumChildProc(IntPtr hWnd, IntPtr lParam);
        /// <summary>
        /// The callback for EnumThreadWindows; returning false stops the enumeration.
        /// </summary>
        public delegate bool EnumThreadWndProc(IntPtr hWnd, IntPtr lParam);

        /// <summary>
        /// These SetWindowPos flags keep the current size or position, so the call ignores cx/cy or
        /// x/y.
        /// </summary>
        public const uint SWP_NOSIZE = 0x0001;
        public const uint SWP_NOMOVE = 0x0002;

        /// <summary>
        /// Mirrors the native WINDOWPLACEMENT, so field order and sizes must match for marshalling;
        /// Point marshals as two ints, the same as POINT.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct WINDOWPLACEMENT
        {
            public int length;
            public int flags;
            public int showCmd;
            public Point ptMinPosition;
            public Point ptMaxPosition;
            public int left, top, right, bottom; // rcNormalPosition
        }

        /// <summary>
        /// The Unicode layout makes the fixed strings UTF-16 buffers of 260 and 80 chars, matching
        /// SHGetFileInfoW.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        private const uint WM_GETTEXT = 0x000D;
        private const uint WM_GETTEXTLENGTH = 0x000E;

        /// <summary>
        /// This import is private; the GetClassName(IntPtr) helper below supplies a 256-char
        /// buffer.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetClassNameW")]
        private static extern int GetClassName(IntPtr hWnd, StringBuilder className, int maxCount);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "SetWindowTextW")]
        public static extern bool SetWindowText(IntPtr hWnd, string text);

        [DllImport("user32.dll")]
        public static extern IntPtr GetParent(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool EnumChildWindows(IntPtr hWndParent, EnumChildProc callback, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool EnumThreadWindows(int threadId, EnumThreadWndProc callback, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool IsWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr SetFocus(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int GetWindowThreadProcessId(IntPtr hWnd, out int processId);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "PostMessageW")]
        public static extern bool PostMessage(IntPtr hWnd, uint msg, uint wParam, uint lParam);

        /// <summary>
        /// There are two SendMessageW overloads. This one passes lParam as a number; the private
        /// one marshals a StringBuilder as a writable text buffer for WM_GETTEXT.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "SendMessageW")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, int wParam, uint lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "SendMessageW")]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint msg, int wParam, StringBuilder lParam);

        /// <summary>
        /// Both exports are declared, but GetWindowLongPtr calls only one of them, chosen by
        /// pointer size.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowLongW")]
        private static extern IntPtr GetWindowLong32(IntPtr hWnd, int index);

        [DllImport("user32.dll", EntryPoint = "GetWindowLongPtrW")]
        private static extern IntPtr GetWindowLongPtr64(IntPtr hWnd, int index);

        [DllImport("user32.dll")]
        public static extern bool MoveWindow(IntPtr hWnd, int x, int y, int width, int height, bool repaint);

        [DllImport("user32.dll")]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);

        [DllImport("user32.dll", EntryPoint = "GetWindowPlacement")]
        private static extern bool GetWindowPlacementNative(IntPtr hWnd, ref WINDOWPLACEMENT placement);

        [DllImport("user32.dll", EntryPoint = "SetWindowPlacement")]
        private static extern bool SetWindowPlacementNative(IntPtr hWnd, ref WINDOWPLACEMENT placement);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// Fills result with the window's accessible object and returns an HRESULT, which is 0 on
        /// success.
        /// </summary>
        [DllImport("oleacc.dll")]
        public static extern int AccessibleObjectFromWindow(IntPtr hWnd, uint objectId, ref Guid iid,
            [MarshalAs(UnmanagedType.IUnknown)] ref object result);

        /// <summary>
        /// SetLastError lets Win32Exception read the failure code when these calls fail.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr OpenProcess(uint access, bool inheritHandle, int processId);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, EntryPoint = "QueryFullProcessImageNameW", SetLastError = true)]
        private static extern bool QueryFullProcessImageName(IntPtr hProcess, int flags, StringBuilder exeName, ref int size);

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr handle);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode, EntryPoint = "SHGetFileInfoW")]
        private static extern IntPtr SHGetFileInfo(string path, uint fileAttributes, ref SHFILEINFO info, uint size, uint flags);

        /// <summary>
        /// Returns a window's title or a control's text, also of another process: the system
        /// carries WM_GETTEXT across processes, which GetWindowText does not do for controls.
        /// </summary>
        public static string GetWindowText(IntPtr hWnd)
        {
            // The length excludes the terminating null, so one is added: 5 chars gives capacity 6,
            // and WM_GETTEXT copies at most capacity minus one chars, cutting text that grew in
            // between.
            StringBuilder sb = new StringBuilder(SendMessage(hWnd, WM_GETTEXTLENGTH, 0, 0).ToInt32() + 1);
            SendMessage(hWnd, WM_GETTEXT, sb.Capacity, sb);
            return sb.ToString();
        }

        public static string GetClassName(IntPtr hWnd)
        {
            // GetClassName truncates to the buffer; 256 chars is the limit for a class name.
            StringBuilder sb = new StringBuilder(256);
            GetClassName(hWnd, sb, sb.Capacity);
            return sb.ToString();
        }

        /// <summary>
        /// GetWindowLongPtr is only exported by 64-bit user32; 32-bit processes use GetWindowLong.
        /// </summary>
        public static IntPtr GetWindowLongPtr(IntPtr hWnd, int index)
        {
            // In a 32-bit process IntPtr.Size is 4, so GetWindowLongW is called.
            return IntPtr.Size == 8 ? GetWindowLongPtr64(hWnd, index) : GetWindowLong32(hWnd, index);
        }

        public static int MakeWParam(int low, int high)
        {
            // Packs two 16-bit halves: low is masked and high is shifted up, so low 3 and high 1
            // give 0x10003. A negative low keeps only its lower 16 bits.
            return (low & 0xFFFF) | (high << 16);
        }

        // Both calls need length set to the structure size.
        public static bool GetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT placement)
        {
            // Marshal.SizeOf gives the native size, which is 44 bytes with this layout.
            placement.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
            return GetWindowPlacementNative(hWnd, ref placement);
        }

        public static bool SetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT placement)
        {
            placement.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
            return SetWindowPlacementNative(hWnd, ref placement);
        }

        /// <summary>
        /// Full path of the process image; throws Win32Exception if the process cannot be queried.
        /// </summary>
        public static string GetMainModuleFilePath(int processId)
        {
            // This access right is enough for QueryFullProcessImageName.
            const uint PROCESS_QUERY_LIMITED_INFORMATION = 0x1000;
            IntPtr hProcess = OpenProcess(PROCESS_QUERY_LIMITED_INFORMATION, false, processId);
            // Win32Exception with no argument takes the last error set by OpenProcess.
            if (hProcess == IntPtr.Zero) throw new System.ComponentModel.Win32Exception();
            try
            {
                StringBuilder sb = new StringBuilder(1024);
                // size goes in as the buffer capacity, 1024 chars, and comes back as the path
                // length. A longer path makes the call fail and throw.
                int size = sb.Capacity;
                if (!QueryFullProcessImageName(hProcess, 0, sb, ref size)) throw new System.ComponentModel.Win32Exception();
                return sb.ToString();
            }
            finally
            {
                // The handle is closed whether the query succeeds or throws.
                CloseHandle(hProcess);
            }
        }

        /// <summary>
        /// Small shell icon of the file, or null if the shell gives none.
        /// </summary>
        public static Icon GetSmallIcon(string fileName)
        {
            const uint SHGFI_ICON = 0x100, SHGFI_SMALLICON = 0x1;
            SHFILEINFO info = new SHFILEINFO();
            // The return value is ignored; hIcon stays zero when no icon is given, which the next
            // line checks.
            SHGetFileInfo(fileName, 0, ref info, (uint)Marshal.SizeOf(info), SHGFI_ICON | SHGFI_SMALLICON);
            if (info.hIcon == IntPtr.Zero) return null;
            // Clone makes a managed copy so the shell's handle can be destroyed, because
            // Icon.FromHandle does not take ownership of the handle.
            Icon icon = (Icon)Icon.FromHandle(info.hIcon).Clone();
            DestroyIcon(info.hIcon);
            return icon;
        }
    }
}
