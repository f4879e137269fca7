using Microsoft.Applications.Telemetry.DataModels;

namespace Microsoft.Applications.Telemetry.Aria
{
    /// <summary>
    /// Where loggers hand their records.
    /// </summary>
    internal interface IRecordSink
    {
        void SendRecord(Record r, string tenantToken = null);
    }
}
