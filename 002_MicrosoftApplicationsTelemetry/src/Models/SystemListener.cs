using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Applications.Telemetry.Metrics;
using Microsoft.Applications.Telemetry.Patterns.Listeners;
using Microsoft.Applications.Telemetry.External;

namespace Microsoft.Applications.Telemetry.Models
{
    /// <summary>
    /// System provider for AI SDK. This provides functions to help add provider tracking to 
    /// system events. There is a cost associated with adding providing system metrics.
    /// </summary>
    public class SystemListener : IDisposable
    {
        /// <summary>
        /// Null until MonitorUnhandledExceptions is first called, and null again after Dispose.
        /// </summary>
        internal UnhandledExceptionListener UnhandledExceptionListener;

        // store a list of loggers and the number of logger consumers
        internal Dictionary<String, EventLogListener> EventLogListenerDictionary = new Dictionary<String, EventLogListener>();

        /// <summary>
        /// Created by the first MonitorPerfCounters call. Later calls add their counters to this
        /// same scheduler.
        /// </summary>
        internal PerfCounterScheduler PerfCounterScheduler;

        ILogger _logger;
        /// <summary>
        /// Once set, every Monitor call returns without effect, and Dispose runs its cleanup only
        /// once.
        /// </summary>
        bool _disposed;

        /// <summary>
        /// Constructor of SystemListener
        /// </summary>
        /// <param name="logger">Logger instance for uploading systems errors. </param>
        public SystemListener(ILogger logger = null)
        {
            // Every listener created by this instance shares this logger.
            this._logger = logger ?? InternalLogManager.GetLogger();
        }

        /// <summary>
        /// Add event source to the current EventLogListener otherwise create one and start listening. 
        /// Once an event source is added it can't be removed and instead should be disposed of.
        /// Multiple calls to the same EventLogSource only update the event log entry types when given.
        /// </summary>
        /// <param name="eventLogSource">Source name to read from the EventLog channel.</param>
        /// <param name="eventLogEntryTypesToSend">One or more event log entry types to allow passing to ISyslogger.
        /// Multiple event log entry types will be |ed together. Default is ignoring verbose, information, security, and successful audits.</param>
        public void MonitorEventLog(string eventLogSource, IEnumerable<EventLogEntryType> eventLogEntryTypesToSend = null)
        {
            if (_disposed) return;

            // Keys use the default ordinal, case-sensitive string comparer, so sources that differ
            // only in case get separate listeners. A null source throws ArgumentNullException
            // here.
            if (!EventLogListenerDictionary.ContainsKey(eventLogSource))
            {
                EventLogListenerDictionary.Add(eventLogSource, new EventLogListener(eventLogSource, _logger, eventLogEntryTypesToSend));
            }
            else if (eventLogEntryTypesToSend != null)
            {
                // For a known source, a null type list keeps the current types rather than
                // resetting them.
                EventLogListenerDictionary[eventLogSource].EventLogEntryTypes = eventLogEntryTypesToSend;
            }
        }

        /// <summary>
        /// Optional logging of unhandled exceptions to ILogger. Unhandled exceptions in a service will cause that service to be shutdown and is something windows believes could cause issues (blue screens, etc) and should be addressed as quickly as possible.
        /// </summary>
        public void MonitorUnhandledExceptions()
        {
            if (_disposed) return;

            // Repeat calls keep the single subscription this instance already holds.
            if (UnhandledExceptionListener == null)
            {
                UnhandledExceptionListener = new UnhandledExceptionListener(_logger);
            }
        }

        /// <summary>
        /// Add PerfCounter to the PerfCounter scheduler. The PerfCounterScheduler will start monitoring and reporting the given counters at the next Cadence heartbeat.
        /// If the PerfCounter scheduler already exists then the new perf counter will be monitored in addition to what is already being monitored.
        /// Using .Net PerfCounter https://msdn.microsoft.com/en-us/library/system.diagnostics.performancecounter(v=vs.110).aspx
        /// </summary>
        /// <param name="perfCounters">The names of the perf counters to monitor.</param>
        /// <param name="cadence">How often to report the perfcounters. Minimum of 10 seconds.</param>
        public void MonitorPerfCounters(List<string> perfCounters, TimeSpan? cadence = null)
        {
            if (_disposed) return;

            if (PerfCounterScheduler == null)
            {
                PerfCounterScheduler = new PerfCounterScheduler(_logger, perfCounters);
                // The default cadence is applied only when the scheduler is created. A later call
                // without a cadence leaves whatever cadence is already in effect.
                PerfCounterScheduler.Cadence = InternalLogManager.Settings.DefaultPerformanceCounterCadence;
            }
            else
            {
                PerfCounterScheduler.SchedulePerfCounters(perfCounters);
            }

            // Runs after creation so that an explicit cadence also overrides the default on the
            // first call.
            if (cadence != null)
            {
                PerfCounterScheduler.Cadence = cadence.Value;
            }
        }

        /// <summary>
        /// Call Dispose (Stop) to disable the System Listener.  This will dispose of the unhandled exception listener and all event log readers, disable threads and delegates with an attempt to flush vital assets and data.  If additional MonitorEventLog or MonitorUnhandledExceptions calls are made after Dispose they will be ignored. The Dispose call can take up to 10 s (the maximum amount of time we give other applications when they call us for Dispose on systems using Applications for an extended period of time).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            // Standard dispose pattern: keeps a finalizer in a derived type from running after
            // explicit disposal.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Call Dispose (Stop) to disable the System Listener.  
        /// This will dispose of the unhandled exception listener and all event log 
        /// readers, disable threads and delegates with an attempt to flush vital assets and data.
        /// If additional MonitorEventLog or MonitorUnhandledExceptions calls are made after Dispose 
        /// they will be ignored. The Dispose call can take up to 10 s (the maximum amount of time 
        /// we give other applications when they call us for Dispose on systems using Applications 
        /// for an extended period of time).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed) return;

            if (disposing)
            {
                // Unsubscribes from unhandled exceptions first, then resets the perf counters,
                // then flushes each event log listener.
                if (UnhandledExceptionListener != null)
                {
                    UnhandledExceptionListener.FlushAndDispose();
                    UnhandledExceptionListener = null;
                }

                if (PerfCounterScheduler != null)
                {
                    PerfCounterScheduler.Reset();
                    PerfCounterScheduler = null;
                }

                foreach (var entry in EventLogListenerDictionary)
                {
                    entry.Value.FlushAndDispose();
                }
                // Dropped only after every listener is flushed. MonitorEventLog never reaches it
                // afterwards, because it checks _disposed first.
                EventLogListenerDictionary = null;

                // Set only on the disposing path, so a call with disposing false leaves the
                // listener usable.
                _disposed = true;
            }
        }
    }
}
