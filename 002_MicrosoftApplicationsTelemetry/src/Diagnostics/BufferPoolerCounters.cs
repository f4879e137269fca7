namespace Microsoft.Applications.Telemetry.Diagnostics
{
    using System.Diagnostics;
    using Microsoft.Applications.Telemetry.External;

    /// <summary>
    /// Shows how many pooled items exist and how many wait in the pool. Its two recorders are
    /// hooked to the pools' Statistics.
    /// </summary>
    internal class BufferPoolerCounters
    {
        private readonly PerformanceCounter _largeBuffersTotal;
        private readonly PerformanceCounter _largeBuffersAvailable;
        private readonly PerformanceCounter _recordsTotal;
        private readonly PerformanceCounter _recordsAvailable;

        public BufferPoolerCounters(PerformanceCountersRegistrationTools registrationTools)
        {
            Preconditions.IsNotNull(registrationTools, "registrationTools");

            _largeBuffersTotal = new PerformanceCounter(registrationTools,
                "BufferPool # large buffers created",
                "Number of large buffers created by the pool",
                PerformanceCounterType.NumberOfItems64);
            _largeBuffersAvailable = new PerformanceCounter(registrationTools,
                "BufferPool # large buffers available",
                "Number of large buffers waiting in the pool",
                PerformanceCounterType.NumberOfItems64);
            _recordsTotal = new PerformanceCounter(registrationTools,
                "BufferPool # records created",
                "Number of records created by the pool",
                PerformanceCounterType.NumberOfItems64);
            _recordsAvailable = new PerformanceCounter(registrationTools,
                "BufferPool # records available",
                "Number of records waiting in the pool",
                PerformanceCounterType.NumberOfItems64);
        }

        public void LargeByteCounts(long total, long available)
        {
            _largeBuffersTotal.SetRawValue(total);
            _largeBuffersAvailable.SetRawValue(available);
        }

        public void RecordCounts(long total, long available)
        {
            _recordsTotal.SetRawValue(total);
            _recordsAvailable.SetRawValue(available);
        }
    }
}
