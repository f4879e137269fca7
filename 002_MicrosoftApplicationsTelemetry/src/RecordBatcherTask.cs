/*
 * Runs a background thread that moves records from an inbound queue into size-limited batches
 * handed to an outbound queue. Each pass takes up to a configured number of records with a
 * timeout. It checks each record's size through RecordSizeComputer, which may drop it, and passes
 * the rest to RecordBatcherHandler for batching. A take that returns nothing lets batches whose
 * records have waited long enough be flushed. Other threads can set a flush flag that the worker
 * consumes at its next pass; once the inbound queue completes, all batches are flushed and the
 * outbound queue is marked finished.
 */
namespace Microsoft.Applications.Telemetry
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;

    using Microsoft.Applications.Telemetry.Diagnostics;
    using Microsoft.Applications.Telemetry.Settings;
    using Microsoft.Applications.Telemetry.External;
    using Microsoft.Applications.Telemetry.Events;

    internal class RecordBatcherTask
    {
        private readonly SynchronizedWaitingQueue<RecordWithMetadata> _inboundQueue;
        private readonly SynchronizedWaitingQueue<List<RecordWithMetadata>> _outboundQueue;
        private readonly TelemetryManagerSettings _settings;
        private readonly TelemetryManagerEvents _events;
        private readonly Thread _thread;
        private readonly RecordBatcherTaskCounters _batcherCounters;
        private readonly RecordBatcherHandler _batcherHandler;
        private readonly RecordSizeComputer _sizeComputer;

        /// <summary>
        /// Volatile because RequestFlush writes it from other threads while the worker thread reads
        /// and clears it.
        /// </summary>
        private volatile bool _flushRequested;

        public RecordBatcherTask(
            SynchronizedWaitingQueue<RecordWithMetadata> inboundQueue,
            SynchronizedWaitingQueue<List<RecordWithMetadata>> outboundQueue,
            TelemetryManagerSettings settings,
            RecordBatcherTaskCounters batcherCounters,
            RecordSizeComputerTaskCounters sizeComputerCounters,
            long maximalRecordBatchSizeInBytes,
            TelemetryManagerEvents events)
        {
            // The same limit is given to both the batching handler and the size computer below.
            Preconditions.IsTrue(maximalRecordBatchSizeInBytes > 0, nameof(maximalRecordBatchSizeInBytes) + ": {0}", maximalRecordBatchSizeInBytes);

            _inboundQueue = inboundQueue.IsNotNull(nameof(inboundQueue));
            _outboundQueue = outboundQueue.IsNotNull(nameof(outboundQueue));
            _settings = settings.IsNotNull("configuration");
            _batcherCounters = batcherCounters.IsNotNull(nameof(batcherCounters));
            _events = events;
		   
            _batcherHandler = new RecordBatcherHandler(outboundQueue, settings, batcherCounters, maximalRecordBatchSizeInBytes);
            _sizeComputer = new RecordSizeComputer(maximalRecordBatchSizeInBytes, events, sizeComputerCounters);

            // Starting in the constructor means processing begins as soon as the object exists; as
            // a background thread it does not keep the process alive.
            _thread = new Thread(ProcessQueue);
            _thread.IsBackground = true;
            _thread.Start();
            Trace.TraceInformation("RecordBatcherTask with ID {0} started.", _thread.ManagedThreadId);
        }

        /// <summary>
        /// Blocks until ProcessQueue exits, which follows completion of the inbound queue and the
        /// final flush.
        /// </summary>
        public void Wait()
        {
            _thread.Join();
        }

        /// <summary>
        /// Only sets a flag; the flush runs on the worker thread at its next pass, which can be up
        /// to one dequeue timeout later.
        /// </summary>
        public void RequestFlush()
        {
            _flushRequested = true;
        }

        internal bool IsRunning()
        {
            return _thread.IsAlive;
        }

        private void ProcessQueue()
        {
            // Completion is checked only between passes, so records already dequeued are processed
            // before the loop exits.
            while (!_inboundQueue.IsComplete())
            {
                LinkedList<RecordWithMetadata> records = null;

                try
                {
                    ForceFlushIfRequested();

                    _batcherCounters.RecordTakeStarted();
                    bool lastDequeueTimedOut;
                    var dequeuedRecords = _inboundQueue.DequeueSafe(_settings.MaxRecordNumToDequeueAtOneTimeByBatcher, (int)_settings.SingleWaitingOnDequeueDurationWhenBatching.TotalMilliseconds, out lastDequeueTimedOut);
                    _batcherCounters.RecordTakeEnd();

                    if (!dequeuedRecords.Any())
                    {
                        _batcherCounters.TakeFromQueueReturnedNoRecord();

                        // An idle take still lets batches whose records have waited long enough be
                        // flushed.
                        _batcherHandler.FlushBatchesIfRecordsWaitLongEnough();
                        continue;
                    }

                    // Copied into a linked list so that processed records can be removed one by
                    // one, leaving exactly the unprocessed ones if an exception occurs.
                    records = new LinkedList<RecordWithMetadata>(dequeuedRecords);

                    while (records.Count > 0)
                    {
                        ProcessSingleRecord(records.First.Value);

                        // Removal comes after processing, so a record that throws is still in the
                        // list and is reported as dropped along with the rest.
                        records.RemoveFirst();
                    }
                }
                catch (Exception e)
                {
                    // records is null when the failure happens before anything was dequeued; then
                    // nothing is reported and the loop continues.
                    if (records != null)
                    {
                        _events.TriggerPackageDropped(records, PackageDroppedArgs.Reason.Unknown);

                        LimitingTraceLogger.TraceError("Caught exception while running RecordBatcherTask. Exception was: {0}, records count: {1}", e, records.Count);
                    }
                }
            }

            // The final flush comes before the producers are marked complete, so the outbound
            // consumer receives the last batches before it sees the end.
            _batcherHandler.ForceFlushAllBatches();
            _outboundQueue.MarkAllProducersAreCompleted();
        }

        private void ForceFlushIfRequested()
        {
            if (!_flushRequested)
            {
                return;
            }

            // Cleared before flushing, so a request that arrives during the flush triggers another
            // flush on the next pass.
            _flushRequested = false;

            _batcherHandler.ForceFlushAllBatches();
        }

        private void ProcessSingleRecord(RecordWithMetadata record)
        {
            // Dropped records stop here; any status other than validated or dropped fails the
            // precondition.
            RecordSizeComputer.Result recordStatus = _sizeComputer.ComputeSizeAndDropIfTooBig(record);
            if (recordStatus != RecordSizeComputer.Result.SizeComputedAndValidated)
            {
                Preconditions.AreEqual((int)recordStatus, (int)RecordSizeComputer.Result.RecordDropped, "not expected status");
                return;
            }

            _batcherHandler.AddRecordToAppropriateBatch(record);
        }
    }
}
