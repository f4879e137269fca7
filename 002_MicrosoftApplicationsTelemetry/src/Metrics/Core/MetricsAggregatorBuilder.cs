using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Applications.Telemetry.External;

namespace Microsoft.Applications.Telemetry.Metrics.Core
{
    /// <summary>
    /// Builds <code>IMetricAggregator</code> instance. Example of usage:
    /// <code>
    /// var builder = new MetricsAggregatorBuilder(TimeSpan.FromSeconds(x), MetricOptions.Default());
    /// builder.AddAggregatedMetricEmitter((allMetrics, optionsDb) => new BucketedLogAggregatedMetricListener(x, allMetrics, optionsDb), mergeFactor); 
    /// builder.RegisterEnumBasedMetrics&lt;EnumType&gt;(prefix);
    /// builder.ConfigureMetric(EnumType.Metric, new MetricOptions(MetricOptions.MetricType.Count, histogram));
    /// var aggregator = builder.Build&lt;EnumType&gt;();
    /// </code>
    /// Builder allows registration only up until the first <code>Build</code> call.
    /// </summary>
    public class MetricsAggregatorBuilder
    {
        private readonly TimeSpan _aggregationInterval;
        private readonly List<Func<IEnumerable<string>, IMetricOptionsDb, IAggregatedMetricEmitter>>
            _aggregatedMetricEmitterFactoryFuncList;

        /// <summary>
        /// Set by the first Build. From then on, registration and configuration are refused.
        /// </summary>
        private bool _buildPhaseStarted;
        private readonly IDictionary<Type, string> _registeredEnums;

        /// <summary>
        /// Stays true after Stop, so Start cannot be called again on the same builder.
        /// </summary>
        internal bool EmittingStarted { get; set; }
        /// <summary>
        /// Created on the first Build and shared by every aggregator this builder returns.
        /// </summary>
        private MetricsEmitter _emitter;
        private readonly MetricOptionsDb _metricOptionsDb;

        /// <summary>
        /// Initializes a new instance of the <see cref="MetricsAggregatorBuilder" /> class.
        /// </summary>
        /// <param name="aggregationInterval">Duration of the time period that is an atomic
        /// unit of aggregation - each <see cref="MetricsAggregator{TEnum}.PushMetric" /> call
        /// is lumped into one of such time periods according to its time.</param>
        /// <param name="defaultMetricOptions">The default <see cref="MetricOptions"/> to be applied to a metric without configured options.</param>
        public MetricsAggregatorBuilder(TimeSpan aggregationInterval, MetricOptions defaultMetricOptions)
        {
            _registeredEnums = new Dictionary<Type, string>();
            _aggregationInterval = aggregationInterval;
            _metricOptionsDb = new MetricOptionsDb(defaultMetricOptions);

            _buildPhaseStarted = false;
            EmittingStarted = false;

            _aggregatedMetricEmitterFactoryFuncList = new List<Func<IEnumerable<string>, IMetricOptionsDb, IAggregatedMetricEmitter>>();
        }

        /// <summary>
        /// Adds the aggregated metrics emitter that consume aggregated metrics stream.
        /// Consumer <code>IAggregatedMetricEmitter</code> that can consume such aggregated log below
        /// Note that this method allows you to schedule different metrics on different schedules.
        /// </summary>
        /// <param name="aggregatedMetricEmitterFactoryFunc">The aggregated metric emitter factory function,
        /// takes enumerable of all metrics ever and produce the consumer of aggregated metrics
        /// which expects metrics which would use only metric from the given enumerable.</param>
        /// <param name="mergeFactorBeforeEmitting">On every emit call to the produced <code>IAggregatedMetricEmitter</code>,
        /// merge <code>mergeFactorBeforeEmitting</code> produced metrics (aggregates of measurements) and emit only merged
        /// copy (merges all computed statistics) to all emitters.</param>
        public void AddAggregatedMetricEmitter(
            Func<IEnumerable<string>, IMetricOptionsDb, IAggregatedMetricEmitter>
                aggregatedMetricEmitterFactoryFunc,
            int mergeFactorBeforeEmitting)
        {
            // The caller's factory is not invoked here. It runs when the emitter is built,
            // receiving every metric name known at the first Build.
            Func<IEnumerable<string>, IMetricOptionsDb, IAggregatedMetricEmitter>
                wrappedEmitterFactoryFunc =
                    (allMetrics, optionsDb) =>
                        WrapWithMergingEmitter(
                            mergeFactorBeforeEmitting,
                            aggregatedMetricEmitterFactoryFunc(allMetrics, optionsDb));

            // The emitters are built at the first Build, so factories added later are refused.
            Preconditions.IsTrue(!_buildPhaseStarted, "Adding an emitter is not possible after the first call to Build.");
            _aggregatedMetricEmitterFactoryFuncList.Add(wrappedEmitterFactoryFunc);
        }

        /// <summary>
        /// Registers the specified enumeration type of metrics with this builder instance.
        /// It then expects to have <code>TEnum</code> values with a const <code>MetricOptions</code>
        /// annotation (<code>MetricOptionsAttribute</code>) which defines the aggregation policy for the metric.
        /// </summary>
        /// <typeparam name="TEnum">The enum type.</typeparam>
        /// <param name="metricsPrefix">A non-empty prefix for this metric name.</param>
        /// <exception cref="System.InvalidOperationException">The registrations are not possible after the first call
        /// to <code>Build</code> is done.</exception>
        public void RegisterEnumBasedMetrics<TEnum>(string metricsPrefix)
            where TEnum : struct, IConvertible
        {
            Preconditions.IsNotNullOrEmpty(metricsPrefix, "metricsPrefix");
            Preconditions.IsTrue(!_buildPhaseStarted, "Registration is not possible after the first call to Build.");

            Preconditions.IsTrue(typeof(TEnum).IsEnum, "TEnum must be an enumerated type");
            // Writes annotation options, or the defaults, for every value of the enum.
            SearchForMetricsOptionsAndInsertToDb<TEnum>(metricsPrefix);
            // Registering the same enum type twice throws ArgumentException here.
            _registeredEnums.Add(typeof(TEnum), metricsPrefix);
        }

        /// <summary>
        /// Configures the metric. This overrides any <code>MetricOptions</code> annotation for the <code>TEnum.<paramref
        /// name="metrics"/></code> value.
        /// </summary>
        /// <typeparam name="TEnum">The enum type.</typeparam>
        /// <param name="metrics">The metric which options should be configured.</param>
        /// <param name="options">The options to register.</param>
        /// <exception cref="System.InvalidOperationException">The registrations are not possible after the first call
        /// to <code>Build</code> is done.</exception>
        public void ConfigureMetric<TEnum>(TEnum metrics, MetricOptions options) where TEnum : struct, IConvertible
        {
            Preconditions.IsTrue(!_buildPhaseStarted, "ConfigureMetric is not possible after the first call to Build.");

            var enumType = typeof(TEnum);
            Preconditions.IsTrue(enumType.IsEnum, "TEnum must be an enumerated type");
            // Registration writes options for every value, so a configuration made before it would
            // be overwritten. This check enforces the order.
            Preconditions.IsTrue(_registeredEnums.ContainsKey(enumType), "TEnum should have been registered first.");
            // For example, prefix "Db" and value Reads give "Db_Reads".
            var metricName = GenerateMetricName(_registeredEnums[enumType], metrics.ToString());
            _metricOptionsDb.AddOrUpdate(metricName, options);
        }

        /// <summary>
        /// Builds the specified enumeration type of metric registered before by calling <code>RegisterEnumBasedMetrics</code>.
        /// </summary>
        /// <typeparam name="TEnum">The enum type.</typeparam>
        /// <returns>A new instance of <code>IMetricsAggregator</code> configured with the provided emitters.</returns>
        public IMetricsAggregator<TEnum> Build<TEnum>()
            where TEnum : struct, IConvertible
        {
            if (!_buildPhaseStarted)
            {
                // The flag is set before OnFirstBuild, so the emitter is created only once across
                // Build calls for any enum type.
                _buildPhaseStarted = true;
                OnFirstBuild();
            }
            // Every call returns a new aggregator over the same shared emitter.
            return BuildImpl<TEnum>();
        }

        /// <summary>
        /// Starts the generation of aggregated metrics, delivered to the emitters.
        /// </summary>
        /// <exception cref="InvalidOperationException">You should call some <code>Build</code> first!</exception>
        public void Start()
        {
            // _emitter only exists after a Build.
            Preconditions.IsTrue(_buildPhaseStarted, "You should call some Build() first!");
            Preconditions.IsTrue(!EmittingStarted, "Start called twice?");

            EmittingStarted = true;
            _emitter.Start();
        }

        /// <summary>
        /// Stops the generation of aggregated metrics. Forces the last aggregated metrics package
        /// to be emitted, stops the scheduled emission timer and releases all aggregators.
        /// </summary>
        /// <exception cref="InvalidOperationException">Stop without Start?</exception>
        public void Stop()
        {
            Preconditions.IsTrue(EmittingStarted, "Stop without Start?");
            _emitter.Stop();
        }

        private IMetricsAggregator<TEnum> BuildImpl<TEnum>()
            where TEnum : struct, IConvertible
        {
            Preconditions.IsTrue(_registeredEnums.ContainsKey(typeof(TEnum)), "This enum type hasn't been registered!");
            Preconditions.IsNotNull(_emitter, "emitter should be not null");

            var metricNamePrefix = _registeredEnums[typeof(TEnum)];

            // The name is rebuilt on each push from the prefix and the value's ToString.
            return new MetricsAggregator<TEnum>(_emitter, label => GenerateMetricName(metricNamePrefix, label.ToString()));
        }

        /// <summary>
        /// Searches over a given enum's individual metrics and search for <code>MetricOptions</code>
        /// annotation attached than register that with <code>_metricOptionsDb</code> if annotation is present.
        /// </summary>
        /// <typeparam name="TEnum">The enum type.</typeparam>
        /// <param name="metricsPrefix">The metrics prefix.</param>
        private void SearchForMetricsOptionsAndInsertToDb<TEnum>(string metricsPrefix)
            where TEnum : struct, IConvertible
        {
            foreach (TEnum metricEnumValue in EnumHelper.GetAllValues<TEnum>())
            {
                // An annotation on the enum member wins. Members without one get the builder's
                // default options.
                _metricOptionsDb.AddOrUpdate(GenerateMetricName(metricsPrefix, metricEnumValue.ToString())
                    , MetricsOptionExtractor.ExtractMetricOptions(metricEnumValue) ?? _metricOptionsDb.DefaultMetricOptions);
            }
        }

        private IList<string> GenerateAllMetricsNames()
        {
            // Names come from Enum.GetNames, so aliased members each yield a name. ConfigureMetric
            // and pushes, however, use the value's ToString.
            return _registeredEnums
                .SelectMany(enumTypeAndMetricPrefix => GenerateMetricNames(enumTypeAndMetricPrefix.Value, enumTypeAndMetricPrefix.Key))
                .ToList();
        }

        private static IEnumerable<string> GenerateMetricNames(string prefix, Type enumType)
        {
            return Enum.GetNames(enumType)
                .Select(enumLabel => GenerateMetricName(prefix, enumLabel));
        }

        private static string GenerateMetricName(string prefix, string enumLabel)
        {
            // The separator is not escaped: prefix "A_B" with label "C" and prefix "A" with label
            // "B_C" both give "A_B_C".
            return prefix + '_' + enumLabel;
        }

        private void OnFirstBuild()
        {
            // Computed once. No enum can be registered after this point, so the list is complete.
            var allMetrics = GenerateAllMetricsNames();
            // Select is deferred. The factories run when MetricsEmitter enumerates the sequence,
            // and run again on each further enumeration.
            var aggregatedMetricEmitters = _aggregatedMetricEmitterFactoryFuncList
                .Select(factoryFunc => factoryFunc(allMetrics, _metricOptionsDb));
            _emitter = new MetricsEmitter(_aggregationInterval, _metricOptionsDb, aggregatedMetricEmitters);
        }

        private IAggregatedMetricEmitter WrapWithMergingEmitter(int mergingFactor, IAggregatedMetricEmitter emitterToWrap)
        {
            IAggregatedMetricEmitter result = emitterToWrap;
            // A factor of 1 or less leaves the emitter unwrapped, so it receives every interval's
            // emission directly.
            if (mergingFactor > 1)
            {
                result = new AggregatedMetricMerger(mergingFactor, new List<IAggregatedMetricEmitter> { emitterToWrap });
            }

            return result;
        }
    }
}
