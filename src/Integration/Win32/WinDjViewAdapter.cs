/*
 * Drives a viewer whose main window holds a ComboBox on a toolbar that shows the page number.
 * Accept locates and stores that combo's handle, and GetCurrentPage parses the combo's text.
 * GotoPage selects a combo entry and then sends WM_COMMAND to the combo's parent so the viewer
 * reacts to the new selection. hWndPageCombo is set only in FindPageComboBox, so Accept must
 * succeed before the page methods are used.
 */
using System;
using System.Diagnostics;

namespace HandyOutliner.Integration.Win32
{
    class WinDjViewAdapter : Win32Adapter
    {
        private NativeWindow window;
        /// <summary>
        /// Handle of the page combo, cleared and searched again on each Accept call.
        /// </summary>
        private IntPtr hWndPageCombo;


        public override bool Accept(NativeWindow win)
        {
            if (win.Handle == IntPtr.Zero || win.Process == null) return false;
            // The process-name comparison is exact and case-sensitive, and the window is stored
            // only if the page combo is also found.
            if (win.Process.ProcessName == "WinDjView"
                && FindPageComboBox(win.Handle)) // search page combo window
            {
                window = win;
                OnActivated(win);
                return true;
            }
            return false;
        }


        public override IntPtr WindowHandle
        {
            get { return window.Handle; }
        }


        public override NativeWindow Window
        {
            get { return window; }
        }


        public override int GetCurrentPage()
        {
            int currentPage;
            // When the combo text does not parse, TryParse leaves currentPage at 0.
            Int32.TryParse(NativeMethods.GetWindowText(hWndPageCombo), out currentPage);
            return currentPage;
        }


        public override void GotoPage(int page)
        {
            // Page numbers at or below zero are clamped to 1, so the selection index sent below is
            // never negative.
            if (page <= 0) page = 1;

            const int GWLP_HWNDPARENT = -8; // user32
            const uint CB_SETCURSEL = 0x014E;
            const uint WM_COMMAND = 0x0111; // user32

            //This is handle of combobox parent window
            IntPtr comboParent = NativeMethods.GetWindowLongPtr(hWndPageCombo, GWLP_HWNDPARENT);

            //This is ID (in TB) of combobox
            const int GWLP_ID = -12; // user32, found in https://msdn.microsoft.com/en-us/library/windows/desktop/ms633591.aspx
            int comboId = NativeMethods.GetWindowLongPtr(hWndPageCombo, GWLP_ID).ToInt32();

            //Send Message 
            NativeMethods.SendMessage(hWndPageCombo, CB_SETCURSEL, page - 1, 0);

            //Prepare W-Param
            int wParam = NativeMethods.MakeWParam(comboId, 1);

            //Send Message
            NativeMethods.SendMessage(comboParent, WM_COMMAND, wParam, (uint)hWndPageCombo.ToInt32());
        }


        public override string GetAppName()
        {
            // Uses the bare process name, with no version.
            return window.Process.ProcessName;
        }


        private bool FindPageComboBox(IntPtr mainhWnd)
        {
            hWndPageCombo = IntPtr.Zero;
            NativeMethods.EnumChildWindows(mainhWnd, (hWnd, lparam) =>
            {
                IntPtr hWndParent = NativeMethods.GetParent(hWnd); //getparent
                string thisClassName = NativeMethods.GetClassName(hWnd);
                string parentClassName = NativeMethods.GetClassName(hWndParent);
                // Accepts the first ComboBox whose direct parent is a ToolbarWindow32; the
                // enumeration covers all descendants of the main window.
                if (thisClassName == "ComboBox" && parentClassName == "ToolbarWindow32")
                {
                    hWndPageCombo = hWnd;
                    return 0; //Stop enumeration
                }
                return 1; //continue
            }, IntPtr.Zero);
            // hWndPageCombo is reset first, so only a combo box of this window counts here.
            return hWndPageCombo != IntPtr.Zero;
        }


        public override string GetDocumentName()
        {
            // Same title parsing as the other adapters: the trimmed text before the last marker,
            // or an empty string when the marker is absent.
            int index = window.Text.LastIndexOf("- WinDjView", StringComparison.Ordinal);
            if (index < 0) return "";
            return window.Text.Substring(0, index).Trim();
        }
    }
}
