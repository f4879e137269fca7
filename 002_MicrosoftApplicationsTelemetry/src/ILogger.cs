/*
 * Declares the logging contract, with one method per kind of record, such as failures, traces,
 * states, metrics, operations, blob metadata, alerts and health. It also has SetContext overloads
 * and a SemanticContext property. After the interface come three enums; HealthResult and
 * HealthDimensionType are parameter types of LogHealthState.
 */
namespace Microsoft.Applications.Telemetry
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    public interface ILogger
    {
        /// <summary>
        /// This is the only Log method whose EventProperties argument is required; every other Log
        /// method lets it default to null.
        /// </summary>
        void LogEvent(EventProperties properties);

        void LogFailure(string signature, string detail, string category = null, string id = null, EventProperties properties = null);

        void LogTrace(TraceLevel level, string message, EventProperties properties = null);

        void LogState(string name, string value, string objectClass = null, string objectId = null, long? timeToLive = null, EventProperties properties = null);

        /// <summary>
        /// Takes every LogState argument plus an optional transition signature and detail, in the
        /// same relative order.
        /// </summary>
        void LogStateTransition(string name, string value, string transitionSignature = null, string transitionDetail = null, string objectClass = null, string objectId = null, long? timeToLive = null, EventProperties properties = null);

        void LogSampledMetric(string name, double value, string units = null, string instanceName = null, string objectClass = null, string objectId = null, EventProperties properties = null);

        void LogAggregatedMetric(AggregatedMetricData metricData, EventProperties properties = null);

        void LogOperation(OperationData operationData, EventProperties properties = null);

        void LogBlobMetadata(string id, string category, string uri = null, string description = null, DateTime? startTime = null, DateTime? endTime = null, ulong? blobSize = null, EventProperties properties = null);

        void LogAlert(uint severity, string signature, string category = null, string detail = null, string policyId = null, string objectClass = null, string objectId = null, long? nextAlertTime = null, EventProperties properties = null);

        /// <summary>
        /// The dimension parameter defaults to HealthDimensionType.Unknown, not null, so leaving it
        /// out still passes a value.
        /// </summary>
        void LogHealthState(string name, HealthResult value, uint? score = null, HealthDimensionType dimension = HealthDimensionType.Unknown, string policyId = null, string objectClass = null, string objectId = null, EventProperties properties = null);

        /// <summary>
        /// Only this string overload takes a PII kind, and it defaults to PiiType.None.
        /// </summary>
        void SetContext(string key, string value, PiiType piiKind = PiiType.None);

        void SetContext(string key, long value);

        void SetContext(string key, double value);

        /// <summary>
        /// Sets several string pairs in one call, with no way to give a PII kind to any of them.
        /// </summary>
        void SetContext(IDictionary<string, string> properties);

        ISemanticContext SemanticContext { get; }
    }

    /// <summary>
    /// Values are implicit, so Unknown is 0 and Background is 6; inserting a member renumbers the
    /// ones after it.
    /// </summary>
    public enum AppLifeCycleState
    {
        Unknown,
        Launch,
        Exit,
        Suspend,
        Resume,
        Foreground,
        Background
    }

    public enum HealthResult
    {
        /// <summary>
        /// Unknown is 0, so a default-initialized HealthResult reads as Unknown.
        /// </summary>
        Unknown,
        Green,
        Yellow,
        Red
    }

    public enum HealthDimensionType
    {
        Unknown,
        Performance,
        Availability,
        Security,
        Capacity,
        Configuration,
        Reliability,
        Usability,
    }
}
