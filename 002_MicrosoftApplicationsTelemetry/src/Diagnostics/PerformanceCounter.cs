/*
 * Wraps one Windows performance counter so that every write does nothing while the shared
 * registration tools report counters disabled. The constructor only registers the counter's
 * creation data together with its Dispose and CreateCounter callbacks. The underlying counter is
 * opened later, when the tools raise their creation event, and released when they raise their
 * clean-up event. Registration therefore has to happen before the tools' CreateCounters call.
 */
namespace Microsoft.Applications.Telemetry.Diagnostics
{
    using System;
    using System.Diagnostics;
    using Microsoft.Applications.Telemetry.External;

    /// <summary>
    /// A wrapper around the performance counters. The class is mainly used for encapsulation reasons.
    /// </summary>
    internal sealed class PerformanceCounter : IDisposable
    {
        private readonly PerformanceCountersRegistrationTools _registrationTools;

        private System.Diagnostics.PerformanceCounter _counter;

        public PerformanceCounter(PerformanceCountersRegistrationTools registrationTools, string counterName, string description, PerformanceCounterType type)
        {
            Preconditions.IsNotNullOrEmpty(counterName, "counter name");
            Preconditions.IsNotNullOrEmpty(description, "description");
            _registrationTools = Preconditions.IsNotNull(registrationTools, "registrationTools");
            // The lambda captures counterName so that the counter can be opened by that name once
            // the category exists.
            _registrationTools.Register(new CounterCreationData(counterName, description, type), Dispose, () => CreateCounter(counterName));
        }

        ~PerformanceCounter()
        {
            Dispose(false);
        }

        public void SetRawValue(long newValue)
        {
            if (_registrationTools.CountersEnabled)
            {
                _counter.RawValue = newValue;
            }
        }

        public long GetRawValue()
        {
            // The writers skip silently when counters are disabled, but reading goes through
            // Preconditions.IsTrue instead.
            Preconditions.IsTrue(_registrationTools.CountersEnabled, "Trying to get value of performance counter when it is disabled");
            return _counter.RawValue;
        }

        public void IncrementBy(long incrementBy)
        {
            if (_registrationTools.CountersEnabled)
            {
                _counter.IncrementBy(incrementBy);
            }
        }

        public void Increment()
        {
            if (_registrationTools.CountersEnabled)
            {
                _counter.Increment();
            }
        }

        public void Decrement()
        {
            if (_registrationTools.CountersEnabled)
            {
                _counter.Decrement();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void CreateCounter(string name)
        {
            // If the tools found registered counters missing without admin rights, they switch
            // CountersEnabled off before raising creation. This method then returns here and
            // _counter stays null.
            if (!_registrationTools.CountersEnabled)
            {
                return;
            }

            Preconditions.IsTrue(PerformanceCounterCategory.Exists(_registrationTools.CategoryName), "Failed to find category [{0}] for counter [{1}]. Please install the counter category first, or disable the performancecounters,", _registrationTools.CategoryName, name);
            // The counter is opened writable (readOnly false) with an empty instance name, which
            // matches the single-instance category the tools create.
            _counter = new System.Diagnostics.PerformanceCounter(_registrationTools.CategoryName, name, string.Empty, false);
        }

        private void Dispose(bool disposing)
        {
            if (disposing && _counter != null)
            {
                _counter.Dispose();
                // Nulling the field makes a repeated Dispose call skip this block.
                _counter = null;
            }
        }
    }
}
