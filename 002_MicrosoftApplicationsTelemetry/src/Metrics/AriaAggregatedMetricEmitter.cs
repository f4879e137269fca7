/*
 * Turns each metric's aggregated statistics into an AggregatedMetricData record and logs it
 * through an ILogger, attaching the shared event properties to every record. Emit uses the
 * injected Logger if one is set, and otherwise resolves a logger for the tenant token. It converts
 * the interval duration to microseconds and fills in the aggregates. Histogram buckets are added
 * only when the histogram is not the default one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Applications.Telemetry.Metrics.Core;

namespace Microsoft.Applications.Telemetry.Metrics
{
    public class AriaAggregatedMetricEmitter : IAggregatedMetricEmitter
    {
        /// <summary>
        /// TicksPerMillisecond is 10000, so this is 10; a 1.5 s duration of 15,000,000 ticks
        /// becomes 1,500,000 microseconds, and integer division drops any leftover ticks.
        /// </summary>
        private const long TicksPerMicrosecond = TimeSpan.TicksPerMillisecond / 1000L;

        private readonly string _tenantToken;
        private readonly EventProperties _properties;

        internal ILogger Logger;

        public AriaAggregatedMetricEmitter(string tenantToken = null, EventProperties properties = null)
        {
            _tenantToken = tenantToken;
            _properties = properties;
        }

        public void Emit(Dictionary<string, AggregatedStatistics> metricNameToData)
        {
            // The internal Logger field takes precedence; when it is null, the tenant's logger is
            // looked up again on every Emit call.
            ILogger logger = Logger ?? InternalLogManager.GetLogger(_tenantToken);
            foreach (var nameToData in metricNameToData)
            {
                var metric = new AggregatedMetricData(nameToData.Key, nameToData.Value.Duration.Ticks / TicksPerMicrosecond, 
                    nameToData.Value.DataStatistics.SamplesNum)
                {
                    Aggregates = GetAggregatedMetrics(nameToData.Value.DataStatistics)
                };
                // Metrics that keep the default histogram are sent without a Buckets map.
                if (!nameToData.Value.IsDefaultHistogram())
                {
                    metric.Buckets = GetBuckets(nameToData.Value.Histogram);
                }

                logger.LogAggregatedMetric(metric, _properties);
            }
        }

        internal IDictionary<long, long> GetBuckets(FixedBoundaryHistogram histogram)
        {
            var buckets = histogram.GetBuckets();
            // Each bucket is keyed by its inclusive upper bound and maps to its sample count.
            return buckets.ToDictionary(bucket => bucket.EndInclusive, bucket => bucket.Count);
        }

        internal IDictionary<AggregateType, double> GetAggregatedMetrics(DataStatistics dataStats)
        {
            Dictionary<AggregateType, double> aggregates = new Dictionary<AggregateType, double>();
            // Min, Max and Avg are added only when they have a value, while Sum and SumOfSquares
            // are added on every call.
            if (dataStats.Min != null)
            {
                aggregates.Add(AggregateType.Minimum, dataStats.Min.Value);
            }
            if (dataStats.Max != null)
            {
                aggregates.Add(AggregateType.Maximum, dataStats.Max.Value);
            }
            if (dataStats.Avg != null)
            {
                aggregates.Add(AggregateType.Average, dataStats.Avg.Value);
            }
            aggregates.Add(AggregateType.Sum, dataStats.Sum);
            aggregates.Add(AggregateType.SumOfSquares, dataStats.SquaresSum);
            return aggregates;
        }
    }
}
