/*
 * Adapts a document viewer's window to the Win32Adapter contract by checking the process name and
 * file version in Accept, then storing the window, a display name and a page-number offset.
 * GetCurrentPage and GotoPage both go through FindAccDocument. It walks the main window's child
 * windows for the page view and asks the accessibility layer for the native document object, typed
 * by the IPDDomDocument COM interface. Every member except Accept reads the window field that
 * Accept sets, so Accept must be called first. Document names come from the window title rather
 * than from the COM object.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

#pragma warning disable 169

namespace HandyOutliner.Integration.Win32
{
    /// <summary>
    /// See http://msdn.microsoft.com/en-us/library/81x6e2fe(d=printer).aspx
    /// http://partners.adobe.com/public/developer/en/acrobat/FingertipCode.pdf
    /// </summary>
    class AcrobatAdapter : Win32Adapter
    {
        /// <summary>
        /// Added to the first visible page reported by GetDocInfo; it stays 0 for major version 9
        /// and becomes 1 for later versions, so a reported first page of 4 is returned as 4 or 5
        /// respectively.
        /// </summary>
        private int pageNumIncrement;
        private string appName;
        private NativeWindow window;


        public override bool Accept(NativeWindow win)
        {
            if (win.Handle == IntPtr.Zero || win.Process == null) return false;
            // The result depends only on the process name; the version check below can still make
            // Accept return false.
            bool result = win.Process.ProcessName.InRange("Acrobat", "AcroRd32");
            if (result)
            {
                // The window is assigned before the version test, so it stays assigned even when
                // the version check rejects it.
                window = win;
                var info = win.Process.MainModule.FileVersionInfo;
                // Major versions below 9 are rejected without calling OnActivated.
                if (info.FileMajorPart < 9) return false;
                // For example, a description of "Reader" with file version 10.1 gives "Reader
                // 10.1".
                appName = string.Format("{0} {1}.{2}", info.FileDescription, info.FileMajorPart, info.FileMinorPart);
                if (info.FileMajorPart > 9)
                {
                    pageNumIncrement = 1;
                }
                // OnActivated runs only after the window, name and page offset are all set.
                OnActivated(win);
            }
            return result;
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
            // A null document covers an invalid window, a missing page view and a failed COM
            // lookup, and in all of these cases the method returns 0.
            var doc = FindAccDocument();
            if (doc != null)
            {
                string filename, lang;
                int numpages, first, last, status;
                doc.GetDocInfo(out filename, out numpages, out first, out last, out status, out lang);
                return first + pageNumIncrement;
            }
            return 0;
        }


        public override void GotoPage(int page)
        {
            var doc = FindAccDocument();
            // The caller's page is reduced by 1 before it is passed to the COM call, so page 1 is
            // sent as 0; when no document is found, nothing happens.
            doc?.GoToPage(page - 1);
        }


        public override string GetAppName()
        {
            return appName;
        }


        public override string GetDocumentName()
        {
            // The ordinal search finds the last occurrence of the marker, so the text before it is
            // the document name; a title without the marker yields an empty string.
            int index = window.Text.LastIndexOf("- Adobe", StringComparison.Ordinal);
            if (index < 0) return "";
            return window.Text.Substring(0, index).Trim();
        }


        /// <summary>
        /// The IID is passed by ref to AccessibleObjectFromWindow, which needs a variable rather
        /// than a readonly field or constant.
        /// </summary>
        private Guid IID_IPDDomNode = new Guid("{5007373A-20D7-458F-9FFB-ABC900E3A831}");
        /// <summary>
        /// Object id given to AccessibleObjectFromWindow to request the window's native object
        /// model instead of a standard accessible object.
        /// </summary>
        private const uint OBJID_NATIVEOM = 0xFFFFFFF0;


        private IPDDomDocument FindAccDocument()
        {
            // The window may have been destroyed since Accept; in that case the search is skipped
            // and null is returned.
            if (!window.IsValid) return null;

            // Find AVL_AVView with title "AVPageView"
            IntPtr docWindow = IntPtr.Zero;
            // The callback returns 0 to stop at the first child that matches both title and class,
            // and 1 to keep going; the captured local docWindow carries the match out.
            NativeMethods.EnumChildWindows(window.Handle, (hWnd, lparam) =>
            {
                string className = NativeMethods.GetClassName(hWnd);
                string title = NativeMethods.GetWindowText(hWnd);
                // Writes one debug line for each child visited up to the match, on every page
                // query.
                TraceOutput.Debug("class: {0}, title: {1}", className, title);
                if (title == "AVPageView" && className == "AVL_AVView")
                {
                    docWindow = hWnd;
                    return 0;
                }
                else return 1;
            }, IntPtr.Zero);


            // Get IPDDomDocument from the window handle.
            if (docWindow != IntPtr.Zero)
            {
                object domDocument = null;
                int hr = NativeMethods.AccessibleObjectFromWindow(docWindow, OBJID_NATIVEOM, ref IID_IPDDomNode, ref domDocument);
                if (hr != 0)
                {
                    // A failing HRESULT is only logged; domDocument stays null, so the cast below
                    // yields null.
                    TraceOutput.Error("0x{0:X} {1}", hr, new Win32Exception(hr).Message);
                }
                // The as cast also gives null when the returned object does not implement the
                // interface.
                return domDocument as IPDDomDocument;
            }
            return null;
        }


        /// <summary>
        /// Because of ComImport, calls bind by member position, so members must not be reordered,
        /// removed or inserted even though this class only calls GetDocInfo and GoToPage.
        /// </summary>
        [Guid("00FFD6C4-1A94-44BC-AD3E-8AC18552E3E6")]
        [ComImport()]
        [TypeLibType(0x1040)]
        public interface IPDDomDocument
        {
            [DispId(0x60020000)]
            [return: MarshalAs(UnmanagedType.Interface)]
            object GetParent();

            [DispId(0x60020001)]
            int GetType();

            [DispId(0x60020002)]
            int GetChildCount();

            [DispId(0x60020003)]
            [return: MarshalAs(UnmanagedType.Interface)]
            object GetChild([In] int index);

            [DispId(0x60020004)]
            [return: MarshalAs(UnmanagedType.BStr)]
            string GetName();

            [DispId(0x60020005)]
            [return: MarshalAs(UnmanagedType.BStr)]
            string GetValue();

            [DispId(0x60020006)]
            int IsSame([In, MarshalAs(UnmanagedType.Interface)] object node);

            [DispId(0x60020007)]
            [return: MarshalAs(UnmanagedType.BStr)]
            string GetTextContent();

            [DispId(0x60020008)]
            void GetLocation(out int pxLeft, out int pyTop, out int pcxWidth, out int pcyHeight);

            [DispId(0x60020009)]
            void GetFontInfo(out int fontStatus, [MarshalAs(UnmanagedType.BStr)] out string pszName, out float fontSize, out int fontFlags, out float red, out float green, out float blue);

            [DispId(0x6002000A)]
            [return: MarshalAs(UnmanagedType.Interface)]
            object GetFromID([In, MarshalAs(UnmanagedType.BStr)] string id);

            [DispId(0x6002000B)]
            [return: MarshalAs(UnmanagedType.Interface)]
            object GetIAccessible();

            [DispId(0x6002000C)]
            void ScrollTo();

            [DispId(0x6002000D)]
            [return: MarshalAs(UnmanagedType.Interface)]
            object GetTextInLines([In] int visibleOnly);

            [DispId(0x60030000)]
            [return: MarshalAs(UnmanagedType.BStr)]
            string GetTagName();

            [DispId(0x60030001)]
            [return: MarshalAs(UnmanagedType.BStr)]
            string GetStdName();

            [DispId(0x60030002)]
            [return: MarshalAs(UnmanagedType.BStr)]
            string GetID();

            [DispId(0x60030003)]
            [return: MarshalAs(UnmanagedType.BStr)]
            string GetAttribute([In, MarshalAs(UnmanagedType.BStr)] string pszAttr, [In, MarshalAs(UnmanagedType.BStr)] string pszOwner);

            [DispId(0x60040000)]
            [return: MarshalAs(UnmanagedType.Interface)]
            object GetFocusNode();

            [DispId(0x60040001)]
            [return: MarshalAs(UnmanagedType.Interface)]
            object NextFocusNode([In] int forward);

            /// <summary>
            /// Returns the file name, page count, first and last visible page, status and language
            /// through out parameters; GetCurrentPage uses only the first visible page.
            /// </summary>
            [DispId(0x60040002)]
            void GetDocInfo([MarshalAs(UnmanagedType.BStr)] out string fileName, out int nPages, out int firstVisiblePage, out int lastVisiblePage, out int status, [MarshalAs(UnmanagedType.BStr)] out string lang);

            [DispId(0x60040003)]
            void selectText([In, MarshalAs(UnmanagedType.Interface)] object startID, [In] int startCharIndex, [In, MarshalAs(UnmanagedType.Interface)] object stopID, [In] int stopCharIndex);

            [DispId(0x60040004)]
            void GetTextSelection([MarshalAs(UnmanagedType.BStr)] out string pSelection);

            [DispId(0x60040005)]
            void GetSelectionBounds([MarshalAs(UnmanagedType.Interface)] out object pStart, out int startIndex, [MarshalAs(UnmanagedType.Interface)] out object pStop, ref int stopIndex);

            [DispId(0x60040006)]
            void GetCaret(out int pxLeft, out int pyTop, out int pcxWidth, out int pcyHeight, [MarshalAs(UnmanagedType.Interface)] out object node, out int index);

            [DispId(0x60040007)]
            void SetCaret([In, MarshalAs(UnmanagedType.Interface)] object node, [In] int index);

            /// <summary>
            /// Receives the page that GotoPage has already reduced by one.
            /// </summary>
            [DispId(0x60040008)]
            void GoToPage([In] int pageNum);
        }
    }
}
