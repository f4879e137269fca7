/*
 * Collects the size computer task's diagnostics: counts of processed and oversized records,
 * inbound queue size, serialized record size, and two separate timings. One timing covers
 * computing a record's size and the other covers waiting on the queue. The constructor registers
 * every counter with the shared tools. It also subscribes to the telemetry manager's
 * package-dropped event, which is how oversized records are counted.
 */
namespace Microsoft.Applications.Telemetry.Diagnostics
{
    using System.Linq;
    using Microsoft.Applications.Telemetry.Events;
    using Microsoft.Applications.Telemetry.External;

    internal class RecordSizeComputerTaskCounters
    {
        private readonly PerformanceCounter _recordsProcessedNum;
        private readonly PerformanceCounter _recordSizeViolated;

        private readonly StatsCounter _inboundQueueStats;
        private readonly StatsCounter _recordSizes;

        private readonly TimedStatsCounter _serializationTime;
        private readonly TimedStatsCounter _takeTime;

        public RecordSizeComputerTaskCounters(PerformanceCountersRegistrationTools registrationTools, TelemetryManagerEvents events)
        {
            Preconditions.IsNotNull(registrationTools, "registrationTools");
            events.PackageDropped += PackageDropped;

            _recordsProcessedNum = new PerformanceCounter(registrationTools,
                "RecordSizeComputerTask # Records processed - per interval",
                "Number of Records processed by RecordSizeComputerTask - per interval",
                System.Diagnostics.PerformanceCounterType.CounterDelta32);
            _inboundQueueStats = new StatsCounter(
                registrationTools,
                "RecordSizeComputerTask inbound queue size",
                "the size of the record inbound queue in the RecordSizeComputerTask");
            // Separate stopwatches let the size timing and the queue-wait timing overlap without
            // resetting each other.
            _serializationTime = new TimedStatsCounter(registrationTools,
                "RecordSizeComputerTask Time consumed in size computing record in millis",
                "the time consumed for serializing a single record in millis");
            _recordSizes = new StatsCounter(registrationTools,
                "RecordSizeComputerTask Serialized size of a record in bytes",
                "the serialized size of a record in bytes");
            _recordSizeViolated = new PerformanceCounter(registrationTools,
                "RecordSizeComputerTask # Records violated size - per interval",
                "the number of records that violated the maximum message size threshold",
                System.Diagnostics.PerformanceCounterType.CounterDelta64);
            _takeTime = new TimedStatsCounter(registrationTools,
                "RecordSizeComputerTask idle time ms",
                "the time it took to wait for new records in the queue to arrive, measured in ms.");
        }

        public void RecordTakeStarted()
        {
            _takeTime.RecordStart();
        }

        public void RecordTakeEnd()
        {
            _takeTime.RecordEnd();
        }

        public void RecordQueueSize(long queueSize)
        {
            // This takes a long, whereas the batcher's counterpart takes an int; both reach
            // StatsCounter.Push as a long.
            _inboundQueueStats.Push(queueSize);
        }

        public void RecordSizeComputingStarted()
        {
            _serializationTime.RecordStart();
        }

        /// <summary>
        /// Expects RecordSizeComputingStarted to have run for this record. The time pushed is
        /// measured from that start, or from the previous RecordSizeComputed, since ending restarts
        /// the stopwatch.
        /// </summary>
        public void RecordSizeComputed(long sizeBytes)
        {
            _recordsProcessedNum.Increment();
            _serializationTime.RecordEnd();
            _recordSizes.Push(sizeBytes);
        }

        private void PackageDropped(object sender, PackageDroppedArgs e)
        {
            // Packages dropped for any other reason are not counted here.
            if (e.DroppingReason == PackageDroppedArgs.Reason.SingleRecordTooBig)
            {
                // Adds the number of records in the dropped package, enumerating Records once; for
                // example, a package of three records adds 3.
                _recordSizeViolated.IncrementBy(e.Records.ToList().Count);
            }
        }
    }
}
