using System;
using System.Collections.Generic;
using Microsoft.Applications.Telemetry.External;
using Microsoft.Applications.Telemetry.Metrics;
using Microsoft.Applications.Telemetry.Metrics.Core;
using Microsoft.Applications.Telemetry.Settings;

namespace Microsoft.Applications.Telemetry
{
    /// <summary>
    /// The public start of the logger layer: it starts the static telemetry manager from a
    /// LogConfiguration and hands out loggers, context and metrics aggregators.
    /// </summary>
    public static class LogManager
    {
        /// <summary>
        /// Starts the static telemetry manager, the loggers and the metrics timer. The tenant token
        /// and credentials go into the configuration's Authentication section.
        /// </summary>
        public static void Initialize(LogConfiguration configuration, string tenantToken, AuthenticationSettings authenticationSettings,
            TelemetryManagerType type = TelemetryManagerType.NotSpecified)
        {
            Preconditions.IsNotNull(configuration, "configuration");
            configuration.Authentication = configuration.Authentication ?? new AuthenticationConfiguration();
            configuration.Authentication.TenantToken = tenantToken;
            configuration.Authentication.AuthenticationSettings = authenticationSettings;
            StaticTelemetryManager.Initialize(configuration.GetTMBuilderFromConfig().Build(), type);
        }

        public static ILogger GetLogger(string tenantToken = null, string source = null)
        {
            return InternalLogManager.GetLogger(tenantToken, source);
        }

        public static ISemanticContext SemanticContext
        {
            get { return InternalLogManager.SemanticContext; }
        }

        public static void SetContext(string key, string value, PiiType piiKind = PiiType.None)
        {
            InternalLogManager.SetContext(key, value, piiKind);
        }

        public static void SetContext(string key, long value)
        {
            InternalLogManager.SetContext(key, value);
        }

        public static void SetContext(string key, double value)
        {
            InternalLogManager.SetContext(key, value);
        }

        public static void SetContext(IDictionary<string, string> properties)
        {
            InternalLogManager.SetContext(properties);
        }

        public static void ConfigureMetricsAggregators(TimeSpan aggregationInterval, int mergeFactor = 1, MetricOptions defaultMetricOptions = null)
        {
            InternalLogManager.ConfigureMetricsAggregators(aggregationInterval, mergeFactor, defaultMetricOptions);
        }

        public static MetricsAggregatorBuilder MetricsAggregatorBuilder
        {
            get { return InternalLogManager.MetricsAggregatorBuilder; }
        }

        /// <summary>
        /// Blocks until every record logged so far has been sent, for at most the configured
        /// WaitUntilNoRecordsTimeout. After FlushAndTearDown there is nothing left to send.
        /// </summary>
        public static void UploadNow()
        {
            ITelemetryManager manager = StaticTelemetryManager.GetInstanceForDependencyInjection();
            if (manager != null)
            {
                manager.WaitUntilAllRecordsAreSentAsync().Wait();
            }
        }

        /// <summary>
        /// Stops the metrics aggregators and the metrics timer, sends what was logged and shuts the
        /// telemetry manager down; loggers log nothing afterwards.
        /// </summary>
        public static void FlushAndTearDown()
        {
            InternalLogManager.FlushAndTearDown();
            MetricsManager.BackToUninitialized();
            StaticTelemetryManager.FlushAndDispose(BehaviorAfterDispose.SilentlyIgnoreExceptionsAfterDispose);
        }
    }
}
