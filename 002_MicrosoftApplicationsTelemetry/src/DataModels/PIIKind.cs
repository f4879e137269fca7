namespace Microsoft.Applications.Telemetry.DataModels
{
    /// <summary>
    /// Numbered as PiiType, whose values are cast to this type.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("bondc.exe", null)]
    public enum PIIKind
    {
        NotSet = 0,
        Identity = 1,
        EmailAddress = 2,
        PhoneNumber = 3,
        IPAddress = 4,
        Uri = 5,
        GenericData = 6
    }

    [System.CodeDom.Compiler.GeneratedCode("bondc.exe", null)]
    public enum PIIScrubber
    {
        NotSet = 0,
        O365 = 1
    }

    [System.CodeDom.Compiler.GeneratedCode("bondc.exe", null)]
    public enum RecordType
    {
        NotSet = 0,
        Event = 1,
        TraceLog = 2
    }
}
