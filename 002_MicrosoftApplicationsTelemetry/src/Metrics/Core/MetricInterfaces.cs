using System;
using System.Collections.Generic;

namespace Microsoft.Applications.Telemetry.Metrics.Core
{
    /// <summary>
    /// The options of each metric, by its full name.
    /// </summary>
    public interface IMetricOptionsDb
    {
        MetricOptions DefaultMetricOptions { get; }

        MetricOptions GetOptions(string metricName);

        void AddOrUpdate(string metricName, MetricOptions options);
    }

    /// <summary>
    /// Takes single metric values and aggregates them.
    /// </summary>
    public interface IMetricEmitter
    {
        void EmitMetricValue(string metric, double value);
    }

    /// <summary>
    /// Receives the aggregated statistics of each interval, by metric name.
    /// </summary>
    public interface IAggregatedMetricEmitter
    {
        void Emit(Dictionary<string, AggregatedStatistics> metricNameToData);
    }

    public interface IMetricsAggregator<TEnum>
        where TEnum : struct, IConvertible
    {
        void PushMetric(TEnum id, long value = 1);
    }
}
