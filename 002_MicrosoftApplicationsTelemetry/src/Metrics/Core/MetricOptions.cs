using System;

namespace Microsoft.Applications.Telemetry.Metrics.Core
{
    /// <summary>
    /// A marker attribute denoting that it's allowed to configure metric with a specified metric options.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] // Enums are serviced via fields.
    public class MetricOptions : Attribute
    {
        /// <summary>
        /// A single Int64.MaxValue boundary yields a one-bucket histogram. This shared instance
        /// marks that no histogram was requested.
        /// </summary>
        private static readonly long[] DefaultHistogramBoundaries = { Int64.MaxValue };

        public enum MetricType
        {
            // Sum of values, value is pushed as counted.
            Count = 0,

            // value is pushed as reported.
            Default = 1
        }

        /// <summary>
        /// Gets the type of the metric.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public MetricType Type { get; private set; }

        /// <summary>
        /// Gets the histogram boundaries.
        /// </summary>
        /// <value>
        /// The histogram boundaries.
        /// </value>
        public long[] HistogramBoundaries { get; private set; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="MetricOptions"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="histogramBoundaries">The histogram boundaries.</param>
        public MetricOptions(MetricType type = MetricType.Default, long[] histogramBoundaries = null)
        {
            Type = type;
            // Null selects that shared array.
            HistogramBoundaries = histogramBoundaries ?? DefaultHistogramBoundaries;
        }

        /// <summary>
        /// Determines whether histogram is requested for this metric.
        /// </summary>
        /// <returns></returns>
        public bool IsHistogramRequested()
        {
            // Compares by reference, so a new array holding only Int64.MaxValue still counts as
            // requested.
            return !ReferenceEquals(HistogramBoundaries, DefaultHistogramBoundaries);
        }

        /// <summary>
        /// Creates a default option for the metric.
        /// </summary>
        /// <returns></returns>
        public static MetricOptions Default()
        {
            return new MetricOptions(MetricType.Default, null);
        }
    }
}
