namespace Microsoft.Applications.Telemetry
{
    /// <summary>
    /// Specify the method how the Dispose function works
    /// </summary>
    public enum BehaviorAfterDispose 
    {
        /// <summary>
        /// Zero, the default for any unset field of this type, means silently ignoring.
        /// </summary>
        SilentlyIgnoreExceptionsAfterDispose = 0,
        ThrowExceptionsAfterDispose = 1,
    }
}
