namespace Microsoft.Applications.Telemetry
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Microsoft.Applications.Telemetry.DataModels;
    using Microsoft.Applications.Telemetry.Events;

    /// <summary>
    /// Takes records and sends them to the collector in batches.
    /// </summary>
    public interface ITelemetryManager
    {
        /// <summary>
        /// Accepts a single record; it is sent with the tenant token of the settings.
        /// </summary>
        void SendRecord(Record record);

        /// <summary>
        /// Accepts records; they are sent with the tenant token of the settings.
        /// </summary>
        void SendRecords(IEnumerable<Record> records);

        /// <summary>
        /// Accepts a single record that is sent with the given tenant token.
        /// </summary>
        void SendRecordWithToken(Record record, string tenantToken);

        /// <summary>
        /// Accepts records that are sent with the given tenant token.
        /// </summary>
        void SendRecordsWithToken(IEnumerable<Record> records, string tenantToken);

        /// <summary>
        /// The events raised as packages are sent, retried, failed or dropped.
        /// </summary>
        TelemetryManagerEvents GetTelemetryManagerEvents();

        /// <summary>
        /// Completes when every record accepted before the call has been sent, failed or dropped.
        /// </summary>
        Task WaitUntilAllRecordsAreSentAsync();
    }
}
