namespace Microsoft.Applications.Telemetry
{
    /// <summary>
    /// Context that is added to every record of a logger, or of all loggers.
    /// </summary>
    public interface ISemanticContext
    {
        ICorrelationInfoContext CorrelationInfoContext { get; set; }

        void SetCloudServiceInformation(CloudServiceData cloudServiceData);
    }
}
