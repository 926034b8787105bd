/*
 * The contract for receiving each trace message together with its event type.
 */
using System.Diagnostics;

namespace HandyOutliner
{
    interface ITraceOutputHandler
    {
        void TraceEvent(TraceEventType eventType, string message);
    }
}
