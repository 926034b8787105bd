/*
 * Polls the foreground window every 200 ms with a WinForms timer and raises Changed whenever its
 * handle differs from the last one seen. The timer starts disabled, and callers switch polling
 * through Enabled. Dispose and the finalizer both just turn polling off.
 */
using System;
using System.Windows.Forms;

namespace HandyOutliner.Integration.Win32
{
    class WindowMonitor : IDisposable
    {
        public WindowMonitor()
        {
            // A WinForms Timer ticks through the UI thread's message loop, so Changed handlers run
            // on that thread.
            timer = new Timer { Interval = 200 };
            timer.Disposed += OnTimerDisposed;
            timer.Tick += OnTimer;
        }

        public event EventHandler Changed;

        private readonly Timer timer;
        private bool disposed = false;


        private void OnTimer(object sender, EventArgs e)
        {
            IntPtr hWnd = NativeMethods.GetForegroundWindow();
            // currHandle starts at zero, so the first tick raises Changed whenever any window is
            // in the foreground.
            if (currHandle != hWnd)
            {
                currHandle = hWnd;
                if (Changed != null)
                {
                    Changed(this, EventArgs.Empty);
                }
            }
        }

        private void OnTimerDisposed(object sender, EventArgs e)
        {
            disposed = false;
        }

        public void Dispose()
        {
            // Stops polling and suppresses the finalizer, which would otherwise turn polling off
            // again.
            Enabled = false;

            GC.SuppressFinalize(this);
        }

        ~WindowMonitor()
        {
            Enabled = false;
        }

        IntPtr currHandle = IntPtr.Zero;

        public bool Enabled
        {
            get { return !disposed && timer.Enabled; }
            set { if(!disposed) timer.Enabled = value; }
        }
    }
}
