/*
 * Works out each record's serialized size, stores it on the record for the batcher to use, and
 * drops any record over the single-record limit. Each computation is counted, and a dropped record
 * is reported through the package-dropped event with the SingleRecordTooBig reason. Callers use
 * the returned Result to decide whether to pass the record on.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Applications.Telemetry.Diagnostics;
using Microsoft.Applications.Telemetry.Events;
using Microsoft.Applications.Telemetry.External;

namespace Microsoft.Applications.Telemetry
{
    [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "No need to dispose anything in RecordSizeComputer.")]

    /// <summary>
    /// Purpose of this class is to compute single Record sizes.
    /// </summary>
    internal class RecordSizeComputer
    {
        internal enum Result
        {
            RecordDropped,
            SizeComputedAndValidated
        }
        // === Static entities ===

        readonly long _singleRecordSizeLimitBytes;

        readonly TelemetryManagerEvents _events;
        
        readonly RecordSizeComputerTaskCounters _counters;

        public RecordSizeComputer(    long singleRecordSizeLimitBytes,
            TelemetryManagerEvents events,
            RecordSizeComputerTaskCounters counters)
        {
            _singleRecordSizeLimitBytes = singleRecordSizeLimitBytes;
            _events = Preconditions.IsNotNull(events,
                "events");
            _counters = Preconditions.IsNotNull(counters,
                "counters");
        }

        public Result ComputeSizeAndDropIfTooBig(RecordWithMetadata record)
        {
            Result retVal = Result.SizeComputedAndValidated;

            // Increment starting counter
            _counters.RecordSizeComputingStarted();

            // Compute the size
            long recordSizeComputed = DataPackageSizeHelper.ComputeSizeOfRecordAfterSerializationInBytes(record.Record);
            // The size is counted even for records that are about to be dropped.
            _counters.RecordSizeComputed(recordSizeComputed);

            // Stored before the limit check, so a dropped record carries its size into the event
            // too.
            record.SizeBytes = recordSizeComputed;

            LimitingTraceLogger.TraceDebug("Size for Record [{0}] computed: {1}",
                record.Record.Id,
                recordSizeComputed);
            
            // A strict comparison: with a limit of 1000, a 1000-byte record is kept and a
            // 1001-byte one is dropped.
            if (_singleRecordSizeLimitBytes < recordSizeComputed)
            {
                LimitingTraceLogger.TraceWarning(
                    "Dropping a Record because it is bigger [{0}] than single Record limit [{1}]",
                    recordSizeComputed,
                    _singleRecordSizeLimitBytes);
                
                // The event takes a list, so the single record is wrapped in one.
                _events.TriggerPackageDropped(new List<RecordWithMetadata> { record },
                    PackageDroppedArgs.Reason.SingleRecordTooBig);

                return Result.RecordDropped;
            }

            return retVal;
        }
    }
}
