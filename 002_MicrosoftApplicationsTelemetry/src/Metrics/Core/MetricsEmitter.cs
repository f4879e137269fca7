/*
 * Collects metric values per name into AggregatedStatistics and, on a periodic timer, hands the
 * batch to every registered IAggregatedMetricEmitter before starting a fresh one. Start must run
 * once before Stop, and Stop may run only once. _lock guards the dictionary and stopwatch between
 * recording threads and extraction. _emitTimeoutLock keeps timer emits and the final flush in Stop
 * from overlapping. Each batch is stamped with the time elapsed since the previous extraction, and
 * an exception from one emitter is traced without stopping the others.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Microsoft.Applications.Telemetry.Diagnostics;
using Microsoft.Applications.Telemetry.External;

namespace Microsoft.Applications.Telemetry.Metrics.Core
{
    class MetricsEmitter : IMetricEmitter
    {
        private readonly TimeSpan _resetInterval;

        private readonly IMetricOptionsDb _optionsDb;

        private readonly List<IAggregatedMetricEmitter> _emitters;

        /// <summary>
        /// This dictionary is replaced rather than cleared on each extraction, so the emitters keep
        /// the old batch while recording goes on into the new one.
        /// </summary>
        private Dictionary<string, AggregatedStatistics> _metricToStatistics;

        private readonly object _lock;

        private readonly object _emitTimeoutLock;

        private Stopwatch _durationWatch;

        private Timer _timer;

        private volatile bool _isStopped;

        public MetricsEmitter(TimeSpan resetInterval, IMetricOptionsDb optionsDb, IEnumerable<IAggregatedMetricEmitter> emitters)  
        {
            _resetInterval = resetInterval;
            _optionsDb = optionsDb;
            _emitters = emitters.ToList();

            _metricToStatistics = new Dictionary<string, AggregatedStatistics>();

            _lock = new object();
            _emitTimeoutLock = new object();
            _timer = null;
        }

        public void EmitMetricValue(string metric, double value)
        {
            lock (_lock)
            {
                if (!_metricToStatistics.ContainsKey(metric))
                {
                    // Options are looked up on a metric's first value in each interval, because
                    // the dictionary is renewed after every emit.
                    AggregatedStatistics stat = AggregatedStatistics.FromOptions(_optionsDb.GetOptions(metric));
                    _metricToStatistics.Add(metric, stat);
                }
                _metricToStatistics[metric].AddValue(value);
            }
        }

        public void Start()
        {
            Preconditions.IsNull(_timer, "Start() called twice?");

            _durationWatch = Stopwatch.StartNew();
            // The first callback fires one interval after Start and then repeats every interval.
            _timer = new Timer(EmitTimeout, null, _resetInterval, _resetInterval);
        }

        public void Stop()
        {
            Preconditions.IsNotNull(_timer, "Stop() called before Start()?");
            Preconditions.IsTrue(!_isStopped, "Stop() called twice?");


            // The flag is set before the timer is disposed, so callbacks already queued return
            // early. The last, partial interval is then emitted under the emit lock, after any
            // emit that is already running.
            _isStopped = true; // ordering important
            _timer.Dispose();
            lock (_emitTimeoutLock)
            {
                CallListenerExceptionSafe();
            }
        }

        private void EmitTimeout(object unused)
        {
            // A callback that was already queued when Stop set the flag returns here and does not
            // emit a second batch.
            if (_isStopped)
            {
                return;
            }

            try
            {
                lock (_emitTimeoutLock) // very simple way to assure that emitting happens synchronously
                {
                    CallListenerExceptionSafe();
                }
            }
            catch (Exception exception) // who knows what happens in users code
            {
                LimitingTraceLogger.TraceWarning("Exception while emitting aggregates:", exception);
            }
        }

        private void CallListenerExceptionSafe()
        {
            // Extraction runs once per emit, and every emitter receives the same dictionary
            // instance.
            var metricToData = ExtractAndReset();

            foreach (IAggregatedMetricEmitter emitter in _emitters)
            {
                try
                {
                    emitter.Emit(metricToData);
                }
                catch (Exception exception) // users code can fail
                {
                    LimitingTraceLogger.TraceWarning("Exception in the listener: {0}", exception);
                }
            }
        }

        private Dictionary<string, AggregatedStatistics> ExtractAndReset()
        {
            Dictionary<string, AggregatedStatistics> extractedValues;
            lock (_lock)
            {
                // This measures the time since Start or since the last extraction; with a 60 s
                // interval, a Stop called 20 s into an interval flushes a batch of about 20 s.
                var duration = _durationWatch.Elapsed;
                // The restart happens under _lock together with the dictionary swap, so the next
                // batch's duration starts at that swap.
                _durationWatch.Restart();

                extractedValues = _metricToStatistics.ToDictionary(nameAndData => nameAndData.Key,
                                                               nameAndData => AddDurationToStatistics(nameAndData.Value, duration));

                _metricToStatistics = new Dictionary<string, AggregatedStatistics>();
            }

            return extractedValues;
        }

        /// <summary>
        /// This sets Duration on the existing statistics object in place and returns that same
        /// object.
        /// </summary>
        private AggregatedStatistics AddDurationToStatistics(AggregatedStatistics statistics, TimeSpan duration)
        {
            statistics.Duration = duration;
            return statistics;
        }
    }
}
