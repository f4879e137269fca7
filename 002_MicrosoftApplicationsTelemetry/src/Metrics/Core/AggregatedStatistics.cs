using Microsoft.Applications.Telemetry.External;
using System;

namespace Microsoft.Applications.Telemetry.Metrics.Core
{
    /// <summary>
    /// Represents aggregated metrics, comprising of statistics (DataStatistics) and a histogram.
    /// </summary>
    public class AggregatedStatistics
    {
        /// <summary>
        /// Gets the data statistics.
        /// </summary>
        /// <value>
        /// The data statistics.
        /// </value>
        public DataStatistics DataStatistics { get; private set; }

        /// <summary>
        /// Gets the histogram.
        /// </summary>
        /// <value>
        /// The histogram.
        /// </value>
        public FixedBoundaryHistogram Histogram { get; private set; }

        /// <summary>
        /// Gets or sets the duration the aggregated values were collected.
        /// </summary>
        /// <value>
        /// The duration.
        /// </value>
        public TimeSpan Duration { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AggregatedStatistics"/> class.
        /// </summary>
        /// <param name="dataStatistics">The data statistics.</param>
        /// <param name="histogram">The histogram.</param>
        /// <exception cref="System.ArgumentNullException">dataStatistics
        /// or
        /// histogram</exception>
        public AggregatedStatistics(DataStatistics dataStatistics, FixedBoundaryHistogram histogram)
        {
            // Both parts are required. A null for either throws ArgumentNullException.
            DataStatistics = Preconditions.IsNotNull(dataStatistics, "dataStatistics");
            Histogram = Preconditions.IsNotNull(histogram, "histogram");
        }

        /// <summary>
        /// Adds the value.
        /// </summary>
        /// <param name="value">The value.</param>
        public void AddValue(double value)
        {
            DataStatistics.AddValue(value);
            // The histogram receives the value cast to long, which truncates toward zero: 3.9
            // counts as 3 and -0.5 counts as 0.
            Histogram.AddValue(((long)value));
        }

        /// <summary>
        /// Determines whether histogram contains only one (default) bucket.
        /// </summary>
        /// <returns></returns>
        public bool IsDefaultHistogram()
        {
            // One bucket means the boundaries held only Int64.MaxValue, so no histogram was
            // configured.
            return Histogram.GetCountsInEachBucket().Length == 1;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format("stats: [{0}], histogram: [{1}]]", DataStatistics, IsDefaultHistogram() ? "NA" : Histogram.ToString());
        }

        /// <summary>
        /// Merges the specified statistics1.
        /// </summary>
        /// <param name="statistics1">The statistics1.</param>
        /// <param name="statistics2">The statistics2.</param>
        /// <returns></returns>
        public static AggregatedStatistics Merge(AggregatedStatistics statistics1, AggregatedStatistics statistics2)
        {
            // Both inputs stay unchanged, and the result is a new object.
            var mergedDataStatistics = DataStatistics.Merge(statistics1.DataStatistics, statistics2.DataStatistics);
            // Fails the boundary-equality precondition unless both histograms have the same
            // boundaries.
            var mergedHistogram = FixedBoundaryHistogram.Merge(statistics1.Histogram, statistics2.Histogram);

            // Duration is not carried over, so the merged result starts with TimeSpan.Zero.
            return new AggregatedStatistics(mergedDataStatistics, mergedHistogram);
        }

        public static AggregatedStatistics FromOptions(MetricOptions options)
        {
            var stats = new DataStatistics();
            // The histogram constructor sorts the options' boundary array in place and may keep a
            // reference to it.
            var histogram = new FixedBoundaryHistogram(options.HistogramBoundaries);
            return new AggregatedStatistics(stats, histogram);
        }
    }

}
