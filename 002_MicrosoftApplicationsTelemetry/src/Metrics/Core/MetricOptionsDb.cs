using System.Collections.Generic;

namespace Microsoft.Applications.Telemetry.Metrics.Core
{
    /// <summary>
    /// A metric options "database" that memorizes options given for a metric.
    /// </summary>
    public class MetricOptionsDb : IMetricOptionsDb
    {
        /// <summary>
        /// Keyed by full metric name: prefix, underscore, enum label. No locking is done.
        /// </summary>
        private readonly Dictionary<string, MetricOptions> _metricNameToOptions;

        /// <summary>
        /// Gets the default metric options.
        /// </summary>
        /// <value>
        /// The default metric options.
        /// </value>
        public MetricOptions DefaultMetricOptions { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetricOptionsDb"/> class.
        /// </summary>
        /// <param name="defaultOptions">The default options.</param>
        public MetricOptionsDb(MetricOptions defaultOptions)
        {
            DefaultMetricOptions = defaultOptions;
            _metricNameToOptions = new Dictionary<string, MetricOptions>();
        }

        /// <summary>
        /// Gets the options associated with a given metric name.
        /// </summary>
        /// <param name="metricName">Name of the metric.</param>
        /// <returns>Options if some were registered with such metric name, otherwise default ones.</returns>
        public MetricOptions GetOptions(string metricName)
        {
            if (_metricNameToOptions.ContainsKey(metricName))
            {
                return _metricNameToOptions[metricName];
            }
            // Unknown names fall back to the defaults instead of failing.
            return DefaultMetricOptions;
        }

        /// <summary>
        /// Adds or updates the specified metric name to options mapping in this db.
        /// </summary>
        /// <param name="metricName">Name of the metric.</param>
        /// <param name="options">The options.</param>
        public void AddOrUpdate(string metricName, MetricOptions options)
        {
            // A later write replaces an earlier one, which is how ConfigureMetric overrides
            // annotation options.
            _metricNameToOptions[metricName] = options;
        }
    }
}
