/*
 * Integrates a viewer process whose name is matched with Same. It reads the current page from an
 * Edit control whose parent's text is "Pages", and it moves to a page by posting a message to the
 * stored window. Accept stores the window and the version-based name, and the other members depend
 * on that stored window.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace HandyOutliner.Integration.Win32
{
    class STDUViewerAdapter : Win32Adapter
    {
        private NativeWindow window;
        private string appName;


        public override bool Accept(NativeWindow win)
        {
            if (win.Handle == IntPtr.Zero || win.Process == null) return false;
            if (win.Process.ProcessName.Same("STDUViewerApp"))
            {
                window = win;
                var info = win.Process.MainModule.FileVersionInfo;
                // For example, internal name "Viewer" with file version 1.6 gives "Viewer 1.6".
                appName = string.Format("{0} {1}.{2}", info.InternalName, info.FileMajorPart, info.FileMinorPart);
                OnActivated(win);
                return true;
            }
            else return false;
        }


        public override NativeWindow Window
        {
            get { return window; }
        }


        public override IntPtr WindowHandle
        {
            get { return window.Handle; }
        }


        public override int GetCurrentPage()
        {
            int page = 0;
            var nav = FindPageNavWindow();
            if (!nav.Equals(NativeWindow.Zero))
            {
                // Only the first whitespace-separated token is parsed, so text such as "12 / 40"
                // gives 12; non-numeric text leaves page at 0.
                string[] parts = nav.Text.Split(Const.WhiteSpaces);
                if (parts.Length > 0)
                    int.TryParse(parts[0], out page);
            }
            return page;
        }


        public override string GetAppName()
        {
            return appName;
        }


        public override string GetDocumentName()
        {
            int index = window.Text.LastIndexOf(" - STDU", StringComparison.Ordinal);
            if (index >= 0)
            {
                return window.Text.Substring(0, index).Trim();
            }
            return "";
        }


        private NativeWindow FindPageNavWindow()
        {
            // Searches the children of the process's main window, which need not be the window
            // stored by Accept.
            var topLevel = NativeWindow.GetProcessMainWindow(window.Process.Id);
            foreach (var win in topLevel.Children)
            {
                // The class name is compared case-insensitively, and the first Edit control whose
                // parent text is "Pages" wins; if none matches, Zero is returned.
                if (string.Compare(win.ClassName, "Edit", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    var parent = win.Parent;
                    if(!parent.Equals(NativeWindow.Zero) 
                        && string.Compare(parent.Text, "Pages", System.StringComparison.OrdinalIgnoreCase)==0) {
                        return win;
                    }
                }
            }
            return NativeWindow.Zero;
        }


        public override void GotoPage(int page)
        {
            // PostMessage queues the message and returns without waiting, so the page change
            // happens later on the viewer's thread; the page is reduced by 1 before sending.
            NativeMethods.PostMessage(window.Handle, 0x8005, (uint)(page-1), 0);
        }
    }
}
