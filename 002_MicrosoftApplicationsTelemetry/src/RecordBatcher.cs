/*
 * Fills one batch of records at a time and passes it to the flush callback once it reaches a byte,
 * count or waiting-time limit. AddRecord first flushes if the incoming record would not fit, then
 * appends it, then checks the limits. The size limit always causes a flush. The count and
 * waiting-time limits cause a flush only when the consumer callback says the outbound queue is not
 * already busy. FlushIfRecordsWaitLongEnough runs the same check with no new record, so time-based
 * flushes can happen while no records arrive, and ForceFlush sends any batch that is not empty.
 * After each flush a new list replaces the old one, so the batcher never touches a handed-off list
 * again.
 */
#define TRACE
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Microsoft.Applications.Telemetry.Diagnostics;
using Microsoft.Applications.Telemetry.External;
using Microsoft.Applications.Telemetry.Settings;

namespace Microsoft.Applications.Telemetry
{
    /// <summary>
    /// Logic for batching records
    /// </summary>
    [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "NR")]
    internal class RecordBatcher
    {
        // === Static entities ===
        internal enum FlushReason
        {
            /// <summary>
            /// Reported when no limit has been hit; CheckConditionsAndFlushBatchIfNeeded uses it as
            /// the starting value.
            /// </summary>
            NoFlush = 0,
            SizeLimit = 1,
            CountLimit = 2,
            WaitingTime = 3
        }

        readonly TelemetryManagerSettings _settings;

        /// <summary>
        /// Must be positive. It caps both a whole batch and, through AddRecord's range check, any
        /// single record.
        /// </summary>
        readonly long _maximalRecordBatchSizeInBytes;

        readonly RecordBatcherTaskCounters _counters;

        readonly Action<List<RecordWithMetadata>> _batchFlushedAction;
        /// <summary>
        /// Returns true when consumers already have enough queued work; a true result holds back
        /// soft-limit flushes.
        /// </summary>
        readonly Func<bool> _isEnoughWorkForConsumersFunc;
        
        // === dynamic entities ===
        /// <summary>
        /// Current batch which is filling up with records.
        /// Its size should not be greater than maximalRecordBatchSizeInBytes.
        /// </summary>
        List<RecordWithMetadata> _currentBatch;

        /// <summary>
        /// Holds the sum of each record's (serialized) SizeBytes, plus some per-record overhead,
        /// as predicted by SizeComputer.
        /// </summary>
        long _currentBatchSizeBytes;

        /// <summary>
        /// Stopwatch for checking the time spent for batching a record.
        /// </summary>
        Stopwatch _currentBatchStopwatch;

        // === methods ===
        public RecordBatcher(TelemetryManagerSettings settings,
                             RecordBatcherTaskCounters counters,
                             long maximalRecordBatchSizeInBytes,
                             Action<List<RecordWithMetadata>> batchFlushedFunc,
                             Func<bool> isEnoughWorkForConsumersFunc)
        {
            Preconditions.IsTrue(maximalRecordBatchSizeInBytes > 0,
                "maximalRecordBatchSizeInBytes: {0}",
                maximalRecordBatchSizeInBytes);
            
            _settings = Preconditions.IsNotNull(settings, "configuration");
            _counters = Preconditions.IsNotNull(counters, "counters");
            _batchFlushedAction = Preconditions.IsNotNull(batchFlushedFunc, "batchFlushedFunc");
            _isEnoughWorkForConsumersFunc = Preconditions.IsNotNull(isEnoughWorkForConsumersFunc, "isEnoughWorkForConsumersFunc");

            _maximalRecordBatchSizeInBytes = maximalRecordBatchSizeInBytes;
            
            // assure that we have correct state
            ResetBatch();

            Trace.TraceInformation(
                "RecordBatcher configuration maximalRecordBatchSizeInBytes: {0}, MaxRecordsInBatchNum: {1}, MaxBatchingWaitingThreshold: {2}, SingleWaitingOnDequeueDurationWhenBatching: {3}",
                maximalRecordBatchSizeInBytes,
                settings.MaxRecordsInBatchNum,
                settings.MaxBatchingWaitingThreshold,
                settings.SingleWaitingOnDequeueDurationWhenBatching);
        }

        public void AddRecord(RecordWithMetadata record)
        {
            // SizeBytes must already be set, as RecordSizeComputer does. The upper bound means a
            // record always fits in an empty batch, so the check in AddToCurrentBatch holds after
            // a size flush.
            Preconditions.IsInRange(record.SizeBytes.Value, "Record size bytes", 1L, _maximalRecordBatchSizeInBytes);
            
            // Example: with a limit of 1000 and 900 bytes in the batch, a 200-byte record gives
            // 1100, so the batch is sent and the record starts a new one at 200. The current batch
            // is never empty here, because an empty batch cannot be overflowed.
            if (WouldAddingExceedSizeLimit(record.SizeBytes.Value))
            {
                FlushBatch(FlushReason.SizeLimit);
            }

            AddToCurrentBatch(record);

            // A batch filled to exactly the limit hits the hard limit here and is sent at once.
            CheckConditionsAndFlushBatchIfNeeded();
        }

        public void FlushIfRecordsWaitLongEnough()
        {
            CheckConditionsAndFlushBatchIfNeeded();
        }

        void CheckConditionsAndFlushBatchIfNeeded()
        {
            var flushReason = FlushReason.NoFlush;

            // Limit is soft only if no one would wait other way
            if ((IsSoftLimitReached(out flushReason) && !IsEnoughWorkForConsumersInOutboundQueue())
                || IsHardLimitReached(out flushReason))
            {
                FlushBatch(flushReason);
            }
        }

        public void ForceFlush()
        {
            // We want to avoid flushing empty batch.
            if (_currentBatch.Count > 0)
            {
                // Forced flushes are counted under CountLimit.
                FlushBatch(FlushReason.CountLimit);
            }
        }

        void FlushBatch(FlushReason reason)
        {
            Preconditions.IsTrue(_currentBatch.Count > 0, "FlushBatch called, but batch has no Records!");
            // The stopwatch exists because it starts with the first record and the batch is not
            // empty.
            _counters.RecordFlush(_currentBatch.Count, _currentBatchSizeBytes, _currentBatchStopwatch.ElapsedMilliseconds, reason);
            // The callback receives this list itself; ResetBatch then swaps in a fresh one.
            _batchFlushedAction(_currentBatch);
            ResetBatch();
        }

        void ResetBatch()
        {
            _currentBatch = new List<RecordWithMetadata>();
            _currentBatchSizeBytes = 0;
            // Stays null until the first record arrives, which is why IsSoftLimitReached checks
            // the count before reading the time.
            _currentBatchStopwatch = null;
        }

        #region Limits evaluation

        bool WouldAddingExceedSizeLimit(long recordToAddSizeBytes)
        {
            // A strict comparison, so a record that fills the batch to exactly the limit is still
            // added.
            return _maximalRecordBatchSizeInBytes < _currentBatchSizeBytes + recordToAddSizeBytes;
        }

        bool SizeLimitReached()
        {
            return _maximalRecordBatchSizeInBytes <= _currentBatchSizeBytes;
        }

        bool CountLimitReached()
        {
            return _settings.MaxRecordsInBatchNum <= _currentBatch.Count;
        }

        bool WaitingTimeLimitReached()
        {
            // Time is measured from the batch's first record, not its latest one.
            return _settings.MaxBatchingWaitingThreshold.TotalMilliseconds <= _currentBatchStopwatch.ElapsedMilliseconds;
        }

        bool IsEnoughWorkForConsumersInOutboundQueue()
        {
            return _isEnoughWorkForConsumersFunc.Invoke();
        }
 
        bool IsHardLimitReached(out FlushReason reason)
        {
            if (SizeLimitReached())
            {
                reason = FlushReason.SizeLimit;
                return true;
            }

            reason = FlushReason.NoFlush;
            return false;
        }

        bool IsSoftLimitReached(out FlushReason reason)
        {
            if (_currentBatch.Count > 0)
            {
                if (CountLimitReached())
                {
                    reason = FlushReason.CountLimit;
                    return true;
                }
                
                if (WaitingTimeLimitReached())
                {
                    reason = FlushReason.WaitingTime;
                    return true;
                }
            }

            reason = FlushReason.NoFlush;
            return false;
        }

        #endregion

        void AddToCurrentBatch(RecordWithMetadata record)
        {
            var sizeAfterAdd = _currentBatchSizeBytes + record.SizeBytes.Value;

            Preconditions.IsTrue(sizeAfterAdd <= _maximalRecordBatchSizeInBytes,
                "_currentBatchSizeBytes [{0}] would exceed limit [{1}], #records in batch: {2}, record size was: {3}",
                sizeAfterAdd,
                _maximalRecordBatchSizeInBytes,
                _currentBatch.Count,
                record.SizeBytes.Value);

            // Only the first record of a batch starts a stopwatch, so later records do not reset
            // the waiting time.
            if (!_currentBatch.Any())
            {
                // this is first record added in current batch, so start the stopwatch
                _currentBatchStopwatch = new Stopwatch();
                _currentBatchStopwatch.Start();
            }

            _currentBatch.Add(record);
            _currentBatchSizeBytes = sizeAfterAdd;
        }
    }
}
