/*
 * Keeps one process-wide set of loggers, keyed by tenant token and source, that all write to one
 * shared record sink and share the current settings. Initialize stores the settings under the
 * write side of SettingsLock and pushes them into every logger already created. GetLogger holds
 * the read side while it creates loggers, so a new logger either gets the new settings or is
 * already in the dictionary when Initialize walks it. FlushAndTearDown stops the metrics
 * aggregator and switches off logging for every logger, including ones created later.
 * BackToUninitialized replaces all static state with fresh instances so the cycle can start again.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Applications.Telemetry.Aria;
using Microsoft.Applications.Telemetry.External;
using Microsoft.Applications.Telemetry.Metrics;
using Microsoft.Applications.Telemetry.Metrics.Core;
using Microsoft.Applications.Telemetry.Settings;

namespace Microsoft.Applications.Telemetry
{
    internal static class InternalLogManager
    {
        /// <summary>
        /// Readers are GetLogger calls and the writer is Initialize. The lock is swapped for a new
        /// one in BackToUninitialized.
        /// </summary>
        private static ReaderWriterLockSlim SettingsLock = new ReaderWriterLockSlim();
        /// <summary>
        /// The key is the lowercased token joined to the source argument as passed in. For example,
        /// token "ABC" with a null source gives key "abc", and a null token with a null source
        /// gives "", the default logger's slot.
        /// </summary>
        private static ConcurrentDictionary<string, ILogger> _loggerDictionary = new ConcurrentDictionary<string, ILogger>();

        /// <summary>
        /// Replaced with an empty dictionary by BackToUninitialized; not otherwise touched in this
        /// class.
        /// </summary>
        internal static ConcurrentDictionary<string, string> TenantTokenInitId = new ConcurrentDictionary<string, string>();

        internal static ConcurrentDictionary<string, ulong> TenantTokenSequence = new ConcurrentDictionary<string, ulong>();

        private static MetricsAggregatorBuilder _metricsAggregatorBuilder;
        private static TelemetryManagerSettings _settings;
        private static SemanticContext _semanticContext;
        private static bool _disposed;

        /// <summary>
        /// Every logger built in GetLogger is handed this one sink.
        /// </summary>
        internal static IRecordSink recordSink = new RecordSink();

        /// <summary>
        /// All SetContext overloads write into this single property bag, which BackToUninitialized
        /// replaces.
        /// </summary>
        internal static EventProperties CustomProperties = new EventProperties();

        public static ISemanticContext SemanticContext
        {
            get
            {
                Preconditions.IsTrue(IsInitialized, "Telemetry Manager needs to be initialized to use the Logger.");
                return _semanticContext;
            }
        }

        public static MetricsAggregatorBuilder MetricsAggregatorBuilder
        {
            get
            {
                // Non-null only between a ConfigureMetricsAggregators call and the next teardown
                // or reset, both of which null it.
                Preconditions.IsNotNull(_metricsAggregatorBuilder,
                    "ConfigureMetricsAggregator needs to be called before MetricsAggregatorBuilder.");
                return _metricsAggregatorBuilder;
            }
        }

        internal static TelemetryManagerSettings Settings
        {
            get
            {
                Preconditions.IsTrue(IsInitialized, "Telemetry Manager needs to be initialized before getting settings.");
                return _settings;
            }
        }

        /// <summary>
        /// Set only at the end of Initialize, after the settings, semantic context and
        /// MetricsManager are ready.
        /// </summary>
        internal static bool IsInitialized { get; set; }

        /// <summary>
        /// Retrieves a logger for the specified tenant token. If the specified tenant token has not been previously used, it will be automatically registered.
        /// </summary>
        /// <param name="tenantToken">Token that identifies a tenant. If null, the default logger is returned.</param>
        /// <param name="source">A source name to be used. If null, the source will be pulled from config, which defaults to the assembly name.</param>
        /// <returns>The logger associated with the specified tenant token.</returns>
        public static ILogger GetLogger(string tenantToken = null, string source = null)
        {
            string sourceForLogger;
            SettingsLock.EnterReadLock();
            try
            {
                bool isDefaultToken = false;
                if (string.IsNullOrEmpty(source))
                {
                    // Before Initialize runs, _settings is null, so the logger gets an empty
                    // source; its settings are filled in when Initialize later walks the
                    // dictionary.
                    sourceForLogger = _settings == null ? string.Empty : _settings.Source;
                }
                else
                {
                    sourceForLogger = source;
                }
                if (string.IsNullOrEmpty(tenantToken))
                {
                    isDefaultToken = true;
                }
                else
                {
                    // ToLower uses the current culture. The lowered value is used both for the key
                    // and for token validation.
                    tenantToken = tenantToken.ToLower(); //Support case insensitive tenant tokens
                }
                // The key uses the raw source argument rather than sourceForLogger, so a null and
                // an empty source map to the same entry. Under contention GetOrAdd can run the
                // factory more than once, but only one logger is stored and returned.
                return _loggerDictionary.GetOrAdd((tenantToken ?? string.Empty) + (source ?? string.Empty), t =>
                {
                    var internalLogger = new InternalLogger(
                        recordSink,
                        _settings,
                        sourceForLogger,
                        isDefaultToken ? null : Preconditions.IsValidToken(tenantToken, "The tenant token ({0}) is invalid.", tenantToken));
                    // Loggers created after FlushAndTearDown start disabled, matching the ones
                    // that teardown disabled.
                    if (_disposed)
                    {
                        // When manager has been flushed and torn down, we want to make sure that any
                        // newly created loggers can't log anything.
                        internalLogger.LoggingEnabled = false;
                    }
                    return internalLogger;
                });
            }
            finally
            {
                // Released even when the token check in the factory throws.
                SettingsLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Needs an initialized manager and may run once per lifecycle; teardown and reset clear
        /// the builder so it can be configured again.
        /// </summary>
        public static void ConfigureMetricsAggregators(TimeSpan aggregationInterval, int mergeFactor = 1, MetricOptions defaultMetricOptions = null)
        {
            Preconditions.IsTrue(IsInitialized, "Telemetry Manager needs to be initialized before calling ConfigureMetricsAggregator.");
            Preconditions.IsNull(_metricsAggregatorBuilder, "ConfigureMetricsAggregator called twice.");

            _metricsAggregatorBuilder = new MetricsAggregatorBuilder(aggregationInterval, defaultMetricOptions ?? MetricOptions.Default());
            // The emitter factory ignores the metrics and options it is given and builds an
            // AriaAggregatedMetricEmitter with null arguments.
            _metricsAggregatorBuilder.AddAggregatedMetricEmitter((allMetrics, optionsDb) =>
                    new AriaAggregatedMetricEmitter(null, null), mergeFactor);
        }

        public static void SetContext(string key, string value, PiiType piiKind = PiiType.None)
        {
            CustomProperties.SetProperty(key, value, piiKind);
        }

        public static void SetContext(string key, long value)
        {
            CustomProperties.SetProperty(key, value);
        }

        public static void SetContext(string key, double value)
        {
            CustomProperties.SetProperty(key, value);
        }

        internal static void SetContext(string key, DateTimeOffset value)
        {
            CustomProperties.SetProperty(key, value);
        }

        /// <summary>
        /// Each pair goes through the string overload with PiiType.None. A null dictionary throws
        /// NullReferenceException from the foreach.
        /// </summary>
        public static void SetContext(IDictionary<string, string> properties)
        {
            foreach (var prop in properties)
            {
                SetContext(prop.Key, prop.Value);
            }
        }

        internal static void SetDefaultLoggerForTesting(ILogger logger)
        {
            // Overwrites the "" slot, which GetLogger uses for a null or empty token with no
            // source.
            _loggerDictionary[string.Empty] = logger;
        }

        /// <summary>
        /// The cast inside the loop needs every stored logger to be an InternalLogger.
        /// </summary>
        internal static void Initialize(TelemetryManagerSettings settings)
        {
            SettingsLock.EnterWriteLock();

            _settings = Preconditions.IsNotNull(settings,
                "TelemetryManagerSettings is required.");
            foreach (KeyValuePair<string, ILogger> logger in _loggerDictionary)
            {
                ((InternalLogger) logger.Value).Settings = settings;
            }
            SettingsLock.ExitWriteLock();
            // Built after the lock is released, so readers already see the new settings while the
            // semantic context is still being set up.
            _semanticContext = new SemanticContext(_settings, true);
            MetricsManager.Initialize(_settings.MetricCadence);
            IsInitialized = true;
        }

        internal static void FlushAndTearDown()
        {
            FlushAndDisposeHighLevelApis();

            // Set before existing loggers are disabled, so a logger created during the loop is
            // also disabled by GetLogger.
            _disposed = true;
            foreach (KeyValuePair<string, ILogger> logger in _loggerDictionary)
            {
                ((InternalLogger) logger.Value).LoggingEnabled = false;
            }
        }

        internal static void BackToUninitialized()
        {
            FlushAndDisposeHighLevelApis();

            // _semanticContext and recordSink keep their values across the reset.
            _settings = null;
            IsInitialized = false;
            _disposed = false;
            _loggerDictionary = new ConcurrentDictionary<string, ILogger>();
            TenantTokenInitId = new ConcurrentDictionary<string, string>();
            TenantTokenSequence = new ConcurrentDictionary<string, ulong>();
            CustomProperties = new EventProperties();
            SettingsLock = new ReaderWriterLockSlim();

            MetricsManager.BackToUninitialized();
        }

        /// <summary>
        /// Stops emission only if it has started, then drops the builder so
        /// ConfigureMetricsAggregators passes its null check again.
        /// </summary>
        private static void FlushAndDisposeHighLevelApis()
        {
            if (_metricsAggregatorBuilder != null)
            {
                if (_metricsAggregatorBuilder.EmittingStarted)
                {
                    _metricsAggregatorBuilder.Stop();
                }

                _metricsAggregatorBuilder = null;
            }
        }
    }
}
