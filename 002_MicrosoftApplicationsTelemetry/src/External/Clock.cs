/*
 * Supplies the current UTC time and the milliseconds elapsed since the Unix epoch. Now is virtual,
 * so a subclass can substitute another time source, and NowMillisFromEpoch then follows it.
 */
using System;

namespace Microsoft.Applications.Telemetry.External
{
    class Clock
    {
        private static readonly Clock _singleton = new Clock();
        internal static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public Clock()
        {
            // Do nothing.
        }

        public virtual DateTime Now
        {
            get { return DateTime.UtcNow; }
        }

        /// <summary>
        /// Gets the number of milliseconds elapsed since 00:00:00 Thursday, 1 January 1970
        /// </summary>
        public long NowMillisFromEpoch
        {
            get 
            {
                return (long)(Now - UnixEpoch).TotalMilliseconds;
            }
        }

        /// <summary>
        /// Reads from a shared plain Clock instance, so the result is always based on
        /// DateTime.UtcNow, even where subclasses exist.
        /// </summary>
        public static long GetNowMillisFromEpoch()
        {
            return _singleton.NowMillisFromEpoch;
        }
    }
}
