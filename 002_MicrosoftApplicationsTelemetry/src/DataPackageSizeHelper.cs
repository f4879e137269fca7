#define TRACE

namespace Microsoft.Applications.Telemetry
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using Microsoft.Applications.Telemetry.DataModels;
    using Microsoft.Applications.Telemetry.Settings;
    using Microsoft.Applications.Telemetry.BufferPool;
    using Microsoft.Applications.Telemetry.External;

    internal static class DataPackageSizeHelper
    {
        /// <summary>
        /// 5 &lt;&lt; 10 = 5,120 bytes held back from the package limit.
        /// </summary>
        public const int SafetyMargin = 5 << 10;

        /// <summary>
        /// Computes the size of a <see cref="DataPackage"/> after it is serialized and added to an <see cref="ClientToCollectorRequest"/> class
        /// </summary>
        /// <param name="settings">
        /// <see cref="TelemetryManagerSettings.Source"/> in the settings are used to construct DataPackage instance
        /// </param>
        /// <param name="records">
        /// The records to add to the data package. If null - no records will be added for the DataPackage which represents the minimal possible container
        /// </param>
        public static long ComputeSizeOfDataPackageAfterSerializationToHttpRequest(TelemetryManagerSettings settings, List<Record> records = null)
        {
            // IMPORTANT:
            // If changes are made to the way we serialize the DP (sign it or anything else in DataPackageSender.DataPackageToStream) we HAVE TO change this code accordingly
            // this function makes sure that our upper limits are truly upper (reduce false positives that reject records as too big)

            if (records == null)
            {
                // An empty list measures the bare container: source, request envelope and HMAC
                // prefix.
                records = new List<Record>();
            }

            var dp = new DataPackage(settings.Source, records);

            try
            {
                using (var pooledBuf = BufferPoolInstances.LargeBuffers.TakePooledItem())
                using (var memoryStream = new MemoryStream(pooledBuf.Item))
                {
                    memoryStream.SetLength(0);
                    // Uses the sender's own serialization, signature included, with
                    // settings.MaxRetries as the retry count, so the measurement follows the real
                    // request layout.
                    DataPackageSender.DataPackageToStream(dp, settings.AuthenticationSettings.ClientKey, settings.MaxRetries, memoryStream);

                    // This is the written length, because the stream was truncated to zero before
                    // writing.
                    return memoryStream.Length;
                }
            }
            catch (NotSupportedException)
            { 
                // we can reach here if the buffer given to the MemoryStream(LargeBuffer) is too small (then we cannot compute)
                return int.MaxValue;
            }
        }

        /// <summary>
        /// Computes the size of a <see cref="Record"/> after it is serialized using <see cref="Serializer.Serialize"/>
        /// </summary>
        public static long ComputeSizeOfRecordAfterSerializationInBytes(Record recordToSerialize)
        {
            try
            {
                using (var pooledBuf = BufferPoolInstances.LargeBuffers.TakePooledItem())
                using (var memoryStream = new MemoryStream(pooledBuf.Item))
                {
                    memoryStream.SetLength(0);
                    // Plain serialization with no HMAC prefix, so this is the record's share of a
                    // package body.
                    Serializer.Serialize(recordToSerialize, memoryStream);

                    return memoryStream.Length;
                }
            }
            catch (NotSupportedException)
            {
                // we can reach here if the buffer given to the MemoryStream(LargeBuffer) is too small (then we cannot compute)
                return int.MaxValue;
            }
        }

        /// <summary>
        /// this function is used to return the max size of the records that will be added to a <see cref="ClientToCollectorRequest"/>
        /// given the currnet settings.
        /// The function assumes there are no records in the SDK yet (in the queues), so it does not take into account old records.
        /// (this means that long hangs on queue, for example, are not taken into account)
        /// </summary>
        public static long ComputeMaximalRecordBatchSizeInBytes(TelemetryManagerSettings settings)
        {
            long sizeOfEmptyDataPackageSnapshot = ComputeSizeOfDataPackageAfterSerializationToHttpRequest(settings);

            // note that since the currentBatchSize contains empty DataPackage, the PartA is added already
            long maximalRecordBatchSize = settings.DataPackageSizeLimitBytes - sizeOfEmptyDataPackageSnapshot - SafetyMargin;
            // Example: a limit of 1,000,000 and an empty package of 300 leave 1,000,000 − 300 −
            // 5,120 = 994,580 bytes for records. A limit that is too small, or an int.MaxValue
            // from a failed measurement, fails here instead of producing a capacity of zero or
            // less.
            Preconditions.IsTrue(maximalRecordBatchSize > 0, "Batch size must be positive: {0}, dp: {1}", maximalRecordBatchSize, sizeOfEmptyDataPackageSnapshot);

            return maximalRecordBatchSize;
        }
    }
}
