/*
 * Base for adapters that recognise a native window and expose its handle. On activation it marks
 * itself active, watches the owning process so it turns inactive when that process exits, and
 * caches the executable's small icon for AppIcon.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;

namespace HandyOutliner.Integration.Win32
{
    internal abstract class Win32Adapter : ProcessAdapter
    {
        public abstract bool Accept(NativeWindow win);

        public abstract NativeWindow Window { get; }

				public abstract IntPtr WindowHandle { get; }

        public override Icon AppIcon
        {
            get { return icon; }
        }

        protected void OnActivated(NativeWindow win)
        {
            Active = true;
            // Exited is only raised when EnableRaisingEvents is true. Removing the handler before
            // adding it keeps repeated activations from attaching it twice.
            win.Process.EnableRaisingEvents = true;
            win.Process.Exited -= OnProcessExited;
            win.Process.Exited += OnProcessExited;
            
            // Any failure while reading the module path or icon is swallowed, so the earlier icon
            // stays in place, which is null before the first success.
            try
            {
                string imageFileName = NativeMethods.GetMainModuleFilePath(win.Process.Id);
                icon = NativeMethods.GetSmallIcon(imageFileName);
            }
            catch { }
        }

        private void OnProcessExited(object sender, EventArgs eventArgs)
        {
            Active = false;
        }

        private Icon icon;
    }
}
