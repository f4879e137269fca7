using System;
using System.Collections.Concurrent;
using System.Diagnostics;

namespace Microsoft.Applications.Telemetry.Diagnostics
{
    /// <summary>
    /// Writes to System.Diagnostics.Trace, holding back a message that was already written within
    /// CacheExpirationTimeSpan. Tracing never throws to the caller.
    /// </summary>
    internal static class LimitingTraceLogger
    {
        private static readonly ConcurrentDictionary<string, DateTime> LastWritten = new ConcurrentDictionary<string, DateTime>();

        /// <summary>
        /// Messages carry ids, so the cache is cleared when it grows past this many.
        /// </summary>
        private const int MaxCachedMessages = 1000;

        public static TimeSpan CacheExpirationTimeSpan { get; set; } = TimeSpan.FromMinutes(1);

        public static void TraceError(string format, params object[] args)
        {
            Write(TraceEventType.Error, format, args);
        }

        public static void TraceWarning(string format, params object[] args)
        {
            Write(TraceEventType.Warning, format, args);
        }

        public static void TraceInformation(string format, params object[] args)
        {
            Write(TraceEventType.Information, format, args);
        }

        public static void TraceDebug(string format, params object[] args)
        {
            Write(TraceEventType.Verbose, format, args);
        }

        private static void Write(TraceEventType level, string format, object[] args)
        {
            try
            {
                string message = args == null || args.Length == 0 ? format : string.Format(format, args);
                DateTime now = DateTime.UtcNow;
                DateTime last;
                if (LastWritten.TryGetValue(message, out last) && now - last < CacheExpirationTimeSpan)
                {
                    return;
                }

                if (LastWritten.Count > MaxCachedMessages)
                {
                    LastWritten.Clear();
                }

                LastWritten[message] = now;
                switch (level)
                {
                    case TraceEventType.Error: Trace.TraceError(message); break;
                    case TraceEventType.Warning: Trace.TraceWarning(message); break;
                    case TraceEventType.Information: Trace.TraceInformation(message); break;
                    default: Trace.WriteLine(message); break;
                }
            }
            catch (Exception)
            {
                // Tracing must never break the caller.
            }
        }
    }
}
