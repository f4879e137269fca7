namespace Microsoft.Applications.Telemetry.Metrics
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Timers;
    using System.Linq;
    using Microsoft.Applications.Telemetry.External;
    using Microsoft.Applications.Telemetry.Models;

    /// <summary>
    /// Static registry of counters, keyed by logger and then by name, that a timer snapshots and
    /// sends at a fixed cadence.
    /// </summary>
    internal static class MetricsManager
    {
        private static readonly object MetricsCallbackLock = new object();

        /// <summary>
        /// Dictionary of all the sampled metrics to monitor and forward to their respective loggers.
        /// </summary>
        internal static ConcurrentDictionary<ILogger, ConcurrentDictionary<string, SampledMetric>>
            AllSampledMetrics = new ConcurrentDictionary<ILogger, ConcurrentDictionary<string, SampledMetric>>();

        /// <summary>
        /// Dictionary of all the aggregated metrics to monitor and forward to their respective loggers.
        /// </summary>
        internal static ConcurrentDictionary<ILogger, ConcurrentDictionary<string, AggregatedMetric>>
            AllAggregatedMetrics = new ConcurrentDictionary<ILogger, ConcurrentDictionary<string, AggregatedMetric>>();

        /// <summary>
        /// Dictionary of all the operation metrics to monitor and forward to their respective loggers.
        /// </summary>
        internal static ConcurrentDictionary<ILogger, ConcurrentDictionary<string, OperationMetric>>
            AllOperationMetrics = new ConcurrentDictionary<ILogger, ConcurrentDictionary<string, OperationMetric>>();

        /// <summary>
        /// Keeps the duration of synchronous snapshot operation of the monitored counters.
        /// </summary>
        private static Stopwatch _durationTimer = new Stopwatch();

        /// <summary>
        /// Timer that triggers snapshots of registered metrics.
        /// </summary>
        private static Timer _scheduleTimerMetrics = new Timer();

        /// <summary>
        /// Cadence for monitoring counters.
        /// </summary>
        private static TimeSpan _cadence;

        internal static void Initialize(TimeSpan cadence)
        {
            _cadence = cadence;

            _scheduleTimerMetrics.Elapsed += SnapshotMetrics;
            _scheduleTimerMetrics.AutoReset = true;
            // The cadence in milliseconds, for example 60 seconds gives 60000. System.Timers.Timer
            // rejects an interval of zero or less.
            _scheduleTimerMetrics.Interval = _cadence.TotalMilliseconds;
            _scheduleTimerMetrics.Enabled = true;

            // The stopwatch measures the window since the last completed snapshot. SnapshotMetrics
            // restarts it.
            _durationTimer.Start();
        }

        internal static void RegisterMetric<T>(ILogger logger, T metric)
            where T : BaseCounter, IDisposable
        {
            var type = metric.GetType();

            // This is an exact type match. Every other type, including subclasses of
            // SampledMetric, takes the aggregated branch.
            if (type == typeof(SampledMetric))
            {
                var currentLoggerDictionary = AllSampledMetrics.GetOrAdd(logger, t => new ConcurrentDictionary<string, SampledMetric>());
                // The key is CounterName + "_" + InstanceName, for example "Cpu" and null give
                // "Cpu_". "a_b" with "c" and "a" with "b_c" both give "a_b_c".
                if (!currentLoggerDictionary.TryAdd(metric.CounterName + "_" + metric.InstanceName, (SampledMetric)Convert.ChangeType(metric, typeof(SampledMetric))))
                {
                    throw new ArgumentException(string.Format("SampledMetric ({0}) with this name and instance is already registered with this logger.", metric.CounterName + "_" + metric.InstanceName));
                }
            }
            else
            {
                var currentLoggerDictionary = AllAggregatedMetrics.GetOrAdd(logger, t => new ConcurrentDictionary<string, AggregatedMetric>());
                if (!currentLoggerDictionary.TryAdd(metric.CounterName + "_" + metric.InstanceName, (AggregatedMetric)Convert.ChangeType(metric, typeof(AggregatedMetric))))
                {
                    throw new ArgumentException(string.Format("AggregatedMetric ({0}) with this name and instance is already registered with this logger.", metric.CounterName + "_" + metric.InstanceName));
                }
            }
        }

        /// <summary>
        /// Removing a metric or a logger that was never registered is a no-op.
        /// </summary>
        internal static void RemoveMetric<T>(ILogger logger, T metric)
            where T : BaseCounter, IDisposable
        {
            var type = metric.GetType();

            if (type == typeof(SampledMetric))
            {
                ConcurrentDictionary<string, SampledMetric> currentLoggerDictionary;
                if (AllSampledMetrics.TryGetValue(logger, out currentLoggerDictionary))
                {
                    SampledMetric _;
                    currentLoggerDictionary.TryRemove(metric.CounterName + "_" + metric.InstanceName, out _);
                }
            }
            else
            {
                ConcurrentDictionary<string, AggregatedMetric> currentLoggerDictionary;
                if (AllAggregatedMetrics.TryGetValue(logger, out currentLoggerDictionary))
                {
                    AggregatedMetric aggregatedMetric;
                    currentLoggerDictionary.TryRemove(metric.CounterName + "_" + metric.InstanceName, out aggregatedMetric);
                }
            }
        }

        internal static OperationMetric GetOrAddOperationMetric(ILogger logger, string operationName, string instanceName = null, string objectClass = null, string objectId = null, EventProperties properties = null)
        {
            var currentLoggerDictionary = AllOperationMetrics.GetOrAdd(logger, t => new ConcurrentDictionary<string, OperationMetric>());
            // The first caller's objectClass, objectId and properties win. Later calls with the
            // same name and instance get the existing metric and their extra arguments are
            // ignored.
            return currentLoggerDictionary.GetOrAdd(operationName + "_" + instanceName, t => new OperationMetric(operationName, instanceName, objectClass, objectId, properties));
        }

        /// <summary>
        /// Callback that will take snapshots of all metrics, and then reset them to their beginning state. The process is locked using a singleton lock.
        /// This is because typically this function only runs on one thread from the timer, however if it doesn't finish within a set cadence, it could
        /// be invoked on multiple threads. This lock helps prevent that. Without the lock, there is no guarantee of serial execution of the MetricsManagers
        /// callback, nor of LogManager APIs. 
        /// </summary>
        internal static void SnapshotMetrics(object source, ElapsedEventArgs e)
        {
            // This does not wait. A tick that overlaps a running snapshot is skipped entirely
            // rather than queued.
            if (System.Threading.Monitor.TryEnter(MetricsCallbackLock))
            {
                try
                {
                    SnapshotSampledMetrics();
                    SnapshotAggregatedMetrics();
                    SnapshotOperations();

                    // The restart happens only after all three snapshots, so a skipped tick
                    // lengthens the next reported window.
                    MetricsManager._durationTimer.Restart();
                }
                finally
                {
                    System.Threading.Monitor.Exit(MetricsCallbackLock);
                }
            }
        }

        internal static void SnapshotSampledMetrics()
        {
            foreach (var loggerSampledMetrics in AllSampledMetrics)
            {
                var currentLogger = loggerSampledMetrics.Key;
                var currentLoggerMetrics = loggerSampledMetrics.Value;

                // Only metrics with samples are sent. Sampled metrics are not reset here, unlike
                // aggregated metrics and operations.
                foreach (var sampledMetric in currentLoggerMetrics.Select(sampledMetricPair => sampledMetricPair.Value).Where(sampledMetric => sampledMetric.HasSamples))
                {
                    // Can simply pass the sampledMetrics values to the logger methods.
                    currentLogger.LogSampledMetric(sampledMetric.CounterName, sampledMetric.Value, null, sampledMetric.InstanceName);
                }
            }
        }

        internal static void SnapshotAggregatedMetrics()
        {
            // A TimeSpan tick is 100 ns, so a tenth of the ticks gives microseconds.
            var durationInMicrosec = _durationTimer.Elapsed.Ticks / 10;

            foreach (var loggerAggregatedMetrics in AllAggregatedMetrics)
            {
                var currentLogger = loggerAggregatedMetrics.Key;
                var currentLoggerMetrics = loggerAggregatedMetrics.Value;

                // An aggregated metric with no samples sends nothing for this window.
                foreach (var aggregatedMetric in currentLoggerMetrics.Select(aggregatedMetricPair => aggregatedMetricPair.Value).Where(aggregatedMetric => aggregatedMetric.HasSamples))
                {
                    // Calculate aggregates
                    var aggregates = new Dictionary<AggregateType, double>();
                    aggregates.Add(AggregateType.Maximum, aggregatedMetric.Max);
                    aggregates.Add(AggregateType.Minimum, aggregatedMetric.Min);
                    aggregates.Add(AggregateType.Average, aggregatedMetric.Average);
                    // Values are read into the data record before Reset, so the record holds this
                    // window's figures.
                    var aggregatedMetricData = new AggregatedMetricData(aggregatedMetric.CounterName, durationInMicrosec, aggregatedMetric.SampleCount)
                    { InstanceName = aggregatedMetric.InstanceName, Aggregates = aggregates };

                    // Reset at finish so that we collect while we send.
                    aggregatedMetric.Reset();

                    // Send the aggregated data
                    currentLogger.LogAggregatedMetric(aggregatedMetricData, null);
                }
            }
        }

        internal static void SnapshotOperations()
        {
            // This reads the same running stopwatch as SnapshotAggregatedMetrics. Only
            // SnapshotMetrics restarts it.
            var durationInMicrosec = _durationTimer.Elapsed.Ticks / 10;

            foreach (var loggerOperations in AllOperationMetrics)
            {
                var currentLogger = loggerOperations.Key;
                var currentLoggerMetrics = loggerOperations.Value;

                // Every operation is sent on each tick, even with a zero count, because there is
                // no HasSamples filter here.
                foreach (var currentLoggerMetricPair in currentLoggerMetrics)
                {
                    var operation = currentLoggerMetricPair.Value;
                    // Calculate aggregates
                    var aggregates = new Dictionary<AggregateType, double>();
                    aggregates.Add(AggregateType.Minimum, operation.MinDuration);
                    aggregates.Add(AggregateType.Maximum, operation.MaxDuration);
                    // The sum is rebuilt from average times count, for example 12.5 × 4 = 50.
                    aggregates.Add(AggregateType.Sum, operation.AverageDuration * operation.TotalCount);
                    aggregates.Add(AggregateType.Average, operation.AverageDuration);
                    var aggregatedMetricData = new AggregatedMetricData(operation.CounterName, durationInMicrosec, operation.TotalCount)
                    { Aggregates = aggregates, InstanceName = operation.InstanceName, ObjectClass = operation.ObjectClass, ObjectId = operation.ObjectId };

                    // When the operation has properties, that same instance is modified on every
                    // tick: FailedCount is overwritten and EventType is set.
                    var properties = operation.Properties ?? new EventProperties();
                    properties.SetProperty("FailedCount", operation.FailCount);
                    properties.EventType = "AggregatedMetricQOS";

                    // Currently we do not allow customer to set Metric type. So we will always work with LogManager.
                    Preconditions.IsNotNull(currentLogger, "Currently we do not support custom ILogger implementations.");
                    currentLogger.LogAggregatedMetric(aggregatedMetricData, properties);

                    // Reset metrics to default.
                    operation.Reset();
                }
            }
        }

        /// <summary>
        /// Helps bring us back to a "Fresh reset" state.
        /// This is specifically required for unit tests,
        /// because they rely on things being back to uninitialized state
        /// between tests. As the LogManager can now be initialized then
        /// terminated repeatedly between tests, some state like this needs
        /// to be cleaned up. This is not expected to be used outside of
        /// unit tests, however the Log Manager will call this when taken
        /// off line to enable things for future runs.
        /// </summary>
        internal static void BackToUninitialized()
        {
            // Replace all concurrent dictionaries with a new instance
            AllAggregatedMetrics = new ConcurrentDictionary<ILogger, ConcurrentDictionary<string, AggregatedMetric>>();
            // Callers that still hold references to the old dictionaries keep the old instances.
            AllOperationMetrics = new ConcurrentDictionary<ILogger, ConcurrentDictionary<string, OperationMetric>>();
            AllSampledMetrics = new ConcurrentDictionary<ILogger, ConcurrentDictionary<string, SampledMetric>>();

            // Replace the timer
            MetricsManager._durationTimer = new Stopwatch();
            // The old timer is stopped. A new Timer has no Elapsed handler, so snapshots resume only
            // after Initialize runs again.
            MetricsManager._scheduleTimerMetrics.Dispose();
            MetricsManager._scheduleTimerMetrics = new Timer();
        }
    }
}
