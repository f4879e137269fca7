using System;
using System.Threading;
using Microsoft.Applications.Telemetry.Metrics;

namespace Microsoft.Applications.Telemetry.Models
{
    /// <summary>
    /// Represents a metric which can be sampled and reported at configured interval.<br /> 
    /// This class implements the <c>IDisposable</c> interface, so the <c>Dispose()</c> method must be called to release resources appropriately.
    /// </summary>
    public sealed class SampledMetric : BaseCounter, IDisposable
    {
        private double _currentValue;
        private bool _hasSamples = false;
        private bool _disposed = false;
        private ILogger _logger;

        internal double Value { get { return _currentValue; } }
        internal override bool HasSamples { get { return _hasSamples; } }

        /// <summary>
        /// Creates a new <c>SampledMetric</c> instance.
        /// </summary>
        /// <param name="metricName">Name of the metric.</param>
        /// <param name="instanceName">Metric instance which refers to the metric name</param>
        /// <param name="initialValue">Initial value for the metric to be logged.</param>
        /// <param name="logger">Optional logger instance to report the metric</param>
        public SampledMetric(string metricName, string instanceName = null, double? initialValue = null, ILogger logger = null)
            : base(metricName,instanceName)
        {
            _logger = logger ?? InternalLogManager.GetLogger(null);
            // The metric registers for sampling as soon as it is created, and stays registered
            // until Dispose removes it.
            MetricsManager.RegisterMetric(_logger, this);
            // Without an initial value, HasSamples stays false until the first PushMetric, so
            // nothing is reported before then.
            if (initialValue != null)
            {
                _hasSamples = true;
                _currentValue = initialValue.Value;
            }
        }

        /// <summary>
        /// Call this method to push a sample value for the metric.
        /// Only the last pushed sample value is flushed at the end of every sampling interval.
        /// </summary>
        public void PushMetric(double value)
        {
            if (_disposed)
            {
                return;
            }

            // Each push overwrites the previous one. For example, pushing 3 and then 7 in one
            // interval reports only 7.
            _hasSamples = true;
            // Interlocked.Exchange makes the 64-bit double write atomic.
            Interlocked.Exchange(ref _currentValue, value);
        }

        /// <summary>
        /// Call this method to dispose the Metric and unregister from sampling.
        /// The user will not be able to call PushMetric after this.
        /// </summary>
        public void Dispose()
        {
            // The metric is unregistered before the flag is set. After this, PushMetric calls are
            // ignored.
            MetricsManager.RemoveMetric(_logger, this);
            _disposed = true;
        }
    }
}
