/*
 * Sends each record to a RecordBatcher chosen by its tenant token, and records without a token go
 * to one primary batcher. Every batcher shares the settings, counters and size cap and pushes
 * flushed batches into a single outbound queue. The time-based and forced flush calls go to every
 * batcher in turn. Each batcher holds back soft-limit flushes when that queue already holds enough
 * batches.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Applications.Telemetry.Diagnostics;
using Microsoft.Applications.Telemetry.External;
using Microsoft.Applications.Telemetry.Settings;

namespace Microsoft.Applications.Telemetry
{
    /// <summary>
    /// Handles RecordBatchers managing
    /// </summary>
    [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "NR")]
    internal class RecordBatcherHandler
    {
        /// <summary>
        /// Dictionary key of the batcher for records with no token. A record whose token equals
        /// this text would also land in that batcher.
        /// </summary>
        private const string _primaryBatcher = "PrimaryBatcher";
        readonly long _maximalRecordBatchSizeInBytes;
        readonly RecordBatcherTaskCounters _batcherCounters;
        readonly SynchronizedWaitingQueue<List<RecordWithMetadata>> _outboundQueue;
        readonly TelemetryManagerSettings _settings;
        /// <summary>
        /// Batchers are added the first time a token appears and are never removed here.
        /// </summary>
        private Dictionary<string, RecordBatcher> _batcherDictionary;


        internal RecordBatcherHandler(SynchronizedWaitingQueue<List<RecordWithMetadata>> outboundQueue,
            TelemetryManagerSettings settings, RecordBatcherTaskCounters batcherCounters,
            long maximalRecordBatchSizeInBytes)
        {
            _outboundQueue = Preconditions.IsNotNull(outboundQueue, "outboundQueue");
            _settings = Preconditions.IsNotNull(settings, "configuration");
            _batcherCounters = Preconditions.IsNotNull(batcherCounters, "batcherCounters");
            _maximalRecordBatchSizeInBytes = maximalRecordBatchSizeInBytes;
            _batcherDictionary = new Dictionary<string, RecordBatcher>();
            _batcherDictionary.Add(_primaryBatcher, new RecordBatcher(settings, batcherCounters,
                maximalRecordBatchSizeInBytes, BatchFlushed, IsEnoughWorkForConsumersInOutboundQueue));
        }

        internal void FlushBatchesIfRecordsWaitLongEnough()
        {
            foreach (KeyValuePair<string, RecordBatcher> batcher in _batcherDictionary)
            {
                batcher.Value.FlushIfRecordsWaitLongEnough();
            }
        }

        internal void ForceFlushAllBatches()
        {
            foreach (KeyValuePair<string, RecordBatcher> batcher in _batcherDictionary)
            {
                batcher.Value.ForceFlush();
            }
        }

        /// <summary>
        /// Example: the first record for token "t1" creates and stores a batcher, and later "t1"
        /// records reuse it. A null or empty token always goes to the primary batcher.
        /// </summary>
        internal void AddRecordToAppropriateBatch(RecordWithMetadata record)
        {
            RecordBatcher batcher;
            if (!string.IsNullOrEmpty(record.TenantToken))
            {
                if (_batcherDictionary.TryGetValue(record.TenantToken, out batcher))
                {
                    batcher.AddRecord(record);
                }
                else
                {
                    batcher = new RecordBatcher(_settings, _batcherCounters, _maximalRecordBatchSizeInBytes,
                        BatchFlushed, IsEnoughWorkForConsumersInOutboundQueue);
                    _batcherDictionary.Add(record.TenantToken, batcher);
                    batcher.AddRecord(record);
                }
            }
            else
            {
                batcher = _batcherDictionary[_primaryBatcher];
                batcher.AddRecord(record);
            }
        }
        
        private void BatchFlushed(List<RecordWithMetadata> recordWithMetadatas)
        {
            // EnqueueSafe takes a list of items, so the single batch is wrapped in a one-element
            // list.
            var listToSendToQueue = new List<List<RecordWithMetadata>> { recordWithMetadatas };
            _outboundQueue.EnqueueSafe(listToSendToQueue);
        }

        bool IsEnoughWorkForConsumersInOutboundQueue()
        {
            // Example: with a threshold of 3 and three batches queued this returns true, so count
            // and time flushes wait. The count is read without the queue's lock, so it can lag
            // behind concurrent changes.
            return _settings.BatchesNumWaitingForSendingToKeepBatching <= _outboundQueue.CountWithoutLock;
        }
    }
}
