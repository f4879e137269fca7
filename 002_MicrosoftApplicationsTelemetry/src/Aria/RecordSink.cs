/*
 * Forwards each record to StaticTelemetryManager, using the token-specific send for a non-empty
 * tenant token and the plain send for null or empty.
 */
using Microsoft.Applications.Telemetry.DataModels;

namespace Microsoft.Applications.Telemetry.Aria
{
    class RecordSink : IRecordSink
    {
        public void SendRecord(Record r, string tenantToken=null)
        {
            if(!string.IsNullOrEmpty(tenantToken))
            {
                StaticTelemetryManager.SendRecordWithToken(r, tenantToken);
            }
            else
            {
                StaticTelemetryManager.SendRecord(r);
            }
        }
    }
}
