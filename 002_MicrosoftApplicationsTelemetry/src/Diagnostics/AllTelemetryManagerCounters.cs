namespace Microsoft.Applications.Telemetry.Diagnostics
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Applications.Telemetry.Events;

    /// <summary>
    /// Builds every counter group of one telemetry manager on one registration, then creates the
    /// counters, which installs the category when the process may.
    /// </summary>
    internal sealed class AllTelemetryManagerCounters : IDisposable
    {
        private readonly PerformanceCountersRegistrationTools _registrationTools;

        public AllTelemetryManagerCounters(TelemetryManagerEvents events, bool countersEnabled, string categoryName)
        {
            _registrationTools = new PerformanceCountersRegistrationTools(categoryName, countersEnabled);
            TelemetryManagerCounters = new TelemetryManagerCounters(_registrationTools, events);
            RecordBatcherTaskCounters = new RecordBatcherTaskCounters(_registrationTools);
            RecordSizeComputerTaskCounters = new RecordSizeComputerTaskCounters(_registrationTools, events);
            SendTaskCounters = new SendTaskCounters(_registrationTools);
            BufferPoolerCounters = new BufferPoolerCounters(_registrationTools);
            _registrationTools.CreateCounters();
        }

        public TelemetryManagerCounters TelemetryManagerCounters { get; private set; }

        public RecordBatcherTaskCounters RecordBatcherTaskCounters { get; private set; }

        public RecordSizeComputerTaskCounters RecordSizeComputerTaskCounters { get; private set; }

        public SendTaskCounters SendTaskCounters { get; private set; }

        public BufferPoolerCounters BufferPoolerCounters { get; private set; }

        /// <summary>
        /// Creates the category with every counter of the library.
        /// </summary>
        public static void InstallCounterCategory(string categoryName)
        {
            new AllTelemetryManagerCounters(new TelemetryManagerEvents(), true, categoryName).Dispose();
        }

        public IEnumerable<StatsCounter> AllStatsCounters()
        {
            return _registrationTools.GetAllStatsCounters();
        }

        public void Dispose()
        {
            _registrationTools.Dispose();
        }
    }
}
