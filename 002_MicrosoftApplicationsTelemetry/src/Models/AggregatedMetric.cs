using System;
using Microsoft.Applications.Telemetry.Diagnostics;
using Microsoft.Applications.Telemetry.Metrics;

namespace Microsoft.Applications.Telemetry.Models
{

    /// <summary>
    /// A class used for aggregating metrics into a single event per time interval.
    /// Use a PerfCounter if you need third party monitoring see https://msdn.microsoft.com/en-us/library/system.diagnostics.performancecounter(v=vs.110).aspx
    /// </summary>
    public sealed class AggregatedMetric : BaseCounter, IDisposable
    {
        /// <summary>
        /// All four values come from the Stats instance, which Reset clears.
        /// </summary>
        internal Double Min { get { return statistics.GetMin(); } }
        internal Double Max { get { return statistics.GetMax(); } }
        internal Double Average { get { return statistics.GetAverage(); } }
        internal Int64 SampleCount { get { return statistics.GetNumberOfSamples(); } }
        internal override bool HasSamples { get { return SampleCount > 0; } }

        private Stats statistics;

        bool _disposed;
        ILogger _logger;

        public AggregatedMetric(string metricName, string instanceName = null, ILogger logger = null)
            : base(metricName, instanceName)
        {
            this._logger = logger ?? InternalLogManager.GetLogger();

            // Registration happens at construction, and the metric stays registered until Dispose
            // removes it.
            MetricsManager.RegisterMetric<AggregatedMetric>(_logger, this);

            statistics = new Stats();
        }

        /// <summary>
        /// Record new observation for metric
        /// </summary>
        /// <param name="value">Metric value</param>
        public void PushMetric(double value)
        {
            // Samples pushed after Dispose are dropped.
            if (_disposed) return;

            statistics.Push(value);
        }

        /// <summary>
        /// Remove metric from AggregatedMetrics and End lifetime for metric
        /// </summary>
        public void Dispose()
        {
            if (_disposed) return;

            // Dispose does not clear samples that were already recorded.
            MetricsManager.RemoveMetric<AggregatedMetric>(_logger, this);

            _disposed = true;
        }


        internal void Reset()
        {
            statistics.Reset();
        }
    }
}
