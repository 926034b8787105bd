/*
 * Routes log messages to every registered ITraceOutputHandler, tagging each with a TraceEventType.
 * The formatted overloads build the text with string.Format before dispatch. Debug messages are
 * dropped unless IsDebugEnabled is set, which Program does for --verbose.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace HandyOutliner
{
    class TraceOutput
    {
        /// <summary>
        /// Handlers are called in list order on the caller's thread. Only the reference is
        /// readonly, so callers add and remove handlers on the list directly.
        /// </summary>
        public static readonly IList<ITraceOutputHandler> Handlers = new List<ITraceOutputHandler>();

        public static bool IsDebugEnabled
        {
            get;
            set;
        }

        private static void NotifyHandlers(TraceEventType eventType, string message)
        {
            // A handler that throws stops delivery to the handlers after it, and the exception
            // propagates to the code that logged.
            foreach (ITraceOutputHandler handler in Handlers)
                handler.TraceEvent(eventType, message); 
        }

        private static void NotifyHandlers(TraceEventType eventType, string format, params object[] args)
        {
            NotifyHandlers(eventType, string.Format(format, args));
        }

        public static void Info(string message)
        {
            NotifyHandlers(TraceEventType.Information, message);
        }

        public static void Info(string format, params object[] args)
        {
            NotifyHandlers(TraceEventType.Information, format, args);
        }

        public static void Warning(string message)
        {
            NotifyHandlers(TraceEventType.Warning, message);
        }

        public static void Warning(string format, params object[] args)
        {
            NotifyHandlers(TraceEventType.Warning, format, args);
        }

        public static void Critical(string message)
        {
            NotifyHandlers(TraceEventType.Critical, message);
        }

        public static void Critical(string format, params object[] args)
        {
            NotifyHandlers(TraceEventType.Critical, format, args);
        }

        public static void Error(string message)
        {
            NotifyHandlers(TraceEventType.Error, message);
        }

        public static void Error(string format, params object[] args)
        {
            NotifyHandlers(TraceEventType.Error, format, args);
        }

        public static void Debug(string message)
        {
            if (IsDebugEnabled)
                NotifyHandlers(TraceEventType.Verbose, message);
        }

        public static void Debug(string format, params object[] args)
        {
            // Checked before formatting, so a disabled debug call does no string.Format work.
            if (IsDebugEnabled)
                NotifyHandlers(TraceEventType.Verbose, format, args);
        }

    }
}
