/*
 * A bounded producer/consumer queue that locks on its inner Queue and waits by sleeping and
 * polling rather than by signalling. EnqueueSafe inserts a whole list at once or keeps retrying
 * until it fits. MarkAllProducersAreCompleted closes the queue: later enqueues throw, and
 * consumers that find it empty return an empty result instead of waiting. DequeueSafe takes up to
 * the requested number of items and waits until items arrive, producers finish, or an optional
 * timeout passes. IsComplete reports a queue that is both closed and drained.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;

namespace Microsoft.Applications.Telemetry.External
{
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Dequeue is OK.")]
    internal class SynchronizedWaitingQueue<T>
    {
        private readonly Queue<T> _queue;
        private readonly int _maxRowsInQueue;
        private readonly int _millisToSleepWhenQueueIsFullOrEmpty;
        /// <summary>
        /// Volatile, so that the unlocked reads in AreAllProducersCompleted and DequeueSafe see the
        /// latest value.
        /// </summary>
        private volatile bool _allProducersAreDone;
        private readonly Clock _clock = new Clock();

        public SynchronizedWaitingQueue(int maxRowsInQueue, int millisToSleepWhenQueueIsFullOrEmpty)
        {
            Preconditions.IsTrue(maxRowsInQueue > 0, "maxRowsInQueue > 0");
            Preconditions.IsTrue(millisToSleepWhenQueueIsFullOrEmpty > 0, "millisToSleepWhenQueueIsFullOrEmpty > 0");

            _queue = new Queue<T>();
            _maxRowsInQueue = maxRowsInQueue;
            _millisToSleepWhenQueueIsFullOrEmpty = millisToSleepWhenQueueIsFullOrEmpty;
        }

        /// <summary>
        /// Reads the count without taking the lock, so the value can be stale while other threads
        /// are enqueuing or dequeuing.
        /// </summary>
        public int CountWithoutLock
        {
            get { return _queue.Count; }
        }

        public void EnqueueSafe(List<T> rowsToInsert)
        {
            Preconditions.IsNotNull(rowsToInsert, "rowsToInsert");

            var allDone = false;
            while (!allDone)
            {
                lock (_queue)
                {
                    if (_allProducersAreDone)
                    {
                        throw new InvalidOperationException("No enqueues are accepted after a call to MarkAllProducersAreCompleted().");
                    }

                    // The insert is all-or-nothing. For example, with a maximum of 10 and 8 items
                    // queued, a batch of 3 waits until the count drops to 7 or less.
                    if (_queue.Count + rowsToInsert.Count <= _maxRowsInQueue)
                    {
                        rowsToInsert.ForEach(row => _queue.Enqueue(row));
                        allDone = true;
                    }
                }

                // The sleep happens outside the lock, so consumers can dequeue and make room in
                // the meantime.
                if(!allDone)
                {
                    Thread.Sleep(_millisToSleepWhenQueueIsFullOrEmpty);
                }
            }
        }

        public void MarkAllProducersAreCompleted()
        {
            lock (_queue)
            {
                _allProducersAreDone = true;
            }
        }

        public bool AreAllProducersCompleted()
        {
            return _allProducersAreDone;
        }

        public bool IsComplete()
        {
            lock (_queue)
            {
                return _allProducersAreDone && !_queue.Any();
            }
        }

        public ICollection<T> DequeueSafe(int maxRowsToDequeue)
        {
            // A timeout of 0 disables the timeout check, so this overload waits until items arrive
            // or all producers are done.
            bool timedOut;
            return DequeueSafe(maxRowsToDequeue, 0, out timedOut);
        }

        public ICollection<T> DequeueSafe(int maxRowsToDequeue, int millisTimeout, out bool timedOut)
        {
            Preconditions.IsTrue(maxRowsToDequeue > 0, "maxRowsToDequeue > 0");
            
            var initialTimestamp = _clock.NowMillisFromEpoch;

            var itemsToReturn = new List<T>();
            // The loop runs until at least one item has been taken, unless one of the empty
            // returns below exits first.
            while (itemsToReturn.Count <= 0)
            {
                lock (_queue)
                {
                    while (_queue.Count > 0 && itemsToReturn.Count < maxRowsToDequeue)
                    {
                        itemsToReturn.Add(_queue.Dequeue());
                    }
                }
            
                if (itemsToReturn.Count <= 0)
                {
                    // there are no items in the queue
                    if (_allProducersAreDone)
                    {
                        timedOut = false;
                        return new List<T>().AsReadOnly();
                    }
                    // The timeout is checked only after an empty attempt. With a 100 ms timeout
                    // and a 50 ms sleep, the call returns once more than 100 ms have elapsed,
                    // which can be as late as about 150 ms.
                    if (millisTimeout > 0)
                    {
                        var now = _clock.NowMillisFromEpoch;
                        var diff = now - initialTimestamp;
                        if (diff > millisTimeout)
                        {
                            timedOut = true;
                            return new List<T>().AsReadOnly();
                        }
                    }
                    Thread.Sleep(_millisToSleepWhenQueueIsFullOrEmpty);
                }
            }

            timedOut = false;
            return itemsToReturn.AsReadOnly();
        }
    }
}
