/*
 * Feeds the telemetry manager's activity into performance and statistics counters: records added
 * per send call, tokens in use, records parked in secondary queues, flushes in progress and their
 * duration, time spent in and between send calls, and records dropped at the memory limit. Callers
 * report activity through the public methods, and dropped records arrive through the
 * PackageDropped event the constructor subscribes to. FlushStarted and FlushFinished must be
 * called in pairs to keep the in-progress count balanced, and RecordSendStart comes before
 * RecordSendEnd for each send.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Microsoft.Applications.Telemetry.Constants;
using Microsoft.Applications.Telemetry.Events;
using Microsoft.Applications.Telemetry.External;
using PerformanceCounter = Microsoft.Applications.Telemetry.Diagnostics.PerformanceCounter;

namespace Microsoft.Applications.Telemetry.Diagnostics
{
    internal class TelemetryManagerCounters
    {
        /// <summary>
        /// A CounterDelta32 counter, so it reports the increase over each sampling interval rather
        /// than a running total.
        /// </summary>
        private readonly PerformanceCounter _recordsAdded;
        private readonly PerformanceCounter _tokenPoolRecordsDropped;
        /// <summary>
        /// Used as a gauge: FlushStarted raises it and FlushFinished lowers it, so it shows how
        /// many flushes are running at the moment.
        /// </summary>
        private readonly PerformanceCounter _flushesInProgress;

        private readonly StatsCounter _recordListCount;
        private readonly StatsCounter _tokensInUse;
        private readonly StatsCounter _recordsInSecondaryQueues;
        private readonly StatsCounter _flushDuration;

        private readonly TimedStatsCounter _sendCallFrequency;
        private readonly TimedStatsCounter _sendTime;

        public TelemetryManagerCounters(PerformanceCountersRegistrationTools registrationTools, TelemetryManagerEvents events)
        {
            Preconditions.IsNotNull(registrationTools, "registrationTools");
            Preconditions.IsNotNull(events, "events");

            // The handler keeps this instance reachable for as long as the events object is, and
            // every PackageDropped raised there reaches EventsOnPackageDropped.
            events.PackageDropped += EventsOnPackageDropped;

            _recordsAdded = new PerformanceCounter(
                registrationTools,
                "Telemetry # Records added by Client - per interval",
                "Number of Records added by Client - per interval",
                PerformanceCounterType.CounterDelta32);

            _flushesInProgress = new PerformanceCounter(
                registrationTools,
                "Telemetry # WaitUntilAllRecordsAreSent currently in progress",
                "Number of WaitUntilAllRecordsAreSent operations currently in progress",
                PerformanceCounterType.NumberOfItems32);

            _recordListCount = new StatsCounter(
                registrationTools,
                "Telemetry # Records added by Client at once",
                "the number of records passed to send() in a list");

            _tokensInUse = new StatsCounter(
                registrationTools,
                "Telemetry # of Records currently in use / pending in the library",
                "the tokens that are used, which is equal to the number of records in the whole queue.");

            _recordsInSecondaryQueues = new StatsCounter(
                registrationTools,
                "Telemetry # of Records currently waiting in secondary queues",
                "Number of records currently waiting in secondary queues - queues related to WaitUntilAllRecordsAreSent");

            _flushDuration = new StatsCounter(
                registrationTools,
                "Telemetry duration of WaitUntilAllRecordsAreSent operation in millis",
                "duration of WaitUntilAllRecordsAreSent operation execution.");

            _tokenPoolRecordsDropped = new PerformanceCounter(
                registrationTools,
                "Telemetry # Records dropped by record limit - per interval",
                "Number of Records dropped by the token pool. (e.g. not enough memory available)",
                PerformanceCounterType.CounterDelta32);

            _sendCallFrequency = new TimedStatsCounter(
                registrationTools,
                "Telemetry Time between calls to send in millis",
                "the time passed between subsequent calls to send, measured in millis.",
                initStopWatch: true);

            _sendTime = new TimedStatsCounter(
                registrationTools,
                "Telemetry Time taken in send in millis",
                "the time taken in the send method, measured in millis");
        }

        public void RecordSendStart()
        {
            _sendTime.RecordStart();
        }

        public void RecordSendEnd()
        {
            _sendTime.RecordEnd();
        }

        /// <summary>
        /// A single call feeds four metrics. For example, sending a list of 5 records adds 5 to the
        /// per-interval counter and to the internal KPI, pushes 5 as one list-size sample, and
        /// counts one send call for the frequency counter.
        /// </summary>
        public void RecordsAdded(int recordsNumber)
        {
            _recordsAdded.IncrementBy(recordsNumber);
            StaticTelemetryManager.UpdateMetricForInternalKPI(TelemetryManagerMetrics.RecordsAddedByClientCount, recordsNumber);

            _recordListCount.Push(recordsNumber);

            _sendCallFrequency.RecordFrequency();
        }

        public void TokensInUse(long numTokens)
        {
            _tokensInUse.Push(numTokens);
        }

        public void ReportRecordNumInSecondaryQueues(long recordNumInSecondaryQueues)
        {
            _recordsInSecondaryQueues.Push(recordNumInSecondaryQueues);
        }

        public void FlushStarted()
        {
            _flushesInProgress.Increment();
        }

        /// <summary>
        /// The cast truncates to whole milliseconds, so a 1.8 ms flush is recorded as 1.
        /// </summary>
        public void FlushFinished(TimeSpan duration)
        {
            _flushesInProgress.Decrement();
            _flushDuration.Push((long) duration.TotalMilliseconds);
        }

        /// <summary>
        /// Only drops caused by the memory limit are counted. The records are materialized with
        /// ToList so that they can be counted.
        /// </summary>
        private void EventsOnPackageDropped(object sender, PackageDroppedArgs packageDroppedArgs)
        {
            if (packageDroppedArgs.DroppingReason == PackageDroppedArgs.Reason.MemoryLimitAchieved)
            {
                _tokenPoolRecordsDropped.IncrementBy(packageDroppedArgs.Records.ToList().Count);
            }
        }
    }
}
