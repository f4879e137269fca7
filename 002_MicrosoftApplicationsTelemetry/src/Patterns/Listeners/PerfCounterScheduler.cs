/*
 * Periodically samples system performance counters and logs each value as a sampled metric.
 * Counter paths of the form \category\name or \category(instance)\name are parsed, a "*" instance
 * is expanded to every instance that exists at the time, and each counter is stored under its
 * canonical path. A timer fires at the cadence, which defaults to 30 seconds and cannot go lower
 * unless the bounds are relaxed. The timer handler logs each counter's NextValue while holding
 * callbackLock, and scheduling and Reset take the same lock. The timer starts on the first
 * non-empty schedule call and stops on Reset.
 */
using Microsoft.Applications.Telemetry;
using Microsoft.Applications.Telemetry.Diagnostics;
using Microsoft.Applications.Telemetry.External;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Timers;
using PerformanceCounter = System.Diagnostics.PerformanceCounter;

namespace Microsoft.Applications.Telemetry.Patterns.Listeners
{
    internal class PerfCounterScheduler
    {
        internal static readonly TimeSpan fastestAllowedCadence = TimeSpan.FromSeconds(30);

        internal TimeSpan Cadence {
            get
            {
                return _cadence;
            }

            set
            {
                // The bound check applies only while useCadenceBounds is set. The timer interval
                // is updated as well, so the new cadence governs the following ticks.
                Preconditions.IsTrue(!useCadenceBounds || value >= fastestAllowedCadence, $"Cadence cannot be more frequent than once every {fastestAllowedCadence.TotalSeconds} seconds!");
                scheduledRecordTimer.Interval = value.TotalMilliseconds;
                _cadence = value;
            }
        }

        /// <summary>
        /// Keyed by the canonical ToString form, so scheduling the same path again replaces the
        /// stored counter object.
        /// </summary>
        internal Dictionary<string, PerformanceCounter> ScheduledCounters = new Dictionary<string, PerformanceCounter>();

        private readonly object callbackLock = new object();
        /// <summary>
        /// A System.Timers.Timer, so Elapsed runs on a thread-pool thread, concurrently with
        /// callers of this class.
        /// </summary>
        private Timer scheduledRecordTimer = new Timer(fastestAllowedCadence.TotalMilliseconds);

        private TimeSpan _cadence = fastestAllowedCadence;

        private struct ParsedCounter
        {
            public string category;
            public string counterName;
            public string instance;

            // Expects counter input of the form \category\name or \category(instance)\name.
            public ParsedCounter(string counter)
            {
                // The pattern requires a leading backslash and exactly one more backslash, with
                // neither part containing another backslash.
                Preconditions.IsTrue(Regex.IsMatch(counter, @"^\\[^\\]*\\[^\\]*$"), "Invalid format of performance counter name");

                if (HasInstance(counter))
                {
                    // Worked example: for \Processor(_Total)\% Processor Time, categoryAndInstance
                    // is "Processor(_Total)", which is 17 characters with open at index 9. That
                    // gives the category "Processor" and the instance Substring(10, 6), which is
                    // "_Total". This assumes ")" is the last character before the second
                    // backslash.
                    var instanceEndPos = counter.IndexOf('\\', 1);
                    var categoryAndInstance = counter.Substring(1, instanceEndPos - 1);

                    counterName = counter.Substring(instanceEndPos + 1);

                    var open = categoryAndInstance.IndexOf('(');
                    
                    category = categoryAndInstance.Substring(0, open);
                    instance = categoryAndInstance.Substring(open + 1, categoryAndInstance.Length - open - 2);
                }
                else
                {
                    var instanceEndPos = counter.IndexOf('\\', 1);

                    category = counter.Substring(1, instanceEndPos - 1);
                    counterName = counter.Substring(instanceEndPos + 1);

                    instance = null;
                }
            }
            
            public ParsedCounter(string category, string name, string instance = null)
            {
                this.category = category;
                this.counterName = name;
                this.instance = instance;
            }

            // Generate parsed counters for a * instance.
            public List<ParsedCounter> GenerateWildcardInstanceParsedCounters()
            {
                Preconditions.IsTrue(this.instance.Equals("*"), "GenerateWildcardInstanceParsedCounters may only be used by ParsedCounters with instance *.");
                var parsedCounters = new List<ParsedCounter>();

                var category = new PerformanceCounterCategory(this.category);
                // Only the instances existing at this moment are expanded; instances that appear
                // later are not scheduled.
                var instances = category.GetInstanceNames();

                foreach (var instance in instances)
                {
                    parsedCounters.Add(new ParsedCounter(this.category, this.counterName, instance));
                }
                return parsedCounters;
            }

            public override string ToString()
            {
                // Rebuilds the canonical path, which serves as both the dictionary key and the
                // logged metric name.
                return instance == null ?
                    @"\" + category + @"\" + counterName :
                    @"\" + category + "(" + instance + @")\" + counterName;
            }

            public PerformanceCounter ToPerformanceCounter()
            {
                return new PerformanceCounter(category, counterName, instance);
            }

            // Checks if counter contains a parenthesized part, which is treated as the instance.
            private static bool HasInstance(string counter)
            {
                // Looks for a "(" followed later by ")" anywhere in the whole path string.
                return Regex.IsMatch(counter, @"^.*\(.*\).*$");
            }
        }

        private readonly ILogger _logger;
        private bool isInitialized;
        private bool useCadenceBounds = true;

        private readonly EventProperties _eventProperties;

        internal PerfCounterScheduler(ILogger logger, List<string> perfCounters)
        {
            // Built once and reused for every metric logged by the timer handler.
            _eventProperties = CreatePerfCounterProperties();

            Preconditions.IsNotNull(perfCounters, "perfCounters is required.");
            _logger = Preconditions.IsNotNull(logger, "Logger is required.");

            SchedulePerfCounters(perfCounters);
        }

        internal void SchedulePerfCounters(List<string> perfCounters)
        {
            lock (callbackLock)
            {
                // we initialize lazily, since some clients may never call this method, so no need to consume resources.
                if (!isInitialized)
                {
                    // Attaches the Elapsed handler only once, on the first scheduling call.
                    Initialize();
                }
                // An empty list leaves the timer in its current state.
                if (perfCounters.Count > 0)
                {
                    // Select is lazy, so parsing happens inside the foreach. If an invalid entry
                    // comes after valid ones, the earlier entries are already stored when it
                    // fails.
                    var parsedCounters = perfCounters.Select(counterName => new ParsedCounter(counterName));

                    foreach (var parsedCounter in parsedCounters)
                    {
                        if (parsedCounter.instance == "*")
                        {
                            var wildcardCounters = parsedCounter.GenerateWildcardInstanceParsedCounters();

                            foreach (var wildcardCounter in wildcardCounters)
                            {
                                ScheduledCounters[wildcardCounter.ToString()] = wildcardCounter.ToPerformanceCounter();
                            }
                        }
                        else
                        {
                            ScheduledCounters[parsedCounter.ToString()] = parsedCounter.ToPerformanceCounter();
                        }
                    }
                    scheduledRecordTimer.Start();
                }
            }
        }

        internal void Reset()
        {
            // Under the tick's lock, so no tick is enumerating the counters while they go.
            lock (callbackLock)
            {
                foreach (var counter in ScheduledCounters.Values)
                {
                    counter.Dispose();
                }

                ScheduledCounters.Clear();
                scheduledRecordTimer.Stop();
                useCadenceBounds = true;
                // Set after useCadenceBounds is restored; the value equals the minimum, so the
                // bound check passes.
                Cadence = fastestAllowedCadence;
            }
        }

        /// <summary>
        /// Expects the canonical form. A "*" path is stored under its expanded instance paths, not
        /// under the "*" form.
        /// </summary>
        internal bool CounterIsScheduled(string perfCounter)
        {
            return ScheduledCounters.ContainsKey(perfCounter);
        }

        internal void RelaxCadenceLimitsForTest()
        {
            useCadenceBounds = false;
        }

        internal void EnforceCadenceLimits()
        {
            // Raises any faster cadence to 30 seconds before the bounds are restored, so the
            // setter's check passes.
            Cadence = Cadence < fastestAllowedCadence ? fastestAllowedCadence : Cadence;
            useCadenceBounds = true;
        }

        private void Initialize()
        {
            scheduledRecordTimer.Elapsed += scheduledRecordTimer_Elapsed;
            isInitialized = true;
        }

        private void scheduledRecordTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // TryEnter means a tick that finds the lock held, by a previous tick, scheduling or
            // Reset, is skipped rather than queued.
            if (System.Threading.Monitor.TryEnter(callbackLock))
            {
                try
                {
                    // An exception stops the remaining counters for this tick. The error is
                    // traced, and the next tick starts again from the first counter.
                    foreach (var counter in ScheduledCounters)
                    {
                        _logger.LogSampledMetric(counter.Key, counter.Value.NextValue(), null, null, null, null, _eventProperties);
                    }
                }
                catch (Exception ex)
                {
                    LimitingTraceLogger.TraceError("An error has occurred with sending a performance counter at "
                        + DateTime.UtcNow + ". Error: " + ex.GetType() + ". Stack trace: " + ex.StackTrace);
                }
                finally
                {
                    System.Threading.Monitor.Exit(callbackLock);
                }
            }
        }

        private static EventProperties CreatePerfCounterProperties()
        {
            return new EventProperties()
            {
                Name = "PerformanceCounter"
            };
        }
    }
}
