/*
 * Routes incoming records either straight into the batcher queue or into the newest secondary
 * queue, and admits only as many as the token pool grants. Each flush creates a secondary queue
 * and waits on its semaphore until that queue reaches the head of the FIFO. While any secondary
 * queue exists, new records are parked in the newest one. GetRidOfFirstSecondaryQueue forwards the
 * head's records to the batcher and lets the next flush proceed. StopAcceptingRecords drains every
 * parked record and closes the batcher queue. All shared state is guarded by _queueLock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Applications.Telemetry.External;
using Tuple = System.Tuple;

namespace Microsoft.Applications.Telemetry
{
    internal class InboundQueueManager
    {
        private readonly TokenPool _recordsInMemoryTokenPool;
        private readonly object _queueLock = new object();
        private readonly SynchronizedWaitingQueue<RecordWithMetadata> _toBatcherQueue;
        /// <summary>
        /// Each entry pairs the records parked during one flush with the semaphore that flush waits
        /// on.
        /// </summary>
        private readonly Queue<Tuple<List<RecordWithMetadata>, SemaphoreSlim>> _secondaryQueues;

        public InboundQueueManager(SynchronizedWaitingQueue<RecordWithMetadata> toBatcherQueue, 
            TokenPool recordsInMemoryTokenPool)
        {
            _toBatcherQueue = toBatcherQueue;
            _recordsInMemoryTokenPool = recordsInMemoryTokenPool;
            _secondaryQueues = new Queue<Tuple<List<RecordWithMetadata>, SemaphoreSlim>>();
        }

        /// <summary>
        /// Returns how many records were accepted. For example, if 10 records arrive and the pool
        /// grants 6, the first 6 are queued and the caller deals with the last 4. The precondition
        /// rejects any call made after StopAcceptingRecords.
        /// </summary>
        public int AddRecordsToProperQueueIfEnoughTokens(List<RecordWithMetadata> records)
        {
            lock (_queueLock)
            {
                Preconditions.IsTrue(IsAcceptingRecordsUnsafe(), "Attempt to add records when it's not allowed.");
                int allowedRecordsToAdd = _recordsInMemoryTokenPool.TryGetTokens(records.Count);
                if (allowedRecordsToAdd == records.Count)
                {
                    AddRecordsToProperQueueUnsafe(records);
                }
                else
                {
                    AddRecordsToProperQueueUnsafe(records.GetRange(0, allowedRecordsToAdd));
                }

                return allowedRecordsToAdd;
            }
        }

        public async Task RedirectTrafficToNewSecondaryQueueAndWaitUntilItBecomesFirstAsync()
        {
            var newRecordsQueue = new List<RecordWithMetadata>();
            SemaphoreSlim newRecordsQueueSemaphore;
            lock (_queueLock)
            {
                // The first secondary queue, created when none exist, gets one permit and proceeds
                // at once. Later ones start with zero permits and wait for
                // GetRidOfFirstSecondaryQueue to release them.
                var numOfPermits = _secondaryQueues.Count == 0 ? 1 : 0;
                newRecordsQueueSemaphore = new SemaphoreSlim(numOfPermits);
                _secondaryQueues.Enqueue(Tuple.Create(newRecordsQueue, newRecordsQueueSemaphore));
            }
           
            // The wait happens outside the lock, so records can still be added and earlier flushes
            // can finish in the meantime.
            await newRecordsQueueSemaphore.WaitAsync();
            lock (_queueLock)
            {
                // Once woken, the new queue must be the head, because permits are released only to
                // the head queue.
                var areBothQueuesTheSame = ReferenceEquals(newRecordsQueue, _secondaryQueues.Peek().Item1);
                Preconditions.IsTrue(areBothQueuesTheSame, "Inconsistency found! newQueue is not the first one!");
            }
        }

        /// <summary>
        /// Meant for the flush whose queue is at the head. It removes that queue, forwards its
        /// records, and grants a permit to the next queue.
        /// </summary>
        public void GetRidOfFirstSecondaryQueue()
        {
            List<RecordWithMetadata> recordsToReenqueue;
            lock (_queueLock)
            {
                recordsToReenqueue = _secondaryQueues.Dequeue().Item1;
                // EnqueueSafe may block here while _queueLock is held if the batcher queue is
                // full. Every other caller of this class waits meanwhile. After
                // StopAcceptingRecords the queue is empty, as its records already went on.
                if (recordsToReenqueue.Count > 0)
                {
                    _toBatcherQueue.EnqueueSafe(recordsToReenqueue);
                }

                // The next flush is released only after the head's records have been forwarded, so
                // records reach the batcher in arrival order.
                if (_secondaryQueues.Count > 0)
                {
                    _secondaryQueues.Peek().Item2.Release();
                }
            }
        }

        public int GetPrimaryToBatcherQueueCount(bool withLock)
        {
            if (withLock)
            {
                lock (_queueLock)
                {
                    return _toBatcherQueue.CountWithoutLock;
                }
            }
            return _toBatcherQueue.CountWithoutLock;
        }

        public int GetNumOfRecordsInSecondaryQueues()
        {
            lock (_queueLock)
            {
                return _secondaryQueues.Sum(tuple => tuple.Item1.Count);
            }
        }

        public int GetNumOfRecordsNotInSecondaryQueues()
         {
            lock(_queueLock)
            {
                // Tokens in use minus parked records gives the records already past the secondary
                // queues. The nested call takes _queueLock again, which Monitor allows for the
                // same thread.
                return _recordsInMemoryTokenPool.InUse - GetNumOfRecordsInSecondaryQueues();
            }
        }

        public void StopAcceptingRecords()
        {
            lock (_queueLock)
            {
                // Records parked by running flushes go on to the batcher queue, in order, while it
                // still takes them; no record is added to a secondary queue afterwards.
                foreach (var secondaryQueue in _secondaryQueues)
                {
                    // Clearing each list means a later GetRidOfFirstSecondaryQueue finds it empty
                    // and does not enqueue into the closed batcher queue.
                    _toBatcherQueue.EnqueueSafe(secondaryQueue.Item1);
                    secondaryQueue.Item1.Clear();
                }

                _toBatcherQueue.MarkAllProducersAreCompleted();
            }
        }

        private bool IsAcceptingRecordsUnsafe()
        {
            return !_toBatcherQueue.AreAllProducersCompleted();
        }

        private List<RecordWithMetadata> GetActiveQueueUnsafe()
        {
            // The most recently added secondary queue is the one that receives new records.
            return _secondaryQueues.Last().Item1;
        }

        private void AddRecordsToProperQueueUnsafe(List<RecordWithMetadata> records)
        {
            if (_secondaryQueues.Count > 0)
            {
                GetActiveQueueUnsafe().AddRange(records);
            }
            else
            {
                _toBatcherQueue.EnqueueSafe(records);
            }
        }
    }
}
