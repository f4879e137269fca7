namespace Microsoft.Applications.Telemetry
{
    using System.CodeDom.Compiler;

    /// <summary>
    /// This is the enum having various APIs.
    /// </summary>
    [GeneratedCode("bondc.exe", null)]
    public enum ApiType
    {
        None,
        ServiceApi,
        ClientProxy
    }
}
