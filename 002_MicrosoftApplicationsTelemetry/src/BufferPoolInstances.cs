/*
 * Holds the process-wide pools of large byte buffers and Record objects, built from telemetry
 * settings. Configure maps settings onto ConfigurePooling, which replaces both pools under a lock
 * and hooks up optional statistics callbacks.
 */
namespace Microsoft.Applications.Telemetry
{
    using Microsoft.Applications.Telemetry.Diagnostics;
    using Microsoft.Applications.Telemetry.Settings;
    using DataModels;

    internal static class BufferPoolInstances
    {
        internal static BufferPooler<byte[]> LargeBuffers;

        internal static BufferPooler<Record> Records;

        private static object lockObject = new object();

        internal static void Configure(TelemetryManagerSettings settings, BufferPoolerCounters bufferCounters)
        {
            // Allows two pooled buffers per parallel sender task, so 3 tasks keep up to 6 buffers.
            // Each buffer is sized to the collector request size limit.
            ConfigurePooling(bufferCounters, settings.ParallelSenderTasksNum*2, settings.RecordsKeptInMemoryLimit,
                settings.CollectorRequestSizeLimitBytes, settings.PoolBuffers);
        }

        private static void ConfigurePooling(BufferPoolerCounters bufferCounters, int largeBufferLimit = 4, int recordLimit = 50000, long maxLargeBufferSize = 6 * 1024 * 1024, bool poolingEnabled = true)
        {
            lock (lockObject)
            {
                // Each call builds new pooler instances, so items held by earlier pools are not
                // carried over.
                LargeBuffers = new BufferPooler<byte[]>(largeBufferLimit, poolingEnabled);
                LargeBuffers.Creator = () => new byte[maxLargeBufferSize];
                Records = new BufferPooler<Record>(recordLimit, poolingEnabled);
                Records.Creator = () => new Record("NotSet", "NotSet");

                // Without counters the pools still work. Statistics stays null and TakeItem skips
                // reporting.
                if (bufferCounters != null)
                {
                    LargeBuffers.Statistics += bufferCounters.LargeByteCounts;
                    Records.Statistics += bufferCounters.RecordCounts;
                }
            }
        }
    }
}
