using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Applications.Telemetry.Diagnostics;
using Microsoft.Applications.Telemetry.External;
using Microsoft.Applications.Telemetry.Settings;

namespace Microsoft.Applications.Telemetry
{
    /// <summary>
    /// Holds the tenant token and client credentials. TenantToken is stored lower-cased, and
    /// setting it to null throws from ToLower.
    /// </summary>
    public class AuthenticationConfiguration
    {
        /// <summary>
        /// The tenant token. A typical tenant token looks like "00000000000000000000000000000000-00000000-0000-0000-0000-000000000000-0000"
        /// </summary>
        internal string TenantToken { get { return _tenantToken; } set { _tenantToken = value.ToLower(); } }
        /// <summary>
        /// Null is rejected on assignment. MapAuthConfig later copies ClientId and ClientKey from
        /// this object.
        /// </summary>
        internal AuthenticationSettings AuthenticationSettings { get { return _authenticationSettings; } set { _authenticationSettings = Preconditions.IsNotNull(value, nameof(AuthenticationSettings)); } }

        private AuthenticationSettings _authenticationSettings;
        /// <summary>
        /// An empty default keeps the token non-null for String.Copy in MapAuthConfig when it is
        /// never set.
        /// </summary>
        private string _tenantToken = string.Empty;
    }

    /// <summary>
    /// Batching limits copied into the settings builder by MapDataPackageConfigs. Each setter
    /// range-checks its value, and unset values keep the defaults below.
    /// </summary>
    public class DataPackageConfiguration
    {
        /// <summary>
        /// How many Records we will dequeue at one time in MemoryBasedBatcher.
        /// 
        /// 0 &lt; MaxRecordNumToDequeueAtOneTimeByBatcher.
        /// </summary>
        public int MaxRecordNumToDequeueAtOneTimeByBatcher
        {
            get
            {
                return _maxRecordNumToDequeueAtOneTimeByBatcher;
            }
            set
            {
                // Accepts 1 to Int32.MaxValue, so zero and negative values are rejected.
                _maxRecordNumToDequeueAtOneTimeByBatcher = Preconditions.IsInRange(value, nameof(MaxRecordNumToDequeueAtOneTimeByBatcher), 1, Int32.MaxValue);
            }
        }

        /// <summary>
        /// The max number of records allowed in a batch. Larger batch will be broken into smaller pieces.
        /// </summary>
        /// <value>
        /// 0 &lt; value
        /// </value>
        public int MaxRecordsInBatch
        {
            get
            {
                return _maxRecordsInBatchNum;
            }
            set
            {
                _maxRecordsInBatchNum = Preconditions.IsInRange(value, "MaxRecordsInBatchNum", 1, Int32.MaxValue);
            }
        }

        /// <summary>
        /// The max time to wait while collecting records into a batch.
        /// </summary>
        /// <value>
        /// 0 ms &lt;= value
        /// </value>
        public TimeSpan MaxBatchingWaitingThreshold
        {
            get
            {
                return _maxBatchingWaitingThreshold;
            }
            set
            {
                _maxBatchingWaitingThreshold = Preconditions.IsNotNegative(value, nameof(MaxBatchingWaitingThreshold));
            }
        }

        /// <summary>
        /// How many batches which are waiting for sending are allowed before the producing thread should keep waiting.
        /// </summary>
        /// <value>
        /// The amount of batches to be waiting for being sent.
        /// </value>
        public int BatchesNumWaitingForSendingToKeepBatching
        {
            get
            {
                return _batchesNumWaitingForSendingToKeepBatching;
            }
            set
            {
                // Zero is allowed here, unlike the batch size limits, which start at 1.
                _batchesNumWaitingForSendingToKeepBatching = Preconditions.IsInRange(value, nameof(BatchesNumWaitingForSendingToKeepBatching), 0, Int32.MaxValue);
            }
        }

        /// <summary>
        /// The collector request size limit bytes.
        /// </summary>
        /// <value>
        /// 0 &lt; value
        /// </value>
        internal long CollectorRequestSizeLimitBytes
        {
            get
            {
                return _collectorRequestSizeLimitBytes;
            }
            set
            {
                // Internal, so callers outside the assembly can only use the default.
                _collectorRequestSizeLimitBytes = Preconditions.IsInRange(value, nameof(CollectorRequestSizeLimitBytes), 1, Int64.MaxValue);
            }
        }

        /// <summary>
        /// The single waiting on dequeue duration when batching.
        /// </summary>
        /// <value>
        /// 0 ms &lt;= value
        /// </value>
        internal TimeSpan SingleWaitingOnDequeueDurationWhenBatching
        {
            get
            {
                return _singleWaitingOnDequeueDurationWhenBatching;
            }
            set
            {
                _singleWaitingOnDequeueDurationWhenBatching = Preconditions.IsNotNegative(value, nameof(SingleWaitingOnDequeueDurationWhenBatching));
            }
        }

        private int _maxRecordsInBatchNum = 10000;
        private TimeSpan _maxBatchingWaitingThreshold = TimeSpan.FromSeconds(15.0);
        private int _batchesNumWaitingForSendingToKeepBatching = 2;
        private int _maxRecordNumToDequeueAtOneTimeByBatcher = 200;
        /// <summary>
        /// 3 * 1024 * 1024 = 3,145,728 bytes.
        /// </summary>
        private long _collectorRequestSizeLimitBytes = 3 * 1024 * 1024; // 3 MB
        private TimeSpan _singleWaitingOnDequeueDurationWhenBatching = TimeSpan.FromMilliseconds(50);
    }

    /// <summary>
    /// Configuration of the Logger
    /// </summary>
    public class LogConfiguration
    {
        private Dictionary<string, string> _identifiers;

        /// <summary>
        /// The Source of the client.
        /// </summary>
        /// <value>
        /// Mustn't be null or empty. It should only contain alphanumeric characters, space or underscore, i.e. \w.
        /// </value>
        public string Source
        {
            get
            {
                return _source;
            }
            set
            {
                // Null and empty are checked before the character rule. The value returned by
                // IsValidSourceName is what gets stored.
                Preconditions.IsNotNullOrEmpty(value, "Source mustn't be null or empty");
                _source = Preconditions.IsValidSourceName(value, "Source should only contain alphanumeric characters, space or underscore");
            }
        }        

        /// <summary> 
        /// The cadence to report data points for logged Metrics
        /// </summary>
        /// <value>
        /// Defaulted to 1 minute
        /// </value>
        public TimeSpan MetricCadence
        {
            get
            {
                return _metricCadence;
            }
            set
            {
                // The bound is strict: exactly 30 seconds is rejected and 31 seconds is accepted.
                Preconditions.IsTrue(value.TotalSeconds > 30, "MetricCadence needs to be greater than 30 seconds.");
                _metricCadence = value;
            }

        }

        /// <summary>
        /// The Uri of the target collector to which all data will be finally sent to.        
        /// </summary>
        /// <value>
        /// Shouldn't be <c>null</c>.
        /// </value>
        public Uri EventCollectorUri
        {
            get
            {
                return _collectorUrl;
            }
            set
            {
                // Null is rejected, and the default is the production collector URL, so this
                // property is never null.
                _collectorUrl = Preconditions.IsNotNull(value, "CollectorUrl mustn't be null");
            }
        }        
        
        /// <summary>
        /// Retry Policy configuration object specifying the parameters to be used when retrying calls
        /// to telemetry backend.
        /// </summary>        
        public RetryConfiguration RetryPolicy { get; set; }

        /// <summary>
        /// Performance counter configuration object to be specified when configuring the manager.
        /// </summary>
        public PerformanceCounterConfiguration PerformanceCounter { get; set; }

        /// <summary>
        /// Configuration parameters defining Transmission policies
        /// </summary>
        public TransmissionConfiguration Transmission { get; set; }

        /// <summary>
        /// Configuration parameters defining memory management policies
        /// </summary>
        public MemoryConfiguration Memory { get; set; }
        /// <summary>
        /// Configuration parameters defining authentication policies
        /// </summary>
        public AuthenticationConfiguration Authentication { get; set; }

        /// <summary>
        /// Configuration parameters defining data package policies
        /// </summary>
        public DataPackageConfiguration DataPackage { get; set; }

        /// <summary>
        /// The value must be non-null and non-empty, with no null or empty key or value. The
        /// dictionary is stored by reference and stays null until set, in which case
        /// MapBasicConfigs skips it.
        /// </summary>
        public Dictionary<string,string> Identifiers {
            get
            {
                return _identifiers;
            }
            set
            {
                Preconditions.IsNotNull(value, "Identifiers must be set");
                Preconditions.IsTrue(value.Any(), "No Identifiers provided");
                Preconditions.IsTrue(value.All(entry => !string.IsNullOrEmpty(entry.Key) && !string.IsNullOrEmpty(entry.Value)), "Some Identifiers are empty or nulls");
                _identifiers = value;
            }
        }

        /// <summary>
        /// Default Url to which telemetry is sent for Production scenario. 
        /// (since property initializer are not supported in .net 4.5)
        /// </summary>
        internal static Uri DefaultCollectorUrlInProduction = new Uri("https://collector.example/Collector/3.0/");

        /// <summary>
        /// Default Url to which telemetry is sent for integration scenario. 
        /// Currently, none of our real integration test environment is hooked to receive beacons.
        /// </summary>
        internal static Uri DefaultCollectorUrlInIntegration = new Uri("https://collector-int.example/Collector/3.0/");


        /// <summary>
        /// Authentication is dereferenced here before any null check, so it must be set, along with
        /// its AuthenticationSettings, before calling this.
        /// </summary>
        internal TelemetryManagerSettingsBuilder GetTMBuilderFromConfig()
        {
            TelemetryManagerSettingsBuilder telemetryManagerSettingsBuilder = new TelemetryManagerSettingsBuilder(
                Source,
                Authentication.TenantToken,
                Authentication.AuthenticationSettings
                );

            // Basic settings are mapped first and each section follows. A null section leaves the
            // builder's own values unchanged. MapAuthConfig runs last and replaces the token and
            // settings passed to the constructor with copies.
            MapBasicConfigs(telemetryManagerSettingsBuilder, this);
            MapRetryPolicies(telemetryManagerSettingsBuilder, RetryPolicy);
            MapDataPackageConfigs(telemetryManagerSettingsBuilder, DataPackage);
            MapPerformanceCounterConfig(telemetryManagerSettingsBuilder, PerformanceCounter);
            MapTransmissionConfig(telemetryManagerSettingsBuilder, Transmission);
            MapMemoryConfig(telemetryManagerSettingsBuilder, Memory);
            MapAuthConfig(telemetryManagerSettingsBuilder, Authentication);
            return telemetryManagerSettingsBuilder;
        }

        private static void MapMemoryConfig(TelemetryManagerSettingsBuilder builder, MemoryConfiguration configuration)
        {
            if (configuration != null)
            {
                // Values from the memory section are copied as they are. Their ranges were already
                // checked by the MemoryConfiguration setters.
                builder.DataPackageSizeLimitBytes = configuration.DataPackageSizeLimitBytes;
                builder.RecordsKeptInMemoryLimit = configuration.RecordsKeptInMemoryLimit;
                builder.PoolBuffers = configuration.PoolBuffers;
            }
        }

        private static void MapAuthConfig(TelemetryManagerSettingsBuilder builder, AuthenticationConfiguration configuration)
        {
            if (configuration != null)
            {
                // String.Copy gives the builder its own string instances rather than the ones held
                // by this configuration.
                builder.TenantToken = String.Copy(configuration.TenantToken);
                // ClientId and ClientKey must be non-null here, since String.Copy throws on null.
                builder.AuthenticationSettings = new AuthenticationSettings(String.Copy(configuration.AuthenticationSettings.ClientId),
                                                                            String.Copy(configuration.AuthenticationSettings.ClientKey));
            }
        }

        private static void MapTransmissionConfig(TelemetryManagerSettingsBuilder builder, TransmissionConfiguration configuration)
        {
            if (configuration != null)
            {
                builder.EnableBeacons = configuration.EnableAutomatedTelemetry;
                builder.ParallelSenderTasksNum = configuration.ParallelSenderTasksNum;
                builder.LimitingTraceLoggerCachingTime = configuration.LimitingTraceLoggerCachingTime;
                builder.WaitUntilNoRecordsCheckingInterval = configuration.WaitUntilNoRecordsCheckingInterval;
                builder.WaitUntilNoRecordsTimeout = configuration.WaitUntilNoRecordsTimeout;
                builder.CompressPackage = configuration.CompressPackage;
            }
        }

        private static void MapPerformanceCounterConfig(TelemetryManagerSettingsBuilder builder, PerformanceCounterConfiguration configuration)
        {
            if (configuration != null)
            {
                builder.PerfCounterQueuePollingInterval = configuration.QueuePollingInterval;
                builder.StatsResetInterval = configuration.StatsResetInterval;
                builder.PerformanceCountersEnabled = configuration.Enabled;
                // The setters and defaults keep CategoryName and AdditionalPerformanceCounters
                // non-null, which string.Copy requires.
                builder.PerformanceCountersCategoryName = string.Copy(configuration.CategoryName);
                builder.AdditionalPerformanceCounters = string.Copy(configuration.AdditionalPerformanceCounters);
                builder.DefaultPerformanceCounterCadence = configuration.DefaultPerformanceCounterCadence;
            }
        }

        private static void MapBasicConfigs(TelemetryManagerSettingsBuilder builder, LogConfiguration configuration)
        {
            if (configuration.EventCollectorUri != null)
            {
                builder.CollectorUrl = new Uri(string.Copy(configuration.EventCollectorUri.ToString()));
            }

            if (configuration.Source != null)
            {
                builder.Source = string.Copy(configuration.Source);
            }

            builder.MetricCadence = TimeSpan.FromTicks(configuration.MetricCadence.Ticks);

            if(configuration.Identifiers != null) 
            {
                // Identifiers are added to whatever dictionary the builder already holds.
                // Dictionary.Add throws if a key is already present there.
                if(builder.Identifiers == null)
                {
                    builder.Identifiers = new Dictionary<string, string>();
                }
                foreach(KeyValuePair<string,string> identifier in configuration.Identifiers)
                {
                    builder.Identifiers.Add(string.Copy(identifier.Key),string.Copy(identifier.Value));
                }
            }
        }

        private static void MapRetryPolicies(TelemetryManagerSettingsBuilder builder, RetryConfiguration configuration)
        {
            if (configuration != null)
            {
                builder.MaxRetries = configuration.MaxRetries;
                builder.MaxBackoffForSendingRetries = configuration.MaxBackoffForSendingRetries;
                builder.BaseBackoffForSendingRetries = configuration.BaseBackoffForSendingRetries;
            }
        }

        private static void MapDataPackageConfigs(TelemetryManagerSettingsBuilder builder, DataPackageConfiguration configuration)
        {
            if (configuration != null)
            {
                builder.CollectorRequestSizeLimitBytes = configuration.CollectorRequestSizeLimitBytes;
                builder.MaxRecordsInBatchNum = configuration.MaxRecordsInBatch;
                builder.MaxBatchingWaitingThreshold = configuration.MaxBatchingWaitingThreshold;
                builder.BatchesNumWaitingForSendingToKeepBatching = configuration.BatchesNumWaitingForSendingToKeepBatching;
                builder.MaxRecordNumToDequeueAtOneTimeByBatcher = configuration.MaxRecordNumToDequeueAtOneTimeByBatcher;
                builder.SingleWaitingOnDequeueDurationWhenBatching = configuration.SingleWaitingOnDequeueDurationWhenBatching;
            }
        }
        private Uri _collectorUrl = DefaultCollectorUrlInProduction;
        /// <summary>
        /// This default is used when Source is never assigned. The setter's validation does not run
        /// on it.
        /// </summary>
        private string _source = "Ast_Default_Source";
        private TimeSpan _metricCadence = TimeSpan.FromMinutes(1);
    }

    /// <remarks>
    /// Configuration object to manage memory, for example the size of the cache where events are stored.
    /// </remarks>
    public class MemoryConfiguration
    {
        /// <summary>
        /// The Data Package Size Limit in bytes.
        /// </summary>
        public long DataPackageSizeLimitBytes
        {
            get
            {
                return _dataPackageSizeLimitBytes;
            }
            set
            {
                // Accepts 1 to Int64.MaxValue bytes.
                _dataPackageSizeLimitBytes = Preconditions.IsInRange(value, nameof(DataPackageSizeLimitBytes), 1, Int64.MaxValue);
            }
        }

        /// <summary>
        /// Whether the logger will pool StringBuilder objects to avoid contention with the GC for collecting memory
        /// that is not in use anymore.
        /// </summary>
        /// <value>
        /// The default value for this property is <c>true</c>, so every instance we create is pooled.
        /// </value>
        public bool PoolBuffers
        {
            get
            {
                return _poolBuffers;
            }
            set
            {
                _poolBuffers = value;
            }
        }

        /// <summary>
        /// The threshold on records kept in memory.
        /// </summary>
        /// <value>
        /// Defaulted to 80,000 records.
        /// </value>
        public int RecordsKeptInMemoryLimit
        {
            get
            {
                return _recordsKeptInMemoryLimit;
            }
            set
            {
                _recordsKeptInMemoryLimit = Preconditions.IsInRange(value, nameof(RecordsKeptInMemoryLimit), 1, Int32.MaxValue);
            }
        }
        /// <summary>
        /// 200 * 1024 = 204,800 bytes.
        /// </summary>
        private const long DefaultDataPackageSizeSafetyMarginBytes = 200 * 1024; // By default 200K.


        /// <summary>
        ///  Flat file metric logging: Data Package Size Limit in bytes
        /// </summary>
        private long _dataPackageSizeLimitBytes = 2940928;

        // Max number of records to keep in memory.
        private int _recordsKeptInMemoryLimit = 80000; // default limit.
        /// <summary>
        /// Buffer pooling is on unless turned off explicitly.
        /// </summary>
        private bool _poolBuffers = true;
    }

    /// <summary>
    /// Configuration object to manage Performance Counter collection
    /// </summary>
    public class PerformanceCounterConfiguration
    {
        /// <summary>
        /// Additional performance counters to collect.
        /// </summary>
        public string AdditionalPerformanceCounters
        {
            get
            {
                return _additionalPerformanceCounters;
            }
            set
            {
                // Assigning null keeps the current value instead of failing, because of the
                // fallback to the existing field.
                _additionalPerformanceCounters = Preconditions.IsNotNull(value ?? _additionalPerformanceCounters, "AriaAdditionalPerformanceCounters has somehow become null!");
            }
        }

        public TimeSpan DefaultPerformanceCounterCadence
        {
            get
            {
                return _defaultPerformanceCounterCadence;
            }
            set
            {
                // The 30-second bound is inclusive here. MetricCadence instead must be greater
                // than 30 seconds.
                Preconditions.IsTrue(value >= TimeSpan.FromSeconds(30), "DefaultPerformanceCounterCadence cadence must be at least 30 seconds.");
                _defaultPerformanceCounterCadence = value;
            }
        }

        public TimeSpan QueuePollingInterval
        {
            get
            {
                return _perfCounterQueuePollingInterval;
            }
            set
            {
                // The 10 to 1000 ms range is checked on the milliseconds rounded to the nearest
                // integer, with ties going to even. For example, 9.4 ms rounds to 9 and is
                // rejected, while 9.6 ms rounds to 10 and is accepted.
                Preconditions.IsInRange(Convert.ToInt64(value.TotalMilliseconds), nameof(QueuePollingInterval), 10, 1000);
                _perfCounterQueuePollingInterval = Preconditions.IsNotNegative(value, nameof(QueuePollingInterval));
            }
        }

        /// <summary>
        /// Indicates whether performance counters are enabled.
        /// </summary>
        /// <value>
        /// Boolean value indicating if performance counters are enabled.
        /// </value>
        public bool Enabled
        {
            get
            {
                return _performanceCountersEnabled;
            }
            set
            {
                _performanceCountersEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the performance counters category name.
        /// </summary>
        /// <value>
        /// Must be neither <c>null</c> nor empty.
        /// </value>
        public string CategoryName
        {
            get
            {
                return _performanceCountersCategoryName;
            }
            set
            {
                _performanceCountersCategoryName = Preconditions.IsNotNullOrEmpty(value, "PerformanceCountersCategoryName");
            }
        }

        public TimeSpan StatsResetInterval
        {
            get
            {
                return _statsResetInterval;
            }
            set
            {
                _statsResetInterval = Preconditions.IsNotNegative(value, nameof(StatsResetInterval));
            }
        }

        /// <summary>
        /// Has the same effect as setting Enabled to false, but is reachable only inside the
        /// assembly.
        /// </summary>
        internal void DisablePerformanceCounters()
        {
            _performanceCountersEnabled = false;
        }

        private TimeSpan _perfCounterQueuePollingInterval = TimeSpan.FromMilliseconds(100.0);
        private string _performanceCountersCategoryName = "TelemetryManager";
        /// <summary>
        /// Performance counters are off unless Enabled is set to true.
        /// </summary>
        private bool _performanceCountersEnabled = false;
        private string _additionalPerformanceCounters = string.Empty;
        private TimeSpan _defaultPerformanceCounterCadence = TimeSpan.FromSeconds(60);
        private TimeSpan _statsResetInterval = TimeSpan.FromSeconds(10);
    }

    /// <summary>
    /// Define the retry policy which are specified when retrying failed telemetry transmissions.
    /// </summary>
    public class RetryConfiguration
    {
        /// <summary>
        /// The number of retries to send data to the network.
        /// </summary>
        /// <value>
        /// Default is 4.
        /// </value>
        public int MaxRetries
        {
            get
            {
                return _maxRetries;
            }
            set
            {
                // Zero is allowed, meaning no retries.
                _maxRetries = Preconditions.IsInRange(value, nameof(MaxRetries), 0, Int32.MaxValue);
            }
        }

        /// <summary>
        /// The initial backoff for sending retries.
        /// </summary>
        /// <value>
        /// The initial backoff for sending retries.
        /// </value>
        public TimeSpan BaseBackoffForSendingRetries
        {
            get
            {
                return _baseBackoffForSendingRetries;
            }
            set
            {
                // The bound is checked on rounded milliseconds from 1 to 50,000. For example, 0.4
                // ms rounds to 0 and is rejected, and 50,000.6 ms rounds to 50,001 and is
                // rejected. The original TimeSpan is what gets stored.
                Preconditions.IsInRange(Convert.ToInt64(value.TotalMilliseconds), nameof(BaseBackoffForSendingRetries), 1, 50000);
                _baseBackoffForSendingRetries = value;
            }
        }

        /// <summary>
        /// The maximum backoff for sending retries.
        /// </summary>
        /// <value>
        /// The maximum backoff for sending retries.
        /// </value>
        public TimeSpan MaxBackoffForSendingRetries
        {
            get
            {
                return _maxBackoffForSendingRetries;
            }
            set
            {
                _maxBackoffForSendingRetries = Preconditions.IsNotNegative(value, nameof(MaxBackoffForSendingRetries));
            }
        }

        private int _maxRetries = 4;
        private TimeSpan _baseBackoffForSendingRetries = TimeSpan.FromSeconds(3.0);
        private TimeSpan _maxBackoffForSendingRetries = TimeSpan.FromSeconds(120.0);
    }

    /// <summary>
    /// Configuration parameters defining Transmission policies
    /// </summary>
    public class TransmissionConfiguration
    {
        /// <summary>
        /// Enable/disable automated telemetry.
        /// </summary>
        public bool EnableAutomatedTelemetry
        {
            get
            {
                return _ariaEnableBeacons;
            }
            set
            {
                _ariaEnableBeacons = value;
            }
        }

        /// <summary>
        /// Time to cache records dropped to avoid frequent large clock skews.
        /// </summary>
        /// <value>
        /// 0 min &lt;= value
        /// </value>
        public TimeSpan LimitingTraceLoggerCachingTime
        {
            get
            {
                return _limitingTraceLoggerCachingTime;
            }
            set
            {
                _limitingTraceLoggerCachingTime = Preconditions.IsNotNegative(value, nameof(LimitingTraceLoggerCachingTime));
                // The change reaches the static LimitingTraceLogger setting immediately, for the
                // whole process, without waiting for GetTMBuilderFromConfig.
                LimitingTraceLogger.CacheExpirationTimeSpan = _limitingTraceLoggerCachingTime; // This value is managed statically in LimitingTraceLogger.
            }
        }

        /// <summary>
        /// Gets or sets the number of simultaneous transmit tasks.
        /// </summary>
        /// <value>
        /// The degree of parallelism to be used when sending telemetry. If greater than one, telemetry may be sent out-of-order.
        /// </value>
        public int ParallelSenderTasksNum
        {
            get
            {
                return _parallelSenderTasksNum;
            }
            set
            {
                // Accepts 1 to 10 parallel senders.
                _parallelSenderTasksNum = Preconditions.IsInRange(value, nameof(ParallelSenderTasksNum), 1, 10);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the data packages sent are compressed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [compress package]; otherwise, <c>false</c>.
        /// </value>
        public bool CompressPackage
        {
            get
            {
                return _compress;
            }
            set
            {
                _compress = value;
            }
        }

        /// <summary>
        /// The maximum number of time to wait until no records is in memory or on disk, during
        /// LogManager.UploadNow() operation.
        /// </summary>
        /// <value>
        /// 0 ms &lt;= value
        /// </value>
        public TimeSpan WaitUntilNoRecordsTimeout
        {
            get
            {
                return _waitUntilNoRecordsTimeout;
            }
            set
            {
                _waitUntilNoRecordsTimeout = Preconditions.IsNotNegative(value, nameof(WaitUntilNoRecordsTimeout));
            }
        }

        /// <summary>
        /// The period we are checking for the count of records to be null during LogManager.UploadNow() operation.
        /// </summary>
        /// <value>
        /// 0 ms &lt;= value
        /// </value>
        public TimeSpan WaitUntilNoRecordsCheckingInterval
        {
            get
            {
                return _waitUntilNoRecordsCheckingInterval;
            }
            set
            {
                _waitUntilNoRecordsCheckingInterval = Preconditions.IsNotNegative(value, nameof(WaitUntilNoRecordsCheckingInterval));
            }
        }

        private int _parallelSenderTasksNum = 2;
        private bool _compress = true;
        /// <summary>
        /// UploadNow may wait up to 45 minutes by default.
        /// </summary>
        private TimeSpan _waitUntilNoRecordsTimeout = TimeSpan.FromMinutes(45);
        private TimeSpan _waitUntilNoRecordsCheckingInterval = TimeSpan.FromMilliseconds(50);
        private bool _ariaEnableBeacons = false;
        /// <summary>
        /// Read from the static LimitingTraceLogger setting at construction, so a new instance
        /// starts with the last value set by any instance.
        /// </summary>
        private TimeSpan _limitingTraceLoggerCachingTime = LimitingTraceLogger.CacheExpirationTimeSpan;
    }
}
