/*
 * Turns a stream of pushed values into four Windows counters holding minimum, maximum, number of
 * samples and average. Values accumulate in a Stats object under its SyncRoot lock. Only Reset
 * copies the current figures into the counters and starts a fresh window. The counters are
 * registered with the shared tools in the constructor and opened when the tools raise creation, so
 * Push and Reset rely on that having happened whenever counters are enabled.
 */
namespace Microsoft.Applications.Telemetry.Diagnostics
{
    using System;
    using System.Diagnostics;
    using Microsoft.Applications.Telemetry.External;

    /// <summary>
    /// A wrapper for a group of counters. The class adds very little to the performance counter, and is merely used for comfort.
    /// </summary>
    internal class StatsCounter : IDisposable
    {
        private readonly PerformanceCountersRegistrationTools _registrationTools;

        private System.Diagnostics.PerformanceCounter _minCounter;
        private System.Diagnostics.PerformanceCounter _maxCounter;
        private System.Diagnostics.PerformanceCounter _numSamplesCounter;
        private System.Diagnostics.PerformanceCounter _averageCounter;

        private Stats _stats;

        public StatsCounter(PerformanceCountersRegistrationTools registrationTools, string counterName, string description)
        {
            Preconditions.IsNotNullOrEmpty(counterName, "counter name");
            Preconditions.IsNotNullOrEmpty(description, "description");
            // Also adds this instance to the list the tools return from GetAllStatsCounters.
            registrationTools.RegisterStatCounter(this);
            _registrationTools = Preconditions.IsNotNull(registrationTools, "registrationTools");
            // For a counterName of "Batcher Batch size in bytes", the four counters are named with
            // the suffixes Minimum, Maximum, NumberOfSamples and Average. All four are
            // NumberOfItems64, so they display the raw value as set.
            var min = new System.Diagnostics.CounterCreationData(
                counterName + " Minimum",
                "Minimum of " + description,
                System.Diagnostics.PerformanceCounterType.NumberOfItems64);
            var max = new System.Diagnostics.CounterCreationData(
                counterName + " Maximum",
                "Maximum of " + description,
                System.Diagnostics.PerformanceCounterType.NumberOfItems64);
            var counter = new System.Diagnostics.CounterCreationData(
                counterName + " NumberOfSamples",
                "Counter of " + description,
                System.Diagnostics.PerformanceCounterType.NumberOfItems64);
            var mean = new System.Diagnostics.CounterCreationData(
                counterName + " Average",
                "Average of " + description,
                System.Diagnostics.PerformanceCounterType.NumberOfItems64);
            // The creation lambda captures the four derived names, so CreateCounters opens exactly
            // the counters registered here.
            registrationTools.Register(
                new CounterCreationData[] { min, max, counter, mean },
                Dispose,
                () => this.CreateCounters(min.CounterName, max.CounterName, counter.CounterName, mean.CounterName));

            _stats = new Stats();
        }

        ~StatsCounter()
        {
            Dispose(false);
        }

        /// <summary>
        /// Resets the counters everything begins from fresh start.
        /// </summary>
        public void Reset()
        {
            // Reset holds the same lock that Push uses, so a snapshot never mixes values from two
            // windows. Stats locks SyncRoot again inside, which Monitor allows on the same thread.
            lock (_stats.SyncRoot)
            {
                if (_registrationTools.CountersEnabled)
                {
                    // Convert.ToInt64 rounds to the nearest whole number, with ties to even.
                    // Pushes of 3, 7 and 8 publish min 3, max 8, samples 3 and average 6, while an
                    // average of 2.5 publishes 2. A value outside the long range throws
                    // OverflowException, and the counters after it in this block keep their old
                    // values.
                    try
                    {
                        // This is not thread-safe, hence the lock
                        _minCounter.RawValue = Convert.ToInt64(_stats.GetMin());
                        _maxCounter.RawValue = Convert.ToInt64(_stats.GetMax());
                        _numSamplesCounter.RawValue = _stats.GetNumberOfSamples();
                        _averageCounter.RawValue = Convert.ToInt64(_stats.GetAverage());
                    }
                    catch (OverflowException)
                    {
                        // Discard: This could happen in random moments
                    }

                    // The window is cleared even when publishing overflowed, so the next Reset
                    // reports only later pushes.
                    _stats.Reset();
                }
            }
        }

        /// <summary>
        /// Pushes the value to computing the statistics.
        /// </summary>
        /// <param name="number">The number.</param>
        public void Push(long number)
        {
            // Values pushed while counters are disabled are dropped rather than kept for later.
            if (_registrationTools.CountersEnabled)
            {
                lock (_stats.SyncRoot)
                {
                    _stats.Push(number);
                }
            }
        }

        /// <summary>
        /// Dispose releases resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns the live Stats object, not a copy, so its values change with later pushes and
        /// resets.
        /// </summary>
        public Stats GetStats() => _stats;

        private void CreateCounters(string minName, string maxName, string counterName, string averageName)
        {
            if (_registrationTools.CountersEnabled)
            {
                Preconditions.IsTrue(PerformanceCounterCategory.Exists(_registrationTools.CategoryName), "Failed to find category [{0}].", _registrationTools.CategoryName);
                _minCounter = new System.Diagnostics.PerformanceCounter(_registrationTools.CategoryName, minName, String.Empty, false);
                _maxCounter = new System.Diagnostics.PerformanceCounter(_registrationTools.CategoryName, maxName, String.Empty, false);
                _numSamplesCounter = new System.Diagnostics.PerformanceCounter(_registrationTools.CategoryName, counterName, String.Empty, false);
                _averageCounter = new System.Diagnostics.PerformanceCounter(_registrationTools.CategoryName, averageName, String.Empty, false);
            }
        }

        private void Dispose(bool disposing)
        {
            // Finalization passes false and leaves the counters alone. Disposal comes from the
            // tools' clean-up event or from a direct Dispose call.
            if (disposing)
            {
                NullSafeDispose(_minCounter);
                NullSafeDispose(_maxCounter);
                NullSafeDispose(_numSamplesCounter);
                NullSafeDispose(_averageCounter);
            }
        }

        private void NullSafeDispose(IDisposable disposable)
        {
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
    }
}
