/*
 * Holds the validated settings for the telemetry manager: the collector endpoint, authentication,
 * a source name, identifiers, and tuning values for retries, batching, memory, sending and
 * performance counters. Most tunable fields start from a field-initializer default. The
 * constructor overwrites a field only when the matching nullable argument has a value, and routes
 * it through a private property setter that runs a Preconditions check before storing. Two
 * cross-field checks run inside the constructor, each after both of the fields it compares have
 * been settled. After construction the values are read-only apart from DisablePerformanceCounters,
 * and the LimitingTraceLoggerCachingTime setter also writes a LimitingTraceLogger static member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Applications.Telemetry.Diagnostics;
using Microsoft.Applications.Telemetry.External;

namespace Microsoft.Applications.Telemetry.Settings
{
    public class TelemetryManagerSettings
    {
        /// <summary>
        /// Static default collector endpoints for integration and production. The constructor does
        /// not read them, so a caller that wants one passes it as collectorUrl.
        /// </summary>
        public static Uri DefaultCollectorUrlInIntegration = new Uri("https://pipe.int.collector.example/Collector/3.0/");
        public static Uri DefaultCollectorUrlInProduction = new Uri("https://pipe.collector.example/Collector/3.0/");
        /// <summary>
        /// Also the initial value of _performanceCountersCategoryName, so a null
        /// performanceCountersCategoryName argument keeps this name.
        /// </summary>
        public const string DefaultPerformanceCountersCategoryName = "TelemetryManager";

        private const long DefaultDataPackageSizeSafetyMarginBytes = 204800;

        /// <summary>
        /// ConfigurationKey names the primary configuration keys for the field and, in
        /// AlternateKeys, further keys for the same field; the same pattern repeats on the fields
        /// below.
        /// </summary>
        [ConfigurationKey(new[] { "CollectorUrl" }, AlternateKeys = new[] { "EventCollectorUri" })]
        private Uri _collectorUrl;

        /// <summary>
        /// One attribute lists two keys, ClientId and ClientKey, for a single field, matching the
        /// two values AuthenticationSettings is built from.
        /// </summary>
        [ConfigurationKey(new[] { "ClientId", "ClientKey" })]
        private AuthenticationSettings _authenticationSettings;

        [ConfigurationKey(new[] { "Source" })]
        private string _source;

        /// <summary>
        /// Defaults such as this 4 are stored straight into the field, so they skip the property
        /// setter's range check; only values passed to the constructor are validated.
        /// </summary>
        [ConfigurationKey(new []{"MaxRetries"}, AlternateKeys = new []{"RetryPolicy.MaxRetries"})]
        private int _maxRetries = 4;

        /// <summary>
        /// The 3 second default lies within the 1 to 50000 ms range the property setter enforces
        /// and below the 120 second default maximum, so the defaults pass the constructor's backoff
        /// ordering check.
        /// </summary>
        [ConfigurationKey(new[] {"BaseBackoffMillisForSendingRetriesMillis"}, AlternateKeys = new[]
        {
            "RetryPolicy.BaseBackoffMillisForSendingRetriesMillis"
        })]
        private TimeSpan _baseBackoffForSendingRetries = TimeSpan.FromSeconds(3);

        [ConfigurationKey(new[] {"MaxBackoffForSendingRetriesMillis"}, AlternateKeys = new[]
        {
            "RetryPolicy.MaxBackoffForSendingRetriesMillis"
        })]
        private TimeSpan _maxBackoffForSendingRetries = TimeSpan.FromSeconds(120);

        /// <summary>
        /// The default of 2 lies inside the 1 to 10 range that ParallelSenderTasksNum enforces for
        /// passed values.
        /// </summary>
        [ConfigurationKey(new[] { "ParallelSenderTaskNum" }, AlternateKeys = new[] { "Transmission.ParallelSenderTasksNum" })]
        private int _parallelSenderTasksNum = 2;

        /// <summary>
        /// 3145728 bytes is 3 * 1024 * 1024.
        /// </summary>
        [ConfigurationKey(new[] {"CollectorRequestSizeLimitBytes"}, AlternateKeys = new[]
        {
            "DataPackage.CollectorRequestSizeLimitBytes"
        })]
        private long _collectorRequestSizeLimitBytes = 3145728;

        /// <summary>
        /// The default 2940928 equals 3145728 - 204800, the request limit default minus
        /// DefaultDataPackageSizeSafetyMarginBytes, so the defaults satisfy the constructor check
        /// that the package limit stays at or below the request limit.
        /// </summary>
        [ConfigurationKey(new[] { "DataPackageSizeLimitBytes" }, AlternateKeys = new[] { "Memory.DataPackageSizeLimitBytes" })]
        private long _dataPackageSizeLimitBytes = 2940928;

        [ConfigurationKey(new []{"MaxRecordsInBatchNum"}, AlternateKeys = new []{"DataPackage.MaxRecordsInBatch"})]
        private int _maxRecordsInBatchNum = 10000;

        [ConfigurationKey(new[] {"MaxBatchWaitingThresholdMillis"}, AlternateKeys = new[]
        {
            "DataPackage.MaxBatchWaitingThresholdMillis"
        })]
        private TimeSpan _maxBatchingWaitingThreshold = TimeSpan.FromSeconds(15); 

        [ConfigurationKey(new[] {"SingleWaitingOnDequeueDurationWhenBatchingMillis"}, AlternateKeys = new[]
        {
            "DataPackage.SingleWaitingOnDequeueDurationWhenBatchingMillis"
        })]
        private TimeSpan _singleWaitingOnDequeueDurationWhenBatching = TimeSpan.FromMilliseconds(50);

        /// <summary>
        /// The 100 ms default lies inside the 10 to 1000 ms range that
        /// PerfCounterQueuePollingInterval enforces for passed values.
        /// </summary>
        [ConfigurationKey(new[] {"PerfCounterQueuePollingIntervalMillis"}, AlternateKeys = new[]
        {
            "PerformanceCounter.QueuePollingInterval"
        })]
        private TimeSpan _perfCounterQueuePollingInterval = TimeSpan.FromMilliseconds(100);
        
        [ConfigurationKey(new[] { "StatisticsResetIntervalMillis" }, AlternateKeys = new[]
        {
            "PerformanceCounter.StatisticsResetIntervalMillis"
        })]
        private TimeSpan _statsResetInterval = TimeSpan.FromSeconds(10);
        
        [ConfigurationKey(new[] {"PerformanceCountersEnabled"}, AlternateKeys = new[]
        {
            "PerformanceCounter.Enabled"
        })]
        private bool _performanceCountersEnabled;

        [ConfigurationKey(new[] { "PerformanceCountersCategoryName" }, AlternateKeys = new[] { "PerformanceCounter.CategoryName" })]
        private string _performanceCountersCategoryName = DefaultPerformanceCountersCategoryName;

        /// <summary>
        /// Uses OptionalConfigurationKey rather than ConfigurationKey. Its default is read from
        /// LimitingTraceLogger.CacheExpirationTimeSpan when each instance is created.
        /// </summary>
        [OptionalConfigurationKey(new[] {"LimitingTraceLoggerCachingTimeMillis"}, AlternateKeys = new[]
        {
            "Transmission.LimitingTraceLoggerCachingTimeMillis"
        })]
        private TimeSpan _limitingTraceLoggerCachingTime = LimitingTraceLogger.CacheExpirationTimeSpan;

        [ConfigurationKey(new[] { "RecordsKeptInMemoryLimit" }, AlternateKeys = new[] { "Memory.RecordsKeptInMemoryLimit" })]
        private int _recordsKeptInMemoryLimit = 80000;

        [ConfigurationKey(new[] {"BatchesNumWaitingForSendingToKeepBatching"}, AlternateKeys = new[]
        {
            "DataPackage.BatchesNumWaitingForSendingToKeepBatching"
        })]
        private int _batchesNumWaitingForSendingToKeepBatching = 2;

        [ConfigurationKey(new[] {"MaxRecordNumToDequeueAtOneTimeByBatcher"}, AlternateKeys = new[]
        {
            "DataPackage.MaxRecordNumToDequeueAtOneTimeByBatcher"
        })]
        private int _maxRecordNumToDequeueAtOneTimeByBatcher = 200;

        [ConfigurationKey(new[] {"WaitUntilNoRecordsTimeoutMillis"}, AlternateKeys = new[]
        {
            "Transmission.WaitUntilNoRecordsTimeoutMillis"
        })]
        private TimeSpan _waitUntilNoRecordsTimeout = TimeSpan.FromMinutes(45);

        [ConfigurationKey(new[] {"WaitUntilNoRecordsCheckingIntervalMillis"}, AlternateKeys = new[]
        {
            "Transmission.WaitUntilNoRecordsCheckingIntervalMillis"
        })]
        private TimeSpan _waitUntilNoRecordsCheckingInterval = TimeSpan.FromMilliseconds(50);

        [ConfigurationKey(new[] { "PoolBuffers" }, AlternateKeys = new[] { "Memory.PoolBuffers" })]
        private bool _poolBuffers = true;

        [ConfigurationKey(new[] { "CompressPackage" }, AlternateKeys = new[] { "Transmission.CompressPackage" })]
        private bool _compressPackage = true;

        /// <summary>
        /// The empty default stays when tenantToken is null. A non-null argument must be non-empty
        /// and pass token validation.
        /// </summary>
        [ConfigurationKey(new[] { "TenantToken" }, AlternateKeys = new[] { "Authentication.TenantToken" })]
        private string _tenantToken = string.Empty;

        [ConfigurationKey(new[] { "AdditionalPerformanceCounters" }, AlternateKeys = new[]
        {
            "PerformanceCounter.AdditionalPerformanceCounters"
        })]
        private string _additionalPerformanceCounters = string.Empty;

        /// <summary>
        /// The 60 second default meets the 30 second minimum that the property setter requires of
        /// passed values.
        /// </summary>
        [ConfigurationKey(new[] { "DefaultPerformanceCounterCadence" }, AlternateKeys = new[]
        {
            "PerformanceCounter.DefaultPerformanceCounterCadence"
        })]
        private TimeSpan _defaultPerformanceCounterCadence = TimeSpan.FromSeconds(60);

        [ConfigurationKey(new[] { "MetricCadence" })]
        private TimeSpan _metricCadence = TimeSpan.FromMinutes(1); //fallback value

        /// <summary>
        /// Has no configuration attribute and no default; it is set only through the validating
        /// Identifiers property in the constructor.
        /// </summary>
        private Dictionary<string, string> _identifiers;

        [ConfigurationKey(new[] { "EnableBeacons" }, AlternateKeys = new[] { "Transmission.EnableAutomatedTelemetry" })]
        private bool _enableBeacons;

        /// <summary>
        /// Source, authentication, collectorUrl and identifiers are required and always go through
        /// their validating setters. Every other parameter is nullable, and null keeps the field
        /// default. For example, maxRetries: 7 sets MaxRetries to 7, while leaving
        /// parallelSenderTasksNum null keeps 2.
        /// </summary>
        public TelemetryManagerSettings(string source,
            AuthenticationSettings authentication,
            Uri collectorUrl,
            Dictionary<string, string> identifiers,
            int? maxRetries = null,
            TimeSpan? baseBackoffForSendingRetries = null,  
            TimeSpan? maxBackoffForSendingRetries = null,   
            int? parallelSenderTasksNum = null,
            long? collectorRequestSizeLimitBytes = null, 
            long? dataPackageSizeLimitBytes = null,
            int? maxRecordsInBatchNum = null,
            TimeSpan? maxBatchingWaitingThreshold = null,
            int? batchesNumWaitingForSendingToKeepBatching = null,
            TimeSpan? singleWaitingOnDequeueDurationWhenBatching = null,
            int? recordsKeptInMemoryLimit = null,
            TimeSpan? perfCounterQueuePollingInterval = null,
            TimeSpan? statsResetInterval = null,
            bool? performanceCountersEnabled = null,
            TimeSpan? limitingTraceLoggerCachingTime = null,
            string performanceCountersCategoryName = null,
            int? maxRecordNumToDequeueAtOneTimeByBatcher = null,
            TimeSpan? waitUntilNoRecordsTimeout = null,
            TimeSpan? waitUntilNoRecordsCheckingInterval = null,
            bool? poolBuffers = null,
            bool? compressPackage = null,
            string tenantToken = null,
            string additionalPerformanceCounters = null,
            TimeSpan? defaultPerformanceCounterCadence = null,
            bool? enableBeacons = null,
            TimeSpan? metricCadence = null)
        {
            // These four are assigned first and each is checked by its setter, so null or empty
            // required values fail before any optional value is applied.
            Source = source;
            AuthenticationSettings = authentication;
            CollectorUrl = collectorUrl;
            Identifiers = identifiers;
            if (maxRetries.HasValue)
            {
                MaxRetries = maxRetries.Value;
            }
            if (baseBackoffForSendingRetries.HasValue)
            {
                BaseBackoffForSendingRetries = baseBackoffForSendingRetries.Value;
            }
            if (maxBackoffForSendingRetries.HasValue)
            {
                MaxBackoffForSendingRetries = maxBackoffForSendingRetries.Value;
            }

            // Runs only after both backoffs are final, so an argument that sets only one of them
            // is judged against the other's default. For example, maxBackoffForSendingRetries of 2
            // s with the 3 s default base fails here.
            Preconditions.IsTrue(
                BaseBackoffForSendingRetries <= MaxBackoffForSendingRetries,
                "BaseBackoffForSendingRetries [{0}] larger than MaxBackoffForSendingRetries [{1}]",
                BaseBackoffForSendingRetries, MaxBackoffForSendingRetries);
            if (parallelSenderTasksNum.HasValue)
            {
                ParallelSenderTasksNum = parallelSenderTasksNum.Value;
            }
            if (collectorRequestSizeLimitBytes.HasValue)
            {
                CollectorRequestSizeLimitBytes = collectorRequestSizeLimitBytes.Value;
            }
            if (dataPackageSizeLimitBytes.HasValue)
            {
                DataPackageSizeLimitBytes = dataPackageSizeLimitBytes.Value;
            }
            // Compared only after both limits are settled, as for the backoffs. For example,
            // collectorRequestSizeLimitBytes of 1000000 with no package limit fails, because the
            // 2940928 default exceeds it.
            Preconditions.IsTrue(DataPackageSizeLimitBytes <= CollectorRequestSizeLimitBytes,
                "DataPackageSizeLimitBytes [{0}] larger than CollectorRequestSizeLimitBytes [{1}]",
                DataPackageSizeLimitBytes, CollectorRequestSizeLimitBytes);
            if (maxRecordsInBatchNum.HasValue)
            {
                MaxRecordsInBatchNum = maxRecordsInBatchNum.Value;
            }
            if (maxBatchingWaitingThreshold.HasValue)
            {
                MaxBatchingWaitingThreshold = maxBatchingWaitingThreshold.Value;
            }
            if (batchesNumWaitingForSendingToKeepBatching.HasValue)
            {
                BatchesNumWaitingForSendingToKeepBatching = batchesNumWaitingForSendingToKeepBatching.Value;
            }
            if (singleWaitingOnDequeueDurationWhenBatching.HasValue)
            {
                SingleWaitingOnDequeueDurationWhenBatching = singleWaitingOnDequeueDurationWhenBatching.Value;
            }
            if (recordsKeptInMemoryLimit.HasValue)
            {
                RecordsKeptInMemoryLimit = recordsKeptInMemoryLimit.Value;
            }
            if (perfCounterQueuePollingInterval.HasValue)
            {
                PerfCounterQueuePollingInterval = perfCounterQueuePollingInterval.Value;
            }
            if (statsResetInterval.HasValue)
            {
                StatsResetInterval = statsResetInterval.Value;
            }
            if (performanceCountersEnabled.HasValue)
            {
                PerformanceCountersEnabled = performanceCountersEnabled.Value;
            }
            if (limitingTraceLoggerCachingTime.HasValue)
            {
                LimitingTraceLoggerCachingTime = limitingTraceLoggerCachingTime.Value;
            }
            // Tests for null rather than HasValue because the parameter is a string. An empty
            // string still reaches the setter and fails its non-empty check.
            if (performanceCountersCategoryName != null)
            {
                PerformanceCountersCategoryName = performanceCountersCategoryName;
            }
            if (maxRecordNumToDequeueAtOneTimeByBatcher.HasValue)
            {
                MaxRecordNumToDequeueAtOneTimeByBatcher = maxRecordNumToDequeueAtOneTimeByBatcher.Value;
            }
            if (waitUntilNoRecordsTimeout.HasValue)
            {
                WaitUntilNoRecordsTimeout = waitUntilNoRecordsTimeout.Value;
            }
            if (waitUntilNoRecordsCheckingInterval.HasValue)
            {
                WaitUntilNoRecordsCheckingInterval = waitUntilNoRecordsCheckingInterval.Value;
            }
            if (poolBuffers.HasValue)
            {
                PoolBuffers = poolBuffers.Value;
            }
            if (compressPackage.HasValue)
            {
                CompressPackage = compressPackage.Value;
            }
            if (tenantToken != null)
            {
                Preconditions.IsNotNullOrEmpty(tenantToken, "tenantToken");
                // Stores the value returned by IsValidToken, after a separate non-empty check, and
                // assigns it through the TenantToken setter, which does no validation of its own.
                TenantToken = Preconditions.IsValidToken(tenantToken, "The tenant token ({0}) is invalid.", tenantToken);
            }
            if (additionalPerformanceCounters != null)
            {
                AdditionalPerformanceCounters = additionalPerformanceCounters;
            }

            // Comparing a nullable TimeSpan with null is the same as testing HasValue, as the
            // earlier branches do.
            if(defaultPerformanceCounterCadence != null)
            {
                DefaultPerformanceCounterCadence = defaultPerformanceCounterCadence.Value;
            }

            if (enableBeacons != null)
            {
                EnableBeacons = enableBeacons.Value;
            }

            if (metricCadence != null)
            {
                MetricCadence = metricCadence.Value;
            }
        }

        /// <summary>
        /// The only way to change a setting after construction. It writes the field directly
        /// instead of using the private setter, and because it is internal, only code in this
        /// assembly can turn counters off.
        /// </summary>
        internal void DisablePerformanceCounters()
        {
            _performanceCountersEnabled = false;
        }

        /// <summary>
        /// The dictionary must be non-null, contain at least one entry, and have no null or empty
        /// key or value. For example, {"role": ""} fails the third check.
        /// </summary>
        public Dictionary<string, string> Identifiers
        {
            get { return _identifiers; }
            private set
            {
                Preconditions.IsNotNull(value, "Identifiers must be set");
                Preconditions.IsTrue(value.Any(), "No Identifiers provided");
                Preconditions.IsTrue(value.All(entry => !string.IsNullOrEmpty(entry.Key) && !string.IsNullOrEmpty(entry.Value)),
                    "Some Identifiers are empty or nulls");
                _identifiers = value;
            }
        }

        public AuthenticationSettings AuthenticationSettings
        {
            get { return _authenticationSettings; }
            private set { _authenticationSettings = Preconditions.IsNotNull(value, "AuthenticationSettings"); }
        }

        public string Source
        {
            get { return _source; }
            private set
            {
                Preconditions.IsNotNullOrEmpty(value, "Source mustn't be null or empty");
                // Stores whatever IsValidSourceName returns, after a separate non-empty check.
                _source = Preconditions.IsValidSourceName(value,
                    "Source should only contain alphanumeric characters, space or underscore");
            }
        }

        public Uri CollectorUrl
        {
            get { return _collectorUrl; }
            private set { _collectorUrl = Preconditions.IsNotNull(value, "CollectorUrl mustn't be null"); }
        }

        public int MaxRetries
        {
            get { return _maxRetries; }
            // The range starts at 0, so MaxRetries may be zero.
            private set { _maxRetries = Preconditions.IsInRange(value, "MaxRetries", 0, int.MaxValue); }
        }

        public TimeSpan BaseBackoffForSendingRetries
        {
            get { return _baseBackoffForSendingRetries; }
            private set
            {
                // Convert.ToInt64 rounds TotalMilliseconds to the nearest whole number before the
                // 1 to 50000 check. So 0.4 ms rounds to 0 and fails, while 50000.4 ms rounds to
                // 50000 and passes.
                Preconditions.IsInRange(Convert.ToInt64(value.TotalMilliseconds), "BaseBackoffForSendingRetries", 1, 50000);
                _baseBackoffForSendingRetries = value;
            }
        }

        public TimeSpan MaxBackoffForSendingRetries
        {
            get { return _maxBackoffForSendingRetries; }
            // Only non-negativity is checked here; the bound relative to
            // BaseBackoffForSendingRetries is enforced by the constructor.
            private set { _maxBackoffForSendingRetries = Preconditions.IsNotNegative(value, "MaxBackoffForSendingRetries"); }
        }

        public TimeSpan PerfCounterQueuePollingInterval
        {
            get { return _perfCounterQueuePollingInterval; }
            private set
            {
                // Uses the same rounding as BaseBackoffForSendingRetries: the interval must round
                // to between 10 and 1000 ms, so 9.6 ms passes as 10.
                Preconditions.IsInRange(Convert.ToInt64(value.TotalMilliseconds), "QueuePollingInterval", 10, 1000);
                _perfCounterQueuePollingInterval = Preconditions.IsNotNegative(value, "QueuePollingInterval");
            }
        }

        public TimeSpan StatsResetInterval
        {
            get { return _statsResetInterval; }
            private set { _statsResetInterval = Preconditions.IsNotNegative(value, "StatsResetInterval"); }
        }

        public int ParallelSenderTasksNum
        {
            get { return _parallelSenderTasksNum; }
            // The allowed range is 1 to 10 inclusive, so 0 or 11 fails.
            private set { _parallelSenderTasksNum = Preconditions.IsInRange(value, "ParallelSenderTasksNum", 1, 10); }
        }

        public long CollectorRequestSizeLimitBytes
        {
            get { return _collectorRequestSizeLimitBytes; }
            // Must be at least 1 byte. Its relation to DataPackageSizeLimitBytes is checked in the
            // constructor, not here.
            private set { _collectorRequestSizeLimitBytes = Preconditions.IsInRange(value, "CollectorRequestSizeLimitBytes", 1, long.MaxValue); }
        }

        public long DataPackageSizeLimitBytes
        {
            get { return _dataPackageSizeLimitBytes; }
            private set { _dataPackageSizeLimitBytes = Preconditions.IsInRange(value, "DataPackageSizeLimitBytes", 1, long.MaxValue); }
        }

        public int MaxRecordsInBatchNum
        {
            get { return _maxRecordsInBatchNum; }
            private set { _maxRecordsInBatchNum = Preconditions.IsInRange(value, "MaxRecordsInBatchNum", 1, int.MaxValue); }
        }

        public TimeSpan MaxBatchingWaitingThreshold
        {
            get { return _maxBatchingWaitingThreshold; }
            private set { _maxBatchingWaitingThreshold = Preconditions.IsNotNegative(value, "MaxBatchingWaitingThreshold"); }
        }

        public int BatchesNumWaitingForSendingToKeepBatching
        {
            get { return _batchesNumWaitingForSendingToKeepBatching; }
            // Zero is accepted, as for MaxRetries, while the other count settings require at least
            // 1.
            private set { _batchesNumWaitingForSendingToKeepBatching = Preconditions.IsInRange(value, "BatchesNumWaitingForSendingToKeepBatching", 0, int.MaxValue); }

        }

        public TimeSpan SingleWaitingOnDequeueDurationWhenBatching
        {
            get { return _singleWaitingOnDequeueDurationWhenBatching; }
            private set { _singleWaitingOnDequeueDurationWhenBatching = Preconditions.IsNotNegative(value, "SingleWaitingOnDequeueDurationWhenBatching"); }
        }

        public int RecordsKeptInMemoryLimit
        {
            get { return _recordsKeptInMemoryLimit; }
            private set { _recordsKeptInMemoryLimit = Preconditions.IsInRange(value, "RecordsKeptInMemoryLimit", 1, int.MaxValue); }
        }
        
        /// <summary>
        /// Defaults to false because its field has no initializer. DisablePerformanceCounters can
        /// clear it again later.
        /// </summary>
        public bool PerformanceCountersEnabled
        {
            get { return _performanceCountersEnabled; }
            private set { _performanceCountersEnabled = value; }
        }

        public TimeSpan LimitingTraceLoggerCachingTime
        {
            get { return _limitingTraceLoggerCachingTime; }
            private set 
            { 
                _limitingTraceLoggerCachingTime = Preconditions.IsNotNegative(value, "LimitingTraceLoggerCachingTime");
                // Also writes the value to LimitingTraceLogger.CacheExpirationTimeSpan, a member
                // reached through the type itself. Constructing settings with this argument
                // therefore changes that value for every user of LimitingTraceLogger, and the last
                // such construction wins.
                LimitingTraceLogger.CacheExpirationTimeSpan = _limitingTraceLoggerCachingTime;
            }
        }

        public string PerformanceCountersCategoryName
        {
            get { return _performanceCountersCategoryName; }
            // An empty name is rejected only when one is passed in; otherwise the default from
            // DefaultPerformanceCountersCategoryName is kept.
            private set { _performanceCountersCategoryName = Preconditions.IsNotNullOrEmpty(value, "PerformanceCountersCategoryName"); }
        }
        
        public int MaxRecordNumToDequeueAtOneTimeByBatcher
        {
            get { return _maxRecordNumToDequeueAtOneTimeByBatcher; }
            private set { _maxRecordNumToDequeueAtOneTimeByBatcher = Preconditions.IsInRange(value, "MaxRecordNumToDequeueAtOneTimeByBatcher", 1, int.MaxValue); }
        }

        public TimeSpan WaitUntilNoRecordsTimeout
        {
            get { return _waitUntilNoRecordsTimeout; }
            private set { _waitUntilNoRecordsTimeout = Preconditions.IsNotNegative(value, "WaitUntilNoRecordsTimeout"); }
        }

        public TimeSpan WaitUntilNoRecordsCheckingInterval
        {
            get { return _waitUntilNoRecordsCheckingInterval; }
            private set { _waitUntilNoRecordsCheckingInterval = Preconditions.IsNotNegative(value, "WaitUntilNoRecordsCheckingInterval"); }
        }

        public bool PoolBuffers
        {
            get { return _poolBuffers; }
            private set { _poolBuffers = value; }
        }

        public bool CompressPackage
        {
            get { return _compressPackage; }
            private set { _compressPackage = value; }
        }

        public string TenantToken
        {
            get { return _tenantToken; }
            private set { _tenantToken = value; }
        }

        public string AdditionalPerformanceCounters
        {
            get { return _additionalPerformanceCounters; }
            // Only null is rejected, so an empty string, which is also the default, is accepted.
            private set { _additionalPerformanceCounters = Preconditions.IsNotNull(value, "AdditionalPerformanceCounters has somehow become null!"); }
        }

        public TimeSpan DefaultPerformanceCounterCadence
        {
            get { return _defaultPerformanceCounterCadence; }
            private set
            {
                // The lower bound is 30 seconds and there is no upper bound, so 29 s fails and the
                // 60 s default passes.
                Preconditions.IsTrue(value >= TimeSpan.FromSeconds(30), "DefaultPerformanceCounterCadence cadence must be at least 30 seconds.");
                _defaultPerformanceCounterCadence = value;
            }
        }

        public bool EnableBeacons
        {
            get { return _enableBeacons; }
            private set
            {
                _enableBeacons = value;
            }
        }

        public TimeSpan MetricCadence
        {
            get { return _metricCadence; }
            // Has no validation, so a zero or negative cadence passes through unchanged.
            private set { _metricCadence = value;}
        }
    }

    /// <summary>
    /// Holds the client id and key, and both must be non-empty. ClientKey is internal, so only the
    /// id is readable outside the assembly.
    /// </summary>
    public class AuthenticationSettings
    {
        public AuthenticationSettings(string clientId, string clientKey)
        {
            ClientId = Preconditions.IsNotNullOrEmpty(clientId, "ClientId mustn't be null or empty");
            ClientKey =  Preconditions.IsNotNullOrEmpty(clientKey, "ClientKey mustn't be null or empty");
            // This really converts the string, don't simplify/inline to a simple byte length check
            System.Text.Encoding.ASCII.GetBytes(ClientKey);
        }

        public string ClientId { get; private set; }
        internal string ClientKey { get; private set; }
    }
}
