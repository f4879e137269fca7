/*
 * Accepts telemetry records from callers, stamps each with the time it was added and an optional
 * tenant token, validates them and passes them to an inbound queue manager that admits records
 * against a shared pool of memory tokens sized by RecordsKeptInMemoryLimit. A batcher task moves
 * records from the internal queue into lists on a sender queue, which a fixed number of send tasks
 * drain, each with its own package sender but all sharing one exponential retry policy. Tokens go
 * back to the pool through event handlers registered in the constructor when packages are sent,
 * fail, or are dropped for reasons other than the memory limit. Flushing sends new traffic to a
 * secondary queue and waits for the primary path to empty. Disposal flushes, stops the optional
 * counter-polling thread, then waits for the batcher and the senders in order, and asserts that
 * every token was returned.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Applications.Telemetry.Diagnostics;
using Microsoft.Applications.Telemetry.Events;
using Microsoft.Applications.Telemetry.DataModels;
using Microsoft.Applications.Telemetry.Settings;
using Microsoft.Applications.Telemetry.External;

namespace Microsoft.Applications.Telemetry
{
    /// <summary>
    /// Telemetry Manager class, handles the batching and sending of records.
    /// </summary>
    internal class TelemetryManagerImpl : ITelemetryManager, IDisposable
    {
        #region Private fields
        private readonly TelemetryManagerSettings _settings;
        private readonly TelemetryManagerEvents _events;
        /// <summary>
        /// Caps how many records are held in memory across the whole pipeline. Tokens come back
        /// through the handlers in RegisterReturningMemoryTokens, and StopAndWait asserts that
        /// InUse is zero at the end.
        /// </summary>
        private readonly TokenPool _recordsInMemoryTokenPool;
        /// <summary>
        /// Not readonly: the constructor may rebuild it with counters disabled, and Dispose sets it
        /// to null.
        /// </summary>
        private AllTelemetryManagerCounters _counters;
        private readonly InboundQueueManager _inboundQueueManager;
        /// <summary>
        /// Carries finished batches from the batcher to every send task; all send tasks dequeue
        /// from this one queue.
        /// </summary>
        private readonly SynchronizedWaitingQueue<List<RecordWithMetadata>> _toSenderQueue;
        private readonly RecordBatcherTask _recordBatcherTask;
        private readonly SendTask[] _sendTasks;
        private readonly Thread _pollingThread;

        /// <summary>
        /// Volatile because the polling thread reads it on every pass while StopAndWait clears it
        /// from another thread.
        /// </summary>
        private volatile Boolean _pollingTaskRunning = true;
        /// <summary>
        /// Set once by StopAndWait, so a second Dispose does not stop the pipeline again.
        /// </summary>
        private volatile Boolean _stoppingStarted;
        /// <summary>
        /// Caches tenant tokens that already passed validation. It is also the lock object, because
        /// many sending threads share it.
        /// </summary>
        private HashSet<String> _validTokenCollection;
        #endregion

        #region Public properties
        public TelemetryManagerSettings Settings
        {
            get { return _settings; }
        }
        #endregion

        #region Public methods
        public TelemetryManagerImpl(TelemetryManagerSettings settings)
        {
            _settings = Preconditions.IsNotNull(settings, "Settings parameter must not be null.");
            Trace.TraceInformation("TelemetryManagerImpl creation started");

            _events = new TelemetryManagerEvents();

            // If counter registration throws InvalidOperationException, the shared settings object
            // is switched to counters-disabled and the counters are rebuilt. Because settings and
            // _settings are the same object, the PerformanceCountersEnabled check further down
            // sees the fallback, and no polling thread is started.
            try
            {
                _counters = new AllTelemetryManagerCounters(_events,
                    settings.PerformanceCountersEnabled,
                    settings.PerformanceCountersCategoryName);
            }
            catch (InvalidOperationException exc)
            {
                Trace.TraceError("Performance counter registration failed. Error: {0}", exc.Message);
                Trace.TraceInformation("Initializing the telemetry manager with performance counters disabled.");
                _settings.DisablePerformanceCounters();
                _counters = new AllTelemetryManagerCounters(_events,
                    settings.PerformanceCountersEnabled,
                    settings.PerformanceCountersCategoryName);
            }
            _recordsInMemoryTokenPool = new TokenPool(settings.RecordsKeptInMemoryLimit);
            // Runs before the batcher and send tasks are built, so any package event they raise
            // already finds the handlers that return tokens.
            RegisterReturningMemoryTokens();


            // Queue from the inbound manager to the batcher. Its capacity is unbounded because the
            // token pool limits the record count. The second argument is the dequeue wait in
            // milliseconds, taken from settings.
            var internalRecordQueue = new SynchronizedWaitingQueue<RecordWithMetadata>(
                int.MaxValue, // no limit for queue here, memory tokens are in charge here!
                (int) settings.SingleWaitingOnDequeueDurationWhenBatching.TotalMilliseconds);

            _inboundQueueManager = new InboundQueueManager(internalRecordQueue, _recordsInMemoryTokenPool);

            _toSenderQueue = new SynchronizedWaitingQueue<List<RecordWithMetadata>>(
                int.MaxValue, // no limit for queue here, memory tokens are in charge here!
                (int) settings.SingleWaitingOnDequeueDurationWhenBatching.TotalMilliseconds);

            BufferPoolInstances.Configure(_settings, _counters.BufferPoolerCounters);


            // Computed once from settings and handed to the batcher as its upper bound for a batch
            // in bytes.
            long maxDataPackageSizeInBytes = 
                DataPackageSizeHelper.ComputeMaximalRecordBatchSizeInBytes(settings);

            _recordBatcherTask = new RecordBatcherTask(internalRecordQueue,
                _toSenderQueue,
                settings,
                _counters.RecordBatcherTaskCounters,
                _counters.RecordSizeComputerTaskCounters,
                maxDataPackageSizeInBytes,
                _events);

            // A single policy instance is shared by every DataPackageSender created below.
            var retryPolicy = new ExponentialRetryPolicy(
                settings.BaseBackoffForSendingRetries,
                settings.MaxRetries,
                settings.MaxBackoffForSendingRetries);

            // One send task per ParallelSenderTasksNum. Each task gets its own DataPackageSender
            // but shares the sender queue, counters and events. With zero, no send task exists,
            // and the wait loop in StopAndWait does nothing.
            _sendTasks = new SendTask[settings.ParallelSenderTasksNum];
            for (var i = 0; i < _sendTasks.Length; ++i)
            {
                var packageSender = new DataPackageSender(settings, retryPolicy, _events, _counters.SendTaskCounters);
                _sendTasks[i] = new SendTask(packageSender, _toSenderQueue, settings, _counters.SendTaskCounters, _events);
            }

            // Polling exists only when counters are enabled. It is a background thread, so it does
            // not keep the process alive; StopAndWait ends it by clearing _pollingTaskRunning.
            if (settings.PerformanceCountersEnabled)
            {
                // Start polling thread
                _pollingThread = new Thread(() =>
                {
                    RecordQueueSizesAndResetStats(settings);
                });

                _pollingThread.IsBackground = true;
                _pollingThread.Start();
            }

            _validTokenCollection = new HashSet<String>();

            Trace.TraceInformation("TelemetryManagerImpl creation finished");
        }

        /// <summary>
        /// Static, so a counter category can be installed without building a manager; it uses
        /// "TelemetryManager" when no name is given.
        /// </summary>
        public static void InstallPerformanceCounterCategory(string categoryName = "TelemetryManager")
        {
            AllTelemetryManagerCounters.InstallCounterCategory(categoryName);
        }

        public void SendRecord(Record record)
        {
            Preconditions.IsNotNull(record, "Record parameter must not be null.");
            SendRecords(new List<Record>() {record});
        }

        public void SendRecords(IEnumerable<Record> records)
        {
            Preconditions.IsNotNull(records, "Records parameter must not be null.");
            _counters.TelemetryManagerCounters.RecordSendStart();

            // DateTime.UtcNow is read per record while ToList runs, so records in one call may get
            // slightly different TimeAdded values.
            var recordsWithMetadatas = records.Select(
                record => new RecordWithMetadata(record) {TimeAdded = DateTime.UtcNow})
                .ToList();
            SendRecordsWithMetadata(recordsWithMetadatas, records);
        }

        public void SendRecordWithToken(Record record, String tenantToken)
        {
            Preconditions.IsNotNull(record, "Record parameter must not be null.");
            SendRecordsWithToken(new List<Record>() {record}, tenantToken);
        }

        public void SendRecordsWithToken(IEnumerable<Record> records, String tenantToken)
        {
            // Tokens from the built-in set skip validation. Any other token is validated once and
            // then cached; the cache is shared by all sending threads, hence the lock. The token
            // is checked before records is null-checked, so a bad token throws even when records
            // is null.
            lock (_validTokenCollection)
            {
                if (!Constants.TenantTokens.ASTTenantTokensSet.Contains(tenantToken)
                    && !_validTokenCollection.Contains(tenantToken))
                {
                    Preconditions.IsValidToken(tenantToken, "The tenant token ({0}) is invalid.", tenantToken);
                    _validTokenCollection.Add(tenantToken);
                }
            }
            Preconditions.IsNotNull(records, "Records parameter must not be null.");
            _counters.TelemetryManagerCounters.RecordSendStart();
            // Same as SendRecords, except that every record also carries the already-checked
            // tenant token.
            var recordsWithMetadatas = records.Select(
                record => new RecordWithMetadata(record) {TimeAdded = DateTime.UtcNow, TenantToken = tenantToken})
                .ToList();

            SendRecordsWithMetadata(recordsWithMetadatas, records);
        }

        /// <summary>
        /// Validation runs over the whole list first, so a single invalid record throws
        /// ArgumentException and none of the call's records are queued.
        /// </summary>
        private void SendRecordsWithMetadata(List<RecordWithMetadata> recordsWithMetadatas, IEnumerable<Record> records)
        {
            ValidateRecords(recordsWithMetadatas);
            _counters.TelemetryManagerCounters.RecordsAdded(recordsWithMetadatas.Count());

            // The return value is the count admitted, and the code treats it as a prefix of the
            // list. Example: 10 records with 7 admitted logs 3 dropped and raises a dropped event
            // for the last 3 with reason MemoryLimitAchieved.
            int recordsAdded = 
                _inboundQueueManager.AddRecordsToProperQueueIfEnoughTokens(recordsWithMetadatas);

            if (recordsAdded != recordsWithMetadatas.Count())
            {
                LimitingTraceLogger.TraceWarning("Dropping [{0} items] Records because of not enough memory tokens.",
                    recordsWithMetadatas.Count - recordsAdded);
                records = records.Skip(recordsAdded);

                _events.TriggerPackageDropped(
                    recordsWithMetadatas.Skip(recordsAdded),
                    PackageDroppedArgs.Reason.MemoryLimitAchieved);
            }
            _counters.TelemetryManagerCounters.RecordSendEnd();
        }

        public TelemetryManagerEvents GetTelemetryManagerEvents()
        {
            return _events;
        }

        /// <exception cref="OperationCanceledException">Thrown if one of the events in the flushing process
        /// was cancelled.</exception>
        /// <exception cref="HttpError">Can be thrown by the server in case of overloaded server. See it for more 
        /// information. Inspect its Message to get to know whether the server sent delay argument.</exception>
        /// <exception cref="InvalidOperationException">It can be thrown in this ugly situation:
        /// [1] Some threads try to send records
        /// [2] Some thread waits on end of the flushing thread
        /// [3] Flushing process ends, so some errors now can occur.
        /// </exception>
        public async Task WaitUntilAllRecordsAreSentAsync()
        {
            // The finally block always removes the first secondary queue and reports the flush
            // duration, even when a wait throws.
            _counters.TelemetryManagerCounters.FlushStarted();
            var stopwatch = Stopwatch.StartNew();

            try
            {
                // While this flush runs, new records go to a secondary queue, so the waits below
                // only track records that were present when it began.
                await _inboundQueueManager.RedirectTrafficToNewSecondaryQueueAndWaitUntilItBecomesFirstAsync();
                await WaitUntilNoRecordsAsync();
            }
            finally
            {
                _inboundQueueManager.GetRidOfFirstSecondaryQueue();
                _counters.TelemetryManagerCounters.FlushFinished(stopwatch.Elapsed);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// A second Dispose skips StopAndWait because _stoppingStarted is already set, and skips
        /// counter disposal because _counters is null.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Request stopping - which waits for all sent
                if (!_stoppingStarted)
                {
                    StopAndWait();
                }
                // Dispose managed resources
                if (_counters != null)
                {
                    _counters.Dispose();
                    _counters = null;
                }
            }
        }

        /// <exception cref="OperationCanceledException">Thrown if one of the events in the flushing process
        /// was cancelled.</exception>
        /// <exception cref="HttpError">Can be thrown by the server in case of overloaded server. See it for more 
        /// information. Inspect its Message to get to know whether the server sent delay argument.</exception>
        /// <exception cref="InvalidOperationException">It can be thrown in this ugly situation:
        /// [1] Some threads try to send records
        /// [2] Some thread waits on end of the flushing thread
        /// [3] Flushing process ends, so some errors now can occur.</exception>
        private void StopAndWait()
        {
            Trace.TraceInformation("StopAndWait requested in TelemetryManagerImpl");
            // Guards against a second stop; Dispose already checks the flag, so this catches any
            // other caller.
            Preconditions.IsTrue(!_stoppingStarted,
                "RequestStopAndWait() called twice?");
            _stoppingStarted = true;
            try
            {
                // First wait for sending all records
                Task.Factory.StartNew(() => this.WaitUntilAllRecordsAreSentAsync()).Result.Wait();
            }
            catch (Exception exc)
            {
                Trace.TraceWarning("Flush failed when disposing TelemetryManager. Exception {0}", exc);
            }

            // Joining can take up to one PerfCounterQueuePollingInterval because the thread sleeps
            // between passes; the loop resets the stats counters once more before it exits.
            if (_pollingThread != null)
            {
                _pollingTaskRunning = false;
                _pollingThread.Join();
                Trace.TraceInformation("Finished queue recording and stats resets");
            }

            // Shutdown goes from the front of the pipeline to the back: input is closed, then the
            // batcher is waited for, then each sender, so every stage ends after the stage that
            // feeds it.
            _inboundQueueManager.StopAcceptingRecords();
            Trace.TraceInformation("Marked inbound queue from user as complete adding");

            _recordBatcherTask.Wait();
            Trace.TraceInformation("Finished waiting for _recordBatcherTask");

            for (int i = 0; i < _sendTasks.Length; ++i)
            {
                _sendTasks[i].Wait();
                Trace.TraceInformation("Finished waiting for _sendTasks ({0}/{1})", i + 1, _sendTasks.Length);
            }

            // After all senders finish, every admitted record should have returned its token
            // through the sent, failed or dropped handlers.
            Preconditions.AreEqual(0L, _recordsInMemoryTokenPool.InUse, "All tokens should be returned!");
        }

        // Precondition: No other thread is adding records in these moments!
        private async Task WaitUntilNoRecordsAsync()
        {
            // Timed so that both waits share one WaitUntilNoRecordsTimeout budget. For example, a
            // 30 s timeout whose first wait takes 12 s leaves 18 s for the second.
            var stopwatch = Stopwatch.StartNew();

            await Loop.WaitForConditionAsync(
                () => _inboundQueueManager.GetPrimaryToBatcherQueueCount(true) == 0,
                _settings.WaitUntilNoRecordsTimeout,
                _settings.WaitUntilNoRecordsCheckingInterval);

            // The previous action need not have completed all remaining records - there is
            // a waiting timeout.
            _recordBatcherTask.RequestFlush();
            // This wait is broader than the first: it counts records anywhere outside the
            // secondary queues, not only in the primary queue to the batcher.
            await Loop.WaitForConditionAsync(
                () =>
                {
                    return _inboundQueueManager.GetNumOfRecordsNotInSecondaryQueues() == 0;
                },
                _settings.WaitUntilNoRecordsTimeout.Add(stopwatch.Elapsed.Negate()),
                _settings.WaitUntilNoRecordsCheckingInterval);
        }

        /// <summary>
        /// Stops at the first record whose IsValid fails and puts its id, timestamp, types and the
        /// returned reason into the exception message.
        /// </summary>
        private static void ValidateRecords(IEnumerable<RecordWithMetadata> records)
        {
            foreach (var recordWithMetadata in records)
            {
                Record record = recordWithMetadata.Record;
                String reason = null;
                if (!record.IsValid(out reason))
                {
                    throw new ArgumentException(string.Format(
                        "SendRecord() called with invalid Record! Id: {0}, Timestamp: {1}, Type: {2}, EventType: {3}. Reason: {4}",
                        record.Id, record.Timestamp, record.Type, record.EventType, reason));
                }
            }
        }

        /// <summary>
        /// Each pass reports tokens in use, the record counts in the secondary and primary queues,
        /// and the sender queue length. That length is read without a lock, so it is only a
        /// snapshot. Stats reset once the elapsed time exceeds StatsResetInterval: with 1 s polling
        /// and a 60 s interval, that is roughly every 61st pass.
        /// </summary>
        private void RecordQueueSizesAndResetStats(TelemetryManagerSettings settings)
        {
            var perfCounterQueuePollingInterval = settings.PerfCounterQueuePollingInterval;
            var statsResetInterval = settings.StatsResetInterval;
            var stopwatch = Stopwatch.StartNew();

            while (_pollingTaskRunning)
            {
                _counters.TelemetryManagerCounters.TokensInUse(_recordsInMemoryTokenPool.InUse);
                _counters.TelemetryManagerCounters.ReportRecordNumInSecondaryQueues
                    (_inboundQueueManager.GetNumOfRecordsInSecondaryQueues());

                _counters.RecordBatcherTaskCounters.RecordQueueSize(
                    _inboundQueueManager.GetPrimaryToBatcherQueueCount(false));

                _counters.SendTaskCounters.RecordQueueLength(_toSenderQueue.CountWithoutLock);

                if (stopwatch.ElapsedMilliseconds > statsResetInterval.TotalMilliseconds)
                {
                    ResetStatsCounters();
                    stopwatch.Restart();
                }

                Thread.Sleep(perfCounterQueuePollingInterval);
            }
            ResetStatsCounters();
        }

        private void ResetStatsCounters()
        {
            foreach (var counter in _counters.AllStatsCounters())
            {
                counter.Reset();
            }
        }

        /// <summary>
        /// This function must be called within the constructor, otherwise
        /// there is danger of memory token leak!
        /// </summary>
        private void RegisterReturningMemoryTokens()
        {
            // Sent and failed packages each give back one token per record, and the gauge is
            // updated right after.
            _events.AllPackageSendFailed += delegate(object sender, PackageSendFailedArgs args)
            {
                _recordsInMemoryTokenPool.ReturnTokens(args.Records.Count());
                _counters.TelemetryManagerCounters.TokensInUse(_recordsInMemoryTokenPool.InUse);
            };
            _events.AllPackageSent += delegate(object sender, PackageSentArgs args)
            {
                _recordsInMemoryTokenPool.ReturnTokens(args.Records.Count());
                _counters.TelemetryManagerCounters.TokensInUse(_recordsInMemoryTokenPool.InUse);
            };
            _events.AllPackageDropped += delegate(object sender, PackageDroppedArgs args)
            {
                switch (args.DroppingReason)
                {
                    // These records were refused at admission in SendRecordsWithMetadata and never
                    // held tokens, so nothing is returned.
                    case PackageDroppedArgs.Reason.MemoryLimitAchieved:
                        break;
                    case PackageDroppedArgs.Reason.SingleRecordTooBig:
                    case PackageDroppedArgs.Reason.Unknown:
                        _recordsInMemoryTokenPool.ReturnTokens(args.Records.Count());
                        _counters.TelemetryManagerCounters.TokensInUse(_recordsInMemoryTokenPool.InUse);
                        break;
                    default:
                        // Any reason not listed throws from inside the event handler, which is
                        // raised on whichever thread dropped the package.
                        throw new NotImplementedException(
                            string.Format("Unknown dropping reason {0}", args.DroppingReason));
                }
            };
        }
        #endregion
    }
}
