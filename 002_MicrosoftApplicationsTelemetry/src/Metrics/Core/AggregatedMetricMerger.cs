using System.Collections.Generic;
using Microsoft.Applications.Telemetry.Diagnostics;

namespace Microsoft.Applications.Telemetry.Metrics
{
    namespace Core
    {
        /// <summary>
        /// Merges a given number of Emit calls into one Emit call to a provided emitter.
        /// </summary>
        class AggregatedMetricMerger : IAggregatedMetricEmitter
        {
            /// <summary>
            /// Number of Emit calls gathered before one merged emission. A value of 1 or less emits
            /// on every call.
            /// </summary>
            private readonly int _callsToMerge;
            private readonly List<IAggregatedMetricEmitter> _emitters;

            private Dictionary<string, AggregatedStatistics> _metricToStatistics;
            private readonly object _lock;
            /// <summary>
            /// Counts Emit calls since the last emission, whether or not they carried any metrics.
            /// </summary>
            private int _mergedCalls;

            /// <summary>
            /// Initializes a new instance of the <see cref="AggregatedMetricMerger"/> class.
            /// </summary>
            /// <param name="callsToMerge">The number of emit calls to queue before emitting.</param>
            /// <param name="emitters">The emitters to emit to.</param>
            internal AggregatedMetricMerger(int callsToMerge, List<IAggregatedMetricEmitter> emitters)
            {
                _callsToMerge = callsToMerge;
                _emitters = emitters;

                _metricToStatistics = new Dictionary<string, AggregatedStatistics>();
                _lock = new object();
                _mergedCalls = 0;
            }

            /// <summary>
            /// Emits the specified aggregated metrics. Maintains calls count to know when it is time to emit.
            /// </summary>
            /// <param name="toEmit">To emit.</param>
            public void Emit(Dictionary<string, AggregatedStatistics> toEmit)
            {
                Dictionary<string, AggregatedStatistics> toEmitIfSet = null;
                lock (_lock)
                {
                    foreach (var pair in toEmit)
                    {
                        if (!_metricToStatistics.ContainsKey(pair.Key))
                        {
                            // The first statistics for a key are stored as given. Only later ones
                            // produce a new merged object.
                            _metricToStatistics[pair.Key] = pair.Value;
                        }
                        else
                        {
                            // Example: with three calls to merge, three calls that each carry
                            // "reads" produce one emission. Its "reads" entry holds the samples of
                            // all three intervals.
                            _metricToStatistics[pair.Key] = AggregatedStatistics.Merge(_metricToStatistics[pair.Key], pair.Value);
                        }
                    }
                    ++_mergedCalls;

                    if (_mergedCalls >= _callsToMerge)
                    {
                        // Extract aggregated values from dictionary
                        toEmitIfSet = ExtractAndResetNoLock();
                    }
                }

                // Emit outside of the lock
                if (toEmitIfSet != null)
                {
                    // Runs outside the lock so a slow emitter doesn't block producers. Emissions
                    // from different threads can therefore overlap.
                    CallListenerExceptionSafe(toEmitIfSet);
                }
            }

            /// <summary>
            /// Calls <code>Emit</code> on merging inner emitter, and catches exceptions of every call to measurement core
            /// not to damage other producers.
            /// </summary>
            /// <param name="toEmit">Aggregated metrics to emit.</param>
            private void CallListenerExceptionSafe(Dictionary<string, AggregatedStatistics> toEmit)
            {
                foreach (var emitter in _emitters)
                {
                    try
                    {
                        // Each emitter is isolated. An exception is traced, and the remaining
                        // emitters still receive the batch.
                        emitter.Emit(toEmit);
                    }
                    catch (System.Exception ex)
                    {
                        LimitingTraceLogger.TraceWarning("Exception in the listener: {0}", ex);
                    }
                }
            }

            /// <summary>
            /// Metrics stored to emit. Resets state.
            /// </summary>
            /// <remarks>Doesn't grab the lock - that should be done by appropriate thread.</remarks>
            /// <returns></returns>
            private Dictionary<string, AggregatedStatistics> ExtractAndResetNoLock()
            {
                Dictionary<string, AggregatedStatistics> result = _metricToStatistics;
                // The swapped-out dictionary goes to the emitters while new calls fill a fresh
                // one, so the two never share state.
                _metricToStatistics = new Dictionary<string, AggregatedStatistics>();
                _mergedCalls = 0;
                return result;
            }
        }
    }
}
