namespace Microsoft.Applications.Telemetry
{
    /// <summary>
    /// The outcome of an operation.
    /// </summary>
    public enum ResultType
    {
        Success,
        Failure,
        Unknown
    }

    /// <summary>
    /// The kind of client that starts the telemetry manager; it picks the internal KPI tenant.
    /// </summary>
    public enum TelemetryManagerType
    {
        NotSpecified,
        Azure,
        Desktop,
        Server
    }
}
