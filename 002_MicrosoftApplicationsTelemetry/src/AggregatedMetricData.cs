/*
 * Holds one aggregated metric: a required name, a non-negative duration and count, and optional
 * object, instance, unit, aggregate and bucket data. Only the three-argument constructor calls
 * Validate at once; callers that use the empty constructor and setters must call the internal
 * Validate themselves.
 */
using System;
using System.Collections.Generic;
using Microsoft.Applications.Telemetry.External;

namespace Microsoft.Applications.Telemetry
{
    public class AggregatedMetricData
    {
        public AggregatedMetricData()
        {
        }

        public AggregatedMetricData(string name, long duration, long count)
        {
            this.Name = name;
            this.Duration = duration;
            this.Count = count;
            this.Validate();
        }

        public string ObjectClass { get; set; }

        public string ObjectId { get; set; }

        public string Name { get; set; }

        public string InstanceName { get; set; }

        public long Duration { get; set; }

        public long Count { get; set; }

        public IDictionary<AggregateType, Double> Aggregates { get; set; }

        public IDictionary<long, long> Buckets { get; set; }

        public string Units { get; set; }

        /// <summary>
        /// Checks only Name, Duration and Count; ObjectClass, ObjectId, InstanceName, Units,
        /// Aggregates and Buckets may stay null.
        /// </summary>
        internal void Validate()
        {
            Preconditions.IsNotNullOrEmpty(this.Name, "Name");
          
            Preconditions.IsNotNegative(this.Duration, "Duration");
            Preconditions.IsNotNegative(this.Count, "Count");
        }
    }
}
