/*
 * Chooses which supported reader owns the foreground window and passes page queries and page jumps
 * to that adapter. The window monitor's Changed event records the last matching window and the
 * active adapter. Start and Stop switch that monitoring. FindAdapter uses the recorded window when
 * no adapter is cached. Consolidate places the outliner form and the reader window side by side in
 * the primary work area.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace HandyOutliner.Integration.Win32
{
    internal class Win32Connector : ProcessConnector
    {
        private NativeWindow lastWindow;
        /// <summary>
        /// FindAdapter takes the first adapter in this order that accepts the window, so the order
        /// set in the constructor decides which one wins.
        /// </summary>
        private readonly List<Win32Adapter> adapters = new List<Win32Adapter>();

        private readonly WindowMonitor windowMonitor = new WindowMonitor();

        internal Win32Connector()
        {
            adapters.Add(new STDUViewerAdapter());
            adapters.Add(new AcrobatAdapter());
            adapters.Add(new WinDjViewAdapter());

            foreach (Win32Adapter adapter in adapters)
            {
                // Any adapter going inactive clears ActiveAdapter, whichever adapter was active at
                // the time.
                adapter.Deactivated += delegate
                {
                    ActiveAdapter = null;
                };
            }

            windowMonitor.Changed += OnForegroundWindowChanged;
        }

        public override void Initialize()
        {
            // The result of Accept is discarded here, so this loop only matters for what Accept
            // does besides returning a value.
            foreach (Process proc in Process.GetProcesses())
            {
                NativeWindow win = NativeWindow.FromHandle(proc.MainWindowHandle);

                foreach (Win32Adapter adapter in adapters)
                {
                    adapter.Accept(win);
                }
            }
        }

        /// <summary>
        /// Checks whether the application supported for the dragging operation 
        /// or not.
        /// </summary>
        public override bool AcceptDrag()
        {
            return FindAdapter() != null;
        }
        /// <summary>
        /// Gets the current page.
        /// </summary>
        public override int GetCurrentPage()
        {
            Win32Adapter adapter = FindAdapter();
            if (adapter != null)
                return adapter.GetCurrentPage();
            else
                return 0;
        }

        private Win32Adapter FindAdapter()
        {
            foreach (Win32Adapter adapter in adapters)
            {
                // If no window with a non-zero handle has been recorded yet, no adapter is tried
                // and the method returns null.
                if (lastWindow.Handle == IntPtr.Zero)
                    break;

                if (adapter.Accept(lastWindow))
                {
                    // cache the adapter
                    ActiveAdapter = adapter;
                    return adapter;
                }
            }

            return null;
        }
        
        public override void GotoPage(int page)
        {
            // The cached adapter is preferred. The search over adapters runs only when nothing is
            // cached.
            ProcessAdapter adapter = ActiveAdapter;

            if (adapter == null)
                adapter = FindAdapter();

            if (adapter != null)
            {
                adapter.GotoPage(page);
            }
        }

				public override void Start()
				{
					windowMonitor.Enabled = true;
				}

				public override void Stop()
				{
					windowMonitor.Enabled = false;
				}

				private void OnForegroundWindowChanged(object sender, EventArgs e)
        {
            NativeWindow win = NativeWindow.GetForegroundWindow();

            // The loop does not stop at a match, so when several adapters accept the same window,
            // the last one in the list ends up as ActiveAdapter.
            foreach (Win32Adapter adapter in adapters)
            {
                if (adapter.Accept(win))
                {
                    // The page trace is written only when the foreground window differs from the
                    // one recorded before.
                    if (lastWindow.Handle != win.Handle)
                    {
                        TraceOutput.Debug("{0} - {1} {2} {3}", 
                            adapter.GetAppName(),
                            adapter.GetDocumentName(),
														Res.GetString("S_Page"),
                            adapter.GetCurrentPage());
                    }
                    lastWindow = win;
                    ActiveAdapter = adapter;

                    TraceOutput.Debug("Adapter: " + ActiveAdapter.GetAppName());
                }
            }
        }

        public override ProcessAdapter[] GetAdapters()
        {
            return adapters.ToArray();
        }

        public override void Consolidate(ProcessAdapter processAdapter)
        {
			Win32Adapter win32 = (Win32Adapter)processAdapter;
			// The first open form is taken to be the outliner window.
			Form outliner = Application.OpenForms[0];
			Rectangle workarea = Screen.PrimaryScreen.WorkingArea;

			//resize outliner
			Size minimum = outliner.MinimumSize;
			// With a work area of 1920x1040 at the origin and a minimum width of 300, the outliner
			// becomes 300x1020 at x=1610, y=10. The reader gets x=10 and width 1920-300-30=1590,
			// so it ends 10 pixels left of the outliner.
			Size outlinerSize = new Size(minimum.Width, workarea.Height - 20);

			NativeMethods.MoveWindow(outliner.Handle, workarea.Right - 10 - outlinerSize.Width, workarea.Top + 10, outlinerSize.Width, outlinerSize.Height, true);
			// A zero insert-after handle with the no-move and no-size flags only raises the
			// outliner to the top of the Z order.
			NativeMethods.SetWindowPos(outliner.Handle, IntPtr.Zero, 0, 0, 0, 0, NativeMethods.SWP_NOMOVE | NativeMethods.SWP_NOSIZE);

			//restore pdf
			IntPtr handle = win32.WindowHandle;

			// The current placement is read first, so only showCmd changes when it is written
			// back.
			NativeMethods.WINDOWPLACEMENT placement = new NativeMethods.WINDOWPLACEMENT();
			NativeMethods.GetWindowPlacement(handle, ref placement);
			placement.showCmd = 9;
			NativeMethods.SetWindowPlacement(handle, ref placement);

			//resize pdf
			NativeMethods.MoveWindow(win32.WindowHandle, workarea.Left + 10, workarea.Top + 10, workarea.Width - outlinerSize.Width - 30, outlinerSize.Height, true);

			// The reader window is brought to the foreground last, after it has been restored and
			// moved.
			NativeMethods.SetForegroundWindow(handle);
        }
    }
}
