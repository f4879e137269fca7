/*
 * Runs a background thread that takes one batch at a time from a shared waiting queue, wraps the
 * batch's records into a package tagged with the configured source, and hands the package to the
 * sender. The tenant token sent with the package comes from the batch's first record. If any step
 * fails, the batch is reported as dropped and the loop moves on to the next batch. After each
 * pass, the records of any package that was built are disposed, whether or not the send succeeded.
 * Wait lets a caller block until the loop has ended.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

using Microsoft.Applications.Telemetry.DataModels;
using Microsoft.Applications.Telemetry.Events;
using Microsoft.Applications.Telemetry.External;
using Microsoft.Applications.Telemetry.Settings;
using Microsoft.Applications.Telemetry.Diagnostics;
using Microsoft.Applications.Telemetry.Constants;

namespace Microsoft.Applications.Telemetry
{
    internal class SendTask
    {
        private readonly DataPackageSender _sender;
        private readonly SynchronizedWaitingQueue<List<RecordWithMetadata>> _inboundQueue;
        private readonly TelemetryManagerSettings _settings;
        private readonly Thread _thread;
        private readonly TelemetryManagerEvents _events;
        private readonly SendTaskCounters _counters;

        public SendTask(
            DataPackageSender sender,
            SynchronizedWaitingQueue<List<RecordWithMetadata>> inboundQueue,
            TelemetryManagerSettings settings,
            SendTaskCounters counters,
            TelemetryManagerEvents events)
        {
            _counters = Preconditions.IsNotNull(counters, "counters");
            _sender = Preconditions.IsNotNull(sender, "sender");
            _inboundQueue = Preconditions.IsNotNull(inboundQueue, "inboundQueue");
            _settings = Preconditions.IsNotNull(settings, "settings");
            _events = Preconditions.IsNotNull(events, "events");

            // The thread starts inside the constructor, so ProcessQueue may run before the
            // constructor returns; every field it reads is assigned above for that reason. As a
            // background thread, it does not keep the process alive.
            _thread = new Thread(ProcessQueue);
            _thread.IsBackground = true;
            _thread.Start();
            Trace.TraceInformation("SendTask with ID {0} started", _thread.ManagedThreadId);
        }

        /// <summary>
        /// Blocks until ProcessQueue leaves its loop. That happens once the queue reports complete,
        /// or when a dequeue comes back empty. Wait does not complete the queue itself.
        /// </summary>
        public void Wait()
        {
            _thread.Join();
        }

        private void ProcessQueue()
        {
            while (!_inboundQueue.IsComplete())
            {
                List<RecordWithMetadata> taken = null;
                DataPackage package = null;
                // Stays empty unless the first record carries a non-empty token. Only that first
                // record is checked: for tokens "", "a", "a", the package is sent with an empty
                // token.
                String tenantToken = String.Empty;
                try
                {
                    var stopwatch = Stopwatch.StartNew();
                    // Asks for at most one batch. An empty result means adding has finished.
                    ICollection<List<RecordWithMetadata>> foundBatches = _inboundQueue.DequeueSafe(1);
                    _counters.RecordTakeTime(stopwatch.ElapsedMilliseconds);

                    if (!foundBatches.Any())
                    {
                        LimitingTraceLogger.TraceInformation(
                            "Taking from queue in SendTask returned no elements. Probably adding finished."
                        );
                        Preconditions.IsTrue(_inboundQueue.IsComplete(),
                            "No batches returned although queue is not complete!");
                        // Leaves the while loop. The finally block still runs, but package is null
                        // there, so nothing is disposed.
                        break;
                    }

                    Preconditions.AreEqual(1L, foundBatches.Count,
                        "there should be exactly one batch - as we specified this in DequeueSafe");
                    taken = foundBatches.ToArray()[0];

                    package = CreateDataPackage(taken.Select(r => r.Record));
                    // The Count check guards taken[0]. An empty batch still produces a package
                    // with no records and is still sent.
                    if (taken.Count > 0 && !String.IsNullOrEmpty(taken[0].TenantToken))
                    {
                        tenantToken = taken[0].TenantToken;
                    }

                    Stopwatch sendStopwatch = Stopwatch.StartNew();
                    _sender.SendToCollector(package, tenantToken);
                    // Runs only when SendToCollector returns without throwing, so failed sends add
                    // no send time.
                    _counters.RecordSendTime(taken, sendStopwatch.ElapsedMilliseconds);
                }
                catch (Exception ex)
                {
                    // Any failure reports the whole taken batch as dropped with reason Unknown and
                    // the loop goes on. If the dequeue itself failed, taken is null and nothing is
                    // reported; if packaging failed, there is no package id.
                    if (taken != null)
                    {
                        _events.TriggerPackageDropped(taken, PackageDroppedArgs.Reason.Unknown, package == null ? null : package.DataPackageId);
                    }
                    LimitingTraceLogger.TraceError("Caught exception while running SendTask. Exception was: {0}", ex);
                }
                finally
                {
                    // On failure, the drop event in the catch fires before this line, so its
                    // handlers see the records before they are disposed.
                    DisposeRecords(package);
                }
            }

            LimitingTraceLogger.TraceInformation("SendTask with ID {0} - all batches processed",
                _thread.ManagedThreadId);
        }

        private DataPackage CreateDataPackage(IEnumerable<Record> records)
        {
            return new DataPackage(_settings.Source, records);
        }

        private void DisposeRecords(DataPackage p)
        {
            // Null when the dequeue or packaging failed, or when the loop is ending. Those records
            // were never wrapped and are not disposed here.
            if (p == null)
            {
                return;
            }
            foreach (Record r in p.Records)
            {
                r.Dispose();
            }
        }
    }
}
