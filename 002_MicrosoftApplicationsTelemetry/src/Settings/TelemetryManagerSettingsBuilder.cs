using System;
using System.Collections.Generic;

namespace Microsoft.Applications.Telemetry.Settings
{
    /// <summary>
    /// Collects the arguments of TelemetryManagerSettings under the same names. Whatever stays
    /// null keeps the settings' default when Build runs. The configuration injector sets these
    /// properties by name.
    /// </summary>
    public class TelemetryManagerSettingsBuilder
    {
        public TelemetryManagerSettingsBuilder(string source, string tenantToken, AuthenticationSettings authenticationSettings)
        {
            Source = source;
            TenantToken = tenantToken;
            AuthenticationSettings = authenticationSettings;
            Identifiers = LibraryInfo.ToIdentifiers();
        }

        public string Source { get; set; }
        public AuthenticationSettings AuthenticationSettings { get; set; }
        public Uri CollectorUrl { get; set; }
        public Dictionary<string, string> Identifiers { get; set; }
        public int? MaxRetries { get; set; }
        public TimeSpan? BaseBackoffForSendingRetries { get; set; }
        public TimeSpan? MaxBackoffForSendingRetries { get; set; }
        public int? ParallelSenderTasksNum { get; set; }
        public long? CollectorRequestSizeLimitBytes { get; set; }
        public long? DataPackageSizeLimitBytes { get; set; }
        public int? MaxRecordsInBatchNum { get; set; }
        public TimeSpan? MaxBatchingWaitingThreshold { get; set; }
        public int? BatchesNumWaitingForSendingToKeepBatching { get; set; }
        public TimeSpan? SingleWaitingOnDequeueDurationWhenBatching { get; set; }
        public int? RecordsKeptInMemoryLimit { get; set; }
        public TimeSpan? PerfCounterQueuePollingInterval { get; set; }
        public TimeSpan? StatsResetInterval { get; set; }
        public bool? PerformanceCountersEnabled { get; set; }
        public TimeSpan? LimitingTraceLoggerCachingTime { get; set; }
        public string PerformanceCountersCategoryName { get; set; }
        public int? MaxRecordNumToDequeueAtOneTimeByBatcher { get; set; }
        public TimeSpan? WaitUntilNoRecordsTimeout { get; set; }
        public TimeSpan? WaitUntilNoRecordsCheckingInterval { get; set; }
        public bool? PoolBuffers { get; set; }
        public bool? CompressPackage { get; set; }
        public string TenantToken { get; set; }
        public string AdditionalPerformanceCounters { get; set; }
        public TimeSpan? DefaultPerformanceCounterCadence { get; set; }
        public bool? EnableBeacons { get; set; }
        public TimeSpan? MetricCadence { get; set; }

        public TelemetryManagerSettings Build()
        {
            return new TelemetryManagerSettings(Source, AuthenticationSettings, CollectorUrl, Identifiers,
                MaxRetries, BaseBackoffForSendingRetries, MaxBackoffForSendingRetries, ParallelSenderTasksNum,
                CollectorRequestSizeLimitBytes, DataPackageSizeLimitBytes, MaxRecordsInBatchNum,
                MaxBatchingWaitingThreshold, BatchesNumWaitingForSendingToKeepBatching,
                SingleWaitingOnDequeueDurationWhenBatching, RecordsKeptInMemoryLimit,
                PerfCounterQueuePollingInterval, StatsResetInterval, PerformanceCountersEnabled,
                LimitingTraceLoggerCachingTime, PerformanceCountersCategoryName,
                MaxRecordNumToDequeueAtOneTimeByBatcher, WaitUntilNoRecordsTimeout,
                WaitUntilNoRecordsCheckingInterval, PoolBuffers, CompressPackage, TenantToken,
                AdditionalPerformanceCounters, DefaultPerformanceCounterCadence, EnableBeacons, MetricCadence);
        }
    }
}
