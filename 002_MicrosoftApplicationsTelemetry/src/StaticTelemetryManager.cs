namespace Microsoft.Applications.Telemetry
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using Microsoft.Applications.Telemetry.Constants;
    using Microsoft.Applications.Telemetry.DataModels;
    using Microsoft.Applications.Telemetry.Events;
    using Microsoft.Applications.Telemetry.External;
    using Microsoft.Applications.Telemetry.Metrics;
    using Microsoft.Applications.Telemetry.Metrics.Core;
    using Microsoft.Applications.Telemetry.Settings;

    /// <summary>
    /// Class for static use of the TelemetryManager class
    /// Our default singleton
    /// </summary>
    /// <remarks>
    /// Note that the static path does not support multiple overlapping lifetimes by design.
    /// </remarks>
    internal static class StaticTelemetryManager
    {
        /// <summary>
        /// Serializes Initialize, FlushAndDispose and BackToUninitialized against each other. The
        /// reader-writer lock below guards only the manager reference used by senders.
        /// </summary>
        private static readonly object InitDestroyLock = new object();

        // NOTE: 
        // In C#, on some CPU architectures aligned reads of a reference are atomic, but updating a
        // reference to a new value requires a memory barrier. Since we do not do any updates to the reference in
        // most of TelemetryManager's APIs, there is no need for a full lock.
        private static readonly ReaderWriterLockSlim _telemetryManagerLock = new ReaderWriterLockSlim();

        /// <summary>
        /// Written only under the write lock. Senders read it under the read lock.
        /// </summary>
        private static TelemetryManager _telemetryManager;

        private static TelemetryManagerSettings _settings;

        private static TelemetryManagerEvents _events;

        // no need for volatile in general
        // however for tests using 'normal' InitializeBeforeRunningTests method, this is a problem
        // for they spawn separate threads
        private static volatile bool _disposingStarted = false;

        // memory barrier not needed just because variable is written before multi-threaded code
        // is fired. The CLR introduces a volatile write at the end of the static constructor for us
        private static volatile BehaviorAfterDispose _behaviorAfterDispose = BehaviorAfterDispose.ThrowExceptionsAfterDispose;

        private static MetricsAggregatorBuilder _ariaMetricsAggregatorBuilder;

        /// <summary>
        /// Null whenever internal KPIs are off or have been stopped; UpdateMetricForInternalKPI
        /// tolerates that.
        /// </summary>
        internal static MetricsAggregator<TelemetryManagerMetrics> AriaMetricsAggregator;

        /// <summary>
        /// Gets a value indicating whether Initialize was called.
        /// </summary>
        internal static bool Initialized { get; private set; }

        /// <summary>
        /// Initializes the static instance of the TelemetryManager.
        /// Must be called as outside of libraries as possible. Should be called at the beginning of your application.
        /// </summary>
        /// <param name="settings">The settings to be used by the static Telemetry Manager instance.</param>
        /// <param name="type">The type of TelemetryManager client.</param>
        public static void Initialize(TelemetryManagerSettings settings, TelemetryManagerType type = TelemetryManagerType.NotSpecified)
        {
            // Long-lived tasks can take longer than it takes to dispose the tm (30 sec by default). So we
            // cannot prevent users from initializing the tm instance again after the tm has been disposed.
            // The user should be allowed to start the tm again, but we must ensure that static accesses to
            // _telemetryManager are consistent between the caller of Dispose and the running task.

            lock (InitDestroyLock)
            {
                // The checks run inside the lock so that two concurrent callers cannot both pass
                // the !Initialized test.
                Preconditions.IsNotNull(settings, "Settings should not be null!");
                Preconditions.IsTrue(!Initialized, "Initialize called the second time!");
                // After FlushAndDispose, Initialize needs BackToUninitialized first, since that is
                // what clears this flag.
                Preconditions.IsTrue(!_disposingStarted, "Initialize called after call to FlushAndDispose!");

                // Senders wait on this lock until the manager, events, settings and KPI setup are
                // all in place.
                _telemetryManagerLock.EnterWriteLock();
                try
                {
                    _telemetryManager = new TelemetryManager(settings);
                    _events = _telemetryManager.GetTelemetryManagerEvents();
                    _settings = _telemetryManager.Settings;

                    InternalLogManager.Initialize(_settings);
                    InitializeInternalKPIs(type);

                    // Subscribed once however often Initialize runs. At process exit the handler
                    // disposes with exceptions silenced.
                    AppDomain.CurrentDomain.ProcessExit -= FlushAndDisposeProcessExitHandler;
                    AppDomain.CurrentDomain.ProcessExit += FlushAndDisposeProcessExitHandler;
                }
                finally
                {
                    // The finally releases the write lock even if construction throws. Initialized
                    // then stays false.
                    _telemetryManagerLock.ExitWriteLock();
                }

                // Set last, so the Initialized assertion in every other entry point keeps failing
                // until setup has finished.
                Initialized = true;
            }
        }

        /// <summary>
        /// Accept a single record into the system.
        /// </summary>
        /// <param name="record">The record.</param>
        public static void SendRecord(DataModels.Record record)
        {
            // The assertion runs before the flag check. Before Initialize it always throws. After
            // FlushAndDispose it throws, or in silent mode falls through to the early return.
            AssertIsRunningOrSilentModeEnabled("SendRecord");
            if (_disposingStarted)
            {
                return;
            }

            _telemetryManagerLock.EnterReadLock();
            try
            {
                // The flag is checked outside the lock, so dispose can null the reference between
                // that check and this point; this test covers that window.
                if (_telemetryManager != null)
                {
                    _telemetryManager.SendRecord(record);
                }
            }
            finally
            {
                _telemetryManagerLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Accept multiple records into the system.
        /// </summary>
        /// <param name="records">The records.</param>
        public static void SendRecords(IEnumerable<DataModels.Record> records)
        {
            AssertIsRunningOrSilentModeEnabled("SendRecords");

            if (_disposingStarted)
            {
                return;
            }

            _telemetryManagerLock.EnterReadLock();
            try
            {
                if (_telemetryManager != null)
                {
                    _telemetryManager.SendRecords(records);
                }
            }
            finally
            {
                _telemetryManagerLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Accept a single record into the system.
        /// </summary>
        /// <param name="record">The record.</param>
        internal static void SendRecordWithToken(DataModels.Record record, string tenantToken)
        {
            AssertIsRunningOrSilentModeEnabled("SendRecord");
            if (_disposingStarted)
            {
                return;
            }

            _telemetryManagerLock.EnterReadLock();
            try
            {
                if (_telemetryManager != null)
                {
                    _telemetryManager.SendRecordWithToken(record, tenantToken);
                }
            }
            finally
            {
                _telemetryManagerLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Accept multiple records into the system.
        /// </summary>
        /// <param name="records">The records.</param>
        internal static void SendRecordsWithToken(IEnumerable<DataModels.Record> records, string tenantToken)
        {
            AssertIsRunningOrSilentModeEnabled("SendRecords");

            if (_disposingStarted)
            {
                return;
            }

            _telemetryManagerLock.EnterReadLock();
            try
            {
                if (_telemetryManager != null)
                {
                    _telemetryManager.SendRecordsWithToken(records, tenantToken);
                }
            }
            finally
            {
                _telemetryManagerLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Gets the telemetry manager events.
        /// </summary>
        /// <returns>The ITelemetryManagerEvents instance.</returns>
        public static TelemetryManagerEvents GetTelemetryManagerEvents()
        {
            AssertIsRunningOrSilentModeEnabled("GetTelemetryManagerEvents");
            // Returns the events object captured at Initialize. It stays set after FlushAndDispose
            // until BackToUninitialized.
            return _events;
        }

        /// <summary>
        /// Flushes the system and disposes it.
        /// </summary>
        public static void FlushAndDispose(BehaviorAfterDispose behaviorAfterDispose)
        {
            lock (InitDestroyLock)
            {
                // The KPI aggregator is stopped on every call, including a repeated one, before
                // the repeat check.
                FlushAndDisposeHighLevelApis();

                if (_disposingStarted)
                {
                    // Repeat not allowed.
                    return;
                }

                // The behaviour is recorded only on the first call. Later calls, including the
                // process-exit handler, leave it unchanged.
                _behaviorAfterDispose = behaviorAfterDispose;

                // Set before the write lock is taken, so new senders return early instead of
                // queuing behind it. Without a prior Initialize, setting this flag is all the call
                // does.
                _disposingStarted = true;

                // NOTE: We call FlushAndDispose only if it has been initialized, else we would be kicking off a new instance of TelemetryManager:
                if (Initialized)
                {
                    // User might be calling Flush before any thread is sending in records. 
                    _telemetryManagerLock.EnterWriteLock();
                    try
                    {
                        // Dispose runs while the write lock is held, so it starts only after
                        // in-flight sends have left their read locks.
                        _telemetryManager.Dispose();
                        _telemetryManager = null;
                    }
                    finally
                    {
                        _telemetryManagerLock.ExitWriteLock();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the settings for the telemetry manager.
        /// </summary>
        public static TelemetryManagerSettings GetImmutableTelemetryManagerSettings()
        {
            AssertIsRunningOrSilentModeEnabled("GetImmutableTelemetryManagerSettings");
            return _settings;
        }

        /// <summary>
        /// Installs the performance counter category.
        /// </summary>
        /// <param name="categoryName">Custom Category Name - should match one in TelemetryManagerSettings.PerformanceCountersCategoryName if used.</param>
        public static void InstallPerformanceCounterCategory(string categoryName = "TelemetryManager") // intentionally lying about category name to prevent mis-use of default instance
        {
            // Only allowed before Initialize.
            Preconditions.IsTrue(!Initialized, "InstallPerformanceCounterCategory must be called before calling Initialize()");
            TelemetryManager.InstallPerformanceCounterCategory(categoryName);
        }

        /// <summary>
        /// Gets an instance of telemetry manager designed for Dependency Injection.
        /// </summary>
        /// <returns>An instance of ITelemetryManager.</returns>
        public static ITelemetryManager GetInstanceForDependencyInjection()
        {
            AssertIsRunningOrSilentModeEnabled("GetInstanceForDependencyInjection");
            // After FlushAndDispose in silent mode this returns null.
            return _telemetryManager;
        }

        /// <summary>
        /// Allows the ability to re-start telemetry. This function should only be used in unit tests.
        /// it does not guarantee that all threads will be actively using the new singleton.
        /// </summary>
        internal static void BackToUninitialized()
        {
            lock (InitDestroyLock)
            {
                // FlushAndDispose sets _disposingStarted and nulls the manager; the checks below
                // confirm both.
                if (!_disposingStarted)
                {
                    // User didn't call FlushAndDispose, we need to clean the resources taken by the telemetry manager.
                    // We use ThrowExceptionsAfterDispose in case FlushAndDispose has been already called, because
                    // we don't want to throw if it was called more than once, and we don't actually care because
                    // we are back to uninitialized regardless of whether exceptions are thrown after dispose.
                    FlushAndDispose(BehaviorAfterDispose.ThrowExceptionsAfterDispose);
                }

                Preconditions.IsTrue(_disposingStarted, "FlushAndDispose() doesn't work?");
                Preconditions.IsNull(_telemetryManager, "FlushAndDispose() doesn't work?");

                // Clearing the flags lets Initialize's preconditions pass again. The behaviour
                // goes back to throwing, its starting value.
                _disposingStarted = false;

                Initialized = false;

                _events = null;
                _settings = null;

                InternalLogManager.BackToUninitialized();

                _behaviorAfterDispose = BehaviorAfterDispose.ThrowExceptionsAfterDispose;
            }
        }

        internal static void UpdateMetricForInternalKPI(TelemetryManagerMetrics metric, long value = 1L)
        {
            // Null when no KPI token was chosen, or after dispose. Metrics are then dropped.
            if (AriaMetricsAggregator != null)
            {
                AriaMetricsAggregator.PushMetric(metric, value);
            }
        }

        /// <summary>
        /// Registered as a handler for ProcessExit AppDomain event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private static void FlushAndDisposeProcessExitHandler(object sender, EventArgs e)
        {
            // We are in exit - silently ignore exceptions if we are called after dispose.
            FlushAndDispose(BehaviorAfterDispose.SilentlyIgnoreExceptionsAfterDispose);
        }

        private static void FlushAndDisposeHighLevelApis()
        {
            // The null check makes repeated calls harmless.
            if (_ariaMetricsAggregatorBuilder != null)
            {
                _ariaMetricsAggregatorBuilder.Stop();
                _ariaMetricsAggregatorBuilder = null;
                AriaMetricsAggregator = null;
            }
        }

        private static void InitializeInternalKPIs(TelemetryManagerType type)
        {
            string tenantToken = null;

            // Internal KPIs are on only for the two default collector URLs combined with type
            // Azure, Desktop or Server. Otherwise tenantToken stays null and nothing is built.
            if (_settings.CollectorUrl == TelemetryManagerSettings.DefaultCollectorUrlInProduction)
            {
                switch (type)
                {
                    case TelemetryManagerType.Azure:
                        tenantToken = TenantTokens.AzureASTProdTenantToken;
                        break;
                    case TelemetryManagerType.Desktop:
                        tenantToken = TenantTokens.DesktopASTProdTenantToken;
                        break;
                    case TelemetryManagerType.Server:
                        tenantToken = TenantTokens.ServerASTProdTenantToken;
                        break;
                    default:
                        break;
                }
            }
            else if (_settings.CollectorUrl == TelemetryManagerSettings.DefaultCollectorUrlInIntegration)
            {
                switch (type)
                {
                    case TelemetryManagerType.Azure:
                        tenantToken = TenantTokens.AzureASTIntTenantToken;
                        break;
                    case TelemetryManagerType.Desktop:
                        tenantToken = TenantTokens.DesktopASTIntTenantToken;
                        break;
                    case TelemetryManagerType.Server:
                        tenantToken = TenantTokens.ServerASTIntTenantToken;
                        break;
                    default:
                        break;
                }
            }

            if (tenantToken != null)
            {
                // The customer's own tenant token travels as a property, so the KPI records, sent
                // under the token chosen above, still identify which tenant they came from.
                var properties = new EventProperties("AstAggregatedMetricKpi", new Dictionary<string, string> { { "CustomerTenantToken", _settings.TenantToken } });
                _ariaMetricsAggregatorBuilder = new MetricsAggregatorBuilder(TimeSpan.FromMinutes(30), MetricOptions.Default());

                _ariaMetricsAggregatorBuilder.AddAggregatedMetricEmitter((allMetrics, optionsDb) =>
                    {
                        return new AriaAggregatedMetricEmitter(tenantToken, properties);
                    }, 1);

                _ariaMetricsAggregatorBuilder.RegisterEnumBasedMetrics<TelemetryManagerMetrics>("AST_");

                AriaMetricsAggregator = (MetricsAggregator<TelemetryManagerMetrics>)_ariaMetricsAggregatorBuilder.Build<TelemetryManagerMetrics>();

                // Started only after Build has published AriaMetricsAggregator.
                _ariaMetricsAggregatorBuilder.Start();
            }
        }

        private static void AssertIsRunningOrSilentModeEnabled(string operation)
        {
            Preconditions.IsTrue(Initialized, "{0} must be called after calling Initialize()", operation);
            // Silent mode lets calls after dispose pass without throwing. The Initialized check
            // applies in both modes.
            if (_behaviorAfterDispose == BehaviorAfterDispose.ThrowExceptionsAfterDispose) 
            { 
                Preconditions.IsTrue(!_disposingStarted, "{0} must be called before calling to FlushAndDispose()", operation); 
            }
        }

    }
}
