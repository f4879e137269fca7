/*
 * Groups the batcher's diagnostics. Plain counters track how often and why batches are flushed and
 * how often a queue take came back empty. Statistics cover queue size, batch bytes, batch records,
 * build time and time spent waiting in take. Every counter registers with the shared registration
 * tools in the constructor, so an instance must be built before those tools create the counters.
 * The public methods forward to the wrapped counters, and when counters are disabled each write
 * does nothing inside those counter types.
 */
namespace Microsoft.Applications.Telemetry.Diagnostics
{
    using System;
    using Microsoft.Applications.Telemetry.External;

    /// <summary>
    /// The performances counters of record batcher.
    /// </summary>
    internal class RecordBatcherTaskCounters
    {
        private readonly StatsCounter _inboundQueueStats;
        private readonly PerformanceCounter _numBatchFlushesOverall;
        private readonly PerformanceCounter _numBatchFlushesMaxRecords;
        private readonly PerformanceCounter _numBatchFlushesSizeLimit;
        private readonly PerformanceCounter _numBatchFlushesTimeout;
        private readonly StatsCounter _batchSizeBytes;
        private readonly StatsCounter _batchSizeRecords;
        private readonly StatsCounter _batchSizeTime;
        private readonly PerformanceCounter _tryTakeTimeouts;
        private readonly TimedStatsCounter _takeTime;

        public RecordBatcherTaskCounters(PerformanceCountersRegistrationTools registrationTools)
        {
            Preconditions.IsNotNull(registrationTools, "registrationTools");

            // CounterDelta32 counters show the change between two samples, which is why these
            // names say per interval.
            _numBatchFlushesOverall = new PerformanceCounter(registrationTools,
                "Batcher # of batch flushes overall per interval",
                "Number of flushed batches",
                System.Diagnostics.PerformanceCounterType.CounterDelta32);
            _numBatchFlushesMaxRecords = new PerformanceCounter(registrationTools,
                "Batcher # of batch flushes max records reached per interval",
                "The number of batches flushed after the maximum amount of records have been reached.",
                System.Diagnostics.PerformanceCounterType.CounterDelta32);
            _numBatchFlushesSizeLimit = new PerformanceCounter(registrationTools,
                "Batcher # of batch flushes size limit reached per interval",
                "The number of batches flushed after the size limit of the batch has been reached.",
                System.Diagnostics.PerformanceCounterType.CounterDelta32);
            _numBatchFlushesTimeout = new PerformanceCounter(registrationTools,
                "Batcher # of batch flushes timeout reached per interval",
                "The number of batches flushed after the batch timeout has been reached.",
                System.Diagnostics.PerformanceCounterType.CounterDelta32);
            // Each StatsCounter registers four counters of its own: minimum, maximum, number of
            // samples and average. This constructor therefore adds five single counters plus five
            // statistics groups, twenty-five counter names in all.
            _inboundQueueStats = new StatsCounter(registrationTools,
                "Batcher inbound queue size - per interval",
                "the size of the record inbound queue in the RecordBatcherTask");
            _batchSizeBytes = new StatsCounter(registrationTools,
                "Batcher Batch size in bytes",
                "the number of bytes in a batch");
            _batchSizeRecords = new StatsCounter(registrationTools,
                "Batcher Batch size in Records",
                "the size of the batch in number of records");
            _batchSizeTime = new StatsCounter(registrationTools,
                "Batcher Batch build time in millis",
                " the time it took to build the batch in millis");
            _tryTakeTimeouts = new PerformanceCounter(registrationTools,
                "Batcher # Take() returned no records per interval",
                "the amount of times the batcher poll was running into timeouts.",
                System.Diagnostics.PerformanceCounterType.CounterDelta64);
            // The wrapped stopwatch is not started here. RecordTakeStarted creates it, so it must
            // run before the first RecordTakeEnd.
            _takeTime = new TimedStatsCounter(registrationTools,
                "Batcher Time waiting in queue Take() in millis.",
                "the time it took to wait for new records in the queue to arrive, measured in ms.");
        }
        public void RecordTakeStarted()
        {
            _takeTime.RecordStart();
        }

        public void RecordTakeEnd()
        {
            // Pushes the milliseconds since the last start and restarts the stopwatch, so a
            // further end without a new start measures from this point.
            _takeTime.RecordEnd();
        }

        public void RecordQueueSize(int queueSize)
        {
            _inboundQueueStats.Push(queueSize);
        }

        public void RecordFlush(int numRecords, long currentBatchSizeBytes, long elapsedMilliseconds,
            RecordBatcher.FlushReason reason)
        {
            // The reason is counted first, so an unknown reason throws before anything else is
            // recorded. For the three known reasons, each overall increment goes with exactly one
            // reason increment.
            RecordFlushReason(reason);
            _numBatchFlushesOverall.Increment();
            // The statistics only accumulate here. Their values reach the Windows counters when
            // StatsCounter.Reset publishes and clears them.
            _batchSizeRecords.Push(numRecords);
            _batchSizeBytes.Push(currentBatchSizeBytes);
            _batchSizeTime.Push(elapsedMilliseconds);
        }

        public void TakeFromQueueReturnedNoRecord()
        {
            _tryTakeTimeouts.Increment();
        }

        private void RecordFlushReason(RecordBatcher.FlushReason reason)
        {
            switch (reason)
            {
                case RecordBatcher.FlushReason.SizeLimit:
                    _numBatchFlushesSizeLimit.Increment();
                    break;
                case RecordBatcher.FlushReason.CountLimit:
                    _numBatchFlushesMaxRecords.Increment();
                    break;
                case RecordBatcher.FlushReason.WaitingTime:
                    _numBatchFlushesTimeout.Increment();
                    break;
                default:
                    // Interpolating the enum value puts its name into the message, or its number
                    // when it is not a defined member.
                    throw new ArgumentException($"Unknown flush label {reason}");
            }
        }
    }
}
