namespace Microsoft.Applications.Telemetry
{
    /// <summary>
    /// The kind of personal data a property holds. The values match DataModels.PIIKind number for
    /// number, since records carry them cast to that type.
    /// </summary>
    public enum PiiType
    {
        None = 0,
        Identity = 1,
        EmailAddress = 2,
        PhoneNumber = 3,
        IPAddress = 4,
        Uri = 5,
        GenericData = 6
    }
}
