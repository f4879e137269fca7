/*
 * Aggregates timings and failures for operations of one name that report as a metric. Each caller
 * passes its own Stopwatch: Begin restarts it, and End stops it and pushes its elapsed
 * milliseconds into a shared Stats sample set. For any result other than Success, End also
 * increments the failure count atomically. The read-only properties expose min, max, average,
 * sample count and failures, and Reset clears both the samples and the failure count to start a
 * new period.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Microsoft.Applications.Telemetry.Diagnostics;

namespace Microsoft.Applications.Telemetry.Metrics
{
    internal sealed class OperationMetric : BaseCounter, IDisposable
    {
        private long _failureCount;
        private readonly Stats _statistics;

        internal EventProperties Properties { get; private set; }
        internal string ObjectClass { get; private set; }
        internal string ObjectId { get; private set; }

        private void RecordTime(Stopwatch metricStopwatch)
        {
            metricStopwatch.Stop();
            _statistics.Push(metricStopwatch.ElapsedMilliseconds);
        }

        internal OperationMetric(string operationName, string instanceName = null, string objectClass = null, string objectId = null, EventProperties properties = null)
            : base(operationName, instanceName)
        {
            _statistics = new Stats();
            _failureCount = 0;
            ObjectClass = objectClass;
            ObjectId = objectId;
            Properties = properties;            
        }

        /// <summary>
        /// Every Operation sharing this metric times itself with its own stopwatch, so overlapping
        /// operations of one name do not restart each other's timing.
        /// </summary>
        public void Begin(Stopwatch metricStopwatch)
        {
            metricStopwatch.Restart();
        }

        public void End(Stopwatch metricStopwatch, ResultType result = ResultType.Success)
        {
            RecordTime(metricStopwatch);
            if(result != ResultType.Success)
            {
                // A failed End still adds its duration, so TotalCount counts successes and
                // failures alike. For example, three ends with one failure give TotalCount 3 and
                // FailCount 1.
                Interlocked.Increment(ref _failureCount);
            }
        }

        internal long FailCount { get { return _failureCount; } }
        internal double MinDuration { get { return _statistics.GetMin(); } }
        internal double MaxDuration { get { return _statistics.GetMax(); } }
        internal double AverageDuration { get { return _statistics.GetAverage(); } }
        internal long TotalCount { get { return _statistics.GetNumberOfSamples(); } }
        internal override bool HasSamples { get { return _statistics.GetNumberOfSamples() > 0; } }
        
        internal void Reset()
        {
            _statistics.Reset();
            Interlocked.Exchange(ref _failureCount, 0);
        }

        /// <summary>
        /// Empty, so disposing leaves the collected samples and failure count in place.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
