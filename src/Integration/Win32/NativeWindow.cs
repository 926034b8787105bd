/*
 * Wraps a Win32 window handle in a small value type whose equality and hash use only the handle.
 * Most properties call NativeMethods on each access, so they reflect the live window. The owning
 * Process is looked up lazily and cached inside the struct. Static helpers build wrappers for the
 * foreground window, a process's windows or its main window, and Zero is the shared not-found
 * value.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace HandyOutliner.Integration.Win32
{
    struct NativeWindow : IEquatable<NativeWindow>
    {
        public static readonly NativeWindow Zero = FromHandle(IntPtr.Zero);
        private IntPtr handle;
        /// <summary>
        /// Cache filled by the Process getter; because this is a struct, the cache exists only in
        /// the copy whose getter filled it.
        /// </summary>
        private Process process;

        private NativeWindow(IntPtr handle)
            : this()
        {
            Handle = handle;
        }

        public IntPtr Handle { get { return handle; } private set { handle = value; } }

        public override int GetHashCode()
        {
            return Handle.GetHashCode();
        }

        public void AssignHandle(IntPtr handle)
        {
            Handle = handle;
        }

        public string Text { 
            get { return NativeMethods.GetWindowText(Handle); }
            set { NativeMethods.SetWindowText(Handle, value); }
        }

        public string ClassName
        {
            get
            {
                return NativeMethods.GetClassName(Handle);
            }
        }

        public NativeWindow Parent { get { return NativeWindow.FromHandle(NativeMethods.GetParent(Handle)); } }

        /// <summary>
        /// EnumChildWindows visits all descendants, not just direct children, and the callback
        /// returns 1 so every one is collected.
        /// </summary>
        public NativeWindow[] Children {
            get {
                List<NativeWindow> result = new List<NativeWindow>();
                NativeMethods.EnumChildWindows(Handle, (hwnd, lparam) =>
                {
                    result.Add(FromHandle(hwnd));
                    return 1;
                }, IntPtr.Zero);
                return result.ToArray();
            }
        }

        public bool IsWindow
        {
            get { return NativeMethods.IsWindow(Handle); }
        }

        /// <summary>
        /// Only checks that the handle still names a window, not that it is the same window as
        /// before.
        /// </summary>
        public bool IsValid { get { return IsWindow; } }

        public void SetFocus()
        {
            NativeMethods.SetFocus(Handle);
        }


        // static
        public static NativeWindow FromHandle(IntPtr handle)
        {
            return new NativeWindow(handle);
        }

        public static NativeWindow GetForegroundWindow()
        {
            return FromHandle(NativeMethods.GetForegroundWindow());
        }

        /// <summary>
        /// Collects the top-level windows of every thread in the process; GetProcessById throws
        /// when no process has that id.
        /// </summary>
        public static NativeWindow[] GetProcessWindows(int processId)
        {
            List<NativeWindow> result = new List<NativeWindow>();
            var process = Process.GetProcessById(processId);
            foreach (ProcessThread thread in process.Threads)
            {
                NativeMethods.EnumThreadWindows(thread.Id,
                (hWnd, lParam) =>
                {
                    result.Add(FromHandle(hWnd));
                    return true;
                }, IntPtr.Zero);
            }
            return result.ToArray();
        }

        public static NativeWindow GetProcessMainWindow(int processId)
        {
            var proc = Process.GetProcessById(processId);
            // A process without a main window yields a zero handle, which compares equal to Zero.
            return NativeWindow.FromHandle(proc.MainWindowHandle);
        }


        // overrides
        public bool Equals(NativeWindow other)
        {
            return Handle == other.Handle;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            // Anything that is not a NativeWindow, including null, is unequal.
            return obj is NativeWindow ? Equals((NativeWindow)obj) : false;
        }

        public Process Process
        {
            get
            {
                // A zero handle gives null without any process lookup.
                if (Handle == IntPtr.Zero) return null;
                if (process != null) return process;
                int id;
                // Resolves the process id from the window and caches the Process, so later reads
                // on this copy skip the lookup.
                NativeMethods.GetWindowThreadProcessId(Handle, out id);
                process = Process.GetProcessById(id);
                return process;
            }
        }

        public override string ToString()
        {
            if (Handle == IntPtr.Zero) return "Zero";
            // For example, an Edit control with handle 0x1A2B and text "3" formats as Edit(0x1A2B)
            // "3".
            return string.Format("{0}(0x{1:X}) \"{2}\"", ClassName, Handle.ToInt32(), Text);
        }
    }
}
