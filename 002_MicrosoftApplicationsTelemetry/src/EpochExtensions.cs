using System;
using Microsoft.Applications.Telemetry.External;

namespace Microsoft.Applications.Telemetry
{
    /// <summary>
    /// Converts between UTC times and milliseconds since Clock's Unix epoch. The fraction of a
    /// millisecond is truncated.
    /// </summary>
    internal static class EpochExtensions
    {
        public static long ToEpochMillis(this DateTime time)
        {
            return (long)(time - Clock.UnixEpoch).TotalMilliseconds;
        }

        public static DateTime FromEpochMillis(this long millis)
        {
            return Clock.UnixEpoch.AddMilliseconds(millis);
        }
    }
}
