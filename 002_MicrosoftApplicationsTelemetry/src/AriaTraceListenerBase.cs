namespace Microsoft.Applications.Telemetry
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using Microsoft.Applications.Telemetry.DataTags;
    using Microsoft.Applications.Telemetry.Settings;

    /// <summary>
    /// Audit trace listener base. Please use this base as standard (ast) means to submit Trace logs
    /// </summary>
    public class AriaTraceListenerBase : TraceListener
    {
        #region PrivateFields

        /// <summary>
        /// Default source. Will be used in case 'source' param is null/empty in trace* methods below.
        /// </summary>
        protected const string AriaTraceDefaultSource = "Ast_Trace_Source";

        /// <summary>
        /// Default name for custom (if user sets PerformanceCountersEnabled to true) perf counters 'custom' category.
        /// </summary>
        private const string DefaultPerformanceCountersCategoryName = "AriaTraceListenerTelemetryManager";

        // Default expected (in case no other split indication from user)
        private readonly string _eventName;

        private TelemetryManager _telemetryManager;

        private bool _splitTracesByLevel;

        #endregion

        /// <summary>
        /// Creates an internal instance of our audit trace listener.
        /// </summary>
        /// <param name="settingsBuilder">TelemetryManager's settings builder</param>
        /// <param name="defaultFilteringLevel">
        /// Set the trace events that should be considered as the default: reported by user (injected or default instance) to ARIAs.
        /// </param>
        /// <param name="splitTracesByLevel">If true, the trace level is appended to the event name</param>
        /// <param name="eventName">Aria event name</param>
        protected internal AriaTraceListenerBase(
            TelemetryManagerSettingsBuilder settingsBuilder,
            SourceLevels defaultFilteringLevel,
            string eventName,
            bool splitTracesByLevel = false)
        {
            // Filter is set first so every trace override can screen events. Events below
            // defaultFilteringLevel are dropped before any record is built.
            Filter = new EventTypeFilter(defaultFilteringLevel);
            // This must run before Build below, because it fills in defaults on the builder that
            // the built settings then carry.
            InjectSettings(settingsBuilder);
            _eventName = eventName;
            _splitTracesByLevel = splitTracesByLevel;

            // The listener owns this manager and releases it in Dispose(bool).
            _telemetryManager = new TelemetryManager(settingsBuilder.Build());
        }

        #region Public methods

        /// <summary>
        /// Gets the telemetry manager events.
        /// </summary>
        public Events.TelemetryManagerEvents GetTelemetryManagerEvents()
        {
            return _telemetryManager.GetTelemetryManagerEvents();
        }

        /// <summary>
        /// Gets the settings for the telemetry manager.
        /// </summary>
        public TelemetryManagerSettings GetReadOnlyTelemetryManagerSettings()
        {
            return _telemetryManager.Settings;
        }

        /// <summary>
        /// Ignored; use TraceInformation, TraceWarning or TraceError instead.
        /// </summary>
        /// <param name="message">string message</param>
        [Obsolete("Please use TraceInformation|Warning|Error instead of Write/WriteLine")]
        public override void Write(string message)
        {
        }

        /// <summary>
        /// Ignored; use TraceInformation, TraceWarning or TraceError instead.
        /// </summary>
        /// <param name="message">string message</param>
        [Obsolete("Please use TraceInformation|Warning|Error instead of Write/WriteLine")]
        public override void WriteLine(string message)
        {
        }

        /// <summary>
        /// Trace data. Data will be serialized as regular string.
        /// </summary>
        /// <param name="eventCache">event cache</param>
        /// <param name="source">source name</param>
        /// <param name="eventType">trace event type</param>
        /// <param name="id">trace id</param>
        /// <param name="data">data item to trace. needs to implement ToString() in order to read it</param>
        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
        {
            // Each override applies the filter itself, and a null Filter lets every event through.
            // Message and data are passed as empty or null, so a filter that inspects them sees
            // nothing; only source, type and id can decide.
            if (Filter != null &&
                !Filter.ShouldTrace(eventCache, source, eventType, id, string.Empty, null, null, null))
            {
                return;
            }

            // The single item is wrapped in an array so tag discovery works the same way as in the
            // params overload.
            var tags = DataTagsHelper.FindTags(new object[] { data });

            // A null item is still logged, with an empty message.
            SendLog(eventCache, source, eventType, id, data != null ? data.ToString() : string.Empty, tags);
        }

        /// <summary>
        /// Trace data. Data will be serialized as string with comma separator.
        /// </summary>
        /// <param name="eventCache">event cache</param>
        /// <param name="source">source name</param>
        /// <param name="eventType">trace event type</param>
        /// <param name="id">trace id</param>
        /// <param name="data">array of data items to trace. Each one needs to implement ToString() in order to read it</param>
        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, params object[] data)
        {
            if (Filter != null &&
                !Filter.ShouldTrace(eventCache, source, eventType, id, string.Empty, null, null, null))
            {
                return;
            }

            var tags = DataTagsHelper.FindTags(data);

            // Null items are dropped before joining, e.g. {1, null, "a"} becomes "1, a". A null
            // array gives an empty message.
            string strData = data != null ? string.Join(", ", (from v in data where v != null select v).ToArray()) : string.Empty;
            SendLog(eventCache, source, eventType, id, strData, tags);
        }

        /// <summary>
        /// Trace event
        /// </summary>
        /// <param name="eventCache">event cache</param>
        /// <param name="source">source name</param>
        /// <param name="eventType">trace event type</param>
        /// <param name="id">trace id</param>
        /// <param name="message">message text</param>
        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
        {
            if (Filter != null &&
                !Filter.ShouldTrace(eventCache, source, eventType, id, string.Empty, null, null, null))
            {
                return;
            }

            // A plain message has no objects to scan, so no tags are looked up and SendLog gets
            // null tags.
            SendLog(eventCache, source, eventType, id, message);
        }

        /// <summary>
        /// Trace event with args
        /// </summary>
        /// <param name="eventCache">event cache</param>
        /// <param name="source">source name</param>
        /// <param name="eventType">trace event type</param>
        /// <param name="id">trace id</param>
        /// <param name="format">message format</param>
        /// <param name="args">args</param>
        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
        {
            if (Filter != null &&
                !Filter.ShouldTrace(eventCache, source, eventType, id, string.Empty, null, null, null))
            {
                return;
            }

            var tags = DataTagsHelper.FindTags(args);

            // Start from the raw format so that a null args array or a format that fails still
            // logs something.
            string msg = format;
            try
            {
                if (args != null)
                {
                    // A format with more placeholders than args, e.g. "{0} {1}" with one arg,
                    // throws FormatException, and the raw format is kept.
                    msg = string.Format(format, args);
                }
            }
            catch (FormatException)
            {
                // fall back to original 'unformatted' string
            }

            SendLog(eventCache, source, eventType, id, msg, tags);
        }

        /// <summary>
        /// Gets a value indicating whether this instance is thread safe.
        /// </summary>
        public override bool IsThreadSafe
        {
            get
            {
                // With Trace.UseGlobalLock off, true lets callers reach this listener concurrently
                // without locking on it.
                return true;
            }
        }

        /// <summary>
        /// Releases resources from telemetry manager.
        /// </summary>
        /// <param name="disposing">If true, resources from telemetry manager are released.</param>
        protected override void Dispose(bool disposing)
        {
            // Nulling the field makes a second Dispose a no-op.
            if (disposing && _telemetryManager != null)
            {
                _telemetryManager.Dispose();
                _telemetryManager = null;
            }
        }

        #endregion

        private DataModels.Record PrepareLogRecord(
            TraceEventCache eventCache,
            string source,
            TraceEventType eventType,
            int id,
            string message,
            IEnumerable<IDataTag> tags)
        {
            string sEventType = Enum.GetName(typeof(TraceEventType), eventType);
            // With splitting on, the level name is appended, e.g. "MyEvent" at Warning becomes
            // "MyEvent_Warning". Otherwise every level shares one event name.
            string eventName = _splitTracesByLevel ? _eventName + "_" + sEventType : _eventName;

            // Records come from a shared pool. Reset and Init clear anything left from an earlier
            // use before any field is filled.
            var log = BufferPoolInstances.Records.TakeItem();

            log.Reset();

            log.Init();

            log.EventType = eventName;
            log.ResultDetail = message;
            log.RecordType = DataModels.RecordType.TraceLog;
            log.Type = "Log";
            // ActivityId is read from the calling thread's correlation manager, so records from
            // one logical operation carry the same id.
            log.ContextIds.Add("Trace.CorrelationManager.ActivityId", Trace.CorrelationManager.ActivityId.ToString());
            log.Extension.Add("EventSource", source);
            log.Extension.Add("TraceEventType", sEventType);
            // Invariant culture keeps the number free of locale-specific formatting.
            log.Extension.Add("EventId", id.ToString(CultureInfo.InvariantCulture));
            // eventCache is dereferenced here, so it must not be null.
            log.Extension.Add("ProcessId", eventCache.ProcessId.ToString(CultureInfo.InvariantCulture));
            log.Extension.Add("ThreadId", eventCache.ThreadId);
            DataTagsHelper.ApplyTags(tags, log);

            return log;
        }

        /// <summary>
        /// Mutates the caller's builder in place. Only values the caller left unset are filled in,
        /// and performance counters are always turned off afterwards, whatever the caller set.
        /// </summary>
        private static void InjectSettings(TelemetryManagerSettingsBuilder settingsBuilder)
        {
            if (!settingsBuilder.MaxBatchingWaitingThreshold.HasValue)
            {
                settingsBuilder.MaxBatchingWaitingThreshold = BatchingThreshold;
            }

            if (string.IsNullOrEmpty(settingsBuilder.PerformanceCountersCategoryName))
            {
                settingsBuilder.PerformanceCountersCategoryName = DefaultPerformanceCountersCategoryName;
            }

            // Tuning for AriaTrace. Don't change unless you are 100% sure of the impact.
            settingsBuilder.PerformanceCountersEnabled = false;
        }

        private void SendLog(
            TraceEventCache eventCache,
            string source,
            TraceEventType eventType,
            int id,
            string message,
            IEnumerable<IDataTag> tags = null)
        {
            var log = PrepareLogRecord(eventCache, source, eventType, id, message, tags);

            _telemetryManager.SendRecord(log);
        }

        // This is the value for the hardcoded batching threshold in this class.
        // You should change this only if you change the constants in the Batcher. 
        internal static readonly TimeSpan BatchingThreshold = TimeSpan.FromSeconds(20);

    }
}
