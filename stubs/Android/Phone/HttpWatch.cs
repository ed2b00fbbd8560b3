// Part of the phone stand-in (the device): counts the app's HTTP requests still waiting for an
// answer, read from .NET's HttpClient telemetry events, so the device knows when the app is idle.
using System.Diagnostics.Tracing;
using System.Threading;

namespace AndroidDevice
{
    internal sealed class HttpWatch : EventListener
    {
        private static readonly object Gate = new object();
        private static int inFlight;
        private static HttpWatch instance;

        internal static int InFlight => Volatile.Read(ref inFlight);

        internal static void Start()
        {
            lock (Gate)
                instance = instance ?? new HttpWatch();
        }

        protected override void OnEventSourceCreated(EventSource source)
        {
            if (source.Name == "System.Net.Http")
                EnableEvents(source, EventLevel.Informational);
        }

        protected override void OnEventWritten(EventWrittenEventArgs e)
        {
            if (e.EventName == "RequestStart")
                Interlocked.Increment(ref inFlight);
            else if (e.EventName == "RequestStop")
                Interlocked.Decrement(ref inFlight);
        }
    }
}
