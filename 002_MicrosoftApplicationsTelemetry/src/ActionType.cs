namespace Microsoft.Applications.Telemetry
{
    [System.CodeDom.Compiler.GeneratedCode("bondc.exe", null)]
    public enum ActionType
    {
        Unspecified = 0,
        Unknown = 1,
        Other = 2,
        Click = 3,
        Pan = 5,
        Zoom = 6,
        Hover = 7
    }
}
