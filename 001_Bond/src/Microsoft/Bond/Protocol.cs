namespace Microsoft.Bond
{
    /// <summary>
    /// A capability asked of a reader with HasCapability.
    /// </summary>
    public enum Protocol
    {
        /// <summary>Fields carry their id and type.</summary>
        TAGGED = 1,

        /// <summary>
        /// The reader can be cloned to read the same bytes again. None of this library's readers
        /// claim it, since the generated Read would then read a clone and leave the reader where
        /// it was; their Clone works all the same.
        /// </summary>
        CLONEABLE = 2,

        /// <summary>Fields may be missing from the payload.</summary>
        CAN_OMIT_FIELDS = 3,
    }
}
