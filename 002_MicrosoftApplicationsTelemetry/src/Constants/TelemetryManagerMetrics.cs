namespace Microsoft.Applications.Telemetry.Constants
{
    /// <summary>
    /// The library's own KPI metrics, pushed to the internal metrics aggregator.
    /// </summary>
    internal enum TelemetryManagerMetrics
    {
        RecordsAddedByClientCount,
        RecordsDroppedByClientCount,
        RetriesCount,
        TotalCaughtExceptionsCount
    }
}
