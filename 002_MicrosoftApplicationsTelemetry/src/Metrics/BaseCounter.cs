/*
 * Stores the counter and instance names shared by counter types; subclasses such as
 * AggregatedMetric report through HasSamples whether any values have been recorded.
 */
using System;

namespace Microsoft.Applications.Telemetry.Metrics
{
    /// <summary>
    /// Common interface for AggregatedMetric.
    /// </summary>
    public abstract class BaseCounter
    {
        internal string CounterName { get; private set; }
        internal string InstanceName { get; private set; }

        internal abstract Boolean HasSamples { get; }

        internal BaseCounter(string counterName, string instanceName)
        {
            this.CounterName = counterName;
            this.InstanceName = instanceName;
        }
    }
}
