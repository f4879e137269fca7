using System;
using Microsoft.Applications.Telemetry.External;

namespace Microsoft.Applications.Telemetry.Metrics.Core
{
    /// <summary>
    /// Default implementation of <code>IMetricsAggregator</code>.
    /// </summary>
    public class MetricsAggregator<TEnum> : IMetricsAggregator<TEnum>
        where TEnum : struct, IConvertible
    {
        private readonly IMetricEmitter _emitter;
        /// <summary>
        /// Maps an enum value to its full metric name. It is invoked on every push.
        /// </summary>
        private readonly Func<TEnum, string> _metricNameFunc;

        /// <summary>
        /// Initializes a new instance of the <see cref="MetricsAggregator{TEnum}"/> class.
        /// </summary>
        /// <param name="emitter">The emitter.</param>
        /// <param name="metricNameFunc">The metric name func.</param>
        public MetricsAggregator(IMetricEmitter emitter, Func<TEnum, string> metricNameFunc)
        {
            _emitter = Preconditions.IsNotNull(emitter, "emitter");
            _metricNameFunc = metricNameFunc;
        }

        /// <summary>
        /// Pushes the metric.
        /// </summary>
        /// <param name="id">The id of metric specified via enum.</param>
        /// <param name="value">The value.</param>
        public void PushMetric(TEnum id, long value = 1)
        {
            // The default value of 1 lets count metrics be pushed once per occurrence.
            _emitter.EmitMetricValue(_metricNameFunc(id), value);
        }
    }
}
