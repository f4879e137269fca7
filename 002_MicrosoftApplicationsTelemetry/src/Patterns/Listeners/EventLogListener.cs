namespace Microsoft.Applications.Telemetry.Patterns.Listeners
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using Microsoft.Applications.Telemetry.External;

    /// <summary>
    /// Listener to logs which are written on the Event log (Windows Event log)
    /// Can be enabled/disabled by setting the corresponding boolean flag.
    /// </summary>
    internal class EventLogListener
    {
        /// <summary>
        /// Set only under the write lock and read only under the read lock, so no entry is
        /// forwarded once FlushAndDispose has taken the lock.
        /// </summary>
        private bool _disposingStarted;
        private readonly ReaderWriterLockSlim _eventLogListenerLock = new ReaderWriterLockSlim();

        /// <summary>
        /// Event log listener to listen for any event log publications.
        /// Note that this class does not guarantee serial execution of logManager APIs.
        /// </summary>
        private EventLog _eventLog;

        /// <summary>
        /// The data logger
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Copy of Event log entry types
        /// </summary>
        internal IEnumerable<EventLogEntryType> EventLogEntryTypes = new List<EventLogEntryType>() { EventLogEntryType.Error, EventLogEntryType.FailureAudit };

        /// <summary>
        /// Gets or sets a value indicating whether [event log monitoring enabled].
        /// </summary>
        public bool EventLogsMonitoringEnabled
        {
            get
            {
                // False when the source did not exist at construction, and after FlushAndDispose
                // has cleared the event log.
                return (_eventLog != null) && _eventLog.EnableRaisingEvents;
            }
            set
            {
                if (_eventLog != null)
                {
                    _eventLog.EnableRaisingEvents = value;
                    return;
                }

                // Also reached after FlushAndDispose, because that method sets _eventLog to null.
                throw new ArgumentException("Event log monitoring not initialized");
            }
        }

        internal EventLogListener(string eventLogSource, ILogger logger, IEnumerable<EventLogEntryType> eventLogEntryTypesToSend = null)
        {
            Preconditions.IsNotNullOrEmpty(eventLogSource, "eventLogSource should not be null or empty");
            this._logger = Preconditions.IsNotNull(logger, "Logger is required.");

            // When the source is missing, no EventLog is created and the listener stays inert.
            // Only a single failure event records the setup problem.
            if (EventLog.SourceExists(eventLogSource))
            {
                this._eventLog = new EventLog
                    {
                        Source = eventLogSource
                    };

                // Null keeps the default filter of Error and FailureAudit entries.
                if (eventLogEntryTypesToSend != null)
                {
                    this.EventLogEntryTypes = eventLogEntryTypesToSend;
                }

                // The handler is attached before raising is enabled, so it is in place when the
                // first entry is delivered.
                this._eventLog.EntryWritten += this.EventLogEntryWrittenHandler;
                this.EventLogsMonitoringEnabled = true;
            }
            else
            {
                this._logger.LogFailure(
    "Event log monitoring setup failure",
    "The entry log source provided does not exist. No failure events will be generated for the provided entry source (" + eventLogSource + ").",
    "Event Log Errors",
    Guid.NewGuid().ToString());
            }
        }

        /// <summary>
        /// Flush and dispose.
        /// </summary>
        public void FlushAndDispose()
        {
            // Taking the write lock waits for any handler holding the read lock. No handler then
            // touches the EventLog while it is disposed.
            this._eventLogListenerLock.EnterWriteLock();
            this._disposingStarted = true;

            if (this._eventLog != null)
            {
                // This must run while _eventLog is still non-null, because the setter throws once
                // the field is null.
                this.EventLogsMonitoringEnabled = false;

                this._eventLog.EntryWritten -= this.EventLogEntryWrittenHandler;
                this._eventLog.Dispose();
                this._eventLog = null;
            }

            this._eventLogListenerLock.ExitWriteLock();
        }

        /// <summary>
        /// Provided an event log entry this method will return us the corresponding property
        /// object to create a LogFailure event from it.
        /// Note that this method is internal just for the unit tests to run this method, in all other scenarios the method should not be used from outside the listener class.
        /// </summary>
        /// <param name="entry">The event log entry. This is used to construct the corresponding properties.</param>
        /// <returns>An EventProperties object containing information from the event log entry.</returns>
        internal EventProperties GetPropertiesFromEventLogEntry(EventLogEntry entry)
        {
            EventProperties properties = new EventProperties();
            properties.Name = "EventLogFailure";
            properties.SetProperty("Source", entry.Source, PiiType.None);
            properties.SetProperty("MachineName", entry.MachineName, PiiType.None);
            properties.SetProperty("UserName", entry.UserName, PiiType.None);
            properties.SetProperty("InstanceId", entry.InstanceId);
            properties.SetProperty("CategoryNumber", (long)entry.CategoryNumber);
            // The implicit conversion keeps the entry's time and attaches the offset that matches
            // its DateTime kind.
            properties.SetProperty("TimeGenerated", (DateTimeOffset)entry.TimeGenerated);
            properties.SetProperty("TimeWritten", (DateTimeOffset)entry.TimeWritten);

            return (properties);
        }

        /// <summary>
        /// Provided an event log entry this method will create a LogFailure event from it
        /// using the pre-existing mechanisms built into the various APIs of the ILogger interface.
        /// Note that this method is internal just for the unit tests to run this method, in all other scenarios the method should not be used from outside the listener class.
        /// </summary>
        /// <param name="entry">The event log entry to create the event for.</param>
        internal void CreateFailureEventForEventLogEntry(EventLogEntry entry)
        {
            EventProperties eventProperties = this.GetPropertiesFromEventLogEntry(entry);

            // The event name joins entry type, source and instance id, for example
            // "Error_MySource_1000". Each event gets a new GUID as its id.
            this._logger.LogFailure(
                entry.EntryType + "_" + entry.Source + "_" + entry.InstanceId.ToString(),
                entry.Message,
                "Event Log Errors",
                Guid.NewGuid().ToString(),
                eventProperties);
        }

        #region Event Handlers

        /// <summary>
        /// Event handler for handling changes to the event log.
        /// </summary>
        /// <param name="source">The object which threw the entry written event.</param>
        /// <param name="entryLog">Arguments passed to the Event log hook.</param>
        private void EventLogEntryWrittenHandler(object source, EntryWrittenEventArgs entryLog)
        {
            // Several handlers may hold the read lock at once, but none can run concurrently with
            // FlushAndDispose.
            this._eventLogListenerLock.EnterReadLock();
            try
            {
                EventLogEntry lastEntry = entryLog.Entry;

                // This is checked after the lock is taken, so an entry that races with disposal is
                // dropped rather than logged.
                if (!this._disposingStarted)
                {
                    if (this.EventLogEntryTypes.Contains(lastEntry.EntryType))
                    {
                        this.CreateFailureEventForEventLogEntry(lastEntry);
                    }
                }
            }
            finally
            {
                // Released even when logging the entry throws, so FlushAndDispose can still
                // take the write lock.
                this._eventLogListenerLock.ExitReadLock();
            }
        }

        #endregion
    }
}
