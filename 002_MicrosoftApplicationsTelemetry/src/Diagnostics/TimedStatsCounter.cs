namespace Microsoft.Applications.Telemetry.Diagnostics
{
    using System.Diagnostics;
    using Microsoft.Applications.Telemetry.External;

    /// <summary>
    /// This class simplifies recording durations using stopwatch in a StatsCounter.
    /// </summary>
    internal sealed class TimedStatsCounter
    {
        private readonly StatsCounter _statsCounter;
        private Stopwatch _stopwatch;

        /// <summary>
        /// With initStopWatch set, timing starts at construction, so RecordFrequency can be used
        /// without a prior RecordStart.
        /// </summary>
        public TimedStatsCounter(PerformanceCountersRegistrationTools registrationTools, string counterName,
            string description, bool initStopWatch = false)
        {
            _statsCounter = new StatsCounter(registrationTools, counterName, description);
            if (initStopWatch)
            {
                _stopwatch = Stopwatch.StartNew();
            }
        }

        /// <summary>
        /// Marks the beginning in time, the end is marked by RecordEnd.
        /// Please note that this will start the stopwatch if it
        /// hasn't been started yet.
        /// </summary>
        public void RecordStart()
        {
            if (_stopwatch == null)
            {
                _stopwatch = Stopwatch.StartNew();
            }
            else
            {
                _stopwatch.Restart();
            }
        }

        /// <summary>
        /// Records a frequency: The time passed since the last frequency recording.
        /// If the counter is still running, this is more efficient then RecordEnd since
        /// no watch requests have to be made to the OS.
        /// </summary>
        public void RecordFrequency()
        {
            // The stopwatch must exist and be running: either initStopWatch was set or RecordStart
            // has been called.
            Preconditions.IsNotNull(_stopwatch, "stopwatch");
            Preconditions.IsTrue(_stopwatch.IsRunning, "stopwatch isn't running");
            RecordEnd();
        }

        /// <summary>
        /// Marks the end in time, the beginning is marked by RecordStart.
        /// </summary>
        public void RecordEnd()
        {
            // Restarting after the push makes consecutive RecordEnd calls measure the gaps between
            // them. Calls at 40 ms and 100 ms after the start push 40 and 60.
            _statsCounter.Push(_stopwatch.ElapsedMilliseconds);
            _stopwatch.Restart();
        }
    }
}
